using System.Linq;
using System.Windows.Forms;
using AccountingUi.Report.Customers.Reports;
using AccountingUi.Report.UC;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The filter of the profit share report (سود مشارکت): a date range and a percent.</summary>
    public class ProfitShareFilterTests
    {
        private static T Box<T>(Control parent, string name) where T : Control => parent.Controls.Find(name, true).OfType<T>().Single();

        [Fact]
        public void A_percent_box_the_user_folds_away_gives_no_percent_whatever_was_typed_in_it()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = new FRMFilterBGeneration(cache.ContextGuid, null);
            form.Show();
            var percent = Box<UCPercent>(form, "UcPercent1");
            Box<TextBox>(percent, "TXTPercent").Text = "5";
            Assert.Equal(5d, percent.Percent);

            // What a click on the box's header does.
            Box<UCPanel>(percent, "UcHesabSelect1").Expand = false;

            Assert.Equal(0d, percent.Percent);
        }
    }
}
