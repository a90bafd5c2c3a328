using System.Collections.Generic;

namespace PacketParser.Entities.SerializeData
{
    /// <summary>
    /// Settings of a bank account kept as JSON in its tafsil's SerializedData: the barcode
    /// patterns its POS slips are recognised by, the account and branch details, the holder and
    /// agent details, the POS device connection and what a save does when the balance would go
    /// negative.
    /// </summary>
    public class BankData
    {
        public List<string> BarcodeFormatList { get; set; } = new List<string>();

        public bool IsPos { get; set; }
        public string Shobe { get; set; }
        public string ShobeCode { get; set; }
        public string HesabNo { get; set; }
        public string ShabaNumber { get; set; }
        public string CardNumber { get; set; }
        public string HesabType { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
        public string Fax { get; set; }

        public string DarandeName { get; set; }
        public string DarandeTel { get; set; }
        public string DarandeADD { get; set; }
        public string VName { get; set; }
        public string VFName { get; set; }
        public string VShenas { get; set; }
        public string VMeli { get; set; }
        public string VPosti { get; set; }
        public string VTel { get; set; }
        public string VAdd { get; set; }

        public string PortName { get; set; }
        public EnumConnectionType ConnectionType { get; set; }
        public long PortSpeed { get; set; }
        public double PosMultiplier { get; set; } = 1;

        /// <summary>
        /// The older flag: true lets the balance go negative. NegativeAmount replaces it.
        /// </summary>
        public bool BankManfi { get; set; }

        /// <summary>
        /// The result state a negative balance gives; null on records that only carry BankManfi.
        /// </summary>
        public ReturnedState? NegativeAmount { get; set; }
    }
}
