/*
 * Seeds default account types and then account groups into the cache for contextGuid. Every result
 * and any exception are collected in one ReturnedSaveFuncInfo, which is returned instead of
 * throwing. The cache and its CacheRepository must exist, or nothing is saved.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;

namespace EntityCache.InsertDefault_Sqlite
{
    public class AddDefaults
    {
        public static async Task<ReturnedSaveFuncInfo> InsertDefaultDataAsync(string contextGuid, EnSystem system)
        {
            var token = new System.Threading.CancellationToken();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var cache = ClsCache.GetCache(contextGuid) ?? throw new NullReferenceException("Cache is null!!");
                if (cache.CacheRepository == null)
                    throw new NullReferenceException("cache.CacheRepository is null!!");
                // Types are saved before groups, which point at them through TypeGuid. If the type
                // save reports an error, throwExceptionIfError is called, and the groups are not
                // reached when it throws.
                var deflist = DefualtHesabTypeObjs.ListAllHesabTypeDefault(contextGuid);
                var ret1 = await HesabTypeBusiness.SaveRangeAsync(token, deflist);
                ret.AddReturnedValue(ret1);
                if (ret.HasError)
                    ret.throwExceptionIfError();
                var deflistGroup = DefualtHesabGroupObjs.ListAllHesabGroup(contextGuid);
                var result1 = await HesabGroupBusiness.SaveRangeAsync(system,token, deflistGroup);
                ret.AddReturnedValue(result1);
                if (ret.HasError)
                    ret.throwExceptionIfError();
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                Serilog.Log.Error(exp, "");
            }
            return ret;
        }

    }
}
