/*
 * Carries one queued notification's icon, text, title and display seconds, defaulting to five.
 */
using System.Drawing;

namespace FormCustom.ExtendedControls.Notification
{
    public class NotificationModel
    {
        public Image Image { get; set; }
        public string Message { get; set; } = "";
        public string Title { get; set; } = "";
        public short DurationTime { get; set; } = 5;

    }
}
