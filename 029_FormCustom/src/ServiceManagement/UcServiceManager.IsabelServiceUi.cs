/*
 * Shows a service's hub address, port and connection string, and lets the user install, uninstall,
 * start, stop and restart that service through a ServiceBaseManager. InitAsync must run first: it
 * stores the manager and address values, waits for the window handle, then fills the editors on
 * the UI thread and refreshes the buttons. UpdateIsabelServiceUi disables every action, asks the
 * manager for the current ServiceStatus and re-enables only the actions that fit it. Each click
 * handler disables the panel while the manager call runs, collects the result or exception in a
 * ReturnedSaveFuncInfo, re-enables the panel, shows the outcome and refreshes the buttons. Edits
 * to the IP box and port spinner write back into Ip and Port and rebuild the shown URL.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BackUpDLL;
using BehComponents;
using EntityCache;
using FormCustom.BackUp.Forms;
using FormCustom.ServiceBase;
using FormCustom.Properties;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Common;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.ServiceManagement
{
    public partial class UcServiceManager : UserControl, INpDisposable, IHasContext
    {
        /// <summary>
        /// Assigned only in InitAsync; until then it is null, so any manager call below throws, and
        /// the surrounding catch logs it.
        /// </summary>
        private ServiceBaseManager _serviceManager;
        public string ContextGuid { get; private set; }
        public string Ip { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// Has no backing field: the read-only text box is the only store, so reading it always
        /// returns what the user currently sees.
        /// </summary>
        public string ConnectionString
        {
            get => txtConnectionString.Text;
            private set => txtConnectionString.Text = value;
        }

        public string HubName { get; private set; }

        public string ServiceUrl => $"http://{Ip}:{Port}/{HubName}";

        /// <summary>
        /// Explicit interface member that just reports the control's own disposed flag.
        /// </summary>
        bool INpDisposable.IsDisposed => base.IsDisposed;

        public async Task InitAsync(ServiceBaseManager manager, string ip, int port, string serviceConString = "",
            bool handleConnectionString = true, string hubName = "", CancellationToken token = default)
        {
            try
            {
                // The values are stored before the disposed or cancelled check, so they are set
                // even when the method returns early.
                _serviceManager = manager;
                ContextGuid = manager.ContextGuid;
                Ip = ip;
                Port = port;
                HubName = hubName;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a created handle, so this polls every 100 ms until the handle
                // exists; Task.Delay is not given the token, so a cancellation is noticed up to
                // 100 ms late.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // BeginInvoke only queues the work, so InitAsync returns before the fields are
                // filled; the check is repeated inside because the control may be disposed or the
                // token cancelled while the work waits in the queue.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Goes through the private setter, which writes straight into
                        // txtConnectionString.
                        ConnectionString = serviceConString;
                        txtIP.Text = Ip;
                        // Setting Value throws if the port is outside the designer range of 0 to
                        // 65535. The catch logs it, and the finally still refreshes the buttons.
                        // Setting the value also raises nudPort_ValueChanged, and setting txtIP
                        // raises txtIP_TextChanged.
                        nudPort.Value = Port;
                        txtConnectionString.Text = ConnectionString;
                        // With false the user cannot pick another string, so installing uses
                        // serviceConString as passed in.
                        btnSetConnectionString.Enabled = handleConnectionString;
                        lblUrl.Text = ServiceUrl;
                        // Shown only when a hub name was given; the IP and port handlers rewrite
                        // the URL only while it is visible.
                        lblUrl.Visible = !string.IsNullOrEmpty(HubName);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                    finally
                    {
                        // Runs in finally so the buttons match the service state even if filling
                        // the fields threw.
                        UpdateIsabelServiceUi();
                    }
                }));
            }

            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Every caller in this control passes no token, so only the disposed check can stop it
        /// early.
        /// </summary>
        private void UpdateIsabelServiceUi(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                //کلیه أیتم ها  را غیر فعال می کنیم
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

                // Queried synchronously on the UI thread after everything is disabled; if it
                // throws, the catch logs it and all five actions stay disabled.
                var state = _serviceManager.CheckService();

                // وضعیت آیتمها را بروز میکنیم
                switch (state)
                {
                    // Pending states enable start, uninstall and restart, leaving stop and install
                    // off.
                    case ServiceStatus.StartPending:
                    case ServiceStatus.ContinuePending:
                    case ServiceStatus.PausePending:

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
                    // A stopped service can be started or uninstalled only.
                    case ServiceStatus.Stopped:
                        lblStart.Enabled = true;
                        picStart.Enabled = true;
                        picStart.Image = Resources.WinService_start;
                        lblUninstall.Enabled = true;
                        picUninstall.Enabled = true;
                        picUninstall.Image = Resources.WinService_Uninstall;
                        break;
                    // An absent service allows nothing but install.
                    case ServiceStatus.NotFound:
                        lblInstall.Enabled = true;
                        picInstall.Enabled = true;
                        picInstall.Image = Resources.WinService_install;
                        break;
                    // A running or paused service can be uninstalled, restarted or stopped; any
                    // status not listed leaves every action disabled.
                    case ServiceStatus.Running:
                    case ServiceStatus.Paused:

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
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public UcServiceManager()
        {
            try
            {
                InitializeComponent();

                // Translation runs on the thread pool and is not awaited, so the constructor
                // returns at once and an exception inside it is not observed here.
                _ = Task.Run(() => ControlUtilities.TranselateAsync(this));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// نصب سرویس
        /// </summary>
        private async void picInstall_Click(object sender, EventArgs e)
        {
            // The label and picture share this handler, and disabling the whole panel blocks a
            // second click while the install is awaited.
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                // Reads the editors directly; the cast cannot overflow because the spinner's
                // maximum is 65535.
                ret.AddReturnedValue(await _serviceManager.InstallServiceAsync(txtConnectionString.Text, txtIP.Text,
                    (int)nudPort.Value));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                // Install and uninstall show the message before refreshing the buttons, while
                // start, stop and restart refresh first.
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(
                    ret,
                    ret.HasError ? "خطا در نصب سرویس".GetTranslate() : "سرویس با موفقیت نصب شد".GetTranslate());

                UpdateIsabelServiceUi();
            }
        }

        private async void picUninstall_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                // Any exception is stored in ret so HasError chooses the failure message.
                ret.AddReturnedValue(await _serviceManager.UnInstallServiceAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                await this.ShowReturnedSavedFuncInfoForUserControlAsync(
                    ret,
                    ret.HasError ? "خطا در حذف سرویس".GetTranslate() : "سرویس با موفقیت حذف شد".GetTranslate());

                UpdateIsabelServiceUi();
            }
        }

        private async void picStart_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                // The manager's result and any caught exception both feed res, which decides the
                // message text.
                res.AddReturnedValue(await _serviceManager.StartServiceAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                UpdateIsabelServiceUi();

                await this.ShowReturnedSavedFuncInfoForUserControlAsync(
                    res, res.HasError ? "خطا در اجرای سرویس".GetTranslate() : "سرویس با موفقیت اجرا شد".GetTranslate());
            }
        }

        private async void picStop_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                // Same flow as start: disable panel, await the manager, record the outcome, then
                // refresh and report.
                res.AddReturnedValue(await _serviceManager.StopServiceAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                UpdateIsabelServiceUi();

                await this.ShowReturnedSavedFuncInfoForUserControlAsync(
                    res,
                    res.HasError ? "خطا در توقف سرویس".GetTranslate() : "سرویس با موفقیت اجرا شد ".GetTranslate());
            }
        }

        private async void picRestart_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            pnlService.Enabled = false;
            try
            {
                ret.AddReturnedValue(await _serviceManager.RestartServiceAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                pnlService.Enabled = true;
                // Waits 200 ms after the restart call before reading the status for the button
                // refresh.
                await Task.Delay(200);
                UpdateIsabelServiceUi();

                await this.ShowReturnedSavedFuncInfoForUserControlAsync(
                    ret,
                    ret.HasError
                        ? "خطا در راه اندازی مجدد سرویس".GetTranslate()
                        : "سرویس با موفقیت راه اندازی مجدد شد".GetTranslate());
            }
        }

        /// <summary>
        /// Passes the displayed URL text to Process.Start; the text is whatever the IP and port
        /// handlers last wrote.
        /// </summary>
        private void lblUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) =>
            System.Diagnostics.Process.Start(lblUrl.Text);
        private void txtIP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps Ip in step with the box, so ServiceUrl and later reads see the edited
                // address.
                Ip = txtIP.Text;
                if (lblUrl.Visible)
                    lblUrl.Text = ServiceUrl;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void nudPort_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The spinner's range keeps the value within 0 to 65535, so the cast always fits
                // in an int.
                Port = (int)nudPort.Value;
                if (lblUrl.Visible)
                    lblUrl.Text = ServiceUrl;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSetConnectionString_Click(object sender, EventArgs e)
        {
            try
            {
                // The cache is looked up by the ContextGuid set in InitAsync, so this needs
                // InitAsync to have run.
                var cache = ClsCache.GetCache(ContextGuid);
                var source = cache.Source;

                var frmConnection = new FrmSetConnectionString(ContextGuid, source, txtConnectionString.Text);
                // Cancelling the dialog leaves the current connection string untouched.
                if (frmConnection.ShowDialog(this) != DialogResult.OK)
                    return;

                var auth = await DataBaseAction.Instance.GetSqlAuthenticationModeAsync(frmConnection.ConnectionString);
                // Only SQL Server authentication is accepted; any other mode shows the error and
                // clears the box, discarding the previous string as well.
                if (auth!= EnSqlAuthenticationMode.Sql)
                {
                    this.ShowError($"رشته اتصال سرویس معتبر نمی باشد. \r\n" +
                            $" لطفا نام کاربری و رمز عبور مربوط به اس کیو ال را وارد نمایید \r\n Please Use SqlServerAuthentication \r\n {frmConnection.ConnectionString}",
                        "خطا");
                    txtConnectionString.Text = "";
                    return;
                }

                // Stored only after the authentication check passes, so the box never holds a
                // rejected string.
                txtConnectionString.Text = frmConnection.ConnectionString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
