/*
 * Reads and writes cashier log rows in SQLite through SQLite-net. A nested mapper turns each
 * CashierLogs row into a CashiersLogBusiness object and back. The filtered GetAllAsync builds a
 * SQL query from whichever filter values are set, sorts it newest first, then narrows it by
 * document type in memory before mapping. Failures in mapping, querying or disposal are logged
 * rather than thrown. Dispose clears the mapper that both mapping properties return, so mapping no
 * longer works after it.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class CashiersLogPersistenceRepository : PersistenceSyncRepository<CashiersLogBusiness, CashierLogs>, ICashiersLogRepository
    {
        #region Ctor
        /// <summary>
        /// Keeps no state of its own; the connection and context go to the base repository.
        /// </summary>
        public CashiersLogPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Set once by Dispose, which returns early on any later call.
        /// </summary>
        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// HasStatus and HasModified are both false for log rows, while the cashier repository
        /// returns true.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return false;
            }
        }

        public override bool HasModified
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only the first call clears Mapper and disposes the base; errors are logged, not thrown.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion
        #region Syncronizer Member

        public Task<List<CashiersLogBusiness>> GetAllAsync(CashierLogFilter filter, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs that match every filter value given (sanad, cashier, date range, text in title or
        /// description, document type by the log type of the same name). Failures are logged and
        /// give null.
        /// </summary>
        public async Task<List<CashiersLogBusiness>> GetAllAsync(PacketParser.Filters.CashierLogFilter filter, CancellationToken token, string tranName = "")
        {
            try
            {
                var query = AsyncConnection.Table<CashierLogs>();
                // Each value that is set adds one Where clause; copying Value into a local gives
                // the lambda a plain value to compare. A null filter adds no clause and returns
                // every log.
                if (filter?.SanadGuid != null) { var g = filter.SanadGuid.Value; query = query.Where(q => q.SanadGuid == g); }
                if (filter?.CashierGuid != null) { var g = filter.CashierGuid.Value; query = query.Where(q => q.CashierGuid == g); }
                // Both date bounds are inclusive: when Date1 equals Date2, only rows whose DateM
                // is exactly that instant remain.
                if (filter?.Date1 != null) { var d = filter.Date1.Value; query = query.Where(q => q.DateM >= d); }
                if (filter?.Date2 != null) { var d = filter.Date2.Value; query = query.Where(q => q.DateM <= d); }
                // Blank or whitespace text is ignored; otherwise a row matches when its Title or
                // its Description contains the text.
                if (!string.IsNullOrWhiteSpace(filter?.Description)) { var t = filter.Description; query = query.Where(q => q.Title.Contains(t) || q.Description.Contains(t)); }
                // Rows come back newest first, and FindAll below keeps that order.
                var rows = await query.OrderByDescending(q => q.DateM).ToListAsync();
                if (filter?.SanadType != null)
                {
                    // The filter type and the row type are compared by their member names as text,
                    // not by value. A filter value therefore matches any row type whose name is
                    // the same.
                    var name = filter.SanadType.Value.ToString();
                    rows = rows.FindAll(q => q.SanadType.ToString() == name);
                }
                // Every mapped object gets Context.Guid as its context.
                return await MapFromDatabase.MapListAsync(Context.Guid, rows);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        #endregion

        public override IItemAsyncMapper<CashierLogs, CashiersLogBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<CashiersLogBusiness, CashierLogs> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// The same ten fields are copied in each direction; none of them is stored as JSON.
        /// </summary>
        private class mapper : IItemAsyncMapper<CashiersLogBusiness, CashierLogs>, IItemAsyncMapper<CashierLogs, CashiersLogBusiness>
        {
            /// <summary>
            /// A null source gives null. A destination that is passed in is filled in place;
            /// otherwise a new row is created. Exceptions are logged and the partly filled row is
            /// returned.
            /// </summary>
            async public Task<CashierLogs> MapAsync(string contextGuid, CashiersLogBusiness source, CashierLogs destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new CashierLogs();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ser_OLD = source.Ser_OLD;
                    destination.Ser_New = source.Ser_New;
                    destination.Action = source.Action;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Reads follow the same rules. ContextGuid is also set on reused objects, and the
            /// result is marked Synced because it reflects a stored row.
            /// </summary>
            async public Task<CashiersLogBusiness> MapAsync(string contextGuid, CashierLogs source, CashiersLogBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new CashiersLogBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ser_OLD = source.Ser_OLD;
                    destination.Ser_New = source.Ser_New;
                    destination.Action = source.Action;
                    destination.ChangeStatus = EntityChangeSt.Synced;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// The list forms hand each item to this mapper through MapperUtilities.
            /// </summary>
            public Task<List<CashierLogs>> MapListAsync(string contextGuid, IEnumerable<CashiersLogBusiness> source, List<CashierLogs> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CashiersLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CashierLogs> source, List<CashiersLogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

    }
}
