/*
 * Copies discount-coupon data in three directions: business to business, web to business, and
 * business to web. Each single-item MapAsync copies the scalar fields one by one. It then passes
 * the coupon's detail rows to CouponDiscountDetailMapper.Instans and attaches the mapped rows, so
 * a coupon and its details are mapped in one call. The MapListAsync overloads pass this mapper to
 * MapperUtilities.MapListAsync for whole collections. The class holds no instance fields, so the
 * shared Instance can be reused across calls.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon
{
    /// <summary>
    /// The mapper interface is implemented once per direction, and C# overload resolution picks the
    /// MapAsync to run from the static types of source and destination. A call with a
    /// CouponDiscountBusiness source that leaves out destination matches two overloads and will not
    /// compile, so pass a typed destination or a typed null.
    /// </summary>
    public class CouponDiscountMapper : IItemAsyncMapper<CouponDiscountBusiness, CouponDiscountBusiness>,
                                        IItemAsyncMapper<CouponDiscountBusiness, WebDiscountCoupon>,
                                        IItemAsyncMapper<WebDiscountCoupon, CouponDiscountBusiness>
    {

        #region Methods
        /// <summary>
        /// Business-to-business copy. A null source returns null and does not touch any destination
        /// that was passed in. A null destination is replaced by a new object created with
        /// contextGuid. ContextGuid is then set from the caller's argument, not from source, so the
        /// copy belongs to the caller's context.
        /// </summary>
        public async Task<CouponDiscountBusiness> MapAsync(string contextGuid, CouponDiscountBusiness source, CouponDiscountBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new CouponDiscountBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.SingleUse = source.SingleUse;
                destination.CountCouponUse = source.CountCouponUse;
                destination.CountCouponUseForUser = source.CountCouponUseForUser;
                destination.DeliveryId = source.DeliveryId;
                destination.Title = source.Title;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Modified = source.Modified;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Status = source.Status;
                destination.Guid = source.Guid;
                destination.ServerStatus = source.ServerStatus;
                destination.CashierGuid = source.CashierGuid;

                // Details are mapped only when the list exists and holds at least one row. For a
                // null or empty list, the destination's current details stay as they are, which
                // matters when an existing destination object is reused.
                if (source.CouponDetailList?.Any()==true)
                {
                    // Details are mapped into a fresh list, using the same context, transaction
                    // name and token. The list is then handed to the destination through
                    // AddCouponDetailListAsync rather than assigned to a property.
                    var ss = await CouponDiscountDetailMapper.Instans.MapListAsync(contextGuid, source.CouponDetailList, new List<CouponDiscountDetailBusiness>(), tranName, token);
                   await destination.AddCouponDetailListAsync(ss,token);
                }










                return destination;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, then rethrown with a bare throw
                // so the caller still gets the original exception and stack trace.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business copy with the same field set and null rules as the business-to-business
        /// overload, except that detail rows come from the web object's DetailList.
        /// </summary>
        public async Task<CouponDiscountBusiness> MapAsync(string contextGuid, WebDiscountCoupon source, CouponDiscountBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new CouponDiscountBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.SingleUse = source.SingleUse;
                destination.CountCouponUse = source.CountCouponUse;
                destination.CountCouponUseForUser = source.CountCouponUseForUser;
                destination.DeliveryId = source.DeliveryId;
                destination.Title = source.Title;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Modified = source.Modified;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Status = source.Status;
                destination.Guid = source.Guid;
                destination.ServerStatus = source.ServerStatus;
                destination.CashierGuid = source.CashierGuid;

                // When DetailList is null or empty, no details are added and the destination keeps
                // whatever details it already had.
                if (source.DetailList?.Any()==true)
                {
                    var ss = await CouponDiscountDetailMapper.Instans.MapListAsync(contextGuid, source.DetailList, new List<CouponDiscountDetailBusiness>(), tranName, token);
                    await destination.AddCouponDetailListAsync(ss,token);
                }

                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Business-to-web copy. A missing destination is created without any context, and
        /// ContextGuid is not copied because this target is filled only from the fields below.
        /// </summary>
        public async Task<WebDiscountCoupon> MapAsync(string contextGuid, CouponDiscountBusiness source, WebDiscountCoupon destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new WebDiscountCoupon();

                }

              
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.SingleUse = source.SingleUse;
                destination.CountCouponUse = source.CountCouponUse;
                destination.CountCouponUseForUser = source.CountCouponUseForUser;
                destination.DeliveryId = source.DeliveryId;
                destination.Title = source.Title;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Modified = source.Modified;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Status = source.Status;
                destination.Guid = source.Guid;
                destination.ServerStatus = source.ServerStatus;
                destination.CashierGuid = source.CashierGuid;
               
                
                // When the source has details, DetailList is replaced by a newly mapped list.
                // Otherwise the destination's existing DetailList is left as it was.
                if (source.CouponDetailList?.Any() == true)
                {
                    destination.DetailList = await CouponDiscountDetailMapper.Instans.MapListAsync(contextGuid, source.CouponDetailList, new List<WebDiscountCouponDetail>(), tranName, token);
                }

                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each list overload passes this mapper to MapperUtilities.MapListAsync, together with the
        /// element and destination list types. Those types decide which MapAsync overload the
        /// per-item mapping reaches.
        /// </summary>
        public Task<List<CouponDiscountBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountBusiness> source, List<CouponDiscountBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<CouponDiscountBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDiscountCoupon> source, List<CouponDiscountBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        public Task<List<WebDiscountCoupon>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountBusiness> source, List<WebDiscountCoupon> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }





        #endregion


        #region Properties
        /// <summary>
        /// One shared mapper instance; it has a private setter, so only this class can replace it.
        /// </summary>
        public static CouponDiscountMapper Instance { get; private set; } = new CouponDiscountMapper();
        #endregion



    }





}
