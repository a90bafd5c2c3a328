/*
 * Prepares the SMS for a sale invoice and, on the path without an account id, also records the
 * customer in the phone book. The constructor stores the invoice figures, and MessageCalced fills
 * the message template from them each time it is read. Send starts Send_ on a background thread,
 * which first saves a PhoneBook entry and then either shows the send dialog or queues one outbox
 * row per valid number. Send(int) instead starts Send_U_P, which skips the phone book and queues
 * the whole number list as one account-tagged row. When the form is shown, that row is queued only
 * after the dialog returns OK.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using PayamakDAL.Hesabdari;
using PacketParser.Payamak.Setting;
using PayamakUi.Forms.FRMOprate;
using Text = PacketParser.Text;

namespace Payamak_Hesabdari
{
    public class OrderSell : IHasContext
    {
        private Guid _hGuid;
        private short _hType;
        private int _tryCount = 0;
        public string GnCode { get; } = "";
        public string Serial { get; } = "";

        public string Message { get; } = "";
        public bool ShowForm { get; }
        public Guid Guid { get; }

        public string Id2 { get; } = "";

        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);

        public DateTime DateM { get; } = DateTime.Now;

        public Guid UserGuid { get; }
        public decimal ReceptionSum { get; }
        public Guid ReceptionGuid { get; }
        public string Description { get; }
        public string FullName { get; } = "";
        public string Mobiles { get; } = "";
        public decimal SumTotal { get;}
        public decimal SumAghlam { get; }
        public decimal Discount { get; }
        public decimal Fair { get; }
        public Guid FairHTreeGuid { get; }
        public decimal Maliat { get; }
        public string Address { get; } = "";
        public decimal Account { get; }

        public OrderSell(string contextGuid, string message, bool showForm, Guid guid, string id2, DateTime dateM, Guid userGuid,
            decimal receptionSum, Guid receptionGuid, string description, decimal sumTotal, decimal sumAghlam, decimal discount,
            decimal fair, Guid fairHTreeGuid, decimal maliat, Guid hGuid, short hType, string add, string customerFullName,
            string mobiles, decimal account, string serial, string gnCode)
        {
            try
            {
                ContextGuid = contextGuid;
                Guid = guid;
                Id2 = id2;
                DateM = dateM;
                UserGuid = userGuid;
                ReceptionSum = receptionSum;
                ReceptionGuid = receptionGuid;
                Description = description;
                SumTotal = sumTotal;
                SumAghlam = sumAghlam;
                Discount = discount;
                Fair = fair;
                FairHTreeGuid = fairHTreeGuid;
                Maliat = maliat;
                _hGuid = hGuid;
                _hType = hType;
                Address = add;
                FullName = customerFullName;

                Guid = guid;
                Id2 = id2;
                DateM = dateM;
                UserGuid = userGuid;
                ReceptionSum = receptionSum;
                ReceptionGuid = receptionGuid;
                Description = description;
                SumTotal = sumTotal;
                SumAghlam = sumAghlam;
                Discount = discount;
                Fair = fair;
                FairHTreeGuid = fairHTreeGuid;
                Maliat = maliat;

                _hGuid = hGuid;
                _hType = hType;

                Message = message;
                ShowForm = showForm;
                Mobiles = mobiles;
                Account = account;
                Serial = serial;
                GnCode = gnCode;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Same pattern as the reception message but with the Sell placeholders: serial, warranty
        /// code, name, invoice number Id2, date, items sum, discount and the payable SumTotal. Each
        /// money value is formatted with N0 and a rial suffix. Account uses the same sign rule:
        /// -250000 becomes 250,000 plus the debtor word, 0 the settled wording, and a positive
        /// value the creditor word. Errors are logged and give an empty string.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                string r = Text.FixString(Message);
                try
                {
                    if (r.Contains(Sell.Serial)) r = r.Replace(Sell.Serial, Serial);
                    if (r.Contains(Sell.Garanti)) r = r.Replace(Sell.Garanti, GnCode);
                    if (r.Contains(Sell.FullName)) r = r.Replace(Sell.FullName, FullName);
                    if (r.Contains(Sell.Number)) r = r.Replace(Sell.Number, Id2);
                    if (r.Contains(Sell.Date)) r = r.Replace(Sell.Date, DateSh);
                    if (r.Contains(Sell.AghlamSum)) r = r.Replace(Sell.AghlamSum, SumAghlam.ToString("N0") + " ریال");
                    if (r.Contains(Sell.Discount)) r = r.Replace(Sell.Discount, Discount.ToString("N0") + " ریال");
                    if (r.Contains(Sell.Pardakht)) r = r.Replace(Sell.Pardakht, SumTotal.ToString("N0") + " ریال");
                    if (r.Contains(Sell.Account))
                    {
                        if (Account < 0)
                            r = r.Replace(Sell.Account,
                                (Account * -1).ToString("N0") + " ریال بدهکار");
                        else if (Account == 0)
                            r = r.Replace(Sell.Account,
                                " بی حساب");
                        else
                            r = r.Replace(Sell.Account,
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

        public void Send()
        {
            try
            {
                // The caller returns at once; exceptions thrown inside Send_ do not reach this
                // catch, which only covers creating and starting the thread.
                Thread t = new Thread(Send_);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Two separate try blocks, so a failure while saving the contact is logged and the SMS
        /// step still runs.
        /// </summary>
        public void Send_()
        {
            try
            {
                // A blank name skips the phone book entry; a null FullName throws here and is
                // logged by the first catch, and the SMS step still runs.
                if (FullName.Trim() != "")
                {
                    PhoneBook ph = new PhoneBook();
                    // With a semicolon, entries fill Mob1 to Mob10 in order; an eleventh or later
                    // number still advances count but matches no case and is not stored. For
                    // example "A;B;" gives Mob1 = A and Mob2 = B.
                    if (Mobiles.Contains(";"))
                    {
                        int count = 0;
                        string[] mobiles = Mobiles.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string m in mobiles)
                        {
                            switch (count)
                            {
                                case 0: ph.Mob1 = m; break;
                                case 1: ph.Mob2 = m; break;
                                case 2: ph.Mob3 = m; break;
                                case 3: ph.Mob4 = m; break;
                                case 4: ph.Mob5 = m; break;
                                case 5: ph.Mob6 = m; break;
                                case 6: ph.Mob7 = m; break;
                                case 7: ph.Mob8 = m; break;
                                case 8: ph.Mob9 = m; break;
                                case 9: ph.Mob10 = m; break;
                            }
                            count += 1;
                        }
                    }
                    else
                    {
                        // Without a semicolon the whole string, even an empty one, goes to Mob1.
                        ph.Mob1 = Mobiles;
                    }
                    ph.Family = FullName;
                    ph.Add1 = Address;
                    // The task is discarded, so the SMS step starts without waiting for the save,
                    // and a failure inside the task is not caught by this try.
                    _ = ph.SaveAsync();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }


            try
            {
                if (ShowForm)
                {
                    FRMSend fs = new FRMSend(ContextGuid);
                    fs.Mobiles = Mobiles;
                    fs.Message = MessageCalced;
                    fs.ShowDialog();
                }
                else
                {
                    // Same rule as on reception: split on semicolons, then only entries of 11 or
                    // more characters starting with 09 get their own outbox row.
                    string[] phones = Mobiles.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string t in phones)
                    {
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
            }
        }

        public void Send(int accountId)
        {
            try
            {
                // The account id travels as the thread's object argument and is turned back into
                // an int inside Send_U_P.
                Thread t = new Thread(Send_U_P) { IsBackground = true };
                t.Start(accountId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void Send_U_P(object o)
        {
            // Records the last step reached and is appended to the error log entry, so a logged
            // failure shows where it stopped. For example "Line:7" means the outbox row was built
            // but setting the converted account id failed; "Line:8" means the save failed.
            int line = 0;
            try
            {
                line = 1;
                if (ShowForm)
                {
                    line = 2;
                    FRMSend fs = new FRMSend(ContextGuid);
                    line = 3;
                    fs.Mobiles = Mobiles;
                    line = 4;
                    fs.Message = MessageCalced;
                    line = 5;
                    // With the dialog shown, the outbox row is written only when the dialog
                    // returns OK; the text saved is a fresh MessageCalced, not fs.Message.
                    if (fs.ShowDialog() == DialogResult.OK)
                    {
                        line = 6;
                        SmsOutBox sms = new SmsOutBox(MessageCalced, Mobiles, 1, DateTime.Now);
                        line = 7;
                        // o.ToString() is passed to Convert.ToInt32, so the int boxed by Send(int)
                        // round-trips; a null o throws and is logged with Line:7.
                        sms.AccountId = Convert.ToInt32(o.ToString());
                        line = 8;
                        sms.Save();
                        line = 9;
                    }
                }
                else
                {
                    line = 10;
                    // Here nothing is split or filtered: the full Mobiles string becomes one row.
                    SmsOutBox sms = new SmsOutBox(MessageCalced, Mobiles, 1, DateTime.Now);
                    line = 11;
                    sms.AccountId = Convert.ToInt32(o.ToString());
                    line = 12;
                    sms.Save();
                    line = 13;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + line);
            }
        }

        public string ContextGuid { get; set; }
    }
}
