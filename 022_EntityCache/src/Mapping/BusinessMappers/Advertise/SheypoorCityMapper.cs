/*
 * Copies a SheypoorCityBusiness, carrying identity, timestamp and city name, onto a supplied or
 * newly built object under the given context guid and returns it as a completed task. MapListAsync
 * delegates sequences to MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class SheypoorCityMapper : IItemAsyncMapper<SheypoorCityBusiness, SheypoorCityBusiness>
    {
        /// <summary>
        /// Shared, stateless mapper instance; its setter is private.
        /// </summary>
        public static SheypoorCityMapper Instance { get; private set; } = new SheypoorCityMapper();

        public Task<SheypoorCityBusiness> MapAsync(string contextGuid, SheypoorCityBusiness source, SheypoorCityBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    // Clears only the local parameter, so a caller's destination keeps its
                    // previous values.
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // A given destination is reused and mutated; otherwise one is created from
                // contextGuid.
                destination = destination ?? new SheypoorCityBusiness(contextGuid);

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
                // Logged with an empty message and rethrown unchanged.
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }

        public Task<List<SheypoorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<SheypoorCityBusiness> source, List<SheypoorCityBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // The argument order is source, then contextGuid, unlike this method's own parameters.
            return MapperUtilities.MapListAsync<SheypoorCityBusiness, SheypoorCityBusiness>(source, contextGuid, this, destination, tranName, 20);

        }
    }
}
