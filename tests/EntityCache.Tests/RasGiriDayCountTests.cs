/*
 * Checks the day count of a merged document of the WithHeadingInfo type. The count is the largest
 * distance of any row from the base date rather than a price-weighted mean. Disposing the only row
 * brings both the count and the total back to zero.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Merging dated amounts into one (ras-giri): the day count of the merged document.
    /// </summary>
    public class RasGiriDayCountTests
    {
        [Fact]
        public async Task HeadingUpCountsEveryRowAtTheLargestDeviation()
        {
            var cache = await LocalStore.OpenAsync();
            var baseDate = new DateTime(2025, 3, 21);
            var merge = new RasGiriBusiness(cache.ContextGuid) { RasGiriType = EnRasGiriType.WithHeadingInfo, BaseDateM = baseDate };

            // The two rows lie 10 and 30 days after the base date, so the largest deviation is 30.
            merge.AddItem(new RasGiriDetBusiness(cache.ContextGuid) { DateM = baseDate.AddDays(10), Price = 100 });
            merge.AddItem(new RasGiriDetBusiness(cache.ContextGuid) { DateM = baseDate.AddDays(30), Price = 300 });

            // The standard weighting would give (100 × 10 + 300 × 30) / 400 = 25.
            Assert.Equal(30, merge.DayCount);
        }

        [Fact]
        public async Task HeadingUpWithItsLastRowRemovedCountsNothing()
        {
            var cache = await LocalStore.OpenAsync();
            var baseDate = new DateTime(2025, 3, 21);
            var merge = new RasGiriBusiness(cache.ContextGuid) { RasGiriType = EnRasGiriType.WithHeadingInfo, BaseDateM = baseDate };
            var row = new RasGiriDetBusiness(cache.ContextGuid) { DateM = baseDate.AddDays(30), Price = 300 };
            merge.AddItem(row);

            // Only the row is disposed, with no call on the merge, yet the merge's count and sum
            // must drop it.
            row.Dispose();

            // With no rows left, both the day count and the total are zero.
            Assert.Equal(0, merge.DayCount);
            Assert.Equal(0, merge.Total_Sum);
        }
    }
}
