/*
 * Stores and loads RasGiri records over a SQLite async connection through the generic
 * PersistenceRepository base, and computes price-weighted day averages over detail lists. A
 * private nested mapper copies the same sixteen fields in both directions between RasGiriBusiness
 * and the RasGiri entity. The base class reaches that mapper through MapFromDatabase and
 * MapToDatabase, and list mapping is handed to MapperUtilities. CalCulateRas and CalcTotalSood
 * both call CalDateS to turn each detail's date into a signed day count. The three calculation
 * methods throw on a disposed instance but catch everything, log it through WebErrorLog and return
 * zero.
 */
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Transactions;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
namespace EntityCache.Persistence.Repository
{
    public class RasGiriPersistanceRepository : PersistenceRepository<EntityCache.Business.RasGiriBusiness, EntityCache.Entities.RasGiri>,
        EntityCache.Core.Repository.IRasGiriRepository
    {
        /// <summary>
        /// The connection goes to the base class and is also kept in this class's own field.
        /// </summary>
        public RasGiriPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context) {
            connectionAync = asyncConnection;
        }
        /// <summary>
        /// A single instance implements both mapping directions, so one object serves as both the
        /// from-database and to-database mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.RasGiriBusiness, EntityCache.Entities.RasGiri>,
            IItemAsyncMapper<EntityCache.Entities.RasGiri, EntityCache.Business.RasGiriBusiness>
        {
            /// <summary>
            /// Business-to-entity copy. A null source yields null even when a destination was
            /// supplied. A supplied destination is overwritten in place, otherwise a new entity is
            /// created. If a property throws, the error is logged and the partly filled destination
            /// is still returned.
            /// </summary>
            public async Task<EntityCache.Entities.RasGiri> MapAsync(string contextGuid, EntityCache.Business.RasGiriBusiness source,
                EntityCache.Entities.RasGiri destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new EntityCache.Entities.RasGiri();
                }
                try
                {
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Title = source.Title;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.BaseDateM = source.BaseDateM;
                    destination.DayCount = source.DayCount;
                    destination.RecordCount = source.RecordCount;
                    destination.Sood_Mounthly = source.Sood_Mounthly;
                    destination.Sood_Total = source.Sood_Total;
                    destination.Sood_Percent = source.Sood_Percent;
                    destination.Total_Sum = source.Total_Sum;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Modified = source.Modified;
                }
                catch (Exception ec)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ec);
                }
                return destination;
            }
            /// <summary>
            /// Entity-to-business copy. It follows the same null and reuse rules as the other
            /// direction, and a reused destination also has its ContextGuid replaced by the
            /// caller's.
            /// </summary>
            public async Task<EntityCache.Business.RasGiriBusiness> MapAsync(string contextGuid,
            EntityCache.Entities.RasGiri source, EntityCache.Business.RasGiriBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new EntityCache.Business.RasGiriBusiness(contextGuid);
                }
                try
                {
                    destination.ContextGuid = contextGuid;
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Title = source.Title;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.BaseDateM = source.BaseDateM;
                    destination.DayCount = source.DayCount;
                    destination.RecordCount = source.RecordCount;
                    destination.Sood_Mounthly = source.Sood_Mounthly;
                    destination.Sood_Total = source.Sood_Total;
                    destination.Sood_Percent = source.Sood_Percent;
                    destination.Total_Sum = source.Total_Sum;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Modified = source.Modified;
                }
                catch (Exception ec)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ec);
                }
                return destination;
            }
            /// <summary>
            /// Passes this mapper to MapperUtilities, so each element goes through the matching
            /// single-item MapAsync above.
            /// </summary>
            public Task<List<EntityCache.Entities.RasGiri>> MapListAsync(
                string contextGuid,
                IEnumerable<EntityCache.Business.RasGiriBusiness> source,
                List<EntityCache.Entities.RasGiri> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities
                    .MapListAsync<EntityCache.Business.RasGiriBusiness, EntityCache.Entities.RasGiri>(
                        source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<EntityCache.Business.RasGiriBusiness>> MapListAsync(
                string contextGuid,
                IEnumerable<EntityCache.Entities.RasGiri> source,
                List<EntityCache.Business.RasGiriBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities
                    .MapListAsync<EntityCache.Entities.RasGiri, EntityCache.Business.RasGiriBusiness>(
                        source, contextGuid, this, destination, tranName, 20);
            }
        }
        private SQLiteAsyncConnection connectionAync = null;
        /// <summary>
        /// Set to null by Dispose, so after disposal MapFromDatabase and MapToDatabase return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        public string ContextGuid { get; set; }
        /// <summary>
        /// Returns the price-weighted mean of each detail's day offset from _date. For example,
        /// price 100 dated 10 days after _date and price 300 dated 2 days after gives (1000 + 600)
        /// / 400 = 4. Details dated before _date pull the result down with negative offsets.
        /// </summary>
        public decimal CalCulateRas(List<RasGiriDetBusiness> lst, DateTime _date)
        {
            try
            {
                if (IsDisposed)
                {
                    // This exception is caught by the method's own handler below, so callers on a
                    // disposed instance get zero rather than an exception.
                    throw new ObjectDisposedException(GetType().Name);
                }
                decimal _dec_1 = decimal.Zero;
                decimal _dec_2 = decimal.Zero;
                if (lst == null || lst.Count == 0)
                {
                    return decimal.Zero;
                }
                foreach (var item in lst)
                {
                    _dec_1 += item.Price * CalDateS(item.DateM, _date);
                    _dec_2 += item.Price;
                }
                // A zero price total, for instance prices that cancel out, returns zero instead of
                // dividing by zero.
                if (_dec_2 == decimal.Zero)
                {
                    return decimal.Zero;
                }
                else
                {
                    return (_dec_1 / _dec_2);
                }
            }
            catch (Exception ec)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ec);
                return decimal.Zero;
            }
        }
        /// <summary>
        /// Whole days from Date to d, with the time of day dropped first. The count is positive
        /// when d is later, so day 5 at 23:00 against day 3 at 01:00 gives 2, not 1.
        /// </summary>
        public int CalDateS(DateTime d,DateTime Date)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                DateTime D = d.Date;
                TimeSpan T = D.Subtract(Date.Date);
                return T.Days;
            }
            catch (Exception ec)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ec);
                return 0;
            }
        }
        /// <summary>
        /// Uses the same weighted average as CalCulateRas but measured against DateTime.Now,
        /// truncated toward zero to an int, then scaled by the price total and Percent and divided
        /// by 3000.
        /// </summary>
        public decimal CalcTotalSood(List<RasGiriDetBusiness> arr,double Percent)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                decimal _dec_1 = decimal.Zero;
                decimal _dec_2 = 0;
                int _Int_2 = 0;
                if (arr == null || arr.Count == 0)
                {
                    return decimal.Zero;
                }
                else
                {
                    foreach (var item in arr)
                    {
                        // Because DateTime.Now is read on each pass, the result depends on the
                        // moment of the call.
                        _dec_1 += item.Price * CalDateS(item.DateM,DateTime.Now);
                        _dec_2 += item.Price;
                    }
                    if (_dec_2 == decimal.Zero)
                    {
                        _Int_2 = 0;
                    }
                    else
                    {
                        // If the average falls outside the int range, or Percent cannot convert to
                        // decimal, an OverflowException is thrown and the catch returns zero.
                        _Int_2 = (int)(_dec_1 / _dec_2);
                    }
                    // Continuing the earlier example with Percent 1.5: 4 × (400 × 1.5) / 3000 =
                    // 0.8.
                    return (_Int_2 * (_dec_2 * ((decimal)Percent))) / 3000;
                }
            }
            catch (Exception ec)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ec);
                return decimal.Zero;
            }
        }
        /// <summary>
        /// Only Dispose sets this flag.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Safe to call repeatedly. The flag is set before base.Dispose runs, so a later call
        /// returns early even if the base throws, and that exception is logged rather than
        /// propagated.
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
            catch (Exception ec)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ec);
            }
        }

        /// <summary>
        /// Both overrides hand back the same nested mapper instance.
        /// </summary>
        public override IItemAsyncMapper<Entities.RasGiri, Business.RasGiriBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<Business.RasGiriBusiness, Entities.RasGiri> MapToDatabase => Mapper;

        /// <summary>
        /// Both flags report true, and the mapper does copy the matching Status and Modified
        /// fields.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;
    }
}
