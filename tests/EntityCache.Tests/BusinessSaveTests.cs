/*
 * Saves a description to the local store without sending it to the server, checks that one without
 * text is refused, then reads the saved one back by Guid and by section.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class BusinessSaveTests
    {
        [Fact]
        public async Task SavedDescriptionIsReadBackFromTheLocalStore()
        {
            var cache = await LocalStore.OpenAsync();
            var desc = new DescBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Description = "تحویل درب منزل", Section = DescSection.SellFactor };

            var saved = await desc.SaveAsync(EnSystem.Acc, sendToServer: false);
            // This second description has a fresh Guid but no Description text, so the same save
            // path has to reject it.
            var empty = await new DescBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() }.SaveAsync(EnSystem.Acc, false);

            Assert.False(saved.HasError, saved.GetErrorMessage());
            Assert.True(empty.HasError);   // a text is required
            var read = await DescBusiness.GetAsync(cache.ContextGuid, desc.Guid);
            Assert.Equal("تحویل درب منزل", read.Description);
            // The comparison is over the whole sequence, so the SellFactor section's list must
            // hold the saved description and nothing else.
            Assert.Equal(new[] { desc.Guid }, (await DescBusiness.GetAllAsync(cache.ContextGuid, DescSection.SellFactor)).Select(p => p.Guid));
        }
    }
}
