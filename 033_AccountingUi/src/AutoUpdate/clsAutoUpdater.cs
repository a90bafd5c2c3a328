/*
 * Prepares and launches an application update for one context. `ServiceActionsAsync` stops
 * whichever scale, payamak, lock and isabel services exist and stores which ones it found.
 * `CheckForUpdateAsync` checks online that the context's lock serial is valid, unexpired and not
 * blocked. `GenerateBackUpAsync` backs up the database to a path the user picks.
 * `ExtractToDirectory` kills the named processes, deletes listed files, unpacks the package to a
 * temp folder and hands over to an external `AutoUpdater.exe`. The same `ContextGuid` is passed to
 * every manager and business call, and any failed check reports `false` through the constructor's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using JallaLio;
using BackUpDLL;
using BackUpDLL.Assistance;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Service;
using Serilog;
using Telerik.WinControls.Zip.Extensions;
using AccountingUi.Setting.Assistance.ServiceManagement;
using PayamakUi.Classes.Service;
using FormCustom.ServiceManagement;
using JallaLio.AssistanceClasses;
using EntityCache.Business.LkService;
using PacketParser.Assistance.Net;
using static PacketParser.ResourceManagement;
using PayamakDAL;
using FormCustom.LockService.Class;

namespace AccountingUi.AutoUpdate
{
    /// <summary>
    /// Each instance is bound to the context GUID and validity callback given to its constructor;
    /// the methods share no other state.
    /// </summary>
    public class clsAutoUpdater
    {

        #region Property

        public SoftwarePackage SelectedVersion { get; set; }

        /// <summary>
        /// Set only in the constructor and used as the key for every service manager, cache,
        /// connection string and repository lookup below.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// May be null, so every call uses `?.Invoke`. The shown code only ever passes `false`; a
        /// successful check does not call it.
        /// </summary>
        private readonly Action<bool> OnDataIsValidChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// autoUpdater Consturctor 
        /// </summary>
        /// <param name="contextGuid">شماره محیطی که در آن محیط فراخوان صورت گرفته</param>
        /// <param name="_action">یک اکشن بدون مقدار که تعیین می کند در هنگام اعتبار سنجی رابط کاربری باید چه تصمیمی گرفته شود</param>
        public clsAutoUpdater(string contextGuid, Action<bool> _action)
        {
            try
            {
                ContextGuid = contextGuid;
                OnDataIsValidChanged = _action;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Start stop full service management 
        /// </summary>
        public async Task ServiceActionsAsync()
        {
            try
            {
                // A flag is set only for a service whose status is not `یافت_نشد`, so services
                // that are not installed stay unmarked.
                AutoUpdateServiceConfig config = new AutoUpdateServiceConfig();
                ScaleServiceManager scaleManager = new ScaleServiceManager(ContextGuid);
                ServiceManager payamakManager = new ServiceManager(ContextGuid);
                LockServiceManager lockServiceSetting = new LockServiceManager(ContextGuid, null, ENSource.Accounting);
                IsabelServiceManager isabelManager = new IsabelServiceManager(ContextGuid);

                // Any other status, stopped or running, counts as present; the service is marked
                // and then stopped, and the four services are stopped one after another.
                if (scaleManager.CheckService() != ServiceStatus.یافت_نشد)
                {
                    config.HasScaleService = true;
                    await scaleManager.StopServiceAsync();
                }

                if (payamakManager.CheckService() != ServiceStatus.یافت_نشد)
                {
                    config.HasPayamakService = true;
                    await payamakManager.StopServiceAsync();
                }

                if (lockServiceSetting.CheckService() != ServiceStatus.یافت_نشد)
                {
                    config.HasLockService = true;
                    await lockServiceSetting.StopServiceAsync();
                }

                if (isabelManager.CheckService() != ServiceStatus.یافت_نشد)
                {
                    config.HasIssableService = true;
                    await isabelManager.StopServiceAsync();
                }



                // Saved under the key "AutoUpdateServiceConfig" so the record of which services
                // existed can be read back by that key.
                EnvironmentManager<AutoUpdateServiceConfig>.SetValue("AutoUpdateServiceConfig", config);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Services stopped before the failure
                // stay stopped, and the config is not saved.
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// بررسی خدمات نرم افزار
        /// </summary>
        /// <returns>Error Message</returns>
        /// <param name="source">منبع فراخوان</param>
        public async Task<string> CheckForUpdateAsync(ENSource source)
        {
            try
            {
                // An empty string means every check passed; each failing branch replaces it with a
                // translated message.
                string errorMessage = "";
                // Without internet access no lock lookup is made and the offline message is
                // returned.
                bool isAvalibleForInternetAccess = await NetworkAssistance.CheckIntenetAccessAsync();
                if (isAvalibleForInternetAccess)
                {
                    // Only `lk.value` is used next; `lk.HasError` is not checked before the serial
                    // is sent to `GetLkAsync`.
                    ReturnedSaveFuncInfoWithValue<long> lk = await LkActivatorBaseBusiness.GetLkSerialAsync(ContextGuid);

                    ReturnedSaveFuncInfoWithValue<LKInfo> check = await LkClient.GetLkAsync(lk.value, true);
                    // The order matters. A missing value is tested before `HasError`, so a failed
                    // lookup with no value gets the generic invalid-serial message rather than
                    // `check.ErrorMessage`. Only a present, error-free result is then tested for
                    // expiry and then for being blocked.
                    if (check?.value == null)
                    {
                        errorMessage = PacketParser.Utilities.GetTranslate("سریال قفل نامعتبر");

                        OnDataIsValidChanged?.Invoke(false);
                    }
                    else if (check.HasError)
                    {
                        errorMessage = check.ErrorMessage;

                        OnDataIsValidChanged?.Invoke(false);
                    }
                    else if (check.value.ExpireDate < DateTime.Now)
                    {
                        // Expiry is compared with the local clock. The message embeds the CRM base
                        // URL and the serial result in an extension link.
                        errorMessage =
                            PacketParser.Utilities.GetTranslate(string.Format("قفل شما منقضی شده است. \r\n جهت تمدید خدمات، لطفا از لینک زیر استفاده نمایید \r\n {0}/extend/code/{1}", PacketParser.ResourceManagement.TextBrandResourceManagement.CRMBaseURL, lk));
                        OnDataIsValidChanged?.Invoke(false);
                    }
                    else if (check.value.IsFailed)
                    {
                        errorMessage =
                            PacketParser.Utilities.GetTranslate("قفل شما مسدود شده است. \r\n لطفا با پشتیبانی نوین پرداز تماس حاصل فرمایید \r\n 000-00000000 \r\n 000-00000000-0");
                        OnDataIsValidChanged?.Invoke(false);
                    }
                }
                else
                {
                    errorMessage =
                        PacketParser.Utilities.GetTranslate("برقراری ارتباط با اینترنت مقدور نمی باشد. \r\n لطفا پس از برقراری اینترنت، مجددا تلاش کنید");
                    OnDataIsValidChanged?.Invoke(false);
                }

                // The first matching branch decides the message; a blocked lock that is also
                // expired reports only the expiry.
                return errorMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike the other methods here, failures are rethrown after logging, so callers
                // must handle them.
                throw;
            }

        }

        /// <summary>
        /// عملیات گرفتن نسخه پشتیبانی فایل متصل به بانک اطلاعات
        /// </summary>
        /// <returns>فایل آدرس فایل پشتیبانی گرفته شده</returns>
        /// <param name="owner">فرم فراخواننده</param>
        public async Task<ReturnedSaveFuncInfo> GenerateBackUpAsync(AccountingBaseForm owner)
        {
            // Returned untouched if the user cancels the dialog, so an empty result means either
            // success or cancellation.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // بخش انتخاب مکان ذخیره فایل پشتیبانی
                SaveFileDialog dialog = new SaveFileDialog
                {
                    Filter = @"DaldaRo Backup File|*.BAK|DaldaRo Backup File|*.NP|DaldaRo Ziped Backup File|*.NPZ"
                };

                // The suggested name is the entry executable's name with ".exe" turned into "__",
                // then the Shamsi date with "/" as "_", then "__", the hour, " - " and the minute.
                // For example, App.exe at 14:07 gives "App__YYYY_MM_DD__14 - 7"; the minute is not
                // zero-padded.
                string fileName = Path.GetFileName(Assembly.GetEntryAssembly().Location).Replace(".exe", "__");
                string persian = PacketParser.Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "_");
                persian += "__" + DateTime.Now.Hour + " - " + DateTime.Now.Minute;
                fileName += persian;
                dialog.FileName = fileName;
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return res;
                }
                
                // استخراج آدرس انتخاب شده کاربر در بخش پشتیبانی گیری
                string pathNormalBackup = dialog.FileName;
                FileInfo file = new FileInfo(pathNormalBackup);
                // Whichever filter was chosen, the extension is forced to ".NP". `string.Replace`
                // swaps every occurrence of the extension text in the path. A name with no
                // extension passes an empty string, which throws `ArgumentException` and ends up
                // in `res` through the catch.
                pathNormalBackup = pathNormalBackup.Replace(file.Extension, ".NP");
                
                CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);

                // تهیه فایل پشتیبانی
                BackUpConfig configPattern = new BackUpConfig(Application.ProductVersion)
                {
                    StartUpPath = Application.StartupPath,
                    ConnectionString = ContextGuid.GetSqlConnectionString(),
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Path = pathNormalBackup,
                    UserAccGuid = currentCashier.Guid,
                };

                // The backup's own result and errors are merged into `res` instead of being
                // thrown.
                res.AddReturnedValue(
                    await DataBaseAction.Instance.BackupDbAsync(configPattern,
                        BackupSettingsRepo.GetInstance(ContextGuid)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Any exception, including one from the dialog or cashier lookup, is recorded in
                // `res` so the caller sees it as a failed result.
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// عملیات استخراج فایل به نرم افزار در حال اجرا و همچنین موقعیت بروز رسانی و همچنین اجرای عملیات خود بروز رسانی
        /// </summary>
        /// <param name="executionPath">موقعیت نرم افزار در حال اجرا</param>
        /// <param name="filePath">موقعیت فایل فشرده</param>
        /// <param name="killProccess">نام فایل هایی که باید قبل از انجام عملیات ها بسته شوند</param>
        public void ExtractToDirectory(string executionPath, SoftwarePackage info, string filePath, params string[] killProccess)
        {
            try
            {
                List<string> names = new List<string>();

                // مرتب سازی اسامی فایل های متصل به فرایند های در حال اجرا
                foreach (string temp in killProccess)
                {
                    // Names are reduced to the first piece after splitting on "." and lowercased,
                    // so "Foo.exe" matches a running process named "foo".
                    names.Add(PacketParser.Text.SplitString(temp, ".")[0].ToLower());
                }

                // متوقف سازی و غیرفعال سازی تمامی برنامه های در حال اجرا چه قبل از استقرار این نرم افزار و چه پس از استقرار آن
                foreach (Process process in Process.GetProcesses())
                {
                    // The current process is skipped so it never kills itself when its own name is
                    // in the list.
                    if (process.Id != Process.GetCurrentProcess().Id)
                    {
                        string procesName = PacketParser.Text.SplitString(process.ProcessName, ".")[0].ToLower();
                        if (names.Contains(procesName))
                        {
                            process.Kill();
                            // Waiting for exit keeps the killed program from still holding its
                            // files when deletion and extraction follow.
                            process.WaitForExit();
                        }
                    }
                }


                // The list is lowercased in place, which changes the caller's `info`. Only files
                // directly in `executionPath`, not in subfolders, are matched by their lowercase
                // name.
                if (info?.FilesForRemove?.Any() == true)
                {
                    for (int i = 0; i < info.FilesForRemove.Count; i++)
                    {
                        info.FilesForRemove[i] = info.FilesForRemove[i].ToLower();
                    }
                    string[] files = Directory.GetFiles(executionPath);
                    foreach (string item in files)
                    {
                        string f = new FileInfo(item).Name.ToLower();
                        if (info.FilesForRemove.Contains(f))
                            if (File.Exists(item))
                                File.Delete(item);
                    }
                }

                // استخراج فایل فشرده
                string tempPath = Path.Combine(Application.StartupPath, "Temp", Guid.NewGuid().ToString());
                // A new GUID folder under StartupPath\Temp keeps each extraction separate from
                // earlier runs.
                ZipFile.ExtractToDirectory(filePath, tempPath);
                // The application payload is expected in a fixed subfolder of the extracted
                // package, and that path is passed to the updater.
                string appZipPath = Path.Combine(tempPath, "TaldeVel");

                string autoUpdatePath = Path.Combine(Application.StartupPath, @"AutoUpdater", "AutoUpdater");
                // If the updater folder is missing, the method returns quietly. By then processes
                // are already killed, files deleted and the package extracted.
                if (!Directory.Exists(autoUpdatePath))
                    return;

                // فراخوان فایل بروز رسانی اصلی
                Process.Start(Path.Combine(autoUpdatePath, "AutoUpdater.exe"), QuoteArgument(appZipPath) + " " + QuoteArgument(executionPath) +
                                                                               " " + QuoteArgument(info.ExecutionFileName.Replace(".exe", "")));
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets no signal that the update did not
                // start.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wraps a value in double quotes using the Windows command-line escaping rules, so it
        /// arrives as one argument. For example, C:\dir\ becomes "C:\dir\\" and a"b becomes "a\"b".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            // A null value is treated as empty and yields just a pair of quotes.
            foreach (char c in value ?? "")
            {
                if (c == '\\')
                {
                    backslashes++;
                    // Backslashes are held back until the next character shows whether they
                    // precede a quote.
                    continue;
                }
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        #endregion
    }


}
