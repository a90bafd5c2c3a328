/*
 * Holds one check's SMS data: serial, amount, due date, customer name and recipient numbers. It
 * fills a message template with them and queues the result in the SMS outbox. Callers set Message
 * to a template containing CheckM placeholders and then call Send. Send reads MessageCalced and
 * saves an SmsOutBox record of type SmsCheck carrying the account id. Dates are kept as DateTime
 * values and converted for display by PacketParser.Calendar.
 */
using System;
using System.Linq;
using PacketParser.Entities;
using PayamakDAL.Business;
using PayamakDAL.Hesabdari;
using PacketParser.Payamak.Setting;

namespace PayamakSettings.Hesabdari
{
    public class CheckItem
    {
        /// <summary>
        /// Copied onto the outbox record in Send.
        /// </summary>
        int _accountId = 0;
        public string Message { get; set; } = "";
        public string CheckSerial { get; } = "";
        public string HesabNum { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public string FullName { get; } = "";

        /// <summary>
        /// dateSend becomes DateSendM, which Send passes to the outbox record.
        /// </summary>
        public CheckItem(int accountId, string checkSerial, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string mobiles)
        {
            try
            {
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = mobiles;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Without a send date, DateSendM keeps the moment the object was created, and Send passes
        /// that on.
        /// </summary>
        public CheckItem(int accountId, string checkSerial, DateTime dateSarresiM, decimal price, string customerFullName, string mobiles)
        {
            try
            {
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                FullName = customerFullName;
                Mobiles = mobiles;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public decimal Price { get; }
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public string DateSendSh => PacketParser.Calendar.MiladiToShamsi(DateSendM);
        public string DateShHorofi => PacketParser.Calendar.MiladitoShamsiFarsi(DateM);

        public string Mobiles { get; }
        /// <summary>
        /// Each placeholder is replaced everywhere it occurs. The date uses DateSh, and the price
        /// is formatted with group separators and no decimals, e.g. 1500000.4 becomes 1,500,000
        /// where the group separator is a comma. Any exception is logged and gives "".
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    var m = PacketParser.Text.FixString(Message);
                    if (m.Contains(CheckM.FullName))
                    {
                        m = m.Replace(CheckM.FullName, FullName);
                    }
                    if (m.Contains(CheckM.CheckNO))
                    {
                        m = m.Replace(CheckM.CheckNO, CheckSerial);
                    }

                    if (m.Contains(CheckM.CheckDate))
                    {
                        m = m.Replace(CheckM.CheckDate, DateSh);
                    }

                    if (m.Contains(CheckM.CheckPrice))
                    {
                        m = m.Replace(CheckM.CheckPrice, Price.ToString("N0"));
                    }
                    return m;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return "";
            }
        }

        /// <summary>
        /// The task from SaveAsync is discarded. Send therefore returns before the save finishes
        /// and never observes its outcome.
        /// </summary>
        public void Send()
        {
            try
            {
                var SOB = new SmsOutBox(MessageCalced, Mobiles, (short) SentSMSTypeEnum.SmsCheck, DateSendM);
                SOB.AccountId = _accountId;
                _ = SOB.SaveAsync();
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
