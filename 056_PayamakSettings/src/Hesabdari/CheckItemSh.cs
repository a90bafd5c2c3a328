/*
 * Fills a cheque SMS template and queues it for delivery. A constructor captures the recipient,
 * account and cheque data; MessageCalced runs Message through Text.FixString and swaps each
 * CheckSH token for the matching field; Send builds an SmsOutBox from that text and the send date
 * and starts saving it. No constructor argument supplies Message, so a caller must assign it
 * before Send or the body is built from the empty default.
 */
using System;
using PayamakDAL.Business;
using PayamakDAL.Hesabdari;
using PacketParser;
namespace PayamakSettings.Hesabdari
{
    public class CheckItemSh
    {
        private string _reciverNumber;
        private int _accountId = 0;

        public string Message { get; set; } = "";
        public string CheckSerial { get; } = "";
        public string HesabNum { get; } = "";
        private readonly decimal price = 0;
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public string FullName { get; } = "";
        public string Mobiles { get; } = "";

        /// <summary>
        /// Takes an explicit send time, so the outbox entry can be scheduled for dateSend rather
        /// than for the moment the item is built.
        /// </summary>
        public CheckItemSh(string reciverNumber, int accountId, string checkSerial, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string bankName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                this.Message = Message;
                this.CheckSerial = checkSerial;
                this.price = price;
                this.DateM = dateSarresiM;
                this.DateSendM = dateSend;
                this.FullName = customerFullName;
                this.Mobiles = Mobiles;
                this.BankName = bankName;

            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        public CheckItemSh(string reciverNumber, int accountId, string checkSerial, DateTime dateSarresiM, decimal price, string customerFullName, string bankName)
        {

            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                this.Message = Message;
                this.CheckSerial = checkSerial;
                this.price = price;
                this.DateM = dateSarresiM;
                // With no dateSend argument, the send time is the moment of construction; an item
                // built at 10:15 is saved with 10:15 as its send time.
                this.DateSendM = DateTime.Now;
                this.FullName = customerFullName;
                this.Mobiles = Mobiles;
                this.BankName = bankName;
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }

        }
        public decimal Price { get => price; }

        /// <summary>
        /// The date strings are recomputed from DateM or DateSendM on every read.
        /// </summary>
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public string DateSendSh { get => Calendar.MiladiToShamsi(DateSendM); }
        public string DateShHorofi { get => Calendar.MiladitoShamsiFarsi(DateM); }

        public string BankName { get; }

        public string MessageCalced
        {
            get
            {
                try
                {
                    // Replacements run in this fixed order on the growing result, so a value
                    // inserted earlier that contains a later token has that token replaced too.
                    string msg = Text.FixString(Message);

                    if (msg.Contains(CheckSH.FullName))
                    {
                        msg = msg.Replace(CheckSH.FullName, FullName);
                    }
                    if (msg.Contains(CheckSH.CheckNO))
                    {
                        msg = msg.Replace(CheckSH.CheckNO, CheckSerial);
                    }
                    if (msg.Contains(CheckSH.CheckDate))
                    {
                        msg = msg.Replace(CheckSH.CheckDate, DateSh);
                    }
                    if (msg.Contains(CheckSH.CheckPrice))
                    {
                        // N0 uses the current culture's group separator and no decimals, so
                        // 2500000.40 becomes "2,500,000" under en-US.
                        msg = msg.Replace(CheckSH.CheckPrice, Price.ToString("N0"));
                    }
                    if (msg.Contains(CheckSH.BankName))
                    {
                        // A null BankName passed to Replace removes the token rather than
                        // throwing.
                        msg = msg.Replace(CheckSH.BankName, BankName);
                    }

                    return msg;
                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                // After a logged failure the text is empty, and Send still queues that empty text.
                return "";
            }

        }

        public void Send()
        {
            try
            {
                SmsOutBox item = new SmsOutBox(MessageCalced, _reciverNumber, 1, this.DateSendM);
                item.AccountId = _accountId;
                // The save task is discarded, so Send returns at once and only exceptions thrown
                // before the task is returned reach this catch.
                _ = item.SaveAsync();
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
