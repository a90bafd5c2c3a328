/*
 * Edits one from-to working-time line of a cashier in two time-only pickers. On OK both values go
 * into the given line or, when none was given, into a new line appended to the cashier's
 * CashierTime list, and the window closes with DialogResult.OK.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;

namespace AccountingUi.User
{
    /// <summary>
    /// One working-time line of a cashier (from, to). With no line given a new one is added to the
    /// cashier's CashierTime on OK; a given line is changed in place. Written from its caller (frmCashierNew).
    /// </summary>
    public class FRMTime : AccountingBaseForm
    {
        private readonly CashierBusiness _cashier;
        private readonly CashierTime _time;
        private readonly DateTimePicker dtpFrom = NewPicker();
        private readonly DateTimePicker dtpTo = NewPicker();

        public FRMTime(string contextGuid, CashierBusiness cashier, CashierTime time) : base(contextGuid)
        {
            _cashier = cashier;
            _time = time;
            var table = ListFormParts.NewFieldTable(100);
            ListFormParts.AddRow(table, "از ساعت", dtpFrom);
            ListFormParts.AddRow(table, "تا ساعت", dtpTo);
            ListFormParts.AddOkCancelBody(this, table, "تایید", OkAsync);
            ListFormParts.SetDialogLook(this, "زمان کاری", 320, 150);
            // A null time, or a stored value at or below the picker's minimum such as an unset
            // DateTime, falls back to a default, because a Value below MinimumDateTime throws; the
            // start then defaults to midnight today and the end to 23:59 today.
            dtpFrom.Value = time?.DTime1 > DateTimePicker.MinimumDateTime ? time.DTime1 : DateTime.Today;
            dtpTo.Value = time?.DTime2 > DateTimePicker.MinimumDateTime ? time.DTime2 : DateTime.Today.AddHours(23).AddMinutes(59);
        }

        private static DateTimePicker NewPicker()
            => new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, Dock = DockStyle.Fill };

        private Task OkAsync()
        {
            var line = _time ?? new CashierTime();
            line.DTime1 = dtpFrom.Value;
            line.DTime2 = dtpTo.Value;
            // Only a new line is appended (the list is created if missing); a given line is
            // already in the list and is changed in place.
            if (_time == null)
                (_cashier.CashierTime ??= new System.Collections.Generic.List<CashierTime>()).Add(line);
            DialogResult = DialogResult.OK;
            Close();
            return Task.CompletedTask;
        }
    }
}
