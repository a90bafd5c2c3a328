using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Indexes
{
    /// <summary>
    /// One word of the full-text index and its numeric Id; the product indexes store the Ids.
    /// </summary>
    public class FullTextWordBusiness : Serializable<FullTextWordBusiness>, IFullTextWord, IHasContext
    {
        public int Id { get; set; }
        public string Word { get; set; }
        public string ContextGuid { get; set; }

        public FullTextWordBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Rebuilds the full-text index of every product of this context (the words and the product
        /// index tables) through ProductWebServiceRepository.UpdateFullTextSearchIndex.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateFullTextSearchIndex(CancellationToken token = default)
        {
            var products = await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.GetAllAsync(token, "").ConfigureAwait(false);
            return await global::EntityCache.WebService.Repository.ProductWebServiceRepository.UpdateFullTextSearchIndex(ContextGuid, products, 0, "", token, true).ConfigureAwait(false);
        }
    }
}
