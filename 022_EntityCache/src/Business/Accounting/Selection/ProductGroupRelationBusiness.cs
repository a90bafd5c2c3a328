/*
 * Describes a link between a product Guid and a group Guid, with an Ordinal, held within one
 * context. The static queries do no work themselves. Each one selects the cache for the given
 * contextGuid through ClsCache.GetCache. It then passes its filters, the token and tranName
 * unchanged to PrdGroupRelationRepository and returns that repository's task directly.
 */
#region using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Accounting.Selection;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Selection;

#endregion

namespace EntityCache.Business.Accounting.Selection
{
    public class ProductGroupRelationBusiness : Serializable<ProductGroupRelationBusiness>,
        IProductGroupRelation
    {
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region Public Prop

        public string ContextGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public short Ordinal { get; set; }

        #endregion

        #region Main Methods

        public ProductGroupRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Static Methods   
        
        /// <summary>
        /// Both filters are nullable Guids and go to the repository exactly as given. The
        /// repository decides how a null filter is treated.
        /// </summary>
        public static Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(string contextGuid, Guid? productGuid, Guid? groupGuid, CancellationToken token = default
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository.GetAllAsync(productGuid, groupGuid, token, tranName);
        }
        /// <summary>
        /// This overload filters by a list of group Guids. The list is passed through without any
        /// null or empty check here.
        /// </summary>
        public static Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(string contextGuid, List<Guid> groupGuidList, CancellationToken token = default
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository.GetAllAsync(groupGuidList, token, tranName);
        }
        /// <summary>
        /// Returns the repository's ConcurrentDictionary of Guids to Guid lists for
        /// productGuidList. Nothing is cached or changed in this method.
        /// </summary>
        public static Task<ConcurrentDictionary<Guid, List<Guid>>> GetDictionaryAsync(string contextGuid, List<Guid> productGuidList, CancellationToken token = default
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository.GetDictionaryAsync(productGuidList, token, tranName);
        }
        #endregion
    }
}
