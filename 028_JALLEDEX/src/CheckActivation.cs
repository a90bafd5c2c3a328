/*
 * Decides at startup which licence level each product package may run with, using a hardware lock
 * serial, a software serial and stored activation codes. Each CheckActivation_* method follows
 * much the same path. It asks Demo whether the trial applies and reads the package's
 * RegistryObject. When Demo.TinyErrCode is set and the registry is not in demo mode, it tries a
 * network lock through PreClientConnect. Otherwise it recomputes the expected codes locally,
 * compares them with the stored code and falls back to the activation form. Answers are cached in
 * static fields, so later calls return them at once, and the Accounting check can pre-fill the
 * Tolid and Barcode answers. Failures are gathered into the returned ReturnedSaveFuncInfoWithValue
 * rather than thrown, except on the paths that kill the process.
 */
using Microsoft.Win32;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedActivation.LKLogics;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web.Services.Protocols;
using PacketParser;
using System.Diagnostics;
using PacketParser.Entities.Department;
using Serilog;
using Serilog.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace JALLEDEX
{
    /// <summary>
    /// An instance only carries a context id. Every licence check is static and shares the static
    /// fields below, so all callers in the process see the same cached answers and the same
    /// serials.
    /// </summary>
    public class CheckActivation
    {
        #region Constructor 

        /// <summary>
        /// Stores the id as given; null is not rejected. The static checks take their own
        /// contextGuid argument instead of reading this property.
        /// </summary>
        public CheckActivation(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Public Properties 

        /// <summary>
        /// Only the constructor assigns this, so the value is fixed for the life of the instance.
        /// </summary>
        public string ContextGuid { get; private set; }

        #endregion

        #region Static Properties 

        /// <summary>
        /// Cached accounting level. NotStart means no check has run yet. Any other value makes
        /// CheckActivation_Accounting return it straight away, so the full check runs once per
        /// process unless something assigns this public property back to NotStart.
        /// </summary>
        public static Level_Accounting CheckActivationAccounting { get; set; } = Level_Accounting.NotStart;
        /// <summary>
        /// Three-state cache for the barcode sub-package: null means undecided, and true or false
        /// is the settled answer. Besides CheckActivation_BarcodeAsync, the accounting network path
        /// and the accounting demo path set it to true, which lets the barcode check skip its own
        /// work.
        /// </summary>
        static public bool? _barcodeResult = null;
        /// <summary>
        /// Three-state cache for the special package, written only by CheckActivation_SpecialAsync.
        /// Once it is non-null, later calls return it without touching the registry, the network or
        /// any form.
        /// </summary>
        static public bool? SpecialResult = null;
        #endregion

        #region Static Fields 

        /// <summary>
        /// Holds the Demo.IsDemo answer for the current Hozor, Accounting or Scale check. It is
        /// written near the top of each of those methods and read further down to decide whether
        /// the demo form is shown. Because it is static, all three methods share it.
        /// </summary>
        static bool flag = false;
        /// <summary>
        /// Lock serial copied from Client.LkSerial whenever a network path runs. While it is 0,
        /// GetLKSerial delegates to CLSActivation instead of returning this value.
        /// </summary>
        static long _ClientlkSerial = 0;
        /// <summary>
        /// Software serial taken from the network client. The Accounting, Tolid, Barcode and
        /// Special network paths all write it. An empty value makes GetSoftwareSerial_Accounting
        /// fall back to SoftwareSerialManager.
        /// </summary>
        static string _SoftwareSerial_Accounting = "";
        /// <summary>
        /// Filled only by the Hozor network path. While it is empty, GetSoftwareSerial_Hozor reads
        /// SoftwareSerialManager instead.
        /// </summary>
        static string _softwareSerial_Hozor = "";
        /// <summary>
        /// Filled only by the Scale network path. While it is empty, GrtSoftwareSerial_Scale reads
        /// SoftwareSerialManager instead.
        /// </summary>
        static string _softwareSerial_Scalel = "";

        #endregion

        #region Public Static Fields

        /// <summary>
        /// Three-state cache for the Tolid sub-package, with null meaning not decided yet. The
        /// accounting network path sets it to true when its computed Tolid code equals
        /// Client.TolidActiveCode, and the accounting demo path sets it to true unconditionally.
        /// CheckActivation_TolidAsync sets both true and false.
        /// </summary>
        public static bool? _tolidResult = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Works out the Hozor level for the HoghoghVaDastmozd package. It tries, in this order:
        /// the network lock, the demo form, the stored code against five computed level codes, and
        /// finally the activation form. Each failure path ends in NotActive, and any exception does
        /// too.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<Level_Hozor>> CheckActivation_Hozor(string contextGuid, PacketParser.Assistance.ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            ReturnedSaveFuncInfoWithValue<Level_Hozor> ret = new ReturnedSaveFuncInfoWithValue<Level_Hozor>();
            try
            {
                // Not awaited. The web-service check runs in the background after a one-minute
                // delay, and its errors are logged inside CheckLkWithWebServiceAsync, so nothing
                // here waits for it or sees its outcome.
                Task.Run(() => CheckLkWithWebServiceAsync(Package.HoghoghVaDastmozd, ignoreHttpExceptions));

                var checkDemoRes = Demo.IsDemo(owner, Package.HoghoghVaDastmozd);
                ret.AddReturnedValue(checkDemoRes);
                // Saved into the shared flag. It decides the demo branch below, which runs only
                // when the network path neither returned nor killed the process.
                flag = checkDemoRes.value;

                var regObjectRes = CLSRegistry.GetRegObject(Package.HoghoghVaDastmozd);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;

                // Only the collected status of this call goes into ret; its value is not read in
                // this method.
                var clientNumberRes = GetClientNumber(Package.HoghoghVaDastmozd);
                ret.AddReturnedValue(clientNumberRes);

                // The network lock is tried only when TinyErrCode is neither "0" nor empty and the
                // registry object is not marked as demo. In every other case control drops
                // straight to the local checks below.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo())
                {
                    var pingSocketSuccess = await PreClientConnect.ConnectAsync(contextGuid, owner, Package.HoghoghVaDastmozd) ;
                    // Read before the connect result is tested. After a failed connect, a stored
                    // value of "1" (the same value a successful connect writes below) ends the
                    // program.
                    var clientSetRes = CLSActivation.GetClientSet(Package.HoghoghVaDastmozd);
                    ret.AddReturnedValue(clientSetRes);
                    string check = clientSetRes.value;
                    if (pingSocketSuccess)
                    {
                        ret.AddReturnedValue(CLSActivation.SetClientSet("1", Package.HoghoghVaDastmozd));
                        _softwareSerial_Hozor = Client.SoftSerial;
                        _ClientlkSerial = Client.LkSerial;
                        // Returns the object built by ApplicationHozorType, so the statuses
                        // gathered into ret up to this point are not carried back to the caller on
                        // this path.
                        return CLSActivation.ApplicationHozorType(Client.SoftSerial, Client.LkSerial.ToString(), Client.ActiveCode, owner, true);
                    }
                    else if (check == "1")
                    {
                        OpenBrandSites();
                        System.Windows.Forms.MessageBox.Show("خطای کد 1 قفل سخت افزاری. 102");
                        // Killing the process ends the app here. When check is anything other than
                        // "1", the failed connect instead falls through to the local checks.
                        Process.GetCurrentProcess().Kill();
                    }
                }

                // x and y keep only the digits of the software serial and of the lock serial. They
                // feed both the code computations and the RunProcess argument.
                string x = Text.RemoveNoNumbers(SoftwareSerialManager.GetSoftwareSerial_Hozor().value, "");
                string y = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.HoghoghVaDastmozd).ToString(), "").Trim();
                if (flag)
                {
                    // When the trial applies, the brand sites open first and then the demo form is
                    // shown modally over owner. owner must therefore be a Form, or the casts throw
                    // and the catch returns NotActive.
                    OpenBrandSites();
                    var owner2 = owner.NewFrmDemo(contextGuid, Package.HoghoghVaDastmozd);
                    if (((System.Windows.Forms.Form)owner2).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner)) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Order matters here: the flag is set on the object, the object is handed
                        // back to CLSRegistry, and only then is it saved.
                        ret.AddReturnedValue(regObject.SetIsDemo(true, Package.HoghoghVaDastmozd));
                        CLSRegistry.SetRegObject(regObject, Package.HoghoghVaDastmozd);
                        ret.AddReturnedValue(CLSRegistry.SaveObject(Package.HoghoghVaDastmozd));
                        ret.value = Level_Hozor.demo;
                        return ret;
                    }
                    else
                    {
                        // The form was cancelled, so the extend page opens for lock digits
                        // followed by software digits. For example, y "123456789012" with x "5566"
                        // gives "1234567890125566".
                        RunProcess(y + x);
                        ret.value = Level_Hozor.NotActive;
                        return ret;
                    }
                }

                // Its status is added to ret, but x above already holds the serial the codes are
                // built from.
                var softwareSerialHozoorRes = GetSoftwareSerial_Hozor();
                ret.AddReturnedValue(softwareSerialHozoorRes);
                string softwareSerialHozoorLocal = softwareSerialHozoorRes.value;

                // An empty digit string means no lock serial could be read, so the user is told
                // and the process is killed. Any non-empty y, whatever its length, continues.
                if (String.IsNullOrEmpty(y))
                {
                    System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner), "قفل سخت افزاری شناسایی نشد،\r\nلطفا قفل سخت افزاری را متصل نموده و مجددا برنامه را اجرا نمایید.", "پیغام سیستم", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                    Process.GetCurrentProcess().Kill();
                }

                // The TCP server keeps running after a successful level match. The NotActive paths
                // and the catch block stop it, and so does the instance StopServer method.
                ServerTCP.StartServer(Package.HoghoghVaDastmozd);

                string serialLK = y;
                // The five candidate codes share the same inputs: package NotSpecified, two zero
                // arguments and the current time. Only the ClsActivation level function differs,
                // so the stored code picks the level by whichever of them it equals.
                string code1 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level1(x, serialLK, HozoorPackage.NotSpecified, 0, 0, DateTime.Now));
                string code2 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level2(x, serialLK, HozoorPackage.NotSpecified, 0, 0, DateTime.Now));
                string code3 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level3(x, serialLK, HozoorPackage.NotSpecified, 0, 0, DateTime.Now));
                string code4 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level4(x, serialLK, HozoorPackage.NotSpecified, 0, 0, DateTime.Now));
                string code5 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level5(x, serialLK, HozoorPackage.NotSpecified, 0, 0, DateTime.Now));
                // The stored code counts only while checkDays holds. If it fails, or nothing
                // matches, control goes on to the activation form.
                var checkDaysOut = checkDays(Package.HoghoghVaDastmozd);
                ret.AddReturnedValue(checkDaysOut);
                var resHoghoghActRes = CLSActivation.GetHoghoghActivationCode();
                ret.AddReturnedValue(resHoghoghActRes);
                string resHoghoghAct = resHoghoghActRes.value;

                if (checkDaysOut.value)
                {
                    // The first match wins, from Level1 upward. A stored code equal to none of the
                    // five leaves the chain without returning.
                    if (resHoghoghAct == code1)
                    {
                        ret.value = Level_Hozor.Level1;
                        return ret;
                    }
                    else if (resHoghoghAct == code2)
                    {
                        ret.value = Level_Hozor.Level2;
                        return ret;
                    }
                    else if (resHoghoghAct == code3)
                    {   
                        ret.value = Level_Hozor.Level3;
                        return ret;
                    }
                    else if (resHoghoghAct == code4)
                    {
                        ret.value = Level_Hozor.Level4;
                        return ret;
                    }
                    else if (resHoghoghAct == code5)
                    {
                        ret.value = Level_Hozor.Level5;
                        return ret;
                    }
                }

                // Shown modally over owner. The user gets a chance to enter a code before the
                // check fails.
                var owner3 = owner.NewFrmActivation(contextGuid, Package.HoghoghVaDastmozd);
                if (((System.Windows.Forms.Form)owner3).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner)) == System.Windows.Forms.DialogResult.OK)
                {
                    checkDaysOut = checkDays(Package.HoghoghVaDastmozd);
                    ret.AddReturnedValue(checkDaysOut);
                    // After OK the day check is read again. An empty stored code or expired days
                    // gives NotActive, together with the extend page and a server stop.
                    if (!checkDaysOut.value || resHoghoghAct == "")
                    {
                        ServerTCP.StopServer();
                        RunProcess(y + x);
                        ret.value = Level_Hozor.NotActive;
                        return ret;
                    }
                    else if (resHoghoghAct == code1)
                    {
                        ret.value = Level_Hozor.Level1;
                        return ret;
                    }
                    else if (resHoghoghAct == code2)
                    {
                        ret.value = Level_Hozor.Level2;
                        return ret;
                    }
                    else if (resHoghoghAct == code3)
                    {
                        ret.value = Level_Hozor.Level3;
                        return ret;
                    }
                    else if (resHoghoghAct == code4)
                    {
                        ret.value = Level_Hozor.Level4;
                        return ret;
                    }
                    else if (resHoghoghAct == code5)
                    {
                        ret.value = Level_Hozor.Level5;
                        return ret;
                    }
                }
                else
                {
                    // A cancelled form opens the extend page and stops the server. Control then
                    // reaches the NotActive assignment below.
                    RunProcess(y + x);
                    ServerTCP.StopServer();
                }
                // Reached when the form was accepted but no code matched, or after a cancel. Both
                // cases end NotActive.
                ServerTCP.StopServer();
                ret.value = Level_Hozor.NotActive;
            }
            catch (Exception ex)
            {
                // Any exception lands here. That includes the ArgumentException RunProcess throws
                // for an empty or non-digit serial. The server is stopped and the result forced to
                // NotActive.
                ret.AddReturnedValue(ex);
                ServerTCP.StopServer();
                ret.value = Level_Hozor.NotActive;
            }
            return ret;
        }
        /// <summary>
        /// Works out and caches the accounting level. It uses the same stages as the Hozor check,
        /// and it also settles the Tolid and Barcode caches on the network and demo paths. The
        /// value returned is always whatever CheckActivationAccounting holds when the method exits.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> CheckActivation_Accounting(ENSource source, string contextGuid, PacketParser.Assistance.ILkUiFactory owner)
        {
            int line = 0;
            ReturnedSaveFuncInfoWithValue<Level_Accounting> ret = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            Stopwatch swExecution = Stopwatch.StartNew(), swStep = Stopwatch.StartNew();
            StringBuilder sb = new StringBuilder();
            try
            {
                // The two OMS sources get ForoshgahiPishrafteh at once. No check runs and nothing
                // is cached, because this switch comes before the cache test.
                switch (source)
                {
                    case ENSource.NPJobOMSClient:
                        {
                            ret.value = Level_Accounting.ForoshgahiPishrafteh;
                            return ret;
                        }
                    case ENSource.NPJobOMSBahar:
                        {
                            ret.value = Level_Accounting.ForoshgahiPishrafteh;
                            return ret;
                        }
                }

                // line is a breadcrumb. The catch block sends its last value to the error log, so
                // when steps move, their numbers must move with them.
                line = 1;
                line = 2;
                // Once a level is cached, including Tarh or Inactive5000, the stored value is
                // returned and no form is shown again.
                if (CheckActivationAccounting != Level_Accounting.NotStart)
                {
                    sb.AppendLine("activation has been checked before. so operation returned buffered value.");
                    ret.value = CheckActivationAccounting;
                    return ret;
                }

                Task.Run(() => CheckLkWithWebServiceAsync(Package.Accounting, true));

                line = 3;
                line = 4;
                // sb collects timestamped notes. The finally block prints them on the console
                // along with the total time.
                sb.AppendLine($"{DateTime.Now}) checking demo...");
                var checkDemoRes = Demo.IsDemo(owner, Package.Accounting);
                sb.AppendLine($"{DateTime.Now}) checking demo has been finished. {swStep.ElapsedMilliseconds:N0}(ms)");
                swStep = Stopwatch.StartNew();
                ret.AddReturnedValue(checkDemoRes);
                flag = checkDemoRes.value;

                line = 5;
                line = 6;
                var regObjectRes = CLSRegistry.GetRegObject(Package.Accounting);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;

                sb.AppendLine($"tiny error code is:{Demo.TinyErrCode} ");
                sb.AppendLine($"LkSerialNumber:{JALLEDEX.LK.GetSerialNumber(Package.Accounting)}");
                // The same network-lock condition as the Hozor check: TinyErrCode neither "0" nor
                // empty, and the registry not in demo mode.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo())
                {
                    sb.AppendLine($"{DateTime.Now}) start network lock...");
                    line = 7;
                    bool pingSocketSuccess = await PreClientConnect.ConnectAsync(contextGuid, owner, Package.Accounting);
                    var clientSetRes = CLSActivation.GetClientSet(Package.Accounting);
                    ret.AddReturnedValue(clientSetRes);
                    string check = clientSetRes.value;
                    if (pingSocketSuccess)
                    {
                        line = 8;
                        ret.AddReturnedValue(CLSActivation.SetClientSet("1", Package.Accounting));
                        line = 9;
                        // The level from ApplicationType is cached right away. Later calls
                        // therefore return it even though the Tolid and Barcode steps below still
                        // run.
                        var applicationTypeRes = CLSActivation.ApplicationType(Client.SoftSerial, Client.LkSerial.ToString(), (Client.ActiveCode), owner);
                        ret.AddReturnedValue(applicationTypeRes);
                        CheckActivationAccounting = applicationTypeRes.value;
                        line = 10;
                        // The Tolid and Barcode caches are set only to true, and only when the
                        // computed code equals the client's. Otherwise they stay null, so their
                        // own checks run later.
                        string getResult = ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(Client.SoftSerial.ToString(), Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now));
                        line = 11;
                        if (getResult == Client.TolidActiveCode)
                        {
                            _tolidResult = true;
                        }
                        line = 12;
                        string getResultBarcode = ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(Client.SoftSerial, Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now));
                        line = 13;
                        if (getResultBarcode == Client.BarcodeActiveCode)
                        {
                            _barcodeResult = true;
                        }
                        line = 14;
                        _SoftwareSerial_Accounting = Client.SoftSerial;
                        line = 15;
                        _ClientlkSerial = Client.LkSerial;
                        line = 16;
                        ret.value = CheckActivationAccounting;
                        return ret;
                    }
                    else if (check == "1")
                    {
                        line = 17;
                        OpenBrandSites();
                        line = 20;
                        // The connect failed and the stored client set is "1". The app opens the
                        // brand sites, shows the error and exits.
                        System.Windows.Forms.MessageBox.Show("خطای کد 1 قفل شخت افزاری.");
                        Process.GetCurrentProcess().Kill();
                        line = 21;
                    }
                }

                line = 22;
                // Tarh is the default level for the local path. It stays cached when no stored or
                // newly entered code matches. Because it is set before the steps below, an
                // exception after this point also leaves Tarh as the returned value.
                CheckActivationAccounting = Level_Accounting.Tarh;
                line = 23;
                // The demo form: OK saves demo mode in the registry and grants
                // ForoshgahiPishrafteh with both sub-packages on. Cancel shows a message and kills
                // the process.
                if (flag)
                {
                    line = 25;
                    OpenBrandSites();
                    line = 30;
                    var owner2 = owner.NewFrmDemo(contextGuid, Package.Accounting);
                    line = 31;
                    if (((System.Windows.Forms.Form)owner2).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner)) == System.Windows.Forms.DialogResult.OK)
                    {
                        line = 35;
                        ret.AddReturnedValue(regObject.SetIsDemo(true, Package.Accounting));
                        CLSRegistry.SetRegObject(regObject, Package.Accounting);
                        line = 36;
                        ret.AddReturnedValue(CLSRegistry.SaveObject(Package.Accounting));
                        line = 37;
                        // Pre-settling both caches means the Tolid and Barcode checks return true
                        // for a demo install without running their own paths.
                        _tolidResult = true;
                        _barcodeResult = true;
                        CheckActivationAccounting = Level_Accounting.ForoshgahiPishrafteh;
                        line = 38;
                        ret.value = CheckActivationAccounting;
                        return ret;
                    }
                    else
                    {
                        line = 40;
                        System.Windows.Forms.MessageBox.Show("لغو فعالسازی نرم افزار توسط کاربر.");
                        Process.GetCurrentProcess().Kill();
                        line = 41;
                        ret.value = CheckActivationAccounting;
                        return ret;
                    }
                }
                line = 60;
                var softwareSerialAccountingRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                ret.AddReturnedValue(softwareSerialAccountingRes);
                // The software serial and the lock serial are reduced to digits. They become the
                // inputs of the four accounting codes and of the RunProcess argument.
                string x = Text.RemoveNoNumbers(softwareSerialAccountingRes.value, "");
                string y = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.Accounting).ToString(), "").Trim();
                line = 61;
                // Exactly twelve digits are required, so an empty serial and any other length both
                // count as no lock. Forush is cached and the process killed.
                if (y.Length != 12)
                {
                    line = 62;
                    CheckActivationAccounting = Level_Accounting.Forush;
                    line = 63;
                    System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner), "قفل سخت افزاری شناسایی نشد،\r\nلطفا قفل سخت افزاری را متصل نموده و مجددا برنامه را اجرا نمایید.", "پیغام سیستم", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                    line = 64;
                    Process.GetCurrentProcess().Kill();
                    line = 65;
                }
                line = 66;
                ServerTCP.StartServer(Package.Accounting);
                line = 67;
                // The four candidates differ only in the ClsActivation function: Sade, Motavaset,
                // Pishrafteh and Jame. The inputs are the same, with package General, two zero
                // arguments and the current time.
                string code1 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Sade(x, y, AccountingPackage.General, 0, 0, DateTime.Now));
                string code2 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Motavaset(x, y, AccountingPackage.General, 0, 0, DateTime.Now));
                string code3 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Pishrafteh(x, y, AccountingPackage.General, 0, 0, DateTime.Now));
                string code4 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Jame(x, y, AccountingPackage.General, 0, 0, DateTime.Now));
                line = 68;
                var checkDaysRes = checkDays(Package.Accounting);
                ret.AddReturnedValue(checkDaysRes);
                var getActivationCodeRes = CLSActivation.GetAccountingActivationCode();
                ret.AddReturnedValue(getActivationCodeRes);
                string getActivationCode = getActivationCodeRes.value;

                // The stored code is compared only while the days check passes. With no match the
                // level stays Tarh, which triggers the form below.
                if (checkDaysRes.value)
                {
                    line = 69;
                    if (getActivationCode == code1)
                    {
                        CheckActivationAccounting = Level_Accounting.ForoshgahiSade;
                    }
                    else if (getActivationCode == code2)
                    {
                        CheckActivationAccounting = Level_Accounting.ForoshgahiMotavaset;
                    }
                    else if (getActivationCode == code3)
                    {
                        CheckActivationAccounting = Level_Accounting.ForoshgahiPishrafteh;
                    }
                    else if (getActivationCode == code4)
                    {
                        CheckActivationAccounting = Level_Accounting.Jame;
                    }
                    line = 90;
                }

                line = 95;
                // Tarh at this point means neither the network, the demo nor the stored code gave
                // a level, so the user is asked for a code.
                if (CheckActivationAccounting == Level_Accounting.Tarh)
                {
                    line = 100;
                    var result = ((System.Windows.Forms.Form)owner.NewFrmActivation(contextGuid, Package.Accounting)).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner));
                    line = 105;
                    checkDaysRes = checkDays(Package.Accounting);
                    // The stored code is read again only when the form returned OK and the days
                    // are still valid. Otherwise the level becomes Inactive5000.
                    if (result == System.Windows.Forms.DialogResult.OK && checkDaysRes.value)
                    {
                        var getActivationCode2Res = CLSActivation.GetAccountingActivationCode();
                        ret.AddReturnedValue(getActivationCode2Res);
                        string getActivationCode2 = getActivationCode2Res.value;
                        line = 110;
                        if (getActivationCode2 == code1)
                        {
                            CheckActivationAccounting = Level_Accounting.ForoshgahiSade;
                        }
                        else if (getActivationCode2 == code2)
                        {
                            CheckActivationAccounting = Level_Accounting.ForoshgahiMotavaset;
                        }
                        else if (getActivationCode2 == code3)
                        {
                            CheckActivationAccounting = Level_Accounting.ForoshgahiPishrafteh;
                        }
                        else if (getActivationCode2 == code4)
                        {
                            CheckActivationAccounting = Level_Accounting.Jame;
                        }
                        else
                        {
                            // No newly stored code matched. The server is stopped and the extend
                            // page opened, but the cached level stays Tarh.
                            ServerTCP.StopServer();
                            RunProcess(y + x);
                        }
                        line = 115;
                    }
                    else
                    {
                        // Inactive5000 is cached, so later calls return it without showing the
                        // form again.
                        CheckActivationAccounting = Level_Accounting.Inactive5000;
                        line = 120;
                        ServerTCP.StopServer();
                        RunProcess(y + x);
                        line = 125;
                    }
                    line = 130;
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                // The breadcrumb value goes with the exception, which locates the failing step.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            finally
            {
                // The finally block runs on every exit, the early returns included. It prints
                // ret.value before the final assignment below overwrites it.
                Console.WriteLine($"-----------------------------\r\nCheckActivation_Accounting finished.\r\n" +
                    $"ret.Value:{ret.value}\r\n" +
                    $"ret.hasError:{ret.HasError}\r\n" +
                    $"time: {swExecution.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"sb:{sb}\r\n" +
                    $"-----------------------------\r\n");
            }
            // Reached after the catch, or when the local path finishes without an early return.
            // The result is whatever level is cached by then.
            ret.value = CheckActivationAccounting;
            return ret;
        }
        /// <summary>
        /// Runs in the background for the Hozor and Accounting checks. It waits one minute before
        /// calling Demo.CheckLKWithWebServiceAsync, and every exception is logged rather than
        /// rethrown.
        /// </summary>
        public static async Task CheckLkWithWebServiceAsync(Package package, bool ignoreHttpExceptions)
        {
            try
            {
                await Task.Delay(1000 * 60);
                await Demo.CheckLKWithWebServiceAsync(null, package, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Decides whether the Tolid sub-package is active and caches true or false in
        /// _tolidResult. There are two exceptions: a failed server lookup and an exception both
        /// return false without caching, so the next call runs again.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckActivation_TolidAsync(string contextGuid, PacketParser.Assistance.ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            int line = 0;
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                Console.WriteLine($"{DateTime.Now})CheckActivation_TolidAsync started...");
                line = 1;
                line = 5;
                // A cached answer is returned at once, including one pre-set by the accounting
                // check.
                if (_tolidResult != null)
                {
                    ret.value = _tolidResult.Value;
                    return ret;
                }

                line = 10;
                var checkDemoRes = Demo.IsDemo(owner, Package.Tolid);
                ret.AddReturnedValue(checkDemoRes);
                bool checkDemoResult = checkDemoRes.value;
                line = 15;

                var regObjectRes = CLSRegistry.GetRegObject(Package.Tolid);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;

                // Unlike the Hozor and Accounting checks, this also requires the Demo.IsDemo
                // answer to be false before the network path is tried.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo() && !checkDemoResult)
                {
                    line = 20;
                    // Connect succeeded: the Tolid code is computed from the client's software and
                    // lock serials and compared with Client.TolidActiveCode.
                    if (await PreClientConnect.ConnectAsync(contextGuid, owner, Package.Tolid))
                    {
                        line = 25;
                        _SoftwareSerial_Accounting = Client.SoftSerial;
                        _ClientlkSerial = Client.LkSerial;
                        string Serial1 = Client.SoftSerial;
                    long Serial2 = Client.LkSerial;
                        string code = ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(Serial1, Serial2.ToString(), AccountingPackage.General, 0, 0, DateTime.Now));
                        line = 30;
                        if (code == Client.TolidActiveCode)
                        {
                            _tolidResult = true;
                            ret.value = true;
                            return ret;
                        }
                        line = 35;
                    }
                    line = 40;
                    // Reached when the connect failed or the code differed. false is cached, and
                    // the client serials are stored either way.
                    _tolidResult = false;
                    _SoftwareSerial_Accounting = Client.SoftSerial;
                    line = 45;
                    _ClientlkSerial = Client.LkSerial;
                    line = 46;
                    ret.value = false;
                    return ret;
                }
                line = 50;
                var softwareSerialAccountingRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                // A null software serial becomes empty so the code can still be computed.
                string serialAccounting = softwareSerialAccountingRes.value ?? "";
                string serialTolid = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.Tolid).ToString(), "").Trim();
                // The expected code uses package General, two zero arguments and the current time,
                // built from the accounting software serial and the Tolid lock digits.
                string computedTolidActiveCode = ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(serialAccounting, serialTolid, AccountingPackage.General, 0, 0, DateTime.Now));
                line = 51;
                var tolidActiveCodeRes = CLSActivation.GetTolidActivationCode();
                ret.AddReturnedValue(tolidActiveCodeRes);
                // A stored code equal to the computed one is enough here, with no days check on
                // this first comparison.
                if (tolidActiveCodeRes.value == computedTolidActiveCode)
                {
                    line = 55;
                    _tolidResult = true;
                    ret.value = true;
                    return ret;
                }
                else
                {
                    line = 60;
                    // The stored code is blanked before the slower checks. Any path that does not
                    // match later leaves it empty.
                    ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(""));
                    var demoRes = Demo.IsDemo(owner, Package.Tolid);
                    ret.AddReturnedValue(demoRes);
                    if (demoRes.value)
                    {
                        line = 65;
                        // In demo mode the Tolid lock serial is overwritten with a fixed number
                        // before the checks continue.
                        ret.AddReturnedValue(JALLEDEX.LK.SetSerialNumber(1234567890, Package.Tolid));
                    }
                    line = 70;
                    // Clears the software serial cached in SoftwareSerialManager.
                    SoftwareSerialManager._SoftwareSerial_Accounting = "";
                    line = 71;
                    // The registry object was read near the top of the method. When its Tolid code
                    // is empty, false is cached without contacting the server or showing the form.
                    if (String.IsNullOrEmpty(regObject.GetTolidActivationCode()))
                    {
                        line = 75;
                        _tolidResult = false;
                        ret.value = false;
                        return ret;
                    }
                    line = 80;
                    // Same inputs as computedTolidActiveCode. This time the stored code must also
                    // pass the days check.
                    string temp2 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(serialAccounting, serialTolid, AccountingPackage.General, 0, 0, DateTime.Now));
                    var checkDaysResult = checkDays(Package.Tolid);
                    ret.AddReturnedValue(checkDaysResult);
                    var tolidActiveCodeRes3 = CLSActivation.GetTolidActivationCode();
                    ret.AddReturnedValue(tolidActiveCodeRes3);
                    if (tolidActiveCodeRes3.value == temp2 && checkDaysResult.value)
                    {
                        line = 85;
                        _tolidResult = true;
                        ret.value = true;
                        return ret;
                    }
                    line = 90;
                    // Asks the licence server whether Tolid is enabled for this lock serial.
                    // ignoreHttpExceptions is passed on to LkClient.
                    var clientInfoRes = await LkClient.GetLkAsync(JALLEDEX.LK.GetSerialNumber(Package.Tolid), ignoreHttpExceptions);
                    ret.AddReturnedValue(clientInfoRes);
                    // Server says Tolid is off: the code is cleared and a message shown. false is
                    // returned but not cached.
                    if (!clientInfoRes.value.Tolid)
                    {
                        line = 95;
                        ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(""));
                        System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner), "زیر بسته ی تولید بر روی قفل سخت افزاری شما فعال نمی باشد", "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                        ret.value = false;
                        return ret;
                    }
                    line = 100;
                    // Last chance: the activation form. After OK, the stored code must equal temp2
                    // and the days must still be valid.
                    var frmActivation = owner.NewFrmActivation(contextGuid, Package.Tolid);
                    var result = ((System.Windows.Forms.Form)frmActivation).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner));
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        line = 105;
                        checkDaysResult = checkDays(Package.Tolid);
                        var tolidActiveCodeRes4 = CLSActivation.GetTolidActivationCode();
                        ret.AddReturnedValue(tolidActiveCodeRes4);
                        if (tolidActiveCodeRes4.value == temp2 && checkDaysResult.value)
                        {
                            line = 106;
                            _tolidResult = true;
                            ret.value = true;
                            return ret;
                        }
                        line = 110;
                        // Failure after OK: the code is cleared, the extend page opens for Tolid
                        // digits followed by accounting digits, and false is cached.
                        ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(""));
                        RunProcess((serialTolid + serialAccounting));
                        _tolidResult = false;
                        ret.value = false;
                        return ret;
                    }
                    line = 120;
                    // The same failure handling, for a cancelled form.
                    ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(""));
                    RunProcess((serialTolid + serialAccounting));
                    _tolidResult = false;
                    ret.value = false;
                    return ret;
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            finally
            {
                Console.WriteLine($"{DateTime.Now})CheckActivation_TolidAsync finished.\r\nResult:{!ret.HasError}");
            }
            ret.value = false;
            return ret;
        }
        /// <summary>
        /// The barcode counterpart of the Tolid check, with the same stages and the same cache
        /// rules. Here both serials are reduced to digits, and the second stored-code comparison
        /// has no days check.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckActivation_BarcodeAsync(string contextGuid, PacketParser.Assistance.ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            int line = 0;
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                Console.WriteLine($"{DateTime.Now})CheckActivation_BarcodeAsync started...");
                line = 1;
                line = 2;
                // Returns a cached answer, which the accounting network or demo path may already
                // have set to true.
                if (_barcodeResult != null)
                {
                    ret.value = _barcodeResult.Value;
                    return ret;
                }
                
                line = 3;
                line = 4;
                var checkDemoRes = Demo.IsDemo(owner, Package.BarCode);
                ret.AddReturnedValue(checkDemoRes);
                bool checkDemoResult = checkDemoRes.value;
                line = 5;
                
                var regObjectRes = CLSRegistry.GetRegObject(Package.BarCode);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;

                // Requires a non-zero, non-empty TinyErrCode, no demo in the registry and a false
                // Demo.IsDemo before the network path is tried.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo() && !checkDemoResult)
                {
                    line = 6;
                    if (await PreClientConnect.ConnectAsync(contextGuid, owner, Package.BarCode))
                    {
                        line = 7;
                        _SoftwareSerial_Accounting = Client.SoftSerial;
                        _ClientlkSerial = Client.LkSerial;
                        line = 10;
                        string Clientso = Client.SoftSerial.ToString();
                    long Client1 = Client.LkSerial;
                        // The barcode code is computed from the client serials and compared with
                        // Client.BarcodeActiveCode. A match caches true.
                        if (ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(Clientso, Client1.ToString(), AccountingPackage.General, 0, 0, DateTime.Now)) == Client.BarcodeActiveCode)
                        {
                            line = 15;
                            _barcodeResult = true;
                            ret.value = true;
                            return ret;
                        }
                        line = 20;
                    }
                    // The connect failed or the code differed. The client serials are kept and
                    // false is cached.
                    line = 21;
                    _ClientlkSerial = Client.LkSerial;
                    line = 22;
                    _SoftwareSerial_Accounting = Client.SoftSerial;
                    line = 23;
                    _barcodeResult = false;
                    line = 24;
                    ret.value = false;
                    return ret;
                }
                line = 25;
                var softwareSerialAccountingRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                ret.AddReturnedValue( softwareSerialAccountingRes);
                string serialAccounting = Text.RemoveNoNumbers(softwareSerialAccountingRes.value, "").Trim();
                string serialBarcode = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.BarCode).ToString(), "").Trim();
                string computedBarcodeActiveCode = ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(serialAccounting, serialBarcode, AccountingPackage.General, 0, 0, DateTime.Now));
                var barcodeActiveCodeRes = CLSActivation.GetBarCodeActivationCode();
                ret.AddReturnedValue(barcodeActiveCodeRes);
                // Stored code equals the code computed from local serials, so the barcode is
                // active and no days check is made.
                if (barcodeActiveCodeRes.value == computedBarcodeActiveCode)
                {
                    line = 30;
                    _barcodeResult = true;
                    ret.value = true;
                    return ret;
                }
                line = 35;
                // The stored code is blanked before the fallbacks. Only a later match or a newly
                // entered code restores an active state.
                ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(""));
                line = 40;
                var demoRes = Demo.IsDemo(owner, Package.BarCode);
                ret.AddReturnedValue( demoRes);
                if (demoRes.value)
                {
                    line = 45;
                    ret.AddReturnedValue(JALLEDEX.LK.SetSerialNumber(1234567890, Package.BarCode));
                }
                line = 50;
                // Clears the software serial cached in SoftwareSerialManager.
                SoftwareSerialManager._SoftwareSerial_Accounting = "";
                var barcodeActiveCodeRes2 = CLSActivation.GetBarCodeActivationCode();
                ret.AddReturnedValue(barcodeActiveCodeRes2);
                // The stored code is read again after blanking. An empty value caches false
                // without asking the server or showing the form.
                if (String.IsNullOrEmpty(barcodeActiveCodeRes2.value))
                {
                    _barcodeResult = false;
                    ret.value = false;
                    return ret;
                }

                line = 55;
                string temp2 = ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(serialAccounting, serialBarcode, AccountingPackage.General, 0, 0, DateTime.Now));
                var barcodeActiveCodeRes3 = CLSActivation.GetBarCodeActivationCode();
                ret.AddReturnedValue(barcodeActiveCodeRes3);
                // Same inputs as computedBarcodeActiveCode. A match caches true without a days
                // check.
                if (barcodeActiveCodeRes3.value == temp2 )
                {
                    line = 60;
                    _barcodeResult = true;
                    ret.value = true;
                    return ret;
                }
                line = 70;
                var clientInfoRes = await LkClient.GetLkAsync(JALLEDEX.LK.GetSerialNumber(Package.BarCode), ignoreHttpExceptions);
                ret.AddReturnedValue( clientInfoRes);
                // Enters only when the server answered and its BarCode flag is false. A null
                // result skips this block and goes on to the form.
                if (!clientInfoRes?.value.BarCode == true)
                {
                    line = 75;
                    ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(""));
                    System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner), "زیر بسته ی بارکد بر روی قفل سخت افزاری شما فعال نمی باشد", "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                    ret.value = false;
                    return ret;
                }
                line = 80;
                // After OK, the newly stored code must equal temp2 and the days check must pass.
                // Any other outcome clears the code and opens the extend page.
                var frmActivation = owner.NewFrmActivation(contextGuid, Package.BarCode);
                var result = ((System.Windows.Forms.Form)frmActivation).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner));
                line = 85;
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    line = 90;
                    var barcodeActiveCodeRes4 = CLSActivation.GetBarCodeActivationCode();
                    ret.AddReturnedValue(barcodeActiveCodeRes4);
                    var checkDaysResult = checkDays(Package.BarCode);
                    ret.AddReturnedValue( checkDaysResult);
                    if (barcodeActiveCodeRes4.value == temp2 && checkDaysResult.value)
                    {
                        line = 95;
                        _barcodeResult = true;
                        ret.value = true;
                        return ret;
                    }
                    line = 100;
                    ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(""));
                    RunProcess((serialBarcode + serialAccounting));
                    _barcodeResult = false;
                    ret.value = false;
                    return ret;
                }
                line = 110;
                // Cancelled form: the code is cleared, the extend page opens for barcode digits
                // followed by accounting digits, and false is cached.
                ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(""));
                RunProcess((serialBarcode + serialAccounting));
                _barcodeResult = false;
                ret.value = false;
                return ret;
            }
            catch (Exception ex)
            {
                // The exception and breadcrumb are logged. Control then continues below and
                // returns false without caching.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                Console.WriteLine($"{DateTime.Now})CheckActivation_BarcodeAsync finished.\r\nResult:{!ret.HasError}");
            }
            ret.value = false;
            return ret;
        }
        /// <summary>
        /// Checks the Scale package. On the network path the client's ScaleNo comes back as the
        /// string value, and the demo path returns "01". No level is cached, so every call runs
        /// again.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> CheckActivation_Scale(string contextGuid, PacketParser.Assistance.ILkUiFactory owner)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var checkDemoRes = Demo.IsDemo(owner, Package.Scale);
                ret.AddReturnedValue(checkDemoRes);
                flag = checkDemoRes.value;

                var regObjectRes = CLSRegistry.GetRegObject(Package.Scale);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;

                // Network condition as in the Hozor check. A successful connect returns
                // Client.ScaleNo at once, and a failed connect with client set "1" kills the
                // process.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo())
                {
                    bool pingSocketSuccess = await PreClientConnect.ConnectAsync(contextGuid, owner, Package.Scale);
                    var clientSetRes = CLSActivation.GetClientSet(Package.Scale);
                    ret.AddReturnedValue(clientSetRes);
                    string check = clientSetRes.value;
                    if (pingSocketSuccess)
                    {
                        ret.AddReturnedValue( CLSActivation.SetClientSet("1", Package.Scale));
                        _softwareSerial_Scalel = Client.SoftSerial;
                        _ClientlkSerial = Client.LkSerial;
                        ret.value = Client.ScaleNo;
                        return ret;
                    }
                    else if (check == "1")
                    {
                        OpenBrandSites();
                        System.Windows.Forms.MessageBox.Show("خطای کد 1 قفل سخت افزاری. 101");
                        Process.GetCurrentProcess().Kill();
                    }
                }

                if (flag)
                {
                    OpenBrandSites();
                    var owner2 = owner.NewFrmDemo(contextGuid, Package.Scale);
                    // Demo form OK marks the registry object as demo and returns "01". Cancel
                    // shows a message and kills the process.
                    if (((System.Windows.Forms.Form)owner2).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner)) == System.Windows.Forms.DialogResult.OK)
                    {
                        ret.AddReturnedValue(regObject.SetIsDemo(true, Package.Scale));
                        CLSRegistry.SetRegObject(regObject, Package.Scale);
                        ret.value = "01";
                        return ret;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("لغو فعالسازی توسط کاربر 102");
                        Process.GetCurrentProcess().Kill();
                        ret.value = "";
                        return ret;
                    }
                }

                var softwareSerialScaleRes = SoftwareSerialManager.GetSoftwareSerial_Scale();
                ret.AddReturnedValue(softwareSerialScaleRes);
                string x = Text.RemoveNoNumbers(softwareSerialScaleRes.value.ToString(), "").Trim();
                // A lock serial of zero or less only logs an error and returns an empty value; the
                // app is not closed.
                if (JALLEDEX.LK.GetSerialNumber(Package.Scale) <= 0)
                {
                    Log.Error("باید یک فکری برای فعالسازی ترازو بشه به شکلی که :\r\n1-نرم افزار حسابداری یا باجه بدون نیاز به فعال کردن فقط بتونه مطلع بشه که آیا زیر بسته ترازو فعال هسا یا خیر\r\n2-زیر بسته ترازو در صورتی که فعال نشد نباید برنامه باجه یا اکتیویشین بسته بشه به عبارتی استفاده از توابلغ ذیل غیر مجاز است:-process.Kill-Thread.Kill-Application.Kill ,...");
                    ret.value = "";
                    return ret;
                }
                // The server starts before the comparison and is stopped on the failure paths
                // below.
                ServerTCP.StartServer(Package.Scale);
                string serialLK = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.Scale).ToString(), "").Trim();
                // The Scale code goes through ReturnScaleActiveCode, with three zero arguments and
                // the current time, built from the scale software serial digits and the lock
                // digits.
                string code3 = ActivationCodeClass.ReturnScaleActiveCode(ClsActivation.Scale(x, serialLK,  0, 0, 0, DateTime.Now));
                var checkDaysRes = checkDays(Package.Scale);
                ret.AddReturnedValue(checkDaysRes);
                var getScaleActivationCodeRes = CLSActivation.GetScaleActivationCode();
                ret.AddReturnedValue(getScaleActivationCodeRes);
                // The stored code must match and the days must be valid; then GetScaleNo is called
                // and its status recorded in ret before returning.
                if (getScaleActivationCodeRes.value == code3 && checkDaysRes.value)
                {
                    var getScaleNoRes = CLSActivation.GetScaleNo();
                    ret.AddReturnedValue(getScaleNoRes);
                    return ret;
                }
                else
                {
                    // No match: the activation form is shown, and after OK the same code-and-days
                    // test runs again.
                    var owner3 = owner.NewFrmActivation(contextGuid, Package.Scale);
                    if (((System.Windows.Forms.Form)owner3).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner)) == System.Windows.Forms.DialogResult.OK)
                    {
                        checkDaysRes = checkDays(Package.Scale);
                        getScaleActivationCodeRes = CLSActivation.GetScaleActivationCode();
                        ret.AddReturnedValue( getScaleActivationCodeRes);
                        if (getScaleActivationCodeRes.value == code3 && checkDaysRes.value)
                        {
                            var getScaleNoRes = CLSActivation.GetScaleNo();
                            ret.AddReturnedValue(getScaleNoRes);
                            return ret;
                        }
                        else
                        {
                            // Failure after OK: the server stops and the extend page opens for
                            // lock digits followed by software digits.
                            ServerTCP.StopServer();
                            RunProcess(serialLK + x);
                            return ret;
                        }
                    }
                    else
                    {
                        ServerTCP.StopServer();
                        RunProcess(serialLK + x);
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, RunProcess's ArgumentException included, are logged and gathered
                // into ret.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Synchronous and without UI. The result is true only when the stored CallerID code equals
        /// the one computed from the accounting software digits and the CallerId lock digits, and
        /// the days check passes. Every other case, errors included, leaves false.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<bool> CheckActivation_CallerID()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            ret.value = false;

            try
            {
                var softwareSerialAccountingRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                ret.AddReturnedValue(softwareSerialAccountingRes);
                string x = Text.RemoveNoNumbers(softwareSerialAccountingRes.value, "").Trim();
                string y = Text.RemoveNoNumbers(JALLEDEX.LK.GetSerialNumber(Package.CallerId).ToString(), "").Trim();
                // CallerID takes two zero arguments and the current time, with no package
                // argument, unlike the other code calls.
                string code1 = ActivationCodeClass.ReturnActiveCode(ClsActivation.CallerID(x, y,  0, 0, DateTime.Now));
                var checkDaysRes = checkDays(Package.CallerId);
                ret.AddReturnedValue(checkDaysRes);
                var activationCodeRes = CLSActivation.GetCallerIDActivationCode();
                ret.AddReturnedValue(activationCodeRes);
                string getActivationCode = activationCodeRes.value;
                if ((getActivationCode == code1) && checkDaysRes.value)
                {
                    ret.value = true;
                }
            }
            catch (Exception ex)
            {
                ret.value = false;
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Settles the Special package and caches the result in SpecialResult. Beyond the usual
        /// stages, it also accepts a stored code built from the Accounting lock serial.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckActivation_SpecialAsync(string contextGuid, PacketParser.Assistance.ILkUiFactory owner)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                if (SpecialResult != null)
                {
                    ret.value = SpecialResult.Value;
                    return ret;
                }
                
                var checkDemoRes = Demo.IsDemo(owner, Package.Special);
                ret.AddReturnedValue(checkDemoRes);
                bool checkDemoResult = checkDemoRes.value;

                var regObjectRes = CLSRegistry.GetRegObject(Package.Special);
                ret.AddReturnedValue(regObjectRes);
                RegistryObject regObject = regObjectRes.value;
                // No Demo.IsDemo test is part of this condition, so a demo answer does not stop
                // the network path here.
                if (Demo.TinyErrCode != "0" && !String.IsNullOrEmpty(Demo.TinyErrCode) && !regObject.GetIsDemo())
                {
                    if (await PreClientConnect.ConnectAsync(contextGuid, owner, Package.Special))
                    {
                        _SoftwareSerial_Accounting = Client.SoftSerial;
                        _ClientlkSerial = Client.LkSerial;
                        string Serial1 = Client.SoftSerial;
                    long Serial2 = Client.LkSerial;
                        if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(Serial1, Serial2.ToString(), AccountingPackage.General, 0, 0, DateTime.Now)) == Client.SpecialActiveCode)
                        {
                            SpecialResult = true;
                            ret.value = true;
                            return ret;
                        }
                    }
                    // Connect failed or the code differed: the client serials are stored and false
                    // is cached.
                    _ClientlkSerial = Client.LkSerial;
                    _SoftwareSerial_Accounting = Client.SoftSerial;
                    SpecialResult = false;
                    ret.value = false;
                    return ret;
                }
                var softwareSerialAccountingRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                ret.AddReturnedValue(softwareSerialAccountingRes);
                string x = Text.RemoveNoNumbers(softwareSerialAccountingRes.value, "").Trim();
                long Serial3 = JALLEDEX.LK.GetSerialNumber(Package.Special);
            string y = Text.RemoveNoNumbers(Serial3.ToString(), "").Trim();
                string code1 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(x, y, AccountingPackage.General, 0, 0, DateTime.Now));
                var getActivationCodeRes = CLSActivation.GetSpecialActivationCode();
                ret.AddReturnedValue(getActivationCodeRes);
                string getActivationCode = getActivationCodeRes.value;
                // A stored code equal to the one built from the Special lock serial caches true,
                // with no days check.
                if (getActivationCode == code1)
                {
                    SpecialResult = true;
                    ret.value = true;
                    return ret;
                }
                // The stored code is blanked; in demo mode the Special lock serial is overwritten
                // with a fixed number.
                ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(""));
                var demoRes = Demo.IsDemo(owner, Package.Special);
                ret.AddReturnedValue(demoRes);
                if (demoRes.value)
                {
                    ret.AddReturnedValue(JALLEDEX.LK.SetSerialNumber(1234567890, Package.Special));
                }
                SoftwareSerialManager._SoftwareSerial_Accounting = "";
                var getActivationCode2Res = CLSActivation.GetSpecialActivationCode();
                ret.AddReturnedValue(getActivationCode2Res);
                string getActivationCode2 = getActivationCode2Res.value;
                // Only an exactly empty string counts here; a null value goes on to the comparison
                // below.
                if (getActivationCode2 == "")
                {
                    SpecialResult = false;
                    ret.value = false;
                    return ret;
                }
                // Second candidate: the same Special code, but built from the Accounting package's
                // lock serial digits.
                var y2Res = JALLEDEX.LK.GetSerialNumber(Package.Accounting);
                string y2 = Text.RemoveNoNumbers(y2Res.ToString(), "").Trim();
                string code2 = ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(x, y2, AccountingPackage.General, 0, 0, DateTime.Now));
                if (getActivationCode2 == code2)
                {
                    SpecialResult = true;
                    ret.value = true;
                    return ret;
                }
                // The form is shown modally over owner. After OK, the stored code must equal code2
                // (the Accounting lock variant) and the days must be valid.
                var result = ((System.Windows.Forms.Form)owner.NewFrmActivation(contextGuid, Package.Special)).ShowDialog((System.Windows.Forms.IWin32Window)((System.Windows.Forms.Form)owner));
               
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    var checkDaysRes = checkDays(Package.Special);
                    ret.AddReturnedValue(checkDaysRes);
                    var getActivationCode3Res = CLSActivation.GetSpecialActivationCode();
                    ret.AddReturnedValue(getActivationCode3Res);
                    if (getActivationCode3Res.value == code2 && checkDaysRes.value)
                    {
                        SpecialResult = true;
                        ret.value = true;
                        return ret;
                    }
                    ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(""));
                    RunProcess((y + x));
                    SpecialResult = false;
                    ret.value = false;
                    return ret;
                }
                // Cancelled form: the code is cleared, the extend page opens for Special lock
                // digits followed by accounting digits, and false is cached.
                ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(""));
                RunProcess((y + x));
                SpecialResult = false;
                ret.value = false;
                return ret;
            }
            catch (Exception ex)
            {
                // The exception is added to ret twice and logged once. The method then returns
                // false without caching.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            ret.value = false;
            return ret;
        }
        /// <summary>
        /// Reads the package's registry JSON and returns the client net number found in it. The raw
        /// JSON stands as the value until parsing succeeds, and any exception yields an empty
        /// string.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetClientNumber(Package package)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                RegistryObject regObject = new RegistryObject();
                var readRegRes = RegistryObject.ReadRegistryKey(package);
                ret.value = readRegRes.value;
                ret.AddReturnedValue( readRegRes);
                // If FromJson or GetClientNetNumber throws, the catch replaces the raw JSON value
                // with an empty string.
                string clientNo = RegistryObject.FromJson(readRegRes.value).GetClientNetNumber();
                ret.value = clientNo;
            }
            catch (Exception ex)
            {
                ret.value ="";
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Reads the registry JSON and casts its software type to HozoorPackage.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<HozoorPackage> GetHozoorType(Package package)
        {
            ReturnedSaveFuncInfoWithValue<HozoorPackage> ret = new ReturnedSaveFuncInfoWithValue<HozoorPackage>();
            try
            {
                var readRegistryKeyRes = RegistryObject.ReadRegistryKey(package);
                ret.AddReturnedValue(readRegistryKeyRes);
                RegistryObject regObject = RegistryObject.FromJson(readRegistryKeyRes.value);
                // ParseToInt with fallback 0, so a value that fails to parse maps to the enum's 0
                // member. Any exception gives NotSpecified.
                ret.value = (HozoorPackage)Utilities.ParseToInt(regObject.GetSoftwareType(), 0);
            }
            catch (Exception ex)
            {
                ret.value = HozoorPackage.NotSpecified;
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Same steps as GetHozoorType, cast to AccountingPackage instead; the catch returns
        /// General.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<AccountingPackage> GetAccountingType(Package package)
        {
            ReturnedSaveFuncInfoWithValue<AccountingPackage> ret = new ReturnedSaveFuncInfoWithValue<AccountingPackage>();
            try
            {
                var readRegistryKeyRes = RegistryObject.ReadRegistryKey(package);
                ret.AddReturnedValue(readRegistryKeyRes);
                RegistryObject regObject = RegistryObject.FromJson(readRegistryKeyRes.value);
                ret.value = (AccountingPackage)Utilities.ParseToInt(regObject.GetSoftwareType(), 0);
                
            }
            catch (Exception ex)
            {
                ret.value = AccountingPackage.General;
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Prefers the lock serial captured from a network client. While that is 0, the result
        /// object from CLSActivation.GetLKSerial is returned unchanged.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<long> GetLKSerial(Package package)
        {
            ReturnedSaveFuncInfoWithValue<long> ret = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                if (_ClientlkSerial != 0)
                {
                    ret.value = _ClientlkSerial;
                    return ret;
                }
                else
                {
                    return CLSActivation.GetLKSerial(package);
                }
            }
            catch (Exception ex)
            {
                ret.value = 0;
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Derives a ten-character string from two numeric serials. Any exception is logged and
        /// gives an empty string.
        /// </summary>
        public static string ResetDataBasePass(string LK_Serial, string SoftSerial)
        {
            try
            {
                string strPass = "  ";
                // Conversion.Val reads the leading numeric part of each string, so trailing
                // non-digit text is ignored.
                var lkSerialValue = Conversion.Val(LK_Serial);
                var softSerialValue = Conversion.Val(SoftSerial);
                // Worked example: lock 100000000000 and software 5 give 200000000000 + 50 − 0.024
                // = 200000000049.976. Rounding gives 200000000050, minus 4000 gives 199999996050,
                // and the first ten characters are "1999999960". A result with fewer than ten
                // characters makes Substring throw, which ends in the catch.
                strPass = Convert.ToString(Math.Round(lkSerialValue * 2 + 10 * softSerialValue - 0.024) - 4000).Substring(0, 10);
                if (strPass.Length < 10)
                {
                    for (; strPass.Length == 10; strPass += "1")
                    {
                    }
                }
                return strPass;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return "";
        }
        /// <summary>
        /// Returns the software serial captured from a network client when one exists; otherwise
        /// SoftwareSerialManager's value with its status. Errors give an empty string.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Accounting()
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                if (!string.IsNullOrEmpty(_SoftwareSerial_Accounting))
                {
                    ret.value = _SoftwareSerial_Accounting;
                    return ret;
                }
                else
                {
                    var getSoftwareSerialHesabdariRes = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                    ret.AddReturnedValue(getSoftwareSerialHesabdariRes);
                    ret.value = getSoftwareSerialHesabdariRes.value;
                }
            }
            catch (Exception ex)
            {
                ret.value = "";
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// The Hozor counterpart: the cached network serial first, then
        /// SoftwareSerialManager.GetSoftwareSerial_Hozor.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Hozor()
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                if (!string.IsNullOrEmpty(_softwareSerial_Hozor))
                {
                    ret.value = _softwareSerial_Hozor;
                    return ret;
                }
                else
                {
                    var getSoftwareSerial_HozorRes = SoftwareSerialManager.GetSoftwareSerial_Hozor();
                    ret.AddReturnedValue(getSoftwareSerial_HozorRes);
                    ret.value = getSoftwareSerial_HozorRes.value;
                }
            }
            catch (Exception ex)
            {
                ret.value = "";
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// The Scale counterpart: the cached network serial first, then
        /// SoftwareSerialManager.GetSoftwareSerial_Scale.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GrtSoftwareSerial_Scale()
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                if (!string.IsNullOrEmpty(_softwareSerial_Scalel))
                {
                    ret.value = _softwareSerial_Scalel;
                    return ret;
                }
                else
                {
                    var getSoftwareSerial_HozorRes = SoftwareSerialManager.GetSoftwareSerial_Scale();
                    ret.AddReturnedValue(getSoftwareSerial_HozorRes);
                    ret.value = getSoftwareSerial_HozorRes.value;
                }
            }
            catch (Exception ex)
            {
                ret.value = "";
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// True while the activation period is still running: the remaining-days count is
        /// non-negative and no more days have passed since the activation date than it allows.
        /// Callers test this alongside the code comparison.
        /// </summary>
        static private ReturnedSaveFuncInfoWithValue<bool> checkDays(Package package)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            int line = 0;
            try
            {
                line = 1;
                var getNumberOfDaysRes = CLSActivation.GetNumberOfDays(package);
                ret.AddReturnedValue(getNumberOfDaysRes);
                short remainDays = getNumberOfDaysRes.value;
                line = 3;
                line = 4;
                // A negative count fails at once, without opening the extend page.
                if (remainDays < 0)
                {
                    ret.value = false;
                    return ret;
                }
                line = 10;
                line = 27;
                var getActiveDateRes = CLSActivation.GetActiveDate(package);
                ret.AddReturnedValue(getActiveDateRes);
                DateTime getActiveDate = getActiveDateRes.value;
                // The day difference is counted from the stored activation date to now, using
                // Microsoft.VisualBasic.DateAndTime.DateDiff with Sunday and Jan 1 as the week
                // settings.
                var elapsedDays = DateAndTime.DateDiff(DateInterval.Day, getActiveDate, DateAndTime.Now, Constants.vbSunday, Constants.vbFirstJan1);

                line = 28;
                // Example: with 30 days allowed, an activation 31 days ago fails and one 30 days
                // ago passes, because only a strictly larger difference fails.
                if (elapsedDays > remainDays)
                {
                    line = 29;
                    var getSoftwareSerialRes = SoftwareSerialManager.GetSoftwareSerial_Scale();
                    ret.AddReturnedValue(getSoftwareSerialRes);
                    string getSoftwareSerial = getSoftwareSerialRes.value;
                    // An expired period opens the extend page for this package's lock serial
                    // followed by the Scale software serial, trimmed. Non-digit text makes
                    // RunProcess throw, and the catch then returns false.
                    RunProcess(string.Format("{0}{1}", JALLEDEX.LK.GetSerialNumber(package), getSoftwareSerial).Trim());
                    line = 30;
                    ret.value = false;
                    return ret;
                }
                line = 35;
                ret.value = true;
            }
            catch (Exception ex)
            {
                ret.value = false;
                ret.AddReturnedValue(ex);
                // The log text calls GetNumberOfDays and GetActiveDate again to record their
                // results next to the breadcrumb.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//number of days =  {CLSActivation.GetNumberOfDays(package)}" + "active date = " + CLSActivation.GetActiveDate(package));
            }
            return ret;
        }
        /// <summary>
        /// Instance wrapper that stops the TCP server the static checks start, logging any
        /// exception instead of throwing.
        /// </summary>
        public void StopServer()
        {
            try
            {
                ServerTCP.StopServer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Calls WriteRegistryKey with an empty string and the package's enum name.
        /// </summary>
        public void ResetClientListByType(Package Package)
        {
            RegistryObject.WriteRegistryKey("", Package.ToString());
        }
        /// <summary>
        /// Returns the Persian display label for a package, with its surrounding spaces as part of
        /// the text. Scale and Vafi return the same label. Packages outside this switch get an
        /// empty string.
        /// </summary>
        public static string GetPackageName(Package packageName)
        {
            try
            {
                switch (packageName)
                {
                    case Package.Accounting:
                        {
                            return "حسابداری  ";
                        }
                    case Package.BarCode:
                        {
                            return " بارکد ";
                        }
                    case Package.Scale:
                        {
                            return " ترازو ";
                        }
                    case Package.CallerId:
                        {
                            return "کالر آی دی   ";
                        }
                    case Package.HoghoghVaDastmozd:
                        {
                            return "  حقوق و دستمزد ";
                        }
                    case Package.Sandogh:
                        {
                            return "  حسابداری ";
                        }
                    case Package.Tolid:
                        {
                            return " تولید ";
                        }
                    case Package.Vafi:
                        {
                            return " ترازو ";
                        }
                    case Package.Hozoor:
                        {
                            return "حضور و غیاب   ";
                        }
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
            return "";

        }
        /// <summary>
        /// Opens the brand sites in the browser, as the licence checks do before the trial; where none can be
        /// opened (no browser on this machine) the failure is logged, as RunProcess does, and the check goes on.
        /// </summary>
        private static void OpenBrandSites()
        {
            // Each URL is tried on its own, so a failure for one is logged and the others are
            // still opened.
            foreach (var url in new[] { TextBrandResourceManagement.Url1, TextBrandResourceManagement.Url2, TextBrandResourceManagement.Url3 })
            {
                try
                {
                    Process.Start("http://" + url);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Opens the CRM extend page for the given digit string. Callers pass lock digits followed
        /// by software digits.
        /// </summary>
        public static void RunProcess(string lkSerial)
        {
            // These checks sit outside the try, so the ArgumentException reaches the caller. Every
            // call here is inside a try that catches it.
            if (string.IsNullOrEmpty(lkSerial))
                throw new ArgumentException("Lk serial is null or empty!");

            // Any character that RemoveNoNumbers strips makes the two strings differ, so only
            // input it leaves unchanged gets through.
            if ((Text.RemoveNoNumbers(lkSerial, "") != lkSerial))
                throw new ArgumentException("Lk serial contains invalid characters! " + lkSerial);

            try
            {
                // Process.Start is given the CRM base URL plus /extend/code/ and the digits; a
                // failure to start is logged and not rethrown.
                Process.Start(TextBrandResourceManagement.CRMBaseURL + "/extend/code/" + lkSerial);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
