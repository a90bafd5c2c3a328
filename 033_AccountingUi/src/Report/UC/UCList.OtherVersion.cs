/*
 * A rich text box for a typed list of numbers that turns separators into commas when the list is
 * read.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities.Interfaces;
using PacketParser;
using Microsoft.Data.SqlClient;
using System.Data.SqlClient;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
	public class UCList : System.Windows.Forms.RichTextBox,IHasContext
	{
		public string listOfNumbers
		{
			// The getter rewrites Text itself: each "و", "-" and space becomes a comma, so "1-2 3"
			// reads back as "1,2,3".
			get
			{
				if (this.Text.Contains("و"))
				{
					this.Text = this.Text.Replace("و", ",");
				}
				if (this.Text.Contains("-"))
				{
					this.Text = this.Text.Replace("-", ",");
				}
				if (this.Text.Contains(" "))
				{
					this.Text = this.Text.Replace(" ", ",");
				}
				return this.Text;
			}
		}

        public void UCList_KeyDown(object sender, KeyEventArgs e)
        {
            // Codes 96–105 are keypad digits and 48–57 top-row digits; any key outside these and
            // the listed keys gets Handled set.
            if (!(((int)e.KeyCode >= 96 & (int)e.KeyCode <= 105) | ((int)e.KeyCode >= 48 & (int)e.KeyCode <= 57) | e.KeyCode == Keys.MButton | e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back | e.KeyCode == Keys.Return | e.KeyCode == Keys.Left | e.KeyCode == Keys.Right))
            {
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
