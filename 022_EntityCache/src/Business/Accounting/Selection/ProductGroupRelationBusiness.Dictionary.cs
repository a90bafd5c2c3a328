using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Selection
{
    /// <summary>
    /// The product-to-groups lookup the coupon calculation reads, and the disposed flag the
    /// product's group list prunes by.
    /// </summary>
    public partial class ProductGroupRelationBusiness
    {
        /// <summary>A relation row is never disposed on its own; the product drops it from its list.</summary>
        public bool IsDisposed => false;

        /// <summary>گروه های هر یک از کالاهای productGuidList (کالا به فهرست گروه ها)</summary>
        public static async Task<ConcurrentDictionary<Guid, List<Guid>>> GetDictionaryAsync(string contextGuid, List<Guid> productGuidList,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ConcurrentDictionary<Guid, List<Guid>>();
            foreach (var productGuid in productGuidList?.Distinct() ?? Enumerable.Empty<Guid>())
            {
                var relations = await ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository
                    .GetAllAsync(productGuid, null, token, tranName);
                ret[productGuid] = relations?.Select(q => q.GroupGuid).Distinct().ToList() ?? new List<Guid>();
            }
            return ret;
        }
    }
}
