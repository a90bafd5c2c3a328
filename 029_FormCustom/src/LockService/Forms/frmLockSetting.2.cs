/*
 * Lets the user view and edit the lock client's IP, port and setup IP through an embedded service
 * manager control. The constructor loads the saved settings, keeps a copy of the original IP and
 * port, creates the lock service manager and starts a background wait for the window handle,
 * bounded by a 60-second token. Once the handle exists, the wait hands off to the UI thread, which
 * builds the control's config and starts its initialisation. OK reads the edited values back,
 * checks the IP, saves, and warns when an installed service needs reinstalling. Both Cancel and
 * closing the form go through Dispose, which runs its body only once.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.LockService.Class;
using FormCustom.ServiceManagement;
using FormCustom.UC;
using PacketParser.BusinessLayer;

namespace FormCustom.LockService.Forms
{
    public partial class frmLockSetting : AccountingBaseForm
    {
        /// <summary>
        /// Reports disposed as soon as this form's own Dispose has started, so background work
        /// stops before base disposal finishes.
        /// </summary>
        public bool IsDisposed => _isDispose || base.IsDisposed;
        private bool _isDispose = false;
        private LockServiceManager _lockService;
        private LockClientSetting _setting;
        /// <summary>
        /// Holds only the IP and port, which btnOk_OnClick compares against to decide on the
        /// reinstall warning.
        /// </summary>
        private LockClientSetting _settingOrginal;
        /// <summary>
        /// Cancelled in Dispose, and also expires by itself 60 seconds after construction.
        /// </summary>
        private CancellationTokenSource _token;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cancel disposes directly and FormClosed disposes again, so the second call must
                // return early.
                if (_isDispose) return;
                _isDispose = true;
                // Cancelling before disposal lets the wait loop, the queued UI callback and the
                // control's init see the stop request.
                _token?.Cancel();
                _token?.Dispose();
                _token = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // Polls every 100 ms because BeginInvoke needs a window handle; it gives up on
                // disposal or when the 60-second token expires.
                while (true)
                {
                    if (IsDisposed || token.IsCancellationRequested) break;
                    if (!this.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested) break;
                    this.BeginInvoke((Action)(() =>
                    {
                        // Checked again on the UI thread because the form may be disposed between
                        // queueing and running.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        try
                        {
                            // Falls back to defaults when the IP is empty or the port is not
                            // positive; for example, a saved port of 0 becomes port 7596 on
                            // 127.0.0.1.
                            if (string.IsNullOrEmpty(_setting?.Ip) || (_setting?.Port ?? 0) <= 0)
                            {
                                _setting = new LockClientSetting("127.0.0.1", "0.0.0.0", 7596);
                            }
                            ServiceManagerConfig config = new ServiceManagerConfig()
                            {
                                Ip = _setting.Ip,
                                Port = _setting.Port,
                                Manager = _lockService,
                                HandleConnectionString = false,
                                SetUpIp = _setting.SetUpIp,
                            };
                            // Runs off the UI thread with the same token, so closing or the
                            // timeout stops it too.
                            SafeTask.Run(() => ucServiceManager1.InitAsync(config, token));
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }));
                    // A single queued callback is enough, so the loop ends once the handle exists.
                    break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frmLockSetting(string contextGuid, PacketParser.Entities.ENSource source) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _setting = LockClientSetting.GetSetting();
                // SetUpIp is left out, so changing only it never triggers the reinstall warning.
                _settingOrginal = new LockClientSetting()
                {
                    Ip = _setting.Ip,
                    Port = _setting.Port,
                };
                _lockService = new LockServiceManager(contextGuid, this, source);
                _token = new CancellationTokenSource(60000);
                var token = _token.Token;
                SafeTask.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmLockSetting_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape: btnCancel.PerformClick(); break;
                    case Keys.F5: btnOk.PerformClick(); break;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Commits pending edits so that Config reflects what the user typed.
                ucServiceManager1.EndEdit();
                var config = ucServiceManager1.Config;
                // An invalid IP keeps the previous value and records an error, yet port and setup
                // IP are still saved below.
                if (Utilities.ParsIP(config.Ip))
                {
                    _setting.Ip = config.Ip;
                }
                else
                {
                    res.AddError(Utilities.GetTranslate("Ip وارد شده نا معتبر نیست"));
                }
                _setting.Port = config.Port;
                _setting.SetUpIp = config.SetUpIp;
                await LockClientSetting.SetSettingAsync(_setting);
                // For example, changing port 7596 to 7600 while the service is installed adds a
                // warning, but the dialog still closes with OK.
                if ((_lockService.CheckService() != ServiceStatus.Uninstall) &&
                    (_settingOrginal.Ip != _setting.Ip ||
                    _settingOrginal.Port != _setting.Port))
                {
                    res.AddWarning(Utilities.GetTranslate("با توجه به تغییر تنظیمات، سرویس قفل را حذف و مجددا نصب نمایید "));
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddError(ex.Message);
            }
            finally
            {
                // An exception is recorded in res as an error, so the dialog does not close
                // with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    if (res.HasWarning)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync
                        (res, Utilities.GetTranslate("هشدار سیستم"));
                    }
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            // Disposes the form directly instead of setting a DialogResult.
            this.Dispose(true);
        }

        private void frmLockSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Relies on the one-time guard in Dispose when Cancel already disposed.
            Dispose(true);
        }

    }

}
