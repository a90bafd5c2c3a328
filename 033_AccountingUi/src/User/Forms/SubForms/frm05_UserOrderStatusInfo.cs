/*
 * Lets an administrator choose a user's default document statuses. The statuses cover nine
 * document groups, and those choices are then written back onto the user object passed to the
 * constructor. LoadDataAsync fetches every status once and filters the list by document type. It
 * then hands each selector control its filtered list and the user's current default id.
 * FetchDataAsync reads each selector's StatusId back into the matching default-access object,
 * creating that object when it is null. OnResize and ResizePanelsAsync share _resizeToken so that
 * only the latest resize re-widths the panels, and Dispose cancels that token.
 */
using EntityCache.Business.Report;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using PacketParser.Entities;
using PrintV6;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.User.Forms.SubForms
{
    /// <summary>
    /// Settings page for one user, built on frmUserBaseForm, which supplies ContextGuid, User and
    /// the LoadDataAsync/FetchDataAsync overrides used below.
    /// </summary>
    public class frm05_UserOrderStatusInfo : frmUserBaseForm
    {


        /// <summary>
        /// Builds the controls and only then stores the user, because LoadDataAsync and
        /// FetchDataAsync read User. A failure in either step is logged and swallowed, so the
        /// constructor never throws.
        /// </summary>
        public frm05_UserOrderStatusInfo(string contextGuid, EntityCache.Business.Accounting.UserAccBusiness user) : base(contextGuid)
        {
            try
            {

                InitializeComponent();
                this.User = user;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Wired to FormClosed in InitializeComponent. A later framework call to Dispose returns
        /// early because of the _isDisposed guard.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {

            Dispose(true);
        }




        #region  Changing and closing


        /// <summary>
        /// Set on the first pass through Dispose. IsDisposed reads it so background work stops as
        /// soon as disposal begins, even before the base control reports disposed.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Stays false until LoadDataAsync starts, and OnResize does nothing while it is false, so
        /// resizes during construction and layout schedule no work.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Belongs to the most recent resize. Each new resize cancels the previous source, and
        /// Dispose cancels and releases the last one.
        /// </summary>
        private CancellationTokenSource _resizeToken;

        /// <summary>
        /// Hides the base property and is true once either this form's flag or the base control's
        /// own state says disposed. Every background check in this form uses it.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;


        /// <summary>
        /// Runs in two stages. It awaits the status fetch on the calling context, then queues the
        /// selector setup on the UI thread with BeginInvoke and returns without waiting for it.
        /// Cancellation and other exceptions are caught here, so the returned task completes
        /// normally.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Set before the first await, so resizes that happen while statuses are still
                // loading already schedule panel re-widths.
                _isLoaded = true;
                // Both filters are passed as null. The result may itself be null, which is why
                // every filter below uses ?. and can hand a null list on to a selector.
                var status = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, null, token: token);

                // Each document type gets its own list, and the matching Sanad status default
                // access is read from the user's access. Sell, buy, back-sell, back-buy, pre-sell,
                // pre-buy, zayeat and the two amani types each pair a list with an access object.
                var sellStatus = status?.Where(q => q.AsType == Document.OrderSell)?.ToList();
                var sellAccess = User?.UserAccess?.Sell?.SanadStatusDefaultAccess;
                var buyStatus = status?.Where(q => q.AsType == Document.OrderBuy)?.ToList();
                var buyAccess = User?.UserAccess?.Buy?.SanadStatusDefaultAccess;
                var backSellStatus = status?.Where(q => q.AsType == Document.OrderBackSell)?.ToList();
                var backSellAccess = User?.UserAccess?.BackSell?.SanadStatusDefaultAccess;
                var backBuyStatus = status?.Where(q => q.AsType == Document.OrderBackBuy)?.ToList();
                var backBuyAccess = User?.UserAccess?.BackBuy?.SanadStatusDefaultAccess;
                var pishFactorStatus = status?.Where(q => q.AsType == Document.PreSell)?.ToList();
                var preSellAccess = User.UserAccess?.PishFacotr?.SanadStatusDefaultAccess;
                var preBuyStatus = status?.Where(q => q.AsType == Document.PreBuy)?.ToList();
                var preBuyAccess = User.UserAccess?.PreBuy?.SanadStatusDefaultAccess;
                var zayeatStatus = status?.Where(q => q.AsType == Document.Zayeat)?.ToList();
                var zayeatAccess = User.UserAccess?.Zayeat?.SanadStatusDefaultAccess;
                var amaniVorodStatus = status?.Where(q => q.AsType == Document.AmaniInput)?.ToList();
                var amaniVorodAccess = User.UserAccess?.AmaniVarede?.SanadStatusDefaultAccess;
                var amaniKhorojStatus = status?.Where(q => q.AsType == Document.AmaniOutput)?.ToList();
                var amaniKhorojAccess = User?.UserAccess?.AmaniSadere?.SanadStatusDefaultAccess;

                // Rechecked after the await because the form may have been closed or the load
                // cancelled while the fetch ran.
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a window handle. The loop polls every 100 ms until the handle
                // exists, leaving early if the form is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The queued delegate runs later on the UI thread, so it checks disposal and
                // cancellation again before touching any control.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Each selector's InitAsync is started on the thread pool and not awaited,
                        // so the thirty calls run concurrently. Exceptions raised inside those
                        // tasks do not reach the catch blocks here. The second argument is the
                        // user's stored default id, or 0 when that group's access object is null;
                        // for example, a user with no Sell defaults gives all six sell selectors
                        // 0.
                        _ = Task.Run(() => ucSellFromAccounting.InitAsync(ContextGuid, sellAccess?.InsertFromAccounting ?? 0, sellStatus));
                        _ = Task.Run(() => ucSellFromClients.InitAsync(ContextGuid, sellAccess?.InsertFromClients ?? 0, sellStatus));
                        _ = Task.Run(() => ucSellAfterEdit.InitAsync(ContextGuid, sellAccess?.StatusAfterEdit ?? 0, sellStatus));
                        // The sell group alone has three extra tax selectors. They share the same
                        // sellStatus list as the first three.
                        _ = Task.Run(() => ucSellSendToTax.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSend ?? 0, sellStatus));
                        _ = Task.Run(() => ucSellTaxFailed.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterFailed ?? 0, sellStatus));
                        _ = Task.Run(() => ucSellTaxAccepted.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSuccess ?? 0, sellStatus));
                        _ = Task.Run(() => ucBuyFromAccounting.InitAsync(ContextGuid, buyAccess?.InsertFromAccounting ?? 0, buyStatus));
                        _ = Task.Run(() => ucBuyFromClients.InitAsync(ContextGuid, buyAccess?.InsertFromClients ?? 0, buyStatus));
                        _ = Task.Run(() => ucBuyAfterEdit.InitAsync(ContextGuid, buyAccess?.StatusAfterEdit ?? 0, buyStatus));
                        _ = Task.Run(() => ucBackSellFromAccounting.InitAsync(ContextGuid, backSellAccess?.InsertFromAccounting ?? 0, backSellStatus));
                        _ = Task.Run(() => ucBackSellFromClients.InitAsync(ContextGuid, backSellAccess?.InsertFromClients ?? 0, backSellStatus));
                        _ = Task.Run(() => ucBackSellAfterEdit.InitAsync(ContextGuid, backSellAccess?.StatusAfterEdit ?? 0, backSellStatus));
                        _ = Task.Run(() => ucBackBuyFromAccounting.InitAsync(ContextGuid, backBuyAccess?.InsertFromAccounting ?? 0, backBuyStatus));
                        _ = Task.Run(() => ucBackBuyFromClients.InitAsync(ContextGuid, backBuyAccess?.InsertFromClients ?? 0, backBuyStatus));
                        _ = Task.Run(() => ucBackBuyAfterEdit.InitAsync(ContextGuid, backBuyAccess?.StatusAfterEdit ?? 0, backBuyStatus));
                        _ = Task.Run(() => ucPishFactorFromAccounting.InitAsync(ContextGuid, preSellAccess?.InsertFromAccounting ?? 0, pishFactorStatus));
                        _ = Task.Run(() => ucPishFactorFromClients.InitAsync(ContextGuid, preSellAccess?.InsertFromClients ?? 0, pishFactorStatus));
                        _ = Task.Run(() => ucPishFactorAfterEdit.InitAsync(ContextGuid, preSellAccess?.StatusAfterEdit ?? 0, pishFactorStatus));
                        _ = Task.Run(() => ucPreBuyFromAccounting.InitAsync(ContextGuid, preBuyAccess?.InsertFromAccounting ?? 0, preBuyStatus));
                        _ = Task.Run(() => ucPreBuyFromClients.InitAsync(ContextGuid, preBuyAccess?.InsertFromClients ?? 0, preBuyStatus));
                        _ = Task.Run(() => ucPreBuyAfterEdit.InitAsync(ContextGuid, preBuyAccess?.StatusAfterEdit ?? 0, preBuyStatus));
                        _ = Task.Run(() => ucZayeatFromAccounting.InitAsync(ContextGuid, zayeatAccess?.InsertFromAccounting ?? 0, zayeatStatus));
                        _ = Task.Run(() => ucZayeatFromClients.InitAsync(ContextGuid, zayeatAccess?.InsertFromClients ?? 0, zayeatStatus));
                        _ = Task.Run(() => ucZayeatAfterEdit.InitAsync(ContextGuid, zayeatAccess?.StatusAfterEdit ?? 0, zayeatStatus));
                        _ = Task.Run(() => ucAmaniVorodFromAccounting.InitAsync(ContextGuid, amaniVorodAccess?.InsertFromAccounting ?? 0, amaniVorodStatus));
                        _ = Task.Run(() => ucAmaniVorodFromClients.InitAsync(ContextGuid, amaniVorodAccess?.InsertFromClients ?? 0, amaniVorodStatus));
                        _ = Task.Run(() => ucAmaniVorodAfterEdit.InitAsync(ContextGuid, amaniVorodAccess?.StatusAfterEdit ?? 0, amaniVorodStatus));
                        _ = Task.Run(() => ucAmaniKhorojFromAccounting.InitAsync(ContextGuid, amaniKhorojAccess?.InsertFromAccounting ?? 0, amaniKhorojStatus));
                        _ = Task.Run(() => ucAmaniKhorojFromClients.InitAsync(ContextGuid, amaniKhorojAccess?.InsertFromClients ?? 0, amaniKhorojStatus));
                        _ = Task.Run(() => ucAmaniKhorojAfterEdit.InitAsync(ContextGuid, amaniKhorojAccess?.StatusAfterEdit ?? 0, amaniKhorojStatus));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Copies the current selections from all thirty selectors onto User.UserAccess and returns
        /// a completed task. No work is asynchronous. Groups are written in order, so if one group
        /// throws (for example a null User.UserAccess.Buy), the earlier groups keep their new
        /// values and the later ones are skipped.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The ??= creates and stores a new OrderSellDefaultSanadStatusAccess when the
                // property is null. The is-check then confirms the stored object's type; if a
                // different type is already stored there, this whole block is skipped and nothing
                // is written for sell.
                if ((User.UserAccess.Sell.SanadStatusDefaultAccess ??= new OrderSellDefaultSanadStatusAccess()) is OrderSellDefaultSanadStatusAccess sellAccess)
                {
                    User.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromAccounting = ucSellFromAccounting.StatusId;
                    User.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromClients = ucSellFromClients.StatusId;
                    User.UserAccess.Sell.SanadStatusDefaultAccess.StatusAfterEdit = ucSellAfterEdit.StatusId;
                    User.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSuccess = ucSellTaxAccepted.StatusId;
                    User.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterFailed = ucSellTaxFailed.StatusId;
                    User.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSend = ucSellSendToTax.StatusId;
                }

                // The same create-if-null and type-check pattern repeats for each remaining group,
                // each with only three fields: insert from accounting, insert from clients, and
                // status after edit.
                if ((User.UserAccess.Buy.SanadStatusDefaultAccess ??= new OrderBuyDefaultSanadStatusAccess()) is OrderBuyDefaultSanadStatusAccess buyAccess)
                {
                    User.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromAccounting = ucBuyFromAccounting.StatusId;
                    User.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromClients = ucBuyFromClients.StatusId;
                    User.UserAccess.Buy.SanadStatusDefaultAccess.StatusAfterEdit = ucBuyAfterEdit.StatusId;
                }

                if ((User.UserAccess.BackSell.SanadStatusDefaultAccess ??= new OrderBackSellDefaultSanadStatusAccess()) is OrderBackSellDefaultSanadStatusAccess backSellAccess)
                {
                    User.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromAccounting = ucBackSellFromAccounting.StatusId;
                    User.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromClients = ucBackSellFromClients.StatusId;
                    User.UserAccess.BackSell.SanadStatusDefaultAccess.StatusAfterEdit = ucBackSellAfterEdit.StatusId;
                }

                if ((User.UserAccess.BackBuy.SanadStatusDefaultAccess ??= new OrderBackBuyDefaultSanadStatusAccess()) is OrderBackBuyDefaultSanadStatusAccess backBuyAccess)
                {
                    User.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucBackBuyFromAccounting.StatusId;
                    User.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromClients = ucBackBuyFromClients.StatusId;
                    User.UserAccess.BackBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucBackBuyAfterEdit.StatusId;
                }

                if ((User.UserAccess.PishFacotr.SanadStatusDefaultAccess ??= new OrderPreSellDefaultSanadStatusAccess()) is OrderPreSellDefaultSanadStatusAccess preSellAccess)
                {
                    User.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromAccounting = ucPishFactorFromAccounting.StatusId;
                    User.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromClients = ucPishFactorFromClients.StatusId;
                    User.UserAccess.PishFacotr.SanadStatusDefaultAccess.StatusAfterEdit = ucPishFactorAfterEdit.StatusId;
                }

                if ((User.UserAccess.PreBuy.SanadStatusDefaultAccess ??= new OrderPreBuyDefaultSanadStatusAccess()) is OrderPreBuyDefaultSanadStatusAccess preBuyAccess)
                {
                    User.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucPreBuyFromAccounting.StatusId;
                    User.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromClients = ucPreBuyFromClients.StatusId;
                    User.UserAccess.PreBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucPreBuyAfterEdit.StatusId;
                }

                if ((User.UserAccess.Zayeat.SanadStatusDefaultAccess ??= new OrderZayeatDefaultSanadStatusAccess()) is OrderZayeatDefaultSanadStatusAccess zayeatAccess)
                {
                    User.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromAccounting = ucZayeatFromAccounting.StatusId;
                    User.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromClients = ucZayeatFromClients.StatusId;
                    User.UserAccess.Zayeat.SanadStatusDefaultAccess.StatusAfterEdit = ucZayeatAfterEdit.StatusId;
                }

                // This block pairs the AmaniVarede access with the ucAmaniVorod selectors, and the
                // next pairs AmaniSadere with ucAmaniKhoroj. Those pairings match the ones
                // LoadDataAsync used to fill the selectors.
                if ((User.UserAccess.AmaniVarede.SanadStatusDefaultAccess ??= new OrderAmaniVorodDefaultSanadStatusAccess()) is OrderAmaniVorodDefaultSanadStatusAccess amaniVordeAccess)
                {
                    User.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniVorodFromAccounting.StatusId;
                    User.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromClients = ucAmaniVorodFromClients.StatusId;
                    User.UserAccess.AmaniVarede.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniVorodAfterEdit.StatusId;
                }

                if ((User.UserAccess.AmaniSadere.SanadStatusDefaultAccess ??= new OrderAmaniKhorojDefaultSanadStatusAccess()) is OrderAmaniKhorojDefaultSanadStatusAccess amaniSadereAccess)
                {
                    User.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniKhorojFromAccounting.StatusId;
                    User.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromClients = ucAmaniKhorojFromClients.StatusId;
                    User.UserAccess.AmaniSadere.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniKhorojAfterEdit.StatusId;
                }

            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }

            // Reached whether or not an exception was logged, so a caller cannot tell from the
            // task whether every group was written.
            return Task.CompletedTask;
        }

        #endregion


        #region  Helpers

        /// <summary>
        /// Before loading starts, the method returns before base.OnResize, so the base handling,
        /// including the Resize event, is skipped as well. After loading, it hands panel sizing to
        /// ResizePanelsAsync instead of resizing inline.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded)
                    return;
                this.SuspendDrawing();
                base.OnResize(e);
                // Cancelling the previous source makes an earlier pending ResizePanelsAsync return
                // at its next check. A burst of resizes therefore ends with only the last one
                // applying widths.
                _resizeToken?.Cancel();
                // The source cancels itself after 60,000 ms, so a pass that has not run by then is
                // dropped.
                _resizeToken = new CancellationTokenSource(60_000);
                var token = _resizeToken.Token;
                // Not awaited. Exceptions are handled inside ResizePanelsAsync itself.
                _ = Task.Run(() => ResizePanelsAsync(token));

                this.ResumeDrawing();

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Waits a random 100 to 249 ms, since Random.Next excludes its upper bound. If another
        /// resize arrives during that wait, it cancels this token and this pass ends at the next
        /// check. It then waits for the window handle and queues the width change to the UI thread.
        /// </summary>
        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // שבירת convoy
                await Task.Delay(new Random().Next(100, 250));
                if (IsDisposed || token.IsCancellationRequested) return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Makes every Panel child 30 pixels narrower than the flow panel; for
                        // example, a 514-pixel-wide flow panel gives 484-pixel panels. Children
                        // that are not Panels are left alone, and the loop stops midway if
                        // cancellation or disposal arrives.
                        foreach (var ctrl in flowLayoutPanel2.Controls)
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            if (ctrl is Panel p)
                                p.Width = flowLayoutPanel2.Width - 30;
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The guard makes repeated calls, such as the one from the FormClosed handler followed by
        /// the framework's own, run the body only once. The resize token is cancelled before it is
        /// released, so a queued resize delegate sees cancellation and not a released source.
        /// Exceptions during disposal are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                // The container owns the BindingSource created in InitializeComponent.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion


        #region  Designer

        /// <summary>
        /// Designer fields. Each of the nine Panels holds one group box plus that group's
        /// selectors, and every selector exposes the StatusId that FetchDataAsync reads.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.BindingSource TafsilLevelBindingSource;
        /// <summary>
        /// Stacks the nine panels top-down without wrapping and scrolls when they overflow.
        /// ResizePanelsAsync resets its Panel children's widths.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// The sell group's six selectors are the only group with tax-related entries.
        /// </summary>
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellTaxAccepted;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellTaxFailed;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellSendToTax;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucSellFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        private System.Windows.Forms.Panel panel5;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBuyAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBuyFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBuyFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        private System.Windows.Forms.Panel panel6;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackSellAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackSellFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackSellFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        private System.Windows.Forms.Panel panel7;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackBuyAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackBuyFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucBackBuyFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox6;
        private System.Windows.Forms.Panel panel9;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPishFactorAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPishFactorFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPishFactorFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox8;
        private System.Windows.Forms.Panel panel10;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPreBuyAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPreBuyFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucPreBuyFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox9;
        private System.Windows.Forms.Panel panel11;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucZayeatAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucZayeatFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucZayeatFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox10;
        private System.Windows.Forms.Panel panel12;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniVorodAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniVorodFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniVorodFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox11;
        private System.Windows.Forms.Panel panel13;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniKhorojAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniKhorojFromClients;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAmaniKhorojFromAccounting;
        private FormCustom.UC.UcGroupBox ucGroupBox12;

        /// <summary>
        /// Builds nine panels inside the flow panel. In each panel a group box docks to fill as the
        /// framed header, and its selectors are anchored left and right in rows 31 pixels apart,
        /// starting at y 40. The sell panel is 231 pixels tall to fit six rows, against 146 for the
        /// three-row panels. The method also hooks FormClosed to the handler that disposes the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TafsilLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ucSellTaxAccepted = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSellTaxFailed = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSellSendToTax = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ucBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ucBackSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBackSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBackSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ucBackBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBackBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucBackBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox6 = new FormCustom.UC.UcGroupBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.ucPishFactorAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucPishFactorFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucPishFactorFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox8 = new FormCustom.UC.UcGroupBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.ucPreBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucPreBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucPreBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox9 = new FormCustom.UC.UcGroupBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.ucZayeatAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucZayeatFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucZayeatFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox10 = new FormCustom.UC.UcGroupBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.ucAmaniVorodAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucAmaniVorodFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucAmaniVorodFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox11 = new FormCustom.UC.UcGroupBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.ucAmaniKhorojAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucAmaniKhorojFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucAmaniKhorojFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox12 = new FormCustom.UC.UcGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // TafsilLevelBindingSource
            // 
            this.TafsilLevelBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilGroupBusiness);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.Controls.Add(this.panel4);
            this.flowLayoutPanel2.Controls.Add(this.panel5);
            this.flowLayoutPanel2.Controls.Add(this.panel6);
            this.flowLayoutPanel2.Controls.Add(this.panel7);
            this.flowLayoutPanel2.Controls.Add(this.panel9);
            this.flowLayoutPanel2.Controls.Add(this.panel10);
            this.flowLayoutPanel2.Controls.Add(this.panel11);
            this.flowLayoutPanel2.Controls.Add(this.panel12);
            this.flowLayoutPanel2.Controls.Add(this.panel13);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(514, 499);
            this.flowLayoutPanel2.TabIndex = 229;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.ucSellTaxAccepted);
            this.panel4.Controls.Add(this.ucSellTaxFailed);
            this.panel4.Controls.Add(this.ucSellSendToTax);
            this.panel4.Controls.Add(this.ucSellAfterEdit);
            this.panel4.Controls.Add(this.ucSellFromClients);
            this.panel4.Controls.Add(this.ucSellFromAccounting);
            this.panel4.Controls.Add(this.ucGroupBox3);
            this.panel4.Location = new System.Drawing.Point(6, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(488, 231);
            this.panel4.TabIndex = 1078;
            // 
            // ucSellTaxAccepted
            // 
            this.ucSellTaxAccepted.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellTaxAccepted.BackColor = System.Drawing.Color.Transparent;
            this.ucSellTaxAccepted.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellTaxAccepted.Location = new System.Drawing.Point(4, 195);
            this.ucSellTaxAccepted.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellTaxAccepted.Name = "ucSellTaxAccepted";
            this.ucSellTaxAccepted.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellTaxAccepted.Size = new System.Drawing.Size(473, 32);
            this.ucSellTaxAccepted.TabIndex = 1078;
            this.ucSellTaxAccepted.Title = "[وضعیت پس از تایید در سامانه مودیان]";
            // 
            // ucSellTaxFailed
            // 
            this.ucSellTaxFailed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellTaxFailed.BackColor = System.Drawing.Color.Transparent;
            this.ucSellTaxFailed.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellTaxFailed.Location = new System.Drawing.Point(4, 164);
            this.ucSellTaxFailed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellTaxFailed.Name = "ucSellTaxFailed";
            this.ucSellTaxFailed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellTaxFailed.Size = new System.Drawing.Size(473, 32);
            this.ucSellTaxFailed.TabIndex = 1077;
            this.ucSellTaxFailed.Title = "[وضعیت پس از رد در سامانه مودیان]";
            // 
            // ucSellSendToTax
            // 
            this.ucSellSendToTax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellSendToTax.BackColor = System.Drawing.Color.Transparent;
            this.ucSellSendToTax.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellSendToTax.Location = new System.Drawing.Point(4, 133);
            this.ucSellSendToTax.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellSendToTax.Name = "ucSellSendToTax";
            this.ucSellSendToTax.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellSendToTax.Size = new System.Drawing.Size(473, 32);
            this.ucSellSendToTax.TabIndex = 1076;
            this.ucSellSendToTax.Title = "[وضعیت پس از ارسال به سامانه مودیان]";
            // 
            // ucSellAfterEdit
            // 
            this.ucSellAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellAfterEdit.Name = "ucSellAfterEdit";
            this.ucSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucSellAfterEdit.TabIndex = 1075;
            this.ucSellAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucSellFromClients
            // 
            this.ucSellFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellFromClients.Name = "ucSellFromClients";
            this.ucSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucSellFromClients.TabIndex = 1074;
            this.ucSellFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucSellFromAccounting
            // 
            this.ucSellFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellFromAccounting.Name = "ucSellFromAccounting";
            this.ucSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucSellFromAccounting.TabIndex = 1073;
            this.ucSellFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 30;
            this.ucGroupBox3.IsShowHeader = true;
            this.ucGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(488, 231);
            this.ucGroupBox3.TabIndex = 1072;
            this.ucGroupBox3.Title = "[تنظیمات فاکتور فروش]";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.ucBuyAfterEdit);
            this.panel5.Controls.Add(this.ucBuyFromClients);
            this.panel5.Controls.Add(this.ucBuyFromAccounting);
            this.panel5.Controls.Add(this.ucGroupBox5);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(6, 240);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(488, 146);
            this.panel5.TabIndex = 1079;
            // 
            // ucBuyAfterEdit
            // 
            this.ucBuyAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyAfterEdit.Name = "ucBuyAfterEdit";
            this.ucBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBuyAfterEdit.TabIndex = 1075;
            this.ucBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucBuyFromClients
            // 
            this.ucBuyFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyFromClients.Name = "ucBuyFromClients";
            this.ucBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBuyFromClients.TabIndex = 1074;
            this.ucBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucBuyFromAccounting
            // 
            this.ucBuyFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyFromAccounting.Name = "ucBuyFromAccounting";
            this.ucBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBuyFromAccounting.TabIndex = 1073;
            this.ucBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox5
            // 
            this.ucGroupBox5.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox5.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.HeadHeight = 30;
            this.ucGroupBox5.IsShowHeader = true;
            this.ucGroupBox5.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox5.Name = "ucGroupBox5";
            this.ucGroupBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox5.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox5.TabIndex = 1072;
            this.ucGroupBox5.Title = "[تنظیمات فاکتور خرید]";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.ucBackSellAfterEdit);
            this.panel6.Controls.Add(this.ucBackSellFromClients);
            this.panel6.Controls.Add(this.ucBackSellFromAccounting);
            this.panel6.Controls.Add(this.ucGroupBox4);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(6, 392);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(488, 146);
            this.panel6.TabIndex = 1080;
            // 
            // ucBackSellAfterEdit
            // 
            this.ucBackSellAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBackSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellAfterEdit.Name = "ucBackSellAfterEdit";
            this.ucBackSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellAfterEdit.TabIndex = 1075;
            this.ucBackSellAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucBackSellFromClients
            // 
            this.ucBackSellFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackSellFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBackSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellFromClients.Name = "ucBackSellFromClients";
            this.ucBackSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellFromClients.TabIndex = 1074;
            this.ucBackSellFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucBackSellFromAccounting
            // 
            this.ucBackSellFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBackSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellFromAccounting.Name = "ucBackSellFromAccounting";
            this.ucBackSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellFromAccounting.TabIndex = 1073;
            this.ucBackSellFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 30;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox4.TabIndex = 1072;
            this.ucGroupBox4.Title = "[تنظیمات فاکتور برگشت از فروش]";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.ucBackBuyAfterEdit);
            this.panel7.Controls.Add(this.ucBackBuyFromClients);
            this.panel7.Controls.Add(this.ucBackBuyFromAccounting);
            this.panel7.Controls.Add(this.ucGroupBox6);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(6, 544);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(488, 146);
            this.panel7.TabIndex = 1081;
            // 
            // ucBackBuyAfterEdit
            // 
            this.ucBackBuyAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBackBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyAfterEdit.Name = "ucBackBuyAfterEdit";
            this.ucBackBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyAfterEdit.TabIndex = 1075;
            this.ucBackBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucBackBuyFromClients
            // 
            this.ucBackBuyFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBackBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyFromClients.Name = "ucBackBuyFromClients";
            this.ucBackBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyFromClients.TabIndex = 1074;
            this.ucBackBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucBackBuyFromAccounting
            // 
            this.ucBackBuyFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBackBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBackBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyFromAccounting.Name = "ucBackBuyFromAccounting";
            this.ucBackBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyFromAccounting.TabIndex = 1073;
            this.ucBackBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox6
            // 
            this.ucGroupBox6.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox6.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox6.HeadHeight = 30;
            this.ucGroupBox6.IsShowHeader = true;
            this.ucGroupBox6.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox6.Name = "ucGroupBox6";
            this.ucGroupBox6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox6.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox6.TabIndex = 1072;
            this.ucGroupBox6.Title = "[تنظیمات فاکتور برگشت از خرید]";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.ucPishFactorAfterEdit);
            this.panel9.Controls.Add(this.ucPishFactorFromClients);
            this.panel9.Controls.Add(this.ucPishFactorFromAccounting);
            this.panel9.Controls.Add(this.ucGroupBox8);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(6, 696);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(488, 146);
            this.panel9.TabIndex = 1083;
            // 
            // ucPishFactorAfterEdit
            // 
            this.ucPishFactorAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPishFactorAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucPishFactorAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorAfterEdit.Name = "ucPishFactorAfterEdit";
            this.ucPishFactorAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorAfterEdit.TabIndex = 1075;
            this.ucPishFactorAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucPishFactorFromClients
            // 
            this.ucPishFactorFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPishFactorFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucPishFactorFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorFromClients.Name = "ucPishFactorFromClients";
            this.ucPishFactorFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorFromClients.TabIndex = 1074;
            this.ucPishFactorFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucPishFactorFromAccounting
            // 
            this.ucPishFactorFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPishFactorFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucPishFactorFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorFromAccounting.Name = "ucPishFactorFromAccounting";
            this.ucPishFactorFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorFromAccounting.TabIndex = 1073;
            this.ucPishFactorFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox8
            // 
            this.ucGroupBox8.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox8.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox8.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox8.HeadHeight = 30;
            this.ucGroupBox8.IsShowHeader = true;
            this.ucGroupBox8.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox8.Name = "ucGroupBox8";
            this.ucGroupBox8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox8.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox8.TabIndex = 1072;
            this.ucGroupBox8.Title = "[تنظیمات پیش فاکتور فروش]";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.ucPreBuyAfterEdit);
            this.panel10.Controls.Add(this.ucPreBuyFromClients);
            this.panel10.Controls.Add(this.ucPreBuyFromAccounting);
            this.panel10.Controls.Add(this.ucGroupBox9);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(6, 848);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(488, 146);
            this.panel10.TabIndex = 1084;
            // 
            // ucPreBuyAfterEdit
            // 
            this.ucPreBuyAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPreBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucPreBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyAfterEdit.Name = "ucPreBuyAfterEdit";
            this.ucPreBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyAfterEdit.TabIndex = 1075;
            this.ucPreBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucPreBuyFromClients
            // 
            this.ucPreBuyFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPreBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucPreBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyFromClients.Name = "ucPreBuyFromClients";
            this.ucPreBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyFromClients.TabIndex = 1074;
            this.ucPreBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucPreBuyFromAccounting
            // 
            this.ucPreBuyFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPreBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucPreBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyFromAccounting.Name = "ucPreBuyFromAccounting";
            this.ucPreBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyFromAccounting.TabIndex = 1073;
            this.ucPreBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox9
            // 
            this.ucGroupBox9.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox9.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox9.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox9.HeadHeight = 30;
            this.ucGroupBox9.IsShowHeader = true;
            this.ucGroupBox9.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox9.Name = "ucGroupBox9";
            this.ucGroupBox9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox9.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox9.TabIndex = 1072;
            this.ucGroupBox9.Title = "[تنظیمات درخواست خرید]";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.ucZayeatAfterEdit);
            this.panel11.Controls.Add(this.ucZayeatFromClients);
            this.panel11.Controls.Add(this.ucZayeatFromAccounting);
            this.panel11.Controls.Add(this.ucGroupBox10);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(6, 1000);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(488, 146);
            this.panel11.TabIndex = 1085;
            // 
            // ucZayeatAfterEdit
            // 
            this.ucZayeatAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucZayeatAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucZayeatAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatAfterEdit.Name = "ucZayeatAfterEdit";
            this.ucZayeatAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatAfterEdit.TabIndex = 1075;
            this.ucZayeatAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucZayeatFromClients
            // 
            this.ucZayeatFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucZayeatFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucZayeatFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatFromClients.Name = "ucZayeatFromClients";
            this.ucZayeatFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatFromClients.TabIndex = 1074;
            this.ucZayeatFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucZayeatFromAccounting
            // 
            this.ucZayeatFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucZayeatFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucZayeatFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatFromAccounting.Name = "ucZayeatFromAccounting";
            this.ucZayeatFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatFromAccounting.TabIndex = 1073;
            this.ucZayeatFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox10
            // 
            this.ucGroupBox10.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox10.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox10.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox10.HeadHeight = 30;
            this.ucGroupBox10.IsShowHeader = true;
            this.ucGroupBox10.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox10.Name = "ucGroupBox10";
            this.ucGroupBox10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox10.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox10.TabIndex = 1072;
            this.ucGroupBox10.Title = "[تنظیمات فاکتور ضایعات]";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.ucAmaniVorodAfterEdit);
            this.panel12.Controls.Add(this.ucAmaniVorodFromClients);
            this.panel12.Controls.Add(this.ucAmaniVorodFromAccounting);
            this.panel12.Controls.Add(this.ucGroupBox11);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(6, 1152);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(488, 146);
            this.panel12.TabIndex = 1086;
            // 
            // ucAmaniVorodAfterEdit
            // 
            this.ucAmaniVorodAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniVorodAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucAmaniVorodAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodAfterEdit.Name = "ucAmaniVorodAfterEdit";
            this.ucAmaniVorodAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodAfterEdit.TabIndex = 1075;
            this.ucAmaniVorodAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucAmaniVorodFromClients
            // 
            this.ucAmaniVorodFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniVorodFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucAmaniVorodFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodFromClients.Name = "ucAmaniVorodFromClients";
            this.ucAmaniVorodFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodFromClients.TabIndex = 1074;
            this.ucAmaniVorodFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucAmaniVorodFromAccounting
            // 
            this.ucAmaniVorodFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniVorodFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucAmaniVorodFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodFromAccounting.Name = "ucAmaniVorodFromAccounting";
            this.ucAmaniVorodFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodFromAccounting.TabIndex = 1073;
            this.ucAmaniVorodFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox11
            // 
            this.ucGroupBox11.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox11.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox11.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox11.HeadHeight = 30;
            this.ucGroupBox11.IsShowHeader = true;
            this.ucGroupBox11.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox11.Name = "ucGroupBox11";
            this.ucGroupBox11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox11.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox11.TabIndex = 1072;
            this.ucGroupBox11.Title = "[تنظیمات فاکتور امانی وارده]";
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.ucAmaniKhorojAfterEdit);
            this.panel13.Controls.Add(this.ucAmaniKhorojFromClients);
            this.panel13.Controls.Add(this.ucAmaniKhorojFromAccounting);
            this.panel13.Controls.Add(this.ucGroupBox12);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Location = new System.Drawing.Point(6, 1304);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(488, 146);
            this.panel13.TabIndex = 1087;
            // 
            // ucAmaniKhorojAfterEdit
            // 
            this.ucAmaniKhorojAfterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniKhorojAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucAmaniKhorojAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojAfterEdit.Name = "ucAmaniKhorojAfterEdit";
            this.ucAmaniKhorojAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojAfterEdit.TabIndex = 1075;
            this.ucAmaniKhorojAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucAmaniKhorojFromClients
            // 
            this.ucAmaniKhorojFromClients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniKhorojFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucAmaniKhorojFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojFromClients.Name = "ucAmaniKhorojFromClients";
            this.ucAmaniKhorojFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojFromClients.TabIndex = 1074;
            this.ucAmaniKhorojFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucAmaniKhorojFromAccounting
            // 
            this.ucAmaniKhorojFromAccounting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniKhorojFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucAmaniKhorojFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojFromAccounting.Name = "ucAmaniKhorojFromAccounting";
            this.ucAmaniKhorojFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojFromAccounting.TabIndex = 1073;
            this.ucAmaniKhorojFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox12
            // 
            this.ucGroupBox12.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox12.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox12.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox12.HeadHeight = 30;
            this.ucGroupBox12.IsShowHeader = true;
            this.ucGroupBox12.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox12.Name = "ucGroupBox12";
            this.ucGroupBox12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox12.Size = new System.Drawing.Size(488, 146);
            this.ucGroupBox12.TabIndex = 1072;
            this.ucGroupBox12.Title = "[تنظیمات فاکتور امانی صادره]";
            // 
            // frm05_UserOrderStatusInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(514, 499);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm05_UserOrderStatusInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
