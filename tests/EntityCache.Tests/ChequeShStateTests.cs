/*
 * Stores a paid issued cheque straight through the repository, loads it through the business
 * layer, and checks the status text it shows.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class ChequeShStateTests
    {
        [Fact]
        public async Task LoadedChequeShowsItsStoredState()
        {
            var cache = await LocalStore.OpenAsync();
            var cheque = new ViewCheckShBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), Number = "123", Price = 1000, Status = ENCheckSHStatus.Pardakht_Shode,
                DateSarresidM = new DateTime(2024, 3, 20)
            };

            // This skips the business save and writes the view with the repository's own
            // arguments.
            var saved = await cache.CacheRepository.IViewCheckShRepository.SaveAsync(cheque, 0, default, "test");

            Assert.False(saved.HasError, saved.GetErrorMessage());
            var loaded = await ViewCheckShBusiness.GetAsync(cache.ContextGuid, cheque.Guid);
            // ST has to equal the display text of the stored enum value, not its name.
            Assert.Equal(PacketParser.Utilities.GetDisplay(ENCheckSHStatus.Pardakht_Shode), loaded.ST);
        }
    }
}
