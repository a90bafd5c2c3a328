/*
 * Builds and queues one SMS for a numbered item with a due date and price. The constructor stores
 * the recipient, account, number, due date, send date, amount and customer name. A caller then
 * sets the Message template, MessageCalced fills its placeholders from the stored values, and Send
 * writes the filled text to the outbox for the stored account and send time. Errors in the
 * constructors, the getter and Send are logged instead of thrown.
 */
using PacketParser;
using PacketParser.Entities;
using PayamakDAL.Business;
using System;
using System.Linq;
using PayamakDAL.Hesabdari;

namespace PayamakSettings.Hesabdari
{
    public class GhestShItem
    {
        #region fields

        private readonly string _reciverNumber;

        private readonly int _accountId = 0;

        /// <summary>
        /// Message is the only settable member, so the template must be assigned after construction
        /// and before MessageCalced or Send reads it.
        /// </summary>
        public string Message
        {
            get; set;
        } = "";
        public string GhestNo { get; } = "";
        private readonly decimal _price = 0;
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public string FullName { get; } = "";
        public string Mobiles { get; } = "";

        #endregion

        #region constructors
        public GhestShItem(string reciverNumber, int accountId, string ghestNo,
            DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                Message = Message;
                GhestNo = ghestNo;
                _price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = Mobiles;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Differs from the public constructor only in using the current time as the send time.
        /// </summary>
        private GhestShItem(string reciverNumber, int accountId, string ghestNo,
            DateTime dateSarresiM,decimal price, string customerFullName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                Message = Message;
                GhestNo = ghestNo;
                _price = price;
                DateM = dateSarresiM;
                DateSendM = DateTime.Now;
                FullName = customerFullName;
                Mobiles = Mobiles;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        #endregion

        #region properties
        public decimal Price => _price;
        /// <summary>
        /// The due date in this converted form is what replaces the date placeholder in the
        /// message.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);

        public string DateShHorofi =>
            Calendar.MiladitoShamsiFarsi(DateM);
        public string MessageCalced
        {
            get
            {
                try
                {
                    // The template is passed through Text.FixString first, so placeholders are
                    // matched against the fixed text; each Replace then changes every occurrence,
                    // not just the first.
                    string message = Text.FixString(Message);
                    if (message.Contains(GhestSH.Girande))
                    {
                        message = message.Replace(GhestSH.Girande, FullName);
                    }
                    if (message.Contains(GhestSH.GhestNO))
                    {
                        message = message.Replace(GhestSH.GhestNO, GhestNo);
                    }
                    if (message.Contains(GhestSH.GhestDate))
                    {
                        message = message.Replace(GhestSH.GhestDate, DateSh);
                    }
                    if (message.Contains(GhestSH.GhestPrice))
                    {
                        // "N0" uses the current culture, with group separators and no decimals, so
                        // under en-US a price of 1250000.4 becomes "1,250,000".
                        message = message.Replace(GhestSH.GhestPrice, Price.ToString("N0"));
                    }
                    return message;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                // Reached only after an exception, so Send would then queue an empty message.
                return "";
            }
        }

        #endregion

        #region methods

        public void Send()
        {
            try
            {
                var sms = new SmsOutBox(MessageCalced,  _reciverNumber,
                    1, DateSendM)
                {
                    AccountId = _accountId
                };
                // The save task is discarded, not awaited, so the catch below only sees errors
                // raised before the task is returned.
                _ = sms.SaveAsync();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        #endregion
    }
}
