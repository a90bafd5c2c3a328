/*
 * Keeps the queue of pending biometric writes per device and records the outcome that comes back
 * for each entry. Every database call needs a non-empty transaction name, which is used to fetch
 * the shared `Att_ModelContext`. `SaveAsync` maps a business item to a row and hands it to
 * `AddOrUpdateAsync`, and `SaveRangeAsync` repeats that call for each item. `SetSaveResult` finds
 * the queued row for a device response and writes a log entry through `BioWriteDeviceLogBusiness`.
 * On success it removes the row; on failure it keeps the row and stores the error message on it.
 * The nested mapper converts between rows and business objects, and the derived repository
 * supplies fetching and listing.
 */
using System;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.EventArgs;
using PacketParser.Mapping;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class BioWriteDeviceMasterPersistenceRepository : PersistenceNoGuidRepository<BioWriteDeviceBusiness, BioWriteDevice>, IBioWriteDeviceRepository
    {
        /// <summary>
        /// A single two-way mapper backs both mapping properties; it becomes null once `Dispose`
        /// runs.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<BioWriteDevice, BioWriteDeviceBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDevice> MapToDatabase { get => Mapper; }

        public abstract Task<BioWriteDeviceBusiness> FetchNextForSendAsync(Guid deviceGuid, CancellationToken token, string tranName);
        public abstract Task<IEnumerable<BioWriteDeviceModel>> GetAllAync(string contextGuid, CancellationToken token, string tranName);
        public bool IsDisposed { get; private set; } = false;

        public BioWriteDeviceMasterPersistenceRepository(ContextHolder db) : base(db)
        {

        }



        /// <summary>
        /// The dispose step is guarded by `IsDisposed`, so only the first call reaches
        /// `base.Dispose`, and an exception is logged and swallowed.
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
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Saves one queued entry inside the context bound to `tranName`. Unlike `SetSaveResult`,
        /// failures here are thrown to the caller.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BioWriteDeviceBusiness item, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The check runs before any context lookup, so a null or empty name fails at once with
            // nothing mapped or written.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                Att_ModelContext context = (Att_ModelContext)await dbContext.GetContextAsync(tranName);
                BioWriteDevice data = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // The entity is passed along with `BioGuid`, `DeviceGuid` and `HardwareCode` from
                // the mapped row, and the call's outcome is added to the result.
                res.AddReturnedValue(await context.AddOrUpdateAsync(data, data.BioGuid, data.DeviceGuid, data.HardwareCode));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so a cancelled save is not recorded as
                // an error.
                throw;
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                // The exception is recorded on `res` and then rethrown, so the caller sees the
                // exception and not this result object.
                res.AddReturnedValue(exc);
                throw;
            }

            return res;
        }
        /// <summary>
        /// The items are saved one by one through `SaveAsync` in the same transaction. The first
        /// exception, including a cancellation, ends the loop and is returned inside the result
        /// instead of being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BioWriteDeviceBusiness> items, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveRangeAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                // A null or empty sequence returns an empty result without touching the context.
                if (items?.Any() != true)
                {
                    return ret;
                }
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName));
                }

            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }

            return ret;
        }

        /// <summary>
        /// Applies a device's response to its queued row and returns a result in every case;
        /// cancellation and other failures are reported inside it rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<BioWriteDeviceCompositeKey> item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using JaegerMonitor monitor = new JaegerMonitor("SetSaveResult");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                Att_ModelContext context = (Att_ModelContext)await dbContext.GetContextAsync(tranName);
                // The row is matched on `BioGuid`, `DeviceGuid` and `MessageType` from the
                // response key.
                BioWriteDevice data = await context.BioWriteDevices.Where(x => x.BioGuid == item.Key.BioGuid && x.DeviceGuid == item.Key.DeviceGuid && x.MessageType == item.Key.MessageType).FirstOrDefaultAsync(token);
                // A response with no matching row is ignored and an empty result is returned.
                if (data == null)
                {
                    return res;
                }

                // The database-to-business mapper demands a destination, so a fresh object is
                // generated from the row's inserted date and message type and then filled from the
                // row.
                BioWriteDeviceBusiness model = await MapFromDatabase.MapAsync(ContextGuid, data, await BioWriteDeviceBusiness.GenerateNewAsync(ContextGuid, data.InsertedDateM, data.MessageType, null, "", default), tranName, token);
                if (item.SaveResultStatus)
                {
                    // The log entry is written with `ReturnedState.OldData` and an empty message
                    // before the row is removed, so the mapped data is captured first.
                    res.AddReturnedValue(await BioWriteDeviceLogBusiness.GenerateAndSaveLogAsync(ContextGuid, model, ReturnedState.OldData, "", token, tranName));
                    // Only the context's tracked state is changed here; this method makes no
                    // `SaveChanges` call.
                    context.Remove(data);
                }
                else
                {
                    // On failure the log carries the device's message, and the row stays queued
                    // with that message attached.
                    res.AddReturnedValue(await BioWriteDeviceLogBusiness.GenerateAndSaveLogAsync(ContextGuid, model, ReturnedState.Failed, item.Message, token, tranName));

                    data.Message = item.Message;
                    context.Update(data);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded as a token-cancelled error on the result and not
                // rethrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                res.AddReturnedValue(exc);
            }

            return res;
        }

        class mapper : IItemAsyncMapper<BioWriteDevice, BioWriteDeviceBusiness>, IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDevice>
        {
            /// <summary>
            /// A caller-supplied destination is required; a null destination throws even when
            /// `source` is null, so this check comes before the null-source case.
            /// </summary>
            public Task<BioWriteDeviceBusiness> MapAsync(string contextGuid, BioWriteDevice source, BioWriteDeviceBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (destination == null)
                {
                    throw new ArgumentNullException("Please Pass a New Object");
                }
                try
                {
                    // A null row still maps to a null result once a destination has been given.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HarwareName = source.HarwareName;
                    destination.InsertedDateM = source.InsertedDateM;
                    destination.TryCount = source.TryCount;
                    destination.NextTry = source.NextTry;
                    destination.UserGuid = source.UserGuid;
                    destination.MessageType = source.MessageType;


                    return Task.FromResult(destination);
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            /// <summary>
            /// Creates a row when none is given. `Message` is not among the copied fields, so this
            /// direction never sets it.
            /// </summary>
            public Task<BioWriteDevice> MapAsync(string contextGuid, BioWriteDeviceBusiness source, BioWriteDevice destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new BioWriteDevice();
                    }

                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HarwareName = source.HarwareName;
                    destination.InsertedDateM = source.InsertedDateM;
                    destination.TryCount = source.TryCount;
                    destination.NextTry = source.NextTry;
                    destination.UserGuid = source.UserGuid;
                    destination.MessageType = source.MessageType;

                    return Task.FromResult(destination);
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            public Task<List<BioWriteDeviceBusiness>> MapListAsync(string contextGuid, IEnumerable<BioWriteDevice> source, List<BioWriteDeviceBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list is mapped through `MapperUtilities` with this mapper and the fixed
                // argument 20, as in the reverse overload below.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<BioWriteDevice>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceBusiness> source, List<BioWriteDevice> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
