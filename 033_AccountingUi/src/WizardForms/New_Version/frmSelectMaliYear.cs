/*
 * A Windows Forms dialog that lists the registered fiscal-year databases, lets the user pick one,
 * and opens it under a fresh cache context. On load it reads the entries flagged ST, imports
 * legacy accounting entries if there are none, sorts them newest first and binds them to the combo
 * on the UI thread. Selecting a year runs a chain of steps: SQL version check, connection test,
 * logger and report setup, then the source-specific initializer. The result always goes back
 * through the select callback. Create, edit, exit, remove, restore and backup are also offered
 * here, most of them behind a management password prompt. While one action runs, every action
 * control is disabled.
 */
using AccountingDal.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Setting.Database;
using BackUpDLL;
using BackUpDLL.Assistance;
using FormCustom;
using FormCustom.Cache;
using FormCustom.ManagementPassword;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL;
using PayamakUi;
using PrintV6;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MouseAction = AccountingUi.FrmMainPartials.MouseAction;
using ContentAlignment = System.Drawing.ContentAlignment;
using FRMGetPass = FormCustom.ManagementPassword.frmManagementPass;

namespace AccountingUi.WizardForms.New_Version
{
    public class FrmSelectMaliYear : AccountingBaseForm
    {
        /// <summary>
        /// Passed unchanged into the InitializerObject built when a year is opened.
        /// </summary>
        private string contextGuidVersion5;

        private System.ComponentModel.IContainer components;
        private ComboBox cmbMaliYear;
        private Label label1;
        internal BindingSource MaliYearBindingSource;
        private TextBox Txt_SQlName;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private Label lblExit;
        private Label lblRestore;
        private Label lblEdit;
        private Label lblCreate;
        private Label lblRemove;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label lblSelectMaliYear;
        private DevComponents.DotNetBar.Controls.Line line1;
        private DevComponents.DotNetBar.Controls.Line line2;
        private DevComponents.DotNetBar.Controls.Line line3;
        private DevComponents.DotNetBar.Controls.Line line4;
        private Label lblBackUp;
        private Button Btn_SelectServerSql;
        private PictureBox picSearch;

        /// <summary>
        /// Callbacks supplied through the constructor; each is null-checked before it is invoked,
        /// so any of them may be omitted.
        /// </summary>
        private event Func<SqlMaliYears, ReturnedSaveFuncInfo, CacheContext, Task> OnMaliYearSelect;
        private event Func<object?, EventArgs, Task> OnExitRequest;
        private event Func<SqlMaliYears, Task> OnMaliYearManage;


        /// <summary>
        /// Set only after an initializer finishes without throwing; the select callback receives
        /// it, so after a failed open it still holds the previously opened year, or null.
        /// </summary>
        private SqlMaliYears CurrentMaliYear { get; set; }

        // The context the chosen year opens in; a new one becomes the form's ContextGuid, where the year is set up.
        private CacheContext _context;
        private CacheContext Context { get => _context ??= new CacheContext(ContextGuid); set { _context = value; ContextGuid = value?.ContextGuid; } }

        /// <summary>
        /// Doubles as a busy flag: SetEnableForm(false) disables lblSelectMaliYear along with the
        /// other controls, and handlers test this at entry to ignore clicks while an action is
        /// running.
        /// </summary>
        private bool EnableForm
        {
            get => lblSelectMaliYear.Enabled;
        }

        /// <summary>
        /// Guid.Empty means "nothing usable selected" and is returned for an empty list, no
        /// selection, a null value, or any exception from the cast, which is logged.
        /// </summary>
        private Guid SelectedGuid
        {
            get
            {
                try
                {

                    if (cmbMaliYear.Items.Count <= 0) return Guid.Empty;
                    if (cmbMaliYear.SelectedIndex == -1) return Guid.Empty;
                    if (cmbMaliYear.SelectedValue == null) return Guid.Empty;
                    // The combo's ValueMember is "Guid", so SelectedValue is the selected
                    // SqlMaliYears.Guid.
                    return (Guid)cmbMaliYear.SelectedValue;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return Guid.Empty;
                }
            }
        }

        private void SetEnableForm(bool value)
        {
            try
            {
                cmbMaliYear.Enabled = value;
                lblCreate.Enabled = value;
                lblRemove.Enabled = value;
                lblEdit.Enabled = value;
                lblRestore.Enabled = value;
                lblBackUp.Enabled = value;
                lblSelectMaliYear.Enabled = value;
                Btn_SelectServerSql.Enabled = value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Resets the info box to "--" first, so an empty list or a failed lookup leaves that
        /// placeholder instead of stale server details.
        /// </summary>
        private void RefreshDb()
        {
            try
            {
                Txt_SQlName.Text = @"--";
                if (cmbMaliYear.Items.Count == 0)
                {
                    return;
                }
                var model = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid);
                // If the lookup returns null, the two labels are still shown, with empty values
                // after them.
                Txt_SQlName.Text = @"سرویس دهنده: " + model?.ServerName +
                                   "\r\nنام بانک اطلاعاتی: " + model?.DBName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies every entry returned by AccountingMaliYears.GetAll into the SqlListMaliYears
        /// store, typed Accounting_6_Only, stamped with the current time and given a new Guid.
        /// </summary>
        private void TransferAccountingMaliYears()
        {
            try
            {
                var list = AccountingMaliYears.GetAll();

                if (list == null || list.Count <= 0)
                {
                    return;
                }

                foreach (var item in list)
                {
                    SqlMaliYears maliYear = new SqlMaliYears
                    {
                        ConnectionString = item.Connection,
                        CreateTime = DateTime.Now,
                        MaliYearName = item.Title,
                        TypeApp = ENSource.Accounting_6_Only,
                        Guid = Guid.NewGuid()
                    };

                    SqlListMaliYears.ListMaliYearsInstance.MaliYear.Add(maliYear);
                    // Saved after each add, so if a later item throws, the entries added before it
                    // are already persisted.
                    SqlListMaliYears.ListMaliYearsInstance.SaveTOfile();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            
        }

        /// <summary>
        /// Asks the manage callback to create a year by passing an empty SqlMaliYears. Returns at
        /// once if the form is disabled, and re-enables the form when it finishes.
        /// </summary>
        private async Task CreateMaliYearAsync()
        {
            if(EnableForm is false) return;
            try
            {
                if (OnMaliYearManage != null)
                {
                    await OnMaliYearManage.Invoke(new SqlMaliYears());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                SetEnableForm(true);
            }
        }

        /// <summary>
        /// Called from Load and after a removal. The posted UI work runs after this method returns,
        /// so callers awaiting it cannot assume the combo has already been rebound.
        /// </summary>
        private async Task LoadDataBasesAsync(CancellationToken token = default)
        {
            try
            {
                this.HelpButton = true;
                // Only entries whose ST flag is true are listed; if none are found, legacy entries
                // are imported and the query is repeated once.
                var list = SqlListMaliYears.ListMaliYearsInstance?.MaliYear?
                                           .Where(p => p.ST == true);

                if ((list?.Count() ?? 0) <= 0)
                {
                    TransferAccountingMaliYears();

                    list = SqlListMaliYears.ListMaliYearsInstance?.MaliYear?
                                           .Where(p => p.ST == true);
                }
#pragma warning disable CS8604
                // Sorts by CreateTime descending, so the newest year becomes the first item in the
                // combo.
                list = list?.ToSortableBindingList(token)?.OrderByDescending(q => q.CreateTime).ToSortableBindingList(token);
#pragma warning restore CS8604

                // Polls every 100 ms until the window handle exists, because BeginInvoke needs
                // one. It gives up if the form is disposed or the token, 60 seconds from Load, is
                // cancelled.
                while (IsHandleCreated is false)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Marshals the binding onto the UI thread; the async lambda is fire-and-forget,
                // and its own catch logs failures.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        MaliYearBindingSource.DataSource = list?.ToSortableBindingList(token);
                        // When the create link is hidden or disabled, the form picks the year by
                        // itself. With an empty list it first tries creation, temporarily enabling
                        // lblCreate, and then opens the selected year.
                        if (lblCreate.Enabled is false || lblCreate.Visible is false)
                        {
                            if (cmbMaliYear.Items.Count == 0)
                            {
                                lblCreate.Enabled = true;
                                await CreateMaliYearAsync();
                                lblCreate.Enabled = false;
                            }

                            await SelectMaliYearAsync(token);
                        }

                        RefreshDb();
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
        /// Maps the year's source to its initializer; any other source yields null, and
        /// SelectMaliYearAsync then stops without reporting an error.
        /// </summary>
        private IMaliYear? GetInstance(ENSource source)
        {
            try
            {
                return source switch
                {
                    ENSource.Baje => new BajeInitializer(),
                    ENSource.Accounting_6_Only or ENSource.accounting_v => new AccountingInitializer(),
                    _ =>
                        null
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }

        /// <summary>
        /// Opens the selected year. Failures are gathered in newValue instead of being thrown, and
        /// the finally block always reports to the select callback, even after the early returns
        /// inside the try.
        /// </summary>
        private async Task SelectMaliYearAsync(CancellationToken token)
        {
            var newValue = new ReturnedSaveFuncInfo();
            // This guard returns before the try, so in this case the select callback is not
            // invoked.
            if (EnableForm is false || SelectedGuid == Guid.Empty)
                return;

            TaskCompletionSource<bool> tskResultForm = new TaskCompletionSource<bool>();

            // The waiter is tied to tskResultForm.Task, which the finally block completes, so the
            // wait indicator closes however the method exits.
            new FormCustom.Waiting.Waiter("در حال باز کردن دوره مالی...", this, tskResultForm.Task, true);

            try
            {
                try
                {
                    // The source type of the old cache is read before that cache is disposed, then
                    // reused below when the connection string is stored for the new context.
                    var type = EntityCache.ClsCache.GetCache(Context.ContextGuid)?.Source ?? default;
                    EntityCache.ClsCache.GetCache(Context.ContextGuid)?.Dispose();
                    // The Context setter also replaces ContextGuid, so every call below is keyed
                    // to this new context and not to the previous one.
                    Context = new(Guid.NewGuid().ToString());
                    SetEnableForm(false);

                    if (cmbMaliYear.Items.Count == 0)
                    {
                        await CreateMaliYearAsync();
                        return;
                    }

                    var maliYear = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid);

                    if (string.IsNullOrEmpty(maliYear?.ConnectionString))
                        throw new NullReferenceException("connection string is null!!");

                    // The version check result is recorded before the connection test, and the
                    // check against HasError comes only after the connection has been opened.
                    newValue.AddReturnedValue(await JallaLio.AssistanceClasses.SqlServerValidation
                        .IsSqlVersionBiggerOrEqualThan2016Async(JallaLio.AssistanceClasses.BackupSettingsRepo
                            .GetInstance(ContextGuid), maliYear.ConnectionString));

                    // The connection string is stored for the new context before pools are
                    // cleared. Open and Close then act as a reachability test: a failure throws
                    // and is recorded by the catch.
                    AccountingDal.Settings.ApllicationSettings.APPSettings.SetSQLConnectionString(ContextGuid, type, maliYear.ConnectionString);
                    SqlConnection.ClearAllPools();
                    var cnn = new SqlConnection(maliYear.ConnectionString);
                    cnn.Open();
                    cnn.Close();

                    if (newValue.HasError)
                        return;

                    var exeVersion = AccountingDal.Settings.Version.VersionManagment.ExeVersion;
                    await LoggerInitializer.InitAsync(ContextGuid, maliYear.TypeApp, exeVersion, this);
                    // Not awaited; report setup continues while the initializer runs.
                    ReportGenerator.InitAsync(this);
                    var instance = GetInstance(maliYear.TypeApp);
                    if (instance is null)
                        return;
                    var initObj = new InitializerObject()
                    {
                        ConnectionString = maliYear.ConnectionString,
                        ContextGuid = ContextGuid,
                        ContextGuidVersion5 = contextGuidVersion5,
                        ExeVersion = exeVersion,
                        MaliYear = maliYear,
                        Owner = this
                    };

                    // The initializer's outcome is merged into newValue; CurrentMaliYear is set
                    // only when this call did not throw.
                    newValue.AddReturnedValue(await instance.InitAsync(initObj, token));
                    CurrentMaliYear = maliYear;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    newValue.AddReturnedValue(ex);
                }
            }
            finally
            {
                tskResultForm.TrySetResult(true);
                SetEnableForm(true);

                // On any recorded error, the partly built cache is disposed and a new empty
                // context is created, so the context passed to the callback carries no
                // half-initialized state.
                if (newValue.HasError)
                {
                    EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                    Context = new(Guid.NewGuid().ToString());
                }

                if (OnMaliYearSelect != null)
                {
                    await OnMaliYearSelect.Invoke(CurrentMaliYear, newValue, Context);
                }
            }
        }


        /// <summary>
        /// Hover effect for the link labels: red on enter, back to the designer's blue on leave. A
        /// sender that is not a Label throws on the cast, and the exception is logged.
        /// </summary>
        private void ChangeForeColor(object sender, MouseAction action)
        {
            try
            {
                var label = (Label)sender;
                switch (action)
                {
                    case MouseAction.Enter:
                        label.ForeColor = Color.Red;
                        break;
                    case MouseAction.Leave:
                        label.ForeColor = Color.FromArgb(65, 81, 220);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Hides the inherited KeyDown member and forwards to the combo handler, so a caller
        /// passing keys in gets the same Enter and Ctrl+F handling.
        /// </summary>
        public new void KeyDown(object sender, KeyEventArgs e)
        {
            cmbMaliYear_KeyDown(sender, e);
        }

        public FrmSelectMaliYear(string contextGuid, string contextGuidVersion5,
                                 Func<SqlMaliYears, ReturnedSaveFuncInfo, CacheContext, Task> action,
                                 Func<object?, EventArgs, Task> exitAction,
                                 Func<SqlMaliYears, Task> manageAction) : base(contextGuid)
        {
            try
            {
                // Must run first: every control field used below is created inside
                // InitializeComponent.
                InitializeComponent();

                this.contextGuidVersion5 = contextGuidVersion5;
                OnMaliYearSelect = action;
                OnExitRequest = exitAction;
                OnMaliYearManage = manageAction;
                // Binding to the type gives the combo its member layout before any data is loaded.
                MaliYearBindingSource.DataSource = typeof(SqlMaliYears);
                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(picSearch, "جستجو در دوره های مالی");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void frmSelectMaliYear_Load(object sender, EventArgs e)
        {
            try
            {
                // Disposes any cache left under the form's initial ContextGuid before the list is
                // loaded.
                EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                // This token only bounds the wait for the window handle and the posted binding; it
                // is not passed into year selection.
                var token = new CancellationTokenSource(60000).Token;
                await LoadDataBasesAsync(token);
                lblSelectMaliYear.Focus();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void cmbMaliYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshDb();
        }

        /// <summary>
        /// Opens the SQL engine settings dialog modally, with the form disabled until that dialog
        /// closes.
        /// </summary>
        private void Btn_SelectServerSql_Click(object sender, EventArgs e)
        {
            if(EnableForm is false) return;
            try
            {
                SetEnableForm(false);
                var frmSel = new FormCustom.BackUp.Forms.FRMSetSqlEngine(ContextGuid);
                this.CheckVisibility();
                frmSel.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                SetEnableForm(true);
            }
        }

        private async void lblSelectMaliYear_Click(object sender, EventArgs e)
        {
            await SelectMaliYearAsync(CancellationToken.None);
        }

        private async void lblCreate_Click(object sender, EventArgs e)
        {
            await CreateMaliYearAsync();
        }

        /// <summary>
        /// Password prompt, confirmation with No as the default button, delete, then reload. The
        /// select callback is invoked with a null year and an empty result to report that no year
        /// is open.
        /// </summary>
        private async void lblRemove_Click(object sender, EventArgs e)
        {
            if(EnableForm is false || SelectedGuid == Guid.Empty) return;
            try
            {
                SetEnableForm(false);
                var frm = new FRMGetPass(ContextGuid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                var maliYear = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid);
                if (MessageBox.Show("مایل به حذف سال مالی (" + maliYear.MaliYearName + ") هستید ؟",
                        "اخطار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) ==
                    DialogResult.No)
                {
                    return;
                }
                // The selection cannot change between the confirmation and this call, because the
                // form is disabled for the whole handler.
                SqlListMaliYears.ListMaliYearsInstance.Delete(SelectedGuid);

                var token = new CancellationTokenSource(60000).Token;
                await LoadDataBasesAsync(token);

                if (OnMaliYearSelect != null)
                {
                    await OnMaliYearSelect.Invoke(null, new(), Context);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                SetEnableForm(true);
            }
        }

        /// <summary>
        /// After the password check, the selected record is passed to the manage callback for
        /// editing; the form stays disabled until the callback completes.
        /// </summary>
        private async void lblEdit_Click(object sender, EventArgs e)
        {
            if(EnableForm is false || SelectedGuid == Guid.Empty) return;
            try
            {
                SetEnableForm(false);
                var frm = new FRMGetPass(ContextGuid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                if (OnMaliYearManage != null)
                {
                    await OnMaliYearManage.Invoke(SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                SetEnableForm(true);
            }
        }

        private async void lblRestore_Click(object sender, EventArgs e)
        {
            if(EnableForm is false || SelectedGuid == Guid.Empty) return;
            try
            {
                try
                {
                    // The current cache is dropped and a new context assigned before restoring, so
                    // nothing keeps using the cache of the database being overwritten.
                    EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                    Context = new(Guid.NewGuid().ToString());
                    SetEnableForm(false);
                    // If the selected Guid has no record, reading ConnectionString throws; the
                    // inner catch logs it.
                    await AccountingUi.Setting.Database.Restore.RestoreAsync(SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid)
                        .ConnectionString, ContextGuid, this, true, "");
                    RefreshDb();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            finally
            {
                SetEnableForm(true);
            }
        }

        /// <summary>
        /// Enter opens the selected year; Ctrl+F opens the search dialog, with null EventArgs
        /// because picSearch_Click ignores them.
        /// </summary>
        private async void cmbMaliYear_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    await SelectMaliYearAsync(CancellationToken.None);
                    return;
                }

                if (e.Control && e.KeyCode == Keys.F)
                {
                    picSearch_Click(sender, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        //روتین های انیمیشن متن

        private void lblRemove_MouseEnter(object sender, EventArgs e)
        {

            ChangeForeColor(sender, MouseAction.Enter);

        }

        private void lblRemove_MouseLeave(object sender, EventArgs e)
        {

            ChangeForeColor(sender, MouseAction.Leave);

        }

        /// <summary>
        /// Exit is handled entirely by the caller's callback; the form does not close itself.
        /// </summary>
        private async void lblExit_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnExitRequest != null)
                {
                    await OnExitRequest(sender, e);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The waiter is disposed when this method returns. The backup runs on a pool thread that
        /// is not awaited, so the method and its waiter end once the backup task has been started.
        /// </summary>
        private void lblBackUp_Click(object sender, EventArgs e)
        {
            using (new FormCustom.Waiting.Waiter("در حال پشتیبان گیری ...", this, null, false))
            {
                try
                {
                    var frm = new FRMGetPass(ContextGuid);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    SaveFileDialog sfdBackUp = new SaveFileDialog();
                    sfdBackUp.Filter =
                        "DaldaRo Backup File|*.BAK|DaldaRo Backup File|*.NP|DaldaRo Ziped Backup File|*.NPZ";
                    // The default name is the entry assembly's file name with ".exe" replaced by
                    // "__", then the Shamsi date with "/" replaced by "_", then "__", then the
                    // hour and minute without padding. At 9:05 the name therefore ends with "9 -
                    // 5".
                    var defaultPath = Path.GetFileName(Assembly.GetEntryAssembly()?.Location)?.Replace(".exe", "__");

                    var fileDate = PacketParser.Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "_");
                    fileDate = fileDate + "__" + DateTime.Now.Hour + " - " +
                               DateTime.Now.Minute;

                    defaultPath += fileDate;

                    sfdBackUp.FileName = defaultPath;
                    if (sfdBackUp.ShowDialog(this) != DialogResult.OK)
                        return;

                    var pathNormalBackup = sfdBackUp.FileName;
                    var fi = new FileInfo(pathNormalBackup);
                    // Whichever filter the user picked, the extension is replaced by ".NP" before
                    // the path goes into the config.
                    pathNormalBackup = pathNormalBackup.Replace(fi.Extension, ".NP");

                    var maliYear = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(SelectedGuid);
                    if (maliYear is null)
                    {
                        Invoke(new Func<DialogResult>(() => this.ShowError("سال مالی انتخاب شده معتبر نمی باشد", "خطا")));
                        return;
                    }

                    var config = new BackUpConfig(Application.ProductVersion)
                    {
                        StartUpPath = Application.StartupPath,
                        ConnectionString = maliYear.ConnectionString,
                        Source = maliYear.TypeApp,
                        Path = pathNormalBackup,
                        Guid = Guid.NewGuid(),
                    };
                    // The backup result is reported through Invoke, because message boxes and
                    // Process.Start must run on the UI thread. On success, the folder holding the
                    // file is opened.
                    Task.Run(async () =>
                    {
                        try
                        {
#pragma warning disable CS8604
                            var resultBackup =
                                await DataBaseAction.Instance.BackupDbAsync(config,
                                    JallaLio.AssistanceClasses.BackupSettingsRepo.GetInstance(ContextGuid));
#pragma warning restore CS8604
                            if (resultBackup.HasError)
                            {
                                Invoke(new Func<DialogResult>(() => this.ShowError("خطا در پشتیبان گیری از اطلاعات", "خطا")));
                            }
                            else
                            {
                                Invoke(new Action(() =>
                                {
                                    this.ShowMessage("پشتیبان گیری اطلاعات با موفقیت انجام شد.", "پیغام سیستم");
                                    System.IO.FileInfo file = new FileInfo(pathNormalBackup);
                                    var saveFullPath = file.DirectoryName;
                                    if (saveFullPath != null) Process.Start(saveFullPath);
                                }));
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private void lblBackUp_MouseEnter(object sender, EventArgs e)
        {

            ChangeForeColor(sender, MouseAction.Enter);

        }

        private void lblBackUp_MouseLeave(object sender, EventArgs e)
        {

            ChangeForeColor(sender, MouseAction.Leave);

        }
        /// <summary>
        /// Setting SelectedValue to the Guid returned by the search raises SelectedIndexChanged,
        /// which refreshes the server details.
        /// </summary>
        private void picSearch_Click(object sender, EventArgs e)
        {
            try
            {
                var sg = new frmSearchMaliYear();
                if (sg.ShowDialog(this) != DialogResult.OK || sg.SelectedGuid == Guid.Empty)
                    return;
                cmbMaliYear.SelectedValue = sg.SelectedGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the binding source, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo is bound to MaliYearBindingSource with ValueMember "Guid"; SelectedGuid
        /// depends on that. KeyPreview is on so the form sees key presses before its child controls
        /// do.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cmbMaliYear = new ComboBox();
            MaliYearBindingSource = new BindingSource(components);
            label1 = new Label();
            Txt_SQlName = new TextBox();
            Btn_SelectServerSql = new Button();
            panelEx2 = new DevComponents.DotNetBar.PanelEx();
            lblExit = new Label();
            lblRestore = new Label();
            lblEdit = new Label();
            lblCreate = new Label();
            lblRemove = new Label();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblSelectMaliYear = new Label();
            line1 = new DevComponents.DotNetBar.Controls.Line();
            line2 = new DevComponents.DotNetBar.Controls.Line();
            line3 = new DevComponents.DotNetBar.Controls.Line();
            line4 = new DevComponents.DotNetBar.Controls.Line();
            lblBackUp = new Label();
            picSearch = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)MaliYearBindingSource).BeginInit();
            panelEx2.SuspendLayout();
            panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picSearch).BeginInit();
            SuspendLayout();
            // 
            // cmbMaliYear
            // 
            cmbMaliYear.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbMaliYear.Cursor = Cursors.Hand;
            cmbMaliYear.DataSource = MaliYearBindingSource;
            cmbMaliYear.DisplayMember = "MaliYearNameForDisplay";
            cmbMaliYear.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbMaliYear.FormattingEnabled = true;
            cmbMaliYear.Location = new Point(57, 37);
            cmbMaliYear.Name = "cmbMaliYear";
            cmbMaliYear.Size = new Size(442, 28);
            cmbMaliYear.TabIndex = 3;
            cmbMaliYear.ValueMember = "Guid";
            cmbMaliYear.SelectedIndexChanged += cmbMaliYear_SelectedIndexChanged;
            cmbMaliYear.KeyDown += cmbMaliYear_KeyDown;
            // 
            // MaliYearBindingSource
            // 
            MaliYearBindingSource.DataSource = typeof(SqlMaliYears);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.ForeColor = Color.FromArgb(65, 81, 220);
            label1.Location = new Point(318, 14);
            label1.Name = "label1";
            label1.Size = new Size(185, 20);
            label1.TabIndex = 2;
            label1.Text = "[لطفا سال مالی خود را انتخاب نمایید]";
            // 
            // Txt_SQlName
            // 
            Txt_SQlName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Txt_SQlName.BackColor = Color.FromArgb(236, 236, 236);
            Txt_SQlName.Cursor = Cursors.IBeam;
            Txt_SQlName.Enabled = false;
            Txt_SQlName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Txt_SQlName.ForeColor = Color.FromArgb(64, 64, 64);
            Txt_SQlName.Location = new Point(7, 213);
            Txt_SQlName.Margin = new Padding(4);
            Txt_SQlName.Multiline = true;
            Txt_SQlName.Name = "Txt_SQlName";
            Txt_SQlName.Size = new Size(438, 42);
            Txt_SQlName.TabIndex = 35;
            Txt_SQlName.TabStop = false;
            Txt_SQlName.TextAlign = HorizontalAlignment.Center;
            // 
            // Btn_SelectServerSql
            // 
            Btn_SelectServerSql.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Btn_SelectServerSql.Cursor = Cursors.Hand;
            Btn_SelectServerSql.Image = AccountingUi.Properties.Resources.Setting;
            Btn_SelectServerSql.Location = new Point(455, 213);
            Btn_SelectServerSql.Name = "Btn_SelectServerSql";
            Btn_SelectServerSql.Size = new Size(44, 42);
            Btn_SelectServerSql.TabIndex = 36;
            Btn_SelectServerSql.TabStop = false;
            Btn_SelectServerSql.Click += Btn_SelectServerSql_Click;
            // 
            // panelEx2
            // 
            panelEx2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelEx2.CanvasColor = Color.Transparent;
            panelEx2.Controls.Add(lblExit);
            panelEx2.DisabledBackColor = Color.Empty;
            panelEx2.Location = new Point(7, 124);
            panelEx2.Margin = new Padding(4, 5, 4, 5);
            panelEx2.Name = "panelEx2";
            panelEx2.Size = new Size(492, 33);
            panelEx2.Style.BackColor1.Color = Color.Transparent;
            panelEx2.Style.BackColor2.Color = Color.Transparent;
            panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx2.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            panelEx2.Style.BorderWidth = 2;
            panelEx2.Style.CornerDiameter = 12;
            panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            panelEx2.TabIndex = 34;
            // 
            // lblExit
            // 
            lblExit.Cursor = Cursors.Hand;
            lblExit.Dock = DockStyle.Fill;
            lblExit.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblExit.ForeColor = Color.FromArgb(65, 81, 220);
            lblExit.Location = new Point(0, 0);
            lblExit.Margin = new Padding(4, 0, 4, 0);
            lblExit.Name = "lblExit";
            lblExit.Size = new Size(492, 33);
            lblExit.TabIndex = 0;
            lblExit.Text = "خروج";
            lblExit.TextAlign = ContentAlignment.MiddleCenter;
            lblExit.Click += lblExit_Click;
            // 
            // lblRestore
            // 
            lblRestore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblRestore.AutoSize = true;
            lblRestore.BackColor = Color.Transparent;
            lblRestore.Cursor = Cursors.Hand;
            lblRestore.Font = new Font("B Yekan", 9F, FontStyle.Underline);
            lblRestore.ForeColor = Color.FromArgb(65, 81, 220);
            lblRestore.Location = new Point(111, 174);
            lblRestore.Margin = new Padding(4, 0, 4, 0);
            lblRestore.Name = "lblRestore";
            lblRestore.Size = new Size(84, 18);
            lblRestore.TabIndex = 30;
            lblRestore.Text = "بازگردانی اطلاعات";
            lblRestore.TextAlign = ContentAlignment.MiddleLeft;
            lblRestore.Click += lblRestore_Click;
            lblRestore.MouseEnter += lblRemove_MouseEnter;
            lblRestore.MouseLeave += lblRemove_MouseLeave;
            // 
            // lblEdit
            // 
            lblEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblEdit.AutoSize = true;
            lblEdit.BackColor = Color.Transparent;
            lblEdit.Cursor = Cursors.Hand;
            lblEdit.Font = new Font("B Yekan", 9F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(178)));
            lblEdit.ForeColor = Color.FromArgb(65, 81, 220);
            lblEdit.Location = new Point(200, 173);
            lblEdit.Margin = new Padding(4, 0, 4, 0);
            lblEdit.Name = "lblEdit";
            lblEdit.Size = new Size(77, 18);
            lblEdit.TabIndex = 31;
            lblEdit.Text = "اصلاح سال مالی";
            lblEdit.TextAlign = ContentAlignment.MiddleLeft;
            lblEdit.Click += lblEdit_Click;
            lblEdit.MouseEnter += lblRemove_MouseEnter;
            lblEdit.MouseLeave += lblRemove_MouseLeave;
            // 
            // lblCreate
            // 
            lblCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblCreate.AutoSize = true;
            lblCreate.BackColor = Color.Transparent;
            lblCreate.Cursor = Cursors.Hand;
            lblCreate.Font = new Font("B Yekan", 9F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(178)));
            lblCreate.ForeColor = Color.FromArgb(65, 81, 220);
            lblCreate.Location = new Point(285, 173);
            lblCreate.Margin = new Padding(4, 0, 4, 0);
            lblCreate.Name = "lblCreate";
            lblCreate.Size = new Size(80, 18);
            lblCreate.TabIndex = 32;
            lblCreate.Text = "تعریف سال مالی";
            lblCreate.TextAlign = ContentAlignment.MiddleLeft;
            lblCreate.Click += lblCreate_Click;
            lblCreate.MouseEnter += lblRemove_MouseEnter;
            lblCreate.MouseLeave += lblRemove_MouseLeave;
            // 
            // lblRemove
            // 
            lblRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblRemove.AutoSize = true;
            lblRemove.BackColor = Color.Transparent;
            lblRemove.Cursor = Cursors.Hand;
            lblRemove.Font = new Font("B Yekan", 9F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(178)));
            lblRemove.ForeColor = Color.FromArgb(65, 81, 220);
            lblRemove.Location = new Point(373, 173);
            lblRemove.Margin = new Padding(4, 0, 4, 0);
            lblRemove.Name = "lblRemove";
            lblRemove.Size = new Size(75, 18);
            lblRemove.TabIndex = 33;
            lblRemove.Text = "حذف سال مالی";
            lblRemove.TextAlign = ContentAlignment.MiddleLeft;
            lblRemove.Click += lblRemove_Click;
            lblRemove.MouseEnter += lblRemove_MouseEnter;
            lblRemove.MouseLeave += lblRemove_MouseLeave;
            // 
            // panelEx1
            // 
            panelEx1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelEx1.CanvasColor = Color.Transparent;
            panelEx1.Controls.Add(lblSelectMaliYear);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Location = new Point(7, 86);
            panelEx1.Margin = new Padding(4, 5, 4, 5);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(492, 33);
            panelEx1.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
            panelEx1.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            panelEx1.Style.CornerDiameter = 12;
            panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            panelEx1.TabIndex = 29;
            // 
            // lblSelectMaliYear
            // 
            lblSelectMaliYear.Cursor = Cursors.Hand;
            lblSelectMaliYear.Dock = DockStyle.Fill;
            lblSelectMaliYear.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblSelectMaliYear.ForeColor = Color.White;
            lblSelectMaliYear.Location = new Point(0, 0);
            lblSelectMaliYear.Margin = new Padding(4, 0, 4, 0);
            lblSelectMaliYear.Name = "lblSelectMaliYear";
            lblSelectMaliYear.Size = new Size(492, 33);
            lblSelectMaliYear.TabIndex = 0;
            lblSelectMaliYear.Text = "انتخاب سال مالی";
            lblSelectMaliYear.TextAlign = ContentAlignment.MiddleCenter;
            lblSelectMaliYear.Click += lblSelectMaliYear_Click;
            // 
            // line1
            // 
            line1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            line1.ForeColor = Color.FromArgb(65, 81, 220);
            line1.Location = new Point(364, 177);
            line1.Name = "line1";
            line1.Size = new Size(10, 13);
            line1.TabIndex = 43;
            line1.Text = "line1";
            line1.VerticalLine = true;
            // 
            // line2
            // 
            line2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            line2.ForeColor = Color.FromArgb(65, 81, 220);
            line2.Location = new Point(275, 177);
            line2.Name = "line2";
            line2.Size = new Size(10, 13);
            line2.TabIndex = 44;
            line2.Text = "line2";
            line2.VerticalLine = true;
            // 
            // line3
            // 
            line3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            line3.ForeColor = Color.FromArgb(65, 81, 220);
            line3.Location = new Point(190, 177);
            line3.Name = "line3";
            line3.Size = new Size(10, 13);
            line3.TabIndex = 45;
            line3.Text = "line3";
            line3.VerticalLine = true;
            // 
            // line4
            // 
            line4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            line4.ForeColor = Color.FromArgb(65, 81, 220);
            line4.Location = new Point(101, 177);
            line4.Name = "line4";
            line4.Size = new Size(10, 13);
            line4.TabIndex = 53;
            line4.Text = "line4";
            line4.VerticalLine = true;
            // 
            // lblBackUp
            // 
            lblBackUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblBackUp.AutoSize = true;
            lblBackUp.BackColor = Color.Transparent;
            lblBackUp.Cursor = Cursors.Hand;
            lblBackUp.Font = new Font("B Yekan", 9F, FontStyle.Underline);
            lblBackUp.ForeColor = Color.FromArgb(65, 81, 220);
            lblBackUp.Location = new Point(37, 174);
            lblBackUp.Margin = new Padding(4, 0, 4, 0);
            lblBackUp.Name = "lblBackUp";
            lblBackUp.Size = new Size(69, 18);
            lblBackUp.TabIndex = 52;
            lblBackUp.Text = "پشتیبان گیری";
            lblBackUp.TextAlign = ContentAlignment.MiddleLeft;
            lblBackUp.Click += lblBackUp_Click;
            lblBackUp.MouseEnter += lblBackUp_MouseEnter;
            lblBackUp.MouseLeave += lblBackUp_MouseLeave;
            // 
            // picSearch
            // 
            picSearch.BackColor = Color.Transparent;
            picSearch.Cursor = Cursors.Hand;
            picSearch.Image = AccountingUi.Properties.Resources._34324324;
            picSearch.Location = new Point(7, 37);
            picSearch.Name = "picSearch";
            picSearch.Size = new Size(44, 28);
            picSearch.SizeMode = PictureBoxSizeMode.Zoom;
            picSearch.TabIndex = 60;
            picSearch.TabStop = false;
            picSearch.Click += picSearch_Click;
            // 
            // FrmSelectMaliYear
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            BackgroundImage = AccountingUi.Properties.Resources.RightSide;
            ClientSize = new Size(507, 260);
            ControlBox = false;
            Controls.Add(picSearch);
            Controls.Add(line4);
            Controls.Add(lblBackUp);
            Controls.Add(line3);
            Controls.Add(line2);
            Controls.Add(line1);
            Controls.Add(lblRestore);
            Controls.Add(cmbMaliYear);
            Controls.Add(Txt_SQlName);
            Controls.Add(lblRemove);
            Controls.Add(label1);
            Controls.Add(Btn_SelectServerSql);
            Controls.Add(panelEx1);
            Controls.Add(lblEdit);
            Controls.Add(lblCreate);
            Controls.Add(panelEx2);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSelectMaliYear";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            TransparencyKey = Color.Gainsboro;
            Load += frmSelectMaliYear_Load;
            ((System.ComponentModel.ISupportInitialize)MaliYearBindingSource).EndInit();
            panelEx2.ResumeLayout(false);
            panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picSearch).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
