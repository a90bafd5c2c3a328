/*
 * Produces TolidHazineBusiness entries, either from a TolidFormulaHazineBusiness or by copying
 * another TolidHazineBusiness. Each pair has a single-item MapAsync and a MapListAsync that defers
 * to MapperUtilities.MapListAsync. The item methods do no awaiting: they fill the destination and
 * return it through Task.FromResult. Each mapped entry gets a new Guid and the current local time
 * rather than the source's, and errors are logged and rethrown.
 */
using PacketParser.Mapping;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    public class TolidHazineMapper : IItemAsyncMapper<TolidFormulaHazineBusiness, TolidHazineBusiness>,
        IItemAsyncMapper<TolidHazineBusiness, TolidHazineBusiness>
    {
        #region SINGLETON

        /// <summary>
        /// Created once and shared by all callers; the mapper holds no per-instance state.
        /// </summary>
        public static TolidHazineMapper Instance { get; private set; } = new TolidHazineMapper();

        #endregion

        #region OF TYPE TolidHazineBusiness FROM TolidFormulaHazineBusiness

        /// <summary>
        /// Fills a TolidHazineBusiness from a TolidFormulaHazineBusiness. MasterGuid becomes
        /// TolidFormulaGuid, and TolidFormulaIndex is left as it was on the destination.
        /// </summary>
        public Task<TolidHazineBusiness> MapAsync
            (string contextGuid, TolidFormulaHazineBusiness source,
            TolidHazineBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // The object cast gives a reference check that bypasses any overloaded ==
                // operator. A null source returns a completed task holding null.
                if ((object)source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is refilled in place, but it still receives a new Guid
                // below, so its previous identity is replaced.
                if ((object)destination == null)
                {
                    destination = new TolidHazineBusiness(contextGuid);
                }

                //destination properties
                #region specific Else

                // Business entity properties.
                destination.Guid = Guid.NewGuid();
                destination.Modified = DateTime.Now;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Price = source.Price;
                destination.Description = source.Description;
                destination.Type = source.Type;
                destination.ContextGuid = contextGuid;
                // The source's MasterGuid is the only link to the formula set by this overload.
                destination.TolidFormulaGuid = source.MasterGuid;

                #endregion specific Else

                // Wrapped in an already-completed task because nothing in this method is awaited.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The method is not async, so this rethrow reaches the caller at the call itself,
                // not when the returned task is awaited.
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<TolidHazineBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidFormulaHazineBusiness> source,
            List<TolidHazineBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region OF TYPE TolidHazineBusiness FROM TolidHazineBusiness

        /// <summary>
        /// Copies a TolidHazineBusiness into a new or supplied one. It carries over MoeinGuid,
        /// TafsilGuid, Price, Description and Type, but issues a fresh Guid and timestamp, so the
        /// copy never shares the source's identity.
        /// </summary>
        public Task<TolidHazineBusiness> MapAsync
            (string contextGuid, TolidHazineBusiness source,
            TolidHazineBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if ((object)destination == null)
                {
                    destination = new TolidHazineBusiness(contextGuid);
                }
                //destination properties
                #region specific Else

                // Business entity properties.
                destination.Guid = Guid.NewGuid();
                destination.Modified = DateTime.Now;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Price = source.Price;
                destination.Description = source.Description;
                destination.Type = source.Type;
                destination.ContextGuid = contextGuid;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                // The index is copied together with the formula guid, so the new entry points at
                // the same formula and index as the source.
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                #endregion specific Else

                // Returned as a completed task; no await happens in this method.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<TolidHazineBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidHazineBusiness> source,
            List<TolidHazineBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // Passes the sequence, context, this mapper, the destination list and tranName to
            // MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
