/*
 * Extends the IDetailRepository contract for CusBusiness with lookups by name, email, code,
 * national code and user name, plus a read by Guid named GetFromDatabaseAsync. It also adds a
 * synchronous ResetCache and bulk updates that report through ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface ICustomerRepository : IDetailRepository<CusBusiness>
    {
        /// <summary>
        /// GetByNameAsync takes a customer Guid beside the first and last name, so callers must
        /// supply one even for a name lookup.
        /// </summary>
        Task<CusBusiness> GetByNameAsync(string firstName,string lastName,Guid guid, CancellationToken token, string tranName);
        Task<bool> CheckUserNameAsync(Guid guid, string userName, CancellationToken token, string tranName);
        Task<CusBusiness> GetByEmailAsync(string email, CancellationToken token, string tranName);

        Task<CusBusiness> GetAsync(long code, CancellationToken token, string tranName);
        Task<CusBusiness> GetByNationalCodeAsync(string nationalCode, CancellationToken token, string tranName);
        Task<CusBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName);
        /// <summary>
        /// The password string is passed together with the user name in this lookup.
        /// </summary>
        Task<CusBusiness> GetByUserNameAsync(string userName, string pass, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, CancellationToken token, string tranName);
        void ResetCache(CancellationToken token, string tranName);
        /// <summary>
        /// This method and ChangeOrderTimeValidationAsync each take one ReturnedState value for a
        /// whole list of customer Guids.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> ChangeOrderTimeValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName);
        /// <summary>
        /// This overload takes an EnPriceType, while the other takes an explicit list of customer
        /// Guids.
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(EnPriceType priceType, Guid roleGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient serverStatus, CancellationToken token, string tranName);
        /// <summary>
        /// Takes WebCus items rather than CusBusiness, and no tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebCus> items, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(List<Guid> customerList, Guid roleGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> UpdatePhoneNumbersAsync(CancellationToken token, string tranName);
    }
}
