// Stand-in for DevComponents DotNetBar (not served by any registry): the item controls that the
// callers treat as one family (BaseItemControl): LabelX, CheckBoxX and ProgressBarX.
// They are drawn plainly with the system look; the style objects are kept but not rendered.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Common base: a control with a background style and a DotNetBar style.</summary>
    public class BaseItemControl : Control
    {
        public BaseItemControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// BackgroundStyle is kept for the designer and the callers but never painted; DotNetBar
        /// draws the control's background and border from it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle BackgroundStyle { get; } = new BoxStyle();

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }

        /// <summary>The text as shown: markup tags such as &lt;b&gt; are not drawn.</summary>
        internal static string PlainText(string text)
            => string.IsNullOrEmpty(text) || text.IndexOf('<') < 0 ? text ?? "" : Regex.Replace(text, "<[^<>]+>", "");

        internal TextFormatFlags AlignFlags(StringAlignment horizontal, StringAlignment vertical, bool wordWrap)
        {
            TextFormatFlags f = TextFormatFlags.NoPrefix;
            f |= horizontal == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
               : horizontal == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            f |= vertical == StringAlignment.Center ? TextFormatFlags.VerticalCenter
               : vertical == StringAlignment.Far ? TextFormatFlags.Bottom : TextFormatFlags.Top;
            f |= wordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            if (RightToLeft == RightToLeft.Yes) f |= TextFormatFlags.RightToLeft;
            return f;
        }
    }

    /// <summary>Label: draws its text with the given alignment and padding.</summary>
    public class LabelX : BaseItemControl
    {
        private StringAlignment _textAlignment = StringAlignment.Near;
        private StringAlignment _textLineAlignment = StringAlignment.Center;
        private bool _wordWrap;

        public LabelX()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        protected override Size DefaultSize => new Size(75, 23);

        public StringAlignment TextAlignment { get => _textAlignment; set { _textAlignment = value; Invalidate(); } }
        public StringAlignment TextLineAlignment { get => _textLineAlignment; set { _textLineAlignment = value; Invalidate(); } }
        public bool WordWrap { get => _wordWrap; set { _wordWrap = value; Invalidate(); } }
        public eImagePosition ImagePosition { get; set; } = eImagePosition.Left;
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Text markup is stripped before the text is measured and drawn, so tags such as <b>
            // change nothing here; DotNetBar renders them as formatting.
            Size text = TextRenderer.MeasureText(PlainText(Text), Font);
            return new Size(text.Width + Padding.Horizontal + PaddingLeft + PaddingRight,
                            text.Height + Padding.Vertical + PaddingTop + PaddingBottom);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(Padding.Left + PaddingLeft, Padding.Top + PaddingTop,
                Width - Padding.Horizontal - PaddingLeft - PaddingRight, Height - Padding.Vertical - PaddingTop - PaddingBottom);
            Color color = Enabled ? ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, PlainText(Text), Font, r, color, AlignFlags(_textAlignment, _textLineAlignment, _wordWrap));
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Check box: toggles on click or Space, and maps its state to the values "Y" and "N".</summary>
    public class CheckBoxX : BaseItemControl
    {
        /// <summary>
        /// The checked and unchecked values are fixed at "Y" and "N" here; DotNetBar lets callers
        /// set them through its CheckValueChecked and CheckValueUnchecked properties.
        /// </summary>
        private const string ValueChecked = "Y", ValueUnchecked = "N";
        private CheckState _checkState = CheckState.Unchecked;

        public CheckBoxX()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick, true);
            TabStop = true;
        }

        protected override Size DefaultSize => new Size(100, 23);

        public event EventHandler CheckedChanged;
        public event EventHandler CheckValueChanged;

        public Color TextColor { get => ForeColor; set => ForeColor = value; }

        [Bindable(true)]
        public bool Checked
        {
            get => _checkState != CheckState.Unchecked;
            set { if (value != Checked) CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        [Bindable(true)]
        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                if (_checkState == value) return;
                bool wasChecked = Checked;
                _checkState = value;
                Invalidate();
                if (wasChecked != Checked) CheckedChanged?.Invoke(this, EventArgs.Empty);
                CheckValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Whether an empty CheckValue reads as null (indeterminate); when false it reads as unchecked.</summary>
        public bool ConsiderEmptyStringAsNull { get; set; } = true;

        /// <summary>"Y" when checked, "N" when not (null when indeterminate); setting a value selects its state.</summary>
        [Bindable(true)]
        public object CheckValue
        {
            get => _checkState == CheckState.Checked ? ValueChecked : _checkState == CheckState.Unchecked ? (object)ValueUnchecked : null;
            set
            {
                string s = value is bool b ? (b ? ValueChecked : ValueUnchecked) : Convert.ToString(value);
                if (s == "" && !ConsiderEmptyStringAsNull) s = ValueUnchecked;
                CheckState = string.Equals(s, ValueChecked, StringComparison.OrdinalIgnoreCase) ? CheckState.Checked
                           : string.Equals(s, ValueUnchecked, StringComparison.OrdinalIgnoreCase) ? CheckState.Unchecked
                           : CheckState.Indeterminate;
            }
        }

        protected override void OnClick(EventArgs e) { Checked = !Checked; base.OnClick(e); }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space && !e.Handled) OnClick(EventArgs.Empty);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size t = TextRenderer.MeasureText(PlainText(Text), Font);
            return new Size(t.Width + 20, Math.Max(t.Height, 15) + 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            const int box = 13;
            bool rtl = RightToLeft == RightToLeft.Yes;
            Rectangle boxRect = new Rectangle(rtl ? Width - box - 2 : 2, (Height - box) / 2, box, box);
            ButtonState st = Enabled ? ButtonState.Normal : ButtonState.Inactive;
            if (_checkState == CheckState.Indeterminate) ControlPaint.DrawMixedCheckBox(e.Graphics, boxRect, st | ButtonState.Checked);
            else ControlPaint.DrawCheckBox(e.Graphics, boxRect, st | (Checked ? ButtonState.Checked : 0));
            Rectangle textRect = rtl ? new Rectangle(0, 0, Width - box - 6, Height) : new Rectangle(box + 6, 0, Width - box - 6, Height);
            TextRenderer.DrawText(e.Graphics, PlainText(Text), Font, textRect, Enabled ? ForeColor : SystemColors.GrayText,
                AlignFlags(StringAlignment.Near, StringAlignment.Center, false));
            if (Focused && ShowFocusCues) ControlPaint.DrawFocusRectangle(e.Graphics, textRect);
        }
    }

    /// <summary>Progress bar from 0 to 100: draws the filled part.</summary>
    public class ProgressBarX : BaseItemControl
    {
        private int _value;

        public ProgressBarX() { SetStyle(ControlStyles.Selectable, false); }

        protected override Size DefaultSize => new Size(100, 23);

        /// <summary>
        /// The range is fixed at 0 to 100, and other values are clamped into it; DotNetBar's
        /// ProgressBarX has settable Minimum and Maximum.
        /// </summary>
        public int Value { get => _value; set { _value = Math.Max(0, Math.Min(100, value)); Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            int w = (r.Width - 2) * _value / 100;
            Rectangle fill = new Rectangle(RightToLeft == RightToLeft.Yes ? r.Right - 1 - w : r.Left + 1, r.Top + 1, w, r.Height - 2);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, fill);
        }
    }
}
