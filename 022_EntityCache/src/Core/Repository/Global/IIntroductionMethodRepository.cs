/*
 * Declares the introduction method repository on ISyncRepository and IEditableDelivery. It adds a
 * lookup by name.
 */
using EntityCache.Business.Global;
using PacketParser.Entities.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Global
{
    public interface IIntroductionMethodRepository : ISyncRepository<IntroductionMethodBusiness>, IEditableDelivery
    {
        Task<IntroductionMethodBusiness> GetAsync(string name, CancellationToken token, string tranName);
    }
}
