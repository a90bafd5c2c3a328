/*
 * Declares one lookup beyond INoGuidRepository: a single ReceptionChequeEntezamiBusiness by Guid,
 * taking a CancellationToken and a tranName.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Khazane.Reception;

namespace EntityCache.Core.Repository.Accounting.Khazane.Reception
{
    public interface IReceptionChequeEntezamiRepository:INoGuidRepository<ReceptionChequeEntezamiBusiness>
    {
       Task<ReceptionChequeEntezamiBusiness> GetAsync(Guid guid,CancellationToken token,string tranName); 
    }
}
