/*
 * Keeps a master record that groups detail lines and derives a result date, a total and a profit
 * from them, and holds the database calls that save and remove it. Details come in through
 * AddItem, which subscribes to their dispose, date and price events. Each of those events, and
 * each assignment of BaseDateM or Sood_Percent, reruns Calc. Calc asks a calculator chosen by
 * RasGiriType for the day count and total profit, then pushes the resulting date onto every
 * detail. Change notifications are raised on the context's shared aggregator instance, and saves
 * from every instance share one static semaphore.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Services;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.RasGiri.Calculator;
using EntityCache.Business.Accounting.RasGiri;

namespace EntityCache.Business
{
    public class RasGiriBusiness : Serializable<RasGiriBusiness>, IRasGiri
    {

        #region Events
        public event Func<object, EventArgs, Task> OnDetsChanged;
        public event Func<object, EventArgs, Task> OnItemDisposed;
        #endregion

        #region Properties
        public Guid Guid
        {
            get; set;
        }
        public DateTime Modified
        {
            get;set;
        } 
        public string Title
        {
            get;private set;
        } = null;
        public string Description
        {
            get; private set;
        } = null;

        /// <summary>
        /// Each read creates the backing list if needed and removes null entries and entries whose
        /// IsDisposed is true from _Items in place, so even a read changes the list.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyCollection<RasGiriDetBusiness> Items
        {
            get
            {
                if (_Items == null)
                {
                    _Items = new List<RasGiriDetBusiness>();
                }
                _Items.RemoveAll(p => p == null || p.IsDisposed);
                return _Items;
            }
        }

        private DateTime baseDateM;
        private DateTime dateM;
        /// <summary>
        /// The setter copies the value into EnherafRasDate of every remaining detail. Calc sets it
        /// to BaseDateM plus the signed day count, so a count of -5 puts it five days before the
        /// base date.
        /// </summary>
        public DateTime DateM
        {
            get
            {
                return dateM;
            }
            private set
            {
                dateM = value;
                if (Items?.Any() == true)
                {
                    foreach (var item in Items)
                    {
                        item.EnherafRasDate = value;
                    }
                }
            }
        }
        public string DateSh
        {
            get
            {
                return dateM.MiladiToShamsi();
            }
        }

        /// <summary>
        /// The value is copied into each detail's EnherafBaseDate before Calc runs, so the details
        /// already measure from the new base date when the calculator reads them.
        /// </summary>
        public DateTime BaseDateM
        {
            get
            {
                return baseDateM;
            }
            set
            {
                baseDateM = value;
                if (Items?.Any() == true)
                {
                    foreach (var item in Items)
                    {
                        item.EnherafBaseDate = value;
                    }
                }
                Calc();
            }
        }
        public string BaseDateSh
        {
            get
            {
                return BaseDateM.MiladiToShamsi();
            }
        }

        public bool Status { get; set; } = true;

        public int DayCount { get; private set; }
        public int RecordCount { get; private set; }
        public decimal Sood_Mounthly { get; private set; }
        public decimal Mounth { get; private set; }
        public decimal Sood_Total { get; private set; }

        private decimal sood_Percent;
        /// <summary>
        /// Any assignment reruns Calc, including the one FactoryAsync makes before the dates are
        /// set.
        /// </summary>
        public decimal Sood_Percent
        {
            get
            {
                return sood_Percent;
            }
            set
            {
                sood_Percent = value;
                Calc();
            }
        }
        public decimal Total_Sum { get; private set; }
        public Guid TafsilGuid { get; set; }
        public Guid SanadGuid { get; set; }
        public SanadSt SanadType { get; set; }
        public string ContextGuid { get; set; }

        public EnRasGiriType RasGiriType { get; set; }

        /// <summary>
        /// Each read builds a new calculator over the raw _Items list, which may be null and is not
        /// pruned here. An unknown RasGiriType throws NotSupportedException, which Calc catches and
        /// logs, leaving every derived value as it was.
        /// </summary>
        [JsonIgnore]
        public IRasGiriBusinesCalculator RasgiriCalculator
        {
            get
            {
                switch (RasGiriType)
                {
                    case EnRasGiriType.Standard:
                        return new EntityCache.Business.Accounting.RasGiri.Calculator.RasGiriStandardCalculator(this.ContextGuid, _Items);
                    case EnRasGiriType.WithOut_Heading_Up:
                        return new EntityCache.Business.Accounting.RasGiri.Calculator.RasGiri_WithOut_Heading_Up_Calculator(this.ContextGuid, _Items);
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public EntityChangeSt ChangeStatus { get; set; }

        private List<RasGiriDetBusiness> _Items;

        /// <summary>
        /// Static, so only one SaveAsync runs at a time across all instances and contexts in the
        /// process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Resolved again on every read. Events are raised on this shared instance, so subscribers
        /// attach there rather than to individual masters.
        /// </summary>
        private RasGiriBusiness EventManager
        {
            get
            {
                return ClsCache.GetCache(ContextGuid).BusinessAggregator.RasGiriBusiness;
            }
        }

        #endregion

        #region Ctors
        public RasGiriBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.Init;
        }
        /// <summary>
        /// The profit percentage comes from the current cashier's settings. Because the BaseDateM
        /// setter runs Calc, the DateM assigned just before it is replaced by BaseDateM plus the
        /// computed day count. Failures are logged and rethrown.
        /// </summary>
        public static async Task<RasGiriBusiness> FactoryAsync(string contextGuid, CancellationToken token = default)
        {
            var ret = new RasGiriBusiness(contextGuid);
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                ret.Sood_Percent = (decimal)cashier.Settings.OtherSettings.Bahre;
                ret.DateM = DateTime.Now;
                ret.BaseDateM = DateTime.Now;
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Null or disposed items throw before anything changes; later failures are only logged, so
        /// the caller cannot tell whether the item was added. Reassigning BaseDateM to its own
        /// value pushes the base date to every detail, the new one included, and runs Calc once;
        /// the explicit call below runs it a second time.
        /// </summary>
        public void AddItem(RasGiriDetBusiness item, CancellationToken token = default)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }
            if (item.IsDisposed)
            {
                throw new ObjectDisposedException(nameof(item));
            }
            try
            {
                if (_Items == null)
                {
                    _Items = new List<RasGiriDetBusiness>();
                }

                _Items.Add(item);
                item.OnDisposed += Item_OnDisposed;
                item.OnDateChanged += Item_OnDateChanged;
                item.OnPriceChanged += Item_OnPriceChanged;
                BaseDateM = baseDateM;

                Calc();

                EventManager?.OnDetsChanged?.RaiseEvent(this, new EventArgs(), token);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Date and price changes both just rerun Calc. The passed values are ignored because Calc
        /// rereads everything from the items.
        /// </summary>
        private Task Item_OnDateChanged(object arg1, DateTime arg2)
        {
            try
            {
                Calc();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            return Task.CompletedTask;
        }

        private Task Item_OnPriceChanged(object arg1, decimal arg2)
        {
            try
            {
                Calc();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// DateM is set before DayCount is made non-negative, so the date follows the signed count
        /// while DayCount, Mounth and Sood_Mounthly use its magnitude. An exception is logged, and
        /// fields already assigned before it keep their new values.
        /// </summary>
        protected void Calc()
        {
            try
            {
                DayCount = this.RasgiriCalculator.CalCulateRasDaysCalculator();
                this.DateM = this.BaseDateM.AddDays(DayCount);
                this.Total_Sum = this.Items?.Sum(q => q.Price) ?? 0M;
                Sood_Total = this.RasgiriCalculator.CalcTotalSoodCalculator(this.Sood_Percent);
                if (this.DayCount < 0)
                {
                    DayCount = DayCount * -1;
                }
                // A count of 45 gives Mounth 1.5 and Sood_Mounthly equal to Sood_Total / 1.5. Any
                // count under 30 gives Mounth 0 and the whole Sood_Total as Sood_Mounthly, which
                // also avoids a division by zero.
                if (DayCount != 0 && DayCount >= 30)
                {
                    this.Mounth = (decimal)this.DayCount / 30;
                    this.Sood_Mounthly = this.Sood_Total / this.Mounth;
                }
                else
                {
                    this.Mounth = 0M;
                    this.Sood_Mounthly = this.Sood_Total;
                }
                // One two-line text, built from DateSh, Total_Sum, Sood_Total and their sum,
                // becomes both Description and Title.
                Description = $"اسناد انتخاب شده معادل یک سند به تاریخ {DateSh} به مبلغ {Total_Sum:N0}" + "\r\n"
                    + $" با سود مشارکت {Sood_Total:N0} برابر {Total_Sum + Sood_Total:N0} میباشد";
                Title = Description;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// The item is removed before recalculating so that the calculator no longer sees it. The
        /// three handlers are then detached and the removal is reported through EventManager.
        /// </summary>
        private Task Item_OnDisposed(object item, EventArgs e)
        {
            try
            {
                _Items?.Remove((RasGiriDetBusiness)item);
                Calc();
                ((RasGiriDetBusiness)item).OnDisposed -= Item_OnDisposed;
                ((RasGiriDetBusiness)item).OnDateChanged -= Item_OnDateChanged;
                ((RasGiriDetBusiness)item).OnPriceChanged -= Item_OnPriceChanged;

                EventManager?.OnItemDisposed?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            return Task.CompletedTask;
        }

        #endregion

        #region Database
        public static Task<RasGiriBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiri.GetAsync(guid, token, tranName);
        }
        public static Task<IEnumerable<RasGiriBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiri.GetAllAsync(status, token, tranName);
        }
        /// <summary>
        /// An empty tranName makes this method open its own transaction under a fresh Guid name and
        /// settle it in finally, passing whether any error was collected. A caller's tranName is
        /// only joined, and settling it is left to the caller. Cancellation seen inside the guard
        /// returns an error before any transaction opens. Exceptions are logged, recorded and
        /// rethrown after finally runs.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(RasGiriBusiness) + "/" + nameof(SaveAsync), token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // This is set for both ownership cases, but the finally check also requires
                    // autoTran, so only a transaction opened here is settled here.
                    transactionHasBeenCreated = true;

                    Modified = DateTime.Now;
                    ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiri
                            .SaveAsync(this, tryCount, token, tranName));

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
        /// Deletes the details by master Guid before the master row, inside one transaction, and
        /// does not take the save semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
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
                            .RemoveAllByMasterGuidAsync(Guid, tryCount, token, tranName));
                // If deleting the details fails, the method returns before the master row is
                // touched; finally still settles its own transaction with the error flag set.
                if (ret.HasError) { return ret; }
                Modified = DateTime.Now; ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiri
                        .RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
                throw;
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


    }

}
