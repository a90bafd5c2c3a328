/*
 * Copies a RoomKardexBusiness field by field into another instance bound to a given context,
 * creating that instance when the caller passes none. The result comes back as a completed task.
 * MapListAsync delegates list handling to MapperUtilities with this mapper, and Instance offers
 * one shared object.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class RoomKardexMapper : IItemAsyncMapper<RoomKardexBusiness, RoomKardexBusiness>
    {
        public Task<RoomKardexBusiness> MapAsync(string contextGuid, RoomKardexBusiness source, RoomKardexBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null and ignores any destination supplied.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new RoomKardexBusiness(contextGuid);
                }

                // The context is always replaced with the caller's, even on a reused destination.
                destination.ContextGuid = contextGuid;

                // Every value is copied exactly as stored, including OldStatus, NewStatus, DateM,
                // Ordinal, Discription and AsType. Nothing is converted or validated here.
                destination.Guid = source.Guid;
                destination.RoomGuid = source.RoomGuid;
                destination.AsGuid = source.AsGuid;
                destination.CashiarGuid=source.CashiarGuid;
                destination.OldStatus=source.OldStatus;
                destination.NewStatus=source.NewStatus;
                destination.DateM=source.DateM;
                destination.Ordinal=source.Ordinal;
                destination.Discription=source.Discription;
                
                destination.AsType=source.AsType;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and rethrown with its stack trace
                // intact.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<RoomKardexBusiness>> MapListAsync(string contextGuid, IEnumerable<RoomKardexBusiness> source,
            List<RoomKardexBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// This empty public constructor is the one the static Instance initializer calls.
        /// </summary>
        public RoomKardexMapper()
        {
        }

        public static RoomKardexMapper Instance { get; private set; } = new RoomKardexMapper();
    }
}
