/*
 * Repository for ProductDecimalRelationBusiness whose only extra call, RemoveRangeAsync, takes no
 * key and reports its outcome as a ReturnedSaveFuncInfo.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IProductDecimalRelationRepository : INoGuidRepository<ProductDecimalRelationBusiness>
    {
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(CancellationToken token, string tranName);
    }
}
