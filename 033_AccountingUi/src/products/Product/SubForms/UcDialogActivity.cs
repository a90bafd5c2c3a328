using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// One choice of a selection dialog (frmProductDialog): an icon, a title ("[text]", the brackets are not shown)
    /// and its shortcut key's name. A click or <see cref="PerformClick"/> (the dialog calls it for its keys) raises
    /// <see cref="OnClick"/> with the choice's Tag as a short, so the dialog's choices can share one handler.
    /// (Kept in AccountingUi, whose dialog is its only user, under the namespace the dialog names.)
    /// </summary>
    [DefaultEvent("OnClick")]
    public class UcDialogActivity : UserControl
    {
        private readonly PictureBox _icon;
        private readonly Label _title;
        private readonly Label _shortCut;
        private string _titleText = "";

        public event Func<short, Task> OnClick;

        public UcDialogActivity()
        {
            _icon = new PictureBox { Dock = DockStyle.Right, Width = 48, SizeMode = PictureBoxSizeMode.Zoom };
            _shortCut = new Label { Dock = DockStyle.Left, Width = 40, TextAlign = ContentAlignment.MiddleCenter };
            _title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight };
            Controls.Add(_title);
            Controls.Add(_shortCut);
            Controls.Add(_icon);
            foreach (Control c in Controls)
                c.Click += (s, e) => PerformClick();
            Click += (s, e) => PerformClick();
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
        }

        public Image Icon
        {
            get => _icon.Image;
            set => _icon.Image = value;
        }

        public string Title
        {
            get => _titleText;
            set
            {
                _titleText = value ?? "";
                _title.Text = _titleText.Replace("[", "").Replace("]", "");
            }
        }

        public string ShortCut
        {
            get => _shortCut.Text;
            set => _shortCut.Text = value ?? "";
        }

        /// <summary>Raises OnClick with the Tag (a short; 0 when the Tag holds none) when the control is enabled.</summary>
        public void PerformClick()
        {
            if (!Enabled)
                return;
            var value = Tag is short s ? s : (short)0;
            OnClick?.Invoke(value);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            BackColor = SystemColors.GradientInactiveCaption;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            BackColor = Color.Transparent;
        }
    }
}
