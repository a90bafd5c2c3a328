/*
 * Checks that disposing a sales lead also disposes every phone number attached to it. No local
 * store is opened. The numbers come from SarNakhNumbersBusiness.GetFactoryAsync for the lead and
 * join it through AddDetailNumbersListAsync before the lead is disposed.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Closing a sales lead disposes every phone number of it.
    /// </summary>
    public class SarNakhDisposeTests
    {
        [Fact]
        public async Task DisposingALeadDisposesAllItsNumbers()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var lead = new SarNakhBusiness(contextGuid) { Guid = Guid.NewGuid() };
            var first = await SarNakhNumbersBusiness.GetFactoryAsync(contextGuid, lead);
            first.Number = "02112345678";
            var second = await SarNakhNumbersBusiness.GetFactoryAsync(contextGuid, lead);
            second.Number = "09121234567";
            await lead.AddDetailNumbersListAsync(first);
            await lead.AddDetailNumbersListAsync(second);

            // Only the lead is disposed; the numbers must follow it.
            lead.Dispose();

            Assert.True(first.IsDisposed && second.IsDisposed);
            Assert.True(lead.IsDisposed);
        }
    }
}
