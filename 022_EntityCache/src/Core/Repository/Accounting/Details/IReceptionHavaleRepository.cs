/*
 * Declares one check beyond IPersistenceMasterRepository for ReceptionHavaleBusiness. It takes a
 * number string, a record Guid and a bank Guid, and yields a bool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;

namespace EntityCache.Core.Repository.Accounting.Details
{
    public interface IReceptionHavaleRepository:IPersistenceMasterRepository<ReceptionHavaleBusiness>
    {
        Task<bool> IsPeygiriNumberTekrariAsync(string number,Guid guid,Guid bankGuid,CancellationToken token,string tranName);
    }
}
