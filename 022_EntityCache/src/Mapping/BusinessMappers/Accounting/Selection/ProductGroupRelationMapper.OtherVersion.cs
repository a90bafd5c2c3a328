/*
 * Copies one product-to-group link into another business object of the same type, under a given
 * context. Only the product reference, the group reference and the ordinal are carried over. The
 * list form delegates to MapperUtilities with this mapper instance.
 */
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Selection
{
    public class ProductGroupRelationMapper :
        IItemAsyncMapper<Business.Accounting.Selection.ProductGroupRelationBusiness, Business.Accounting.Selection.ProductGroupRelationBusiness>
    {
        /// <summary>
        /// This is the shared instance, created once when the type is initialised.
        /// </summary>
        public static ProductGroupRelationMapper Instance { get; private set; } = new ProductGroupRelationMapper();

        /// <summary>
        /// A null source returns a completed task holding null, and the caller's destination object
        /// is not altered.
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
                // A passed-in destination is filled in place and returned. Any of its properties
                // other than the four assigned below keep their old values.
                if (destination == null)
                    destination = new Business.Accounting.Selection.ProductGroupRelationBusiness(contextGuid);

                // The context is reassigned even on a reused object, so the result always belongs
                // to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Delegates to MapperUtilities with explicit type arguments, passing this instance as the
        /// mapper.
        /// </summary>
        public Task<List<Business.Accounting.Selection.ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Selection.ProductGroupRelationBusiness> source, List<Business.Accounting.Selection.ProductGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.Selection.ProductGroupRelationBusiness, Business.Accounting.Selection.ProductGroupRelationBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
    }
}
