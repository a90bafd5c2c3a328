using System;
using System.Threading.Tasks;
using DevComponents.DotNetBar.Controls;


namespace AccountingUi
{

    namespace Check.Check
    {
        [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
        public partial class FRMCheck : FormCustom.AccountingBaseForm
        {

            private System.ComponentModel.IContainer components;
            private System.Collections.Generic.IEnumerable<EntityCache.Business.PardakhtCheckShReportBusiness> _chequeShList;
            private System.Collections.Generic.IEnumerable<EntityCache.Business.PardakhtCheckShReportBusiness> _chequeShFilteredList;
            private System.Collections.Generic.IEnumerable<EntityCache.Business.ReceptionCheckReportBusiness> _chequeMList;
            private System.Collections.Generic.IEnumerable<EntityCache.Business.ReceptionCheckReportBusiness> _chequeMFilteredList;
            private System.Collections.Generic.List<Guid> _checkList;
            private int _countOfSelectedCheckM;
            private bool _fullFormLoad;
            private bool _isDisposed;
            private bool _selectCheckM;

            internal System.Windows.Forms.BindingSource VCheckMBindingSource;
            internal System.Windows.Forms.BindingSource VCheckSHBindingSource;
            internal System.Windows.Forms.ToolStripMenuItem CMAGirandeInfo;
            internal DevComponents.DotNetBar.TabItem tabP_Pardakhti;
            internal DevComponents.DotNetBar.TabControlPanel TabControlPanel12;
            internal System.Windows.Forms.ToolStripSeparator SP2;
            internal System.Windows.Forms.ToolStripMenuItem CMAPardazandeInfo;
            internal System.Windows.Forms.ToolStripMenuItem CMAKharjKardan;
            internal System.Windows.Forms.ToolStripMenuItem CMACheck;
            internal System.Windows.Forms.ToolStripSeparator SP1;
            internal System.Windows.Forms.ToolStripMenuItem CMAPreviewReception;
            internal System.Windows.Forms.ToolStripMenuItem CMAAddNewAvale2re;
            internal System.Windows.Forms.ToolStripMenuItem CMAPreviewPardakht;
            internal System.Windows.Forms.ToolStripMenuItem CMAVosool;
            internal System.Windows.Forms.ToolStripMenuItem CMAAddNewCheck;
            internal System.Windows.Forms.ToolStripMenuItem CMAOdatBargashti;
            internal System.Windows.Forms.ToolStripMenuItem CMABatel;
            internal System.Windows.Forms.ToolStripMenuItem CMAConvertBargashty2Ghabl;
            internal System.Windows.Forms.ToolStripSeparator SP3;
            internal System.Windows.Forms.ToolStripMenuItem CMANaghd;
            internal System.Windows.Forms.ToolStripMenuItem CMAVagozar;
            internal System.Windows.Forms.ContextMenuStrip CMA;
            internal System.Windows.Forms.ToolStripMenuItem CMABargasht;
            internal System.Windows.Forms.ToolStripMenuItem CMAConvertVagozar2Mojood;
            internal System.Windows.Forms.ToolStripMenuItem CMAConvertNaghd2Mojood;
            internal System.Windows.Forms.ToolStripMenuItem CMAConvertBatel2Mojood;
            internal System.Windows.Forms.ToolStripMenuItem CMAConvertVosol2Vagozar;
            internal System.Windows.Forms.ToolStripSeparator sp4;
            internal System.Windows.Forms.ToolStripMenuItem CMA_CheckM_GroupSelection;
            internal System.Windows.Forms.ToolStripMenuItem CM_CheckM_SelectAll;
            internal System.Windows.Forms.ToolStripMenuItem CM_CheckM_DESelectAll;
            internal System.Windows.Forms.ToolStripMenuItem CM_CheckM_SelectInvert;
            internal System.Windows.Forms.ToolStripMenuItem CMAPayamak_Send;
            internal System.Windows.Forms.ToolStripMenuItem CMSabeghe;
            internal DevComponents.DotNetBar.ButtonX BTNVagozar;
            internal DevComponents.DotNetBar.Controls.DataGridViewX DGCheckM;
            internal DevComponents.DotNetBar.ButtonX BTNBargasht;
            internal DevComponents.DotNetBar.ButtonX BTNNaghd;
            internal DevComponents.DotNetBar.TabControlPanel TabControlPanel9;
            internal DevComponents.DotNetBar.TabItem sar_batelshode;
            internal DevComponents.DotNetBar.TabItem TPCheckA;
            internal DevComponents.DotNetBar.TabControlPanel TabControlPanel1;
            internal System.Windows.Forms.GroupBox GroupBox1;
            internal System.Windows.Forms.LinkLabel LBLRas;
            internal System.Windows.Forms.Label Label17;
            internal System.Windows.Forms.Label LBLMCountOFAll;
            internal System.Windows.Forms.Label LBLMCountOFSelected;
            internal System.Windows.Forms.Label LBLMTotalSum;
            internal System.Windows.Forms.Label Label6;
            internal System.Windows.Forms.Label Label8;
            internal System.Windows.Forms.Label LBLMSelectedSum;
            internal System.Windows.Forms.Label Label4;
            internal System.Windows.Forms.Label Label1;
            internal System.Windows.Forms.GroupBox GroupBox3;
            private System.Windows.Forms.CheckBox CHBToDate;
            private System.Windows.Forms.CheckBox ChbFromdate;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateYear2;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateMonth2;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateDay2;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateYear1;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateMonth1;
            internal System.Windows.Forms.NumericUpDown TXTCheckDateDay1;
            internal DevComponents.DotNetBar.ButtonX BTNPrintCheckM;
            internal System.Windows.Forms.PictureBox PictureBox1;
            internal System.Windows.Forms.TextBox TXTCheckMSearch;
            internal System.Windows.Forms.FlowLayoutPanel FlowLayoutPanel1;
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
            internal System.Windows.Forms.ContextMenuStrip CMASH;
            internal System.Windows.Forms.ToolStripMenuItem Send_SMS;
            internal System.Windows.Forms.ToolStripMenuItem View_SanadNO;
            internal DevComponents.DotNetBar.ButtonX BTNSHPardakht;
            internal System.Windows.Forms.TextBox TXTCheckSHSearch;
            internal DevComponents.DotNetBar.ButtonX BTNPrintCheckSH;
            internal DevComponents.DotNetBar.ButtonX BTNSHEbtal;
            internal DevComponents.DotNetBar.ButtonX BTNSHBargasht;
            internal System.Windows.Forms.FlowLayoutPanel FlowLayoutPanel2;
            internal DevComponents.DotNetBar.ButtonX BTNSHPardakhtShode2Pardakhtani;
            internal DevComponents.DotNetBar.ButtonX BTNSHBatel2Pardakhtani;
            internal DevComponents.DotNetBar.ButtonX BTNSHBargashty2Pardakhtani;
            internal System.Windows.Forms.Label LBLSanadNO;
            internal System.Windows.Forms.PictureBox PictureBox2;
            internal System.Windows.Forms.GroupBox GroupBox4;
            internal System.Windows.Forms.ToolStripMenuItem CMCheckSHViewSanad;
            internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
            internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator3;
            internal System.Windows.Forms.ToolStripMenuItem CMPardakhtCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMAddCheckSHA2re;
            internal System.Windows.Forms.MenuStrip MenuStrip1;
            internal System.Windows.Forms.ToolStripMenuItem CMCheckM;
            internal System.Windows.Forms.ToolStripMenuItem CMCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMAddCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMEbtalCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMBargashtCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMPardakhtShode2PardakhtaniCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMBatelToPardakhtaniCheckSH;
            internal System.Windows.Forms.ToolStripMenuItem CMBargashtyTpPardakhtaniCheckSH;
            internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator4;
            internal DevComponents.DotNetBar.TabControlPanel TabControlPanel3;
            internal DevComponents.DotNetBar.Controls.DataGridViewX DGCheckSH;
            internal System.Windows.Forms.GroupBox GroupBox2;
            internal System.Windows.Forms.Label LBLSHSelectedSum;
            internal System.Windows.Forms.Label LBLSHSumOFAll;
            internal System.Windows.Forms.Label Label19;
            internal System.Windows.Forms.Label Label20;
            internal System.Windows.Forms.Label LBLSHCountOFAll;
            internal System.Windows.Forms.Label Label18;
            internal System.Windows.Forms.Label LBLSHCountOFSelected;
            internal System.Windows.Forms.Label Label21;
            internal DevComponents.DotNetBar.TabItem TPCheckSH;
            internal DevComponents.DotNetBar.TabControl TCCheckKoli;
            internal DevComponents.DotNetBar.PanelEx PanelEx1;
            internal System.Windows.Forms.ToolStripMenuItem CMACheckVisitor_ElamTahvil;
            internal System.Windows.Forms.Label LBLVisitorName;

            public string SearchString_ChequeM { get; private set; }
            public string SearchString_ChequeSh { get; private set; }
            public EntityCache.Business.ReceptionCheckReportBusiness CurrentChequeM { get; private set; }
            public EntityCache.Business.PardakhtCheckShReportBusiness CurrentChequeSh { get; private set; }
            private Guid SelectedVCheckMGuid
            {
                get
                {
                    try
                    {
                        if (DGCheckM.Rows.Count <= 0 || DGCheckM.CurrentRow == null)
                            return Guid.Empty;
                        return (Guid)DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }

                    return Guid.Empty;
                }
            }
            private Task<EntityCache.Business.ReceptionCheckBusiness> GetSelectedVCheckMAsync()
            {

                return EntityCache.Business.ReceptionCheckBusiness.GetAsync(ContextGuid, SelectedVCheckMGuid);
            }

            public Guid SelectedGuidSanadM { get; set; }

            public bool SelectCheck
            {
                set
                {
                    if (value)
                    {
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

                        switch (_st)
                        {
                            case PacketParser.Entities.ENUMCheck.bargashti:
                                {
                                    dgCheckM_DateBargashtORVosol.HeaderText = PacketParser.Utilities.GetTranslate("ت برگشت");
                                    dgCheckM_DateBargashtORVosol.Visible = true;
                                    break;
                                }

                            case PacketParser.Entities.ENUMCheck.kharjshode:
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

                            case PacketParser.Entities.ENUMCheck.vosolshode:
                                {
                                    dgCheckM_DateBargashtORVosol.Visible = true;
                                    dgCheckM_DateBargashtORVosol.HeaderText = PacketParser.Utilities.GetTranslate("ت وصول");
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("بانک مقصد");
                                    dgCheckMDateToPlace.Visible = true;
                                    dgCheckMDateToPlace.HeaderText = PacketParser.Utilities.GetTranslate("ت واگذاری");
                                    break;
                                }

                            case PacketParser.Entities.ENUMCheck.Mojod:
                                {
                                    dgCheckMPlace.Visible = true;
                                    dgCheckMPlace.HeaderText = PacketParser.Utilities.GetTranslate("صندوق پذیرنده");
                                    dgCheckMPlace.MinimumWidth = 150;
                                    break;
                                }
                        }

                        if (_st is null)
                            dgCheckMStatus.Visible = true;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }
            }

            private PacketParser.Entities.ENCheckSHStatus? StatusCheckSh { get; set; }
            public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

            public bool IsDisposed => base.IsDisposed || _isDisposed;
            public System.Collections.Generic.List<EntityCache.Business.ReceptionCheckBusiness> SelectedListChequeM { get; private set; }
            private int CountOFSelectedCheckM
            {
                get
                {
                    return _countOfSelectedCheckM;
                }
            }

            private string MessageGenerator(PacketParser.Entities.EnChequeOperation status, int sanadNo)
            {
                try
                {
                    if (EntityCache.ClsCache.GetCache(ContextGuid).Source == PacketParser.Entities.ENSource.Hesabdari)
                        return PacketParser.Utilities.GetTranslate(
                            $"عملیات {PacketParser.Utilities.GetDisplay(status)} چک(ها) طی سند شماره {sanadNo} انجام شد"
                            );
                    else
                        return PacketParser.Utilities.GetTranslate(
                            "عملیات " + PacketParser.Utilities.GetDisplay(status) + " چک(ها) انجام شد"
                            );
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

                return "";
            }

            private void SetUi()
            {
                try
                {
                    StatusCheckM = PacketParser.Entities.ENUMCheck.Mojod;
                    PictureBox1.Image = AccountingUi.Properties.Resources.Search_Image;
                    DGCheckM.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                    DGCheckSH.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                    CMAGirandeInfo.Visible = false;
                    CMAPreviewPardakht.Visible = false;

                    TCCheckKoli.SelectedTabIndex = 0;
                    TCCheckM.SelectedTabIndex = 1;

                    string date = PacketParser.DateManagment.DateSh;

                    TXTCheckDateDay1.Enabled = false;
                    TXTCheckDateDay2.Enabled = false;
                    TXTCheckDateMonth1.Enabled = false;
                    TXTCheckDateMonth2.Enabled = false;
                    TXTCheckDateYear1.Enabled = false;
                    TXTCheckDateYear2.Enabled = false;
                    ChbFromdate.Checked = false;
                    CHBToDate.Checked = false;

                    TXTCheckDateDay1.Value = PacketParser.Calendar.GetDayOfDateSh(date);
                    TXTCheckDateMonth1.Value = PacketParser.Calendar.GetMonthOfDate(date);
                    TXTCheckDateYear1.Value = PacketParser.Calendar.GetYearOfDateSh(date);
                    TXTCheckDateDay2.Value = PacketParser.Calendar.GetDayOfDateSh(date);
                    TXTCheckDateMonth2.Value = PacketParser.Calendar.GetMonthOfDate(date);
                    TXTCheckDateYear2.Value = PacketParser.Calendar.GetYearOfDateSh(date);

                    txtShDay1.Enabled = false;
                    txtShDay2.Enabled = false;
                    txtShMounth1.Enabled = false;
                    txtShMounth2.Enabled = false;
                    txtShYear1.Enabled = false;
                    txtShYear2.Enabled = false;
                    chbShFromDate.Checked = false;
                    chbShToDate.Checked = false;

                    txtShDay1.Value = PacketParser.Calendar.GetDayOfDateSh(date);
                    txtShMounth1.Value = PacketParser.Calendar.GetMonthOfDate(date);
                    txtShYear1.Value = PacketParser.Calendar.GetYearOfDateSh(date);
                    txtShDay2.Value = PacketParser.Calendar.GetDayOfDateSh(date);
                    txtShMounth2.Value = PacketParser.Calendar.GetMonthOfDate(date);
                    txtShYear2.Value = PacketParser.Calendar.GetYearOfDateSh(date);

                    Task.Run(() => SetAccessAsync());

                    //load chequeSh async.
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new System.Threading.CancellationTokenSource(60 * 1000 /*timeout ms*/);
                    var cancellCheckShLoadData = _ChequeSh_LoadToken.Token;
                    Task.Run(() => LoadData_CheckSHAsync(cancellCheckShLoadData)); // این فراخوانی کاملا مهم است و نباید با انتظار همراه باشد

                    //load chequeM async.
                    _ChequeM_LoadToken?.Cancel();
                    _ChequeM_LoadToken = new System.Threading.CancellationTokenSource(60 * 1000 /*timeout ms*/);
                    var cancellCheckMLoadData = _ChequeM_LoadToken.Token;
                    Task.Run(() => LoadData_CheckMAsync(cancellCheckMLoadData)); // این فراخوانی کاملا مهم است و نباید با انتظار همراه باشد
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
            private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
            private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
            private System.Windows.Forms.CheckBox chbShToDate;
            private System.Windows.Forms.CheckBox chbShFromDate;
            internal System.Windows.Forms.NumericUpDown txtShYear2;
            internal System.Windows.Forms.NumericUpDown txtShMounth2;
            internal System.Windows.Forms.NumericUpDown txtShDay2;
            internal System.Windows.Forms.NumericUpDown txtShYear1;
            internal System.Windows.Forms.NumericUpDown txtShMounth1;
            internal System.Windows.Forms.NumericUpDown txtShDay1;
            private System.Windows.Forms.ToolStripMenuItem cmCheckSh_RasGiri;
            internal DevComponents.DotNetBar.ButtonX BTNOdatKharjShode;
            private System.Windows.Forms.ToolStripMenuItem CMAOdatKharjShode;
            private System.Windows.Forms.ToolStripMenuItem mnuChequeMOeration;
            private System.Windows.Forms.GroupBox grpCheque;
            private System.Windows.Forms.Label lblSayadiIdentity;
            private System.Windows.Forms.Label lblSayadiIdentityTitle;
            private System.Windows.Forms.Label lblChequeType;
            private System.Windows.Forms.Label label2;
            private System.Windows.Forms.Label lblSayadiNationalCode;
            private System.Windows.Forms.Label lblSayadiNationalCodeTitle;
            private System.Windows.Forms.Label lblSayadiName;
            private System.Windows.Forms.Label lblSayadiNameTitle;
            private System.Windows.Forms.CheckBox lblSayadiRegistered;
            private System.Windows.Forms.Label lblSayadiRegisteredTitle;

            private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
            private System.Windows.Forms.ToolStripMenuItem mnuAddNewChequeM_Entezami;
            private DevComponents.DotNetBar.TabControlPanel tabControlPanel17;
            private DevComponents.DotNetBar.TabItem sar_EntezamiOdat;
            private DevComponents.DotNetBar.TabControlPanel tabControlPanel16;
            private DevComponents.DotNetBar.TabItem sar_EntezamiMojod;
            private System.Windows.Forms.ToolStripMenuItem mnuAddNewChequeM_Entezami_A2re;
            private System.Windows.Forms.ToolStripMenuItem mnuEditChequeM_Entezami;
            internal DevComponents.DotNetBar.ButtonX btnOdatEntezami;
            internal DevComponents.DotNetBar.ButtonX btnOdatToMojodEntezami;
            private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
            private System.Windows.Forms.ToolStripMenuItem mnuOdatEntezami;
            private System.Windows.Forms.ToolStripMenuItem mnuOdatToMojodEntezami;
            private System.Windows.Forms.ToolStripMenuItem mnuPardakhtEntezami;
            private System.Windows.Forms.ToolStripMenuItem mnuPardakhtEntezamiA2re;
            private System.Windows.Forms.ToolStripMenuItem mnuEditPardakhtEntezami;
            private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
            private DevComponents.DotNetBar.TabControlPanel tabControlPanel19;
            private DevComponents.DotNetBar.TabItem tabP_Entezami_Odat;
            private DevComponents.DotNetBar.TabControlPanel tabControlPanel18;
            private DevComponents.DotNetBar.TabItem tabP_Entezami_Pardakhtani;
            internal DevComponents.DotNetBar.TabControl TCCheckSH;
            internal DevComponents.DotNetBar.ButtonX mnuOdatEntezami_Pardakhtani;
            internal DevComponents.DotNetBar.ButtonX mnuOdatToPardakhtani;
            private System.Windows.Forms.ToolStripMenuItem mnuChequeShOperation;
            private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
            private System.Windows.Forms.ToolStripMenuItem mnuImportChequeMFromExcel;
            internal System.Windows.Forms.PictureBox picChequeMFilter;
            private System.Windows.Forms.FlowLayoutPanel pnlContent;
            private System.Windows.Forms.CheckBox chbChequeShSayadiRegistered;
            private System.Windows.Forms.DataGridViewCheckBoxColumn DGCheckSH_Check;
            private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
            private System.Windows.Forms.DataGridViewTextBoxColumn DateSarresidSh;
            private System.Windows.Forms.DataGridViewTextBoxColumn pardakhtDateShDataGridViewTextBoxColumn;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgCheckSHStatus;
            private System.Windows.Forms.DataGridViewTextBoxColumn TafsilName;
            private System.Windows.Forms.DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn1;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgP_Price;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgP_Guid;
            private System.Windows.Forms.DataGridViewCheckBoxColumn DGP_Avale2re;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgP_Status;
            private System.Windows.Forms.DataGridViewCheckBoxColumn dgR_Checked;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgChequeMType;
            private System.Windows.Forms.DataGridViewTextBoxColumn DGCheckM_Number;
            private System.Windows.Forms.DataGridViewTextBoxColumn DgR_DateSh;
            private System.Windows.Forms.DataGridViewTextBoxColumn DGR_ReceptionDate;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgCheckMStatus;
            private System.Windows.Forms.DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgCheckM_DateBargashtORVosol;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgCheckMDateToPlace;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgCheckMPlace;
            private System.Windows.Forms.DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgR_Price;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgR_Guid;
            private System.Windows.Forms.DataGridViewTextBoxColumn ReceptionDate;
            private System.Windows.Forms.DataGridViewTextBoxColumn DgChequeType;
            private System.Windows.Forms.DataGridViewTextBoxColumn dgVisitorGuid;
            private System.Windows.Forms.ToolStripMenuItem mnuChangeSandouq;
            private System.Windows.Forms.DataGridViewTextBoxColumn DgR_GuidSanad;
            internal System.Windows.Forms.PictureBox PIC;
        }
    }
}
