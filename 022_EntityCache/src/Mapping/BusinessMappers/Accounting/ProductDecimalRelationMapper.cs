/*
 * Copies a ProductDecimalRelationBusiness onto a new or existing instance. It carries ProductGuid,
 * DecimalGuid and Amount from the source and ContextGuid from the caller. Nothing is awaited, so
 * MapAsync returns completed tasks. MapListAsync sends a sequence and this mapper to
 * MapperUtilities.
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
    public class ProductDecimalRelationMapper:
        IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelationBusiness>
    {
        public static ProductDecimalRelationMapper Instance { get; private set; } = new ProductDecimalRelationMapper();
        public Task<ProductDecimalRelationBusiness> MapAsync(string contextGuid
            , ProductDecimalRelationBusiness source
            , ProductDecimalRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task of null; a destination the caller passed
                // in is not cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A missing destination is built for the caller's context. A supplied one is
                // overwritten in place, so any field not listed below keeps its old value.
                if (destination == null)
                    destination = new ProductDecimalRelationBusiness(contextGuid); ;

                // The caller's context replaces whatever context a reused destination was built
                // with.
                destination.ContextGuid = contextGuid;


                destination.ProductGuid = source.ProductGuid;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Amount = source.Amount;
            }
            catch (Exception exc)
            {
                // The error is logged with an empty message and rethrown. Because the method is
                // not async, the exception leaves the call itself instead of arriving later
                // through a faulted task.
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        public Task<List<ProductDecimalRelationBusiness>> MapListAsync(string contextGuid
            , IEnumerable<ProductDecimalRelationBusiness> source
            , List<ProductDecimalRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
