/*
 * Maps a depot receipt detail onto either another depot receipt detail or an order detail line.
 * Plain fields are assigned directly. Product, depot, unit and quantities go through async setters
 * on the destination, awaited one after another with EnSystem.Inventory, the token and the
 * transaction name. Both overloads require the caller to supply the destination and never create
 * one. DepotReceiptMapper uses the order-detail overload on each receipt line, passing a detail
 * made by OrderDetailBusiness.OrderDetailFactoryAsync.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DepotReceipt
{
    public class DepotReceiptDetailMapper :
        IItemAsyncMapper<DepotReceiptDetailBusiness, DepotReceiptDetailBusiness>,
        IItemAsyncMapper<DepotReceiptDetailBusiness, OrderDetailBusiness>
    {

        public static DepotReceiptDetailMapper Instance { get; private set; } = new DepotReceiptDetailMapper();

        /// <summary>
        /// The destination check sits outside the try, so a null destination throws
        /// ArgumentNullException without going through the logging catch. With a valid destination
        /// and a null source, the method returns null.
        /// </summary>
        public async Task<DepotReceiptDetailBusiness> MapAsync(string contextGuid, DepotReceiptDetailBusiness source, DepotReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination == null)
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
                // ContextGuid comes from the argument. The identity, status, description and
                // master link are copied before the async setters run.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;

                // Each setter is awaited before the next one starts, so product, depot, unit and
                // quantities are applied strictly in this order.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Inventory, token, tranName);
                await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName);

                await destination.SetV2GuidAsync(EnSystem.Inventory, source.V2Guid, token, tranName);
                await destination.SetQuantityAsync(EnSystem.Inventory, source.Quantity, token, tranName);
                await destination.SetV2QtAsync(source.Quantity, token, tranName);

                // Ordinal and ReferenceGuid are plain copies made after all setters finish.
                // ReferenceGuid is what DepotReceiptMapper checks to decide whether a line becomes
                // an order detail.
                destination.Ordinal = source.Ordinal;
                destination.ReferenceGuid = source.ReferenceGuid;
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// This overload has the same contract: destination is mandatory and a null source returns
        /// null. MasterGuid and ReferenceGuid are not assigned, so the order detail keeps whatever
        /// values those properties already hold.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, DepotReceiptDetailBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination == null)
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
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;

                // The product setter here takes an extra true argument. The depot setter gets only
                // the token, with no transaction name.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Inventory, true, token, tranName);
                await destination.SetDepotGuidAsync(source.DepotGuid, token);

                // The receipt's V2Guid goes to SetVGuidAsync, and V2Quantity goes to SetV2QtAsync.
                // All three calls pass EnSystem.Inventory.
                await destination.SetVGuidAsync(EnSystem.Inventory, source.V2Guid, token, tranName);
                await destination.SetQuantityAsync(EnSystem.Inventory, source.Quantity, token, tranName);
                await destination.SetV2QtAsync(EnSystem.Inventory, source.V2Quantity, token, tranName);

                destination.Ordinal = source.Ordinal;
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The list forms delegate to MapperUtilities with this instance. The element type of the
        /// destination list decides which MapAsync overload is used for each item.
        /// </summary>
        public Task<List<DepotReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetailBusiness> source, List<DepotReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetailBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
