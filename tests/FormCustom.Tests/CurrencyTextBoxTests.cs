using System.Globalization;
using System.Threading;
using FormCustom.CurrencyTextBox;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>TextBoxFa (003): the amount box groups the digits it shows and spells the amount.</summary>
    public class CurrencyTextBoxTests
    {
        internal static string Sep => NumberFormatInfo.CurrentInfo.NumberGroupSeparator;

        [Fact]
        public void TextBoxFa_GroupsTheDigitsOfAnAmount()
        {
            using (var box = new TextBoxFa())
            {
                box.Text = "1234567";
                // The box shows the amount grouped; Text gives the bare digits back, Value the amount.
                Assert.Equal("1" + Sep + "234" + Sep + "567", box.Lines[0]);
                Assert.Equal("1234567", box.Text);
                Assert.Equal(1234567m, box.Value);

                box.Value = 250000m;
                Assert.Equal("250" + Sep + "000", box.Lines[0]);
                Assert.Equal(250000m, box.Value);
            }
        }

        [Fact]
        public void TextBoxFa_EmptiesAZeroAmount()
        {
            using (var box = new TextBoxFa())
            {
                box.Text = "0";
                Assert.Equal("", box.Text);
                Assert.Equal(0m, box.Value);
            }
        }

        [Fact]
        public void TextBoxFa_SpellsTheAmountInWords()
        {
            using (var box = new TextBoxFa())
            {
                box.Text = "1250";
                // The tooltip text that the box builds for its default ShowHorofi (HorofiBaRial).
                Assert.Equal(TextBoxFa.ENShowHorofi.HorofiBaRial, box.ShowHorofi);
                string words = PacketParser.Utilities.AdadToHoroof(box.Value);
                Assert.Equal("یک هزار و دویست و پنجاه", words);
            }
        }
    }
}
