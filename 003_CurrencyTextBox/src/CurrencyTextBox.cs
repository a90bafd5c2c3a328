/*
 * A WinForms TextBox that holds a whole-number amount. It suppresses keystrokes outside a fixed
 * set, regroups the number with Strings.Format "N0" on each text change and keeps the caret next
 * to the digit just typed. Text and Value read the box with the grouping string removed, and both
 * write through SetValueText, which refuses amounts of 1e15 or more. TextChanged drives the flow:
 * it raises TextChange and ValueChanged, then ShowTolltip rebuilds the tooltip and regroups the
 * text, which raises TextChanged again until the grouped string stops changing. Focus and mouse
 * handlers recolour the box and show or hide the tooltip and a large label placed on the parent
 * control.
 */
using FormCustom.CurrencyTextBox.FormatNumbers;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace FormCustom.CurrencyTextBox
{
    public class TextBoxFa : TextBox
    {
        /// <summary>
        /// True between MouseEnter and MouseLeave; ShowTolltip shows the tooltip only while it is
        /// set.
        /// </summary>
        private bool _MouiseIn;
        private Label _Label1;

        /// <summary>
        /// Large-text label that DisplayBig adds to the parent's Controls and positions next to the
        /// box; the constructor creates it once and every display reuses it.
        /// </summary>
        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private Font _BigFont;
        private bool _AllowEnpty;
        private CurrencyKeyDownEventHandler CurrencyKeyDownEvent;

        public delegate void CurrencyKeyDownEventHandler(object Sender, KeyEventArgs e);

        private TextChangeEventHandler TextChangeEvent;

        public delegate void TextChangeEventHandler(object Sender, EventArgs e);
        /// <summary>
        /// When true, the focus handlers paint fixed yellow and white and ignore
        /// BackColorTextBoxWhenFocus and BackColorTextBoxWhenLostFocus.
        /// </summary>
        private bool _GetColoresFromSettingDLL;
        private bool _SendTabAfterEnter;
        private bool _SendTabAfterUP;
        private bool _SendShiftTabAfterDown;
        private bool _SendShiftTabAfterEnter;
        private ENShowHorofi _ShowHorofi;
        /// <summary>
        /// Passed to ToolTip.Show as the display duration in milliseconds, so with the default the
        /// tooltip disappears after one second.
        /// </summary>
        private int _TootTipDelay;
        private Color _BackcolorTooltip;
        private Color _ForeColorTooltip;
        private Color _BackColorTextBoxWhenFocus;
        private Color _BackColorTextBoxWhenLostFocus;
        private bool _HandleKeydown;
        private ToolTip _TT;
        private IContainer components;

        /// <summary>
        /// What the tooltip shows. The members from Both on are the names the forms set; each has
        /// its own value and ShowTolltip has no case for them, so they show nothing extra (the
        /// switch's default, an empty tooltip).
        /// </summary>
        public enum ENShowHorofi : int
        {
            /// <summary>
            /// Only these five have cases in ShowTolltip. AdadiFormatN0 shows the amount with N0
            /// grouping and Adadi shows the plain number. Horofi and HorofiBaRial show the text
            /// from PacketParser.Utilities.AdadToHoroof, with HorofiBaRial appending a fixed word.
            /// None shows nothing.
            /// </summary>
            AdadiFormatN0, Horofi, Adadi, HorofiBaRial, None,
            Both, Both_Prefix_And_Postfix, Bottom, ByRial, ComaNumber, ENEBBay, Hide, Horof, Meghdar, MeghdarRial, More,
            NOshowHoroof, NoShow, NotSHow, On, OnByCalculate, PLUS_RIYAL, PanelNumberWordShow, Rial, RialToman, Sefr,
            ShowAllInOneTooltip, ShowAtLostFocuse, ShowInToolTip, SmallThousands, StrByStrFalseMoneyFalse, ToolTip,
            TooltipNothing, True, ValueMemberEnglish, ما
        }

        public bool AllowEmpty
        {
            get
            {
                return _AllowEnpty;
            }

            set
            {
                _AllowEnpty = value;
            }
        }

        /// <summary>
        /// With a comma as NumberGroupingFormat, a box showing "1,234,567" returns "1234567".
        /// Conversion.Val stops at the first character it cannot read as part of a number, so
        /// without the stripping Value would read 1.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text.Replace(NumberFormat.NumberGroupingFormat, "");
            }

            set
            {
                // Amounts of 1e15 or more leave the text unchanged and raise no error; the
                // alignment below is forced either way.
                if (Conversion.Val(value) < 1.0E+15)
                {
                    // SetValueText and then base.Text write the same string twice, and each
                    // write raises TextChanged, which reformats the text.
                    SetValueText(value);
                    base.Text = Text;
                }

                if (TextAlign != HorizontalAlignment.Left)
                {
                    TextAlign = HorizontalAlignment.Left;
                }
            }
        }

        public TextBoxFa()
        {
            GotFocus += TextBox1_GotFocus;
            KeyDown += TextBox1_KeyDown;
            LostFocus += TextBox1_LostFocus;
            MouseEnter += TextBox1_MouseEnter;
            MouseLeave += TextBox1_MouseLeave;
            TextChanged += TextBox1_TextChanged;
            _MouiseIn = false;

            // Label1 is not placed on any form here; DisplayBig adds it to the parent on first
            // display.
            Label1 = new Label();
            // If the font family is not installed on the machine, the Font constructor falls back
            // to the default sans serif family, so construction of the control still succeeds.
            _BigFont = new Font("b traffic", 16f, FontStyle.Bold);
            _AllowEnpty = true;
            _GetColoresFromSettingDLL = true;
            _SendTabAfterEnter = true;
            _SendTabAfterUP = true;
            _SendShiftTabAfterDown = true;
            _SendShiftTabAfterEnter = true;
            _ShowHorofi = ENShowHorofi.HorofiBaRial;
            _TootTipDelay = 1000;
            _BackcolorTooltip = Color.Red;
            _ForeColorTooltip = Color.Black;
            _BackColorTextBoxWhenFocus = Color.Yellow;
            _BackColorTextBoxWhenLostFocus = Color.White;
            _HandleKeydown = true;
            _CurrencyFormat = "";
            _ShowToolTipText = true;
            Label1.Font = _BigFont;
            Label1.BackColor = Color.Transparent;
            Label1.ForeColor = Color.Red;
            Label1.AutoSize = true;
            TT = new ToolTip();
            // Fifteen digits, the most an amount below 1e15 can have, take 19 characters once N0
            // adds four one-character group separators (999,999,999,999,999), which this limit
            // just fits.
            MaxLength = 19;
        }

        /// <summary>
        /// Lock-free subscription: the loop builds the combined delegate from a snapshot and stores
        /// it with Interlocked.CompareExchange only if the field still holds that snapshot.
        /// Otherwise it retries, so adds or removes from other threads at the same moment are not
        /// lost.
        /// </summary>
        public event CurrencyKeyDownEventHandler CurrencyKeyDown
        {
            add
            {
                CurrencyKeyDownEventHandler currencyKeyDownEvent = CurrencyKeyDownEvent;
                CurrencyKeyDownEventHandler tmp;
                do
                {
                    tmp = currencyKeyDownEvent;
                    CurrencyKeyDownEventHandler value2 = (CurrencyKeyDownEventHandler)Delegate.Combine(tmp, value);
                    currencyKeyDownEvent = Interlocked.CompareExchange(ref CurrencyKeyDownEvent, value2, tmp);
                }
                while (currencyKeyDownEvent != tmp);
            }

            remove
            {
                CurrencyKeyDownEventHandler currencyKeyDownEvent = CurrencyKeyDownEvent;
                CurrencyKeyDownEventHandler tmp;
                do
                {
                    tmp = currencyKeyDownEvent;
                    CurrencyKeyDownEventHandler value2 = (CurrencyKeyDownEventHandler)Delegate.Remove(tmp, value);
                    currencyKeyDownEvent = Interlocked.CompareExchange(ref CurrencyKeyDownEvent, value2, tmp);
                }
                while (currencyKeyDownEvent != tmp);
            }
        }

        /// <summary>
        /// Subscribed and removed with the same compare-and-swap loop as CurrencyKeyDown.
        /// </summary>
        public event TextChangeEventHandler TextChange
        {
            add
            {
                TextChangeEventHandler textChangeEvent = TextChangeEvent;
                TextChangeEventHandler tmp;
                do
                {
                    tmp = textChangeEvent;
                    TextChangeEventHandler value2 = (TextChangeEventHandler)Delegate.Combine(tmp, value);
                    textChangeEvent = Interlocked.CompareExchange(ref TextChangeEvent, value2, tmp);
                }
                while (textChangeEvent != tmp);
            }

            remove
            {
                TextChangeEventHandler textChangeEvent = TextChangeEvent;
                TextChangeEventHandler tmp;
                do
                {
                    tmp = textChangeEvent;
                    TextChangeEventHandler value2 = (TextChangeEventHandler)Delegate.Remove(tmp, value);
                    textChangeEvent = Interlocked.CompareExchange(ref TextChangeEvent, value2, tmp);
                }
                while (textChangeEvent != tmp);
            }
        }

        private ToolTip TT
        {
            get
            {
                return _TT;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TT = value;
            }
        }

        /// <summary>Raised when the amount changes; not again when the text is only regrouped.</summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Amount last reported through ValueChanged. It starts at 0, so the empty box raises
        /// nothing at startup and the first nonzero amount raises the event once.
        /// </summary>
        private decimal _LastValue;
        private string _ToolTipPostFix = "";

        /// <summary>Font of the big amount label.</summary>
        public Font ToolTipFont
        {
            get
            {
                return _BigFont;
            }

            set
            {
                _BigFont = value;
                Label1.Font = value;
            }
        }

        /// <summary>Text shown after the amount in the tooltip and the big label.</summary>
        public string ToolTipPostFix
        {
            get
            {
                return _ToolTipPostFix;
            }

            set
            {
                _ToolTipPostFix = value ?? "";
            }
        }

        private bool _ShowToolTipText;

        /// <summary>
        /// When false, text changes neither regroup the text nor rebuild the tooltip. ShowTolltip
        /// then runs only on focus, and changes made while the box has focus show the big label
        /// instead.
        /// </summary>
        public bool ShowToolTipText
        {
            get
            {
                return _ShowToolTipText;
            }

            set
            {
                _ShowToolTipText = value;
            }
        }

        private string _CurrencyFormat;

        public string CurrencyFormat
        {
            get
            {
                return _CurrencyFormat;
            }

            set
            {
                _CurrencyFormat = value;
            }
        }


        public bool GetColoresFromSettingDLL
        {
            get
            {
                return _GetColoresFromSettingDLL;
            }

            set
            {
                _GetColoresFromSettingDLL = value;
            }
        }

        public bool HandleKeydown
        {
            get
            {
                return _HandleKeydown;
            }

            set
            {
                _HandleKeydown = value;
            }
        }

        public Color BackColorTextBoxWhenLostFocus
        {
            get
            {
                return _BackColorTextBoxWhenLostFocus;
            }

            set
            {
                _BackColorTextBoxWhenLostFocus = value;
            }
        }

        public Color BackColorTextBoxWhenFocus
        {
            get
            {
                return _BackColorTextBoxWhenFocus;
            }

            set
            {
                _BackColorTextBoxWhenFocus = value;
            }
        }

        public Color BackcolorTooltip
        {
            get
            {
                return _BackcolorTooltip;
            }

            set
            {
                _BackcolorTooltip = value;
            }
        }

        public Color ForeColorTooltip
        {
            get
            {
                return _ForeColorTooltip;
            }

            set
            {
                _ForeColorTooltip = value;
            }
        }

        public int TootTipDelay
        {
            get
            {
                return _TootTipDelay;
            }

            set
            {
                _TootTipDelay = value;
            }
        }

        public bool SendTabAfterEnter
        {
            get
            {
                return _SendTabAfterEnter;
            }

            set
            {
                _SendTabAfterEnter = value;
            }
        }

        public bool SendTabAfterUP
        {
            get
            {
                return _SendTabAfterUP;
            }

            set
            {
                _SendTabAfterUP = value;
            }
        }

        public bool SendShiftTabAfterDown
        {
            get
            {
                return _SendShiftTabAfterDown;
            }

            set
            {
                _SendShiftTabAfterDown = value;
            }
        }

        public bool SendShiftTabAfterEnter
        {
            get
            {
                return _SendShiftTabAfterEnter;
            }

            set
            {
                _SendShiftTabAfterEnter = value;
            }
        }

        public ENShowHorofi ShowHorofi
        {
            get
            {
                return _ShowHorofi;
            }

            set
            {
                _ShowHorofi = value;
            }
        }

        /// <summary>The amount: Text strips the separators, so this is the ungrouped number; an empty box reads 0.</summary>
        public decimal Value
        {
            get
            {
                // Val returns a double. Whole amounts below the 1e15 write limit are exact in a
                // double, which holds integers exactly up to 2^53, so the cast to decimal loses
                // nothing for them.
                return (decimal)Conversion.Val(Text);
            }

            set
            {
                // Invariant culture writes '.' as the decimal point, the only one Val reads. A
                // fractional amount such as 12.5 is later regrouped with N0 when ShowTolltip runs,
                // which rounds the display to a whole number.
                SetValueText(value.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void SetValueText(string value)
        {
            // Same 1e15 limit as the Text setter. Writing base.Text directly raises
            // TextChanged, and ShowTolltip then writes the text again, so the handler runs again
            // on the new text. The write is skipped when the box already shows that string:
            // Mono's TextBoxBase compares with the overridden (ungrouped) Text and would raise
            // TextChanged without end.
            if (Conversion.Val(value) < 1.0E+15 && value != base.Text)
            {
                base.Text = value;
            }
        }

        private void TextBox1_GotFocus(object sender, EventArgs e)
        {
            // ShowTolltip moves the caret, so SelectAll has to come after it for the first key
            // typed to replace the whole amount.
            ShowTolltip();
            if (_GetColoresFromSettingDLL)
            {
                BackColor = Color.Yellow;
            }
            else
            {
                BackColor = _BackColorTextBoxWhenFocus;
            }

            SelectAll();
        }

        private void TextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Here & and | are non-short-circuit boolean operators, and & binds tighter, so
                // each range test pairs up before the alternatives are joined.
                if (e.KeyCode >= Keys.D0 & e.KeyCode <= Keys.D9 | e.KeyCode >= Keys.NumPad0 & e.KeyCode <= Keys.NumPad9 | e.KeyCode == Keys.Left | e.KeyCode == Keys.Right)
                {
                    e.SuppressKeyPress = false;
                }
                else if (e.KeyCode == Keys.Home)
                {
                    SelectionStart = 0;
                }
                else if (e.KeyCode == Keys.End)
                {
                    // 999 is far past the 19-character MaxLength set in the constructor; the
                    // TextBox puts the caret at the end of the text.
                    SelectionStart = 999;
                }
                else if (e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back)
                {
                    e.SuppressKeyPress = false;
                }
                else if (e.KeyCode == Keys.Up)
                {
                    // Up sends Shift+Tab, moving focus to the previous control, and Down below
                    // sends Tab, moving it forward; each is gated by the flag named in its own
                    // test.
                    if (_SendTabAfterUP)
                    {
                        SendKeys.Send("+{Tab}");
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (_SendShiftTabAfterDown)
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    // | binds tighter than &&, so this reads flag && (nonzero | AllowEmpty): with
                    // AllowEmpty true, Enter tabs on an empty amount too.
                    if (_SendShiftTabAfterEnter && !(Value == 0) | _AllowEnpty)
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
                else if (e.KeyCode == Keys.Multiply)
                {
                    // Keypad * multiplies the amount by 1,000,000 and is suppressed so no '*' is
                    // typed. Example: 1500 becomes 1,500,000,000, but 2,000,000,000 would become
                    // 2e15, which SetValueText refuses, so the text stays as it was.
                    if (!ReadOnly)
                    {
                        e.SuppressKeyPress = true;
                        Value *= 1000000;
                        // 21 lies past the 19-character MaxLength, so the caret goes to the end of
                        // the newly written text.
                        SelectionStart = 21;
                    }
                }
                else if (e.KeyCode == Keys.Oemplus | e.KeyCode == Keys.Add)
                {
                    if (!ReadOnly)
                    {
                        e.SuppressKeyPress = true;
                        // + multiplies by 100 and - by 1000 below, with the same suppression, 1e15
                        // limit and caret move as *.
                        Value *= 100;
                        SelectionStart = 21;
                    }
                }
                else if (e.KeyCode == Keys.OemMinus | e.KeyCode == Keys.Subtract)
                {
                    if (!ReadOnly)
                    {
                        e.SuppressKeyPress = true;
                        Value *= 1000;
                        SelectionStart = 21;
                    }
                }
                else if (e.KeyCode == Keys.Left)
                {
                    SelectionStart -= 1;
                    e.SuppressKeyPress = false;
                }
                else if (e.KeyCode == Keys.Right)
                {
                    SelectionStart += 1;
                    e.SuppressKeyPress = false;
                }
                else
                {
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception exx)
            {
                Exception tmpEx = exx;
            }

            // The caret moves here. At position 0 the setter gets -1 and throws
            // ArgumentOutOfRangeException, which the catch ignores, so the caret stays at 0.
            if (e.KeyCode == Keys.Left)
            {
                try
                {
                    SelectionStart -= 1;
                    e.Handled = true;
                }
                catch (Exception exx)
                {
                    Exception tmpEx = exx;
                }
            }

            // Moves the caret one place right and marks the key handled, as Left does above.
            if (e.KeyCode == Keys.Right)
            {
                try
                {
                    SelectionStart += 1;
                    e.Handled = true;
                }
                catch (Exception exx)
                {
                    Exception tmpEx = exx;
                }
            }

            // With HandleKeydown on, every key except the arrows and Delete is marked handled.
            // Suppression decides whether the character is inserted.
            if (_HandleKeydown & (!(e.KeyCode == Keys.Left) & !(e.KeyCode == Keys.Right) & !(e.KeyCode == Keys.Delete)))
            {
                e.Handled = true;
            }
        }

        private void TextBox1_LostFocus(object sender, EventArgs e)
        {
            // Leaving the box hides both the tooltip and the big label, wherever the mouse is.
            TT.Hide(this);
            HideBig();
            if (_GetColoresFromSettingDLL)
            {
                BackColor = Color.White;
            }
            else
            {
                BackColor = _BackColorTextBoxWhenLostFocus;
            }
        }

        private void TextBox1_MouseEnter(object sender, EventArgs e)
        {
            _MouiseIn = true;
            // Hovering shows the big label at once; the tooltip waits for the next ShowTolltip
            // call, which checks _MouiseIn.
            DisplayBig();
        }

        private void TextBox1_MouseLeave(object sender, EventArgs e)
        {
            _MouiseIn = false;
            TT.Hide(this);
            HideBig();
        }

        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            TextChangeEventHandler textChangeEvent = TextChangeEvent;
            textChangeEvent?.Invoke(RuntimeHelpers.GetObjectValue(sender), e);
            // TextChange above fires on every write, so one keystroke can raise it more than once
            // as the text is regrouped. ValueChanged fires only when the parsed amount differs
            // from the one last reported.
            if (Value != _LastValue)
            {
                _LastValue = Value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }

            if (_ShowToolTipText)
            {
                ShowTolltip();
            }

            // & evaluates both sides; with tooltips off, a change while the box has focus
            // refreshes the big label with the new text.
            if (!_ShowToolTipText & Focused)
                DisplayBig();
        }

        private void ShowTolltip()
        {
            // Val reads an empty or non-numeric text as 0, so 0 and anything unparsable both end
            // up as an empty box rather than "0".
            if (Conversion.Val(Text) == 0.0)
            {
                TT.RemoveAll();
                base.Text = "";
            }

            // The caret and length are captured after any clearing, so the shift computed at the
            // end measures only the regrouping.
            int SelectionPosition = SelectionStart;
            int LengthBefore = base.Text.Length;
            string ToolTipText = "";
            TT.BackColor = _BackcolorTooltip;
            TT.Active = true;
            switch (_ShowHorofi)
            {
                case ENShowHorofi.None:
                    {
                        ToolTipText = "";
                        break;
                    }

                case ENShowHorofi.AdadiFormatN0:
                    {
                        // Example: 1234567 is shown as "1,234,567" under a culture that groups
                        // with commas.
                        ToolTipText = Strings.Format(Conversion.Val(Text), "N0");
                        break;
                    }

                case ENShowHorofi.Adadi:
                    {
                        ToolTipText = Conversions.ToString(Conversion.Val(Text));
                        break;
                    }

                case ENShowHorofi.Horofi:
                    {
                        ToolTipText = PacketParser.Utilities.AdadToHoroof((decimal)Conversion.Val(Text));
                        break;
                    }

                case ENShowHorofi.HorofiBaRial:
                    {
                        ToolTipText = PacketParser.Utilities.AdadToHoroof((decimal)Conversion.Val(Text)) + " ريال";
                        break;
                    }

                default:
                    {
                        ToolTipText = "";
                        break;
                    }
            }

            // The postfix is added only to a nonempty tooltip, so modes that show nothing stay
            // empty.
            if (ToolTipText != "")
                ToolTipText += _ToolTipPostFix;
            TT.RemoveAll();
            // The inner test -(0 or 1) > 1000 is always false, so the & term is 0 and the whole
            // expression is -1 or 0 from _MouiseIn. The tooltip is therefore shown only while the
            // pointer is over the box, whatever _TootTipDelay and _ShowToolTipText hold.
            if ((_TootTipDelay & -(-((_ShowToolTipText) ? 1 : 0) > 1000 ? 1 : 0) | -(_MouiseIn ? 1 : 0)) != 0)
            {
                // Shown at x 0, y Height in the box's coordinates, which is just below its bottom
                // edge.
                TT.Show(ToolTipText, this, 0, Height, _TootTipDelay);
            }

            {
                var withBlock = this;
                string txtt = withBlock.Text;
                // IIf evaluates both arms before choosing one; the result is "" for a zero amount
                // and the N0-grouped text otherwise. With ShowToolTipText set, the write raises
                // TextChanged and this method runs again. That pass formats the same string,
                // SetValueText skips it, and the recursion stops.
                withBlock.SetValueText(Conversions.ToString(Interaction.IIf(Conversion.Val(txtt) == 0.0, "", Strings.Format(Conversion.Val(txtt), "N0"))));
            }

            // The caret is shifted by the change in length that regrouping made, so it stays
            // beside the digit just typed.
            SelectionStart = Math.Max(0, SelectionPosition + base.Text.Length - LengthBefore);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TT = new System.Windows.Forms.ToolTip(components);
            Label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // Label1
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("B Traffic", 15.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            Label1.Location = new System.Drawing.Point(0, 0);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(100, 23);
            Label1.TabIndex = 0;
            Label1.Name = "XXXXXXLabel1XXXXXX";
            ResumeLayout(false);
        }

        /// <summary>
        /// Positions and shows Label1 in the parent's coordinate space, the same space this box's
        /// Left, Top and Bottom use.
        /// </summary>
        private void DisplayBig()
        {
            try
            {
                // The label shows the grouped display text and the postfix, not the bare Value.
                Label1.Text = base.Text + _ToolTipPostFix;
                Label1.Refresh();
                Label1.Left = Left;
                // The label overlaps the box's top by 10 pixels. Example: a box Top of 5 and a
                // label Height of 30 give 5 - 30 + 10 = -15, which is above the parent, so the
                // check below moves the label under the box.
                Label1.Top = Top - Label1.Height + 10;
                // A box with no parent throws NullReferenceException here, which the catch below
                // ignores, so nothing is shown.
                Parent.Controls.Add(Label1);
                if (Label1.Top < 0)
                {
                    Label1.Top = Bottom;
                }

                Label1.Visible = true;
                Label1.Show();
                // BringToFront draws the label above sibling controls, including this box.
                Label1.BringToFront();
            }
            catch (Exception exx)
            {
                Exception tmpEx = exx;
            }
        }

        private void HideBig()
        {
            // Only hides the label; it stays in the parent's Controls and the next DisplayBig
            // reuses it.
            Label1.Visible = false;
        }
    }
}
