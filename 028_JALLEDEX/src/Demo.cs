/*
 * Decides whether the program runs in demo mode by reading a hardware lock through TINYLib and
 * comparing its serial with the one stored in the registry object, then caches the answer in a
 * static nullable flag. IsDemo is the entry point: SetIfDemo first runs CheckLock, which reads the
 * lock, records its serial and error code, and starts a background web check. It then tests
 * LKConnected before applying the serial rules. The other methods track the demo start date and
 * run counter in the registry object, and CheckLKWithWebServiceAsync refreshes stored lock info
 * online and can clear activation codes.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using static PacketParser.Entities.WebErrorLog;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace JALLEDEX
{
    public class Demo
    {
        /// <summary>
        /// Length of the trial window in days; GetRemDays uses it both to compute the expiry date
        /// and as the upper bound of the value it reports.
        /// </summary>
        public const int DemoDaysCount = 10;
        /// <summary>
        /// Maps the string in TinyErrCode, which CheckLock sets, to a Persian error message; the
        /// initial "0" and any unlisted code give an empty string.
        /// </summary>
        public static string _tinyErrDesc
        {
            get
            {
                switch (TinyErrCode)
                {
                    case "1":
                        return "قفل سخت افزاری پیدا نشد";
                    case "2":
                        return "نام کاربری قفل پیدا نشد";
                    case "3":
                        return "قفل سخت افزاری تغییر کرده است ";
                    case "4":
                        return "خطا در نوشتن در قفل سخت افزاری";
                    case "5":
                        return "خطای شبکه در قفل";
                    case "6":
                        return " خطا در دریافت و ارسال به قفل سخت افزاری";
                    case "7":
                        return "خطا در مجوز ورودی قفل سخت افزاری";
                    case "8":
                        return "خطا در خواندن ActiveX";
                    case "9":
                        return " شناسه قفل سخت افزاری نامعتبر است ";
                    case "10":
                        return "قفل سخت افزاری نامعتبر است";
                    case "11":
                        return "ErrorSharedDongle";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Null means undecided. Once SetIfDemo assigns it, nothing in this class resets it, so
        /// later IsDemo calls skip the lock entirely. If an exception is thrown before assignment
        /// it stays null and the next IsDemo call retries.
        /// </summary>
        private static bool? _ISDemo = null;

        /// <summary>
        /// Returns only diagnostics; the decision itself is written to _ISDemo, which IsDemo then
        /// reads.
        /// </summary>
        private static ReturnedSaveFuncInfo SetIfDemo(ILkUiFactory owner, Package package,bool ignoreHttpExceptions)
        {
            ReturnedSaveFuncInfo funcInfo = new ReturnedSaveFuncInfo();

            try
            {
                if (_ISDemo != null)
                {
                    funcInfo.AddInformation($"_IsDemo has been set to :{_ISDemo}");
                    return funcInfo;
                }
                // CheckLock runs first so the serial it records through LK.SetSerialNumber is in
                // place before LKConnected and the comparisons below call LK.GetSerialNumber.
                funcInfo.AddReturnedValue(CheckLock(owner, package,ignoreHttpExceptions));
                ReturnedSaveFuncInfoWithValue<RegistryObject> regObject = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObject);
                long lKcode = regObject.value.GetLkSerial();

                var connectedLk = LKConnected(package);
                funcInfo.AddReturnedValue(connectedLk);
                if (connectedLk.value)//this check is important when lk is shared over network.
                {
                    _ISDemo = false;
                    funcInfo.AddInformation("detect connectedLk. so is demo is false.");
                    return funcInfo;
                }


                // Demo when the lock reports the fixed serial, or when the lock serial is
                // non-positive and the registry serial is non-positive or that same fixed value.
                // Example: lock 0 and registry 0 gives demo; lock 0 and registry 55 gives not
                // demo.
                if (JALLEDEX.LK.GetSerialNumber(package) == 1234567890 
                    ||
                    (JALLEDEX.LK.GetSerialNumber(package) <= 0 && ((lKcode <= 0) || (lKcode == 1234567890))))
                {
                    _ISDemo = true;
                }
                else
                {
                    _ISDemo = false;
                }
            }
            catch (Exception exc)
            {
                funcInfo.AddReturnedValue(exc);
                Log.Error(exc, "");
            }
            return funcInfo;
        }

        /// <summary>
        /// Errors from every step are accumulated into the returned info rather than thrown, so
        /// callers must inspect it to tell a real "not demo" from a failed check.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<bool> IsDemo(ILkUiFactory owner, Package package, bool ignoreHttpExceptions = false)
        {
            var funcInfo = new ReturnedSaveFuncInfoWithValue<bool>();

            try
            {
                if (_ISDemo == null)
                {
                    funcInfo.AddReturnedValue(SetIfDemo(owner, package, ignoreHttpExceptions));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                funcInfo.AddReturnedValue(exc);
            }

            // An undecided flag, left null after a failure, is reported as false.
            funcInfo.value = _ISDemo != null && _ISDemo.Value;
            return funcInfo;
        }

        /// <summary>
        /// The first call stamps today as the demo start date in the registry object, so the
        /// countdown begins at first use.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<int> GetRemDays(Package package)
        {
            ReturnedSaveFuncInfoWithValue<int> funcInfo = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                ReturnedSaveFuncInfoWithValue<RegistryObject> regObjectInfo = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObjectInfo);
                DateTime? x12mx = regObjectInfo.value.GetX12mx();

                if (x12mx == null)
                {
                    var regObject = CLSRegistry.GetRegObject(package);
                    funcInfo.AddReturnedValue(regObject);
                    RegistryObject rObj = regObject.value;
                    funcInfo.AddReturnedValue(rObj.SetX12mx(DateTime.Now.Date, package));
                    CLSRegistry.SetRegObject(rObj, package);
                    x12mx = DateTime.Now.Date;
                }
                DateTime ExDate = Convert.ToDateTime(x12mx).AddDays(DemoDaysCount);
                // Negating today minus ExDate gives the days left. Example: start on the 1st gives
                // ExDate the 11th; on the 4th, -(−7) = 7.
                int RemDays = Convert.ToInt32(-DateTime.Now.Date.Subtract(ExDate).Days);
                // Past expiry the difference is negative, and a start date in the future can
                // exceed DemoDaysCount; both report 0.
                funcInfo.value = (RemDays >= 0 && RemDays <= DemoDaysCount) ? RemDays : 0;
            }
            catch (Exception exc)
            {
                funcInfo.value = 0;
                funcInfo.AddReturnedValue(exc);
                Log.Error(exc, "");
            }

            return funcInfo;
        }

        /// <summary>
        /// Overwrites the stored start date with today, so a following GetRemDays reports the full
        /// DemoDaysCount.
        /// </summary>
        public static ReturnedSaveFuncInfo SetRemDays(int value, Package package)
        {
            ReturnedSaveFuncInfo funcInfo = new ReturnedSaveFuncInfo();

            try
            {
                var regObject = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObject);
                RegistryObject rObj = regObject.value;
                funcInfo.AddReturnedValue(rObj.SetX12mx(DateTime.Now.Date, package));
                CLSRegistry.SetRegObject(rObj, package);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                funcInfo.AddReturnedValue(exc);
            }

            return funcInfo;
        }

        private static string _LKSerial = "";

        public static string LKSerial
        {
            get
            {
                return "1234567890";
            }
            set
            {
                _LKSerial = value;
            }
        }

        /// <summary>
        /// On any exception this returns an empty string and records the exception without logging
        /// it.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetNumberOfDemoRun(Package package)
        {
            ReturnedSaveFuncInfoWithValue<string> funcInfo = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var regObject = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObject);
                RegistryObject rObj = regObject.value;
                funcInfo.value = rObj.GetNumberOfDemoRun();

            }
            catch (Exception exc)
            {
                funcInfo.value = "";
                funcInfo.AddReturnedValue(exc);
            }

            return funcInfo;
        }

        /// <summary>
        /// Read-modify-write of the registry object; SetRegObject must follow the change or it is
        /// not persisted.
        /// </summary>
        public static ReturnedSaveFuncInfo SetNumberOfDemoRun(string value, Package package)
        {
            ReturnedSaveFuncInfo funcInfo = new ReturnedSaveFuncInfo();

            try
            {
                var regObject = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObject);
                RegistryObject rObj = regObject.value;
                funcInfo.AddReturnedValue(rObj.SetNumberOfDemoRun(value, package));
                CLSRegistry.SetRegObject(rObj, package);
            }
            catch (Exception exc)
            {
                funcInfo.AddReturnedValue(funcInfo);
                funcInfo.AddReturnedValue(exc);
                Log.Error(exc, "");
            }

            return funcInfo;
        }

        /// <summary>
        /// String form of the last lock error code seen by CheckLock; 0 means the lock was read
        /// successfully.
        /// </summary>
        public static string TinyErrCode { get; set; } = "0";

        /// <summary>
        /// The indexer value tracks the last step reached, so the general catch can log where the
        /// failure happened.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckLock(ILkUiFactory owner, Package package, bool ignoreHttpExceptions)
        {
            short indexer = 1000;
            ReturnedSaveFuncInfo funcInfo = new ReturnedSaveFuncInfo();

            try
            {
                indexer = 1002;
                JALLEDEX.LK.CheckOCX(owner);
                indexer = 1003;
                TINYLib.TinyClass TestTinyLockFinal = new TINYLib.TinyClass();
                indexer = 1004;
                TestTinyLockFinal.Initialize = true;
                indexer = 1005;
                TestTinyLockFinal.UserPassWord = "<TINY_USER_PASSWORD>";
                indexer = 1006;
                TestTinyLockFinal.ShowTinyInfo = true;
                indexer = 2;
                // Non-digits are stripped from the lock serial before parsing; an empty or
                // unparsable result becomes 0.
                long lk = Utilities.ParseToLong(Text.RemoveNoNumbers(TestTinyLockFinal.SerialNumber), 0);

                var regObjectInfo = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObjectInfo);
                long lastlk = regObjectInfo.value.GetLkSerial();
                indexer = 30;
                // A positive stored serial that differs from a positive lock serial means the
                // attached lock changed, and the three software serials are regenerated.
                if (lastlk > 0 && lastlk != lk && lk > 0)
                {
                    int? tinyErrCode = TestTinyLockFinal?.TinyErrCode;
                    int v = 1;
                    // True unless the lock's error code is exactly 1; a null code also counts as
                    // not 1.
                    if (!((tinyErrCode.GetValueOrDefault() == v) & tinyErrCode.HasValue))
                    {
                        indexer = 4;
                        indexer = 5;
                        SoftwareSerialManager.Generate_SoftwareSerial_Accounting();
                        indexer = 6;
                        SoftwareSerialManager.Generate_SoftwareSerial_Hozor();
                        indexer = 7;
                        SoftwareSerialManager.Generate_SoftwareSerial_Scale();
                    }
                }
                indexer = 8;
                // The serial is recorded even when it is 0, which later makes the demo rule in
                // SetIfDemo fall back to the registry serial.
                funcInfo.AddReturnedValue(JALLEDEX.LK.SetSerialNumber(lk, package));
                indexer = 9;
                if (TestTinyLockFinal.TinyErrCode != 1)
                {
                    // Fire-and-forget on the thread pool: the task and its result are discarded,
                    // so this method never waits on the network. Passing null makes the web check
                    // start from the stored JSON.
                    _ = Task.Run(() =>
                      {
                          return CheckLKWithWebServiceAsync(null, package, ignoreHttpExceptions);
                      });
                }

                TinyErrCode = TestTinyLockFinal.TinyErrCode.ToString();
                if (TestTinyLockFinal.TinyErrCode == 0)
                {
                    funcInfo.AddInformation($"Tiny detected successfully serialNumber:{lk}");
                }
                else
                {
                    // Any nonzero code is reported as a Lock error alongside the resource message.
                    funcInfo.AddError(EnSystem.Lock, $"Tiny Error Code:{TestTinyLockFinal.TinyErrCode}//{Resources.Resources.TinyError}");
                }
            }
            catch (System.Net.WebException exc)
            {
                Log.Error(exc, "");
                funcInfo.AddReturnedValue(exc);
            }
            catch (Exception exc)
            {
                funcInfo.AddReturnedValue(exc);
                ErrorLogInstance.StartLog(exc, $"Line:{indexer}");
            }

            return funcInfo;
        }

        /// <summary>
        /// Set after the first error-free web response, so the online lookup happens at most once
        /// successfully per process.
        /// </summary>
        private static bool _onlineLkChecked = false;

        public async static Task<ReturnedSaveFuncInfoWithValue<LKInfo>> CheckLKWithWebServiceAsync(LKInfo lk, Package package, bool ignoreHttpExceptions)
        {
            var funcInfo = new ReturnedSaveFuncInfoWithValue<LKInfo>();
            int indexer = 0;
            try
            {
                Console.WriteLine($"{DateTime.Now})CheckLKWithWebServiceAsync started...");
                indexer = 1;
                var localJsonLastLKInfo = RegistryObject.ReadListFromObject("LkInfoJson");
                funcInfo.AddReturnedValue(localJsonLastLKInfo);
                var localLKInfo = localJsonLastLKInfo.value.FromJson<LKInfo>();

                // Serial priority so far: the passed-in info, then the JSON stored under
                // LkInfoJson, then 0.
                long LKSerial = lk?.LKSerial ?? localLKInfo?.LKSerial ?? 0;

                if (lk == null)
                    lk = localLKInfo;

                indexer = 2;
                object LKSerialTmp = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Telvebex", "LkSerial", null);
                long tempLkSerial = Utilities.ParseToLong(LKSerialTmp?.ToString(), 0);

                if (LKSerial <= 0)
                    LKSerial = lk?.LKSerial ?? 0;

                if (LKSerial <= 0)
                    LKSerial = tempLkSerial;

                // A nonzero machine-wide registry serial overrides whatever was chosen above.
                // Example: JSON gives 100 and registry gives 200, so 200 is used.
                if ((tempLkSerial != 0) && (tempLkSerial != LKSerial))
                    LKSerial = tempLkSerial;

                // The network is queried only with a positive serial, with internet access, and
                // while no earlier call has succeeded.
                if (_onlineLkChecked == false && LKSerial > 0 && await PacketParser.Assistance.Net.NetworkAssistance.CheckIntenetAccessAsync())
                {
                    var networkLkInfo = await LkClient.GetLk(LKSerial);

                    if (networkLkInfo.HasError == false)
                    {
                        _onlineLkChecked = true;
                    }

                    // A returned value is stored and used even when the response also carries an
                    // error.
                    if (networkLkInfo?.value != null)
                    {
                        RegistryObject.WriteRegistryKey(networkLkInfo.value.ToStringJson(false), "LkInfoJson");
                        lk = networkLkInfo.value;
                    }
                }

                indexer = 3;
                funcInfo.value = lk;
                // Any earlier error ends the method here, before the expiry check, so activation
                // codes are kept.
                if (funcInfo.HasError)
                    return funcInfo;

                indexer = 8;
                // Activation codes are cleared when expiry is less than a day away, except on
                // Fridays, or when the info is marked failed. Example: expiry tomorrow 12:00, now
                // 13:00 today, so now plus one day is later and the codes are cleared unless today
                // is Friday.
                if ((lk != null && (DateTime.Now.AddDays(1) > lk.ExpireDate && DateTime.Now.DayOfWeek != DayOfWeek.Friday)) || (lk?.IsFailed) == true)
                {
                    indexer = 10;
                    var regObjectInfo = CLSRegistry.GetRegObject(package);
                    funcInfo.AddReturnedValue(regObjectInfo);
                    regObjectInfo.value.CleanActivationCodes();
                    indexer = 11;
                }
                indexer = 12;
            }
            catch (System.Exception exc)
            {
                funcInfo.AddReturnedValue(exc);
                ErrorLogInstance.StartLog(exc, $"Line:{indexer}");
            }
            finally
            {
                Console.WriteLine($"{DateTime.Now})CheckLKWithWebServiceAsync finished.\r\nresult:{!funcInfo.HasError}");
            }
            return funcInfo;
        }

        /// <summary>
        /// True only when the registry serial is positive, is not the fixed value, and matches the
        /// serial recorded from the lock; any exception yields false.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<bool> LKConnected(Package package)
        {
            ReturnedSaveFuncInfoWithValue<bool> funcInfo = new ReturnedSaveFuncInfoWithValue<bool>();

            try
            {
                var regObjectInfo = CLSRegistry.GetRegObject(package);
                funcInfo.AddReturnedValue(regObjectInfo);
                long lKcode = regObjectInfo.value.GetLkSerial();

                if (lKcode > 0 &&
                    lKcode != 1234567890 &&//مهم است که بدافزارهای ضد تقلب در رجیستری مقدار 1234567890 را جاگذاری می کنند.
                    lKcode == JALLEDEX.LK.GetSerialNumber(package))
                {
                    funcInfo.value = true;
                }
                else
                {
                    funcInfo.value = false;
                }
            }
            catch (Exception exc)
            {
                funcInfo.value = false;
                funcInfo.AddReturnedValue(exc);
                Log.Error(exc, "");
            }

            return funcInfo;
        }
    }
}
