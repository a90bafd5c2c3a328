using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// One title/value row, as the attachment detail (AccountingUi's frmAttachmentDetail) lists a document: the title
    /// on the right, its value beside it, each with its own colour; OnClick is raised when either is clicked.
    /// </summary>
    [DefaultEvent(nameof(OnClick))]
    public class UcLabel : UserControl
    {
        private readonly Label _title;
        private readonly Label _value;

        public event EventHandler OnClick;

        public UcLabel()
        {
            RightToLeft = RightToLeft.Yes;
            _value = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight };
            _title = new Label { Dock = DockStyle.Right, AutoSize = true, TextAlign = ContentAlignment.MiddleRight };
            _title.Click += (s, e) => OnClick?.Invoke(this, e);
            _value.Click += (s, e) => OnClick?.Invoke(this, e);
            Controls.Add(_value);
            Controls.Add(_title);
        }

        public string Title { get => _title.Text; set => _title.Text = value; }

        public Color TitleForeColor { get => _title.ForeColor; set => _title.ForeColor = value; }

        public string Value { get => _value.Text; set => _value.Text = value; }

        public Color ValueForeColor { get => _value.ForeColor; set => _value.ForeColor = value; }
    }
}
