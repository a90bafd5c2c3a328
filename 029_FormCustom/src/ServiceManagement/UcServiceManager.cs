/*
 * Provides a WinForms panel for configuring and controlling a Windows service hub. It shows the
 * connection IP, port, set-up IP and connection string held in a ServiceManagerConfig, and offers
 * install, uninstall, start, stop and restart through Config.Manager. InitAsync must run first: it
 * stores the config, waits for the parent form's window handle, fills the controls on the UI
 * thread and then calls UpdateServiceUi, which enables only the actions that suit the status
 * CheckService reports. Port and IP edits are written back into Config and rebuild ServiceUrl in
 * lblUrl. Each change of lblUrl's text, and each service action, starts a background CheckUrlAsync
 * that swaps picTestUrl's image, and one shared _checkUrlToken lets a newer check cancel the
 * previous one.
 */
using BackUpDLL;
using EntityCache;
using FormCustom.BackUp.Forms;
using FormCustom.ExtendedControls.Notification;
using FormCustom.ManagementPassword;
using FormCustom.PortStore;
using FormCustom.Properties;
using FormCustom.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace FormCustom.ServiceManagement
{
    public class UcServiceManager : UserControl, INpDisposable, IHasContext
    {
        /// <summary>
        /// Raised after the port box, the IP box or the connection-string box changes, forwarding
        /// the original sender and event args so a host can react to edits.
        /// </summary>
        public event EventHandler OnChangeText;
        /// <summary>
        /// Copied from Config.Manager in InitAsync and null until then; it is passed to the port
        /// store, the cache lookup and the password and IP dialogs.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Shared, mutable settings object: handlers write Port, Ip and SetUpIp back into it, so
        /// the owner sees edits without reading controls. Most members dereference it, so InitAsync
        /// must have set it first.
        /// </summary>
        public ServiceManagerConfig Config { get; set; }
        #region Init


        /// <summary>
        /// config and config.Manager must be non-null, or the exception is logged and the controls
        /// stay unfilled. The method returns once the BeginInvoke is queued, not when the fields
        /// are filled, so awaiting it does not guarantee the controls hold the config values yet.
        /// </summary>
        public async Task InitAsync(ServiceManagerConfig config, CancellationToken token = default, Font font = null)
        {
            try
            {
                Config = config;
                ContextGuid = Config.Manager.ContextGuid;
                if (font == null)
                {
                    // Fallback font when the caller passes none; it is only handed to the port
                    // store's Init.
                    font = new Font(new FontFamily("B Titr"), ParseTofloat("11.25", 0f, 3));
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                // Polls every 100 ms because BeginInvoke needs a window handle. If the control is
                // not yet on a form, FindForm returns null, the property access throws, and the
                // outer catch logs it.
                while (!this.FindForm().IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Control writes are marshalled to the UI thread; disposal and the token are
                // checked again because the delegate runs later than the checks above.
                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // The port store gets the context and font; a port it picks arrives
                        // through OnPortChanged and is pushed into nudPort.
                        ucPortStore1.Init(ContextGuid, EnPortType.HUB, font);
                        ucPortStore1.OnPortChanged += UcPortStore1_OnPortChanged;
                        // ConnectionString's setter writes into txtConnectionString, so this and
                        // the later txtConnectionString assignment target the same box; a change
                        // raises TextChanged, which reaches OnChangeText.
                        ConnectionString = Config.ConnectionString;
                        txtIP.Text = config.Ip;
                        // Assigning the value raises nudPort_ValueChanged, which writes it back to
                        // Config.Port. A port outside the 0–65535 designer range throws and is
                        // logged by the catch below.
                        nudPort.Value = config.Port;
                        lblSetUpIp.Text = config.SetUpIp;
                        txtConnectionString.Text = ConnectionString;
                        btnSetConnectionString.Enabled = config.HandleConnectionString;
                        // A changed text raises lblUrl_TextChanged, which starts a reachability
                        // check of the new URL.
                        lblUrl.Text = ServiceUrl;
                        // The URL is shown only when the manager has a hub name; the port and IP
                        // handlers refresh it only while it is visible.
                        lblUrl.Visible = !string.IsNullOrEmpty(config.Manager.HubName);
                        return;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        return;
                    }
                    finally
                    {
                        // In finally so the action buttons reflect the real service status even
                        // when filling the fields failed.
                        UpdateServiceUi();
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return;
            }
        }

        /// <summary>
        /// Ends an ISupportInitialize batch on the port box; InitializeComponent already pairs its
        /// own BeginInit with an EndInit.
        /// </summary>
        public void EndEdit()
        {
            nudPort.EndInit();
        }

        #endregion
        /// <summary>
        /// Backed by the text box rather than a field, so whatever the box shows, including text
        /// written by btnSetConnectionString_Click, is what callers read.
        /// </summary>
        public string ConnectionString { get => txtConnectionString.Text; private set => txtConnectionString.Text = value; }
        /// <summary>
        /// Built from Config, not the controls: the scheme, then Ip, a colon, Port and a slash
        /// before HubName, so port 8080 puts ":8080/" between host and hub name; an empty hub name
        /// leaves a trailing slash.
        /// </summary>
        public string ServiceUrl => $"http://{Config.Ip}:{Config.Port}/{Config.Manager.HubName}";
        /// <summary>
        /// Assigning an equal value raises no ValueChanged; a different one flows through
        /// nudPort_ValueChanged into Config.Port and the URL.
        /// </summary>
        private void UcPortStore1_OnPortChanged(int port)
        {
            nudPort.Value = port;
        }

        #region Methods

        /// <summary>
        /// All five actions are first disabled with grey images, then the ones valid for the status
        /// are re-enabled. A status matching no case, or an exception from CheckService, leaves all
        /// five disabled. CheckService runs synchronously on the calling thread.
        /// </summary>
        private void UpdateServiceUi(CancellationToken token = default)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                lblStart.Enabled = false;
                picStart.Enabled = false;
                picStart.Image = Resources.WinService_start_disable;
                lblUninstall.Enabled = false;
                picUninstall.Enabled = false;
                picUninstall.Image = Resources.WinService_Uninstall_disable;
                lblRestart.Enabled = false;
                picRestart.Enabled = false;
                picRestart.Image = Resources.WinService_restart_disable;
                lblStop.Enabled = false;
                picStop.Enabled = false;
                picStop.Image = Resources.WinService_stop_disable;
                lblInstall.Enabled = false;
                picInstall.Enabled = false;
                picInstall.Image = Resources.WinService_install_disable;
                switch (Config.Manager.CheckService())
                {
                    // These three statuses offer start, uninstall and restart, but not stop or
                    // install.
                    case ServiceStatus.توقف_شده:
                    case ServiceStatus.درحال_ازسرگیری:
                    case ServiceStatus.درحال_توقف:
                        lblStart.Enabled = true;
                        picStart.Enabled = true;
                        picStart.Image = Resources.WinService_start;
                        lblUninstall.Enabled = true;
                        picUninstall.Enabled = true;
                        picUninstall.Image = Resources.WinService_Uninstall;
                        lblRestart.Enabled = true;
                        picRestart.Enabled = true;
                        picRestart.Image = Resources.WinService_restart;
                        break;
                    // When the service is not found, install is the only action offered.
                    case ServiceStatus.یافت_نشد:
                        lblInstall.Enabled = true;
                        picInstall.Enabled = true;
                        picInstall.Image = Resources.WinService_install;
                        break;
                    // These two statuses offer uninstall, restart and stop.
                    case ServiceStatus.در_حال_توقف:
                    case ServiceStatus.در_حال_اجرا:
                        lblUninstall.Enabled = true;
                        picUninstall.Enabled = true;
                        picUninstall.Image = Resources.WinService_Uninstall;
                        lblRestart.Enabled = true;
                        picRestart.Enabled = true;
                        picRestart.Image = Resources.WinService_restart;
                        lblStop.Enabled = true;
                        picStop.Enabled = true;
                        picStop.Image = Resources.WinService_stop;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread via Task.Run; only the final image swap is marshalled with
        /// BeginInvoke, since controls may only be touched on the UI thread. The check's result is
        /// collected in validUrlStatus so that HasError picks the image.
        /// </summary>
        private async Task CheckUrlAsync(string url, CancellationToken token)
        {
            try
            {
                var validUrlStatus = new ReturnedSaveFuncInfo();
                if (token.IsCancellationRequested || this.IsDisposed)
                    return;
                // Cancelling the token, either through a newer check or through the 60-second
                // timeout of its source, ends the wait; exceptions are logged by the outer catch.
                validUrlStatus.AddReturnedValue(await UrlView.CheckUrlValidationAsync(url, token));
                if (token.IsCancellationRequested || this.IsDisposed)
                    return;
                // Waits for a handle because BeginInvoke throws without one.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || this.IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || this.IsDisposed)
                    return;
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || this.IsDisposed)
                            return;
                        if (validUrlStatus.HasError)
                        {

                            // The designer stores the failure image in ErrorImage and the success
                            // image in InitialImage, so these two properties act as the image
                            // pair.
                            picTestUrl.Image = picTestUrl.ErrorImage;
                        }
                        else
                        {
                            picTestUrl.Image = picTestUrl.InitialImage;
                        }
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        #endregion

        #region Designer

        public UcServiceManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shadows Control.ForeColor with new, so only code holding a UcServiceManager reference
        /// reaches this setter; through a Control reference the base property applies.
        /// </summary>
        private Color _foreColor = Color.Black;
        public new Color ForeColor
        {
            get => _foreColor;
            set
            {
                _foreColor = value;
                // Pushes the colour to the listed labels; label2 keeps its designer red, and
                // lblSetUpIp_Leave restores lblSetUpIp from this value.
                lbPortServer.ForeColor = label1.ForeColor = label400.ForeColor = _foreColor;
                lblStart.ForeColor = lblStop.ForeColor = lblRestart.ForeColor = lblUninstall.ForeColor = lblInstall.ForeColor = _foreColor;
                lblSetUpIp.ForeColor = lblSetUpIpHeader.ForeColor = _foreColor;
            }
        }

        /// <summary>
        /// Shared by the picture and its label. All five action handlers follow one pattern:
        /// disable pnlService during the call, record the result or exception in a
        /// ReturnedSaveFuncInfo, start a fresh URL check, then in finally re-enable the panel, show
        /// the outcome and refresh the buttons.
        /// </summary>
        private async void picInstall_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                // Reads the connection string, set-up IP and port straight from the controls.
                ret.AddReturnedValue(await Config.Manager.InstallServiceAsync(txtConnectionString.Text, lblSetUpIp.Text, (int)nudPort.Value));
                // A return here still runs the finally block, so the panel is re-enabled and the
                // message shown even after disposal.
                if (this.IsDisposed)
                    return;
                // Cancels any check still running and replaces the source, so only the newest
                // check updates the image; the 60000 ms timeout cancels it after one minute.
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                // The URL is read on the UI thread before Task.Run, so the background check never
                // touches lblUrl.
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;

                // The message depends on HasError. Here the buttons are refreshed after the
                // message, whereas start and stop refresh them before it.
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(ret, ret.HasError ?
                    GetTranslate("خطا در نصب سرویس") : GetTranslate("سرویس با موفقیت نصب شد"));
                UpdateServiceUi();
            }
        }

        /// <summary>
        /// Same flow as install; uninstalling needs no port or connection string.
        /// </summary>
        private async void picUninstall_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                ret.AddReturnedValue(await Config.Manager.UnInstallServiceAsync());
                if (this.IsDisposed)
                    return;
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(ret, ret.HasError ?
                    GetTranslate("خطا در حذف سرویس") : GetTranslate("سرویس با موفقیت حذف شد"));
                UpdateServiceUi();
            }
        }

        /// <summary>
        /// Same flow as install, but the buttons refresh before the outcome message is awaited.
        /// </summary>
        private async void picStart_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                res.AddReturnedValue(await Config.Manager.StartServiceAsync());
                if (this.IsDisposed)
                    return;
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                UpdateServiceUi();
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(res, res.HasError ?
             GetTranslate("خطا در اجرای سرویس") : GetTranslate("سرویس با موفقیت اجرا شد"));
            }
        }

        /// <summary>
        /// Same flow as start: the buttons are refreshed first, then the outcome is shown.
        /// </summary>
        private async void picStop_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                res.AddReturnedValue(await Config.Manager.StopServiceAsync());
                if (this.IsDisposed)
                    return;
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                UpdateServiceUi();
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(res, res.HasError ?
                GetTranslate("خطا در توقف سرویس") : GetTranslate("سرویس با موفقیت متوقف شد"));
            }
        }

        private async void picRestart_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                ret.AddReturnedValue(await Config.Manager.RestartServiceAsync());
                if (this.IsDisposed)
                    return;
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                // Waits 200 ms before re-reading the status, so CheckService is queried a moment
                // after the restart call returns.
                await Task.Delay(200);
                UpdateServiceUi();
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(ret, ret.HasError ?
                    GetTranslate("خطا در راه اندازی مجدد سرویس") : GetTranslate("سرویس با موفقیت راه اندازی مجدد شد"));
            }
        }

        /// <summary>
        /// Copies the URL, shows a notification, then opens it with Process.Start. Empty text skips
        /// all three; a failure at any step is logged, and the later steps do not run.
        /// </summary>
        private void lblUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(lblUrl.Text))
                    return;
                Clipboard.SetText(lblUrl.Text);
                NotificationManager.MessageBoxShowByNotif(true, EnNotification.Information, GetTranslate("ادرس HUB در کلیپ بورد کپی شد"));
                Process.Start(lblUrl.Text);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs for user edits and equally for assignments from InitAsync and from the port store.
        /// </summary>
        private void nudPort_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The decimal is cast to int; the designer keeps the default of zero decimal
                // places, so the value stays whole.
                Config.Port = (int)nudPort.Value;
                if (lblUrl.Visible)
                    lblUrl.Text = ServiceUrl;
                OnChangeText?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Accepts only strings that use SQL Server authentication; anything else shows an error
        /// and clears the box. The Config flags can only switch Encrypt, TrustServerCertificate,
        /// PersistSecurityInfo and MultiSubnetFailover on, never off, so a true already in the
        /// dialog's string is kept.
        /// </summary>
        private async void btnSetConnectionString_Click(object sender, EventArgs e)
        {
            try
            {
                // Falls back to WindowsForms when the cache has no entry for this context.
                var source = ClsCache.GetCache(ContextGuid)?.Source ?? ENSource.WindowsForms;
                var frm = new FrmSetConnectionString(ContextGuid, source, txtConnectionString.Text);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                if (await DataBaseAction.Instance.GetSqlAuthenticationModeAsync(frm.ConnectionString) != EnSqlAuthenticationMode.SqlServerAuthentication)
                {
                    this.ShowError($"رشته اتصال سرویس معتبر نمی باشد. {Environment.NewLine} لطفا نام کاربری و رمز عبور مربوط به اس کیو ال را وارد نمایید {Environment.NewLine} Please Use SqlServerAuthentication {Environment.NewLine} {frm.ConnectionString}", "خطا");
                    txtConnectionString.Text = "";
                    return;
                }
                // SqlConnectionStringBuilder reparses the string, so the text written back can
                // differ in key order and form from the dialog's output.
                var connectionStringBuilder = new SqlConnectionStringBuilder(frm.ConnectionString);
                if (Config.HandleConnectionStringEncrypt)
                {
                    connectionStringBuilder.Encrypt = true;
                }
                if (Config.HandleConnectionStringTrustServerCertificate)
                {
                    connectionStringBuilder.TrustServerCertificate = true;
                }
                if (Config.HandleConnectionStringPersistSecurityInfo)
                {
                    connectionStringBuilder.PersistSecurityInfo = true;
                }
                if (Config.HandleConnectionStringMultiSubnetFailover)
                {
                    connectionStringBuilder.MultiSubnetFailover = true;
                }
                // Writing the box raises TextChanged, which reaches txtIP_TextChanged_1 and
                // OnChangeText.
                txtConnectionString.Text = connectionStringBuilder.ConnectionString;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by txtIP and txtConnectionString. Config.Ip is updated only while txtIP has
        /// focus, so text set by code, or a change in the connection-string box, leaves Config.Ip
        /// alone while the URL is still rebuilt.
        /// </summary>
        private void txtIP_TextChanged_1(object sender, EventArgs e)
        {
            try
            {
                if (txtIP.Focused)
                    Config.Ip = txtIP.Text;
                if (lblUrl.Visible)
                    lblUrl.Text = ServiceUrl;
                OnChangeText?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wired to MouseEnter, so hovering shows the clickable set-up IP in red.
        /// </summary>
        private void lblSetUpIp_Enter(object sender, EventArgs e)
        {
            lblSetUpIp.ForeColor = Color.Red;

        }

        /// <summary>
        /// Wired to MouseLeave; it restores the colour from this control's ForeColor property, not
        /// from a saved copy.
        /// </summary>
        private void lblSetUpIp_Leave(object sender, EventArgs e)
        {
            lblSetUpIp.ForeColor = ForeColor;
        }

        /// <summary>
        /// The password dialog must return OK before the IP dialog opens; a cancelled or empty IP
        /// leaves both the label and Config.SetUpIp unchanged.
        /// </summary>
        private async void lblSetUpIp_Click(object sender, EventArgs e)
        {
            try
            {
                var _frm = new frmManagementPass(ContextGuid);
                if (_frm.ShowDialog() != DialogResult.OK)
                    return;
                var frm = new frmChangeIp(ContextGuid, lblSetUpIp.Text);
                if (await frm.ShowAsync(this) != DialogResult.OK || string.IsNullOrEmpty(frm.Ip))
                    return;
                lblSetUpIp.Text = frm.Ip;
                Config.SetUpIp = lblSetUpIp.Text;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the text currently shown in lblUrl.
        /// </summary>
        private void picTestUrl_Click(object sender, EventArgs e)
        {
            Process.Start(lblUrl.Text);
        }

        /// <summary>
        /// One source shared by all URL checks; each new check cancels the previous one, and every
        /// source cancels itself after 60000 ms.
        /// </summary>
        CancellationTokenSource _checkUrlToken;
        /// <summary>
        /// Fires on every URL text change, including those caused by port and IP edits, so each
        /// keystroke in the IP box starts a new check and cancels the last.
        /// </summary>
        private void lblUrl_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    return;
                _checkUrlToken?.Cancel();
                _checkUrlToken = new CancellationTokenSource(60000);
                var token = _checkUrlToken.Token;
                var url = lblUrl.Text;
                _ = Task.Run(() => CheckUrlAsync(url, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region NpDispose

        private IContainer components;
        private GroupBox grpAddressHub;
        private Button btnSetConnectionString;
        private NumericUpDown nudPort;
        internal Label label1;
        internal Label label400;
        private Label lbPortServer;
        internal TextBox txtConnectionString;
        internal TextBox txtIP;
        internal Panel pnlService;
        private PictureBox picRestart;
        private PictureBox picStop;
        internal Label lblInstall;
        internal Label lblUninstall;
        private PictureBox picUninstall;
        internal Label lblRestart;
        private PictureBox picStart;
        internal Label lblStop;
        private PictureBox picInstall;
        internal Label lblStart;
        private LinkLabel lblUrl;
        private UcPortStore ucPortStore1;
        internal Label label2;
        internal Label lblSetUpIp;
        internal Label lblSetUpIpHeader;
        private PictureBox picTestUrl;

        /// <summary>
        /// Disposes the designer container explicitly; base.Dispose then handles the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets nudPort's range to 0–65535 with a starting value of 1000, and wires each action's
        /// picture and label to the same click handler.
        /// </summary>
        private void InitializeComponent()
        {
            grpAddressHub = new GroupBox();
            picTestUrl = new PictureBox();
            ucPortStore1 = new UcPortStore();
            nudPort = new NumericUpDown();
            lbPortServer = new Label();
            lblUrl = new LinkLabel();
            btnSetConnectionString = new Button();
            label1 = new Label();
            lblSetUpIp = new Label();
            lblSetUpIpHeader = new Label();
            label400 = new Label();
            txtConnectionString = new TextBox();
            txtIP = new TextBox();
            pnlService = new Panel();
            picRestart = new PictureBox();
            picStop = new PictureBox();
            lblInstall = new Label();
            lblUninstall = new Label();
            picUninstall = new PictureBox();
            lblRestart = new Label();
            picStart = new PictureBox();
            lblStop = new Label();
            picInstall = new PictureBox();
            lblStart = new Label();
            label2 = new Label();
            grpAddressHub.SuspendLayout();
            ((ISupportInitialize)picTestUrl).BeginInit();
            ((ISupportInitialize)nudPort).BeginInit();
            pnlService.SuspendLayout();
            ((ISupportInitialize)picRestart).BeginInit();
            ((ISupportInitialize)picStop).BeginInit();
            ((ISupportInitialize)picUninstall).BeginInit();
            ((ISupportInitialize)picStart).BeginInit();
            ((ISupportInitialize)picInstall).BeginInit();
            SuspendLayout();
            // 
            // grpAddressHub
            // 
            grpAddressHub.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpAddressHub.Controls.Add(picTestUrl);
            grpAddressHub.Controls.Add(ucPortStore1);
            grpAddressHub.Controls.Add(nudPort);
            grpAddressHub.Controls.Add(lbPortServer);
            grpAddressHub.Controls.Add(lblUrl);
            grpAddressHub.Controls.Add(btnSetConnectionString);
            grpAddressHub.Controls.Add(label1);
            grpAddressHub.Controls.Add(lblSetUpIp);
            grpAddressHub.Controls.Add(lblSetUpIpHeader);
            grpAddressHub.Controls.Add(label400);
            grpAddressHub.Controls.Add(txtConnectionString);
            grpAddressHub.Controls.Add(txtIP);
            grpAddressHub.Location = new Point(2, 47);
            grpAddressHub.Margin = new Padding(4, 3, 4, 3);
            grpAddressHub.Name = "grpAddressHub";
            grpAddressHub.Padding = new Padding(4, 3, 4, 3);
            grpAddressHub.Size = new Size(502, 170);
            grpAddressHub.TabIndex = 9;
            grpAddressHub.TabStop = false;
            // 
            // picTestUrl
            // 
            picTestUrl.BackColor = Color.Transparent;
            picTestUrl.Cursor = Cursors.Hand;
            picTestUrl.Enabled = false;
            picTestUrl.ErrorImage = Resources.connection_failed;
            picTestUrl.Image = Resources.connetion_error;
            picTestUrl.InitialImage = Resources.connection_succsess;
            picTestUrl.Location = new Point(27, 132);
            picTestUrl.Name = "picTestUrl";
            picTestUrl.Size = new Size(33, 29);
            picTestUrl.SizeMode = PictureBoxSizeMode.StretchImage;
            picTestUrl.TabIndex = 1041;
            picTestUrl.TabStop = false;
            picTestUrl.Click += picTestUrl_Click;
            // 
            // ucPortStore1
            // 
            ucPortStore1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ucPortStore1.BackColor = Color.Transparent;
            ucPortStore1.Location = new Point(289, 64);
            ucPortStore1.Margin = new Padding(4, 5, 4, 5);
            ucPortStore1.Name = "ucPortStore1";
            ucPortStore1.Size = new Size(25, 18);
            ucPortStore1.TabIndex = 1040;
            // 
            // nudPort
            // 
            nudPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            nudPort.Cursor = Cursors.Default;
            nudPort.Font = new Font("B Yekan", 9.75F);
            nudPort.Location = new Point(315, 59);
            nudPort.Margin = new Padding(4, 3, 4, 3);
            nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            nudPort.Name = "nudPort";
            nudPort.Size = new Size(83, 27);
            nudPort.TabIndex = 1;
            nudPort.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            nudPort.ValueChanged += nudPort_ValueChanged;
            // 
            // lbPortServer
            // 
            lbPortServer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lbPortServer.AutoSize = true;
            lbPortServer.BackColor = Color.Transparent;
            lbPortServer.Font = new Font("B Yekan", 9.75F);
            lbPortServer.Location = new Point(411, 62);
            lbPortServer.Margin = new Padding(4, 0, 4, 0);
            lbPortServer.Name = "lbPortServer";
            lbPortServer.Size = new Size(80, 20);
            lbPortServer.TabIndex = 1037;
            lbPortServer.Text = "[Port سرور:] ";
            // 
            // lblUrl
            // 
            lblUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblUrl.Location = new Point(67, 132);
            lblUrl.Name = "lblUrl";
            lblUrl.Size = new Size(335, 29);
            lblUrl.TabIndex = 1039;
            lblUrl.TabStop = true;
            lblUrl.Text = "---";
            lblUrl.TextAlign = ContentAlignment.MiddleRight;
            lblUrl.LinkClicked += lblUrl_LinkClicked;
            lblUrl.TextChanged += lblUrl_TextChanged;
            // 
            // btnSetConnectionString
            // 
            btnSetConnectionString.Location = new Point(27, 99);
            btnSetConnectionString.Name = "btnSetConnectionString";
            btnSetConnectionString.Size = new Size(33, 27);
            btnSetConnectionString.TabIndex = 1038;
            btnSetConnectionString.Text = "...";
            btnSetConnectionString.UseVisualStyleBackColor = true;
            btnSetConnectionString.Click += btnSetConnectionString_Click;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.Font = new Font("B Yekan", 9.75F);
            label1.Location = new Point(407, 102);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(86, 21);
            label1.TabIndex = 1034;
            label1.Text = "[رشته اتصال:]";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblSetUpIp
            // 
            lblSetUpIp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSetUpIp.Cursor = Cursors.Hand;
            lblSetUpIp.Font = new Font("B Yekan", 9.75F);
            lblSetUpIp.Location = new Point(210, 23);
            lblSetUpIp.Margin = new Padding(4, 0, 4, 0);
            lblSetUpIp.Name = "lblSetUpIp";
            lblSetUpIp.Size = new Size(170, 20);
            lblSetUpIp.TabIndex = 1034;
            lblSetUpIp.Text = "---";
            lblSetUpIp.TextAlign = ContentAlignment.MiddleLeft;
            lblSetUpIp.Click += lblSetUpIp_Click;
            lblSetUpIp.MouseEnter += lblSetUpIp_Enter;
            lblSetUpIp.MouseLeave += lblSetUpIp_Leave;
            // 
            // lblSetUpIpHeader
            // 
            lblSetUpIpHeader.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSetUpIpHeader.AutoSize = true;
            lblSetUpIpHeader.Font = new Font("B Yekan", 9.75F);
            lblSetUpIpHeader.Location = new Point(388, 23);
            lblSetUpIpHeader.Margin = new Padding(4, 0, 4, 0);
            lblSetUpIpHeader.Name = "lblSetUpIpHeader";
            lblSetUpIpHeader.Size = new Size(105, 20);
            lblSetUpIpHeader.TabIndex = 1034;
            lblSetUpIpHeader.Text = "[Ip نصب سرویس:]";
            lblSetUpIpHeader.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label400
            // 
            label400.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label400.AutoSize = true;
            label400.Font = new Font("B Yekan", 9.75F);
            label400.Location = new Point(210, 61);
            label400.Margin = new Padding(4, 0, 4, 0);
            label400.Name = "label400";
            label400.Size = new Size(67, 20);
            label400.TabIndex = 1034;
            label400.Text = "[Ip اتصال:]";
            label400.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtConnectionString
            // 
            txtConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtConnectionString.Font = new Font("B Yekan", 9.75F);
            txtConnectionString.Location = new Point(67, 99);
            txtConnectionString.Margin = new Padding(4, 3, 4, 3);
            txtConnectionString.Name = "txtConnectionString";
            txtConnectionString.ReadOnly = true;
            txtConnectionString.Size = new Size(335, 27);
            txtConnectionString.TabIndex = 0;
            txtConnectionString.TextAlign = HorizontalAlignment.Right;
            txtConnectionString.TextChanged += txtIP_TextChanged_1;
            // 
            // txtIP
            // 
            txtIP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtIP.Font = new Font("B Yekan", 9.75F);
            txtIP.Location = new Point(27, 59);
            txtIP.Margin = new Padding(4, 3, 4, 3);
            txtIP.Name = "txtIP";
            txtIP.Size = new Size(175, 27);
            txtIP.TabIndex = 0;
            txtIP.TextAlign = HorizontalAlignment.Right;
            txtIP.TextChanged += txtIP_TextChanged_1;
            // 
            // pnlService
            // 
            pnlService.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlService.Controls.Add(picRestart);
            pnlService.Controls.Add(picStop);
            pnlService.Controls.Add(lblInstall);
            pnlService.Controls.Add(lblUninstall);
            pnlService.Controls.Add(picUninstall);
            pnlService.Controls.Add(lblRestart);
            pnlService.Controls.Add(picStart);
            pnlService.Controls.Add(lblStop);
            pnlService.Controls.Add(picInstall);
            pnlService.Controls.Add(lblStart);
            pnlService.Location = new Point(0, 189);
            pnlService.Margin = new Padding(4, 3, 4, 3);
            pnlService.Name = "pnlService";
            pnlService.Size = new Size(504, 183);
            pnlService.TabIndex = 10;
            // 
            // picRestart
            // 
            picRestart.Anchor = AnchorStyles.Top;
            picRestart.Cursor = Cursors.Hand;
            picRestart.Image = Resources.WinService_restart;
            picRestart.Location = new Point(19, 55);
            picRestart.Margin = new Padding(4, 3, 4, 3);
            picRestart.Name = "picRestart";
            picRestart.Size = new Size(86, 65);
            picRestart.SizeMode = PictureBoxSizeMode.Zoom;
            picRestart.TabIndex = 16;
            picRestart.TabStop = false;
            picRestart.Click += picRestart_Click;
            // 
            // picStop
            // 
            picStop.Anchor = AnchorStyles.Top;
            picStop.Cursor = Cursors.Hand;
            picStop.Image = Resources.WinService_stop;
            picStop.Location = new Point(117, 55);
            picStop.Margin = new Padding(4, 3, 4, 3);
            picStop.Name = "picStop";
            picStop.Size = new Size(86, 65);
            picStop.SizeMode = PictureBoxSizeMode.Zoom;
            picStop.TabIndex = 16;
            picStop.TabStop = false;
            picStop.Click += picStop_Click;
            // 
            // lblInstall
            // 
            lblInstall.Anchor = AnchorStyles.Top;
            lblInstall.AutoSize = true;
            lblInstall.Cursor = Cursors.Hand;
            lblInstall.Font = new Font("B Yekan", 9.75F);
            lblInstall.Location = new Point(416, 125);
            lblInstall.Margin = new Padding(4, 0, 4, 0);
            lblInstall.Name = "lblInstall";
            lblInstall.Size = new Size(87, 20);
            lblInstall.TabIndex = 0;
            lblInstall.Text = "[نصب سرویس]";
            lblInstall.TextAlign = ContentAlignment.MiddleCenter;
            lblInstall.Click += picInstall_Click;
            // 
            // lblUninstall
            // 
            lblUninstall.Anchor = AnchorStyles.Top;
            lblUninstall.AutoSize = true;
            lblUninstall.Cursor = Cursors.Hand;
            lblUninstall.Font = new Font("B Yekan", 9.75F);
            lblUninstall.Location = new Point(315, 125);
            lblUninstall.Margin = new Padding(4, 0, 4, 0);
            lblUninstall.Name = "lblUninstall";
            lblUninstall.Size = new Size(89, 20);
            lblUninstall.TabIndex = 1;
            lblUninstall.Text = " [حذف سرویس]";
            lblUninstall.TextAlign = ContentAlignment.MiddleCenter;
            lblUninstall.Click += picUninstall_Click;
            // 
            // picUninstall
            // 
            picUninstall.Anchor = AnchorStyles.Top;
            picUninstall.Cursor = Cursors.Hand;
            picUninstall.Image = Resources.WinService_Uninstall;
            picUninstall.Location = new Point(317, 55);
            picUninstall.Margin = new Padding(4, 3, 4, 3);
            picUninstall.Name = "picUninstall";
            picUninstall.Size = new Size(86, 65);
            picUninstall.SizeMode = PictureBoxSizeMode.Zoom;
            picUninstall.TabIndex = 16;
            picUninstall.TabStop = false;
            picUninstall.Click += picUninstall_Click;
            // 
            // lblRestart
            // 
            lblRestart.Anchor = AnchorStyles.Top;
            lblRestart.AutoSize = true;
            lblRestart.Cursor = Cursors.Hand;
            lblRestart.Font = new Font("B Yekan", 9.75F);
            lblRestart.Location = new Point(1, 126);
            lblRestart.Margin = new Padding(4, 0, 4, 0);
            lblRestart.Name = "lblRestart";
            lblRestart.Size = new Size(119, 20);
            lblRestart.TabIndex = 4;
            lblRestart.Text = "[اجرای مجدد سرویس]";
            lblRestart.TextAlign = ContentAlignment.MiddleCenter;
            lblRestart.Click += picRestart_Click;
            // 
            // picStart
            // 
            picStart.Anchor = AnchorStyles.Top;
            picStart.Cursor = Cursors.Hand;
            picStart.Image = Resources.WinService_start;
            picStart.Location = new Point(217, 55);
            picStart.Margin = new Padding(4, 3, 4, 3);
            picStart.Name = "picStart";
            picStart.Size = new Size(86, 65);
            picStart.SizeMode = PictureBoxSizeMode.Zoom;
            picStart.TabIndex = 16;
            picStart.TabStop = false;
            picStart.Click += picStart_Click;
            // 
            // lblStop
            // 
            lblStop.Anchor = AnchorStyles.Top;
            lblStop.AutoSize = true;
            lblStop.Cursor = Cursors.Hand;
            lblStop.Font = new Font("B Yekan", 9.75F);
            lblStop.Location = new Point(115, 126);
            lblStop.Margin = new Padding(4, 0, 4, 0);
            lblStop.Name = "lblStop";
            lblStop.Size = new Size(91, 20);
            lblStop.TabIndex = 3;
            lblStop.Text = " [توقف سرویس]";
            lblStop.TextAlign = ContentAlignment.MiddleCenter;
            lblStop.Click += picStop_Click;
            // 
            // picInstall
            // 
            picInstall.Anchor = AnchorStyles.Top;
            picInstall.Cursor = Cursors.Hand;
            picInstall.Image = Resources.WinService_install;
            picInstall.Location = new Point(415, 55);
            picInstall.Margin = new Padding(4, 3, 4, 3);
            picInstall.Name = "picInstall";
            picInstall.Size = new Size(86, 65);
            picInstall.SizeMode = PictureBoxSizeMode.Zoom;
            picInstall.TabIndex = 16;
            picInstall.TabStop = false;
            picInstall.Click += picInstall_Click;
            // 
            // lblStart
            // 
            lblStart.Anchor = AnchorStyles.Top;
            lblStart.AutoSize = true;
            lblStart.Cursor = Cursors.Hand;
            lblStart.Font = new Font("B Yekan", 9.75F);
            lblStart.Location = new Point(216, 126);
            lblStart.Margin = new Padding(4, 0, 4, 0);
            lblStart.Name = "lblStart";
            lblStart.Size = new Size(91, 20);
            lblStart.TabIndex = 2;
            lblStart.Text = "[اجرای سرویس]";
            lblStart.TextAlign = ContentAlignment.MiddleCenter;
            lblStart.Click += picStart_Click;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label2.Font = new Font("B Yekan", 9.75F);
            label2.ForeColor = Color.Red;
            label2.Location = new Point(18, -3);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.RightToLeft = RightToLeft.No;
            label2.Size = new Size(476, 52);
            label2.TabIndex = 1035;
            label2.Text = "[کاربر گرامی ، در صورتی که نرم افزار جاری به عنوان کلاینت استفاده می شود اکیدا از نصب سرویس خودداری کرده و کافی است مشخصات سرور را وارد کنید]";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcServiceManager
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(label2);
            Controls.Add(grpAddressHub);
            Controls.Add(pnlService);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcServiceManager";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(507, 374);
            grpAddressHub.ResumeLayout(false);
            grpAddressHub.PerformLayout();
            ((ISupportInitialize)picTestUrl).EndInit();
            ((ISupportInitialize)nudPort).EndInit();
            pnlService.ResumeLayout(false);
            pnlService.PerformLayout();
            ((ISupportInitialize)picRestart).EndInit();
            ((ISupportInitialize)picStop).EndInit();
            ((ISupportInitialize)picUninstall).EndInit();
            ((ISupportInitialize)picStart).EndInit();
            ((ISupportInitialize)picInstall).EndInit();
            ResumeLayout(false);
        }


        /// <summary>
        /// Explicit interface member that maps INpDisposable.IsDisposed onto Control.IsDisposed.
        /// </summary>
        bool INpDisposable.IsDisposed => this.IsDisposed;
        #endregion
    }
}
