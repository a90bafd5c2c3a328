/*
 * Declares the data-access contract for ChequeBookBusiness records beyond IRepository, with each
 * member taking a bank Guid, required or optional. Removal and range saving return
 * ReturnedSaveFuncInfo and take a short tryCount.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Cheque
{
    public interface IChequeBookRepository : IRepository<ChequeBookBusiness>
    {
        /// <summary>
        /// bankGuid is nullable, so it may be passed as null.
        /// </summary>
        Task<List<ChequeBookBusiness>> GetAllAsync(Nullable<Guid> bankGuid,CancellationToken token,string tranName);
        Task<ChequeBookBusiness> GetAsync(string serialNumber,Guid bankGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAllAsync(Nullable<Guid> bankGuid,short tryCount, CancellationToken token, string tranName);
        Task<string> NextSerialAsync(Guid BankGuid,CancellationToken token, string tranName);
        /// <summary>
        /// Takes two long bounds, number1 and number2, together with the bank Guid, an isSadershode
        /// flag and a short tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid,bool isSadershode,short tryCount, CancellationToken token, string tranName);

    }
}
