/*
 * Copies a facility record (identifier, modification stamp, status, name and price) into another
 * instance of the same type under the caller's context. The item method reuses a supplied
 * destination or builds a new one bound to the context. The list method passes this mapper to a
 * shared list helper.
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
    public class FacilitiesMapper : IItemAsyncMapper<FacilitiesBusiness, FacilitiesBusiness>
    {
        /// <summary>
        /// The mapper keeps no fields, so one static instance can serve every caller.
        /// </summary>
        public static FacilitiesMapper Instance { get; private set; } = new FacilitiesMapper();

        public Task<FacilitiesBusiness> MapAsync(string contextGuid, FacilitiesBusiness source, FacilitiesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null input maps to null, whatever destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new FacilitiesBusiness(contextGuid);

                destination.ContextGuid = contextGuid;    
                destination.Guid = source.Guid;                
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Price = source.Price;
               
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown with `throw;`, so the caller still sees the
                // original exception with its stack trace.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<FacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<FacilitiesBusiness> source, List<FacilitiesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
