using System.Windows.Forms;
using AccountingUi.Bazsazi;
using AccountingUi.SanadUi.CheckSanad;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The voucher check of the data repair (unbalanced vouchers, vouchers with two dates).</summary>
    public class VoucherCheckTests
    {
        [Fact]
        public void A_check_that_cannot_read_the_vouchers_reports_the_failure_instead_of_finding_no_fault()
        {
            // No SQL Server runs here, so the check's procedures cannot be reached.
            var cache = Run(LocalStore.OpenAsync());
            using var main = new Form();
            _ = main.Handle;
            BazsaziDataBaje.GetMainForm(cache.ContextGuid).TrySetResult(main);

            var result = Run(clsSanadTaraz.CheckSanadAsync(cache.ContextGuid, null));

            Assert.True(result.HasError);
        }
    }
}
