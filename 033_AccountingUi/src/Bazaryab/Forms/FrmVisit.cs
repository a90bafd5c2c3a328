/*
 * Edits one visit. It either creates a new VisitBusiness with today's creation, start and
 * scheduled dates, or uses the one passed in. The constructor copies the visit into the controls.
 * SaveAsync, called from the button or F5, copies the controls back, stamps Modified and saves. A
 * save error is shown and the form stays open; success closes with OK.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Bazaryab.Forms
{
    /// <summary>
    /// ثبت ویزیت: a new visit (or the given one) with its number, scheduled date, description and whether it is done;
    /// saved and sent to the server, OK once saved.
    /// </summary>
    public class FrmVisit : CacheBaseForm
    {
        private readonly VisitBusiness _visit;
        /// <summary>
        /// The maximum of int.MaxValue keeps the (int) cast in SaveAsync in range.
        /// </summary>
        private readonly NumericUpDown numVisitNo = new NumericUpDown { Dock = DockStyle.Fill, Maximum = int.MaxValue };
        private readonly DateTimePicker dtScheduled = new DateTimePicker { Dock = DockStyle.Fill };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill, Multiline = true };
        private readonly CheckBox chkCompleted = new CheckBox { Dock = DockStyle.Fill, Text = PacketParser.Utilities.GetTranslate("انجام شده") };

        public IMenuAccess Access { get; }

        public FrmVisit(string contextGuid, IMenuAccess access, VisitBusiness visit = null) : base(contextGuid)
        {
            Access = access;
            // A visit passed in is edited in place, so its fields change even when saving then
            // fails.
            _visit = visit ?? new VisitBusiness(contextGuid) { CreationdDate = DateTime.Now, StartDate = DateTime.Now, ScheduledDate = DateTime.Now };
            var table = ListFormParts.NewFieldTable(100);
            // Three labelled rows, plus the check box in the field column of the fourth.
            table.RowCount = 4;
            ListFormParts.AddRow(table, "شماره ویزیت", numVisitNo, 0);
            ListFormParts.AddRow(table, "تاریخ", dtScheduled, 1);
            ListFormParts.AddRow(table, "توضیحات", txtDescription, 2);
            table.Controls.Add(chkCompleted, 1, 3);
            var buttons = ListFormParts.NewButtonBar();
            var save = ListFormParts.NewButton("ذخیره (F5)");
            save.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(save);
            Controls.Add(table);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, "ویزیت", 460, 300);

            // NumericUpDown throws when Value is below Minimum, 0 by default, so a negative
            // VisitNo is shown as 0.
            numVisitNo.Value = Math.Max(0, _visit.VisitNo);
            // DateTimePicker throws below MinDate. An unset DateTime.MinValue therefore leaves the
            // picker on its own default.
            if (_visit.ScheduledDate >= dtScheduled.MinDate) dtScheduled.Value = _visit.ScheduledDate;
            txtDescription.Text = _visit.Description;
            chkCompleted.Checked = _visit.VisitIsCompleted;
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; await SaveAsync(); } };
        }

        private async Task SaveAsync()
        {
            try
            {
                _visit.VisitNo = (int)numVisitNo.Value;
                _visit.ScheduledDate = dtScheduled.Value;
                _visit.Description = txtDescription.Text.Trim();
                _visit.VisitIsCompleted = chkCompleted.Checked;
                _visit.Modified = DateTime.Now;
                // The values are written to _visit before this call, so a failed save still leaves
                // them there.
                var res = await _visit.SaveAsync(EnSystem.Accounting, 0, true);
                if (res.HasError)
                {
                    // The form stays open with the user's edits, so saving can be tried again.
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // An exception is only logged; the dialog stays open without a message.
                Log.Error(ex, "");
            }
        }
    }
}
