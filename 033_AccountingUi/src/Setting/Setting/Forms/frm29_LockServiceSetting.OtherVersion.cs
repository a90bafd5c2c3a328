/*
 * Hosts an embedded UcServiceManager control for editing a lock-service client connection: its
 * address, port and setup address. The constructor keeps the caller's LockClientSetting and
 * creates a LockServiceManager. LoadDataAsync waits for the window handle, fills in defaults and
 * hands a ServiceManagerConfig to the control. FetchDataAsync later copies the control's Config
 * back into that same setting object. Closing the form calls Dispose(true).
 */
using System;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.ViewModel;
using FormCustom.LockService.Class;
using FormCustom.LockService.Entities;
using FormCustom.ServiceManagement;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using PacketParser.Translation;
using static PacketParser.Utilities;
using System.Threading;
using System.Drawing;
using System.Threading.Tasks;
using PacketParser.Settings.Entities;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frm29_LockServiceSetting : frmSettingBaseForm
    {

        /// <summary>
        /// Set before the base dispose runs, so a repeated Dispose call returns at once.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private UcServiceManager ucServiceManager1;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Disposal errors are logged, not rethrown, so closing the form does not throw.
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }



        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // صبر تا هندل فرم آماده شود
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke below needs a created handle;
                    // disposal or cancellation ends the wait.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Setup runs on the UI thread; the lambda checks again because the form may close
                // between queuing and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // A null setting gets a new default setting; an empty address or a port
                        // that is not positive resets those values on the object passed to the
                        // constructor, so the edits still reach the caller's setting.
                        if (_setting == null)
                            _setting = new LockClientSetting("127.0.0.1", AccSetting.GetIp(), 7596);
                        else if (string.IsNullOrEmpty(_setting.Ip) || _setting.Port <= 0)
                        {
                            _setting.Ip = "127.0.0.1";
                            _setting.Port = 7596;
                            if (string.IsNullOrEmpty(_setting.SetUpIp))
                                _setting.SetUpIp = AccSetting.GetIp();
                        }

                        var config = new ServiceManagerConfig
                        {
                            Ip = _setting.Ip,
                            Port = _setting.Port,
                            Manager = _lockService,
                            HandleConnectionString = false,
                            SetUpIp = _setting.SetUpIp,
                        };
                        // InitAsync is started on the thread pool and not awaited, so
                        // LoadDataAsync returns first and these catch blocks never see its
                        // exceptions.
                        Task.Run(() => ucServiceManager1.InitAsync(config, token));
                    }
                    catch (OperationCanceledException)
                    {
                        // به صورت عمدی لاگ نمی‌زنیم
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }

                }));
            }
            catch (OperationCanceledException)
            {
                // نادیده گرفته می‌شود
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }



        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // EndEdit runs before Config is read, so the values copied below are those the
                // control holds after it.
                ucServiceManager1.EndEdit();

                var server = ucServiceManager1.Config;

                // The address is replaced only when ParsIP accepts it, otherwise the old Ip stays;
                // port and setup address are copied unconditionally.
                if (ParsIP(server.Ip))
                    _setting.Ip = server.Ip;

                _setting.Port = server.Port;
                _setting.SetUpIp = server.SetUpIp;
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // The work is synchronous, so a completed task satisfies the async override.
            return Task.CompletedTask;
        }

        private readonly FormCustom.LockService.Class.LockServiceManager _lockService;
        private LockClientSetting _setting;
        public frm29_LockServiceSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting, FormCustom.LockService.Class.LockClientSetting lockClientSetting) : base(contextGuid, setting, cashierSetting)
        {
            try
            {
                InitializeComponent();
                // Kept by reference, so FetchDataAsync writes edits into the caller's object.
                _setting = lockClientSetting;
                // This one manager instance is later passed to the control through
                // ServiceManagerConfig.Manager.
                _lockService = new FormCustom.LockService.Class.LockServiceManager(contextGuid, this, ENSource.BackUp);
                ucServiceManager1.ForeColor = Color.FromArgb(64, 64, 64);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Lays out one anchored, scrollable, right-to-left UcServiceManager on a borderless form
        /// and wires FormClosed to the dispose handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucServiceManager1 = new UcServiceManager();
            this.SuspendLayout();
            // 
            // ucServiceManager1
            // 
            this.ucServiceManager1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucServiceManager1.AutoScroll = true;
            this.ucServiceManager1.Config = null;
            this.ucServiceManager1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucServiceManager1.Location = new Point(3, 4);
            this.ucServiceManager1.Margin = new Padding(5);
            this.ucServiceManager1.Name = "ucServiceManager1";
            this.ucServiceManager1.RightToLeft = RightToLeft.Yes;
            this.ucServiceManager1.Size = new Size(524, 343);
            this.ucServiceManager1.TabIndex = 1017;
            // 
            // frm29_LockServiceSetting
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(529, 361);
            this.Controls.Add(this.ucServiceManager1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frm29_LockServiceSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frm18_CustomersSetting";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
