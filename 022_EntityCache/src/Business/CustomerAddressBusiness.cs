/*
 * A customer address record that saves, removes and loads itself through a per-context cache
 * looked up by ContextGuid. Each write method opens its own transaction when no transaction name
 * is passed, runs the repository call, and then passes the name and whether any error was gathered
 * to ClsCache.TransactionDestiny. SaveRangeAsync opens one transaction on the first item's context
 * and passes its name to every item's SaveAsync, so those saves join it instead of opening their
 * own. Exceptions are logged and added to the returned info rather than rethrown, and the read
 * methods delegate straight to the repository.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using static PacketParser.Utilities;


namespace EntityCache.Business
{
    public class CustomerAddressBusiness : ICustomerAddress, IHasContext
    {
        #region Ctor

        public CustomerAddressBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Field

        /// <summary>
        /// Static, so one count-of-one semaphore is shared by every instance in every context;
        /// SaveAsync hands it to GaurdAsync with awaitOnSemaphore and a 60000 timeout.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion

        #region Icustomeraddress

        public short Id { get; set; }
        public short State { get; set; }
        public short City { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string FullName { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string NationalCode { get; set; }
        /// <summary>
        /// A new instance gets a fresh Guid; RemoveAsync and GetAsync key records on this value,
        /// not on Id.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it makes a new name, begins
            // the transaction, and ends it in finally; a caller-supplied name is used as is and
            // left for the caller to end.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(CustomerAddressBusiness)}/{nameof(SaveAsync)}", 60000, token);
                // Cancellation is checked on the token carried by the guard result after the
                // semaphore step, before any transaction is begun.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Normal, nameof(SaveAsync));
                // Set only after the begin step, so if the guard throws or the call returns on
                // cancellation, finally does not end a transaction that was never begun.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerAddress.SaveAsync(this, tryCount, token, tranName), ReturnedState.Normal, nameof(SaveAsync));
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.Normal, nameof(SaveAsync));
            }
            return ret;
        }
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CustomerAddressBusiness> lst, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            string tranContextGuid = null;
            try
            {
                // A null or empty list returns an empty result; tranContextGuid stays null, so
                // finally ends nothing.
                if (lst == null || !lst.Any())
                    return ret;
                if (autoTran)
                {
                    // The whole batch's transaction is begun on the first item's context; later
                    // items still receive this tranName even if their own ContextGuid differs.
                    var firstContextGuid = lst.First().ContextGuid;
                    ret.AddReturnedValue(await ClsCache.GetCache(firstContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Normal, nameof(SaveRangeAsync));
                    tranContextGuid = firstContextGuid;
                }
                foreach (var item in lst)
                {
                    // Checked before each item, so items saved earlier stay in the open
                    // transaction when the loop returns early.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Passing a non-empty tranName makes each item's SaveAsync skip beginning and
                    // ending its own transaction.
                    ret.AddReturnedValue(await item.SaveAsync(token, awaitOnSemaphore, tryCount, tranName), ReturnedState.Normal, nameof(SaveRangeAsync));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran && tranContextGuid != null)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(tranContextGuid, tranName, ret.HasError, true), ReturnedState.Normal, nameof(SaveRangeAsync));
            }
            return ret;
        }
        /// <summary>
        /// Defaults to status true, while DbCountAsync defaults to null, so the two calls can
        /// filter differently.
        /// </summary>
        public static Task<IEnumerable<CustomerAddressBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerAddress.GetAllAsync(status, token, tranName);
        public static Task<Int32> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerAddress.DbCountAsync(status, token, tranName);
        /// <summary>
        /// Unlike SaveAsync, this path takes no semaphore and has no cancellation check of its own
        /// before the repository call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Normal, nameof(RemoveAsync));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerAddress.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.Normal, nameof(RemoveAsync));
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.Normal, nameof(RemoveAsync));
            }
            return ret;
        }
        public static Task<CustomerAddressBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerAddress.GetAsync(guid, token, tranName);

        #endregion
        /// <summary>
        /// Chooses which cache every instance method uses; set by the constructor.
        /// </summary>
        public string ContextGuid { get; set; }
    }
}
