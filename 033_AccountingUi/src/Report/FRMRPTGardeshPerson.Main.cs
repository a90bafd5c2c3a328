using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.SanadUi;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using Serilog;

namespace AccountingUi.Report
{
    /// <summary>
    /// The turnover of a tafsil account (گردش حساب): its voucher lines between two dates (or of the last days
    /// given; on the moeins given only), with the balance after each. Gathered (tajmi) it shows one row per
    /// document over all the account's moeins (DGTajmi), else every line (DGTafsil). The first commit's pieces
    /// hold the search (FRMRPTGardeshPerson.cs), the instalment and bank menus (.Menus.cs) and the keys, print and report
    /// type (.ButtonsAndPrint.cs); this piece holds what they use and no piece had: the constructors, the state, the load, the
    /// totals, the checked rows, the menus' state, the voucher preview and the access.
    /// </summary>
    public partial class FRMRPTGardeshPerson : AccountingBaseForm
    {
        private readonly GardeshTafsiliFilter _filter;
        private readonly bool _isGardeshTajmi;
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        private CancellationTokenSource _refreshLableToken;
        private CancellationTokenSource _loadSanadToken;
        private CancellationTokenSource _setMenuToken;
        private Task<ReturnedSaveFuncInfoWithValue<List<GardeshTafsilBusiness>>> _gardeshTafsili;
        private IEnumerable<GardeshHesabBusiness> _filteredTajmiForDisplay;
        private IEnumerable<GardeshTafsilBusiness> _filteredTafsilForDisplay;
        private string _searchString = "";
        private int _rowindex;

        public IMenuAccess Access { get; private set; }

        /// <summary>Whether an instalment was received or paid from this window (its callers reload then).</summary>
        public bool HasChangedInSanad { get; private set; }

        /// <summary>The gathered view's current row (set as the binding moves).</summary>
        private GardeshHesabBusiness CurrentTajmi { get; set; }

        private GardeshTafsilBusiness CurrentTafsil => WebGardeshTafsiliBindingSource.Current as GardeshTafsilBusiness;

        /// <summary>The document of the current row (the instalment the menus act on).</summary>
        private Guid ASGuid => (_isGardeshTajmi ? CurrentTajmi?.AsGuid : CurrentTafsil?.AsGuid) ?? Guid.Empty;

        private DateTime CurrentRowDateM => (_isGardeshTajmi ? CurrentTajmi?.Date : CurrentTafsil?.Date) ?? DateTime.Now;
        private decimal CurrentRowRemPrice => (_isGardeshTajmi ? CurrentTajmi?.Rem : CurrentTafsil?.Rem) ?? 0;
        private decimal CurrentRowDebitPrice => (_isGardeshTajmi ? CurrentTajmi?.Debit : CurrentTafsil?.Debit) ?? 0;
        private decimal CurrentRowCreditPrice => (_isGardeshTajmi ? CurrentTajmi?.Credit : CurrentTafsil?.Credit) ?? 0;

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
            InitializeComponent();
            _filter = filter ?? new GardeshTafsiliFilter();
            _isGardeshTajmi = isGardeshTajmi;
            Access = access;
            Text = isGardeshTajmi ? "گردش تجمیعی حساب" : "گردش حساب";
            DGTajmi.Visible = isGardeshTajmi;
            DGTafsil.Visible = !isGardeshTajmi;
            lblSoodPrice.Visible = !isGardeshTajmi;
            TXTSearch.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                e.Handled = true;
                _searchString = TXTSearch.Text;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => SearchAsync(token));
            };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
                else if (e.KeyCode == Keys.F8)
                    BtnPrint.PerformClick();
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _ = ldr();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token, 30000));
        }

        /// <summary>Reads the account's lines again (at most timeoutMs) and shows them through the search.</summary>
        private async Task LoadDataAsync(CancellationToken token, int timeoutMs)
        {
            try
            {
                await DoDispose();
                using var timeout = CancellationTokenSource.CreateLinkedTokenSource(token);
                timeout.CancelAfter(timeoutMs);
                _gardeshTafsili = GardeshTafsilBusiness.GetAllAsync(ContextGuid, _filter, system, "", timeout.Token);
                await SearchAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The totals of the checked rows (of all shown rows when none is checked).</summary>
        private Task RefreshLabelAsync(CancellationToken token, bool isGardeshTajmi)
        {
            decimal debit, credit, sood = 0;
            if (isGardeshTajmi)
            {
                var rows = _filteredTajmiForDisplay?.ToList() ?? new List<GardeshHesabBusiness>();
                if (rows.Any(q => q.Ischecked)) rows = rows.Where(q => q.Ischecked).ToList();
                debit = rows.Sum(q => q.Debit);
                credit = rows.Sum(q => q.Credit);
            }
            else
            {
                var rows = _filteredTafsilForDisplay?.ToList() ?? new List<GardeshTafsilBusiness>();
                if (rows.Any(q => q.IsChecked)) rows = rows.Where(q => q.IsChecked).ToList();
                debit = rows.Sum(q => q.Debit);
                credit = rows.Sum(q => q.Credit);
                sood = rows.Sum(q => q.Sood);
            }
            if (token.IsCancellationRequested || IsDisposed || !IsHandleCreated)
                return Task.CompletedTask;
            BeginInvoke(new Action(() =>
            {
                LBLDebit.Text = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + debit.ToString("N0");
                LBLCredit.Text = PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + credit.ToString("N0");
                LBLRem.Text = PacketParser.Utilities.GetTranslate("مانده") + ": " + PacketParser.Utilities.AccountFormated(credit - debit);
                if (!isGardeshTajmi)
                    lblSoodPrice.Text = sood.ToString("N0");
            }));
            return Task.CompletedTask;
        }

        /// <summary>Ticks and colours the rows whose document is saved as checked for this account and report.</summary>
        private Task RefreshCheckedSaveAsync(IEnumerable<CheckedSaveBusiness> checkedList, CancellationToken token)
        {
            var guids = new HashSet<Guid>(checkedList?.Select(q => q.DetailGuid) ?? Enumerable.Empty<Guid>());
            if (!guids.Any() || token.IsCancellationRequested || IsDisposed || !IsHandleCreated)
                return Task.CompletedTask;
            BeginInvoke(new Action(() =>
            {
                var grid = _isGardeshTajmi ? DGTajmi : DGTafsil;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    var asGuid = (row.DataBoundItem as GardeshHesabBusiness)?.AsGuid ?? (row.DataBoundItem as GardeshTafsilBusiness)?.AsGuid;
                    if (!asGuid.HasValue || !guids.Contains(asGuid.Value))
                        continue;
                    if (row.DataBoundItem is GardeshHesabBusiness h) h.Ischecked = true;
                    if (row.DataBoundItem is GardeshTafsilBusiness t) t.IsChecked = true;
                    row.DefaultCellStyle.BackColor = Color.LightBlue;
                }
            }));
            return RefreshLabelAsync(token, _isGardeshTajmi);
        }

        private Task<checkedTablReportType> GetReportTypeAsync() => CheckState();

        /// <summary>The instalment menus follow the current row's document: receipt for a customer instalment, payment for a personal one.</summary>
        private Task SetMenuAsync(CancellationToken token)
        {
            var asType = CurrentTajmi?.AsType;
            if (token.IsCancellationRequested || IsDisposed || !IsHandleCreated)
                return Task.CompletedTask;
            BeginInvoke(new Action(() =>
            {
                mnuReception.Enabled = asType == (short)Document.AghsatMain;
                mnuPayment.Enabled = asType == (short)Document.AghsatSh;
            }));
            return Task.CompletedTask;
        }

        /// <summary>Opens the voucher (or the document) of the current row.</summary>
        private async Task PreviewSanadAsync(CancellationToken token)
        {
            try
            {
                _rowindex = (_isGardeshTajmi ? DGTajmi : DGTafsil).CurrentRow?.Index ?? 0;
                Document? type = _isGardeshTajmi ? (Document?)CurrentTajmi?.AsType : CurrentTafsil?.EnAsType;
                var sanadNo = (_isGardeshTajmi ? CurrentTajmi?.SanadNO : CurrentTafsil?.SanadNO) ?? 0;
                if (type == null || ASGuid == Guid.Empty || token.IsCancellationRequested)
                    return;
                if (await CLSEditSanad.EditSanadAsync(ContextGuid, this, type.Value, ASGuid, Access, sanadNo, CurrentTajmi, token) != DialogResult.OK)
                    return;
                HasChangedInSanad = true;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var loadToken = _loadDataToken.Token;
                await Task.Run(() => LoadDataAsync(loadToken, 30000));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>No right of the access set names this report or its print, so nothing here is hidden by it.</summary>
        private Task ApplyAccessAsync(CancellationToken token) => Task.CompletedTask;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _loadDataToken?.Cancel();
                _refreshLableToken?.Cancel();
                _loadSanadToken?.Cancel();
                _setMenuToken?.Cancel();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
