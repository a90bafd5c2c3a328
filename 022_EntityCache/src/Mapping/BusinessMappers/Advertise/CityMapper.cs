/*
 * Copies a CityBusiness, including its state link, weight, per-site flags, start point and checked
 * flag, onto a destination bound to the given context guid. MapAsync does the work synchronously
 * and wraps the result in a completed task. MapListAsync passes sequences, with this mapper, to
 * MapperUtilities.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class CityMapper : IItemAsyncMapper<CityBusiness, CityBusiness>
    {
        /// <summary>
        /// Shared instance; the mapper holds no state of its own.
        /// </summary>
        public static CityMapper Instance { get; private set; } = new CityMapper();

        public Task<CityBusiness> MapAsync(string contextGuid, CityBusiness source, CityBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // Reusing a caller's object means the mapping overwrites its fields in place and
                // returns that same reference.
                destination = destination ?? new CityBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.CityName = source.CityName;
                destination.StateGuid = source.StateGuid;
                destination.Weight = source.Weight;
                destination.isDivarCity = source.isDivarCity;
                destination.isSheypoorCity = source.isSheypoorCity;
                destination.isNiazKadeCity = source.isNiazKadeCity;
                destination.isNiazmandyHaCity = source.isNiazmandyHaCity;
                destination.StartPoint = source.StartPoint;
                destination.IsChecked = source.IsChecked;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Any exception from the constructor or a property setter is logged and rethrown
                // with its original stack trace.
                throw;
            }
            #endregion


            // Reached only on the non-null path, after every field has been copied.
            return Task.FromResult(destination);
        }

        public Task<List<CityBusiness>> MapListAsync(string contextGuid, IEnumerable<CityBusiness> source, List<CityBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<CityBusiness, CityBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
