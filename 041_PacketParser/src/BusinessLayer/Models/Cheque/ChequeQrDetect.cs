/*
 * Holds fields read from a cheque's QR data, plus the bank. BankTypeForDisplay is excluded from
 * Newtonsoft JSON, so serialized output carries only BankType.
 */
using PacketParser.Entities;
using Newtonsoft.Json;

namespace PacketParser.BusinessLayer.Models.Cheque
{
    public class ChequeQrDetect
    {
        public string NationalCode { get; set; }
        public string ShabaCode { get; set; }
        public string BranchCode { get; set; }
        public string ChequeNumber { get; set; }
        public string SayadiNumber { get; set; }
        public EnBank BankType { get; set; }
        [JsonIgnore]
        public string BankTypeForDisplay => Utilities.GetDisplay(BankType);
    }
}
