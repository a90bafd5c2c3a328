/*
 * Copies a room-to-facility link record, which carries only the facility and room identifiers,
 * into another instance of the same type under the caller's context. The item method fills a
 * supplied destination in place or creates one. The list method passes this mapper to a shared
 * list helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Mapping;
using EntityCache.Entities;
using System.Threading;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Hotel;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class RoomFacilitiesMapper : IItemAsyncMapper<RoomFacilitiesBusiness, RoomFacilitiesBusiness>
    {
        public static RoomFacilitiesMapper Instance { get; private set; } = new RoomFacilitiesMapper();

        public Task<RoomFacilitiesBusiness> MapAsync(string contextGuid, RoomFacilitiesBusiness source, RoomFacilitiesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null instead of any destination that was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new RoomFacilitiesBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.FacilitiesGuid = source.FacilitiesGuid;
                destination.RoomGuid = source.RoomGuid;

            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown unchanged.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The list variant forwards the optional destination list and the transaction name
        /// untouched.
        /// </summary>
        public Task<List<RoomFacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<RoomFacilitiesBusiness> source, List<RoomFacilitiesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
