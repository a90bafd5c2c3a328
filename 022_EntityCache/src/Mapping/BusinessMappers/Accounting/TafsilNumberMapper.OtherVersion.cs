/*
 * Converts tafsil number records in three directions: business to web, web to business, and
 * business to business. Each single-item MapAsync returns null for a null source and builds a
 * destination only when the caller gives none. It then copies the fields synchronously and wraps
 * the result in an already completed Task. The list overloads pass each direction to
 * MapperUtilities.MapListAsync. Failures are logged and rethrown.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class TafsilNumberMapper : IItemAsyncMapper<TafsilNumberBusiness, WebTafsilNumbers>, IItemAsyncMapper<TafsilNumberBusiness, TafsilNumberBusiness>, IItemAsyncMapper<WebTafsilNumbers, TafsilNumberBusiness>
    {

        /// <summary>
        /// Shared instance; the mapper has no instance fields, so every caller uses the same object
        /// without any per-call state.
        /// </summary>
        public static TafsilNumberMapper Instance { get; private set; } = new TafsilNumberMapper();
        /// <summary>
        /// Business to web copies only TafsilGuid, OriginalNumber and Title; Guid, Prefix and
        /// CalcedNumber are not carried to the web object.
        /// </summary>
        public Task<WebTafsilNumbers> MapAsync(string contextGuid, TafsilNumberBusiness source, WebTafsilNumbers destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source produces a completed task holding null rather than an
                    // exception.
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is filled in place, so the caller's own instance comes
                // back and any field not listed below keeps its old value.
                if (destination == null)
                {
                    destination = new WebTafsilNumbers();
                }

                destination.TafsilGuid = source.TafsilGuid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
            }
            catch (Exception ex)
            {
                // The empty message template logs only the exception; the bare throw rethrows it
                // with its stack trace intact, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business builds a new business object bound to contextGuid when no destination is
        /// supplied.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, WebTafsilNumbers source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TafsilNumberBusiness(contextGuid);
                }

                // ContextGuid is set even on a supplied destination, which moves that object into
                // the caller's context.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Title = source.Title;
                destination.OriginalNumber = source.OriginalNumber;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business copies the widest field set, including Guid, Prefix and
        /// CalcedNumber, so the result carries everything this mapper knows about the record.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, TafsilNumberBusiness source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TafsilNumberBusiness(contextGuid);
                }

                // Only ContextGuid comes from the parameter rather than the source, so a copy
                // taken for another context is bound to that context.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Guid = source.Guid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
                destination.Prefix = source.Prefix;
                destination.CalcedNumber = source.CalcedNumber;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Because the class implements three item interfaces, the explicit cast tells
        /// MapperUtilities which MapAsync overload to apply to each element.
        /// </summary>
        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TafsilNumberBusiness, TafsilNumberBusiness>)this, destination, tranName);
        }
        public Task<List<WebTafsilNumbers>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source, List<WebTafsilNumbers> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TafsilNumberBusiness, WebTafsilNumbers>)this, destination, tranName);
        }
        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilNumbers> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebTafsilNumbers, TafsilNumberBusiness>)this, destination, tranName);
        }
    }
}
