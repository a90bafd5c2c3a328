/*
 * Keeps a master record that groups detail rows (RasGiriDetBusiness), each with a date and a
 * price, and derives from them a day count, a due date, a total, a profit figure and a text
 * summary. Calc reruns whenever BaseDateM or Sood_Percent is set, an item is added, or an item
 * raises its date, price or disposal event. Calc asks a calculator chosen by RasGiriType for the
 * days and the profit, then pushes the resulting dates down to every live item. Change notices are
 * raised through the RasGiriBusiness held in the context's cache, not through this instance's own
 * events. Saving and removal go through the context's cache repository inside a transaction that
 * this class begins and ends itself when no transaction name is passed. Two static builders
 * assemble an unsaved instance from ledger rows.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.RasGiri;
using EntityCache.Business.Accounting.RasGiri.Calculator;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class RasGiriBusiness : Serializable<RasGiriBusiness>, IRasGiri, IHasContext
    {
        /// <summary>
        /// Static, so its single permit is shared by every instance and every context, and only one
        /// SaveAsync in the process holds it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);
        /// <summary>
        /// Writing these backing fields directly skips the push to items that the property setters
        /// perform.
        /// </summary>
        private DateTime baseDateM;
        private DateTime dateM;
        private decimal sood_Percent;
        /// <summary>
        /// Created on first need by Items or AddItem. It can hold null or disposed entries until
        /// Items is next read, and it is handed unpruned to the calculator.
        /// </summary>
        private List<RasGiriDetBusiness> _Items;

        /// <summary>
        /// Raised on the context's cached instance after an item is added, with this instance as
        /// sender.
        /// </summary>
        public event Func<object, EventArgs, Task> OnDetsChanged;
        /// <summary>
        /// Raised on the context's cached instance after a tracked item disposes, with this
        /// instance as sender.
        /// </summary>
        public event Func<object, EventArgs, Task> OnItemDisposed;

        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Kept out of JSON. Detail rows are tied to the master by MasterGuid and are deleted by
        /// that Guid in RemoveAsync.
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
                // Each read prunes the backing list in place, so reading has a side effect and
                // returns the live list itself.
                _Items.RemoveAll(p => p == null || p.IsDisposed);
                return _Items;
            }
        }

        #region GroupBox Info
        /// <summary>
        /// Writing this also sets EnherafRasDate on every live item. Calc overwrites it with
        /// BaseDateM plus DayCount, so a value set from outside lasts only until the next
        /// recalculation.
        /// </summary>
        public DateTime DateM
        {
            get => dateM;
            set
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
        public string DateSh => Calendar.MiladiToShamsi(dateM);
        /// <summary>
        /// Writing this copies the value to each item's EnherafBaseDate before Calc runs, so the
        /// calculator sees the new base date on every item.
        /// </summary>
        public DateTime BaseDateM
        {
            get => baseDateM;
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
        public string BaseDateSh => Calendar.MiladiToShamsi(BaseDateM);
        public int DayCount { get; set; }
        public int RecordCount { get; set; }
        public decimal Sood_Mounthly { get; set; }
        /// <summary>
        /// Set only by Calc.
        /// </summary>
        public decimal Mounth { get; private set; }
        public decimal Sood_Total { get; set; }
        /// <summary>
        /// The setter reruns Calc, so setting the rate immediately recomputes the figures for
        /// whatever items already exist.
        /// </summary>
        public decimal Sood_Percent
        {
            get => sood_Percent; set
            {
                sood_Percent = value;
                Calc();
            }
        }
        public decimal Total_Sum { get; set; }
        #endregion

        #region Creator , GardeshHesandGuid
        public Guid TafsilGuid { get; set; }
        public Guid SanadGuid { get; set; }
        public SanadSt SanadType { get; set; }
        public string ContextGuid { get; set; }
        #endregion

        public EnRasGiriType RasGiriType { get; set; }
        /// <summary>
        /// A new calculator is built on every read, and Calc reads it twice. It receives the
        /// backing list, which stays null until Items or AddItem creates it. Any other RasGiriType
        /// throws NotSupportedException, which Calc catches and logs.
        /// </summary>
        public IRasGiriBusinesCalculator RasgiriCalculator
        {
            get
            {
                switch (RasGiriType)
                {
                    case EnRasGiriType.Standard:
                        return new RasGiriStandardCalculator(ContextGuid, _Items);
                    case EnRasGiriType.WithHeadingInfo:
                        return new RasGiri_With_Heading_Up_Calculator(ContextGuid, _Items);
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public EntityChangeSt ChangeStatus { get; set; }

        //احتمال دارد در جایی ای مدیریت ایونت آبجکت نال شود
        private RasGiriBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.RasGiriBusiness;

        /// <summary>
        /// Only marks the instance as New. Dates, rate and Guid stay at their defaults until
        /// FactoryAsync or the caller sets them.
        /// </summary>
        public RasGiriBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }
        /// <summary>
        /// Takes the rate from the current cashier's Bahre setting and sets both dates to now. Each
        /// of these setters runs Calc. Any failure is logged and rethrown.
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
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// A null or disposed item throws before anything changes. Later failures are logged and
        /// swallowed, so the item can remain in the list and subscribed even if the call stops
        /// partway.
        /// </summary>
        public void AddItem(RasGiriDetBusiness item, CancellationToken token = default)
        {
            if (item == null) { throw new ArgumentNullException(); }
            if (item.IsDisposed) { throw new ObjectDisposedException(nameof(item)); }
            try
            {
                _Items ??= new List<RasGiriDetBusiness>();

                _Items.Add(item);
                item.OnDisposed += Item_OnDisposed;
                item.OnDateChanged += Item_OnDateChanged;
                item.OnPriceChanged += Item_OnPriceChanged;

                // The self-assignment goes through the setter, copying the current base date onto
                // every item, the new one included, and recalculating. The Calc call after it then
                // runs once more.
                BaseDateM = baseDateM;
                Calc();
                // The notice goes to the context's shared instance, with this instance as sender.
                // It is skipped when that instance or its handler list is null.
                if (EventManager?.OnDetsChanged != null)
                {
                    PacketParser.Utilities.RaiseEvent(EventManager.OnDetsChanged, this, new EventArgs(), token, 60);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A date change on any item only triggers a recalculation. Errors are logged and the
        /// handler still completes.
        /// </summary>
        private Task Item_OnDateChanged(object arg1, DateTime arg2)
        {
            try
            {
                Calc();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Same as the date handler, but for price changes.
        /// </summary>
        private Task Item_OnPriceChanged(object arg1, decimal arg2)
        {
            try
            {
                Calc();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        protected void Calc()
        {
            try
            {
                // The signed day count sets DateM before its sign is dropped further down, so the
                // due date can fall before BaseDateM.
                DayCount = RasgiriCalculator.CalCulateRasDaysCalculator();
                DateM = BaseDateM.AddDays(DayCount);

                // Sums the live items' prices, which may be negative. For example, rows of 500 and
                // -200 give 300.
                Total_Sum = Items?.Sum(q => q.Price) ?? 0;
                Sood_Total = RasgiriCalculator.CalcTotalSoodCalculator(Sood_Percent);

                // From here on, DayCount holds a magnitude only.
                if (DayCount < 0)
                {
                    DayCount = DayCount * -1;
                }
                // For example, 45 days gives Mounth = 1.5 and Sood_Mounthly = Sood_Total / 1.5.
                // Anything under 30, including zero, leaves Mounth at 0 and reports the whole
                // profit as the monthly profit.
                if (DayCount != 0 && DayCount >= 30)
                {
                    Mounth = (decimal)DayCount / 30;
                    Sood_Mounthly = Sood_Total / Mounth;
                }
                else
                {
                    Mounth = 0;
                    Sood_Mounthly = Sood_Total;
                }
                // The summary states the date, the total, the profit, and the total plus the
                // profit. Title is overwritten with the same text on every run.
                Description = $"اسناد انتخاب شده معادل یک سند به تاریخ {DateSh} به مبلغ {Total_Sum:N0}\r\n با سود مشارکت {Sood_Total:N0} برابر {Total_Sum + Sood_Total:N0} میباشد";
                Title = Description;
            }
            catch (Exception ex)
            {
                // Fields set before the failing step keep their new values, and later ones keep
                // their old values.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The item is removed and the figures recalculated before the handlers are detached. The
        /// notice then goes to the context's shared instance, as in AddItem, without a cancellation
        /// token.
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
                if (EventManager?.OnItemDisposed != null)
                {
                    PacketParser.Utilities.RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs(), default, 60);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        public static Task<RasGiriBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Reads through the context's cache repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.IRasGiri.GetAsync(guid, token, tranName);
        }
        public static Task<IEnumerable<RasGiriBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            // The cast reaches the generic repository's listing, filtered by status. The default
            // of true returns active records.
            return ((IRepository<RasGiriBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IRasGiri).GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// With no tranName, a transaction named by a new Guid is begun here and settled in the
        /// finally block. With a tranName, the caller owns the transaction. Exceptions are logged
        /// and recorded in the result, any transaction this call started is settled, and then the
        /// exception is rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "RasGiriBusiness/SaveAsync", 60000, token))
                {
                    // A cancelled guard token returns an error result before any transaction
                    // begins, so the finally block has nothing to end.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // This is set even when the caller supplied the transaction, because the
                    // finally block also checks autoTran.
                    transactionHasBeenCreated = true;
                    // Modified is stamped inside the lock, just before the repository write.
                    Modified = DateTime.Now;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiri.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
                throw;
            }
            finally
            {
                // The transaction is only ended when this method started it. The error state of
                // the result, which a thrown exception also sets, decides its outcome.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        /// <summary>
        /// Deletes the detail rows by this Guid before deleting the master row, in one transaction.
        /// Unlike SaveAsync it takes no semaphore, and its finally block settles an auto-started
        /// transaction whenever autoTran is set.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiriDet.RemoveAllByMasterGuidAsync(this.Guid, tryCount, token, tranName));
                // The early return still runs the finally block, where HasError is passed as true
                // and the master row stays untouched.
                if (ret.HasError)
                {
                    return ret;
                }
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IRasGiri.RemoveAsync(this.Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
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

        //این زیرت راننده گزارش گیری میباشد که گردش حساب و گردش تفصیل میتواند به صورت گروهی و چند تاپی به عنوان رس گیری سندهای مستقل ایجاد گردند
        //این متد یک آبجکت را از چند تا گردش حساب ایجاد میکند و در اختیار قسمت رس گیری برای چاپ قرار میدهد
        public static Task<RasGiriBusiness> GenerateRasGiriFromGardeshHesabAsync(string contextGuid,List < GardeshHesabBusiness > lstgardeshHesab)
        {
            try
            {
                // The new master gets a fresh Guid, and every detail records it as MasterGuid. The
                // rate stays at its default, and nothing is saved.
                var RasgiriBsns = new RasGiriBusiness(contextGuid);
                RasgiriBsns.Guid = Guid.NewGuid();
                RasgiriBsns.Status = true;
                // The base date is fixed to now before any item arrives, so each AddItem
                // recalculates against it.
                RasgiriBsns.BaseDateM = DateTime.Now;

                var IsChekedCounter = false;
                foreach (var item in lstgardeshHesab)
                {
                    // Checked rows are used first. A row with both Debit and Credit at zero or
                    // below is skipped. Price is Debit minus Credit, so a debit of 500 gives 500
                    // and a credit of 200 alone gives -200.
                    if (item.Ischecked == true)
                    {
                        if (!(item.Debit <= 0 && item.Credit <= 0))
                        {
                            RasGiriDetBusiness rasGiriDetBusiness = new RasGiriDetBusiness(contextGuid)
                            {
                                DateM = item.Date,
                                Price = item.Debit - item.Credit,
                                Description = item.AutoDescriptionShort,
                                Guid = Guid.NewGuid(),
                                MasterGuid = RasgiriBsns.Guid
                            };
                            IsChekedCounter = true;
                            // Rows of the Moaser and SemiMoaser types use DateMoaser instead of
                            // Date.
                            if ((Document)item.AsType == Document.Moaser || (Document)item.AsType == Document.SemiMoaser)
                            {
                                rasGiriDetBusiness.DateM = item.DateMoaser;
                            }
                            RasgiriBsns.AddItem(rasGiriDetBusiness);
                        }
                    }
                }
                // When no checked row produced a detail, including when every checked row lacked a
                // positive amount, all rows are used instead, described by DescForDisplay rather
                // than AutoDescriptionShort.
                if (IsChekedCounter == false)
                {
                    foreach (var item in lstgardeshHesab)
                    {
                        if (!(item.Debit <= 0 && item.Credit <= 0))
                        {
                            RasGiriDetBusiness rasGiriDetBusiness = new RasGiriDetBusiness(contextGuid)
                            {
                                DateM = item.Date,
                                Price = item.Debit - item.Credit,
                                Description = item.DescForDisplay,
                                Guid = Guid.NewGuid(),
                                MasterGuid = RasgiriBsns.Guid
                            };
                            IsChekedCounter = true;
                            if ((Document)item.AsType == Document.Moaser || (Document)item.AsType == Document.SemiMoaser)
                            {
                                rasGiriDetBusiness.DateM = item.DateMoaser;
                            }
                            RasgiriBsns.AddItem(rasGiriDetBusiness);
                        }
                    }

                }
                // All the work runs synchronously, and the result is only wrapped in a completed
                // task.
                return Task.FromResult(RasgiriBsns);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

        public static Task<RasGiriBusiness> GenerateRasGiriFromGardeshTafsilAsync(string contextGuid, List<GardeshTafsilBusiness> lstTafsilbind)
        {
            try
            {

                // Unlike the account version, every detail here takes DateMoaser, and the base
                // date is first set only after the first item is added.
                var RasgiriBsns = new RasGiriBusiness(contextGuid);
                RasgiriBsns.Guid = Guid.NewGuid();
                RasgiriBsns.Status = true;

                var IsChekedCounter = false;
                foreach (var item in lstTafsilbind)
                
                {
                    if (item.IsChecked == true)
                    {
                        if (!(item.Debit <= 0 && item.Credit <= 0))
                        {
                            RasGiriDetBusiness rasGiriDetBusiness = new RasGiriDetBusiness(contextGuid)
                            {
                                DateM = item.DateMoaser,
                                Price = item.Debit - item.Credit,
                                Description = string.IsNullOrEmpty(item.Description)? item.DescForDisplay:item.Description,
                                Guid = Guid.NewGuid(),
                                MasterGuid = RasgiriBsns.Guid
                            };
                            IsChekedCounter = true;
                            RasgiriBsns.AddItem(rasGiriDetBusiness);
                            // Resetting the base date to now after each addition pushes it to all
                            // items and recalculates once more.
                            RasgiriBsns.BaseDateM = DateTime.Now;
                        }
                    }
                }
                // Falls back to all rows when no checked row qualified, as in the account version.
                // The description prefers the row's own Description and uses DescForDisplay when
                // it is empty.
                if (IsChekedCounter == false)
                {

                    foreach (var item in lstTafsilbind)

                    {

                        if (!(item.Debit <= 0 && item.Credit <= 0))
                        {
                            RasGiriDetBusiness rasGiriDetBusiness = new RasGiriDetBusiness(contextGuid)
                            {
                                DateM = item.DateMoaser,
                                Price = item.Debit - item.Credit,
                                Description = string.IsNullOrEmpty(item.Description) ? item.DescForDisplay : item.Description,
                                Guid = Guid.NewGuid(),
                                MasterGuid = RasgiriBsns.Guid
                            };
                            IsChekedCounter = true;
                            RasgiriBsns.AddItem(rasGiriDetBusiness);
                            RasgiriBsns.BaseDateM = DateTime.Now;

                        }
                    }

                }


                // Like the account version, this returns an already completed task.
                return Task.FromResult(RasgiriBsns);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }



        }




    }
}
