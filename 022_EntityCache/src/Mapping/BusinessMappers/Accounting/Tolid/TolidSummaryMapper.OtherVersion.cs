/*
 * Maps production summary headers between TolidSummaryBusiness and WebTolidSummary, and copies one
 * business header onto another. Each MapAsync runs synchronously and wraps its result in
 * Task.FromResult. It returns null for a null source and otherwise fills the supplied destination,
 * or a new one, with the header fields. Only business targets get the caller's context guid. List
 * overloads hand sequences to MapperUtilities.MapListAsync along with this mapper.
 */
using EntityCache.Business.Accounting.Tolid.Summary;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    /// <summary>
    /// With a TolidSummaryBusiness source, two overloads differ only in destination type, so direct
    /// calls must pass a typed destination.
    /// </summary>
    public class TolidSummaryMapper :
        IItemAsyncMapper<TolidSummaryBusiness, WebTolidSummary>,
        IItemAsyncMapper<TolidSummaryBusiness, TolidSummaryBusiness>,
        IItemAsyncMapper<WebTolidSummary, TolidSummaryBusiness>
    {
        /// <summary>
        /// Shared instance with no per-call state, created once at type initialisation.
        /// </summary>
        static public TolidSummaryMapper Instance { get; private set; } = new TolidSummaryMapper();
        #region WebTolidSummary 

        /// <summary>
        /// Business header to web object. The context is not written, and the returned object is
        /// the supplied destination when one is given.
        /// </summary>
        public Task<WebTolidSummary> MapAsync(string contextGuid, TolidSummaryBusiness source, WebTolidSummary destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null, and any supplied destination
                // stays untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebTolidSummary();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                // Id2 is the last field copied; no field is transformed on the way.
                destination.Id2 = source.Id2;
            }
            catch (Exception e)
            {
                // Not an async method, so after logging the exception propagates synchronously to
                // the caller.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Header copy between business instances. The result keeps the source's Guid, date and
        /// cashier but takes the caller's context.
        /// </summary>
        public Task<TolidSummaryBusiness> MapAsync(string contextGuid, TolidSummaryBusiness source, TolidSummaryBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TolidSummaryBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Id2 = source.Id2;
                // The context is assigned from the parameter, replacing whatever the destination
                // carried.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Web header back to business header; the same six fields are copied, then the caller's
        /// context is applied.
        /// </summary>
        public Task<TolidSummaryBusiness> MapAsync(string contextGuid, WebTolidSummary source, TolidSummaryBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TolidSummaryBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Id2 = source.Id2;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// The three list overloads pass their sequence, context, this mapper, destination list and
        /// transaction name to the helper.
        /// </summary>
        public Task<List<WebTolidSummary>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryBusiness> source, List<WebTolidSummary> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryBusiness> source, List<TolidSummaryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTolidSummary> source, List<TolidSummaryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
