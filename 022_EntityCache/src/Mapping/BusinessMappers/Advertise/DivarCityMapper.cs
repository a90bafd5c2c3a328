/*
 * Copies a DivarCityBusiness, which here carries only its identity, timestamp and city name, onto
 * a supplied or new object under the given context guid, returning it as a completed task.
 * MapListAsync hands sequences to MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class DivarCityMapper : IItemAsyncMapper<DivarCityBusiness, DivarCityBusiness>
    {
        public static DivarCityMapper Instance { get; private set; } = new DivarCityMapper();

        public Task<DivarCityBusiness> MapAsync(string contextGuid, DivarCityBusiness source, DivarCityBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // Null in, null out: the returned task holds null whatever destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                destination = destination ?? new DivarCityBusiness(contextGuid);

                // Overwritten even on a reused destination so that it matches the current context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CityName = source.CityName; // Important Note: No ToString MUST BE USE HERE!!!

                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Logged without a message text, then rethrown so the caller still sees the
                // failure.
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }

        public Task<List<DivarCityBusiness>> MapListAsync(string contextGuid, IEnumerable<DivarCityBusiness> source, List<DivarCityBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Passes source before contextGuid, the opposite of this method's parameter order.
            return MapperUtilities.MapListAsync<DivarCityBusiness, DivarCityBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

    }
}
