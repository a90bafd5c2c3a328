using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// A check box with a title beside it, as the setting and transfer forms lay it out: Title,
    /// TitleFont and TitleColor style the text, Color the box's back colour. Checked and IsChecked
    /// are the same state; OnCheckedChanged is raised when it changes.
    /// </summary>
    [DefaultEvent(nameof(OnCheckedChanged))]
    public class UcCheckBox : UserControl
    {
        private readonly CheckBox _check;

        public event EventHandler OnCheckedChanged;

        public UcCheckBox()
        {
            _check = new CheckBox
            {
                Name = "chkBox",
                Dock = DockStyle.Fill,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleRight,
                CheckAlign = ContentAlignment.MiddleRight,
                RightToLeft = RightToLeft.Yes,
                BackColor = Color.Transparent
            };
            _check.CheckedChanged += (s, e) => OnCheckedChanged?.Invoke(this, e);
            Controls.Add(_check);
            Size = new Size(200, 24);
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get => _check.Checked;
            set => _check.Checked = value;
        }

        [DefaultValue(false)]
        public bool IsChecked
        {
            get => Checked;
            set => Checked = value;
        }

        public string Title
        {
            get => _check.Text;
            set => _check.Text = value;
        }

        public Color TitleColor
        {
            get => _check.ForeColor;
            set => _check.ForeColor = value;
        }

        public Font TitleFont
        {
            get => _check.Font;
            set => _check.Font = value;
        }

        /// <summary>The back colour of the box and its title.</summary>
        public Color Color
        {
            get => _check.BackColor;
            set => _check.BackColor = value;
        }

        public override RightToLeft RightToLeft
        {
            get => base.RightToLeft;
            set
            {
                base.RightToLeft = value;
                _check.RightToLeft = value;
                var right = value == RightToLeft.Yes;
                _check.CheckAlign = right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
                _check.TextAlign = right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }
    }
}
