/*
 * Holds one call-log record and stores it through the cache repository of its context. The phone
 * number setters keep values to at most 15 characters. They first rewrite longer input through
 * WebTafsilNumbers and throw if the result is still too long. SaveAsync runs saves one at a time
 * behind a static semaphore and opens its own transaction when no name is given. It then stamps
 * Modified, writes the record, raises OnSave on the aggregator's shared instance, and hands the
 * outcome to ClsCache.TransactionDestiny. The static readers go straight to the repository, and
 * GetCountCallCashierAsync loads every log and counts them by day, week, month and number.
 */
using EntityCache.Business.Crm.Report;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Crm.Calling
{
    /// <summary>
    /// Each instance is bound to one cache context through ContextGuid, which every repository call
    /// and EventManager use to look up ClsCache.
    /// </summary>
    public class CallingLogDetailBusiness : PacketParser.Entities.Interfaces.Accounting.Crm.ICallingLogDetail, IHasMasterGuid, IHasContext
    {
        #region Business Method

        /// <summary>
        /// Handlers attach to the aggregator's instance returned by EventManager, because SaveAsync
        /// raises the event there rather than on the saved object.
        /// </summary>
        public event Func<object, EventArgs, Task> OnSave;

        #endregion

        #region Property
        public string ContextGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid? CashierGuid { get; set; }

        Guid? _ticketGuid;
        public Guid? TicketGuid
        {
            get => _ticketGuid;
            // Guid.Empty is stored as null, so HasValue alone tells whether a ticket is linked.
            set => _ticketGuid = value == Guid.Empty ? null : value;
        }

        public string PickUpDateSh => Calendar.MiladiToShamsi(PickUpDateM);

        public string PickUpTime => PickUpDateM?.ToLongTimeString();

        public DateTime? HangUpDateM { get; set; }
        public DateTime? PickUpDateM { get; set; }

        public DateTime DateInsert { get; set; }

        public DateTime Modified { get; set; }

        public string HangUpDateSh => Calendar.MiladiToShamsi(HangUpDateM);

        public string HangUpDateTime => HangUpDateM?.ToLongTimeString();

        /// <summary>
        /// Shows only the time of day of the last save stamp, not its date.
        /// </summary>
        public string ModifiedSh => Modified.ToLongTimeString();

        private EnumNotification status;
        public EnumNotification Status
        {
            get => status;
            set
            {
                status = value;
            }
        }

        public string StatusForDisplay => PacketParser.Utilities.GetDisplay(Status);

        public string Uuid { get; set; }
        public string LinkedId { get; set; }

        string callFrom_Number;
        public string CallFrom_Number
        {
            get => callFrom_Number;
            set
            {
                // A value over 15 characters is replaced by the text of
                // WebTafsilNumbers.CalcedNumber. For example, a 20-character input is kept if that
                // text has 15 characters or fewer, and otherwise the second check throws. Null,
                // empty and short values are stored unchanged.
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                {
                    WebTafsilNumbers webTafsilNumbers = new WebTafsilNumbers(value);
                    value = webTafsilNumbers.CalcedNumber.ToString();
                }
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    throw new ArgumentOutOfRangeException($"value({value}) is not valid for CallFrom_Number max len is 15 characters");

                callFrom_Number = value;
            }
        }
        public string CallFrom_Name { get; set; }

        string callTo_Number;
        public string CallTo_Number
        {
            get => callTo_Number;
            set
            {
                // Same 15-character rule as CallFrom_Number.
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                {
                    WebTafsilNumbers webTafsilNumbers = new WebTafsilNumbers(value);
                    value = webTafsilNumbers.CalcedNumber.ToString();
                }
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    throw new ArgumentOutOfRangeException($"value({value}) is not valid for callTo_Number max len is 15 characters");

                callTo_Number = value;
            }
        }

        /// <summary>
        /// HangUp minus PickUp, so a pickup at 10:00:00 and a hang-up at 10:02:30 give 00:02:30. If
        /// either time is missing, the result is null.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (PickUpDateM.HasValue && HangUpDateM.HasValue)
                    return HangUpDateM.Value.Subtract(PickUpDateM.Value);

                return null;
            }
        }

        public string CallTo_Name { get; set; }
        public string Description { get; set; }
        public short Rings { get; set; }
        public int Version { get; set; }
        public bool IsChecked { get; set; }

        #endregion

        #region Extended Property
        /// <summary>
        /// Looks up the context's shared instance on every access, so OnSave handlers registered
        /// there see saves made from any instance in that context.
        /// </summary>
        public CallingLogDetailBusiness EventManager => ClsCache.GetCache(ContextGuid)
            .BusinessAggregator.CallingLogDetailBusiness;
        #endregion

        #region Ctor
        public CallingLogDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Method
        /// <summary>
        /// An initial count of 1 lets only one SaveAsync, across all contexts, hold the guard at a
        /// time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphor = new SemaphoreSlim(1, 50);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            #region Transaction Start

            // An empty tranName means this call owns the transaction: it opens one under a fresh
            // Guid name and settles it in finally. A supplied name joins the caller's transaction
            // and leaves settling it to the caller.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            bool transationHasBeenCreate = false;

            #endregion
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphor, true, "CallingLogDetailBusiness/SaveAsync", 60000, token);
                token = dis.Token;
                if (token.IsCancellationRequested)
                {
                    res.AddErrorTokenIsCancelled();
                }

                #region Transaction Start
                if (autotran)
                {
                    //شروع تراکنش و ثبت نام آن
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // This is set even when no transaction was opened here. Because finally also
                // requires autotran, only an owned transaction is settled, including one whose
                // BeginTransactionAsync reported an error.
                transationHasBeenCreate = true;
                #endregion

                // Returning here still runs finally, so a failed or cancelled start reaches
                // TransactionDestiny with hasError true.
                if (res.HasError) return res;

                #region بروزرسانی جدولهای پایه
                // Stamped before the write, so the stored row carries this save's time.
                Modified = DateTime.Now;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLogDetail.SaveAsync(this, 1, token, tranName));

                #endregion
                // Runs whenever the repository call returns without throwing, even if it added an
                // error to res.
                if (EventManager != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnSave, this, new EventArgs(), default, 60);

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without logging, while other exceptions
                // are logged first.
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                #region Transaction Destiny
                // res.HasError decides how the transaction is settled, and the result of settling
                // it is merged into the same res.
                if (autotran && transationHasBeenCreate)
                {
                    res.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
                }
                #endregion
            }
            return res;
        }

        /// <summary>
        /// Fetches one record by Uuid from the context's cache repository, without the semaphore or
        /// transaction that SaveAsync uses.
        /// </summary>
        public static Task<CallingLogDetailBusiness> GetAsync(
            string contextGuid
            , string uuid
            , CancellationToken token = default
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLogDetail.GetAsync(uuid, token, tranName);
        }

        public static Task<IEnumerable<CallingLogDetailBusiness>> GetAllAsync(
            string contextGuid
            , CallingLogDetailFilter filter
            , CancellationToken token = default
            , string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLogDetail.GetAllAsync(filter, token, tranName);
        }

        public static async Task<CallingLogDetailCountReport> GetCountCallCashierAsync(
            string contextGuid
            , Guid? cashierGuid
            , List<string> numbers
            , CancellationToken token = default
            , string tranName = "")
        {
            try
            {
                // Loads every log of the context with an empty filter and counts in memory.
                var callingLogsList =
                    await GetAllAsync(contextGuid, new CallingLogDetailFilter(), token, tranName);

                var numberCountCall = 0;
                // Counted before the cashier filter below, so it covers all cashiers. A log
                // matching on both its from and to numbers is counted once.
                if (numbers?.Any() ?? false)
                    numberCountCall = callingLogsList?.Where(q => numbers.Contains(q.CallFrom_Number) || numbers.Contains(q.CallTo_Number)).Count() ?? 0;

                // Null and Guid.Empty both mean no cashier filter.
                if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    callingLogsList = callingLogsList?.Where(q => q.CashierGuid == cashierGuid.Value).ToList();

                // Today spans midnight to 23:59:59 of the current day, so a log inserted yesterday
                // at 23:00 is excluded.
                var todayCount = callingLogsList?.Where(q => q.DateInsert >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)
                                              && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))
                                              .Count() ?? 0;

                // The week window starts at Calendar.OneWeekAgo() and ends at the end of today.
                var weekCount = callingLogsList?.Where(q => q.DateInsert >= Calendar.OneWeekAgo()
                                              && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))
                                              .Count() ?? 0;

                // The month window starts on the first day of the current calendar month; on the
                // 15th it covers the 1st through the 15th.
                var monthCount = callingLogsList?.Where(q => q.DateInsert >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1)
                                               && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))
                                              .Count() ?? 0;

                // ListCount reflects the optional cashier filter, while CallNumberCountCall does
                // not.
                return new CallingLogDetailCountReport
                {
                    TodayCount = todayCount,
                    WeekCount = weekCount,
                    MonthCount = monthCount,
                    ListCount = callingLogsList.Count(),
                    CallNumberCountCall = numberCountCall,
                };
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Logs and rethrows, so callers get the original exception rather than an empty
                // report.
                throw;
            }
        }
        #endregion

    }
}
