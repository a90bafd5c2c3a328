/*
 * Copies a link between a service and a receipt detail, along with that line's pricing figures,
 * into a ServiceReceiptDetailRelationBusiness for a given context. The class has no access
 * modifier, so it is internal to its assembly. MapAsync fills a supplied or new destination and
 * returns a completed task. MapListAsync passes sequences to MapperUtilities with this mapper.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    class ServiceReceieptDetailRelationMapper : IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelationBusiness>

    {

        public Task<ServiceReceiptDetailRelationBusiness> MapAsync(string contextGuid,
            ServiceReceiptDetailRelationBusiness source, ServiceReceiptDetailRelationBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source yields null; a caller-supplied destination is neither changed nor
                // returned.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new ServiceReceiptDetailRelationBusiness(contextGuid);

                }
                // The context is stamped before the copies, so a reused destination moves to the
                // caller's context.
                destination.ContextGuid = contextGuid;

                // Only the two keys and the amounts are copied: discount, Avarez and tax each as
                // both percent and price, plus Price and Quantity. Values move as stored; no price
                // is recomputed from a percent here.
                destination.ServiceGuid=source.ServiceGuid;
                destination.ReceiptDetailGuid=source.ReceiptDetailGuid;
                destination.DiscountPrice = source.DiscountPrice;
                destination.DiscountPercent = source.DiscountPercent;
                destination.AvarezPercent = source.AvarezPercent;
                destination.AvarezPrice = source.AvarezPrice;
                destination.TaxPercent = source.TaxPercent;
                destination.TaxPrice = source.TaxPrice;
                destination.Price = source.Price;
                destination.Quantity = source.Quantity;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, then rethrown with `throw;`.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<ServiceReceiptDetailRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ServiceReceiptDetailRelationBusiness> source,
            List<ServiceReceiptDetailRelationBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// One shared object is created when the type initializes; the mapper keeps no per-call
        /// state.
        /// </summary>
        public static ServiceReceieptDetailRelationMapper Instance { get; private set; } = new ServiceReceieptDetailRelationMapper();
    }


}
