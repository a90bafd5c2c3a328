/*
 * Copies En2Fa records, namely Guid, Modified, LName, FName and Status, between En2FaBusiness and
 * the web entity WebEn2Fa, in the business-to-web, business-to-business and web-to-business
 * directions. Each single-item MapAsync writes into the caller's destination or a newly built one
 * and returns it in a completed task. Business results are bound to the context passed in. The
 * MapListAsync overloads hand sequences to MapperUtilities with this mapper.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting;

public class En2FaMapper : IItemAsyncMapper<En2FaBusiness, PacketParser.Entities.WebEn2Fa>, IItemAsyncMapper<En2FaBusiness, En2FaBusiness>,
IItemAsyncMapper<PacketParser.Entities.WebEn2Fa, En2FaBusiness>
{
    /// <summary>
    /// Shared stateless instance; the class declares no fields, so one object serves all calls.
    /// </summary>
    public static En2FaMapper Instance { get; private set; } = new();


    public Task<PacketParser.Entities.WebEn2Fa> MapAsync(string contextGuid, En2FaBusiness source,
        PacketParser.Entities.WebEn2Fa destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source returns a null result, and a destination the caller passed is neither
            // modified nor returned.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A supplied web entity is updated in place and returned; otherwise a new one is
            // created. No context is written on this side.
            destination ??= new PacketParser.Entities.WebEn2Fa();

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.LName = source.LName;
            destination.FName = source.FName;
            destination.Status = source.Status;




        }
        catch (Exception e)
        {
            // Logs with an empty message template and rethrows, keeping the original stack trace
            // for the caller.
            Log.Error(e, "");
            throw;
        }

        // Runs only if the try block did not throw; since nothing is awaited, errors escape the
        // call directly instead of faulting the task.
        return Task.FromResult(destination);
    }

    public Task<En2FaBusiness> MapAsync(string contextGuid, En2FaBusiness source,
        En2FaBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A new business object receives the context in its constructor; a reused one gets it
            // from the assignment further down.
            destination ??= new En2FaBusiness(contextGuid);

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.LName = source.LName;
            destination.FName = source.FName;
            destination.Status = source.Status;

            // Rebinds a supplied destination to this call's context, since the constructor only
            // runs when none was given.
            destination.ContextGuid = contextGuid;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }

        return Task.FromResult(destination);
    }


    public Task<En2FaBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebEn2Fa source,
        En2FaBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // Same construction rule as the business-to-business copy: build with the context only
            // when the caller gave no object.
            destination ??= new En2FaBusiness(contextGuid);

            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.LName = source.LName;
            destination.FName = source.FName;
            destination.Status = source.Status;
            destination.ContextGuid = contextGuid;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }

        return Task.FromResult(destination);
    }


    #region Function

    public Task<List<PacketParser.Entities.WebEn2Fa>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source,
        List<PacketParser.Entities.WebEn2Fa> destination = default, string tranName = "",CancellationToken token = default)
    {
        // Passes the sequence, the context, this mapper, the optional list, tranName and the fixed
        // argument 20 to MapperUtilities.MapListAsync.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source,
        List<En2FaBusiness> destination = default, string tranName = "",CancellationToken token = default)
    {
        // Business-to-business list copy through the same helper.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebEn2Fa> source,
        List<En2FaBusiness> destination = default, string tranName = "", CancellationToken token = default)
    {
        // List variant for web input; its items go through the web-to-business overload.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    #endregion
}
