/*
 * Edits the lock client's connection settings (IP, port, setup IP) through an embedded
 * service-manager control. The constructor loads the stored setting and copies its IP and port for
 * later comparison. It also creates the lock service manager and starts a background setup bound
 * to a 60-second token. That setup waits for the window handle, then on the UI thread builds a
 * config and starts the control's async initialisation. The OK button reads the edited config
 * back, validates the IP, saves the setting, warns when an installed service needs reinstalling,
 * and closes. Cancel and FormClosed both dispose the form through a run-once guard.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using FormCustom.ServiceManagement;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.LockService.Forms
{
    public partial class frmLockSetting :LkUiFactory
    {
        #region Global Variable

        private bool _isDispose = false;
        private LockServiceManager _lockService;
        private CancellationTokenSource _token;
        private LockClientSetting _setting;
        private LockClientSetting _settingOrginal;
        /// <summary>
        /// Also reports true as soon as the local flag is set, so background steps stop once
        /// Dispose starts, before the base form has finished tearing down.
        /// </summary>
        public new bool IsDisposed => _isDispose || base.IsDisposed;

        #endregion

        #region Function

      

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cancel and FormClosed can both reach Dispose, so the flag makes any later call
                // return at once.
                if (_isDispose)
                    return;
                _isDispose = true;

                // Cancelling before disposing lets SetDataAsync and InitAsync, which share this
                // token, see the request and stop.
                _token?.Cancel();
                _token?.Dispose();
                _token = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, and this task starts in the constructor
                // before the form is shown. It therefore polls every 100 ms, bounded by the
                // token's 60-second limit.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        if (string.IsNullOrEmpty(_setting?.Ip) || (_setting?.Port ?? 0) <= 0)
                            _setting = new LockClientSetting("127.0.0.1", "0.0.0.0", 7596);

                        ServiceManagerConfig config = new ServiceManagerConfig
                        {
                            Ip = _setting.Ip,
                            Port = _setting.Port,
                            Manager = _lockService,
                            HandleConnectionString = false,
                            SetUpIp = _setting.SetUpIp
                        };
                        // Initialisation runs off the UI thread with the same token, so it is cut
                        // short on disposal or after 60 seconds.
                        Task.Run(() => ucServiceManager1.InitAsync(config, token));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region UI Event

        public frmLockSetting(string contextGuid, ENSource source): base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _setting = LockClientSetting.GetSetting(); 
                // Only Ip and Port are copied, because btnOk_OnClick compares just these two to
                // decide on the reinstall warning.
                _settingOrginal = new LockClientSetting { Ip = _setting.Ip, Port = _setting.Port };
                _lockService = new LockServiceManager(contextGuid, this, source);
                // The source cancels itself after 60000 ms, which bounds both the handle wait and
                // the control setup.
                _token = new CancellationTokenSource(60000);
                var token= _token.Token;
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmLockSetting_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Commits any pending edits in the control so that Config reflects what the user
                // typed.
                ucServiceManager1.EndEdit();
                ServiceManagerConfig config = ucServiceManager1.Config;
                // An invalid IP keeps the previous Ip and records an error, while port and setup
                // IP are still assigned and saved below.
                if (Utilities.ParsIP(config.Ip))
                    _setting.Ip = config.Ip;
                else
                    res.AddError("Ip وارد شده نا معتبر نیست");

                _setting.Port = config.Port;
                _setting.SetUpIp = config.SetUpIp;
                await LockClientSetting.SetSettingAsync(_setting);

                // Warns only when the service is in any state other than NotInstalled and Ip or
                // Port differ from the loaded values. A change to SetUpIp alone does not trigger
                // it.
                if (_lockService.Manager.CheckService() != ServiceStatus.NotInstalled &&
                    (_settingOrginal.Ip != _setting.Ip || _settingOrginal.Port != _setting.Port))
                    res.AddWarning("با توجه به تغییر تنظیمات، سرویس قفل را حذف و مجددا نصب نمایید ");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddError(ex.Message);
            }
            finally
            {
                // An error is shown and the form stays open. Otherwise any warning is shown first,
                // then the form closes with DialogResult.OK.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                else
                {
                    if (res.HasWarning)
                        await this.ShowReturnedSavedFuncInfoAsync(res, "هشدار سیستم");
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            // Disposes directly instead of calling Close; the guard flag turns any later Dispose
            // call into a no-op.
            Dispose(true);
        }

        private void frmLockSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion
    }
}
