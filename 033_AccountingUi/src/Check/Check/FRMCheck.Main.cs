/*
 * Builds the cheque window in code and loads two cheque lists, received (M) and issued (SH),
 * through the business classes on pool threads, then binds them to grids on the UI thread.
 * ReloadChequeM and ReloadChequeSh cancel the running load's token source and start a new one, so
 * a superseded load stops at its next cancellation check. Received cheques are filtered by the
 * selected tab's status in the query itself. Issued cheques are fetched whole and then narrowed in
 * memory by SearchOnCheckShAsync and FilterCheckShData. The token field and the party names are
 * shared with the filter methods, and _fullFormLoad, set after the first issued load, gates the
 * received-tab reloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;
using TabControl = DevComponents.DotNetBar.TabControl;

namespace AccountingUi.Check.Check
{
    /// <summary>
    /// The main piece of the cheque window: the controls the designer piece declares (plain layout:
    /// received cheques and issued cheques, each a filter bar, a status tab strip, a grid, buttons and
    /// totals), the loaders over ReceptionCheckBusiness / PardakhtCheckShBusiness, and the state the
    /// filter pieces read (token, party names).
    /// </summary>
    public partial class FRMCheck
    {
        // Read by FilterCheckMData / FilterCheckShData (FRMCheck.FiltersAndPartyInfo.cs): the running load's token and
        // the party names of the advanced filter.
        private CancellationToken token;
        private string creditTafsilName = "";
        private string debitTafsilName = "";

        /// <summary>The party names found off the UI thread, applied on it (SetFilterUiAsync).</summary>
        private sealed class FilterUiState
        {
            public FRMCheck @this;
            public CancellationToken token;
            public string creditTafsilName;
            public string debitTafsilName;

            /// <summary>
            /// The fields are copied before FilterCheckMData runs, so that call reads the new token
            /// and party names rather than the previous load's.
            /// </summary>
            public void ApplyFilterUi()
            {
                @this.token = token;
                @this.creditTafsilName = creditTafsilName;
                @this.debitTafsilName = debitTafsilName;
                @this.FilterCheckMData();
            }
        }

        // Received-cheque tabs, in strip order, and the state each lists (null: all).
        private static readonly ENUMCheck?[] ChequeMTabStatus =
        {
            null, ENUMCheck.Mojod, ENUMCheck.bargashti, ENUMCheck.kharjshode, ENUMCheck.vagozarshode,
            ENUMCheck.naghdshode, ENUMCheck.batelshode, ENUMCheck.vosolshode, ENUMCheck.Entezami, ENUMCheck.ChequeMOdatToMojodEntezami
        };

        /// <summary>
        /// Polls every 100 ms until the form has a handle, because BeginInvoke needs one. It gives
        /// up if the form is disposed first, and returns without touching any control when Access
        /// is null.
        /// </summary>
        private async Task SetAccessAsync()
        {
            try
            {
                while (!IsDisposed && !IsHandleCreated) await Task.Delay(100);
                if (IsDisposed || Access == null) return;
                BeginInvoke(new Action(() =>
                {
                    CMAAddNewAvale2re.Enabled = CMAddCheckSHA2re.Enabled = Access.CheckA2re;
                    BTNPrintCheckM.Enabled = BTNPrintCheckSH.Enabled = BTNPint_FormCheck.Enabled = Access.CheckPrint;
                    cmCheckSh_RasGiri.Enabled = Access.RasGiri;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Reads the received cheques of the filter (state from the selected tab) and shows them.</summary>
        private async Task LoadData_CheckMAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !IsHandleCreated && !token.IsCancellationRequested) await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
                // This runs on a pool thread (via Task.Run), so the selected tab index is read
                // through a synchronous Invoke.
                int tab = (int)Invoke(new Func<int>(() => TCCheckM.SelectedTabIndex));
                // An index outside the table, such as -1 when no tab is selected, falls back to
                // null, which means all states. For example, tab 2 gives ENUMCheck.bargashti.
                var status = tab >= 0 && tab < ChequeMTabStatus.Length ? ChequeMTabStatus[tab] : null;
                // When FilterChequeM exists, the status is written into that shared object itself,
                // so it keeps the last tab's state.
                var filter = FilterChequeM ?? new PacketParser.Filters.ReceptionChequeFilter();
                filter.Status = status;
                var list = (await ReceptionCheckBusiness.GetAllAsync(ContextGuid, filter, token))?.ToList()
                           ?? new List<ReceptionCheckReportBusiness>();
                // A non-empty _checkList narrows the result to those Guids, while an empty or null
                // list leaves it whole.
                if (_checkList != null && _checkList.Count > 0)
                    list = list.Where(c => _checkList.Contains(c.Guid)).ToList();
                // Checked again after the await so that a cancelled load or a closed form does not
                // overwrite _chequeMList.
                if (IsDisposed || token.IsCancellationRequested) return;
                _chequeMList = list;
                BeginInvoke(new Action(() =>
                {
                    StatusCheckM = status;
                    // The search is a case-sensitive substring match on Number, TafsilName and
                    // BankName, with null fields treated as empty. For example, prices 1000, 2500
                    // and 500 give a count of "3" and a total of "4,000".
                    _chequeMFilteredList = string.IsNullOrWhiteSpace(SearchString_ChequeM)
                        ? _chequeMList
                        : _chequeMList.Where(c => (c.Number ?? "").Contains(SearchString_ChequeM) || (c.TafsilName ?? "").Contains(SearchString_ChequeM) || (c.BankName ?? "").Contains(SearchString_ChequeM));
                    VCheckMBindingSource.DataSource = _chequeMFilteredList.OrderBy(c => c.DateM).ToList();
                    LBLMCountOFAll.Text = $"{_chequeMFilteredList.Count():N0}";
                    LBLMTotalSum.Text = $"{_chequeMFilteredList.Sum(c => c.Price):N0}";
                    // Runs after rebinding so the row colours and selected totals match the new
                    // rows.
                    _ = RefreshSelectionListMAsync(token);
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private Task CheckMLoadDataAsync(CancellationToken token) => LoadData_CheckMAsync(token);

        /// <summary>
        /// Only token is passed through; contextGuid, force, tranName and T are ignored.
        /// </summary>
        private Task CheckMLoadDataInBrush<T>(string contextGuid, bool force, CancellationToken token, string tranName) => LoadData_CheckMAsync(token);

        /// <summary>Reads every issued cheque, then filters them for the selected tab.</summary>
        private async Task LoadData_CheckSHAsync(CancellationToken token)
        {
            try
            {
                // Fetches every issued cheque matching FilterChequeSh regardless of tab; the tab
                // narrowing happens later in FilterCheckShData.
                var list = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, FilterChequeSh ?? new PacketParser.Filters.PardakhtChequeFilter(), token);
                if (IsDisposed || token.IsCancellationRequested) return;
                _chequeShList = list?.ToList() ?? new List<PardakhtCheckShReportBusiness>();
                await SearchOnCheckShAsync(token);
                // Set only when a load finishes without an exception or cancellation. Until then,
                // changing a received-cheque tab does not reload.
                _fullFormLoad = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Applies the search text, then the tab/date filters (FilterCheckShData) on the UI thread.</summary>
        private async Task SearchOnCheckShAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !IsHandleCreated && !token.IsCancellationRequested) await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
                // A synchronous Invoke is used, so _fullFormLoad is set only after the filtering
                // has run. The token is stored for FilterCheckShData to read.
                Invoke(new Action(() =>
                {
                    this.token = token;
                    var s = SearchString_ChequeSh;
                    _chequeShFilteredList = string.IsNullOrWhiteSpace(s)
                        ? _chequeShList
                        : _chequeShList?.Where(c => (c.Number ?? "").Contains(s) || (c.TafsilName ?? "").Contains(s) || (c.BankName ?? "").Contains(s));
                    // The Sayadi checkbox narrows the searched list further, and a null list stays
                    // null through the ?. operators.
                    if (chbChequeShSayadiRegistered.Checked)
                        _chequeShFilteredList = _chequeShFilteredList?.Where(c => c.SayadiRegistered);
                    FilterCheckShData();
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Writes on each issued-cheque tab how many cheques it holds.</summary>
        private void FillCheckSHCount()
        {
            try
            {
                if (IsDisposed || !IsHandleCreated) return;
                var list = _chequeShList?.ToList() ?? new List<PardakhtCheckShReportBusiness>();
                // The order of this array must mirror the TCCheckSH tabs; the loop stops at
                // whichever of the two is shorter.
                var st = new ENCheckSHStatus?[] { null, ENCheckSHStatus.Skip, ENCheckSHStatus.Pardakht_Shode, ENCheckSHStatus.Bargasht_Zadan, ENCheckSHStatus.Ebtal, ENCheckSHStatus.MojodiEntezami, ENCheckSHStatus.OdatEntezami };
                BeginInvoke(new Action(() =>
                {
                    for (int i = 0; i < TCCheckSH.Tabs.Count && i < st.Length; i++)
                    {
                        var tab = TCCheckSH.Tabs[i];
                        // Tag keeps the first caption, so repeated calls replace the count instead
                        // of appending another one. For example, a caption with 4 matches becomes
                        // "caption (4)".
                        tab.Tag ??= tab.Text;
                        int n = st[i] == null ? list.Count : list.Count(c => c.Status == st[i]);
                        tab.Text = $"{tab.Tag} ({n:N0})";
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SetCheckSH_UiAsync()
        {
            try
            {
                CurrentChequeSh = DGCheckSH.CurrentRow?.DataBoundItem as PardakhtCheckShReportBusiness;
                RefreshSelectionListSh();
                RefreshSelectionCheckSHLableAsync();
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Ticked received cheques: colours their rows and writes their count and sum.</summary>
        private Task RefreshSelectionListMAsync(CancellationToken token)
        {
            try
            {
                CurrentChequeM = DGCheckM.CurrentRow?.DataBoundItem as ReceptionCheckReportBusiness;
                int count = 0;
                decimal sum = 0;
                foreach (DataGridViewRow row in DGCheckM.Rows)
                {
                    // On cancellation the loop stops early, and the labels then show only the rows
                    // counted so far.
                    if (token.IsCancellationRequested) break;
                    // Null or non-bool cell values count as unticked.
                    bool ticked = row.Cells[dgR_Checked.Index].Value is bool b && b;
                    row.DefaultCellStyle.BackColor = ticked ? Color.Aqua : Color.White;
                    if (!ticked) continue;
                    count++;
                    // Only decimal cell values are summed. For example, ticked rows of 1,000 and
                    // 2,000 give "2" and "3,000".
                    if (row.Cells[dgR_Price.Index].Value is decimal p) sum += p;
                }
                _countOfSelectedCheckM = count;
                LBLMCountOFSelected.Text = Utilities.GetTranslate($"{count:N0} فقره");
                LBLMSelectedSum.Text = Utilities.GetTranslate($"{sum:N0} ریال ");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>Opens the payment voucher of the selected issued cheque; reloads on OK.</summary>
        private async Task EditCheckShAsync()
        {
            try
            {
                var masterGuid = CurrentChequeSh?.MasterGuid ?? Guid.Empty;
                // Returns without doing anything when there is no current row or its MasterGuid is
                // empty.
                if (masterGuid == Guid.Empty) return;
                var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, masterGuid, true, default(CancellationToken), "");
                if (pardakht == null) return;
                var frm = new AccountingUi.Khazane.frmKhazane(ContextGuid, pardakht, Access, false, null, false);
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                // Reloads only when the voucher dialog returns OK.
                ReloadChequeSh();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ReloadChequeSh()
        {
            // The previous load is cancelled before its source is replaced. The 60000 ms timeout
            // also cancels a load that runs too long.
            _ChequeSh_LoadToken?.Cancel();
            _ChequeSh_LoadToken = new CancellationTokenSource(60000);
            var t = _ChequeSh_LoadToken.Token;
            Task.Run(() => LoadData_CheckSHAsync(t));
        }

        private void ReloadChequeM()
        {
            _ChequeM_LoadToken?.Cancel();
            _ChequeM_LoadToken = new CancellationTokenSource(60000);
            var t = _ChequeM_LoadToken.Token;
            Task.Run(() => LoadData_CheckMAsync(t));
        }

        /// <summary>
        /// Creates every control in code. The local helpers add each item to its container as it is
        /// created, so creation order is display order. Each grid is added to its panel before its
        /// Top and Bottom docked neighbours, so those claim the edges and the grid fills the rest.
        /// The received search box triggers a full requery, while the issued search box only
        /// refilters in memory. CurrentCellDirtyStateChanged commits each edit, so a checkbox tick
        /// raises CellValueChanged at once and the totals refresh.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _checkList = new List<Guid>();
            SearchString_ChequeM = "";
            SearchString_ChequeSh = "";
            VCheckMBindingSource = new BindingSource(components);
            VCheckSHBindingSource = new BindingSource(components);

            // ---- menus
            CMA = new ContextMenuStrip(components) { RightToLeft = RightToLeft.Yes };
            ToolStripMenuItem Mi(string text, ToolStripItemCollection into)
            {
                var m = new ToolStripMenuItem(Utilities.GetTranslate(text));
                into.Add(m);
                return m;
            }
            ToolStripSeparator Sp(ToolStripItemCollection into) { var s = new ToolStripSeparator(); into.Add(s); return s; }
            CMAAddNewCheck = Mi("چک جدید", CMA.Items);
            CMAAddNewAvale2re = Mi("چک اول دوره", CMA.Items);
            mnuAddNewChequeM_Entezami = Mi("چک انتظامی جدید", CMA.Items);
            mnuAddNewChequeM_Entezami_A2re = Mi("چک انتظامی اول دوره", CMA.Items);
            mnuEditChequeM_Entezami = Mi("ویرایش چک انتظامی", CMA.Items);
            mnuImportChequeMFromExcel = Mi("ورود از اکسل", CMA.Items);
            SP1 = Sp(CMA.Items);
            CMACheck = Mi("مشخصات چک", CMA.Items);
            CMAPreviewReception = Mi("سند دریافت", CMA.Items);
            CMAPreviewPardakht = Mi("سند پرداخت", CMA.Items);
            CMAPardazandeInfo = Mi("پردازنده", CMA.Items);
            CMAGirandeInfo = Mi("گیرنده", CMA.Items);
            SP2 = Sp(CMA.Items);
            CMAKharjKardan = Mi("خرج کردن", CMA.Items);
            CMAVagozar = Mi("واگذاری به بانک", CMA.Items);
            CMABargasht = Mi("برگشت", CMA.Items);
            CMANaghd = Mi("نقد کردن", CMA.Items);
            CMABatel = Mi("ابطال", CMA.Items);
            CMAVosool = Mi("وصول", CMA.Items);
            CMAOdatBargashti = Mi("عودت برگشتی", CMA.Items);
            CMAOdatKharjShode = Mi("عودت خرج شده", CMA.Items);
            mnuOdatEntezami = Mi("عودت انتظامی", CMA.Items);
            mnuOdatToMojodEntezami = Mi("عودت به موجود انتظامی", CMA.Items);
            mnuChequeMOeration = Mi("عملیات چک", CMA.Items);
            mnuChangeSandouq = Mi("تغییر صندوق", CMA.Items);
            SP3 = Sp(CMA.Items);
            CMAConvertBargashty2Ghabl = Mi("برگشتی به قبل", CMA.Items);
            CMAConvertVagozar2Mojood = Mi("واگذار شده به موجود", CMA.Items);
            CMAConvertNaghd2Mojood = Mi("نقد شده به موجود", CMA.Items);
            CMAConvertBatel2Mojood = Mi("باطل شده به موجود", CMA.Items);
            CMAConvertVosol2Vagozar = Mi("وصول شده به واگذار شده", CMA.Items);
            sp4 = Sp(CMA.Items);
            CMA_CheckM_GroupSelection = Mi("انتخاب گروهی", CMA.Items);
            CM_CheckM_SelectAll = Mi("انتخاب همه", CMA_CheckM_GroupSelection.DropDownItems);
            CM_CheckM_DESelectAll = Mi("لغو انتخاب همه", CMA_CheckM_GroupSelection.DropDownItems);
            CM_CheckM_SelectInvert = Mi("معکوس انتخاب", CMA_CheckM_GroupSelection.DropDownItems);
            CMAPayamak_Send = Mi("ارسال پیامک", CMA.Items);
            CMACheckVisitor_ElamTahvil = Mi("اعلام تحویل ویزیتور", CMA.Items);
            CMSabeghe = Mi("سابقه", CMA.Items);

            CMASH = new ContextMenuStrip(components) { RightToLeft = RightToLeft.Yes };
            CMAddCheckSH = Mi("چک پرداختنی جدید", CMASH.Items);
            CMAddCheckSHA2re = Mi("چک پرداختنی اول دوره", CMASH.Items);
            mnuPardakhtEntezami = Mi("چک انتظامی پرداختنی", CMASH.Items);
            mnuPardakhtEntezamiA2re = Mi("چک انتظامی پرداختنی اول دوره", CMASH.Items);
            mnuEditPardakhtEntezami = Mi("ویرایش چک انتظامی", CMASH.Items);
            ToolStripSeparator2 = Sp(CMASH.Items);
            CMPardakhtCheckSH = Mi("اعلام پرداخت", CMASH.Items);
            CMEbtalCheckSH = Mi("ابطال", CMASH.Items);
            CMBargashtCheckSH = Mi("برگشت", CMASH.Items);
            CMPardakhtShode2PardakhtaniCheckSH = Mi("پرداخت شده به پرداختنی", CMASH.Items);
            CMBatelToPardakhtaniCheckSH = Mi("باطل شده به پرداختنی", CMASH.Items);
            CMBargashtyTpPardakhtaniCheckSH = Mi("برگشتی به پرداختنی", CMASH.Items);
            ToolStripSeparator3 = Sp(CMASH.Items);
            CMCheckSHViewSanad = Mi("مشاهده سند", CMASH.Items);
            View_SanadNO = Mi("شماره سند", CMASH.Items);
            Send_SMS = Mi("ارسال پیامک", CMASH.Items);
            cmCheckSh_RasGiri = Mi("راس گیری", CMASH.Items);
            mnuChequeShOperation = Mi("عملیات چک", CMASH.Items);
            ToolStripSeparator4 = Sp(CMASH.Items);
            toolStripMenuItem1 = new ToolStripSeparator();
            toolStripMenuItem2 = new ToolStripSeparator();
            toolStripMenuItem3 = new ToolStripSeparator();
            toolStripMenuItem4 = new ToolStripSeparator();

            MenuStrip1 = new MenuStrip { Dock = DockStyle.Top, RightToLeft = RightToLeft.Yes };
            CMCheckM = Mi("چک های دریافتی", MenuStrip1.Items);
            CMCheckSH = Mi("چک های پرداختی", MenuStrip1.Items);

            // ---- received cheques (M)
            ButtonX Bt(string text, Control into)
            {
                var b = new ButtonX { Text = Utilities.GetTranslate(text), AutoSize = true, Height = 28 };
                into.Controls.Add(b);
                return b;
            }
            NumericUpDown Num(int min, int max, Control into)
            {
                var n = new NumericUpDown { Minimum = min, Maximum = max, Width = 55 };
                into.Controls.Add(n);
                return n;
            }
            Label Lb(string text, Control into, string name = null)
            {
                var l = new Label { Text = Utilities.GetTranslate(text), AutoSize = true, Name = name ?? "" };
                into.Controls.Add(l);
                return l;
            }
            DataGridViewTextBoxColumn Col(DataGridView g, string header, string prop, bool visible = true)
            {
                var c = new DataGridViewTextBoxColumn { HeaderText = Utilities.GetTranslate(header), DataPropertyName = prop, Visible = visible, ReadOnly = true };
                g.Columns.Add(c);
                return c;
            }

            TCCheckKoli = new TabControl { Dock = DockStyle.Fill };
            TPCheckA = new TabItem { Text = Utilities.GetTranslate("چک های دریافتی") };
            TPCheckSH = new TabItem { Text = Utilities.GetTranslate("چک های پرداختی") };
            TabControlPanel1 = new TabControlPanel { Dock = DockStyle.Fill };
            TabControlPanel3 = new TabControlPanel { Dock = DockStyle.Fill };
            TCCheckKoli.Controls.Add(TabControlPanel1);
            TCCheckKoli.Controls.Add(TabControlPanel3);
            TCCheckKoli.Tabs.Add(TPCheckA);
            TCCheckKoli.Tabs.Add(TPCheckSH);
            TabControlPanel1.TabItem = TPCheckA;
            TabControlPanel3.TabItem = TPCheckSH;

            GroupBox3 = new GroupBox { Dock = DockStyle.Top, Height = 56, Text = Utilities.GetTranslate("جستجو") };
            var barM = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            GroupBox3.Controls.Add(barM);
            ChbFromdate = new CheckBox { Text = Utilities.GetTranslate("از تاریخ"), AutoSize = true };
            barM.Controls.Add(ChbFromdate);
            TXTCheckDateYear1 = Num(1300, 1500, barM); TXTCheckDateMonth1 = Num(1, 12, barM); TXTCheckDateDay1 = Num(1, 31, barM);
            CHBToDate = new CheckBox { Text = Utilities.GetTranslate("تا تاریخ"), AutoSize = true };
            barM.Controls.Add(CHBToDate);
            TXTCheckDateYear2 = Num(1300, 1500, barM); TXTCheckDateMonth2 = Num(1, 12, barM); TXTCheckDateDay2 = Num(1, 31, barM);
            PictureBox1 = new PictureBox { Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.Zoom };
            TXTCheckMSearch = new TextBox { Width = 180 };
            picChequeMFilter = new PictureBox { Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.Zoom, Cursor = Cursors.Hand, BorderStyle = BorderStyle.FixedSingle };
            barM.Controls.AddRange(new Control[] { PictureBox1, TXTCheckMSearch, picChequeMFilter });
            BTNPrintCheckM = Bt("چاپ", barM);
            pnlContent = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, RightToLeft = RightToLeft.Yes };

            TCCheckM = new TabControl { Dock = DockStyle.Top, Height = 28 };
            void TabM(ref TabItem item, ref TabControlPanel panel, string text, TabControl into)
            {
                item = new TabItem { Text = Utilities.GetTranslate(text) };
                panel = new TabControlPanel { Dock = DockStyle.Fill };
                into.Controls.Add(panel);
                into.Tabs.Add(item);
                panel.TabItem = item;
            }
            TabM(ref sar_koli, ref TabControlPanel2, "کلی", TCCheckM);
            TabM(ref sar_mojod, ref TabControlPanel4, "موجود", TCCheckM);
            TabM(ref sar_bargashti, ref TabControlPanel5, "برگشتی", TCCheckM);
            TabM(ref sar_kharjshode, ref TabControlPanel6, "خرج شده", TCCheckM);
            TabM(ref sar_vagozarshode, ref TabControlPanel7, "واگذار شده", TCCheckM);
            TabM(ref sar_naghdshode, ref TabControlPanel8, "نقد شده", TCCheckM);
            TabM(ref sar_batelshode, ref TabControlPanel9, "باطل شده", TCCheckM);
            TabM(ref sar_vosolshode, ref TabControlPanel10, "وصول شده", TCCheckM);
            TabM(ref sar_EntezamiMojod, ref tabControlPanel16, "انتظامی موجود", TCCheckM);
            TabM(ref sar_EntezamiOdat, ref tabControlPanel17, "انتظامی عودت", TCCheckM);

            DGCheckM = new DataGridViewX { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, RightToLeft = RightToLeft.Yes, ContextMenuStrip = CMA, SelectionMode = DataGridViewSelectionMode.FullRowSelect, DataSource = VCheckMBindingSource };
            dgR_Checked = new DataGridViewCheckBoxColumn { HeaderText = "", DataPropertyName = "IsChecked", Width = 30 };
            DGCheckM.Columns.Add(dgR_Checked);
            dgChequeMType = Col(DGCheckM, "نوع", "ChequeType");
            DGCheckM_Number = Col(DGCheckM, "شماره", "Number");
            DgR_DateSh = Col(DGCheckM, "ت سررسید", "DateSh");
            DGR_ReceptionDate = Col(DGCheckM, "ت دریافت", "ReceptionDate");
            dgCheckMStatus = Col(DGCheckM, "وضعیت", "StatusForDisplay");
            tafsilNameDataGridViewTextBoxColumn = Col(DGCheckM, "پردازنده", "TafsilName");
            dgCheckM_DateBargashtORVosol = Col(DGCheckM, "ت برگشت", "DateBargashtOrVosol");
            dgCheckMDateToPlace = Col(DGCheckM, "ت واگذاری", "DateToPlace");
            dgCheckMPlace = Col(DGCheckM, "محل", "Place");
            bankNameDataGridViewTextBoxColumn = Col(DGCheckM, "بانک", "BankName");
            dgR_Price = Col(DGCheckM, "مبلغ", "Price");
            dgR_Price.DefaultCellStyle.Format = "N0";
            dgR_Guid = Col(DGCheckM, "", "Guid", false);
            ReceptionDate = Col(DGCheckM, "", "ReceptionDate", false);
            DgChequeType = Col(DGCheckM, "", "ChequeType", false);
            dgVisitorGuid = Col(DGCheckM, "", "VisitorGuid", false);
            DgR_GuidSanad = Col(DGCheckM, "", "MasterGuid", false);
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();

            FlowLayoutPanel1 = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, RightToLeft = RightToLeft.Yes };
            BTNVagozar = Bt("واگذاری", FlowLayoutPanel1);
            BTNBargasht = Bt("برگشت", FlowLayoutPanel1);
            BTNNaghd = Bt("نقد کردن", FlowLayoutPanel1);
            BTNBatel = Bt("ابطال", FlowLayoutPanel1);
            BTNVosool = Bt("وصول", FlowLayoutPanel1);
            BTNOdatBargashti = Bt("عودت برگشتی", FlowLayoutPanel1);
            BTNOdatKharjShode = Bt("عودت خرج شده", FlowLayoutPanel1);
            BTNBargasht2Ghabl = Bt("برگشتی به قبل", FlowLayoutPanel1);
            BTNVagozar2Mojood = Bt("واگذار شده به موجود", FlowLayoutPanel1);
            BTNNaghd2Mojood = Bt("نقد شده به موجود", FlowLayoutPanel1);
            BTNBatel2Mojood = Bt("باطل شده به موجود", FlowLayoutPanel1);
            BTNVosool2Vagozar = Bt("وصول شده به واگذار شده", FlowLayoutPanel1);
            btnOdatEntezami = Bt("عودت انتظامی", FlowLayoutPanel1);
            btnOdatToMojodEntezami = Bt("عودت به موجود انتظامی", FlowLayoutPanel1);
            BTNPint_FormCheck = Bt("چاپ فرم چک", FlowLayoutPanel1);

            GroupBox1 = new GroupBox { Dock = DockStyle.Bottom, Height = 70, RightToLeft = RightToLeft.Yes };
            var sumM = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            GroupBox1.Controls.Add(sumM);
            Label1 = Lb("انتخاب شده:", sumM); LBLMCountOFSelected = Lb("", sumM);
            Label4 = Lb("مبلغ انتخاب شده:", sumM); LBLMSelectedSum = Lb("", sumM);
            Label6 = Lb("تعداد کل:", sumM); LBLMCountOFAll = Lb("", sumM);
            Label8 = Lb("جمع کل:", sumM); LBLMTotalSum = Lb("", sumM);
            Label17 = Lb("", sumM);
            LBLRas = new LinkLabel { Text = Utilities.GetTranslate("راس"), AutoSize = true };
            sumM.Controls.Add(LBLRas);
            LBLVisitorName = Lb("", sumM);
            grpCheque = new GroupBox { Dock = DockStyle.Right, Width = 360, Text = Utilities.GetTranslate("صیادی") };
            var say = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            grpCheque.Controls.Add(say);
            label2 = Lb("نوع چک:", say); lblChequeType = Lb("", say);
            lblSayadiIdentityTitle = Lb("شناسه صیادی:", say); lblSayadiIdentity = Lb("", say);
            lblSayadiNationalCodeTitle = Lb("کد ملی:", say); lblSayadiNationalCode = Lb("", say);
            lblSayadiNameTitle = Lb("نام:", say); lblSayadiName = Lb("", say);
            lblSayadiRegisteredTitle = Lb("ثبت در سامانه:", say);
            lblSayadiRegistered = new CheckBox { AutoCheck = false, AutoSize = true };
            say.Controls.Add(lblSayadiRegistered);
            GroupBox1.Controls.Add(grpCheque);

            TabControlPanel1.Controls.Add(DGCheckM);
            TabControlPanel1.Controls.Add(TCCheckM);
            TabControlPanel1.Controls.Add(pnlContent);
            TabControlPanel1.Controls.Add(GroupBox3);
            TabControlPanel1.Controls.Add(FlowLayoutPanel1);
            TabControlPanel1.Controls.Add(GroupBox1);

            // ---- issued cheques (SH)
            GroupBox4 = new GroupBox { Dock = DockStyle.Top, Height = 56, Text = Utilities.GetTranslate("جستجو") };
            var barSh = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            GroupBox4.Controls.Add(barSh);
            chbShFromDate = new CheckBox { Text = Utilities.GetTranslate("از تاریخ"), AutoSize = true };
            barSh.Controls.Add(chbShFromDate);
            txtShYear1 = Num(1300, 1500, barSh); txtShMounth1 = Num(1, 12, barSh); txtShDay1 = Num(1, 31, barSh);
            chbShToDate = new CheckBox { Text = Utilities.GetTranslate("تا تاریخ"), AutoSize = true };
            barSh.Controls.Add(chbShToDate);
            txtShYear2 = Num(1300, 1500, barSh); txtShMounth2 = Num(1, 12, barSh); txtShDay2 = Num(1, 31, barSh);
            PictureBox2 = new PictureBox { Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.Zoom };
            TXTCheckSHSearch = new TextBox { Width = 180 };
            chbChequeShSayadiRegistered = new CheckBox { Text = Utilities.GetTranslate("ثبت شده در سامانه صیادی"), AutoSize = true };
            barSh.Controls.AddRange(new Control[] { PictureBox2, TXTCheckSHSearch, chbChequeShSayadiRegistered });
            BTNPrintCheckSH = Bt("چاپ", barSh);

            TCCheckSH = new TabControl { Dock = DockStyle.Top, Height = 28 };
            TabM(ref tabP_All, ref TabControlPanel11, "همه", TCCheckSH);
            TabM(ref tabP_Pardakhti, ref TabControlPanel12, "پرداختنی", TCCheckSH);
            TabM(ref tabP_PardakhtShode, ref TabControlPanel13, "پرداخت شده", TCCheckSH);
            TabM(ref tabP_Bargashti, ref TabControlPanel15, "برگشتی", TCCheckSH);
            TabM(ref tabP_BatelShode, ref TabControlPanel14, "باطل شده", TCCheckSH);
            TabM(ref tabP_Entezami_Pardakhtani, ref tabControlPanel18, "انتظامی پرداختنی", TCCheckSH);
            TabM(ref tabP_Entezami_Odat, ref tabControlPanel19, "انتظامی عودت", TCCheckSH);

            DGCheckSH = new DataGridViewX { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, RightToLeft = RightToLeft.Yes, ContextMenuStrip = CMASH, SelectionMode = DataGridViewSelectionMode.FullRowSelect, DataSource = VCheckSHBindingSource };
            DGCheckSH_Check = new DataGridViewCheckBoxColumn { HeaderText = "", DataPropertyName = "IsChecked", Width = 30 };
            DGCheckSH.Columns.Add(DGCheckSH_Check);
            numberDataGridViewTextBoxColumn = Col(DGCheckSH, "شماره", "Number");
            DateSarresidSh = Col(DGCheckSH, "ت سررسید", "DateSarresidSh");
            pardakhtDateShDataGridViewTextBoxColumn = Col(DGCheckSH, "ت پرداخت", "PardakhtDateSh");
            dgCheckSHStatus = Col(DGCheckSH, "وضعیت", "StatusName");
            TafsilName = Col(DGCheckSH, "گیرنده", "TafsilName");
            bankNameDataGridViewTextBoxColumn1 = Col(DGCheckSH, "بانک", "BankName");
            dgP_Price = Col(DGCheckSH, "مبلغ", "Price");
            dgP_Price.DefaultCellStyle.Format = "N0";
            dgP_Guid = Col(DGCheckSH, "", "Guid", false);
            DGP_Avale2re = new DataGridViewCheckBoxColumn { HeaderText = Utilities.GetTranslate("اول دوره"), DataPropertyName = "Aval2re", ReadOnly = true };
            DGCheckSH.Columns.Add(DGP_Avale2re);
            dgP_Status = Col(DGCheckSH, "", "Status", false);

            FlowLayoutPanel2 = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, RightToLeft = RightToLeft.Yes };
            BTNSHPardakht = Bt("اعلام پرداخت", FlowLayoutPanel2);
            BTNSHEbtal = Bt("ابطال", FlowLayoutPanel2);
            BTNSHBargasht = Bt("برگشت", FlowLayoutPanel2);
            BTNSHPardakhtShode2Pardakhtani = Bt("پرداخت شده به پرداختنی", FlowLayoutPanel2);
            BTNSHBatel2Pardakhtani = Bt("باطل شده به پرداختنی", FlowLayoutPanel2);
            BTNSHBargashty2Pardakhtani = Bt("برگشتی به پرداختنی", FlowLayoutPanel2);
            mnuOdatEntezami_Pardakhtani = Bt("عودت انتظامی", FlowLayoutPanel2);
            mnuOdatToPardakhtani = Bt("عودت به پرداختنی", FlowLayoutPanel2);

            GroupBox2 = new GroupBox { Dock = DockStyle.Bottom, Height = 50, RightToLeft = RightToLeft.Yes };
            var sumSh = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            GroupBox2.Controls.Add(sumSh);
            Label18 = Lb("انتخاب شده:", sumSh); LBLSHCountOFSelected = Lb("", sumSh);
            Label19 = Lb("مبلغ انتخاب شده:", sumSh); LBLSHSelectedSum = Lb("", sumSh);
            Label20 = Lb("تعداد کل:", sumSh); LBLSHCountOFAll = Lb("", sumSh);
            Label21 = Lb("جمع کل:", sumSh); LBLSHSumOFAll = Lb("", sumSh);
            LBLSanadNO = Lb("", sumSh);

            TabControlPanel3.Controls.Add(DGCheckSH);
            TabControlPanel3.Controls.Add(TCCheckSH);
            TabControlPanel3.Controls.Add(GroupBox4);
            TabControlPanel3.Controls.Add(FlowLayoutPanel2);
            TabControlPanel3.Controls.Add(GroupBox2);

            PanelEx1 = new PanelEx { Dock = DockStyle.Fill };
            PanelEx1.Controls.Add(TCCheckKoli);
            PIC = new PictureBox { Visible = false };
            Controls.Add(PanelEx1);
            Controls.Add(MenuStrip1);
            MainMenuStrip = MenuStrip1;

            // ---- form
            Text = Utilities.GetTranslate("مدیریت چک");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            KeyPreview = true;
            ClientSize = new Size(1100, 650);
            StartPosition = FormStartPosition.CenterScreen;

            // ---- handlers the pieces hold
            KeyDown += FRMCheck_KeyDown;
            CMCheckM.Click += CMCheckM_Click;
            TabControlPanel1.Enter += TPCheckA_Enter;
            TabControlPanel3.Enter += TPCheckSH_Enter;
            TCCheckKoli.GotFocus += TCCheckKoli_GotFocus;
            TCCheckKoli.SelectedTabChanged += (s, e) => TCCheckKoli_SelectedIndexChanged(s, e);
            TCCheckM.GotFocus += TCCheckM_GotFocus;
            TCCheckM.SelectedTabChanged += (s, e) => { if (_fullFormLoad) ReloadChequeM(); };
            TCCheckSH.GotFocus += TCCheckSH_GotFocus;
            TCCheckSH.SelectedTabChanged += (s, e) => TCCheckSH_SelectedIndexChanged(s, (EventArgs)e);
            TXTCheckMSearch.LostFocus += TXTCheckMSearch_LostFocus;
            TXTCheckMSearch.TextChanged += (s, e) => { SearchString_ChequeM = TXTCheckMSearch.Text; ReloadChequeM(); };
            TXTCheckSHSearch.TextChanged += (s, e) => { SearchString_ChequeSh = TXTCheckSHSearch.Text; _ = SearchOnCheckShAsync(_ChequeSh_LoadToken?.Token ?? default); };
            picChequeMFilter.Click += (s, e) => AdvanceFilter();
            DGCheckM.CellEnter += DGCheckM_CellEnter;
            DGCheckM.KeyDown += DGCheckM_KeyDown;
            DGCheckM.CellValueChanged += (s, e) => { if (e.ColumnIndex == dgR_Checked.Index) _ = RefreshSelectionListMAsync(default); };
            DGCheckM.CurrentCellDirtyStateChanged += (s, e) => DGCheckM.CommitEdit(DataGridViewDataErrorContexts.Commit);
            DGCheckSH.CellClick += DGCheckSH_CellClick;
            DGCheckSH.CellEnter += DGCheckSH_CellEnter;
            DGCheckSH.KeyDown += DG_KeyDown;
            DGCheckSH.SelectionChanged += DG_SelectionChanged;
            BTNVagozar.Click += BTNVagozar_Click;
            BTNBargasht.Click += BTNBargasht_Click;
            BTNNaghd.Click += BTNNaghd_Click;
            BTNBatel.Click += BTNBatel_Click;
            BTNVosool.Click += BTNVosool_Click;
            BTNOdatBargashti.Click += BTNOdatBargashti_Click;
            BTNBargasht2Ghabl.Click += BTNBargasht2Ghabl_Click;
            BTNVagozar2Mojood.Click += BTNVagozar2Mojood_Click;
            BTNNaghd2Mojood.Click += BTNNaghd2Mojood_Click;
            BTNBatel2Mojood.Click += BTNBatel2Mojood_Click;
            BTNVosool2Vagozar.Click += BTNVosool2Vagozar_Click;
            BTNSHPardakht.Click += RBSHElamePardakht_Click;
            CMPardakhtCheckSH.Click += RBSHElamePardakht_Click;
            BTNSHEbtal.Click += BTNSHEbtal_Click;
            CMEbtalCheckSH.Click += BTNSHEbtal_Click;
            BTNSHBargasht.Click += BTNSHBargasht_Click;
            CMBargashtCheckSH.Click += BTNSHBargasht_Click;
            BTNSHPardakhtShode2Pardakhtani.Click += BTNSHPardakhtShode2Pardakhtani_Click;
            CMPardakhtShode2PardakhtaniCheckSH.Click += BTNSHPardakhtShode2Pardakhtani_Click;
            BTNSHBatel2Pardakhtani.Click += BTNSHBatel2Pardakhtani_Click;
            CMBatelToPardakhtaniCheckSH.Click += BTNSHBatel2Pardakhtani_Click;
            BTNSHBargashty2Pardakhtani.Click += BTNSHBargashty2Pardakhtani_Click;
            CMBargashtyTpPardakhtaniCheckSH.Click += BTNSHBargashty2Pardakhtani_Click;
            CMCheckSHViewSanad.Click += CMCheckSHViewSanad_Click;
            Send_SMS.Click += Send_SMS_Click;
            cmCheckSh_RasGiri.Click += cmCheckSh_RasGiri_Click;
            CMAGirandeInfo.Click += CMAGirandeInfo_Click;
            CMAPardazandeInfo.Click += CMAPardazandeInfo_Click;
            CMAPreviewPardakht.Click += CMAPreviewPardakht_Click;
            CMAPreviewReception.Click += CMAPreviewReception_Click;
            CMSabeghe.Click += CMACheckLog_Click;
            mnuChangeSandouq.Click += mnuChangeSandouq_Click;
            CM_CheckM_SelectAll.Click += (s, e) => TickAllChequeM(_ => true);
            CM_CheckM_DESelectAll.Click += (s, e) => TickAllChequeM(_ => false);
            CM_CheckM_SelectInvert.Click += (s, e) => TickAllChequeM(v => !v);
        }

        /// <summary>
        /// Opens the personal cheques' SMS window (Check/SMS/FRMSSMSSH) for the ticked cheques, or the current one.
        /// </summary>
        private async void Send_SMS_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions here go to WebErrorLog, not Serilog, because an async void handler
                // cannot pass them to a caller.
                var list = await CheckShGetSelectedListAsync();
                // Returns without opening the window when nothing is selected.
                if (list is null || !list.Any())
                    return;
                using (var frm = new AccountingUi.Check.SMS.FRMSSMSSH(ContextGuid, list))
                    frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(Send_SMS_Click));
            }
        }

        private void TickAllChequeM(Func<bool, bool> next)
        {
            // The next function maps each row's current tick to its new one: _ => true ticks all,
            // _ => false clears all, and v => !v inverts, with non-bool cells counted as unticked.
            // The refresh afterwards uses a default token that never cancels.
            foreach (DataGridViewRow row in DGCheckM.Rows)
                row.Cells[dgR_Checked.Index].Value = next(row.Cells[dgR_Checked.Index].Value is bool b && b);
            _ = RefreshSelectionListMAsync(default);
        }
    }
}
