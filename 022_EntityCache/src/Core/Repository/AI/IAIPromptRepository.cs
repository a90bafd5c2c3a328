/*
 * Sync repository contract for AI prompts that also exposes the highest stored ordinal as a short.
 */
using EntityCache.Business.AI;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.AI
{
    public interface IAIPromptRepository : ISyncRepository<AIPromptBusiness>
    {
        Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName);
    }
}
