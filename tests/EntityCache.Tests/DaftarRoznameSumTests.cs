using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Report;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The journal summary merges ledger lines of one account and period into a debit row and a
    /// credit row; a line with both sides set after both rows exist must still be summed.
    /// </summary>
    public class DaftarRoznameSumTests
    {
        [Fact]
        public async Task ALineWithBothSidesIsSummedAfterDebitAndCreditRows()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var day = new DateTime(2024, 5, 1, 10, 0, 0);
            SumKolBusiness Line(decimal debit, decimal credit) => new SumKolBusiness(contextGuid)
            { KolCode = 11, KolName = "Bank", SanadType = SanadType.Movaghat, DateM = day, Debit = debit, Credit = credit };
            var lines = new List<SumKolBusiness> { Line(100, 0), Line(0, 50), Line(30, 20) };

            var sum = await SumKolBusiness.GenerateSumAsync(contextGuid, lines, EnDaftarRoznameReportType.Tajmiee_Days);

            Assert.Equal(2, sum.Count);
            Assert.Equal(130, sum.Sum(q => q.Debit));
            Assert.Equal(70, sum.Sum(q => q.Credit));
        }
    }
}
