/*
 * Declares the repository contract for PhoneBookNumbersBusiness rows, adding a removal keyed by a
 * master Guid.
 */
using EntityCache.Business.Accounting.PhoneBook;
using PacketParser.BusinessLayer;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.PhoneBook
{
    public interface IPhoneBookNumberRepository:INoGuidRepository<PhoneBookNumbersBusiness>,IDisposable
    {
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Returns a bare Task, so it gives no value back to the caller despite its name.
        /// </summary>
        Task GetAllAsync(PhoneBookBusiness master, CancellationToken token, string tranName = null);
    }
}
