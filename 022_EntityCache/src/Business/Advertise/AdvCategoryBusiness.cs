/*
 * Represents an advertising category tied to one cache context and passes every read and write to
 * the category repository from `ClsCache.GetCache(contextGuid)`. The write methods share one
 * transaction pattern. When no transaction name is given, the method makes a new GUID name, begins
 * a transaction on `AdvDatabaseManager`, and in `finally` passes `ret.HasError` to
 * `ClsCache.TransactionDestiny` to settle it. Exceptions are logged and added to the
 * `ReturnedSaveFuncInfo` instead of being thrown. The `GetAllAsync` overloads return the
 * repository task directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Exceptions;
using Serilog;
// ReSharper disable MemberCanBePrivate.Global

namespace EntityCache.Business.Advertise
{
    public class AdvCategoryBusiness : IAdvCategory, IHasContext, IHasJustGuid
    {
        public bool Status { get; set; } = true;
        public Guid Guid { get; set; }
        public DateTime  Modified { get; set; }
        public string Name { get; set; }
        public Guid ParentGuid { get; set; }
        public AdvertiseType Type { get; set; }
        public string ContextGuid { get; set; }

        public AdvCategoryBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveAllAsync(string contextGuid, IEnumerable<AdvCategoryBusiness> lst,
            short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty `tranName` means this call owns the transaction. A supplied name joins the
            // caller's transaction, and the caller is then left to settle it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            //--------------------------------
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // Removal stops at the first item whose result carries an error, and `finally`
                // still settles an owned transaction with `HasError` true. An empty list begins
                // and settles a transaction with nothing removed.
                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IAdvCategoryRepository.RemoveAsync(item.Guid, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // With no created-flag here, `TransactionDestiny` runs whenever this call owns the
                // transaction, even when `BeginTransactionAsync` itself threw.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        
        public static Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(string contextGuid, bool? status = true,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvCategoryRepository.GetAllAsync(status, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, short tryCount = 10, CancellationToken token = default
            , string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            //-------------------------------
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // This flag is set only after `BeginTransactionAsync` returns. If beginning throws,
            // `finally` skips `TransactionDestiny`. A begin that returns an error without throwing
            // still sets the flag.
            bool transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IAdvCategoryRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Settlement uses the instance's `ContextGuid`, while the begin and the save above
                // use the `contextGuid` parameter.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
            
        /// <summary>
        /// Narrows the list to one parent category and advertise type. Unlike the other overload,
        /// it takes no cancellation token.
        /// </summary>
        public static Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(string contextGuid, Guid parentGuid, AdvertiseType type, bool? status = true
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvCategoryRepository.GetAllAsync(parentGuid, type, status, tranName);
        }
    }
}
