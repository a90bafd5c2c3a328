using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One key/value field attached to an entity (EntityGuid of the kind EntityType). Reads and
    /// writes go through the MetaData repository of the given context; ProductMetaDataBusiness and
    /// CustomerMetaDataBusiness read the keys of their own entities.
    /// </summary>
    public class MetaDataBusiness : Serializable<MetaDataBusiness>, IMetaData, IHasContext
    {
        // Named keys; numeric keys are the short values of ProductMetaKey/CustomerMetaKey.
        public const string MetaDataConsTurkTaxProductId = "TurkTaxProductId";
        public const string MetaDataConsTurkTaxProductId1 = "turkTaxProductId";
        public const string MetaDataConsProductGuidList = "ProductGuidList";
        public const string MetaDataConsSeoModel = "SeoModel";
        public const string MetaDataConsSeoModel1 = "seoModel";
        public const string MetaDataConsGoogleProductCategory = "GoogleProductCategory";
        public const string MetaDataConsScoreList = "ScoreList";
        public const string MetaDataConsScoreDefinitonList = "ScoreDefinitonList";
        public const string MetaDataConsWordpressIdDirectQuery = "WordpressIdDirectQuery";

        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public EnDataType DataType { get; set; }
        public string ContextGuid { get; set; }

        public MetaDataBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves this field; an empty tranName makes this call open and finish its own transaction.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(bool awaitOnSemaphore = true, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            return SaveRangeAsync(new[] { this }, token, tryCount, tranName);
        }

        public static Task<IEnumerable<MetaDataBusiness>> GetAllAsync(string contextGuid, MetaDataFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.MetaData.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// The Guids of the entities whose fields need fixing.
        /// </summary>
        public static Task<List<Guid>> GetGuidListForFixAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.MetaData.GetGuidListForFixAsync(token, tranName);
        }

        /// <summary>
        /// Removes every field of one entity. An empty tranName makes this call open and finish its
        /// own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid entityGuid, EntityPart part, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.MetaData.RemoveRangeAsync(entityGuid, part, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Saves the fields through the repository of each one's own context; an empty tranName
        /// gives each context its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MetaDataBusiness> items, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!(items?.Any() == true)) return ret;
            foreach (var group in items.GroupBy(q => q.ContextGuid))
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                var tran = autoTran ? Guid.NewGuid().ToString() : tranName;
                var part = new ReturnedSaveFuncInfo();
                try
                {
                    if (autoTran)
                        part.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tran));
                    part.AddReturnedValue(await ClsCache.GetCache(group.Key).CacheRepository.MetaData.SaveRangeAsync(group, tryCount, token, tran));
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    part.AddReturnedValue(ex);
                }
                finally
                {
                    if (autoTran)
                        part.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tran, part.HasError));
                }
                ret.AddReturnedValue(part);
            }
            return ret;
        }
    }
}
