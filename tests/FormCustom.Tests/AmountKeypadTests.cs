/*
 * Drives the amount keypad form and the amount box through their own key handling instead of real
 * input. Press feeds key-down messages to the form's PreProcessMessage, and AmountBox subclasses
 * the box to reach its protected OnKeyDown. Each test then reads the amount and type the control
 * exposes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FormCustom.Forms;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The amount keypad (frmKeybord) and the amount box that opens it (UcPercentAmount).</summary>
    public class AmountKeypadTests
    {
        private static void Press(Form keypad, params Keys[] keys)
        {
            foreach (var key in keys)
            {
                // Each key becomes a key-down message aimed at the form's handle; reading Handle
                // creates the window if needed, so the keypad never has to be shown.
                var msg = Message.Create(keypad.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)key, IntPtr.Zero);
                // The test relies on the keypad acting on keys at this pre-processing stage, which
                // needs no focus and no message loop.
                keypad.PreProcessMessage(ref msg);
            }
        }

        [Fact]
        public void Keypad_WithNoFixedType_CapsAChosenPercentAt100()
        {
            using var keypad = new frmKeybord("keypad-test", 0, null, "تخفیف");
            // With no fixed type (null) passed in, the percent option is chosen through its radio
            // button, found by name.
            keypad.Controls.OfType<RadioButton>().Single(r => r.Name == "rbPercent").Checked = true;
            // 150 typed as a percent: the expected InputPrice is 100, not 150.
            Press(keypad, Keys.D1, Keys.D5, Keys.D0, Keys.Enter);
            Assert.Equal(EnWageCalculationMethod.Percent, keypad.Type);
            Assert.Equal(100m, keypad.InputPrice);
        }

        [Fact]
        public void Keypad_UpAndDown_StepFromTheAmountShown()
        {
            using var keypad = new frmKeybord("keypad-test", 10000, EnWageCalculationMethod.Price, "مبلغ");
            // From 10000, two Ups and a Down leave one net step up; the expected 15000 means a
            // step of 5000 from this amount.
            Press(keypad, Keys.Up, Keys.Up, Keys.Down, Keys.Enter);
            Assert.Equal(15000m, keypad.InputPrice);
        }

        private class AmountBox : UcPercentAmount
        {
            /// <summary>
            /// Exposes the protected OnKeyDown so a key reaches the box's handler without focus or
            /// a shown window.
            /// </summary>
            public void Press(Keys keys) => OnKeyDown(new KeyEventArgs(keys));
        }

        [Fact]
        public void AmountBox_Delete_ClearsTheAmountAndTellsItsListeners()
        {
            using var box = new AmountBox();
            box.Init("keypad-test", EnWageCalculationMethod.Price);
            box.SetInputPrice(250000);
            decimal? told = null;
            box.OnChangValue += value => told = value;
            // Alt+D is expected to clear the amount to 0 and fire OnChangValue with that 0, which
            // told captures.
            box.Press(Keys.Alt | Keys.D);
            Assert.Equal(0m, box.InputPrice);
            Assert.Equal(0m, told);
        }
    }
}
