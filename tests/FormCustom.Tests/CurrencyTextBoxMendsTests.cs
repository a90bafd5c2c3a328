using FormCustom.CurrencyTextBox;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>TextBoxFa (003): the caret stays beside a digit typed inside the amount.</summary>
    public class CurrencyTextBoxMendsTests
    {
        [Fact]
        public void TextBoxFa_KeepsTheCaretAfterADigitTypedInTheMiddle()
        {
            using (var box = new TextBoxFa())
            {
                box.Text = "1234";
                Assert.Equal("1" + CurrencyTextBoxTests.Sep + "234", box.Lines[0]);
                // A 5 typed after "1,2": the amount becomes 12,534 and the caret stays after the 5.
                box.SelectionStart = 3;
                box.SelectionLength = 0;
                box.SelectedText = "5";
                Assert.Equal("12" + CurrencyTextBoxTests.Sep + "534", box.Lines[0]);
                Assert.Equal(4, box.SelectionStart);
            }
        }
    }
}
