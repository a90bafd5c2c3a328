/*
 * A WinForms control shows the connection state of one context as a picture with a tooltip.
 * Setting ContextGuid starts a polling loop that waits until a cache exists for that context,
 * subscribes to the cache's logged-in, connected and disconnected events, and shows the current
 * login state once. The events and that first state are each turned into a message, image and
 * color and passed to CreateMessageAsync. CreateMessageAsync records them as the last state and
 * posts the tooltip and image update to the UI thread, but only while the parent form is visible.
 * The parent form's VisibleChanged replays the recorded state, Dispose unhooks the cache and form
 * events, and a context menu offers reconnecting or opening a status window.
 */
using PacketParser.Entities;
using PacketParser;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using FormCustom.Properties;

namespace FormCustom.SignalRConnection.Uc
{
    public class UcCacheStatus : UserControl, IHasContext
    {
        /// <summary>
        /// Set at the start of Dispose, so IsDisposed turns true, and the polling and message loops
        /// stop, before base disposal finishes.
        /// </summary>
        private bool _isDispose;
        /// <summary>
        /// Set once the cache events are subscribed; the polling loop exits after the iteration
        /// that sets it.
        /// </summary>
        private bool _isEventHandlerCreate;
        /// <summary>
        /// When false, the status menu item is hidden every time the context menu opens.
        /// </summary>
        public bool ShowStatusMenu { get; set; } = true;
        private ToolTip _tip;
        /// <summary>
        /// Found lazily by FindForm in CreateMessageAsync and kept, so VisibleChanged is hooked
        /// only once.
        /// </summary>
        private Form parentForm;
        /// <summary>
        /// Last shown text, already including any appended error text; replayed with _lastpRes when
        /// the parent form's visibility changes.
        /// </summary>
        private string _lastMessage;
        /// <summary>
        /// Completed and replaced on each visibility change of the parent form.
        /// </summary>
        private TaskCompletionSource<bool> _parentFormVisibilityChanged = new TaskCompletionSource<bool>();
        private string _contextGuid;
        /// <summary>
        /// When non-empty, appended in parentheses to the next message; cleared on connect, on
        /// reconnect and by most ViewMessage branches.
        /// </summary>
        private string _errorMessage;
        private Bitmap _lastpRes;
        private Color _lastpColor;

        public UcCacheStatus()
        {
            InitializeComponent();
        }
        public string ContextGuid
        {
            get { return _contextGuid; }
            // Null or empty values are ignored and keep the previous guid; each non-empty value
            // creates a new tooltip and starts another polling loop.
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    _contextGuid = value;
                    _tip = new ToolTip();
                    BindingSource();

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        void BindingSource()
        {
            var line = 0;
            try
            {
                var cont = WebContextHolder.GetWebContextHolder(ContextGuid);
                line = 10;
                // Not awaited, so the setter returns at once while the loop keeps running through
                // its continuations.
                HandledCacheEventsAsync();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Polls the cache for this context at random intervals until it is found, then subscribes
        /// once and shows the current state.
        /// </summary>
        private async Task HandledCacheEventsAsync()
        {
            while (true)
            {
                try
                {
                    // Random delay of 0 to 999 ms on each pass.
                    await Task.Delay(new Random().Next(1000));
                    if (IsDisposed || string.IsNullOrEmpty(_contextGuid))
                        break;
                    var contextCache = EntityCache.ClsCache.GetCache(ContextGuid);
                    // No cache yet: wait again and loop, because _isEventHandlerCreate is still
                    // false.
                    if (contextCache == null)
                    {
                        await Task.Delay(new Random().Next(1000));
                    }
                    else
                    {
                        if (IsDisposed)
                            break;
                        _isEventHandlerCreate = true;
                        contextCache.BufferLoggedIn += LoginExtention_OnLoginResponse;
                        contextCache.BufferConnected += Buffer_Connected;
                        contextCache.BufferDisconnected += Buffer_Disconnected;
                        var loginState = EntityCache.ClsCache.GetCache(ContextGuid).BufferLoginState;
                        // A null login state means no login result exists yet, and it is shown as
                        // a failed connection.
                        if (loginState == null)
                        {
                            Task.Run(() => CreateMessageAsync("ارتباط با سرور برقرار نیست",
                                Resources.connection_failed, Color.Red));
                        }
                        else
                        {
                            // Only Success gets the success image; every listed failure status and
                            // any other value use the default branch, whose text is the status
                            // display name and the result message joined by a dash, e.g.
                            // "Status-Message".
                            switch (loginState.Status)
                            {

                                case EnLoginResult.Success:
                                    Task.Run(() => CreateMessageAsync("ارتباط  با سرور برقرار است",
                                        Resources.connection_succsess, Color.Blue));
                                    break;
                                case EnLoginResult.Failed:
                                case EnLoginResult.NotFound:
                                case EnLoginResult.Locked:
                                case EnLoginResult.TimeOut:
                                case EnLoginResult.Unexpected:
                                case EnLoginResult.Closed:
                                case EnLoginResult.ServerToMuchRequests:
                                case EnLoginResult.ReConnectionCountExceLimit:
                                case EnLoginResult.SrvNoConAvailalble:
                                case EnLoginResult.NotSynced:
                                case EnLoginResult.ClientAllSitsCountExceedLimit:
                                case EnLoginResult.NotExists:
                                case EnLoginResult.Banned:
                                case EnLoginResult.FullHardNo:
                                case EnLoginResult.StoreSendQueue:
                                case EnLoginResult.CheckUserPass:
                                case EnLoginResult.DeviceReplaced:
                                case EnLoginResult.ServerSetManually:
                                default:
                                    Task.Run(() => CreateMessageAsync($"{loginState.Status.GetDisplay()}-{loginState.LoginResultMessage}",
                                        Resources.connection_failed, Color.Red));
                                    break;
                            }
                        }
                        // ViewMessage queues a second message for the same state with a token that
                        // never cancels, so only the 60 second limit applies; whichever queued
                        // call updates the shared state last decides what is shown.
                        ViewMessage(this, EntityCache.ClsCache.GetCache(ContextGuid)?.BufferLoginState, new CancellationToken());

                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                // If an exception was thrown before the flag was set, the loop keeps polling.
                if (_isEventHandlerCreate)
                {
                    break;
                }
            }
        }
        private Task Buffer_Disconnected(object sender, BaseEventArgs e)
        {
            try
            {
                Task.Run(() => CreateMessageAsync("ارتباط با سرور برقرار نیست",
                    Resources.connection_failed, Color.Red));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the stored error so the loading message appears without earlier error text;
        /// passes the connection's token, so a cancelled connection suppresses the update.
        /// </summary>
        private Task Buffer_Connected(object sender, BaseEventArgs e)
        {
            try
            {
                _errorMessage = "";
                Task.Run(() => CreateMessageAsync("شروع ارتباط با سرور",
                    Resources.connection_loading, Color.Blue, e.Connection.cancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Forwards the login response to ViewMessage with the connection's token.
        /// </summary>
        Task LoginExtention_OnLoginResponse(object sender, LoginResponseEventArgs e)
        {
            try
            {
                ViewMessage(sender, e, e.connection.cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// On every show or hide, completes the pending completion source, replaces it and replays
        /// the last recorded state; while the form is hidden the replay only re-records the state
        /// and returns.
        /// </summary>
        private void ParentForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _parentFormVisibilityChanged?.TrySetResult(true);
                _parentFormVisibilityChanged = new TaskCompletionSource<bool>();
                CreateMessageAsync(_lastMessage, _lastpRes, _lastpColor, new CancellationToken());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Records the state first, even when nothing is drawn, so a hidden form shows the latest
        /// state when it is shown again.
        /// </summary>
        private async Task CreateMessageAsync(string pMessage, Bitmap pRes, Color pColor, CancellationToken token_ = default(CancellationToken))
        {
            try
            {

                _lastMessage = pMessage;
                if (!string.IsNullOrEmpty(_errorMessage))
                {
                    // Example: message "X" with stored error "Y" becomes "X(Y)".
                    _lastMessage = $"{_lastMessage }({_errorMessage})";
                }
                _lastpRes = pRes;
                _lastpColor = pColor;
                if (parentForm == null)
                {
                    // If the control is not yet on a form, FindForm gives null and the
                    // subscription throws; the exception is logged and the next call tries again,
                    // since parentForm stays null.
                    parentForm = FindForm();
                    parentForm.VisibleChanged += ParentForm_VisibleChanged;
                }
                if (!parentForm.Visible)
                {
                    return;
                }
                // The linked token cancels when the caller's token cancels or after 60000 ms,
                // whichever comes first.
                var token = CancellationTokenSource.CreateLinkedTokenSource(token_, new CancellationTokenSource(60000).Token);

                if (IsDisposed || token.IsCancellationRequested || string.IsNullOrEmpty(_contextGuid))
                {
                    return;
                }
                // Waits in 500 ms steps until a window handle exists, because BeginInvoke needs
                // one; the 60 second token bounds the wait.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(500);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Callers run this on thread-pool threads, so the control update is posted to the
                // UI thread; the delegate reads _lastMessage and _lastpRes when it runs, so a
                // later call's state may be the one shown.
                this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }
                            // An empty message falls back to the fixed disconnected text.
                            _tip.SetToolTip(btnStatus, !string.IsNullOrEmpty(_lastMessage) ? _lastMessage : "ارتباط با سرور برقرار نیست");
                            btnStatus.Image = _lastpRes;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "CreateMessageAsync");
                        }
                    }));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Turns a login result into a message and image. A null result means the connection is not
        /// configured. _errorMessage is set after the message task is queued, and
        /// CreateMessageAsync reads it when it runs.
        /// </summary>
        void ViewMessage(object sender, LoginResponseEventArgs e, CancellationToken token)
        {
            try
            {
                if (e == null)
                {
                    Task.Run(() =>
                        CreateMessageAsync("تنظیمات ارتباط با سرور غیر فعال است",
                            Resources.connection_failed, Color.Red, token));
                    _errorMessage = "";
                    return;
                }

                switch (e.Status)
                {

                    case EnLoginResult.Unexpected:
                        Task.Run(() => CreateMessageAsync("عدم برقراری ارتباط از سمت کلاینت",
                            Resources.connection_failed, Color.Red, token));
                        _errorMessage = "";
                        break;
                    case EnLoginResult.Success:
                        Task.Run(() => CreateMessageAsync("ارتباط  با سرور برقرار است",
                            Resources.connection_succsess, Color.Blue, token));
                        _errorMessage = "";
                        break;
                    // Keeps the shown text as the error, so later messages carry it in parentheses
                    // until it is cleared.
                    case EnLoginResult.CheckUserPass:
                        Task.Run(() => CreateMessageAsync("استفاده از کلید اشتراکی",
                            Resources.connection_failed, Color.Red, token));
                        _errorMessage = "استفاده از کلید اشتراکی";
                        break;
                    case EnLoginResult.Failed:
                    case EnLoginResult.NotFound:
                    case EnLoginResult.Locked:
                    case EnLoginResult.TimeOut:
                    case EnLoginResult.Closed:
                    case EnLoginResult.ServerToMuchRequests:
                    case EnLoginResult.ReConnectionCountExceLimit:
                    case EnLoginResult.SrvNoConAvailalble:
                    case EnLoginResult.NotSynced:
                    case EnLoginResult.ClientAllSitsCountExceedLimit:
                    case EnLoginResult.NotExists:
                    case EnLoginResult.Banned:
                    case EnLoginResult.FullHardNo:
                    case EnLoginResult.StoreSendQueue:
                    case EnLoginResult.DeviceReplaced:
                    case EnLoginResult.ServerSetManually:
                        // The listed failure statuses show the server's result message with the
                        // error image and keep that message as the stored error.
                        Task.Run(() => CreateMessageAsync(e.LoginResultMessage,
                            Resources.connetion_error, Color.Red, token));
                        _errorMessage = e.LoginResultMessage;
                        break;

                    // Unlisted statuses leave _errorMessage unchanged.
                    default:
                        Task.Run(() => CreateMessageAsync("قطع ارتباط به دلایل نا معلوم",
                            Resources.connection_failed, Color.Red, token));
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Hides the base property so that the early _isDispose flag also counts as disposed.
        /// </summary>
        public bool IsDisposed => _isDispose || base.IsDisposed;


        /// <summary>
        /// Repeated calls do nothing. The cache events are removed with the same handler methods
        /// used to add them, and base disposal runs last. Exceptions are logged, not thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var line = 0;
            try
            {
                if (_isDispose)
                {
                    return;
                }

                _isDispose = true;

                // If ContextGuid was never set, no handlers were added, so the cache lookup is
                // skipped.
                if (!string.IsNullOrEmpty(ContextGuid))
                {
                    var cacheContext = EntityCache.ClsCache.GetCache(ContextGuid);
                    if (cacheContext != null)
                    {
                        cacheContext.BufferLoggedIn -= LoginExtention_OnLoginResponse;
                        cacheContext.BufferDisconnected -= Buffer_Disconnected;
                        cacheContext.BufferConnected -= Buffer_Connected;
                    }
                }

                if (parentForm != null)
                {
                    parentForm.VisibleChanged -= ParentForm_VisibleChanged;
                }
                parentForm = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Panel panel1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem CmDisplayStatus;
        private ToolStripMenuItem CmReConnect;
        /// <summary>
        /// Picture box whose image and tooltip show the state; it carries the same context menu as
        /// the control.
        /// </summary>
        private PictureBox btnStatus;



        /// <summary>
        /// Clears the stored error, shows the loading message and starts a connect on the cache
        /// without awaiting it; if no cache exists, only the message changes.
        /// </summary>
        private void CmReConnect_click(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                _errorMessage = "";
                Task.Run(() => CreateMessageAsync("درحال برقراری ارتباط با سرور...", Resources.connection_loading, Color.Red));
                var conCache = EntityCache.ClsCache.GetCache(ContextGuid);
                conCache?.ConnectAsync(EnConnectionType.WebAutoSync, null,
                    default(CancellationToken), false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        #endregion

        /// <summary>
        /// Hides the status item when the status window for this context is the form hosting this
        /// control, so that window cannot be opened from itself.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (ShowStatusMenu)
                {
                    CmDisplayStatus.Visible = frmMasterConnectionSyncStatus.GetInstance(ContextGuid) != FindForm();
                }
                else
                {
                    CmDisplayStatus.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the status window owned by this control, or brings it to the front if it is
        /// already visible; if it is the hosting form, an exception is thrown and logged instead.
        /// </summary>
        private void CmDisplayStatus_Click(object sender, EventArgs e)
        {
            try
            {
                var wnd = frmMasterConnectionSyncStatus.GetInstance(ContextGuid);
                if (wnd == FindForm())
                {
                    throw new Exception("FrmConnectionSyncStatus.GetInstance(ContextGuid) is parent of current!");
                }
                if (!wnd.Visible)
                {
                    wnd.Show(this);
                }
                else
                {
                    wnd.BringToFront();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds a 30 by 27 control with the picture filling a panel, starting with the loading
        /// image, and with the context menu attached to both the control and the picture.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnStatus = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CmDisplayStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.CmReConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnStatus)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnStatus);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(30, 27);
            this.panel1.TabIndex = 2;
            // 
            // btnStatus
            // 
            this.btnStatus.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnStatus.ContextMenuStrip = this.contextMenuStrip1;
            this.btnStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStatus.Image = Resources.connection_loading;
            this.btnStatus.Location = new System.Drawing.Point(0, 0);
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.Size = new System.Drawing.Size(30, 27);
            this.btnStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnStatus.TabIndex = 3;
            this.btnStatus.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CmDisplayStatus,
            this.CmReConnect});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(186, 74);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // CmDisplayStatus
            // 
            this.CmDisplayStatus.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CmDisplayStatus.Name = "CmDisplayStatus";
            this.CmDisplayStatus.Size = new System.Drawing.Size(185, 24);
            this.CmDisplayStatus.Text = "مشاهده وضعیت سینک";
            this.CmDisplayStatus.Click += new System.EventHandler(this.CmDisplayStatus_Click);
            // 
            // CmReConnect
            // 
            this.CmReConnect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CmReConnect.Name = "CmReConnect";
            this.CmReConnect.Size = new System.Drawing.Size(185, 24);
            this.CmReConnect.Text = "تجدید ارتباط";
            this.CmReConnect.Click += new System.EventHandler(this.CmReConnect_click);
            // 
            // UcCacheStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.panel1);
            this.Name = "UcCacheStatus";
            this.Size = new System.Drawing.Size(30, 27);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnStatus)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


    }
}
