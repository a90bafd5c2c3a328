/*
 * Supplies a WinForms ProfessionalColorTable for the main menu: a black menu strip with black
 * borders, white drop-downs and image margins, and a dark grey hover highlight. A ToolStrip
 * renderer reads these property overrides when it paints; any color not overridden keeps the base
 * table's default.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AccountingDal
{
    public class MyColorTableForMainMenu: ProfessionalColorTable
    {
        public override Color ToolStripDropDownBackground
        {
            get { return Color.White; }
        }

        public override Color ImageMarginGradientBegin
        {
            get { return Color.White; }
        }

        public override Color ImageMarginGradientMiddle
        {
            get { return Color.White; }
        }

        public override Color ImageMarginGradientEnd
        {
            get { return Color.White; }
        }

        public override Color MenuBorder
        {
            get { return Color.Black; }
        }

        public override Color MenuItemBorder
        {
            get { return Color.Black; }
        }

        public override Color MenuItemSelected
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Begin and end are the same color, so the renderer draws a solid black bar instead of a
        /// visible gradient.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get { return Color.Black; }
        }

        public override Color MenuStripGradientEnd
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Hovered items get a flat #404040 fill, because the begin and end colors match. This
        /// keeps the highlight distinct from the black strip and the black pressed state.
        /// </summary>
        public override Color MenuItemSelectedGradientBegin
        {
            get { return ColorTranslator.FromHtml("#404040"); }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get { return ColorTranslator.FromHtml("#404040"); }
        }

        /// <summary>
        /// Pressed items return to solid black, so an open top-level menu blends back into the
        /// strip.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get { return Color.Black; }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get { return Color.Black; }
        }
    }
}
