/*
 * A repository that stores GPS points, converting between the business objects handed to callers
 * and the entity rows kept in the database context. One nested mapper instance copies the same set
 * of fields in both directions. Both MapFromDatabase and MapToDatabase return that instance to the
 * base repository. Reads fetch a batch of rows and map them back to business objects. Deletes run
 * raw SQL statements on the context of a named transaction, and their failures are collected in a
 * ReturnedSaveFuncInfo instead of being thrown. Dispose clears the shared mapper, so no mapping
 * can run after it.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// HasStatus and HasModified are both reported as true to the base repository, matching the
    /// ServerStatus and Modified fields that the mapper copies.
    /// </summary>
    internal class GpsPersistenceRepository : PersistenceSyncRepository<GPSBusiness, JallaLio.Entities.Gps>, IGpsRepository
    {
        /// <summary>
        /// One class implements both mapping directions, so a single instance can serve as the
        /// mapper for loading and for saving.
        /// </summary>
        class mapper : IItemAsyncMapper<GPSBusiness, JallaLio.Entities.Gps>, IItemAsyncMapper<JallaLio.Entities.Gps, GPSBusiness>
        {
            #region IItemAsyncMapper<GPS,GPSBusiness> Members

            public Task<JallaLio.Entities.Gps> MapAsync(string contextGuid, GPSBusiness source, JallaLio.Entities.Gps destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (JaegerMonitor jaeg = new JaegerMonitor())
                {
                    try
                    {
                        // A null source gives a completed task holding null rather than an empty
                        // entity, and a supplied destination is discarded in that case.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A caller-supplied destination is filled in place, so an existing tracked
                        // entity can be updated without creating a new one.
                        if (destination == null)
                            destination = new JallaLio.Entities.Gps();

                        // The field list here must stay identical to the one in the reverse
                        // mapping; a field added to only one side would silently drop out on a
                        // round trip.
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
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
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception err)
                    {
                        // Cancellation and a closed connection are recognised only by matching
                        // these exact message texts, and are rethrown as
                        // OperationCanceledException without being logged; any other error is
                        // logged and rethrown unchanged.
                        if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(err);
                        throw;
                    }

                }



                return Task.FromResult(destination);
            }

            public Task<GPSBusiness> MapAsync(string contextGuid, JallaLio.Entities.Gps source, GPSBusiness destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (JaegerMonitor jaeg = new JaegerMonitor())
                {
                    try
                    {

                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }


                        // The context guid is applied even to a supplied destination, so a reused
                        // business object always carries the context of the current call.
                        if (destination == null)
                            destination = new GPSBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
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
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;

                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception err)
                    {
                        if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(err);
                        throw;
                    }
                }

                return Task.FromResult(destination);
            }
            public Task<List<JallaLio.Entities.Gps>> MapListAsync(string contextGuid, IEnumerable<GPSBusiness> source, List<JallaLio.Entities.Gps> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping is delegated to MapperUtilities, which receives this same instance
                // as the per-item mapper, so the null and destination rules above apply to each
                // element.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<GPSBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Gps> source, List<GPSBusiness> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion

        }

        public GpsPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }


        /// <summary>
        /// This single instance backs both MapFromDatabase and MapToDatabase; Dispose sets it to
        /// null, after which both properties return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Takes the first count rows of the Gps set, without a filter or ordering of its own, and
        /// maps them to business objects under this repository's ContextGuid.
        /// </summary>
        public async Task<List<GPSBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName)
        {
            // The context is obtained before the try block, so a failure here is neither logged
            // nor translated into a cancellation, and the finally block does not run.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor jaeg = new JaegerMonitor())
            {
                try
                {
                    var res = dbcontext.Gps?.Take(count)?.ToList();

                    return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception err)
                {
                    if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(err);
                    throw;
                }
                finally
                {
                    // With no transaction name the context is owned by this call and disposed
                    // here; with a name it belongs to the transaction and stays open for later
                    // calls.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Deletes one GPS row by guid inside an existing transaction; errors are logged and
        /// returned in the result rather than thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            // A transaction name is required because the delete must run on a context shared with
            // the caller's transaction, which this method never disposes.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            var ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor jaeg = new JaegerMonitor())
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The guid is written in its default hyphenated text form, converted to upper
                    // case, and compared as a string literal in the SQL text, with a 30 second
                    // command timeout.
                    await dbcontext.ExecuteNoneQueryAsync("delete from Acc_Gps where Guid='" + guid.ToString().ToUpper() + "'",
                         null, tranName, token, "", CommandType.Text, 30).ConfigureAwait(false);
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                    ret.AddReturnedValue(err);
                }
            return ret;
        }
        /// <summary>
        /// Forwards to the overload without tryCount; the delete loop runs once.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, short tryCount, CancellationToken token, string tranName) => RemoveAllAsync(res, token, tranName);
        /// <summary>
        /// Deletes each guid in turn on the transaction's context; an empty sequence runs no
        /// statements and returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            var ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor jaeg = new JaegerMonitor())
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Statements run one after another; the first failure ends the loop, and rows
                    // deleted before it stay deleted within the transaction.
                    foreach (var guid in res)
                    {

                        await dbcontext.ExecuteNoneQueryAsync("delete from Acc_Gps where Guid='" + guid.ToString().ToUpper() + "'",
                            null, tranName, token, "", CommandType.Text, 30).ConfigureAwait(false);

                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
            return ret;
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeated calls are harmless because IsDisposed is set before any cleanup, and an
        /// exception thrown during cleanup is logged, not propagated.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
            }
        }
        /// <summary>
        /// Both properties return the same Mapper instance, so after Dispose neither direction can
        /// map.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Gps, GPSBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<GPSBusiness, JallaLio.Entities.Gps> MapToDatabase => Mapper;
    }
}
