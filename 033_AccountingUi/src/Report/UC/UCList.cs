/*
 * A RichTextBox for typing lists of numbers. It turns the separators people type into commas when
 * the list is read, and it filters keys in a KeyDown handler.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public class UCList : RichTextBox, IHasContext
    {
        public UCList()
        {
        }

        public string listOfNumbers
        {
            get
            {
                // Reading the value rewrites Text itself, so each read can raise TextChanged. The
                // translated conjunction, hyphens and spaces all become commas. For example,
                // "12-15 20" becomes "12,15,20", and two spaces in a row become ",,".
                if (Text.Contains(Utilities.GetTranslate("و")))
                    Text = Text.Replace(Utilities.GetTranslate("و"), ",");
                if (Text.Contains("-"))
                {
                    Text = Text.Replace("-", ",");
                }

                if (Text.Contains(" "))
                {
                    Text = Text.Replace(" ", ",");
                }

                return Text;
            }
            set => Text = value;
        }


        public void UCList_KeyDown(object sender, KeyEventArgs e)
        {
            // Digit keys from either row, delete and backspace, Enter, and the left and right
            // arrows fall through untouched.
            if (e.KeyCode >= Keys.NumPad0 & e.KeyCode <= Keys.NumPad9)
            {
            }
            else if (e.KeyCode >= Keys.D0 & e.KeyCode <= Keys.D9)
            {
            }
            else if (e.KeyCode == Keys.MButton)
            {
            }
            else if (e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back)
            {
            }
            else if (e.KeyCode == Keys.Return)
            {
            }
            else if (e.KeyCode == Keys.Left | e.KeyCode == Keys.Right)
            {
            }
            else
            {
                // Any other key is marked handled. SuppressKeyPress stays false, so this handler
                // does not stop the KeyPress step.
                e.SuppressKeyPress = false;
                e.Handled = true;
            }
        }

        public void UCList_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        public string ContextGuid { get; set; }
    }
}
