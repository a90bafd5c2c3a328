using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom
{
    /// <summary>
    /// A notice that slides up in the lower right corner of the screen: a coloured header with the title,
    /// an image beside the text, an optional close button, shown for Delay milliseconds and faded in and
    /// out over AnimationDuration. Written from its callers (NotificationManager, the attendance utility).
    /// </summary>
    public class ClsNotif
    {
        public Image Image { get; set; }
        public string TitleText { get; set; } = "";
        public string ContentText { get; set; } = "";
        public bool IsRightToLeft { get; set; }
        public Size ImageSize { get; set; } = new Size(32, 32);
        public Padding ImagePadding { get; set; }
        public Padding ContentPadding { get; set; }
        public Font TitleFont { get; set; } = SystemFonts.CaptionFont;
        public Font ContentFont { get; set; } = SystemFonts.MessageBoxFont;
        public Color TitleColor { get; set; } = Color.Black;
        public Color ContentColor { get; set; } = Color.Black;
        public Color BodyColor { get; set; } = SystemColors.Info;
        public Color BorderColor { get; set; } = SystemColors.WindowFrame;
        public Color HeaderColor { get; set; } = SystemColors.ActiveCaption;
        public int HeaderHeight { get; set; } = 9;
        public bool ShowCloseButton { get; set; } = true;
        /// <summary>Draws the dotted grip in the header that shows the notice can be moved.</summary>
        public bool ShowGrip { get; set; } = true;
        public Size Size { get; set; } = new Size(300, 100);
        /// <summary>How long the notice stays, in milliseconds.</summary>
        public int Delay { get; set; } = 3000;
        /// <summary>How long fading in or out takes, in milliseconds.</summary>
        public int AnimationDuration { get; set; } = 1000;
        /// <summary>Milliseconds between two steps of the fade.</summary>
        public int AnimationInterval { get; set; } = 10;

        /// <summary>Shows the notice; it closes itself after Delay or on its close button.</summary>
        public void Popup()
        {
            var window = new NotifWindow(this);
            window.Show();
        }

        private sealed class NotifWindow : Form
        {
            private readonly ClsNotif _notif;
            private readonly Timer _timer = new Timer();
            private DateTime _shownAt;
            private Point _dragFrom;

            public NotifWindow(ClsNotif notif)
            {
                _notif = notif;
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                TopMost = true;
                Size = notif.Size;
                BackColor = notif.BodyColor;
                RightToLeft = notif.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
                var area = Screen.PrimaryScreen?.WorkingArea ?? new Rectangle(0, 0, 800, 600);
                Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
                Opacity = 0;
                DoubleBuffered = true;

                _timer.Interval = Math.Max(1, notif.AnimationInterval);
                _timer.Tick += (s, e) => Step();
                Shown += (s, e) => { _shownAt = DateTime.Now; _timer.Start(); };
                MouseDown += (s, e) =>
                {
                    if (_notif.ShowCloseButton && CloseBox.Contains(e.Location)) Close();
                    else _dragFrom = e.Location;
                };
                MouseMove += (s, e) =>
                {
                    if (e.Button == MouseButtons.Left && _notif.ShowGrip && e.Y < _notif.HeaderHeight)
                        Location = new Point(Location.X + e.X - _dragFrom.X, Location.Y + e.Y - _dragFrom.Y);
                };
                FormClosed += (s, e) => _timer.Dispose();
            }

            private Rectangle CloseBox => new Rectangle(
                RightToLeft == RightToLeft.Yes ? 4 : Width - 16, _notif.HeaderHeight + 4, 12, 12);

            /// <summary>Fades in, holds for Delay, fades out and closes.</summary>
            private void Step()
            {
                double elapsed = (DateTime.Now - _shownAt).TotalMilliseconds;
                double fade = Math.Max(1, _notif.AnimationDuration);
                double end = fade + _notif.Delay + fade;
                if (elapsed >= end)
                {
                    _timer.Stop();
                    Close();
                    return;
                }
                Opacity = elapsed < fade ? elapsed / fade
                    : elapsed < fade + _notif.Delay ? 1
                    : (end - elapsed) / fade;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var g = e.Graphics;
                using (var header = new SolidBrush(_notif.HeaderColor))
                    g.FillRectangle(header, 0, 0, Width, _notif.HeaderHeight);
                if (_notif.ShowGrip)
                    using (var dots = new SolidBrush(ControlPaint.Dark(_notif.HeaderColor)))
                        for (int x = Width / 2 - 10; x < Width / 2 + 10; x += 4)
                            g.FillRectangle(dots, x, _notif.HeaderHeight / 2 - 1, 2, 2);
                using (var border = new Pen(_notif.BorderColor))
                    g.DrawRectangle(border, 0, 0, Width - 1, Height - 1);

                bool rtl = RightToLeft == RightToLeft.Yes;
                int top = _notif.HeaderHeight;
                var imageBox = Rectangle.Empty;
                if (_notif.Image != null)
                {
                    int x = rtl ? Width - _notif.ImagePadding.Left - _notif.ImageSize.Width : _notif.ImagePadding.Left;
                    imageBox = new Rectangle(x, top + _notif.ImagePadding.Top + 8, _notif.ImageSize.Width, _notif.ImageSize.Height);
                    g.DrawImage(_notif.Image, imageBox);
                }

                int textLeft = rtl ? _notif.ContentPadding.Left + 16 : imageBox.Right + _notif.ContentPadding.Left + 8;
                int textRight = rtl ? (imageBox.IsEmpty ? Width : imageBox.Left) - _notif.ContentPadding.Right - 8 : Width - _notif.ContentPadding.Right - 16;
                var flags = TextFormatFlags.WordBreak | (rtl ? TextFormatFlags.RightToLeft | TextFormatFlags.Right : TextFormatFlags.Left);
                var titleBox = new Rectangle(textLeft, top + _notif.ContentPadding.Top + 4, textRight - textLeft, _notif.TitleFont.Height + 4);
                TextRenderer.DrawText(g, _notif.TitleText ?? "", _notif.TitleFont, titleBox, _notif.TitleColor, flags);
                var contentBox = new Rectangle(textLeft, titleBox.Bottom + 4, textRight - textLeft, Height - titleBox.Bottom - 4 - _notif.ContentPadding.Bottom);
                TextRenderer.DrawText(g, _notif.ContentText ?? "", _notif.ContentFont, contentBox, _notif.ContentColor, flags);

                if (_notif.ShowCloseButton)
                    using (var pen = new Pen(_notif.ContentColor, 2))
                    {
                        var box = CloseBox;
                        g.DrawLine(pen, box.Left + 2, box.Top + 2, box.Right - 2, box.Bottom - 2);
                        g.DrawLine(pen, box.Right - 2, box.Top + 2, box.Left + 2, box.Bottom - 2);
                    }
            }
        }
    }
}
