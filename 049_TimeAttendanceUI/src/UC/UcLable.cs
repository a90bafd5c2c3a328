using System.Windows.Forms;

namespace TimeAttendanceUI.UC;

/// <summary>
/// A caption and its value side by side, right to left (the monthly report shows the pay slip's number, date, voucher
/// and month in four of these).
/// </summary>
public class UcLable : UserControl
{
    private readonly Label _caption = new() { Dock = DockStyle.Right, AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
    private readonly Label _value = new() { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight };

    public UcLable()
    {
        RightToLeft = RightToLeft.Yes;
        Controls.Add(_value);
        Controls.Add(_caption);
    }

    public string Caption
    {
        get => _caption.Text;
        set => _caption.Text = value;
    }

    public string Value
    {
        get => _value.Text;
        set => _value.Text = value;
    }
}
