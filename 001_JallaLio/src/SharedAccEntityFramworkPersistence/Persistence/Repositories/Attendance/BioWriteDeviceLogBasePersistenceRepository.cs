/*
 * Holds the shared persistence logic for write-device log records and converts between stored
 * `BioWriteDeviceLog` rows and `BioWriteDeviceLogBusiness` objects. The base repository reads and
 * writes through `MapFromDatabase` and `MapToDatabase`, and both return the same nested mapper
 * instance. The biometric payload is kept as a JSON string in the row and as a `BiometricBusiness`
 * object on the business side. The derived repository supplies the filtered `GetAllAsync` query.
 * `Dispose` drops the mapper, so neither mapping property is usable afterwards.
 */
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters.Attendance;
using PacketParser.Mapping;
using System;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Persistence;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class BioWriteDeviceLogBasePersistenceRepository : PersistenceRepository<BioWriteDeviceLogBusiness, BioWriteDeviceLog>, IBioWriteDeviceLogRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<PacketParser.BusinessLayer.Models.Attendance.BioWriteDeviceLogModel>> GetAllAsync(PacketParser.Filters.Attendance.BioWriteDeviceLogFilter filter, System.Threading.CancellationToken token, string tranName = null);
        /// <summary>
        /// One mapper instance implements both conversion directions, so the two overrides below
        /// expose the same object; it becomes null once `Dispose` runs.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<BioWriteDeviceLog, BioWriteDeviceLogBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<BioWriteDeviceLogBusiness, BioWriteDeviceLog> MapToDatabase { get => Mapper; }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; } = false;

        public BioWriteDeviceLogBasePersistenceRepository(ContextHolder db) : base(db)
        {


        }
        /// <summary>
        /// Repeated calls return at the `IsDisposed` check, so `base.Dispose` runs at most once,
        /// and any exception is logged rather than thrown to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before `base.Dispose` is called, so a throw from the base is
                // logged once and is not retried by a later call.
                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        class mapper : IItemAsyncMapper<BioWriteDeviceLog, BioWriteDeviceLogBusiness>, IItemAsyncMapper<BioWriteDeviceLogBusiness, BioWriteDeviceLog>
        {
            /// <summary>
            /// Copies a stored row onto a business object and creates one bound to `contextGuid`
            /// when the caller passes none.
            /// </summary>
            public Task<BioWriteDeviceLogBusiness> MapAsync(string contextGuid, BioWriteDeviceLog source, BioWriteDeviceLogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null row yields a null result instead of an exception, even when a
                    // destination object was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new BioWriteDeviceLogBusiness(contextGuid);
                    }
                    // The context is overwritten even on a supplied destination, so a reused
                    // object ends up bound to the caller's `contextGuid`.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HardwareName = source.HardwareName;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.Result = source.Result;
                    destination.BioGuid = source.BioGuid;
                    destination.UserGuid = source.UserGuid;
                    // Only a non-empty JSON string is parsed; otherwise `BioInfo` keeps whatever
                    // the destination already held, for example a value left from an earlier
                    // mapping into the same object.
                    if (!string.IsNullOrEmpty(source.BioInfo))
                    {
                        destination.BioInfo = source.BioInfo.FromJson<BiometricBusiness>();
                    }


                    return Task.FromResult(destination);
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            /// <summary>
            /// The reverse copy turns business values into a row, builds a new `BioWriteDeviceLog`
            /// when none is given and has no context to set.
            /// </summary>
            public Task<BioWriteDeviceLog> MapAsync(string contextGuid, BioWriteDeviceLogBusiness source, BioWriteDeviceLog destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new BioWriteDeviceLog();
                    }
                    destination.Guid = source.Guid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.HardwareName = source.HardwareName;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.Result = source.Result;
                    destination.BioGuid = source.BioGuid;
                    // The business side allows a missing user; a null `UserGuid` is written as
                    // `Guid.Empty` rather than left null.
                    destination.UserGuid = source.UserGuid ?? Guid.Empty;
                    // A null `BioInfo` skips serialization, so a reused row keeps its earlier JSON
                    // text.
                    if (source.BioInfo != null)
                    {
                        destination.BioInfo = source.BioInfo.ToStringJson();
                    }

                    return Task.FromResult(destination);
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            public Task<List<BioWriteDeviceLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceLog> source, List<BioWriteDeviceLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list is built by `MapperUtilities`, which receives this mapper as the
                // per-item converter together with the fixed argument 20; the reverse overload
                // below does the same.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<BioWriteDeviceLog>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceLogBusiness> source, List<BioWriteDeviceLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
