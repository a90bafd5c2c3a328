/*
 * Loads and stores biometric records through the EF Core Att_ModelContext and converts between the
 * Biometric entity and BiometricBusiness with one nested mapper that handles both directions.
 * GetAsync by guid reads the row, maps it and then fills its details through a
 * BiometricDetailPersistenceRepository built on the same ContextHolder. SaveAsync needs a
 * transaction name, writes the row and then deletes and rewrites its details, in that order. The
 * reads get a context from dbContext.GetContextAsync and dispose it themselves only when no
 * transaction name is given. MapFromDatabase and MapToDatabase both return the same Mapper, which
 * Dispose sets to null.
 */
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal class BiometricPersistenceRepository : JallaLio.Persistence.PersistenceRepository<BiometricBusiness, Biometric>, IBiometricRepository
    {

        /// <summary>
        /// The two directions copy different field sets: entity to business leaves
        /// FingerPrintCount, HasPalm, HasFace, HasCard and HasPassword untouched on the
        /// destination, while business to entity copies them.
        /// </summary>
        class mapper :
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric, BiometricBusiness>,
            IItemAsyncMapper<BiometricBusiness, SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric>
        {
            /// <summary>
            /// A null source gives a completed task holding null, whatever destination was passed.
            /// A given destination is overwritten in place and returned; otherwise a new
            /// BiometricBusiness is built for contextGuid. tranName and token are not read.
            /// </summary>
            public Task<BiometricBusiness> MapAsync(string contextGuid, Biometric source, BiometricBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new BiometricBusiness(contextGuid);

                    // Set even on a destination the caller passed in, so the result always carries
                    // the caller's context guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DeviceGroup = source.DeviceGroup;
                    destination.PersonGuid = source.PersonGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    // Mapping failures are logged and then rethrown unchanged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<Biometric> MapAsync(string contextGuid, BiometricBusiness source, Biometric destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Biometric();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DeviceGroup = source.DeviceGroup;
                    destination.PersonGuid = source.PersonGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.FingerPrintCount = source.FingerPrintCount;
                    destination.HasPalm = source.HasPalm;
                    destination.HasFace = source.HasFace;
                    destination.HasCard = source.HasCard;
                    destination.HasPassword = source.HasPassword;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Both list overloads pass this mapper to MapperUtilities.MapListAsync for the
            /// per-item work; the token is not forwarded.
            /// </summary>
            public Task<List<BiometricBusiness>> MapListAsync(string contextGuid, IEnumerable<Biometric> source, List<BiometricBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<Biometric>> MapListAsync(string contextGuid, IEnumerable<BiometricBusiness> source, List<Biometric> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Both properties return Mapper, so they yield null once Dispose has run.
        /// </summary>
        public override IItemAsyncMapper< SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric, BiometricBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper< BiometricBusiness, SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric> MapToDatabase => Mapper;

        mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Built in the constructor on the same ContextHolder, so detail reads and writes share
        /// this repository's contexts.
        /// </summary>
        BiometricDetailPersistenceRepository _detRep;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        public BiometricPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
            _detRep = new BiometricDetailPersistenceRepository(db);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // Set before base.Dispose so repeated calls return at once; an exception from the
                // base is logged and not rethrown.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async override Task<BiometricBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // followed by a dispose.
            var context = (JallaLio.Model.Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            using (var j = new JaegerMonitor())
                try
                {
                    // SingleOrDefaultAsync throws if more than one row has this guid; that
                    // exception lands in the general catch, which logs and rethrows it.
                    var source = await context.Biometrics.SingleOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                    // A missing row returns null without any detail lookup.
                    if (source == null) return null;

                    var ret = await MapFromDatabase.MapAsync(ContextGuid, source, null, tranName, token).ConfigureAwait(false);
                    // Fills the details into the mapped object ret, using the same tranName.
                    await _detRep.GetAllAsync(ret, token, tranName).ConfigureAwait(false);

                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Failures whose messages contain these texts are rethrown as a bare
                    // OperationCanceledException, so callers see a cancellation and nothing is
                    // logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    // Without a transaction name the context is private to this call and is
                    // disposed; with one it stays open for later calls under that name.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BiometricBusiness item, CancellationToken token, string tranName)
        {
            // An empty string is rejected as well as null, so every save runs under a named
            // transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var ret = new ReturnedSaveFuncInfo();

            using (var j = new JaegerMonitor())
                try
                {
                    var context = (JallaLio.Model.Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));

                    // The new guid is written back onto item, so the caller sees it and the
                    // details below are stored under it.
                    if (item.Guid == Guid.Empty)
                        item.Guid = Guid.NewGuid();

                    var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(dbItem, dbItem.Guid).ConfigureAwait(false));
                    // If the row write reports an error, the method returns before touching the
                    // details, so the stored details stay as they were.
                    if (ret.HasError) return ret;
                    // Details are replaced as a whole: with 5 stored rows and 3 in DetailList, all
                    // 5 are removed and the 3 are written. A failed removal is only added to ret
                    // and does not stop the save below.
                    ret.AddReturnedValue(await _detRep.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                    ret.AddReturnedValue(await _detRep.SaveAsync(item?.DetailList.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures are logged and rethrown, so the caller gets the exception and
                    // not ret.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
        }
        /// <summary>
        /// Looks a row up by person and device group, comparing the group as an int. Unlike the
        /// guid overload it does not load details, and it throws if more than one row matches.
        /// </summary>
        public async Task<BiometricBusiness> GetAsync(Guid personGuid, EnDeviceGroup deviceGroup, CancellationToken token, string tranName)
        {
            var context = (JallaLio.Model.Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            using (var j = new JaegerMonitor())
                try
                {
                    var source = await context.Biometrics.SingleOrDefaultAsync(x => x.PersonGuid == personGuid && (int)x.DeviceGroup == (int)deviceGroup, token).ConfigureAwait(false);
                    if (source == null) return null;

                    return await MapFromDatabase.MapAsync(ContextGuid, source, null, tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    // Same rule as the guid lookup: the context is disposed only when no
                    // transaction name was given.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
        }
    }
}
