using System.Drawing;

namespace TimeAttendanceDAL.Properties
{
    /// <summary>
    /// The images and icons of the message boxes, notifications and send-status columns. No .resx is in the tree:
    /// each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);
        private static Icon BlankIcon() => Icon.FromHandle(Blank().GetHicon());

        internal static Bitmap ServerStatus_Sent => Blank();
        internal static Bitmap ServerStatus_SendError => Blank();
        internal static Bitmap ServerStatus_None => Blank();
        internal static Bitmap ServerStatus_DeliveryFailed => Blank();
        internal static Bitmap ServerStatus_Delivered => Blank();
        internal static Bitmap question_mark => Blank();

        internal static Icon ok => BlankIcon();
        internal static Icon cancel => BlankIcon();
        internal static Icon error => BlankIcon();
        internal static Icon exclamtion => BlankIcon();
        internal static Icon information => BlankIcon();
        internal static Icon question => BlankIcon();
        internal static Icon StartSync => BlankIcon();
        internal static Icon Syncing => BlankIcon();
        internal static Icon EndSync => BlankIcon();
        internal static Icon Buffer => BlankIcon();
    }
}
