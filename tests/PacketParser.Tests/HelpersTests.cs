/*
 * Checks several PacketParser helpers, one input at a time: cutting a POS barcode by its pattern,
 * showing byte counts in a unit, reading date strings, month lengths in the English calendar, and
 * a setting that survives a round trip through its string form. Each test builds the helper, calls
 * it once and compares the result with a fixed value.
 */
using PacketParser;
using Xunit;

namespace PacketParser.Tests
{
    public class HelpersTests
    {
        [Theory]
        [InlineData("AAAAAABBBB", "5000000017", true)]   // a price above the range of a short is still a price
        [InlineData("AAAAAABBBB", "0000000017", false)]  // no price, no valid barcode
        [InlineData("AAAAABBBB", "5000000017", false)]   // pattern and barcode differ in length
        public void PosBarcodeIsCutByItsPattern(string pattern, string barcode, bool valid)
        {
            // The six A positions of the pattern hold the price and the four B positions hold the
            // tracking number. For the first barcode that gives 500000 and "0017". A zero price,
            // or a pattern and barcode of different lengths, makes the cut invalid.
            var cut = new PossBarcodeSeprator(pattern, barcode);

            Assert.Equal(valid, cut.IsValid);
            if (valid)
            {
                Assert.Equal(500000m, cut.Price);
                Assert.Equal("0017", cut.PeygiriNo);
            }
        }

        [Theory]
        [InlineData(1023L, "1023 B")]
        [InlineData(1536L, "1 KB")]
        [InlineData(5L * 1048576, "5 MB")]
        [InlineData(3L * 1073741824, "3 GB")]
        public void DiskSizesAreShownInTheirUnit(long bytes, string text)
        {
            // Sizes show in whole units with the fraction dropped. For example, 1536 bytes is 1.5
            // KB and shows as "1 KB", while 1023 bytes stays in bytes.
            Assert.Equal(text, bytes.ToUnit());
        }

        [Fact]
        public void DatesAreReadAsShamsiOrAsTheGregorianDayADateBoxsDesignerStored()
        {
            Assert.Equal(new System.DateTime(2026, 12, 15), Calendar.ShamsiToMiladi("1405/09/24"));
            // The same method also accepts month/day/year and day/month/year strings and reads
            // them as Gregorian days, as the two asserts show.
            Assert.Equal(new System.DateTime(2023, 10, 23), Calendar.ShamsiToMiladi("10/23/2023"));
            Assert.Equal(new System.DateTime(2025, 6, 28), Calendar.ShamsiToMiladi("28/06/2025"));
        }

        [Fact]
        public void EnglishFebruaryEndsOnTheLastDayItHas()
        {
            // The calendar is built on a new temp file path, so no existing file affects it.
            // February ends on day 29 only in the leap year.
            var calendar = new PacketParser.Assistance.MultiLingual.EnglishCalendar(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".csv"));

            Assert.Equal(28, calendar.EndDayOfMonthInt(2, 2025));
            Assert.Equal(29, calendar.EndDayOfMonthInt(2, 2024));
        }

        [Fact]
        public void CustomerWindowLeftOutOfFullScreenStaysSoAfterSaving()
        {
            var settings = new PacketParser.Settings.Accounting.AccGlobalSettings();
            settings.Customers.IsFullScreen = false;

            // Passing the ToString output to FromString stands for saving and reloading, and the
            // false flag must come back false.
            var saved = PacketParser.Settings.Accounting.AccGlobalSettings.FromString(settings.ToString());

            Assert.False(saved.Customers.IsFullScreen);
        }
    }
}
