/*
 * Maps between formula export lines, export lines and order detail lines, over five source and
 * target pairs. Each pair has a MapAsync for one item and a MapListAsync that passes the sequence
 * and this instance to MapperUtilities.MapListAsync. Each MapAsync returns null for a null source
 * and otherwise fills the supplied destination or a new one. Plain fields are copied directly, and
 * product, depot, quantity, V2 and price go through awaited setters wherever the target offers
 * them, always under EnSystem.Hesabdari. New order detail targets come from
 * OrderDetailBusiness.OrderDetailFactoryAsync under a fresh OrderBusiness marked
 * Document.InputMaterialVazneTolid. Failures are logged through Serilog and rethrown.
 */
using PacketParser.Mapping;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    /// <summary>
    /// One class implements all five mapper interfaces. Overload resolution picks the MapAsync to
    /// run from the static types of the source and destination arguments.
    /// </summary>
    public class TolidExportMapper : IItemAsyncMapper<TolidFormulaExportBusiness, TolidExportBusiness>,
        IItemAsyncMapper<TolidFormulaExportBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidFormulaExportBusiness>,
        IItemAsyncMapper<TolidExportBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidExportBusiness>
    {
        #region SINGLETON

        /// <summary>
        /// Created once when the type initializes. The private setter keeps outside code from
        /// swapping it.
        /// </summary>
        public static TolidExportMapper Instance { get; private set; } = new TolidExportMapper();

        #endregion

        #region OF TYPE TolidExportBusiness

        /// <summary>
        /// Builds or refills an export line from a formula export line. Modified is stamped with
        /// DateTime.Now instead of being copied. The product goes through SetProductGuidAsync, and
        /// depot, description, quantity, V2Guid and price are plain assignments.
        /// </summary>
        public async Task<TolidExportBusiness> MapAsync
            (string contextGuid, TolidFormulaExportBusiness source,
            TolidExportBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Casting to object makes this a pure reference check that skips any == operator
                // the type may overload. A null source returns null and leaves the caller's
                // destination object untouched.
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                // A supplied destination is reused in place, so any of its fields not assigned
                // below keep their earlier values.
                if ((object)destination == null)
                {
                    destination = new TolidExportBusiness(contextGuid);
                }
                // Business entity properties.
                destination.Guid = source.Guid;
                destination.Modified = DateTime.Now;
                await destination.SetProductGuidAsync(
                    value: source.GetProductGuid(),
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    token: token, tranName: tranName);
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.Quantity = source.Quantity;
                destination.V2Guid = source.V2Guid;
                destination.Price = source.Price;
                // Set after the copies, so a reused destination from another context ends up
                // tagged with the caller's context.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                // Logged with an empty message template and rethrown with a bare throw, which
                // keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        public Task<List<TolidExportBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidFormulaExportBusiness> source,
            List<TolidExportBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // Passes the sequence, context, this mapper, the destination list and the transaction
            // name to MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region OF TYPE OrderDetailBusiness

        /// <summary>
        /// Turns a formula export line into an order detail line. Modified and Status come from the
        /// source. The business values are set through five awaited setters in a fixed order:
        /// product, depot, quantity, V2, then price.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync
            (string contextGuid, TolidFormulaExportBusiness source,
            OrderDetailBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                if ((object)destination == null)
                {
                    // The parent order is built only for the factory call that follows. It is
                    // flagged Document.InputMaterialVazneTolid and is not kept by this mapper.
                    OrderBusiness orderBusiness = new OrderBusiness(contextGuid)
                    {
                        FactorType = PacketParser.Entities.Document.InputMaterialVazneTolid
                    };
                    // Awaited before any field is written, so every assignment below acts on the
                    // object the factory returned.
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid,
                        orderBusiness, token: token, tranName: tranName);
                }
                // Business entity properties.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                destination.Status = source.Status;
                await destination.SetProductGuidAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.GetProductGuid(),
                    tranName: tranName, token: token);
                // Receives default instead of the caller's token, so cancelling that token does
                // not reach this call. The other four setters receive both the token and tranName.
                await destination.SetDepotGuidAsync(
                    value: source.DepotGuid, token: default);
                destination.Description = source.Description;
                await destination.SetQuantityAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    quantity: source.Quantity, token: token, tranName: tranName);
                await destination.SetVGuidAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.V2Guid, token: token, tranName: tranName);
                await destination.SetPriceAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.Price, token: token, tranName: tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            // Reached only when the try block completes, since a null source has already returned
            // inside it.
            return destination;
        }
        public Task<List<OrderDetailBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidFormulaExportBusiness> source,
            List<OrderDetailBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region OF TYPE TolidFormulaExportBusiness FROM OrderDetailBusiness

        /// <summary>
        /// Maps an order detail line back to a formula export line. The depot is read through the
        /// awaited GetDepotGuidAsync with the caller's token, VGuid is copied into V2Guid, and no
        /// price is written to this target.
        /// </summary>
        public async Task<TolidFormulaExportBusiness> MapAsync
            (string contextGuid, OrderDetailBusiness source,
            TolidFormulaExportBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                // With no object cast, this comparison uses any == operator the type defines.
                if (destination == null)
                {
                    destination = new TolidFormulaExportBusiness(contextGuid);
                }
                // Business entity properties.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                // Takes the value first and the system second, the reverse of the order detail
                // setter's argument order.
                await destination.SetProductGuidAsync(source.ProductGuid,
                    PacketParser.Entities.EnSystem.Hesabdari,
                    token: token, tranName: tranName);
                // If this awaited read throws, the fields assigned above stay on a reused
                // destination and the exception reaches the catch below.
                destination.DepotGuid = await source.GetDepotGuidAsync(token);
                destination.Description = source.Description;
                destination.Quantity = source.Quantity;
                destination.V2Guid = source.VGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        public Task<List<TolidFormulaExportBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<OrderDetailBusiness> source,
            List<TolidFormulaExportBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region OF TYPE OrderDetailBusiness FROM TolidExportBusiness

        /// <summary>
        /// Maps an export line onto an order detail line. A missing destination is created under a
        /// Document.InputMaterialVazneTolid order, and the formula guid and index are carried over
        /// after all setters complete.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync
            (string contextGuid, TolidExportBusiness source,
            OrderDetailBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                if ((object)destination == null)
                {
                    OrderBusiness orderBusiness = new OrderBusiness(contextGuid)
                    {
                        FactorType = PacketParser.Entities.Document.InputMaterialVazneTolid
                    };
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid,
                        orderBusiness, token: token, tranName: tranName);
                }
                // Business entity properties.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Status is copied before the awaited setters run. ContextGuid is written only at
                // the end, so a setter failure leaves a reused destination with its previous
                // context.
                destination.Status = source.Status;
                await destination.SetProductGuidAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.GetProductGuid(),
                    tranName: tranName, token: token);
                await destination.SetDepotGuidAsync(
                    value: source.DepotGuid, token: default);
                destination.Description = source.Description;
                await destination.SetQuantityAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    quantity: source.Quantity, token: token, tranName: tranName);
                await destination.SetVGuidAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.V2Guid, token: token, tranName: tranName);
                await destination.SetPriceAsync(
                    system: PacketParser.Entities.EnSystem.Hesabdari,
                    value: source.Price, token: token, tranName: tranName);
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        public Task<List<OrderDetailBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidExportBusiness> source,
            List<OrderDetailBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region OF TYPE TolidExportBusiness FROM OrderDetailBusiness

        /// <summary>
        /// Maps an order detail line onto an export line. Modified is stamped with the current
        /// time, the depot is read asynchronously, and price and the formula guid and index are
        /// copied as plain values.
        /// </summary>
        public async Task<TolidExportBusiness> MapAsync
            (string contextGuid, OrderDetailBusiness source,
            TolidExportBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                // This is a plain == check, so any operator the type overloads applies here,
                // unlike the object-cast check used for the source.
                if (destination == null)
                {
                    destination = new TolidExportBusiness(contextGuid);
                }
                // Business entity properties.
                destination.Guid = source.Guid;
                destination.Modified = DateTime.Now;
                await destination.SetProductGuidAsync(source.ProductGuid,
                    PacketParser.Entities.EnSystem.Hesabdari,
                    token: token, tranName: tranName);
                destination.DepotGuid = await source.GetDepotGuidAsync(token);
                destination.Description = source.Description;
                destination.Quantity = source.Quantity;
                destination.V2Guid = source.VGuid;
                destination.Price = source.Price;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                // Set last, after every awaited call has succeeded.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        public Task<List<TolidExportBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<OrderDetailBusiness> source,
            List<TolidExportBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Passes the sequence, context, this mapper, the destination list and tranName to
            // MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
