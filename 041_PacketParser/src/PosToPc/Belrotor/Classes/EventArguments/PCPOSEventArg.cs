/*
 * Carries one terminal transaction result as raw strings. PcPosBelrotor passes it by reference to
 * the magic SendTransSynch call, and ConvertMagicResponse copies the fields into a PosResult,
 * reformatting SwitchDate and SwitchTime.
 */
using System;

namespace PacketParser.PosToPc.Belrotor.Classes.EventArguments
{
    internal class PCPOSEventArg : System.EventArgs
    {
        public string Amount { get; set; }
        public string BillNo { get; set; }
        public string CardNo { get; set; }
        public string MerchantNo { get; set; }
        public string PosRes { get; set; }
        public string RefNo { get; set; }
        public string RequestId { get; set; }
        public string SwitchDate { get; set; }
        public string SwitchRes { get; set; }
        public string SwitchTime { get; set; }
        public string TerminalNo { get; set; }
        public string TraceNo { get; set; }
        public string TransCode { get; set; }
    }
}
