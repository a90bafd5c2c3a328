namespace AccountingUi.factor.Sell
{
    using EntityCache.Business;
    using EntityCache.Business.Accounting.Aghsat;
    using FormCustom;
    using Microsoft.VisualBasic.CompilerServices;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Filters;
    using PrintV6.UI;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;

    [DesignerGenerated()]
    public class FrmCheckGest : AccountingBaseForm
    {
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                _chequeToken?.Cancel();
                _chequeToken = null;
                // Free managed resources here
                if (components != null)
                    components.Dispose();

                // Free the Base-class
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private CancellationTokenSource _chequeToken = new ();
        private Task _loadTask = Task.CompletedTask;
        
        /// <summary>
        /// پروسیجر Initialization های فرم
        /// </summary>
        public FrmCheckGest(string contextGuid, OrderBusiness order, decimal mandeSum) : base (contextGuid)
        {
            try
            {
                InitializeComponent();
                _order = order;
                if (order == null || order.Guid == Guid.Empty)
                {
                    _mandehSum = mandeSum;
                }
                else
                {
                    _mandehSum = 0;
                }

                var tafsilGuid = order?.TafsilGuid ?? Guid.Empty;
                _loadTask = Task.WhenAll(Task.Run(() => LoadChequeAsync(tafsilGuid)),
                    Task.Run(() => LoadAghsatAsync(tafsilGuid)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        private bool _isDisposed;
        /// <summary>
        /// /مانده جدید فاكتور وارد شده
        /// </summary>
        private decimal _mandehSum;
        /// <summary>
        /// /نمايش اطلاعات تعادل حساب مشتري
        /// </summary>
        private OrderBusiness _order;
        private IEnumerable<ReceptionCheckReportBusiness> _chequeList;
        private IEnumerable<ReceptionCheckReportBusiness> _chequeFilteredList;


        private async Task LoadChequeAsync(Guid tafsilGuid)
        {
            try
            {
                var filter = new ReceptionChequeFilter { TafsilGuid = tafsilGuid };
                var chequeList = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, filter).ConfigureAwait(false);
                _chequeList = chequeList;
                _chequeToken?.Cancel();
                _chequeToken = new CancellationTokenSource(60_000);
                var token = _chequeToken.Token;
                Task.Run(() => SearchOnChequeAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task SearchOnChequeAsync(CancellationToken token, ENUMCheck? status = null)
        {
            try
            {
                _chequeFilteredList = _chequeList;
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                BeginInvoke(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        if (status.HasValue)
                        {
                            _chequeFilteredList = _chequeFilteredList?.Where(q => q.Status == status);
                        }
                        SpReceptionCheckSelectRowByFullCodeBindingSource.DataSource = _chequeFilteredList?.OrderBy(q => q.Date).ToSortableBindingList(token);

                        var sums = _chequeFilteredList?.Sum(q => q.Price) ?? 0;
                        LBLCheckSum.Text = sums.ToString("N0");
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task LoadAghsatAsync(Guid tafsilGuid, CancellationToken token = default)
        {
            try
            {
                var filter = new AghsatMFilter { TafsilGuid = tafsilGuid };
                _aghsatList = await AghsatMBusiness.GetAllAsync(ContextGuid, filter, token).ConfigureAwait(false);
                while (!IsHandleCreated)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                    await Task.Delay(100).ConfigureAwait(false);
                }

                BeginInvoke(() =>
                {
                    try
                    {
                        sPSelectAghsatByTafsilGuidBindingSource.DataSource = _aghsatList?.ToSortableBindingList(token);
                        // ReSharper disable once PossibleMultipleEnumeration
                        var sum = _aghsatList?.Sum(q => q.GetPrice()) ?? 0;
                        LBLSumGhest.Text = sum.ToString("N0");

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private IEnumerable<AghsatMBusiness> _aghsatList;
        private async Task RefreshKolLablesAsync()
        {
            try
            {
                var mojod = _chequeList?.Where(q => q.Status == ENUMCheck.Mojod).Sum(q => q.Price) ?? 0;
                var bargasht = _chequeList?.Where(q => q.Status == ENUMCheck.bargashti).Sum(q => q.Price) ?? 0;
                var kharj = _chequeList?.Where(q => q.Status == ENUMCheck.kharjshode).Sum(q => q.Price) ?? 0;
                var vagozar = _chequeList?.Where(q => q.Status == ENUMCheck.vagozarshode).Sum(q => q.Price) ?? 0;
                var check = _chequeList?.Sum(q => q.Price) ?? 0;

                var customer = _order == null ? null : await _order.GetCusInfoAsync(system);
                var cus = await CusBusiness.GetAsync(ContextGuid, system, _order?.TafsilGuid ?? Guid.Empty);

                LBLMojod.Text = mojod.ToString("N0");
                LBLBargasht.Text = bargasht.ToString("N0");
                LBLKharj.Text = kharj.ToString("N0");
                LBLVagozar.Text = vagozar.ToString("N0");
                LBLSCheck.Text = check.ToString("N0");

                var mablagh = _aghsatList?.Sum(q => q.GetPrice()) ?? 0;

                LBLSGhest.Text = mablagh.ToString("N0");
                LBLSMandeh.Text = (customer?.Account ?? 0).ToString("N0");
                LBLEtebar.Text = (cus?.Etebar ?? 0).ToString("N0");
                LBLSFactor.Text = _mandehSum.ToString("N0");

                var hamKol = check + (customer?.Account ?? 0) + _mandehSum;
                LBLSKoli.Text = hamKol.ToString("N0");

                var mandehHesab = hamKol - (cus?.Etebar ?? 0);

                if (mandehHesab > 0)
                {
                    LBLTakhati.ForeColor = Color.Red;
                    LBLTakhti1.ForeColor = Color.Red;
                    LBLTakhati2.ForeColor = Color.Red;
                    LBLTakhti1.Text = PacketParser.Utilities.GetTranslate("ریال بالای سقف اعتبار");
                }
                else
                {
                    LBLTakhati.ForeColor = Color.Green;
                    LBLTakhti1.ForeColor = Color.Green;
                    LBLTakhati2.ForeColor = Color.Green;

                    LBLTakhti1.Text = PacketParser.Utilities.GetTranslate("ریال زیر سقف اعتبار");
                }
                LBLTakhati.Text = Math.Abs(mandehHesab).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        internal global::System.Windows.Forms.TabControl TCCheckM;
        internal global::System.Windows.Forms.TabPage sar_koli;
        internal global::System.Windows.Forms.TabPage sar_mojod;
        internal global::System.Windows.Forms.TabPage sar_bargashti;
        internal global::System.Windows.Forms.TabPage sar_kharjshode;
        internal global::System.Windows.Forms.TabPage sar_vagozarshode;
        internal global::System.Windows.Forms.DataGridView DGCheckDarRah;
        internal global::System.Windows.Forms.DataGridViewTextBoxColumn DGDateVagozar;
        internal global::System.Windows.Forms.DataGridViewTextBoxColumn CheckMDateToPlace;
        internal global::System.Windows.Forms.TabControl TabControl1;
        internal global::System.Windows.Forms.TabPage SarCheck;
        internal global::System.Windows.Forms.TabPage SarGhest;
        internal global::System.Windows.Forms.DataGridView DGAghsat;
        internal global::System.Windows.Forms.Label Label1;
        internal global::System.Windows.Forms.Label LBLContGhest;
        internal global::System.Windows.Forms.Label Label3;
        internal global::System.Windows.Forms.Label LBLSumGhest;
        internal global::System.Windows.Forms.Label LBLCheckCount;
        internal global::System.Windows.Forms.Label Label4;
        internal global::System.Windows.Forms.Label LBLCheckSum;
        internal global::System.Windows.Forms.Label Label6;
        internal global::System.Windows.Forms.DataGridViewTextBoxColumn IDSanadDataGridViewTextBoxColumn;
        internal global::System.Windows.Forms.DataGridViewTextBoxColumn PardakhtIDDataGridViewTextBoxColumn;
        internal global::System.Windows.Forms.TabPage Sar_Kholase;
        internal global::System.Windows.Forms.Label LBLMojod;
        internal global::System.Windows.Forms.Label Label5;
        internal global::System.Windows.Forms.Label LBLVagozar;
        internal global::System.Windows.Forms.Label Label8;
        internal global::System.Windows.Forms.Label Label13;
        internal global::System.Windows.Forms.Label LBLBargasht;
        internal global::System.Windows.Forms.Label Label12;
        internal global::System.Windows.Forms.Label LBLKharj;
        internal global::System.Windows.Forms.Label Label10;
        internal global::System.Windows.Forms.Label LBLSMandeh;
        internal global::System.Windows.Forms.Label Label19;
        internal global::System.Windows.Forms.Label LBLSGhest;
        internal global::System.Windows.Forms.Label Label17;
        internal global::System.Windows.Forms.Label LBLSCheck;
        internal global::System.Windows.Forms.Label Label15;
        internal global::System.Windows.Forms.Label LBLEtebar;
        internal global::System.Windows.Forms.Label Label24;
        internal global::System.Windows.Forms.Label LBLSKoli;
        internal global::System.Windows.Forms.Label Label22;
        internal global::System.Windows.Forms.Label Label20;
        internal global::System.Windows.Forms.Label LBLSFactor;
        internal global::System.Windows.Forms.Label Label26;
        internal global::System.Windows.Forms.Label LBLTakhati2;
        internal global::System.Windows.Forms.Label LBLTakhati;
        internal global::System.Windows.Forms.Label LBLTakhti1;
        internal global::System.Windows.Forms.BindingSource SpReceptionCheckSelectRowByFullCodeBindingSource;
        private DataGridViewTextBoxColumn FULLCODEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ID2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DATESHDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DATESARRESIDSHDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DESCRIPTIONDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn FULLCODEDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn CODEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn FULLNAMEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DATEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DATESARRESIDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn HTYPEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONSUMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONDATEMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONDATESHDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONSANADNODataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONID2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn RECEPTIONDESCRIPTIONDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn USERNAMEDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn priceSumDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn moeinGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn userGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn receptionGuidDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn checkedDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn typePardakhtDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn mounthDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn countDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidGroupDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn priceMandeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private BindingSource sPSelectAghsatByTafsilGuidBindingSource;

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        private Button btnPrint;
        private DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn receptionMasterDateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGDateBargasht;
        private DataGridViewTextBoxColumn DGCheckMPlace;
        private DataGridViewTextBoxColumn DGDateToPlace;
        private DataGridViewTextBoxColumn DGDateST;
        private DataGridViewTextBoxColumn dgBankName;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn21;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn1;

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        public void TCCheckM_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ENUMCheck? status = null;
                if (TCCheckM.TabPages[TCCheckM.SelectedIndex].Text == sar_koli.Text)
                {
                    DGDateBargasht.Visible = false;
                    DGDateST.Visible = true;
                    DGCheckMPlace.Visible = false;
                    DGDateToPlace.Visible = false;
                    dgBankName.Visible = true;
                }
                else if (TCCheckM.TabPages[TCCheckM.SelectedIndex].Text == sar_mojod.Text)
                {
                    DGDateBargasht.Visible = false;
                    DGDateST.Visible = false;
                    DGCheckMPlace.Visible = false;
                    DGDateToPlace.Visible = false;
                    dgBankName.Visible = false;
                    status = ENUMCheck.Mojod;
                }
                else if (TCCheckM.TabPages[TCCheckM.SelectedIndex].Text == sar_bargashti.Text)
                {
                    DGDateBargasht.HeaderText = PacketParser.Utilities.GetTranslate("ت برگشت");
                    DGDateBargasht.Visible = true;
                    DGDateST.Visible = false;
                    DGCheckMPlace.Visible = false;
                    DGDateToPlace.Visible = false;
                    dgBankName.Visible = false;
                    status = ENUMCheck.bargashti;
                }
                else if (TCCheckM.TabPages[TCCheckM.SelectedIndex].Text == sar_kharjshode.Text)
                {
                    DGCheckMPlace.Visible = true;
                    DGCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("گیرنده");
                    DGDateToPlace.Visible = true;
                    DGDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت پرداخت");
                    DGDateBargasht.Visible = false;
                    DGDateST.Visible = false;
                    dgBankName.Visible = false;
                    status = ENUMCheck.kharjshode;
                }
                else if (TCCheckM.TabPages[TCCheckM.SelectedIndex].Text == sar_vagozarshode.Text)
                {
                    DGDateToPlace.Visible = true;
                    DGDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت واگذاری");
                    DGDateToPlace.MinimumWidth = 150;
                    DGDateBargasht.Visible = false;
                    DGDateST.Visible = false;
                    dgBankName.Visible = true;
                    status = ENUMCheck.vagozarshode;
                }


                _chequeToken?.Cancel();
                _chequeToken = new CancellationTokenSource(60_000);
                var token = _chequeToken.Token;
                Task.Run(() => SearchOnChequeAsync(token, status));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public void FRMCheck_Gest_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape)
                {
                    return;
                }
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public async void FRMCheck_Gest_Load(object sender, EventArgs e)
        {
            await _loadTask;
            await RefreshKolLablesAsync().ConfigureAwait(false);
        }


        private void FRMCheck_Gest_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }


        /// <summary>
        ///* /چاپ اطلاعات چک ها
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMGenericPrint(ContextGuid, PacketParser.Entities.StiType.ChequeGest, _order.Guid, 0, null, new Tuple<string, string>("TafsilGuid", _order.TafsilGuid.ToString()), new Tuple<string, string>("OrderDate", _order.GetDate().ToString()));
                frm.Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            TCCheckM = new System.Windows.Forms.TabControl();
            sar_koli = new System.Windows.Forms.TabPage();
            sar_mojod = new System.Windows.Forms.TabPage();
            sar_bargashti = new System.Windows.Forms.TabPage();
            sar_kharjshode = new System.Windows.Forms.TabPage();
            sar_vagozarshode = new System.Windows.Forms.TabPage();
            DGCheckDarRah = new global::System.Windows.Forms.DataGridView();
            numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            receptionMasterDateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGDateBargasht = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGCheckMPlace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGDateToPlace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGDateST = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgBankName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            SpReceptionCheckSelectRowByFullCodeBindingSource = new System.Windows.Forms.BindingSource(components);
            TabControl1 = new System.Windows.Forms.TabControl();
            Sar_Kholase = new System.Windows.Forms.TabPage();
            btnPrint = new System.Windows.Forms.Button();
            LBLTakhti1 = new System.Windows.Forms.Label();
            LBLTakhati = new System.Windows.Forms.Label();
            LBLTakhati2 = new System.Windows.Forms.Label();
            LBLSFactor = new System.Windows.Forms.Label();
            Label26 = new System.Windows.Forms.Label();
            LBLEtebar = new System.Windows.Forms.Label();
            Label24 = new System.Windows.Forms.Label();
            LBLSKoli = new System.Windows.Forms.Label();
            Label22 = new System.Windows.Forms.Label();
            Label20 = new System.Windows.Forms.Label();
            LBLSMandeh = new System.Windows.Forms.Label();
            Label19 = new System.Windows.Forms.Label();
            LBLSGhest = new System.Windows.Forms.Label();
            Label17 = new System.Windows.Forms.Label();
            LBLSCheck = new System.Windows.Forms.Label();
            Label15 = new System.Windows.Forms.Label();
            Label13 = new System.Windows.Forms.Label();
            LBLBargasht = new System.Windows.Forms.Label();
            Label12 = new System.Windows.Forms.Label();
            LBLKharj = new System.Windows.Forms.Label();
            Label10 = new System.Windows.Forms.Label();
            LBLMojod = new System.Windows.Forms.Label();
            Label5 = new System.Windows.Forms.Label();
            LBLVagozar = new System.Windows.Forms.Label();
            Label8 = new System.Windows.Forms.Label();
            SarCheck = new System.Windows.Forms.TabPage();
            LBLCheckCount = new System.Windows.Forms.Label();
            Label4 = new System.Windows.Forms.Label();
            LBLCheckSum = new System.Windows.Forms.Label();
            Label6 = new System.Windows.Forms.Label();
            SarGhest = new System.Windows.Forms.TabPage();
            LBLContGhest = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            LBLSumGhest = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            DGAghsat = new System.Windows.Forms.DataGridView();
            dataGridViewTextBoxColumn21 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            priceDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            sPSelectAghsatByTafsilGuidBindingSource = new System.Windows.Forms.BindingSource(components);
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            TCCheckM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGCheckDarRah).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SpReceptionCheckSelectRowByFullCodeBindingSource).BeginInit();
            TabControl1.SuspendLayout();
            Sar_Kholase.SuspendLayout();
            SarCheck.SuspendLayout();
            SarGhest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGAghsat).BeginInit();
            ((System.ComponentModel.ISupportInitialize)sPSelectAghsatByTafsilGuidBindingSource).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // TCCheckM
            // 
            TCCheckM.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            TCCheckM.Controls.Add(sar_koli);
            TCCheckM.Controls.Add(sar_mojod);
            TCCheckM.Controls.Add(sar_bargashti);
            TCCheckM.Controls.Add(sar_kharjshode);
            TCCheckM.Controls.Add(sar_vagozarshode);
            TCCheckM.Font = new System.Drawing.Font("Tahoma", 8.25F);
            TCCheckM.Location = new System.Drawing.Point(6, 6);
            TCCheckM.Name = "TCCheckM";
            TCCheckM.RightToLeftLayout = true;
            TCCheckM.SelectedIndex = 0;
            TCCheckM.Size = new System.Drawing.Size(794, 32);
            TCCheckM.TabIndex = 1;
            TCCheckM.TabStop = false;
            TCCheckM.SelectedIndexChanged += new System.EventHandler(TCCheckM_SelectedIndexChanged);
            // 
            // sar_koli
            // 
            sar_koli.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            sar_koli.Location = new System.Drawing.Point(4, 30);
            sar_koli.Name = "sar_koli";
            sar_koli.Padding = new System.Windows.Forms.Padding(3);
            sar_koli.Size = new System.Drawing.Size(786, 0);
            sar_koli.TabIndex = 0;
            sar_koli.Text = "کلیه چک ها";
            sar_koli.UseVisualStyleBackColor = true;
            // 
            // sar_mojod
            // 
            sar_mojod.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            sar_mojod.Location = new System.Drawing.Point(4, 30);
            sar_mojod.Name = "sar_mojod";
            sar_mojod.Padding = new System.Windows.Forms.Padding(3);
            sar_mojod.Size = new System.Drawing.Size(786, 0);
            sar_mojod.TabIndex = 1;
            sar_mojod.Text = "موجود";
            sar_mojod.UseVisualStyleBackColor = true;
            // 
            // sar_bargashti
            // 
            sar_bargashti.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            sar_bargashti.Location = new System.Drawing.Point(4, 30);
            sar_bargashti.Name = "sar_bargashti";
            sar_bargashti.Padding = new System.Windows.Forms.Padding(3);
            sar_bargashti.Size = new System.Drawing.Size(786, 0);
            sar_bargashti.TabIndex = 2;
            sar_bargashti.Text = "برگشتی";
            sar_bargashti.UseVisualStyleBackColor = true;
            // 
            // sar_kharjshode
            // 
            sar_kharjshode.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            sar_kharjshode.Location = new System.Drawing.Point(4, 30);
            sar_kharjshode.Name = "sar_kharjshode";
            sar_kharjshode.Size = new System.Drawing.Size(786, 0);
            sar_kharjshode.TabIndex = 3;
            sar_kharjshode.Text = "خرج شده";
            sar_kharjshode.UseVisualStyleBackColor = true;
            // 
            // sar_vagozarshode
            // 
            sar_vagozarshode.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            sar_vagozarshode.Location = new System.Drawing.Point(4, 30);
            sar_vagozarshode.Name = "sar_vagozarshode";
            sar_vagozarshode.Size = new System.Drawing.Size(786, 0);
            sar_vagozarshode.TabIndex = 4;
            sar_vagozarshode.Text = "واگذار شده";
            sar_vagozarshode.UseVisualStyleBackColor = true;
            // 
            // DGCheckDarRah
            // 
            DGCheckDarRah.AllowUserToAddRows = false;
            DGCheckDarRah.AllowUserToDeleteRows = false;
            DGCheckDarRah.AllowUserToResizeRows = false;
            DGCheckDarRah.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            DGCheckDarRah.AutoGenerateColumns = false;
            DGCheckDarRah.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGCheckDarRah.Columns.AddRange(new DataGridViewColumn[] { numberDataGridViewTextBoxColumn, dataGridViewTextBoxColumn7, receptionMasterDateShDataGridViewTextBoxColumn, DGDateBargasht, DGCheckMPlace, DGDateToPlace, DGDateST, dgBankName, priceDataGridViewTextBoxColumn, dataGridViewTextBoxColumn3 });
            DGCheckDarRah.DataSource = SpReceptionCheckSelectRowByFullCodeBindingSource;
            DGCheckDarRah.Location = new System.Drawing.Point(6, 40);
            DGCheckDarRah.MultiSelect = false;
            DGCheckDarRah.Name = "DGCheckDarRah";
            DGCheckDarRah.ReadOnly = true;
            DGCheckDarRah.RowHeadersVisible = false;
            DGCheckDarRah.RowHeadersWidth = 62;
            DGCheckDarRah.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGCheckDarRah.Size = new System.Drawing.Size(794, 275);
            DGCheckDarRah.TabIndex = 0;
            // 
            // numberDataGridViewTextBoxColumn
            // 
            numberDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            numberDataGridViewTextBoxColumn.HeaderText = "[شماره]";
            numberDataGridViewTextBoxColumn.MinimumWidth = 8;
            numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
            numberDataGridViewTextBoxColumn.ReadOnly = true;
            numberDataGridViewTextBoxColumn.Width = 106;
            // 
            // dataGridViewTextBoxColumn7
            // 
            dataGridViewTextBoxColumn7.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn7.DataPropertyName = "DateSh";
            dataGridViewTextBoxColumn7.HeaderText = "[سررسید]";
            dataGridViewTextBoxColumn7.MinimumWidth = 8;
            dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            dataGridViewTextBoxColumn7.ReadOnly = true;
            dataGridViewTextBoxColumn7.Width = 122;
            // 
            // receptionMasterDateShDataGridViewTextBoxColumn
            // 
            receptionMasterDateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            receptionMasterDateShDataGridViewTextBoxColumn.DataPropertyName = "ReceptionMasterDateSh";
            receptionMasterDateShDataGridViewTextBoxColumn.HeaderText = "[ت دریافت]";
            receptionMasterDateShDataGridViewTextBoxColumn.MinimumWidth = 8;
            receptionMasterDateShDataGridViewTextBoxColumn.Name = "receptionMasterDateShDataGridViewTextBoxColumn";
            receptionMasterDateShDataGridViewTextBoxColumn.ReadOnly = true;
            receptionMasterDateShDataGridViewTextBoxColumn.Width = 126;
            // 
            // DGDateBargasht
            // 
            DGDateBargasht.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGDateBargasht.DataPropertyName = "DateBargashtOrVosolSh";
            DGDateBargasht.HeaderText = "[تاریخ واگذاری]";
            DGDateBargasht.MinimumWidth = 8;
            DGDateBargasht.Name = "DGDateBargasht";
            DGDateBargasht.ReadOnly = true;
            DGDateBargasht.Visible = false;
            DGDateBargasht.Width = 150;
            // 
            // DGCheckMPlace
            // 
            DGCheckMPlace.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGCheckMPlace.DataPropertyName = "Place";
            DGCheckMPlace.HeaderText = "[گیرنده]";
            DGCheckMPlace.MinimumWidth = 8;
            DGCheckMPlace.Name = "DGCheckMPlace";
            DGCheckMPlace.ReadOnly = true;
            DGCheckMPlace.Visible = false;
            // 
            // DGDateToPlace
            // 
            DGDateToPlace.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGDateToPlace.DataPropertyName = "DateToPlaceSh";
            DGDateToPlace.HeaderText = "[ت پرداخت]";
            DGDateToPlace.MinimumWidth = 8;
            DGDateToPlace.Name = "DGDateToPlace";
            DGDateToPlace.ReadOnly = true;
            DGDateToPlace.Width = 130;
            // 
            // DGDateST
            // 
            DGDateST.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGDateST.DataPropertyName = "StatusForDisplay";
            DGDateST.HeaderText = "[وضعیت]";
            DGDateST.MinimumWidth = 8;
            DGDateST.Name = "DGDateST";
            DGDateST.ReadOnly = true;
            DGDateST.Width = 110;
            // 
            // dgBankName
            // 
            dgBankName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgBankName.DataPropertyName = "BankName";
            dgBankName.HeaderText = "[بانک]";
            dgBankName.MinimumWidth = 8;
            dgBankName.Name = "dgBankName";
            dgBankName.ReadOnly = true;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            priceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            priceDataGridViewTextBoxColumn.HeaderText = "[مبلغ]";
            priceDataGridViewTextBoxColumn.MinimumWidth = 8;
            priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            priceDataGridViewTextBoxColumn.ReadOnly = true;
            priceDataGridViewTextBoxColumn.Width = 91;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.DataPropertyName = "Guid";
            dataGridViewTextBoxColumn3.HeaderText = "Guid";
            dataGridViewTextBoxColumn3.MinimumWidth = 8;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            dataGridViewTextBoxColumn3.Visible = false;
            dataGridViewTextBoxColumn3.Width = 150;
            // 
            // SpReceptionCheckSelectRowByFullCodeBindingSource
            // 
            this.SpReceptionCheckSelectRowByFullCodeBindingSource.DataSource = typeof(ReceptionCheckReportBusiness);
            // 
            // TabControl1
            // 
            TabControl1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            TabControl1.Controls.Add(Sar_Kholase);
            TabControl1.Controls.Add(SarCheck);
            TabControl1.Controls.Add(SarGhest);
            TabControl1.Location = new System.Drawing.Point(12, 12);
            TabControl1.Name = "TabControl1";
            TabControl1.RightToLeftLayout = true;
            TabControl1.SelectedIndex = 0;
            TabControl1.Size = new System.Drawing.Size(814, 389);
            TabControl1.TabIndex = 2;
            // 
            // Sar_Kholase
            // 
            Sar_Kholase.Controls.Add(btnPrint);
            Sar_Kholase.Controls.Add(LBLTakhti1);
            Sar_Kholase.Controls.Add(LBLTakhati);
            Sar_Kholase.Controls.Add(LBLTakhati2);
            Sar_Kholase.Controls.Add(LBLSFactor);
            Sar_Kholase.Controls.Add(Label26);
            Sar_Kholase.Controls.Add(LBLEtebar);
            Sar_Kholase.Controls.Add(Label24);
            Sar_Kholase.Controls.Add(LBLSKoli);
            Sar_Kholase.Controls.Add(Label22);
            Sar_Kholase.Controls.Add(Label20);
            Sar_Kholase.Controls.Add(LBLSMandeh);
            Sar_Kholase.Controls.Add(Label19);
            Sar_Kholase.Controls.Add(LBLSGhest);
            Sar_Kholase.Controls.Add(Label17);
            Sar_Kholase.Controls.Add(LBLSCheck);
            Sar_Kholase.Controls.Add(Label15);
            Sar_Kholase.Controls.Add(Label13);
            Sar_Kholase.Controls.Add(LBLBargasht);
            Sar_Kholase.Controls.Add(Label12);
            Sar_Kholase.Controls.Add(LBLKharj);
            Sar_Kholase.Controls.Add(Label10);
            Sar_Kholase.Controls.Add(LBLMojod);
            Sar_Kholase.Controls.Add(Label5);
            Sar_Kholase.Controls.Add(LBLVagozar);
            Sar_Kholase.Controls.Add(Label8);
            Sar_Kholase.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            Sar_Kholase.Location = new System.Drawing.Point(4, 30);
            Sar_Kholase.Name = "Sar_Kholase";
            Sar_Kholase.Size = new System.Drawing.Size(806, 355);
            Sar_Kholase.TabIndex = 2;
            Sar_Kholase.Text = "خلاصه عملکرد";
            Sar_Kholase.UseVisualStyleBackColor = true;
            // 
            // btnPrint
            // 
            btnPrint.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            btnPrint.ForeColor = System.Drawing.Color.Black;
            btnPrint.Location = new System.Drawing.Point(6, 321);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(91, 33);
            btnPrint.TabIndex = 34;
            btnPrint.Text = "[چاپ]";
            btnPrint.UseVisualStyleBackColor = true;
            btnPrint.Click += new System.EventHandler(btnPrint_Click);
            // 
            // LBLTakhti1
            // 
            LBLTakhti1.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            LBLTakhti1.AutoSize = true;
            LBLTakhti1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LBLTakhti1.Location = new System.Drawing.Point(344, 328);
            LBLTakhti1.Name = "LBLTakhti1";
            LBLTakhti1.Size = new System.Drawing.Size(69, 24);
            LBLTakhti1.TabIndex = 33;
            LBLTakhti1.Text = "Label7";
            // 
            // LBLTakhati
            // 
            LBLTakhati.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            LBLTakhati.Font = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LBLTakhati.Location = new System.Drawing.Point(395, 324);
            LBLTakhati.Name = "LBLTakhati";
            LBLTakhati.Size = new System.Drawing.Size(205, 30);
            LBLTakhati.TabIndex = 32;
            LBLTakhati.Text = "Label7";
            // 
            // LBLTakhati2
            // 
            LBLTakhati2.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            LBLTakhati2.AutoSize = true;
            LBLTakhati2.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LBLTakhati2.Location = new System.Drawing.Point(606, 327);
            LBLTakhati2.Name = "LBLTakhati2";
            LBLTakhati2.Size = new System.Drawing.Size(311, 24);
            LBLTakhati2.TabIndex = 31;
            LBLTakhati2.Text = "[تخطی از حد اعتبار مشخص شده :]";
            // 
            // LBLSFactor
            // 
            LBLSFactor.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLSFactor.Font = new Font("Arial", 14.25F);
            LBLSFactor.ForeColor = System.Drawing.Color.Red;
            LBLSFactor.Location = new System.Drawing.Point(483, 171);
            LBLSFactor.Name = "LBLSFactor";
            LBLSFactor.Size = new System.Drawing.Size(169, 22);
            LBLSFactor.TabIndex = 30;
            LBLSFactor.Text = "Label2";
            // 
            // Label26
            // 
            Label26.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label26.AutoSize = true;
            Label26.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label26.ForeColor = System.Drawing.Color.Red;
            Label26.Location = new System.Drawing.Point(658, 175);
            Label26.Name = "Label26";
            Label26.Size = new System.Drawing.Size(180, 24);
            Label26.TabIndex = 29;
            Label26.Text = "[جمع فاکتور فعلی :]";
            // 
            // LBLEtebar
            // 
            LBLEtebar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLEtebar.Font = new Font("Arial", 14.25F);
            LBLEtebar.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            LBLEtebar.Location = new System.Drawing.Point(483, 235);
            LBLEtebar.Name = "LBLEtebar";
            LBLEtebar.Size = new System.Drawing.Size(169, 22);
            LBLEtebar.TabIndex = 28;
            LBLEtebar.Text = "Label2";
            // 
            // Label24
            // 
            Label24.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label24.AutoSize = true;
            Label24.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label24.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            Label24.Location = new System.Drawing.Point(658, 242);
            Label24.Name = "Label24";
            Label24.Size = new System.Drawing.Size(113, 24);
            Label24.TabIndex = 27;
            Label24.Text = "[حد اعتبار :]";
            // 
            // LBLSKoli
            // 
            LBLSKoli.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLSKoli.Font = new Font("Arial", 14.25F);
            LBLSKoli.ForeColor = System.Drawing.Color.Black;
            LBLSKoli.Location = new System.Drawing.Point(483, 206);
            LBLSKoli.Name = "LBLSKoli";
            LBLSKoli.Size = new System.Drawing.Size(169, 29);
            LBLSKoli.TabIndex = 26;
            LBLSKoli.Text = "Label2";
            // 
            // Label22
            // 
            Label22.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label22.AutoSize = true;
            Label22.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label22.ForeColor = System.Drawing.Color.Black;
            Label22.Location = new System.Drawing.Point(658, 213);
            Label22.Name = "Label22";
            Label22.Size = new System.Drawing.Size(96, 24);
            Label22.TabIndex = 25;
            Label22.Text = "[مجموع :]";
            // 
            // Label20
            // 
            Label20.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label20.AutoSize = true;
            Label20.Location = new System.Drawing.Point(554, 193);
            Label20.Name = "Label20";
            Label20.Size = new System.Drawing.Size(310, 21);
            Label20.TabIndex = 24;
            Label20.Text = "--------------------------------------------------";
            // 
            // LBLSMandeh
            // 
            LBLSMandeh.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLSMandeh.Font = new Font("Arial", 14.25F);
            LBLSMandeh.ForeColor = System.Drawing.Color.Red;
            LBLSMandeh.Location = new System.Drawing.Point(483, 145);
            LBLSMandeh.Name = "LBLSMandeh";
            LBLSMandeh.Size = new System.Drawing.Size(169, 23);
            LBLSMandeh.TabIndex = 23;
            LBLSMandeh.Text = "Label2";
            // 
            // Label19
            // 
            Label19.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label19.AutoSize = true;
            Label19.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label19.ForeColor = System.Drawing.Color.Red;
            Label19.Location = new System.Drawing.Point(658, 152);
            Label19.Name = "Label19";
            Label19.Size = new System.Drawing.Size(191, 24);
            Label19.TabIndex = 22;
            Label19.Text = "[مانده حساب قبلی :]";
            // 
            // LBLSGhest
            // 
            LBLSGhest.Font = new Font("Arial", 14.25F);
            LBLSGhest.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            LBLSGhest.Location = new System.Drawing.Point(6, 44);
            LBLSGhest.Name = "LBLSGhest";
            LBLSGhest.Size = new System.Drawing.Size(169, 23);
            LBLSGhest.TabIndex = 21;
            LBLSGhest.Text = "Label2";
            // 
            // Label17
            // 
            Label17.AutoSize = true;
            Label17.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label17.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            Label17.Location = new System.Drawing.Point(181, 51);
            Label17.Name = "Label17";
            Label17.Size = new System.Drawing.Size(231, 24);
            Label17.TabIndex = 20;
            Label17.Text = "[مجموع اقساط دریافتنی :]";
            // 
            // LBLSCheck
            // 
            LBLSCheck.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLSCheck.Font = new Font("Arial", 14.25F);
            LBLSCheck.ForeColor = System.Drawing.Color.Blue;
            LBLSCheck.Location = new System.Drawing.Point(483, 119);
            LBLSCheck.Name = "LBLSCheck";
            LBLSCheck.Size = new System.Drawing.Size(169, 23);
            LBLSCheck.TabIndex = 19;
            LBLSCheck.Text = "Label2";
            // 
            // Label15
            // 
            Label15.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label15.AutoSize = true;
            Label15.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label15.ForeColor = System.Drawing.Color.Blue;
            Label15.Location = new System.Drawing.Point(658, 126);
            Label15.Name = "Label15";
            Label15.Size = new System.Drawing.Size(159, 24);
            Label15.TabIndex = 18;
            Label15.Text = "[مجموع چک ها :]";
            // 
            // Label13
            // 
            Label13.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label13.AutoSize = true;
            Label13.Location = new System.Drawing.Point(564, 106);
            Label13.Name = "Label13";
            Label13.Size = new System.Drawing.Size(310, 21);
            Label13.TabIndex = 17;
            Label13.Text = "--------------------------------------------------";
            // 
            // LBLBargasht
            // 
            LBLBargasht.Font = new Font("Arial", 14.25F);
            LBLBargasht.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            LBLBargasht.Location = new System.Drawing.Point(6, 17);
            LBLBargasht.Name = "LBLBargasht";
            LBLBargasht.Size = new System.Drawing.Size(169, 25);
            LBLBargasht.TabIndex = 16;
            LBLBargasht.Text = "Label2";
            // 
            // Label12
            // 
            Label12.AutoSize = true;
            Label12.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label12.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            Label12.Location = new System.Drawing.Point(181, 19);
            Label12.Name = "Label12";
            Label12.Size = new System.Drawing.Size(191, 24);
            Label12.TabIndex = 15;
            Label12.Text = "[چک های برگشتی :]";
            // 
            // LBLKharj
            // 
            LBLKharj.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLKharj.Font = new Font("Arial", 14.25F);
            LBLKharj.ForeColor = System.Drawing.Color.Blue;
            LBLKharj.Location = new System.Drawing.Point(483, 77);
            LBLKharj.Name = "LBLKharj";
            LBLKharj.Size = new System.Drawing.Size(169, 29);
            LBLKharj.TabIndex = 14;
            LBLKharj.Text = "Label2";
            // 
            // Label10
            // 
            Label10.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label10.AutoSize = true;
            Label10.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label10.ForeColor = System.Drawing.Color.Blue;
            Label10.Location = new System.Drawing.Point(658, 84);
            Label10.Name = "Label10";
            Label10.Size = new System.Drawing.Size(198, 24);
            Label10.TabIndex = 13;
            Label10.Text = "[چک های خرج شده :]";
            // 
            // LBLMojod
            // 
            LBLMojod.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLMojod.Font = new Font("Arial", 14.25F);
            LBLMojod.ForeColor = System.Drawing.Color.Blue;
            LBLMojod.Location = new System.Drawing.Point(483, 26);
            LBLMojod.Name = "LBLMojod";
            LBLMojod.Size = new System.Drawing.Size(169, 24);
            LBLMojod.TabIndex = 12;
            LBLMojod.Text = "Label2";
            // 
            // Label5
            // 
            Label5.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label5.AutoSize = true;
            Label5.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label5.ForeColor = System.Drawing.Color.Blue;
            Label5.Location = new System.Drawing.Point(658, 26);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(152, 24);
            Label5.TabIndex = 11;
            Label5.Text = "[چک ها موجود :]";
            // 
            // LBLVagozar
            // 
            LBLVagozar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLVagozar.Font = new Font("Arial", 14.25F);
            LBLVagozar.ForeColor = System.Drawing.Color.Blue;
            LBLVagozar.Location = new System.Drawing.Point(483, 52);
            LBLVagozar.Name = "LBLVagozar";
            LBLVagozar.Size = new System.Drawing.Size(169, 23);
            LBLVagozar.TabIndex = 10;
            LBLVagozar.Text = "Label2";
            // 
            // Label8
            // 
            Label8.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            Label8.AutoSize = true;
            Label8.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label8.ForeColor = System.Drawing.Color.Blue;
            Label8.Location = new System.Drawing.Point(658, 55);
            Label8.Name = "Label8";
            Label8.Size = new System.Drawing.Size(217, 24);
            Label8.TabIndex = 9;
            Label8.Text = "[چک های واگذار شده  :]";
            // 
            // SarCheck
            // 
            SarCheck.Controls.Add(LBLCheckCount);
            SarCheck.Controls.Add(Label4);
            SarCheck.Controls.Add(LBLCheckSum);
            SarCheck.Controls.Add(Label6);
            SarCheck.Controls.Add(TCCheckM);
            SarCheck.Controls.Add(DGCheckDarRah);
            SarCheck.Location = new System.Drawing.Point(4, 30);
            SarCheck.Name = "SarCheck";
            SarCheck.Padding = new Padding(3);
            SarCheck.Size = new System.Drawing.Size(806, 355);
            SarCheck.TabIndex = 0;
            SarCheck.Text = "چک های در راه";
            SarCheck.UseVisualStyleBackColor = true;
            // 
            // LBLCheckCount
            // 
            LBLCheckCount.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            LBLCheckCount.Location = new System.Drawing.Point(6, 318);
            LBLCheckCount.Name = "LBLCheckCount";
            LBLCheckCount.Size = new System.Drawing.Size(169, 15);
            LBLCheckCount.TabIndex = 8;
            LBLCheckCount.Text = "Label2";
            // 
            // Label4
            // 
            Label4.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            Label4.AutoSize = true;
            Label4.Location = new System.Drawing.Point(181, 320);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(122, 21);
            Label4.TabIndex = 7;
            Label4.Text = "[تعداد چک ها :]";
            // 
            // LBLCheckSum
            // 
            LBLCheckSum.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            LBLCheckSum.Location = new System.Drawing.Point(6, 341);
            LBLCheckSum.Name = "LBLCheckSum";
            LBLCheckSum.Size = new System.Drawing.Size(169, 15);
            LBLCheckSum.TabIndex = 6;
            LBLCheckSum.Text = "Label2";
            // 
            // Label6
            // 
            Label6.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            Label6.AutoSize = true;
            Label6.Location = new System.Drawing.Point(181, 343);
            Label6.Name = "Label6";
            Label6.Size = new System.Drawing.Size(137, 21);
            Label6.TabIndex = 5;
            Label6.Text = "[مجموع چک ها :]";
            // 
            // SarGhest
            // 
            SarGhest.Controls.Add(LBLContGhest);
            SarGhest.Controls.Add(Label3);
            SarGhest.Controls.Add(LBLSumGhest);
            SarGhest.Controls.Add(Label1);
            SarGhest.Controls.Add(DGAghsat);
            SarGhest.Location = new System.Drawing.Point(4, 30);
            SarGhest.Name = "SarGhest";
            SarGhest.Padding = new Padding(3);
            SarGhest.Size = new System.Drawing.Size(806, 355);
            SarGhest.TabIndex = 1;
            SarGhest.Text = "اقساط در راه";
            SarGhest.UseVisualStyleBackColor = true;
            // 
            // LBLContGhest
            // 
            LBLContGhest.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            LBLContGhest.Location = new System.Drawing.Point(6, 310);
            LBLContGhest.Name = "LBLContGhest";
            LBLContGhest.Size = new System.Drawing.Size(169, 15);
            LBLContGhest.TabIndex = 4;
            LBLContGhest.Text = "Label2";
            // 
            // Label3
            // 
            Label3.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            Label3.AutoSize = true;
            Label3.Location = new System.Drawing.Point(181, 312);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(220, 21);
            Label3.TabIndex = 3;
            Label3.Text = "[تعداد اقساط پرداخت نشده :]";
            // 
            // LBLSumGhest
            // 
            LBLSumGhest.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            LBLSumGhest.Location = new System.Drawing.Point(6, 333);
            LBLSumGhest.Name = "LBLSumGhest";
            LBLSumGhest.Size = new System.Drawing.Size(169, 15);
            LBLSumGhest.TabIndex = 2;
            LBLSumGhest.Text = "Label2";
            // 
            // Label1
            // 
            Label1.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(181, 335);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(235, 21);
            Label1.TabIndex = 1;
            Label1.Text = "[مجموع اقساط پرداخت نشده :]";
            // 
            // DGAghsat
            // 
            DGAghsat.AllowUserToAddRows = false;
            DGAghsat.AllowUserToDeleteRows = false;
            DGAghsat.AllowUserToResizeRows = false;
            DGAghsat.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            DGAghsat.AutoGenerateColumns = false;
            DGAghsat.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGAghsat.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn21, descriptionDataGridViewTextBoxColumn, priceDataGridViewTextBoxColumn1 });
            DGAghsat.DataSource = sPSelectAghsatByTafsilGuidBindingSource;
            DGAghsat.Location = new System.Drawing.Point(6, 13);
            DGAghsat.MultiSelect = false;
            DGAghsat.Name = "DGAghsat";
            DGAghsat.ReadOnly = true;
            DGAghsat.RowHeadersVisible = false;
            DGAghsat.RowHeadersWidth = 62;
            DGAghsat.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGAghsat.Size = new System.Drawing.Size(786, 288);
            DGAghsat.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn21
            // 
            dataGridViewTextBoxColumn21.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn21.DataPropertyName = "DateSarResidSh";
            dataGridViewTextBoxColumn21.HeaderText = "[تاریخ]";
            dataGridViewTextBoxColumn21.MinimumWidth = 8;
            dataGridViewTextBoxColumn21.Name = "dataGridViewTextBoxColumn21";
            dataGridViewTextBoxColumn21.ReadOnly = true;
            dataGridViewTextBoxColumn21.Width = 93;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            descriptionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            descriptionDataGridViewTextBoxColumn.MinimumWidth = 8;
            descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // priceDataGridViewTextBoxColumn1
            // 
            priceDataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            priceDataGridViewTextBoxColumn1.DataPropertyName = "Price";
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = null;
            priceDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            priceDataGridViewTextBoxColumn1.HeaderText = "[مبلغ]";
            priceDataGridViewTextBoxColumn1.MinimumWidth = 8;
            priceDataGridViewTextBoxColumn1.Name = "priceDataGridViewTextBoxColumn1";
            priceDataGridViewTextBoxColumn1.ReadOnly = true;
            priceDataGridViewTextBoxColumn1.Width = 91;
            // 
            // sPSelectAghsatByTafsilGuidBindingSource
            // 
            this.sPSelectAghsatByTafsilGuidBindingSource.DataSource = typeof(AghsatMBusiness);
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(TabControl1);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(838, 413);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 34;
            // 
            // FrmCheckGest
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 413);
            this.Controls.Add(PanelEx1);
            this.Font = new Font("Tahoma", 8.25F);
            this.MinimizeBox = false;
            this.Name = "FrmCheckGest";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[چک ها و اقساط در راه]";
            this.FormClosed += new FormClosedEventHandler(FRMCheck_Gest_FormClosed);
            this.Load += new System.EventHandler(FRMCheck_Gest_Load);
            this.KeyDown += new KeyEventHandler(FRMCheck_Gest_KeyDown);
            TCCheckM.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGCheckDarRah).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.SpReceptionCheckSelectRowByFullCodeBindingSource).EndInit();
            TabControl1.ResumeLayout(false);
            Sar_Kholase.ResumeLayout(false);
            Sar_Kholase.PerformLayout();
            SarCheck.ResumeLayout(false);
            SarCheck.PerformLayout();
            SarGhest.ResumeLayout(false);
            SarGhest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)DGAghsat).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.sPSelectAghsatByTafsilGuidBindingSource).EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
