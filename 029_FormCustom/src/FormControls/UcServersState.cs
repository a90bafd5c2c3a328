/*
 * Polls a status RSS feed and shows one UcRssFeedStatus row per entry in the scrolling
 * PanelParent. Start cancels any earlier loop and runs RefreshUptimeMonitorAsync on the thread
 * pool, which calls LoadDataAsync, waits interval milliseconds and repeats until cancelled or
 * disposed. LoadDataAsync waits for a window handle and reads the feed. It then marshals to the UI
 * thread to dispose the old rows and create new ones. Failures are logged and collected in
 * ReturnedSaveFuncInfo rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.FormControls.ServerStatus;
using PacketParser.BusinessLayer;
using Serilog;

namespace FormCustom.FormControls
{
    public partial class UcServersState : UserControl
    {
        private bool _isDisposed;

        /// <summary>
        /// Replaced on each Start and cancelled by Stop or Dispose. A running loop keeps only the
        /// token it was started with.
        /// </summary>
        private CancellationTokenSource _loadDataCancellationTokenSource = new();

        public UcServersState()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the rows now shown in PanelParent, so the next refresh can dispose them before
        /// adding replacements.
        /// </summary>
        private List<UcRssFeedStatus> LstControl = new();

        public void Start(string hostAddress = "https://rss.uptimerobot.com/YOUR_FEED_KEY"
            , int interval = 60000)
        {
            _loadDataCancellationTokenSource?.Cancel();
            _loadDataCancellationTokenSource = new CancellationTokenSource();
            var tkn = _loadDataCancellationTokenSource.Token;
            Task.Run(() => RefreshUptimeMonitorAsync(hostAddress, interval,tkn));
        }

        /// <summary>
        /// Only cancels. The loop's Task.Delay takes no token, so the loop ends after its current
        /// wait of up to interval milliseconds.
        /// </summary>
        public void Stop(string hostAddress = "https://rss.uptimerobot.com/YOUR_FEED_KEY"
            , int interval = 60000)
        {
            _loadDataCancellationTokenSource?.Cancel();
        }

        private ReturnedSaveFuncInfo DisposeControl()
        {
            var retVal = new ReturnedSaveFuncInfo();
            try
            {
                foreach (UcRssFeedStatus uc in LstControl)
                {
                    uc.Dispose();
                }
                // Only reached when every Dispose succeeded. A fresh list keeps the next refresh
                // from disposing these rows again.
                LstControl = new List<UcRssFeedStatus>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }
            return retVal;
        }
        
        private ReturnedSaveFuncInfo CreateControl(CancellationToken token,List<RssServerStatus> Lstrss)
        {
            var retVal = new ReturnedSaveFuncInfo();
            try
            {
                // Runs inside Invoke on the UI thread, and a cancelled or disposed control gets no
                // new rows.
                if (token.IsCancellationRequested || IsDisposed)
                    return retVal.AddErrorTokenIsCancelled();
                
                int index = 0;
                foreach (var feed in Lstrss)
                {
                    // Cancellation midway keeps the rows added so far, and the next refresh
                    // disposes them.
                    if (token.IsCancellationRequested)
                        return retVal.AddErrorTokenIsCancelled();
                    var uc = new UcRssFeedStatus(feed.IsUptime, feed.link, feed.description);
                    uc.Dock = DockStyle.Top;
                    uc.Width = this.Width;
                    uc.Name = $"rss{index}";
                    LstControl.Add(uc);
                    PanelParent.Controls.Add(uc);
                    index++;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
                return retVal;
            }
        }

        private async Task RefreshUptimeMonitorAsync(string hostAddress, int interval,
            CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    await LoadDataAsync(hostAddress, token);
                    // Each cycle is one read plus interval milliseconds (60000 by default), so a
                    // slow read lengthens the gap between reads.
                    await Task.Delay(interval);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task LoadDataAsync(string hostAddress, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                while (!IsHandleCreated)
                {
                    await Task.Delay(200);
                    if(IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed)
                    return;

                var retRss=await RssServerStatus.ReadRssContent(hostAddress, token);
                ret.AddReturnedValue(retRss);
                // On a read error or cancellation, the rows from the last successful read stay on
                // screen.
                if(retRss.HasError || token.IsCancellationRequested)
                    return;

                // Invoke blocks until the UI thread has disposed the old rows and built the new
                // ones, so rows are replaced rather than appended.
                this.Invoke(new MethodInvoker(() =>
                {
                    ret.AddReturnedValue(DisposeControl());
                    ret.AddReturnedValue(CreateControl(token, retRss.value));
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
          
        }

        /// <summary>
        /// True as soon as Dispose sets its own flag, before base.Dispose finishes.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if(IsDisposed)
                    return;

                _isDisposed = true;
                _loadDataCancellationTokenSource?.Cancel();
                _loadDataCancellationTokenSource = null;
                components?.Dispose();
                LstControl = null;
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
