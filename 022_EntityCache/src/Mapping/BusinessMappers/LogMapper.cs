/*
 * Converts log records from LogBusiness to WebLog, from WebLog to LogBusiness, and from one
 * LogBusiness to another, by copying DateM, Message, UserDescription, LogPart, Guid and Modified.
 * When the target is a LogBusiness, ContextGuid is also set from the contextGuid argument. Each
 * item-level MapAsync does its copying synchronously and returns a completed Task. Each list
 * overload hands the source, destination and this mapper to MapperUtilities.MapListAsync. Instance
 * gives callers a shared mapper, so they do not need to construct one.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers
{
    public partial class LogMapper : IItemAsyncMapper<LogBusiness, WebLog>, IItemAsyncMapper<LogBusiness, LogBusiness>, IItemAsyncMapper<WebLog, LogBusiness>
    {
        // Async Mapping Methods
        public Task<WebLog> MapAsync(string contextGuid, LogBusiness source, WebLog destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Any exception raised while copying is logged through Serilog with an empty message
            // template and rethrown with throw;, which keeps the original stack trace. The method
            // is not async, so the exception reaches the caller at the call itself, not later when
            // the task is awaited.
            try
            {
                // A null source does not throw. It yields a completed task whose result is null,
                // and any destination passed in is ignored.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<WebLog>(destination);
                }
                // If the caller passes a destination, its fields are overwritten in place and that
                // same instance is returned. For example, passing an existing WebLog w returns w
                // itself. Otherwise a new WebLog is created.
                if (destination == null)
                {
                    destination = new WebLog();
                }
                // Only these six values are written. A reused WebLog keeps whatever it held in any
                // other members.
                destination.DateM = source.DateM;
                destination.Message = source.Message;
                destination.UserDescription = source.UserDescription;
                destination.LogPart = source.LogPart;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                return Task.FromResult<WebLog>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the helper's task as is, so this overload adds no null check or logging of its
        /// own.
        /// </summary>
        public Task<List<WebLog>> MapListAsync(string contextGuid, IEnumerable<LogBusiness> source, List<WebLog> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<LogBusiness, WebLog>(source, contextGuid, this, destination, tranName));
        }

        public Task<LogBusiness> MapAsync(string contextGuid, LogBusiness source, LogBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<LogBusiness>(destination);
                }
                if (destination == null)
                {
                    // A new LogBusiness is built with contextGuid. ContextGuid is still assigned
                    // on the next line so that a reused destination from another context is
                    // retagged as well.
                    destination = new LogBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.Message = source.Message;
                destination.UserDescription = source.UserDescription;
                destination.LogPart = source.LogPart;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                return Task.FromResult<LogBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<LogBusiness>> MapListAsync(string contextGuid, IEnumerable<LogBusiness> source, List<LogBusiness> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<LogBusiness, LogBusiness>(source, contextGuid, this, destination, tranName));
        }

        public Task<LogBusiness> MapAsync(string contextGuid, WebLog source, LogBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<LogBusiness>(destination);
                }
                if (destination == null)
                {
                    destination = new LogBusiness(contextGuid);
                }
                // The WebLog supplies no context id, so the destination's ContextGuid always comes
                // from the contextGuid argument.
                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.Message = source.Message;
                destination.UserDescription = source.UserDescription;
                destination.LogPart = source.LogPart;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                return Task.FromResult<LogBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<LogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebLog> source, List<LogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            return (MapperUtilities.MapListAsync<WebLog, LogBusiness>(source, contextGuid, this, destination, tranName));
        }
    }
    public partial class LogMapper
    {
        /// <summary>
        /// Created once when the type is initialized. The private setter lets only code inside
        /// LogMapper replace it.
        /// </summary>
        public static LogMapper Instance { get; private set; } = new LogMapper();
    }
}
