/*
 * Reads and deletes BioDeviceRel rows and turns them into BioDeviceRelBusiness objects. Each query
 * method gets a context from the holder for the given transaction name, filters BioDeviceRels,
 * returns null when nothing matches, and otherwise loads the rows and converts them through the
 * nested mapper. The context is disposed in the finally block only when no transaction name is
 * given, so work under a named transaction keeps using the same open context. The nested mapper
 * copies the same seven fields in either direction and serves as both MapFromDatabase and
 * MapToDatabase. RemoveAsync deletes one BioGuid/DeviceGuid pair and reports failures through its
 * return value instead of throwing.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class BioDeviceRelPersistenceRepository : PersistenceNoGuidRepository<BioDeviceRelBusiness, BioDeviceRel>, IBioDeviceRelRepository
    {
        /// <summary>
        /// Both mapping properties return the single nested mapper instance, which implements both
        /// directions; after Dispose sets Mapper to null, they return null.
        /// </summary>
        public override IItemAsyncMapper<BioDeviceRel, BioDeviceRelBusiness> MapFromDatabase
            => Mapper;

        public override IItemAsyncMapper<BioDeviceRelBusiness, BioDeviceRel> MapToDatabase
            => Mapper;

        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new mapper();

        public BioDeviceRelPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// The IsDisposed flag makes repeated calls return early, so the base is disposed once; any
        /// exception is logged and swallowed rather than propagated to the caller.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public async Task<IEnumerable<BioDeviceRelBusiness>> GetByBioGuidAsync(Guid bioGuid, CancellationToken token, string tranName)
        {
            // The finally block disposes this context only when tranName is null or empty; with a
            // transaction name the context is left open for the holder and later calls in the same
            // transaction.
            var ocontext = await dbContext.GetContextAsync(tranName);
            // A direct cast, so a context of any other type fails here, before the try block, and
            // is neither logged nor disposed.
            var _context = (Att_ModelContext)ocontext;
            try
            {
                var query = _context.BioDeviceRels.Where(x => x.BioGuid == bioGuid);

                // Any() runs its own round trip before ToListAsync loads the rows, and no match
                // yields null rather than an empty list, so callers must check for null.
                if (query is null || !query.Any())
                {
                    return null;
                }

                var result = await query.ToListAsync(token);
                // The repository's ContextGuid is passed down; the per-item mapping below stamps
                // it onto every business object it fills.
                var model = await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token);
                return model;
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, unlike RemoveAsync, which turns them into a
                // result object.
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _context.DisposeAsync();
                }
            }
        }

        public async Task<IEnumerable<BioDeviceRelBusiness>> GetByDeviceGuidAsync(Guid deviceGuid, CancellationToken token, string tranName)
        {
            var ocontext = await dbContext.GetContextAsync(tranName);
            var _context = (Att_ModelContext)ocontext;
            try
            {
                // Same pattern as GetByBioGuidAsync, filtered on DeviceGuid; null when the device
                // has no rows.
                var query = _context.BioDeviceRels.Where(x => x.DeviceGuid == deviceGuid);

                if (query is null || !query.Any())
                {
                    return null;
                }

                var result = await query.ToListAsync(token);
                var model = await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token);
                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _context.DisposeAsync();
                }
            }
        }

        public async Task<IEnumerable<BioDeviceRelBusiness>> GetByHardwareCodeAsync(int hardwareCode, CancellationToken token, string tranName)
        {
            var ocontext = await dbContext.GetContextAsync(tranName);
            var _context = (Att_ModelContext)ocontext;
            try
            {
                // Filters on the integer HardwareCode; several rows may share one code, and all of
                // them are returned.
                var query = _context.BioDeviceRels.Where(x => x.HardwareCode == hardwareCode);

                if (query is null || !query.Any())
                {
                    return null;
                }

                var result = await query.ToListAsync(token);
                var model = await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token);
                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _context.DisposeAsync();
                }
            }
        }

        public async Task<IEnumerable<BioDeviceRelBusiness>> GetActiveAsync(CancellationToken token, string tranName)
        {
            var ocontext = await dbContext.GetContextAsync(tranName);
            var _context = (Att_ModelContext)ocontext;
            try
            {
                // Status is used directly as the filter, so only rows whose Status is true are
                // returned.
                var query = _context.BioDeviceRels.Where(x => x.Status);

                if (query is null || !query.Any())
                {
                    return null;
                }

                var result = await query.ToListAsync(token);
                var model = await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token);
                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _context.DisposeAsync();
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, int level, CancellationToken token, string tranName)
        {
            var ocontext = await dbContext.GetContextAsync(tranName);
            var _context = (Att_ModelContext)ocontext;
            try
            {
                // Only the first row matching both guids is fetched, so if the pair occurs more
                // than once, one row is removed per call.
                var exist = await _context.BioDeviceRels.FirstOrDefaultAsync(x => x.BioGuid == bioGuid && x.DeviceGuid == deviceGuid, token);

                // A missing pair is not an error: nothing is saved and an empty result object
                // comes back.
                if (exist is not null)
                {
                    _context.BioDeviceRels.Remove(exist);
                    await _context.SaveChangesAsync(token);
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                // The exception is logged and also attached to the returned info, so callers must
                // inspect the result to detect failure.
                return new ReturnedSaveFuncInfo().AddReturnedValue(ex, "");
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _context.DisposeAsync();
                }
            }
        }

        private class mapper : IItemAsyncMapper<BioDeviceRel, BioDeviceRelBusiness>, IItemAsyncMapper<BioDeviceRelBusiness, BioDeviceRel>
        {
            /// <summary>
            /// Maps a database row to a business object, filling the given destination or a freshly
            /// generated default.
            /// </summary>
            public async Task<BioDeviceRelBusiness> MapAsync(string contextGuid, BioDeviceRel source, BioDeviceRelBusiness destination = null,
                        string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // A null source gives a null result, even when a destination object was
                        // supplied.
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        // The default comes from BioDeviceRelBusiness.GenerateDefaultAsync for the
                        // context guid, and the copied fields below then overwrite it.
                        destination = await BioDeviceRelBusiness.GenerateDefaultAsync(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    // The object has just been filled from the database, so it is marked with
                    // EntityChangeSt.None.
                    destination.ChangeStatus = EntityChangeSt.None;
                    return destination;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }

            }

            /// <summary>
            /// Maps a business object back to a database row; ContextGuid and ChangeStatus are not
            /// carried over, only the seven data fields.
            /// </summary>
            public Task<BioDeviceRel> MapAsync(string contextGuid, BioDeviceRelBusiness source, BioDeviceRel destination = null,
                        string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // Nothing here is awaited, so results are wrapped with Task.FromResult; a
                        // null source again gives null.
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // With no destination, a new entity is created; a supplied one, for
                        // example a tracked row, is updated in place.
                        destination = new BioDeviceRel();
                    }

                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }

            }

            /// <summary>
            /// List conversion is delegated to MapperUtilities.MapListAsync with this mapper and
            /// the optional destination list.
            /// </summary>
            public Task<List<BioDeviceRelBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRel> source, List<BioDeviceRelBusiness> destination = null,
                        string tranName = "", CancellationToken token = default)
                        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// The reverse list overload goes through the same helper with business objects as the
            /// source.
            /// </summary>
            public Task<List<BioDeviceRel>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelBusiness> source, List<BioDeviceRel> destination = null,
                        string tranName = "", CancellationToken token = default)
                        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
