/*
 * Fills an SMS template for a GhestNo item and queues it. The constructor stores the account,
 * number, dates, price, count and target mobiles; MessageCalced passes Message through
 * Text.FixString and replaces each GhestM token with its field; Send hands that text, Mobiles and
 * DateSendM to a new SmsOutBox and starts its save. Message must be set after construction, since
 * no argument supplies it.
 */
using System;
using PayamakDAL.Business;
using PayamakDAL.Hesabdari;
using PacketParser;
namespace PayamakSettings.Hesabdari
{
    public class GhestMItem
    {
        private int _accountId;

        public string Message { get; set; } = "";
        public string GhestNo { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public string FullName { get; } = "";

        /// <summary>
        /// dateSend becomes the scheduled time of the outbox entry; this is the only constructor,
        /// so every caller supplies one.
        /// </summary>
        public GhestMItem(int accountId, string ghestNo, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string mobiles, int count)
        {
            try
            {
                
                _accountId = accountId;
                this.Message = Message;
                this.GhestNo = ghestNo;
                this.Price = price;
                this.DateM = dateSarresiM;
                this.DateSendM = dateSend;
                this.FullName = customerFullName;
                this.Mobiles = mobiles;
                this.Count = count;
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        public decimal Price { get; }
        public int Count { get; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public string DateSendSh { get => Calendar.MiladiToShamsi(DateSendM); }
        public string DateShHorofi { get => Calendar.MiladitoShamsiFarsi(DateM); }
        public string Mobiles { get; }

        public string MessageCalced
        {
            get
            {
                try
                {
                    // Each token is replaced in this order on the result of the previous step, so
                    // text inserted earlier can be rewritten by a later token.
                    string msg = Text.FixString(Message);

                    if (msg.Contains(GhestM.Pardazande))
                    {
                        msg = msg.Replace(GhestM.Pardazande, FullName);
                    }
                    if (msg.Contains(GhestM.GhestNO))
                    {
                        msg = msg.Replace(GhestM.GhestNO, GhestNo);
                    }
                    if (msg.Contains(GhestM.GhestDate))
                    {
                        // DateSh comes from DateM, the dateSarresiM argument, not from the send
                        // date.
                        msg = msg.Replace(GhestM.GhestDate, DateSh);
                    }
                    if (msg.Contains(GhestM.GhestPrice))
                    {
                        msg = msg.Replace(GhestM.GhestPrice, Price.ToString("N0"));
                    }
                    if (msg.Contains(GhestM.Count))
                    {
                        // N0 groups digits, so a count of 1200 shows as "1,200" under en-US.
                        msg = msg.Replace(GhestM.Count, Count.ToString("N0"));
                    }
                    return msg;
                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                // A logged failure yields an empty text, which Send still queues.
                return "";
            }

        }

        public void Send()
        {
            try
            {
                // Mobiles is passed on as one receiver string, exactly as given to the
                // constructor.
                SmsOutBox item = new SmsOutBox(MessageCalced, Mobiles, 1, this.DateSendM);
                item.AccountId = _accountId;
                // The task is not awaited: Send returns before the save finishes, and errors
                // raised later by the save do not reach this catch.
                _ = item.SaveAsync();
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
