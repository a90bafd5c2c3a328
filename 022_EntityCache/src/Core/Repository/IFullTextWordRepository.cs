/*
 * Extends the INoGuidRepository contract for FullTextWordBusiness with GetOrSaveAsync, which takes
 * a list of words and returns a dictionary from string to int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using System.Threading;
using EntityCache.Business.Indexes;

namespace EntityCache.Core.Repository
{
    public interface IFullTextWordRepository : INoGuidRepository<FullTextWordBusiness>
    {
        Task<Dictionary<string, int>> GetOrSaveAsync(List<string> words, CancellationToken token,string tranName);
    }
}
