using PacketParser.Entities;

namespace SolraTix.Sanad
{
    /// <summary>
    /// Builds a voucher for interest paid into a bank: Price is debited to the bank and credited
    /// to CreditTafsilGuid's account (the mirror of clsKasrKarmozd).
    /// </summary>
    public class clsVarizSood : clsTafsilToTafsilSanad
    {
        public clsVarizSood(string contextGuid, JallaLio.ContextHolder databaseContext)
            : base(contextGuid, databaseContext, "BankVarizeSood", "sp_RemoveVSanadDetail_in_Transfer_BankVarizSood")
        {
            this.CreditPrefix = "Credit";
            this.CreditOptional = true;
            this.DebitPrefix = "Bank";
            this.DocumentType = Document.BankTransfer;
            this.WithSerial = true;
        }

        protected override string RowDescription(string creditName, string debitName) => "واریز سود به " + debitName;
    }
}
