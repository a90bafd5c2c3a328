/*
 * Runs a stock-count sheet's row filter over three in-memory rows with a two-word search and
 * expects only the row whose name holds both words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The stock-count sheet's row filter: a search text of several words.
    /// </summary>
    public class AnbarGardaniSearchTests
    {
        [Fact]
        public async Task EachWordOfTheSearchMustMatchTheRow()
        {
            var cache = await LocalStore.OpenAsync();
            var sheet = new PrdAnbarGardaniBusiness(cache.ContextGuid);
            var rows = new List<PrdAnbarGardaniDetBusiness>
            {
                new PrdAnbarGardaniDetBusiness(cache.ContextGuid) { PrdName = "سیب قرمز", PrdCode = "101" },
                new PrdAnbarGardaniDetBusiness(cache.ContextGuid) { PrdName = "سیب زرد", PrdCode = "102" },
                new PrdAnbarGardaniDetBusiness(cache.ContextGuid) { PrdName = "موز", PrdCode = "103" },
            };

            // The two words come in the opposite order to the first row's name, so a match has to
            // come from each word on its own and not from the whole phrase. The Guid arguments are
            // empty and the four flags are false.
            var found = await sheet.FilterOnListAsync(rows, "قرمز سیب", Guid.Empty, Guid.Empty, false, false, false, false, CancellationToken.None);

            // The second row shares one word and the third shares none, so both drop out. A null
            // result makes the sequence null and fails the comparison.
            Assert.Equal(new[] { "101" }, found?.Select(q => q.PrdCode));
        }
    }
}
