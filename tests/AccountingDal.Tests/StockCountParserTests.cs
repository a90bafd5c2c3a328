/*
 * Drives the stock-count parser over a cache whose repositories are Moq mocks. Products are found
 * by barcode, the depot by its guid, the depot's stock through product-depot relations and unit
 * prices through kardex rows. The scanned text holds four rows: two for the same product, one for
 * another and one with an unknown code. The test checks that the parser merges rows by product and
 * fills stock, price, code and depot name from the mocks. It also checks that the unknown code
 * comes back as a warning and produces no line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.AnbarGardani;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Moq;
using PacketParser.Entities;
using PacketParser.Filters;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The stock-count parser (AnbarGardani/DataCollectorDataParser) reads the rows a data collector
    /// scanned ("barcode TAB quantity" per line) into stock-count lines.
    /// </summary>
    public class StockCountParserTests
    {
        [Fact]
        public async Task ScannedRows_BecomeCountLines_OnePerProduct()
        {
            var depotGuid = Guid.NewGuid();
            var milkGuid = Guid.NewGuid();
            var breadGuid = Guid.NewGuid();
            // ctx is declared before CreateAsync so the ReturnsAsync lambdas with parameters can
            // capture it. Those lambdas run only when the parser calls the repository, after
            // CreateAsync has returned and ctx holds the context guid.
            string ctx = null;
            ctx = await TestCache.CreateAsync(repo =>
            {
                var products = new Mock<IProductCompactRepository>();
                // The lookup answers by the code argument. 6260001 and 6260002 map to the two
                // products, and any other code returns null, which is what leaves 9999999 unknown.
                products.Setup(r => r.GetAsync(It.IsAny<Guid?>(), It.IsAny<string>(), true, It.IsAny<CancellationToken>(), It.IsAny<string>()))
                    .ReturnsAsync((Guid? d, string code, bool s, CancellationToken t, string n) =>
                        code == "6260001" ? new ProductCompactBusiness(ctx) { Guid = milkGuid, Name = "شیر", IdProduct = "101" }
                        : code == "6260002" ? new ProductCompactBusiness(ctx) { Guid = breadGuid, Name = "نان", IdProduct = "102" }
                        : null);
                repo.IProductCompact = products.Object;

                var depots = new Mock<IDepotRepository>();
                depots.Setup(r => r.GetAsync(depotGuid, It.IsAny<CancellationToken>(), It.IsAny<string>()))
                    .ReturnsAsync(new DepotBusiness(ctx) { Guid = depotGuid, Name = "انبار مرکزی" });
                repo.IDepot = depots.Object;

                var barcodes = new Mock<IBarcodeRepository>();
                repo.IBarcode = barcodes.Object; // no label barcodes: unknown codes stay unknown

                var relations = new Mock<IPrdAnbarRelationRepository>();
                // The mock returns one relation for whichever product is asked, holding 7 for milk
                // and 2 for any other product. The test reads that value back as the line's
                // Amount.
                relations.Setup(r => r.GetAnbarRelationsAsync(It.IsAny<Guid?>(), depotGuid, It.IsAny<CancellationToken>(), It.IsAny<string>()))
                    .ReturnsAsync((Guid? p, Guid? d, CancellationToken t, string n) =>
                        new List<PrdAnbarRelationBusiness> { new PrdAnbarRelationBusiness(ctx) { PrdGuid = p.Value, AnbarGuid = depotGuid, Amount = p == milkGuid ? 7 : 2 } });
                repo.IPrdAnbarRelation = relations.Object;

                var kardex = new Mock<IKardexRepository>();
                // The mock returns one kardex row dated today for each request, with a remaining
                // unit price of 12000 for milk and 5000 otherwise.
                kardex.Setup(r => r.GetAllAsync(It.IsAny<KardexFilter>(), It.IsAny<CancellationToken>(), It.IsAny<string>()))
                    .ReturnsAsync((KardexFilter f, CancellationToken t, string n) =>
                        new List<KardexBusiness> { new KardexBusiness(ctx) { DateM = DateTime.Today, RemUnitPrice = f.PrdGuid == milkGuid ? 12000 : 5000 } });
                repo.Ikardex = kardex.Object;
            });

            // Each row is a barcode, a tab and a quantity, ended by CRLF, the last row included.
            // The rows are milk 3, bread 1, milk 2 and the unknown code 4.
            var scanned = "6260001\t3\r\n6260002\t1\r\n6260001\t2\r\n9999999\t4\r\n";
            var res = await DataCollectorDataParser.ParseDataAnbarGardaniAsync(ctx, scanned, depotGuid, EnSystem.Accounting);

            Assert.False(res.HasError, res.ErrorMessage);
            // Four rows give two lines, because the two milk rows merge and the unknown row is
            // dropped.
            Assert.Equal(2, res.value.Count);
            var milk = res.value.Single(l => l.PrdGuid == milkGuid);
            Assert.Equal(5, milk.QtRealAmount);      // 3 + 2: one line per product
            Assert.Equal(7, milk.Amount);            // the stock the depot holds
            Assert.Equal(12000, milk.UnitPrice);     // the last kardex price
            Assert.Equal("101", milk.PrdCode);
            Assert.Equal(depotGuid, milk.DptGuid);
            Assert.Equal("انبار مرکزی", milk.PrdDepotName);
            // Bread is scanned once, so its line keeps the single quantity of 1.
            Assert.Equal(1, res.value.Single(l => l.PrdGuid == breadGuid).QtRealAmount);
            Assert.True(res.HasWarning);             // the unknown barcode is reported, not counted
            Assert.Contains("9999999", res.WarningMessage);
        }
    }
}
