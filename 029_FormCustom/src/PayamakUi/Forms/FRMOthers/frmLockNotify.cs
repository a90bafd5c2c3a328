/*
 * Keeps a hidden form for each context guid whose tray icon shows the lock service hub connection
 * state. GetInstance caches one form per guid in a static dictionary and replaces an entry once
 * its form is disposed. The constructor subscribes to the hub-changed event. The handler waits up
 * to a minute for a window handle, then switches the icon on the UI thread through BeginInvoke.
 */
using FormCustom.Cache;
using FormCustom.Properties;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.Forms.FRMOthers
{
    public class frmLockNotify : CacheBaseForm
    {
        #region Instance
        /// <summary>
        /// Static, so entries last for the process; GetInstance only replaces entries and never
        /// drops one.
        /// </summary>
        private static Dictionary<string, frmLockNotify> _intance = new Dictionary<string, frmLockNotify>();

        private bool _isDisposed;

        /// <summary>
        /// True once Dispose has started here or the base form reports disposal; the hub handler
        /// checks it before touching the icon.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Later calls return at once, so components and the base form are disposed at most
                // once.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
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
                else if (form?.IsDisposed ?? true)
                {
                    form = new frmLockNotify(contextGuid);
                    _intance.Remove(contextGuid);
                    _intance.Add(contextGuid, form);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            // If construction throws, the exception is logged and form is returned as it stands:
            // null for a new guid.
            return form;

        }
        #endregion


        private frmLockNotify(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                EntityCache.LockService.ObdaDexInstances.OnHubChanged += LkEnvironmentHub_Changed;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task LkEnvironmentHub_Changed(object sender, ConnectionEventArgs<HubConnectionState> e)
        {
            try
            {
                // Cancels 60000 ms after creation, so the 100 ms polling below runs about 600
                // rounds at most.
                var token = new CancellationTokenSource(60000).Token;
                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    // Checked again because disposal or the deadline can come between queuing and
                    // running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Only the first state is used; an empty collection makes First throw,
                        // which is logged; Reconnecting reuses the Connecting icon.
                        switch (e.ConnectionData.First())
                        {
                            case HubConnectionState.Connected: notifyIcon1.Icon = Resources.LockConnected; break;
                            case HubConnectionState.Connecting: notifyIcon1.Icon = Resources.LockConnecting; break;
                            case HubConnectionState.Disconnected: notifyIcon1.Icon = Resources.LockDisconnected; break;
                            case HubConnectionState.Reconnecting: notifyIcon1.Icon = Resources.LockConnecting; break;
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Zero opacity, no border, minimized and out of the taskbar, so only the tray icon shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLockNotify));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.ContextMenuStrip1;
            this.notifyIcon1.Text = " ارتباط با سرویس قفل شرکت نمونه";
            this.notifyIcon1.Visible = true;
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // frmLockNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLockNotify";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "FrmScaleNotify";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Owns the tray icon and menu and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIcon1;
        internal ContextMenuStrip ContextMenuStrip1;

    }

}
