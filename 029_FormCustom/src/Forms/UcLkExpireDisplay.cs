/*
 * Shows the state of a hardware lock as a narrow strip with a status button and a wide text
 * button. SetContextGuidAsync stores the context, lock manager and package, then starts
 * LoadDataAsync on a thread-pool task. LoadDataAsync asks the lock manager to check the lock
 * through a web service, keeps the result in _lkObjects, waits a second and passes on to
 * FillLkExpireDate. That method picks text, colours and possibly an extension page from the lock
 * state, waits for the window handle and posts the control updates to the UI thread with
 * BeginInvoke. Clicking either button cancels any running load and starts a new one under a fresh
 * 60-second token.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static WeltaTix.TextResourceManagement;
using FormCustom.Properties;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces;
using Log = Serilog.Log;

namespace FormCustom.Forms
{
    public partial class UcLkExpireDisplay : UserControl, IHasContext, INpDisposable
    {
        /// <summary>
        /// Background for the current lock state; MouseLeave puts it back after the hover colour,
        /// so it has to change together with BtnDisplay.BackColor.
        /// </summary>
        private Color _lockBackColor = Color.Transparent;
        private LKInfo _lkObjects;
        /// <summary>
        /// Holds the timeout and cancellation of the current load; replacing it cancels the
        /// previous load, so only the newest one writes to the controls.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private ILockInformationManager _lockManager;
        private Package _package;
        /// <summary>
        /// Cleared after the first result with more than five days left; on later results of that
        /// kind the extension address is started as well.
        /// </summary>
        private bool isFirstLoad = true;

        public UcLkExpireDisplay()
        {
            InitializeComponent();
        }

        #region INotificationsContext

        public string ContextGuid { get; private set; }

        /// <summary>
        /// An empty contextGuid throws and is logged, leaving the earlier state unchanged. The load
        /// is started without being awaited, so the returned task finishes before any lock check.
        /// </summary>
        public async Task SetContextGuidAsync(string contextGuid, ILockInformationManager lockManager, Package package)
        {
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                    throw new Exception("contextGuid in ucExpireLKDisplay is null");
                ContextGuid = contextGuid;
                _lockManager = lockManager;
                _package = package;
                // Cancelling first makes a load that is still running stop at its next check; the
                // new source cancels itself after 60 000 ms.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;

                // Running on the thread pool keeps the UI thread free, which is why every control
                // write later goes through BeginInvoke.
                _ = Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Every await is followed by a check for disposal and cancellation, because the control
        /// may close or a newer load may start in the meantime.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                var retValWS = await _lockManager.CheckLkWithWebServiceAsync(_package, true);

                if (IsDisposed || token.IsCancellationRequested) return;
                // A null value here is shown as lock not detected by FillLkExpireDate.
                _lkObjects = retValWS.value;

                await Task.Delay(1000);
                if (IsDisposed || token.IsCancellationRequested) return;
                await FillLkExpireDate(token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// errorMessage collects a trace of the path taken; it is written to the log only on
        /// failure or cancellation.
        /// </summary>
        private async Task FillLkExpireDate(CancellationToken token)
        {
            var errorMessage = "";
            if (_lkObjects == null)
                errorMessage += "_lkObjects is null";
            if (_lkObjects?.LKSerial == null)
                errorMessage += "LKSerial is null";

            if (_lkObjects?.LKSerial != null)
                errorMessage += $"LKSerial ={_lkObjects?.LKSerial}";
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                // The defaults describe the undetected lock, "?" on yellow. They stay when
                // _lkObjects is null or LKSerial is missing or not positive.
                var btnDisplayText = "?";
                var lblDescriptionText = "قفل تشخیص داده نشد.";
                var lblDescriptionForeColor = Color.Red;
                _lockBackColor = Color.Yellow;

                // The ?? 0 turns a missing serial into 0, so only a positive serial counts as a
                // detected lock.
                if (_lkObjects != null && (_lkObjects?.LKSerial ?? 0) > 0)
                {
                    if (_lkObjects.IsFailed)
                    {
                        btnDisplayText = "X";
                        lblDescriptionText = "قفل مسدود شده با پشتیبانی تماس بگیرید";
                        lblDescriptionForeColor = Color.Red;
                        _lockBackColor = Color.Red;
                    }
                    else
                    {
                        // Whole days left, rounded down; it stays 0 when ExpireDate is now or
                        // past. Example: 5 days 20 hours gives 5 and the orange branch, while 6
                        // days 1 hour gives 6 and the green branch.
                        var faseleh = 0;
                        if (_lkObjects.ExpireDate > DateTime.Now)
                        {
                            var ts = _lkObjects.ExpireDate - DateTime.Now;
                            faseleh = (int)Math.Floor(ts.TotalDays);
                        }

                        if (faseleh > 5)
                        {
                            btnDisplayText = "";
                            lblDescriptionText = string.Format("{0} روز تا پایان پشتیبانی سرویس", faseleh);
                            lblDescriptionForeColor = Color.Green;
                            _lockBackColor = Color.LawnGreen;
                            if (!isFirstLoad)
                                Process.Start(
                                    $"{TextResource.CRMBaseURL}/extend/lk/{_lkObjects?.LKSerial}");

                            isFirstLoad = false;
                        }
                        else if (faseleh > 0)
                        {
                            // One to five days left: orange warning, and the extension address for
                            // this serial is started every time.
                            btnDisplayText = "!";
                            lblDescriptionText = string.Format("{0} روز تا پایان دوره پشتیبانی سرویس", faseleh);
                            lblDescriptionForeColor = Color.DarkOrange;
                            _lockBackColor = Color.DarkOrange;

                            Process.Start(
                                $"{TextResource.CRMBaseURL}/extend/lk/{_lkObjects?.LKSerial}");
                        }
                        else
                        {
                            // Zero days, which includes an expired date: red, and the extension
                            // address is started.
                            btnDisplayText = "X";
                            lblDescriptionText = "دوره پشتیبانی شما به اتمام رسیده است";
                            lblDescriptionForeColor = Color.Red;
                            _lockBackColor = Color.PaleVioletRed;

                            Process.Start(
                                $"{TextResource.CRMBaseURL}/extend/lk/{_lkObjects?.LKSerial}");
                        }
                    }
                }


                errorMessage += " \n enter to ( while (!IsHandleCreated) ) statement in fillLkExpireDate";
                // BeginInvoke needs a window handle, so this polls every 100 ms until the control
                // has one. It gives up on disposal or cancellation, and the 60-second token
                // timeout guarantees that.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        errorMessage +=
                            $"line 124: IsDisposed = {IsDisposed} and token is cancelled = {token.IsCancellationRequested}";
                        Log.Error(errorMessage);
                        return;
                    }
                }

                errorMessage += " \n end of while statement in fillLkExpireDate";
                if (IsDisposed || token.IsCancellationRequested)
                {
                    errorMessage +=
                        $" line 132: IsDisposed = {IsDisposed} and token is cancelled = {token.IsCancellationRequested}";
                    Log.Error(errorMessage);
                    return;
                }

                errorMessage += " \n enter to beginInvoke() statement in fillLkExpireDate";
                // The texts and foreground colour are held in locals captured by the delegate,
                // while _lockBackColor is read only when the delegate runs on the UI thread.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        BtnDisplay.Text = btnDisplayText;
                        LblDescription.Text = lblDescriptionText;
                        LblDescription.ForeColor = lblDescriptionForeColor;
                        BtnDisplay.BackColor = _lockBackColor;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, errorMessage);
                    }
                }));
                errorMessage += " \n end of beginInvoke statement in fillLkExpireDate";
            }
            catch (Exception ee)
            {
                Log.Error(ee, errorMessage);
            }
        }

        #endregion

        /// <summary>
        /// Greys the status button, then restarts the load exactly as SetContextGuidAsync does,
        /// with the stored manager and package. The finally block re-enables both buttons as soon
        /// as the task is queued. Before SetContextGuidAsync has run, _lockManager is null and the
        /// load fails into the log.
        /// </summary>
        private void BtnDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;
                BtnDisplay.Enabled = false;
                _lockBackColor = Color.DarkGray;
                BtnDisplay.BackColor = _lockBackColor;
                LblDescription.Enabled = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;

                _ = Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                BtnDisplay.Enabled = true;
                LblDescription.Enabled = true;
            }
        }

        private void BtnDisplay_MouseHover(object sender, EventArgs e)
        {
            BtnDisplay.BackColor = Color.Aqua;
        }

        /// <summary>
        /// Restores the colour of the lock state, not the designer's transparent default.
        /// </summary>
        private void BtnDisplay_MouseLeave(object sender, EventArgs e)
        {
            BtnDisplay.BackColor = _lockBackColor;
        }

        /// <summary>
        /// Forwards the interface member to Control.IsDisposed.
        /// </summary>
        bool INpDisposable.IsDisposed => IsDisposed;
    }
}
