/*
 * Lets the user pick a company and one of its fiscal years, or create a new database-backed fiscal
 * year, and reports the choice through CurrentCompany and SelectdItem when the dialog closes with
 * OK. The constructor starts LoadDataAsync on a pool thread, and it posts the company list to the
 * UI thread. Selecting a company fires CompanyBindingSource_CurrentChanged, which fills the year
 * list with only those company years whose Guid is in the caller's list. Selecting a year then
 * sets SelectdItem and shows its server and database. Closing the form calls Dispose, which
 * cancels any load still running.
 */
using AccountingDal.SqlServerMaliYearClass;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Bazsazi;
using PacketParser.Settings.Accounting;
using PacketParser.Assistance;
using PacketParser.DefaultsCoding;
using JallaLio.AssistanceClasses;
using AccountingUi.WizardForms.New_Version;
using FormCustom;

namespace AccountingUi.WizardForms
{
    public partial class frmValidMaliYearNew : FormCustom.AccountingBaseForm
    {
        #region Private Filed
        /// <summary>
        /// Set once, at the start of Dispose; the background load and the create handler check it
        /// before touching controls.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Created in the constructor with a 60-second timeout; Dispose cancels it, disposes it and
        /// clears it.
        /// </summary>
        private System.Threading.CancellationTokenSource _loadCompanyToken;
        /// <summary>
        /// Caller-supplied filter. Only company years whose Guid appears here are listed; a null or
        /// empty list leaves the year combo empty.
        /// </summary>
        List<SqlMaliYears> _validFiscaYears;
        #endregion

        #region Public Porperty
        /// <summary>
        /// Assigned whenever the company binding source moves; callers read it after an OK result.
        /// </summary>
        public SqlCompany CurrentCompany { get; private set; }
        /// <summary>
        /// Set by a year selection or by a successful create; it keeps its last value when a
        /// handler returns early.
        /// </summary>
        public SqlMaliYears SelectdItem { get; private set; }
        /// <summary>
        /// True from the moment Dispose begins, before base disposal has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        #endregion

        #region Public Method

        /// <summary>
        /// Runs off the UI thread. It reads all companies and the stored current company first,
        /// then waits for a window handle, and only then posts the binding work to the UI thread.
        /// It stops quietly at each step if the form is disposed or the token is cancelled.
        /// </summary>
        private async System.Threading.Tasks.Task LoadDataAsync(System.Threading.CancellationToken token)
        {
            try
            {
                var company = SqlCompany.GetAll();
                var currentCompany = SqlCompany.GetCurrent(ContextGuid);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The task starts in the constructor, before the form is shown, so the handle may
                // not exist yet; BeginInvoke needs one. Polls every 100 ms until it does.
                while (!this.IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Binding sources and combos must be changed on the UI thread.
                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may close between queuing and running this
                    // delegate.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The token lets the list conversion stop on cancellation, and the catch
                        // below swallows that. A null company list leaves DataSource null.
                        CompanyBindingSource.DataSource = company?.ToSortableBindingList(token);

                        // Selecting by Guid moves the binding source to the stored company, so its
                        // CurrentChanged handler rebuilds the year list for that company.
                        if (company?.Any() == true && currentCompany != null)
                            cmbCompany.SelectedValue = currentCompany.Guid;
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }
        #endregion
        #region Action

        /// <summary>
        /// The _isDisposed guard makes a second call return early, for example when the close
        /// handler's call is followed by the framework's own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // Cancelled before disposal, so a pending LoadDataAsync sees the request and
                // stops.
                _loadCompanyToken?.Cancel();
                _loadCompanyToken?.Dispose();
                _loadCompanyToken = null;

                // components owns both binding sources.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        #endregion
        #region Form Action
        /// <summary>
        /// showCreateButton chooses between two layouts for the same area: separate create and
        /// select buttons, or the single taller btnSelectNew.
        /// </summary>
        public frmValidMaliYearNew(string contextGuid, List<SqlMaliYears> lstDatabases, bool showCreateButton = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Stored before the load starts, because the year filter in
                // CompanyBindingSource_CurrentChanged reads it.
                _validFiscaYears = lstDatabases;

                _loadCompanyToken = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _loadCompanyToken.Token;
                // Not awaited; LoadDataAsync catches and logs its own exceptions.
                System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));

                if (showCreateButton)
                {
                    btnCreatFiscalYear.Visible = btnSelectFiscalYear.Visible = true;
                    btnSelectNew.Visible = false;
                }
                else
                {
                    btnCreatFiscalYear.Visible = btnSelectFiscalYear.Visible = false;
                    btnSelectNew.Visible = true;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Disposing here cancels the load token as soon as the form closes.
        /// </summary>
        private void frmValidMaliYearNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion
        #region Control Action
        /// <summary>
        /// Keeps the selected company as the stored current one for ContextGuid, then rebuilds the
        /// year list. Example: if the valid list holds years A and B and the company has A and C,
        /// only A is listed; several matches are ordered by Ordinal.
        /// </summary>
        private void CompanyBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentCompany = (SqlCompany)CompanyBindingSource.Current;
                SqlCompany.SetCurrent(ContextGuid, CurrentCompany);
                if (_validFiscaYears?.Any() != true)
                {
                    // An empty list, not null, so the year combo shows nothing.
                    MaliYearBindingSource.DataSource = new List<SqlMaliYears>();
                }
                else
                {
                    List<Guid> validFiscalGuidList = _validFiscaYears.Select(q => q.Guid).ToList();
                    // A null CurrentCompany or a null MaliYears collection leaves DataSource null.
                    MaliYearBindingSource.DataSource = CurrentCompany?.MaliYears?
                        .Where(q => validFiscalGuidList.Contains(q.Guid)).OrderBy(q => q.Ordinal)
                        .ToSortableBindingList();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        private void MaliYearBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips the update when no years are valid or nothing is selected, so SelectdItem
                // is not cleared.
                if (_validFiscaYears?.Any() != true || cmbMaliYear.SelectedValue == null)
                    return;

                SelectdItem = (SqlMaliYears)MaliYearBindingSource.Current;
                // Builds two lines, server then database name, each label and value passed through
                // GetTranslate; null names become empty text.
                txtConnection.Text = "سرویس دهنده".GetTranslate() + ":" + (SelectdItem?.ServerName ?? "").GetTranslate() + "\r\n" + " نام پایگاه داده".GetTranslate() + ":" + (SelectdItem?.DBName ?? "").GetTranslate();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Closes with OK; the caller reads SelectdItem and CurrentCompany.
        /// </summary>
        private void btnSelectFiscalYear_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Creates a database under the first name that succeeds and prepares it: removes an old
        /// table, initialises its cache, writes transfer settings if the settings table exists, and
        /// runs the transfer script. It then adds the database as a fiscal year of the current
        /// company and selects it. Every step's result merges into returnedSaveFuncInfo, and the
        /// finally block shows an error or closes with OK.
        /// </summary>
        private async void btnCreatFiscalYear_OnClick(object sender, EventArgs e)
        {
            if (!btnCreatFiscalYear.Enabled)
            {
                return;
            }

            // Accumulates the results of all steps; any merged error makes HasError true, which
            // both ends the loop and decides the outcome in the finally block.
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            FormCustom.Waiting.Waiter waiter = null;
            try
            {
                try
                {
                    // Shown while the work runs; disposed in the finally block.
                    waiter = new FormCustom.Waiting.Waiter("درحال ایجاد دوره مالی ...", this);
                    SqlConnectionStringBuilder localProviderConnectionStringBuilder =
                        new SqlConnectionStringBuilder(this.ContextGuid.GetSqlConnectionString());
                    // Candidate database names run from Telvebex1 to Telvebex4999. An error merged
                    // into the overall result stops the loop. An Ok status whose own result
                    // carries an error moves on to the next number.
                    for (int databaseNumberCounter = 1; databaseNumberCounter < 5000; databaseNumberCounter++)
                    {
                        var returnCreateDatabase = await BackUpDLL.DataBaseAction.Instance.CreateDataBaseAsync(
                            JallaLio.AssistanceClasses.BackupSettingsRepo.GetInstance(this.ContextGuid),
                            $"Telvebex{databaseNumberCounter}",
                            Settings.ServerConnectionsString);

                        if (returnCreateDatabase.Status != EnCreateDataBase.Success)
                        {
                            returnedSaveFuncInfo.AddReturnedValue(returnCreateDatabase.ReturnedSaveFuncInfo, ReturnedState.Done,
                                "btnCreatFiscalYear_OnClick");
                        }

                        if (returnedSaveFuncInfo.HasError == true)
                            break;

                        if (returnCreateDatabase.ReturnedSaveFuncInfo.HasError == true)
                            continue;

                        // This Guid is the context key for every later step and becomes the new
                        // fiscal year's Guid.
                        string newCompanyGuid = Guid.NewGuid().ToString();

                        returnedSaveFuncInfo.AddReturnedValue(await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(newCompanyGuid).RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(returnCreateDatabase.ConnectionString),
                            ReturnedState.Done, nameof(btnCreatFiscalYear_OnClick));

                        if (returnedSaveFuncInfo.HasError == true)
                            break;

                        var userInterfaceAggregator = new UserInterfaceAggregator(newCompanyGuid, ENSource.Desktop, this);
                        // The aggregator, with TransferDefault(false), is handed to the cache
                        // initialisation below.
                        userInterfaceAggregator.TransferDefault = new TransferDefault(false);

                        returnedSaveFuncInfo.AddReturnedValue(await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(newCompanyGuid).InitCacheAsync(newCompanyGuid,
                            returnCreateDatabase.ConnectionString, false, this, userInterfaceAggregator), ReturnedState.Done,
                            nameof(btnCreatFiscalYear_OnClick));

                        // Settings are written only when the steps so far left no error, and only
                        // when an Acc_LocalSetting table is found.
                        if (returnedSaveFuncInfo.HasError == false)
                        {
                            var localSettingTables = await SqlServerTableInformation.GetAllAsync(newCompanyGuid.GetSqlConnectionString(),
                                new[] { "Acc_LocalSetting" });

                            if (localSettingTables?.Any() == true)
                            {
                                #region LocalSettings

                                // Every transfer category flag is switched on.
                                TransferSettings settings = new TransferSettings()
                                {
                                    AghsatSh = true,
                                    AghsatM = true,
                                    AghsatMGroup = true,
                                    AnbarGardani = true,
                                    Decimal = true,
                                    DecimalUpdate = true,
                                    Desc = true,
                                    Depot = true,
                                    DepotTransfer = true,
                                    CustomerCard = true,
                                    CusGroup = true,
                                    CusTitle = true,
                                    CheckedSave = true,
                                    ChequeMOperation = true,
                                    ChequeShOperation = true,
                                    DasteCheck = true,
                                    CustomerMotefareghe = true,
                                    HesabGroup = true,
                                    HesabType = true,
                                    Kol = true,
                                    VisitorArea = true,
                                    Log = true,
                                    Lottery = true,
                                    LotteryScore = true,
                                    Moein = true,
                                    MoeinTafsliGroupRelation = true,
                                    OrderBackBuy = true,
                                    OrderBackSell = true,
                                    OrderBuy = true,
                                    OrderSell = true,
                                    OrderService = true,
                                    OrderZayeat = true,
                                    Pardakht = true,
                                    PishFactor = true,
                                    Resid = true,
                                    Product = true,
                                    PrdGroup = true,
                                    PrdSerials = true,
                                    ProductList = true,
                                    Reception = true,
                                    Sanads = true,
                                    Sanad = true,
                                    Service = true,
                                    ServiceGroup = true,
                                    ServiceVahed = true,
                                    Settings = true,
                                    Customers = true,
                                    TableRelationShip = true,
                                    Tafsil = true,
                                    TafsilGroup = true,
                                    TafsilList = true,
                                    Tolid = true,
                                    TolidFormula = true,
                                    User = true,
                                    Vam = true,
                                    PrdVahed = true
                                };

                                // Stored under the key TransferSettings.KeyName, using the
                                // settings' ToString() text as the value.
                                returnedSaveFuncInfo.AddReturnedValue(await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.SaveAsync(newCompanyGuid,
                                    newCompanyGuid.GetSqlConnectionString(), TransferSettings.KeyName, settings.ToString(),
                                    errorDescription: "", workstationCode: ""), ReturnedState.Done,
                                    nameof(btnCreatFiscalYear_OnClick));

                                #endregion
                            }
                        }

                        // Runs whether or not the settings block ran; an error from it ends the
                        // loop without adding a fiscal year.
                        returnedSaveFuncInfo.AddReturnedValue(await AccountingDal.Fendador.clsData.RunScriptOnTransferAsync(newCompanyGuid, returnCreateDatabase.ConnectionString, true),
                            ReturnedState.Done, nameof(btnCreatFiscalYear_OnClick));

                        if (returnedSaveFuncInfo.HasError == true)
                            break;

                        // The year takes the database's name and the Guid used as its context key.
                        SqlMaliYears newMaliYears = new SqlMaliYears
                        {
                            MaliYearName = $"Telvebex{databaseNumberCounter}",
                            Guid = Guid.Parse(newCompanyGuid),
                            ConnectionString = returnCreateDatabase.ConnectionString,
                            CreateTime = DateTime.Now,
                            ST = true,
                            TypeApp = ENSource.Desktop
                        };

                        // CurrentCompany is dereferenced here, so a company must be selected
                        // before creating.
                        CurrentCompany.AddMaliYearToList(ContextGuid, newMaliYears);
                        SelectdItem = newMaliYears;
                        // Stops after the first database that completes every step.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    // Merged so the finally block reports the exception like any other error.
                    returnedSaveFuncInfo.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The awaits can outlast the form; a disposed form gets no UI updates.
                if (!IsDisposed)
                {
                    waiter?.Dispose();
                    // On error the dialog stays open so the user sees the message; otherwise it
                    // closes with OK and SelectdItem holds the new year.
                    if (returnedSaveFuncInfo.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo, "خطا در ایجاد بانک اطلاعاتی".GetTranslate());
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }
        private void frmValidMaliYearNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape goes through the cancel button.
                if (e.KeyCode == Keys.Escape)
                {
                    btnCancel.PerformClick();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Opens the company list dialog. A company chosen with OK is applied through the combo,
        /// which moves the binding source and refreshes the year list.
        /// </summary>
        private async void btnSelectCompany_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmCompanyList(ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK && frm.Current != null)
                {
                    cmbCompany.SelectedValue = frm.Current.Guid;
                }
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Visible only in the layout built without showCreateButton.
        /// </summary>
        private void btnSelectNew_OnClick(object sender, EventArgs e)
        {
            btnSelectFiscalYear.PerformClick();
        }

        #endregion




    }
}
