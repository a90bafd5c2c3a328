using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BridaDor.bussiness;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>
    /// The main server's data classes that came in with the product and account-tree chain (050), on what runs without
    /// SQL Server: the statement rule the account tree builds on, the terminal check before its lookup, and the product
    /// class's error paths.
    /// </summary>
    public class BridaDorDataLayerTests
    {
        [Fact]
        public void StatementGathersEachDocumentsLinesWithTheRunningBalance()
        {
            var invoice = Guid.NewGuid();
            var day = new DateTime(2026, 3, 1);
            var lines = new[]
            {
                new GardeshTafsil { AsGuid = Guid.NewGuid(), Date = day.AddDays(2), Credit = 50 },
                new GardeshTafsil { AsGuid = invoice, Date = day, Id2 = 1, Debit = 100 },
                new GardeshTafsil { AsGuid = invoice, Date = day, Id2 = 2, Credit = 30 },
                new GardeshTafsil { Date = day.AddDays(1), Debit = 5 },
                null,
            };

            var rows = PacketParser.Entities.Accounting.GardeshHesab.GetFromSanadDetail(null, lines).ToList();

            Assert.Equal(3, rows.Count);
            Assert.Equal(invoice, rows[0].AsGuid);
            Assert.Equal((100m, 30m, -70m), (rows[0].Debit, rows[0].Credit, rows[0].Rem));
            Assert.Equal(2, rows[0].LstTafsiliItems.Count);
            Assert.Equal(-75m, rows[1].Rem);
            Assert.Equal(-25m, rows[2].Rem);
        }

        [Fact]
        public async Task TerminalWithNoSerialOrPortIsRefusedBeforeItsLookup()
        {
            Server.Core.Attendance.IAttendanceDeviceInfoRepository devices = BridaDor.bussiness.Attendance.AttendanceDeviceInfoPersistenseRepository.AttendaceDeviceInfoInstance;
            var ret = await devices.GetOrSave("NP587_7601", " ", 3, "port");
            Assert.Null(ret.value);
            Assert.Equal(new[] { "SerialIdString", "PortNumber" }, ret.Errors.Select(e => e.Item1));
        }

        [Fact]
        public async Task ProductReadsAndSavesTakeTheirErrorPathsWithNoDatabase()
        {
            Server.Core.IDalProduct products = ClsProducts.ProductsInstance;
            Assert.Null(await products.GetAsync(1, Guid.NewGuid()));
            Assert.Null(await products.GetAllAsync(new PacketParser.EventArgs.ProductReadEventArgs { GroupGuids = new List<Guid> { Guid.NewGuid() } }, 1, null));

            // A failed save is answered row by row, with the row's guid, not thrown.
            var product = new WebProduct { Name = "tea" };
            var saved = await products.SaveAsync(1, 7, new[] { product }, ENSource.Accounting, default);
            Assert.Equal(product.Guid, Assert.Single(saved).Guid);
            Assert.False(saved[0].SaveResultStatus);
            Assert.True((await ClsProducts.ProductsInstance.DeleteAsync(1)).HasError);
        }

        [Fact]
        public async Task WritesThatCannotReachTheDatabaseReportTheirFailure()
        {
            // No database here: the last failure of a save or delete comes back in its result, or is thrown, never as success.
            var connection = new ConnectionData { DepId = 1 };
            Server.Core.IDalDelivery delivery = ClsDelivery.DeliveryInstance;
            Server.Core.IDalDeliveryPartitioned partitioned = ClsDeliveryPartitioned.DeliveryInstance;
            Assert.True((await delivery.RemoveAsync(connection, Guid.NewGuid(), 0)).HasError);
            Assert.True((await partitioned.RemoveAsync(connection, Guid.NewGuid(), default, 0)).HasError);
            Server.Core.IDalDesc desc = ClsDesc.DescInstance;
            await Assert.ThrowsAnyAsync<Exception>(() => desc.SaveAsync(1, 7, new[] { new WebDesc { Description = "note" } }, ENSource.Accounting, default));
        }

        [Fact]
        public async Task ReportTemplateSaveRetriesAndEndsWithItsFailure()
        {
            // The retry takes the template's lock again: it ends with a failed response instead of waiting on itself.
            var save = new BridaDor.bussiness.Report.CLSReportGenerator().SaveAsync(new WebReportGenerator { Title = "sales" }, ENSource.Accounting, default, 1);
            Assert.Same(save, await Task.WhenAny(save, Task.Delay(15000)));
            Assert.False((await save).SaveResultStatus);
        }
    }
}
