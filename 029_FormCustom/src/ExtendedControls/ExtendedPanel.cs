/*
 * Makes a panel that paints a partly see-through rectangle of its BackColor over whatever lies
 * behind it. The transparent extended window style and the empty background handler keep the area
 * behind it from being painted over. OnPaint then fills the client area with BackColor at an alpha
 * taken from Opacity, and a new Opacity shows at the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls
{
    public class ExtendedPanel : Panel
    {

        public ExtendedPanel()
        {
            this.BringToFront();
        }

        private const int WS_EX_TRANSPARENT = 0x20;

        private int opacity;

        [System.ComponentModel.DefaultValue(0)]
        public int Opacity
        {
            get
            {
                return this.opacity;
            }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentException("value must be between 0 and 100");
                }

                this.opacity = value;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;

                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Opacity 0 to 100 maps to alpha 0 to 255 by integer math; 40 gives 40 * 255 / 100 =
            // 102.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(this.opacity * 255 / 100, this.BackColor)))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }

            base.OnPaint(e);
        }
    }
}
