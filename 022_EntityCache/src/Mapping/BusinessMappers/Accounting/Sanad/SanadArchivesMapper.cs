/*
 * Converts sanad archive records between the business type and the PacketParser WebSanadArchives
 * entity, and also copies business objects into other business objects. Each MapAsync overload
 * copies the same fourteen fields and differs only in the direction of the copy. Only the
 * overloads that produce a business object stamp a context on the result. Each MapListAsync
 * overload passes the sequence to MapperUtilities.MapListAsync with this mapper. The overload that
 * MapListAsync uses is picked by the source and destination list types. All overloads share the
 * single Instance, which holds no per-call data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Sanad;

public class SanadArchivesMapper :
    PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Sanad.SanadArchivesBusiness, Business.Accounting.Sanad.SanadArchivesBusiness>,
    PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Sanad.SanadArchivesBusiness, PacketParser.Entities.WebSanadArchives>,
    PacketParser.Mapping.IItemAsyncMapper<PacketParser.Entities.WebSanadArchives, Business.Accounting.Sanad.SanadArchivesBusiness>
{
    /// <summary>
    /// Shared singleton, implementing all three mapper interfaces at once.
    /// </summary>
    public static SanadArchivesMapper Instance { get; private set; } = new SanadArchivesMapper();

    /// <summary>
    /// Business-to-business copy; a reused destination is overwritten field by field and gets the
    /// new contextGuid.
    /// </summary>
    public Task<Business.Accounting.Sanad.SanadArchivesBusiness> MapAsync(string contextGuid,
        Business.Accounting.Sanad.SanadArchivesBusiness source,
        Business.Accounting.Sanad.SanadArchivesBusiness destination = null,
         string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null source returns null and ignores any supplied destination; the same rule holds
            // in every overload here.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Sanad.SanadArchivesBusiness(contextGuid);
            }
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.AsType = source.AsType;
            destination.AsGuid = source.AsGuid;
            destination.Price = source.Price;
            destination.Status = source.Status;
            destination.Description = source.Description;
            destination.Data = source.Data;
            destination.ServerStatus = source.ServerStatus;
            destination.DeliveryId = source.DeliveryId;
            destination.DeliveryMessage = source.DeliveryMessage;
            destination.DeliveryShortMessage = source.DeliveryShortMessage;
            destination.HostRefrenced = source.HostRefrenced;
            destination.DeliveryDate = source.DeliveryDate;
        }
        catch (Exception exp)
        {
            // Logged and rethrown with the original stack trace; since the method is not async,
            // the exception reaches the caller directly.
            Serilog.Log.Error(exp, "");
            throw;
        }
        return Task.FromResult(destination);
    }
    /// <summary>
    /// Business-to-web copy. The web entity is built without a context and none is assigned, so the
    /// caller's contextGuid does not appear in the result. This overload and the previous one have
    /// the same source type. A call that passes no destination, or a bare null, is ambiguous at
    /// compile time, so callers must supply a typed destination or call through the interface.
    /// </summary>
    public Task<PacketParser.Entities.WebSanadArchives> MapAsync(string contextGuid, Business.Accounting.Sanad.SanadArchivesBusiness source, PacketParser.Entities.WebSanadArchives destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                destination = new PacketParser.Entities.WebSanadArchives();
            }
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.AsType = source.AsType;
            destination.AsGuid = source.AsGuid;
            destination.Price = source.Price;
            destination.Status = source.Status;
            destination.Description = source.Description;
            destination.Data = source.Data;
            destination.ServerStatus = source.ServerStatus;
            destination.DeliveryId = source.DeliveryId;
            destination.DeliveryMessage = source.DeliveryMessage;
            destination.DeliveryShortMessage = source.DeliveryShortMessage;
            destination.HostRefrenced = source.HostRefrenced;
            destination.DeliveryDate = source.DeliveryDate;
        }
        catch (Exception exp)
        {
            Serilog.Log.Error(exp, "");
            throw;
        }
        return Task.FromResult(destination);
    }
    /// <summary>
    /// Web-to-business copy, the reverse of the overload above. Here the destination is built for,
    /// and stamped with, the caller's contextGuid.
    /// </summary>
    public Task<Business.Accounting.Sanad.SanadArchivesBusiness> MapAsync(string contextGuid,
        PacketParser.Entities.WebSanadArchives source,
        Business.Accounting.Sanad.SanadArchivesBusiness destination = null,
        string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Sanad.SanadArchivesBusiness(contextGuid);
            }
            // This is the only place in the web-to-business direction where a context enters the
            // data, because the web source has none to copy.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.AsType = source.AsType;
            destination.AsGuid = source.AsGuid;
            destination.Price = source.Price;
            destination.Status = source.Status;
            destination.Description = source.Description;
            destination.Data = source.Data;
            destination.ServerStatus = source.ServerStatus;
            destination.DeliveryId = source.DeliveryId;
            destination.DeliveryMessage = source.DeliveryMessage;
            destination.DeliveryShortMessage = source.DeliveryShortMessage;
            destination.HostRefrenced = source.HostRefrenced;
            destination.DeliveryDate = source.DeliveryDate;
        }
        catch (Exception exp)
        {
            Serilog.Log.Error(exp, "");
            throw;
        }
        return Task.FromResult(destination);
    }
    /// <summary>
    /// The first two list overloads take the same source sequence type and differ only in the
    /// destination list type. Omitting the destination, or passing a bare null, therefore cannot be
    /// resolved by the compiler.
    /// </summary>
    public Task<List<Business.Accounting.Sanad.SanadArchivesBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Sanad.SanadArchivesBusiness> source,
        List<Business.Accounting.Sanad.SanadArchivesBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

    /// <summary>
    /// Maps business records to web entities; the destination list type is what selects this
    /// overload.
    /// </summary>
    public Task<List<PacketParser.Entities.WebSanadArchives>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Sanad.SanadArchivesBusiness> source,
        List<PacketParser.Entities.WebSanadArchives> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    /// <summary>
    /// Maps web entities back to business records; it is picked by the source being a sequence of
    /// WebSanadArchives.
    /// </summary>
    public Task<List<Business.Accounting.Sanad.SanadArchivesBusiness>> MapListAsync(string contextGuid,
        IEnumerable<PacketParser.Entities.WebSanadArchives> source,
        List<Business.Accounting.Sanad.SanadArchivesBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
}
