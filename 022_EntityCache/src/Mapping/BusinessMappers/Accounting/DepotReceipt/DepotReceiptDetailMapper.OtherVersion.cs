/*
 * Copies a depot receipt detail either onto another depot receipt detail or onto an order detail,
 * using one shared instance. Each MapAsync overload needs the caller to supply the destination and
 * returns null for a null source. Otherwise it copies the plain properties directly, then awaits
 * the destination's async setters one after another, passing the client system value, the token
 * and the transaction name. The list overloads pass each collection to MapperUtilities together
 * with this instance, which serves both item directions. Any failure during a mapping is logged
 * with Serilog and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using PacketParser.Mapping;
using Serilog;
using EntityCache;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DepotReceipt
{
    public class DepotReceiptDetailMapper : IItemAsyncMapper<DepotReceiptDetailBusiness, DepotReceiptDetailBusiness>
        , IItemAsyncMapper<DepotReceiptDetailBusiness, OrderDetailBusiness>
    {
        /// <summary>
        /// Created once when the type is initialised. The private setter means only this class can
        /// replace it, and the class holds no other state.
        /// </summary>
        public static DepotReceiptDetailMapper Instance { get; private set; } = new DepotReceiptDetailMapper();

        public async Task<DepotReceiptDetailBusiness> MapAsync(string contextGuid, DepotReceiptDetailBusiness source, DepotReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This check sits outside the try block, so a missing destination is never logged.
            // Because the method is async, the exception appears when the returned task is
            // awaited, not at the call itself.
            if (destination is null)
            {
                throw new ArgumentNullException("Please Pass New Destination");
            }

            try
            {
                // A null source gives a null result only after a destination was supplied, and
                // that destination is left unmodified.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;
                // The setters are awaited in sequence, so each one finishes before the next
                // starts. If one fails, the rest are skipped and the properties already set stay
                // as they are.
                await destination.SetProductGuidAsync(source.ProductGuid, PacketParser.Entities.EnSystem.Client, token, tranName); ;
                await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName);
                await destination.SetV2GuidAsync(PacketParser.Entities.EnSystem.Client, source.V2Guid, token, tranName);
                await destination.SetQuantityAsync(PacketParser.Entities.EnSystem.Client, source.Quantity, token, tranName);
                await destination.SetV2QtAsync(source.Quantity, token, tranName);
                destination.Ordinal = source.Ordinal;
                destination.ReferenceGuid = source.ReferenceGuid;

                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, DepotReceiptDetailBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination is null)
            {
                throw new ArgumentNullException("Please Pass New Destination");
            }

            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Only the identity, audit, status, product, depot, quantity and ordinal values
                // are carried into the order detail. MasterGuid and ReferenceGuid are not copied
                // in this direction.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                await destination.SetProductGuidAsync(PacketParser.Entities.EnSystem.Client, source.ProductGuid, true, tranName, token);
                await destination.SetDepotGuidAsync(source.DepotGuid, token);
                await destination.SetVGuidAsync(PacketParser.Entities.EnSystem.Client, source.V2Guid, token, tranName);
                await destination.SetQuantityAsync(PacketParser.Entities.EnSystem.Client, source.Quantity, token, tranName);
                await destination.SetV2QtAsync(PacketParser.Entities.EnSystem.Client, source.V2Quantity, token, tranName);
                destination.Ordinal = source.Ordinal;

                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        public Task<List<DepotReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetailBusiness> source, List<DepotReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Both list overloads pass this instance, and only the element type of the destination
            // list tells them apart.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetailBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
