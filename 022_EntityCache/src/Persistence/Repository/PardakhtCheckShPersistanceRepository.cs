/*
 * Keeps issued cheques (PardakhtCheckSh rows) in local SQLite through sqlite-net, and maps them to
 * PardakhtCheckShBusiness objects with one nested mapper that works both ways. The single-row read
 * and the guid-plus-number read query the table and map the rows. Like both report methods, they
 * log an exception and return null. The report methods apply the filter's conditions in the cheque
 * query and then finish in memory. One groups the rows by Persian due date for counts and sums;
 * the other joins each row to its Pardakht master. Dispose drops the mapper and the connection
 * reference, and both guarded reads check IsDisposed first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using EntityCache.Business;
using EntityCache.Entities.Details;

namespace EntityCache.Persistence.Repository
{
    internal class PardakhtCheckShPersistanceRepository : PersistenceMasterRepository<PardakhtCheckShBusiness, PardakhtCheckSh>, IPardakhtCheckShRepository
    {

        #region Properties

        /// <summary>
        /// Serves both mapping directions. Dispose sets it to null, after which MapFromDatabase and
        /// MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Holds the connection given to the constructor, the same one handed to the base. Queries
        /// here go through AsyncConnection, and Dispose clears this field.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;
        #endregion
       
        #region Constructor

        public PardakhtCheckShPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            connectionAync = asyncConnection;
        }
        #endregion

        #region GetData
        /// <summary>
        /// Both the Guid and the Number must match. A JaegerMonitor spans the call and is disposed
        /// on leaving the block. Errors are logged and give null instead of a list, so callers must
        /// handle null as well as a list.
        /// </summary>
        public async Task<List<PardakhtCheckShBusiness>> GetAllAsync(Guid guid, string number, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var result = await AsyncConnection.Table<PardakhtCheckSh>().Where(x => x.Guid == guid && x.Number == number).ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, result);

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return null;
            }
        }

        public Task<List<PardakhtCheckShBusiness>> GetAllAsync(string search, CancellationToken token, short? Status, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// FirstOrDefaultAsync gives null when no row has the Guid, and the mapper turns a null
        /// source into null. A missing cheque and a failed read therefore both come back as null.
        /// </summary>
        public async Task<PardakhtCheckShBusiness> GetAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var result = await AsyncConnection.Table<PardakhtCheckSh>().FirstOrDefaultAsync(x => x.Guid == guid);
                    return await MapFromDatabase.MapAsync(ContextGuid, result);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return null;
            }
        }
        #endregion

        #region iDispose

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeat calls do nothing, because the flag is set before the mapper and the connection
        /// field are cleared. Exceptions are logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                this.connectionAync = null;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        #endregion

        #region MapFromDatabase & MapToDatabase

        public override IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase => Mapper;

        #endregion

        #region mapper

        private class mapper : IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh>, IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness>
        {
            /// <summary>
            /// Maps entity to row. A null source gives null, and a supplied destination is filled
            /// in place. Status is stored as its short value. The row's MasterGuid is a plain Guid,
            /// so a null MasterGuid on the entity is written as default(Guid).
            /// </summary>
            public async Task<PardakhtCheckSh> MapAsync(string contextGuid, PardakhtCheckShBusiness source, PardakhtCheckSh destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new PardakhtCheckSh();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = (short)source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.BankMoeinGuid = source.BankMoeinGuid;
                    destination.MasterGuid = source.MasterGuid.GetValueOrDefault();
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                    destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                    destination.ShortDescription = source.ShortDescription;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;

            }

            /// <summary>
            /// Maps row to entity by the same rules. The short status is cast back to
            /// ENCheckSHStatus without checking that it names a defined member. ContextGuid is set
            /// even on a destination passed in by the caller.
            /// </summary>
            public async Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, PardakhtCheckSh source, PardakhtCheckShBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new PardakhtCheckShBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = (ENCheckSHStatus)source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.BankMoeinGuid = source.BankMoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                    destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }
            /// <summary>
            /// Lists in both directions go to MapperUtilities.MapListAsync together with this
            /// mapper; the token is not passed on.
            /// </summary>
            public Task<List<PardakhtCheckSh>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckShBusiness> source, List<PardakhtCheckSh> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckSh> source, List<PardakhtCheckShBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);



        /// <summary>
        /// Count and sum of the issued cheques per due date (Persian date), between the filter's dates when
        /// given, by date. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(PacketParser.Filters.BedehiTalabReportFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            // With a null filter or no dates, every row is read. Any dates given are inclusive
            // bounds on DateSaresid and are applied in the SQLite query.
            try
            {
                var query = AsyncConnection.Table<PardakhtCheckSh>();
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.DateSaresid >= d1); }
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.DateSaresid <= d2); }
                // Rows come back sorted by due date, and GroupBy keeps the order in which keys
                // first appear, so the groups stay in date order. The key uses only the date part.
                // Two cheques due at 10:00 and 15:00 on the same day, priced 100 and 250, give one
                // model with Count 2 and Sum 350.
                var rows = await query.OrderBy(q => q.DateSaresid).ToListAsync();
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.GroupBy(rows, q => PacketParser.Calendar.MiladiToShamsi(q.DateSaresid.Date)),
                    g => new PacketParser.BusinessLayer.Models.BedehiTalabModel { DateSh = g.Key, Count = System.Linq.Enumerable.Count(g), Sum = System.Linq.Enumerable.Sum(g, p => p.Price) }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }


        /// <summary>
        /// The local store keeps no report rows (GetAllAsync builds them from the cheque rows on
        /// each read), so there is nothing to rebuild.
        /// </summary>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(Guid chequeGuid, System.Threading.CancellationToken token, string tranName = null) =>
            Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());

        /// <summary>
        /// Issued cheque report rows that match the filter: cheque, status, due date range and
        /// number on the row; payment date range through the master payment. The store keeps no
        /// Sayadi registration, so that value does not filter. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PacketParser.Filters.PardakhtChequeFilter filter, System.Threading.CancellationToken token, string tranName = null)
        {
            try
            {
                // Each condition chains another Where, so all given conditions must hold; a null
                // filter reads the full table.
                var query = AsyncConnection.Table<PardakhtCheckSh>();
                if (filter?.ChequeGuid != null) { var g = filter.ChequeGuid.Value; query = query.Where(q => q.Guid == g); }
                if (filter?.Status != null) { var st = (short)filter.Status.Value; query = query.Where(q => q.Status == st); }
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.DateSaresid >= d1); }
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.DateSaresid <= d2); }
                // Number must match exactly; a null or empty Number adds no condition.
                if (!string.IsNullOrEmpty(filter?.Number)) { var n = filter.Number; query = query.Where(q => q.Number == n); }
                var rows = await query.OrderBy(q => q.DateSaresid).ToListAsync();
                // All Pardakht rows are loaded, keyed by Guid. A repeated Guid makes ToDictionary
                // throw, which the catch turns into a logged null.
                var masters = (await AsyncConnection.Table<EntityCache.Entities.Pardakht>().ToListAsync()).ToDictionary(q => q.Guid);
                var ret = new List<PardakhtCheckShReportBusiness>();
                foreach (var q in rows)
                {
                    // A cheque whose master is not found keeps master as null. Such a row is
                    // dropped when either payment-date bound is set, and kept with a null
                    // TafsilGuid when neither is. For example, with MasterDateFrom set, a row
                    // pointing to a missing payment never reaches the result.
                    masters.TryGetValue(q.MasterGuid, out var master);
                    // Payment-date bounds are inclusive. They are checked here in memory because
                    // the dates live on the master rows.
                    if (filter?.MasterDateFrom != null && (master == null || master.Date < filter.MasterDateFrom)) continue;
                    if (filter?.MasterDateTo != null && (master == null || master.Date > filter.MasterDateTo)) continue;
                    // Row fields are copied as in the mapper. ServerStatus comes from the cheque
                    // row, TafsilGuid from the master payment, and ContextGuid from the current
                    // context.
                    ret.Add(new PardakhtCheckShReportBusiness
                    {
                        ContextGuid = Context.Guid, Guid = q.Guid, MasterGuid = q.MasterGuid, Modified = q.Modified,
                        DateSaresid = q.DateSaresid, PardakhtDate = q.PardakhtDate, Description = q.Description,
                        Number = q.Number, Price = q.Price, Status = (ENCheckSHStatus)q.Status, BankTafsilGuid = q.BankTafsilGuid,
                        Aval2re = q.Aval2re, ServerStatus = q.ServerStatus, TafsilGuid = master?.TafsilGuid
                    });
                }
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }
}
