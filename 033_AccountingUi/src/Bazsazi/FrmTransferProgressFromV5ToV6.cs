/*
 * Shows live progress while a converter moves data into a new store. When the form loads, a reader
 * loop starts. It awaits reports from the converter's waiter buffer and adds each one as a list
 * row. Separately, the converter's finished event fills the progress bar and sets the outcome
 * label. The loop and the form share one cancellation source. FormClosed cancels it and unhooks
 * the finished handler, so a late event finds no handler on the closed form.
 */
using EntityCache;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using SolraTix;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows.Forms;

namespace AccountingUi.Bazsazi
{
    /// <summary>
    /// Shown by BazsaziDataAccounting.TransferDataFromV5ToV6Async while a version 5 database is
    /// carried into version 6: lists the reports the transfer posts to its aggregator's
    /// MessageBuffer and the final outcome. The caller closes it when the transfer ends.
    /// </summary>
    public class FrmTransferProgressFromV5ToV6 : CacheBaseForm
    {
        private readonly AccV5DataTransferToCache _dataConvertor;
        /// <summary>
        /// FormClosed cancels this source, and its token ends the reader's pending ReceiveAsync.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly ListView _list = new ListView();
        private readonly Label _lblState = new Label();
        private readonly ProgressBar _progress = new ProgressBar();

        public FrmTransferProgressFromV5ToV6(string contextGuid, AccV5DataTransferToCache dataConvertor) : base(contextGuid)
        {
            _dataConvertor = dataConvertor;
            Text = "انتقال اطلاعات از نسخه 5 به نسخه 6";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(640, 420);
            MinimizeBox = false;
            MaximizeBox = false;

            _lblState.Dock = DockStyle.Top;
            _lblState.Height = 28;
            _lblState.TextAlign = ContentAlignment.MiddleCenter;
            _lblState.Text = "در حال انتقال داده ها، لطفا صبر کنید...";
            _progress.Dock = DockStyle.Top;
            _progress.Style = ProgressBarStyle.Marquee;
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.Columns.Add("زمان", 90);
            _list.Columns.Add("بخش", 150);
            _list.Columns.Add("شرح", 280);
            _list.Columns.Add("وضعیت", 90);
            // Controls added later are docked first, so the label sits at the very top, the
            // progress bar below it, and the list fills the rest.
            Controls.Add(_list);
            Controls.Add(_progress);
            Controls.Add(_lblState);

            if (_dataConvertor != null)
                _dataConvertor.TransferHasBeenFinished += DataConvertor_TransferHasBeenFinished;
            // The task is not awaited; ReadReportsAsync catches and logs its own failures, so none
            // escape the discard.
            Load += (s, e) => _ = ReadReportsAsync(_cts.Token);
            FormClosed += (s, e) =>
            {
                _cts.Cancel();
                if (_dataConvertor != null)
                    _dataConvertor.TransferHasBeenFinished -= DataConvertor_TransferHasBeenFinished;
            };
        }

        /// <summary>Takes each report off the buffer as it arrives until the form closes.</summary>
        private async Task ReadReportsAsync(CancellationToken token)
        {
            // With no converter, waiter or buffer, the loop never starts and the list stays empty.
            var buffer = _dataConvertor?.Transferwaiter?.MessageBuffer;
            if (buffer == null) return;
            try
            {
                // The await resumes on the UI thread after the form may have closed, so disposal
                // is checked on every pass as well as cancellation.
                while (!token.IsCancellationRequested && !IsDisposed)
                {
                    // Waits without blocking the UI until a report is posted; cancelling the token
                    // throws OperationCanceledException, which ends the loop quietly.
                    TransferReport report = await buffer.ReceiveAsync(token);
                    if (IsDisposed) return;
                    // Null group or description becomes an empty cell, so the row always has four
                    // cells.
                    var item = new ListViewItem(new[] { report.Time, report.GroupName ?? "", report.Description ?? "", report.State.ToString() });
                    _list.Items.Add(item);
                    // Scrolls each new row into view, so the latest report stays visible.
                    item.EnsureVisible();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (InvalidOperationException)
            {
                // The buffer was completed: no more reports come.
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void DataConvertor_TransferHasBeenFinished(object sender, ReturnedSaveFuncInfo ret)
        {
            try
            {
                // The event may come from another thread. BeginInvoke needs a window handle, so
                // the event is ignored before the handle exists or after disposal.
                if (IsDisposed || !IsHandleCreated) return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed) return;
                    // A marquee bar shows no value, so the style switches to continuous before the
                    // bar is filled.
                    _progress.Style = ProgressBarStyle.Continuous;
                    _progress.Value = _progress.Maximum;
                    // A null result counts as success; only HasError true shows the failure text.
                    _lblState.Text = ret?.HasError == true
                        ? "انتقال داده ها با شکست مواجه شد"
                        : "انتقال داده ها با موفقیت انجام شد.";
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
