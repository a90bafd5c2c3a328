/*
 * Holds one detail line under a master record: its date, its price, and its day offsets from the
 * master's base and result dates, along with repository-backed get, save and remove calls. The
 * master writes EnherafBaseDate and EnherafRasDate, and each write raises PropertyChanged for the
 * offset derived from that date so that bound views refresh. Disposing raises OnDisposed once,
 * which lets the master drop the line and recalculate. Saves pass through one static semaphore
 * and, when no transaction name is given, open and settle their own transaction.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class RasGiriDetBusiness : PacketParser.Entities.Serializable<RasGiriDetBusiness>, IRasGiriDet, INotifyPropertyChanged
    {
        /// <summary>
        /// Guards Dispose so OnDisposed is raised at most once per instance.
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed { get; set; }
        /// <summary>
        /// Semaphore for database
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        public event Func<object, DateTime, Task> OnBaseDateChanged;
        public event Func<object, DateTime, Task> OnDateChanged;
        public event Func<object, decimal, Task> OnPriceChanged;
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion

        #region Properties
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime DateM { get; set; }


        private DateTime enherafBaseDate;
        /// <summary>
        /// The notification names Enheraf rather than this property, because Enheraf is computed
        /// from this date and has no setter that could raise its own change.
        /// </summary>
        public DateTime EnherafBaseDate { get => enherafBaseDate; internal set { enherafBaseDate = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Enheraf"));  } }


        private DateTime enherafRasDate;
        /// <summary>
        /// Raises the change for EnherafAsRas, which is computed from this date.
        /// </summary>
        public DateTime EnherafRasDate { get => enherafRasDate; internal set { enherafRasDate = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("EnherafAsRas")); } }
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public decimal Price { get; set; }
        /// <summary>
        /// Counts whole days from EnherafBaseDate to DateM, truncated toward zero by the int cast:
        /// 36 hours after gives 1, and 36 hours before gives -1. Because the cast is checked, a
        /// span beyond int range throws OverflowException instead of wrapping.
        /// </summary>
        public decimal Enheraf => checked((int)DateM.Subtract(EnherafBaseDate).TotalDays);
        /// <summary>
        /// Applies the same rule as Enheraf, measured from EnherafRasDate.
        /// </summary>
        public decimal EnherafAsRas => checked((int)DateM.Subtract(EnherafRasDate).TotalDays);
        public decimal EnherafForCalculation { get; internal set; }
        public decimal EnherafForCalculationRas { get; internal set; }
        public string Description { get; set; }
        public string ContextGuid { get; set; }
        public bool Status { get; set; } = true;
        #endregion

        #region Ctor
        public RasGiriDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public RasGiriDetBusiness(string contextGuid, DateTime enherafBaseDate) : this(contextGuid)
        {
            // This goes through the setter, but no handler can be attached yet, so its
            // notification reaches no subscriber.
            EnherafBaseDate = enherafBaseDate;
        }
        #endregion

        #region SharedUsedFunctions
        public static async Task<RasGiriDetBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => (await ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAsync(guid, token, tranName));
        public static async Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
           => await ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAllByMasterGuidAsync(masterGuid, token, tranName);
        public static async Task<IEnumerable<RasGiriDetBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
          => await ClsCache.GetCache(contextGuid).CacheRepository.IRasGiriDet.GetAllAsync(status, token, tranName);

        /// <summary>
        /// Save the instance
        /// </summary>
        /// <param name="token"></param>
        /// <param name="awaitOnSemaphore"></param>
        /// <param name="tryCount"></param>
        /// <param name="tranName">
        /// <para>If it's null or empty, a new transaction will be created automatically</para>
        /// <para>You can assing tranName manulay to handle by yourself outside the method</para>
        /// </param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // With an empty tranName the save opens its own transaction under a fresh Guid name
            // and settles it in finally according to the collected errors. With a given name it
            // only joins that transaction. Exceptions are logged, recorded and rethrown after
            // finally runs.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "RasGiriDetBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // This is set in both cases, but finally also requires autoTran, so a caller's
                    // transaction is never settled here.
                    transactionHasBeenCreated = true;
                    Modified = DateTime.Now;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiriDet.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
                throw;
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        /// <summary>
        /// Save the list
        /// </summary>
        /// <param name="tranName">
        /// <para>If it's null or empty, each item creates its own transaction</para>
        /// </param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<RasGiriDetBusiness> lst, short tryCount = 10, string tranName = null)
        {
            // Saves the items of lst only, never this instance, and each item waits on the shared
            // semaphore in turn. Cancellation is checked before each item, so items already saved
            // stay saved; without a tranName each of them is already committed. Exceptions,
            // including those rethrown by an item's SaveAsync, are logged and folded into the
            // result instead of propagating.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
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
                    ret.AddReturnedValue(await item.SaveAsync(token: token, awaitOnSemaphore: true, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }
        /// <summary>
        /// Remove all registers that have a specific id
        /// </summary>
        /// <param name="masterGuid"></param>
        /// <param name="tryCount"></param>
        /// <param name="token"></param>
        /// <param name="tranName">
        /// <para>If it's null or empty, a new transaction will be created automatically</para>
        /// <para>You can assing tranName manulay to handle by yourself outside the method</para>
        /// </param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount = 10, CancellationToken token = default, string tranName = null)
        {
            // Reaches the cache through this instance's ContextGuid but removes rows by the given
            // masterGuid. Unlike SaveAsync, an exception is logged into the result rather than
            // rethrown, and an own transaction is then settled in finally with the error flag set.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiriDet.RemoveAllByMasterGuidAsync(
                     masterGuid: masterGuid,
                    tryCount: tryCount,
                    token: token,
                    tranName: tranName));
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
        /// <summary>
        /// The flag is set before OnDisposed is raised, so a handler that disposes the item again
        /// returns at once. The master's Item_OnDisposed handler drops the line from its list. Any
        /// failure, including one from a handler, is logged and not thrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

                if (OnDisposed != null)
                {
                    OnDisposed.RaiseEvent(this, new EventArgs());
                }
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
    }
}
