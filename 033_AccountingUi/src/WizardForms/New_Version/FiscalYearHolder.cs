global using AccountingDal.SqlServerMaliYearClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Interfaces;
using AccountingDal.Settings.Version;
using AccountingUi.Assistance;
#if OTHER_VERSION // clsAutoUpdatePopUp exists in no part (nor the forms its popup opens)
using AccountingUi.AutoUpdate.PopUp;
#endif
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Persistence.Repositories;
using BackUpDLL;
using BackUpDLL.Assistance;
using EntityCache;
using EntityCache.Business.LkService;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.LockService;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using FormCustom.ServiceManagement;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using PacketParser.Settings.Accounting;
using PayamakUi.Forms.FRMOthers;
using PrintV6;
using Serilog;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;
using ObdaDexInstances = EntityCache.Services.ObdaDexInstances;

namespace AccountingUi.WizardForms.New_Version;

public class FiscalYearHolder
{
    #region Events

    public event Func<SqlMaliYears, ReturnedSaveFuncInfo, CacheContext, Task> OnMaliYearSelect;
    public event Func<object, EventArgs, Task> OnExitRequest;
    public event Func<object, EventArgs, Task> OnBackRequest;
    public event Func<SqlMaliYears, SqlCompany, Task> OnMaliYearManage;
    public event Func<SqlCompany, Task> OnCompanyManage;
    public event Func<ReturnedSaveFuncInfo, string, Task> OnActionResponse;
    public event Func<ReturnedSaveFuncInfo, Task> OnLoginRequest;
    public event Func<EnLoginStep, Task> OnActionRequest;
    public event Func<SqlMaliYears, SqlCompany, Task> OnApplicationSelect;
    public event Func<List<SqlCompany>,Task> OnBackUpRequest;

    #endregion
    #region Properties

    public TaskCompletionSource<bool> ActivationResult { get; private set; } = new TaskCompletionSource<bool>();
    public SqlMaliYears CurrentMaliYear { get; set; }
    public AccountingBaseForm Owner { get; private set; }

    #endregion
    #region Ctors

    /// <summary>
    /// The handlers are assigned directly, replacing anything already subscribed.
    /// </summary>
    public FiscalYearHolder(AccountingBaseForm owner, Func<SqlMaliYears, ReturnedSaveFuncInfo, CacheContext, Task> onMaliYearSelect, Func<object, EventArgs, Task> onExitRequest, Func<object, EventArgs, Task> onBackRequest, Func<SqlMaliYears, SqlCompany, Task> onMaliYearManage, Func<SqlCompany, Task> onCompanyManage, Func<ReturnedSaveFuncInfo, Task> onLoginRequest, Func<EnLoginStep, Task> onActionRequest, Func<ReturnedSaveFuncInfo, string, Task> onActionResponse, Func<SqlMaliYears, SqlCompany, Task> onApplicationSelect, Func<List<SqlCompany>, Task> onBackUpRequest)
    {
        Owner = owner;
        OnMaliYearManage = onMaliYearManage;
        OnCompanyManage = onCompanyManage;
        OnMaliYearSelect = onMaliYearSelect;
        OnExitRequest = onExitRequest;
        OnBackRequest = onBackRequest;
        OnLoginRequest = onLoginRequest;
        OnActionRequest = onActionRequest;
        OnActionResponse = onActionResponse;
        OnApplicationSelect = onApplicationSelect;
        OnBackUpRequest = onBackUpRequest;
    }

    #endregion
    #region Methods

    #region Invoke

    /// <summary>
    /// Each Raise method does nothing when no handler is set. Exceptions from the handler are
    /// logged and swallowed, so callers never see them.
    /// </summary>
    public async Task RaiseOnMaliYearSelectAsync(SqlMaliYears fiscalYear, ReturnedSaveFuncInfo res,
        CacheContext context)
    {
        try
        {
            if (OnMaliYearSelect != null)
                await OnMaliYearSelect.Invoke(fiscalYear, res, context);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnExitRequestAsync(object sender, EventArgs e)
    {
        try
        {
            if (OnExitRequest != null) await OnExitRequest.Invoke(sender, e);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    public async Task RaiseOnBackRequest(object sender, EventArgs e)
    {
        try
        {
            if (OnBackRequest != null) await OnBackRequest.Invoke(sender, e);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    public async Task RaiseOnMaliYearManageAsync(SqlMaliYears fiscalYear, SqlCompany company)
    {
        try
        {
            if (OnMaliYearManage != null) await OnMaliYearManage.Invoke(fiscalYear, company);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnApplicationSelectAsync(SqlMaliYears fiscalYear, SqlCompany company)
    {
        try
        {
            if (OnApplicationSelect != null) await OnApplicationSelect.Invoke(fiscalYear, company);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    public async Task RaiseOnCompanyManageAsync(SqlCompany company)
    {
        try
        {
            if (OnCompanyManage != null) await OnCompanyManage.Invoke(company);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnLoginRequestAsync(ReturnedSaveFuncInfo res)
    {
        try
        {
            if (OnLoginRequest != null) await OnLoginRequest.Invoke(res);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnActionRequestAsync(EnLoginStep step)
    {
        try
        {
            if (OnActionRequest != null) await OnActionRequest.Invoke(step);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnActionResponseAsync(ReturnedSaveFuncInfo res, string errorTitle)
    {
        try
        {
            if (OnActionResponse != null) await OnActionResponse.Invoke(res, errorTitle);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task RaiseOnBackUpRequestAsync(List<SqlCompany> list)
    {
        try
        {
            if (OnBackUpRequest!=null)
            await OnBackUpRequest.Invoke(list);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion

    public void TransferAccountingMaliYears(string contextGuid)
    {
        try
        {
            var accountingMaliYears = AccountingMaliYears.GetAll();
            // A null or empty list saves nothing.
            if (accountingMaliYears == null || !accountingMaliYears.Any()) return;
            var companies = new List<SqlCompany>();

            short ordinal = 1;
            // Each old fiscal year becomes its own company holding that single year. Companies are
            // numbered 1, 2, 3, … while every year keeps Ordinal 1. With three old entries this
            // gives three companies, each with one year.
            foreach (var year in accountingMaliYears)
            {
                var maliYears = new SqlMaliYears()
                {
                    ConnectionString = year.Connection, CreateTime = DateTime.Now, MaliYearName = year.Title,
                    TypeApp = ENSource.Accounting, Guid = Guid.NewGuid(), Ordinal = 1,
                    Policy = MaliYearPolicy.Sanadmali
                };
                var company = new SqlCompany()
                {
                    Guid = Guid.NewGuid(), Name = maliYears.MaliYearName, Ordinal = ordinal,
                    MaliYears = new List<SqlMaliYears>(1) { maliYears }
                };
                companies.Add(company);
                ordinal++;
            }

            // Everything is saved in one call after the loop. A failure is only logged, so the
            // caller gets no signal of it.
            SqlCompany.SaveRange(contextGuid, companies);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task<ReturnedSaveFuncInfo> ActivationAsync(string contextGuid, ENSource? source)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // A null source is treated as Accounting.
            var serviceManager = new LockServiceManager(contextGuid, Owner, source ?? ENSource.Accounting);
            var status = serviceManager.CheckService();
            var oldSetting = LockClientSetting.GetSetting();
            if (ObdaDexInstances.Instance == null)
            {
                // => Initialize Service
                var lockServiceContainter = new FormCustom.LockService.Class.LockServiceContainter(contextGuid);
                ret.AddReturnedValue(await lockServiceContainter.InitializeServiceAsync(Owner, source ?? ENSource.Accounting), ReturnedState.Ok);
                // An initialization error ends the method here, and the finally block then reports
                // false.
                if (ret.HasError) return ret;
            }
            
            // When the lock hub is still missing after initialization and the service is not
            // InstallAndStart, the whole process is ended, but only for a given source other than
            // Reminder. A null source skips this step even though it defaults to Accounting
            // elsewhere.
            if (ObdaDexInstances.Instance == null)
            if (status != ServiceStatus.InstallAndStart)
                if (source.HasValue)
                    if (source.Value != ENSource.Reminder) 
                    {
                        Process.GetCurrentProcess().Kill();
                    }
            if (Owner.IsDisposed) return ret;
            // BeginInvoke needs a window handle, so this polls every 100 ms until one exists. It
            // gives up without an error as soon as the owner is disposed.
            while (!Owner.IsHandleCreated)
            {
                // Some Time If We not Wait Error Occured....
                await Task.Delay(100);
                if (Owner.IsDisposed) return ret;
            }

            if (Owner.IsDisposed) return ret;
            // The notify form is queued to the UI thread and not awaited. The method may return
            // before the form is shown, and a failure there is only logged.
            Owner.BeginInvoke(new Func<ReturnedSaveFuncInfo>(() =>
            {
                if (Owner.IsDisposed) return ret;
                try
                {
                    frmLockNotify.GetInstance(contextGuid).Show();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return ret;
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            // This runs on every exit path, including the early returns, so anyone awaiting
            // ActivationResult is always released. The result is true only when ret has no error.
            // TrySetResult does nothing on a later call, so only the first activation decides the
            // outcome.
            ActivationResult?.TrySetResult(!ret.HasError);
        }
        return ret;
    }

    public IMaliYear GetInstance(ENSource source)
    {
        try
        {
            // Only Reminder, Accounting and AccountingWeb have initializers. Any other source
            // returns null.
            if (source == ENSource.Reminder) return new BajeInitializer();
            if (source == ENSource.Accounting || source == ENSource.AccountingWeb) return new AccountingInitializer();
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }
        return null;
    }

    public string GetBackUpFileName()
    {
        try
        {
            // The name is the entry assembly file with ".exe" replaced by "__", then the Shamsi
            // date with "/" changed to "_", then "__hour - minute", unpadded. For example, 9:05
            // gives "__9 - 5". With no entry assembly the name starts at the date.
            string fileName = Path.GetFileName(Assembly.GetEntryAssembly()?.Location)?.Replace(".exe", "__");
            string timer = Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "_");
            timer += "__" + DateTime.Now.Hour + " - " + DateTime.Now.Minute;
            fileName += timer;
            return fileName;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // Unlike the other methods, this rethrows after logging.
            throw;
        }
    }

    public async Task<ReturnedSaveFuncInfoWithValue<string>> CreateBackUpAsync(string contextGuid, string pathNormalBackup, string connectionString, ENSource source)
    {
        var res = new ReturnedSaveFuncInfoWithValue<string>();
        try
        {
            // Both checks run before returning, so both messages can be reported together.
            if (string.IsNullOrEmpty(pathNormalBackup)) await res.AddErrorAsync("لطفا آدرس محل ذخیره سازی فایل(های) پشتیبان را انتخاب نمایید");
            if (string.IsNullOrEmpty(connectionString)) await res.AddErrorAsync("رشته اتصال پایگاه داده مورد نظر معتبر نمی باشد");
            if (res.HasError) return res;
            // Any existing extension is replaced with ".NP", so "x.bak" becomes "x.NP". A name
            // without an extension gets ".NP" appended.
            pathNormalBackup = Path.ChangeExtension(pathNormalBackup, ".NP");
            var backupConfigClass = new BackUpConfig(Application.ProductVersion)
            {
                StartUpPath = Application.StartupPath,
                ConnectionString = connectionString,
                Source = source,
                Path = pathNormalBackup,
                Guid = Guid.NewGuid()
            };
            var ret = await DataBaseAction.Instance.BackupDbAsync(backupConfigClass, BackupSettingsRepo.GetInstance(contextGuid));
            res.AddReturnedValue(ret, ReturnedState.Ok);
            res.value = ret.value;
            
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }
    #endregion

    #region SelectMaliYear
    public async Task SelectMaliYearAsync(AccountingBaseForm owner, CacheContext context, string contextGuidVersion5, string webserviceUserName = "", string webservicePassword = "", System.Threading.CancellationToken token = default)
    {
        var res = new ReturnedSaveFuncInfo();
        // With no fiscal year chosen, nothing happens: no waiting form is shown and no event is
        // raised.
        if (CurrentMaliYear == null) return;
        TaskCompletionSource<bool> setterWaitingForm = new TaskCompletionSource<bool>();
        // The waiting form stays up until setterWaitingForm completes in the finally block.
        var waiter = new Waiter(Utilities.GetTranslate("در حال باز کردن دوره مالی..."),owner,setterWaitingForm.Task,true,default(EnWaiterType));
        // Each opening uses a new context id so that the previous year's cache is not reused.
        var newContextGuid = Guid.NewGuid().ToString();
        try
        {
            try
            {
                // مقدار قبلی دخیره شده
                var currentCompany = SqlCompany.GetCurrent(context.ContextGuid);
                // The current company is copied to the new context before the old cache is
                // disposed, because disposing it would lose the company.
                if (currentCompany != null) SqlCompany.SetCurrent(newContextGuid, currentCompany);
                // بستن اتصال های قبلی
                var source = ClsCache.GetCache(context.ContextGuid)?.Source ?? default(ENSource);
                ClsCache.GetCache(context.ContextGuid)?.Dispose();
                context = new CacheContext(newContextGuid);
                // باز کردن اتصال به پایگاه داده جدید
                if (string.IsNullOrEmpty(CurrentMaliYear?.ConnectionString))
                    throw new NullReferenceException("connection string is null!!");
                ReturnedSaveFuncInfo resSqlVersionBiggerOrEqualThan2016 = await SqlServerValidation.IsSqlVersionBiggerOrEqualThan2016Async(BackupSettingsRepo.GetInstance(newContextGuid), CurrentMaliYear.ConnectionString);
                res.AddReturnedValue(resSqlVersionBiggerOrEqualThan2016);

                // Set On Context
                AccountingDal.Settings.ApllicationSettings.APPSettings.SetSQLConnectionString(newContextGuid, source, CurrentMaliYear.ConnectionString);
                // Pools are cleared so no connection to the previously opened database is reused.
                // The open and close throw at once if the new connection string cannot connect.
                SqlConnection.ClearAllPools();
                var sqlConnection = new SqlConnection(CurrentMaliYear.ConnectionString);
                sqlConnection.Open();
                sqlConnection.Close();
                // Errors from the SQL version check are acted on only here, after the connection
                // test. Returning here still runs the finally block.
                if (res.HasError) return;

                // Update Pop Up 
                var cont = newContextGuid;
                // This runs in the background and is not awaited, so its failures do not reach
                // res.
#if OTHER_VERSION // clsAutoUpdatePopUp exists in no part (nor the forms its popup opens)
                Task.Run(() => clsAutoUpdatePopUp.InitAsync(cont, CurrentMaliYear.TypeApp, Application.ProductVersion));
#endif

                // The Reminder app skips all license checks.
                if (CurrentMaliYear.TypeApp != ENSource.Reminder)
                {
                    var res1 = await LkActivatorBaseBusiness.GetLkInfoAsync(cont);
                    res.AddReturnedValue(res1);
                    if (res.HasError) return;
                    var lkInfo = res1.value;
                    var clsLkClientLockSetting = LockClientSetting.GetSetting();
                    // A missing license info stores serial 0.
                    clsLkClientLockSetting.LkSerial = lkInfo?.LKSerial ?? 0;
                    await LockClientSetting.SetSettingAsync(clsLkClientLockSetting);
                    // set lock client
                    var lockSvc = new LockServiceManager(cont, Owner, ENSource.Accounting).CheckService();
                    var lkClientManager = new LkClientManager(cont, owner);
                    var isClient = false;
                    // A handshake is attempted only when this machine is a lock client, and only a
                    // successful handshake marks it as a client.
                    if (lockSvc == ServiceStatus.Client)
                    {
                        var resShaking = await ObdaDexInstances.Instance.Environment.ShakingHandAsync(default);
                        isClient = resShaking.value;
                    }

                    if (isClient)
                        lkClientManager.LkClient.IsClient = true;
                    else
                        lkClientManager.LkClient.IsClient = false;

                    // Check Lock
                    var resInit = await AccountingLkActivatorBusiness.CheckActivationAsync(cont, CurrentMaliYear.TypeApp, lkClientManager, owner);
                    res.AddReturnedValue(resInit);
                    if (res.HasError) return;
                    lkClientManager = null;
                }

                // get and set global setting
                var json = await LocalSettingPersistenceRepository.GetValueAsync(cont, CurrentMaliYear.ConnectionString,
                    AccGlobalSettings.GetKeyName(""), token);
                // Global settings are applied only when a stored value exists and a current
                // company is set in the new context.
                if (!string.IsNullOrEmpty(json))
                {
                    var sqlCompany = SqlCompany.GetCurrent(cont);
                    if (sqlCompany != null)
                    {
                        CurrentMaliYear.GlobalSetting = json.FromJson<AccGlobalSettings>();
                        sqlCompany.Save(cont);
                    }
                }

                var exeVersion = VersionManagment.ExeVersion;
                await LoggerInitializer.InitAsync(cont, CurrentMaliYear.TypeApp, exeVersion, owner);

                // init report
                ReportGenerator.InitAsync(owner);
                // init 2
                var initializer = GetInstance(CurrentMaliYear.TypeApp);
                // GetInstance returns null for sources it does not handle, and then no second
                // initialization is done.
                if (initializer != null)
                {
                    var initializerObject = new InitializerObject()
                    {
                        ConnectionString = CurrentMaliYear.ConnectionString,
                        ContextGuid = context.ContextGuid,
                        ContextGuidVersion5 = contextGuidVersion5,
                        ExeVersion = exeVersion,
                        MaliYear = CurrentMaliYear,
                        Owner = owner,
                        WebServicePassword = webservicePassword,
                        WebServiceUserName = webserviceUserName
                    };
                    var resInitilizer = await initializer.InitAsync(initializerObject, token);
                    res.AddReturnedValue(resInitilizer);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
        }
        finally
        {
            // Warnings are shown before the waiting form is released on the next line.
            if (res.HasWarning)
            {
                await System.Windows.Forms.AggregatorExtention.ShowInvokedReturnedSavedFuncInfoAsync(owner, res,
                    "پیغام سیستم");
            }

            setterWaitingForm.TrySetResult(true);
            // On failure the newly built cache is disposed and the handler receives a fresh, empty
            // context rather than the half-initialized one.
            if (res.HasError)
            {
                ClsCache.GetCache(newContextGuid)?.Dispose();
                context = new CacheContext(Guid.NewGuid().ToString());
            }

            // This is always raised, including after errors and early returns inside the try, so
            // the host screen always gets the outcome in res. It is not raised when
            // CurrentMaliYear is null.
            await RaiseOnMaliYearSelectAsync(CurrentMaliYear, res, context);
        }
    }
    #endregion
}
