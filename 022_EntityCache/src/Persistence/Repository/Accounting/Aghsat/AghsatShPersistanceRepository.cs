/*
 * Maps AghsatSh instalment rows between the SQLite entity and AghsatShBusiness and runs two
 * reports over the table. The nested mapper reaches the base repository through MapFromDatabase
 * and MapToDatabase. It copies the same twenty fields in each direction, including the delivery
 * and ServerStatus columns, ChangeStatus and Source. Both reports read through the base class's
 * AsyncConnection and put optional inclusive bounds on DateSarResid into the query. They load the
 * matching rows, then group and total them in memory. Dispose clears the stored connection and the
 * mapper once, then disposes the base.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Entities.Accounting.Aghsat;
using Nito.AsyncEx;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// جدول اقساط
    /// </summary>
    public partial class AghsatShPersistanceRepository : PersistenceSyncRepository<AghsatShBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatSh>, EntityCache.Core.Repository.Accounting.Aghsat.IAghsatShRepository
    {
        #region Protected Section

        /// <summary>
        /// Holds the connection given to the constructor, and Dispose sets it to null.
        /// </summary>
        private SQLite.SQLiteAsyncConnection connectionAync;

        private mapper Mapper { get; set; } = new mapper();

        #endregion Protected Section

        /// <summary>
        /// The same connection goes both to the base class and into connectionAync.
        /// </summary>
        public AghsatShPersistanceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            connectionAync = asyncConnection;
        }

        public bool IsDisposed { get; private set; } = false;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set first, so a failing base.Dispose is logged once and not retried
                // by a later call.
                IsDisposed = true;

                connectionAync = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged here and never reach the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// One object serves both directions, and after Dispose this returns null.
        /// </summary>
        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Aghsat.AghsatSh, EntityCache.Business.Accounting.Aghsat.AghsatShBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<EntityCache.Business.Accounting.Aghsat.AghsatShBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatSh> MapToDatabase => Mapper;

        class mapper : IItemAsyncMapper<AghsatShBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatSh>, IItemAsyncMapper<EntityCache.Entities.Accounting.Aghsat.AghsatSh, AghsatShBusiness>
        {
            /// <summary>
            /// This method is not async: the result is wrapped with Task.FromResult. Every
            /// exception inside the try is caught, so the returned task completes normally rather
            /// than faulting.
            /// </summary>
            public Task<EntityCache.Entities.Accounting.Aghsat.AghsatSh> MapAsync(string contextGuid, AghsatShBusiness source, EntityCache.Entities.Accounting.Aghsat.AghsatSh destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // A passed destination is dropped for a null source, and the caller's
                        // object is left untouched.
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A reused destination has each of the twenty fields below overwritten, and
                    // any column not listed keeps its value.
                    if (destination == null)
                        destination = new EntityCache.Entities.Accounting.Aghsat.AghsatSh();
                    //---
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Price = source.Price;
                    destination.St = source.St;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // ChangeStatus and Source are copied as they stand, so the entity carries the
                    // business object's change state unchanged.
                    destination.ChangeStatus = source.ChangeStatus;
                    destination.Source = source.Source;

                }
                catch (Exception ex)
                {
                    // After logging, the partly filled destination is returned, holding only the
                    // fields set before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return Task.FromResult(destination);
            }

            public Task<AghsatShBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Aghsat.AghsatSh source, AghsatShBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The result carries the contextGuid argument, through the constructor for a
                    // new object or through the setter for a reused one.
                    if (destination == null)
                        destination = new AghsatShBusiness(contextGuid);
                    else
                        destination.ContextGuid = contextGuid;

                    // The field set matches the entity direction, although ChangeStatus and Source
                    // are assigned in the opposite order.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Price = source.Price;
                    destination.St = source.St;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Source = source.Source;
                    destination.ChangeStatus = source.ChangeStatus;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // A failed map still yields a completed task holding the partial object.
                return Task.FromResult(destination);
            }

            public Task<List<EntityCache.Entities.Accounting.Aghsat.AghsatSh>> MapListAsync(string contextGuid, IEnumerable<AghsatShBusiness> source, List<EntityCache.Entities.Accounting.Aghsat.AghsatSh> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The overload is picked by the element type of source, and this mapper is passed
                // as the item mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AghsatShBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Accounting.Aghsat.AghsatSh> source, List<AghsatShBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


        /// <summary>
        /// Count and sum of the instalments per due date (Persian date), between the filter's dates when
        /// given, by date. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(PacketParser.Filters.BedehiTalabReportFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            try
            {
                // Where and OrderBy calls on this sqlite-net table query are turned into SQL
                // before ToListAsync loads any rows.
                var query = AsyncConnection.Table<EntityCache.Entities.Accounting.Aghsat.AghsatSh>();
                // The filter itself may be null, in which case no lower bound applies. Both bounds
                // are inclusive and compare the full DateTime.
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.DateSarResid >= d1); }
                // For example, a DateTo at 00:00 of a day leaves out instalments due at 10:00 that
                // same day.
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.DateSarResid <= d2); }
                // Rows are sorted by due time in SQL. GroupBy keeps groups in the order of their
                // first row, so the models come out in ascending date order.
                var rows = await query.OrderBy(q => q.DateSarResid).ToListAsync();
                // The key is MiladiToShamsi of the date part, so due times on the same day share
                // one group. For example, two instalments due that day with Price 100 and 250 give
                // one model with Count 2 and Sum 350.
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.GroupBy(rows, q => PacketParser.Calendar.MiladiToShamsi(q.DateSarResid.Date)),
                    g => new PacketParser.BusinessLayer.Models.BedehiTalabModel { DateSh = g.Key, Count = System.Linq.Enumerable.Count(g), Sum = System.Linq.Enumerable.Sum(g, p => p.Price) }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // This returns null rather than an empty list, so callers check for null before
                // enumerating.
                return null;
            }
        }


        /// <summary>
        /// Count and sum of the instalments per state, due between the dates (a null date leaves
        /// that end open). Failures are logged and give null.
        /// </summary>
        public async Task<List<PacketParser.BusinessLayer.Models.AghsatSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, System.Threading.CancellationToken token, string tranName)
        {
            try
            {
                var query = AsyncConnection.Table<EntityCache.Entities.Accounting.Aghsat.AghsatSh>();
                // The bounds are inclusive and compare full date and time, as in
                // GetAllReportAsync.
                if (date1.HasValue) { var d1 = date1.Value; query = query.Where(q => q.DateSarResid >= d1); }
                if (date2.HasValue) { var d2 = date2.Value; query = query.Where(q => q.DateSarResid <= d2); }
                // There is no ORDER BY here, so the order of the status groups follows the order
                // in which the rows are returned.
                var rows = await query.ToListAsync();
                // Rows are grouped by St alone. For example, three rows with St x, y, x and Price
                // 50, 70, 30 give two items: x with Count 2 and Sum 80, and y with Count 1 and Sum
                // 70.
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.GroupBy(rows, q => q.St),
                    g => new PacketParser.BusinessLayer.Models.AghsatSHSummaryViewModel { Status = g.Key, Count = System.Linq.Enumerable.Count(g), Sum = System.Linq.Enumerable.Sum(g, p => p.Price) }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // This is null on failure, so it can't be told apart from a result only by
                // checking for emptiness.
                return null;
            }
        }
    }
}
