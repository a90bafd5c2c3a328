/*
 * Checks that saving a detail-account group whose code range encloses a stored group's range is
 * refused.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Saving a detail-account group whose code range overlaps a stored group's range.
    /// </summary>
    public class TafsilGroupCodeRangeTests
    {
        [Fact]
        public async Task ARangeThatEnclosesAStoredRangeIsRefused()
        {
            var cache = await LocalStore.OpenAsync();
            // The stored range is 100 to 199 and the new one is 50 to 300: it contains the old
            // range whole, with neither of its ends inside it.
            var stored = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 100, CodeMax = 199, Status = true };
            var wider = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "بانک ها", CodeMin = 50, CodeMax = 300, Status = true };

            var first = await stored.SaveAsync(EnSystem.Global, false);
            var second = await wider.SaveAsync(EnSystem.Global, false);

            Assert.False(first.HasError, first.GetErrorMessage());
            Assert.True(second.HasError);
            // The error must name the stored group that the new range overlaps.
            Assert.Contains("اشخاص", second.GetErrorMessage());
        }
    }
}
