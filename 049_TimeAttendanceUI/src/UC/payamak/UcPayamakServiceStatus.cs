/*
 * Shows the connection state of the PayamakClientHubInstances hub as an image in a small bordered
 * picture box. Assigning a non-null Owner initializes the service for the current ContextGuid and
 * Owner. It then subscribes to the hub-change event and shows a success notification, so
 * ContextGuid should be set before Owner. Each hub-change event cancels the previous pending
 * update and waits three seconds before choosing an image, so a quick burst of changes shows only
 * the last one. Dispose unsubscribes and cancels any pending update, and UnInit disposes the hub
 * instance for this context.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.UC.payamak
{
    public class UcPayamakServiceStatus : UserControl, IHasContext
    {
        /// <summary>
        /// Set once by Dispose. It stops a second Dispose from running and feeds the IsDisposed
        /// property.
        /// </summary>
        private bool _isDispose;
        private string _contextGuid;
        private FormCustom.Cache.CacheBaseForm _owner;
        private System.ComponentModel.IContainer components;
        private PictureBox btnStatus;
        private Panel panel1;
        public FormCustom.Cache.CacheBaseForm Owner
        {
            get => _owner;
            set
            {
                try
                {
                    // A null value is ignored, which keeps the earlier owner. Any non-null
                    // assignment, even the same owner again, starts initialization again.
                    if (value == null)
                    {
                        return;
                    }

                    _owner = value;
                    BindingSource();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
        /// <summary>
        /// Shared across hub-change events: each event cancels and replaces it, and Dispose cancels
        /// it and sets it to null.
        /// </summary>
        private CancellationTokenSource _tokenSourceReconnect = new CancellationTokenSource();
        public UcPayamakServiceStatus()
        {
            InitializeComponent();
        }
        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                try
                {
                    // A null or empty value is ignored, so the earlier ContextGuid stays in place.
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }

                    _contextGuid = value;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
        private void BindingSource()
        {
            try
            {
                // The token comes from a local source that nothing cancels. The returned task is
                // not awaited, so failures inside InitService are logged by its own catch block.
                InitService(new CancellationTokenSource().Token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Hides the base property. The flag is set before base.Dispose runs, so it already reads
        /// true while disposal is in progress.
        /// </summary>
        public new bool IsDisposed => _isDispose || base.IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDispose)
                {
                    return;
                }

                _isDispose = true;
                // Unsubscribing before the cancel keeps new events from creating a fresh token
                // source after this one has been cancelled.
                ClientHub.AccountingHubs.PayamakClientHubInstances.OnHubChanged -= PayamakClientHubInstances_OnHubChanged;
                _tokenSourceReconnect?.Cancel();
                _tokenSourceReconnect?.Dispose();
                _tokenSourceReconnect = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task InitService(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await PayamakUi.Classes.PayamakServiceContainter.InitializeServiceAsync(ContextGuid, Owner);
                // Any earlier subscription is removed first, so repeated Owner assignments keep a
                // single subscription. Dispose removes it.
                ClientHub.AccountingHubs.PayamakClientHubInstances.OnHubChanged -= PayamakClientHubInstances_OnHubChanged;
                ClientHub.AccountingHubs.PayamakClientHubInstances.OnHubChanged += PayamakClientHubInstances_OnHubChanged;
                Utility.MessageBoxShowByNotif(false, PacketParser.Entities.NotificationEnum.Success, "تنظیمات جدید سرویس پیامک اعمال شد", "", 3);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task PayamakClientHubInstances_OnHubChanged(object sender, PacketParser.EventArgs.ConnectionEventArgs<HubConnectionState> e)
        {
            try
            {
                // Cancelling the earlier source ends its Task.Delay with TaskCanceledException,
                // which is swallowed below. For example, Connecting at 0 s and Connected at 1 s
                // are cancelled and delayed in turn, so the Connected image appears at about 4 s.
                _tokenSourceReconnect?.Cancel();
                _tokenSourceReconnect = new CancellationTokenSource();
                var token = _tokenSourceReconnect.Token;
                await Task.Delay(3000,token);
                // Only the first reported state is used. An empty ConnectionData makes First
                // throw, and the general catch logs that.
                switch (e.ConnectionData.First())
                {
                    case HubConnectionState.Connected:
                        {
                            btnStatus.Image = Properties.Resources.PayamakConnected;
                            break;
                        }
                    case HubConnectionState.Disconnected:
                        {
                            btnStatus.Image = Properties.Resources.PayamakDisconnected;
                            break;
                        }
                    case HubConnectionState.Connecting:
                        {
                            btnStatus.Image = Properties.Resources.PayamakConnecting;
                            break;
                        }
                    // Reconnecting shares the Unknown image with any state that has no case of its
                    // own.
                    case HubConnectionState.Reconnecting:
                        {
                            btnStatus.Image = Properties.Resources.PayamakUnknown;
                            break;
                        }
                    default:
                        btnStatus.Image = Properties.Resources.PayamakUnknown;
                        break;
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Because the method is async void, callers cannot await it. Failures are only logged
        /// here. Setting instance to null clears only the local variable.
        /// </summary>
        internal async void UnInit()
        {
            try
            {
                var instance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);
                if (instance != null)
                {
                    await instance.DisposeAsync();
                    instance = null;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// The picture box starts with the Unknown image from Dictionary.ResourceUI rather than
        /// Properties.Resources. It sits at (-1,-1) inside the panel.
        /// </summary>
        private void InitializeComponent()
        {
            btnStatus = new PictureBox();
            panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)btnStatus).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnStatus
            // 
            btnStatus.AccessibleRole = AccessibleRole.PushButton;
            btnStatus.Image = Dictionary.ResourceUI.PayamakUnknown;
            btnStatus.Location = new System.Drawing.Point(-1, -1);
            btnStatus.Name = "btnStatus";
            btnStatus.Size = new System.Drawing.Size(27, 25);
            btnStatus.SizeMode = PictureBoxSizeMode.Zoom;
            btnStatus.TabIndex = 3;
            btnStatus.TabStop = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnStatus);
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(28, 27);
            panel1.TabIndex = 2;
            // 
            // UcPayamakServiceStatus
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(panel1);
            Name = "UcPayamakServiceStatus";
            Size = new System.Drawing.Size(27, 26);
            ((System.ComponentModel.ISupportInitialize)btnStatus).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
