/*
 * Represents one logged phone call: who called whom, when it was picked up and hung up, and an
 * optional cashier and ticket link. Display properties are computed from the stored dates and
 * status each time they are read. Phone-number setters reduce long values and reject anything
 * still longer than 15 characters. SaveAsync writes the record while holding a static semaphore,
 * opening and closing its own transaction when the caller gives none. The static methods read from
 * the cache repository for a context, and GetCountCallCashierAsync builds day, week and month
 * counts in memory from the full list.
 */
using EntityCache.Business.Crm.Report;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Business.Crm.Calling
{
    public class CallingLogDetailBusiness : ICallingLogDetail
    {
       public event Func<object, EventArgs, Task> OnSave;
        public string ContextGuid { get; set; }


        public Guid MasterGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        private Guid? _ticketGuid;


        /// <summary>
        /// Guid.Empty is stored as null, so readers see either a real ticket id or null and never
        /// the empty Guid. For example, setting Guid.Empty and reading it back gives null.
        /// </summary>
        public Guid? TicketGuid { 
            get{return _ticketGuid;} 
            set {_ticketGuid = value==Guid.Empty ? null: value; } 
        }


        public string PickUpDateSh
        {
            get { return PickUpDateM.MiladiToShamsi(); }
        }
        public string  PickUpTime
        {
            // This is null when PickUpDateM has no value, because ?. skips the call.
            get { return PickUpDateM?.ToLongTimeString(); }
        }

        public DateTime? HangUpDateM { get; set; }

        public DateTime? PickUpDateM { get; set; }

        public DateTime DateInsert { get; set; }

        public DateTime Modified { get; set; }


        public string HangUpDateSh
        {
            get { return HangUpDateM.MiladiToShamsi(); }
        }
        public string HangUpDateTime
        {
            get { return HangUpDateM?.ToLongTimeString(); }
        }

        public string ModifiedSh
        {
            // Gives only the long time-of-day text of Modified, with no date part.
            get { return Modified.ToLongTimeString(); }
        }

        public EnumNotification Status { get; set; }


        public string StatusForDisplay
        {
            get { return PacketParser.Utilities.GetDisplay(Status); }
        }

        public string Uuid { get; set; }
        public string LinkedId { get; set; }

        private string callFrom_Number = null;
        public string CallFrom_Number
        {
            get { return callFrom_Number; }
            set
            {
                // A value longer than 15 characters is first passed through WebTafsilNumbers and
                // replaced with the text of its CalcedNumber. A 12-character value is stored as it
                // is. A 20-character value is converted, and stored only if the converted text is
                // at most 15 characters long; otherwise it throws. Null or empty values are stored
                // unchanged.
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                {
                    var number = new WebTafsilNumbers(value);
                    value = number.CalcedNumber.ToString();
                }

                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    throw new ArgumentOutOfRangeException($"value({value}) is not valid for CallFrom_Number max len is 15 characters");

                callFrom_Number = value;
            }
        }
        public string CallFrom_Name { get; set; }

        private string callTo_Number = null;
        public string CallTo_Number
        {
            get { return callTo_Number; }
            set
            {
                // Follows the same rule as CallFrom_Number: reduce values over 15 characters, then
                // reject the result if it is still over 15.
                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                {
                    var number = new WebTafsilNumbers(value);
                    value = number.CalcedNumber.ToString();
                }

                if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    throw new ArgumentOutOfRangeException($"value({value}) is not valid for callTo_Number max len is 15 characters");

                callTo_Number = value;
            }
        }

       

        /// <summary>
        /// Only has a value when both timestamps are set. For example, pick-up at 10:00:00 and
        /// hang-up at 10:02:30 gives 00:02:30.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (PickUpDateM.HasValue)
                {
                    if (HangUpDateM.HasValue)
                    {
                        return HangUpDateM.Value.Subtract(PickUpDateM.Value);
                    }
                }
                return null;
            }
        }

        public string CallTo_Name { get; set; }

        public string Description { get; set; }

        public short Rings { get; set; }

        public int Version { get; set; }


        public bool IsChecked { get; set; }


        /// <summary>
        /// Returns the shared instance that the context's BusinessAggregator holds, not this
        /// object.
        /// </summary>
        public CallingLogDetailBusiness EventManager
        {
            get
            {
                return ClsCache.GetCache(ContextGuid).BusinessAggregator.CallingLogDetailBusiness;
            }
        }


        public CallingLogDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }



        /// <summary>
        /// The semaphore is static, so all instances and all contexts share it. With an initial
        /// count of 1, only one holder can have it until a release raises the count.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphor = new SemaphoreSlim(1, 50);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(
              EnSystem system,
              CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            // With no tranName, the method makes a transaction named by a new Guid and settles it
            // itself in finally. With a tranName, the caller owns the transaction.
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();

            bool transationHasBeenCreate = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphor, true, $"{nameof(CallingLogDetailBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    //semaphore has been aquired
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();

                    if (autotran) res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    {
                        // The flag is set before the early return, so finally still passes the
                        // transaction to TransactionDestiny with HasError true, which ends it as
                        // failed.
                        transationHasBeenCreate = true;

                        if (res.HasError)
                            return res;
                        // The time is stamped just before the repository call, so the stored
                        // record carries the save time.
                        Modified = DateTime.Now;
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLogDetail.SaveAsync(this,token: token, tranName: tranName));
                    }
                }
            }
            catch (OperationCanceledException ex) { res.AddReturnedValue(ex); }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Both operands are bool, so the non-short-circuit & gives the same result as &&.
                // The result of settling the transaction is added to res as well.
                if (autotran & transationHasBeenCreate)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        public static Task<CallingLogDetailBusiness> GetAsync(string contextGuid, string uuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLogDetail.GetAsync(uuid, token, tranName);
        }

        public static Task<IEnumerable<CallingLogDetailBusiness>> GetAllAsync(string contextGuid,
            CallingLogDetailFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLogDetail.GetAllAsync(filter, token, tranName);
        }


        public static async Task<CallingLogDetailCountReport> GetCountCallCashierAsync(string contextGuid, Guid? cashierGuid, string callNumber, 
            CancellationToken token = default, string tranName = "")
        {
            try
            {

                // Every record is loaded with an empty filter, and all of the narrowing below
                // happens in memory.
                var allList = await GetAllAsync(contextGuid, new CallingLogDetailFilter(), token, tranName);

                var countCallNumber = 0;
                // This count is taken before the cashier filter, so it covers calls to or from
                // callNumber across all cashiers.
                if (!string.IsNullOrEmpty(callNumber))
                    countCallNumber = allList?.Where(q => q.CallFrom_Number == callNumber || q.CallTo_Number == callNumber)?.Count() ?? 0;

                // A null or Guid.Empty cashierGuid skips the filter, so the counts below then
                // cover every cashier.
                if(cashierGuid.GetValueOrDefault() != Guid.Empty)
                    allList = allList?.Where(q => q.CashierGuid == cashierGuid.Value)?.ToList();


                // Today's window runs from midnight to 23:59:59. A record inserted at 14:05 today
                // is counted; one from yesterday at 23:59 is not.
                var dailyCount = allList?.Where(q => q.DateInsert >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))?.Count() ?? 0;
                // The week runs from Calendar.OneWeekAgo() to the end of today, and the month
                // below runs from the first day of the current month to the end of today.
                var weeklyCount = allList?.Where(q => q.DateInsert >= Calendar.OneWeekAgo() && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))?.Count() ?? 0; ;
                var monthlyCount = allList?.Where(q => q.DateInsert >= new DateTime(DateTime.Now.Year,DateTime.Now.Month,1) && q.DateInsert <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59))?.Count() ?? 0; ;


                // ListCount is the size of the list after the cashier filter, while
                // CallNumberCountCall counts across the unfiltered list.
                return new CallingLogDetailCountReport()
                {
                    TodayCount = dailyCount,
                    WeekCount = weeklyCount,
                    MonthCount = monthlyCount,
                    ListCount = allList.Count(),
                    CallNumberCountCall = countCallNumber
                };
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so callers still see the exception.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }

}
