using System;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Entities;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class VoucherAccountChangeTests
    {
        [Fact]
        public async Task ResavedLineWithoutTafsilNetsToOneEntryPerMoein()
        {
            var cache = await LocalStore.OpenAsync();
            var asGuid = Guid.NewGuid();
            var moein = Guid.NewGuid();

            async Task<SanadBusiness> VoucherAsync(decimal debit)
            {
                var sanad = new SanadBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
                var line = await sanad.AddToListSanadAsync(asGuid, Document.Sanad, EnSystem.Accounting);
                await line.SetMoeinGuidAsync(moein);
                line.Debit = debit;
                return sanad;
            }

            var changes = CalcChanges.ComputeHesabChange(await VoucherAsync(500), await VoucherAsync(700), false,
                Tuple.Create(Document.Sanad, asGuid));

            var change = Assert.Single(changes);
            Assert.Equal(moein, change.MoeinGuid);
            Assert.Equal(Guid.Empty, change.TafsilGuid);
            Assert.Equal(200, change.Debit);
            Assert.Equal(0, change.Credit);
        }
    }
}
