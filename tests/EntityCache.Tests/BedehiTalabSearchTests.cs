using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Entities;
using PacketParser.Filters;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The debts and claims list (BedehiTalabReportBusiness.GetAllAsync) narrows its rows by the
    /// search words; an installment shows its description as the bank name.
    /// </summary>
    public class BedehiTalabSearchTests
    {
        [Fact]
        public async Task An_installment_without_description_is_found_by_its_number()
        {
            var cache = await LocalStore.OpenAsync();
            var installment = new AghsatShBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), ID2 = 7, Price = 1000, DateSarResid = new DateTime(2024, 3, 1), FullName = "علی رضایی", Status = true };
            Assert.False((await cache.CacheRepository.AghsatShRepository.SaveAsync(installment, 0, default, "")).HasError);

            var list = await BedehiTalabReportBusiness.GetAllAsync(cache.ContextGuid,
                new BedehiTalabFilter { TypeList = new List<EnBedehiTalabType> { EnBedehiTalabType.AghsatSh }, Search = "7" });

            Assert.Equal(installment.Guid, Assert.Single(list).Guid);
        }
    }
}
