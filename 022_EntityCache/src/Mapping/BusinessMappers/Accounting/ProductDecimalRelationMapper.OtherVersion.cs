/*
 * Copies one ProductDecimalRelationBusiness onto another instance of the same type, field by
 * field, through a shared mapper object. MapAsync does the copy synchronously and returns it in a
 * completed task. MapListAsync passes its sequence, the context and this mapper to
 * MapperUtilities.MapListAsync.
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
    public class ProductDecimalRelationMapper : IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelationBusiness>
    {
        /// <summary>
        /// Shared instance. The private setter stops outside code from replacing it.
        /// </summary>
        public static ProductDecimalRelationMapper Instance { get; private set; } = new ProductDecimalRelationMapper();

        public Task<ProductDecimalRelationBusiness> MapAsync(string contextGuid, ProductDecimalRelationBusiness source, ProductDecimalRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, even when a destination was
                // passed in. That destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new ProductDecimalRelationBusiness(contextGuid);


                // A caller-supplied destination may have been built with another context, so the
                // context is assigned here to overwrite it.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Amount = source.Amount;
         }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A bare throw keeps the original stack trace after the error is logged.
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<ProductDecimalRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductDecimalRelationBusiness> source, List<ProductDecimalRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
