using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer ICustomerRepository contract: batch column updates over the Customer
    /// table (validation states, role, send date, phone list) and saving rows received from the server.
    /// </summary>
    partial class CustomerPersistenceRepository
    {
        /// <summary>
        /// Runs one update statement per customer guid inside a single transaction; the changed
        /// rows are marked Original so they are sent again.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateEachAsync(IEnumerable<Guid> guids, string setSql, params object[] values)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var res = new ReturnedSaveFuncInfo();
            var list = guids?.ToList() ?? new List<Guid>();
            if (list.Count == 0)
                return res;
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                await AsyncConnection.RunInTransactionAsync(tran =>
                {
                    foreach (var guid in list)
                        tran.Execute($"Update Customer set {setSql} where Guid = ?", values.Concat(new object[] { guid }).ToArray());
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                Locks.DbSemaphore.Release();
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
            => UpdateEachAsync(lst, "ChequeBargashtiValidation = ?, Modified = ?, ServerStatus = ?", state, DateTime.Now, ServerStatusForClient.Original);

        public Task<ReturnedSaveFuncInfo> ChangeOrderTimeValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
            => UpdateEachAsync(lst, "OrderTasvieTimeValidation = ?, Modified = ?, ServerStatus = ?", state, DateTime.Now, ServerStatusForClient.Original);

        public Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
            => UpdateEachAsync(new[] { guid }, "SendToServerDate = ?", DateTime.Now);

        public Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(List<Guid> customerList, Guid roleGuid, CancellationToken token, string tranName)
            => UpdateEachAsync(customerList, "RoleGuid = ?, ServerStatus = ?", roleGuid, ServerStatusForClient.Original);

        /// <summary>
        /// Gives the role to every customer whose default price is the given type.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(EnPriceType priceType, Guid roleGuid, CancellationToken token, string tranName)
        {
            var guids = (await AsyncConnection.Table<Customer>().Where(q => q.DefPrice == priceType).ToListAsync()).Select(q => q.Guid).ToList();
            return await UpdateEachAsync(guids, "RoleGuid = ?, ServerStatus = ?", roleGuid, ServerStatusForClient.Original);
        }

        /// <summary>
        /// Writes each customer's phone list from the numbers of its account (TafsilNumbers), joined by commas.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdatePhoneNumbersAsync(CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var numbers = await AsyncConnection.Table<TafsilNumbers>().ToListAsync();
                foreach (var group in numbers.GroupBy(q => q.TafsilGuid))
                {
                    if (token.IsCancellationRequested)
                        break;
                    res.AddReturnedValue(await UpdateEachAsync(new[] { group.Key }, "PhoneNumbers = ?, Modified = ?, ServerStatus = ?",
                        string.Join(",", group.Select(p => p.OriginalNumber)), DateTime.Now, ServerStatusForClient.Original));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Maps the server rows to business objects and saves them as one range.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebCus> items, CancellationToken token, string tranName)
        {
            var list = new List<CusBusiness>();
            foreach (var item in items ?? new List<WebCus>())
                list.Add(await CustomerMapper.Instance.MapAsync(ContextGuid, item, (CusBusiness)null, tranName, token));
            return await SaveRangeAsync(list, 3, tranName);
        }
    }
}
