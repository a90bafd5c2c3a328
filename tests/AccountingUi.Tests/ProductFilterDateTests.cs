using AccountingUi.Products.Product;
using EntityCache.Filters;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The product list's advanced search (frmProductFilter): its creation-date filter.</summary>
    public class ProductFilterDateTests
    {
        [Fact]
        public void Confirming_the_filter_unchanged_gives_back_the_creation_date_it_was_opened_with()
        {
            var cache = Run(LocalStore.OpenAsync());
            var created = PacketParser.Calendar.ShamsiToMiladi("1402/07/15");
            using var form = new frmProductFilter(cache.ContextGuid, new ProductCompactFilter { Status = true, CreationDate = created }, EnProductType.Product);
            form.Show();

            ReportFilterTests.Report(form, "btn_sabt");

            Assert.Equal(created, form.Filter.CreationDate);
        }
    }
}
