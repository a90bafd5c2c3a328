/*
 * Converts BioWriteDevice database rows to and from BioWriteDeviceBusiness objects for a
 * repository derived from PersistenceNoGuidRepository. A nested mapper handles both directions.
 * The repository hands that one instance out through MapFromDatabase and MapToDatabase, so the
 * base class's load and save paths all go through it. The class is abstract, so a subclass
 * provides the concrete repository. Disposal runs once, clears the mapper and then defers to the
 * base.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core;
using EntityCache.Core.Repository.Attendance;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class BioWriteDevicePersistenceRepository : PersistenceNoGuidRepository<BioWriteDeviceBusiness, BioWriteDevice>, IBioWriteDeviceRepository
    {
        private class mapper : IItemAsyncMapper<BioWriteDevice, BioWriteDeviceBusiness>, IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDevice>
        {
            /// <summary>
            /// Copies each stored field onto a business object, creating one bound to contextGuid
            /// when none is passed. A null source gives a completed task holding null rather than
            /// an exception.
            /// </summary>
            public Task<BioWriteDeviceBusiness> MapAsync(string contextGuid, BioWriteDevice source, BioWriteDeviceBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new BioWriteDeviceBusiness(contextGuid);

                    // ContextGuid is set even on a destination that was passed in, so a reused
                    // object is rebound to the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HarwareName = source.HarwareName;
                    destination.InsertedDateM = source.InsertedDateM;
                    destination.TryCount = source.TryCount;
                    destination.NextTry = source.NextTry;
                    destination.UserGuid = source.UserGuid;
                    return Task.FromResult(destination);
                }
                catch (Exception e)
                {
                    // The failure is logged, then rethrown with a bare throw so the original stack
                    // trace is kept.
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            /// <summary>
            /// The reverse direction copies the same eight fields onto a new or given
            /// BioWriteDevice. The entity side stores no context.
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
                        destination = new BioWriteDevice();

                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HarwareName = source.HarwareName;
                    destination.InsertedDateM = source.InsertedDateM;
                    destination.TryCount = source.TryCount;
                    destination.NextTry = source.NextTry;
                    destination.UserGuid = source.UserGuid;
                    return Task.FromResult(destination);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            /// <summary>
            /// List mapping is delegated to MapperUtilities, which gets this mapper as the per-item
            /// mapper and 20 as its last argument.
            /// </summary>
            public Task<List<BioWriteDeviceBusiness>> MapListAsync(string contextGuid, IEnumerable<BioWriteDevice> source, List<BioWriteDeviceBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<BioWriteDevice>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceBusiness> source, List<BioWriteDevice> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Both mapping properties return the same Mapper, so after Dispose sets it to null they
        /// both return null.
        /// </summary>
        public override IItemAsyncMapper<BioWriteDevice, BioWriteDeviceBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDevice> MapToDatabase => Mapper;

        public BioWriteDevicePersistenceRepository(ContextHolder db):base(db)
        {
        }
        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a repeated or reentrant call returns at
        /// once. Exceptions during disposal are logged instead of passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        /// <summary>
        /// One mapper per repository, created by the property initializer and shared by both
        /// mapping directions.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }
    }
}
