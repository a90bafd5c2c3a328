// Stand-in for DevComponents DotNetBar (not served by any registry): panels.
// WinForms Panels that keep the DotNetBar style settings; a title or text is drawn plainly.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Base of the styled panels (GroupPanel, RibbonPanel).</summary>
    public class PanelControl : Panel
    {
        public PanelControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color CanvasColor { get; set; } = SystemColors.Control;
        public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public Color DisabledBackColor { get; set; } = Color.Empty;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle Style { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle StyleMouseDown { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle StyleMouseOver { get; } = new BoxStyle();

        [Browsable(true)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }
    }

    /// <summary>Panel with a border and its text drawn inside.</summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color CanvasColor { get; set; } = SystemColors.Control;
        public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public Color DisabledBackColor { get; set; } = Color.Empty;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelStyle Style { get; } = new PanelStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelStyle StyleMouseDown { get; } = new PanelStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelStyle StyleMouseOver { get; } = new PanelStyle();

        /// <summary>Result given to the form when the panel is clicked; None leaves the form open.</summary>
        public DialogResult DialogResult { get; set; } = DialogResult.None;

        [Browsable(true)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form form = FindForm();
            if (DialogResult != DialogResult.None && form != null) form.DialogResult = DialogResult;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The style's fill (its first colour, plainly: no gradient or rounded corners).
            if (!Style.BackColor1.Color.IsEmpty)
                using (var b = new SolidBrush(Style.BackColor1.Color))
                    e.Graphics.FillRectangle(b, ClientRectangle);
            if (Style.Border != eBorderType.None)
            {
                Color c = Style.BorderColor.Color.IsEmpty ? SystemColors.ControlDark : Style.BorderColor.Color;
                // This stub draws a one-pixel solid line on all four sides, whatever the style's
                // Border kind, BorderSide, BorderWidth, CornerType or CornerDiameter are set to,
                // unlike DotNetBar, which draws the border with the chosen sides, width and
                // corners.
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, c, ButtonBorderStyle.Solid);
            }
            string text = BaseItemControl.PlainText(Text);
            if (text.Length == 0) return;
            var f = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter;
            f |= Style.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
               : Style.Alignment == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            if (RightToLeft == RightToLeft.Yes) f |= TextFormatFlags.RightToLeft;
            Color fore = Style.ForeColor.Color.IsEmpty ? ForeColor : Style.ForeColor.Color;
            TextRenderer.DrawText(e.Graphics, text, Font, DisplayRectangle, Enabled ? fore : SystemColors.GrayText, f);
        }
    }

    /// <summary>Panel with a title bar (its TitleText); clicking the title folds the panel to the bar and back.</summary>
    public class ExpandablePanel : PanelEx
    {
        private const int TitleHeight = 26;
        private bool _expanded = true;
        private int _expandedHeight;
        private string _titleText = "";

        public ExpandablePanel() { Padding = new Padding(0, TitleHeight, 0, 0); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelStyle TitleStyle { get; } = new PanelStyle();

        public string TitleText { get => _titleText; set { _titleText = value ?? ""; Invalidate(); } }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y >= TitleHeight) return;
            _expanded = !_expanded;
            if (!_expanded) { _expandedHeight = Height; Height = TitleHeight; }
            else if (_expandedHeight > 0) Height = _expandedHeight;
            foreach (Control c in Controls) c.Visible = _expanded;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle title = new Rectangle(0, 0, Width, TitleHeight);
            using (var b = new SolidBrush(TitleStyle.BackColor1.Color.IsEmpty ? SystemColors.ControlLight : TitleStyle.BackColor1.Color))
                e.Graphics.FillRectangle(b, title);
            var f = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            f |= TitleStyle.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
               : TitleStyle.Alignment == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            if (RightToLeft == RightToLeft.Yes) f |= TextFormatFlags.RightToLeft;
            TextRenderer.DrawText(e.Graphics, BaseItemControl.PlainText(_titleText), Font, title, ForeColor, f);
            TextRenderer.DrawText(e.Graphics, _expanded ? "▲" : "▼", Font, title, ForeColor,
                TextFormatFlags.VerticalCenter | (RightToLeft == RightToLeft.Yes ? TextFormatFlags.Left : TextFormatFlags.Right));
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Panel with a frame and a title line (its Text) at the top.</summary>
    public class GroupPanel : PanelControl
    {
        private Image _titleImage;

        public Image TitleImage { get => _titleImage; set { _titleImage = value; Invalidate(); } }
        public eTitleImagePosition TitleImagePosition { get; set; } = eTitleImagePosition.Left;

        private int TitleHeight => BaseItemControl.PlainText(Text).Length == 0 && _titleImage == null ? 0
            : Math.Max(Font.Height + 4, _titleImage?.Height ?? 0);

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                int t = TitleHeight;
                return new Rectangle(r.X, r.Y + t, r.Width, Math.Max(0, r.Height - t));
            }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); PerformLayout(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the style's border and text colours are used here, and the frame is always a
            // square one-pixel rectangle. The style's back colours, gradient, corner types and
            // border widths are ignored in this stub, unlike DotNetBar, which paints the
            // GroupPanel from its BoxStyle.
            Color border = Style.BorderColor.IsEmpty ? SystemColors.ControlDark : Style.BorderColor;
            Rectangle frame = ClientRectangle;
            frame.Width -= 1; frame.Height -= 1;
            using (var p = new Pen(border)) e.Graphics.DrawRectangle(p, frame);
            int t = TitleHeight;
            if (t == 0) return;
            Rectangle title = new Rectangle(3, 1, Width - 6, t);
            if (_titleImage != null)
            {
                int x = TitleImagePosition == eTitleImagePosition.Right ? title.Right - _titleImage.Width
                      : TitleImagePosition == eTitleImagePosition.Center ? title.Left + (title.Width - _titleImage.Width) / 2 : title.Left;
                e.Graphics.DrawImage(_titleImage, x, title.Top);
                if (TitleImagePosition == eTitleImagePosition.Right) title.Width -= _titleImage.Width;
                else if (TitleImagePosition == eTitleImagePosition.Left) { title.X += _titleImage.Width; title.Width -= _titleImage.Width; }
            }
            var f = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            f |= Style.TextAlignment == eStyleTextAlignment.Center ? TextFormatFlags.HorizontalCenter
               : Style.TextAlignment == eStyleTextAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            if (RightToLeft == RightToLeft.Yes) f |= TextFormatFlags.RightToLeft;
            Color fore = Style.TextColor.IsEmpty ? ForeColor : Style.TextColor;
            TextRenderer.DrawText(e.Graphics, BaseItemControl.PlainText(Text), Font, title, Enabled ? fore : SystemColors.GrayText, f);
            using (var p = new Pen(border)) e.Graphics.DrawLine(p, 1, t + 1, Width - 2, t + 1);
        }
    }
}
