using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    /// <summary>
    /// Accounts used when bank activity is posted: the credit side of deposited interest and the
    /// debit side of deducted bank fees. Guid.Empty means not chosen yet.
    /// </summary>
    public class BankActivityCodingSetting
    {
        public Guid Credit_MoeinGuid_VarizSood { get; set; } = Guid.Empty;
        public Guid Credit_TafsilGuid_VarizSood { get; set; } = Guid.Empty;
        public Guid Debit_MoeinGuid_KasrKarmozd { get; set; } = Guid.Empty;
        public Guid Debit_TafsilGuid_KasrKarmozd { get; set; } = Guid.Empty;
    }
}
