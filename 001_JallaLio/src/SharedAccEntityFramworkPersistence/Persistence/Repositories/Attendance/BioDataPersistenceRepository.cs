/*
 * Reads biometric enrolment rows (BioData) through an Entity Framework context and returns them as
 * BioDataBusiness objects, using a nested mapper that converts in both directions. Each query gets
 * its context from dbContext.GetContextAsync(tranName) and disposes it in finally only when
 * tranName is null or empty, so a context obtained under a transaction name is left open after the
 * call. Failures are logged through WebErrorLog and rethrown. Only the async mappers are
 * available, and both directions return the same mapper instance.
 */
using JallaLio;
using JallaLio.Model;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using JallaLio.Persistence;
using PacketParser.Entities.Attendance.Biometric;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class BioDataPersistenceRepository : PersistenceRepository<BioDataBusiness, BioData>, IBioDataRepository, IDisposable
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The synchronous mapper is not provided, so any caller that reads this property gets a
        /// NotSupportedException instead of a mapper.
        /// </summary>
        public override IItemMapper<BioData, BioDataBusiness> MapFromDatabaseNoneAsync { get { throw new NotSupportedException(); } }
        public override IItemAsyncMapper<BioData, BioDataBusiness> MapFromDatabase { get { return this.Mapper; } }
        public override IItemAsyncMapper<BioDataBusiness, BioData> MapToDatabase { get { return this.Mapper; } }
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// One mapper instance serves both mapping directions; Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public BioDataPersistenceRepository(ContextHolder db) : base(db) { }
        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns here. Because the flag is set before base.Dispose
                // runs, later calls also return early if the base throws, and that exception is
                // logged rather than rethrown.
                if (IsDisposed) return;
                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns one row for the person, or null if the Guid is empty or no row matches. The
        /// query has no ordering, so when a person has several rows any one of them may be
        /// returned.
        /// </summary>
        public async Task<BioDataBusiness> GetByPersonAsync(Guid personGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var context = (Att_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                // The context has already been obtained at this point, so an empty Guid still
                // passes through finally and disposes a non-transaction context.
                if (personGuid == Guid.Empty) return null;
                var model = await context.BioDatas.FirstOrDefaultAsync(x => x.PersonGuid == personGuid, token);
                if (model == null) return null;
                return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token);
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // An exception whose message contains this text is turned into
                // OperationCanceledException, so callers see a cancellation and nothing is logged;
                // any other failure is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when nothing matches. Unlike GetByPersonAsync, it
        /// has no separate catch for cancellation, so cancellations are logged before being
        /// rethrown.
        /// </summary>
        public async Task<IEnumerable<BioDataBusiness>> GetByEnrolTypeAsync(EnrolType enrolType, CancellationToken token, string tranName)
        {
            var context = (Att_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                var queryable = context.BioDatas.Where(x => x.EnrolType == enrolType);
                // Any() runs a synchronous query before ToListAsync, so a non-empty result costs
                // two database round trips.
                if (queryable == null || !queryable.Any()) return null;
                var ret = await queryable.ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid, ret, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Same shape as GetByEnrolTypeAsync, but both filters must match; default here is null, so
        /// callers must handle null as well as a list.
        /// </summary>
        public async Task<IEnumerable<BioDataBusiness>> GetByPersonAndEnrolTypeAsync(Guid personGuid, EnrolType enrolType, CancellationToken token, string tranName)
        {
            JallaLio.Model.Att_ModelContext context = (JallaLio.Model.Att_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var queryable = context.BioDatas.Where(x => x.PersonGuid == personGuid && x.EnrolType == enrolType);
                if (queryable == null || !queryable.Any()) return default;
                var ret = await queryable.ToListAsync(token);
                return await this.MapFromDatabase.MapListAsync(ContextGuid, ret, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        class mapper : IItemAsyncMapper<BioData, BioDataBusiness>, IItemAsyncMapper<BioDataBusiness, BioData>
        {
            /// <summary>
            /// Database-to-business direction: a null source gives null. A missing destination is
            /// created by GenerateDefaultAsync for the given contextGuid. An existing destination
            /// has its five fields overwritten and is returned.
            /// </summary>
            public async Task<BioDataBusiness> MapAsync(string contextGuid, BioData source, BioDataBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = await BioDataBusiness.GenerateDefaultAsync(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.PersonGuid = source.PersonGuid;
                    destination.EnrolType = source.EnrolType;
                    destination.Ordinal = source.Ordinal;
                    destination.Data = source.Data;
                    // Marked NotChanged because the value has just been read from the database and holds
                    // no unsaved changes.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.NotChanged;
                    return destination;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Business-to-database direction runs synchronously and is wrapped in Task.FromResult.
            /// ChangeStatus and ContextGuid are not carried over, and the BioDeviceRels and
            /// BioWriteDeviceLogs collections on the destination are left as they were.
            /// </summary>
            public Task<BioData> MapAsync(string contextGuid, BioDataBusiness source, BioData destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new BioData();

                    destination.Guid = source.Guid;
                    destination.PersonGuid = source.PersonGuid;
                    destination.EnrolType = source.EnrolType;
                    destination.Ordinal = source.Ordinal;
                    destination.Data = source.Data;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Both list overloads delegate to MapperUtilities.MapListAsync with this mapper and a
            /// fixed argument of 20; the cancellation token is not passed on.
            /// </summary>
            public Task<List<BioDataBusiness>> MapListAsync(string contextGuid, IEnumerable<BioData> source, List<BioDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            public Task<List<BioData>> MapListAsync(string contextGuid, IEnumerable<BioDataBusiness> source, List<BioData> destination = null, string tranName = "", CancellationToken token = default)
                => PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
