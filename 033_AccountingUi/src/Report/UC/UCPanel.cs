using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// The folding pane of the report filter controls: a header that shows what the filter is
    /// (HeaderText) and what is chosen now (HeaderText2), and MainPanel below it, where each
    /// filter puts its own inputs. A click on the header folds or unfolds the pane; folded, the
    /// pane is only as high as its header, and the host follows its size through Resize.
    /// </summary>
    public class UCPanel : UserControl, IHasContext
    {
        private const int HeaderHeight = 30;

        private readonly Panel _header;
        private readonly Label _lblTitle;
        private readonly Label _lblTitle2;
        private readonly PictureBox _pic;
        private bool _expand = true;
        private int _expandedHeight;

        public event Action OnExpandEvent;
        public event Action OnCollapseEvent;

        public string ContextGuid { get; set; }

        /// <summary>The inputs of the filter go here; they hide with the pane when it folds.</summary>
        public Panel MainPanel { get; }

        public string HeaderText
        {
            get => _lblTitle.Text;
            set => _lblTitle.Text = value;
        }

        public string HeaderText2
        {
            get => _lblTitle2.Text;
            set => _lblTitle2.Text = value;
        }

        public Font TitleFont
        {
            get => _lblTitle.Font;
            set => _lblTitle.Font = value;
        }

        public bool IsShowPic
        {
            get => _pic.Visible;
            set => _pic.Visible = value;
        }

        public bool Expand
        {
            get => _expand;
            set
            {
                if (_expand == value)
                    return;
                _expand = value;
                _pic.Image = _expand ? Properties.Resources.Expandd : Properties.Resources.Collaps;
                MainPanel.Visible = _expand;
                if (_expand)
                {
                    if (_expandedHeight > HeaderHeight)
                        Height = _expandedHeight;
                    OnExpandEvent?.Invoke();
                }
                else
                {
                    Height = HeaderHeight;
                    OnCollapseEvent?.Invoke();
                }
            }
        }

        public UCPanel()
        {
            _lblTitle = new Label { AutoSize = true, Dock = DockStyle.Right, TextAlign = ContentAlignment.MiddleRight };
            _lblTitle2 = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, ForeColor = Color.Blue };
            _pic = new PictureBox { Dock = DockStyle.Left, Width = 26, SizeMode = PictureBoxSizeMode.Zoom, Image = Properties.Resources.Expandd, Cursor = Cursors.Hand };
            _header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight, Cursor = Cursors.Hand };
            _header.Controls.Add(_lblTitle2);
            _header.Controls.Add(_lblTitle);
            _header.Controls.Add(_pic);
            MainPanel = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            Controls.Add(MainPanel);
            Controls.Add(_header);
            RightToLeft = RightToLeft.Yes;
            _header.Click += Header_Click;
            _lblTitle.Click += Header_Click;
            _lblTitle2.Click += Header_Click;
            _pic.Click += Header_Click;
        }

        private void Header_Click(object sender, EventArgs e)
        {
            Expand = !Expand;
        }

        protected override void OnResize(EventArgs e)
        {
            // The unfolded height is the one the host or designer gave while the pane was open.
            if (_expand && Height > HeaderHeight)
                _expandedHeight = Height;
            base.OnResize(e);
        }
    }
}
