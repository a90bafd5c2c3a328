/*
 * Compares an order's lines, product by product, with the depot receipts issued against it.
 * Callers can then book received quantities and check a new receipt against the order. The async
 * factory creates the wrapper and seeds one entry per order line, reducing each by quantities
 * already booked on stored receipts for the order. AddOrUpdateAsync, the dispose handler and
 * CompareAsync all share that entry list, where ComparedQuantity holds what is still unmatched. It
 * falls as quantities are added and rises again when a current line is disposed. Most exceptions
 * are logged and swallowed; the factory logs and rethrows.
 */
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderComparer
{
    /// <summary>
    /// Holds the order and its comparison entries for one context; instances come only from
    /// GetFactoryAsync.
    /// </summary>
    public class OrderComparerWrapper : IHasContext
    {
        public string ContextGuid { get; private set; }

        public OrderBusiness Order { get; private set; }

        /// <summary>
        /// One entry per order line, built once by GenerateDetailsAsync; the two getters replace a
        /// null list with an empty one.
        /// </summary>
        private List<OrderDetailComparerWrapper> _detList;

        /// <summary>
        /// Returns a fresh filtered list on every read, so callers get a snapshot; entries whose
        /// ComparedQuantity reached zero are excluded even though they stay in _detList.
        /// </summary>
        public IReadOnlyCollection<OrderDetailComparerWrapper> OriginalDetails
        {
            get
            {
                if (_detList == null) _detList = new List<OrderDetailComparerWrapper>();
                return _detList?.Where(q => q != null && !q.OriginalIsDisposed && q.OriginalDetail != null && q.ComparedQuantity != decimal.Zero).ToList();
            }
        }

        /// <summary>
        /// Entries that have a live current line, attached by AddOrUpdateAsync.
        /// </summary>
        public IReadOnlyCollection<OrderDetailComparerWrapper> CurrentDetails
        {
            get
            {
                if (_detList == null) _detList = new List<OrderDetailComparerWrapper>();
                return _detList?.Where(q => q != null && !q.CurrentIsDisposed && q.CurrentDetail != null).ToList();
            }
        }

        /// <summary>
        /// Both events are raised through RaiseEvent with a new CancellationToken, which can never
        /// be cancelled.
        /// </summary>
        public event Func<object, EventArgs, Task> OnItemChanged;
        public event Func<object, EventArgs, Task> OnItemDisposed;

        private OrderComparerWrapper(string contextGuid, OrderBusiness order)
        {
            ContextGuid = contextGuid;
            Order = order;
        }
        
        /// <summary>
        /// The constructor is private so the entries are always generated before the wrapper is
        /// handed out.
        /// </summary>
        public static async Task<OrderComparerWrapper> GetFactoryAsync(string contextGuid, OrderBusiness order)
        {
            try
            {
                var retObject = new OrderComparerWrapper(contextGuid, order);
                await retObject.GenerateDetailsAsync(order).ConfigureAwait(false);
                return retObject;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the entries from the order lines, then subtracts what stored receipts for the
        /// same order already cover; a failure while reading receipts is logged and leaves the
        /// entries built so far in place.
        /// </summary>
        private async Task GenerateDetailsAsync(OrderBusiness order)
        {
            try
            {
                if (order?.ListKala?.Any() == true)
                {
                    _detList = order.ListKala.Select(q => new OrderDetailComparerWrapper
                    {
                        OriginalDetail = q,
                        CurrentDetail = null,
                        ComparedQuantity = q.Quantity,
                    }).ToList();
                    try
                    {
                        // Uses the Order property set by the constructor, which the factory fills
                        // with the same order passed here.
                        var list = await DepotReceiptBusiness.GetAllByOrderGuidAsync(ContextGuid, Order.Guid).ConfigureAwait(false);
                        if (list?.Any() == true)
                        {
                            foreach (var guid in list)
                            {
                                if (guid == Guid.Empty) continue;
                                DepotReceiptBusiness depotReceipt = await DepotReceiptBusiness.GetAsync(ContextGuid, guid).ConfigureAwait(false);

                                if (depotReceipt?.DetailList?.Any() != true) continue;

                                foreach (var det in depotReceipt.DetailList)
                                {
                                    if (det is null) continue;

                                    // If two order lines share a product, SingleOrDefault throws
                                    // and the inner catch skips all remaining receipts.
                                    OrderDetailComparerWrapper existOriginal = _detList?.SingleOrDefault(q => q.OriginalProductGuid == det.ProductGuid);

                                    if (existOriginal == null) continue;

                                    // Example: order line of 10, receipt line of 4 gives 6, which
                                    // becomes both the line quantity and ComparedQuantity.
                                    decimal newQuantity = existOriginal.OriginalQuantity - det.Quantity;

                                    await existOriginal.OriginalDetail.SetQuantityAsync(EnSystem.Comparer, newQuantity).ConfigureAwait(false);

                                    existOriginal.ComparedQuantity = newQuantity;

                                    // Reads OriginalQuantity again after SetQuantityAsync, so the
                                    // line is disposed once receipts cover it fully.
                                    if (existOriginal.OriginalQuantity <= 0)
                                    {
                                        existOriginal.OriginalDetail.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Books a received quantity for a product against its order line, creating a current line
        /// the first time and growing it afterwards.
        /// </summary>
        public async Task AddOrUpdateAsync(EnSystem system, Guid productGuid, decimal quantity)
        {
            try
            {
                OrderDetailComparerWrapper existOriginal = OriginalDetails?.SingleOrDefault(q => q.OriginalProductGuid == productGuid);

                if (existOriginal == null)
                {
                    // Falls back to a fully matched entry so extra quantity can still be booked,
                    // driving ComparedQuantity below zero; products not in the order are ignored
                    // silently.
                    existOriginal = _detList?.SingleOrDefault(q => q != null && !q.OriginalIsDisposed && q.OriginalDetail != null && q.ComparedQuantity == decimal.Zero && q.OriginalProductGuid == productGuid);
                    if (existOriginal is null) return;
                }

                OrderDetailComparerWrapper current = CurrentDetails?.SingleOrDefault(q => q.CurrentDetail.ProductGuid == productGuid);

                if (current == null)
                {
                    // Maps the original line onto a new detail created for this order, so the
                    // current line copies the original's product data.
                    OrderDetailBusiness mappedData = await OrderDetMapper.GetInstance().MapAsync(ContextGuid, existOriginal.OriginalDetail, await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, Order).ConfigureAwait(false)).ConfigureAwait(false);

                    await mappedData.SetQuantityAsync(system, quantity).ConfigureAwait(false);

                    // Example: existing current ordinals 1 and 3 give 4; with no current lines the
                    // new one gets 1.
                    mappedData.Ordinal = (short)(CurrentDetails?.Any() == true ? (CurrentDetails?.Select(q => q.CurrentDetail)?.Max(p => p.Ordinal) ?? -1) + 1 : 1);

                    existOriginal.CurrentDetail = mappedData;
                    // Removing before adding keeps a single subscription if this entry gets a
                    // current line again.
                    existOriginal.OnDisposed -= ExistOriginal_OnDisposed;
                    existOriginal.OnDisposed += ExistOriginal_OnDisposed;
                }
                else
                {
                    await current.CurrentDetail.SetQuantityAsync(system, current.CurrentDetail.Quantity + quantity).ConfigureAwait(false);
                }

                // Example: ComparedQuantity 10, add 4 gives 6; adding 6 more gives 0, after which
                // the entry is only found through the fallback above.
                existOriginal.ComparedQuantity -= quantity;

                if (OnItemChanged != null)
                    OnItemChanged.RaiseEvent(this, EventArgs.Empty, new CancellationToken());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns the disposed current line's quantity to the matching entry, undoing what
        /// AddOrUpdateAsync subtracted.
        /// </summary>
        private Task ExistOriginal_OnDisposed(object sender, EventArgs e)
        {
            try
            {
                if (sender is OrderDetailComparerWrapper det)
                {
                    // Matches on product rather than on the sender itself, so the quantity goes
                    // back to the entry whose original line has that product.
                    var list = _detList?.SingleOrDefault(q => q.OriginalDetail != null && q.OriginalDetail.ProductGuid == det.CurrentProductGuid);
                    if (list != null)
                    {
                        // Example: ComparedQuantity 6 after booking 4 of 10; disposing that
                        // current line of 4 restores 10.
                        list.ComparedQuantity += det.CurrentQuantity;
                    }
                }
                if (OnItemDisposed != null)
                    OnItemDisposed.RaiseEvent(
                        this, EventArgs.Empty, new CancellationToken()
                        );
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks a receipt against the order and collects every mismatch as an error in the
        /// returned result instead of stopping at the first one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CompareAsync(DepotReceiptBusiness depotReceipt)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (depotReceipt?.DetailList?.Any() != true)
                {
                    await ret.AddErrorAsync("رسید / حواله انبار فاقد اقلام می باشد").ConfigureAwait(false);
                }
                else if (_detList?.Any() != true)
                {
                    await ret.AddErrorAsync("فاکتور مرجع فاقد اقلام جهت تطبیق می باشد").ConfigureAwait(false);
                }
                else
                {
                    // Distinct products, so repeated receipt lines for one product count once in
                    // the set checks.
                    var receiptGuids = depotReceipt.DetailList.Select(q => q.ProductGuid).Distinct().ToList();

                    // The products are taken from every invoice line still present, matched or not.
                    var orderGuids = _detList.Where(q => q != null && !q.OriginalIsDisposed && q.OriginalDetail != null).Select(q => q.OriginalProductGuid).Distinct().ToList();

                    // When every line is disposed, all invoice products are used instead,
                    // so the comparison still has something to check against.
                    if (orderGuids?.Any() != true)
                    {
                        orderGuids = _detList.Select(q => q.OriginalProductGuid).Distinct().ToList();
                    }

                    // Lazily evaluated; Any and Count each run the query again over the same
                    // lists.
                    var orderNotInReceiptGuids = orderGuids.Where(q => !receiptGuids.Contains(q));

                    if (orderNotInReceiptGuids?.Any() == true)
                    {
                        await ret.AddErrorAsync($"تعداد {orderNotInReceiptGuids.Count()} قلم کالا با فاکتور مرجع تطبیق ندارد").ConfigureAwait(false);
                    }

                    // The reverse direction; both set checks report a count with the same message
                    // format.
                    var receiptNotInOrderGuids = receiptGuids.Where(q => !orderGuids.Contains(q));

                    if (receiptNotInOrderGuids?.Any() == true)
                    {
                        await ret.AddErrorAsync($"تعداد {receiptNotInOrderGuids.Count()} قلم کالا با فاکتور مرجع تطبیق ندارد").ConfigureAwait(false);
                    }

                    foreach (var det in depotReceipt.DetailList)
                    {
                        if (det is null) continue;

                        // Prefers an entry still open and falls back to any entry for the product,
                        // so fully matched lines are still checked.
                        OrderDetailComparerWrapper existOriginal = OriginalDetails?.SingleOrDefault(q => q.OriginalProductGuid == det.ProductGuid) ?? _detList?.SingleOrDefault(q => q.OriginalProductGuid == det.ProductGuid);

                        if (existOriginal != null && existOriginal.OriginalQuantity != decimal.Zero && existOriginal.OriginalQuantity != det.Quantity)
                        {
                            await ret.AddErrorAsync($"کالای {det.ProductName} در ردیف {det.Ordinal} به مقدار {det.Quantity.NpToString()} با فاکتور مرجع تطبیق ندارد").ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Puts the exception into the result as well, so the caller sees the failure
                // without a throw.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
