/*
 * Builds a reception SMS from a template and either opens the send dialog with it or queues it in
 * the outbox. The constructor fixes the data once, and MessageCalced rebuilds the text from those
 * values on every read. All three send methods go through MessageCalced. Send runs Send_ on a
 * background thread, while Send(int) runs on the caller's thread and tags the message with an
 * account id.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using PayamakUi.Forms.FRMOprate;
using Text = PacketParser.Text;
using PayamakDAL.Hesabdari;

namespace Payamak_Hesabdari
{
    public class ClsReception : IHasContext
    {
        public string Message { get; } = "";
        public bool ShowForm { get; }
        public Guid Guid { get; }

        /// <summary>
        /// Computed from DateM on each read; it is what replaces the date placeholder.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);

        public DateTime DateM { get; } = DateTime.Now;

        public Guid UserGuid { get; }

        public string FullName { get; } = "";
        public string Mobiles { get; } = "";
        public decimal Price { get; }
        public decimal Account { get; }

        public ClsReception(string contextGuid, string message, bool showForm, Guid guid, DateTime dateM, Guid userGuid, 
            decimal price, string customerFullName, string mobiles, decimal account)
        {
            ContextGuid = contextGuid;
            Guid = guid;
            DateM = dateM;
            UserGuid = userGuid;
            Price = price;
            FullName = customerFullName;

            Guid = guid;
            DateM = dateM;
            UserGuid = userGuid;
            Message = message;
            ShowForm = showForm;
            Mobiles = mobiles;
            Account = account;
        }

        /// <summary>
        /// Starts from Text.FixString(Message) and swaps each Reception placeholder found for a
        /// field value, with amounts formatted with N0 and a rial suffix. Account picks one of
        /// three wordings by sign: -1500000 becomes 1,500,000 followed by the debtor word, 0
        /// becomes the settled wording, and 2000 becomes 2,000 followed by the creditor word, with
        /// separators following the current culture. Any exception is logged and an empty string
        /// returned.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                string r = Text.FixString(Message);
                try
                {
                    if (r.Contains(Reception.FullName)) r = r.Replace(Reception.FullName, FullName);
                    if (r.Contains(Reception.Date)) r = r.Replace(Reception.Date, DateSh);
                    if (r.Contains(Reception.Price)) r = r.Replace(Reception.Price, Price.ToString("N0") + " ریال");
                    if (r.Contains(Reception.Account))
                    {
                        if (Account < 0)
                            r = r.Replace(Reception.Account,
                                (Account * -1).ToString("N0") + " ریال بدهکار");
                        else if (Account == 0)
                            r = r.Replace(Reception.Account,
                                " بی حساب");
                        else
                            r = r.Replace(Reception.Account,
                                Account.ToString("N0") + " ریال بستانکار");
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return "";
                }
                return r;
            }
        }

        public void Send_()
        {
            try
            {
                if (ShowForm)
                {
                    FRMSend fs = new FRMSend(ContextGuid) { Mobiles = Mobiles, Message = MessageCalced };
                    fs.ShowDialog();
                }
                else
                {
                    // Numbers are separated by semicolons; empty entries from doubled or trailing
                    // semicolons are dropped.
                    string[] phones = Mobiles.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string t in phones)
                    {
                        // Only entries of at least 11 characters starting with 09 are queued, one
                        // outbox row each; an entry starting with 021 is skipped. Length is
                        // checked first, so Substring never runs on a string shorter than two
                        // characters.
                        if (t.Length >= 11 && t.Substring(0, 2) == "09")
                        {
                            SmsOutBox sms = new SmsOutBox(MessageCalced, t);
                            sms.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                MessageBox.Show("خطا در ارسال پیامک\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void Send(int accountId)
        {
            try
            {
                if (ShowForm)
                {
                    FRMSend fs = new FRMSend(ContextGuid) { Mobiles = Mobiles, Message = MessageCalced };
                    fs.ShowDialog();
                }
                else
                {
                    // Unlike Send_, the whole Mobiles string goes into one outbox entry without
                    // splitting or filtering.
                    SmsOutBox sms = new SmsOutBox(MessageCalced, Mobiles, 1, DateTime.Now);
                    sms.AccountId = accountId;
                    sms.Save();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                MessageBox.Show("خطا در ارسال پیامک\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Send()
        {
            // Runs on a background thread so the caller returns at once and the thread does not
            // keep the process alive; errors inside Send_ are logged and shown from that thread.
            Thread t = new Thread(Send_) { IsBackground = true };
            t.Start();
        }

        public string ContextGuid { get; set; }
    }
}
