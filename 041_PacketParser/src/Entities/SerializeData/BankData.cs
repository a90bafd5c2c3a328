using System.Collections.Generic;

namespace PacketParser.Entities.SerializeData
{
    /// <summary>
    /// Settings of a bank account kept as JSON in its tafsil's SerializedData: the barcode
    /// patterns its POS slips are recognised by.
    /// </summary>
    public class BankData
    {
        public List<string> BarcodeFormatList { get; set; } = new List<string>();
    }
}
