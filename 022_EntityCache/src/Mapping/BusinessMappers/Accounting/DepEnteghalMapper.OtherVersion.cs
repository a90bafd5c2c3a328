/*
 * Maps DepEnteghal header records between the web entity WebDepEnteghal and DepEnteghalBusiness,
 * covering web to business, business to business and business to web. Every single-item overload
 * copies the same eleven fields. It fills the caller's destination when one is given and creates
 * one otherwise. None of the overloads awaits anything, so results are wrapped in completed tasks.
 * The three MapListAsync overloads pass whole sequences to MapperUtilities with this mapper.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting;

/// <summary>
/// Three interface implementations let one instance handle every direction; the overload is picked
/// from the declared argument types.
/// </summary>
public class DepEnteghalMapper : IItemAsyncMapper<DepEnteghalBusiness, PacketParser.Entities.WebDepEnteghal>, IItemAsyncMapper<DepEnteghalBusiness, DepEnteghalBusiness>
, IItemAsyncMapper<PacketParser.Entities.WebDepEnteghal, DepEnteghalBusiness>
{
    /// <summary>
    /// Single shared instance; the class holds no fields, so concurrent callers share no mutable
    /// state through it.
    /// </summary>
    public static DepEnteghalMapper Instance { get; private set; } = new();

    public Task<DepEnteghalBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebDepEnteghal source,
        DepEnteghalBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source produces a null result, and the caller's destination object, if any,
            // is left as it was.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A new business object is constructed with the context; an existing one is reused and
            // overwritten field by field.
            destination ??= new DepEnteghalBusiness(contextGuid);

            // Set even on a reused destination, so the object always ends up bound to the context
            // of this call.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.UserGuid = source.UserGuid;
            destination.No = source.No;
            destination.Description = source.Description;
            destination.DateM = source.DateM;
            destination.ModifiedM = source.ModifiedM;
            destination.MashinNo = source.MashinNo;
            destination.GirandeName = source.GirandeName;
            destination.RanandehName = source.RanandehName;
            destination.StatusId = source.StatusId;

            // Completes synchronously; any exception above is thrown from the call itself instead
            // of being stored in the task.
            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            // Logs through Serilog's static logger with an empty template and rethrows, keeping
            // the original stack trace.
            Log.Error(e, "");
            throw;
        }
    }

    public Task<DepEnteghalBusiness> MapAsync(string contextGuid, DepEnteghalBusiness source,
        DepEnteghalBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // Copying into another business object gives a separate object with the same values
            // under the caller's context when no destination is passed.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            destination ??= new DepEnteghalBusiness(contextGuid);

            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.UserGuid = source.UserGuid;
            destination.No = source.No;
            destination.Description = source.Description;
            destination.DateM = source.DateM;
            destination.ModifiedM = source.ModifiedM;
            destination.MashinNo = source.MashinNo;
            destination.GirandeName = source.GirandeName;
            destination.RanandehName = source.RanandehName;
            destination.StatusId = source.StatusId;

            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    public Task<PacketParser.Entities.WebDepEnteghal> MapAsync(string contextGuid, DepEnteghalBusiness source,
        PacketParser.Entities.WebDepEnteghal destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // The web entity is created without a context, because only the business side carries
            // ContextGuid.
            destination ??= new PacketParser.Entities.WebDepEnteghal();

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.UserGuid = source.UserGuid;
            destination.No = source.No;
            destination.Description = source.Description;
            destination.DateM = source.DateM;
            destination.ModifiedM = source.ModifiedM;
            destination.MashinNo = source.MashinNo;
            destination.GirandeName = source.GirandeName;
            destination.RanandehName = source.RanandehName;
            destination.StatusId = source.StatusId;

            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    #region Function

    public Task<List<DepEnteghalBusiness>> MapListAsync(string contextGuid,
        IEnumerable<PacketParser.Entities.WebDepEnteghal> source, List<DepEnteghalBusiness> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Hands the web sequence, the context, this mapper, the optional list, tranName and the
        // fixed argument 20 to MapperUtilities.MapListAsync.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<DepEnteghalBusiness>> MapListAsync(string contextGuid,
        IEnumerable<DepEnteghalBusiness> source, List<DepEnteghalBusiness> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Business-to-business list copy through the same helper and the same fixed argument.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<PacketParser.Entities.WebDepEnteghal>> MapListAsync(string contextGuid,
        IEnumerable<DepEnteghalBusiness> source, List<PacketParser.Entities.WebDepEnteghal> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Web-bound list variant; its items go through the business-to-web overload above.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
    #endregion
}
