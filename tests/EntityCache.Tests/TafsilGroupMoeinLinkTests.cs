/*
 * Checks the Moein links written when a detail-account group is saved with a list of Moein guids.
 * A second save replaces the first list rather than adding to it. A save that fails validation
 * writes no links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The fiscal-year start (AccountingInitializer.UpdateTafsilGroupsAsync) saves a detail-account
    /// group with the Moein accounts it is linked to; the links saved are exactly those Moeins.
    /// </summary>
    public class TafsilGroupMoeinLinkTests
    {
        [Fact]
        public async Task SavingAGroupWithMoeinsReplacesItsMoeinLinks()
        {
            var cache = await LocalStore.OpenAsync();
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Guid m1 = Guid.NewGuid(), m2 = Guid.NewGuid(), m3 = Guid.NewGuid();

            // The first save links m1 and m2; the second save of the same group links only m3.
            var first = await group.SaveAsync(EnSystem.Global, false, new List<Guid> { m1, m2 });
            var second = await group.SaveAsync(EnSystem.Global, false, new List<Guid> { m3 });

            Assert.False(first.HasError, first.GetErrorMessage());
            Assert.False(second.HasError, second.GetErrorMessage());
            // Links are read by group guid with a null first filter; after the second save, only
            // m3 may remain.
            var links = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(cache.ContextGuid, null, group.Guid);
            Assert.Equal(new[] { m3 }, links.Select(q => q.MoeinGuid));
        }

        [Fact]
        public async Task AGroupThatFailsValidationGetsNoLinks()
        {
            var cache = await LocalStore.OpenAsync();
            // The empty name is what makes validation fail here.
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "" };

            var res = await group.SaveAsync(EnSystem.Global, false, new List<Guid> { Guid.NewGuid() });

            Assert.True(res.HasError);
            // The coalesce lets a null result count as no links.
            Assert.Empty(await MoeinTafsilGroupRelationsBusiness.GetAllAsync(cache.ContextGuid, null, group.Guid) ?? Enumerable.Empty<MoeinTafsilGroupRelationsBusiness>());
        }
    }
}
