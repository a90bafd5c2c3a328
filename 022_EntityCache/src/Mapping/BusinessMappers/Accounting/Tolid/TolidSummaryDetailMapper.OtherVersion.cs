/*
 * Copies production summary detail rows between the business type TolidSummaryDetailBusiness and
 * the WebTolidSummaryDetail object, and also from one business instance to another. Each MapAsync
 * is synchronous work wrapped in Task.FromResult. It returns null for a null source and otherwise
 * fills the supplied destination, or a new one, with the same set of identifiers and amounts.
 * Business targets also take the caller's context guid. List forms delegate to
 * MapperUtilities.MapListAsync with this mapper.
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
    /// Two overloads take a TolidSummaryDetailBusiness source and differ only in destination type,
    /// so direct calls need a typed destination to compile.
    /// </summary>
    public class TolidSummaryDetailMapper :
        IItemAsyncMapper<TolidSummaryDetailBusiness, WebTolidSummaryDetail>,
        IItemAsyncMapper<TolidSummaryDetailBusiness, TolidSummaryDetailBusiness>,
        IItemAsyncMapper<WebTolidSummaryDetail, TolidSummaryDetailBusiness>
    {
        /// <summary>
        /// Shared stateless instance created at type initialisation; the private setter keeps
        /// replacement inside the class.
        /// </summary>
        static public TolidSummaryDetailMapper Instance { get; private set; } = new TolidSummaryDetailMapper();
        #region WebTolidSummaryDetail

        /// <summary>
        /// Business row to web object. ContextGuid is not written on this path; only the
        /// identifiers, amounts and MasterGuid are copied.
        /// </summary>
        public Task<WebTolidSummaryDetail> MapAsync(string contextGuid, TolidSummaryDetailBusiness source, WebTolidSummaryDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, and a supplied destination is
                // left unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // The web object is built without a context, unlike the business targets
                    // below.
                    destination = new WebTolidSummaryDetail();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                // The real, available and produced amounts are copied as they are, with no
                // recalculation between them.
                destination.MasterGuid = source.MasterGuid;
            }
            catch (Exception e)
            {
                // The method is not async, so an exception here is thrown directly to the caller
                // after logging, not stored in a task.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business copy. For example, cloning row X into a fresh destination yields a
        /// new object with X's Guid and amounts but the caller's context guid.
        /// </summary>
        public Task<TolidSummaryDetailBusiness> MapAsync(string contextGuid, TolidSummaryDetailBusiness source, TolidSummaryDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TolidSummaryDetailBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                destination.MasterGuid = source.MasterGuid;
                // The context is set from the argument last, so a reused destination is rebound
                // even if it came from another context.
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
        /// Web object back to business row, copying the same fields and then binding the caller's
        /// context.
        /// </summary>
        public Task<TolidSummaryDetailBusiness> MapAsync(string contextGuid, WebTolidSummaryDetail source, TolidSummaryDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TolidSummaryDetailBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                destination.MasterGuid = source.MasterGuid;
                // The web source carries no context that is used here; the context argument is the
                // only source for it.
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
        /// The three list overloads pass the sequence, context, this mapper, the destination list
        /// and the transaction name to the helper.
        /// </summary>
        public Task<List<WebTolidSummaryDetail>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryDetailBusiness> source, List<WebTolidSummaryDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<TolidSummaryDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryDetailBusiness> source, List<TolidSummaryDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<TolidSummaryDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTolidSummaryDetail> source, List<TolidSummaryDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
