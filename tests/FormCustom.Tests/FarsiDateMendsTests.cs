using System;
using FormCustom.CurrencyTextBox;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>DateBoxFa (003): clearing the date gives today, or an empty box where empty is allowed.</summary>
    public class FarsiDateMendsTests
    {
        [Fact]
        public void DateBoxFa_ClearedGivesTodayOrEmpty()
        {
            using (var box = new DateBoxFa())
            {
                box.ShamsiDate = "1397/05/10";
                box.ShamsiDate = "";
                Assert.Equal(DateTime.Now.Date, box.MiladiDate.Date);

                box.AllowNull = true;
                box.ShamsiDate = "1397/05/10";
                box.ShamsiDate = "";
                Assert.Equal("", box.ShamsiDate);
            }
        }
    }
}
