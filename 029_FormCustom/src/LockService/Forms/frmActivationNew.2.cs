/*
 * Drives a license activation dialog for several product packages. The constructor records the
 * package and one of two package-class objects. On Load the form fetches lock information and
 * shows a code built from the lock serial and the software serial with dashes removed. For some
 * packages it then offers online activation through TryToActivateAsync under a three-minute
 * cancellation token. Otherwise the user types an activation code, and BTNOK_Click checks it
 * through the lock services and runs the package-specific activation on an ActivationPackage.
 * Results travel in ReturnedSaveFuncInfo objects, whose error and information flags decide which
 * messages appear and which DialogResult the form closes with.
 */
using EntityCache.Services;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.LockService.Forms
{
    public partial class frmActivationNew : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so that repeated Dispose calls, including the one from
        /// FormClosed, return at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Source for the online activation attempt started in Load; Dispose cancels it so a
        /// pending request stops when the form goes away.
        /// </summary>
        private CancellationTokenSource _tryToActivateToken;
        /// <summary>
        /// True as soon as this class's Dispose has begun, even before the base form finishes, so
        /// TryToActivateAsync skips its message box on a closing form.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Set in Load from the package class with every dash removed; it forms the tail of the
        /// LBLCode text and is sent with each activation call.
        /// </summary>
        public string SoftwareSerial { get; private set; }
        /// <summary>
        /// Reads the running executable's file version and filters it through RemoveNoNumbers. It
        /// then right-pads the result with '0' to at least four characters and keeps the first
        /// four; for example a filtered "21" becomes "2100" and "12345" becomes "1234".
        /// </summary>
        private static string VersionAccounting
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion, "");
                while (ver.Length < 4) ver += "0";
                return ver.Substring(0, 4);
            }
        }
        /// <summary>
        /// Computed the same way as VersionAccounting; TryToActivateAsync passes it for packages
        /// other than Account and Hozoor.
        /// </summary>
        private static string VersionScale
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion, "");
                while (ver.Length < 4) ver += "0";
                return ver.Substring(0, 4);
            }
        }
        /// <summary>
        /// Computed the same way as VersionAccounting; used for Hozoor activation and for the
        /// Hozoor software serial lookup in Load.
        /// </summary>
        private static string VersionHozor
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion, "");
                while (ver.Length < 4) ver += "0";
                return ver.Substring(0, 4);
            }
        }
        /// <summary>
        /// Prefers the accounting package class and falls back to the attendance one, so at least
        /// one of them must be non-null before this is read, or it throws.
        /// </summary>
        public long LkSerial
        {
            get
            {
                if (PackageClass != null)
                    return PackageClass.LkSerial;
                else
                    return PackageClassAtt.LkSerial;
            }
        }
        public Package Package { get; private set; }
        public AttendancePackageClass PackageClassAtt { get; private set; }
        public AccountingPackageClass PackageClass { get; private set; }
        public LockInformation LockInformation { get; private set; }
        public bool IsDemo { get; private set; }
        /// <summary>
        /// Runs its body once: it cancels and drops the activation token before disposing
        /// components and the base form. Exceptions are logged and swallowed, so a failing dispose
        /// does not escape the FormClosed handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _tryToActivateToken?.Cancel();
                _tryToActivateToken?.Dispose();
                _tryToActivateToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
        /// <summary>
        /// Online activation for lock serial lk and software serial soft. Errors and information
        /// pile up in the returned object and the finally block shows them, so callers only need to
        /// check HasError.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TryToActivateAsync(long lk,string soft, bool ignoreHttpExceptions, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Zero means no lock serial was found; this return still passes through finally,
                // so the error is shown to the user.
                if (lk == 0)
                {
                    return ret.AddError(PacketParser.Utilities.GetTranslate("سریال قفل تشخیص داده نشد."));
                }
                Utilities.CheckVisibility(this);
                var lockClientSetting = await LockClientSetting.GetSettingAsync();
                // The client setting is written only when the stored serial differs, so an
                // unchanged serial causes no save.
                if (lockClientSetting.LkSerial != lk)
                {
                    lockClientSetting.LkSerial = lk;
                    await LockClientSetting.SetSettingAsync(lockClientSetting);
                }
                var response = await LkClient.GetLkAsync(lk, ignoreHttpExceptions, token);
                ret.AddReturnedValue(response);

                var departmentLk = response?.value;
                // A null response, a null value or an empty TafsilGuid all count as a failed
                // server connection and stop before any activation call.
                if ((departmentLk?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    ret.AddError(PacketParser.Utilities.GetTranslate("خطا در برقراری ارتباط با سرور"));
                    return ret;
                }

                ReturnedSaveFuncInfoWithValue<ActivationPackage> obj;
                // Package picks the version string; any package other than Account and Hozoor
                // takes VersionScale.
                if (Package == Package.Account)
                    obj = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionAccounting, PackageClass, lk, Package, soft, ignoreHttpExceptions, token); 
                else if (Package == Package.Hozoor)
                    obj = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionHozor, PackageClass, lk, Package, soft, ignoreHttpExceptions, token); 
                else
                    obj = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionScale, PackageClass, lk, Package, soft, ignoreHttpExceptions, token);
                var data = new PacketParser.DepartmentApiModel.LkActivationCodeModel
                {
                    LkSerial = lk,
                    SerialSoft = soft
                };
                string kcUserName = "";
                // Hozoor goes to HoghoghVaDastmozdActivationAsync and every other package to
                // AccountingActivationAsync, each with a model holding lk and soft.
                if (Package == Package.Hozoor)
                    ret.AddReturnedValue(await obj.value.HoghoghVaDastmozdActivationAsync(data, kcUserName, token));
                else
                    ret.AddReturnedValue(await obj.value.AccountingActivationAsync(data, kcUserName, null, token));
            }
            catch (WebException exp)
            {
                // Network failures are only recorded in ret; the finally block reports them
                // without the extra message box that the generic catch opens.
                ret.AddReturnedValue(exp);
            }
            catch (HttpListenerException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (Exception exp)
            {
                // Unexpected exceptions are logged and, while the form is still alive, shown in a
                // right-aligned box together with any errors collected so far.
                WebErrorLog.Instance.StartLog(exp, "");
                if(!IsDisposed)
                    MessageBox.Show(this, $"{exp.Message}{Environment.NewLine}{ret.GetErrorMessage()}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Errors and information are checked separately, so a result that has both is
                // shown twice.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                }
                if (ret.HasInformation)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                }
            }
            return ret;
        }

        /// <summary>
        /// Accounting-side constructor; a null cls forces the Hozoor package. In demo mode the
        /// passed object's LkSerial is overwritten with 1234567890, so the caller's instance
        /// changes too. Exceptions are only logged, which can leave the form partly set up.
        /// </summary>
        public frmActivationNew(string contextGuid, AccountingPackageClass cls, Package package, bool isDemo) : base(contextGuid)
        {
            if (cls == null)
                package = Package.Hozoor;

            try
            {
                // This call is required by the designer.
                InitializeComponent();
                Package = package;
                PackageClass = cls;
                IsDemo = isDemo;
                if (isDemo)
                {
                    cls.LkSerial = 1234567890;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
        /// <summary>
        /// Attendance-side constructor. The serial override follows cls.IsDemo, while the IsDemo
        /// property takes the isDemo argument, so the two can differ.
        /// </summary>
        public frmActivationNew(string contextGuid, AttendancePackageClass cls, Package package, bool isDemo) : base(contextGuid)
        {
            try
            {
                // This call is required by the designer.
                InitializeComponent();
                Package = package;
                PackageClassAtt = cls;
                IsDemo = isDemo;
                if (cls.IsDemo)
                {
                    cls.LkSerial = 1234567890;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
        /// <summary>
        /// Enter in the code box acts as a press of the confirm button.
        /// </summary>
        public void TXTActive_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    BTNOK.PerformClick();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
        /// <summary>
        /// Escape closes the dialog with Cancel.
        /// </summary>
        public void FRMActivation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape) return;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
        /// <summary>
        /// An async void handler: the awaits let the form paint while the lock services answer, and
        /// exceptions are caught here because nothing awaits the handler.
        /// </summary>
        public async void FRMActivation_Load(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var lockInforamtionValue = await LockApiCollectionWithHealth.Instance.LkEnvironmentService.GetLockInformationAsync(Package);
                LockInformation = lockInforamtionValue.value;
                // Hozoor and Attandance2 read their serial from the attendance package class, and
                // Attandance and Account from the accounting one. Any other package closes the
                // dialog with Cancel at once.
                switch (Package)
                {
                    case Package.Hozoor:
                    case Package.Attandance2:
                        // This result only joins ret; SoftwareSerial itself comes from
                        // PackageClassAtt.
                        var softVal = await LockApiCollectionWithHealth.Instance.SoftwareSerialService.GetSoftwareSerial_HozorAsync(VersionHozor);
                        ret.AddReturnedValue(softVal);
                        // Dashes are removed, so "AB12-CD34" becomes "AB12CD34".
                        SoftwareSerial = PackageClassAtt.SoftwareSerialHozor?.Replace("-", "");
                        if (Package == Package.Hozoor)
                            Text = PacketParser.Utilities.GetTranslate("فعال سازی سیستم حقوق و دستمزد");
                        else
                            Text = PacketParser.Utilities.GetTranslate("تمدید نسخه آزمایشی سیستم حضورغیاب");
                        break;
                    case Package.Attandance:
                    case Package.Account:
                        SoftwareSerial = PackageClass.SoftwareSerial?.Replace("-", "");
                        if (Package == Package.Attandance)
                            Text = PacketParser.Utilities.GetTranslate("تمدید نسخه آزمایشی نرم افزار حسابداری");
                        else
                            Text = PacketParser.Utilities.GetTranslate("فعال سازی نرم افزارحسابداری ");
                        break;
                    default:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                }
                // The displayed code is the lock serial's digits followed by the software serial;
                // with serial 5551234 and "AB12CD34" it reads "5551234AB12CD34". The fixed serial
                // 1234567890 is written as that literal.
                if (Package == Package.Free && (string.IsNullOrEmpty(LkSerial.ToString()) || LkSerial == 1234567890))
                {
                    LBLCode.Text = "1234567890" + SoftwareSerial;
                }
                else if (LkSerial == 1234567890)
                {
                    LBLCode.Text = "1234567890" + SoftwareSerial;
                }
                else
                {
                    LBLCode.Text = LkSerial.ToString() + SoftwareSerial;
                }
                // Of the packages that get past the switch, only Hozoor and Account are offered
                // online activation; the others wait for a typed code.
                if (Package != Package.Attandance && Package != Package.Attandance2 && Package != Package.Scale)
                {
                    // Answering No leaves the dialog open for manual entry.
                    if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate(" مایل به فعال سازی اتوماتیک نرم افزار از طریق اینترنت هستید؟ "), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
                        return;
                    BTNOK.Enabled = false;
                    // Any earlier attempt is cancelled before a new source replaces it.
                    _tryToActivateToken?.Cancel();
                    // The timeout is 180000 ms, so the online attempt is cancelled after three
                    // minutes.
                    _tryToActivateToken = new CancellationTokenSource(180000);
                    var token = _tryToActivateToken.Token;
                    ret.AddReturnedValue(await TryToActivateAsync(LkSerial, SoftwareSerial, false, token));

                    // Success closes with OK and failure closes with No, so a caller can tell a
                    // failed online attempt from a user cancel.
                    if (!ret.HasError)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        DialogResult = DialogResult.No;
                        Close();
                        return;
                    }
                }
                // Reached when online activation was not offered; it re-enables the button for
                // manual entry.
                BTNOK.Enabled = true;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
                ret.AddReturnedValue(exp);
            }

        }

        /// <summary>
        /// Checks the typed code. The text goes to SetRemoveDaysAsync and the lock serial is stored
        /// through SetLkSerialAsync. The ActivationPackage is then built with VersionAccounting,
        /// and the package chooses the activation call. The finally block decides how the form
        /// closes.
        /// </summary>
        public async void BTNOK_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                BTNOK.Enabled = false;
                var activationCode = await LockApiCollectionWithHealth.Instance.CheckActivationService.SetRemoveDaysAsync(TXTActive.Text,Package);
                ret.AddReturnedValue(activationCode);
                ret.AddReturnedValue(await LockApiCollectionWithHealth.Instance.CheckActivationService.SetLkSerialAsync(VersionAccounting, Package, LkSerial, IsDemo));
                var obj = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionAccounting, PackageClass, LkSerial, Package, SoftwareSerial);
                // For Account, a level other than Free opens the package picker, and only its OK
                // result leads to AccountingActivationAsync with the chosen packages. A Free level
                // means the code was rejected.
                if (Package == Package.Account)
                {
                    var levelResult =await LockApiCollectionWithHealth.Instance.CheckActivationService.GetApplicationTypeAsync(SoftwareSerial, LkSerial.ToString(), activationCode.value);
                    ret.AddReturnedValue(levelResult);
                    if (levelResult.value != Level_Accounting.Free)
                    {
                        var frm = new frmActivationPackages(ContextGuid);
                        Utilities.CheckVisibility(this);
                        // Returning here still runs finally, which re-enables the button and
                        // reports anything collected.
                        if (await frm.ShowAsync(this) !=DialogResult.OK)
                            return;
                        ret.AddReturnedValue(await obj.value.AccountingActivationAsync(null, activationCode.value, frm.Packages));
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کد فعال سازی وارد شده معتبر نمیباشد . "),"خطا");
                    }
                }
                else if (Package == Package.Hozoor)
                {
                    // For Hozoor, a Free level means the code was rejected; otherwise payroll
                    // activation runs with the returned code.
                    var hozorValue = await LockApiCollectionWithHealth.Instance.CheckActivationService.GetHozorTypeAsync(SoftwareSerial, LkSerial.ToString(), activationCode.value,false);
                    if (hozorValue.value == LevelHozor.Free)
                    {
                        await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کد فعال سازی وارد شده معتبر نمیباشد . "), "خطا");
                        return;
                    }
                    ret.AddReturnedValue(await obj.value.HoghoghVaDastmozdActivationAsync(null, activationCode.value));
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else if (Package == Package.Attandance)
                {
                    // These packages get only the digits of the typed text plus the
                    // LockInformation fetched in Load. The form stays open unless finally finds an
                    // error or information to report.
                    ret.AddReturnedValue(await obj.value.TamdideAccountingActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation));
                }
                else if (Package == Package.Attandance2)
                {
                    ret.AddReturnedValue(await obj.value.TamdideHozorActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation));
                }
                else if (Package == Package.Scale)
                {
                    ret.AddReturnedValue(await obj.value.TamdideScaleActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation));
                }
                else
                {
                    // For any other package the code is rejected, and RunProcess gets the lock
                    // serial's digits followed by the software serial, the same text LBLCode shows
                    // for a non-demo serial.
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کد فعال سازی وارد شده معتبر نمیباشد"),"خطا");
                    LockServiceContainter.RunProcess(LkSerial + SoftwareSerial);
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Re-enabled on every path, including the early returns above.
                BTNOK.Enabled = true;
                // An error closes the form with Cancel, and information alone closes it with OK;
                // when neither flag is set the dialog stays open.
                if (ret.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else if (ret.HasInformation)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Blink phase; true means the next tick applies red and dark blue.
        /// </summary>
        private bool timer1_Tick_x = true;
        /// <summary>
        /// The designer enables Timer1 at 1000 ms, so each tick swaps the two labels' colours and a
        /// full cycle takes two seconds.
        /// </summary>
        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (timer1_Tick_x)
                {
                    timer1_Tick_x = false;
                    LBLCode.ForeColor = System.Drawing.Color.Red;
                    LBLSamane.ForeColor = System.Drawing.Color.DarkBlue;
                }
                else
                {
                    timer1_Tick_x = true;
                    LBLCode.ForeColor = System.Drawing.Color.DarkRed;
                    LBLSamane.ForeColor = System.Drawing.Color.Blue;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }

        /// <summary>
        /// Clicking the displayed code copies it to the clipboard for pasting elsewhere.
        /// </summary>
        public void LBLCode_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(LBLCode.Text);
        }

        /// <summary>
        /// Stops the timer before disposing so that no tick touches the labels afterwards; the
        /// _isDisposed guard makes later Dispose calls return at once.
        /// </summary>
        public void FRMActivation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Timer1.Enabled = false;
            Dispose(true);
        }
        /// <summary>
        /// Appends the displayed code to a fixed web address; UseShellExecute is needed for .NET to
        /// open an address in the default browser.
        /// </summary>
        private void btnActiveBySite_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo { FileName = "https://crm.pelvolor.example/extend/code/" + LBLCode.Text, UseShellExecute = true });
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// A visual hint only: the accept image shows for exactly 14 or 16 characters and the stop
        /// image otherwise, so 15 characters shows stop. The confirm button is not affected.
        /// </summary>
        public void TXTActive_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Pbox_ActivationCode.Visible = true;

                if (TXTActive.Text.Length != 14 && TXTActive.Text.Length != 16)
                {
                    Pbox_ActivationCode.Image = Properties.Resources.stop;
                }
                else
                {
                    Pbox_ActivationCode.Image = Properties.Resources.accept;

                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
            }
        }
    }
}
