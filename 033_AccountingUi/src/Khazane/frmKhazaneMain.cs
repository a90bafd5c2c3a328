/*
 * Shows the receipt or payment documents in a read-only grid, newest first by DateM, with a row
 * count and a total in a label below. The constructor builds the grid, the button bar (selective
 * mode only) and the sum label. OnLoad fetches the documents once through PardakhtBusiness or
 * ReceptionBusiness, depending on the Document type, and projects each item into the private Row
 * class before binding. In selective mode, SelectRows copies the Guids of the chosen rows into
 * SelectedGuidList and closes the form, and a caller can await that close through ShowFrmAsync.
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
using EntityCache.Business.Accounting.Khazane;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// The receipts or the payments (لیست دریافت / پرداخت), newest first: number, date, time, description and the
    /// cash, transfer, cheque and total amounts, with the totals under them. In selective mode Select (Enter)
    /// keeps the chosen rows in SelectedGuidList and closes the list.
    /// </summary>
    public class frmKhazaneMain : AccountingBaseForm
    {
        /// <summary>
        /// Decides both which business class OnLoad queries and which title the form gets.
        /// </summary>
        private readonly Document _type;
        /// <summary>
        /// Read again by the KeyDown handler, so Enter only selects when the list was opened for
        /// choosing.
        /// </summary>
        private readonly bool _selective;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }
        public List<Guid> SelectedGuidList { get; private set; } = new List<Guid>();

        public frmKhazaneMain(string contextGuid, Document type, IMenuAccess access, bool selective) : base(contextGuid)
        {
            _type = type;
            _selective = selective;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            // Several rows can be chosen only in selective mode; otherwise SelectedRows holds at
            // most one row.
            DGrid.MultiSelect = selective;
            DGrid.DataBindingComplete += (s, e) =>
            {
                // The Guid column comes from Row like the others and is only hidden. Each bound
                // item still carries it, so SelectRows can read it through DataBoundItem.
                if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c)
                    c.Visible = false;
                // Every decimal column gets grouped formatting with no decimals, so 1234567.5 is
                // shown as 1,234,568.
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            if (selective)
            {
                var buttons = ListFormParts.NewButtonBar();
                var btnSelect = ListFormParts.NewButton("انتخاب (Enter)");
                btnSelect.Click += (s, e) => SelectRows();
                buttons.Controls.Add(btnSelect);
                Controls.Add(buttons);
            }
            Controls.Add(LBLSum);
            // Any type other than Payment gets the receipts title.
            ListFormParts.SetLook(this, type == Document.Payment ? "لیست پرداخت" : "لیست دریافت", 950, 540);
            KeyDown += (s, e) =>
            {
                // Escape closes the form in either mode, while Enter acts only in selective mode.
                if (e.KeyCode == Keys.Enter && _selective)
                {
                    e.Handled = true;
                    SelectRows();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>Shows the list and completes when it closes, with its DialogResult (None unless set).</summary>
        public Task<DialogResult> ShowFrmAsync()
        {
            var done = new TaskCompletionSource<DialogResult>();
            // Attached before Show so the task completes however the form closes. It reports
            // DialogResult as it stands at that moment, and neither SelectRows nor Escape sets it.
            FormClosed += (s, e) => done.TrySetResult(DialogResult);
            Show();
            return done.Task;
        }

        /// <summary>
        /// Exceptions from the fetch or the binding are logged, and the grid is then left empty.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The bounds the filter boxes start with: every amount, number, date and description.
                var filter = new KhazaneFilter { SumFrom = -1, SumTo = 99999999999999m, Id2From = 0, Id2To = int.MaxValue, Description = "%%" };
                IEnumerable<BaseKhazaneReportBusiness> list = _type == Document.Payment
                    ? await PardakhtBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter)
                    : await ReceptionBusiness.GetAllAsync(ContextGuid, filter);
                // The form may have closed while the query was awaited; returning here avoids
                // writing to disposed controls.
                if (IsDisposed)
                    return;
                // A null result is treated as empty, which gives a count of 0 and a total of 0.
                var rows = (list ?? Enumerable.Empty<BaseKhazaneReportBusiness>()).OrderByDescending(q => q.DateM)
                    .Select(q => new Row
                    {
                        Guid = q.Guid, Id2 = q.Id2, DateSh = q.DateSh, Time = q.Time, Description = q.Description, SumNaghd = q.SumNaghd,
                        SumHavale = q.SumHavale, SumChequeM = q.SumChequeM, SumChequeSh = q.SumChequeSh, Sum = q.Sum
                    }).ToList();
                DGrid.DataSource = rows;
                // For example, three rows summing 1500000 give the translated words for count and
                // total with 3 and 1,500,000.
                LBLSum.Text = PacketParser.Utilities.GetTranslate("تعداد") + ": " + rows.Count + "    " +
                              PacketParser.Utilities.GetTranslate("جمع") + ": " + rows.Sum(q => q.Sum).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectRows()
        {
            // Items that are not Row are dropped by OfType. With nothing selected the list becomes
            // empty, and that empty list replaces any earlier one.
            SelectedGuidList = DGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<Row>().Select(r => r.Guid).ToList();
            Close();
        }

        /// <summary>
        /// Each public property becomes a grid column headed by its DisplayName. Guid has none and
        /// is hidden once binding completes.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("نقد")] public decimal SumNaghd { get; set; }
            [DisplayName("حواله")] public decimal SumHavale { get; set; }
            [DisplayName("چک دریافتی")] public decimal SumChequeM { get; set; }
            [DisplayName("چک پرداختی")] public decimal SumChequeSh { get; set; }
            [DisplayName("جمع")] public decimal Sum { get; set; }
        }
    }
}
