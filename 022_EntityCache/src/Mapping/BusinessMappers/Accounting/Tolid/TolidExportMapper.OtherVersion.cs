/*
 * Converts between three business types in both directions: formula export lines, export lines and
 * order detail lines. There are five source and target pairs, each with its own MapAsync and a
 * MapListAsync. Each MapAsync returns null for a null source and otherwise fills the supplied
 * destination or a new one. Plain fields are copied directly, while product, depot, quantity, V2
 * and price go through awaited setters where the target has them, all under EnSystem.Current. New
 * order detail targets come from OrderDetailBusiness.OrderDetailFactoryAsync under a fresh
 * OrderBusiness marked Document.ImportFactor. Every MapAsync logs a failure and rethrows it.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Extensions;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid;

public class TolidExportMapper : IItemAsyncMapper<TolidFormulaExportBusiness, TolidExportBusiness>,
    IItemAsyncMapper<TolidFormulaExportBusiness, OrderDetailBusiness>,
    IItemAsyncMapper<OrderDetailBusiness, TolidFormulaExportBusiness>,
    IItemAsyncMapper<TolidExportBusiness, OrderDetailBusiness>,
    IItemAsyncMapper<OrderDetailBusiness, TolidExportBusiness>
{
    /// <summary>
    /// The class keeps no instance fields, so this one shared instance can serve any number of
    /// mappings. The private setter means only this class can replace it.
    /// </summary>
    public static TolidExportMapper Instance { get; private set; } = new();
    #region Import
    /// <summary>
    /// Maps a formula export line onto an export line. Modified is stamped with the current local
    /// time instead of being copied. The product goes through the awaited SetProductGuidAsync under
    /// EnSystem.Current, and depot, description, quantity, V2Guid and price are plain copies.
    /// </summary>
    public async Task<TolidExportBusiness> MapAsync(string contextGuid, TolidFormulaExportBusiness source, TolidExportBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source yields null. The assignment only changes the local parameter, so a
            // destination object passed in by the caller is left as it was.
            if (source == null)
                return destination = null;
            // Only a missing destination is replaced. A supplied one is overwritten field by
            // field, so any field not assigned below keeps its earlier value.
            destination ??= new TolidExportBusiness (contextGuid);

            destination.Guid = source.Guid;
            destination.Modified = DateTime.Now;
            await destination.SetProductGuidAsync(source.GetProductGuid(), EnSystem.Current, token, tranName);
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.Quantity = source.Quantity;
            destination.V2Guid = source.V2Guid;
            destination.Price = source.Price;

            // Written after the copies, so a reused destination ends up tagged with the caller's
            // context.
            destination.ContextGuid = contextGuid;
            return destination;
        }
        catch (Exception e)
        {
            // Logged with an empty message template and rethrown with a bare throw, which keeps
            // the original stack trace for the caller.
            Log.Error(e, "");
            throw;
        }
    }
    /// <summary>
    /// Hands the sequence, context, this mapper, the destination list and the transaction name to
    /// MapperUtilities.MapListAsync for the per-item work.
    /// </summary>
    public Task<List<TolidExportBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExportBusiness> source, List<TolidExportBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    #endregion
    #region Import Factor
    /// <summary>
    /// Maps a formula export line onto an order detail line. Unlike the export-line mapping,
    /// Modified and Status come from the source. The business values are set through five awaited
    /// setters in a fixed order: product, depot, quantity, V2, then price.
    /// </summary>
    public async Task<OrderDetailBusiness> MapAsync(string contextGuid, TolidFormulaExportBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
                return destination = null;

            // A new detail line is created under a parent order built right here and flagged
            // Document.ImportFactor. The factory is awaited before any field is written.
            destination ??= await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, new OrderBusiness(contextGuid) {FactorType = Document.ImportFactor}, token, tranName);

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ContextGuid = contextGuid;
            destination.Status = source.Status;
            // Each setter is awaited before the next one starts, so they never run at the same
            // time on one line. SetDepotGuidAsync receives neither the token nor the transaction
            // name.
            await destination.SetProductGuidAsync(EnSystem.Current, source.GetProductGuid(), true, tranName, token);
            await destination.SetDepotGuidAsync(source.DepotGuid);
            destination.Description = source.Description;
            await destination.SetQuantityAsync(EnSystem.Current, source.Quantity, token, tranName);
            await destination.SetVGuidAsync(EnSystem.Current, source.V2Guid, token, tranName);
            await destination.SetPriceAsync(EnSystem.Current, source.Price, token, tranName);
            return destination;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExportBusiness> source,
        List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
        MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    #endregion
    #region ImportFormula
    /// <summary>
    /// Maps an order detail line back to a formula export line. The depot is read through the
    /// awaited GetDepotGuidAsync, VGuid lands in V2Guid, and no price is written to this target.
    /// </summary>
    public async Task<TolidFormulaExportBusiness> MapAsync(string contextGuid, OrderDetailBusiness source, TolidFormulaExportBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
                return destination = null;
            destination ??= new TolidFormulaExportBusiness(contextGuid);

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ContextGuid = contextGuid;
            // This setter takes the value first and the system second, the reverse of the order
            // detail setter's argument order.
            await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Current, token, tranName);
            destination.DepotGuid = await source.GetDepotGuidAsync(token);
            destination.Description = source.Description;
            destination.Quantity = source.Quantity;
            destination.V2Guid = source.VGuid;

            return destination;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    public Task<List<TolidFormulaExportBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source,
        List<TolidFormulaExportBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
        MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    #endregion

    #region Export
    /// <summary>
    /// Maps an export line onto an order detail line, creating a missing destination under a
    /// Document.ImportFactor order. ChangeInPrice is raised before the setters run. The formula
    /// guid and index are copied after them.
    /// </summary>
    public async Task<OrderDetailBusiness> MapAsync(string contextGuid, TolidExportBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
                return destination = null;

            destination ??= await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, new OrderBusiness(contextGuid) {FactorType = Document.ImportFactor}, token, tranName);

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;

            destination.Status = source.Status;
            // Set before SetPriceAsync and the other setters execute, so the flag is already in
            // place during those calls.
            destination.ChangeInPrice = true;
            await destination.SetProductGuidAsync(EnSystem.Current, source.GetProductGuid(), true, tranName, token);
            await destination.SetDepotGuidAsync(source.DepotGuid);
            destination.Description = source.Description;
            await destination.SetQuantityAsync(EnSystem.Current, source.Quantity, token, tranName);
            await destination.SetVGuidAsync(EnSystem.Current, source.V2Guid, token, tranName);
            await destination.SetPriceAsync(EnSystem.Current, source.Price, token, tranName);
            destination.TolidFormulaGuid = source.TolidFormulaGuid;
            destination.TolidFormulaIndex = source.TolidFormulaIndex;
            destination.ContextGuid = contextGuid;
            return destination;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }
    public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidExportBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    #endregion

    #region Export Factor
    /// <summary>
    /// Maps an order detail line onto an export line, including its formula guid and index.
    /// Modified gets the current time, and the result is returned after the try block.
    /// </summary>
    public async Task<TolidExportBusiness> MapAsync(string contextGuid, OrderDetailBusiness source, TolidExportBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
                return destination = null;
            destination ??= new TolidExportBusiness(contextGuid);

            destination.Guid = source.Guid;
            destination.Modified =DateTime.Now;
            await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Current, token, tranName);
            // If this awaited read throws, the fields assigned above stay written on a reused
            // destination and the exception reaches the catch below.
            destination.DepotGuid = await source.GetDepotGuidAsync(token);
            destination.Description = source.Description;
            destination.Quantity = source.Quantity;
            destination.V2Guid = source.VGuid;
            destination.Price = source.Price;
            destination.TolidFormulaGuid = source.TolidFormulaGuid;
            destination.TolidFormulaIndex = source.TolidFormulaIndex;
            destination.ContextGuid = contextGuid;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        return destination;
    }
    public Task<List<TolidExportBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<TolidExportBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    #endregion
    
}
