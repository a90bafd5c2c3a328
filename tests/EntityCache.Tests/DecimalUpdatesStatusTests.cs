/*
 * Saves an inactive price change and reads it back by its decimal Guid, once filtered for inactive
 * and once for active entries.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Xunit;

namespace EntityCache.Tests
{
    public class DecimalUpdatesStatusTests
    {
        [Fact]
        public async Task PriceChangeKeepsItsStatusInTheLocalStore()
        {
            var cache = await LocalStore.OpenAsync();
            var decimalGuid = Guid.NewGuid();
            var change = new DecimalUpdatesBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), DecimalGuid = decimalGuid, DateM = DateTime.Now, Price = 105, Status = false
            };

            // default passes an empty cancellation token.
            var saved = await change.SaveAsync(default);

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The third argument filters by Status. false must return exactly the saved change,
            // and its Status must still read false.
            var inactive = await DecimalUpdatesBusiness.GetAllByDecimalGuidAsync(cache.ContextGuid, decimalGuid, false);
            Assert.Equal(new[] { change.Guid }, inactive.Select(p => p.Guid));
            Assert.False(inactive.Single().Status);
            // The same decimal Guid filtered for active entries must be empty.
            Assert.Empty(await DecimalUpdatesBusiness.GetAllByDecimalGuidAsync(cache.ContextGuid, decimalGuid, true));
        }
    }
}
