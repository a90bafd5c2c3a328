/*
 * Declares the cashier store as an ISyncRepository<CashierBusiness>, adding reads by user Guid,
 * username, uName and name, a bool check of a user name against a Guid, and a cache reset.
 */
using EntityCache.Business.Accounting;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ICashierRepository : ISyncRepository<CashierBusiness>
    {
        Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status, CancellationToken token, string tranName = "");
        Task<bool> CheckUserNameAsync(string uName, System.Guid _guid, CancellationToken token, string tranName = "");
        Task<CashierBusiness> GetByUsernameAsync(string username, CancellationToken token, string tranName = "");
        Task<CashierBusiness> GetAsync(string uName, CancellationToken token, string tranName = "");
        Task<CashierBusiness> GetByNameAsync(string name, CancellationToken token, string tranName = "");
        /// <summary>
        /// Unlike the other members this is synchronous and returns nothing, so callers get no task
        /// to await and no result to check.
        /// </summary>
        void ResetCache(CancellationToken token, string tranName = "");
    }
}
