using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PrintV6;
using Serilog;

namespace AccountingUi.Report.Customers.SUMCust;

[DesignerGenerated]
public class FRMSumCustomer : AccountingBaseForm
{
    private DateTime _date1;
    private DateTime _date2;
    private CancellationTokenSource? _loadDataToken = new CancellationTokenSource();
    private CancellationTokenSource? _searchToken = new CancellationTokenSource();
    private RPTCustReportType _type;
    private string? _searchString;
    private IEnumerable<KardexCustomerModel>? _listData;
    private IEnumerable<KardexCustomerModel>? _listDataForDisplay;
    private bool _isDisposed;

    public Guid SelectedGroupGuid { get; private set; }
    public IMenuAccess Access { get; private set; }

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #region FormEvent
    public FRMSumCustomer(string contextGuid, DateTime date1, DateTime date2, RPTCustReportType type, IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            Access = menu;
            DGrid.Initialize(ApllicationSettings.APPSettings.Font, true);
            DGGroup.Initialize(ApllicationSettings.APPSettings.Font, true);
            _type = type;
            _date1 = date1;
            _date2 = date2;
            VisibleDgridColmns();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void VisibleDgridColmns()
    {
        try
        {
            foreach (DataGridViewColumn col in DGrid.Columns)
            {
                if (col.Name.Contains("_" + ((short)_type).ToString() + "_"))
                    col.Visible = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public async void FRMSumCustomer_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (!string.IsNullOrEmpty(TXTName.Text))
                {
                    TXTName.Text = "";
                    return;
                }

                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            var key = new KeyManagment(ContextGuid, this, 0);
            await key.PressAsync(e);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public void FRMSumCustomer_Load(object? sender, EventArgs e)
    {
        try
        {
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(60000);
            CancellationToken token = _loadDataToken.Token;
            new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this, Task.Run(() => LoadDataAsync(token)));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            IEnumerable<KardexCustomerModel>? listDataForDisplay = _listData;
            if (SelectedGroupGuid != Guid.Empty)
                listDataForDisplay = listDataForDisplay?.Where(q => q.GroupGuid == SelectedGroupGuid);
            IEnumerable<string>? words = _searchString == null ? null : PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct();
            foreach (string item in words ?? new List<string>())
            {
                if (string.IsNullOrEmpty(item?.Trim())) continue;
                listDataForDisplay = listDataForDisplay?.Where(x => PacketParser.Text.StringComparisons(x.TafsilCode, item, StringComparison.OrdinalIgnoreCase) ||
                                                    PacketParser.Text.StringComparisons(x.TafsilName, item, StringComparison.OrdinalIgnoreCase));
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            listDataForDisplay = listDataForDisplay?.ToSortableBindingList(token);
            if (IsDisposed || token.IsCancellationRequested) return;

            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    _listDataForDisplay = listDataForDisplay;
                    SpKardexCustomerGardeshBetweenBindingSource.DataSource = _listDataForDisplay;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            await Task.WhenAll(
                Task.Run(() => LoadGroupsAsync(token)),
                Task.Run(async () => _listData = await KardexBusiness.GetAllCustomerGardeshBetweenAsync(ContextGuid, token, _date1, _date2, true)));

            if (token.IsCancellationRequested || IsDisposed) return;
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            CancellationToken t = _searchToken.Token;
            await SearchAsync(t);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    private async Task PreviewCurrentRowAsync()
    {
        try
        {
            DGrid.Focus();
            if (DGrid.RowCount == 0 || DGrid.CurrentRow == null) return;
            int index = DGrid.CurrentRow.Index;
            var tafsilLevelGuid = (Guid)DGrid[DGTafsilGuid.Index, DGrid.CurrentRow.Index].Value;
            DialogResult r = await GardeshReportFilter.ShowFilterAsync(ContextGuid, this, HesabType.Customer, Access, tafsilLevelGuid, true);
            if (r is DialogResult.OK or DialogResult.Yes)
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken t = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this, Task.Run(() => LoadDataAsync(t)));
            }

            DGrid.CurrentCell = DGrid[DG_Name_.Index, index];
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    private async Task LoadGroupsAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            IEnumerable<CusGroupBusiness>? lstGroup = await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Customer, true, true);

            CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var user = await cashier.GetUserAsync();
            if (!user.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas)
                lstGroup = lstGroup?.Where(s => !s.Special);

            if (IsDisposed || token.IsCancellationRequested) return;
            lstGroup = lstGroup?.ToSortableBindingList(token);
            if (IsDisposed || token.IsCancellationRequested) return;

            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    CoustomersgroupBindingSource.DataSource = lstGroup;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    private async Task PrintAsync(ENPrintType p, CancellationToken token = default)
    {
        try
        {
            if (!_listDataForDisplay?.Any() ?? true) return;
            ReportGenerator? report = null;
            switch (_type)
            {
                case RPTCustReportType.TafsilSumGardeshDetailM1:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumGardeshCustomer101, p);
                    break;
                case RPTCustReportType.TafsilDetailM1:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomer104, p);
                    break;
                case RPTCustReportType.TafsilDetailM2:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomer105, p);
                    break;
                case RPTCustReportType.TafsilDetailM3:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomer106, p);
                    break;
                case RPTCustReportType.TafsilDetailM4:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomer107, p);
                    break;
                case RPTCustReportType.TafsilDetailWithOutPacketsM1:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomerPack104, p);
                    break;
                case RPTCustReportType.TafsilDetailWithOutPacketsM2:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomerPack105, p);
                    break;
                case RPTCustReportType.TafsilDetailWithOutPacketsM3:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomerPack106, p);
                    break;
                case RPTCustReportType.TafsilDetailWithOutPacketsM4:
                    report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.RptSumCustomerPack107, p);
                    break;
                default:
                    return;
            }

            if (report == null) return;
            report.ListData = new List<object>();
            foreach (KardexCustomerModel? item in _listDataForDisplay)
                ((List<object>)report.ListData).Add(item);
            await report.PrintAsync(this, token, true);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;

            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;

            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion
    #region ControlEvent
    public async void BTNPrint8c_Click(object sender, EventArgs e)
    {
        await PrintAsync(ENPrintType.A4Printer80mm);
    }
    public async void BTNPrintA4_Click(object sender, EventArgs e)
    {
        await PrintAsync(ENPrintType.A4);
    }
    public async void BTNPrintA5_Click(object sender, EventArgs e)
    {
        await PrintAsync(ENPrintType.A5);
    }
    public void DGGroup_KeyPress(object sender, KeyPressEventArgs e)
    {
        try
        {
            char c = e.KeyChar;
            if (!PacketParser.Text.IsStringOrNumber(e.KeyChar)) return;
            if (DGGroup.RowCount <= 0 || DGGroup.CurrentRow == null) return;
            e.Handled = true;
            int index = DGGroup.CurrentRow.Index;
            for (int i = 0; i <= DGGroup.RowCount - 1; i++)
            {
                index++;
                if (index == DGGroup.RowCount)
                    index = 0;
                if (DGGroup[DG_GrpName.Index, index].Value.ToString().Substring(2, 1) == c.ToString())
                {
                    DGGroup.CurrentCell = DGGroup[DG_GrpName.Index, index];
                    DGGroup.Focus();
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public async void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Return) return;
            e.Handled = true;
            await PreviewCurrentRowAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void DGGroup_CellEnter(object? sender, DataGridViewCellEventArgs e)
    {
        try
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            CancellationToken t = _searchToken.Token;
            new Waiter(PacketParser.Utilities.GetTranslate("جستجو در لیست..."), this, Task.Run(() => SearchAsync(t)));
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }
    private void DGrid_KeyPress(object? sender, KeyPressEventArgs e)
    {
        try
        {
            if (!PacketParser.Text.IsStringOrNumber(e.KeyChar)) return;
            TXTName.Focus();
            TXTName.Text = e.KeyChar.ToString();
            TXTName.SelectionStart = 1;
            e.Handled = true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public void TXTName_GotFocus(object sender, EventArgs e)
    {
        TXTName.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
    }
    public void TXTName_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return | e.KeyCode == Keys.Down)
            DGrid.Focus();
    }
    public void TXTName_LostFocus(object sender, EventArgs e)
    {
        TXTName.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
    }
    public void TXTName_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _searchString = TXTName.Text.FixString().RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,").Trim();
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            CancellationToken t = _searchToken.Token;
            new Waiter(PacketParser.Utilities.GetTranslate("جستجو در لیست..."), this, Task.Run(() => SearchAsync(t)));
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }
    private void CoustomersgroupBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            SelectedGroupGuid = (CoustomersgroupBindingSource.Current as CusGroupBusiness)?.Guid ?? Guid.Empty;
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }
    private void FRMSumCustomer_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(disposing: true);
    }

    #endregion
    #region "Windows Form Designer generated code "
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle28 = new System.Windows.Forms.DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingUi.Report.Customers.SUMCust.FRMSumCustomer));
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.SpKardexCustomerGardeshBetweenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.TXTName = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.BTNPrintA4 = new System.Windows.Forms.Button();
            this.BTNPrintA5 = new System.Windows.Forms.Button();
            this.BTNPrint8c = new System.Windows.Forms.Button();
            this.DGGroup = new System.Windows.Forms.DataGridView();
            this.CoustomersgroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DG_Code_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGTafsilGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGGuidGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Name_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SD_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SSD_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SD_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SD_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SD_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SD_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SSD_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_KhorojQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG2_SD_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG2_SD_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_DD_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_KhorojQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ED_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Khoroj_QT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_RemQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_GrpGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_GrpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpecialDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.StatusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.MoeinDefaultGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpKardexCustomerGardeshBetweenBindingSource)).BeginInit();
            this.GroupBox2.SuspendLayout();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CoustomersgroupBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_Code_,
            this.DGTafsilGuid,
            this.DGGuidGroup,
            this.DG_Name_,
            this.DG_SD_SellSum_105_,
            this.DG_SSD_SellQT_104_,
            this.DG_DD_SellSum_105_,
            this.DG_DD_SellQT_104_,
            this.DG_SD_BBuyQT_110_,
            this.DG_SD_BBuySum_111_,
            this.DG_SD_BSellQT_108_,
            this.DG_SD_BSellSum_109_,
            this.DG_DD_Debit_103_,
            this.DG_DD_Credit_103_,
            this.DG_SSD_Sood_101_,
            this.DG_DD_Sood_101_,
            this.DG_DD_VorodQT_102_,
            this.DG_DD_KhorojQT_102_,
            this.DG2_SD_BuyQT_106_,
            this.DG2_SD_BuyPrice_107_,
            this.DG_DD_BuyQT_106_,
            this.DG_DD_BuyPrice_107_,
            this.DG_DD_BBuyQT_110_,
            this.DG_DD_BBuySum_111_,
            this.DG_DD_BSellQT_108_,
            this.DG_DD_BSellSum_109_,
            this.DG_ED_Debit_103_,
            this.DG_ED_Credit_103_,
            this.DG_ED_Sood_101_,
            this.DG_ED_VorodQT_102_,
            this.DG_ED_KhorojQT_102_,
            this.DG_ED_BuyQT_106_,
            this.DG_ED_BuyPrice_107_,
            this.DG_ED_SellQT_104_,
            this.DG_ED_SellSum_105_,
            this.DG_ED_BBuyQT_110_,
            this.DG_ED_BBuySum_111_,
            this.DG_ED_BSellQT_108_,
            this.DG_ED_BSellSum_109_,
            this.DG_VorodQT_102_,
            this.DG_Khoroj_QT_102_,
            this.DG_RemQT_102_,
            this.DG_Debit_103_,
            this.DG_Credit_103_,
            this.DG_Sood_101_,
            this.DG_BuyQT_106_,
            this.DG_BuyPrice_107_,
            this.DG_SellQT_104_,
            this.DG_SellSum_105_,
            this.DG_BBuyQT_110_,
            this.DG_BBuySum_111_,
            this.DG_BSellQT_108_,
            this.DG_BSellSum_109_});
            this.DGrid.DataSource = this.SpKardexCustomerGardeshBetweenBindingSource;
            this.DGrid.Location = new System.Drawing.Point(14, 85);
            this.DGrid.Margin = new System.Windows.Forms.Padding(4);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.RowTemplate.Height = 30;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(844, 386);
            this.DGrid.StandardTab = true;
            this.DGrid.TabIndex = 2;
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            // 
            // SpKardexCustomerGardeshBetweenBindingSource
            // 
            this.SpKardexCustomerGardeshBetweenBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.KardexCustomerModel);
            // 
            // GroupBox2
            // 
            this.GroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBox2.Controls.Add(this.BTNPrintA4);
            this.GroupBox2.Controls.Add(this.BTNPrintA5);
            this.GroupBox2.Controls.Add(this.BTNPrint8c);
            this.GroupBox2.Controls.Add(this.Panel2);
            this.GroupBox2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.GroupBox2.Location = new System.Drawing.Point(14, 12);
            this.GroupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.GroupBox2.Size = new System.Drawing.Size(1009, 66);
            this.GroupBox2.TabIndex = 41;
            this.GroupBox2.TabStop = false;
            // 
            // Panel2
            // 
            this.Panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel2.Controls.Add(this.TXTName);
            this.Panel2.Controls.Add(this.Label2);
            this.Panel2.Location = new System.Drawing.Point(357, 19);
            this.Panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(645, 32);
            this.Panel2.TabIndex = 49;
            // 
            // TXTName
            // 
            this.TXTName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTName.Location = new System.Drawing.Point(4, 5);
            this.TXTName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new System.Drawing.Size(564, 21);
            this.TXTName.TabIndex = 44;
            this.TXTName.TextChanged += new System.EventHandler(this.TXTName_TextChanged);
            this.TXTName.GotFocus += new System.EventHandler(this.TXTName_GotFocus);
            this.TXTName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTName_KeyDown);
            this.TXTName.LostFocus += new System.EventHandler(this.TXTName_LostFocus);
            // 
            // Label2
            // 
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Label2.BackColor = System.Drawing.Color.Transparent;
            this.Label2.Location = new System.Drawing.Point(575, 4);
            this.Label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(66, 20);
            this.Label2.TabIndex = 45;
            this.Label2.Text = "[جستجو: ]";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNPrintA4
            // 
            this.BTNPrintA4.Location = new System.Drawing.Point(240, 19);
            this.BTNPrintA4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNPrintA4.Name = "BTNPrintA4";
            this.BTNPrintA4.Size = new System.Drawing.Size(110, 32);
            this.BTNPrintA4.TabIndex = 51;
            this.BTNPrintA4.Text = "A4";
            this.BTNPrintA4.UseVisualStyleBackColor = true;
            this.BTNPrintA4.Click += new System.EventHandler(this.BTNPrintA4_Click);
            // 
            // BTNPrintA5
            // 
            this.BTNPrintA5.Location = new System.Drawing.Point(124, 19);
            this.BTNPrintA5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNPrintA5.Name = "BTNPrintA5";
            this.BTNPrintA5.Size = new System.Drawing.Size(110, 32);
            this.BTNPrintA5.TabIndex = 52;
            this.BTNPrintA5.Text = "A5";
            this.BTNPrintA5.UseVisualStyleBackColor = true;
            this.BTNPrintA5.Click += new System.EventHandler(this.BTNPrintA5_Click);
            // 
            // BTNPrint8c
            // 
            this.BTNPrint8c.Location = new System.Drawing.Point(7, 19);
            this.BTNPrint8c.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNPrint8c.Name = "BTNPrint8c";
            this.BTNPrint8c.Size = new System.Drawing.Size(110, 32);
            this.BTNPrint8c.TabIndex = 50;
            this.BTNPrint8c.Text = "[حرارتی 8 سانت]";
            this.BTNPrint8c.UseVisualStyleBackColor = true;
            this.BTNPrint8c.Click += new System.EventHandler(this.BTNPrint8c_Click);
            // 
            // DGGroup
            // 
            this.DGGroup.AllowUserToAddRows = false;
            this.DGGroup.AllowUserToDeleteRows = false;
            this.DGGroup.AllowUserToResizeRows = false;
            dataGridViewCellStyle28.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGGroup.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle28;
            this.DGGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGGroup.AutoGenerateColumns = false;
            this.DGGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_GrpGuid,
            this.DG_GrpName,
            this.SpecialDataGridViewCheckBoxColumn,
            this.StatusDataGridViewCheckBoxColumn,
            this.MoeinDefaultGuidDataGridViewTextBoxColumn});
            this.DGGroup.DataSource = this.CoustomersgroupBindingSource;
            this.DGGroup.Location = new System.Drawing.Point(864, 85);
            this.DGGroup.Margin = new System.Windows.Forms.Padding(4);
            this.DGGroup.Name = "DGGroup";
            this.DGGroup.ReadOnly = true;
            this.DGGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGGroup.RowHeadersVisible = false;
            this.DGGroup.RowTemplate.Height = 30;
            this.DGGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGGroup.Size = new System.Drawing.Size(159, 386);
            this.DGGroup.StandardTab = true;
            this.DGGroup.TabIndex = 42;
            this.DGGroup.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGGroup_CellEnter);
            this.DGGroup.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGGroup_KeyPress);
            // 
            // CoustomersgroupBindingSource
            // 
            this.CoustomersgroupBindingSource.DataSource = typeof(EntityCache.Business.CusGroupBusiness);
            this.CoustomersgroupBindingSource.CurrentChanged += new System.EventHandler(this.CoustomersgroupBindingSource_CurrentChanged);
            // 
            // DG_Code_
            // 
            this.DG_Code_.DataPropertyName = "TafsilCode";
            this.DG_Code_.HeaderText = "[کد طرف حساب]";
            this.DG_Code_.Name = "DG_Code_";
            this.DG_Code_.ReadOnly = true;
            // 
            // DGTafsilGuid
            // 
            this.DGTafsilGuid.DataPropertyName = "TafsilGuid";
            this.DGTafsilGuid.HeaderText = "TafsilGuid";
            this.DGTafsilGuid.Name = "DGTafsilGuid";
            this.DGTafsilGuid.ReadOnly = true;
            this.DGTafsilGuid.Visible = false;
            // 
            // DGGuidGroup
            // 
            this.DGGuidGroup.DataPropertyName = "GroupGuid";
            this.DGGuidGroup.HeaderText = "GroupGuid";
            this.DGGuidGroup.Name = "DGGuidGroup";
            this.DGGuidGroup.ReadOnly = true;
            this.DGGuidGroup.Visible = false;
            // 
            // DG_Name_
            // 
            this.DG_Name_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DG_Name_.DataPropertyName = "TafsilName";
            this.DG_Name_.HeaderText = "[نام طرف حساب]";
            this.DG_Name_.Name = "DG_Name_";
            this.DG_Name_.ReadOnly = true;
            // 
            // DG_SD_SellSum_105_
            // 
            this.DG_SD_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SD_SellSum_105_.DataPropertyName = "PreSellSum";
            dataGridViewCellStyle2.Format = "N0";
            this.DG_SD_SellSum_105_.DefaultCellStyle = dataGridViewCellStyle2;
            this.DG_SD_SellSum_105_.HeaderText = "[مبلغ فروش ا.د]";
            this.DG_SD_SellSum_105_.Name = "DG_SD_SellSum_105_";
            this.DG_SD_SellSum_105_.ReadOnly = true;
            this.DG_SD_SellSum_105_.Visible = false;
            // 
            // DG_SSD_SellQT_104_
            // 
            this.DG_SSD_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SSD_SellQT_104_.DataPropertyName = "PreSellQt";
            this.DG_SSD_SellQT_104_.HeaderText = "[مقدار فروش ا.د]";
            this.DG_SSD_SellQT_104_.Name = "DG_SSD_SellQT_104_";
            this.DG_SSD_SellQT_104_.ReadOnly = true;
            this.DG_SSD_SellQT_104_.Visible = false;
            // 
            // DG_DD_SellSum_105_
            // 
            this.DG_DD_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_SellSum_105_.DataPropertyName = "BetweenSellSum";
            dataGridViewCellStyle3.Format = "N0";
            this.DG_DD_SellSum_105_.DefaultCellStyle = dataGridViewCellStyle3;
            this.DG_DD_SellSum_105_.HeaderText = "[مبلغ فروش ط.د]";
            this.DG_DD_SellSum_105_.Name = "DG_DD_SellSum_105_";
            this.DG_DD_SellSum_105_.ReadOnly = true;
            this.DG_DD_SellSum_105_.Visible = false;
            // 
            // DG_DD_SellQT_104_
            // 
            this.DG_DD_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_SellQT_104_.DataPropertyName = "BetweenSellQt";
            this.DG_DD_SellQT_104_.HeaderText = "[مقدار فروش ط.د]";
            this.DG_DD_SellQT_104_.Name = "DG_DD_SellQT_104_";
            this.DG_DD_SellQT_104_.ReadOnly = true;
            this.DG_DD_SellQT_104_.Visible = false;
            // 
            // DG_SD_BBuyQT_110_
            // 
            this.DG_SD_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SD_BBuyQT_110_.DataPropertyName = "PreBackBuyQt";
            this.DG_SD_BBuyQT_110_.HeaderText = "[مقدار ب خرید ا.د]";
            this.DG_SD_BBuyQT_110_.Name = "DG_SD_BBuyQT_110_";
            this.DG_SD_BBuyQT_110_.ReadOnly = true;
            this.DG_SD_BBuyQT_110_.Visible = false;
            // 
            // DG_SD_BBuySum_111_
            // 
            this.DG_SD_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SD_BBuySum_111_.DataPropertyName = "PreBackBuySum";
            dataGridViewCellStyle4.Format = "N0";
            this.DG_SD_BBuySum_111_.DefaultCellStyle = dataGridViewCellStyle4;
            this.DG_SD_BBuySum_111_.HeaderText = "[مبلغ ب خرید ا.د]";
            this.DG_SD_BBuySum_111_.Name = "DG_SD_BBuySum_111_";
            this.DG_SD_BBuySum_111_.ReadOnly = true;
            this.DG_SD_BBuySum_111_.Visible = false;
            // 
            // DG_SD_BSellQT_108_
            // 
            this.DG_SD_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SD_BSellQT_108_.DataPropertyName = "PreBackSellQt";
            this.DG_SD_BSellQT_108_.HeaderText = "[مقدار ب فروش ا.د]";
            this.DG_SD_BSellQT_108_.Name = "DG_SD_BSellQT_108_";
            this.DG_SD_BSellQT_108_.ReadOnly = true;
            this.DG_SD_BSellQT_108_.Visible = false;
            // 
            // DG_SD_BSellSum_109_
            // 
            this.DG_SD_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SD_BSellSum_109_.DataPropertyName = "PreBackSellSum";
            dataGridViewCellStyle5.Format = "N0";
            this.DG_SD_BSellSum_109_.DefaultCellStyle = dataGridViewCellStyle5;
            this.DG_SD_BSellSum_109_.HeaderText = "[مبلغ ب فروش ا.د]";
            this.DG_SD_BSellSum_109_.Name = "DG_SD_BSellSum_109_";
            this.DG_SD_BSellSum_109_.ReadOnly = true;
            this.DG_SD_BSellSum_109_.Visible = false;
            // 
            // DG_DD_Debit_103_
            // 
            this.DG_DD_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_Debit_103_.DataPropertyName = "BetweenDebit";
            dataGridViewCellStyle6.Format = "N0";
            this.DG_DD_Debit_103_.DefaultCellStyle = dataGridViewCellStyle6;
            this.DG_DD_Debit_103_.HeaderText = "[گردش بد ط..د]";
            this.DG_DD_Debit_103_.Name = "DG_DD_Debit_103_";
            this.DG_DD_Debit_103_.ReadOnly = true;
            this.DG_DD_Debit_103_.Visible = false;
            // 
            // DG_DD_Credit_103_
            // 
            this.DG_DD_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_Credit_103_.DataPropertyName = "BetweenCredit";
            dataGridViewCellStyle7.Format = "N0";
            this.DG_DD_Credit_103_.DefaultCellStyle = dataGridViewCellStyle7;
            this.DG_DD_Credit_103_.HeaderText = "[گردش بس ط.د]";
            this.DG_DD_Credit_103_.Name = "DG_DD_Credit_103_";
            this.DG_DD_Credit_103_.ReadOnly = true;
            this.DG_DD_Credit_103_.Visible = false;
            // 
            // DG_SSD_Sood_101_
            // 
            this.DG_SSD_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SSD_Sood_101_.DataPropertyName = "PreSood";
            dataGridViewCellStyle8.Format = "N0";
            this.DG_SSD_Sood_101_.DefaultCellStyle = dataGridViewCellStyle8;
            this.DG_SSD_Sood_101_.HeaderText = "[سود ا.د]";
            this.DG_SSD_Sood_101_.Name = "DG_SSD_Sood_101_";
            this.DG_SSD_Sood_101_.ReadOnly = true;
            this.DG_SSD_Sood_101_.Visible = false;
            // 
            // DG_DD_Sood_101_
            // 
            this.DG_DD_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_Sood_101_.DataPropertyName = "BetweenSood";
            dataGridViewCellStyle9.Format = "N0";
            this.DG_DD_Sood_101_.DefaultCellStyle = dataGridViewCellStyle9;
            this.DG_DD_Sood_101_.HeaderText = "[سود ط.د]";
            this.DG_DD_Sood_101_.Name = "DG_DD_Sood_101_";
            this.DG_DD_Sood_101_.ReadOnly = true;
            this.DG_DD_Sood_101_.Visible = false;
            // 
            // DG_DD_VorodQT_102_
            // 
            this.DG_DD_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_VorodQT_102_.DataPropertyName = "BetweenVorodQt";
            this.DG_DD_VorodQT_102_.HeaderText = "[مقدار ورود ط.د]";
            this.DG_DD_VorodQT_102_.Name = "DG_DD_VorodQT_102_";
            this.DG_DD_VorodQT_102_.ReadOnly = true;
            this.DG_DD_VorodQT_102_.Visible = false;
            // 
            // DG_DD_KhorojQT_102_
            // 
            this.DG_DD_KhorojQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_KhorojQT_102_.DataPropertyName = "BetweenKhorojQt";
            this.DG_DD_KhorojQT_102_.HeaderText = "[مقدار خروج ط.د]";
            this.DG_DD_KhorojQT_102_.Name = "DG_DD_KhorojQT_102_";
            this.DG_DD_KhorojQT_102_.ReadOnly = true;
            this.DG_DD_KhorojQT_102_.Visible = false;
            // 
            // DG2_SD_BuyQT_106_
            // 
            this.DG2_SD_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG2_SD_BuyQT_106_.DataPropertyName = "PreBuyQt";
            this.DG2_SD_BuyQT_106_.HeaderText = "[مقدار خرید ا.د]";
            this.DG2_SD_BuyQT_106_.Name = "DG2_SD_BuyQT_106_";
            this.DG2_SD_BuyQT_106_.ReadOnly = true;
            this.DG2_SD_BuyQT_106_.Visible = false;
            // 
            // DG2_SD_BuyPrice_107_
            // 
            this.DG2_SD_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG2_SD_BuyPrice_107_.DataPropertyName = "PreBuySum";
            dataGridViewCellStyle10.Format = "N0";
            this.DG2_SD_BuyPrice_107_.DefaultCellStyle = dataGridViewCellStyle10;
            this.DG2_SD_BuyPrice_107_.HeaderText = "[مبلغ خرید ا.د]";
            this.DG2_SD_BuyPrice_107_.Name = "DG2_SD_BuyPrice_107_";
            this.DG2_SD_BuyPrice_107_.ReadOnly = true;
            this.DG2_SD_BuyPrice_107_.Visible = false;
            // 
            // DG_DD_BuyQT_106_
            // 
            this.DG_DD_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BuyQT_106_.DataPropertyName = "BetweenBuyQt";
            this.DG_DD_BuyQT_106_.HeaderText = "[مقدار خرید ط.د]";
            this.DG_DD_BuyQT_106_.Name = "DG_DD_BuyQT_106_";
            this.DG_DD_BuyQT_106_.ReadOnly = true;
            this.DG_DD_BuyQT_106_.Visible = false;
            // 
            // DG_DD_BuyPrice_107_
            // 
            this.DG_DD_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BuyPrice_107_.DataPropertyName = "BetweenBuySum";
            dataGridViewCellStyle11.Format = "N0";
            this.DG_DD_BuyPrice_107_.DefaultCellStyle = dataGridViewCellStyle11;
            this.DG_DD_BuyPrice_107_.HeaderText = "[مبلغ خرید ط.د]";
            this.DG_DD_BuyPrice_107_.Name = "DG_DD_BuyPrice_107_";
            this.DG_DD_BuyPrice_107_.ReadOnly = true;
            this.DG_DD_BuyPrice_107_.Visible = false;
            // 
            // DG_DD_BBuyQT_110_
            // 
            this.DG_DD_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BBuyQT_110_.DataPropertyName = "BetweenBackBuyQt";
            this.DG_DD_BBuyQT_110_.HeaderText = "[مقدار ب خرید ط.د]";
            this.DG_DD_BBuyQT_110_.Name = "DG_DD_BBuyQT_110_";
            this.DG_DD_BBuyQT_110_.ReadOnly = true;
            this.DG_DD_BBuyQT_110_.Visible = false;
            // 
            // DG_DD_BBuySum_111_
            // 
            this.DG_DD_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BBuySum_111_.DataPropertyName = "BetweenBackBuySum";
            dataGridViewCellStyle12.Format = "N0";
            this.DG_DD_BBuySum_111_.DefaultCellStyle = dataGridViewCellStyle12;
            this.DG_DD_BBuySum_111_.HeaderText = "[مبلغ ب خرید ط.د]";
            this.DG_DD_BBuySum_111_.Name = "DG_DD_BBuySum_111_";
            this.DG_DD_BBuySum_111_.ReadOnly = true;
            this.DG_DD_BBuySum_111_.Visible = false;
            // 
            // DG_DD_BSellQT_108_
            // 
            this.DG_DD_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BSellQT_108_.DataPropertyName = "BetweenBackSellQt";
            this.DG_DD_BSellQT_108_.HeaderText = "[مقدار ب فروش ط.د]";
            this.DG_DD_BSellQT_108_.Name = "DG_DD_BSellQT_108_";
            this.DG_DD_BSellQT_108_.ReadOnly = true;
            this.DG_DD_BSellQT_108_.Visible = false;
            // 
            // DG_DD_BSellSum_109_
            // 
            this.DG_DD_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_DD_BSellSum_109_.DataPropertyName = "BetweenBackSellSum";
            dataGridViewCellStyle13.Format = "N0";
            this.DG_DD_BSellSum_109_.DefaultCellStyle = dataGridViewCellStyle13;
            this.DG_DD_BSellSum_109_.HeaderText = "[مقدار ب فروش ط.د]";
            this.DG_DD_BSellSum_109_.Name = "DG_DD_BSellSum_109_";
            this.DG_DD_BSellSum_109_.ReadOnly = true;
            this.DG_DD_BSellSum_109_.Visible = false;
            // 
            // DG_ED_Debit_103_
            // 
            this.DG_ED_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_Debit_103_.DataPropertyName = "AfterDebit";
            dataGridViewCellStyle14.Format = "N0";
            this.DG_ED_Debit_103_.DefaultCellStyle = dataGridViewCellStyle14;
            this.DG_ED_Debit_103_.HeaderText = "[گردش بد پ.د]";
            this.DG_ED_Debit_103_.Name = "DG_ED_Debit_103_";
            this.DG_ED_Debit_103_.ReadOnly = true;
            this.DG_ED_Debit_103_.Visible = false;
            // 
            // DG_ED_Credit_103_
            // 
            this.DG_ED_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_Credit_103_.DataPropertyName = "AfterCredit";
            dataGridViewCellStyle15.Format = "N0";
            this.DG_ED_Credit_103_.DefaultCellStyle = dataGridViewCellStyle15;
            this.DG_ED_Credit_103_.HeaderText = "[گردش بس پ.د]";
            this.DG_ED_Credit_103_.Name = "DG_ED_Credit_103_";
            this.DG_ED_Credit_103_.ReadOnly = true;
            this.DG_ED_Credit_103_.Visible = false;
            // 
            // DG_ED_Sood_101_
            // 
            this.DG_ED_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_Sood_101_.DataPropertyName = "AfterSood";
            dataGridViewCellStyle16.Format = "N0";
            this.DG_ED_Sood_101_.DefaultCellStyle = dataGridViewCellStyle16;
            this.DG_ED_Sood_101_.HeaderText = "[سود پ.د]";
            this.DG_ED_Sood_101_.Name = "DG_ED_Sood_101_";
            this.DG_ED_Sood_101_.ReadOnly = true;
            this.DG_ED_Sood_101_.Visible = false;
            // 
            // DG_ED_VorodQT_102_
            // 
            this.DG_ED_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_VorodQT_102_.DataPropertyName = "AfterVorodQt";
            this.DG_ED_VorodQT_102_.HeaderText = "[مقدار ورود پ.د]";
            this.DG_ED_VorodQT_102_.Name = "DG_ED_VorodQT_102_";
            this.DG_ED_VorodQT_102_.ReadOnly = true;
            this.DG_ED_VorodQT_102_.Visible = false;
            // 
            // DG_ED_KhorojQT_102_
            // 
            this.DG_ED_KhorojQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_KhorojQT_102_.DataPropertyName = "AfterKhorojQt";
            this.DG_ED_KhorojQT_102_.HeaderText = "[مقدار خروج پ.د]";
            this.DG_ED_KhorojQT_102_.Name = "DG_ED_KhorojQT_102_";
            this.DG_ED_KhorojQT_102_.ReadOnly = true;
            this.DG_ED_KhorojQT_102_.Visible = false;
            // 
            // DG_ED_BuyQT_106_
            // 
            this.DG_ED_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BuyQT_106_.DataPropertyName = "AfterBuyQt";
            this.DG_ED_BuyQT_106_.HeaderText = "[مقدار خرید پ.د]";
            this.DG_ED_BuyQT_106_.Name = "DG_ED_BuyQT_106_";
            this.DG_ED_BuyQT_106_.ReadOnly = true;
            this.DG_ED_BuyQT_106_.Visible = false;
            // 
            // DG_ED_BuyPrice_107_
            // 
            this.DG_ED_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BuyPrice_107_.DataPropertyName = "AfterBuySum";
            dataGridViewCellStyle17.Format = "N0";
            this.DG_ED_BuyPrice_107_.DefaultCellStyle = dataGridViewCellStyle17;
            this.DG_ED_BuyPrice_107_.HeaderText = "[مبلغ خرید پ.د]";
            this.DG_ED_BuyPrice_107_.Name = "DG_ED_BuyPrice_107_";
            this.DG_ED_BuyPrice_107_.ReadOnly = true;
            this.DG_ED_BuyPrice_107_.Visible = false;
            // 
            // DG_ED_SellQT_104_
            // 
            this.DG_ED_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_SellQT_104_.DataPropertyName = "AfterSellQt";
            this.DG_ED_SellQT_104_.HeaderText = "[مقدار فروش پ.د]";
            this.DG_ED_SellQT_104_.Name = "DG_ED_SellQT_104_";
            this.DG_ED_SellQT_104_.ReadOnly = true;
            this.DG_ED_SellQT_104_.Visible = false;
            // 
            // DG_ED_SellSum_105_
            // 
            this.DG_ED_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_SellSum_105_.DataPropertyName = "AfterSellSum";
            dataGridViewCellStyle18.Format = "N0";
            this.DG_ED_SellSum_105_.DefaultCellStyle = dataGridViewCellStyle18;
            this.DG_ED_SellSum_105_.HeaderText = "[مبلغ فروش پ.د]";
            this.DG_ED_SellSum_105_.Name = "DG_ED_SellSum_105_";
            this.DG_ED_SellSum_105_.ReadOnly = true;
            this.DG_ED_SellSum_105_.Visible = false;
            // 
            // DG_ED_BBuyQT_110_
            // 
            this.DG_ED_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BBuyQT_110_.DataPropertyName = "AfterBackBuyQt";
            this.DG_ED_BBuyQT_110_.HeaderText = "[مقدار ب خرید پ.د]";
            this.DG_ED_BBuyQT_110_.Name = "DG_ED_BBuyQT_110_";
            this.DG_ED_BBuyQT_110_.ReadOnly = true;
            this.DG_ED_BBuyQT_110_.Visible = false;
            // 
            // DG_ED_BBuySum_111_
            // 
            this.DG_ED_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BBuySum_111_.DataPropertyName = "AfterBackBuySum";
            dataGridViewCellStyle19.Format = "N0";
            this.DG_ED_BBuySum_111_.DefaultCellStyle = dataGridViewCellStyle19;
            this.DG_ED_BBuySum_111_.HeaderText = "[مبلغ ب خرید پ.د]";
            this.DG_ED_BBuySum_111_.Name = "DG_ED_BBuySum_111_";
            this.DG_ED_BBuySum_111_.ReadOnly = true;
            this.DG_ED_BBuySum_111_.Visible = false;
            // 
            // DG_ED_BSellQT_108_
            // 
            this.DG_ED_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BSellQT_108_.DataPropertyName = "AfterBackSellQt";
            this.DG_ED_BSellQT_108_.HeaderText = "[مقدار ب فروش پ.د]";
            this.DG_ED_BSellQT_108_.Name = "DG_ED_BSellQT_108_";
            this.DG_ED_BSellQT_108_.ReadOnly = true;
            this.DG_ED_BSellQT_108_.Visible = false;
            // 
            // DG_ED_BSellSum_109_
            // 
            this.DG_ED_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ED_BSellSum_109_.DataPropertyName = "AfterBackSellSum";
            dataGridViewCellStyle20.Format = "N0";
            this.DG_ED_BSellSum_109_.DefaultCellStyle = dataGridViewCellStyle20;
            this.DG_ED_BSellSum_109_.HeaderText = "[مبلغ ب فروش پ.د]";
            this.DG_ED_BSellSum_109_.Name = "DG_ED_BSellSum_109_";
            this.DG_ED_BSellSum_109_.ReadOnly = true;
            this.DG_ED_BSellSum_109_.Visible = false;
            // 
            // DG_VorodQT_102_
            // 
            this.DG_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_VorodQT_102_.DataPropertyName = "VorodQt";
            this.DG_VorodQT_102_.HeaderText = "[مقدار ورود]";
            this.DG_VorodQT_102_.Name = "DG_VorodQT_102_";
            this.DG_VorodQT_102_.ReadOnly = true;
            this.DG_VorodQT_102_.Visible = false;
            // 
            // DG_Khoroj_QT_102_
            // 
            this.DG_Khoroj_QT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Khoroj_QT_102_.DataPropertyName = "KhorojQt";
            this.DG_Khoroj_QT_102_.HeaderText = "[مقدار خروج]";
            this.DG_Khoroj_QT_102_.Name = "DG_Khoroj_QT_102_";
            this.DG_Khoroj_QT_102_.ReadOnly = true;
            this.DG_Khoroj_QT_102_.Visible = false;
            // 
            // DG_RemQT_102_
            // 
            this.DG_RemQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_RemQT_102_.DataPropertyName = "RemQt";
            this.DG_RemQT_102_.HeaderText = "[مقدار باقیمانده]";
            this.DG_RemQT_102_.Name = "DG_RemQT_102_";
            this.DG_RemQT_102_.ReadOnly = true;
            this.DG_RemQT_102_.Visible = false;
            // 
            // DG_Debit_103_
            // 
            this.DG_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Debit_103_.DataPropertyName = "Debit";
            dataGridViewCellStyle21.Format = "N0";
            this.DG_Debit_103_.DefaultCellStyle = dataGridViewCellStyle21;
            this.DG_Debit_103_.HeaderText = "[گردش بدهکار]";
            this.DG_Debit_103_.Name = "DG_Debit_103_";
            this.DG_Debit_103_.ReadOnly = true;
            this.DG_Debit_103_.Visible = false;
            // 
            // DG_Credit_103_
            // 
            this.DG_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Credit_103_.DataPropertyName = "Credit";
            dataGridViewCellStyle22.Format = "N0";
            this.DG_Credit_103_.DefaultCellStyle = dataGridViewCellStyle22;
            this.DG_Credit_103_.HeaderText = "[گردش بستانکار]";
            this.DG_Credit_103_.Name = "DG_Credit_103_";
            this.DG_Credit_103_.ReadOnly = true;
            this.DG_Credit_103_.Visible = false;
            // 
            // DG_Sood_101_
            // 
            this.DG_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Sood_101_.DataPropertyName = "Sood";
            dataGridViewCellStyle23.Format = "N0";
            this.DG_Sood_101_.DefaultCellStyle = dataGridViewCellStyle23;
            this.DG_Sood_101_.HeaderText = "[سود]";
            this.DG_Sood_101_.Name = "DG_Sood_101_";
            this.DG_Sood_101_.ReadOnly = true;
            this.DG_Sood_101_.Visible = false;
            // 
            // DG_BuyQT_106_
            // 
            this.DG_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BuyQT_106_.DataPropertyName = "BuyQt";
            this.DG_BuyQT_106_.HeaderText = "[مقدار خرید]";
            this.DG_BuyQT_106_.Name = "DG_BuyQT_106_";
            this.DG_BuyQT_106_.ReadOnly = true;
            this.DG_BuyQT_106_.Visible = false;
            // 
            // DG_BuyPrice_107_
            // 
            this.DG_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BuyPrice_107_.DataPropertyName = "BuySum";
            dataGridViewCellStyle24.Format = "N0";
            this.DG_BuyPrice_107_.DefaultCellStyle = dataGridViewCellStyle24;
            this.DG_BuyPrice_107_.HeaderText = "[مبلغ خرید]";
            this.DG_BuyPrice_107_.Name = "DG_BuyPrice_107_";
            this.DG_BuyPrice_107_.ReadOnly = true;
            this.DG_BuyPrice_107_.Visible = false;
            // 
            // DG_SellQT_104_
            // 
            this.DG_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SellQT_104_.DataPropertyName = "SellQt";
            this.DG_SellQT_104_.HeaderText = "[مقدار فروش]";
            this.DG_SellQT_104_.Name = "DG_SellQT_104_";
            this.DG_SellQT_104_.ReadOnly = true;
            this.DG_SellQT_104_.Visible = false;
            // 
            // DG_SellSum_105_
            // 
            this.DG_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_SellSum_105_.DataPropertyName = "SellSum";
            dataGridViewCellStyle25.Format = "N0";
            this.DG_SellSum_105_.DefaultCellStyle = dataGridViewCellStyle25;
            this.DG_SellSum_105_.HeaderText = "[مبلغ فروش]";
            this.DG_SellSum_105_.Name = "DG_SellSum_105_";
            this.DG_SellSum_105_.ReadOnly = true;
            this.DG_SellSum_105_.Visible = false;
            // 
            // DG_BBuyQT_110_
            // 
            this.DG_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BBuyQT_110_.DataPropertyName = "BackBuyQt";
            this.DG_BBuyQT_110_.HeaderText = "[مقدار ب خرید]";
            this.DG_BBuyQT_110_.Name = "DG_BBuyQT_110_";
            this.DG_BBuyQT_110_.ReadOnly = true;
            this.DG_BBuyQT_110_.Visible = false;
            // 
            // DG_BBuySum_111_
            // 
            this.DG_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BBuySum_111_.DataPropertyName = "BackBuySum";
            dataGridViewCellStyle26.Format = "N0";
            this.DG_BBuySum_111_.DefaultCellStyle = dataGridViewCellStyle26;
            this.DG_BBuySum_111_.HeaderText = "[مبلغ ب خرید]";
            this.DG_BBuySum_111_.Name = "DG_BBuySum_111_";
            this.DG_BBuySum_111_.ReadOnly = true;
            this.DG_BBuySum_111_.Visible = false;
            // 
            // DG_BSellQT_108_
            // 
            this.DG_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BSellQT_108_.DataPropertyName = "BackSellQt";
            this.DG_BSellQT_108_.HeaderText = "[مقدار ب فروش]";
            this.DG_BSellQT_108_.Name = "DG_BSellQT_108_";
            this.DG_BSellQT_108_.ReadOnly = true;
            this.DG_BSellQT_108_.Visible = false;
            // 
            // DG_BSellSum_109_
            // 
            this.DG_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_BSellSum_109_.DataPropertyName = "BackSellSum";
            dataGridViewCellStyle27.Format = "N0";
            this.DG_BSellSum_109_.DefaultCellStyle = dataGridViewCellStyle27;
            this.DG_BSellSum_109_.HeaderText = "[مبلغ ب فروش]";
            this.DG_BSellSum_109_.Name = "DG_BSellSum_109_";
            this.DG_BSellSum_109_.ReadOnly = true;
            this.DG_BSellSum_109_.Visible = false;
            // 
            // DG_GrpGuid
            // 
            this.DG_GrpGuid.DataPropertyName = "Guid";
            this.DG_GrpGuid.HeaderText = "Guid";
            this.DG_GrpGuid.Name = "DG_GrpGuid";
            this.DG_GrpGuid.ReadOnly = true;
            this.DG_GrpGuid.Visible = false;
            // 
            // DG_GrpName
            // 
            this.DG_GrpName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DG_GrpName.DataPropertyName = "Name";
            this.DG_GrpName.HeaderText = "[نام گروه]";
            this.DG_GrpName.Name = "DG_GrpName";
            this.DG_GrpName.ReadOnly = true;
            // 
            // SpecialDataGridViewCheckBoxColumn
            // 
            this.SpecialDataGridViewCheckBoxColumn.DataPropertyName = "Special";
            this.SpecialDataGridViewCheckBoxColumn.HeaderText = "Special";
            this.SpecialDataGridViewCheckBoxColumn.Name = "SpecialDataGridViewCheckBoxColumn";
            this.SpecialDataGridViewCheckBoxColumn.ReadOnly = true;
            this.SpecialDataGridViewCheckBoxColumn.Visible = false;
            // 
            // StatusDataGridViewCheckBoxColumn
            // 
            this.StatusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.StatusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.StatusDataGridViewCheckBoxColumn.Name = "StatusDataGridViewCheckBoxColumn";
            this.StatusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.StatusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // MoeinDefaultGuidDataGridViewTextBoxColumn
            // 
            this.MoeinDefaultGuidDataGridViewTextBoxColumn.DataPropertyName = "MoeinDefaultGuid";
            this.MoeinDefaultGuidDataGridViewTextBoxColumn.HeaderText = "MoeinDefaultGuid";
            this.MoeinDefaultGuidDataGridViewTextBoxColumn.Name = "MoeinDefaultGuidDataGridViewTextBoxColumn";
            this.MoeinDefaultGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.MoeinDefaultGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // FRMSumCustomer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1037, 484);
            this.Controls.Add(this.DGGroup);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.DGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
      this.Name = "FRMSumCustomer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "[گزارش تجمیعی طرف حساب]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMSumCustomer_FormClosed);
      this.Load += new System.EventHandler(this.FRMSumCustomer_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSumCustomer_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpKardexCustomerGardeshBetweenBindingSource)).EndInit();
            this.GroupBox2.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CoustomersgroupBindingSource)).EndInit();
            this.ResumeLayout(false);
  }
    #endregion

    private System.ComponentModel.IContainer components;

    internal DataGridView DGrid;

    internal BindingSource SpKardexCustomerGardeshBetweenBindingSource;
    internal DataGridViewTextBoxColumn DG_SD_Debit_103_;
    internal DataGridViewTextBoxColumn DG_SD_Credit_103_;
    internal DataGridViewTextBoxColumn DG_SD_Sood_101_;
    internal DataGridViewTextBoxColumn DG_SD_VorodQT_102_;
    internal DataGridViewTextBoxColumn DG_SD_KhorojQT_102_;
    internal DataGridViewTextBoxColumn DG_SD_BuyQT_106_;
    internal DataGridViewTextBoxColumn DG_SD_BuyPrice_107_;
    internal DataGridViewTextBoxColumn DG_SD_SellQT_104_;

    internal GroupBox GroupBox2;
    internal Panel Panel2;
    internal TextBox TXTName;
    internal Label Label2;
    internal Button BTNPrintA4;
    internal Button BTNPrintA5;
    internal Button BTNPrint8c;
    internal DataGridView DGGroup;
    internal BindingSource CoustomersgroupBindingSource;
    internal DataGridViewTextBoxColumn DG_IDGroup;
    internal DataGridViewTextBoxColumn NameDDG_GrpName;
    internal DataGridViewTextBoxColumn TafsilLevelGuidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn DG_Code_;
    private DataGridViewTextBoxColumn DGTafsilGuid;
    private DataGridViewTextBoxColumn DGGuidGroup;
    private DataGridViewTextBoxColumn DG_Name_;
    private DataGridViewTextBoxColumn DG_SD_SellSum_105_;
    private DataGridViewTextBoxColumn DG_SSD_SellQT_104_;
    private DataGridViewTextBoxColumn DG_DD_SellSum_105_;
    private DataGridViewTextBoxColumn DG_DD_SellQT_104_;
    private DataGridViewTextBoxColumn DG_SD_BBuyQT_110_;
    private DataGridViewTextBoxColumn DG_SD_BBuySum_111_;
    private DataGridViewTextBoxColumn DG_SD_BSellQT_108_;
    private DataGridViewTextBoxColumn DG_SD_BSellSum_109_;
    private DataGridViewTextBoxColumn DG_DD_Debit_103_;
    private DataGridViewTextBoxColumn DG_DD_Credit_103_;
    private DataGridViewTextBoxColumn DG_SSD_Sood_101_;
    private DataGridViewTextBoxColumn DG_DD_Sood_101_;
    private DataGridViewTextBoxColumn DG_DD_VorodQT_102_;
    private DataGridViewTextBoxColumn DG_DD_KhorojQT_102_;
    private DataGridViewTextBoxColumn DG2_SD_BuyQT_106_;
    private DataGridViewTextBoxColumn DG2_SD_BuyPrice_107_;
    private DataGridViewTextBoxColumn DG_DD_BuyQT_106_;
    private DataGridViewTextBoxColumn DG_DD_BuyPrice_107_;
    private DataGridViewTextBoxColumn DG_DD_BBuyQT_110_;
    private DataGridViewTextBoxColumn DG_DD_BBuySum_111_;
    private DataGridViewTextBoxColumn DG_DD_BSellQT_108_;
    private DataGridViewTextBoxColumn DG_DD_BSellSum_109_;
    private DataGridViewTextBoxColumn DG_ED_Debit_103_;
    private DataGridViewTextBoxColumn DG_ED_Credit_103_;
    private DataGridViewTextBoxColumn DG_ED_Sood_101_;
    private DataGridViewTextBoxColumn DG_ED_VorodQT_102_;
    private DataGridViewTextBoxColumn DG_ED_KhorojQT_102_;
    private DataGridViewTextBoxColumn DG_ED_BuyQT_106_;
    private DataGridViewTextBoxColumn DG_ED_BuyPrice_107_;
    private DataGridViewTextBoxColumn DG_ED_SellQT_104_;
    private DataGridViewTextBoxColumn DG_ED_SellSum_105_;
    private DataGridViewTextBoxColumn DG_ED_BBuyQT_110_;
    private DataGridViewTextBoxColumn DG_ED_BBuySum_111_;
    private DataGridViewTextBoxColumn DG_ED_BSellQT_108_;
    private DataGridViewTextBoxColumn DG_ED_BSellSum_109_;
    private DataGridViewTextBoxColumn DG_VorodQT_102_;
    private DataGridViewTextBoxColumn DG_Khoroj_QT_102_;
    private DataGridViewTextBoxColumn DG_RemQT_102_;
    private DataGridViewTextBoxColumn DG_Debit_103_;
    private DataGridViewTextBoxColumn DG_Credit_103_;
    private DataGridViewTextBoxColumn DG_Sood_101_;
    private DataGridViewTextBoxColumn DG_BuyQT_106_;
    private DataGridViewTextBoxColumn DG_BuyPrice_107_;
    private DataGridViewTextBoxColumn DG_SellQT_104_;
    private DataGridViewTextBoxColumn DG_SellSum_105_;
    private DataGridViewTextBoxColumn DG_BBuyQT_110_;
    private DataGridViewTextBoxColumn DG_BBuySum_111_;
    private DataGridViewTextBoxColumn DG_BSellQT_108_;
    private DataGridViewTextBoxColumn DG_BSellSum_109_;
    private DataGridViewTextBoxColumn DG_GrpGuid;
    private DataGridViewTextBoxColumn DG_GrpName;
    private DataGridViewCheckBoxColumn SpecialDataGridViewCheckBoxColumn;
    private DataGridViewCheckBoxColumn StatusDataGridViewCheckBoxColumn;
    private DataGridViewTextBoxColumn MoeinDefaultGuidDataGridViewTextBoxColumn;
}
