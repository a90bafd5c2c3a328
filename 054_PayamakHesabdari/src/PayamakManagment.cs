/*
 * Builds a sales summary SMS from a template and queues it in the outbox on a background thread.
 * The caller supplies already formatted date and time strings plus the totals. MessageCalced swaps
 * each SellManage placeholder for the matching value, and Send_ stores the result for the given
 * numbers under the given account id.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PayamakDAL.Business;
using Text = PacketParser.Text;
using PayamakDAL.Hesabdari;


namespace Payamak_Hesabdari
{
    public class PayamakManagment
    {
        private string _reciverNumber;
        private int _accountId;
        /// <summary>
        /// Settable, and MessageCalced is read only inside the thread, so the text is built from
        /// whatever Message holds when Send_ runs, not when Send is called.
        /// </summary>
        public string Message { get; set; } = "";
        public string DateNow { get; } = "";
        public string TimeNow { get; } = "";
        public decimal SumSell { get; }
        public decimal SumDiscount { get; }
        public decimal SumNaghdi { get; }
        public decimal SumBank { get; }
        public int CheckCount { get; }
        public decimal CheckSum { get; }
        public string Mobiles { get; } = "";

        public PayamakManagment(string mobiles, int accountId, string message, string dateNow, string timeNow, 
            decimal sumSell, decimal sumDiscount, decimal sumNaghdi, decimal sumBank, int checkCount, decimal checkSum)
        {
            try
            {
                _accountId = accountId;
                Message = message;
                DateNow = dateNow;
                TimeNow = timeNow;
                SumSell = sumSell;
                SumDiscount = sumDiscount;
                SumNaghdi = sumNaghdi;
                SumBank = sumBank;
                CheckCount = checkCount;
                CheckSum = checkSum;
                Mobiles = mobiles;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Money totals are formatted with N0 and, unlike the other message classes here, get no
        /// currency suffix; CheckCount is inserted as a plain integer. For example SumBank 1200000
        /// appears as 1,200,000 under a culture using commas. An exception is logged and yields an
        /// empty string.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    // FixString runs before any replacement, so placeholders are searched for in
                    // the fixed text.
                    string r = Text.FixString(Message);
                    if (r.Contains(SellManage.DateNow))
                    {
                        r = r.Replace(SellManage.DateNow, DateNow);
                    }
                    if (r.Contains(SellManage.TimeNow))
                    {
                        r = r.Replace(SellManage.TimeNow, TimeNow);
                    }
                    if (r.Contains(SellManage.SumSell))
                    {
                        r = r.Replace(SellManage.SumSell, SumSell.ToString("N0"));
                    }
                    if (r.Contains(SellManage.SumDiscount))
                    {
                        r = r.Replace(SellManage.SumDiscount, SumDiscount.ToString("N0"));
                    }
                    if (r.Contains(SellManage.SumNaghdi))
                    {
                        r = r.Replace(SellManage.SumNaghdi, SumNaghdi.ToString("N0"));
                    }
                    if (r.Contains(SellManage.SumBank))
                    {
                        r = r.Replace(SellManage.SumBank, SumBank.ToString("N0"));
                    }
                    if (r.Contains(SellManage.ContCheck))
                    {
                        r = r.Replace(SellManage.ContCheck, CheckCount.ToString());
                    }
                    if (r.Contains(SellManage.SumCheck))
                    {
                        r = r.Replace(SellManage.SumCheck, CheckSum.ToString("N0"));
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
                // Only thread creation is covered by this catch; failures inside Send_ are logged
                // there.
                System.Threading.Thread t = new System.Threading.Thread(Send_);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void Send_()
        {
            try
            {
                // The whole Mobiles string goes into one outbox row, with no splitting or number
                // check.
                SmsOutBox sms = new SmsOutBox(MessageCalced, Mobiles, 1, DateTime.Now);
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
