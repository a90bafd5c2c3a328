/*
 * Maps checked-save records among three type pairs: cached business to cached business, web to
 * business, and business to web, copying the same seven data fields each time. Item mapping is
 * synchronous and returns a completed task holding the filled destination, either the caller's
 * object or a new one. List mapping goes through MapperUtilities.MapListAsync, with this mapper
 * given as the per-item mapper. Nothing is kept between calls, so their order does not matter.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class CheckedSaveMapper :
       IItemAsyncMapper<CheckedSaveBusiness, CheckedSaveBusiness>,
       IItemAsyncMapper<WebCheckedSave, CheckedSaveBusiness>,
       IItemAsyncMapper<CheckedSaveBusiness, WebCheckedSave>
    {
        /// <summary>
        /// One shared instance; the class holds no fields, so callers who share it pass no state to
        /// each other.
        /// </summary>
        public static CheckedSaveMapper Instance { get; private set; } = new CheckedSaveMapper();

        /// <summary>
        /// Two overloads accept a CheckedSaveBusiness source. A direct call with no destination, or
        /// with a plain null, cannot be resolved by the compiler, so pass a typed destination or
        /// call through the interface.
        /// </summary>
        public Task<CheckedSaveBusiness> MapAsync(
            string contextGuid,
            CheckedSaveBusiness source,
            CheckedSaveBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Null in, null out: the task completes with a null result instead of failing.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A given destination is overwritten field by field and returned as itself, so the
                // caller's object changes; fields not listed here keep their old values.
                if (destination == null)
                    destination = new CheckedSaveBusiness(contextGuid);
                // The context id comes from the argument, not from the source: copying a record
                // tagged A with contextGuid B gives a copy tagged B.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
                // Returning inside the try also puts Task.FromResult under the log-and-rethrow
                // handler.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw keeps the stack trace. Because the method is not async, the
                // exception is raised at the call, not stored in the returned task.
                throw;
            }
        }

        public Task<List<CheckedSaveBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<CheckedSaveBusiness> source,
            List<CheckedSaveBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // The helper takes source before contextGuid. The trailing 20 is the same in all three
            // list methods.
            return MapperUtilities.MapListAsync<CheckedSaveBusiness, CheckedSaveBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<CheckedSaveBusiness> MapAsync(
            string contextGuid,
            WebCheckedSave source,
            CheckedSaveBusiness destination = null,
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
                    destination = new CheckedSaveBusiness(contextGuid);
                // For web input the context id is taken only from the argument, so one web record
                // mapped under two contexts yields two cached objects that differ only in
                // ContextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<CheckedSaveBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebCheckedSave> source,
            List<CheckedSaveBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCheckedSave, CheckedSaveBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// The web target gets no ContextGuid assignment, and a new one comes from the
        /// parameterless constructor, not from one that takes the context id.
        /// </summary>
        public Task<WebCheckedSave> MapAsync(
            string contextGuid,
            CheckedSaveBusiness source,
            WebCheckedSave destination = null,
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
                    destination = new WebCheckedSave();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// This overload shares its source type with the business list method, so omitting
        /// destination makes a direct call ambiguous here too.
        /// </summary>
        public Task<List<WebCheckedSave>> MapListAsync(
            string contextGuid,
            IEnumerable<CheckedSaveBusiness> source,
            List<WebCheckedSave> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CheckedSaveBusiness, WebCheckedSave>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
