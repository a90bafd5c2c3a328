/*
 * Mirrors two flags, sanad and kardex effect, for each of eight document types between
 * User.UserAccess and eight controls stacked in a flow panel. LoadDataAsync marks the form loaded,
 * waits for the window handle and posts the copy into the controls onto the UI thread.
 * FetchDataAsync copies the controls back synchronously. Once the form is loaded, each resize
 * cancels the previous pending width pass and schedules a new one after a short random delay, so
 * only the latest resize sets the control widths. Dispose cancels any pending pass and releases
 * its token source.
 */
using PacketParser.Entities;
using System;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.UserControls;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using FormCustom;
using PacketParser;
using System.Threading.Tasks;

namespace AccountingUi.User.Forms.SubForms
{
    public partial class frm12_UserSanadKardexInfo : frmUserBaseForm
    {
        /// <summary>
        /// Set once by Dispose. It makes repeat calls return early and stops pending load and
        /// resize work.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Set at the very start of LoadDataAsync. Before that, OnResize returns without calling
        /// base.OnResize or scheduling a width pass.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Holds the source for the most recent width pass only. Each resize cancels it and
        /// replaces it, and Dispose cancels it, disposes it and sets it to null.
        /// </summary>
        private CancellationTokenSource _resizeToken;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _isLoaded = true;
                // If disposed or cancelled, exit early
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Wait until the control handle is created or cancellation
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms, because BeginInvoke needs a window handle.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Post the initialization on the UI thread

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Queued without waiting, so the method can return before the controls are filled.
                // Exceptions thrown in the lambda are caught inside it, not by the outer try.
                BeginInvoke(new Action(() =>
                {
                    // Check again inside UI thread
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        ucSellAffective.SanadAffective = User.UserAccess.Sell.SanadAffective;
                        ucSellAffective.Kardexffective = User.UserAccess.Sell.KardexAffective;

                        ucBuyAffective.SanadAffective = User.UserAccess.Buy.SanadAffective;
                        ucBuyAffective.Kardexffective = User.UserAccess.Buy.KardexAffective;

                        ucBackSellAffective.SanadAffective = User.UserAccess.BackSell.SanadAffective;
                        ucBackSellAffective.Kardexffective = User.UserAccess.BackSell.KardexAffective;

                        ucBackBuyAffective.SanadAffective = User.UserAccess.BackBuy.SanadAffective;
                        ucBackBuyAffective.Kardexffective = User.UserAccess.BackBuy.KardexAffective;

                        ucAmaniVorodAffective.SanadAffective = User.UserAccess.AmaniVarede.SanadAffective;
                        ucAmaniVorodAffective.Kardexffective = User.UserAccess.AmaniVarede.KardexAffective;

                        ucAmaniKhorojAffective.SanadAffective = User.UserAccess.AmaniSadere.SanadAffective;
                        ucAmaniKhorojAffective.Kardexffective = User.UserAccess.AmaniSadere.KardexAffective;

                        // Production (Tolid) is read from DefaultSanadKardex.Tolid, while the
                        // other seven types are direct members of UserAccess. FetchDataAsync
                        // writes it back to the same place.
                        ucTolidAffective.SanadAffective = User.UserAccess.DefaultSanadKardex.Tolid.SanadAffective;
                        ucTolidAffective.Kardexffective = User.UserAccess.DefaultSanadKardex.Tolid.KardexAffective;

                        ucZayeatAffective.SanadAffective = User.UserAccess.Zayeat.SanadAffective;
                        ucZayeatAffective.Kardexffective = User.UserAccess.Zayeat.KardexAffective;
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Each pair is copied straight back with no checks. The control property is
                // spelled Kardexffective while the access property is KardexAffective.
                User.UserAccess.Sell.SanadAffective = ucSellAffective.SanadAffective;
                User.UserAccess.Sell.KardexAffective = ucSellAffective.Kardexffective;

                User.UserAccess.Buy.SanadAffective = ucBuyAffective.SanadAffective;
                User.UserAccess.Buy.KardexAffective = ucBuyAffective.Kardexffective;

                User.UserAccess.BackSell.SanadAffective = ucBackSellAffective.SanadAffective;
                User.UserAccess.BackSell.KardexAffective = ucBackSellAffective.Kardexffective;

                User.UserAccess.BackBuy.SanadAffective = ucBackBuyAffective.SanadAffective;
                User.UserAccess.BackBuy.KardexAffective = ucBackBuyAffective.Kardexffective;

                User.UserAccess.AmaniVarede.SanadAffective = ucAmaniVorodAffective.SanadAffective;
                User.UserAccess.AmaniVarede.KardexAffective = ucAmaniVorodAffective.Kardexffective;

                User.UserAccess.AmaniSadere.SanadAffective = ucAmaniKhorojAffective.SanadAffective;
                User.UserAccess.AmaniSadere.KardexAffective = ucAmaniKhorojAffective.Kardexffective;

                User.UserAccess.DefaultSanadKardex.Tolid.SanadAffective = ucTolidAffective.SanadAffective;
                User.UserAccess.DefaultSanadKardex.Tolid.KardexAffective = ucTolidAffective.Kardexffective;

                User.UserAccess.Zayeat.SanadAffective = ucZayeatAffective.SanadAffective;
                User.UserAccess.Zayeat.KardexAffective = ucZayeatAffective.Kardexffective;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on every size change, including those during layout. The early return keeps width
        /// passes from being scheduled before the controls hold data.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded)
                    return;

                this.SuspendDrawing();
                base.OnResize(e);

                // Cancel any previous
                _resizeToken?.Cancel();
                // Cancelling the old source makes its task return at its next check. The new
                // source also cancels itself after one minute, so a pass that is still waiting for
                // a handle then gives up.
                _resizeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _resizeToken.Token;

                // Use a background task and random delay
                _ = Task.Run(() => ResizePanelsAsync(token));
                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // Random delay between 100 and 250 milliseconds
                int delayMs = new Random().Next(100, 250);
                // Random.Next(100, 250) gives 100 to 249 ms. Resizes that come closer together
                // than this cancel the earlier pass before it reaches BeginInvoke.
                await Task.Delay(delayMs);

                // Check disposed or cancelled
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Wait for HandleCreated
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Checked again after the handle wait, because disposal or a newer resize may have
                // happened during the final delay.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Control widths must be set on the UI thread, so the loop is posted there rather
                // than run on the thread-pool task.
                BeginInvoke(new Action(() =>
                {
                    // Check disposed again on UI
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        foreach (Control item in flowLayoutPanel1.Controls)
                        {
                            // Checked for every control, so a Dispose or a newer resize during the
                            // loop stops it partway.
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            if (item is UcSanadAndKardexAffective uc)
                            {
                                // Leaves 30 px of room, apparently for the scroll bar and margins.
                                // For example, a 353 px panel gives 323 px controls, compared with
                                // the designer's 327.
                                uc.Width = flowLayoutPanel1.Width - 30;
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;
                // Cancelling first makes any queued BeginInvoke lambda see a cancelled token and
                // return before it touches disposed controls.
                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frm12_UserSanadKardexInfo(string contextGuid, UserAccBusiness user) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                // Stored on the base form. Load and fetch read and write User.UserAccess through
                // it.
                User = user;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Form Event

        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it directly. The _isDisposed guard turns any later Dispose
            // into a no-op.
            Dispose(true);
        }

        #endregion
    }
}
