using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Check.Check;

namespace AccountingUi.Check.Check
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMCheck : FormCustom.AccountingBaseForm
    {
        // Check List
        private IEnumerable<EntityCache.Business.PardakhtCheckShReportBusiness> _chequeShList;
        private IEnumerable<EntityCache.Business.PardakhtCheckShReportBusiness> _chequeShFilteredList;
        private IEnumerable<EntityCache.Business.ReceptionCheckReportBusiness> _chequeMList;
        private IEnumerable<EntityCache.Business.ReceptionCheckReportBusiness> _chequeMFilteredList;


        private List<Guid> _checkList = new List<Guid>();
        private int _countOfSelectedCheckM = 0;
        private bool _fullFormLoad = false;
        private bool _isDisposed;
        private bool _selectCheckM;

        private int CountOFSelectedCheckM { get => _countOfSelectedCheckM; }
        public string SearchString_ChequeM { get; private set; } = "";
        public string SearchString_ChequeSh { get; private set; } = "";
        public EntityCache.Business.ReceptionCheckReportBusiness CurrentChequeM { get; private set; }
        public EntityCache.Business.PardakhtCheckShReportBusiness CurrentChequeSh { get; private set; }
        private Guid SelectedVCheckMGuid
        {
            get
            {
                try
                {
                    if (DGCheckM.Rows.Count > 0 && DGCheckM.CurrentRow != null)
                    {
                        return (Guid)DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value;
                    }
                    else
                    {
                        return Guid.Empty;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return Guid.Empty;
            }
        }
        Task<EntityCache.Business.ReceptionCheckBusiness> GetSelectedVCheckMAsync()
        {
            return EntityCache.Business.ReceptionCheckBusiness.GetAsync(ContextGuid, SelectedVCheckMGuid);
        }
        public Guid SelectedGuidSanadM { get; set; } = Guid.Empty;
        public bool SelectCheck
        {
            set
            {
                if (!value)
                {
                    return;
                }
                TCCheckKoli.Tabs[1].Visible = false;
                _selectCheckM = true;
                TCCheckM.Tabs[7].Visible = false;
                TCCheckM.Tabs[6].Visible = false;
                TCCheckM.Tabs[5].Visible = false;
                TCCheckM.Tabs[4].Visible = false;
                TCCheckM.Tabs[3].Visible = false;
                TCCheckM.Tabs[2].Visible = false;
                TCCheckM.Tabs[0].Visible = false;
            }
        }

        private PacketParser.Entities.ENUMCheck? StatusCheckM
        {
            get
            {
                return _st;
            }
            set
            {
                try
                {
                    _st = value;
                    dgCheckMStatus.Visible = false;
                    dgCheckM_DateBargashtORVosol.Visible = false;
                    dgCheckMPlace.Visible = false;
                    dgCheckMDateToPlace.Visible = false;
                    DgR_DateSh.HeaderText = PacketParser.Utilities.GetTranslate("ت سررسید");

                    if (_st.HasValue)
                    {
                        switch (_st)
                        {
                            case PacketParser.Entities.ENUMCheck.vosolshode:
                                {
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("صندوق پذیرنده");
                                    dgCheckMPlace.MinimumWidth = 150;
                                    break;
                                }
                            case PacketParser.Entities.ENUMCheck.BargashtShode:
                                {
                                    dgCheckM_DateBargashtORVosol.HeaderText = PacketParser.Utilities.GetTranslate("ت برگشت");
                                    dgCheckM_DateBargashtORVosol.Visible = true;
                                    break;
                                }
                            case PacketParser.Entities.ENUMCheck.PardakhtShode:
                                {
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("گیرنده");
                                    dgCheckMDateToPlace.Visible = true;
                                    dgCheckMDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت پرداخت");
                                    break;
                                }
                            case PacketParser.Entities.ENUMCheck.vagozarshode:
                                {
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("بانک مقصد");
                                    dgCheckMDateToPlace.Visible = true;
                                    dgCheckMDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت واگذاری");
                                    dgCheckMPlace.MinimumWidth = 150;

                                    break;
                                }

                            case PacketParser.Entities.ENUMCheck.naghdshode:
                                {
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("صندوق");
                                    dgCheckMDateToPlace.Visible = true;
                                    dgCheckMDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت نقد");
                                    break;
                                }

                            case PacketParser.Entities.ENUMCheck.batelshode:
                                {
                                    DgR_DateSh.HeaderText = PacketParser.Utilities.GetTranslate("ت ابطال");
                                    break;
                                }

                            case PacketParser.Entities.ENUMCheck.OdateBargashti:
                                {
                                    dgCheckM_DateBargashtORVosol.Visible = true;
                                    dgCheckM_DateBargashtORVosol.HeaderText = PacketParser.Utilities.GetTranslate("ت وصول");
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("بانک مقصد");
                                    dgCheckMDateToPlace.Visible = true;
                                    dgCheckMDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت واگذاری");
                                    break;
                                }
                        }
                    }

                    if (!_st.HasValue)
                    {
                        dgCheckMStatus.Visible = true;
                    }

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }


        private PacketParser.Entities.ENCheckSHStatus? StatusCheckSh { get; set; }
        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
        public List<EntityCache.Business.ReceptionCheckBusiness> SelectedListChequeM { get; private set; } = new List<EntityCache.Business.ReceptionCheckBusiness>();
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #region CheckM
        string MessageGenerator(PacketParser.Entities.EnChequeOperation status, int sanadNo)
        {
            try
            {
                if (EntityCache.ClsCache.GetCache(ContextGuid).Source == PacketParser.Entities.ENSource.Cheinian)
                {
                    return PacketParser.Utilities.GetTranslate(@"عملیات " + PacketParser.Utilities.GetDisplay(status) + @" چک(ها) طی سند شماره " + sanadNo + @" انجام شد");
                }
                else
                {
                    return PacketParser.Utilities.GetTranslate(@"عملیات " + PacketParser.Utilities.GetDisplay(status) + " چک(ها) انجام شد");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return "";
        }
        #endregion


        void SetUi()
        {
            try
            {
                StatusCheckM = PacketParser.Entities.ENUMCheck.vosolshode;
                PictureBox1.Image = (Image)Properties.Resources.Search_Image;
                DGCheckM.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                DGCheckSH.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                CMAGirandeInfo.Visible = false;
                CMAPreviewPardakht.Visible = false;

                TCCheckKoli.SelectedTabIndex = 0;
                TCCheckM.SelectedTabIndex = 1;

                var nowDate = PacketParser.DateManagment.DateSh;
                #region Check M

                TXTCheckDateDay1.Enabled = false;
                TXTCheckDateDay2.Enabled = false;
                TXTCheckDateMonth1.Enabled = false;
                TXTCheckDateMonth2.Enabled = false;
                TXTCheckDateYear1.Enabled = false;
                TXTCheckDateYear2.Enabled = false;
                ChbFromdate.Checked = false;
                CHBToDate.Checked = false;

                TXTCheckDateDay1.Value = PacketParser.Calendar.GetDayOfDateSh(nowDate);
                TXTCheckDateMonth1.Value = PacketParser.Calendar.GetMonthOfDate(nowDate);
                TXTCheckDateYear1.Value = PacketParser.Calendar.GetYearOfDateSh(nowDate);

                TXTCheckDateDay2.Value = PacketParser.Calendar.GetDayOfDateSh(nowDate);
                TXTCheckDateMonth2.Value = PacketParser.Calendar.GetMonthOfDate(nowDate);
                TXTCheckDateYear2.Value = PacketParser.Calendar.GetYearOfDateSh(nowDate);

                #endregion
                #region Check SH
                txtShDay1.Enabled = false;
                txtShDay2.Enabled = false;
                txtShMounth1.Enabled = false;
                txtShMounth2.Enabled = false;
                txtShYear1.Enabled = false;
                txtShYear2.Enabled = false;
                chbShFromDate.Checked = false;
                chbShToDate.Checked = false;

                txtShDay1.Value = PacketParser.Calendar.GetDayOfDateSh(nowDate);
                txtShMounth1.Value = PacketParser.Calendar.GetMonthOfDate(nowDate);
                txtShYear1.Value = PacketParser.Calendar.GetYearOfDateSh(nowDate);

                txtShDay2.Value = PacketParser.Calendar.GetDayOfDateSh(nowDate);
                txtShMounth2.Value = PacketParser.Calendar.GetMonthOfDate(nowDate);
                txtShYear2.Value = PacketParser.Calendar.GetYearOfDateSh(nowDate);
                _ChequeSh_LoadToken?.Cancel();
                _ChequeSh_LoadToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _ChequeSh_LoadToken.Token;
                var task = Task.Run(() => LoadData_CheckSHAsync(token));
                _ChequeM_LoadToken?.Cancel();
                _ChequeM_LoadToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var tokenCheckMLoadData = _ChequeM_LoadToken.Token;
                var taskCheckM = Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
                #endregion

              
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        internal BindingSource VCheckMBindingSource;
        internal BindingSource VCheckSHBindingSource;
        internal ToolStripMenuItem CMAGirandeInfo;
        internal DevComponents.DotNetBar.TabItem tabP_Pardakhti;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel12;
        internal ToolStripSeparator SP2;
        internal ToolStripMenuItem CMAPardazandeInfo;
        internal ToolStripMenuItem CMAKharjKardan;
        internal ToolStripMenuItem CMACheck;
        internal ToolStripSeparator SP1;
        internal ToolStripMenuItem CMAPreviewReception;
        internal ToolStripMenuItem CMAAddNewAvale2re;
        internal ToolStripMenuItem CMAPreviewPardakht;
        internal ToolStripMenuItem CMAVosool;
        internal ToolStripMenuItem CMAAddNewCheck;
        internal ToolStripMenuItem CMAOdatBargashti;
        internal ToolStripMenuItem CMABatel;
        internal ToolStripMenuItem CMAConvertBargashty2Ghabl;
        internal ToolStripSeparator SP3;
        internal ToolStripMenuItem CMANaghd;
        internal ToolStripMenuItem CMAVagozar;
        internal ContextMenuStrip CMA;
        internal ToolStripMenuItem CMABargasht;
        internal ToolStripMenuItem CMAConvertVagozar2Mojood;
        internal ToolStripMenuItem CMAConvertNaghd2Mojood;
        internal ToolStripMenuItem CMAConvertBatel2Mojood;
        internal ToolStripMenuItem CMAConvertVosol2Vagozar;
        internal ToolStripSeparator sp4;
        internal ToolStripMenuItem CMA_CheckM_GroupSelection;
        internal ToolStripMenuItem CM_CheckM_SelectAll;
        internal ToolStripMenuItem CM_CheckM_DESelectAll;
        internal ToolStripMenuItem CM_CheckM_SelectInvert;
        internal ToolStripMenuItem CMAPayamak_Send;
        internal ToolStripMenuItem CMSabeghe;
        internal DevComponents.DotNetBar.ButtonX BTNVagozar;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGCheckM;
        internal DevComponents.DotNetBar.ButtonX BTNBargasht;
        internal DevComponents.DotNetBar.ButtonX BTNNaghd;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel9;
        internal DevComponents.DotNetBar.TabItem sar_batelshode;
        internal DevComponents.DotNetBar.TabItem TPCheckA;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel1;
        internal GroupBox GroupBox1;
        internal LinkLabel LBLRas;
        internal Label Label17;
        internal Label LBLMCountOFAll;
        internal Label LBLMCountOFSelected;
        internal Label LBLMTotalSum;
        internal Label Label6;
        internal Label Label8;
        internal Label LBLMSelectedSum;
        internal Label Label4;
        internal Label Label1;
        internal GroupBox GroupBox3;
        private CheckBox CHBToDate;
        private CheckBox ChbFromdate;
        internal NumericUpDown TXTCheckDateYear2;
        internal NumericUpDown TXTCheckDateMonth2;
        internal NumericUpDown TXTCheckDateDay2;
        internal NumericUpDown TXTCheckDateYear1;
        internal NumericUpDown TXTCheckDateMonth1;
        internal NumericUpDown TXTCheckDateDay1;
        internal DevComponents.DotNetBar.ButtonX BTNPrintCheckM;
        internal PictureBox PictureBox1;
        internal TextBox TXTCheckMSearch;
        internal FlowLayoutPanel FlowLayoutPanel1;
        internal DevComponents.DotNetBar.ButtonX BTNBatel;
        internal DevComponents.DotNetBar.ButtonX BTNVosool;
        internal DevComponents.DotNetBar.ButtonX BTNOdatBargashti;
        internal DevComponents.DotNetBar.ButtonX BTNBargasht2Ghabl;
        internal DevComponents.DotNetBar.ButtonX BTNVagozar2Mojood;
        internal DevComponents.DotNetBar.ButtonX BTNNaghd2Mojood;
        internal DevComponents.DotNetBar.ButtonX BTNBatel2Mojood;
        internal DevComponents.DotNetBar.ButtonX BTNVosool2Vagozar;
        internal DevComponents.DotNetBar.ButtonX BTNPint_FormCheck;
        internal DevComponents.DotNetBar.TabControl TCCheckM;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel2;
        internal DevComponents.DotNetBar.TabItem sar_koli;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel10;
        internal DevComponents.DotNetBar.TabItem sar_vosolshode;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel8;
        internal DevComponents.DotNetBar.TabItem sar_naghdshode;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel7;
        internal DevComponents.DotNetBar.TabItem sar_vagozarshode;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel6;
        internal DevComponents.DotNetBar.TabItem sar_kharjshode;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel5;
        internal DevComponents.DotNetBar.TabItem sar_bargashti;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel4;
        internal DevComponents.DotNetBar.TabItem sar_mojod;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel15;
        internal DevComponents.DotNetBar.TabItem tabP_Bargashti;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel11;
        internal DevComponents.DotNetBar.TabItem tabP_All;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel14;
        internal DevComponents.DotNetBar.TabItem tabP_BatelShode;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel13;
        internal DevComponents.DotNetBar.TabItem tabP_PardakhtShode;
        internal ContextMenuStrip CMASH;
        internal ToolStripMenuItem Send_SMS;
        internal ToolStripMenuItem View_SanadNO;
        internal DevComponents.DotNetBar.ButtonX BTNSHPardakht;
        internal TextBox TXTCheckSHSearch;
        internal DevComponents.DotNetBar.ButtonX BTNPrintCheckSH;
        internal DevComponents.DotNetBar.ButtonX BTNSHEbtal;
        internal DevComponents.DotNetBar.ButtonX BTNSHBargasht;
        internal FlowLayoutPanel FlowLayoutPanel2;
        internal DevComponents.DotNetBar.ButtonX BTNSHPardakhtShode2Pardakhtani;
        internal DevComponents.DotNetBar.ButtonX BTNSHBatel2Pardakhtani;
        internal DevComponents.DotNetBar.ButtonX BTNSHBargashty2Pardakhtani;
        internal Label LBLSanadNO;
        internal PictureBox PictureBox2;
        internal GroupBox GroupBox4;
        internal ToolStripMenuItem CMCheckSHViewSanad;
        internal ToolStripSeparator ToolStripSeparator2;
        internal ToolStripSeparator ToolStripSeparator3;
        internal ToolStripMenuItem CMPardakhtCheckSH;
        internal ToolStripMenuItem CMAddCheckSHA2re;
        internal MenuStrip MenuStrip1;
        internal ToolStripMenuItem CMCheckM;
        internal ToolStripMenuItem CMCheckSH;
        internal ToolStripMenuItem CMAddCheckSH;
        internal ToolStripMenuItem CMEbtalCheckSH;
        internal ToolStripMenuItem CMBargashtCheckSH;
        internal ToolStripMenuItem CMPardakhtShode2PardakhtaniCheckSH;
        internal ToolStripMenuItem CMBatelToPardakhtaniCheckSH;
        internal ToolStripMenuItem CMBargashtyTpPardakhtaniCheckSH;
        internal ToolStripSeparator ToolStripSeparator4;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel3;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGCheckSH;
        internal GroupBox GroupBox2;
        internal Label LBLSHSelectedSum;
        internal Label LBLSHSumOFAll;
        internal Label Label19;
        internal Label Label20;
        internal Label LBLSHCountOFAll;
        internal Label Label18;
        internal Label LBLSHCountOFSelected;
        internal Label Label21;
        internal DevComponents.DotNetBar.TabItem TPCheckSH;
        internal DevComponents.DotNetBar.TabControl TCCheckKoli;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal ToolStripMenuItem CMACheckVisitor_ElamTahvil;
        internal Label LBLVisitorName;
        private System.ComponentModel.IContainer components;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private CheckBox chbShToDate;
        private CheckBox chbShFromDate;
        internal NumericUpDown txtShYear2;
        internal NumericUpDown txtShMounth2;
        internal NumericUpDown txtShDay2;
        internal NumericUpDown txtShYear1;
        internal NumericUpDown txtShMounth1;
        internal NumericUpDown txtShDay1;
        private ToolStripMenuItem cmCheckSh_RasGiri;
        internal DevComponents.DotNetBar.ButtonX BTNOdatKharjShode;
        private ToolStripMenuItem CMAOdatKharjShode;
        private ToolStripMenuItem mnuChequeMOeration;
        private GroupBox grpCheque;
        private Label lblSayadiIdentity;
        private Label lblSayadiIdentityTitle;
        private Label lblChequeType;
        private Label label2;
        private Label lblSayadiNationalCode;
        private Label lblSayadiNationalCodeTitle;
        private Label lblSayadiName;
        private Label lblSayadiNameTitle;
        private CheckBox lblSayadiRegistered;
        private Label lblSayadiRegisteredTitle;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuAddNewChequeM_Entezami;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel17;
        private DevComponents.DotNetBar.TabItem sar_EntezamiOdat;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel16;
        private DevComponents.DotNetBar.TabItem sar_EntezamiMojod;
        private ToolStripMenuItem mnuAddNewChequeM_Entezami_A2re;
        private ToolStripMenuItem mnuEditChequeM_Entezami;
        internal DevComponents.DotNetBar.ButtonX btnOdatEntezami;
        internal DevComponents.DotNetBar.ButtonX btnOdatToMojodEntezami;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuOdatEntezami;
        private ToolStripMenuItem mnuOdatToMojodEntezami;
        private ToolStripMenuItem mnuPardakhtEntezami;
        private ToolStripMenuItem mnuPardakhtEntezamiA2re;
        private ToolStripMenuItem mnuEditPardakhtEntezami;
        private ToolStripSeparator toolStripMenuItem3;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel19;
        private DevComponents.DotNetBar.TabItem tabP_Entezami_Odat;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel18;
        private DevComponents.DotNetBar.TabItem tabP_Entezami_Pardakhtani;
        internal DevComponents.DotNetBar.TabControl TCCheckSH;
        internal DevComponents.DotNetBar.ButtonX mnuOdatEntezami_Pardakhtani;
        internal DevComponents.DotNetBar.ButtonX mnuOdatToPardakhtani;
        private ToolStripMenuItem mnuChequeShOperation;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem mnuImportChequeMFromExcel;
        internal PictureBox picChequeMFilter;
        private FlowLayoutPanel pnlContent;
        private CheckBox chbChequeShSayadiRegistered;
        private ToolStripMenuItem mnuChangeSandouq;
        internal PictureBox PIC;
        private DataGridViewCheckBoxColumn DGCheckSH_Check;
        private DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DateSarresidSh;
        private DataGridViewTextBoxColumn pardakhtDateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dgCheckSHStatus;
        private DataGridViewTextBoxColumn TafsilName;
        private DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dgP_Price;
        private DataGridViewTextBoxColumn dgP_Guid;
        private DataGridViewCheckBoxColumn DGP_Avale2re;
        private DataGridViewTextBoxColumn dgP_Status;
        private DataGridViewCheckBoxColumn dgR_Checked;
        private DataGridViewTextBoxColumn dgChequeMType;
        private DataGridViewTextBoxColumn DGCheckM_Number;
        private DataGridViewTextBoxColumn DgR_DateSh;
        private DataGridViewTextBoxColumn DGR_ReceptionDate;
        private DataGridViewTextBoxColumn dgCheckMStatus;
        private DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dgCheckM_DateBargashtORVosol;
        private DataGridViewTextBoxColumn dgCheckMDateToPlace;
        private DataGridViewTextBoxColumn dgCheckMPlace;
        private DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dgR_Price;
        private DataGridViewTextBoxColumn dgR_Guid;
        private DataGridViewTextBoxColumn ReceptionDate;
        private DataGridViewTextBoxColumn DgChequeType;
        private DataGridViewTextBoxColumn dgVisitorGuid;
        private DataGridViewTextBoxColumn DgR_GuidSanad;
    }
}
