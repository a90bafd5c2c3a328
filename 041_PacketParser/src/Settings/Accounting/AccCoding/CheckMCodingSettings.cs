using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    /// <summary>
    /// Accounts used by the چک دریافتی documents: for each side the old numeric id (…_Moein_…, …_Tafsil_…)
    /// and the account Guid that the id is resolved to (…_MoeinGuid_…, …_TafsilGuid_…).
    /// </summary>
    public class CheckMCodingSettings
    {
        public int Debit_Moein_Reception { get; set; }
        public int Debit_Tafsil_Reception { get; set; }
        public Guid Debit_MoeinGuid_Reception { get; set; }
        public Guid Debit_TafsilGuid_Reception { get; set; }
    }
}
