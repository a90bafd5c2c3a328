/*
 * Keeps the order's links to related documents and checks its payment state before saving. The add
 * methods create or reprice a child relation under _linkedSanad while holding
 * _modifiedDetListSemaphore, and raise the sum-changed event when TotalSum differs from _lastSum.
 * The validation methods each return a ReturnedSaveFuncInfo. Reception checks run for sale orders
 * and payment checks for buy orders, while CheckOrderRemainAsync compares TotalSum with what has
 * been received to block or warn on an unsettled sale. Exceptions in the checks are logged and
 * added to the result instead of being thrown.
 */
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;
using PacketParser;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasSanadNo, IEntityCache, IChangeIntegrity, ISanadBusiness, IOrderV5, IHasContext, IHasSanadStatusReport
    {
        #region Methods

        /// <summary>
        /// کاربردی که رابطه سند مرتبط ما را تکمیل می کند
        /// فقط برای محاسبه مبلغ است و باید صدا زده شود
        /// </summary>
        /// <summary>
        /// Links a document the user picked (the attachment's link-type picker, SelectLinkedSanadType) with no amount
        /// yet; a document already linked keeps its amount.
        /// </summary>
        public void AddToLinkedSanads(Guid relatedSanadGuid, Document relatedSanadType, bool isClear)
        {
            // The check passes when _linkedSanad or its ChildList is null. The task is discarded
            // without awaiting, so this returns before the add finishes and any exception from it
            // is not observed here.
            if (_linkedSanad?.ChildList?.Any(q => q.SanadGuid == relatedSanadGuid) != true)
                _ = AddToLinkedSanadsAsync(relatedSanadGuid, relatedSanadType, 0, isClear);
        }

        /// <summary>
        /// The relation is matched by SanadGuid. For example, an existing relation priced 0 called
        /// with price 500 is set to 500 and no new child is added.
        /// </summary>
        public async Task AddToLinkedSanadsAsync(Guid relatedSanadGuid, Document relatedSanadType, decimal price, bool isClear = false)
        {
            using var jm = new JaegerMonitor();
            // Serialises changes to the linked list. Every early return still passes through the
            // finally block, which releases the semaphore.
            await _modifiedDetListSemaphore.WaitAsync();
            try
            {
                using var lockMonitor = new JaegerMonitor(timeout: 100);
                var relation = _linkedSanad?.ChildList?.FirstOrDefault(q => q.SanadGuid == relatedSanadGuid);
                // Same document at the same price means nothing changes and no event is raised.
                if (relation != null && relation.Price == price)
                {
                    return;
                }

                if (relation != null && relation.Price != price)
                {
                    // This return comes before the sum check below, so a price change made here
                    // raises no OnSumChanged event.
                    relation.Price = price;
                    return;
                }

                var newRelation = new TableRelationShipBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    Guid = Guid.NewGuid(),
                    IsInRelationSanad = false,
                    Price = price,
                    SanadGuid = relatedSanadGuid,
                    SanadType = relatedSanadType,
                    Status = true
                };
                // The holder is created on first use, so AddChildListAsync below always has a
                // target.
                if (_linkedSanad == null)
                    _linkedSanad = new TableRelationShipBusiness(ContextGuid);
                // With isClear, ClearDets is called on the holder before the new relation is
                // added.
                if (isClear)
                    _linkedSanad?.ClearDets();

                await _linkedSanad.AddChildListAsync(new List<TableRelationShipBusiness>() { newRelation });

                // _lastSum is updated before raising, so the event fires only when the total has
                // actually moved since the last notice.
                if (eventManager?.OnSumChanged_static != null && TotalSum != _lastSum)
                {
                    _lastSum = TotalSum;
                    eventManager.OnSumChanged_static.RaiseEvent(this, EventArgs.Empty);
                }
            }
            catch (ThreadAbortException)
            {
                // Cancellation and abort are rethrown without logging. Other exceptions are
                // logged, then rethrown.
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                _modifiedDetListSemaphore?.Release();
            }
        }

        /// <summary>
        /// بررسی اطلاعات مربوط به پرداخت و دریافت
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationReceptionAsync(EnSystem system, string tranName, bool isDeleteAction, CancellationToken token)
        {
            var returnValue = new ReturnedSaveFuncInfo();
            try
            {
                var rec = await GetReceptionAsync(system, tranName, false, token);
                // Only sale and sale-return orders with a positive reception sum are validated.
                // Otherwise the result stays empty.
                if (rec != null && rec.Sum > 0 && (FactorType == Document.OrderSale || FactorType == Document.OrderSaleBack))
                    returnValue.AddReturnedValue(
                        await rec.CheckValidationAsync(system, isDeleteAction, tranName,
                            new Tuple<Document, Guid>(FactorType, Guid), token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnValue.AddReturnedValue(ex);
            }

            return returnValue;
        }

        /// <summary>
        /// بررسی اطلاعات مربوط به پرداخت و دریافت
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationPardakhtAsync(EnSystem system, string tranName, bool isDeleteAction, CancellationToken token)
        {
            var returnValue = new ReturnedSaveFuncInfo();
            try
            {
                var pard = await GetPardakhtAsync(system, token, tranName);
                // Only buy and buy-return orders with a positive payment sum are validated.
                if (pard != null && pard.Sum > 0 && (FactorType == Document.OrderBuy || FactorType == Document.OrderBuyBack))
                    returnValue.AddReturnedValue(
                        await pard.CheckValidationAsync(system, isDeleteAction, tranName,
                            new Tuple<Document, Guid>(FactorType, Guid), token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnValue.AddReturnedValue(ex);
            }

            return returnValue;
        }

        /// <summary>
        /// بررسی اینکه فاکتور مانده دار یا تسویه نشده می تواند ذخیره شود یا خیر
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckOrderRemainAsync(EnSystem system, string tranName, CancellationToken token)
        {
            var returnValue = new ReturnedSaveFuncInfo();
            try
            {
                // Only active sale orders are checked. Every other order returns an empty,
                // successful result.
                if (FactorType != Document.OrderSale || !Status)
                    return returnValue;
                var setting = await LocalSettingBusiness
                    .GetSettingAsync(ContextGuid, token);
                // Covered amount is receptions plus linked-document prices plus instalment totals.
                // For example, receptions 600 and linked 300 with no instalments give 900.
                var total = await ReceptionSumAsync(system, token, tranName);
                if (_linkedSanad?.ChildList?.Any() == true)
                    total += _linkedSanad.ChildList.Sum(q => q.Price);
                // Instalments count only when AghsatGuid is set and not Guid.Empty. A null list
                // from the lookup adds 0.
                if (AghsatGuid != null && AghsatGuid != Guid.Empty) {
                    var item = await EntityCache.Business.Accounting.Aghsat.AghsatMBusiness
                        .GetAllByGroupGuidAsync(ContextGuid, AghsatGuid.Value, token, tranName);
                    total += item?.Sum(q => q.TotalPrice) ?? 0;
                }
                // With TotalSum 1000 against 900 covered and TasvieDay 0, an Error setting adds an
                // error and a Warning setting adds a warning. Any TasvieDay above 0 skips both
                // messages.
                if (setting.Factors.Outstanding_Order == ReturnedState.Error && TotalSum > total && TasvieDay <= 0)
                    returnValue.AddError("شما مجاز به ثبت فاکتور فروش مانده دار نمی باشید");
                else if (setting.Factors.Outstanding_Order == ReturnedState.Warning && TotalSum > total && TasvieDay <= 0)
                    returnValue.AddWarning("کاربر گرامی فاکتور فروش جاری تسویه نشده است");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnValue.AddReturnedValue(ex);
            }
            return returnValue;
        }

        #endregion
    }
}
