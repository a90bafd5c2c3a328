/*
 * Asks for one account of a given kind plus a date range, then opens a separate window listing
 * that account's voucher lines with a running balance. ShowFilterAsync loads the candidate
 * accounts, runs a modal dialog, and stops early if the dialog is not confirmed with an account
 * chosen. It then fetches the lines, builds Rows in date and voucher-number order, and shows them
 * modelessly. The return value is the dialog's answer, Cancel when OK was pressed with no account
 * selected, or Abort after any exception, which is logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Report.Filter_Forms
{
    /// <summary>
    /// The turnover of one account of a kind (گردش اشخاص، ...): a dialog asks for the account among those of that
    /// kind (the one given chosen first) and two dates, then a window shows each of its voucher lines between them,
    /// with the balance after each line. Returns the dialog's answer (OK when the turnover was shown).
    /// </summary>
    public static class GardeshReportFilter
    {
        public static async Task<DialogResult> ShowFilterAsync(string contextGuid, Form owner, HesabType hesabType, IMenuAccess access,
            Guid tafsilGuid = default, bool onlyThisAccount = false)
        {
            try
            {
                // With onlyThisAccount set, the list holds only the account whose Guid equals
                // tafsilGuid, so the user cannot pick another one. A null result becomes an empty
                // list.
                var tafsils = (await TafsilBusiness.GetAllAsync(contextGuid, EnSystem.Accounting, new TafsilFilter { HesabType = hesabType }))?
                    .Where(q => !onlyThisAccount || q.Guid == tafsilGuid).OrderBy(q => q.Name).ToList() ?? new List<TafsilBusiness>();

                TafsilBusiness tafsil;
                DateTime date1, date2;
                using (var dlg = new Form())
                {
                    ListFormParts.SetDialogLook(dlg, "گردش حساب", 420, 170, clientArea: true);
                    var cmb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.ListItems, Width = 300, DataSource = tafsils, DisplayMember = nameof(TafsilBusiness.Name) };
                    // The start date defaults to 1 January of the current Gregorian year and the
                    // end date to today, both displayed as Shamsi text.
                    var txtDate1 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(new DateTime(DateTime.Today.Year, 1, 1)) };
                    var txtDate2 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(DateTime.Today) };
                    var ok = ListFormParts.NewButton("تایید");
                    ok.DialogResult = DialogResult.OK;
                    var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
                    panel.Controls.AddRange(new Control[]
                    {
                        new Label { Text = PacketParser.Utilities.GetTranslate("حساب"), AutoSize = true }, cmb,
                        new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), AutoSize = true }, txtDate1,
                        new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), AutoSize = true }, txtDate2, ok
                    });
                    dlg.Controls.Add(panel);
                    dlg.AcceptButton = ok;
                    // The selection is set once the dialog is shown, after binding has already
                    // selected the first item. If tafsilGuid is not in the list, that first item
                    // stays selected.
                    dlg.Shown += (s, e) => cmb.SelectedItem = tafsils.FirstOrDefault(q => q.Guid == tafsilGuid) ?? cmb.SelectedItem;
                    var answer = dlg.ShowDialog(owner);
                    // Closing the dialog returns its own answer. OK with nothing selected, for
                    // example typed text that matches no item, is reported as Cancel.
                    if (answer != DialogResult.OK || cmb.SelectedItem is not TafsilBusiness selected)
                        return answer == DialogResult.OK ? DialogResult.Cancel : answer;
                    tafsil = selected;
                    date1 = txtDate1.MiladiDate.Date;
                    // The end date is stretched to the last tick of its day, so a line on that
                    // date at 18:00 is still included. For example, 2024-03-10 becomes 2024-03-10
                    // 23:59:59.9999999.
                    date2 = txtDate2.MiladiDate.Date.AddDays(1).AddTicks(-1);
                }

                // Lines are ordered by date, then voucher number, before the running balance is
                // computed, since the balance depends on that order.
                var lines = (await GardeshTafsilBusiness.GetAllFromVSanadDetAsync(contextGuid, new List<Guid> { tafsil.Guid }, EnSystem.Accounting, int.MaxValue, date1, date2))?
                    .OrderBy(q => q.Date).ThenBy(q => q.SanadNO).ToList() ?? new List<GardeshTafsilBusiness>();
                decimal remain = 0;
                // The lambda changes remain as ToList walks the lines in order, so each row holds
                // the balance up to and including its line. For example, debit 100 and then credit
                // 250 give 100 and then 150, with the label for -150.
                var rows = lines.Select(q =>
                {
                    remain += q.Debit - q.Credit;
                    return new Row
                    {
                        DateSh = PacketParser.Calendar.MiladiToShamsi(q.Date), SanadNo = q.SanadNO, Description = string.IsNullOrEmpty(q.Description) ? q.SanadDesc : q.Description,
                        Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain), Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                    };
                }).ToList();

                // The form is not wrapped in using because it is shown modelessly and outlives
                // this method. It is owned by owner.
                var frm = new Form();
                ListFormParts.SetLook(frm, $"گردش حساب {tafsil.Name}", 900, 520);
                var grid = ListFormParts.NewGrid();
                // The handler is attached before DataSource is set, so it runs for this binding.
                // It formats every decimal column (debit, credit, balance) with "N0".
                grid.DataBindingComplete += (s, e) =>
                {
                    foreach (DataGridViewColumn column in grid.Columns)
                        if (column.ValueType == typeof(decimal))
                            column.DefaultCellStyle.Format = "N0";
                };
                frm.Controls.Add(grid);
                grid.DataSource = rows;
                frm.Show(owner);
                return DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DialogResult.Abort;
            }
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
            [DisplayName("مانده")] public decimal Remain { get; set; }
            [DisplayName("تشخیص")] public string Tashkhis { get; set; }
        }
    }
}
