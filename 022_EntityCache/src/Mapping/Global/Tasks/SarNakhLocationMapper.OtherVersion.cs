/*
 * Copies one location entry of a SarNakh record onto a SarNakhLocationBusiness supplied by the
 * caller, and maps whole sequences through the shared list helper. SarNakhMapper calls the
 * single-item method once per location and hands it a destination built by
 * SarNakhLocationBusiness.GetFactoryAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhLocationMapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Global.Tasks.SarNakhLocationBusiness, SarNakhLocationBusiness>
    {
        #region Singleton
        public static SarNakhLocationMapper Instance { get; private set; } = new SarNakhLocationMapper();
        #endregion

        #region IItemAsyncMapper
        public Task<SarNakhLocationBusiness> MapAsync(string contextGuid, SarNakhLocationBusiness source, SarNakhLocationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // The destination is mandatory because this mapper never creates one. The check sits
            // before the try, so this exception is thrown without going through WebErrorLog.
            if (destination == null)
                throw new ArgumentNullException("Please Pass New Destination");
            try
            {
                // A null source yields a completed task whose result is null, and the destination
                // that was passed in is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Fields are written onto the given instance, so the returned object is the same
                // one the caller passed in.
                destination.ContextGuid = contextGuid;
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Email = source.Email;
                destination.WebSite = source.WebSite;
                destination.Address = source.Address;
                destination.State = source.State;
                destination.City = source.City;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<SarNakhLocationBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhLocationBusiness> source, List<SarNakhLocationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passing this lets the shared helper call back into MapAsync for each item in the
            // sequence.
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion


    }
}
