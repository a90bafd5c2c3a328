/*
 * Loads one notice by its id when the form loads and shows its title, date with time, and message
 * in read-only controls. The read button marks that notice as read, saves it, and closes with OK
 * only when the save succeeds; cancel closes with Cancel. Errors in loading or saving are logged,
 * not shown.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceUI.Forms.Device;

/// <summary>
/// One system notice of the notice list (FrmEventNotifyList's edit): its title, date and text; "read" saves it as read
/// and answers OK, so the list reloads.
/// </summary>
public class FrmEventNotify : BaseForm
{
    private readonly int _id;
    /// <summary>
    /// Stays null until the load finishes, and also when no notice has this id.
    /// </summary>
    private EventArgsNotify _notify;
    private readonly Label _lblTitle = new() { Dock = DockStyle.Top, Height = 24, Font = new Font("Tahoma", 9F, FontStyle.Bold) };
    private readonly Label _lblDate = new() { Dock = DockStyle.Top, Height = 20 };
    private readonly TextBox _txtMessage = new() { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
    private readonly Button _btnRead = new() { Text = "خوانده شد", Dock = DockStyle.Right, Width = 90 };
    private readonly Button _btnCancel = new() { Text = "انصراف", Dock = DockStyle.Left, Width = 90, DialogResult = DialogResult.Cancel };

    public FrmEventNotify(string contextGuid, int id) : base(contextGuid)
    {
        _id = id;
        var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
        buttons.Controls.Add(_btnRead);
        buttons.Controls.Add(_btnCancel);
        Controls.Add(_txtMessage);
        Controls.Add(_lblDate);
        Controls.Add(_lblTitle);
        Controls.Add(buttons);
        _btnRead.Click += BtnRead_Click;
        CancelButton = _btnCancel;
        Text = "پیام سیستم";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(420, 260);
    }

    protected override async void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        try
        {
            // Passing CancellationToken.None means closing the form does not cancel the load.
            _notify = await EventArgsNotify.GetAsync(ContextGuid, _id, CancellationToken.None);
            // A missing notice leaves the labels and text empty, and the read button then does
            // nothing.
            if (_notify == null) return;
            _lblTitle.Text = _notify.Title;
            // The date and time are shown together, joined by a single space.
            _lblDate.Text = _notify.DateSh + " " + _notify.Time;
            _txtMessage.Text = _notify.Message;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    private async void BtnRead_Click(object sender, EventArgs e)
    {
        try
        {
            // A click that comes before the load finishes, or after a failed load, is ignored.
            if (_notify == null) return;
            _notify.StatusNotify = EventNotifyEnumType.ReadNote;
            // If the save fails, the form stays open, but the in-memory notice keeps its read
            // status.
            if (!await _notify.SaveAsync(CancellationToken.None)) return;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }
}
