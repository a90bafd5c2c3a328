/*
 * Copies a product-group relation's GroupGuid and Ordinal in three directions: business object to
 * web object, business object to business object, and web object to business object. Each
 * single-item overload returns null for a null source. Otherwise it fills the destination the
 * caller passed, or a new one, and returns an already completed task, since nothing is awaited.
 * The list overloads pass the whole collection to MapperUtilities together with this mapper as the
 * item mapper. The class has no fields, so the shared Instance can serve every caller.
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
    /// One class implements the interface for three type pairs, and the compiler picks the overload
    /// that runs from the static types of the source and destination arguments.
    /// </summary>
    public class ProductGroupRelationMapper :
        IItemAsyncMapper<Business.Accounting.Selection.ProductGroupRelationBusiness, WebProductGroupRelation>,
        IItemAsyncMapper<Business.Accounting.Selection.ProductGroupRelationBusiness, Business.Accounting.Selection.ProductGroupRelationBusiness>,
        IItemAsyncMapper<WebProductGroupRelation, Business.Accounting.Selection.ProductGroupRelationBusiness>
    {
        #region Impelement IItemAsyncMapper

        /// <summary>
        /// Business to web. With a null source the task holds null and any destination passed in is
        /// ignored. Otherwise the same destination object is filled in place and returned, so a
        /// reused object keeps every member other than GroupGuid and Ordinal as it was.
        /// </summary>
        public Task<WebProductGroupRelation> MapAsync(string contextGuid, Business.Accounting.Selection.ProductGroupRelationBusiness source, WebProductGroupRelation destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new WebProductGroupRelation();
                }

                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps its
                // original stack trace. The method is not async, so the exception reaches the
                // caller at the call itself, not when the returned task is awaited.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to business. Only the two relation members and the context are written, so the
        /// result is a detached copy of those values and not a full clone of source.
        /// </summary>
        public Task<Business.Accounting.Selection.ProductGroupRelationBusiness> MapAsync(string contextGuid, Business.Accounting.Selection.ProductGroupRelationBusiness source, Business.Accounting.Selection.ProductGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new Business.Accounting.Selection.ProductGroupRelationBusiness(contextGuid);
                }

                // Also runs for a destination the caller supplied, so a reused object is moved to
                // the caller's contextGuid instead of keeping its own.
                destination.ContextGuid = contextGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Web to business. ContextGuid comes from the contextGuid argument and never from source.
        /// </summary>
        public Task<Business.Accounting.Selection.ProductGroupRelationBusiness> MapAsync(string contextGuid, WebProductGroupRelation source, Business.Accounting.Selection.ProductGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new Business.Accounting.Selection.ProductGroupRelationBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The element types of source and destination match the first item overload, and this
        /// mapper is passed as the item mapper.
        /// </summary>
        public Task<List<WebProductGroupRelation>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Selection.ProductGroupRelationBusiness> source, List<WebProductGroupRelation> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<Business.Accounting.Selection.ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Selection.ProductGroupRelationBusiness> source, List<Business.Accounting.Selection.ProductGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<Business.Accounting.Selection.ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductGroupRelation> source, List<Business.Accounting.Selection.ProductGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Created once when the type is initialised. The private setter stops outside code from
        /// replacing it, but the public default constructor still allows other instances.
        /// </summary>
        public static ProductGroupRelationMapper Instance { get; private set; } = new ProductGroupRelationMapper();

        #endregion
    }
}
