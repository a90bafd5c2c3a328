/*
 * Code for the factor form covering price updates, licence checks, layout setup and grid events.
 * ChangeLastBuyAsync writes each valid item's price back as its last buy price. CheckAccessAsync
 * resolves the licence package off the UI thread and hands it to the visitor box.
 * DesignFrmFactorAsync gathers _order's flags, notes and permissions first, then applies them to
 * the grid, bottom section and bound text boxes in one UI-thread pass. Each UI-touching method
 * first waits for the window handle, polling until it exists, and shares _order, Access and
 * ContextGuid.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Ac;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.LkService;
using EntityCache.Business.Percent;
using EntityCache.Business.Percent.Helper;
using EntityCache.Business.Products;
using EntityCache.Business.View;
using EntityCache.Extentions;
using EntityCache.LiveData;
using EntityCache.SearchCriteria;
using EntityCache.SearchResultProviders.SearchResults.AccountingUi;
using FormCustom.LockService.Class;
using PacketParser.Accounting;
using PacketParser.Authorization;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.Classes.Helpers;
using PacketParser.Entities;
using PacketParser.Functions;
using PacketParser.HelperClasses;
using PacketParser.LkService;
using PacketParser.Settings.Accounting;
using PacketParser.Texts;
using PayamakUi.Classes;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Returns a combined result instead of throwing, so the caller sees per-item failures, a
        /// cancellation or a logged exception in one object.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ChangeLastBuyAsync(CancellationToken token)
        {
            var returned = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token: token);
                // Prices are written only when the factor setting ViewPRDForm is on and the order
                // is of type EnFactor; otherwise the result stays empty.
                if (setting.Factors.ViewPRDForm && _order.FactorType == Document.EnFactor)
                {
                    var items = _order?.ListValidKala?.ToList();
                    foreach (var item in items)
                    {
                        // On cancellation the loop stops with a cancellation error, and any items
                        // already updated keep their new last buy price.
                        if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled(); ;
                        // Each product's update result is merged into the shared result, so one
                        // failing item does not stop the rest.
                        returned.AddReturnedValue(await ProductPriceRelationBusiness.UpdateLastBuyAsync(ContextGuid, item.ProductGuid, item.Price, token));
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                // The exception is folded into the result after logging, so the caller learns of
                // the failure without a throw.
                returned.AddReturnedValue(exception);
            }

            return returned;
        }
        
        /// <summary>
        /// Any failure here is only logged, so Access keeps its previous value when activation
        /// cannot be checked.
        /// </summary>
        private async Task CheckAccessAsync(CancellationToken token)
        {
            try
            {
                var source = ClsCache.GetCache(ContextGuid).Source;
                // ConfigureAwait(false) lets the continuation run off the UI thread, which is why
                // the control update below is marshalled with BeginInvoke.
                var accResult =await AccountingLkActivatorBusiness.CheckActivationAsync(ContextGuid, source, new LkClientManager(ContextGuid, this), this, token).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested || accResult == null) return;
                // BeginInvoke needs a created window handle, so this polls every 200 ms and gives
                // up if the form is disposed or the token is cancelled meanwhile.
                while (!IsHandleCreated)
                {
                    await Task.Delay(200).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke queues the work on the UI thread without waiting, so this method can
                // finish before Access is set.
                BeginInvoke(new Action(async () =>
                {
                    Access = accResult.DataValue.PackageClassType;
                    // Passes the default token, so the visitor update is not bound to this
                    // method's cancellation.
                    await TXTVisitor.SetOrderAsync(_order, Access, default);
                }));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        private async Task DesignFrmFactorAsync()
        {
            try
            {
                var line = 0;
                // The 60-second token bounds both the wait for the handle and the later
                // cancellation checks.
                var cancellationTokenSource = new CancellationTokenSource(60000);
                var token = cancellationTokenSource.Token;
                var designFinished = new TaskCompletionSource<bool>();
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                line = 1;

                // Both change handlers are detached before the grid and bindings are set up.
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= _order_OnSumChanged;
                if (_order != null) _order.OnChanged -= _order_OnChanged;
                line = 2;

                if (IsDisposed || token.IsCancellationRequested) return;
                // All order flags, the id, the cashier's user, notes and permissions are awaited
                // here, before the UI pass, so the Invoke block only assigns ready values.
                var enableDiscount = await _order.EnableDiscount();
                line = 3;
                var enableKeraye = await _order.EnableKeraye();
                line = 4;

                var canUpdateAsync = await _order.CanUpdateAsync();
                line = 5;
                var orderId = await _order.GetId2Async(EnSystem.Factors, "");
                line = 6;
                if (IsDisposed || token.IsCancellationRequested) return;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync(token);
                line = 7;
                var allNotes = await _order.GetAllNotesAsync(system, token);
                var accessToPrice = await _order.CanViewAmountsAsync(token);
                var changeSanadAffective = await _order.CanChangeSanadAffectiveAsync(token);
                var changeKardexAffective = await _order.CanChangeKardexAffectiveAsync(token);
                // Invoke runs the async lambda on the UI thread until its first unfinished await
                // and returns its Task, which is awaited below so the method waits for the whole
                // UI pass.
                var uiTask = (Task)Invoke(new Func<Task>(async () =>
                {
                    line = 10;
                    _clothingChecker.SetFormFactorCommandsVisibility(_order);
                    ProductGrid.EnableDiscount = enableDiscount;
                    ProductGrid.EnableKeraye = enableKeraye;
                    ProductGrid.CanUpdateState = canUpdateAsync;
                    ProductGrid.Order = _order;
                    ProductGrid.CanViewAmounts = accessToPrice;
                    ProductGrid.OrderId = orderId;
                    ProductGrid.CanChangeSanadAffective = changeSanadAffective;
                    BottomSection.Order = _order;
                    BottomSection.Notes = allNotes;
                    BottomSection.EnableDiscount = enableDiscount;
                    line = 20;
                    // Each box is bound to an order property by name, so typing into the box
                    // updates _order and changes on _order show in the box.
                    TXTOrderDescription.DataBindings.Add("Text", _order, nameof(_order.Description));
                    TXTTel.DataBindings.Add("Text", _order, nameof(_order.Tell));
                    TXTMobile.DataBindings.Add("Text", _order, nameof(_order.MobileNumber));
                    TxtGet_Pay.DataBindings.Add("Text", _order, nameof(_order.ManageCost));
                    TXTCartableTitle.DataBindings.Add("Text", _order.Definition, nameof(_order.Definition.CartableTitle));
                    // The grid is reordered before its column state is restored from the order's
                    // definition.
                    InitializeGridViewState(_order.Definition, ProductGrid.ReOrder().InitializeGridViewState);

                    line = 30;
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // A box the user may not see loses its binding, so it neither shows nor writes
                    // that order value.
                    if (!await TXTOrderDescription.IsVisibleAccessAsync(token))
                        TXTOrderDescription.DataBindings.Clear();
                    if (!await TXTTel.IsVisibleAccessAsync(token))
                        TXTTel.DataBindings.Clear();
                    if (!await TXTMobile.IsVisibleAccessAsync(token))
                        TXTMobile.DataBindings.Clear();
                    if (!await TxtGet_Pay.IsVisibleAccessAsync(token))
                        TxtGet_Pay.DataBindings.Clear();
                    if (!await TXTCartableTitle.IsVisibleAccessAsync(token))
                        TXTCartableTitle.DataBindings.Clear();
                    line = 40;
                }));
                await uiTask;
                // The completion source is completed just before it is awaited, so this await
                // returns at once.
                designFinished.TrySetResult(true);
                await designFinished.Task;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #region Event Handlers

        /// <summary>
        /// Shows the default picture of the product that became current in the grid.
        /// </summary>
        private async Task DGrid_OnCurrentChanged(Guid stateId, DataGridView arg2, ProductCompactBusiness prd, CancellationToken token)
        {
            try
            {
                // The caller's token is joined with a fresh 60-second one, so loading the picture
                // is limited to that time.
                token = CancellationTokenSource.CreateLinkedTokenSource(token, new CancellationTokenSource(60000).Token).Token;
                if (IsDisposed || token.IsCancellationRequested) return;

                // With a null product the previous picture stays on screen.
                if (prd != null)
                {
                    var image =await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(prd, token);
                    // The picture is assigned only if the token has not been cancelled by then, so
                    // an image that finishes loading after cancellation or the 60-second limit is
                    // dropped.
                    if (!token.IsCancellationRequested) PIC.Image = image;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        } 

        /// <summary>
        /// Refreshes the visitor box for the current order and Access once the handle exists.
        /// </summary>
        private async Task DGrid_OnVisitorChanged(CancellationToken token)
        {
            try
            {
                // Polls every 100 ms until the handle is created, and stops without updating if
                // the form is disposed or the token is cancelled first.
                while (!token.IsCancellationRequested && !IsDisposed)
                {
                    if (IsHandleCreated)
                    {
                        // The return ends polling after the single update.
                        await TXTVisitor.SetOrderAsync(_order, Access);
                        return;
                    }
                    await Task.Delay(100);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #endregion
    }
}
