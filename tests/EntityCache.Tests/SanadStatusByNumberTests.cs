/*
 * Saves voucher number 7 with status Daemi, then looks up statuses by number: 7 gives Daemi and
 * the unused number 8 gives Temp.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class SanadStatusByNumberTests
    {
        [Fact]
        public async Task StoredVoucherStatusIsFoundByItsNumber()
        {
            var cache = await LocalStore.OpenAsync();
            var sanad = new SanadBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), DateM = DateTime.Today, Description = "test", SanadSt = SanadSt.Daemi
            };
            // The number is set through SetSanadNo, and the lookups below go by this same number.
            sanad.SetSanadNo(7);

            var saved = await cache.CacheRepository.ISanad.SaveAsync(sanad, 0, default, "test");

            Assert.False(saved.HasError, saved.GetErrorMessage());
            Assert.Equal(SanadSt.Daemi, await SanadBusiness.GetSanadStBySanadNoAsync(cache.ContextGuid, EnSystem.None, 7));
            // No voucher has number 8, so the lookup falls back to Temp.
            Assert.Equal(SanadSt.Temp, await SanadBusiness.GetSanadStBySanadNoAsync(cache.ContextGuid, EnSystem.None, 8));
        }
    }
}
