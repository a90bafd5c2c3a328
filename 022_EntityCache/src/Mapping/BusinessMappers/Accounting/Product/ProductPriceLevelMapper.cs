/*
 * Copies every member of a product price level, in three directions: business object to web
 * object, business object to business object, and web object to business object. The same sixteen
 * assignments appear in each direction; the business-target overloads also build the destination
 * with the caller's contextGuid and set ContextGuid on it. A null source returns a completed task
 * holding null. A non-null source fills either the destination the caller passed or a fresh
 * object, and returns that object. The list overloads send the collection to MapperUtilities with
 * this mapper as the item mapper, and the class keeps no state between calls.
 */
using EntityCache.Business.Products;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Product
{
    /// <summary>
    /// The three interface pairs share one method name, MapAsync. Which one runs is fixed at
    /// compile time by the static types of source and destination.
    /// </summary>
    public class ProductPriceLevelMapper :
        IItemAsyncMapper<ProductPriceLevelBusiness, WebProductPriceLevel>,
        IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevelBusiness>,
        IItemAsyncMapper<WebProductPriceLevel, ProductPriceLevelBusiness>
    {
        #region Impelement IItemAsyncMapper

        /// <summary>
        /// Business to web. When destination is supplied, the same reference comes back. For
        /// example, a destination with Name "A" mapped from a source with Name "B" is returned as
        /// that same object, now holding "B".
        /// </summary>
        public Task<WebProductPriceLevel> MapAsync(string contextGuid, ProductPriceLevelBusiness source, WebProductPriceLevel destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                // A null source short-circuits before any allocation. The caller gets a completed
                // task whose result is null, not an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebProductPriceLevel();
                }

                // Plain assignments, so reference-typed members such as the strings end up shared
                // between source and destination rather than duplicated.
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Type = source.Type;
                // DiscountCoefficient is copied as it stands: no scaling, rounding or range check
                // happens here.
                destination.DiscountCoefficient = source.DiscountCoefficient;
                destination.IsSystem = source.IsSystem;
                destination.IsDefault = source.IsDefault;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it with its original stack trace. The method is
                // synchronous, so the exception surfaces from the call itself rather than from the
                // returned task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to business copy. With no destination it yields a new object bound to
        /// contextGuid. With a destination it overwrites that object's members in place.
        /// </summary>
        public Task<ProductPriceLevelBusiness> MapAsync(string contextGuid, ProductPriceLevelBusiness source, ProductPriceLevelBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new ProductPriceLevelBusiness(contextGuid);
                }
                // Set even on a caller-supplied destination, so a reused object always ends up in
                // the context of this call.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Type = source.Type;
                destination.DiscountCoefficient = source.DiscountCoefficient;
                destination.IsSystem = source.IsSystem;
                destination.IsDefault = source.IsDefault;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Web to business. ContextGuid is taken from the argument, because no context value is
        /// read from the web source.
        /// </summary>
        public Task<ProductPriceLevelBusiness> MapAsync(string contextGuid, WebProductPriceLevel source, ProductPriceLevelBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new ProductPriceLevelBusiness(contextGuid);
                }
                // Repeated after construction so that a caller-supplied destination also takes the
                // current context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Type = source.Type;
                destination.DiscountCoefficient = source.DiscountCoefficient;
                destination.IsSystem = source.IsSystem;
                destination.IsDefault = source.IsDefault;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Hands the whole collection to MapperUtilities with this mapper as the item mapper. The
        /// element types match the business-to-web item overload.
        /// </summary>
        public Task<List<WebProductPriceLevel>> MapListAsync(string contextGuid, IEnumerable<ProductPriceLevelBusiness> source, List<WebProductPriceLevel> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types match the business-to-business item overload.
        /// </summary>
        public Task<List<ProductPriceLevelBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductPriceLevelBusiness> source, List<ProductPriceLevelBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types match the web-to-business item overload.
        /// </summary>
        public Task<List<ProductPriceLevelBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductPriceLevel> source, List<ProductPriceLevelBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// A single shared mapper built at type initialisation. The class holds no fields, so
        /// concurrent callers do not interfere through it.
        /// </summary>
        public static ProductPriceLevelMapper Instance { get; private set; } = new ProductPriceLevelMapper();

        #endregion
    }
}
