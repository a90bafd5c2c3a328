/*
 * Copies an AdvDepartmentBusiness onto a supplied or newly created object for the given context.
 * The copy includes the visitor list, which has to be fetched asynchronously from the source.
 * MapListAsync passes the items of a sequence to MapperUtilities together with the shared
 * Instance, so each item is mapped by MapAsync.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class AdvDepartmentMapper : IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartmentBusiness>
    {
        public static AdvDepartmentMapper Instance { private set; get; } = new AdvDepartmentMapper();
        /// <summary>
        /// Because this method is async, an exception logged in the catch block reaches the caller
        /// as a faulted task, not as a direct throw.
        /// </summary>
        public async Task<AdvDepartmentBusiness> MapAsync(string contextGuid, AdvDepartmentBusiness source,
            AdvDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result and leaves any supplied destination unchanged.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new AdvDepartmentBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ChatList = source.ChatList;
                destination.ChatData = source.ChatData;
                destination.IsSendChat = source.IsSendChat;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.ChatCount = source.ChatCount;
                destination.ChatCity = source?.ChatCity;
                destination.ChatCityData = source.ChatCityData;
                // The visitor list is read from the source with tranName and stored through
                // SetVisitList. This await is the only asynchronous step, and a failure in it is
                // logged and rethrown like a failure in the copies above.
                destination.SetVisitList(await source.GetVisitorListAsync(tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


            return destination;

        }

        public Task<List<AdvDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvDepartmentBusiness> source,
            List<AdvDepartmentBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
