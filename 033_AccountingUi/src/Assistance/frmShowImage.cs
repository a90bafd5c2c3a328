/*
 * Shows the caller's image zoomed in a fixed-size dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;

namespace AccountingUi.Assistance
{
    /// <summary>A picture (a product's image) shown large; Escape or a click closes it.</summary>
    public class frmShowImage : CacheBaseForm
    {
        public frmShowImage(string contextGuid, Image image) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("نمایش تصویر");
            StartPosition = FormStartPosition.CenterParent;
            // KeyPreview lets the form's KeyDown see Escape even while the picture box has focus.
            KeyPreview = true;
            Size = new Size(800, 600);
            // Zoom keeps the aspect ratio.
            var pic = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = image, BackColor = Color.White };
            pic.Click += (s, e) => Close();
            Controls.Add(pic);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
