using System.Windows.Forms;

namespace TimeAttendanceUI.UC.Base;

/// <summary>
/// The main window's work area under the ribbon: an empty panel that carries the window's context menu; the
/// ribbon's buttons open the windows.
/// </summary>
public class UCMain : UserControl
{
}
