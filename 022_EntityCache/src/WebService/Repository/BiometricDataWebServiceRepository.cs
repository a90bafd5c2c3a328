/*
 * Builds a BiometricBusiness repository over the cache's BioMetricData repository and keeps the
 * cache. A failure here goes to WebErrorLog instead of being thrown.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business.Attendance;
    using PacketParser.BusinessLayer;
    using PacketParser.EventArgs;
    using System;

    public class BiometricDataWebServiceRepository : WebServiceRepository<BiometricBusiness>
    {

        public BiometricDataWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.BioMetricData,cache)
        {
            try
            {
                Cache = cache;
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }
    }
}
