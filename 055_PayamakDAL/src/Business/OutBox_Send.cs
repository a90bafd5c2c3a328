/*
 * Takes the next pending GSM outbox message when constructed and, on request, records it as sent
 * and clears its ST flag. The constructor fetches only once, and IsAvailable tells whether a
 * message with a non-blank number was found. SaveToSentItemsAsync relies on Message being set, so
 * without one it ends in the catch and returns false.
 */
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    public class OutBox_Send
    {
        public string RefrencedIDS { get; set; } = "";

        public DateTime DateM { get; set; } = DateTime.Now;

        public DateTime SendDateM { get; set; } = DateTime.Now;

        public OutBox_Send()
        {
            IsAvailable = GetNextOutBox();
        }

        public bool IsAvailable { get; }

        public SmsOutBox Message { get; private set; }

        private bool GetNextOutBox()
        {
            try
            {
                // At most one message is requested. A null or empty result leaves Message null and
                // IsAvailable false.
                var sms = SmsOutBox.NextMessage(SmsType.Gsm, 1);
                if (sms == null) Message = null;
                else if (sms.Count == 0) Message = null;
                else Message = sms[0];

                if (Message == null) return false;

                return Message.Number.Trim() != "";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public async Task<bool> SaveToSentItemsAsync()
        {
            try
            {
                SmsSent ss = new SmsSent(Message.Message, Message.Number, RefrencedIDS, DateM, SendDateM);
                // SmsSent is created first because its ID is stored on the outbox message. ST is
                // then cleared before SaveAsync is awaited.
                Message.SentBoxId = ss.ID;
                Message.ST = false;
                return await Message.SaveAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public bool SaveToDraft() => true;

    }
}
