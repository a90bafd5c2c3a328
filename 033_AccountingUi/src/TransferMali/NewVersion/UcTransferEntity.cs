using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;

namespace AccountingUi.TransferMali.NewVersion
{
    /// <summary>
    /// One row of the fiscal-year transfer panel (UcTransferMaliYear): the name of the part, a bar
    /// that follows the percentages the transfer step reports through OnPercenteCompleted, and a
    /// status that shows when CompletionTask completes (with the errors of Result, if any).
    /// </summary>
    public class UcTransferEntity : UserControl, IHasContext
    {
        private readonly Label lblName;
        private readonly ProgressBar progress;
        private readonly Label lblStatus;
        private TaskCompletionSource<bool> _completionTask;

        public string ContextGuid { get; set; }

        /// <summary>
        /// The text shown for the part, e.g. "[انتقال گروه کالا]".
        /// </summary>
        public string PartName
        {
            get => lblName.Text;
            set => lblName.Text = value;
        }

        /// <summary>
        /// Where the transfer step gathers its messages; shown when the step completes.
        /// </summary>
        public ReturnedSaveFuncInfo Result { get; set; }

        /// <summary>
        /// Completed by the transfer step (true: done without error). Each new source is watched
        /// and the row shows the outcome when it completes.
        /// </summary>
        public TaskCompletionSource<bool> CompletionTask
        {
            get => _completionTask;
            set
            {
                _completionTask = value;
                if (value == null) return;
                var watched = value;
                watched.Task.ContinueWith(t =>
                {
                    if (!ReferenceEquals(watched, _completionTask)) return;
                    var ok = t.Status == TaskStatus.RanToCompletion && t.Result && !(Result?.HasError ?? false);
                    RunOnUi(() => ShowCompleted(ok));
                }, TaskScheduler.Default);
            }
        }

        public UcTransferEntity()
        {
            lblName = new Label { Dock = DockStyle.Right, Width = 200, TextAlign = ContentAlignment.MiddleRight, AutoEllipsis = true };
            lblStatus = new Label { Dock = DockStyle.Left, Width = 90, TextAlign = ContentAlignment.MiddleCenter };
            progress = new ProgressBar { Dock = DockStyle.Fill, Minimum = 0, Maximum = 100, RightToLeftLayout = true };
            Controls.Add(progress);
            Controls.Add(lblStatus);
            Controls.Add(lblName);
            Size = new Size(487, 30);
        }

        /// <summary>
        /// Progress callback handed to the transfer step; may be called from any thread.
        /// </summary>
        public void OnPercenteCompleted(PercenteCompletedEventArgs e)
        {
            if (e == null) return;
            RunOnUi(() =>
            {
                progress.Value = Math.Max(progress.Minimum, Math.Min(progress.Maximum, e.Percent));
                lblStatus.Text = $"{e.Current}/{e.Total}";
            });
        }

        private void ShowCompleted(bool ok)
        {
            progress.Value = progress.Maximum;
            lblStatus.Text = ok ? "انجام شد" : "خطا";
            lblStatus.ForeColor = ok ? Color.Green : Color.Red;
            if (!ok && Result?.HasError == true)
                new ToolTip().SetToolTip(lblStatus, Result.ErrorMessage);
        }

        private void RunOnUi(Action action)
        {
            try
            {
                if (IsDisposed) return;
                if (InvokeRequired)
                {
                    if (IsHandleCreated) BeginInvoke(action);
                    return;
                }
                action();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
