/*
 * Copies a ProductPriceUpdateBusiness onto a new or existing instance. Guid, Modified,
 * ProductGuid, DateM, Status and RegularPrice come from the source, and ContextGuid comes from the
 * caller. Nothing is awaited, so MapAsync wraps its result with Task.FromResult. MapListAsync
 * sends a sequence, together with this mapper, through MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Evaluation;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{

    public class ProductPriceUpdateMapper:
        IItemAsyncMapper<ProductPriceUpdateBusiness, ProductPriceUpdateBusiness>
    {
        public static ProductPriceUpdateMapper Instance { get; private set; } = new ProductPriceUpdateMapper();
        public Task<ProductPriceUpdateBusiness> MapAsync(string contextGuid
            , ProductPriceUpdateBusiness source
            , ProductPriceUpdateBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task of null, and the caller's destination
                // object is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Without a destination, a new object is built for the caller's context. With one,
                // the six listed fields are overwritten and everything else on it is kept.
                if (destination == null)
                    destination = new ProductPriceUpdateBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.RegularPrice = source.RegularPrice;
                // ContextGuid is written last but unconditionally, so a reused destination built
                // for another context ends up bound to this one.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exc)
            {
                // Errors go to the Serilog logger with an empty message and are rethrown. Because
                // the method is not async, the exception surfaces at the call rather than through
                // the returned task.
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        public Task<List<ProductPriceUpdateBusiness>> MapListAsync(string contextGuid
            , IEnumerable<ProductPriceUpdateBusiness> source
            , List<ProductPriceUpdateBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
