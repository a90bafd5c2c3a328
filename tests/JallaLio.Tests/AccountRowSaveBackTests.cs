/*
 * Runs round trips through the mappers that the accounting repositories expose, fetched by
 * property name through RepositoryMappingTests.Mapper. A Kol business object is mapped to its row
 * and back and must keep its Mahiat. A Kardex row is loaded into a business object and mapped
 * back, and must keep its UserGuid and DiscountPercent.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// Rows the accounting program loads and saves back through its repositories' mappers keep the
    /// fields a save writes over the stored row.
    /// </summary>
    public class AccountRowSaveBackTests
    {
        [Fact]
        public async Task A_saved_and_reloaded_kol_keeps_its_nature()
        {
            var aggregator = RepositoryMappingTests.Aggregator();
            var kol = new KolBusiness("test") { Guid = Guid.NewGuid(), Name = "k", Mahiat = ENMahiat.Bestankar };

            var row = await RepositoryMappingTests.Mapper<IItemAsyncMapper<KolBusiness, Kol>>(aggregator.IKol, "MapToDatabase")
                .MapAsync("test", kol);
            // The row is checked before it is read back, so a lost value points at the save side
            // rather than the load side.
            Assert.Equal(ENMahiat.Bestankar, row.Mahiat);

            var read = await RepositoryMappingTests.Mapper<IItemAsyncMapper<Kol, KolBusiness>>(aggregator.IKol, "MapFromDatabase")
                .MapAsync("test", row);
            Assert.Equal(ENMahiat.Bestankar, read.Mahiat);
        }

        [Fact]
        public async Task A_loaded_kardex_row_saved_back_keeps_its_user_and_discount_percent()
        {
            var aggregator = RepositoryMappingTests.Aggregator();
            var user = Guid.NewGuid();
            // 12.5 has a fraction, so the percent would change if it passed through an integer
            // type.
            var row = new Kardex { Guid = Guid.NewGuid(), UserGuid = user, DiscountPercent = 12.5m };

            var loaded = await RepositoryMappingTests.Mapper<IItemAsyncMapper<Kardex, KardexBusiness>>(aggregator.Ikardex, "MapFromDatabase")
                .MapAsync("test", row, new KardexBusiness("test"));
            var saved = await RepositoryMappingTests.Mapper<IItemAsyncMapper<KardexBusiness, Kardex>>(aggregator.Ikardex, "MapToDatabase")
                .MapAsync("test", loaded);

            Assert.Equal(user, saved.UserGuid);
            Assert.Equal(12.5m, saved.DiscountPercent);
        }
    }
}
