/*
 * Holds one detail row that belongs to a master record through MasterGuid, with a date, price,
 * description and status, and derives day counts from its dates. Reads go through static methods
 * that look up the cache for a context guid and hand off to its IRasGiriDet repository. Writes go
 * through instance methods that save or remove through the same repository. Saves queue on one
 * static semaphore, and when no transaction name is given they open their own transaction and
 * settle it in a finally block according to whether errors were collected. Dispose runs its work
 * once and raises OnDisposed before the base cleanup.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using EntityCache.Core;
using System.Reflection.Emit;
using PacketParser.BusinessLayer;
using PacketParser;
using Newtonsoft.Json;
using System.ComponentModel;

namespace EntityCache.Business
{
    public class RasGiriDetBusiness : Serializable<RasGiriDetBusiness>, IRasGiriDet, INotifyPropertyChanged, IHasContext
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event Func<object, DateTime, Task> OnBaseDateChanged;
        public event Func<object, DateTime, Task> OnDateChanged;
        public event Func<object, decimal, Task> OnPriceChanged;
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion

        #region Properties
        private bool _isDisposed = false;
        public bool IsDisposed
        {
            get;set;
        }
        public Guid Guid
        {
            get;set;
        }
        public DateTime Modified
        {
            get;set;
        }
        public Guid MasterGuid
        {
            get;set;
        }

        public DateTime DateM
        {
            get;set;
        }


        private DateTime enherafBaseDate;
        public DateTime EnherafBaseDate
        {
            get
            {
                return enherafBaseDate;
            }
            internal set
            {
                enherafBaseDate = value;
                // Enheraf is computed from this date, so the notification names Enheraf rather
                // than this property, letting bound views refresh the derived count.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Enheraf"));
            }
        }

        private DateTime enherafRasDate;
        public DateTime EnherafRasDate
        {
            get
            {
                return enherafRasDate;
            }
            internal set
            {
                enherafRasDate = value;
                // Names EnherafAsRas, the count derived from this date.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("EnherafAsRas"));
            }
        }

        public string DateSh
        {
            get
            {
                return DateM.MiladiToCalture();
            }
        }
        public decimal Price
        {
            get;set;
        }
        public decimal Enheraf
        {
            get
            {
                // Whole days from EnherafBaseDate to DateM. The int cast truncates toward zero, so
                // 8.75 days becomes 8 and -2.5 days becomes -2.
                return (decimal)(int)DateM.Subtract(EnherafBaseDate).TotalDays;
            }
        }
        // Derived from the dates, so a value given through the interface is not kept.
        decimal IRasGiriDet.Enheraf { get => Enheraf; set { } }
        public decimal EnherafAsRas
        {
            get
            {
                // Same truncated day count, measured from EnherafRasDate instead.
                return (decimal)(int)DateM.Subtract(EnherafRasDate).TotalDays;
            }
        }

        public decimal EnherafForCalculation { get; internal set; }
        public decimal EnherafForCalculationRas { get; internal set; }


        public string Description { get;set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }

        /// <summary>
        /// Static with a count of one, so it is shared by every instance and every context, and
        /// saves that wait on it run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region Ctors
        public RasGiriDetBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }
        public RasGiriDetBusiness(string contextGuid, DateTime enherafBaseDate) : this(contextGuid)
        {
            // Goes through the internal setter, so PropertyChanged is raised, but no handler can
            // be attached yet at this point.
            EnherafBaseDate = enherafBaseDate;
        }
        #endregion


        #region Database


        public static Task<RasGiriDetBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Each call looks up the cache for the given context guid, so these static reads need
            // no instance.
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAsync(guid, token, tranName);
        }
        public static Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAllByMasterGuidAsync(masterGuid, token, tranName);
        }
        public static Task<IEnumerable<RasGiriDetBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAllAsync(status, token, tranName);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty or null name means this call owns the transaction: it makes a fresh name,
            // begins the transaction and settles it in finally. A given name joins the caller's
            // transaction and leaves it open.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            // Stays false if cancellation or a failure comes before the transaction step, so
            // finally does not settle a transaction that was never begun.
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(RasGiriDetBusiness) + "/" + nameof(SaveAsync), token: token))
                {
                    // Checked after the guard is acquired, so a save cancelled while waiting
                    // returns a cancellation error without touching the database.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    transactionHasBeenCreated = true;
                    
                    // Stamped with local time just before the repository save, so the stored row
                    // carries the time of this save attempt.
                    Modified = DateTime.Now;
                    ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiriDet
                            .SaveAsync(this, tryCount, token, tranName));

                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
                // After logging and recording, the exception is rethrown. The finally block still
                // runs first and settles an owned transaction with the error present in ret.
                throw;
            }
            finally
            {
                // Both conditions are needed: a caller-supplied transaction is not settled here,
                // and neither is one that was never begun.
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;

        }

        /// <summary>
        /// Saves the items one after another, each through its own SaveAsync and so through the
        /// shared semaphore; this instance itself is not saved. With a null tranName each item gets
        /// its own transaction, so earlier items stay saved if a later one fails. With a name, they
        /// all join the caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<RasGiriDetBusiness> lst, short tryCount = 10, string tranName = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no errors.
                if (lst == null || !lst.Any())
                {
                    return ret;
                }

                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                } 
            }
            catch ( Exception exc)
            {
                // Because SaveAsync rethrows, the first failing item ends the loop here. Later
                // items are not attempted, and the exception is returned in ret rather than
                // thrown.
                Log.Error(exc, "");
                ret.AddReturnedValue( exc);
            }
            return ret;
        }

        /// <summary>
        /// Unlike SaveAsync, this does not take the semaphore and does not rethrow. Failures are
        /// logged and returned in ret, and an owned transaction is settled with that error state.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount = 10, CancellationToken token = default, string tranName = null)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiriDet
                            .RemoveAllByMasterGuidAsync(masterGuid, tryCount, token, tranName));
            }

            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }


        #endregion

        public override void Dispose()
        {
            Dispose(true);
        }
        public override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated calls return early, so OnDisposed is raised and base cleanup runs
                // at most once per instance.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                // Handlers run before base.Dispose. If raising throws, the exception is logged and
                // swallowed, and base.Dispose is skipped.
                OnDisposed?.RaiseEvent(this, new EventArgs());
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
    }
}
