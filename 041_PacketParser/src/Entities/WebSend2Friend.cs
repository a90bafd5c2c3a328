/*
 * Holds one share-with-a-friend request and names its packet actions the same way WebScript does,
 * but through Send2FriendActions. DateSh is the only computed member.
 */
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A share-with-a-friend request of a customer; SmsId and SmsSt tell the SMS that carried it.
    /// </summary>
    [Serializable]
    public class WebSend2Friend : Serializable<WebSend2Friend>, ISend2Friend
    {
        public int CustomerId { get; set; }
        public Guid CustomerGuid { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public short Gender { get; set; }
        public string Message { get; set; }
        public int Type { get; set; }
        public string Mob { get; set; }
        public string Email { get; set; }
        public string Ip { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateSh has no backing field or setter, so Calendar.MiladiToCalture runs on DateM at
        /// every read; it follows any later change to DateM and is never stored on its own.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public long SmsId { get; set; }
        public short SmsSt { get; set; }
        /// <summary>
        /// DefaultValue(true) matches the initializer, so a serializer that skips default values
        /// can leave Status out and it still reads back as true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((Send2FriendActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // An undefined number casts without error and prints as its digits; for example,
                // 42 gives "42".
                return ((Send2FriendActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
