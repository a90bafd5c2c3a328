/*
 * Puts a panel with a label, a marquee bar and an optional cancel button over a parent control, or
 * disables the parent for Freeze, and removes it once. The constructor shows it at once and, given
 * a task, adds a continuation that logs a fault, closes the box and focuses the given control.
 * Showing and closing both go through OnUi, which posts to the parent's thread when needed; the
 * _closed flag makes closing final, so after Dispose or the task's end Show and Start do nothing.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace FormCustom.Waiting
{
    /// <summary>
    /// A busy box over a form or control while work runs. Given a task, it closes itself when the
    /// task ends (a fault is logged with the caller's name) and then moves the focus to
    /// <c>control</c>; given none, it stays until disposed (callers wrap it in using or dispose it
    /// in finally). With <c>isCanCancel</c> the box has a button that closes it.
    /// </summary>
    public class Waiter : IDisposable, IAsyncDisposable
    {
        private readonly Control _parent;
        private readonly Control _focusControl;
        private readonly EnWaiterType _waiterType;
        private readonly string _callerMethodName;
        private readonly string _callerFilePath;
        private Panel _overlay;
        /// <summary>
        /// The parent's Enabled value before Freeze, so closing restores it even if it was already
        /// false.
        /// </summary>
        private bool _parentWasEnabled;
        /// <summary>
        /// Set by the first close; later shows and closes return at once.
        /// </summary>
        private bool _closed;

        public string Text { get; }
        public Task WaitingTask { get; }
        public bool IsCanCancel { get; }
        /// <summary>True while the box is on its parent.</summary>
        public bool IsShowing => _overlay != null && !_overlay.IsDisposed && _overlay.Parent != null;

        public Waiter(string text, Control parent, Task waitingTask = null, bool isCanCancel = false,
            EnWaiterType waiterType = EnWaiterType.Default, Control control = null,
            [CallerMemberName] string callerMethodName = "", [CallerFilePath] string callerFilePath = "")
        {
            Text = text ?? "";
            _parent = parent;
            WaitingTask = waitingTask;
            IsCanCancel = isCanCancel;
            _waiterType = waiterType;
            _focusControl = control;
            _callerMethodName = callerMethodName;
            _callerFilePath = callerFilePath;
            // Shown before the continuation is attached; a task already finished makes ShowCore
            // return without a box.
            Show();
            // The continuation runs on a pool thread for any outcome, faulted or cancelled
            // included, hence the hop through OnUi in OnTaskEnded.
            waitingTask?.ContinueWith(OnTaskEnded, TaskScheduler.Default);
        }

        /// <summary>Shows the box again when it was closed early; does nothing while it shows.</summary>
        public void Start() => Show();

        public void Show() => OnUi(ShowCore);

        private void ShowCore()
        {
            if (_closed || IsShowing || _parent == null || _parent.IsDisposed) return;
            if (WaitingTask != null && WaitingTask.IsCompleted) return;
            if (_waiterType == EnWaiterType.Freeze)
            {
                _parentWasEnabled = _parent.Enabled;
                _parent.Enabled = false;
            }
            // None builds no box and disables nothing; only the focus moves when the task ends.
            if (_waiterType == EnWaiterType.None) return;
            _overlay = BuildBox();
            _parent.Controls.Add(_overlay);
            Place();
            _overlay.BringToFront();
            _parent.Resize += Parent_Resize;
            // Refresh paints the box at once rather than waiting for the next paint.
            _overlay.Refresh();
        }

        private Panel BuildBox()
        {
            // Small and Simple give 220 by 60; the rest are 320 wide and 110 tall with a cancel
            // button or 80 without.
            var small = _waiterType == EnWaiterType.Small || _waiterType == EnWaiterType.Simple;
            var box = new Panel
            {
                Name = "pnlWaiter",
                Size = small ? new Size(220, 60) : new Size(320, IsCanCancel ? 110 : 80),
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                RightToLeft = RightToLeft.Yes
            };
            // WithoutControls, ProgressBar and MarqueeProgress show no label, and the bar moves up
            // from y 36 to 20.
            var showText = _waiterType != EnWaiterType.WithoutControls && _waiterType != EnWaiterType.ProgressBar
                           && _waiterType != EnWaiterType.MarqueeProgress;
            if (showText)
                box.Controls.Add(new Label
                {
                    Name = "lblWaiter",
                    Text = Text,
                    Dock = DockStyle.Top,
                    Height = 30,
                    TextAlign = ContentAlignment.MiddleCenter
                });
            var bar = new ProgressBar
            {
                Name = "pbWaiter",
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30,
                Location = new Point(10, showText ? 36 : 20),
                Size = new Size(box.Width - 22, 18)
            };
            box.Controls.Add(bar);
            if (IsCanCancel)
            {
                var cancel = new Button { Name = "btnWaiterCancel", Text = "انصراف", Size = new Size(80, 26) };
                cancel.Location = new Point((box.Width - cancel.Width) / 2, box.Height - cancel.Height - 8);
                // Cancel closes the box but does not stop the task; when the task later ends, the
                // focus is not moved.
                cancel.Click += (s, e) => Dispose();
                box.Controls.Add(cancel);
            }
            return box;
        }

        private void Parent_Resize(object sender, EventArgs e) => Place();

        private void Place()
        {
            if (_overlay == null || _parent == null) return;
            var area = _parent.ClientSize;
            // Example: parent height 400 and box height 80 give y 310 for TopAndBottomCenter and
            // 160 otherwise; Math.Max keeps the top in view in a smaller parent.
            var y = _waiterType == EnWaiterType.TopAndBottomCenter
                ? Math.Max(0, area.Height - _overlay.Height - 10)
                : Math.Max(0, (area.Height - _overlay.Height) / 2);
            _overlay.Location = new Point(Math.Max(0, (area.Width - _overlay.Width) / 2), y);
        }

        private void OnTaskEnded(Task task)
        {
            if (task.IsFaulted)
                Log.Error(task.Exception?.GetBaseException(), "Waiter {Caller} ({File})", _callerMethodName, _callerFilePath);
            OnUi(() =>
            {
                // The focus moves only when this call closed the box, not after a cancel or
                // Dispose.
                var wasOpen = !_closed;
                CloseCore();
                if (wasOpen && _focusControl != null && !_focusControl.IsDisposed && _focusControl.CanFocus)
                    _focusControl.Focus();
            });
        }

        private void CloseCore()
        {
            if (_closed) return;
            _closed = true;
            // A disposed parent is left alone, without unsubscribing or restoring Enabled.
            if (_parent != null && !_parent.IsDisposed)
            {
                _parent.Resize -= Parent_Resize;
                if (_waiterType == EnWaiterType.Freeze) _parent.Enabled = _parentWasEnabled;
            }
            if (_overlay != null)
            {
                // Removed from the parent before being disposed, and cleared so IsShowing turns
                // false.
                _overlay.Parent?.Controls.Remove(_overlay);
                _overlay.Dispose();
                _overlay = null;
            }
        }

        /// <summary>Runs on the parent's thread when it has a window; otherwise at once.</summary>
        private void OnUi(Action action)
        {
            try
            {
                // Without a window handle the action runs on the calling thread; exceptions thrown
                // here are logged, not rethrown.
                if (_parent != null && !_parent.IsDisposed && _parent.IsHandleCreated && _parent.InvokeRequired)
                    _parent.BeginInvoke(action);
                else
                    action();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Waiter {Caller}", _callerMethodName);
            }
        }

        /// <summary>
        /// Safe to call repeatedly, since CloseCore returns once _closed is set.
        /// </summary>
        public void Dispose() => OnUi(CloseCore);

        public ValueTask DisposeAsync()
        {
            // Closes the same way and returns an already completed ValueTask.
            Dispose();
            return default;
        }
    }
}
