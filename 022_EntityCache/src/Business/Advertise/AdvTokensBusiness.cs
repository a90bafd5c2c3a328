/*
 * Represents an advertising token kept for a number and an AdvertiseType, tied to one cache
 * context. Every lookup, save and removal goes through the repository that ClsCache.GetCache
 * returns for that context. Writes follow one rule: an empty tranName makes the call open and
 * settle its own transaction, while a caller's name makes it join that one.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace EntityCache.Business.Advertise
{
    public class AdvTokensBusiness : IAdvTokens, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Int64 Number { get; set; }
        public AdvertiseType Type { get; set; }
        public String Token { get; set; }

        /// <summary>
        /// Starts true, so a newly built token is saved with Status true unless a caller changes
        /// it.
        /// </summary>
        public bool Status { get; set; } = true;


        public string ContextGuid { get; set; }
        /// <summary>
        /// Computed from Type through GetDisplay on each read; it is not stored.
        /// </summary>
        public string TypeName => GetDisplay(Type);

        public AdvTokensBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Follows the same flow as the group save. With no tranName, a fresh name is begun, the
        /// repository saves this token, and finally passes the name and ret.HasError to
        /// TransactionDestiny. Errors are logged and folded into ret, never thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                    // This is set only once the transaction exists, so a begin that fails skips
                    // TransactionDestiny.
                    transactionHasBeenCreated = true;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAdvTokensRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }
        /// <summary>
        /// status is passed to the repository unchanged, null included.
        /// </summary>
        public static Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetAllAsync(status, token, tranName);
        }


        /// <summary>
        /// Returns a single token for the sim-card number and type, as chosen by the repository's
        /// GetBySimCardAsync, rather than a list.
        /// </summary>
        public static async Task<AdvTokensBusiness> GetToken(string contextGuid, Int64 simCardNumber, AdvertiseType type, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetBySimCardAsync(simCardNumber, type, tranName);
        }

        /// <summary>
        /// The GetAllAsync overloads differ only in their filter: number, type, or both. The
        /// number-and-type form takes a non-nullable status.
        /// </summary>
        public static async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(string contextGuid, Int64 simcardNumber, bool? status = true, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetAllAsync(simcardNumber, status, tranName);
        }

        public static async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(string contextGuid, AdvertiseType type, bool? status = true, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetAllAsync(type, status, tranName);
        }

        public static async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(string contextGuid, Int64 simcarNumber, AdvertiseType type, bool status = true, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetAllAsync(simcarNumber, type, status, tranName);
        }

        /// <summary>
        /// Only this.Guid is sent to the repository, so the other fields play no part in removal.
        /// An owned transaction is begun and settled as in SaveAsync, and exceptions end up in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAdvTokensRepository.RemoveAsync(this.Guid, tryCount, token, tranName));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }


        public static async Task<AdvTokensBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvTokensRepository.GetAsync(guid, token, tranName);
        }

    }
}
