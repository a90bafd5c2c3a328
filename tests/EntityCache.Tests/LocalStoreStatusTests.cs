/*
 * Checks that a technical attribute row saved with Status false keeps that status in the store and
 * comes back only when inactive rows are asked for.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Xunit;

namespace EntityCache.Tests
{
    public class LocalStoreStatusTests
    {
        [Fact]
        public async Task InactiveTechnicalRowKeepsItsStatusInTheLocalStore()
        {
            var cache = await LocalStore.OpenAsync();
            // The save and both queries below use this same type.
            short type = 7;
            var row = new PrdTechnicalBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), ProductGuid = Guid.NewGuid(), Code = "1", Name = "Color", TechnicalType = type, Status = false
            };

            var saved = await row.SaveAsync(default);

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The third argument selects by status: false must return just this row, and true must
            // return nothing.
            var inactive = await PrdTechnicalBusiness.GetAllAsync(cache.ContextGuid, type, false);
            Assert.Equal(new[] { row.Guid }, inactive.Select(p => p.Guid));
            Assert.False(inactive.Single().Status);
            Assert.Empty(await PrdTechnicalBusiness.GetAllAsync(cache.ContextGuid, type, true));
        }
    }
}
