using System.Windows.Forms;
using FormCustom.Cache;

namespace PayamakUi.Forms.FRMOthers
{
    /// <summary>
    /// The progress window the settings window shows while it probes the serial ports for a modem: the port being
    /// probed (PortNumber) and how many of the given count have been probed; the attendance program's Excel import of
    /// persons shows it too, before it saves the rows.
    /// </summary>
    public class FRMProgress : CacheBaseForm
    {
        private readonly ProgressBar bar;
        private readonly Label label = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private string portNumber = "";

        public FRMProgress(string contextGuid, int count) : base(contextGuid)
        {
            bar = new ProgressBar { Dock = DockStyle.Top, Maximum = count > 0 ? count : 1 };
            Controls.Add(bar);
            Controls.Add(label);
            Text = PacketParser.Utilities.GetTranslate("لطفا صبر کنید");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 60);
        }

        /// <summary>The port being probed; setting it moves the bar one port on.</summary>
        public string PortNumber
        {
            get => portNumber;
            set
            {
                portNumber = value;
                label.Text = value;
                if (bar.Value < bar.Maximum)
                    bar.Value++;
                Application.DoEvents();
            }
        }
    }
}
