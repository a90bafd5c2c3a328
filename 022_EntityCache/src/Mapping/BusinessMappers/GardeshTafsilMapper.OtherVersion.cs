/*
 * Copies rows between the business object GardeshTafsilBusiness and the GardeshTafsil,
 * WebGardeshTafsili and WebGardeshTafsiliCompact shapes, covering eight source-to-destination
 * pairs, including a business-to-business copy and a direct compact-to-GardeshTafsil path. Each
 * MapAsync overload returns null for a null source. Otherwise it fills the destination the caller
 * supplied, or a newly created one, by assigning properties one at a time. On the business side
 * the product id is read through GetPrdGuid and written through the awaited SetPrdGuidAsync. For
 * that reason the overloads that produce a business object are async, while the rest return an
 * already completed Task.FromResult. Each MapListAsync overload passes its sequence and this
 * mapper to a shared MapListAsync extension, so a list is mapped by the single-item overload that
 * its element types select. Exceptions are logged through Serilog and rethrown unchanged.
 */
#nullable enable
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers;

/// <summary>
/// The class keeps no instance fields, so one object can serve every direction at once. Each
/// implemented interface pair has one MapAsync and a matching MapListAsync below.
/// </summary>
public class GardeshTafsilMapper: IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsili>, IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsilBusiness>, IItemAsyncMapper<WebGardeshTafsili, GardeshTafsilBusiness>, IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>, IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>, IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsil>, IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsiliCompact>, IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsilBusiness>
{

    /// <summary>
    /// A shared instance is created during type initialization, and the private setter means only
    /// this class can replace it. Because the mapper holds no state of its own, callers that share
    /// it share nothing else through it.
    /// </summary>
    public static GardeshTafsilMapper Instance { get; private set; } = new();


    /// <summary>
    /// Produces the compact web shape from a business object. Unlike the WebGardeshTafsili
    /// overload, it assigns neither DateSh nor DescForDisplay. It also copies neither Sood nor
    /// IsChecked, so on a reused destination those properties keep whatever values they already
    /// held.
    /// </summary>
    public Task<WebGardeshTafsiliCompact> MapAsync(string contextGuid, GardeshTafsilBusiness source, WebGardeshTafsiliCompact? destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null source yields a completed task whose result is null, even when a destination
            // was passed in. The caller's destination object is left untouched in that case.
            if (source == null)
            {
                destination = null;
                return Task.FromResult<WebGardeshTafsiliCompact>(destination);
            }

            // When the caller supplies an object, it is reused, so the caller sees the updates in
            // place. Only the properties assigned below are overwritten, and every other property
            // of a reused object stays as it was.
            destination ??= new WebGardeshTafsiliCompact();
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // The business object exposes its product id through the GetPrdGuid method rather than
            // a property, and the compact shape stores the returned value as a plain property.
            destination.PrdGuid = source.GetPrdGuid();
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
        }
        catch (Exception ex)
        {
            // Serilog records the exception with an empty message template, and then throw;
            // rethrows the same exception with its stack trace intact. Because this method is not
            // async, the exception escapes the call itself instead of being stored in the returned
            // task.
            Log.Error(ex, "");
            throw;
        }


        // Wraps the filled destination in a task that has already completed, since nothing in this
        // overload runs asynchronously.
        return Task.FromResult<WebGardeshTafsiliCompact>(destination);
    }


    /// <summary>
    /// Builds or refreshes a business object from the compact web shape. The method is async only
    /// because SetPrdGuidAsync has to be awaited; every other step is a plain assignment.
    /// </summary>
    public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, WebGardeshTafsiliCompact source, GardeshTafsilBusiness? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            // Returning null inside an async method completes the task with a null result rather
            // than failing it.
            if (source == null)
            {
                destination = null;
                return destination;
            }

            // A new business object receives contextGuid through its constructor. A reused object
            // gets the context only from the assignment at the end of the copy.
            destination ??= new GardeshTafsilBusiness(contextGuid);
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // The await splits the copy in two: the properties above are already overwritten when
            // it runs. If it throws, a reused destination is left partly updated, holding new
            // values up to this point and old values after it, while the exception propagates.
            await destination.SetPrdGuidAsync(source.PrdGuid);
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
            // Here the context is set last. The other overloads that produce a business object set
            // ContextGuid right after the null check, before SetPrdGuidAsync runs.
            destination.ContextGuid = contextGuid;
            
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        return destination;
    }


    /// <summary>
    /// Produces the full web shape. Besides the fields the compact overload copies, it also copies
    /// DateSh and DescForDisplay from the business object. Sood and IsChecked are not assigned
    /// here.
    /// </summary>
    public Task<WebGardeshTafsili> MapAsync(string contextGuid, GardeshTafsilBusiness source, WebGardeshTafsili? destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult<WebGardeshTafsili>(destination);
            }

            destination ??= new WebGardeshTafsili();
            destination.Date = source.Date;
            destination.DateSh = source.DateSh;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            destination.PrdGuid = source.GetPrdGuid();
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            // DescForDisplay and DateSh flow only outward: the reverse
            // WebGardeshTafsili-to-business overload does not read either of them.
            destination.DescForDisplay = source.DescForDisplay;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        return Task.FromResult<WebGardeshTafsili>(destination);
    }


    /// <summary>
    /// Only contextGuid, this mapper, the destination list and tranName are passed on to the
    /// extension. For each item, the extension's element types pick the
    /// business-to-WebGardeshTafsili MapAsync above.
    /// </summary>
    public Task<List<WebGardeshTafsili>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source, List<WebGardeshTafsili>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    /// <summary>
    /// Copies one business object into another. This is the only overload that carries
    /// DecimalRemQt, and it also copies Sood. The product id passes through the getter on the
    /// source and the awaited setter on the destination.
    /// </summary>
    public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, GardeshTafsilBusiness source, GardeshTafsilBusiness? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            destination ??= new GardeshTafsilBusiness(contextGuid);
            // ContextGuid comes from the argument, not from the source. The copy therefore carries
            // the caller's context even when the source object belongs to a different one. It is
            // assigned before SetPrdGuidAsync runs.
            destination.ContextGuid = contextGuid;
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // Any exception from the setter leaves the properties above already copied and those
            // below still at their previous values on a reused destination.
            await destination.SetPrdGuidAsync(source.GetPrdGuid());
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalRemQt = source.DecimalRemQt;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
            destination.Sood = source.Sood;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        // A reused destination is returned as the same reference the caller passed in, so the
        // caller can keep using either one.
        return destination;
    }


    public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source, List<GardeshTafsilBusiness>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Hands each business object to the business-to-business MapAsync through the shared
        // extension, passing on the same four arguments as the other list overloads.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    /// <summary>
    /// Maps the full web shape back into a business object. DateSh and DescForDisplay, which the
    /// opposite overload writes, are not read here, and neither Sood nor DecimalRemQt is copied. A
    /// reused destination keeps its own values for those properties.
    /// </summary>
    public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, WebGardeshTafsili source, GardeshTafsilBusiness? destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            destination ??= new GardeshTafsilBusiness(contextGuid);
            // Set immediately after creation or reuse, so the context already holds the caller's
            // value when SetPrdGuidAsync is awaited below.
            destination.ContextGuid = contextGuid;
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // The web shape's plain PrdGuid property feeds the awaited business setter. Properties
            // after this line are assigned only once the setter completes.
            await destination.SetPrdGuidAsync(source.PrdGuid);
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        return destination;
    }


    public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsili> source, List<GardeshTafsilBusiness>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Maps each WebGardeshTafsili through the overload above by way of the shared extension.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    /// <summary>
    /// Builds a business object from GardeshTafsil and copies Sood along with the shared fields.
    /// Because the business-to-GardeshTafsil overload also writes Sood, a Sood value survives a
    /// round trip through GardeshTafsil. IsChecked does not: this overload never reads it, so a
    /// freshly created business object keeps whatever its constructor gave it.
    /// </summary>
    public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, GardeshTafsil source, GardeshTafsilBusiness? destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            destination ??= new GardeshTafsilBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // The awaited setter receives the entity's plain PrdGuid. A failure here propagates
            // after the earlier properties have already been written.
            await destination.SetPrdGuidAsync(source.PrdGuid);
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
            destination.Sood = source.Sood;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        return destination;
    }


    public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil> source, List<GardeshTafsilBusiness>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Maps each GardeshTafsil into a business object through the overload above.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    /// <summary>
    /// Produces GardeshTafsil from a business object. It is the only overload that writes
    /// IsChecked, and it also writes Sood. Because it is synchronous, any exception, including one
    /// from GetPrdGuid, is raised directly from the call.
    /// </summary>
    public Task<GardeshTafsil> MapAsync(string contextGuid, GardeshTafsilBusiness source, GardeshTafsil? destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult<GardeshTafsil>(destination);
            }

            destination ??= new GardeshTafsil();
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            destination.PrdGuid = source.GetPrdGuid();
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
            // IsChecked and Sood are assigned last. An exception raised earlier in the copy leaves
            // a reused destination with its previous values for both.
            destination.IsChecked = source.IsChecked;
            destination.Sood = source.Sood;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        // Returns a completed task that holds the filled object, or the reused reference when the
        // caller supplied one.
        return Task.FromResult<GardeshTafsil>(destination);
    }

    public Task<List<GardeshTafsil>> MapListAsync(string contextGuid,
        IEnumerable<GardeshTafsilBusiness> source, List<GardeshTafsil>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Maps each business object to GardeshTafsil through the shared extension.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    /// <summary>
    /// Converts the compact web shape straight into GardeshTafsil without going through a business
    /// object, so no context is assigned and nothing is awaited. For example, if an existing
    /// GardeshTafsil with IsChecked true and some Sood value is reused, it keeps both values,
    /// because this overload assigns neither.
    /// </summary>
    public Task<GardeshTafsil> MapAsync(string contextGuid, WebGardeshTafsiliCompact source, GardeshTafsil? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult<GardeshTafsil>(destination);
            }

            destination ??= new GardeshTafsil();
            destination.Date = source.Date;
            destination.DepotGuid = source.DepotGuid;
            destination.Description = source.Description;
            destination.AsGuid = source.AsGuid;
            destination.AsType = source.AsType;
            destination.EnAsType = source.EnAsType;
            destination.AsTypeEnum = source.AsTypeEnum;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.SanadNO = source.SanadNO;
            destination.SanadSt = source.SanadSt;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.Discount = source.Discount;
            destination.Id2 = source.Id2;
            destination.QT = source.QT;
            destination.QT2 = source.QT2;
            destination.Bazaryab = source.Bazaryab;
            destination.VGuid = source.VGuid;
            // Both shapes hold PrdGuid as an ordinary property, so the value is copied directly
            // without the business getter or setter.
            destination.PrdGuid = source.PrdGuid;
            destination.SanadDesc = source.SanadDesc;
            destination.DateMoaser = source.DateMoaser;
            destination.Rem = source.Rem;
            destination.RowIndex = source.RowIndex;
            destination.DecimalGuid = source.DecimalGuid;
            destination.RowDesc = source.RowDesc;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.KolGuid = source.KolGuid;
            destination.UGuid = source.UGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DecimalQt = source.DecimalQt;
            destination.DetailGuid = source.DetailGuid;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }


        // Like the other non-async overloads, any error surfaces synchronously from the call
        // rather than through the returned task.
        return Task.FromResult<GardeshTafsil>(destination);
    }


    public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsiliCompact> source, List<GardeshTafsil>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Maps each compact item to GardeshTafsil through the direct overload above.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsiliCompact> source, List<GardeshTafsilBusiness>? destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Maps each compact item into a business object; every item passes through the awaited
        // SetPrdGuidAsync inside the single-item overload.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }


    public Task<List<WebGardeshTafsiliCompact>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
        List<WebGardeshTafsiliCompact>? destination = null, string tranName = "", CancellationToken token = default)
    {
        // Maps each business object to the compact web shape through the synchronous single-item
        // overload.
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
