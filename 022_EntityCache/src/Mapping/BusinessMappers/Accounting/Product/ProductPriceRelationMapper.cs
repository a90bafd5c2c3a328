/*
 * Copies product price relations in four directions: web object to business object, business
 * object to business object, business object to web object, and between two
 * ProductPriceRelationModel objects. The first three copy the same sixteen members, covering
 * price, quantity, profit, unit and price-level references, and delivery fields. Overloads that
 * build a business object bind it to the caller's contextGuid and also set ContextGuid on a reused
 * destination. The model overload copies its own set, which includes Status, Ordinal and
 * PriceLevelName and has no delivery or unit members. Every item overload returns null for a null
 * source and an already completed task otherwise. The list overloads send the collection to
 * MapperUtilities with this mapper as the item mapper.
 */
using EntityCache.Business.Products;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Product
{
    /// <summary>
    /// The four interface pairs are resolved as separate MapAsync overloads, chosen by the
    /// compile-time types of source and destination.
    /// </summary>
    public class ProductPriceRelationMapper :
        IItemAsyncMapper<WebProductPriceRelation, ProductPriceRelationBusiness>,
        IItemAsyncMapper<ProductPriceRelationBusiness, ProductPriceRelationBusiness>,
        IItemAsyncMapper<ProductPriceRelationBusiness, WebProductPriceRelation>,
        IItemAsyncMapper<ProductPriceRelationModel, ProductPriceRelationModel>
    {
        #region Impelement IItemAsyncMapper

        /// <summary>
        /// Web to business. The destination passed in is filled in place and returned, and any
        /// member not assigned below keeps the value it already had.
        /// </summary>
        public Task<ProductPriceRelationBusiness> MapAsync(string contextGuid, WebProductPriceRelation source, ProductPriceRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    // Any destination passed with a null source is dropped. The result is a
                    // completed task holding null.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new ProductPriceRelationBusiness(contextGuid);
                }
                // ContextGuid comes from the argument even when the caller supplied the
                // destination, so the result always belongs to the calling context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Type = source.Type;
                destination.ProductGuid = source.ProductGuid;
                // Price, Quantity, Profit and KasrRial are copied unchanged. No value here is
                // recomputed from another, so a destination's Profit is not derived from its
                // Price.
                destination.Price = source.Price;
                destination.Quantity = source.Quantity;
                destination.Profit = source.Profit;
                destination.KasrRial = source.KasrRial;
                destination.PriceLevelGuid = source.PriceLevelGuid;
                destination.UnitGuid = source.UnitGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs, then rethrows with throw; so the stack trace is kept. The method is
                // synchronous, so the caller sees the exception at the call and not through the
                // task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to business. With a null destination this produces a new object holding the
        /// same member values. Reference-typed members are shared with source, not cloned.
        /// </summary>
        public Task<ProductPriceRelationBusiness> MapAsync(string contextGuid, ProductPriceRelationBusiness source, ProductPriceRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new ProductPriceRelationBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Type = source.Type;
                destination.ProductGuid = source.ProductGuid;
                destination.Price = source.Price;
                destination.Quantity = source.Quantity;
                destination.Profit = source.Profit;
                destination.KasrRial = source.KasrRial;
                destination.PriceLevelGuid = source.PriceLevelGuid;
                destination.UnitGuid = source.UnitGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to web. No context is written, because this overload assigns nothing to a
        /// ContextGuid on the web object.
        /// </summary>
        public Task<WebProductPriceRelation> MapAsync(string contextGuid, ProductPriceRelationBusiness source, WebProductPriceRelation destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new WebProductPriceRelation();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Type = source.Type;
                destination.ProductGuid = source.ProductGuid;
                destination.Price = source.Price;
                destination.Quantity = source.Quantity;
                destination.Profit = source.Profit;
                destination.KasrRial = source.KasrRial;
                destination.PriceLevelGuid = source.PriceLevelGuid;
                destination.UnitGuid = source.UnitGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Model to model. No contextGuid is applied, and the destination is created with its
        /// parameterless constructor.
        /// </summary>
        public Task<ProductPriceRelationModel> MapAsync(string contextGuid, ProductPriceRelationModel source, ProductPriceRelationModel destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new ProductPriceRelationModel();
                }

                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Price = source.Price;
                destination.PriceLevelGuid = source.PriceLevelGuid;
                // PriceLevelName is copied as stored on the source model. This overload does not
                // look the name up from PriceLevelGuid.
                destination.PriceLevelName = source.PriceLevelName;
                destination.Type = source.Type;
                destination.Ordinal = source.Ordinal;
                destination.Profit = source.Profit;
                destination.KasrRial = source.KasrRial;
                destination.Quantity = source.Quantity;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Forwards to MapperUtilities with this mapper. The element types match the
        /// web-to-business item overload.
        /// </summary>
        public Task<List<ProductPriceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductPriceRelation> source, List<ProductPriceRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types match the business-to-business item overload.
        /// </summary>
        public Task<List<ProductPriceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductPriceRelationBusiness> source, List<ProductPriceRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types match the business-to-web item overload.
        /// </summary>
        public Task<List<WebProductPriceRelation>> MapListAsync(string contextGuid, IEnumerable<ProductPriceRelationBusiness> source, List<WebProductPriceRelation> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types match the model-to-model item overload.
        /// </summary>
        public Task<List<ProductPriceRelationModel>> MapListAsync(string contextGuid, IEnumerable<ProductPriceRelationModel> source, List<ProductPriceRelationModel> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// A shared mapper created once at type initialisation. The class holds no fields, so
        /// callers can share it.
        /// </summary>
        public static ProductPriceRelationMapper Instance { get; private set; } = new ProductPriceRelationMapper();

        #endregion
    }
}
