/*
 * Holds one task record with its cashier relations and saves it through the context's cache
 * repository. Relations added through AddDetailCashierRelationListAsync are stamped with this
 * task's Guid, removed by matching cashier and task guids, and disposed along with the task.
 * SaveAsync passes through a static semaphore shared by all instances and opens its own
 * transaction unless a tranName is passed in. It then runs CheckValidationAsync and writes through
 * ITasks. Errors are gathered in a ReturnedSaveFuncInfo rather than thrown, except in
 * GetNextId2Async, which logs and rethrows.
 */
using EntityCache.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global.Tasks;
using PacketParser.Entities.MetaData;
using PacketParser.SignalRCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.EntityChangeSt;
using Calendar = PacketParser.Calendar;

namespace EntityCache.Business.Global.Tasks
{
    public class TaskBusiness : Serializable<TaskBusiness>, ITask
    {
        #region Property

        public Guid Guid { get; set; }
        public Guid CashierGuid { get; set; }
        public DateTime DateM { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Title { get; set; }
        public int StatusId { get; set; }
        public string Description { get; set; }
        public Guid? MasterGuid { get; set; }
        public int Id2 { get; set; }

        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public TaskMetaData MetaData { get; set; }
        public string ContextGuid { get; set; }

        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Backing list, created lazily by either the CashierList getter or the add method,
        /// whichever runs first.
        /// </summary>
        private List<TaskCashierRelationBusiness> _cashierlst;
        public IReadOnlyCollection<TaskCashierRelationBusiness> CashierList
        {
            get
            {
                if (_cashierlst == null)
                {
                    _cashierlst = new List<TaskCashierRelationBusiness>();
                }

                // Each read prunes disposed relations in place, so callers only ever receive live
                // entries.
                _cashierlst.RemoveAll(q => q == null | q.IsDisposed);
                return _cashierlst;
            }
        }

        #endregion Property
        /// <summary>
        /// A new task gets a fresh random Guid, and ChangeStatus starts as Added.
        /// </summary>
        public TaskBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = System.Guid.NewGuid();
            ChangeStatus = Added;
        }

        #region Method

        private bool _isDisposed;

        public Task AddDetailCashierRelationListAsync(TaskCashierRelationBusiness cashier)
        {
            using (new JaegerMonitor())
            {
                if (cashier == null)
                {
                    return Task.CompletedTask;
                }

                try
                {
                    if (_cashierlst == null)
                    {
                        _cashierlst = new List<TaskCashierRelationBusiness>();
                    }

                    // Stamping TaskGuid links the relation to this task; no duplicate check is
                    // made, so the same relation can be added twice.
                    cashier.TaskGuid = Guid;
                    _cashierlst.Add(cashier);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Task.CompletedTask;
            }
        }

        public Task RemoveCashierRelationDetailListAsync(TaskCashierRelationBusiness taskCashier)
        {
            using (new JaegerMonitor())
            {
                if (taskCashier == null)
                {
                    return Task.CompletedTask;
                }

                try
                {
                    // Matching is by the CashierGuid and TaskGuid pair, not by reference, so a
                    // separate instance with the same pair removes the stored one; only the first
                    // match is removed.
                    TaskCashierRelationBusiness ps = _cashierlst?.FirstOrDefault(q => q.CashierGuid == taskCashier.CashierGuid && q.TaskGuid == taskCashier.TaskGuid);
                    if (ps == null) return Task.CompletedTask;
                    _cashierlst.Remove(ps);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Task.CompletedTask;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Returns early once IsDisposed reports true; the flag below is set before the
                // child relations are disposed.
                if (IsDisposed)
                {
                    return;
                }

                _isDisposed = true;
                if (_cashierlst != null)
                {
                    foreach (var _plst in _cashierlst)
                    {
                        _plst?.Dispose();
                    }
                }

                // Base disposal runs after the relations; any exception along the way is logged
                // rather than thrown.
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// One gate shared by every TaskBusiness instance, which SaveAsync takes through
        /// GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore = true,
            string CustomerUserName = "", CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // An empty tranName marks this call as the transaction owner. For example, tranName ""
            // gives autotran true, and a fresh GUID string becomes the name.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Set only after BeginTransactionAsync returns, so if opening the transaction throws,
            // the finally block makes no TransactionDestiny call.
            bool transactionBeenCreate = false;
            try
            {
                using (PacketParser.SemaphoreUtil semaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TaskBusiness/SaveAsync", 6000, token))
                {
                    // A cancelled token ends the call with an error before any transaction is
                    // opened.
                    if (semaphore.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autotran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        transactionBeenCreate = true;
                    }

                    // From here on, the finally block settles an owned transaction. A joined
                    // transaction is left to the caller.
                    // Validation runs inside the transaction. An early return still reaches the
                    // finally block, which passes HasError on.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // The write uses the same tranName, so it joins either the owned transaction
                    // or the caller's.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ITasks.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to ret instead of being rethrown, and ret is still
                // returned below.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs only when this call began its own transaction.
                if (transactionBeenCreate)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks run synchronously, and each failing rule adds its own error. Only a null Title is
        /// rejected, so Title "" with StatusId 0 yields a single error.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Title == null)
                {
                    ret.AddError("عنوان وظیفه را پر کنید.");
                }
                if (StatusId == 0)
                {
                    ret.AddError("وضعیت وظیفه را مشخص کنید.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return Task.FromResult(ret);
        }


        /// <summary>
        /// Delegates to the repository under the given transaction name; unlike the other methods,
        /// a failure here is logged and then rethrown.
        /// </summary>
        public async Task<int> GetNextId2Async(CancellationToken token = default, string tranName = "")
        {
            try
            {
                return await ClsCache.GetCache(ContextGuid).CacheRepository.ITasks.GetNextId2Async(token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion Method
    }
}
