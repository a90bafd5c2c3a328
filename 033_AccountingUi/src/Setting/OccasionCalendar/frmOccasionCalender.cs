/*
 * Builds a dialog in code, fills it from one occasion, and on OK validates the title and writes
 * the values back into that same object. The form keeps the caller's occasion and list by
 * reference, so a successful OK changes the caller's occasion in place and can add it to the
 * caller's list. ShowModel must run after the controls exist, and it sets the pickers' enabled
 * state itself. Cancel closes the form without touching the occasion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser.BusinessLayer.Models;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Setting.OccasionCalendar;

/// <summary>
/// Adds or edits one occasion of the SMS occasion calendar (frmListOccasionCalendar): its title,
/// which must be unique in the list because the sender finds the occasion by title, the SMS text
/// with its name placeholders, whether it is active and required, and the hours in which its SMS
/// may be sent. OK writes the values into the occasion and, for a new one, adds it to the list.
/// </summary>
public class frmOccasionCalender : AccountingBaseForm
{
    private readonly OccasionCalendarModel _model;
    private readonly List<OccasionCalendarModel> _list;

    private readonly TextBox txtTitle;
    private readonly TextBox txtSmsPattern;
    private readonly CheckBox chbStatus;
    private readonly CheckBox chbRequired;
    private readonly CheckBox chbStartSendTime;
    private readonly DateTimePicker dtStartSendTime;
    private readonly CheckBox chbEndSendTime;
    private readonly DateTimePicker dtEndSendTime;
    private readonly Button btnOk;
    private readonly Button btnCancel;

    public frmOccasionCalender(string contextGuid, OccasionCalendarModel model, List<OccasionCalendarModel> list) : base(contextGuid)
    {
        // A null model starts a new occasion that is active by default. It only joins the list
        // when OK succeeds.
        _model = model ?? new OccasionCalendarModel { Status = true };
        // With a null list, the duplicate check has nothing to compare against, and OK adds the
        // occasion to this private list.
        _list = list ?? new List<OccasionCalendarModel>();

        Text = Utilities.GetTranslate("تقویم مناسبت ها");
        RightToLeft = RightToLeft.Yes;
        RightToLeftLayout = true;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(460, 330);

        // There are seven rows: title, SMS text, active, required, start time, end time and
        // buttons. Column 0 is fixed at 130 pixels for the captions.
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 7, Padding = new Padding(8) };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

        txtTitle = new TextBox { Dock = DockStyle.Fill };
        txtSmsPattern = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 90, ScrollBars = ScrollBars.Vertical };
        chbStatus = new CheckBox { Text = Utilities.GetTranslate("فعال"), AutoSize = true };
        chbRequired = new CheckBox { Text = Utilities.GetTranslate("اجباری"), AutoSize = true };
        chbStartSendTime = new CheckBox { Text = Utilities.GetTranslate("ارسال از ساعت"), AutoSize = true };
        dtStartSendTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Width = 90 };
        chbEndSendTime = new CheckBox { Text = Utilities.GetTranslate("تا ساعت"), AutoSize = true };
        dtEndSendTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Width = 90 };
        // The None result stops a click from closing the dialog on its own. btnOk_Click sets OK
        // only after validation passes.
        btnOk = new Button { Text = Utilities.GetTranslate("تایید"), DialogResult = DialogResult.None, Width = 90 };
        btnCancel = new Button { Text = Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel, Width = 90 };

        table.Controls.Add(new Label { Text = Utilities.GetTranslate("عنوان"), AutoSize = true }, 0, 0);
        table.Controls.Add(txtTitle, 1, 0);
        table.Controls.Add(new Label { Text = Utilities.GetTranslate("متن پیامک ([نام]، [نام خانوادگی]، [نام کامل])"), AutoSize = true, MaximumSize = new Size(125, 0) }, 0, 1);
        table.Controls.Add(txtSmsPattern, 1, 1);
        table.Controls.Add(chbStatus, 1, 2);
        table.Controls.Add(chbRequired, 1, 3);
        table.Controls.Add(chbStartSendTime, 0, 4);
        table.Controls.Add(dtStartSendTime, 1, 4);
        table.Controls.Add(chbEndSendTime, 0, 5);
        table.Controls.Add(dtEndSendTime, 1, 5);
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight, AutoSize = true };
        buttons.Controls.Add(btnOk);
        buttons.Controls.Add(btnCancel);
        table.Controls.Add(buttons, 1, 6);
        Controls.Add(table);

        // Enter runs the same validation as clicking OK, and Escape cancels.
        AcceptButton = btnOk;
        CancelButton = btnCancel;
        btnOk.Click += btnOk_Click;
        chbStartSendTime.CheckedChanged += (s, e) => dtStartSendTime.Enabled = chbStartSendTime.Checked;
        chbEndSendTime.CheckedChanged += (s, e) => dtEndSendTime.Enabled = chbEndSendTime.Checked;

        ShowModel();
    }

    private void ShowModel()
    {
        txtTitle.Text = _model.Title ?? "";
        txtSmsPattern.Text = _model.SmsPattern ?? "";
        chbStatus.Checked = _model.Status;
        chbRequired.Checked = _model.Required;
        // The enabled state is set here as well, because the handlers only run when Checked
        // actually changes. A false-to-false load never fires them.
        chbStartSendTime.Checked = _model.StartSendTime.HasValue;
        // With no stored time, the picker shows 09:00 but stays disabled. The checkbox decides
        // whether any time is saved.
        dtStartSendTime.Value = _model.StartSendTime ?? System.DateTime.Today.AddHours(9);
        dtStartSendTime.Enabled = chbStartSendTime.Checked;
        chbEndSendTime.Checked = _model.EndSendTime.HasValue;
        dtEndSendTime.Value = _model.EndSendTime ?? System.DateTime.Today.AddHours(21);
        dtEndSendTime.Enabled = chbEndSendTime.Checked;
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The title is trimmed before the checks and is stored trimmed, so " Yalda " is saved
            // as "Yalda".
            var title = txtTitle.Text.Trim();
            if (string.IsNullOrEmpty(title))
            {
                MessageBox.Show(this, Utilities.GetTranslate("عنوان مناسبت را وارد کنید"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                return;
            }
            // Other entries' titles are trimmed and compared ordinally, so the match is
            // case-sensitive. The reference check excludes the occasion being edited, so re-saving
            // its own title passes. If "Yalda" exists, "Yalda " is rejected but "yalda" is
            // accepted.
            if (_list.Any(q => !ReferenceEquals(q, _model) && string.Equals(q.Title?.Trim(), title, StringComparison.Ordinal)))
            {
                MessageBox.Show(this, Utilities.GetTranslate("مناسبتی با این عنوان وجود دارد"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                return;
            }

            _model.Title = title;
            // Unlike the title, the SMS text is stored exactly as typed.
            _model.SmsPattern = txtSmsPattern.Text;
            _model.Status = chbStatus.Checked;
            _model.Required = chbRequired.Checked;
            // The picker's full DateTime is stored, including its date part, although only HH:mm
            // is shown.
            _model.StartSendTime = chbStartSendTime.Checked ? dtStartSendTime.Value : (System.DateTime?)null;
            _model.EndSendTime = chbEndSendTime.Checked ? dtEndSendTime.Value : (System.DateTime?)null;
            // An edited occasion already in the list is not added a second time.
            if (!_list.Contains(_model))
                _list.Add(_model);

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the dialog stays open with no message.
            Log.Error(ex, "");
        }
    }
}
