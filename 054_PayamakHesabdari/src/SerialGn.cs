/*
 * Builds a warranty or serial notice SMS and writes it to the outbox in one synchronous call.
 * MessageCalced swaps the Serial placeholders for the customer name, warranty code, the date from
 * DateM and the serial number. Send stores the result with the account id and DateSendM.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PayamakDAL.Business;
using Text = PacketParser.Text;
using PayamakDAL.Hesabdari;

namespace Payamak_Hesabdari
{
    public class SerialGn
    {
        private int _accountId = 0;
        public string Message { get; set; } = "";
        public string GnCode { get; } = "";
        public string Serial { get; } = "";

        /// <summary>
        /// DateM comes from the dateSarresiM argument, so this is the date put in the message,
        /// while DateSendM is used only as the outbox time.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);

        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);

        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;

        public string FullName { get; } = "";
        public string Mobiles { get; }
        public SerialGn(int accountId, string gnCode, string serial, DateTime dateSarresiM, DateTime dateSend, 
            string customerFullName, string mobiles, string msg)
        {
            try
            {
                _accountId = accountId;
                Message = msg;
                GnCode = gnCode;
                Serial = serial;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = mobiles;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public string MessageCalced
        {
            get
            {
                try
                {
                    string r = Text.FixString(Message);
                    // The placeholder class is fully qualified because, inside this class, the
                    // name Serial resolves to its own Serial property.
                    if (r.Contains(PayamakDAL.Hesabdari.Serial.Pardazande))
                    {
                        r = r.Replace(PayamakDAL.Hesabdari.Serial.Pardazande, FullName);
                    }
                    if (r.Contains(PayamakDAL.Hesabdari.Serial.GNCode))
                    {
                        r = r.Replace(PayamakDAL.Hesabdari.Serial.GNCode, GnCode);
                    }
                    if (r.Contains(PayamakDAL.Hesabdari.Serial.GNDate))
                    {
                        r = r.Replace(PayamakDAL.Hesabdari.Serial.GNDate, DateSh);
                    }
                    if (r.Contains(PayamakDAL.Hesabdari.Serial.SerialNumber))
                    {
                        r = r.Replace(PayamakDAL.Hesabdari.Serial.SerialNumber, Serial);
                    }
                    return r;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return "";
            }
        }

        public void Send()
        {
            try
            {
                // The other classes pass DateTime.Now here; this one passes DateSendM. The whole
                // Mobiles string goes into one row, and on an exception the error is logged and
                // the call returns normally.
                SmsOutBox sms = new SmsOutBox(MessageCalced, Mobiles, 1, DateSendM);
                sms.AccountId = _accountId;
                sms.Save();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
