/*
 * Draws a CheckBox as a pill-shaped switch: a rounded track, filled or outlined depending on
 * SolidStyle, with a round knob at the right end when checked and at the left when not. Setting
 * any color or style property repaints the control through Invalidate. Painting first clears the
 * area, using the parent's BackColor only for a CacheBaseForm parent and white otherwise. It then
 * draws the track path built by GetFigurePath, followed by the knob.
 */
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls
{
    public class CustomeToggleButton: CheckBox
    {
        public Color OnBackColor
        {
            get
            {
                return onBackColor;
            }
            set
            {
                onBackColor = value;
                Invalidate();
            }
        }
        public Color OffBackColor
        {
            get
            {
                return offBackColor;
            }
            set
            {
                offBackColor = value;
                Invalidate();
            }
        }
        public Color OnToggleColor
        {
            get
            {
                return onToggleColor;
            }
            set
            {
                onToggleColor = value;
                Invalidate();
            }
        }
        public Color OfToggleColor
        {
            get
            {
                return offToggleColor;
            }
            set
            {
                offToggleColor = value;
                Invalidate();
            }
        }
        [DefaultValue(true)]
        public bool SolidStyle
        {
            get
            {
                return solidStyle;
            }
            set
            {
                solidStyle = value;
                Invalidate();
            }
        }

        private Color onBackColor = Color.FromArgb(65, 81, 220);
        private Color offBackColor = Color.Gray;

        private Color onToggleColor = Color.FromArgb(228, 236, 255);
        private Color offToggleColor = Color.DimGray;
        private bool solidStyle = true;
        /// <summary>
        /// Sets the default size to 51 by 24 with AutoSize off, so the CheckBox's text-based sizing
        /// does not change the track shape.
        /// </summary>
        public CustomeToggleButton()
        {
            BackColor = Color.Transparent;
          
            AutoSize = false;
            Size = new Size(51, 24);
        }
        /// <summary>
        /// Builds the track outline from two half circles of diameter Height - 1, joined by
        /// CloseFigure. At 51 by 24 the left arc sits in a 23 by 23 box at x 0, and the right arc
        /// in one at x 26 (51 - 23 - 2). The left arc sweeps from 90 to 270 degrees and the right
        /// from 270 around to 90. Errors are logged and rethrown to OnPaint, which logs them again.
        /// </summary>
        GraphicsPath GetFigurePath()
        {
            try
            {
                int arcSize = Height - 1;
                Rectangle leftArc = new Rectangle(0, 0, arcSize, arcSize);
                Rectangle rightArc = new Rectangle(Width - arcSize - 2, 0, arcSize, arcSize);

                GraphicsPath path = new GraphicsPath();

                path.StartFigure();
                path.AddArc(leftArc, 90, 180);
                path.AddArc(rightArc, 270, 180);
                path.CloseFigure();

                return path;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            try
            {
                // The knob is 5 pixels smaller than the height and is drawn 2 pixels from the top,
                // so at height 24 it is a 19 pixel circle.
                var toggleSize = Height - 5;

                pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                var parent = Parent;
                if (parent is FormCustom.Cache.CacheBaseForm)
                {
                    pevent.Graphics.Clear(parent.BackColor);
                }
                else
                {
                    pevent.Graphics.Clear(Color.White);
                }


                if (Checked)
                {
                    if (solidStyle)
                    {
                        pevent.Graphics.FillPath(new SolidBrush(onBackColor), GetFigurePath());
             

                    }
                    else
                    {
                        pevent.Graphics.DrawPath(new Pen(onBackColor, 2), GetFigurePath());
                    }
                    // The checked knob starts at Width - Height + 1, so at 51 by 24 it spans x 28
                    // to 47 inside the right arc. The unchecked knob starts at x 2.
                    pevent.Graphics.FillEllipse(new SolidBrush(onToggleColor), new Rectangle(Width - Height + 1, 2, toggleSize, toggleSize));

                }
                else
                {
                    if (solidStyle)
                    {
                        pevent.Graphics.FillPath(new SolidBrush(offBackColor), GetFigurePath());

            
                    }
                    else
                    {
                        pevent.Graphics.DrawPath(new Pen(offBackColor, 2), GetFigurePath());
                    }
                    pevent.Graphics.FillEllipse(new SolidBrush(offToggleColor), new Rectangle(2, 2, toggleSize, toggleSize));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
