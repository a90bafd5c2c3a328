/*
 * Parses a PCPOSResponceBase reply once, at construction. Each getter's text has its label
 * stripped and is converted into a typed property, and the numeric Result is then mapped to a
 * Persian message. Any failure is logged and leaves the remaining properties at their defaults.
 */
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

        public PosToPcManager(PacketParser.PosToPc.PCPOSResponceBase res)
        {
            Calculate(res);

        }

        /// <summary>
        /// Message must come after Result because ProcessResult reads it; if GetPANID throws,
        /// CardNumber and RefrencedNumber stay null while Result and Message are already set.
        /// </summary>
        void Calculate(PacketParser.PosToPc.PCPOSResponceBase res)
        {
            try
            {
                // Result comes from GetTrxnResp after its "RN = " label text is removed.
                Result = PacketParser.Utilities.ParseToInt(res.GetTrxnResp().Replace("RN = ", ""), 0);
                TerminalCode = res.GetTerminalID().Replace("TM = ", "");
                DateM = PacketParser.Utilities.ParseToDate(res.GetTrxnDateTime().Replace("TI = ", ""));
                SequenceNumber = res.GetTraceNo().Replace("TR = ", "");
                Message = ProcessResult();
                CardNumber = res.GetPANID().Replace("PN = ", "");
                RefrencedNumber = res.GetTrxnRRN().Replace("RN = ", "");
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }

        }

        /// <summary>
        /// Covers the same codes as the ENRS enum (0, 12, 50 to 65, 99), one if per code; any other
        /// value, such as 7, returns "", which ResponseReady replaces with a generic error message.
        /// </summary>
        public string ProcessResult()
        {
            string ret = "";
            try
            {
                if (Result == 0) ret = "عملیات موفق";
                if (Result == 12) ret = "تراکنش نامعتبر است";
                if (Result == 50) ret = "عدم برقراری ارتباط با مرکز";
                if (Result == 51) ret = "موجودی کافی نمی باشد";
                if (Result == 54) ret = "تاریخ انقضای کارت سپری شده است";
                if (Result == 55) ret = "رمز کارت اشتباه است";
                if (Result == 56) ret = "کارت نامعتبر است";
                if (Result == 58) ret = "پایانه غیر مجاز است";
                if (Result == 61) ret = "مبلغ نامعتبر است";
                if (Result == 65) ret = "تعداد دفعات ورود رمز اشتباه بی از حد مجاز است";
                if (Result == 99) ret = "لغو درخواست";
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }
            return ret;
        }
    }
}
