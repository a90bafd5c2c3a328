using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    /// <summary>
    /// Accounts used by the چک پرداختی documents: for each side the old numeric id (…_Moein_…, …_Tafsil_…)
    /// and the account Guid that the id is resolved to (…_MoeinGuid_…, …_TafsilGuid_…).
    /// </summary>
    public class CheckSHCodingSettings
    {
        public int Debit_Moein_Pardakht { get; set; }
        public int Debit_Tafsil_Pardakht { get; set; }
        public Guid Debit_MoeinGuid_Pardakht { get; set; }
        public Guid Debit_TafsilGuid_Pardakht { get; set; }
    }
}
