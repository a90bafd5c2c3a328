/*
 * Tracks how far a current set of order lines has matched an order's original lines. The
 * constructor makes one OrderDetailComparerWrapper per original line, with ComparedQuantity equal
 * to that line's quantity. AddOrUpdateAsync then builds or grows a current line for a product and
 * lowers the remaining quantity, and a disposed wrapper adds its current quantity back.
 * OriginalDetails and CurrentDetails are filtered views over the same list, and OnItemChanged and
 * OnItemDisposed tell subscribers when either side moves.
 */
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Settings.DotNetConfigs;

namespace EntityCache.Business.OrderDepot.OrderComparer
{
    public class OrderComparerWrapper : IHasContext
    {
        #region events        
        public event Func<object, EventArgs, Task> OnItemChanged;
        public event Func<object, EventArgs, Task> OnItemDisposed;
        #endregion

        #region members
        /// <summary>
        /// Null until GenerateDetails finds lines; the property getters replace null with an empty
        /// list.
        /// </summary>
        private List<OrderDetailComparerWrapper> _detList;
        #endregion        

        #region properties
        public string ContextGuid { get; private set; }
        public OrderBusiness Order { get; private set; }
        public IReadOnlyCollection<OrderDetailComparerWrapper> OriginalDetails
        {
            get
            {
                if (_detList == null)
                    _detList = new List<OrderDetailComparerWrapper>();
                // Lists originals still open: a wrapper whose ComparedQuantity reaches 0 drops
                // out, while a negative value keeps it listed.
                return _detList?.Where(q => q != null && !q.OriginalIsDisposed && q.OriginalDetail != null && q.ComparedQuantity != 0).ToList();
            }
        }
        public IReadOnlyCollection<OrderDetailComparerWrapper> CurrentDetails
        {
            get
            {
                if (_detList == null)
                    _detList = new List<OrderDetailComparerWrapper>();
                // A wrapper appears here once AddOrUpdateAsync has attached a current line, and
                // leaves again when that line is disposed.
                return _detList?.Where(q => q != null && !q.CurrentIsDisposed && q.CurrentDetail != null).ToList();
            }
        }
        #endregion

        #region constructor
        public OrderComparerWrapper(string contextGuid, OrderBusiness order)
        {
            ContextGuid = contextGuid;
            Order = order;
            GenerateDetails(order);
        }
        #endregion

        #region private method & functions
        private void GenerateDetails(OrderBusiness order)
        {
            try
            {
                // A null order or an order without lines leaves _detList null.
                if (!order?.ListKala?.Any() ?? true)
                    return;

                _detList = order.ListKala.Select(q => new OrderDetailComparerWrapper()
                {
                    OriginalDetail = q,
                    CurrentDetail = null,
                    ComparedQuantity = q.Quantity
                }).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region public method & functions
        public async Task AddOrUpdateAsync(EnSystem system, Guid productGuid, decimal quantity)
        {
            try
            {
                // SingleOrDefault throws if two open originals share a product; the catch logs it
                // and nothing changes.
                var existOriginal = OriginalDetails?.SingleOrDefault(q => q.OriginalProductGuid == productGuid);
                if (existOriginal == null)
                {
                    // Falls back to an original already matched down to 0, so adding more than the
                    // original quantity is allowed and drives ComparedQuantity below zero; a
                    // product not in the original order is ignored.
                    existOriginal = _detList?.SingleOrDefault(q => q != null && !q.OriginalIsDisposed && q.OriginalDetail != null && q.ComparedQuantity == 0 && q.OriginalProductGuid == productGuid);
                    if (existOriginal == null)
                        return;
                }

                var existCurrent = CurrentDetails?.SingleOrDefault(q => q.CurrentDetail.ProductGuid == productGuid);
                if (existCurrent == null)
                {
                    var mappedData = await OrderDetMapper.GetInstance().MapAsync(ContextGuid,
                        existOriginal.OriginalDetail,
                        await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, Order));

                    await mappedData.SetQuantityAsync(system, quantity);
                    // The new ordinal is the highest current ordinal plus one, or 1 when there is
                    // none, so ordinals 1, 2 and 4 give 5. checked makes a value past
                    // short.MaxValue throw, which the catch logs.
                    mappedData.Ordinal = checked((short)(CurrentDetails?.Any() ?? false ? (CurrentDetails?.Select(q => q.CurrentDetail).Max(p => p.Ordinal) ?? -1) + 1 : 1));
                    
                    existOriginal.CurrentDetail = mappedData;
                    // Removing before adding keeps this handler subscribed once, even when a
                    // wrapper gets a new current line after its old one was disposed.
                    existOriginal.OnDisposed -= ExistOriginal_OnDisposed;
                    existOriginal.OnDisposed += ExistOriginal_OnDisposed;
                }
                else
                {
                    await existCurrent.CurrentDetail.SetQuantityAsync(system, existCurrent.CurrentDetail.Quantity + quantity);
                }

                // An original of 5 with adds of 2 and then 3 leaves 3, then 0.
                existOriginal.ComparedQuantity -= quantity;

                if (OnItemChanged != null)
                    OnItemChanged?.RaiseEvent(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region private events & methods
        private Task ExistOriginal_OnDisposed(object sender, EventArgs e)
        {
            try
            {
                if (sender is OrderDetailComparerWrapper det)
                {
                    // Finds the wrapper whose original product equals the disposed wrapper's
                    // current product and returns the current quantity to it: 3 left plus a
                    // current 2 gives 5 again.
                    var itLnk = _detList?.SingleOrDefault(q => q.OriginalDetail != null && q.OriginalDetail.ProductGuid == det.CurrentProductGuid);
                    if (itLnk != null)
                    {
                        itLnk.ComparedQuantity += det.CurrentQuantity;
                    }
                }

                if (OnItemDisposed != null)
                    OnItemDisposed?.RaiseEvent(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }
        #endregion
    }
}
