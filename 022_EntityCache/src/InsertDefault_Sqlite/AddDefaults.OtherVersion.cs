/*
 * Seeds the default account types, then the default account groups, for the cache identified by
 * contextGuid, merging each save result into one ReturnedSaveFuncInfo. A missing cache or
 * CacheRepository throws before anything is saved; that exception, like any later one, is added to
 * ret and logged rather than propagated. Groups are saved second because each group refers to a
 * type through its TypeGuid. An error reported by the type save leads to throwExceptionIfError
 * before any group is built.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.Business.Accounting.HesabGroupBusiness;
using static EntityCache.Business.Accounting.HesabTypeBusiness;
//--------------------------------------
namespace EntityCache.InsertDefault_Sqlite
{
    //--------------------------
    //---------------------------------
    public class AddDefaults
    {
        //-------------------------------
        public static async Task<ReturnedSaveFuncInfo> InsertDefaultDataAsync(string contextGuid, EnSystem system)
        {
            // A freshly created token is never cancelled, so neither save can be cut short.
            CancellationToken token = new CancellationToken();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(contextGuid) ?? throw new NullReferenceException("Cache is null!!");
                if (cache.CacheRepository == null)
                    throw new NullReferenceException("cache.CacheRepository is null!!");
                //------------------
                var hesabTypes = DefualtHesabTypeObjs.ListAllHesabTypeDefault(contextGuid);
                ret.AddReturnedValue(await SaveRangeAsync(token, hesabTypes));
                if (ret.HasError)
                    ret.throwExceptionIfError();
                //------------------
                var hesabGroups = DefualtHesabGroupObjs.ListAllHesabGroup(contextGuid);
                ret.AddReturnedValue(await SaveRangeAsync(system, token, hesabGroups));
                if (ret.HasError)
                    ret.throwExceptionIfError();
                //------------------
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
    }
    //---------------------------------
}
