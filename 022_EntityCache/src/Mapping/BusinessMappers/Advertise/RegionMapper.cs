/*
 * Copies a RegionBusiness, with its city link, name and type, onto a supplied or new object bound
 * to the given context guid and returns it as a completed task. MapListAsync delegates sequences
 * to MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class RegionMapper : IItemAsyncMapper<RegionBusiness, RegionBusiness>
    {
        public static RegionMapper Instance { get; private set; } = new RegionMapper();

        public Task<RegionBusiness> MapAsync(string contextGuid, RegionBusiness source, RegionBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // Handled before the try body does any other work, so a null source allocates
                // nothing and returns null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // The constructor receives contextGuid, and the next line sets it again for a
                // reused destination.
                destination = destination ?? new RegionBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.CityGuid = source.CityGuid;
                destination.Name = source.Name;
                destination.Type = source.Type;
                destination.Modified = source.Modified;

                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // The method is not async, so this exception surfaces to the caller directly
                // rather than through the returned task.
                throw;
            }
            #endregion

            return Task.FromResult(destination);
        }



        public Task<List<RegionBusiness>> MapListAsync(string contextGuid, IEnumerable<RegionBusiness> source, List<RegionBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<RegionBusiness, RegionBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
