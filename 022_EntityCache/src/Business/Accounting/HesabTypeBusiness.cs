using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A type of account (assets, debts, ...) that account groups point at through TypeGuid. Reads
    /// and writes go through the IHesabType repository of the given context.
    /// </summary>
    public class HesabTypeBusiness : Serializable<HesabTypeBusiness>, IHesabType, IHasJustGuid, IHasStatus, IHasContext
    {
        public Guid Guid { get; set; }
        public string Name { get; set; } = "";
        public int Code { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }

        public HesabTypeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<HesabTypeBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHesabType.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Status null returns every type. The read runs on the thread pool, so a caller on the UI thread
        /// does not wait on a continuation that needs that thread.
        /// </summary>
        public static List<HesabTypeBusiness> GetAll(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return Task.Run(() => ClsCache.GetCache(contextGuid).CacheRepository.IHesabType.GetAllAsync(status, token, tranName))
                .GetAwaiter().GetResult()?.ToList() ?? new List<HesabTypeBusiness>();
        }

        /// <summary>
        /// Saves each item through the repository of its own context. An empty tranName lets each
        /// context open and finish its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<HesabTypeBusiness> items, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (!(items?.Any() == true)) return ret;
                foreach (var group in items.GroupBy(q => q.ContextGuid))
                {
                    var autoTran = string.IsNullOrEmpty(tranName);
                    var tran = autoTran ? Guid.NewGuid().ToString() : tranName;
                    var partial = new ReturnedSaveFuncInfo();
                    try
                    {
                        if (autoTran)
                            partial.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tran));
                        partial.AddReturnedValue(await ClsCache.GetCache(group.Key).CacheRepository.IHesabType.SaveRangeAsync(group, tryCount, token, tran));
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        partial.AddReturnedValue(ex);
                    }
                    finally
                    {
                        if (autoTran)
                            partial.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tran, partial.HasError));
                    }
                    ret.AddReturnedValue(partial);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
