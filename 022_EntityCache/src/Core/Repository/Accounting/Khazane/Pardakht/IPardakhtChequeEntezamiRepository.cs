/*
 * Declares one lookup beyond INoGuidRepository: a single PardakhtChequeEntezamiBusiness by Guid,
 * taking a CancellationToken and a tranName.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Khazane.Pardakht;

namespace EntityCache.Core.Repository.Accounting.Khazane.Pardakht
{
    public interface IPardakhtChequeEntezamiRepository:INoGuidRepository<PardakhtChequeEntezamiBusiness>
    {
        Task<PardakhtChequeEntezamiBusiness> GetAsync(Guid guid,CancellationToken token,string tranName);

    }
}
