/*
 * Moves GPS point records between the database entity Gps and the business object GPSBusiness, on
 * top of a generic sync repository base. Reads take a context from the shared ContextHolder by
 * transaction name, query the Gps set and pass the rows to the nested mapper. That same mapper
 * serves both mapping directions for the base class. Deletes run raw SQL text on the context of a
 * named transaction, so callers must supply that name; their failures are logged and returned
 * inside a ReturnedSaveFuncInfo rather than thrown. A context is disposed here only by the read
 * path, and only when no transaction name was given.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class GpsPersistenceRepository : PersistenceSyncRepository<GPSBusiness, Gps>, IGpsRepository
    {
        /// <summary>
        /// One mapper instance, created with the repository, backs both MapFromDatabase and
        /// MapToDatabase; Dispose sets it to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public GpsPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #region Prop
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion
        #region IGpsRepository members
        /// <summary>
        /// Loads up to count Gps rows and maps each to a GPSBusiness tagged with this repository's
        /// ContextGuid; the query applies only Take(count), so no other condition narrows the rows.
        /// </summary>
        public async Task<List<GPSBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here reaches the caller without
            // being logged, and the finally block never runs for it.
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new();
            try
            {
                // ToList executes the query at once; the null-conditional operators turn a null
                // Gps set into a null list, which is then handed to the list mapper as is.
                var res = dbcontext.Gps?.Take(count)?.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token);
            }
            catch (Exception e)
            {
                // Logs with an empty message and rethrows with throw; alone, which keeps the
                // original stack trace.
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // With no transaction name the context is treated as owned by this call and
                // disposed; with a name it is left open for later calls in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Deletes one Gps row by Guid inside the named transaction; unlike the read method, this
        /// one never disposes the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, Int16 tryCount, CancellationToken token, string tranName)
        {
            // The check sits before the try, so the ArgumentNullException reaches the caller
            // instead of being folded into the returned info.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            // Comes back with no added values when the delete completes; an exception from getting
            // the context or from the command is added to it instead of being thrown.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // The Guid is formatted upper-case, for example 'A1B2...'. The command is passed
                // as text with a 30 second timeout.
                await dbcontext.ExecuteNoneQueryAsync($"delete from Acc_Gps where Guid='{guid.ToString().ToUpper()}'"
                    , null
                    , tranName
                    , token
                    , ""
                    , CommandType.Text
                    , 30);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Deletes each Guid in res with its own command, in enumeration order, all on one
        /// transaction context. An empty sequence issues no commands and returns an info with
        /// nothing added.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, Int16 MaxTryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // The first failing delete ends the loop. For example, with three Guids where the
                // second fails: the first delete has run, the second's exception is caught and
                // recorded, and the third is never attempted.
                foreach (var guid in res)
                {
                    await dbcontext.ExecuteNoneQueryAsync($"delete from Acc_Gps where Guid='{guid.ToString().ToUpper()}'"
                       , null
                       , tranName
                       , token
                       , ""
                       , CommandType.Text
                       , 30);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Set on the first Dispose call, so later calls return early and base.Dispose runs at most
        /// once.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // Clearing the mapper makes MapFromDatabase and MapToDatabase return null from
                // here on.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // Errors during disposal are logged and not rethrown, so the exception does not
                // escape Dispose.
                Log.Error(e, "");
            }
        }
        #endregion


        #region Mapper

        /// <summary>
        /// Both properties return the same object; the declared interface type decides which
        /// MapAsync overload a caller reaches.
        /// </summary>
        public override IItemAsyncMapper<Gps, GPSBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<GPSBusiness, Gps> MapToDatabase { get => Mapper; }
        /// <summary>
        /// Keeps no state: each direction copies the same fields one by one, so a field added to
        /// Gps or GPSBusiness must be added to both MapAsync methods to survive a round trip.
        /// </summary>
        private class mapper :
          IItemAsyncMapper<GPSBusiness, Gps>
         , IItemAsyncMapper<Gps, GPSBusiness>
        {


            public Task<Gps> MapAsync(string contextGuid,GPSBusiness source, Gps destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    // A null source gives a null result rather than an exception, even when a
                    // destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A passed-in destination is overwritten in place and returned; otherwise a
                    // new Gps is created.
                    destination ??= new Gps();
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
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<GPSBusiness> MapAsync(string contextGuid,Gps source, GPSBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The constructor already receives contextGuid, but the assignment through the
                    // BaseBusiness cast also re-tags a passed-in destination with the caller's
                    // context.
                    destination ??= new GPSBusiness(contextGuid);
                    ((BaseBusiness<GPSBusiness>)destination).ContextGuid = contextGuid;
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
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Gps>> MapListAsync(string contextGuid, IEnumerable<GPSBusiness> source, List<Gps> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast makes MapperUtilities call the business-to-entity overload for each
                // item.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<GPSBusiness, Gps>)this, destination, tranName);
            }

            public Task<List<GPSBusiness>> MapListAsync(string contextGuid, IEnumerable<Gps> source, List<GPSBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // This direction is the one GetAllNotSentAsync uses to turn query rows into
                // business objects.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Gps, GPSBusiness>)this, destination, tranName);
            }
        }

        #endregion
    }
}
