/*
 * Holds one Taghvim row (a date, Monasebat, Description, STRasmi and a Status flag) tied to a
 * context, and saves it through the cache repository that ClsCache resolves for that context.
 * SaveRange walks a list, calls SaveAsync on each item and merges every result into one
 * ReturnedSaveFuncInfo. SaveAsync opens its own transaction only when no transaction name is
 * passed, and finishes that transaction in a finally block through ClsCache.TransactionDestiny.
 * GetAllAsync reads rows for an optional date range from the same repository.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Attendance.Business
{
    public class TaghvimBusiness : Serializable<TaghvimBusiness>, ITaghvim, IHasContext
    {
        /// <summary>
        /// ContextGuid selects the ClsCache instance that every call below uses, so it must be set
        /// before SaveAsync.
        /// </summary>
        public TaghvimBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }

        public DateTime DateM { get; set; }

        public string Monasebat { get; set; }

        public string Description { get; set; }

        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// DefaultValue is only metadata for serializers and designers; the initializer is what
        /// makes a new instance start with Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        public static Task<IEnumerable<TaghvimBusiness>> GetAllAsync(string contextGuid, DateTime? d1, DateTime? d2, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Taghvim.GetAllAsync(d1, d2, token, tranName: tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRange(CancellationToken token, string contextGuid, IEnumerable<TaghvimBusiness> LstBussiness)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns a result with nothing added, not an error.
                if (LstBussiness == null || LstBussiness.Any() == false)
                    return ret;
                foreach (var item in LstBussiness)
                {
                    // Cancellation is checked only between items, and items saved before it are
                    // not undone here.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Each item is saved with default arguments, so it runs in its own
                    // transaction; its errors are caught inside SaveAsync and merged here.
                    ret.AddReturnedValue(await item.SaveAsync());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool AutoTran = string.IsNullOrEmpty(tranName);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (AutoTran)
                    tranName = Guid.NewGuid().ToString();
                if (AutoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, 60 * 1000));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Taghvim.SaveAsync(this, tryCount, token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only a transaction opened in this call is finished here, and a caller-supplied
                // tranName is left to the caller. ret.HasError includes any exception caught
                // above.
                if (AutoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
