/*
 * Stores GPS points in a local SQLite table and converts them to and from the GPSBusiness objects
 * that callers work with. A private two-way mapper copies every column field by field, and the
 * base repository reaches it through MapFromDatabase and MapToDatabase. GetAllNotSentAsync reads a
 * batch of stored points in GPSTime order, and RemoveAllAsync deletes points by Guid, retrying the
 * whole batch after a one-second pause if a delete throws. Every public method first checks
 * IsDisposed, which Dispose sets before it releases the base class.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Adds batch reads and Guid deletes to the synced base repository. Both methods follow the
    /// same pattern: an IsDisposed guard, a JaegerMonitor scope, and errors logged rather than
    /// thrown.
    /// </summary>
    internal class GpsPersistenceRepository : PersistenceSyncRepository<GPSBusiness, Gps>, IGpsRepository, IEditableDelivery
    {
        /// <summary>
        /// Kept from the constructor so the queries below can reach the Gps table directly.
        /// </summary>
        SQLiteAsyncConnection AsyncConnection;
        /// <summary>
        /// Both flags are true, matching the mapper, which copies Status and Modified in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #region Mappers
        /// <summary>
        /// One instance serves both mapping directions, and both mapper properties at the end of
        /// the class return it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        private class mapper : IItemAsyncMapper<GPSBusiness, Gps>, IItemAsyncMapper<Gps, GPSBusiness>
        {
            /// <summary>
            /// Returns null for a null source. Otherwise it fills the given destination, or a new
            /// Gps if none is given, with every field in turn. If a copy throws, the error is
            /// logged and the partly filled destination is returned instead of an exception.
            /// </summary>
            public async Task<Gps> MapAsync(string contextGuid, GPSBusiness source, Gps destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new Gps();
                    }

                    destination.Accuracy = source.Accuracy;
                    destination.Activity = source.Activity;
                    destination.Altitude = source.Altitude;
                    destination.Bearing = source.Bearing;
                    destination.ColorHex = source.ColorHex;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Distance = source.Distance;
                    destination.FromLastPointDistance = source.FromLastPointDistance;
                    destination.FromStartPointDistance = source.FromStartPointDistance;
                    destination.GPSTime = source.GPSTime;
                    destination.Icon = source.Icon;
                    destination.Latitude = source.Latitude;
                    destination.Longitude = source.Longitude;
                    destination.PointDurationSeconds = source.PointDurationSeconds;
                    destination.PreviewsID = source.PreviewsID;
                    destination.Speed = source.Speed;
                    destination.Time = source.Time;
                    destination.UId = source.UId;
                    destination.UserAccGuid = source.UserAccGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return destination;

                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
                return destination;
            }
            /// <summary>
            /// Mirrors the other direction. It also stamps the caller's contextGuid onto the
            /// object, both when creating it and when reusing a given destination.
            /// </summary>
            public async Task<GPSBusiness> MapAsync(string contextGuid, Gps source, GPSBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new GPSBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;

                    destination.Accuracy = source.Accuracy;
                    destination.Activity = source.Activity;
                    destination.Altitude = source.Altitude;
                    destination.Bearing = source.Bearing;
                    destination.ColorHex = source.ColorHex;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Distance = source.Distance;
                    destination.FromLastPointDistance = source.FromLastPointDistance;
                    destination.FromStartPointDistance = source.FromStartPointDistance;
                    destination.GPSTime = source.GPSTime;
                    destination.Icon = source.Icon;
                    destination.Latitude = source.Latitude;
                    destination.Longitude = source.Longitude;
                    destination.PointDurationSeconds = source.PointDurationSeconds;
                    destination.PreviewsID = source.PreviewsID;
                    destination.Speed = source.Speed;
                    destination.Time = source.Time;
                    destination.UId = source.UId;
                    destination.UserAccGuid = source.UserAccGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    // Set after every field copy, so the loaded object always ends in the None
                    // change state, whatever the copies above did to it.
                    destination.ChangeStatus = EntityChangeSt.None;
                    return destination;

                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
                return destination;
            }
            /// <summary>
            /// Hands the list to MapperUtilities with this mapper as the per-item converter; the
            /// token is not passed along.
            /// </summary>
            public Task<List<Gps>> MapListAsync(string contextGuid, IEnumerable<GPSBusiness> source, List<Gps> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source,
                                             contextGuid: contextGuid,
                                             mapper: this,
                                             destination: destination,
                                             tranName: tranName);

            }
            public Task<List<GPSBusiness>> MapListAsync(string contextGuid, IEnumerable<Gps> source, List<GPSBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source,
                                             contextGuid: contextGuid,
                                             mapper: this,
                                             destination: destination,
                                             tranName: tranName);

            }
        }
        #endregion
        #region Methords
        /// <summary>
        /// The connection goes to the base class and is also kept in AsyncConnection for the
        /// queries in this class.
        /// </summary>
        public GpsPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);

            AsyncConnection = asyncConnection;
        }

        /// <summary>
        /// Sorts the whole table by GPSTime ascending and keeps the first count rows, with no
        /// filter on delivery or status. For example, count 50 on a 120-row table gives the 50
        /// earliest points. On any error it logs and returns null, not an empty list.
        /// </summary>
        public async Task<List<GPSBusiness>> GetAllNotSentAsync(int count, string tranName)
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);

            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    var result = await AsyncConnection.Table<Gps>()
                         .OrderBy(o => o.GPSTime)
                         .Take(count)?.ToListAsync();

                    // Rows come back as GPSBusiness objects tagged with this repository's
                    // ContextGuid and marked unchanged.
                    return await MapFromDatabase.MapListAsync(ContextGuid, result);
                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
            }
            return null;
        }
        /// <summary>
        /// Deletes one row per Guid in sequence. Any exception restarts the whole list after one
        /// second with MaxTryCount reduced by one, so a value of 2 allows up to three passes. Rows
        /// removed in an earlier pass simply match nothing on the retry.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, short MaxTryCount, string tranName)
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // An empty res deletes nothing and returns an empty result.
                    foreach (Guid guid in res)
                        await AsyncConnection
                        .Table<Gps>()
                        .DeleteAsync(d => d.Guid == guid);
                }
                catch (Exception x)
                {
                    // Once retries run out, the exception is recorded in the returned info and
                    // logged instead of being thrown.
                    if (MaxTryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The result of the retried call replaces this call's ret entirely.
                        return await RemoveAllAsync(res, --MaxTryCount, tranName);
                    }
                    ret.AddReturnedValue(x);
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
            }
            return ret;
        }



        #endregion
        #region IDisposable Support
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// A second call returns at once. Exceptions raised while disposing the base are logged and
        /// swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Set before base.Dispose, so the guards in the methods above reject calls even if
                // the base teardown fails.
                IsDisposed = true;
                base.Dispose();
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
        #endregion

        /// <summary>
        /// Both directions resolve to the same private mapper instance.
        /// </summary>
        public override IItemAsyncMapper<Gps, GPSBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<GPSBusiness, Gps> MapToDatabase => Mapper;
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<GPSBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName = null) => GetAllNotSentAsync(count, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, short MaxTryCount, CancellationToken token, string tranName = null) => RemoveAllAsync(res, MaxTryCount, tranName);

    }
}
