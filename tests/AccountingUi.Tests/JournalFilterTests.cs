using System.Linq;
using System.Threading;
using AccountingUi.Report.Sorthaye_Mali.Rozname;
using AccountingUi.Report.UC.NewUserControls;
using PacketParser.Filters;
using Xunit;
using static AccountingUi.Tests.ReportFilterTests;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The journal filter hands back the ranges the user sees: no date when the date box is off, an open upper code.</summary>
    public class JournalFilterTests
    {
        [Fact]
        public void A_filter_with_no_dates_and_a_cleared_upper_moein_code_gives_no_dates_and_a_range_from_the_start_code_upward()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = new frmRoznameFilter(cache.ContextGuid, null, new RoznameFilter { MoeinCodeFrom = 1105, MoeinCodeTo = 1200 }, true);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var moein = Box<UcMoeinNew>(form, "ucMoein");
            var tafsil = Box<UcTafsilNew>(form, "ucTafsil");
            WaitFor(() => moein.CodeTo == 1200 && !tafsil.Visible);

            Assert.False(Box<UcDateNew>(form, "ucDateNew1").Visible);
            moein.Controls.Find("txtCodeTo", true).Single().Text = "";
            ReportFilterTests.Report(form);

            Assert.Null(form.Filter.DateFrom);
            Assert.Null(form.Filter.DateTo);
            Assert.Equal(1105, form.Filter.MoeinCodeFrom);
            Assert.True(form.Filter.MoeinCodeTo >= 1105);
        }
    }
}
