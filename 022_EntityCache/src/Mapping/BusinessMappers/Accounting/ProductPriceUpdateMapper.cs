/*
 * Produces a copy of a ProductPriceUpdateBusiness, or refreshes an existing one. It takes
 * identity, Modified, the product link, DateM, Status and RegularPrice from the source, then binds
 * the result to the caller's contextGuid. The copy runs synchronously and is returned as a
 * completed task. The list overload passes the sequence and this mapper to MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class ProductPriceUpdateMapper : IItemAsyncMapper<ProductPriceUpdateBusiness, ProductPriceUpdateBusiness>
    {
        public static ProductPriceUpdateMapper Instance { get; private set; } = new ProductPriceUpdateMapper();


        /// <summary>
        /// The destination is optional. When it is given, only the six copied fields and
        /// ContextGuid change on it.
        /// </summary>
        public Task<ProductPriceUpdateBusiness> MapAsync(string contextGuid, ProductPriceUpdateBusiness source, ProductPriceUpdateBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                // A null source returns a completed task holding null, without touching a
                // destination the caller supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new object built here already receives contextGuid, yet ContextGuid is still
                // set below so that supplied destinations are rebound too.
                if (destination == null)
                    destination = new ProductPriceUpdateBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.ProductGuid = source.ProductGuid;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.RegularPrice = source.RegularPrice;

                // This runs for new and reused destinations alike, so every non-null result
                // carries the caller's context.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown. Since nothing is awaited, the
                // exception escapes the call directly.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        public Task<List<ProductPriceUpdateBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductPriceUpdateBusiness> source, List<ProductPriceUpdateBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
