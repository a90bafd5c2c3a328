/*
 * A WinForms user control for composing an SMS, with a multiline text box filling the control
 * under a docked label that shows the character count and how many message parts the text needs.
 * Events wired in the designer drive it: every text change calls RefreshLabel. RefreshLabel uses
 * IsLatin to choose between a Latin tier table (160 characters for one part, then 153 per extra
 * part) and another table (70, then 67 per part). Focus changes recolour the box, and F2/F3 insert
 * placeholder tokens. Each handler logs exceptions through Serilog and swallows them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace PayamakUi.UC.UCSMS
{
    public partial class UCSMS : UserControl, IHasContext
    {
        /// <summary>
        /// Whitelist read by IsLatin, which upper-cases each character before looking it up here;
        /// the space is included, so spaces count as Latin.
        /// </summary>
        public const string x = ".,-!?@~_\"\\/&';^|:(){}[]=€$£§%¥*+#¿¡¤¢«»®©°<> ABCDEFGHIJKLMNOPQRSTUVWXYZ abcdefghijklmnopqrstuvwxyz01234567890";
        /// <summary>
        /// Required by IHasContext; only the one-argument constructor sets it, so after the
        /// parameterless constructor it stays null unless assigned later.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Stores the context before building the child controls. Exceptions are logged and not
        /// rethrown, so construction still returns an instance.
        /// </summary>
        public UCSMS(string contextGuid_)
        {
            try
            {
                ContextGuid = contextGuid_;
                InitializeComponent();
                TxtContent.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public UCSMS()
        {
            try
            {
                InitializeComponent();
                TxtContent.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rebuilds LblCount from the current text. Latin ceilings are 160 for one part, then 153
        /// more per part (306, 459 … 1530). Otherwise they are 70, then 67 per part (134, 201 …
        /// 670). Each tier prints the length over its ceiling and the part number out of 10; past
        /// the tenth ceiling only the length and an over-ten note are shown. Example: 200 Latin
        /// characters fall in 160 &lt; 200 &lt;= 306, giving 200/306 and part 2/10, while 200
        /// characters containing one non-Latin letter fall in 134 &lt; 200 &lt;= 201, part 3/10.
        /// </summary>
        private void RefreshLabel()
        {
            try
            {
                int oLen = TxtContent.Text.Length;

                // The alphabet test uses trimmed text but the tiers use the untrimmed length, so
                // surrounding spaces still count. Whitespace-only text trims to nothing, which
                // IsLatin accepts.
                if (IsLatin(TxtContent.Text.Trim()))
                {
                    if (oLen <= 160)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/160          تعداد پیامک : 1/10)";
                    else if (160 < oLen & oLen <= 306)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/306          تعداد پیامک : 2/10)";
                    else if (306 < oLen & oLen <= 459)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/459          تعداد پیامک : 3/10)";
                    else if (459 < oLen & oLen <= 612)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/612          تعداد پیامک : 4/10)";
                    else if (612 < oLen & oLen <= 765)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/765          تعداد پیامک : 5/10)";
                    else if (765 < oLen & oLen <= 918)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/918          تعداد پیامک : 6/10)";
                    else if (918 < oLen & oLen <= 1071)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/1071         تعداد پیامک : 7/10)";
                    else if (1071 < oLen & oLen <= 1224)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/1224         تعداد پیامک : 8/10)";
                    else if (1224 < oLen & oLen <= 1377)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/1377         تعداد پیامک : 9/10)";
                    else if (1377 < oLen & oLen <= 1530)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/1530         تعداد پیامک : 10/10)";
                    else
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "         تعداد پیامک : بیش از 10 پیامک لاتین)";
                }
                else
                {
                    if (oLen <= 70)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/70          تعداد پیامک : 1/10)";
                    else if (70 < oLen & oLen <= 134)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/134         تعداد پیامک : 2/10)";
                    else if (134 < oLen & oLen <= 201)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/201         تعداد پیامک : 3/10)";
                    else if (201 < oLen & oLen <= 268)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/268         تعداد پیامک : 4/10)";
                    else if (268 < oLen & oLen <= 335)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/335         تعداد پیامک : 5/10)";
                    else if (335 < oLen & oLen <= 402)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/402         تعداد پیامک : 6/10)";
                    else if (402 < oLen & oLen <= 469)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/469         تعداد پیامک : 7/10)";
                    else if (469 < oLen & oLen <= 536)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/536         تعداد پیامک : 8/10)";
                    else if (536 < oLen & oLen <= 603)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/603         تعداد پیامک : 9/10)";
                    else if (603 < oLen & oLen <= 670)
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "/670         تعداد پیامک : 10/10)";
                    else
                        LblCount.Text = "( تعداد کاراکتر : " + TxtContent.Text.Length + "         تعداد پیامک : بیش از 10 پیامک فارسی)";
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns true only if every character, upper-cased, occurs in x; the first miss returns
        /// false, and empty input passes because the loop never runs. Any exception, such as a null
        /// argument, is logged and reported as false.
        /// </summary>
        public bool IsLatin(string txt)
        {
            try
            {
                for (int i = 0; i <= txt.Length - 1; i++)
                {
                    string c = txt.Substring(i, 1).ToUpper();
                    if (!x.Contains(c))
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Hides the inherited Control.Text and forwards to the text box. Setting a new value
        /// raises TxtContent's TextChanged, so the count label follows. A failing read yields an
        /// empty string.
        /// </summary>
        public string Text
        {
            get
            {
                try
                {
                    return TxtContent.Text;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
            set
            {
                try
                {
                    TxtContent.Text = value;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Wired to the Enter event: highlights the box and selects all text, so the next
        /// keystrokes replace the existing message.
        /// </summary>
        private void TxtContent_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TxtContent.BackColor = Color.Yellow;
                TxtContent.SelectAll();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Wired to Leave; restores the white background replaced on entry.
        /// </summary>
        private void TxtContent_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TxtContent.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Keeps the label in step with every edit, including values assigned through the Text
        /// property.
        /// </summary>
        private void TxtContent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshLabel();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// F2 and F3 are marked handled so the box does not process them itself. SendKeys then
        /// pushes the placeholder token as keystrokes to the focused control, which fires
        /// TextChanged and refreshes the count. All other keys pass through untouched.
        /// </summary>
        private void TXTMessage_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var k = e.KeyCode;

                if (k == Keys.F2)
                {
                    e.Handled = true;
                    SendKeys.Send("[field2]");
                }
                else if (k == Keys.F3)
                {
                    e.Handled = true;
                    SendKeys.Send("[field3]");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
