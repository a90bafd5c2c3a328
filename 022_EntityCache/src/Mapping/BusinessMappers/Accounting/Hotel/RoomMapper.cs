/*
 * Copies a room record into another instance of the same type. The copied fields are identifier,
 * master identifier, number, type, bed count, nightly and extra prices, status and modification
 * stamp. The item method updates a supplied destination in place or creates one bound to the
 * context, and it returns an already-finished task. The list method passes this mapper to a shared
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
    public class RoomMapper : IItemAsyncMapper<RoomBusiness, RoomBusiness>
    {
        /// <summary>
        /// The mapper is stateless, so this one static instance can be shared across callers.
        /// </summary>
        public static RoomMapper Instance { get; private set; } = new RoomMapper();

        public Task<RoomBusiness> MapAsync(string contextGuid, RoomBusiness source, RoomBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // For a null source the result is null, regardless of any destination passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new RoomBusiness(contextGuid);

                destination.ContextGuid = contextGuid;    
                destination.Guid = source.Guid;                
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Number = source.Number;
                destination.MasterGuid = source.MasterGuid;
                destination.Number = source.Number;
                destination.Type = source.Type;
                destination.BedCount = source.BedCount;
                destination.PricePerNight = source.PricePerNight;
                destination.ExtraPrice = source.ExtraPrice;
                

            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so callers still observe it.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<RoomBusiness>> MapListAsync(string contextGuid, IEnumerable<RoomBusiness> source, List<RoomBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
