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
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using Serilog;

namespace AccountingUi.Report
{
    /// <summary>
    /// The turnover of a tafsil account (گردش حساب): its voucher lines between two dates (or of the last days
    /// given; on the moeins given only), oldest first, each with the balance after it, and the totals and the
    /// closing balance under them. Gathered (tajmi) it is the account's turnover over all its moeins. The main
    /// piece of the window: its filter, grid and loading, which the other pieces' menu handlers use.
    /// </summary>
    public partial class FRMRPTGardeshPerson : AccountingBaseForm
    {
        private readonly GardeshTafsiliFilter _filter;
        private readonly bool _isGardeshTajmi;
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; private set; }

        /// <summary>Whether a voucher was changed from this window; the list here only reads, so it stays false.</summary>
        public bool HasChangedInSanad { get; private set; }

        public FRMRPTGardeshPerson(string contextGuid, IMenuAccess access, TafsilBusiness tafsil, DateTime? date1, DateTime? date2,
            bool isGardeshTajmi = true, short? takhsis = null, Guid? MoeinGuid = null)
            : this(contextGuid, access, new GardeshTafsiliFilter
            {
                TafsilGuid = tafsil?.Guid,
                Date1 = date1 ?? (takhsis.HasValue ? DateTime.Today.AddDays(-takhsis.Value) : null),
                Date2 = date2 ?? (takhsis.HasValue ? DateTime.Now : null),
                MoeinGuids = MoeinGuid.HasValue && MoeinGuid.Value != Guid.Empty ? new List<Guid> { MoeinGuid.Value } : null
            }, isGardeshTajmi)
        {
            if (tafsil != null)
                Text += " - " + tafsil.Code + " " + tafsil.Name;
        }

        public FRMRPTGardeshPerson(string contextGuid, IMenuAccess access, GardeshTafsiliFilter filter, bool isGardeshTajmi) : base(contextGuid)
        {
            _filter = filter ?? new GardeshTafsiliFilter();
            _isGardeshTajmi = isGardeshTajmi;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, isGardeshTajmi ? "گردش تجمیعی حساب" : "گردش حساب", 1000, 560);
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
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token));
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var ret = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, _filter, EnSystem.Accounting, "", token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (ret.HasError)
                {
                    Log.Error(ret.ErrorMessage);
                    return;
                }
                decimal remain = 0;
                var rows = (ret.value ?? new List<GardeshTafsilBusiness>()).OrderBy(q => q.Date).ThenBy(q => q.SanadNO).Select(q =>
                {
                    remain += q.Debit - q.Credit;
                    return new Row
                    {
                        DateSh = PacketParser.Calendar.MiladiToShamsi(q.Date), SanadNo = q.SanadNO,
                        Description = string.IsNullOrEmpty(q.Description) ? q.SanadDesc : q.Description,
                        Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain), Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                    };
                }).ToList();
                var sum = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + rows.Sum(q => q.Debit).ToString("N0") + "    " +
                          PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + rows.Sum(q => q.Credit).ToString("N0") + "    " +
                          PacketParser.Utilities.GetTranslate("مانده") + ": " + PacketParser.Utilities.AccountFormated(remain);
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    DGrid.DataSource = rows;
                    LBLSum.Text = sum;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _loadDataToken?.Cancel();
            base.Dispose(disposing);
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
