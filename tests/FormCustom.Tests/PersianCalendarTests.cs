using System;
using FormCustom.CurrencyTextBox;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>DateBoxFa (003) over PacketParser.Calendar: a known date converts both ways.</summary>
    public class PersianCalendarTests
    {
        [Fact]
        public void DateBoxFa_ShowsAGregorianDateAsShamsi()
        {
            using (var box = new DateBoxFa())
            {
                // 20 March 2024 is Nowruz, 1 Farvardin 1403.
                box.MiladiDate = new DateTime(2024, 3, 20, 14, 30, 15);
                Assert.Equal("1403/01/01", box.ShamsiDate);
                Assert.Equal(new DateTime(2024, 3, 20, 14, 30, 15), box.MiladiDate);
            }
        }

        [Fact]
        public void DateBoxFa_GivesAShamsiDateBackAsGregorian()
        {
            using (var box = new DateBoxFa())
            {
                box.ShamsiDate = "1397/05/10";
                Assert.Equal(new DateTime(2018, 8, 1), box.MiladiDate.Date);
                // A day that the month does not have is not taken.
                box.ShamsiDate = "1402/12/30";
                Assert.Equal("1397/05/10", box.ShamsiDate);
            }
        }
    }
}
