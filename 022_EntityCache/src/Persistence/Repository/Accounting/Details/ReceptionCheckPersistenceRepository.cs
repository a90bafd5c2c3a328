/*
 * Reads and maps received cheque rows kept in a SQLite table through SQLite-net's async
 * connection. The nested mapper copies fields between the stored ReceptionCheck row and the
 * ReceptionCheckBusiness object, and every read passes its rows through MapFromDatabase before
 * returning them. Lookups by status, number or guid filter inside the SQL query, while the report
 * methods also group or join rows in memory. Every public method except the forwarding ones and
 * the single-number lookup catches failures, logs them through WebErrorLog and returns null, or
 * "0" for the back-number method. Dispose drops the mapper, so nothing should be read after it.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using EntityCache.Entities.Details;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using Nito.AsyncEx.Interop;

namespace EntityCache.Persistence.Repository.Accounting.Details
{
    #region IBanks

    /// <summary>
    /// Repository for received cheques; it inherits its connection, context and base disposal from
    /// PersistenceMasterRepository and supplies the mapper used in both directions.
    /// </summary>
    internal class ReceptionCheckPersistenceRepository : PersistenceMasterRepository<ReceptionCheckBusiness, ReceptionCheck>, IReceptionCheckRepository
    {
        #region Variables

        /// <summary>
        /// Connection passed to the constructor; GetAsync by guid reads through this field, while
        /// the other queries use the base class's AsyncConnection.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        #endregion Variables

        #region Methods

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Safe to call more than once: the flag is set before anything else, so a second call
        /// returns at once and the base is disposed only once.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed == true)
                    return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null, so any read made
                // after disposal cannot map its rows.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // A failure during disposal is logged and not rethrown, so callers of Dispose
                // never see it.
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "Dispose");
            }
        }
        #endregion Methods

        #region Constructors
        public ReceptionCheckPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);

            this.connectionAync = asyncConnection;
        }
        #endregion

        #region Mapper

        #region InnerClasses

        /// <summary>
        /// One instance converts in both directions; each MapAsync returns null for a null source
        /// and fills the given destination in place, or a new object when none is given.
        /// </summary>
        internal class mapper : IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck>, IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness>
        {
            public async Task<List<ReceptionCheck>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<ReceptionCheck> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands the list, the context guid and this mapper to MapperUtilities, along with
                // the same fixed count as the reverse direction.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public async Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheck> source, List<ReceptionCheckBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Business to stored row: the stored side also gets DateSh and ShortDescription, which
            /// the reverse direction does not read back.
            /// </summary>
            public async Task<ReceptionCheck> MapAsync(string contextGuid, ReceptionCheckBusiness source, ReceptionCheck destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // A null source gives null even when a destination object was passed in.
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new ReceptionCheck();


                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.BankName = source.BankName;
                        destination.Date = source.Date;
                        destination.DateSh = source.DateSh;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.HesabNum = source.HesabNum;
                        destination.Number = source.Number;
                        destination.Personal = source.Personal;
                        destination.PoshtNomreh = source.PoshtNomreh;
                        destination.Price = source.Price;
                        // The stored MasterGuid is not nullable, so a business object without a
                        // master is saved with Guid.Empty.
                        destination.MasterGuid = source.MasterGuid.GetValueOrDefault();
                        destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                        destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                        destination.Aval2re = source.Aval2re;
                        destination.ShortDescription = source.ShortDescription;
                    }
                }
                catch (Exception e)
                {
                    // If a copy throws, the error is logged and the partly filled destination is
                    // still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "MapAsync");
                }
                return destination;
            }

            /// <summary>
            /// Stored row to business object: the new object is built with the context guid, and
            /// ContextGuid is set again so a reused destination also carries the caller's context.
            /// </summary>
            public async Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheck source, ReceptionCheckBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new ReceptionCheckBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.BankName = source.BankName;
                        destination.Date = source.Date;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.HesabNum = source.HesabNum;
                        destination.Number = source.Number;
                        destination.Personal = source.Personal;
                        destination.PoshtNomreh = source.PoshtNomreh;
                        destination.Price = source.Price;
                        destination.MasterGuid = source.MasterGuid;
                        destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                        destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                        destination.Aval2re = source.Aval2re;

                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "MapAsync");
                }
                return destination;
            }

        }

        #endregion InnerClasses

        /// <summary>
        /// Single shared mapper behind both direction properties.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        #endregion Mapper

        #region Functions

        /// <summary>
        /// Cancellation is rethrown to the caller here, unlike the other overloads, which log every
        /// exception and return null.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string search, CancellationToken token, ENUMCheck? Status, string tranName)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);
            // The monitor is named after the method and is disposed on every exit path, including
            // returns from inside the try.
            using (var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    search = PacketParser.Text.FixString(search).Trim();
                    var tokens = search.Split(" /\\\r\n\t)(-_=+%$#@*|><`~'\":.?؟،".ToCharArray());
                    var searchSql = "";
                    var searchEntity = "";
                    foreach (var item in tokens)
                    {
                        var tempToken = item.Trim();
                        if (!string.IsNullOrEmpty(tempToken))
                        {
                            var length = tempToken.Length;
                            length.ToString();

                        }
                    }
                    if (string.IsNullOrEmpty(searchEntity) == true)
                    {
                        // Reads the whole table and maps each row to a business object under this
                        // repository's context guid.
                        var list = await AsyncConnection.Table<ReceptionCheck>().ToListAsync();
                        return await MapFromDatabase.MapListAsync(ContextGuid, list);
                    }
                    else
                    {
                        searchSql = "select * from Acc_ReceptionCheck";
                        var list = await AsyncConnection.QueryAsync<ReceptionCheck>(searchSql);
                        return await MapFromDatabase.MapListAsync(ContextGuid, list);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetAllAsync");

                    return null;
                }
            }
        }

        /// <summary>
        /// A null status applies no filter and returns every cheque.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(ENUMCheck? status, string tranName)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    var query = AsyncConnection.Table<ReceptionCheck>();
                    if (status != null)
                        query = query.Where(q => q.Status == status);
                    var list = await query.ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, list);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetAllAsync");

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns cheques whose Number equals the given text exactly, optionally narrowed by
        /// status; several cheques may share a number, so this can return more than one row.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string Number, ENUMCheck? status, string tranName)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    var query = AsyncConnection.Table<ReceptionCheck>();
                    query = query.Where(x => x.Number == Number);
                    if (status != null)
                        query = query.Where(q => q.Status == status);
                    var list = await query.ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, list);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetAllAsync");

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null both when no row has the guid and when the query fails, so the two cases
        /// look the same to the caller.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(Guid guid, string tranName)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    var result = await this.connectionAync.Table<ReceptionCheck>().FirstOrDefaultAsync(p => p.Guid == guid);
                    return await MapFromDatabase.MapAsync(ContextGuid, result);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetAsync");

                    return null;
                }
            }
        }

        /// <summary>
        /// Computes the next back number from the largest stored PoshtNomreh plus checkCount plus
        /// one; for example, a stored maximum of 40 with checkCount 3 gives "44".
        /// </summary>
        public async Task<string> NextPoshtNomreAsync(int checkCount, string tranName)
        {
            if (IsDisposed == true) throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor(nameof(NextPoshtNomreAsync)))
            {
                try
                {
                    // All rows are loaded and the maximum is taken in memory.
                    var strList = await AsyncConnection.Table<ReceptionCheck>().ToListAsync();
                    if (strList == null || !strList.Any())
                    {
                        // An empty table starts numbering at "1" whatever checkCount is.
                        return "1";
                    }
                    long max = strList != null ? strList.Max(p => p.PoshtNomreh) + checkCount + 1 : 0;

                    return max.ToString();
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "NextPoshtNomreAsync");

                    // "0" marks failure, so callers should not take it as a usable back number.
                    return "0";
                }
            }
        }
        #endregion Functions
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        /// <summary>
        /// The token in these forms is accepted and not passed on.
        /// </summary>
        public Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName = null) => NextPoshtNomreAsync(checkCount, tranName);



        /// <summary>
        /// Count and sum of the received cheques per due date (Persian date), between the filter's dates when
        /// given, by date. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(PacketParser.Filters.BedehiTalabReportFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            // Unlike the lookups above, this method does not check IsDisposed.
            try
            {
                var query = AsyncConnection.Table<ReceptionCheck>();
                // Each bound is copied into a local so the query expression compares against a
                // plain value; a null filter or null bound leaves that side open, and both bounds
                // are inclusive.
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.Date >= d1); }
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.Date <= d2); }
                // Sorting by date before grouping matters: GroupBy keeps the order in which keys
                // first appear, so the groups come out in date order.
                var rows = await query.OrderBy(q => q.Date).ToListAsync();
                // Groups by the Persian form of the date with its time part removed, so two
                // cheques due on the same day at different times fall into one group; Count and
                // Sum of Price are taken per group.
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.GroupBy(rows, q => PacketParser.Calendar.MiladiToShamsi(q.Date.Date)),
                    g => new PacketParser.BusinessLayer.Models.BedehiTalabModel { DateSh = g.Key, Count = System.Linq.Enumerable.Count(g), Sum = System.Linq.Enumerable.Sum(g, p => p.Price) }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }


        /// <summary>
        /// Looks the cheque up by number; a null status leaves status unfiltered.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(string number, CancellationToken token, ENUMCheck? status, string tranName)
        {
            // Takes the first cheque with that number from GetAllAsync; gives null when none
            // matches or when that lookup failed and returned null.
            return (await GetAllAsync(number, status, tranName))?.FirstOrDefault();
        }

        /// <summary>
        /// Cheque report rows that match the filter: status, due date range, number, back number
        /// and master on the row; payer account and receipt date range through the master receipt.
        /// The store keeps neither the debit account nor the Sayadi registration, so those two do
        /// not filter.
        /// Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(PacketParser.Filters.ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                // Filters stored on the cheque row go into the SQL query; filters on the master
                // receipt are applied later in memory.
                var query = AsyncConnection.Table<ReceptionCheck>();
                if (filter?.Status != null) { var st = filter.Status.Value; query = query.Where(q => q.Status == st); }
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.Date >= d1); }
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.Date <= d2); }
                if (!string.IsNullOrEmpty(filter?.Number)) { var n = filter.Number; query = query.Where(q => q.Number == n); }
                // A null or zero back number in the filter applies no filter, since the lifted
                // comparison with zero is false.
                if (filter?.PoshtNomre > 0) { var p = filter.PoshtNomre; query = query.Where(q => q.PoshtNomreh == p); }
                if (filter?.MasterGuid != null) { var m = filter.MasterGuid.Value; query = query.Where(q => q.MasterGuid == m); }
                var rows = await query.OrderBy(q => q.Date).ToListAsync();
                // Every receipt is loaded and keyed by Guid so each cheque can find its master; if
                // two receipts share a Guid, ToDictionary throws and the method logs and returns
                // null.
                var masters = (await AsyncConnection.Table<EntityCache.Entities.Reception>().ToListAsync()).ToDictionary(q => q.Guid);
                var ret = new List<ReceptionCheckReportBusiness>();
                foreach (var q in rows)
                {
                    // A cheque whose master is not found, including one saved with Guid.Empty,
                    // gets a null master here.
                    masters.TryGetValue(q.MasterGuid, out var master);
                    // When a payer account is requested, cheques without a master, or with a
                    // master whose TafsilGuid differs, are skipped.
                    if (filter?.TafsilGuid != null && master?.TafsilGuid != filter.TafsilGuid) continue;
                    // With a receipt-date bound set, a cheque without a master is always dropped,
                    // since its receipt date cannot be compared; both bounds are inclusive.
                    if (filter?.MasterDateFrom != null && (master == null || master.Date < filter.MasterDateFrom)) continue;
                    if (filter?.MasterDateTo != null && (master == null || master.Date > filter.MasterDateTo)) continue;
                    // Report rows take ContextGuid from Context.Guid rather than from ContextGuid,
                    // and carry the master's TafsilGuid and receipt date, which stay null when no
                    // master was found.
                    ret.Add(new ReceptionCheckReportBusiness
                    {
                        ContextGuid = Context.Guid, Guid = q.Guid, MasterGuid = q.MasterGuid, Modified = q.Modified,
                        BankName = q.BankName, Date = q.Date, Status = q.Status, Description = q.Description,
                        HesabNum = q.HesabNum, Number = q.Number, Personal = q.Personal, PoshtNomreh = q.PoshtNomreh,
                        Price = q.Price, A2re_ReceptionDate = q.A2re_ReceptionDate, Aval2re = q.Aval2re,
                        TafsilGuid = master?.TafsilGuid, ReceptionDate = master?.Date
                    });
                }
                // Rows keep the due-date order from the query, since the in-memory filter only
                // removes rows and never reorders them.
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }

    #endregion IBanks
}
