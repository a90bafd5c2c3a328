/*
 * Declares the StimulQuery repository. It adds a query for the next referenced value and a removal
 * of every stored query.
 */
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Global
{
    public interface IStimulQueryRepository : IRepository<StimulQueryBusiness>
    {
        /// <summary>
        /// The int arrives inside ReturnedSaveFuncInfoWithValue, so callers read it from the result
        /// wrapper.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(CancellationToken token, string tranName);

        /// <summary>
        /// Removes every stored query.
        /// </summary>
        Task<ReturnedSaveFuncInfo> TruncateAsync(CancellationToken token, string tranName);
    }
}
