using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A bank account offered to customers for payments: bank, branch code and account number.
    /// </summary>
    public class SuggestedBankBusiness : Serializable<SuggestedBankBusiness>, ISuggestedBank, IHasGuid, IHasContext
    {
        public SuggestedBankBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public string ShobeCode { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;

        /// <summary>The suggested banks of a context; inactive ones too when showNotOperational.</summary>
        public static Task<IEnumerable<SuggestedBankBusiness>> GetAllAsync(string contextGuid, bool showNotOperational = false, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISuggestedBank.GetAllAsync(showNotOperational ? (bool?)null : true, token, tranName);

        /// <summary>The suggested banks of a context by status (null: all).</summary>
        public static Task<IEnumerable<SuggestedBankBusiness>> GetAllAsync(string contextGuid, bool? status, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISuggestedBank.GetAllAsync(status, token, tranName);

        public static Task<SuggestedBankBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISuggestedBank.GetAsync(guid, token, tranName);

        /// <summary>The suggested bank of that name (null when none).</summary>
        public static Task<SuggestedBankBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISuggestedBank.GetAsync(name, token, tranName);

        /// <summary>Saves this bank (in a transaction of its own when tranName is empty).</summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, short tryCount = 10, string tranName = "")
            => SaveRangeAsync(token, new[] { this }, tryCount, tranName);

        /// <summary>Removes this bank through the repository of its context.</summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(ContextGuid).CacheRepository.ISuggestedBank.RemoveAsync(Guid, tryCount, token, tranName);

        /// <summary>
        /// Saves the banks through the repository of their context; an empty tranName opens and
        /// finishes a transaction of its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<SuggestedBankBusiness> objs, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!(objs?.Any() == true)) return ret;
            foreach (var group in objs.GroupBy(q => q.ContextGuid))
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                var tran = autoTran ? Guid.NewGuid().ToString() : tranName;
                var partial = new ReturnedSaveFuncInfo();
                try
                {
                    if (autoTran)
                        partial.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tran));
                    partial.AddReturnedValue(await ClsCache.GetCache(group.Key).CacheRepository.ISuggestedBank.SaveRangeAsync(group, tryCount, token, tran));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    partial.AddReturnedValue(ex);
                }
                finally
                {
                    if (autoTran)
                        partial.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tran, partial.HasError));
                }
                ret.AddReturnedValue(partial);
            }
            return ret;
        }
        #endregion
    }
}
