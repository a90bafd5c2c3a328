/*
 * Copies a TolidFormulaHazineBusiness into a new or given one as a fresh record. Identity and
 * modification time are regenerated, and only MoeinGuid, TafsilGuid, Price, Description and Type
 * come from the source. A null source returns null, and errors are logged to WebErrorLog and
 * rethrown.
 */
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    public class TolidFormulaHazineMapper : IItemAsyncMapper<TolidFormulaHazineBusiness, TolidFormulaHazineBusiness>
    {
        public static TolidFormulaHazineMapper Instance { get; private set; } = new TolidFormulaHazineMapper();
        public Task<TolidFormulaHazineBusiness> MapAsync(string contextGuid, TolidFormulaHazineBusiness source, TolidFormulaHazineBusiness destination = null, string tranName = "", CancellationToken token=default)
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
                    destination = new TolidFormulaHazineBusiness(contextGuid);

                }
                destination.ContextGuid = contextGuid;
                // A new Guid and the local current time replace the source's, so mapping the same
                // source twice gives two distinct records; this also overwrites a passed
                // destination's identity.
                destination.Guid = System.Guid.NewGuid();
                destination.Modified = System.DateTime.Now;

                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Price = source.Price;
                destination.Description = source.Description;
                destination.Type = source.Type;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the item overload through MapperUtilities, so each item it maps gets its own new
        /// Guid.
        /// </summary>
        public Task<List<TolidFormulaHazineBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaHazineBusiness> source, List<TolidFormulaHazineBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {

            return MapperUtilities.MapListAsync<TolidFormulaHazineBusiness, TolidFormulaHazineBusiness>
            (source, contextGuid, this, destination, tranName);

        }

    }
}
