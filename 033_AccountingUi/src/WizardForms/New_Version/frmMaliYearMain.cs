/*
 * Lets the user name a fiscal-year entry (the SqlMaliYears object given to the constructor) and
 * then set it up, either by clicking lblOK or by pressing Enter in Title. Both run CreateAsync.
 * For a new entry with no manually chosen connection, it asks for the source type, and for one
 * type also the period dates, then creates a numbered database. After that it registers the entry
 * in the shared SqlListMaliYears list, saves that list to file, and runs extra setup for the two
 * PishKhan source types. Every outcome goes into one ReturnedSaveFuncInfo that is handed to the
 * accept callback. lblPerfetional_Click and CreateAsync share _defConnection, so setting a
 * connection by hand first skips database creation.
 */
using AccountingDal.SqlServerMaliYearClass;
using JallaLio;
using JallaLio.AssistanceClasses;
using BackUpDLL;
using FormCustom;
using FormCustom.BackUp.Forms;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JallaLio.Persistence.Repositories;

namespace AccountingUi.WizardForms.New_Version
{
    public partial class frmMaliYearMain : LkUiFactory
    {
        /// <summary>
        /// The entry being edited; CreateAsync writes the title, type, dates, connection string and
        /// Guid into this same object and, for a new entry, adds it to SqlListMaliYears.
        /// </summary>
        private SqlMaliYears _cls;
        /// <summary>
        /// False until the connection-parameters dialog returns OK; once true, CreateAsync skips
        /// the database-creation block even for a new entry.
        /// </summary>
        private bool _defConnection;
        /// <summary>
        /// Called from the finally block of CreateAsync with the collected result, on success and
        /// also after every early return or caught exception inside the try.
        /// </summary>
        private event Func<ReturnedSaveFuncInfo, Task> OnAccept;
        /// <summary>
        /// Called only by the back label.
        /// </summary>
        private event Func<object, EventArgs, Task> OnExitRequest;
        public frmMaliYearMain(string contextGuid, SqlMaliYears obj, Func<ReturnedSaveFuncInfo, Task> acceptAction, Func<object, EventArgs, Task> exitAction)
            : base(contextGuid)
        {
            // Any exception here is logged and not rethrown, so the caller still gets the form
            // instance; the null-conditional on _cls only protects the title text.
            try
            {
                InitializeComponent();
                this._cls = obj;
                this.Title.Text = this._cls?.MaliYearName;
                this.OnAccept = acceptAction;
                this.OnExitRequest = exitAction;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs the same flow as Enter in Title; re-entry while a run is in progress is blocked by
        /// the lblOK.Enabled check at the start of CreateAsync.
        /// </summary>
        private async void lblOK_Click(object sender, EventArgs e) => await this.CreateAsync();

        private async void lblBack_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler is copied to a local before the null check; with no exit action
                // supplied, the click does nothing.
                Func<object, EventArgs, Task> onExitRequest = this.OnExitRequest;
                if (onExitRequest == null)
                    return;
                await onExitRequest(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The token is only forwarded to the final settings save, so cancelling it does not stop
        /// database creation or cache setup.
        /// </summary>
        private async Task CreateAsync(CancellationToken token = default)
        {
            // lblOK.Enabled doubles as a busy flag: it is cleared before work starts and restored
            // in finally, so a second click or Enter during a run returns here without calling
            // OnAccept.
            if (!this.lblOK.Enabled)
                return;
            using (new JaegerMonitor())
            {
                // Collects every error and sub-result; the early returns below leave their error
                // in it, and finally passes it to OnAccept.
                ReturnedSaveFuncInfo returnedData = new ReturnedSaveFuncInfo();
                TaskCompletionSource<bool> res = new TaskCompletionSource<bool>();
                // The waiter is handed res.Task, which finally completes with true only when
                // returnedData has no error.
                new Waiter("در حال ایجاد سال مالی...", this, res.Task, true);
                try
                {
                    try
                    {
                        this.lblOK.Enabled = false;
                        // The typed title is copied before any branch, so it is saved even when
                        // database creation is skipped.
                        this._cls.MaliYearName = this.Title.Text;
                        TransferDefault item = null;
                        bool flag = false;
                        // Database creation only happens for an entry that has never been saved
                        // (empty Guid) and has no hand-set connection; an entry that already has a
                        // Guid goes straight to the TypeApp check.
                        if (!this._defConnection && this._cls.Guid == Guid.Empty)
                        {
                            try
                            {
                                frmSelectSource frmSelectSource = new frmSelectSource();
                                // Cancelling the source dialog records an error and returns;
                                // finally still runs, so OnAccept receives that error.
                                if (frmSelectSource.ShowDialog(this) != DialogResult.OK)
                                {
                                    returnedData.AddError("نوع اجرا(حسابداری یا باجه) مشخص نشده.", "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 53);
                                    return;
                                }
                                this._cls.TypeApp = frmSelectSource.Source;
                                // Only PishKhanBazaryab asks for period dates; both are stored as
                                // their Gregorian values from the date boxes.
                                if (this._cls.TypeApp == ENSource.PishKhanBazaryab)
                                {
                                    frmSelectMaliYearDate frmSelectMaliYearDate = new frmSelectMaliYearDate(this._cls);
                                    if (frmSelectMaliYearDate.ShowDialog(this) != DialogResult.OK)
                                    {
                                        returnedData.AddError("تاریخ دوره مالی وارد نشده است.", "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 62);
                                        return;
                                    }
                                    this._cls.StartDateSanad = frmSelectMaliYearDate.TXTStartDore.MiladiDate;
                                    this._cls.EndDateSanad = frmSelectMaliYearDate.TXTEndDore.MiladiDate;
                                }
                                CreateDatabaseResult newCreateDatabaseResult = null;
                                // This tries up to 100 database names, Telvebex1 through
                                // Telvebex100, stopping at the first that succeeds. If every
                                // attempt hits the skip case, newCreateDatabaseResult holds the
                                // 100th failed result and the check after the loop reports it.
                                int count = 100;
                                for (int index = 1; index <= count; index++)
                                {
                                    string maliYearName = string.Format("Telvebex{0}", index);
                                    // Each attempt uses the backup settings of this form's context
                                    // together with the numbered name.
                                    newCreateDatabaseResult = await ((BaseDataBaseAction)DataBaseAction.Instance).CreateDataBaseAsync(BackupSettingsRepo.GetInstance(this.ContextGuid), maliYearName);
                                    // A failure because the database already exists moves on to the next name.
                                    // Any other result overwrites ConnectionString, even if the
                                    // result is not accepted.
                                    if (newCreateDatabaseResult.ReturnedSaveFuncInfo.HasError && newCreateDatabaseResult.Status == EnCreateDataBase.DatabaseExists)
                                        continue;
                                    this._cls.ConnectionString = newCreateDatabaseResult.ConnectionString;
                                    // A new TransferDefault is made for each attempt that is not
                                    // skipped; the last one reaches UserInterfaceAggregator, and
                                    // it stays null whenever this block is skipped.
                                    item = new TransferDefault(true);
                                    // A result that is neither skipped nor Success does not break,
                                    // so the next name is tried and only the final result is
                                    // checked after the loop. On success, the connection is opened
                                    // once to prove it is reachable; if OpenAsync throws, the
                                    // catch below reports an SQL Server error.
                                    if (this._cls.ConnectionString != "" && newCreateDatabaseResult.Status == EnCreateDataBase.Success)
                                    {
                                        using (SqlConnection sqlConnection = new SqlConnection(this._cls.ConnectionString))
                                        {
                                            await sqlConnection.OpenAsync();
                                            sqlConnection.Close();
                                        }
                                        break;
                                    }
                                }
                                // A generic message is used when the result carries no error text.
                                if (newCreateDatabaseResult == null || newCreateDatabaseResult.ReturnedSaveFuncInfo.HasError)
                                {
                                    returnedData.AddError(this.system, newCreateDatabaseResult?.ReturnedSaveFuncInfo?.GetErrorMessage() ?? "خطا نامشخص کد خطا 22065", "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 93);
                                    return;
                                }
                                // Marks that a database was created in this run; later it gates
                                // saving the transfer settings.
                                flag = true;
                            }
                            catch (Exception ex)
                            {
                                // Any exception in this block, including a failed connection open,
                                // records the exception plus a user message ending in ex.Message,
                                // then returns through finally.
                                returnedData.AddReturnedValue(ex, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 100);
                                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 101);
                                returnedData.AddError(this.system, "خطا در ارتباط با سرور اس کیو ال ، لطفا از نصب سرور اس کیو ال روی سیستمتان اطمینان حاصل کنید سپس مجدد تلاش کنید\r\n" + ex.Message, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 102);
                                return;
                            }
                        }
                        // TypeApp can still be None here for an existing entry or when a
                        // connection was set by hand. Cancelling this dialog, or picking None,
                        // falls back to PishKhanBazaryab, so TypeApp is never None after this
                        // block.
                        if (this._cls.TypeApp == ENSource.None)
                        {
                            frmSelectSource frmSelectSource = new frmSelectSource();
                            if (frmSelectSource.ShowDialog(this) == DialogResult.OK)
                                this._cls.TypeApp = frmSelectSource.Source;
                            if (this._cls.TypeApp == ENSource.None)
                                this._cls.TypeApp = ENSource.PishKhanBazaryab;
                        }
                        // Only a never-saved entry gets a Guid and creation time and is appended
                        // to the shared list, so confirming again does not add it twice.
                        if (this._cls.Guid == Guid.Empty)
                        {
                            this._cls.Guid = Guid.NewGuid();
                            this._cls.CreateTime = DateTime.Now;
                            SqlListMaliYears.ListMaliYearsInstance.MaliYear.Add(this._cls);
                        }
                        // SaveTOfile returns an empty string on success; any other text is treated
                        // as an error message.
                        string msgError = SqlListMaliYears.ListMaliYearsInstance.SaveTOfile();
                        if (msgError != "")
                            returnedData.AddError(msgError, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 119);
                        // Stops before per-type setup when the list save or anything earlier
                        // failed.
                        if (returnedData.HasError)
                            return;
                        // Any other source type, such as Accounting, ends here with no further
                        // setup.
                        if (this._cls.TypeApp == ENSource.PishKhanBazaryab || this._cls.TypeApp == ENSource.PishKhan)
                        {
                            if ((int)(await JALLEDEX.CheckActivation.CheckActivation_Accounting(this._cls.TypeApp, this.ContextGuid, this)).value == 1000)
                                this.lblOK.Enabled = false;
                            // This step's result is merged into returnedData, and any error stops
                            // the flow before cache initialisation.
                            returnedData.AddReturnedValue(await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(this.ContextGuid).RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(this._cls.ConnectionString), ReturnedState.NONE, nameof(CreateAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 127);
                            if (returnedData.HasError)
                                return;
                            // PishKhan is mapped to PishKhanBazaryab for the aggregator, and
                            // PishKhanBazaryab passes through unchanged; for example, TypeApp
                            // PishKhan gives UserLevel PishKhanBazaryab.
                            var UserLevel = (this._cls.TypeApp == ENSource.PishKhan) ? ENSource.PishKhanBazaryab : this._cls.TypeApp;
                            UserInterfaceAggregator itemLevelPreface = new UserInterfaceAggregator(this.ContextGuid, UserLevel, this)
                                {
                                    TransferDefault = item
                                };
                            // Initialises the cache against the entry's own connection string,
                            // using the aggregator that carries the TransferDefault from the
                            // creation loop.
                            returnedData.AddReturnedValue((ReturnedSaveFuncInfo)await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(this.ContextGuid).InitCacheAsync(this.ContextGuid, this._cls.ConnectionString, false, this, itemLevelPreface), ReturnedState.NONE, nameof(CreateAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 133);
                            List<ISqlServerTableInformation> localSettings;
                            // Transfer settings are saved only when there is no error so far, a
                            // database was created in this run, and the Acc_LocalSetting listing
                            // read through the context's connection string is non-null and
                            // non-empty. Both the lookup and the save use the context's connection
                            // string, not _cls.ConnectionString.
                            if (!returnedData.HasError & flag && (localSettings = await SqlServerTableInformation.GetAllAsync(this.ContextGuid.GetSqlConnectionString(), "Acc_LocalSetting")) != null && localSettings.Any<ISqlServerTableInformation>())
                            {
                                // Every transfer option is switched on; the object's string form
                                // is what gets stored.
                                string setting1 = new TransferSettings()
                                {
                                    AghsatM = true,
                                    AghsatSh = true,
                                    AnbarGardani = true,
                                    CheckedSave = true,
                                    ChequeMOperation = true,
                                    ChequeShOperation = true,
                                    CusGroup = true,
                                    CusTitle = true,
                                    CustomerCard = true,
                                    CustomerMotefareghe = true,
                                    Customers = true,
                                    DasteCheck = true,
                                    Decimal = true,
                                    DecimalUpdate = true,
                                    Depot = true,
                                    DepotTransfer = true,
                                    Desc = true,
                                    HesabGroup = true,
                                    HesabType = true,
                                    Kol = true,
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
                                    PrdGroup = true,
                                    PrdSerials = true,
                                    PrdVahed = true,
                                    Product = true,
                                    ProductList = true,
                                    Reception = true,
                                    Resid = true,
                                    Sanad = true,
                                    Sanads = true,
                                    Service = true,
                                    ServiceGroup = true,
                                    ServiceVahed = true,
                                    Settings = true,
                                    TableRelationShip = true,
                                    Tafsil = true,
                                    TafsilGroup = true,
                                    TafsilList = true,
                                    User = true,
                                    Vam = true,
                                    VisitorArea = true,
                                    Tolid = true,
                                    TolidFormula = true
                                }.ToString();
                                // Saved under the key Acc_TranferSettings, and its result joins
                                // returnedData.
                                returnedData.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(this.ContextGuid, this.ContextGuid.GetSqlConnectionString(), "Acc_TranferSettings", setting1, "", "", token), ReturnedState.NONE, nameof(CreateAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 197);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the exception and records it in returnedData; finally still
                        // completes the waiter and calls OnAccept.
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 204);
                        returnedData.AddReturnedValue(ex, "", "CreateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs", 205);
                    }
                }
                finally
                {
                    // Completes the waiter's task before the callback runs, and re-enables lblOK
                    // so the user can retry after a failure.
                    res.TrySetResult(!returnedData.HasError);
                    this.lblOK.Enabled = true;
                    Func<ReturnedSaveFuncInfo, Task> onAccept1 = this.OnAccept;
                    if (onAccept1 != null)
                        await onAccept1(returnedData);
                }
            }
        }

        /// <summary>
        /// Only the Enter key starts creation; every other key is ignored, and exceptions are
        /// logged rather than shown.
        /// </summary>
        private async void Title_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                await this.CreateAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the connection dialog seeded with the entry's connection string, or with the
        /// global server string when that is empty. On OK, it stores the chosen string and sets
        /// _defConnection, so a later confirm keeps that connection instead of creating a database.
        /// On cancel, both stay unchanged.
        /// </summary>
        private void lblPerfetional_Click(object sender, EventArgs e)
        {
            try
            {
                FrmSetConnectionString frmInitialSettings = this._cls.ConnectionString == "" ? new FrmSetConnectionString(this.ContextGuid, ENSource.Accounting, JallaLio.AssistanceClasses.Settings.ServerConnectionsString) : new FrmSetConnectionString(this.ContextGuid, ENSource.Accounting, this._cls.ConnectionString);
                this.CheckVisibility("lblPerfetional_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\WizardForms\\New Version\\frmMaliYearMain.cs");
                if (((Form)frmInitialSettings).ShowDialog((IWin32Window)this) != DialogResult.OK)
                    return;
                this._cls.ConnectionString = frmInitialSettings.ConnectionString;
                this._defConnection = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
