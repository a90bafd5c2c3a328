/*
 * Holds a hardware lock serial, a software serial and a package choice, and runs activation and
 * trial-extension flows against the lock service and the shared managers on
 * ObdaDexInstances.Instance. Instances come only from GetFactoryAsync, which builds the object and
 * then checks online whether the lock has expired. Each flow method builds its own
 * ReturnedSaveFuncInfo and merges into it the results of several awaited calls. It returns that
 * result and logs exceptions instead of throwing them. The extension methods compare an entered
 * code with one computed from the serials. On a match they record the current date through
 * CheckActivation and on the caller's LockInformation.
 */
using EntityCache.LockService;
using EntityCacheStandard;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using PacketParser.ResourceManagement;
using PacketParser.ResourceManagement.Loghandler;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Text;

namespace FormCustom.LockService.Class
{
    class ActivationPackage
    {
        #region constructors
        /// <summary>
        /// Private, so every instance is created through GetFactoryAsync and its lock check runs
        /// first; the caller-supplied values are only copied into the read-only-from-outside
        /// properties.
        /// </summary>
        private ActivationPackage(string contextGuid, AccountingPackageClass packageClass, long lk, Package package, string soft, bool ignoreHttpExceptions)
        {
            try
            {
                ContextGuid = contextGuid;
                Package = package;
                Lk = lk;
                SoftwareSerial = soft;
                PackageClass = packageClass;

            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// The instance is put into value even when the expiry check adds errors, so callers must
        /// test HasError and not just whether value is null. An exception reaching the catch is
        /// logged and added to res before value is assigned.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ActivationPackage>> GetFactoryAsync(string contextGuid, string version, AccountingPackageClass packageClass, long lk, Package package, string soft, bool ignoreHttpExceptions)
        {
            ReturnedSaveFuncInfoWithValue<ActivationPackage> res = new ReturnedSaveFuncInfoWithValue<ActivationPackage>();
            try
            {
                var activation = new ActivationPackage(contextGuid, packageClass, lk, package, soft, ignoreHttpExceptions);
                // Merges the expiry check's errors into the factory result; this call runs after
                // construction, so the new instance exists whatever the lock state.
                res.AddReturnedValue(await CheckExpireLock(contextGuid, lk, ignoreHttpExceptions));
                res.value = activation;
                return res;
            }
            catch (Exception exc) { Log.Error(exc, ""); res.AddReturnedValue(exc); return res; }
        }

        #endregion
        public Package Package { get; private set; }
        public AccountingPackageClass PackageClass { get; private set; }
        public string ContextGuid { get; private set; }
        public LkDemoInformation CheckDemoResult { get; private set; }
        public long Lk { get; private set; }
        public string SoftwareSerial { get; private set; }


        #region private member
        /// <summary>
        /// Fetches the lock record by serial; if that fetch reports errors they are copied and the
        /// date checks are skipped. A WebException is recorded without logging, and any other
        /// exception is both logged and recorded.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckExpireLock(string contextGuid, long lkSerial, bool ignoreHttpExceptions)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                ReturnedSaveFuncInfoWithValue<LKInfo> response = new ReturnedSaveFuncInfoWithValue<LKInfo>();
                response = await PacketParser.Entities.Department.LkClient.GetLkAsync(lkSerial, ignoreHttpExceptions);
                if (response.HasError) { res.AddReturnedValue(response); }
                if (!res.HasError)
                {

                    LKInfo lkInfo = response.value;
                    // A missing record is replaced by one whose ExpireDate is 365 days ago, so
                    // absent data falls into the expired branch below instead of passing silently.
                    if (lkInfo == null)
                        lkInfo = new LKInfo() { ExpireDate = DateTime.Now.AddDays(-365) };
                    // Compares against the local current time including the time of day. For
                    // example, an ExpireDate of today at 00:00 checked at 10:00 counts as expired.
                    if (Convert.ToDateTime(lkInfo?.ExpireDate) < DateTime.Now)
                    {
                        res.AddError("اعتبار قفل سخت افزاری شما در تاریخ " + Calendar.MiladiToCalture(lkInfo.ExpireDate) + "\r\n"
                            + "به پایان رسیده است.\r\n"
                            + string.Format("{0}\r\n", lkInfo.LKSerial)
                       + "لطفا نسبت به تمدید قفل اقدام فرمائید");

                    }
                    else if (lkInfo.IsFailed)
                    {
                        // Reached only when the date is still valid, so an expired lock reports
                        // only the expiry message even if IsFailed is also set.
                        res.AddError("قفل سخت افزاری شما مجاز به استفاده از نرم افزار نمی باشد\r\n"
                      + "لطفا با پشتیبانی تماس حاصل فرمائید\r\n");
                    }
                }

            }
            catch (WebException exc) { res.AddReturnedValue(exc); }

            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            return res;
        }
        #endregion

        #region methods

       


        /// <summary>
        /// Maps five Package values to display text, with the padding spaces kept exactly as
        /// written in the literals. Any other value returns an empty string, and the method reads
        /// no instance state.
        /// </summary>
        internal string GetPackageName(Package packageName)
        {
            try
            {
                switch (packageName)
                {
                    case Package.حسابداری_طب:
                        return "حسابداری  ";
                    case Package.حقوق_دستمزد_طب:
                        return "  حقوق و دستمزد ";
                    case Package.حسابداری_صنعتی:
                        return "  حسابداری ";
                    case Package.ترازو:
                        return " ترازو ";
                    case Package.حضور_و_غیاب:
                        return "حضور و غیاب   ";
                    default:
                        break;
                }
                return "";
            }
            catch (Exception exc) { Log.Error(exc, ""); return ""; }
        }

        /// <summary>
        /// When activationCode is null or empty, the code and the package list come from the online
        /// service using model, replacing the packageList argument. Otherwise the supplied code and
        /// list go straight to SetAccountingSoftwareSerial. The catch logs without recording the
        /// exception, so res then holds only what was added before it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> AccountingActivationAsync(LkActivationCodeModel model, string activationCode, List<PacketParser.LkService.PackageContainer> packageList, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(activationCode))
                {
                    AccountingActivationCode accessCode = await PacketParser.Entities.Department.LkClient.AccountingActivationCodeAsync(model, token);

                    // Returns early with the code itself as the error text whenever
                    // RemoveNoNumbers changes it.
                    if (RemoveNoNumbers(activationCode, "").ToString() != activationCode)
                        return res.AddError(activationCode);

                    // A validation message from the service becomes an error. The OS shell then
                    // opens a renewal page built from the lock serial and the escaped software
                    // serial, and the method returns without activating anything.
                    if (!string.IsNullOrEmpty(accessCode.ValidationMessage))
                    {
                        res.AddError(accessCode.ValidationMessage);

                        ProcessStartInfo sInfo = new ProcessStartInfo();

                        sInfo.FileName = "https://crm.vendor.example/extend/lk/" + model.LkSerial + Uri.EscapeDataString(model.SerialSoft ?? "");
                        sInfo.UseShellExecute = true;
                        Process.Start(sInfo);
                        return res;
                    }

                    // Keeps only non-null, active packages that carry an activation code; if the
                    // service returned no package list, packageList becomes null.
                    packageList = accessCode.Packages?.Where(q => q != null && q.IsActive && !string.IsNullOrEmpty(q.ActivationCode))?.ToList();
                    activationCode = accessCode.ActivationCode;
                }

                ReturnedSaveFuncInfoWithValue<AccountingPackageClass> packageResponse = await ObdaDexInstances.Instance.SoftwareSerialManager.SetAccountingSoftwareSerial(SoftwareSerial, activationCode, packageList, token);

                res.AddReturnedValue(packageResponse);
                // Levels پایه, سطح_1, سطح_2 and سطح_3 are accepted. نامشخص or any other value adds
                // an error that includes every error message gathered so far.
                switch (packageResponse.value.Level)
                {
                    case Level_Accounting.پایه:
                    case Level_Accounting.سطح_1: break;

                    case Level_Accounting.سطح_2: break;
                    case Level_Accounting.سطح_3: break;
                    default:
                    case Level_Accounting.نامشخص:
                        res.AddError("خطا در فعالسازی اینترنتی نرم افزار حسابداری \r\n " + res.GetErrorMessage());
                        break;
                }
                // The result dialog is shown modally whatever the level check decided, and the
                // method continues only after the user closes it.
                Forms.frmPackageResult frm = new Forms.frmPackageResult(this.ContextGuid, packageResponse.value.Level, packageResponse.value.GetAllPackages());
                frm.ShowDialog();
                return res;
            }
            catch (Exception exc) { Log.Error(exc, ""); return res; }
        }

        /// <summary>
        /// Registers the software serial, converts the code through SetRemoveDaysAsync, and stores
        /// it in three CheckActivation calls. It then confirms success by checking that
        /// ReturnActiveCodeAsync maps the converted code back to the SetRemoveDaysAsync result.
        /// Errors from earlier steps are merged but do not stop the later ones.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> HoghoghVaDastmozdActivationAsync(string activationCode, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {


                res.AddReturnedValue(await ObdaDexInstances.Instance.SoftwareSerialManager.SetSoftwareSerial_HozorAsync(SoftwareSerial));

                ReturnedSaveFuncInfoWithValue<string> removeDaysResult = await ObdaDexInstances.Instance.CheckActivation.SetRemoveDaysAsync(RemoveNoNumbers(activationCode, ""), Package.حقوق_دستمزد_طب);
                res.AddReturnedValue(removeDaysResult);

                // From here on activationCode is the converted value, so the later calls receive
                // it rather than what the caller passed.
                activationCode = removeDaysResult.value;

                res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetActivationCodeAsync(RemoveNoNumbers(activationCode, ""), Package.حقوق_دستمزد_طب));

                res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetHoghoghActivationCodeAsync(this.Package, activationCode));

                // A null CheckDemoResult passes false as the demo flag, because the
                // null-conditional comparison with true yields false.
                res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.GetHozorTypeAsync(
                        this.SoftwareSerial, this.Lk.ToString(), activationCode, this.CheckDemoResult?.IsDemo == true));

                // Only equality here sets the activation date and adds the success information;
                // any mismatch adds the error instead.
                if ((await ObdaDexInstances.Instance.ActivationCode.ReturnActiveCodeAsync(activationCode)).value ==
                    removeDaysResult.value)
                {
                    res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation
                        .SetActivateDateAsync(DateTime.Now, Package));
                    res.AddInformation("زیر بسته ی حقوق و دستمزد با موفقیت فعالسازی شد");
                }
                else
                {
                    res.AddError("خطا در فعالسازی اینترنتی زیر بسته حقوق و دستمزد ");
                }



            }
            catch (Exception exc) { Log.Error(exc, ""); }
            return res;
        }

        /// <summary>
        /// Recomputes the expected extension code from SoftwareSerial, Lk, default package values
        /// and the current time, and requires exact string equality with the entered code.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideHozorActivationAsync(string activationCode, LockInformation lockInformation, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                if ((await ObdaDexInstances.Instance.ActivationCode.GetTamdidActivationCodeAsync(SoftwareSerial, Lk.ToString(), default(AccountingPackage),
                        default, default, DateTime.Now, new CancellationToken())).value ==
                    activationCode)
                {
                    res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetActivateDateAsync(
                            DateTime.Now, this.Package));

                    // Writes today's date at midnight into the LockInformation object owned by the
                    // caller, who sees the change after this returns.
                    lockInformation.X12Mx = DateTime.Now.Date;
                    res.AddInformation("نسخه آزمایشی نرم افزار نرم افزار حضور، غیاب و حقوق، دستمزد(سطح3) " +
                                       TextBrandResourceManagement.CompanyName +
                                       " با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید", "پیغام سیستم");
                }
                else
                {
                    res.AddError("کد تمدید وارد شده معتبر نمیباشد");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return res;
        }

        /// <summary>
        /// Follows the same match, record-date and stamp-lock steps as TamdideHozorActivationAsync;
        /// only the success message differs.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideScaleActivationAsync(string activationCode, LockInformation lockInformation, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if ((await ObdaDexInstances.Instance.ActivationCode.GetTamdidActivationCodeAsync(SoftwareSerial, Lk.ToString(), default(AccountingPackage),
                   default, default, DateTime.Now)).value ==
                  activationCode)
                {
                    res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetActivateDateAsync(
                            DateTime.Now, this.Package));

                    // Stamps the caller's LockInformation with today's date at midnight, as in the
                    // other extension flows.
                    lockInformation.X12Mx = DateTime.Now.Date;
                    res.AddInformation("نسخه آزمایشی نرم افزار ترازو " + TextBrandResourceManagement.CompanyName +
                                       " با موفقیت تمدید گردید، لطفاٌ نرم افزار را مجدد راه اندازی کنید");
                }
                else
                {
                    res.AddError("کد تمدید وارد شده معتبر نمیباشد");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return res;
        }

        /// <summary>
        /// Applies the same extension-code comparison to the accounting trial; an exception is only
        /// logged, so res then holds whatever was added before it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TamdideAccountingActivationAsync(string activationCode, LockInformation lockInformation, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if ((await ObdaDexInstances.Instance.ActivationCode.GetTamdidActivationCodeAsync(SoftwareSerial, Lk.ToString(), default(AccountingPackage),
                       default, default, DateTime.Now)).value ==
                        activationCode)
                {
                    res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetActivateDateAsync(
                            DateTime.Now, this.Package));

                    lockInformation.X12Mx = DateTime.Now.Date;
                    res.AddInformation("نسخه آزمایشی نرم افزار حسابداری " + TextBrandResourceManagement.CompanyName +
                                       " با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید");
                }
                else
                {
                    res.AddError("کد تمدید وارد شده معتبر نمیباشد");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return res;
        }

        #endregion
    }
}
