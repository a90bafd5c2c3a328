using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// One row of a cascading (accordion) side menu: a caption with an icon at its right and a
    /// drop-down mark at its left. A master row is the header of a section; the window that owns
    /// it opens or closes the section in the master's OnClick. Every part of the row raises
    /// OnClick with this control as sender.
    /// </summary>
    public class UcCascadingMenu : UserControl
    {
        private Panel pnlDisplay;
        private Label lblText;
        private PictureBox picIcon;
        private PictureBox picDropDown;
        private Image _imageIcon;
        private Image _imageIcon1;
        private bool _isMaster;

        public event Action<object, EventArgs> OnClick;

        public UcCascadingMenu()
        {
            InitializeComponent();
        }

        public string DisplayText
        {
            get => lblText.Text;
            set => lblText.Text = value;
        }

        public Font DisplayFont
        {
            get => lblText.Font;
            set => lblText.Font = value;
        }

        public Color FontForeColor
        {
            get => lblText.ForeColor;
            set => lblText.ForeColor = value;
        }

        public Color DisplayColor
        {
            get => pnlDisplay.BackColor;
            set => pnlDisplay.BackColor = value;
        }

        /// <summary>The drop-down mark at the left of the row.</summary>
        public Image ImageDropDone
        {
            get => picDropDown.Image;
            set => picDropDown.Image = value;
        }

        /// <summary>The icon shown while the pointer is away from the row.</summary>
        public Image ImageIcon
        {
            get => _imageIcon;
            set
            {
                _imageIcon = value;
                picIcon.Image = value;
                picIcon.Visible = value != null;
            }
        }

        /// <summary>The icon shown while the pointer is over the row (falls back to ImageIcon).</summary>
        public Image ImageIcon1
        {
            get => _imageIcon1;
            set => _imageIcon1 = value;
        }

        /// <summary>A master row is a section header: its caption is drawn bold on a plain background.</summary>
        public bool IsMaster
        {
            get => _isMaster;
            set
            {
                _isMaster = value;
                lblText.TextAlign = value ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            }
        }

        private void Row_Click(object sender, EventArgs e)
        {
            if (Enabled)
                OnClick?.Invoke(this, EventArgs.Empty);
        }

        private void Row_MouseEnter(object sender, EventArgs e)
        {
            if (_imageIcon1 != null)
                picIcon.Image = _imageIcon1;
            lblText.Font = new Font(lblText.Font, lblText.Font.Style | FontStyle.Underline);
        }

        private void Row_MouseLeave(object sender, EventArgs e)
        {
            if (ClientRectangle.Contains(PointToClient(Cursor.Position)))
                return;
            picIcon.Image = _imageIcon;
            lblText.Font = new Font(lblText.Font, lblText.Font.Style & ~FontStyle.Underline);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            lblText.Enabled = Enabled;
        }

        private void InitializeComponent()
        {
            pnlDisplay = new Panel();
            lblText = new Label();
            picIcon = new PictureBox();
            picDropDown = new PictureBox();
            pnlDisplay.SuspendLayout();
            ((ISupportInitialize)picIcon).BeginInit();
            ((ISupportInitialize)picDropDown).BeginInit();
            SuspendLayout();

            pnlDisplay.BackColor = Color.FromArgb(210, 221, 251);
            pnlDisplay.Controls.Add(lblText);
            pnlDisplay.Controls.Add(picIcon);
            pnlDisplay.Controls.Add(picDropDown);
            pnlDisplay.Dock = DockStyle.Fill;
            pnlDisplay.Margin = new Padding(0);
            pnlDisplay.Name = "pnlDisplay";

            picIcon.Dock = DockStyle.Right;
            picIcon.Margin = new Padding(0);
            picIcon.Name = "picIcon";
            picIcon.Size = new Size(80, 95);
            picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            picIcon.TabStop = false;
            picIcon.Visible = false;

            picDropDown.Dock = DockStyle.Left;
            picDropDown.Margin = new Padding(0);
            picDropDown.Name = "picDropDown";
            picDropDown.Size = new Size(40, 95);
            picDropDown.SizeMode = PictureBoxSizeMode.CenterImage;
            picDropDown.TabStop = false;

            lblText.Dock = DockStyle.Fill;
            lblText.ForeColor = Color.DimGray;
            lblText.Margin = new Padding(0);
            lblText.Name = "lblText";
            lblText.RightToLeft = RightToLeft.Yes;
            lblText.TextAlign = ContentAlignment.MiddleCenter;

            foreach (Control c in new Control[] { pnlDisplay, lblText, picIcon, picDropDown })
            {
                c.Click += Row_Click;
                c.MouseEnter += Row_MouseEnter;
                c.MouseLeave += Row_MouseLeave;
            }

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(pnlDisplay);
            Cursor = Cursors.Hand;
            Margin = new Padding(0);
            Name = "UcCascadingMenu";
            Size = new Size(375, 95);
            Click += Row_Click;
            pnlDisplay.ResumeLayout(false);
            ((ISupportInitialize)picIcon).EndInit();
            ((ISupportInitialize)picDropDown).EndInit();
            ResumeLayout(false);
        }
    }
}
