/*
 * Holds one flag, ShowDialogWindows, which starts true.
 */
using System.ComponentModel;

namespace PacketParser.Settings
{
    public class ShowDialogWindowSettings
    {
        [DefaultValue(true)]
       public bool ShowDialogWindows { set; get; } = true;
    }
}
