/*
 * Builds the window in code and fills it in the background. The constructor assembles a
 * multi-select grid, a totals label, a print bar and the row menu, and OnLoad starts the load.
 * LoadDataAsync reads the items for the date window, sorts them by date and then by display
 * priority, and wraps each one in a Row for binding. It also groups the full list by type for the
 * totals line. The grid and label are filled back on the UI thread, so Current and
 * CheckMGetSelectedListAsync see items only after that step has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Check.Report
{
    /// <summary>
    /// Debts and credits falling due (بدهی و طلب): the receivable and payable cheques and the customers' and
    /// suppliers' instalments from today to the given number of days ahead (all of them without a day count), by
    /// date, with the count and sum of each kind under them; the row's menu cashes, bounces, voids or takes back
    /// from the bank the chosen cheques and shows the account's turnover. The main piece of the window: its list,
    /// grid, menu and loading, over the menu handlers of frmBedehiTalabNew.cs and .GridMenu.cs.
    /// </summary>
    public partial class frmBedehiTalabNew : AccountingBaseForm
    {
        /// <summary>
        /// Null leaves the filter without dates, so every due item is read regardless of date.
        /// </summary>
        private readonly int? _daysCount;
        /// <summary>
        /// Replaced on each load; cancelling the previous source keeps an older load from writing
        /// into the grid after a newer one starts.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        private List<BedehiTalabReportBusiness> _list;
        private List<BedehiTalabReportBusiness> _orderedList;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;
        private readonly ToolStripMenuItem mnuTurnover;

        public IMenuAccess Access { get; private set; }

        /// <summary>The row under the cursor.</summary>
        public BedehiTalabReportBusiness Current => (DGrid.CurrentRow?.DataBoundItem as Row)?.Item;

        public frmBedehiTalabNew(string contextGuid, int? daysCount, IMenuAccess access = null) : base(contextGuid)
        {
            _daysCount = daysCount;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.MultiSelect = true;
            // Hides the Item column, which carries the business object that Current and the
            // selection read, and shows Price with group separators and no decimals.
            DGrid.DataBindingComplete += (s, e) =>
            {
                if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c)
                    c.Visible = false;
                if (DGrid.Columns[nameof(Row.Price)] is DataGridViewColumn p)
                    p.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            mnuTurnover = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate("گردش حساب"));
            mnuTurnover.DropDownItems.Add(PacketParser.Utilities.GetTranslate("همه"), null, mnuAllTurnover_Click);
            mnuTurnover.DropDownItems.Add(PacketParser.Utilities.GetTranslate("30 روز اخیر"), null, mnuLast30Turnover_Click);
            mnuTurnover.DropDownItems.Add(PacketParser.Utilities.GetTranslate("امروز"), null, mnuTodayTurnover_Click);
            var menu = new ContextMenuStrip();
            menu.Items.Add(mnuTurnover);
            menu.Items.Add(PacketParser.Utilities.GetTranslate("نقد کردن چک"), null, CMMNaghd_Click);
            menu.Items.Add(PacketParser.Utilities.GetTranslate("برگشت زدن چک"), null, CMMBargasht_Click);
            menu.Items.Add(PacketParser.Utilities.GetTranslate("ابطال چک"), null, CMM_Ebtal_Click);
            menu.Items.Add(PacketParser.Utilities.GetTranslate("عودت چک واگذار شده به موجود"), null, CMM_OdatFromBank_Click);
            DGrid.CellFormatting += DGrid_CellFormatting;
            DGrid.ContextMenuStrip = menu;
            var buttons = ListFormParts.NewButtonBar();
            var btnPrint = ListFormParts.NewButton("چاپ");
            btnPrint.Click += picPrint_OnClick;
            buttons.Controls.Add(btnPrint);
            Controls.Add(DGrid);
            Controls.Add(buttons);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "بدهی و طلب", 950, 520, centerParent: false);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _loadDataToken?.Cancel();
            // The new source cancels itself after 60 seconds, so a slow read is dropped instead of
            // filling the grid late.
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            // Not awaited; any exception is caught and logged inside LoadDataAsync, so nothing
            // reaches the form.
            Task.Run(() => LoadDataAsync(token));
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var filter = new BedehiTalabFilter();
                if (_daysCount.HasValue)
                {
                    filter.Date1 = DateTime.Today;
                    // Ends at the last second of the final day. For example, 2 days from day D
                    // gives the start of D+3 minus one second, which is 23:59:59 on D+2.
                    filter.Date2 = DateTime.Today.AddDays(_daysCount.Value + 1).AddSeconds(-1);
                }
                // A null result becomes an empty list, so the grid ends up empty and the totals
                // line blank instead of failing.
                _list = await BedehiTalabReportBusiness.GetAllAsync(ContextGuid, filter, token) ?? new List<BedehiTalabReportBusiness>();
                _orderedList = _list.OrderBy(p => p.DateM).ThenBy(p => p.PriorityForUiBinding).ToList();
                // Checked before building rows because the window can close or time out while the
                // read is running.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var rows = _orderedList.Select(q => new Row
                {
                    Item = q, Type = q.TypeName, DateSh = q.DateSh, Number = q.Number, TafsilName = q.TafsilName, BankName = q.BankName, Price = q.Price
                }).ToList();
                // Groups the unsorted list by type code in code order, four spaces between groups.
                // For example, two cheques of 1,000 and 2,500 of one type give "name: 2 - 3,500".
                var sums = string.Join("    ", _list.GroupBy(q => q.Type).OrderBy(g => g.Key)
                    .Select(g => $"{g.First().TypeName}: {g.Count()} - {g.Sum(q => q.Price):N0}"));
                // Controls must be set on their own thread; the check repeats because closing or
                // cancelling can happen after the call is queued.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    DGrid.DataSource = rows;
                    LBLSum.Text = sums;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The receivable cheques among the selected rows.</summary>
        private Task<List<ReceptionCheckReportBusiness>> CheckMGetSelectedListAsync()
        {
            // Keeps only selected rows of the receivable cheque type that carry a cheque; other
            // selected rows are dropped without notice, and the list may be empty.
            var list = DGrid.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => (r.DataBoundItem as Row)?.Item)
                .Where(q => q != null && q.Type == EnBedehiTalabType.CheckM && q.ChequeM != null)
                .Select(q => q.ChequeM)
                .ToList();
            return Task.FromResult(list);
        }

        /// <summary>
        /// Shape bound to the grid: DisplayName gives each column header, and Item keeps the source
        /// object for lookups.
        /// </summary>
        private sealed class Row
        {
            public BedehiTalabReportBusiness Item { get; set; }
            [DisplayName("نوع")] public string Type { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره")] public string Number { get; set; }
            [DisplayName("طرف حساب")] public string TafsilName { get; set; }
            [DisplayName("بانک")] public string BankName { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
        }
    }
}
