/*
 * Declares the data-access contract for AccountBusiness records on top of the sync and
 * IEditableDelivery contracts, addressed by moein and tafsil Guids. It offers GetAllAsync and
 * GetAccountSumAsync overloads that differ in which Guids they take. It also covers removal,
 * setting and balancing of single accounts, storing and reading a balance as a byte array, and
 * bulk saving of WebAccount items. Several members take tranName before the CancellationToken
 * while others take it after, so argument order differs between overloads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository.Accounting.Coding
{
    public interface IAccountRepository:ISyncRepository<AccountBusiness>,IEditableDelivery
    {
        /// <summary>
        /// Takes a decimal account value along with the moein and tafsil Guids.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid moeinGuid, Guid tafsilGuid, decimal account,string tranName,CancellationToken token);
        /// <summary>
        /// Unlike the other overloads, this one returns AccountTableViewModel items and requires a
        /// tafsilGuid.
        /// </summary>
        Task<IEnumerable<AccountTableViewModel>> GetAllAsync(Guid tafsilGuid,bool? status,string tranName,CancellationToken token);
        Task<IEnumerable<AccountBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilGuid, bool? status, CancellationToken token, string tranName);
        Task<IEnumerable<AccountBusiness>> GetAllAsync(List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName);
        /// <summary>
        /// This overload takes Guid lists and a nullable status; the next one takes a single tafsil
        /// Guid and a moein list, with no status.
        /// </summary>
        Task<decimal> GetAccountSumAsync(List<Guid> moeinGuidList,List<Guid> tafsilGuidList,bool? status,
            string tranName, CancellationToken token);
        Task<decimal> GetAccountSumAsync(Guid tafsilGuid, List<Guid> moeinGuids, string tranName, CancellationToken token);
        /// <summary>
        /// Each tuple pairs one Guid with a list of Guids.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<Tuple<Guid, List<Guid>>> data,string tranName, CancellationToken token);

        Task<ReturnedSaveFuncInfo> SetAccountAsync(AccountBusiness item,short tryCount,string tranName, CancellationToken token);

        Task<ReturnedSaveFuncInfo> BallanceAccountAsync(AccountBusiness item,short tryCount,string tranName, CancellationToken token);

        /// <summary>
        /// The balance goes in as a raw byte array, and GetBallanceAsync returns it wrapped in
        /// ReturnedSaveFuncInfoWithValue&lt;byte[]&gt;.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveBallanceAsync(Guid moeinGuid,Guid tafsilGuid,byte[] gardesh,string tranName, CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(Guid moeinGuid, Guid tafsilGuid,string tranName, CancellationToken token);

        Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebAccount> accounts,string tranName, CancellationToken token);
    }
}
