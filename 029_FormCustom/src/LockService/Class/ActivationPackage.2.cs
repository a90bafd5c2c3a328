/*
 * Wraps one lock and software activation context. The async factory builds an instance and checks
 * the hardware lock's expiry with the lock server. The instance methods then activate the
 * accounting or payroll package, or check a renewal code and record the renewal. Results go back
 * as ReturnedSaveFuncInfo objects that carry errors or information messages instead of exceptions,
 * and caught exceptions are logged through WebErrorLog. The serial, lock number and package fixed
 * at construction feed the later activation and renewal service calls.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FormCustom.LockService.Class
{
    /// <summary>
    /// Properties have private setters, so only code inside this class can assign them; outside
    /// code reads them after GetFactoryAsync returns.
    /// </summary>
    class ActivationPackage
    {
        public Package Package { get; private set; }
        public AccountingPackageClass PackageClass { get; private set; }
        public string ContextGuid { get; private set; }
        public LkDemoInformation CheckDemoResult { get; private set; }
        public long Lk { get; private set; }
        public string SoftwareSerial { get; private set; }

        /// <summary>
        /// Private, so instances are created from inside the class, which GetFactoryAsync does; it
        /// only stores arguments and makes no network call.
        /// </summary>
        private ActivationPackage(string contextGuid, AccountingPackageClass packageClass, long lk,
            Package package, string soft, bool ignoreHttpExceptions)
        {
            try
            {
                ContextGuid = contextGuid;
                Package = package;
                Lk = lk;
                SoftwareSerial = soft;
                PackageClass = packageClass;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds the instance first, then merges the outcome of the server-side lock expiry check
        /// into the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ActivationPackage>> GetFactoryAsync(string contextGuid,
            string version, AccountingPackageClass packageClass, long lk, Package package, string soft, bool ignoreHttpExceptions,
            CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<ActivationPackage>();
            try
            {
                var activation = new ActivationPackage(contextGuid, packageClass, lk, package, soft, ignoreHttpExceptions);

                // The lock check's errors go into res, but value is assigned regardless, so an
                // expired lock still returns a non-null instance and callers must test HasError
                // before trusting it.
                res.AddReturnedValue(await CheckExpireLock(contextGuid, lk, ignoreHttpExceptions, token));
                res.value = activation;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A construction or check exception is both logged and recorded, so the caller
                // sees it through HasError rather than as a thrown exception.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Maps a Package value to a Persian display label; the labels keep their padding spaces as
        /// written, so callers that concatenate them inherit that spacing.
        /// </summary>
        internal string GetPackageName(PacketParser.Entities.Package packageName)
        {
            try
            {
                switch (packageName)
                {
                    case Package.Accounting:
                        return "حسابداری  ";
                    case Package.HoghoghVaDastmozd:
                        return "  حقوق و دستمزد ";
                    case Package.MizanKol:
                        return "  حسابداری ";
                    case Package.Scale:
                        return " ترازو ";
                    case Package.HozorOfflineWeb:
                        return "حضور و غیاب   ";
                    // Any package not listed, including new enum members, yields an empty label
                    // rather than an exception.
                    default: return "";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return "";
            }

        }




        /// <summary>
        /// Fetches the lock record from LkClient and turns an expired or failed lock into an error
        /// message on the result; a lock that passes both checks leaves the result without added
        /// errors.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckExpireLock(string contextGuid, long lkSerial,
            bool ignoreHttpExceptions, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var resLk = await LkClient.GetLkAsync(lkSerial, ignoreHttpExceptions, token);
                res.AddReturnedValue(resLk);
                // The lock is inspected only when the fetch itself succeeded; otherwise the fetch
                // error already in res is returned as is.
                if (!res.HasError)
                {

                    var lk = resLk.value;
                    // A missing record is replaced by an object whose ExpireDate is 365 days back,
                    // so the member reads below always have an object to work on.
                    if (lk == null)
                        lk = new WebLkInfo() { ExpireDate = DateTime.Now.AddDays(-365) };

                    var d = Convert.ToDateTime(lk?.EffectiveExpireDate);
                    // Only calendar dates are compared, so a lock stays valid through its whole
                    // last day: expiry on the 10th passes on the 10th and fails from the 11th.
                    if (d.Date < DateTime.Now.Date)
                    {
                        res.AddError("اعتبار قفل سخت افزاری شما در تاریخ " +
                                    Calendar.MiladiToCalture(lk.ExpireDate)
                                    + "\r\nبه پایان رسیده است.\r\n" +
                                    $"{lk.LKSerial}\r\nلطفا نسبت به تمدید قفل اقدام فرمائید");
                    }
                    else if (lk.IsFailed)
                    {
                        // IsFailed is checked only when the date check passed, so an expired lock
                        // that is also failed reports only the expiry message.
                        res.AddError("قفل سخت افزاری شما مجاز به استفاده از نرم افزار نمی باشد" +
                                     "\r\nلطفا با پشتیبانی تماس حاصل فرمائید\r\n");
                    }
                }
            }
            catch (System.Net.WebException ex)
            {
                // Network errors are recorded without being written to WebErrorLog; this catch
                // must precede the general one, or the code would not compile.
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }


        /// <summary>
        /// Activates the accounting package: gets an activation code and package list from the
        /// server when none is given, registers them with the software serial service, accepts only
        /// known accounting levels, then shows the resulting packages in a dialog.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> AccountingActivationAsync(LkActivationCodeModel model, string activationCode,
            List<PackageContainer> packageList, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // With a supplied code the caller's packageList is used unchanged; only the
                // empty-code path replaces both from the server response.
                if (string.IsNullOrEmpty(activationCode))
                {
                    var resKey = await LkClient.AccountingActivationCodeAsync(model, token);
                    res.AddReturnedValue(resKey);
                    if (res.HasError)
                        return res;

                    if (Text.RemoveNoNumbers(activationCode, "").ToString() != activationCode)
                        return res.AddError(activationCode);

                    // A server validation message stops activation, and the browser is opened at a
                    // page built from the lock serial followed by the software serial.
                    if (!string.IsNullOrEmpty(resKey.value.ValidationMessage))
                    {
                        res.AddError(resKey.value.ValidationMessage);
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = $"https://crm.vendor.example/extend/lk/{model.LkSerial}{model.SerialSoft}",
                            UseShellExecute = true
                        });
                        return res;
                    }

                    // Keeps only non-null, active packages that carry an activation code; if
                    // Packages is null the null-conditional makes packageList null.
                    packageList = resKey.value.Packages?.Where(q => q != null && q.IsActive &&
                         !string.IsNullOrEmpty(q.ActivationCode)).ToList();

                    activationCode = resKey.value.ActivationCode;
                }
                // Throwing here lands in the method's own catch, so a missing service becomes a
                // logged error in res rather than an escaping exception.
                if (EntityCache.Services.LockApiCollectionWithHealth.Instance?.SoftwareSerialService == null)
                {
                    throw new NullReferenceException("LockApiCollectionWithHealth.Instance?.SoftwareSerialService is null!!");
                }
                var resSer = await EntityCache.Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService
                  .SetAccountingSoftwareSerial(this.SoftwareSerial, activationCode, packageList, token);
                var result = resSer
                    ?? throw new NullReferenceException("Result is null!!");
                if (res == null)
                    throw new NullReferenceException("res is null!!");
                res.AddReturnedValue(result);

                // Only these five levels count as success; a null value or Level falls to default
                // and becomes an error.
                switch (result?.value?.Level)
                {
                    case Level_Accounting.Hesabdari:
                    case Level_Accounting.HesabOmoomi:
                    case Level_Accounting.HesabJame:
                    case Level_Accounting.HesabJameAdvance:
                    case Level_Accounting.AutomationAdari:
                        break;

                    default:
                        // The message appends any earlier errors in res, so a server error
                        // returned with the result stays visible.
                        res.AddError("خطا در فعالسازی اینترنتی نرم افزار حسابداری \r\n " +
                                     res.GetErrorMessage());
                        break;
                }
                if (res.HasError)
                    return res;

                // Shown only after every check passed; ShowDialog blocks until the user closes the
                // form, so the task completes after the dialog.
                var frm = new Forms.frmPackageResult(ContextGuid, result.value.Level,
                    result.value.GetAllPackages());
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }


        /// <summary>
        /// Payroll counterpart of AccountingActivationAsync: same code fetch and validation flow,
        /// but it uses the attendance endpoints, sends no package list and shows no dialog.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> HoghoghVaDastmozdActivationAsync(LkActivationCodeModel model,
            string activationCode, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(activationCode))
                {
                    // The code comes from the attendance activation endpoint, not the accounting
                    // one.
                    var resKey = await LkClient.AttendanceActivationCodeAsync(model, token);
                    res.AddReturnedValue(resKey);
                    if (res.HasError)
                        return res;

                    if (Text.RemoveNoNumbers(activationCode, "").ToString() != activationCode)
                        return res.AddError(activationCode);

                    if (!string.IsNullOrEmpty(resKey.value.ValidationMessage))
                    {
                        res.AddError(resKey.value.ValidationMessage);
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = $"https://crm.vendor.example/extend/lk/{model.LkSerial}{model.SerialSoft}",
                            UseShellExecute = true
                        });
                        return res;
                    }

                    activationCode = resKey.value.ActivationCode;
                }
                if (EntityCache.Services.LockApiCollectionWithHealth.Instance?.SoftwareSerialService == null)
                {
                    throw new NullReferenceException("LockApiCollectionWithHealth.Instance.SoftwareSerialService is null!!");
                }

                var resSer = await EntityCache.Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService
                    .SetAttendanceSoftwareSerialAsync(SoftwareSerial, activationCode, token);
                var result = resSer
                    ?? throw new NullReferenceException("Result is null!!");
                if (res == null)
                    throw new NullReferenceException("res is null!!");
                res.AddReturnedValue(result);
                // Returning before the switch means LevelHozor is read only when registration
                // reported no error.
                if (res.HasError)
                    return res;


                // Only Level1 through Level5 are accepted; any other value adds an error that
                // includes earlier messages.
                switch (result.value.LevelHozor)
                {
                    case LevelHozor.Level1:
                    case LevelHozor.Level2:
                    case LevelHozor.Level3:
                    case LevelHozor.Level4:
                    case LevelHozor.Level5:
                        break;
                    default:
                        res.AddError("خطا در فعالسازی اینترنتی زیر بسته حقوق و دستمزد \r\n " + res.GetErrorMessage());
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #region Renew Software


        /// <summary>
        /// Checks a user-entered renewal code against the code the activation service expects for
        /// this serial and lock; on a match it stamps today as the activation date for this.Package
        /// and tells the user to restart.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideHozorActivationAsync(string activationCode,
            LockInformation lockInformation, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var ac = await EntityCache.Services.LockApiCollectionWithHealth.Instance.ActivationCodeService
                    .GetTamdidActivationCodeAsync(this.SoftwareSerial, this.Lk.ToString(), AccountingPackage.NorthPackage, 0,
                      0, DateTime.Now, default);
                // Plain string equality is exact and case-sensitive, so "12345" matches only
                // "12345"; any extra space or character takes the invalid-code branch.
                if (ac.value == activationCode)
                {
                    res.AddReturnedValue(await EntityCache.Services.LockApiCollectionWithHealth.Instance.CheckActivationService
                        .SetActivateDateAsync(DateTime.Now, this.Package, default));
                    // Date drops the time of day, so the stored value is today's midnight.
                    lockInformation.X12Mx = DateTime.Now.Date;

                    // The message text is joined from translated fragments with the brand's
                    // company name between them, and a translated title is passed as the second
                    // argument.
                    res.AddInformation(Utilities.GetTranslate("نسخه آزمایشی نرم افزار نرم افزار حضور،" +
                        " غیاب و حقوق، دستمزد(سطح3) ") + " " + PacketParser.ResourceManagement.TextBrandResourceManagement.CompanyName + "  " +
                        Utilities.GetTranslate("با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید"),
                        Utilities.GetTranslate("پیغام سیستم"));

                }
                else
                {
                    res.AddError(Utilities.GetTranslate("کد تمدید وارد شده معتبر نمیباشد"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are logged only; res is returned with whatever it held before
                // the throw.
                WebErrorLog.Instance.StartLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Same renewal flow as TamdideHozorActivationAsync, differing only in the success message
        /// and in passing no message title.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideScaleActivationAsync(string activationCode,
            LockInformation lockInformation, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var ac = await EntityCache.Services.LockApiCollectionWithHealth.Instance.ActivationCodeService
                    .GetTamdidActivationCodeAsync(this.SoftwareSerial, this.Lk.ToString(),
                    AccountingPackage.NorthPackage, 0, 0, DateTime.Now, default);
                if (ac.value == activationCode)
                {
                    res.AddReturnedValue(await EntityCache.Services.LockApiCollectionWithHealth.Instance
                        .CheckActivationService
                        .SetActivateDateAsync(DateTime.Now, this.Package, default));
                    lockInformation.X12Mx = DateTime.Now.Date;
                    res.AddInformation(Utilities.GetTranslate("نسخه آزمایشی نرم افزار ترازو") + " " +
                        PacketParser.ResourceManagement.TextBrandResourceManagement.CompanyName + " " +
                        Utilities.GetTranslate("با موفقیت تمدید گردید، لطفاٌ نرم افزار را مجدد راه اندازی کنید"));

                }
                else
                {
                    res.AddError(Utilities.GetTranslate("کد تمدید وارد شده معتبر نمیباشد"));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Same renewal flow again, with the accounting success message; the comparison and the
        /// date updates are identical.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideAccountingActivationAsync(string activationCode,
            LockInformation lockInformation, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var ac = await EntityCache.Services.LockApiCollectionWithHealth.Instance.ActivationCodeService
                    .GetTamdidActivationCodeAsync(this.SoftwareSerial, this.Lk.ToString(), AccountingPackage.NorthPackage,
                    0, 0, DateTime.Now, default);
                if (ac.value == activationCode)
                {
                    res.AddReturnedValue(await EntityCache.Services.LockApiCollectionWithHealth.Instance.CheckActivationService
                        .SetActivateDateAsync(DateTime.Now, this.Package, default));
                    lockInformation.X12Mx = DateTime.Now.Date;
                    res.AddInformation(Utilities.GetTranslate("نسخه آزمایشی نرم افزار حسابداری") + " " +
                        PacketParser.ResourceManagement.TextBrandResourceManagement.CompanyName + " " +
                        Utilities.GetTranslate("با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید"));

                }
                else
                {
                    res.AddError(Utilities.GetTranslate("کد تمدید وارد شده معتبر نمیباشد"));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return res;
        }
        #endregion 
    }
}
