/*
 * Links a room to a facility by their two Guids, bound to a context id. GetAllAsync reads these
 * links from the context's cache repository by room Guid, optionally within a named transaction.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Hotel
{
    public class RoomFacilitiesBusiness : IRoomFacilities, PacketParser.Entities.Interfaces.IHasContext
    {
        public System.Guid RoomGuid { get; set; }
        public System.Guid FacilitiesGuid { get; set; }

        public string ContextGuid { get; set; }

        public RoomFacilitiesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// roomGuid and tranName are passed straight to the RoomFacilities repository.
        /// </summary>
        public static Task<IEnumerable<RoomFacilitiesBusiness>> GetAllAsync(string contextGuid, Guid roomGuid, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.RoomFacilities.GetAllAsync(roomGuid, tranName);
    }
}
