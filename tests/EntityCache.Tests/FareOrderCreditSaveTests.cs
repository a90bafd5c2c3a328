/*
 * Saves a credit whose Moein and Tafsil Guids point to nothing in the store, and checks that the
 * save fails and leaves no record.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class FareOrderCreditSaveTests
    {
        [Fact]
        public async Task ACreditWhoseAccountsAreNotFoundIsNotWritten()
        {
            var cache = await LocalStore.OpenAsync();
            var credit = new FareOrderCreditBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), MoeinGuid = Guid.NewGuid(), TafsilGuid = Guid.NewGuid(), Status = true };

            var saved = await credit.SaveAsync(EnSystem.Accounting, CancellationToken.None);

            Assert.True(saved.HasError);
            // A null read shows the failed save wrote nothing under the credit's Guid.
            Assert.Null(await FareOrderCreditBusiness.GetAsync(cache.ContextGuid, credit.Guid));
        }
    }
}
