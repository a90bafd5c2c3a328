using System;
using System.Windows.Forms;

namespace FormCustom.Marquee
{
    /// <summary>
    /// The status bar's running text: a label whose text scrolls one character at a time while it is shown.
    /// (Kept in AccountingUi, its only user, under the namespace its caller names.)
    /// </summary>
    public class Marquee : Label
    {
        private readonly Timer _timer = new Timer { Interval = 200 };
        private string _text = "";
        private int _offset;

        public Marquee()
        {
            AutoSize = false;
            _timer.Tick += (s, e) => Scroll();
        }

        public override string Text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                _offset = 0;
                base.Text = _text;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            _timer.Enabled = Visible && !DesignMode;
        }

        private void Scroll()
        {
            if (_text.Length == 0)
                return;
            _offset = (_offset + 1) % _text.Length;
            base.Text = _text.Substring(_offset) + "   " + _text.Substring(0, _offset);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
