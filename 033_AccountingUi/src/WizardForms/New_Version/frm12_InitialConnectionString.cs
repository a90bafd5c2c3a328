/*
 * Builds a SQL Server connection string from a server name, either Windows authentication or a
 * user name and password, and a database name, and uses it to create the current fiscal year for
 * the wizard. Each edit in a focused input cancels the previous attempt through the shared
 * _connectionToken. It then starts CreateConnectionAsync on a pool thread, which rebuilds the
 * string on the UI thread and reloads the database list through BindDatabasesAsync. The OK button
 * opens the connection and reads the fiscal year's source and date range from the chosen database
 * through FillDateAndSourceAsync. It registers the new year with the current company and, for some
 * sources, initializes the lock service and cache. Dispose cancels both token sources, and the
 * background loops check IsDisposed so they stop touching controls once the form is gone.
 */
using AccountingUi.Bazsazi;
using AccountingUi.cache;
using AccountingUi.Class;
using JallaLio.AssistanceClasses;
using JallaLio.Entities;
using JallaLio.Persistence.Repositories;
using BackUpDLL;
using EntityCache;
using FormCustom;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.WizardForms.New_Version
{
    public class frm12_InitialConnectionString : frmWizardBaseFrom
    {
        #region Variables

        /// <summary>
        /// Set at the start of Dispose, before the token sources are cancelled, so that a second
        /// Dispose call returns at once.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Cancelled, disposed and cleared in Dispose, as _connectionToken is.
        /// </summary>
        private CancellationTokenSource _getDatabasesToken;
        /// <summary>
        /// Each edit handler cancels the current source and replaces it with a new one that also
        /// cancels itself after 60 seconds. Stale rebuilds see their token cancelled and stop
        /// before touching controls.
        /// </summary>
        private CancellationTokenSource _connectionToken;

        #endregion
        #region Properties

        /// <summary>
        /// True when this form's Dispose has run or the base control reports it is disposed. The
        /// background loops and queued UI actions check it before each step.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// Seeded by the constructor and read by Load to fill the inputs. It is replaced with the
        /// built text only after btnOk opens a connection, and FillDateAndSourceAsync reads that
        /// replaced value.
        /// </summary>
        public string ConnectionString { get; private set; }

        #endregion
        #region Functions

        /// <summary>
        /// Polls every 100 ms until the window handle exists, because BeginInvoke needs one, and
        /// gives up if the form is disposed or the token is cancelled. The returned task completes
        /// once the UI work has been queued, not once it has run.
        /// </summary>
        private async Task CreateConnectionAsync(CancellationToken token)
        {
            try
            {
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Queues the rebuild on the UI thread, since this method is usually started by
                // Task.Run and controls may only be touched from the thread that owns them.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        #region Create Connection String
                        // With Windows authentication checked, only Data Source, Integrated
                        // Security and Initial Catalog are set. With it unchecked, User ID and
                        // Password are added from the text boxes.
                        var sqlcnstr = new SqlConnectionStringBuilder();
                        sqlcnstr.DataSource = cmbDataSource.Text;
                        sqlcnstr.IntegratedSecurity = chbIntegratedSecuriry.Checked;
                        if (!chbIntegratedSecuriry.Checked)
                        {
                            sqlcnstr.UserID = txtUserName.Text;
                            sqlcnstr.Password = txtPassWord.Text;
                        }
                        sqlcnstr.InitialCatalog = cmbInitialCategory.Text;
                        txtConnectionString.Text = sqlcnstr.ConnectionString;
                        #endregion
                        #region Get Databases

                        // Falls back to the application-wide server connection string when the
                        // built text is empty.
                        string strConnection = txtConnectionString.Text;
                        if (string.IsNullOrEmpty(strConnection))
                        {
                            strConnection = Settings.ServerConnectionsString;
                        }
                        pnlWaiter.Visible = true;
                        pnlWaiter.BringToFront();
                        // BindDatabasesAsync is started here and handed to Waiter with a loading
                        // message. The empty using block disposes the Waiter right after
                        // construction.
                        using (new Waiter("در حال بارگذاری لیست بانکهای اطلاعاتی", this, BindDatabasesAsync(strConnection, token)))
                        { }

                        #endregion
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
        /// Fetches the server's database list off the UI thread, waits for a window handle, then
        /// fills cmbInitialCategory on the UI thread. Every step stops if the form is disposed or
        /// the token is cancelled.
        /// </summary>
        private async Task BindDatabasesAsync(string connectionString, CancellationToken token)
        {
            try
            {
                var databasesListResult = await BackUpDLL.CLSServerDBs.GetAllAsync(connectionString, token);


                while (token.IsCancellationRequested == false && IsDisposed == false && !IsHandleCreated)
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
                        // Cleared before the error check, so both the error path and the success
                        // path drop names from the previous server.
                        cmbInitialCategory.Items.Clear();
                        // On a failed lookup the message is shown and the combo is disabled.
                        // Returning here skips the re-enable below, so no database can be picked
                        // from a server that could not be listed.
                        if (databasesListResult.HasError)
                        {
                            lblErrorMessage.Visible = true;
                            lblErrorMessage.BringToFront();
                            lblErrorMessage.Text = databasesListResult.GetErrorMessage();
                            cmbInitialCategory.Enabled = false;
                            return;
                        }
                        lblErrorMessage.Text = "";
                        lblErrorMessage.Visible = false;
                        if (databasesListResult?.value != null && databasesListResult.value.Count > 0)
                        {
                            foreach (var item in databasesListResult.value)
                            {
                                // Skips the four SQL Server system databases, compared in lower
                                // case. For example "MSDB" is skipped while "Acc1402" is added.
                                if (item.Name.ToLower() != "master" && item.Name.ToLower() != "model" && item.Name.ToLower() != "msdb" && item.Name.ToLower() != "tempdb")
                                {
                                    cmbInitialCategory.Items.Add(item.Name);
                                }
                            }
                        }


                        // Checked again so that a cancellation that arrived while the list was
                        // filling does not enable the combo.
                        if (token.IsCancellationRequested || IsDisposed) return;

                        lblErrorMessage.Visible = false;
                        cmbInitialCategory.Visible = cmbInitialCategory.Enabled = true;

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
        /// If the database has no Acc_LocalSetting information, returns source Barg with the
        /// current Shamsi year's first and last day converted to Gregorian. For example, a date in
        /// Shamsi year 1403 gives 1403/01/01 to 1403/12/29. Otherwise the source and dates come
        /// from the local settings, with the same defaults for any missing value.
        /// </summary>
        private async Task<InitializeConnectionStringRecord> FillDateAndSourceAsync()
        {
            try
            {
                var record = new InitializeConnectionStringRecord();
                var dbInfos = await JallaLio.AssistanceClasses.SqlServerTableInformation.GetAllAsync(ConnectionString, "Acc_LocalSetting");


                if (dbInfos == null || !dbInfos.Any())
                {
                    var persianToday = PacketParser.Calendar.MiladiToShamsi(DateTime.Now);
                    var startDate = $"{PacketParser.Calendar.GetYearOfDateSh(persianToday)}/01/01";
                    var endDate = $"{PacketParser.Calendar.GetYearOfDateSh(persianToday)}/12/29";

                    return new InitializeConnectionStringRecord
                    {
                        Source = ENSource.Barg,
                        StartDate = PacketParser.Calendar.ShamsiToMiladi(startDate),
                        EndDate = PacketParser.Calendar.ShamsiToMiladi(endDate),

                    };
                }
                // The Source setting is stored as numeric text, parsed to short and cast to
                // ENSource. An empty or missing value gives Barg.
                string jsonSource = await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.GetValueAsync(ContextGuid, ConnectionString, "Source");


                string strNewSource;

                if (string.IsNullOrEmpty(jsonSource))
                {
                    strNewSource = "";
                    record.Source = ENSource.Barg;
                }
                else
                {
                    strNewSource = jsonSource;
                    record.Source = (ENSource)strNewSource.ParseToShort();
                }

                // AccGlobalSettings is JSON whose MaliYearSettings supply the fiscal start and end
                // dates.
                var jsonDate = await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.GetValueAsync(ContextGuid, ConnectionString, "AccGlobalSettings");


                if (string.IsNullOrEmpty(jsonDate))
                {

                    var persianToday = PacketParser.Calendar.MiladiToShamsi(DateTime.Now);
                    var startDate = $"{PacketParser.Calendar.GetYearOfDateSh(persianToday)}/01/01";
                    var endDate = $"{PacketParser.Calendar.GetYearOfDateSh(persianToday)}/12/29";

                    record.StartDate = PacketParser.Calendar.ShamsiToMiladi(startDate);
                    record.EndDate = PacketParser.Calendar.ShamsiToMiladi(endDate);
                }
                else
                {
                    AccGlobalSettings newAccGlobalSettings = jsonDate.FromJson<AccGlobalSettings>();
                    record.StartDate = newAccGlobalSettings.MaliYearSettings.MaliyearStart;
                    record.EndDate = newAccGlobalSettings.MaliYearSettings.MaliyearEnd;
                }
                return record;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown after logging, so btnOk's catch adds the exception to its result and
                // shows it.
                throw;
            }
        }

        #endregion
        #region Events

        public frm12_InitialConnectionString(string contextGuid, string connectionString, FiscalYearHolder holder) : base(contextGuid, holder)
        {
            try
            {
                InitializeComponent();
                ConnectionString = connectionString;
                // Set after InitializeComponent, so these colors override whatever the designer
                // assigned.
                btnCancel.ForeColor = Color.White;
                btnTest.ForeColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs at most once because of _isDisposed. FormClosed calls it directly and the framework
        /// may call it again. The tokens are cancelled before base disposal so pending loops and
        /// queued actions bail out instead of using disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                _getDatabasesToken?.Cancel();
                _getDatabasesToken?.Dispose();
                _getDatabasesToken = null;
                _connectionToken?.Cancel();
                _connectionToken?.Dispose();
                _connectionToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Asks the wizard to step back. Exceptions are logged because an async void handler has no
        /// caller to receive them.
        /// </summary>
        private async void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                await FiscalYear.RaiseOnBackRequest(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Disposes the form as soon as it closes, which also cancels any pending rebuild.
        /// </summary>
        private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Shared focus handler for the inputs. cmbDataSource is wired to it too, but it is not a
        /// TextBox, so its color is left unchanged.
        /// </summary>
        private void txtTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox txt)) return;
                txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void txtTitle_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox txt)) return;
                txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Validates the database choice, proves the connection opens, then builds a new
        /// fiscal-year record from FillDateAndSourceAsync and makes it current for the company.
        /// Every outcome is reported from the finally block.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var returned = new ReturnedSaveFuncInfo();
            // Ignores clicks while the button is disabled by a click already in progress, or while
            // it is hidden.
            if (!(btnOk.Enabled && btnOk.Visible))
            {
                return;
            }
            try
            {
                btnOk.Enabled = false;

                // Returning inside try still runs finally, which shows this error and re-enables
                // the button.
                if (string.IsNullOrEmpty(cmbInitialCategory.Text))
                {
                    await returned.AddErrorAsync("بانک اطلاعاتی را باید انتخاب نمایید");
                    return;
                }
                using (var sqlcn = new SqlConnection(txtConnectionString.Text))
                {
                    // Opening with a 60-second token proves the built string works before it is
                    // stored. The connection is closed immediately because later steps use only
                    // the string.
                    await sqlcn.OpenAsync(new CancellationTokenSource(60000).Token);
                    sqlcn.Close();



                    ConnectionString = txtConnectionString.Text;

                    // Without a current company the new fiscal year would have no owner, so the
                    // flow stops with an error.
                    var company = AccountingDal.SqlServerMaliYearClass.SqlCompany.GetCurrent(ContextGuid);
                    if (company == null)
                    {
                        await returned.AddErrorAsync("شرکت جاری یافت نشد");
                        return;
                    }

                    var info = await FillDateAndSourceAsync();
                    // The record gets a fresh Guid and an empty name. Its source and date range
                    // come from the database, and it keeps the verified connection string.
                    var mali = new AccountingDal.SqlServerMaliYearClass.SqlMaliYears
                    {
                        MaliYearName = "",
                        Guid = Guid.NewGuid(),
                        CreateTime = DateTime.Now,
                        TypeApp = info.Source,
                        StartDateSanad = info.StartDate,
                        EndDateSanad = info.EndDate,
                        ConnectionString = ConnectionString
                    };

                    company.AddMaliYearToList(ContextGuid, mali);
                    FiscalYear.CurrentMaliYear = mali;

                    // Only the Barg and AfterRestartProgram sources run lock-service setup,
                    // removal of the old table and cache initialization. Other sources just keep
                    // the fiscal year set above.
                    if (mali.TypeApp == ENSource.Barg || mali.TypeApp == ENSource.AfterRestartProgram)
                    {
                        await new FormCustom.LockService.Class.LockServiceContainter(ContextGuid).InitializeServiceAsync(this, ENSource.Barg);
                        returned.AddReturnedValue(await BazsaziDataAccounting.GetBazsaziInstance(ContextGuid).RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(ConnectionString));
                        // Stops before cache initialization if the old-table removal reported an
                        // error.
                        if (returned.HasError) return;
                        // AfterRestartProgram is passed on as Barg, so the interface aggregator
                        // only ever sees Barg on this path.
                        var so = mali.TypeApp != ENSource.AfterRestartProgram ? mali.TypeApp : ENSource.Barg;
                        var def = new UserInterfaceAggregator(ContextGuid, so, this);
                        returned.AddReturnedValue(await BazsaziDataAccounting.GetBazsaziInstance(ContextGuid)
                            .InitCacheAsync(ContextGuid, ConnectionString, false, this, def));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recording the exception in returned makes the finally block show it instead of
                // reporting success.
                returned.AddReturnedValue(ex);
            }
            finally
            {
                btnOk.Enabled = true;

                // Errors are shown on this form. Otherwise the result goes to the fiscal-year
                // holder together with a translated message text.
                if (returned.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(returned);
                else
                    await FiscalYear.RaiseOnActionResponseAsync(returned, "خطا در ارتباط با پایگاه داده".GetTranslate());
            }
        }
        /// <summary>
        /// Turns Enter into Tab so that Enter moves to the next input. It is wired to the server
        /// combo and both text boxes.
        /// </summary>
        private void txtUserName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Disables the user-name panel while Windows authentication is on, then rebuilds like the
        /// text handlers. Unlike them, it has no focus check.
        /// </summary>
        private void IntegratedSecuriry_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlUser.Enabled = !chbIntegratedSecuriry.Checked;


                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The focus check ignores programmatic text changes, such as Load filling the server name,
        /// so only user typing starts a rebuild.
        /// </summary>
        private void DataSource_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cmbDataSource.Focused) return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Fills the inputs from ConnectionString, or from the application-wide default when it is
        /// the empty string. Credentials are copied only when Windows authentication is off.
        /// </summary>
        private void frm12_InitialConnectionString_Load(object sender, EventArgs e)
        {
            try
            {
                SqlConnectionStringBuilder sqlcnstr = ConnectionString == "" ? new SqlConnectionStringBuilder(Settings.ServerConnectionsString) : new SqlConnectionStringBuilder(ConnectionString);
                cmbDataSource.Text = sqlcnstr.DataSource;
                chbIntegratedSecuriry.Checked = sqlcnstr.IntegratedSecurity;
                if (chbIntegratedSecuriry.Checked)
                {
                    pnlUser.Enabled = false;
                }
                else
                {
                    pnlUser.Enabled = true;
                    txtUserName.Text = sqlcnstr.UserID;
                    txtPassWord.Text = sqlcnstr.Password;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!txtUserName.Focused) return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void txtPassWord_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!txtPassWord.Focused) return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Editing the database name rebuilds the string and reloads the list from the same server.
        /// </summary>
        private void cmbInitialCategory_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cmbInitialCategory.Focused) return;

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                _ = Task.Run(() => CreateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Clears connection pools before testing so that a pooled connection from earlier settings
        /// cannot make the test pass. It then rebuilds the string and opens it with a 60-second
        /// limit.
        /// </summary>
        private async void btnTest_OnClick(object sender, EventArgs e)
        {
            try
            {
                GC.Collect();
                SqlConnection.ClearAllPools();

                if (string.IsNullOrEmpty(cmbInitialCategory.Text))
                {
                    await this.ShowErrorAsync("بانک اطلاعاتی را باید انتخاب نمایید");
                    return;
                }

                _connectionToken?.Cancel();
                _connectionToken = new CancellationTokenSource(60000);
                var token = _connectionToken.Token;

                // Awaiting this waits only for the rebuild to be queued, so the text read below
                // may still be the string from before this call.
                await CreateConnectionAsync(token);
                using (SqlConnection cn = new SqlConnection(txtConnectionString.Text))
                {
                    try
                    {
                        // A failed open is logged and its message shown.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        cn.Close();
                        this.ShowMessage("ارتباط با موفقیت برقرار شد");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        await this.ShowErrorAsync(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
        #region Designer

        /// <summary>
        /// Designer container, disposed in Dispose before base disposal.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
        internal TextBox txtConnectionString;
        private Panel pnlWaiter;
        internal Label lblErrorMessage;
        private ComboBox cmbInitialCategory;
        internal Label label5;

        /// <summary>
        /// Designer layout. It wires every input's TextChanged to a rebuild and Enter/Leave to the
        /// focus colors, and connects FormClosed to Dispose and Load to the fill-in handler.
        /// cmbInitialCategory starts disabled until a list loads. txtConnectionString is hidden and
        /// read-only yet remains the source for Test and OK. Windows authentication starts checked.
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
            this.btnCancel.CornerType = default(EnButtonCornerType);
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
            this.btnCancel.Type = default(EnButtonType);
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = default(EnButtonCornerType);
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
            this.label4.Text = "[نام سرور:]";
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
            this.label1.Text = "[ اگر بانک اطلاعاتی روی سیستم دیگری می باشد\r\n نام سرور را باید به صورت ServerIP\\SQLExpress پر کنید\r\nوگرنه به صورت  SQLExpress\\.    پر کنید]";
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
            this.label3.Text = "[رمز عبور:]";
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
            this.label2.Text = "[نام کاربری:]";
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
            this.label6.Text = "کاربر گرامی توصیه می شود جهت تنظیم پارامترهای این قسمت، از تیم فنی آوا سامانه کمک بگیرید.";
            // 
            // btnTest
            // 
            this.btnTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnTest.BackColor = Color.Transparent;
            this.btnTest.CornerType = default(EnButtonCornerType);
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
            this.btnTest.Type = default(EnButtonType);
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
            this.lblErrorMessage.Text = "متن خطا";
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
            this.label5.Text = "[نام بانک اطلاعاتی:]";
            // 
            // frm12_InitialConnectionString
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BackgroundImage = global::AccountingUi.Properties.Resources.RightSide;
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

        #endregion

    }

}
