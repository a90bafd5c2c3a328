/*
 * Keeps one invisible form per context GUID whose only visible part is a system tray icon with a
 * context menu, and uses that icon to show the scale connection status. GetInstance caches the
 * forms in a static dictionary and replaces any that have been disposed. The constructor sets the
 * icon from the current ServiceStatus, subscribes to its Changed event and forces handle creation,
 * so later updates can be posted to the UI thread with BeginInvoke. The menu items and a
 * double-click open the settings, memory-message, about and main windows. Opening the main window
 * is serialized through a semaphore shared by every instance.
 */
#nullable disable
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Properties;
using FormCustom.Cache;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Forms.Scale;
using AccountingUi.ScaleUi.Forms.Scale;
using ScaleUi_CSharp.Other;
using ScaleUi_CSharp.Services;
using Serilog;

namespace ScaleUi_CSharp.Notification
{
    public class FrmScaleNotify : CacheBaseForm
    {
        /// <summary>
        /// One cached form per context GUID; an entry whose form has been disposed is replaced on
        /// the next GetInstance lookup.
        /// </summary>
        static Dictionary<string, FrmScaleNotify> _intance= new Dictionary<string, FrmScaleNotify>();
        /// <summary>
        /// An initial and maximum count of 1 makes this a single gate shared by all instances; only
        /// DisplayMainUiAsync uses it.
        /// </summary>
        static SemaphoreSlim _displayNotifySemaphore = new SemaphoreSlim(1, 1);

        private readonly UtilityService _initService;
        readonly ServiceProvider? _serviceProvider;

        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIcon1;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem CMSSettings;
        internal ToolStripMenuItem CMSScaleSettings;
        internal ToolStripMenuItem CMSScale_WriteMemMessages;
        internal ToolStripSeparator ToolStripSeparator8;
        internal ToolStripMenuItem CMAbout;
        internal ToolStripSeparator ToolStripSeparator10;

        /// <summary>
        /// Returns the cached form for the GUID, or creates one when the key is absent or the
        /// cached form is disposed. A key stored with a null value returns null. If an exception
        /// occurs, it is logged and the method returns whatever it had found so far.
        /// </summary>
        public static FrmScaleNotify GetInstance(string contextGuid)
        {

            FrmScaleNotify _instance = null;
            try
            {
                if (_intance.TryGetValue(contextGuid,out _instance) == false)
                {
                    _instance = new FrmScaleNotify(contextGuid);
                    _intance.Add(contextGuid, _instance);
                }
                else if (_instance is not null)
                {
                    // A disposed form cannot be reused. Remove comes before Add because Add throws
                    // on a duplicate key.
                    if (_instance.IsDisposed)
                    {
                        _instance = new FrmScaleNotify(contextGuid);
                        _intance.Remove(contextGuid);
                        _intance.Add(contextGuid, _instance);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return _instance;
        }

        /// <summary>
        /// Private, so every form is created through GetInstance.
        /// </summary>
        private FrmScaleNotify(string contextGuid) : base(contextGuid)
        {
            try
            {
                // Initial service and UI configurations
                _initService = ScaleInitializer.ServiceProvider.GetService<UtilityService>();

                // Initial service and UI configurations
                InitializeComponent();

                // Connected selects the success icon, InProgress the fail icon, and any other
                // status the error icon. FrmScaleNotify_Changed repeats this mapping, so the two
                // must change together.
                switch (ScaleInitializer.ServiceProvider.GetService<ServiceStatus>().Status)
                {
                    case MultipleConnectionStatus.Connected:
                        notifyIcon1.Icon = Resources.digital_scale_success;
                        break;
                    case MultipleConnectionStatus.InProgress:
                        notifyIcon1.Icon = Resources.digital_scale_fail;
                        break;
                    default:
                        notifyIcon1.Icon = Resources.digital_scale_error;
                        break;
                }

                //✅ اشتراک در رویداد تغییر وضعیت
                ScaleInitializer.ServiceProvider.GetService<ServiceStatus>()!.Changed += FrmScaleNotify_Changed;

                // The form is never shown, so without this call its handle would not exist.
                // BeginInvoke in the status handler and in ShowNoificationAsync needs a handle,
                // and those methods would otherwise poll until their 60-second limit ran out.
                CreateHandle();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This handler is async void and may run on whatever thread raises Changed. Every
        /// exception is therefore caught and logged here, because none can reach a caller.
        /// </summary>
        private async void FrmScaleNotify_Changed(object sender, MultipleConnectionStatusEventArgs e)
        {
            try
            {
                // The token cancels after 60000 ms. With a 100 ms delay, that allows roughly 600
                // polls before the handler gives up.
                var timeCancellationToken = new CancellationTokenSource(60000).Token;

                Console.WriteLine($"ServiceStatus Status: {e.Status.ToString()}");

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);//wait for handle to create

                    if (this.IsDisposed || timeCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }




                // Posts the icon change to the UI thread without blocking the thread that raised
                // the event.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // e.Token lets the raiser cancel an update that is already queued but has
                        // gone stale.
                        if (this.IsDisposed || e.Token.IsCancellationRequested) return;

                        switch (e.Status)
                        {
                            case MultipleConnectionStatus.Connected:
                                notifyIcon1.Icon = Resources.digital_scale_success;
                                break;
                            case MultipleConnectionStatus.InProgress:
                                notifyIcon1.Icon = Resources.digital_scale_fail;
                                break;
                            default:
                                notifyIcon1.Icon = Resources.digital_scale_error;
                                break;
                        }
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

        /// <summary>
        /// The timeout is passed to ShowBalloonTip in milliseconds. The method waits for the handle
        /// in the same way as the status handler. It completes once the work is posted, before the
        /// balloon actually appears.
        /// </summary>
        internal async Task ShowNoificationAsync(int timeout, String message, string title, ToolTipIcon icon)
        {
            try
            {

                var timeCancellationToken = new CancellationTokenSource(60000).Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);//wait for handle to create

                    if (this.IsDisposed || timeCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // When the handle already exists the loop body never runs, so the disposal and
                // timeout checks are made here.
                if (this.IsDisposed || timeCancellationToken.IsCancellationRequested)
                {
                    return;
                }

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form may be disposed, or the 60 seconds may
                        // elapse, between posting this delegate and running it.
                        if (this.IsDisposed || timeCancellationToken.IsCancellationRequested) return;

                        notifyIcon1.ShowBalloonTip(timeout, title, message, icon);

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

        private void FrmScaleNotify_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Awaits the asynchronous setup of the settings form, shows it modally, and disposes it
        /// once it closes.
        /// </summary>
        private async void CMSSettings_Click(object sender, EventArgs e)
        {
            try
            {
                var frmSetting = await FRMSetting.Initialize(ContextGuid);
                frmSetting.ShowDialog();
                frmSetting.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMSScale_WriteMemMessages_Click(object sender, EventArgs e)
        {
            try
            {
                new FRMScale_MemMessages().ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMAbout_Click(object sender, EventArgs e)
        {
            try
            {
                var frmAbout = new frmAboutUs(ContextGuid);
                frmAbout.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The returned task is discarded; DisplayMainUiAsync logs its own errors.
        /// </summary>
        private void CMSScaleSettings_Click(object sender, EventArgs e)
        {
            DisplayMainUiAsync(default);
        }

        /// <summary>
        /// Double-clicking the tray icon opens the same main window as the menu item.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DisplayMainUiAsync(default);
        }

        private async Task DisplayMainUiAsync(CancellationToken token = default)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Returns false after 60 seconds without the gate. The method still continues, but
                // the finally block then skips Release, so the count never rises above 1.
                semaphoreHasBeenTaken = await _displayNotifySemaphore.WaitAsync(60000);

                if (token.IsCancellationRequested) return;

                var frmScaleMain = new FrmScaleMain(ContextGuid);

                if (frmScaleMain.IsDisposed) return;

                if (token.IsCancellationRequested) return;

                // Show is non-modal, so the gate is held only while the window is being created
                // and shown, not while it stays open.
                frmScaleMain.Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _displayNotifySemaphore.Release();
                }
            }
        }

        /// <summary>
        /// The components container owns the tray icon and the menu, so disposing it also removes
        /// the icon from the tray.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form is 10×10, borderless, fully transparent, minimized and hidden from the taskbar,
        /// so only the tray icon is visible. The resource icon set here is replaced at once by the
        /// constructor's status switch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmScaleNotify));
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
            this.CMSSettings = new ToolStripMenuItem();
            this.CMSScaleSettings = new ToolStripMenuItem();
            this.CMSScale_WriteMemMessages = new ToolStripMenuItem();
            this.ToolStripSeparator8 = new ToolStripSeparator();
            this.CMAbout = new ToolStripMenuItem();
            this.ToolStripSeparator10 = new ToolStripSeparator();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.ContextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "نرم افزار جامع ارتباط با ترازوهای دیجیتال آریا سامانه\r\n";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.CMSSettings,
            this.CMSScaleSettings,
            this.CMSScale_WriteMemMessages,
            this.ToolStripSeparator8,
            this.CMAbout,
            this.ToolStripSeparator10});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(265, 104);
            // 
            // CMSSettings
            // 
            this.CMSSettings.Name = "CMSSettings";
            this.CMSSettings.Size = new System.Drawing.Size(264, 22);
            this.CMSSettings.Text = "تنظیمات";
            this.CMSSettings.Click += new EventHandler(this.CMSSettings_Click);
            // 
            // CMSScaleSettings
            // 
            this.CMSScaleSettings.Name = "CMSScaleSettings";
            this.CMSScaleSettings.Size = new System.Drawing.Size(264, 22);
            this.CMSScaleSettings.Text = "نرم افزار جامع ارتباط با ترازوهای دیجیتال";
            this.CMSScaleSettings.Click += new EventHandler(this.CMSScaleSettings_Click);
            // 
            // CMSScale_WriteMemMessages
            // 
            this.CMSScale_WriteMemMessages.Name = "CMSScale_WriteMemMessages";
            this.CMSScale_WriteMemMessages.Size = new System.Drawing.Size(264, 22);
            this.CMSScale_WriteMemMessages.Text = "مشاهده دستورات حافظه";
            this.CMSScale_WriteMemMessages.Click += new EventHandler(this.CMSScale_WriteMemMessages_Click);
            // 
            // ToolStripSeparator8
            // 
            this.ToolStripSeparator8.Name = "ToolStripSeparator8";
            this.ToolStripSeparator8.Size = new System.Drawing.Size(261, 6);
            // 
            // CMAbout
            // 
            this.CMAbout.Name = "CMAbout";
            this.CMAbout.Size = new System.Drawing.Size(264, 22);
            this.CMAbout.Text = "درباره ما...";
            this.CMAbout.Click += new EventHandler(this.CMAbout_Click);
            // 
            // ToolStripSeparator10
            // 
            this.ToolStripSeparator10.Name = "ToolStripSeparator10";
            this.ToolStripSeparator10.Size = new System.Drawing.Size(261, 6);
            // 
            // FrmScaleNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmScaleNotify";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "FrmScaleNotify";
            this.WindowState = FormWindowState.Minimized;
            this.Load += new EventHandler(this.FrmScaleNotify_Load);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
