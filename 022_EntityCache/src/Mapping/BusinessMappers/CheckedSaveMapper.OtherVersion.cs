/*
 * Copies the seven data fields of a checked-save record in three directions: cached business to
 * cached business, web to business, and business to web. Each item MapAsync works synchronously,
 * fills a supplied or new destination, and wraps it in a completed task. Each MapListAsync passes
 * its sequence, the context id and this mapper to MapperUtilities.MapListAsync as the item mapper.
 * Only the business targets get the context id. The class keeps no state between calls, so calls
 * may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class CheckedSaveMapper : IItemAsyncMapper<CheckedSaveBusiness, CheckedSaveBusiness>,
        IItemAsyncMapper<WebCheckedSave, CheckedSaveBusiness>,
        IItemAsyncMapper<CheckedSaveBusiness, WebCheckedSave>
    {
        /// <summary>
        /// Shared instance. The private setter only stops outside code from replacing it; the
        /// implicit public constructor still allows other instances, which behave the same because
        /// the class has no fields.
        /// </summary>
        public static CheckedSaveMapper Instance { get; private set; } = new CheckedSaveMapper();

        #region For Local Data
        /// <summary>
        /// Business-to-business copy. The WebCheckedSave-target overload takes the same source
        /// type, so a direct call that omits destination or passes a bare null is ambiguous to the
        /// compiler. Pass a typed destination or call through the IItemAsyncMapper interface.
        /// </summary>
        public Task<CheckedSaveBusiness> MapAsync(string contextGuid, CheckedSaveBusiness source, CheckedSaveBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task with a null result rather than an
                // exception, so callers must check the result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is changed in place and returned as the same object; any
                // of its fields not assigned below keep their old values.
                if (destination == null)
                {
                    destination = new CheckedSaveBusiness(contextGuid);
                }

                // Assigned even right after construction, so a reused destination is re-tagged:
                // one holding context A, mapped with contextGuid B, ends with B.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw keeps the original stack trace. The method is not async, so the
                // exception leaves the call itself instead of a faulted task.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CheckedSaveBusiness>> MapListAsync(string contextGuid, IEnumerable<CheckedSaveBusiness> source, List<CheckedSaveBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // The helper takes source before contextGuid, the reverse of this method's order;
            // every list method in this class passes the same trailing 20.
            return MapperUtilities.MapListAsync<CheckedSaveBusiness, CheckedSaveBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion

        #region For Web Check Save

        /// <summary>
        /// Web-to-business copy: a web record mapped with context X yields a cached object with
        /// ContextGuid X and the same seven values.
        /// </summary>
        public Task<CheckedSaveBusiness> MapAsync(string contextGuid, WebCheckedSave source,
            CheckedSaveBusiness destination = null,string tranName = "",CancellationToken token = default)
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
                    destination = new CheckedSaveBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CheckedSaveBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCheckedSave> source, List<CheckedSaveBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCheckedSave, CheckedSaveBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        /// <summary>
        /// Business-to-web copy. No context id is written, and a new WebCheckedSave comes from its
        /// parameterless constructor, so it holds only the seven copied fields and its own
        /// defaults.
        /// </summary>
        public Task<WebCheckedSave> MapAsync(string contextGuid, CheckedSaveBusiness source,
            WebCheckedSave destination = null,string tranName = "",CancellationToken token = default)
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
                    destination = new WebCheckedSave();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebCheckedSave>> MapListAsync(string contextGuid, IEnumerable<CheckedSaveBusiness> source, List<WebCheckedSave> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CheckedSaveBusiness, WebCheckedSave>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion
    }
}
