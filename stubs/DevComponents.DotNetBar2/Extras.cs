// Stand-in for DevComponents DotNetBar (not served by any registry): smaller pieces the callers use
// (item container, reflection label, task dialog buttons, toast notifications, super tooltips).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Item that groups other items, laid out across or down.</summary>
    public class ItemContainer : BaseItem
    {
        public eOrientation LayoutOrientation { get; set; } = eOrientation.Horizontal;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle TitleStyle { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle TitleMouseOverStyle { get; } = new BoxStyle();
    }

    /// <summary>Short message shown over a control for a given time, then removed.</summary>
    public static class ToastNotification
    {
        public static void Show(Control parent, string message, Image image, int timeoutInterval,
            eToastGlowColor glowColor, eToastPosition toastPosition)
        {
            if (parent == null || parent.IsDisposed) return;
            Control host = parent.FindForm() ?? parent;
            var toast = new Label
            {
                AutoSize = true,
                Text = message ?? "",
                Image = image,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                Padding = new Padding(image == null ? 12 : image.Width + 16, 8, 12, 8),
                BackColor = Color.FromArgb(48, 48, 48),
                ForeColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                RightToLeft = host.RightToLeft,
            };
            if (glowColor == eToastGlowColor.Red) toast.ForeColor = Color.MistyRose;
            else if (glowColor == eToastGlowColor.Green) toast.ForeColor = Color.PaleGreen;
            host.Controls.Add(toast);
            Size size = toast.PreferredSize;
            Rectangle area = host.ClientRectangle;
            int x = area.Left + (area.Width - size.Width) / 2;
            int y = toastPosition == eToastPosition.TopCenter ? area.Top + 10 : area.Top + (area.Height - size.Height) / 2;
            toast.Location = new Point(Math.Max(0, x), Math.Max(0, y));
            toast.BringToFront();
            var timer = new Timer { Interval = Math.Max(1, timeoutInterval) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                if (!toast.IsDisposed) { toast.Parent?.Controls.Remove(toast); toast.Dispose(); }
            };
            toast.Click += (s, e) => timer.Interval = 1;
            timer.Start();
        }
    }

    /// <summary>What a super tooltip shows.</summary>
    public class SuperTooltipInfo
    {
        public string HeaderText { get; set; } = "";
        public string BodyText { get; set; } = "";
        public string FooterText { get; set; } = "";
        public eTooltipColor Color { get; set; } = eTooltipColor.Default;
    }

    /// <summary>Tooltip with a header, a body and a footer, shown when the mouse rests on a control.</summary>
    public class SuperTooltip : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly Dictionary<Control, SuperTooltipInfo> _infos = new Dictionary<Control, SuperTooltipInfo>();

        public Font DefaultFont { get; set; }

        /// <summary>Whether the tooltip appears without the usual delay.</summary>
        public bool ShowTooltipImmediately
        {
            get => _toolTip.InitialDelay == 0;
            set => _toolTip.InitialDelay = value ? 0 : 500;
        }

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            if (control == null) return;
            if (info == null) { _infos.Remove(control); _toolTip.SetToolTip(control, null); return; }
            _infos[control] = info;
            _toolTip.ToolTipTitle = info.HeaderText ?? "";
            var text = info.BodyText ?? "";
            if (!string.IsNullOrEmpty(info.FooterText)) text += Environment.NewLine + Environment.NewLine + info.FooterText;
            _toolTip.SetToolTip(control, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Label drawn with a reflection below its text; the stand-in draws the text alone.</summary>
    public class ReflectionLabel : LabelX
    {
    }
}
