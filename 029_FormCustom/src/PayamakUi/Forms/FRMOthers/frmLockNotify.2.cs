/*
 * A hidden, fully transparent form hosts a tray icon, and the icon shows the connection state that
 * LockApiCollectionWithHealth reports. GetInstance keeps one form per context guid in a static
 * dictionary and replaces any cached form that is disposed. The constructor subscribes an async
 * handler to the health event. That handler waits for the window handle, then queues the icon
 * change onto the UI thread with BeginInvoke. Dispose uses a flag, so only the first call releases
 * components and the base form.
 */
using EntityCache.Services;
using FormCustom;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.Forms.FRMOthers
{
    public class frmLockNotify : AccountingBaseForm
    {
        /// <summary>
        /// Holds at most one form per context guid; an entry for a disposed form stays until the
        /// next GetInstance for that guid replaces it.
        /// </summary>
        private static Dictionary<string, frmLockNotify> _intance = new Dictionary<string, frmLockNotify>();

        bool _isDisposed;
        /// <summary>
        /// This hides Form.IsDisposed rather than overriding it, so code holding a Form-typed
        /// reference sees only base.IsDisposed.
        /// </summary>
        public new bool IsDisposed { get => _isDisposed || base.IsDisposed; }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                // The flag is set before disposing, so the event handler's IsDisposed checks stop
                // it even if base.Dispose throws.
                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public static frmLockNotify GetInstance(string contextGuid)
        {
            frmLockNotify form = null;

            try
            {
                if (!_intance.TryGetValue(contextGuid, out form))
                {
                    form = new frmLockNotify(contextGuid);
                    _intance.Add(contextGuid, form);
                }
                else
                {
                    // A null stored value counts as disposed and is replaced like a disposed form.
                    if (form?.IsDisposed ?? true)
                    {
                        form = new frmLockNotify(contextGuid);
                        _intance.Remove(contextGuid);
                        _intance.Add(contextGuid, form);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // This can be null when an exception is logged before a form is assigned.
            return form;
        }
        private frmLockNotify(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                LockApiCollectionWithHealth.Instance.HealthStatusChangedAsync += ApiCollection_HealthStatusChangedAsync;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async Task ApiCollection_HealthStatusChangedAsync(object sender, EnConnectionState arg)
        {
            // The token cancels after 60000 ms; this bounds the handle wait and also stops a
            // queued UI callback that runs later than that.
            var token = new CancellationTokenSource(60000).Token;

            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms, about 600 times
                // at most before the token cancels.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke returns without waiting, so the task finishes before the icon
                // actually changes.
                this.BeginInvoke(new Action(() =>
                {
                    // The form can be disposed between queuing and running, so this checks again
                    // on the UI thread.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        switch (arg)
                        {
                            case EnConnectionState.Disconnected:
                                notifyIcon1.Icon = FormCustom.Properties.Resources.LockDisconnected;
                                break;
                            case EnConnectionState.Connecting:
                                notifyIcon1.Icon = FormCustom.Properties.Resources.LockConnecting;
                                break;
                            case EnConnectionState.Connected:
                                notifyIcon1.Icon = FormCustom.Properties.Resources.LockConnected;
                                break;
                            // Standby reuses the Connecting icon; any other state leaves the
                            // current icon in place.
                            case EnConnectionState.Standby:
                                notifyIcon1.Icon = FormCustom.Properties.Resources.LockConnecting;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #region View Code

        private IContainer components;
        private NotifyIcon notifyIcon1;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

        /// <summary>
        /// The form is borderless, minimized, has zero opacity and is kept out of the taskbar; the
        /// tray icon and its context menu are its only visible parts.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLockNotify));
            notifyIcon1 = new NotifyIcon(components);
            ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            SuspendLayout();
            // 
            // notifyIcon1
            // 
            notifyIcon1.ContextMenuStrip = ContextMenuStrip1;
            notifyIcon1.Text = " ارتباط با سرویس قفل آریا سامانه";
            notifyIcon1.Visible = true;
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ContextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // frmLockNotify
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(10, 10);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "frmLockNotify";
            Opacity = 0D;
            ShowInTaskbar = false;
            Text = "FrmScaleNotify";
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
            ResumeLayout(false);
        }

        #endregion
    }

}
