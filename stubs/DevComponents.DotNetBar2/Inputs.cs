// Stand-in for DevComponents DotNetBar (not served by any registry): text boxes, combo boxes, grid.
// Each is the WinForms control of the same kind, keeping the DotNetBar settings the callers set.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Text box; shows its watermark text while it is empty and unfocused.</summary>
    public class TextBoxX : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string _watermarkText = "";

        /// <summary>
        /// Border is kept but never drawn; DotNetBar paints the text box border from this style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle Border { get; } = new BoxStyle();

        public string WatermarkText { get => _watermarkText; set { _watermarkText = value ?? ""; Invalidate(); } }
        public Color WatermarkColor { get; set; } = SystemColors.GrayText;

        /// <summary>Whether Enter in a single-line box is swallowed instead of beeping.</summary>
        public bool PreventEnterBeep { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (PreventEnterBeep && e.KeyChar == '\r' && !Multiline) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != WM_PAINT || _watermarkText.Length == 0 || TextLength > 0 || Focused || !IsHandleCreated) return;
            using (Graphics g = CreateGraphics())
            {
                var f = TextFormatFlags.NoPrefix | TextFormatFlags.Top |
                        (RightToLeft == RightToLeft.Yes ? TextFormatFlags.Right | TextFormatFlags.RightToLeft : TextFormatFlags.Left);
                TextRenderer.DrawText(g, _watermarkText, Font, ClientRectangle, WatermarkColor, f);
            }
        }
    }

    /// <summary>Masked text box.</summary>
    public class MaskedTextBoxAdv : MaskedTextBox
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle BackgroundStyle { get; } = new BoxStyle();

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;

        /// <summary>
        /// Setting ButtonClear.Visible shows no clear button in this stub; DotNetBar draws a button
        /// inside the box that empties it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputButtonSettings ButtonClear { get; } = new InputButtonSettings();
    }

    /// <summary>Combo box; when owner-drawn it draws <see cref="DevComponents.Editors.ComboItem"/>s with their own font and alignment.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= Items.Count) return;
            e.DrawBackground();
            object item = Items[e.Index];
            Font font = e.Font;
            var f = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
            StringAlignment align = StringAlignment.Near;
            if (item is DevComponents.Editors.ComboItem ci)
            {
                if (ci.FontSize > 0 || ci.FontStyle != FontStyle.Regular)
                    font = new Font(e.Font.FontFamily, ci.FontSize > 0 ? ci.FontSize : e.Font.Size, ci.FontStyle);
                align = ci.TextAlignment;
            }
            bool rtl = RightToLeft == RightToLeft.Yes;
            f |= align == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
               : (align == StringAlignment.Far) != rtl ? TextFormatFlags.Right : TextFormatFlags.Left;
            if (rtl) f |= TextFormatFlags.RightToLeft;
            TextRenderer.DrawText(e.Graphics, GetItemText(item), font, e.Bounds, e.ForeColor, f);
            if (!ReferenceEquals(font, e.Font)) font.Dispose();
            e.DrawFocusRectangle();
        }
    }

    /// <summary>Data grid view.</summary>
    public class DataGridViewX : DataGridView
    {
    }

    /// <summary>Check box column.</summary>
    public class DataGridViewCheckBoxXColumn : DataGridViewCheckBoxColumn
    {
        public object CheckValue { get; set; }
        public bool Checked { get; set; }
        public CheckState CheckState { get; set; }
    }

    /// <summary>Horizontal or vertical line.</summary>
    public class Line : Control
    {
        private bool _vertical;

        public Line()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        /// <summary>Whether the line runs top to bottom.</summary>
        public bool VerticalLine { get => _vertical; set { _vertical = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_vertical) e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 0, Width / 2, Height);
            else e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height / 2, Width, Height / 2);
        }
    }
}

namespace DevComponents.DotNetBar
{
    /// <summary>Settings of a button shown inside an input control.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class InputButtonSettings
    {
        public bool Visible { get; set; }
    }
}

namespace DevComponents.Editors
{
    /// <summary>Item of a ComboBoxEx: shows its Text and carries a Value.</summary>
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class ComboItem : Component
    {
        public string Text { get; set; } = "";
        public object Value { get; set; }
        public float FontSize { get; set; }
        public FontStyle FontStyle { get; set; } = FontStyle.Regular;
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;

        public override string ToString() => Text;
    }
}
