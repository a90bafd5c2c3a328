using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    /// <summary>
    /// Accounts used by the فروش documents: for each side the old numeric id (…_Moein_…, …_Tafsil_…)
    /// and the account Guid that the id is resolved to (…_MoeinGuid_…, …_TafsilGuid_…).
    /// </summary>
    public class SellCodingSettings
    {
        public int Credit_Moein_Product { get; set; }
        public int Credit_Tafsil_Product { get; set; }
        public Guid Credit_MoeinGuid_Product { get; set; }
        public Guid Credit_TafsilGuid_Product { get; set; }

        public int Debit_Moein_Discount { get; set; }
        public int Debit_Tafsil_Discount { get; set; }
        public Guid Debit_MoeinGuid_Discount { get; set; }
        public Guid Debit_TafsilGuid_Discount { get; set; }

        public int Credit_Moein_Tax { get; set; }
        public int Credit_Tafsil_Tax { get; set; }
        public Guid Credit_MoeinGuid_Tax { get; set; }
        public Guid Credit_TafsilGuid_Tax { get; set; }

        public int Credit_Moein_Avarez { get; set; }
        public int Credit_Tafsil_Avarez { get; set; }
        public Guid Credit_MoeinGuid_Avarez { get; set; }
        public Guid Credit_TafsilGuid_Avarez { get; set; }
    }
}
