using System;
using System.Threading.Tasks;
using EntityCache;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using SolraTix;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The version-5 transfer steps (SolraTix) when the old database cannot be read: the step must
    /// report the error and leave its done flag clear, so the next transfer runs it again.
    /// </summary>
    public class V5TransferReadTests
    {
        // Nothing listens on port 1, so opening the connection fails at once.
        const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Acc;User Id=u;Password=p;Connect Timeout=2";

        [Fact]
        public async Task CustomerTitles_UnreadableSource_StepIsNotMarkedDone()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var sett = new TransferSettings();

            var ret = await clsCusTitle.SaveOnAccountingV5(contextGuid, EnSystem.Accounting, Unreachable,
                new TransferSqquestAggregator(contextGuid, null), sett);

            Assert.True(ret.HasError);
            Assert.False(sett.CusTitle);
        }

        [Fact]
        public async Task ProductGroups_UnreadableSource_StepIsNotMarkedDone()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var sett = new TransferSettings();

            var ret = await clsPrdGroup.SaveOnAccountingV5(contextGuid, EnSystem.Accounting, Unreachable,
                new TransferSqquestAggregator(contextGuid, null), sett);

            Assert.True(ret.HasError);
            Assert.False(sett.PrdGroup);
        }

        [Fact]
        public async Task Customers_UnreadableSource_StepIsNotMarkedDone()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var sett = new TransferSettings();
            var waiter = new TransferSqquestAggregator(contextGuid, null);
            // The steps the customers wait for have finished.
            foreach (var step in new[] { waiter.CusGroup, waiter.CusTitle, waiter.TafsilGroup, waiter.Tafsil })
                step.TaskStatus.TrySetResult(true);

            var ret = await clsCustomer.SaveOnAccountingV5(contextGuid, EnSystem.Accounting, Unreachable, waiter, sett);

            Assert.True(ret.HasError);
            Assert.False(sett.Customers);
        }
    }
}
