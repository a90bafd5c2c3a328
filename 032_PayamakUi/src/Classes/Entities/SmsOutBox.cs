    /*
     * Outbox row as the UI builds it on top of BaseSmsOutBox. Each constructor fills a different
     * subset of the base properties: message, recipient, sender, priority, delivery, scheduled
     * time, account or referenced id. Img holds a picture for display. Every constructor except
     * the one taking a country code logs and swallows any exception thrown while setting
     * properties, which leaves a partly filled row.
     */
    using PayamakSettings;
    using System;
    using System.Linq;
    using System.Drawing;
    using System.Windows.Forms;
    using Serilog;
    using PacketParser.Payamak.Entities;
    using PayamakDAL.Business;

    namespace PayamakUi.Classes.Entities
    {
        public class SmsOutBox : BaseSmsOutBox
        {

            #region properties
            public Image Img
            {
                get; set;
            }
            #endregion

            #region constructor
            /// <summary>
            /// Sets only message, recipient and sender; priority, delivery and schedule keep
            /// whatever the base class starts with.
            /// </summary>
            public SmsOutBox(string message, string number, string senderNumber)
            {
                try
                {
                    Number = number;
                    Message = message;
                    SenderNumber = senderNumber;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            /// <summary>
            /// With every argument left out, this gives an empty message and number, priority 0 and
            /// a schedule of the moment of construction.
            /// </summary>
            public SmsOutBox(string message = "", string number = "", short priority = 0, DateTime? schedulingM = null)
            {
                try
                {
                    Message = message;
                    Number = number;
                    Priority = priority;
                    // A null schedule means send now.
                    SchadulingM = schedulingM ?? DateTime.Now;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            /// <summary>
            /// Also stores the referenced id and the account id exactly as given.
            /// </summary>
            public SmsOutBox(string message, string number, string senderNumber, int refrencedId, int accountId)
            {
                try
                {
                    Number = number;
                    Message = message;
                    AccountId = accountId;
                    SenderNumber = senderNumber;
                    RefrencedId = refrencedId;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            /// <summary>
            /// Ties the row to an account; each local number (a leading 0) takes the country's calling code instead,
            /// so 09121234567 with Iran is stored as +989121234567 (which Number reads back as 09121234567).
            /// </summary>
            public SmsOutBox(string message, string number, string senderNumber, CountryPhoneCodeType countryCode, int accountId)
            {
                // Entries are trimmed and blanks dropped, and a null list gives an empty Number.
                // Numbers starting with "00" or "+" pass unchanged; only a single leading 0 is
                // replaced. There is no try/catch here, so errors reach the caller.
                Number = string.Join(",", (number ?? "").Split(',')
                    .Select(n => n.Trim())
                    .Where(n => n != "")
                    .Select(n => n.StartsWith("0") && !n.StartsWith("00") ? "+" + (int)countryCode + n.Substring(1) : n));
                Message = message;
                AccountId = accountId;
                SenderNumber = senderNumber;
            }

            /// <summary>
            /// This is the form GSM.SaveAsync and GSM.SaveExcelAsync use, with the scheduled time
            /// supplied by the caller.
            /// </summary>
            public SmsOutBox(string message, string number, bool delivery, short priority, DateTime schadulingM)
            {
                try
                {
                    Number = number;
                    Message = message;
                    Priority = priority;
                    Delivery = delivery;
                    SchadulingM = schadulingM;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            /// <summary>
            /// The schedule is left at the base class's starting value.
            /// </summary>
            public SmsOutBox(string message, string number, bool delivery, string encoding, short priority)
            {
                try
                {
                    Number = number;
                    Message = message;
                    Priority = priority;
                    Delivery = delivery;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            #endregion

        }
    }
