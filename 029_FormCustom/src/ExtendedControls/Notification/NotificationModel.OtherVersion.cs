/*
 * Holds one queued notification: text, caption, icon and display seconds for its popup.
 */
using System.Drawing;

namespace FormCustom.ExtendedControls.Notification;

public class NotificationModel
{
    public Image? Image { get; set; }
    public string Message { get; set; } = "";
    public string Title { get; set; } = "";

    public short DurationTime { get; set; } = 5;
}
