/*
 * A message-entry control: a multiline text box plus a label above it that shows the trimmed
 * character count, the limit of the current segment and the segment number out of 10. Each text
 * change runs RefreshLable, which calls IsLatin to choose between two threshold tables. Enter and
 * Leave toggle a yellow/white highlight, and F2/F3 type placeholder tokens. Exceptions in handlers
 * are logged rather than thrown, and disposal is guarded by a flag that also feeds the hidden
 * IsDisposed property.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PayamakMain.Ui.UC
{
    public partial class UCMessage : UserControl, IHasContext
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return early; also read by IsDisposed.
        /// </summary>
        private bool _IsDisposed;

        public UCMessage()
        {
            // Must run first because it creates TxtContent and LblCount and wires their handlers.
            InitializeComponent();
            TxtContent.Focus();
        }

        /// <summary>
        /// Rewrites LblCount from the trimmed length, so leading and trailing whitespace is not
        /// counted.
        /// </summary>
        private void RefreshLable()
        {
            try
            {
                var tdadPyam = TxtContent.Text.Trim().Length;
                // Latin-only text uses the wider table (160 for one segment, then 153 more per
                // segment); any other text uses the narrower one (70 first, then 64, then 67 per
                // segment).
                if (IsLatin(TxtContent.Text.Trim()))
                {
                    // Each branch picks the first upper bound the length does not exceed. For
                    // example, 200 Latin characters fail the 160 test and match the 160–306 range,
                    // giving "/306" and segment 2. Empty text has length 0 and lands here as
                    // segment 1.
                    if (tdadPyam <= 160)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /160          تعداد پیامک : 1/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (160 < tdadPyam & tdadPyam <= 306)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /306          تعداد پیامک : 2/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (306 < tdadPyam & tdadPyam <= 459)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /459          تعداد پیامک : 3/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (459 < tdadPyam & tdadPyam <= 612)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /612          تعداد پیامک : 4/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (612 < tdadPyam & tdadPyam <= 765)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /765          تعداد پیامک : 5/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (765 < tdadPyam & tdadPyam <= 918)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /918          تعداد پیامک : 6/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (918 < tdadPyam & tdadPyam <= 1071)
                    {
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} + /1071          تعداد پیامک : 7/10)",
                                TxtContent.Text.Trim().Length);
                    }
                    else if (1071 < tdadPyam & tdadPyam <= 1224)
                    {
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} + /1224          تعداد پیامک : 8/10)",
                                TxtContent.Text.Trim().Length);
                    }
                    else if (1224 < tdadPyam & tdadPyam <= 1377)
                    {
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} + /1377          تعداد پیامک : 9/10)",
                                TxtContent.Text.Trim().Length);
                    }
                    else if (1377 < tdadPyam & tdadPyam <= 1530)
                    {
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} + /1530          تعداد پیامک : 10/10)",
                                TxtContent.Text.Trim().Length);
                    }
                    else
                    {
                        // Past 1530 Latin characters no limit is shown, only the over-ten-segments
                        // text.
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} +           تعداد پیامک : بیش از 10 پیامک لاتین)",
                                TxtContent.Text.Trim().Length);
                    }
                }
                else
                {
                    // For example, 100 non-Latin characters exceed 70 but fit within 134, giving
                    // "/134" and segment 2.
                    if (tdadPyam <= 70)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /70          تعداد پیامک : 1/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (70 < tdadPyam & tdadPyam <= 134)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /134          تعداد پیامک : 2/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (134 < tdadPyam & tdadPyam <= 201)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /201          تعداد پیامک : 3/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (201 < tdadPyam & tdadPyam <= 268)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /268          تعداد پیامک : 4/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (268 < tdadPyam & tdadPyam <= 335)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /335          تعداد پیامک : 5/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (335 < tdadPyam & tdadPyam <= 402)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /402          تعداد پیامک : 6/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (402 < tdadPyam & tdadPyam <= 469)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /469          تعداد پیامک : 7/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (469 < tdadPyam & tdadPyam <= 536)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /536          تعداد پیامک : 8/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (536 < tdadPyam & tdadPyam <= 603)
                    {
                        LblCount.Text = string.Format("( تعداد کاراکتر :  {0} + /603          تعداد پیامک : 9/10)",
                            TxtContent.Text.Trim().Length);
                    }
                    else if (603 < tdadPyam & tdadPyam <= 670)
                    {
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} + /670          تعداد پیامک : 10/10)",
                                TxtContent.Text.Trim().Length);
                    }
                    else
                    {
                        // Past 670 non-Latin characters the over-ten-segments text is shown
                        // without a limit.
                        LblCount.Text =
                            string.Format("( تعداد کاراکتر :  {0} +           تعداد پیامک : بیش از 10 پیامک فارسی)",
                                TxtContent.Text.Trim().Length);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and the label keeps its previous text.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Characters IsLatin accepts. Each input character is uppercased before lookup, and the
        /// space is included.
        /// </summary>
        private string x =
            ".,-!?@~_/&';^|:(){}[]=€$£§%¥*+#¿¡¤¢«»®©°<> ABCDEFGHIJKLMNOPQRSTUVWXYZ abcdefghijklmnopqrstuvwxyz01234567890";

        /// <summary>
        /// Returns true only if every character, after uppercasing, appears in x. An empty string
        /// therefore returns true. A line break is not in x, so multiline text is treated as
        /// non-Latin.
        /// </summary>
        public bool IsLatin(string txt)
        {
            try
            {
                for (var i = 0; i < txt.Length; i++)
                {
                    // The one-character substring is uppercased so that the membership check does
                    // not depend on letter case.
                    var c = txt.Substring(i, 1).ToUpper();

                    if (x.Contains(c) == false)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // On any exception, such as a null argument, the result is false, so callers fall
                // back to the narrower non-Latin limits.
                return false;
            }
        }

        /// <summary>
        /// Forwards to the inner text box. Setting it raises TxtContent.TextChanged, which
        /// refreshes the counter label.
        /// </summary>
        public override string Text
        {
            get { return TxtContent.Text; }
            set { TxtContent.Text = value; }
        }

        private void TxtContent_Enter(object sender, EventArgs e)
        {
            try
            {
                // Highlights the box while it has focus; TxtContent_Leave restores white.
                TxtContent.BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void TxtContent_Leave(object sender, EventArgs e)
        {
            try
            {
                TxtContent.BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void TxtContent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the counter label on every edit, including programmatic changes made
                // through Text.
                RefreshLable();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void TxtContent_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F2 and F3 are handled; other keys pass through unchanged.
            switch (e.KeyCode)
            {
                case Keys.F2:
                    // Marked handled so the text box does not also process the function key
                    // itself.
                    e.Handled = true;
                    // Types the placeholder as simulated keystrokes at the caret, which in turn
                    // raises TextChanged and updates the count.
                    SendKeys.Send("[field2]");
                    break;

                case Keys.F3:
                    e.Handled = true;
                    SendKeys.Send("[field3]");
                    break;
            }
        }

        /// <summary>
        /// Required by IHasContext. It is only stored here and read by callers.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Hides Control.IsDisposed so the result reads true as soon as this control's Dispose has
        /// started, even if the base disposal has not completed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated Dispose calls no-ops.
                if (_IsDisposed) return;
                // The flag is set before the disposal work, so a failure below still leaves the
                // control marked as disposed.
                _IsDisposed = true;
                // The designer container is released only on explicit disposal, not from a
                // finalizer.
                if (disposing && (components != null)) components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
