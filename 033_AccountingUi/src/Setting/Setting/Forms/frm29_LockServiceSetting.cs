/*
 * Provides a settings page that edits the address, port and setup address of a lock client setting
 * through an embedded service manager control. The constructor keeps the setting object it is
 * given and creates a lock service manager tied to this form. LoadDataAsync waits for the window
 * handle, fills in defaults and hands a config to the control on the UI thread. FetchDataAsync
 * copies the control's edited values back onto that same setting object, and closing the form
 * disposes it.
 */
using FormCustom.LockService.Class;
using FormCustom.ServiceManagement;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frm29_LockServiceSetting : frmSettingBaseForm
    {
        private bool _isDisposed;
        private LockServiceManager _lockService;
        private LockClientSetting _setting;


        /// <summary>
        /// Combines the local flag, which Dispose sets before disposing anything, with the base
        /// form's own state.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a created handle, so this polls every 100 ms and rechecks
                // disposal and cancellation after each wait.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the body on the UI thread and returns at once, so exceptions
                // rethrown inside surface on the UI thread rather than in this method's task.
                BeginInvoke(new Action(() =>
                {
                    // Checks again because the form may be disposed or the token cancelled between
                    // queuing and running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // A null setting gets a new default setting; an empty address or a port of
                        // zero or below resets those values on the object passed to the constructor.
                        if (_setting == null)
                            _setting = new LockClientSetting("127.0.0.1", "0.0.0.0", 7596);
                        else if (string.IsNullOrEmpty(_setting.Ip) || _setting.Port <= 0)
                        {
                            _setting.Ip = "127.0.0.1";
                            _setting.Port = 7596;
                            if (string.IsNullOrEmpty(_setting.SetUpIp))
                                _setting.SetUpIp = "0.0.0.0";
                        }

                        var config = new ServiceManagerConfig
                        {
                            Ip = _setting.Ip,
                            Port = _setting.Port,
                            Manager = _lockService,
                            HandleConnectionString = false,
                            SetUpIp = _setting.SetUpIp
                        };

                        // InitAsync runs on the thread pool and is not awaited, so LoadDataAsync
                        // finishes before the control has finished initializing.
                        Task.Run(() => ucServiceManager1.InitAsync(config, token, null));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, ResourceReader.FormCustom_SystemError_);
                        throw;
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, ResourceReader.FormAccounting_SystemError_);
                throw;
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Commits any pending edit in the control before its Config is read.
                ucServiceManager1.EndEdit();
                var cfg = ucServiceManager1.Config;

                // The address is copied only when ParsIP returns true, otherwise the previous
                // address stays; the port and setup address are copied without a check, and
                // failures are only logged.
                if (Utilities.ParsIP(cfg.Ip)) _setting.Ip = cfg.Ip;

                _setting.Port = cfg.Port;
                _setting.SetUpIp = cfg.SetUpIp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, ResourceReader.clsMessage_Operation_Faild);
            }

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated calls return early, since closing the form already calls Dispose
                // and the framework may call it again.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ResourceReader.clsMessage_Operation_Faild);
            }
        }

        public frm29_LockServiceSetting(string contextGuid,
            AccGlobalSettings setting, UserSettings cashierSetting, LockClientSetting lockClientSetting) : base(
            contextGuid,
            setting, cashierSetting)
        {
            try
            {
                InitializeComponent();
                _setting = lockClientSetting;
                _lockService = new LockServiceManager(contextGuid, this, ENSource.Desktop);
                ucServiceManager1.ForeColor = Color.FromArgb(64, 64, 64);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ResourceReader.clsMessage_Operation_Faild);
            }
        }

        /// <summary>
        /// Disposes the form as soon as it closes; the guard in Dispose makes any later call return
        /// without effect.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private UcServiceManager ucServiceManager1;

        private void InitializeComponent()
        {
            ucServiceManager1 = new UcServiceManager();
            SuspendLayout();
            // 
            // ucServiceManager1
            // 
            ucServiceManager1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            ucServiceManager1.AutoScroll = true;
            ucServiceManager1.Config = null;
            ucServiceManager1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucServiceManager1.Location = new Point(3, 4);
            ucServiceManager1.Margin = new Padding(5);
            ucServiceManager1.Name = "ucServiceManager1";
            ucServiceManager1.RightToLeft = RightToLeft.Yes;
            ucServiceManager1.Size = new Size(524, 343);
            ucServiceManager1.TabIndex = 1017;
            // 
            // frm29_LockServiceSetting
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(249, 250, 255);
            ClientSize = new Size(529, 361);
            Controls.Add(ucServiceManager1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 5, 4, 5);
            Name = "frm29_LockServiceSetting";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "frm18_CustomersSetting";
            FormClosed += frm09_KioskSetting_FormClosed;
            ResumeLayout(false);
        }

        #endregion
    }
}
