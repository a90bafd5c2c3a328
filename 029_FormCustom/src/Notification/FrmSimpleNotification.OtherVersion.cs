/*
 * Shows a small, topmost notification without stealing focus, in the bottom-right corner of the
 * primary screen, with a title, a message, a time stamp and an icon chosen from a ReturnedState,
 * and disposes itself after a given duration. UpdateMessageAsync stores the content in fields and
 * replaces the linked cancellation source, which stops the previous auto-close timer and any
 * pending update. It then restarts the timer, waits for the window handle and queues the control
 * changes onto the UI thread through BeginInvoke. The Change helpers follow the same
 * wait-then-BeginInvoke pattern, each reapplying one stored field. Clicks run the stored actions
 * or else close and dispose the form, dragging moves it, Escape closes it, and a flag in Dispose
 * keeps the repeated disposal paths from running twice.
 */
#pragma warning disable CS8618, CS0649, CS0414, CA5359

namespace FormCustom.Notification
{
    using EntityCache.Interfaces;
    using EntityCache.Interfaces.Notification;
    using FormCustom.Cache;
    using PacketParser;
    using PacketParser.Entities;
    using Serilog;
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class FrmSimpleNotification : CacheBaseForm, IUiNotification
    {
        /// <summary>
        /// Returning true lets the notification appear without taking focus from the window the
        /// user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// Each time the window handle is built, the base parameters are taken and one
        /// extended-style bit is OR-ed in, so the other bits stay as the base form set them.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x00000008; // WS_EX_TOPMOST
                return cp;
            }
        }

        /// <summary>
        /// Reports disposed as soon as Dispose sets the local flag, before base disposal finishes,
        /// so the background loops and queued callbacks stop at their next check.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public string Title => _title;

        public string Message => _message;

        public ReturnedState Status => _status;

        /// <summary>
        /// Interface overload that keeps the click and double-click actions already stored, so only
        /// the text, icon and timer change; its default duration is 10000 ms, while the public
        /// constructor's default is 60000 ms.
        /// </summary>
        public Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration = 10000, CancellationToken token = default(CancellationToken))
        {
            return this.UpdateMessageAsync(title, message, icon, duration, cancellationToken: token, clickAction: _clickAction, doubleClickAction: _doubleClickAction);
        }

        public async Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration, CancellationToken cancellationToken, Action clickAction, Action doubleClickAction)
        {
            try
            {
                _title = title;
                _message = message;
                _status = icon;
                _clickAction = clickAction;
                _doubleClickAction = doubleClickAction;
                // Cancelling the old source restarts the countdown instead of keeping the old
                // close time; shown for 10000 ms and updated after 8000 ms, the form closes 10000
                // ms after the update.
                _autoDisposedToken?.Cancel();
                // Linked to the caller's token, so cancelling that token ends both the auto-close
                // timer and this update.
                _autoDisposedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                var token = _autoDisposedToken.Token;
                // Throws only if the caller's token is already cancelled; the outer catch swallows
                // it, so the fields are stored but nothing is shown or timed.
                token.ThrowIfCancellationRequested();
                // Not awaited: the timer runs until its first await, then continues in the
                // background while this method goes on.
                this.StartAutoDisposeAsync(token, duration);

                if (!this.IsDisposed && !token.IsCancellationRequested)
                {
                    // Polls every 100 ms because BeginInvoke needs a window handle, and the handle
                    // exists only once the form is shown; disposal or a newer update's
                    // cancellation ends the wait.
                    while (!this.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;
                    }

                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    // BeginInvoke queues the changes on the thread that owns the form and returns
                    // without waiting for them.
                    this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Checked again because the form may be disposed, or a newer update
                            // may cancel this token, between queueing and running.
                            if (this.IsDisposed || token.IsCancellationRequested)
                                return;

                            // Uses the WPF SystemParameters sizes of the primary screen, cast to
                            // int, to put the form's bottom-right corner at the screen's
                            // bottom-right.
                            this.Top = (int)System.Windows.SystemParameters.FullPrimaryScreenHeight - this.Height;
                            this.Left = (int)System.Windows.SystemParameters.FullPrimaryScreenWidth - this.Width;
                            lblTitle.Text = title;
                            lblMessage.Text = message;
                            // Hour and minute have no zero padding, so 9:05 gives "9:5"; the
                            // second line is the 8 characters from index 2 of the
                            // Calendar.MiladiToCalture result.
                            lblDateTime.Text = string.Format("{0}:{1}\r\n", DateTime.Now.Hour, DateTime.Now.Minute) + Calendar.MiladiToCalture(DateTime.Now).Substring(2, 8);
                            // None and any unlisted state share the default colour and Info
                            // picture.
                            switch (icon)
                            {
                                case ReturnedState.Error:
                                    this.lblTitle.ForeColor = Color.DarkRed;
                                    this.picCustomer.Image = FormCustom.Properties.Resources.connection_failed;
                                    break;
                                case ReturnedState.Successful:
                                    this.lblTitle.ForeColor = Color.DarkGreen;
                                    this.picCustomer.Image = FormCustom.Properties.Resources.connection_succsess;
                                    break;
                                case ReturnedState.Warning:
                                    this.lblTitle.ForeColor = Color.Brown;
                                    this.picCustomer.Image = FormCustom.Properties.Resources.connetion_error;
                                    break;
                                case ReturnedState.None:
                                default:
                                    this.lblTitle.ForeColor = Color.DarkBlue;
                                    this.picCustomer.Image = FormCustom.Properties.Resources.Info;
                                    break;
                            }
                        }

                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }

            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Waits for the duration, then disposes on the UI thread; cancelling during the delay
        /// throws OperationCanceledException, which is swallowed, and a negative duration other
        /// than -1 makes Task.Delay throw, which is logged.
        /// </summary>
        private async Task StartAutoDisposeAsync(CancellationToken token, int duration)
        {
            try
            {
                await Task.Delay(duration, token);
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                  {
                      try
                      {
                          if (this.IsDisposed || token.IsCancellationRequested)
                              return;

                          // Goes through the override below, which closes a visible form before
                          // base disposal.
                          this.Dispose(true);
                      }

                      catch (Exception ex)
                      {
                          Log.Error(ex, "");
                      }
                  }));
            }

            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The flag is set before Close because Close raises FormClosed, whose handler calls
        /// Dispose again; that nested call, and later calls from the timer or click handlers,
        /// return at once. Errors are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                try
                {
                    if (this.Visible)
                        this.Close();
                }

                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                // Releases the designer components before base disposal; the null check covers a
                // form whose InitializeComponent created none.
                components?.Dispose();
                base.Dispose(disposing);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Polls every 500 ms, checking before each delay, until the handle exists, then writes the
        /// stored Title on the UI thread; the token is not passed to Task.Delay, so cancellation
        /// only ends the loop at its next check.
        /// </summary>
        private async Task ChangeTitleAsync(CancellationToken token)
        {
            try
            {
                while (!this.IsHandleCreated)
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(500);
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        lblTitle.Text = this.Title;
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
        /// Same pattern as ChangeTitleAsync, applied to the stored Message and the message label.
        /// </summary>
        private async Task ChangeMessageAsync(CancellationToken token)
        {
            try
            {
                while (!this.IsHandleCreated)
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(500);
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        lblMessage.Text = this.Message;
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
        /// Same pattern, reapplying the colour and picture for the stored Status with the mapping
        /// UpdateMessageAsync uses.
        /// </summary>
        private async Task ChangeStatusAsync(CancellationToken token)
        {
            try
            {
                while (!this.IsHandleCreated)
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    await Task.Delay(500);
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        switch (this.Status)
                        {
                            case ReturnedState.Error:
                                this.lblTitle.ForeColor = Color.DarkRed;
                                this.picCustomer.Image = FormCustom.Properties.Resources.connection_failed;
                                break;
                            case ReturnedState.Successful:
                                this.lblTitle.ForeColor = Color.DarkGreen;
                                this.picCustomer.Image = FormCustom.Properties.Resources.connection_succsess;
                                break;
                            case ReturnedState.Warning:
                                this.lblTitle.ForeColor = Color.Brown;
                                this.picCustomer.Image = FormCustom.Properties.Resources.connetion_error;
                                break;
                            case ReturnedState.None:
                            default:
                                this.lblTitle.ForeColor = Color.DarkBlue;
                                this.picCustomer.Image = FormCustom.Properties.Resources.Info;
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
        /// Builds the controls, clears the picture so none shows until the queued update sets one,
        /// keeps the form off the taskbar and starts the update without awaiting; the constructor
        /// returns while the update waits for the handle.
        /// </summary>
        public FrmSimpleNotification(string contextGuid, string title, string message, ReturnedState icon, int duration = 60 * 1000, CancellationToken token = default(CancellationToken), Action clickAction = null, Action doubleClickAction = null) : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();
                this.picCustomer.Image = null;
                this.ShowInTaskbar = false;
                this.UpdateMessageAsync(title, message, icon, duration: duration, cancellationToken: token, clickAction: clickAction, doubleClickAction: doubleClickAction);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows no message and starts no timer; it only sets Instance to a NotificationAggregator
        /// over the factory object for this context.
        /// </summary>
        internal FrmSimpleNotification(string contextGuid) : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();
                this.picCustomer.Image = null;
                this.ShowInTaskbar = false;
                this.Instance = new NotificationAggregator(SimpleNotificationFactory.GetInstance(contextGuid));
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A stored click action replaces the default close; without one the form closes, and since
        /// FormClosed already disposes it, the explicit Dispose returns on the flag.
        /// </summary>
        private void control_Click(object sender, EventArgs e)
        {
            try
            {
                if (_clickAction != null)
                {
                    _clickAction();
                    return;
                }

                this.Close();
                this.Dispose(true);


            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same rule as a single click, using the stored double-click action.
        /// </summary>
        private void control_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (_doubleClickAction != null)
                {
                    _doubleClickAction();
                    return;
                }
                this.Close();
                this.Dispose(true);


            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Links every close, including Escape and the click handlers, to disposal.
        /// </summary>
        private void FrmSimpleNotification_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void FrmSimpleNotification_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes only while the form has keyboard focus, which it does not take
                // when shown.
                if (e.KeyCode == Keys.Escape)
                    this.Close();
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FrmSimpleNotification_Load(object sender, EventArgs e)
        {
            try
            {
                // Chained assignment: true flows from right to left, so all six controls become
                // tab stops.
                lblMessage.TabStop = panel1.TabStop = picCustomer.TabStop = lblTitle.TabStop = lblDateTime.TabStop = groupPanel1.TabStop = true;
                // Places the form at the bottom-right corner again on load, before any queued
                // update runs.
                this.Top = (int)System.Windows.SystemParameters.FullPrimaryScreenHeight - this.Height;
                this.Left = (int)System.Windows.SystemParameters.FullPrimaryScreenWidth - this.Width;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Remembers the grab point in the client coordinates reported by the event's
                // control; the move handler uses it to drag the form.
                firstPoint = e.Location;
                this.mouseIsDown = true;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Ends the drag, so later mouse moves no longer shift the form.
                this.mouseIsDown = false;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FrmSimpleNotification_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.mouseIsDown)
                {
                    // Offset of the pointer from the grab point; grabbed at (10,10) with the
                    // pointer now at (15,12), the deltas are -5 and -2.
                    var deltaX = firstPoint.X - e.Location.X;
                    var deltaY = firstPoint.Y - e.Location.Y;

                    var formX = this.Location.X - deltaX;
                    var formY = this.Location.Y - deltaY;

                    // Subtracting the deltas moves the form with the pointer; in the example it
                    // moves 5 right and 2 down, keeping the grab point under the cursor.
                    this.Location = new System.Drawing.Point(formX, formY);
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
