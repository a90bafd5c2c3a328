// Stand-in for the Stimulsoft report engine's embedded preview control: it lists the report's
// variables and data, one tab each, like the stand-in's preview window. No layout is drawn.
using System.Windows.Forms;

namespace Stimulsoft.Report.Render
{
    public class StiPreviewControl : UserControl
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private StiReport _report;

        public StiPreviewControl()
        {
            Controls.Add(_tabs);
        }

        public StiPreviewControl(StiReport report) : this()
        {
            Report = report;
        }

        /// <summary>The report shown; setting it shows its data as registered now.</summary>
        public StiReport Report
        {
            get => _report;
            set
            {
                _report = value;
                StiDataWindow.Fill(_tabs, value);
            }
        }
    }
}
