/*
 * Lets the user describe a SQL Server connection, pick a database on that server, and then
 * register a new fiscal year bound to that database. Load, the Windows-login checkbox, and the
 * server, user name, password and database fields each cancel the shared _connectionToken, wait
 * 200 ms and start CreateConnectionAsync off the UI thread. That method rebuilds the connection
 * string on the UI thread and passes it to BindDatabasesAsync, which refills the database list.
 * The OK handler test-opens the built string, reads the source and fiscal range through
 * FillDateAndSourceAsync, adds the year to the current company and, for two sources, starts
 * locking, cleanup and cache loading. Dispose cancels both token sources so pending rebuilds stop.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Bazsazi;
using BackUpDLL;
using EntityCache;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using FormCustom.UC;
using FormCustom.Waiting;
using JallaLio.AssistanceClasses;
using JallaLio.Persistence.Repositories;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// Wizard step that builds a SQL Server connection string from the server, login mode and
    /// database fields, lists the databases on that server, and on confirm registers a fiscal year
    /// bound to the chosen database.
    /// </summary>
    public class frm12_InitialConnectionString : frmWizardBaseFrom
    {
        #region Variables

        /// <summary>
        /// Set at the start of Dispose, before the base class runs, so async continuations that
        /// check IsDisposed stop even while disposal is still in progress.
        /// </summary>
        private bool _isDisposed;

        #endregion Variables

        //--------
        #region Properties

        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        #region DbCreating

        /// <summary>
        /// Starts as the string the wizard passed in, which may be empty, and Load seeds the fields
        /// from it. OK replaces it with the tested hidden-box text before FillDateAndSourceAsync
        /// and the new year read it.
        /// </summary>
        public string ConnectionString { get; private set; }


        #endregion DbCreating

        #endregion Properties

        #region MyCancelTokenSources
        /// <summary>
        /// _connectionToken is replaced on every field change. Cancelling the previous source is
        /// what drops a pending rebuild that has been superseded.
        /// </summary>
        private CancellationTokenSource _getDatabasesToken, _connectionToken;
        #endregion

        #region Methods
        #region Async

        /// <summary>
        /// Receives the token of the change that started it. Either that token's 60-second timeout
        /// or a newer change makes it stop before posting. It finishes as soon as the UI work is
        /// posted, before the string is rebuilt or the list is refilled.
        /// </summary>
        private async Task CreateConnectionAsync(CancellationToken token)
        {
            try
            {
                // This runs through Task.Run, off the UI thread. BeginInvoke needs a window
                // handle, so the method polls until the handle exists or the work is cancelled or
                // disposed.
                while (!IsHandleCreated)
                {
                    // The delay takes no token, so a cancel or disposal is noticed at most one 100
                    // ms interval late.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Covers the case where the handle already existed and the loop body never ran.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Control values are read and written only on the UI thread, so the rest of the
                // work is posted there.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The check is repeated because disposal or a newer change can happen
                        // between posting this and the moment it runs.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // For example, server .\SQLExpress with Windows login and database Acc
                        // gives a string with that Data Source, Integrated Security=True and
                        // Initial Catalog=Acc, and with no User ID or Password.
                        var TempConnection = new SqlConnectionStringBuilder
                        {
                            DataSource = cmbDataSource.Text,
                            IntegratedSecurity = chbIntegratedSecuriry.Checked
                        };

                        // User name and password are added only for SQL login. With Windows
                        // authentication they are left out of the string.
                        if (!chbIntegratedSecuriry.Checked)
                        {
                            TempConnection.UserID = txtUserName.Text;
                            TempConnection.Password = txtPassWord.Text;
                        }

                        // The catalog comes from the database box, which BindDatabasesAsync
                        // refills, so the string follows the last pick or the last typed name.
                        TempConnection.InitialCatalog = cmbInitialCategory.Text;

                        // The hidden, read-only text box carries the built string. OK and Test
                        // open exactly this text, so whatever the last completed rebuild wrote
                        // here is what they use.
                        txtConnectionString.Text = TempConnection.ConnectionString;


                        var connectionStringBuilder = txtConnectionString.Text;
                        // Falls back to the application's stored server connection when the built
                        // string is empty.
                        if (string.IsNullOrEmpty(connectionStringBuilder))
                            connectionStringBuilder = Settings.ServerConnectionsString;

                        // The panel that holds the database list and the error label is brought
                        // forward while the list loads.
                        pnlWaiter.Visible = true;
                        pnlWaiter.BringToFront();

                        // BindDatabasesAsync starts running as soon as it is called here as the
                        // Waiter's argument, and the Waiter only receives the task it returns.
                        using (var waiter = new Waiter(@"در حال بارگذاری لیست بانکهای اطلاعاتی", this,
                                   BindDatabasesAsync(connectionStringBuilder, token), false, EnWaiterType.Small))
                        {

                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    { ex.StartLog(); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Gets the string built by CreateConnectionAsync and the same token. A newer change or
        /// disposal therefore stops both the fetch result and the UI update at each check below.
        /// </summary>
        private async Task BindDatabasesAsync(string connectionString, CancellationToken token)
        {
            try
            {
                // The database list is fetched before returning to the UI thread, so the form
                // stays responsive while the server is queried.
                var databasesListResult = await CLSServerDBs.GetAllAsync(connectionString, token);
                // A fetch that completes after a newer change, after the timeout or after disposal
                // is dropped here, before any control is touched.
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                #region wait for handle creation

                // The same handle wait as in CreateConnectionAsync. BeginInvoke below cannot post
                // without a window handle.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                #endregion wait for handle creation

                // The results are applied on the UI thread, because the combo box and the error
                // label belong to it.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because a newer change or disposal can happen between
                        // posting and running.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // The list is cleared first so repeated rebuilds do not duplicate entries,
                        // and an error leaves the list empty.
                        cmbInitialCategory.Items.Clear();

                        // A failed fetch shows its message in the list area and leaves the list
                        // cleared.
                        if (databasesListResult.HasError)
                        {
                            lblErrorMessage.Visible = true;
                            lblErrorMessage.BringToFront();
                            lblErrorMessage.Text = databasesListResult.GetErrorMessage();
                            // On error the database list is disabled, so a database from an
                            // earlier server cannot be picked.
                            cmbInitialCategory.Enabled = false;
                        }
                        else
                        {
                            // A successful fetch removes any message left over from an earlier
                            // failed server.
                            lblErrorMessage.Text = "";
                            lblErrorMessage.Visible = false;

                            // A null or empty list leaves the box with no items, but the box is
                            // still enabled below, so a database name can still be typed.
                            if (databasesListResult?.value != null && databasesListResult.value.Count > 0)
                            {
                                // For example, names Master, Acc1400 and tempdb leave only Acc1400
                                // in the list.
                                foreach (var item in databasesListResult.value)
                                {
                                    // System databases are hidden. The comparison is
                                    // case-insensitive through ToLower.
                                    if (item.Name.ToLower() != "master" &&
                                        item.Name.ToLower() != "model" &&
                                        item.Name.ToLower() != "msdb" &&
                                        item.Name.ToLower() != "tempdb")
                                    {
                                        cmbInitialCategory.Items.Add(item.Name);
                                    }
                                }
                            }

                            // A timeout or disposal that arrived while the items were added keeps
                            // the box from being enabled.
                            if (token.IsCancellationRequested || IsDisposed)
                                return;

                            lblErrorMessage.Visible = false;
                            // The box is shown and enabled only on success. The designer starts it
                            // disabled.
                            cmbInitialCategory.Visible = cmbInitialCategory.Enabled = true;
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    { ex.StartLog(); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Reads the application source and the fiscal-year date range from the chosen database.
        /// Missing values fall back to SalonObnenix and the current Shamsi year.
        /// </summary>
        private async Task<InitializeConnectionStringRecord> FillDateAndSourceAsync()
        {
            try
            {
                // Used only when the settings table exists. The no-table path below returns its
                // own record.
                var result = new InitializeConnectionStringRecord();

                // Asks only about the Acc_LocalSetting table on the database chosen in OK. A null
                // or empty answer is treated as the table being absent.
                var any = await
                    SqlServerTableInformation.GetAllAsync(this.ConnectionString, new[] { "Acc_LocalSetting" });
                // No Acc_LocalSetting table means there are no stored settings, so every value
                // takes its default.
                if (any == null || any.Any() == false)
                {
                    // Today's date is converted to Shamsi only to take its year.
                    var nowShamsi = Calendar.MiladiToCalture(DateTime.Now);
                    // Default range: for example, if the current Shamsi year is 1403, the range is
                    // 1403/01/01 to 1403/12/29, converted to Gregorian. Esfand 29 exists in every
                    // Shamsi year, including non-leap years.
                    var tmpDateMin = $"{Calendar.GetYearOfDateSh(nowShamsi)}/01/01";
                    var tmpDateMax = $"{Calendar.GetYearOfDateSh(nowShamsi)}/12/29";
                    // This is the same Source default used when the table exists but holds no
                    // Source value.
                    return new InitializeConnectionStringRecord() { Source = ENSource.SalonObnenix, StartDate = tmpDateMin.ShamsiToMiladi(), EndDate = tmpDateMax.ShamsiToMiladi() };
                }

                // Source is stored as text holding a number, and ParseToShort turns it into the
                // enum. For example, the text 3 becomes (ENSource)3.
                var tempSrc = await
                    LocalSettingPersistenceRepository.GetValueAsync(this.ContextGuid, this.ConnectionString, "Source");
                if (string.IsNullOrEmpty(tempSrc))
                    result.Source = ENSource.SalonObnenix;
                else
                    result.Source = (ENSource)tempSrc.ParseToShort();

                // The fiscal range is kept inside a JSON value. When that key is missing or empty,
                // the same current-year defaults as above apply.
                var tempAccGlobals = await
                    LocalSettingPersistenceRepository.GetValueAsync(this.ContextGuid, this.ConnectionString, "AccGlobalSettings");
                if (string.IsNullOrEmpty(tempAccGlobals))
                {
                    var nowShamsi = Calendar.MiladiToCalture(DateTime.Now);
                    var tmpDateMin = $"{Calendar.GetYearOfDateSh(nowShamsi)}/01/01";
                    var tmpDateMax = $"{Calendar.GetYearOfDateSh(nowShamsi)}/12/29";
                    result.StartDate = tmpDateMin.ShamsiToMiladi();
                    result.EndDate = tmpDateMax.ShamsiToMiladi();
                }
                else
                {
                    // The deserialised settings supply the range as dates with no conversion. A
                    // null result or a null MaliYearSettings throws at the lines below and ends in
                    // the catch.
                    var tempAccGlobalSettings = tempAccGlobals.FromJson<AccGlobalSettings>();
                    result.StartDate = tempAccGlobalSettings.MaliYearSettings.MaliyearStart;
                    result.EndDate = tempAccGlobalSettings.MaliYearSettings.MaliyearEnd;
                }
                
                
                return result;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // Rethrows after logging so btnOk_OnClick records the failure in its result and
                // shows it.
                throw;
            }
        }

        #endregion Async
        //--------

        protected override void Dispose(bool disposing)
        {
            // Errors while disposing are logged and not thrown, so closing the form does not fail
            // on them.
            try
            {
                // Dispose can run more than once, because FormClosed calls it and the framework
                // also disposes the form. Only the first call does any work.
                if (_isDisposed) return;
                // Set first, so any code that runs during the steps below already reads IsDisposed
                // as true.
                _isDisposed = true;

                // Cancel is called before Dispose so that polling loops and posted actions holding
                // the token see a cancelled state and exit.
                _getDatabasesToken?.Cancel();
                _getDatabasesToken?.Dispose();
                // Nulling the field makes a later ?. call skip the source that is already
                // disposed.
                _getDatabasesToken = null;

                _connectionToken?.Cancel();
                _connectionToken?.Dispose();
                _connectionToken = null;

                components?.Dispose();

                // The base class is disposed last, after the tokens are cancelled and released.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }
        #endregion Methods

        #region Constructor

        /// <summary>
        /// An empty connectionString makes Load start from the stored server connection instead.
        /// </summary>
        public frm12_InitialConnectionString(string contextGuid,string connectionString,FiscalYearHolder holder)
            : base(contextGuid,holder)
        {
            try
            {
                this.InitializeComponent();

                ConnectionString = connectionString;

                // Button text colours are set here, after the designer layout has been applied.
                btnCancel.ForeColor = Color.White;
                btnTest.ForeColor = Color.White;

                // Server and database names are entered left to right inside an otherwise
                // right-to-left form.
                cmbInitialCategory.RightToLeft = cmbDataSource.RightToLeft = RightToLeft.No;
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Cancel saves nothing. It only raises the back request on FiscalYear and logs any
        /// exception.
        /// </summary>
        private async void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                await FiscalYear.RaiseOnBackRequest(sender, e);
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it, which cancels any pending rebuild.
            Dispose(true);
        }

        /// <summary>
        /// The server box and both text boxes share this handler. The server box is a ComboBox, not
        /// a TextBox, so the cast gives null and its colour is left alone.
        /// </summary>
        private void txtTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                var tmpTxt = sender as TextBox;
                if (tmpTxt == null)
                    return;

                tmpTxt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// The counterpart of the Enter handler. It restores the unfocused colour, and again it
        /// affects text boxes only.
        /// </summary>
        private void txtTitle_Leave(object sender, EventArgs e)
        {
            try
            {
                var tmpTxt = sender as TextBox;
                if (tmpTxt == null)
                    return;

                tmpTxt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Runs the whole registration. Every failure ends up in returnValue, and the finally block
        /// either shows it or hands the result to the wizard.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var returnValue = new ReturnedSaveFuncInfo();
            // Clicks are ignored while the button is disabled or hidden. Together with disabling
            // it at the start, this blocks a second submit while one is running.
            if (btnOk.Enabled && btnOk.Visible)
            {
                // The waiter is created with no task, so it only covers the time until it is
                // disposed in finally.
                using var waiter = new Waiter("درحال برقراری ارتباط ...", this, null, true, EnWaiterType.Normal);

                try
                {
                    btnOk.Enabled = false;
                    //------------Check Connection
                    if (string.IsNullOrEmpty(cmbInitialCategory.Text))
                    {
                        // The error goes into returnValue rather than a message box, and the
                        // finally block shows it.
                        await returnValue.AddErrorAsync("بانک اطلاعاتی را باید انتخاب نمایید",
                            memberName: nameof(btnOk_OnClick));
                        return;
                    }

                    // Opens the hidden box's text as it stands, that is, the string from the last
                    // completed rebuild.
                    using (var cn = new SqlConnection(txtConnectionString.Text))
                    {
                        // The connection is opened once, with a 60-second limit, only to prove it
                        // works before anything is registered.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                        cn.Close();
                        //-----------End Check Connection

                        ConnectionString = txtConnectionString.Text;
                        // The new year is attached to the company that is current for this
                        // context.
                        var mali = SqlCompany.GetCurrent(this.ContextGuid);
                        // With no current company, an error is added and this returns, so the
                        // finally block shows it.
                        if (mali == null)
                        {
                            await returnValue.AddErrorAsync("شرکت جاری یافت نشد",
                                memberName: nameof(btnOk_OnClick));
                            return;
                        }

                        // The fiscal year takes its source and date range from the settings
                        // already stored in the target database, or from the defaults.
                        var initInfo = await FillDateAndSourceAsync();

                        // The new year gets an empty name, a fresh Guid, the creation time, and
                        // the source and range read from the target database.
                        var myMali = new SqlMaliYears();
                        myMali.MaliYearName = "";
                        myMali.Guid = Guid.NewGuid();
                        myMali.CreateTime = DateTime.Now;
                        myMali.TypeApp = initInfo.Source;
                        myMali.StartDateSanad = initInfo.StartDate;
                        myMali.EndDateSanad = initInfo.EndDate;
                        myMali.ConnectionString = this.ConnectionString;

                        // The year is registered and made current before locking and cache
                        // loading. A later failure in those steps leaves it in the company's list
                        // and set as current.
                        mali.AddMaliYearToList(this.ContextGuid,myMali);
                        this.FiscalYear.CurrentMaliYear = myMali;

                        // Licence locking, legacy cleanup and cache loading run only for these two
                        // sources. Any other source is just registered.
                        if (myMali.TypeApp == ENSource.SalonObnenix || myMali.TypeApp == ENSource.Rahkaran)
                        {
                            var lockservice = new LockServiceContainter(this.ContextGuid);
                            // The lock service gets this form as its owner, and its result is
                            // merged instead of being checked immediately.
                            var lockResult = await lockservice.InitializeServiceAsync(this, ENSource.SalonObnenix);
                            returnValue.AddReturnedValue(lockResult);

                            // The cleanup runs against the chosen database's string, and its
                            // result is merged alongside the lock result.
                            var removeQueryResult = await BazsaziDataAccounting.GetBazsaziInstance(this.ContextGuid).RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(this.ConnectionString);
                            returnValue.AddReturnedValue(removeQueryResult);

                            // The cache is not loaded if locking or cleanup failed. Both results
                            // have already been collected into returnValue.
                            if (returnValue.HasError)
                                return;

                            var appTypeTmp = myMali.TypeApp;
                            // Rahkaran is handled by the SalonObnenix user interface for cache
                            // loading. The fiscal year itself keeps Rahkaran.
                            if (appTypeTmp == ENSource.Rahkaran)
                                appTypeTmp = ENSource.SalonObnenix;

                            // The aggregator is built with the possibly substituted source, while
                            // myMali.TypeApp keeps its own value.
                            var ui = new UserInterfaceAggregator(this.ContextGuid, appTypeTmp, this);
                            var cacheInitResult = await
                                BazsaziDataAccounting.GetBazsaziInstance(this.ContextGuid).InitCacheAsync(this.ContextGuid, this.ConnectionString, false, this, ui);
                            returnValue.AddReturnedValue(cacheInitResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    // Any exception, including a failed or timed-out open, is merged into
                    // returnValue, so the finally block shows it.
                    returnValue.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every path, including the early returns. The waiter is closed before
                    // any message is shown, and the button is enabled again.
                    waiter?.Dispose();
                    // The button is enabled again on every path, so after an error the fields can
                    // be corrected and OK pressed again.
                    btnOk.Enabled = true;
                    if (returnValue.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(returnValue);
                    }
                    else
                    {
                        // On success the form shows nothing itself. The wizard holder receives the
                        // result together with a translated message text.
                        await
                            this.FiscalYear.RaiseOnActionResponseAsync(returnValue,
                                PacketParser.Utilities.GetTranslate("خطا در ارتباط با پایگاه داده"));
                    }
                }
            }
        }

        private void txtUserName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return) return;
                // Enter acts like Tab and moves focus to the next field. This handler is shared by
                // the server, user name and password fields.
                SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Unlike the text handlers, this one runs for any change of the checkbox, whether or not
        /// it has focus.
        /// </summary>
        private async void IntegratedSecuriry_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Under Windows authentication the user name and password fields cannot be edited.
                pnlUser.Enabled = !chbIntegratedSecuriry.Checked;

                _connectionToken?.Cancel();
                // Each new source has a 60-second timeout, so a rebuild still waiting after that
                // is dropped as well.
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                // Acts as a 200 ms debounce. If another change arrives within that window, it
                // cancels this token and only the newest change goes on to rebuild the list.
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Task.Run moves the handle wait off the UI thread. Because the task is discarded,
                // errors are handled only inside CreateConnectionAsync.
                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// The same debounce as the checkbox handler, used for the server box.
        /// </summary>
        private async void DataSource_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Reacts only to typing in a focused field. Text set in code, such as in Load,
                // does not start extra rebuilds; Load starts its own rebuild once.
                if (!cmbDataSource.Focused)
                    return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Seeds the fields from a connection string and then starts one rebuild, which loads the
        /// database list for the seeded server.
        /// </summary>
        private async void frm12_InitialConnectionString_Load(object sender, EventArgs e)
        {
            try
            {
                // An empty connection string passed in means the wizard has no choice yet, so the
                // fields start from the stored server connection.
                var sqlConnectionString = ConnectionString == "" ?
                    new SqlConnectionStringBuilder(Settings.ServerConnectionsString) :
                    new SqlConnectionStringBuilder(this.ConnectionString);

                cmbDataSource.Text = sqlConnectionString.DataSource;
                chbIntegratedSecuriry.Checked = sqlConnectionString.IntegratedSecurity;

                if (chbIntegratedSecuriry.Checked)
                {
                    pnlUser.Enabled = false;
                }
                else
                {
                    pnlUser.Enabled = true;
                    // Credentials are copied only from SQL-login strings. With Windows login the
                    // fields keep whatever they held before.
                    txtUserName.Text = sqlConnectionString.UserID;
                    txtPassWord.Text = sqlConnectionString.Password;
                }

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// The same debounce for the user name, so credentials typed quickly trigger one rebuild.
        /// </summary>
        private async void txtUserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!txtUserName.Focused)
                    return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// The same debounce for the password. The new password goes into the rebuilt string and
        /// the list fetch.
        /// </summary>
        private async void txtPassWord_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!txtPassWord.Focused)
                    return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Typing a database name also rebuilds, so after 200 ms the Initial Catalog in the string
        /// follows the typed text.
        /// </summary>
        private async void cmbInitialCategory_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cmbInitialCategory.Focused)
                    return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await Task.Delay(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }

        /// <summary>
        /// Test only checks the connection and shows the outcome. It registers nothing and does not
        /// change ConnectionString.
        /// </summary>
        private async void btnTest_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Existing pooled connections are cleared so the test opens a new physical
                // connection with the current credentials instead of reusing an older one.
                GC.Collect();
                SqlConnection.ClearAllPools();

                //----------------
                if (string.IsNullOrEmpty(cmbInitialCategory.Text))
                {
                    // Without a database the test stops before any connection attempt and before
                    // any rebuild.
                    await this.ShowErrorAsync("بانک اطلاعاتی را باید انتخاب نمایید");
                    return;
                }

                // Cancels a pending debounced rebuild and starts one at once, without the 200 ms
                // wait.
                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;
                await CreateConnectionAsync(token);

                using (var cn = new SqlConnection(txtConnectionString.Text))
                {
                    try
                    {
                        // The open is limited to 60 seconds. A failure shows the exception text
                        // instead of the success message.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        cn.Close();
                        this.ShowMessage(@"ارتباط با موفقیت برقرار شد");
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                        await this.ShowErrorAsync(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            { ex.StartLog(); }
        }
        //-----------------

        #endregion Events

        #region Designer

        private IContainer components = null;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        private UcGroupBox ucGroupBox1;
        internal Label label4;
        private ComboBox cmbDataSource;
        internal Label label1;
        private UcGroupBox ucGroupBox2;
        private UcCheckBox chbIntegratedSecuriry;
        private Panel pnlUser;
        internal Label label3;
        internal Label label2;
        internal TextBox txtPassWord;
        internal TextBox txtUserName;
        internal Label label6;
        private UcButtons btnTest;
        /// <summary>
        /// Hidden and read-only. It carries the built connection string between the rebuild and the
        /// OK and Test handlers.
        /// </summary>
        internal TextBox txtConnectionString;
        private Panel pnlWaiter;
        internal Label lblErrorMessage;
        private ComboBox cmbInitialCategory;
        internal Label label5;

        /// <summary>
        /// Designer layout. It connects the server box and both text boxes to the shared focus and
        /// Enter-key handlers, and it starts the database box disabled and the connection string
        /// box hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new UcButtons();
            this.btnOk = new UcButtons();
            this.ucGroupBox1 = new UcGroupBox();
            this.label4 = new Label();
            this.cmbDataSource = new ComboBox();
            this.label1 = new Label();
            this.ucGroupBox2 = new UcGroupBox();
            this.chbIntegratedSecuriry = new UcCheckBox();
            this.pnlUser = new Panel();
            this.txtPassWord = new TextBox();
            this.txtUserName = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label6 = new Label();
            this.btnTest = new UcButtons();
            this.txtConnectionString = new TextBox();
            this.pnlWaiter = new Panel();
            this.lblErrorMessage = new Label();
            this.cmbInitialCategory = new ComboBox();
            this.label5 = new Label();
            this.pnlUser.SuspendLayout();
            this.pnlWaiter.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.Round;
            this.btnCancel.DisplayText = "[انصراف]";
            this.btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(16, 503);
            this.btnCancel.Margin = new Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(342, 33);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TitleFont = new Font("B Yekan", 12F);
            this.btnCancel.Type = EnButtonType.Normal;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Round;
            this.btnOk.DisplayText = "[تایید]";
            this.btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(16, 429);
            this.btnOk.Margin = new Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(342, 33);
            this.btnOk.TabIndex = 4;
            this.btnOk.TitleFont = new Font("B Yekan", 12F);
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(3, 58);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(367, 149);
            this.ucGroupBox1.TabIndex = 21;
            this.ucGroupBox1.Title = "[مشخصات سرور]";
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.FromArgb(249, 250, 255);
            this.label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.label4.Location = new Point(293, 99);
            this.label4.Name = "label4";
            this.label4.Size = new Size(67, 20);
            this.label4.TabIndex = 22;
            this.label4.Text = "[نام سرور]:";
            // 
            // cmbDataSource
            // 
            this.cmbDataSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbDataSource.Cursor = Cursors.Hand;
            this.cmbDataSource.ForeColor = Color.FromArgb(98, 116, 125);
            this.cmbDataSource.FormattingEnabled = true;
            this.cmbDataSource.Location = new Point(17, 96);
            this.cmbDataSource.Name = "cmbDataSource";
            this.cmbDataSource.Size = new Size(234, 28);
            this.cmbDataSource.TabIndex = 0;
            this.cmbDataSource.TextChanged += new EventHandler(this.DataSource_TextChanged);
            this.cmbDataSource.Enter += new EventHandler(this.txtTitle_Enter);
            this.cmbDataSource.KeyDown += new KeyEventHandler(this.txtUserName_KeyDown);
            this.cmbDataSource.Leave += new EventHandler(this.txtTitle_Leave);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.BackColor = Color.FromArgb(249, 250, 255);
            this.label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.label1.Location = new Point(17, 130);
            this.label1.Name = "label1";
            this.label1.Size = new Size(343, 69);
            this.label1.TabIndex = 22;
            this.label1.Text = "[ اگر بانک اطلاعاتی روی سیستم دیگری می باشد]\r\n[ نام سرور را باید به صورت]ServerIP\\SQLExpress[ پر کنید\r\nوگرنه به صورت  SQLExpress\\.    پر کنید]";
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox2.BackColor = Color.Transparent;
            this.ucGroupBox2.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new Point(3, 209);
            this.ucGroupBox2.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox2.Size = new Size(367, 208);
            this.ucGroupBox2.TabIndex = 21;
            this.ucGroupBox2.Title = "[احراز هویت]";
            // 
            // chbIntegratedSecuriry
            // 
            this.chbIntegratedSecuriry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbIntegratedSecuriry.BackColor = Color.FromArgb(249, 250, 255);
            this.chbIntegratedSecuriry.Checked = true;
            this.chbIntegratedSecuriry.Color = Color.Transparent;
            this.chbIntegratedSecuriry.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbIntegratedSecuriry.Location = new Point(96, 248);
            this.chbIntegratedSecuriry.Margin = new Padding(4, 5, 4, 5);
            this.chbIntegratedSecuriry.Name = "chbIntegratedSecuriry";
            this.chbIntegratedSecuriry.RightToLeft = RightToLeft.Yes;
            this.chbIntegratedSecuriry.Size = new Size(260, 24);
            this.chbIntegratedSecuriry.TabIndex = 1;
            this.chbIntegratedSecuriry.Title = "[احراز هویت توسط ویندوز انجام شود]";
            this.chbIntegratedSecuriry.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbIntegratedSecuriry.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbIntegratedSecuriry.OnCheckedChanged += new EventHandler(this.IntegratedSecuriry_OnCheckedChanged);
            // 
            // pnlUser
            // 
            this.pnlUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlUser.BackColor = Color.FromArgb(249, 250, 255);
            this.pnlUser.Controls.Add(this.txtPassWord);
            this.pnlUser.Controls.Add(this.txtUserName);
            this.pnlUser.Controls.Add(this.label3);
            this.pnlUser.Controls.Add(this.label2);
            this.pnlUser.Location = new Point(9, 277);
            this.pnlUser.Name = "pnlUser";
            this.pnlUser.Size = new Size(355, 67);
            this.pnlUser.TabIndex = 2;
            // 
            // txtPassWord
            // 
            this.txtPassWord.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassWord.ForeColor = Color.FromArgb(64, 64, 64);
            this.txtPassWord.Location = new Point(8, 34);
            this.txtPassWord.Margin = new Padding(4, 3, 4, 3);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.Size = new Size(234, 27);
            this.txtPassWord.TabIndex = 1;
            this.txtPassWord.TextAlign = HorizontalAlignment.Right;
            this.txtPassWord.UseSystemPasswordChar = true;
            this.txtPassWord.TextChanged += new EventHandler(this.txtPassWord_TextChanged);
            this.txtPassWord.Enter += new EventHandler(this.txtTitle_Enter);
            this.txtPassWord.KeyDown += new KeyEventHandler(this.txtUserName_KeyDown);
            this.txtPassWord.Leave += new EventHandler(this.txtTitle_Leave);
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUserName.ForeColor = Color.FromArgb(64, 64, 64);
            this.txtUserName.Location = new Point(8, 3);
            this.txtUserName.Margin = new Padding(4, 3, 4, 3);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(234, 27);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.TextAlign = HorizontalAlignment.Right;
            this.txtUserName.TextChanged += new EventHandler(this.txtUserName_TextChanged);
            this.txtUserName.Enter += new EventHandler(this.txtTitle_Enter);
            this.txtUserName.KeyDown += new KeyEventHandler(this.txtUserName_KeyDown);
            this.txtUserName.Leave += new EventHandler(this.txtTitle_Leave);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.FromArgb(249, 250, 255);
            this.label3.ForeColor = Color.FromArgb(98, 116, 125);
            this.label3.Location = new Point(286, 37);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 20);
            this.label3.TabIndex = 22;
            this.label3.Text = "[رمز عبور]:";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(249, 250, 255);
            this.label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.label2.Location = new Point(279, 6);
            this.label2.Name = "label2";
            this.label2.Size = new Size(72, 20);
            this.label2.TabIndex = 22;
            this.label2.Text = "[نام کاربری]:";
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label6.BackColor = Color.Transparent;
            this.label6.ForeColor = Color.FromArgb(98, 116, 125);
            this.label6.Location = new Point(17, 9);
            this.label6.Name = "label6";
            this.label6.Size = new Size(345, 49);
            this.label6.TabIndex = 22;
            this.label6.Text = "[کاربر گرامی توصیه می شود جهت تنظیم پارامترهای این قسمت، از تیم فنی مهرآوا کمک] [بگیرید.]";
            // 
            // btnTest
            // 
            this.btnTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnTest.BackColor = Color.Transparent;
            this.btnTest.CornerType = EnButtonCornerType.Round;
            this.btnTest.DisplayText = "[تست ارتباط]";
            this.btnTest.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnTest.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnTest.IsShowMoreDetails = false;
            this.btnTest.Location = new Point(16, 466);
            this.btnTest.Margin = new Padding(4, 5, 4, 5);
            this.btnTest.Name = "btnTest";
            this.btnTest.RightToLeft = RightToLeft.Yes;
            this.btnTest.Size = new Size(342, 33);
            this.btnTest.TabIndex = 5;
            this.btnTest.TitleFont = new Font("B Yekan", 12F);
            this.btnTest.Type = EnButtonType.Normal;
            this.btnTest.OnClick += new UcButtons.OnClickEventHandler(this.btnTest_OnClick);
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.BackColor = Color.Gainsboro;
            this.txtConnectionString.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtConnectionString.ForeColor = Color.FromArgb(0, 0, 192);
            this.txtConnectionString.Location = new Point(3, 383);
            this.txtConnectionString.Margin = new Padding(6, 8, 6, 8);
            this.txtConnectionString.Multiline = true;
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.ReadOnly = true;
            this.txtConnectionString.RightToLeft = RightToLeft.No;
            this.txtConnectionString.ScrollBars = ScrollBars.Both;
            this.txtConnectionString.Size = new Size(367, 32);
            this.txtConnectionString.TabIndex = 65;
            this.txtConnectionString.Visible = false;
            // 
            // pnlWaiter
            // 
            this.pnlWaiter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlWaiter.BackColor = Color.FromArgb(249, 250, 255);
            this.pnlWaiter.Controls.Add(this.lblErrorMessage);
            this.pnlWaiter.Controls.Add(this.cmbInitialCategory);
            this.pnlWaiter.Controls.Add(this.label5);
            this.pnlWaiter.Location = new Point(9, 345);
            this.pnlWaiter.Name = "pnlWaiter";
            this.pnlWaiter.Size = new Size(355, 61);
            this.pnlWaiter.TabIndex = 3;
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.BackColor = Color.FromArgb(249, 250, 255);
            this.lblErrorMessage.ForeColor = Color.Red;
            this.lblErrorMessage.Location = new Point(8, 33);
            this.lblErrorMessage.Margin = new Padding(4, 0, 4, 0);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new Size(339, 23);
            this.lblErrorMessage.TabIndex = 67;
            this.lblErrorMessage.Text = "[متن خطا]";
            this.lblErrorMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblErrorMessage.Visible = false;
            // 
            // cmbInitialCategory
            // 
            this.cmbInitialCategory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbInitialCategory.Cursor = Cursors.Hand;
            this.cmbInitialCategory.DisplayMember = "SeasonName";
            this.cmbInitialCategory.Enabled = false;
            this.cmbInitialCategory.ForeColor = Color.FromArgb(98, 116, 125);
            this.cmbInitialCategory.FormattingEnabled = true;
            this.cmbInitialCategory.Location = new Point(8, 1);
            this.cmbInitialCategory.Name = "cmbInitialCategory";
            this.cmbInitialCategory.Size = new Size(234, 28);
            this.cmbInitialCategory.TabIndex = 0;
            this.cmbInitialCategory.ValueMember = "Season";
            this.cmbInitialCategory.TextChanged += new EventHandler(this.cmbInitialCategory_TextChanged);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.FromArgb(249, 250, 255);
            this.label5.ForeColor = Color.FromArgb(98, 116, 125);
            this.label5.Location = new Point(248, 4);
            this.label5.Name = "label5";
            this.label5.Size = new Size(103, 20);
            this.label5.TabIndex = 65;
            this.label5.Text = "[نام بانک اطلاعاتی]:";
            // 
            // frm12_InitialConnectionString
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BackgroundImage = Properties.Resources.RightSide;
            this.ClientSize = new Size(371, 550);
            this.ControlBox = false;
            this.Controls.Add(this.pnlWaiter);
            this.Controls.Add(this.pnlUser);
            this.Controls.Add(this.chbIntegratedSecuriry);
            this.Controls.Add(this.cmbDataSource);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.ucGroupBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtConnectionString);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm12_InitialConnectionString";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TransparencyKey = Color.Gainsboro;
            this.FormClosed += new FormClosedEventHandler(this.frm05_WellCome_FormClosed);
            this.Load += new EventHandler(this.frm12_InitialConnectionString_Load);
            this.pnlUser.ResumeLayout(false);
            this.pnlUser.PerformLayout();
            this.pnlWaiter.ResumeLayout(false);
            this.pnlWaiter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
