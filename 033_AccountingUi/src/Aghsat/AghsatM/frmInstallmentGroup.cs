/*
 * Turns an amount owed into a group of monthly instalments and saves them. The constructor fills
 * the fields from the given record, builds the window and hooks every field change to ShowRows,
 * which rebuilds the preview grid from BuildRows. On Load, LoadGroupAsync can overwrite the fields
 * from an existing group. SaveAsync builds the same rows again, removes a reused group's old
 * instalments, saves the group, then one instalment per row, then asks the group to update its
 * sum, and only then sets GuidGroup and closes with OK. Errors collect in one ReturnedSaveFuncInfo
 * and are shown in its finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Records.Aghsat;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Aghsat.AghsatM
{
    /// <summary>
    /// Divides an amount owed by a party (an invoice's rest) into a group of monthly instalments: the
    /// amount, the profit percent, the count and the first due date are set here; the rows show the
    /// instalments; "ثبت" saves the group (AghsatM_GroupBusiness) and its instalments (AghsatMBusiness)
    /// and closes with OK and GuidGroup, which the caller links to the invoice (AghsatGuid).
    /// Written from its callers (FRM_Factor, frmOrderRemainManager, frmInstallmentDialog).
    /// </summary>
    public class frmInstallmentGroup : AccountingBaseForm
    {
        /// <summary>
        /// The record given by the caller, or a fresh one when null; SaveAsync reads its party,
        /// debit account, group and RasGiriType again, and LoadGroupAsync may fill its TafsilGuid.
        /// </summary>
        private readonly AghsatMGroupRecord _record;
        /// <summary>
        /// Each NumericUpDown gets its Maximum here, before the constructor assigns Value, because
        /// a Value outside Minimum..Maximum makes the control throw.
        /// </summary>
        private readonly NumericUpDown _price = new() { Maximum = decimal.MaxValue / 1000, ThousandsSeparator = true, Width = 160 };
        private readonly NumericUpDown _profit = new() { Maximum = 1000, DecimalPlaces = 2, Width = 80 };
        private readonly NumericUpDown _count = new() { Minimum = 1, Maximum = 360, Width = 80 };
        private readonly DateTimePicker _firstDate = new() { Format = DateTimePickerFormat.Short, Width = 120 };
        private readonly TextBox _description = new() { Width = 300 };
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        /// <summary>The saved group (Guid.Empty until "ثبت" succeeds).</summary>
        public Guid GuidGroup { get; private set; }

        /// <summary>Whether the group is made for an invoice being written (its window links it on OK).</summary>
        public bool ForInvoice { get; }

        public frmInstallmentGroup(string contextGuid, AghsatMGroupRecord record, IMenuAccess access, bool forInvoice) : base(contextGuid)
        {
            _record = record ?? new AghsatMGroupRecord();
            Access = access;
            ForInvoice = forInvoice;
            // Each start value is clamped into its control's range so the assignment cannot throw;
            // for example, a record Count of 0 shows 1 and a Count of 500 shows 360.
            _price.Value = Math.Max(0, Math.Min(_price.Maximum, _record.Price));
            _profit.Value = Math.Max(0, Math.Min(_profit.Maximum, _record.ProfitPercent));
            _count.Value = Math.Max(1, Math.Min(360, _record.Count));
            _firstDate.Value = _record.FirstDate.Date;
            _description.Text = _record.Description ?? "";
            // Loading a saved group waits for Load, so the fields first show the record and may
            // change once the group arrives.
            Load += async (s, e) => await LoadGroupAsync();

            var fields = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70, FlowDirection = FlowDirection.RightToLeft };
            // Puts a translated label before each field; the panel flows right to left.
            void add(string title, Control control)
            {
                fields.Controls.Add(new Label { Text = Utilities.GetTranslate(title), AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
                fields.Controls.Add(control);
            }
            add("مبلغ", _price);
            add("درصد سود", _profit);
            add("تعداد اقساط", _count);
            add("سررسید اولین قسط", _firstDate);
            add("شرح", _description);
            // DGrid is created here, before any handler that calls ShowRows is wired and before
            // the ShowRows call at the end, all of which need it.
            DGrid = ListFormParts.NewGrid();
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnSave.Click += async (s, e) => await SaveAsync();
            btnCancel.Click += (s, e) => Close();
            buttons.Controls.AddRange(new Control[] { btnSave, btnCancel });
            // The grid is added before the field panel and the button bar; with WinForms docking,
            // controls added later take their edges first, so the grid is laid out in the space
            // they leave.
            Controls.Add(DGrid);
            Controls.Add(fields);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "قسط بندی", 720, 480);
            // TextChanged reruns ShowRows while a value is typed, and ValueChanged reruns it when
            // the count or date changes by arrows or picker, so the rows follow the fields.
            foreach (var c in new Control[] { _price, _profit, _count, _firstDate })
                c.TextChanged += (s, e) => ShowRows();
            _count.ValueChanged += (s, e) => ShowRows();
            _firstDate.ValueChanged += (s, e) => ShowRows();
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            ShowRows();
        }

        /// <summary>
        /// With a group given (its "edit together" from frmInstallmentDialog), the group's party, sum,
        /// count and first due date fill the fields; saving divides it again.
        /// </summary>
        private async Task LoadGroupAsync()
        {
            try
            {
                // Without a group there is nothing to load, and the record's own values stay.
                if ((_record.GroupGuid ?? Guid.Empty) == Guid.Empty) return;
                var group = await AghsatM_GroupBusiness.GetAsync(ContextGuid, _record.GroupGuid.Value);
                var items = (await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, _record.GroupGuid.Value))?.ToList() ?? new List<AghsatMBusiness>();
                // The form may have closed during the awaits; its controls are then left alone.
                if (group == null || IsDisposed) return;
                if (_record.TafsilGuid == Guid.Empty) _record.TafsilGuid = group.TafsilGuid;
                // A price given by the caller wins; otherwise the principal is the group's sum
                // less its profit, since SaveAsync stores the sum with the profit included.
                if (_record.Price <= 0) _price.Value = Math.Max(0, Math.Min(_price.Maximum, group.Sum - group.ProfitSum));
                if (items.Count > 0)
                {
                    // The count and first date come from the saved instalments: how many there are
                    // and their earliest due date.
                    _count.Value = Math.Max(1, Math.Min(360, items.Count));
                    _firstDate.Value = items.Min(q => q.DateSarResid).Date;
                    if (string.IsNullOrEmpty(_description.Text)) _description.Text = items[0].Description ?? "";
                }
                // The percent is worked back from the profit, so a profit of 100,000 on 1,000,000
                // gives 10.00; a zero price is skipped because it would divide by zero.
                if (_price.Value > 0 && group.ProfitSum > 0)
                    _profit.Value = Math.Min(_profit.Maximum, Math.Round(group.ProfitSum * 100m / _price.Value, 2));
                ShowRows();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The instalments: the amount with its profit divided by the count, a month apart; the last takes the rounding rest.</summary>
        private List<Row> BuildRows()
        {
            var count = (int)_count.Value;
            // The profit is rounded to a whole amount before it is added to the price.
            var profit = Math.Round(_price.Value * _profit.Value / 100m, 0);
            var total = _price.Value + profit;
            // Every instalment but the last is the floored share. With 1,000,000 at 10%, the total
            // is 1,100,000 over 3: each is 366,666 and the last is 1,100,000 − 733,332 = 366,668,
            // so the rows always add up to the total.
            var each = Math.Floor(total / count);
            // Each due date is counted from the first one with AddMonths(i), not from the previous
            // row, so a day cut short in a short month returns in later months.
            return Enumerable.Range(0, count).Select(i => new Row
            {
                Number = i + 1,
                DateSarResid = _firstDate.Value.Date.AddMonths(i),
                Price = i == count - 1 ? total - each * (count - 1) : each
            }).ToList();
        }

        /// <summary>
        /// Binds a fresh list each time; the grid only previews and keeps no edits.
        /// </summary>
        private void ShowRows() => DGrid.DataSource = BuildRows();

        private async Task SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The rows are built from the fields as they stand at the click, the same way as
                // the preview.
                var rows = BuildRows();
                // A zero amount is refused; the return still passes through finally, which shows
                // the error because it was added to res.
                if (_price.Value <= 0)
                {
                    res.AddError(Utilities.GetTranslate("مبلغ قسط بندی باید بیشتر از صفر باشد."));
                    return;
                }
                // The current cashier is only used when a new group is made.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // Only a record with a GroupGuid looks up a group. An existing group is reused
                // with its Guid, party, account and cashier, and a group that is not found is
                // handled like a new one.
                var group = (_record.GroupGuid ?? Guid.Empty) == Guid.Empty ? null : await AghsatM_GroupBusiness.GetAsync(ContextGuid, _record.GroupGuid.Value);
                if (group != null)
                {
                    // Dividing a group again replaces its instalments, which is refused once any of them is received.
                    var old = (await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, group.Guid))?.ToList() ?? new List<AghsatMBusiness>();
                    if (old.Any(q => q.ReceptionSum > 0 || q.AghsatStatus == EnAghsatMStatus.Recieved))
                    {
                        res.AddError(Utilities.GetTranslate("برای اقساط این گروه دریافت ثبت شده است و تقسیم دوباره آن ممکن نیست."));
                        return;
                    }
                    // Old instalments are removed one by one; a failure stops the save there, with
                    // the earlier ones already removed and the group unchanged.
                    foreach (var item in old)
                    {
                        res.AddReturnedValue(await item.RemoveAsync(system));
                        if (res.HasError) return;
                    }
                }
                group ??= new AghsatM_GroupBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    TafsilGuid = _record.TafsilGuid,
                    MoeinGuid = _record.DebitMoeinGuid ?? Guid.Empty,
                    CashierGuid = cashier?.Guid ?? Guid.Empty,
                    Status = true
                };
                // The sum and count come from the rows, so the stored profit is the rounded
                // profit; in the example above, 1,100,000 − 1,000,000 = 100,000.
                group.Sum = rows.Sum(q => q.Price);
                group.Count = rows.Count;
                group.ProfitSum = rows.Sum(q => q.Price) - _price.Value;
                group.Modified = DateTime.Now;
                // The group is saved before its instalments, which carry its Guid.
                res.AddReturnedValue(await group.SaveAsync(system, default));
                if (res.HasError) return;
                // Saves one instalment per row, each with a fresh Guid, the next Id2 fetched just
                // before it, the same description and a not-received state; if one fails, the
                // group and earlier rows stay saved and the form stays open.
                foreach (var row in rows)
                {
                    var item = new AghsatMBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        GuidGroup = group.Guid,
                        Id2 = await AghsatMBusiness.NextId2Async(ContextGuid),
                        Price = row.Price,
                        Date = DateTime.Now,
                        DateSarResid = row.DateSarResid,
                        Description = _description.Text.Trim(),
                        RasGiriType = _record.RasGiriType,
                        AghsatStatus = EnAghsatMStatus.NotRecieved,
                        Status = true
                    };
                    res.AddReturnedValue(await item.SaveAsync(system));
                    if (res.HasError) return;
                }
                // Runs after every instalment is saved, so the group's totals are updated over the
                // full set.
                res.AddReturnedValue(await group.UpdateSumAsync());
                if (res.HasError) return;
                // GuidGroup is set only here, after every save has succeeded, so on any failure
                // the caller sees Guid.Empty.
                GuidGroup = group.Guid;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The exception is logged and added to res so the finally block shows it.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res);
            }
        }

        /// <summary>
        /// A preview row bound to the grid; the DisplayName attributes give the column headers.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("قسط")] public int Number { get; set; }
            [DisplayName("سررسید")] public DateTime DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
        }
    }
}
