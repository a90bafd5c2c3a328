/*
 * Holds three-level category entries tied to a department and passes reads and saves to the
 * IDepartmentCategory repository of the cache from ClsCache.GetCache for the given context.
 * Nothing here begins or finishes a transaction; saves run under whatever tranName the caller
 * supplies, including an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;

namespace EntityCache.Business.Advertise
{
    public class DepartmentCategoryBusiness : Serializable<DepartmentCategoryBusiness>, IDepartmentCategory, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid DepartmentGuid { get; set; }
        public string FirstLevel { get; set; }
        public string SecondLevel { get; set; }
        public string ThirdLevel { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        public DepartmentCategoryBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// A null or empty list returns an empty result without touching the repository. Items are
        /// saved one by one with no early exit, so each item is attempted and every outcome, errors
        /// included, is collected in ret. An exception stops the loop and is recorded instead of
        /// thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<DepartmentCategoryBusiness> list, Guid depGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null || !list.Any())
                    return ret;
                foreach (var item in list)
                {
                    ret.AddReturnedValue(await (ClsCache.GetCache(contextGuid)).CacheRepository.IDepartmentCategory.SaveAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// This department-scoped overload leaves filtering by depGuid and status to the repository
        /// and takes no cancellation token.
        /// </summary>
        public static async Task<IEnumerable<DepartmentCategoryBusiness>> GetAllAsync(string contextGuid, Guid depGuid, bool? status = true, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.IDepartmentCategory.GetAllAsync(depGuid, status, tranName);
        }
        public static async Task<DepartmentCategoryBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.IDepartmentCategory.GetAsync(guid, token, tranName);
        }
        public static async Task<IEnumerable<DepartmentCategoryBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.IDepartmentCategory.GetAllAsync(status, token, tranName);
        }
    }
}
