using System.Windows.Forms;

namespace TimeAttendanceUI.UC.Base;

/// <summary>
/// The main window's status bar: the logged-in user, the database's name, the lock's serial and a line for what the
/// program is doing (the main window writes it and makes it blink).
/// </summary>
public class UcStatuse : UserControl
{
    public readonly ToolStripStatusLabel tssuser = new() { BorderSides = ToolStripStatusLabelBorderSides.Left };
    public readonly ToolStripStatusLabel TSSDBName = new() { BorderSides = ToolStripStatusLabelBorderSides.Left };
    public readonly ToolStripStatusLabel tssSerialLock = new() { BorderSides = ToolStripStatusLabelBorderSides.Left };
    public readonly ToolStripStatusLabel tssDesc = new() { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleRight };

    public UcStatuse()
    {
        var strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false, BackColor = System.Drawing.Color.LightSteelBlue };
        strip.Items.AddRange(new ToolStripItem[]
        {
            new ToolStripStatusLabel("کاربر :"), tssuser,
            new ToolStripStatusLabel("بانک اطلاعاتی :"), TSSDBName,
            new ToolStripStatusLabel("سریال قفل :"), tssSerialLock,
            tssDesc
        });
        Controls.Add(strip);
    }
}
