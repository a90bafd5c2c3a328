using System;
using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceUI.UC.Base;

/// <summary>
/// The holiday list's colour key: the official holidays' colour (Rasmi) and the other holidays' colour (GhRasmi),
/// each shown as a label in its colour. A click on a label picks its colour anew and raises ColorTatiliChanedEvent,
/// so that the list saves the colours and paints its rows again.
/// </summary>
public class UCTatili : UserControl
{
    public delegate void ColorTatiliChanedEventHandler();

    public event ColorTatiliChanedEventHandler ColorTatiliChanedEvent;

    public readonly Label lBLRasmi = new() { Text = "[تعطیل رسمی]", Dock = DockStyle.Top, Height = 30, Cursor = Cursors.Hand };
    public readonly Label LBLGhRasmi = new() { Text = "[تعطیل غیر رسمی]", Dock = DockStyle.Top, Height = 30, Cursor = Cursors.Hand };

    public UCTatili()
    {
        Controls.Add(LBLGhRasmi);
        Controls.Add(lBLRasmi);
        lBLRasmi.Click += (_, _) => PickColor(lBLRasmi);
        LBLGhRasmi.Click += (_, _) => PickColor(LBLGhRasmi);
    }

    public Color Rasmi
    {
        get => lBLRasmi.ForeColor;
        set => lBLRasmi.ForeColor = value;
    }

    public Color GhRasmi
    {
        get => LBLGhRasmi.ForeColor;
        set => LBLGhRasmi.ForeColor = value;
    }

    private void PickColor(Label label)
    {
        using var dialog = new ColorDialog { Color = label.ForeColor };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;
        label.ForeColor = dialog.Color;
        ColorTatiliChanedEvent?.Invoke();
    }
}
