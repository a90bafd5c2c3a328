using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using Utilities = PacketParser.Utilities;

namespace AccountingUi
{
    /// <summary>
    /// The small window the import screens (evaluation and product Excel imports) show while they
    /// save their rows one by one: a bar from 0 to the last row index given at construction, which
    /// the screen moves by setting Level to the row it is at.
    /// </summary>
    public class frmProgress : AccountingBaseForm
    {
        private readonly ProgressBar bar;
        private readonly Label lbl;

        public frmProgress(string contextGuid, int maximum) : base(contextGuid)
        {
            Text = Utilities.GetTranslate("در حال ثبت اطلاعات");
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 70);

            bar = new ProgressBar { Dock = DockStyle.Top, Height = 24, Minimum = 0, Maximum = maximum < 0 ? 0 : maximum, RightToLeftLayout = true };
            lbl = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(lbl);
            Controls.Add(bar);
        }

        /// <summary>The row the screen is at (0 to the maximum); values outside are clamped.</summary>
        public int Level
        {
            get => bar.Value;
            set
            {
                bar.Value = value < bar.Minimum ? bar.Minimum : value > bar.Maximum ? bar.Maximum : value;
                lbl.Text = $"{bar.Value}/{bar.Maximum}";
                lbl.Refresh();
            }
        }
    }
}
