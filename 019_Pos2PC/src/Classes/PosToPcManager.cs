/*
 * Turns a parsed Parsian-style terminal response into plain values: each getter's text has its
 * label prefix stripped, and the numeric response code is mapped to a Persian message.
 * Pos2PcManager.ResponseReady builds one of these per reply and copies its properties.
 */
using PacketParser;
using PacketParser.PosToPc;
using PacketParser.PosToPc.TejaratElectronicParsian;
using System;

namespace Pos2PC.Classes
{
    public class PosToPcManager
    {
        public string Message { get; private set; }

        public int Result { get; private set; }
        public DateTime DateM { get; private set; }

        public string TerminalCode { get; private set; }

        public string SequenceNumber { get; private set; }
      
        public string CardNumber { get; private set; }

        public string RefrencedNumber { get; private set; }

        public PosToPcManager(PCPOSResponceBase res)
        {
            Calculate(res);
        }

        private void Calculate(PCPOSResponceBase res)
        {
            try
            {
                // The code is parsed after removing the "RN = " prefix, so "RN = 51" gives 51.
                // Result must be set before ProcessResult runs below.
                Result = Utilities.ParseToInt(res.GetTrxnResp().Replace("RN = ", ""), 0);
                TerminalCode = res.GetTerminalID().Replace("TM = ", "");
                DateM = Utilities.ParseToDate(res.GetTrxnDateTime().Replace("TI = ", ""));
                SequenceNumber = res.GetTraceNo().Replace("TR = ", "");
                Message = ProcessResult();
                CardNumber = res.GetPANID().Replace("PN = ", "");
                RefrencedNumber = res.GetTrxnRRN().Replace("RN = ", "");
            }
            catch (Exception ex)
            {
                // If any getter throws, the properties after it keep their defaults and the error
                // is only logged.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Checks Result against ENRS values and the plain numbers 57, 75 and 81. No two checks
        /// share a value, so at most one message is chosen, and an unlisted code such as 13 returns
        /// an empty string.
        /// </summary>
        public string ProcessResult()
        {
            string retVal = "";
            try
            {
                if (Result == (int)ENRS.OK)
                {
                    retVal = "عملیات موفق";
                }

                if (Result == (int)ENRS.Transaction_NaMotabar)
                {
                    retVal = "تراکنش نامعتبر است";
                }

                if (Result == (int)ENRS.AdameBargharariErtebat_Markaz)
                {
                    retVal = "عدم برقراری ارتباط با مرکز";
                }

                if (Result == (int)ENRS.AdameMojoodi)
                {
                    retVal = "موجودی کافی نمی باشد";
                }

                if (Result == (int)ENRS.CartDateExpire)
                {
                    retVal = "تاریخ انقضای کارت سپری شده است";
                }

                if (Result == (int)ENRS.PassInCorrect)
                {
                    retVal = "رمز کارت اشتباه است";
                }

                if (Result == (int)ENRS.CartNamotabar)
                {
                    retVal = "کارت نامعتبر است";
                }

                if (Result == 57)
                {
                    retVal = "تراکنش غیرمجاز";
                }

                if (Result == (int)ENRS.PayaneGheyreMojaz)
                {
                    retVal = "پایانه غیر مجاز است";
                }

                if (Result == (int)ENRS.TransactionPriceBig)
                {
                    retVal = "مبلغ نامعتبر است";
                }

                // 75 shares the message of ENRS.ErrorPassReapetedTooMany (65).
                if (Result == (int)ENRS.ErrorPassReapetedTooMany || Result == 75)
                {
                    retVal = "تعداد دفعات ورود رمز اشتباه بی از حد مجاز است";
                }

                if (Result == 81)
                {
                    retVal = "عدم دریافت پاسخ در زمان مشخص";
                }

                if (Result == (int)ENRS.Canceled)
                {
                    retVal = "لغو درخواست";
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return retVal;
        }
    }
}
