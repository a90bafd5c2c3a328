/*
 * Runs a WinForms dialog that activates a licensed package from a lock serial and a software
 * serial. On load it reads the lock information and gets the software serial from the attendance
 * serial manager or from the accounting package class, depending on Package, then shows the two
 * serials joined as one code. For LkServices and Anbar it offers online activation through
 * TryToActivate and closes with OK or No. Otherwise the user types a code, and BTNOK_Click sends
 * it to the ActivationPackage method for that package, shows the collected ReturnedSaveFuncInfo
 * and closes. Load creates a cancellation token source that Dispose cancels, and a timer makes the
 * code labels blink.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.LockService;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using Serilog;
using Timer = System.Windows.Forms.Timer;
using ContentAlignment = System.Drawing.ContentAlignment;
using ObdaDexInstances = EntityCache.Services.ObdaDexInstances;

namespace FormCustom.LockService.Forms
{
    /// <summary>
    /// The context guid passed to the base constructor comes back as ContextGuid, which both
    /// activation paths give to ActivationPackage.GetFactoryAsync and to the package picker form.
    /// </summary>
    public class frmActivationNew : LkUiFactory
    {
        internal Label Label3;
        internal TextBox TXTActive;
        internal Button BTNOK;
        internal GroupBox GroupBox1;
        internal Label Label4;
        internal Label Label9;
        internal Label Label12;
        internal Label Label10;
        internal Label LBLSamane;
        internal Label LBLCode;
        internal Timer Timer1;
        internal PictureBox Pbox_ActivationCode;
        private IContainer components;
        internal Button btnActiveBySite;
        internal Panel Panel4;

        /// <summary>
        /// This flag is set before any cleanup, so a second Dispose call returns at once;
        /// FormClosed calls Dispose(true) and the framework may dispose the form again later.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Hides the base IsDisposed and ORs in the local flag, so it reads true as soon as this
        /// class starts disposing; TryToActivate checks it before showing a message box on this
        /// form.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Set only in FRMActivation_Load, with hyphens removed; it stays null if the source serial
        /// is null.
        /// </summary>
        public string SoftwareSerial { get; private set; }

        /// <summary>
        /// Filters the running executable's file version through RemoveNoNumbers, pads it on the
        /// right with '0' to at least four characters and keeps the first four; a filtered "32"
        /// becomes "3200", and a filtered "11050" becomes "1105".
        /// </summary>
        private static string VersionAccounting
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(
                    FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory,
                        Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
                while (ver.Length < 4)
                    ver = ver + "0";
                return ver.Substring(0, 4);
            }
        }

        /// <summary>
        /// Computed the same way as VersionAccounting; TryToActivate passes it for any package
        /// other than Anbar and LkServices.
        /// </summary>
        private static string VersionScale
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(
                    FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory,
                        Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
                while (ver.Length < 4)
                    ver = ver + "0";
                return ver.Substring(0, 4);
            }
        }

        /// <summary>
        /// Computed the same way as VersionAccounting; used for LkServices in TryToActivate and for
        /// the attendance software serial lookup in Load.
        /// </summary>
        private static string VersionHozor
        {
            get
            {
                var ver = PacketParser.Text.RemoveNoNumbers(
                    FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory,
                        Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
                while (ver.Length < 4)
                    ver = ver + "0";
                return ver.Substring(0, 4);
            }
        }

        /// <summary>
        /// Exceptions during cleanup are logged and swallowed, so closing the form never throws
        /// from here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancels before disposing, because Cancel on a disposed CancellationTokenSource
                // throws; any online activation still awaiting the token sees the cancellation.
                _tryToActivateToken?.Cancel();
                _tryToActivateToken?.Dispose();
                // Nulling the field keeps the null-conditional calls here and in Load from
                // touching a disposed source.
                _tryToActivateToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each constructor sets only one package class; the accounting class wins when present,
        /// otherwise the attendance class is read, and with neither set the access throws
        /// NullReferenceException.
        /// </summary>
        public long LkSerial => PackageClass is not null ? PackageClass.LkSerial : PackageClassAtt.LkSerial;
        public Package Package { get; private set; }
        public AttendancePackageClass PackageClassAtt { get; private set; }
        public AccountingPackageClass PackageClass { get; private set; }
        public LockInformation LockInformation { get; private set; }
        public bool IsDemo { get; private set; }
        /// <summary>
        /// Created in Load with a 60-second timeout for online activation and cancelled by Dispose.
        /// </summary>
        private CancellationTokenSource _tryToActivateToken;

        /// <summary>
        /// Does online activation and collects every error, exception and returned value into one
        /// ReturnedSaveFuncInfo. The finally block shows that result on this form on every exit,
        /// including early returns, so callers only need to read HasError.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TryToActivate(long lk, string soft, bool ignoreHttpExceptions,
            CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A zero serial means no lock was detected; the early return still passes through
                // finally, so the error is shown.
                if (lk == 0)
                    return ret.AddError("سریال قفل تشخیص داده نشد.");


                Utilities.CheckVisibility(this);
                // The stored setting is written only when the serial differs, which avoids a
                // needless save on repeat activations.
                var setting = LockClientSetting.GetSetting();
                if (setting.LkSerial != lk)
                {
                    setting.LkSerial = lk;
                    await LockClientSetting.SetSettingAsync(setting);
                }

                ReturnedSaveFuncInfoWithValue<ActivationPackage> pkg;
                // Picks the version string by package: accounting version for Anbar, attendance
                // version for LkServices, and scale version for everything else.
                if (Package == Package.Anbar)
                {
                    pkg = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionAccounting, PackageClass, lk,
                        Package, soft, ignoreHttpExceptions);
                }
                else if (Package == Package.LkServices)
                {
                    pkg = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionHozor, PackageClass, lk,
                        Package, soft, ignoreHttpExceptions);
                }
                else
                {
                    pkg = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionScale, PackageClass, lk,
                        Package, soft, ignoreHttpExceptions);
                }

                // A missing response, a missing value or an empty TafsilGuid all count as a failed
                // server connection, and activation stops before any activation call.
                var info = await LkClient.GetLkAsync(lk, ignoreHttpExceptions);
                if ((info?.value?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    ret.AddError("خطا در برقراری ارتباط با سرور");
                    return ret;
                }

                // Identifies the customer to the activation service by the lock serial and the
                // software serial passed in.
                var customer = new LkActivationCodeModel
                {
                    LkSerial = lk,
                    SerialSoft = soft,
                    UserName = "<USERNAME>",
                    Password = "<PASSWORD>"
                };
                var activationCode = "";
                // LkServices uses the payroll activation call; every other package uses accounting
                // activation with a null package list.
                if (Package == Package.LkServices)
                    ret.AddReturnedValue(
                        await pkg.value.HoghoghVaDastmozdActivationAsync(customer, activationCode, token));
                else
                    ret.AddReturnedValue(
                        await pkg.value.AccountingActivationAsync(customer, activationCode, null, token));
            }
            catch (WebException webException)
            {
                // Network exceptions are only recorded here, not logged; the finally block shows
                // them with the other errors.
                ret.AddReturnedValue(webException);
            }
            catch (HttpListenerException httpListenerException)
            {
                ret.AddReturnedValue(httpListenerException);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and, unless the form is already disposing, shown
                // at once in a right-aligned message box before it is added to the result.
                Log.Error(ex, "");
                if (!IsDisposed)
                    MessageBox.Show(this, ex.Message + "\r\n" + ret.GetErrorMessage(), @"خطا", MessageBoxButtons.OK
                    , MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs for every path out of the try, so early error returns are shown too.
                if (ret.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(ret);
                if (ret.HasInformation)
                    await this.ShowReturnedSavedFuncInfoAsync(ret);
            }

            return ret;
        }


        /// <summary>
        /// Accounting entry point; IsDemo is kept for SetLkSerialAsync in BTNOK_Click.
        /// </summary>
        public frmActivationNew(string contextGuid, AccountingPackageClass cls, Package package, bool isDemo) : base(
            contextGuid)
        {
            // A null package class forces LkServices, so Load takes the attendance branch and
            // never reads the null PackageClass.
            if (cls is null)
                package = Package.LkServices;

            // If designer setup fails, the error is logged and the form is still constructed.
            try
            {
                InitializeComponent();
                Package = package;
                PackageClass = cls;
                IsDemo = isDemo;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Attendance entry point; IsDemo keeps its default of false and PackageClass stays null,
        /// so LkSerial is read from this class.
        /// </summary>
        public frmActivationNew(string contextGuid, AttendancePackageClass cls, Package package) : base(contextGuid)
        {
            if (cls is null)
                package = Package.LkServices;

            try
            {
                InitializeComponent();
                Package = package;
                PackageClassAtt = cls;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter in the code box goes through PerformClick, so it runs exactly the same path as
        /// clicking OK.
        /// </summary>
        public void TXTActive_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    BTNOK.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Any key other than Escape is ignored; Escape closes the dialog with Cancel.
        /// </summary>
        public void FRMActivation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// An async void event handler, so every exception is caught here; an escaping exception
        /// would not return to the caller.
        /// </summary>
        public async void FRMActivation_Load(object sender, EventArgs e)
        {
            var ret=new ReturnedSaveFuncInfo();
            try
            {
                var lkInfo =
                    await ObdaDexInstances.Instance.Environment.GetLockInformationAsync(Package,
                        new CancellationToken());
                // Stored for the Tamdide* extension calls in BTNOK_Click.
                LockInformation = lkInfo.value;
                // Only LkServices, Attendance, AccountingBackup and Anbar are handled; any other
                // package closes at once with Cancel.
                switch (Package)
                {
                    case Package.LkServices:
                    case Package.Attendance:
                    {
                        // The attendance serial manager's result is merged into ret, but nothing
                        // here shows ret, so its errors are only kept.
                        var lk = await ObdaDexInstances.Instance.SoftwareSerialManager.GetSoftwareSerial_HozorAsync(VersionHozor,new CancellationToken());
                        ret.AddReturnedValue(lk);
                        SoftwareSerial = lk.value?.Replace("-", string.Empty);
                        Text = Package == Package.LkServices
                            ? "فعال سازی سیستم حقوق و دستمزد"
                            : "تمدید نسخه آزمایشی سیستم حضورغیاب";

                        break;
                    }
                    case Package.AccountingBackup:
                    case Package.Anbar:
                    {
                        // Accounting packages take the software serial from the package class
                        // supplied to the constructor.
                        SoftwareSerial = PackageClass.SoftwareSerial?.Replace("-", string.Empty);
                        Text = Package == Package.AccountingBackup
                            ? "تمدید نسخه آزمایشی نرم افزار حسابداری"
                            : "فعال سازی نرم افزارحسابداری ";

                        break;
                    }
                    default:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                }

                // Every branch gives the lock serial's digits followed by the software serial; for
                // example, lock serial 5551234 and software serial "ABCD" give "5551234ABCD".
                var sn = Package == Package.Accounting &&
                         (string.IsNullOrEmpty(LkSerial.ToString()) || LkSerial == 1234567890)
                    ? "1234567890" + SoftwareSerial
                    : LkSerial == 1234567890
                        ? "1234567890" + SoftwareSerial
                        : LkSerial + SoftwareSerial;
                // This combined code is what LBLCode_Click copies and what btnActiveBySite_Click
                // adds to the site address.
                LBLCode.Text = sn;
                // After the switch, only LkServices and Anbar reach this check, so only they are
                // offered online activation.
                if (!(Package == Package.AccountingBackup) && !(Package == Package.Attendance) &&
                    !(Package == Package.Scale))
                {
                    // Cancels any earlier source before replacing it, so an older online attempt
                    // stops if Load runs again.
                    _tryToActivateToken?.Cancel();
                    // The token cancels itself after 60,000 ms, which limits how long online
                    // activation can run.
                    _tryToActivateToken = new CancellationTokenSource(1000 * 60);
                    var token = _tryToActivateToken.Token;
                    // Answering No returns and leaves the form open for manual code entry.
                    if (MessageBox.Show(this, @" مایل به فعال سازی اتوماتیک نرم افزار از طریق اینترنت هستید؟ ",
                            "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1
                            , MessageBoxOptions.RightAlign) == DialogResult.No)
                        return;

                    // TryToActivate has already shown its messages; its result only decides
                    // whether the dialog closes with OK or No.
                    ret.AddReturnedValue(await TryToActivate(LkSerial, SoftwareSerial, false,token));
                    if (!ret.HasError)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        DialogResult = DialogResult.No;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is added to ret, but ret is not shown from Load, so the log is the
                // only trace.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
        }


        /// <summary>
        /// Like Load, an async void handler that catches everything; the button is disabled for the
        /// whole operation and re-enabled in finally.
        /// </summary>
        public async void BTNOK_Click(object sender, EventArgs e)
        {
            var ret=new ReturnedSaveFuncInfo();
            try
            {
                BTNOK.Enabled = false;

                // The value returned from the typed text serves as the activation code that the
                // per-package branches compare or pass on.
                var activationCode =
                    await ObdaDexInstances.Instance.CheckActivation.SetRemoveDaysAsync(TXTActive.Text,
                        Package, new CancellationToken());
                ret.AddReturnedValue(activationCode);
                ret.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.SetLkSerialAsync(VersionAccounting, Package,
                    LkSerial, IsDemo, new CancellationToken()));
                
                // One factory instance serves every branch below and is built with the accounting
                // version whatever the package.
                var pkg = await ActivationPackage.GetFactoryAsync(ContextGuid, VersionAccounting, PackageClass,
                    LkSerial, Package, SoftwareSerial, false);
                // Anbar: a level other than none opens the package picker, and the chosen packages
                // go to accounting activation; if the picker is not confirmed, the method returns
                // and the finally block still runs.
                if (Package == Package.Anbar)
                {
                    var level1 = await ObdaDexInstances.Instance.CheckActivation.GetApplicationTypeAsync(SoftwareSerial,  LkSerial.ToString(), activationCode.value, new CancellationToken());
                    ret.AddReturnedValue(level1);
                    if (level1.value != Level_Accounting.none)
                    {
                        var frm = new frmActivationPackages(ContextGuid);
                        Utilities.CheckVisibility(this);
                        if (await frm.ShowAsync(this) != DialogResult.OK)
                            return;
                        ret.AddReturnedValue(await pkg.value.AccountingActivationAsync(null, activationCode.value,
                            frm.Packages, new CancellationToken()));
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        await this.ShowErrorAsync("کد فعال سازی وارد شده معتبر نمیباشد . ", @"خطا");
                    }
                }
                else if (Package == Package.LkServices)
                {
                    // LkServices: computes the expected attendance codes for levels 1 through 5
                    // and activates if any of them equals the code; with no match, nothing is
                    // added to ret, so the form stays open.
                    var level1 =
                        await ObdaDexInstances.Instance.ActivationCode.GetAttendanceActivationCodeAsync(1, SoftwareSerial, LkSerial.ToString(),
                            HozoorPackage.Hozoor, 0, 0, DateTime.Now, new CancellationToken());
                    var level2 =
                        await ObdaDexInstances.Instance.ActivationCode.GetAttendanceActivationCodeAsync(2, SoftwareSerial, LkSerial.ToString(),
                            HozoorPackage.Hozoor, 0, 0, DateTime.Now, new CancellationToken());
                    var level3 =
                        await ObdaDexInstances.Instance.ActivationCode.GetAttendanceActivationCodeAsync(3, SoftwareSerial, LkSerial.ToString(),
                            HozoorPackage.Hozoor, 0, 0, DateTime.Now, new CancellationToken());
                    var level4 =
                        await ObdaDexInstances.Instance.ActivationCode.GetAttendanceActivationCodeAsync(4, SoftwareSerial, LkSerial.ToString(),
                            HozoorPackage.Hozoor, 0, 0, DateTime.Now, new CancellationToken());
                    var level5 =
                        await ObdaDexInstances.Instance.ActivationCode.GetAttendanceActivationCodeAsync(5, SoftwareSerial, LkSerial.ToString(),
                            HozoorPackage.Hozoor, 0, 0, DateTime.Now, new CancellationToken());
                    if (level1.value == activationCode.value ||
                        level2.value == activationCode.value ||
                        level3.value == activationCode.value ||
                        level4.value == activationCode.value ||
                        level5.value == activationCode.value)
                    {
                        // Only the digits of the typed text are passed, so separators the user
                        // typed do not matter.
                        await pkg.value.HoghoghVaDastmozdActivationAsync(null, PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), new CancellationToken());
                    }

                }
                else if (Package == Package.AccountingBackup)
                {
                    // The extension branches pass the LockInformation loaded in Load together with
                    // the digits of the typed code.
                    ret.AddReturnedValue(await pkg.value.TamdideAccountingActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation, new CancellationToken()));
                }
                else if (Package == Package.Attendance)
                {
                    ret.AddReturnedValue(await pkg.value.TamdideHozorActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation, new CancellationToken()));
                }
                else if (Package == Package.Scale)
                {
                    ret.AddReturnedValue(await pkg.value.TamdideScaleActivationAsync(PacketParser.Text.RemoveNoNumbers(TXTActive.Text, ""), LockInformation, new CancellationToken()));
                }
                else
                {
                    // Any other package shows an error, starts an external process with the
                    // combined serial string and closes with Cancel.
                    await this.ShowErrorAsync("کد فعال سازی وارد شده معتبر نمیباشد", @"خطا");
                    LockServiceContainter.RunProcess(LkSerial + SoftwareSerial);
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Closes with Cancel when there is an error and with OK when there is information
                // only; with neither, the form stays open for another try.
                BTNOK.Enabled = true;
                if (ret.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(ret);
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else if (ret.HasInformation)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(ret);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }


        /// <summary>
        /// Alternates on each tick to choose which color pair the labels get next.
        /// </summary>
        private bool timer1_Tick_x = true;

        /// <summary>
        /// The timer is enabled in InitializeComponent with a 1000 ms interval, so the two labels
        /// swap color sets every second, a full cycle every two seconds.
        /// </summary>
        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (timer1_Tick_x)
                {
                    timer1_Tick_x = false;
                    LBLCode.ForeColor = Color.Red;
                    LBLSamane.ForeColor = Color.DarkBlue;
                }
                else
                {
                    timer1_Tick_x = true;
                    LBLCode.ForeColor = Color.DarkRed;
                    LBLSamane.ForeColor = Color.Blue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void LBLCode_Click(object sender, EventArgs e)
        {
            // Copies the displayed combined code so the user can paste it into a message or a web
            // form.
            Clipboard.SetText(LBLCode.Text);
        }

        /// <summary>
        /// Stops the blinking timer first, then disposes; the guard in Dispose makes any later
        /// disposal by the framework a no-op.
        /// </summary>
        public void FRMActivation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Timer1.Enabled = false;
            Dispose(true);
        }

        private void btnActiveBySite_Click(object sender, EventArgs e)
        {
            try
            {
                // UseShellExecute lets the system open the address in the default browser; the
                // combined code is added to the end of the path.
                var sInfo = new ProcessStartInfo("https://crm.vendor.example/extend/code/" + this.LBLCode.Text)
                {
                    UseShellExecute = true
                };
                Process.Start(sInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private LinkLabel linkLabel1;

        /// <summary>
        /// The 14-character check only changes the icon; BTNOK_Click does not enforce the length.
        /// </summary>
        public void TXTActive_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Pbox_ActivationCode.Visible = true;
                // Any length other than 14, including an empty box, shows the stop image; exactly
                // 14 shows accept.
                if (this.TXTActive.Text.Length != 14)
                    this.Pbox_ActivationCode.Image = Properties.Resources.stop;
                else
                    this.Pbox_ActivationCode.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the layout and wires the TextChanged, KeyDown, Click, Tick, Load and FormClosed
        /// handlers. The timer is created through the components container, so disposing components
        /// also disposes the timer.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(frmActivationNew));
            this.Label3 = new Label();
            this.TXTActive = new TextBox();
            this.BTNOK = new Button();
            this.GroupBox1 = new GroupBox();
            this.linkLabel1 = new LinkLabel();
            this.btnActiveBySite = new Button();
            this.Pbox_ActivationCode = new PictureBox();
            this.Panel4 = new Panel();
            this.LBLSamane = new Label();
            this.LBLCode = new Label();
            this.Label12 = new Label();
            this.Label4 = new Label();
            this.Label9 = new Label();
            this.Label10 = new Label();
            this.Timer1 = new Timer(this.components);
            this.GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.Pbox_ActivationCode).BeginInit();
            this.Panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label3
            // 
            this.Label3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Label3.AutoSize = true;
            this.Label3.BackColor = Color.Transparent;
            this.Label3.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label3.Location = new System.Drawing.Point(477, 249);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(145, 23);
            this.Label3.TabIndex = 2;
            this.Label3.Text = "کد فعال سازی را وارد کنید :";
            this.Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTActive
            // 
            this.TXTActive.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                     | AnchorStyles.Right)));
            this.TXTActive.Font = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTActive.Location = new System.Drawing.Point(46, 283);
            this.TXTActive.Margin = new Padding(3, 4, 3, 4);
            this.TXTActive.Name = "TXTActive";
            this.TXTActive.Size = new System.Drawing.Size(572, 32);
            this.TXTActive.TabIndex = 0;
            this.TXTActive.TextAlign = HorizontalAlignment.Right;
            this.TXTActive.TextChanged += new System.EventHandler(this.TXTActive_TextChanged);
            this.TXTActive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTActive_KeyDown);
            // 
            // BTNOK
            // 
            this.BTNOK.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                 | AnchorStyles.Right)));
            this.BTNOK.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.BTNOK.Image = (System.Drawing.Image)resources.GetObject("BTNOK.Image");
            this.BTNOK.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNOK.Location = new System.Drawing.Point(16, 386);
            this.BTNOK.Margin = new Padding(3, 5, 3, 5);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new System.Drawing.Size(601, 50);
            this.BTNOK.TabIndex = 6;
            this.BTNOK.TabStop = false;
            this.BTNOK.Text = "تـایید";
            this.BTNOK.UseVisualStyleBackColor = true;
            this.BTNOK.Click += new System.EventHandler(this.BTNOK_Click);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                       | AnchorStyles.Left)
                                                      | AnchorStyles.Right)));
            this.GroupBox1.Controls.Add(this.linkLabel1);
            this.GroupBox1.Controls.Add(this.btnActiveBySite);
            this.GroupBox1.Controls.Add(this.Pbox_ActivationCode);
            this.GroupBox1.Controls.Add(this.Panel4);
            this.GroupBox1.Controls.Add(this.Label3);
            this.GroupBox1.Controls.Add(this.TXTActive);
            this.GroupBox1.Controls.Add(this.Label12);
            this.GroupBox1.Controls.Add(this.Label4);
            this.GroupBox1.Controls.Add(this.Label9);
            this.GroupBox1.Controls.Add(this.Label10);
            this.GroupBox1.Location = new System.Drawing.Point(3, -6);
            this.GroupBox1.Margin = new Padding(3, 4, 3, 4);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Padding = new Padding(3, 4, 3, 4);
            this.GroupBox1.Size = new System.Drawing.Size(631, 383);
            this.GroupBox1.TabIndex = 8;
            this.GroupBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.linkLabel1.Location = new System.Drawing.Point(13, 348);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.RightToLeft = RightToLeft.No;
            this.linkLabel1.Size = new System.Drawing.Size(142, 23);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.vendor.example";
            this.linkLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnActiveBySite
            // 
            this.btnActiveBySite.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                            | AnchorStyles.Right)));
            this.btnActiveBySite.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.btnActiveBySite.ImageAlign = ContentAlignment.MiddleRight;
            this.btnActiveBySite.Location = new System.Drawing.Point(182, 199);
            this.btnActiveBySite.Margin = new Padding(3, 5, 3, 5);
            this.btnActiveBySite.Name = "btnActiveBySite";
            this.btnActiveBySite.Size = new System.Drawing.Size(251, 43);
            this.btnActiveBySite.TabIndex = 15;
            this.btnActiveBySite.TabStop = false;
            this.btnActiveBySite.Text = "دریافت کد فعال سازی از طریق سایت";
            this.btnActiveBySite.UseVisualStyleBackColor = true;
            this.btnActiveBySite.Click += new System.EventHandler(this.btnActiveBySite_Click);
            // 
            // Pbox_ActivationCode
            // 
            this.Pbox_ActivationCode.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.Pbox_ActivationCode.Location = new System.Drawing.Point(13, 283);
            this.Pbox_ActivationCode.Margin = new Padding(3, 4, 3, 4);
            this.Pbox_ActivationCode.Name = "Pbox_ActivationCode";
            this.Pbox_ActivationCode.Size = new System.Drawing.Size(33, 32);
            this.Pbox_ActivationCode.TabIndex = 14;
            this.Pbox_ActivationCode.TabStop = false;
            this.Pbox_ActivationCode.Visible = false;
            // 
            // Panel4
            // 
            this.Panel4.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                  | AnchorStyles.Right)));
            this.Panel4.BorderStyle = BorderStyle.FixedSingle;
            this.Panel4.Controls.Add(this.LBLSamane);
            this.Panel4.Controls.Add(this.LBLCode);
            this.Panel4.Location = new System.Drawing.Point(13, 59);
            this.Panel4.Margin = new Padding(3, 4, 3, 4);
            this.Panel4.Name = "Panel4";
            this.Panel4.Size = new System.Drawing.Size(605, 132);
            this.Panel4.TabIndex = 13;
            // 
            // LBLSamane
            // 
            this.LBLSamane.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                     | AnchorStyles.Right)));
            this.LBLSamane.BackColor = Color.Transparent;
            this.LBLSamane.Font = new Font("B Titr", 24F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.LBLSamane.ForeColor = Color.Blue;
            this.LBLSamane.Location = new System.Drawing.Point(-1, 75);
            this.LBLSamane.Name = "LBLSamane";
            this.LBLSamane.Size = new System.Drawing.Size(605, 47);
            this.LBLSamane.TabIndex = 7;
            this.LBLSamane.Text = "سامانه پیامک : 30000000";
            this.LBLSamane.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LBLCode
            // 
            this.LBLCode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                   | AnchorStyles.Right)));
            this.LBLCode.BackColor = Color.Transparent;
            this.LBLCode.Font = new Font("B Titr", 24F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.LBLCode.ForeColor = Color.Red;
            this.LBLCode.Location = new System.Drawing.Point(-1, 0);
            this.LBLCode.Name = "LBLCode";
            this.LBLCode.Size = new System.Drawing.Size(605, 75);
            this.LBLCode.TabIndex = 10;
            this.LBLCode.Text = "1234567890";
            this.LBLCode.TextAlign = ContentAlignment.MiddleCenter;
            this.LBLCode.Click += new System.EventHandler(this.LBLCode_Click);
            // 
            // Label12
            // 
            this.Label12.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                   | AnchorStyles.Right)));
            this.Label12.BackColor = Color.Transparent;
            this.Label12.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label12.ForeColor = Color.Red;
            this.Label12.Location = new System.Drawing.Point(39, 17);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(556, 29);
            this.Label12.TabIndex = 7;
            this.Label12.Text = "جهت دریافت کد فعال سازی ، کد ذیل را به سامانه پیامک هوشمند 24 ساعته ارسال نمایید .";
            this.Label12.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Label4
            // 
            this.Label4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Label4.BackColor = Color.Transparent;
            this.Label4.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label4.Location = new System.Drawing.Point(379, 343);
            this.Label4.Name = "Label4";
            this.Label4.RightToLeft = RightToLeft.No;
            this.Label4.Size = new System.Drawing.Size(166, 23);
            this.Label4.TabIndex = 6;
            this.Label4.Text = "05100000000-05100000001";
            this.Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label9
            // 
            this.Label9.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Label9.BackColor = Color.Transparent;
            this.Label9.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label9.Location = new System.Drawing.Point(545, 343);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(77, 23);
            this.Label9.TabIndex = 7;
            this.Label9.Text = "پشتیبانی فنی :";
            this.Label9.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label10
            // 
            this.Label10.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                   | AnchorStyles.Right)));
            this.Label10.BackColor = Color.Transparent;
            this.Label10.Font = new Font("B Titr", 14.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point,
                ((byte)(178)));
            this.Label10.ForeColor = Color.Blue;
            this.Label10.Location = new System.Drawing.Point(70, 305);
            this.Label10.Margin = new Padding(10, 0, 10, 0);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(496, 33);
            this.Label10.TabIndex = 8;
            this.Label10.Text = "____________________________________";
            this.Label10.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Timer1
            // 
            this.Timer1.Enabled = true;
            this.Timer1.Interval = 1000;
            this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // frmActivationNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 442);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.BTNOK);
            this.Font = new Font("B Titr", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActivationNew";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "فعالسازی";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMActivation_FormClosed);
            this.Load += new System.EventHandler(this.FRMActivation_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMActivation_KeyDown);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.Pbox_ActivationCode).EndInit();
            this.Panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
