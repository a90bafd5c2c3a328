using System.Windows.Forms;

namespace TimeAttendanceUI.ReportProducer.UC
{
    /// <summary>
    /// The folding pane of the report producer's filters (UCDate, UCPerson, UCTakGharardad): a header with what the
    /// filter is (HeaderText) and its state (HeaderText2), and panelMain below it, where the filter puts its inputs.
    /// A click on the header folds or unfolds it; folded, the filter is off and the pane is as high as its header.
    /// </summary>
    public class UCPanel : UserControl
    {
        private const int HeaderHeight = 26;
        private readonly Label _header = new() { Dock = DockStyle.Top, Height = HeaderHeight, Cursor = Cursors.Hand };
        private readonly Label _header2 = new() { Dock = DockStyle.Right, AutoSize = true };
        private bool _expand = true;
        private int _expandedHeight;

        public readonly Panel panelMain = new() { Dock = DockStyle.Fill };

        public UCPanel()
        {
            _header.Controls.Add(_header2);
            Controls.Add(panelMain);
            Controls.Add(_header);
            _header.Click += (_, _) => Expand = !Expand;
            _header2.Click += (_, _) => Expand = !Expand;
        }

        public string HeaderText
        {
            get => _header.Text;
            set => _header.Text = value;
        }

        public string HeaderText2
        {
            get => _header2.Text;
            set => _header2.Text = value;
        }

        public bool Expand
        {
            get => _expand;
            set
            {
                if (_expand == value)
                    return;
                _expand = value;
                panelMain.Visible = value;
                if (value)
                    Height = _expandedHeight > HeaderHeight ? _expandedHeight : Height;
                else
                {
                    _expandedHeight = Height;
                    Height = HeaderHeight;
                }
            }
        }
    }
}
