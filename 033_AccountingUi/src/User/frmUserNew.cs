using AccountingDal;
using AccountingDal.Access.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.SanadStatusReport;
using AccountingUi.SanadStatusReport.UserControls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom;
using FormCustom.UC;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.products_group;
using System.Data;
using System.Security.AccessControl;
using AccountingUi.Decimal.Uc;
using DataGridViewButtonColumn = System.Windows.Forms.DataGridViewButtonColumn;
using TimeAttendanceDAL;

namespace AccountingUi.User
{
    public partial class frmUserNew : AccountingBaseForm
    {
        private void UC_Groupping_SelectedGroupChanged() => AddGroupKardexAccess();
        #region Field

        private string _version;
        private UserAccBusiness _user;
        private UserAccBusiness _originalObject;

        #endregion

        #region Controls

        private IContainer components;
        private Panel panel3;
        private PictureBox pictureBox9;
        private PictureBox pictureBox8;
        private PictureBox pictureBoxDropDone;
        private PictureBox pictureBox5;
        private PictureBox pictureBox4;
        private PictureBox pictureBox3;
        private Label lblPublicInfo;
        private Label lblProductInfo;
        private Label lblHesabInfo;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlPublicInfo;
        private Panel pnlProductInfo;
        private Panel pnlHesabInfo;
        private Panel panel2;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        private Panel panel1;
        private UcGroupBox ucGroupBox1;
        internal TextBox txt_name;
        internal Label Label1;
        internal TextBox txt_description;
        internal Label Label4;
        internal Panel panel27;
        internal RadioButton rbtnDisableProduct_Error;
        internal RadioButton rbtnDisableProduct_Warning;
        internal RadioButton rbtnDisableProduct_None;
        internal Label label205;
        private UcGroupBox ucGroupBox2;
        internal DataGridView DGrid;
        internal DataGridViewTextBoxColumn NameDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn1;
        internal DataGridViewTextBoxColumn UserGuidDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn5;
        internal DataGridViewTextBoxColumn UserNameDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn7;
        internal DataGridViewCheckBoxColumn DataGridViewCheckBoxColumn1;
        internal DataGridViewTextBoxColumn DateMDataGridViewTextBoxColumn;
        internal BindingSource CashierBindingSource;
        private UcButtons btnSelectCashier;
        private UcButtons btnAddCashier;
        internal UcProductGroup UC_Groupping;
        internal Label Label14;
        internal Label Label15;
        internal DataGridView DGTafsilLevel;
        private DataGridViewCheckBoxColumn DGTafsil_JustList_Checked;
        private DataGridViewCheckBoxColumn DGTafsil_Checked;
        private DataGridViewTextBoxColumn DGTafsil_Guid;
        private DataGridViewTextBoxColumn DGTafsil_Name;
        private DataGridViewTextBoxColumn DataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn DataGridViewTextBoxColumn4;
        internal BindingSource TafsilLevelBindingSource;
        private UcKardexAccessList ucKardexAccessList1;
        private Panel pnlOrderSetting;
        private Panel pnlKhazaneSetting;
        private Panel pnlSanadSetting;
        private Panel pnlDepotSetting;
        private Panel pnlSanadStatusAccess;
        private PictureBox picSanadStatusReportAccess_;
        private PictureBox picSanadSetting_;
        private PictureBox picDepotSetting_;
        private PictureBox picKhazaneSetting_;
        private PictureBox picOrderSetting_;
        private PictureBox picSanadStatusReportAccess;
        private PictureBox picSanadSetting;
        private PictureBox picDepotSetting;
        private PictureBox picKhazaneSetting;
        private PictureBox picOrderSetting;
        private Label lblOrderSetting;
        private Label lblDepotSetting;
        private Label lblKhazaneSetting;
        private Label lblSanadStatusReportAccess;
        private Label lblSanadSetting;
        private FlowLayoutPanel flowLayoutPanel2;
        private UcGroupBox ucGroupBox3;
        private Panel panel4;
        private UcSanadStatusReportUserAccess ucSellFromAccounting;
        private UcSanadStatusReportUserAccess ucSellAfterEdit;
        private UcSanadStatusReportUserAccess ucSellFromClients;
        private UcSanadStatusReportUserAccess ucSellTaxAccepted;
        private UcSanadStatusReportUserAccess ucSellTaxFailed;
        private UcSanadStatusReportUserAccess ucSellSendToTax;
        private Panel panel5;
        private UcSanadStatusReportUserAccess ucBuyAfterEdit;
        private UcSanadStatusReportUserAccess ucBuyFromClients;
        private UcSanadStatusReportUserAccess ucBuyFromAccounting;
        private UcGroupBox ucGroupBox5;
        private Panel panel6;
        private UcSanadStatusReportUserAccess ucBackSellAfterEdit;
        private UcSanadStatusReportUserAccess ucBackSellFromClients;
        private UcSanadStatusReportUserAccess ucBackSellFromAccounting;
        private UcGroupBox ucGroupBox4;
        private Panel panel7;
        private UcSanadStatusReportUserAccess ucBackBuyAfterEdit;
        private UcSanadStatusReportUserAccess ucBackBuyFromClients;
        private UcSanadStatusReportUserAccess ucBackBuyFromAccounting;
        private UcGroupBox ucGroupBox6;
        private Panel panel9;
        private UcSanadStatusReportUserAccess ucPishFactorAfterEdit;
        private UcSanadStatusReportUserAccess ucPishFactorFromClients;
        private UcSanadStatusReportUserAccess ucPishFactorFromAccounting;
        private UcGroupBox ucGroupBox8;
        private Panel panel10;
        private UcSanadStatusReportUserAccess ucPreBuyAfterEdit;
        private UcSanadStatusReportUserAccess ucPreBuyFromClients;
        private UcSanadStatusReportUserAccess ucPreBuyFromAccounting;
        private UcGroupBox ucGroupBox9;
        private Panel panel11;
        private UcSanadStatusReportUserAccess ucZayeatAfterEdit;
        private UcSanadStatusReportUserAccess ucZayeatFromClients;
        private UcSanadStatusReportUserAccess ucZayeatFromAccounting;
        private UcGroupBox ucGroupBox10;
        private Panel panel12;
        private UcSanadStatusReportUserAccess ucAmaniVorodAfterEdit;
        private UcSanadStatusReportUserAccess ucAmaniVorodFromClients;
        private UcSanadStatusReportUserAccess ucAmaniVorodFromAccounting;
        private UcGroupBox ucGroupBox11;
        private Panel panel13;
        private UcSanadStatusReportUserAccess ucAmaniKhorojAfterEdit;
        private UcSanadStatusReportUserAccess ucAmaniKhorojFromClients;
        private UcSanadStatusReportUserAccess ucAmaniKhorojFromAccounting;
        private UcGroupBox ucGroupBox12;
        private Panel panel14;
        private UcSanadStatusReportUserAccess ucPardakhtSmsParser;
        private UcSanadStatusReportUserAccess ucPardakhtAfterEdit;
        private UcSanadStatusReportUserAccess ucPardakhtFromClients;
        private UcSanadStatusReportUserAccess ucPardakhtFromAccounting;
        private UcGroupBox ucGroupBox13;
        private Panel panel8;
        private UcSanadStatusReportUserAccess ucReceptionSmsParser;
        private UcSanadStatusReportUserAccess ucReceptionAfterEdit;
        private UcSanadStatusReportUserAccess ucReceptionFromClients;
        private UcSanadStatusReportUserAccess ucReceptionFromAccounting;
        private UcGroupBox ucGroupBox7;
        private Panel panel16;
        private UcSanadStatusReportUserAccess ucSanadChequeInsert;
        private UcGroupBox ucGroupBox15;
        private Panel panel15;
        private UcSanadStatusReportUserAccess ucSanadAfterEdit;
        private UcSanadStatusReportUserAccess ucSanadInsert;
        private UcGroupBox ucGroupBox14;
        private Panel panel18;
        private UcSanadStatusReportUserAccess ucAnbarGardaniAfterEdit;
        private UcSanadStatusReportUserAccess ucAnbarGardaniInsert;
        private UcGroupBox ucGroupBox17;
        private Panel panel17;
        private UcSanadStatusReportUserAccess ucResidAfterEdit;
        private UcSanadStatusReportUserAccess ucResidInsert;
        private UcGroupBox ucGroupBox16;
        private UcSanadStatusAccess ucSanadStatusAccess1;
        private CheckBox chbMainNotinf;
        private PictureBox pictureBox6;
        private PictureBox picOtherSetting;
        private Label lblOtherSetting;
        private Panel pnlOtherSetting;
        internal Panel panel19;
        internal RadioButton rbDashboard;
        internal RadioButton rbSimple;
        internal RadioButton rbCurrencyDashboard;
        private UcGroupBox ucGroupBox19;
        private PictureBox pictureBox2;
        private PictureBox pictureBox7;
        private Label lblCurrencySetting;
        private FlowLayoutPanel flowLayoutPanel3;
        private Panel panel20;
        private UcSanadStatusReportUserAccess ucSarNakhEdit;
        private UcSanadStatusReportUserAccess ucSarNakhAdd;
        private UcGroupBox ucGroupBox18;
        private Panel panel24;
        private Panel panel25;
        private UcKardexAccessList ucKardexAccessList3;
        internal UcProductGroup ucProductGroup2;
        internal Label label3;
        private UcKardexAccessList ucKardexAccessList2;
        internal UcProductGroup ucProductGroup1;
        internal Label label2;
        private Panel panel21;
        private Panel panel22;
        private UcSanadStatusReportUserAccess ucSanadStatusReportSelect1;
        private UcSanadStatusReportUserAccess ucSanadStatusReportSelect2;
        private UcGroupBox ucGroupBox20;
        private Panel panel23;
        private UcSanadStatusReportUserAccess ucSanadStatusReportSelect3;
        private UcSanadStatusReportUserAccess ucSanadStatusReportSelect4;
        private UcGroupBox ucGroupBox21;
        private Panel pnlCurrency;
        private ucSelectCurrencyDoshbord ucSelectCurrencyDoshbord1;
        private CheckBox chbCurrency;

        #endregion

        #region Property

        public IMenuAccess Access { get; private set; }

        private bool _isDisposed;

        /// <summary>
        /// True as soon as Dispose has begun, not only once base disposal has finished. Background
        /// loops and posted delegates check this to stop touching controls while the form is being
        /// torn down.
        /// </summary>
        public bool IsDisposed
        {
            // _isDisposed is set on the first line of Dispose, before base.Dispose runs. Code that
            // polls this property sees the form as gone during the rest of disposal.
            get { return base.IsDisposed || this._isDisposed; }
        }

        #endregion
        AccountingDal.SqlServerMaliYearClass.SqlMaliYears _current;

        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds both Guid lists from the grid rather than merging. A row checked in both
        /// columns is added to both lists.
        /// </summary>
        private void SaveListTafsilLevel()
        {
            // For Save

            #region Safe

            // For Save

            try
            {
                // Both lists are cleared first, so rows unchecked in the grid drop out of the
                // saved access.
                this._user.UserAccess.TafsilGroupGuid.Clear();
                this._user.UserAccess.TafsilGroupJustListGuid.Clear();

                for (int i = 0; i <= this.DGTafsilLevel.RowCount - 1; i++)
                {
                    // Each checkbox value is cast directly to bool. An exception stops the loop
                    // and is logged, and the lists keep only the rows added before it.
                    if ((bool)this.DGTafsilLevel[DGTafsil_Checked.Index, i].Value)
                    {
                        this._user.UserAccess.TafsilGroupGuid.Add((Guid)this.DGTafsilLevel[DGTafsil_Guid.Index, i].Value);
                    }

                    if ((bool)this.DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        this._user.UserAccess.TafsilGroupJustListGuid.Add((Guid)this.DGTafsilLevel[DGTafsil_Guid.Index, i].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            #endregion Safe
        }

        private async Task LoadTafsilLevelAsync(CancellationToken token = default)
        {
            try
            {
                // Loads the detail-account groups of the Accounting system, then binds them on the
                // UI thread as a sortable list.
                IEnumerable<TafsilGroupBusiness> lstTafsilLevel = await TafsilGroupBusiness.GetAllAsync(this.ContextGuid, EnSystem.Accounting, true, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so the method polls every 500 ms until the
                // handle exists. It checks for disposal and cancellation before each wait so it
                // can never loop on a form that will not get a handle.
                while (!this.IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(500);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {


                    try
                    {
                        // Replacing DataSource rebinds the grid. Checkbox states shown come from
                        // the loaded groups, not from the user's saved lists.
                        this.DGTafsilLevel.DataSource =
                            Utilities.ToSortableBindingList(
                                lstTafsilLevel);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                }));



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task LoadCashiersAsync(CancellationToken token = default)
        {
            try
            {
                // An empty user Guid is thrown here and caught by this method's own catch, so it
                // is logged and no cashiers are loaded.
                if (this._user.GetGuid() == Guid.Empty)
                    throw new ArgumentException("userGuid is empty!");


                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var lstCashier = await CashierBusiness.GetAllAsync(this.ContextGuid, _user.GetGuid(), true, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Polls every 100 ms for the window handle, checking for disposal or cancellation
                // after each wait.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again inside the posted delegate because the form can be closed
                        // between BeginInvoke and the delegate running.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // A null list from the business layer clears the binding source instead of
                        // throwing.
                        this.CashierBindingSource.DataSource = lstCashier?.ToSortableBindingList(token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Colors rows by checkbox state. Both columns checked gives Green, only the just-list
        /// column gives Lime, and anything else, including only the main column, gives White.
        /// </summary>
        private void HighLightGrid_TafsilLevel()
        {
            try
            {
                for (int i = 0; i <= this.DGTafsilLevel.RowCount - 1; i++)
                {
                    if ((bool)this.DGTafsilLevel[DGTafsil_Checked.Index, i].Value &&
                        (bool)this.DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        this.DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.Green;
                    }
                    else if ((bool)this.DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        this.DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.Lime;

                    }
                    else
                    {
                        // Writes White only when the row is not already white.
                        if (this.DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor != Color.White)
                        {
                            this.DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.White;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task FillDataAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // These four loads are started and not awaited. FillDataAsync continues with the
                // product groups at once, and each load waits for the window handle on its own.
                _ = Task.Run(async () =>
                {
                    // Called with default rather than token, so cancelling FillDataAsync does not
                    // reach this initializer.
                    await ucSanadStatusAccess1.InitAsync(this.ContextGuid, _user, default);
                });

                _ = Task.Run(async () =>
                {
                    await LoadTafsilLevelAsync(token);
                });

                _ = Task.Run(() => InitSanadStatusReportAsync(token));

                // The cashier load uses its own token source, not the token passed in. Each call
                // cancels the previous source, so a repeated FillDataAsync leaves only the newest
                // load able to fill CashierBindingSource.
                _ = Task.Run(async () =>
                {
                    _loadCashierToken?.Cancel();
                    _loadCashierToken = new CancellationTokenSource();
                    await this.LoadCashiersAsync(_loadCashierToken.Token);
                });

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Loads only active product groups of the Product type for this form's system,
                // including child groups. The same list feeds both product-group pickers.
                var prdGroupList = await PrdGroupBusiness.GetAllAsync(this.ContextGuid, new ProductGroupFilter()
                {
                    LoadJustParents = false,
                    LoadParentWithGuidEmpty = false,
                    FillFullGroupName = false,
                    Status = true,
                    System = this.system,
                    Type = EnProductType.Product,
                }, token);


                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Entries with an empty Guid are dropped. A null KardexAccessList leaves
                // _kardexAccess null.
                this._kardexAccess = this._user.UserAccess.KardexAccessList?.Where(q => q.Guid != Guid.Empty).ToList();
                var list = new List<Guid>();

                // Replaces a null currency list with an empty one, so AddRange never gets null and
                // the setting holds a list afterwards.
                this._user.UserAccess.DecimalSetting.SelectedCurrencyGuid ??= [];

                // The currency control gets this separate list rather than the setting's own list
                // instance.
                list.AddRange(this._user.UserAccess.DecimalSetting.SelectedCurrencyGuid);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // The delegate is an async lambda, so BeginInvoke returns once it reaches its
                // first await. The rest resumes on the UI thread through the form's
                // synchronization context, and any exception thrown after an await is handled only
                // by the inner try below.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        txt_name.Text = this._user.Name;
                        txt_description.Text = this._user.Description;

                        chbMainNotinf.Checked = this._user.UserAccess.MainNotificationAccess;
                        chbCurrency.Checked = this._user.UserAccess.GoldAndCurrencyAccess;
                        rbtnDisableProduct_Error.Checked = this._user.UserAccess.DisableProductInOrderSell == ReturnedState.Error;
                        rbtnDisableProduct_Warning.Checked = this._user.UserAccess.DisableProductInOrderSell == ReturnedState.Warning;
                        rbtnDisableProduct_None.Checked = !rbtnDisableProduct_Error.Checked && !rbtnDisableProduct_Warning.Checked;

                        // The dashboard kind as btnSabt stores it; neither flag means the simple one.
                        rbSimple.Checked = !this._user.UserAccess.DashboardAccess && !this._user.UserAccess.CurrencyDashboardAccess;
                        rbDashboard.Checked = this._user.UserAccess.DashboardAccess;
                        rbCurrencyDashboard.Checked = this._user.UserAccess.CurrencyDashboardAccess;

                        // Cashiers load in parallel, so this loop only marks cashiers already
                        // bound when it runs. If CashierBindingSource has no data source yet, the
                        // cast gives null, every lookup is null, and nothing is marked.
                        if (this._user.UserAccess.AccessCashierList != null)
                        {
                            foreach (var item in this._user.UserAccess.AccessCashierList)
                            {
                                // Matches by Guid; access entries with no bound cashier of that
                                // Guid are skipped.
                                var find = ((List<CashierBusiness>)CashierBindingSource.DataSource)?.FirstOrDefault(p => p.Guid == item.Guid);

                                if (find == null)
                                    continue;

                                find.Selected = true;
                            }
                        }


                        ucProductGroup1.Init(this.ContextGuid, prdGroupList, default);

                        this.ucSelectCurrencyDoshbord1.Init(this.ContextGuid, list);

                        // The default group Guid is matched to a tree node by its string form;
                        // both pickers must be initialized before a node can be selected.
                        ucProductGroup1.SelectNodeByValue(this._user.UserAccess.ProductDefaultGroup.ToString());

                        ucProductGroup2.Init(this.ContextGuid, prdGroupList, default);
                        ucProductGroup2.SelectNodeByValue(this._user.UserAccess.AddProductDefaultGroup.ToString());

                        // A null access list is replaced by an empty one so each kardex control
                        // always gets a list.
                        ucKardexAccessList1.Init(_user.UserAccess.KardexAccessList ?? new List<clsKardexAccess>(), default);
                        ucKardexAccessList2.Init(_user.UserAccess.AddKardexAccessList ?? new List<clsKardexAccess>(), default);
                        ucKardexAccessList3.Init(_user.UserAccess.RecycleKardexAccessList ?? new List<clsKardexAccess>(), default);

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        /// <summary>
        /// Runs at most once: _isDisposed is checked and then set first, so a second call returns
        /// straight away and pending loops in this form stop at their next check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                this._isDisposed = true;


                // Unless the dialog closed with OK, _originalObject is mapped back onto _user by
                // UserAccMapper.MapAsync. The call is not awaited, so
                // this catch only sees exceptions thrown before its first await.
                if (base.DialogResult != DialogResult.OK)
                {
                    try
                    {
                        UserAccMapper.Instance.MapAsync(this.ContextGuid, this._originalObject, this._user);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
                // Cancels a cashier load still in flight before the token source is disposed, so
                // it exits at its next token check instead of binding to a closing form.
                _loadCashierToken?.Cancel();
                _loadCashierToken?.Dispose();
                _loadCashierToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        List<clsKardexAccess> _kardexAccess;

        /// <summary>
        /// Reads every status-report row once, then hands the same list to each group initializer
        /// on the thread pool. Each initializer waits for the window handle and posts its own UI
        /// work.
        /// </summary>
        private async Task InitSanadStatusReportAsync(CancellationToken token)
        {
            try
            {
                var listStatus = await SanadStatusReportBusiness.GetAllAsync(this.ContextGuid, null, null, true, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    // The form may have closed between posting and running, so this is checked
                    // again before any initializer is started.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Started from the UI thread through Task.Run, so none of these
                        // initializers block the message loop. Exceptions inside them are logged
                        // by their own catch blocks.
                        _ = Task.Run(() => ucSanadStatusAccess1.InitAsync(this.ContextGuid, _user, listStatus));

                        _ = Task.Run(() => InitOrderSellStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderBuyStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderBackSellStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderBackBuyStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderPreSellStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderPreBuyStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderZayeatStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderAmaniVorodStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOrderAmaniKhorojStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitReceptionStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitPardakhtStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitSanadsStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitDepotsStatusReportAsync(listStatus, token));

                        _ = Task.Run(() => InitOtherStatusReportAsync(listStatus, token));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    return;


                }));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

#if false // another version: these pickers take (context, user, rows) and the rows an ActionValue/CreateSanadFromId that no part holds; frmUserNew.StatusInit.cs fills them over the built UcSanadStatusReportUserAccess.InitAsync
        private async Task InitOrderSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            try
            {
                // The loop exits without touching controls if the form is disposed or the token is
                // cancelled before the handle exists.
                while ((!this.IsHandleCreated))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    // Each control receives the rows for one ActionValue and one
                    // CreateSanadFromId, for example Sell with 0, 5, 1, 2, 3 and 4 for the six
                    // sale controls. listStatus is enumerated again for every filter.
                    ucSellFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 0));
                    ucSellSendToTax.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 5));
                    ucSellFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 1));
                    ucSellAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 2));
                    ucSellTaxAccepted.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 3));
                    ucSellTaxFailed.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 4));

                    ucBuyFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Buy && q.CreateSanadFromId == 0));
                    ucBuyFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Buy && q.CreateSanadFromId == 1));
                    ucBuyAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Buy && q.CreateSanadFromId == 2));

                    ucBackSellFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackSell && q.CreateSanadFromId == 0));
                    ucBackSellFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackSell && q.CreateSanadFromId == 1));
                    ucBackSellAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackSell && q.CreateSanadFromId == 2));

                    ucBackBuyFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackBuy && q.CreateSanadFromId == 0));
                    ucBackBuyFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackBuy && q.CreateSanadFromId == 1));
                    ucBackBuyAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.BackBuy && q.CreateSanadFromId == 2));

                    ucPishFactorFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishSell && q.CreateSanadFromId == 0));
                    ucPishFactorFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishSell && q.CreateSanadFromId == 1));
                    ucPishFactorAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishSell && q.CreateSanadFromId == 2));

                    ucPreBuyFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishBuy && q.CreateSanadFromId == 0));
                    ucPreBuyFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishBuy && q.CreateSanadFromId == 1));
                    ucPreBuyAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.PishBuy && q.CreateSanadFromId == 2));

                    // ucSanadStatusReportSelect1 is initialized several times in a row. Before
                    // each Init, CreateSanadFromId is set to the same value as the filter, so the
                    // property and the rows passed in always agree.
                    this.ucSanadStatusReportSelect1.CreateSanadFromId = 0;
                    this.ucSanadStatusReportSelect1.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AddSanad && q.CreateSanadFromId == 0));

                    // SanadId is assigned before this Init and the following ones for this
                    // control, and set again further down before the next group of calls.
                    this.ucSanadStatusReportSelect1.SanadId = EnSanadId.Sanad;
                    this.ucSanadStatusReportSelect1.CreateSanadFromId = 4;
                    this.ucSanadStatusReportSelect1.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AddSanad && q.CreateSanadFromId == 4));

                    this.ucSanadStatusReportSelect1.CreateSanadFromId = 2;
                    this.ucSanadStatusReportSelect1.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AddSanad && q.CreateSanadFromId == 2));


                    this.ucSanadStatusReportSelect1.CreateSanadFromId = 1;
                    this.ucSanadStatusReportSelect1.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AddSanad && q.CreateSanadFromId == 1));


                    ucZayeatFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Zayeat && q.CreateSanadFromId == 0));
                    ucZayeatFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Zayeat && q.CreateSanadFromId == 1));
                    ucZayeatAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Zayeat && q.CreateSanadFromId == 2));

                    ucAmaniVorodFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniVorod && q.CreateSanadFromId == 0));
                    ucAmaniVorodFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniVorod && q.CreateSanadFromId == 1));
                    ucAmaniVorodAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniVorod && q.CreateSanadFromId == 2));

                    ucAmaniKhorojFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniKhoroj && q.CreateSanadFromId == 0));
                    ucAmaniKhorojFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniKhoroj && q.CreateSanadFromId == 1));
                    ucAmaniKhorojAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AmaniKhoroj && q.CreateSanadFromId == 2));

                    ucReceptionFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Reception && q.CreateSanadFromId == 0));
                    ucReceptionFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Reception && q.CreateSanadFromId == 1));
                    ucReceptionAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Reception && q.CreateSanadFromId == 2));
                    ucReceptionSmsParser.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Reception && q.CreateSanadFromId == 3));

                    ucPardakhtFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Payment && q.CreateSanadFromId == 0));
                    ucPardakhtFromClients.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Payment && q.CreateSanadFromId == 1));
                    ucPardakhtAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Payment && q.CreateSanadFromId == 2));
                    ucPardakhtSmsParser.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Payment && q.CreateSanadFromId == 3));

                    this.ucSanadStatusReportSelect1.SanadId = EnSanadId.Sanad;
                    this.ucSanadStatusReportSelect1.CreateSanadFromId = 0;
                    this.ucSanadStatusReportSelect1.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.SendSanadToAccounting && q.CreateSanadFromId == 0));

                    // Select2 gets the same SendSanadToAccounting rows with CreateSanadFromId 0 as
                    // Select1 but a different SanadId, so the two differ only in the SanadId they
                    // carry.
                    this.ucSanadStatusReportSelect2.SanadId = EnSanadId.Cheque;
                    this.ucSanadStatusReportSelect2.CreateSanadFromId = 0;
                    this.ucSanadStatusReportSelect2.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.SendSanadToAccounting && q.CreateSanadFromId == 0));

                    this.ucSanadStatusReportSelect3.SanadId = EnSanadId.Resid;
                    this.ucSanadStatusReportSelect3.CreateSanadFromId = 0;
                    this.ucSanadStatusReportSelect3.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.SendResidToAccounting && q.CreateSanadFromId == 0));

                    // Select3 is initialized twice with SanadId Resid, first for CreateSanadFromId
                    // 0 and then for 4.
                    this.ucSanadStatusReportSelect3.SanadId = EnSanadId.Resid;
                    this.ucSanadStatusReportSelect3.CreateSanadFromId = 4;
                    this.ucSanadStatusReportSelect3.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.SendResidToAccounting && q.CreateSanadFromId == 4));

                    ucSanadChequeInsert.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.SendChequeToAccounting && q.CreateSanadFromId == 0));

                    ucAnbarGardaniInsert.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AnbarGardani && q.CreateSanadFromId == 0));
                    ucAnbarGardaniAfterEdit.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AnbarGardani && q.CreateSanadFromId == 2));

                    // Select4 gets the AnbarGardani rows with CreateSanadFromId 0, the same rows
                    // as ucAnbarGardaniInsert, with SanadId Balance.
                    ucSanadStatusReportSelect4.SanadId = EnSanadId.Balance;
                    ucSanadStatusReportSelect4.CreateSanadFromId = 0;
                    ucSanadStatusReportSelect4.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.AnbarGardani && q.CreateSanadFromId == 0));
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task InitOrderBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            try
            {
                while ((!this.IsHandleCreated))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task InitOrderBackSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            try
            {
                while ((!this.IsHandleCreated))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {

                    ucSellFromAccounting.Init(this.ContextGuid, _user, listStatus.Where(q => q.ActionValue == ENAction.Sell && q.CreateSanadFromId == 0));

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
#endif
        #endregion
    }
}
