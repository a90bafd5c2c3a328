using PacketParser.Entities;

namespace SolraTix.Sanad
{
    /// <summary>
    /// Builds a voucher for cash moved between two cash boxes: Price is debited to the second box
    /// and credited to the first, as clsBankBankEnteghal does for two banks.
    /// </summary>
    public class clsSandouqSandouqEnteghal : clsTafsilToTafsilSanad
    {
        public clsSandouqSandouqEnteghal(string contextGuid, JallaLio.ContextHolder databaseContext)
            : base(contextGuid, databaseContext, "SandoghSandoghEnteghal", "sp_RemoveVSanadDetail_in_Transfer_SandoghEnteghal")
        {
            this.CreditPrefix = "Sandogh1";
            this.DebitPrefix = "Sandogh2";
            this.DocumentType = Document.BankBardashteNaghd;
        }

        protected override string RowDescription(string creditName, string debitName)
            => "انتقال وجه از " + creditName + " به " + debitName;
    }
}
