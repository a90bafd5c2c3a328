/*
 * Copies facility entries, each with a name and a price, from one FacilitiesBusiness to another in
 * the caller's context; the item overload does the copy and the list overload runs sequences
 * through MapperUtilities with this mapper.
 */
using EntityCache.Business.Accounting.Bill;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Bill
{
    public class FacilitiesMapper : IItemAsyncMapper<FacilitiesBusiness, FacilitiesBusiness>
    {

        public Task<FacilitiesBusiness> MapAsync(string contextGuid, FacilitiesBusiness source, FacilitiesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null without touching a passed destination.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new FacilitiesBusiness(contextGuid);

                #region Facilities

                // The context always comes from the caller, while Guid, Modified, Status, Name and
                // Price come from the source unchanged, so Price is not recalculated here.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Price = source.Price;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown so callers still see them.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<FacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<FacilitiesBusiness> source, List<FacilitiesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        public static FacilitiesMapper Instance { get; private set; } = new FacilitiesMapper();
    }
}
