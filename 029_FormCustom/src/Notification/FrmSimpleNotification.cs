/*
 * Shows a borderless notification window at the bottom-right of the primary screen, with a title,
 * a message, a time stamp and a status picture, and disposes it after a set time.
 * UpdateMessageAsync stores the text, status and click actions, replaces the auto-dispose token
 * and starts a countdown. It then waits until the window handle exists and posts the label and
 * picture changes to the UI thread. StartAutoDisposeAsync posts Dispose when its delay ends unless
 * that token was cancelled first, so each new update restarts the countdown. Clicks run the stored
 * actions or close the form, and the form's mouse handlers let it be dragged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Notification;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;

namespace FormCustom.Notification {
    public partial class FrmSimpleNotification : CacheBaseForm, IUiNotification {
        #region Prameters

        /// <summary>
        /// Returning true lets the window appear without taking focus from the window the user is
        /// working in.
        /// </summary>
        protected override bool ShowWithoutActivation => true;
        protected override CreateParams CreateParams {
            get {
                CreateParams baseParams = base.CreateParams;
                // Starts from the base form's creation parameters and ORs one extra extended-style
                // bit into them, so every style the base already requests is kept.
                baseParams.ExStyle |= 0x00000008;
                return baseParams;
            }
        }

        /// <summary>
        /// True as soon as this class's Dispose has started, even before base.IsDisposed turns
        /// true. Every async path below checks it before touching controls.
        /// </summary>
        public bool IsDisposed {
            get {
                return _isDisposed || base.IsDisposed;
            }
        }
        public string Title {
            get {
                return _title;
            }
        }
        public string Message {
            get {
                return _message;
            }
        }

        public ReturnedState Status {
            get {
                return _status;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Refreshes text, status and duration but passes the stored click and double-click actions
        /// back in, so they survive the update.
        /// </summary>
        public Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration = 10000, CancellationToken token = default) {
            return UpdateMessageAsync(title, message, icon, duration, token, _clickAction, _doubleClickAction);
        }

        public async Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration, CancellationToken cancellationToken, Action clickAction, Action doubleClickAction) {
            try {
                _clickAction = clickAction;
                _doubleClickAction = doubleClickAction;
                _title = title; _message = message; _status = icon;
                // Cancelling the previous source stops the countdown of the earlier update.
                // Without it, an old timer could dispose the form while a newer message is still
                // meant to show.
                _autoDisposedToken?.Cancel();
                // The linked source is cancelled either by the next update or by the caller's
                // token, and either one stops both the countdown and the pending UI changes.
                _autoDisposedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                var token = _autoDisposedToken.Token;
                token.ThrowIfCancellationRequested();
                // Not awaited: the countdown runs beside the wait for the handle below and
                // disposes the form when duration milliseconds pass.
                StartAutoDisposeAsync(token, duration);


                // BeginInvoke needs a window handle, and the constructor calls this before the
                // form is shown. So it polls every 100 ms until a handle exists, the form is
                // disposed or the token is cancelled.
                while (IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false) {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) {
                        return;
                    }
                }
                if (IsDisposed || token.IsCancellationRequested) {
                    return;
                }



                // The update runs on the UI thread that owns the controls. It is queued, so the
                // form may be disposed or superseded before it runs, which is why the lambda
                // checks again first.
                this.BeginInvoke(new Action(() => {
                    try {
                        if (IsDisposed || token.IsCancellationRequested) {
                            return;
                        }
                        // Puts the form in the bottom-right corner of the primary screen. For
                        // example, a height of 1040 and a form height of 88 give Top = 952.
                        this.Top = (int)System.Windows.SystemParameters.FullPrimaryScreenHeight - this.Height;
                        this.Left = (int)System.Windows.SystemParameters.FullPrimaryScreenWidth- this.Width;

                        lblTitle.Text = title;
                        lblMessage.Text = message;
                        // The hour and minute are not zero-padded, so 09:05 shows as "9:5". The
                        // date part is 8 characters from index 2 of the converted string, which
                        // must be at least 10 characters long; a shorter one throws
                        // ArgumentOutOfRangeException, which the catch logs.
                        lblDateTime.Text = string.Format("{0}:{1}\r\n", DateTime.Now.Hour, DateTime.Now.Minute) + Calendar.MiladiToCalture(DateTime.Now).Substring(2, 8);


                        // Each status sets a title color and a picture. Info and any value not
                        // listed share the dark-blue default.
                        switch (icon) {
                            case ReturnedState.Error:
                                lblTitle.ForeColor = System.Drawing.Color.DarkRed;
                                picCustomer.Image = Properties.Resources.connection_failed;
                                break;
                            case ReturnedState.Success:
                                lblTitle.ForeColor = System.Drawing.Color.DarkGreen;
                                picCustomer.Image = Properties.Resources.connection_succsess;
                                break;

                            case ReturnedState.Warning:
                                lblTitle.ForeColor = System.Drawing.Color.Brown;
                                picCustomer.Image = Properties.Resources.connetion_error;
                                break;

                            case ReturnedState.Info:
                            default:
                                lblTitle.ForeColor = System.Drawing.Color.DarkBlue;
                                picCustomer.Image = Properties.Resources.Info;
                                break;
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));




            }
            catch (OperationCanceledException) { }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The token comes from the current update. The next update cancels it, which ends the wait
        /// early through OperationCanceledException, and the catch below swallows it.
        /// </summary>
        private async Task StartAutoDisposeAsync(CancellationToken token, int duration) {
            try {
                await Task.Delay(duration, token);
                // If the delay ends before the form has a handle, it keeps waiting so that
                // BeginInvoke has a window to post to.
                while (this.IsHandleCreated == false) {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) {
                        return;
                    }
                }
                if (IsDisposed || token.IsCancellationRequested) {
                    return;
                }

                // Dispose runs on the UI thread because it may close the form and free its
                // controls.
                this.BeginInvoke(new Action(() => {
                    try {
                        if (IsDisposed || token.IsCancellationRequested) {
                            return;
                        }
                        Dispose(true);
                    }
                    catch (Exception ex) {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

            }
            catch (OperationCanceledException) { }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }



        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing. Close raises FormClosed, whose
        /// handler calls Dispose(true) again, and this guard ends that second call at once.
        /// </summary>
        protected override void Dispose(bool disposing) {
            try {
                if (_isDisposed) {
                    return;
                }
                _isDisposed = true;


                // A visible form is closed first. A failure there is logged and disposal goes on,
                // so components and the base form are still freed.
                try {
                    if (Visible) {
                        this.Close();
                    }
                }
                catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Waits in 500 ms steps for a window handle, then posts the stored Title to the title
        /// label. ChangeMessageAsync and ChangeStatusAsync follow the same pattern for the message
        /// and the status.
        /// </summary>
        private async Task ChangeTitleAsync(CancellationToken token) {
            try {
                while (IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false) {
                    if (IsDisposed || token.IsCancellationRequested) {
                        return;
                    }
                    await Task.Delay(500);
                }


                if (IsDisposed || token.IsCancellationRequested) {
                    return;
                }

                this.BeginInvoke(new Action(() => {
                    try {
                        if (IsDisposed || token.IsCancellationRequested) {
                            return;
                        }
                        lblTitle.Text = Title;
                    }
                    catch (Exception ex) {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task ChangeMessageAsync(CancellationToken token) {
            try {
                while (IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false) {
                    if (IsDisposed || token.IsCancellationRequested) {
                        return;
                    }
                    await Task.Delay(500);
                }

                if (IsDisposed || token.IsCancellationRequested) {
                    return;
                }

                this.BeginInvoke(new Action(() => {
                    try {
                        if (IsDisposed || token.IsCancellationRequested) {
                            return;
                        }
                        lblMessage.Text = Message;
                    }
                    catch (Exception ex) {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Applies the same status-to-color-and-picture mapping as UpdateMessageAsync, but reads
        /// the stored Status instead of a parameter.
        /// </summary>
        private async Task ChangeStatusAsync(CancellationToken token) {
            try {
                while (IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false) {
                    if (IsDisposed || token.IsCancellationRequested) {
                        return;
                    }
                    await Task.Delay(500);
                }

                if (IsDisposed || token.IsCancellationRequested) {
                    return;
                }

                this.BeginInvoke(new Action(() => {
                    try {
                        if (IsDisposed || token.IsCancellationRequested) {
                            return;
                        }
                        switch (Status) {
                            case ReturnedState.Error:
                                lblTitle.ForeColor = System.Drawing.Color.DarkRed;
                                picCustomer.Image = Properties.Resources.connection_failed;
                                break;
                            case ReturnedState.Success:
                                lblTitle.ForeColor = System.Drawing.Color.DarkGreen;
                                picCustomer.Image = Properties.Resources.connection_succsess;
                                break;

                            case ReturnedState.Warning:
                                lblTitle.ForeColor = System.Drawing.Color.Brown;
                                picCustomer.Image = Properties.Resources.connetion_error;
                                break;

                            case ReturnedState.Info:
                            default:
                                lblTitle.ForeColor = System.Drawing.Color.DarkBlue;
                                picCustomer.Image = Properties.Resources.Info;
                                break;
                        }
                    }
                    catch (Exception ex) {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion



        #region

        /// <summary>
        /// Builds the form and starts the first update. The default duration here is 60000 ms,
        /// while the short UpdateMessageAsync overload defaults to 10000 ms.
        /// </summary>
        public FrmSimpleNotification(string contextGuid, string title, string message, ReturnedState icon,
            int duration = 60000, CancellationToken token = default, Action clickAction = null, Action doubleClickAction = null)
            : base(contextGuid) {
            try {
                InitializeComponent();
                // Clears the designer's default picture, so none shows until the posted status
                // update sets one.
                picCustomer.Image = null;
                ShowInTaskbar = false;

                // Not awaited, because a constructor cannot await. The call returns at its first
                // await and finishes later, once the form has a handle.
                UpdateMessageAsync(title, message, icon, duration, token, clickAction, doubleClickAction);
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds the form without showing a message and assigns Instance, built from the factory
        /// for this contextGuid.
        /// </summary>
        internal FrmSimpleNotification(string contextGuid)
            : base(contextGuid) {
            try {
                InitializeComponent();
                picCustomer.Image = null;
                ShowInTaskbar = false;

                Instance = new NotificationAggregator(SimpleNotificationFactory.GetInstance(contextGuid));
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion


        /// <summary>
        /// A click anywhere on the labels or the picture runs the stored click action. With no
        /// action, it closes and disposes the form.
        /// </summary>
        private void control_Click(object sender, EventArgs e) {
            try {
                if (_clickAction != null) {
                    _clickAction();
                }
                else {
                    // Close already raises FormClosed, which disposes the form. The Dispose call
                    // after it then returns at once because of the _isDisposed guard.
                    Close();
                    Dispose(true);
                }
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void control_DoubleClick(object sender, EventArgs e) {
            try {
                if (_doubleClickAction != null) {
                    _doubleClickAction();
                }
                else {
                    Close();
                    Dispose(true);
                }
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Ties closing to disposal, so closing the form by Escape or Close also frees it and stops
        /// later posted updates through the IsDisposed checks.
        /// </summary>
        private void FrmSimpleNotification_FormClosed(object sender, FormClosedEventArgs e) {
            Dispose(true);
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees Escape even when a child control has
        /// focus.
        /// </summary>
        private void FrmSimpleNotification_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode == Keys.Escape) {
                    this.Close();
                }
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void FrmSimpleNotification_Load(object sender, EventArgs e) {
            try {
                // Makes the form and its child controls tab stops when the form loads.
                this.groupPanel1.TabStop = this.lblDateTime.TabStop = this.lblTitle.TabStop = this.picCustomer.TabStop = this.panel1.TabStop = this.lblMessage.TabStop = true;
                this.Top = (int)System.Windows.SystemParameters.FullPrimaryScreenHeight - this.Height;
                this.Left = (int)System.Windows.SystemParameters.FullPrimaryScreenWidth - this.Width;
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// firstPoint holds the cursor position in form coordinates at press time, and MouseMove
        /// uses it while mouseIsDown stays true.
        /// </summary>
        private void Control_MouseDown(object sender, MouseEventArgs e) {
            try {
                firstPoint = e.Location;
                mouseIsDown = true;
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e) {
            try {
                mouseIsDown = false;
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Moves the form by the distance the cursor has drifted from firstPoint. Once the form
        /// moves, the cursor sits at firstPoint again relative to the form, so deltas do not add
        /// up.
        /// </summary>
        private void FrmSimpleNotification_MouseMove(object sender, MouseEventArgs e) {
            try {
                if (mouseIsDown) {
                    // For example, a press at (10,10) and a move to (15,12) give deltas of -5 and
                    // -2, so the form moves 5 pixels right and 2 pixels down.
                    int deltaX = firstPoint.X - e.Location.X;
                    int deltaY = firstPoint.Y - e.Location.Y;

                    int newX = this.Location.X - deltaX;
                    int newY = this.Location.Y - deltaY;

                    this.Location = new System.Drawing.Point(newX, newY);
                }
            }
            catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
