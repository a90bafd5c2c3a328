/*
 * Maps city records between DivarCityBusiness and the stored DivarCity entity in both directions,
 * copying the guid, the modification stamp and CityName. The business direction also stamps the
 * caller's context guid. Work is done synchronously: results come back as completed tasks, and
 * errors are logged before being rethrown.
 */
using JallaLio.Entities.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// City repository on the generic persistence base, with the business type as the first type
    /// argument and the entity as the second.
    /// </summary>
    class DivarCityPersistenceRepository : PersistenceRepository<DivarCityBusiness, DivarCity>, IDivarCityRepository
    {
        class mapper : IItemAsyncMapper<DivarCityBusiness, DivarCity>,
            IItemAsyncMapper<DivarCity, DivarCityBusiness>
        {

            /// <summary>
            /// Entity direction: fills the destination if one is given, otherwise a new DivarCity;
            /// a null source gives null.
            /// </summary>
            public Task<DivarCity> MapAsync(string contextGuid, DivarCityBusiness source, DivarCity destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new DivarCity();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // CityName is passed through unchanged, with no trimming or case handling
                        // here.
                        destination.CityName = source.CityName;

                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction: ContextGuid is also set after construction, which matters when a
            /// destination object is reused.
            /// </summary>
            public Task<DivarCityBusiness> MapAsync(string contextGuid, DivarCity source, DivarCityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new DivarCityBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.CityName = source.CityName;

                    }

                }
                catch (Exception ex)
                {
                    // The failure is logged and then rethrown, so the caller sees the original
                    // exception.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
