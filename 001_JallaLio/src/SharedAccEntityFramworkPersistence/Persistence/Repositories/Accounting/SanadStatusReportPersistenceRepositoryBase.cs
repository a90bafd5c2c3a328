/*
 * Reads and writes SanadStatusReport rows through an Entity Framework Core context, converting
 * them to and from SanadStatusReportBusiness objects with the nested mapper. Each data method asks
 * the base class's dbContext for a context tied to tranName, runs its query, and maps the rows it
 * found. The context is disposed in finally only when tranName is null or empty, so a named
 * transaction keeps its context for later calls under the same name. SaveAsync and SetSaveResult
 * require a non-empty tranName and leave the context open. Errors whose message says the user
 * cancelled or the connection closed come out as OperationCanceledException, and other errors are
 * logged before being rethrown.
 */
using JallaLio;
using JallaLio.Model;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Sanad;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Abstract base: GetAllErrorTimeAsync and GetAllForceUpdateAsync have no body here, so a
    /// subclass must supply them.
    /// </summary>
    internal abstract class SanadStatusReportPersistenceRepositoryBase :
        JallaLio.Persistence.PersistenceSyncRepository<SanadStatusReportBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport>,
        ISanadStatusReportRepository
    {
        /// <summary>
        /// Set on the first Dispose call, so any later call returns at once instead of clearing the
        /// mapper and disposing the base a second time.
        /// </summary>
        private bool _isDisposed = false;
        #region Properties
        /// <summary>
        /// One mapper instance serves both directions because the nested class implements both
        /// mapper interfaces; Dispose sets it to null, so MapFromDatabase and MapToDatabase return
        /// null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Returns the shared mapper through its entity-to-business interface; the read methods
        /// below call it to build their results.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport, EntityCache.Business.Report.SanadStatusReportBusiness> MapFromDatabase => Mapper;

        /// <summary>
        /// Returns the same mapper object as MapFromDatabase, seen through its business-to-entity
        /// interface; SaveAsync uses it.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Report.SanadStatusReportBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport> MapToDatabase => Mapper;
        /// <summary>
        /// Reports to the base class that this entity has a status; Status is one of the columns
        /// the mapper copies.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Reports to the base class that this entity has a modified value; Modified is copied in
        /// both mapping directions.
        /// </summary>
        public override bool HasModified => true;
        #endregion


        public SanadStatusReportPersistenceRepositoryBase(ContextHolder db)
            : base(db)
        {
        }

        /// <summary>
        /// The disposed flag is set before any cleanup, and an exception raised while cleaning up
        /// is logged and swallowed, so Dispose does not throw.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this._isDisposed == true)
                {
                    return;
                } this._isDisposed = true;

                this.Mapper = null;


                // Runs after the mapper is released so the base class's own cleanup comes last.
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Looks up one report by its integer key. It returns null when no row has that key and the
        /// mapped business object otherwise.
        /// </summary>
        public async Task<SanadStatusReportBusiness> GetAsync(int id, CancellationToken token, string tranName)
        {
            // The context comes from the transaction name; if tranName is empty, this method owns
            // the context and disposes it in finally.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // FindAsync gets only the key, not the token, so cancellation is not seen during
                // the lookup itself; it can return an entity the context already tracks without a
                // database round trip.
                var model = await dbcontext.SanadStatusReport.FindAsync(id).ConfigureAwait(false);
                if (model == null)
                {
                    return null;

                }
                else
                {
                    // ContextGuid is passed so the new business object is built for this
                    // repository's context.
                    return await MapFromDatabase.MapAsync(this.ContextGuid, model, tranName: tranName, token: token).ConfigureAwait(false);
                }

            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These checks match exact English message text. Only matching errors become a
                // plain OperationCanceledException, which drops the original exception and is not
                // logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {

                // With a named transaction the context stays open for the caller's later steps;
                // with no name nothing else holds it, so it is disposed here.
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks up one report by Guid. SingleOrDefaultAsync throws if more than one row has that
        /// Guid, and that error is logged and rethrown by the general catch.
        /// </summary>
        public override async Task<SanadStatusReportBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var model = await dbcontext.SanadStatusReport.SingleOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
                if (model == null)
                {
                    return null;

                }
                else
                {
                    return await MapFromDatabase.MapAsync(this.ContextGuid, model, tranName: tranName, token: token).ConfigureAwait(false);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {

                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);

            }
        }

        /// <summary>
        /// Maps the business item to an entity and adds or updates it inside the named transaction,
        /// returning a ReturnedSaveFuncInfo that holds the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(SanadStatusReportBusiness item, CancellationToken token, string tranName)
        {
            // An empty transaction name is rejected because this method never disposes the
            // context; the save belongs to a transaction the caller commits.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("TranName");
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // No destination is passed, so the mapper builds a new entity and copies every
                    // field, Id included, from the item.
                    var model = await MapToDatabase.MapAsync(this.ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);


                    // The entity's Id is given as the key for the add-or-update decision, and
                    // whatever AddOrUpdateAsync returns is collected into ret.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.Id).ConfigureAwait(false));


                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // The error is added to ret and then rethrown, so the caller receives the
                    // exception rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Lists reports, optionally filtered by document type and status, and returns null rather
        /// than an empty sequence when nothing matches.
        /// </summary>
        public async Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                var qs = dbcontext.SanadStatusReport.AsQueryable();
                // Document.Sanad works as "all types": with asType null or Sanad no type filter is
                // added, and any other value keeps only rows whose AsType has the same integer
                // value.
                if (asType != null && asType != Document.Sanad)
                    qs = qs?.Where(q => (int)q.AsType == (int)asType);

                // A null status means no status filter; true or false keeps only rows with that
                // Status.
                if (status != null)
                    qs = qs?.Where(q => q.Status == status);
                // Any() runs its own query before the rows are loaded, so a match costs two round
                // trips and no match returns null.
                var qbase = qs?.Any();
                if (qbase == false || qbase == null)
                {
                    return null;

                }
                else
                {
                    // ToList loads every matching row into memory, and the whole list is then
                    // mapped through the mapper's list method.
                    return await MapFromDatabase.MapListAsync(ContextGuid, qs?.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Gives the Guids of reports whose ServerStatus is NotSent or Failure, so rows whose
        /// earlier delivery failed are listed together with rows not yet sent. It returns null when
        /// there are none.
        /// </summary>
        public override async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // Cancellation is checked before a context is requested, so a cancelled call does no
            // database work.
            token.ThrowIfCancellationRequested();
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var q = await dbcontext.SanadStatusReport.Where(q => q.ServerStatus == ServerStatusForClient.NotSent ||
                        q.ServerStatus == ServerStatusForClient.Failure).ToListAsync(token).ConfigureAwait(false);
                if (q == null || q.Any() == false)
                {
                    return null;

                }
                else
                {

                    // Only the Guid of each loaded row is returned; the rows themselves are not
                    // mapped to business objects.
                    return q.Select(q => q.Guid).ToList();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Computes the next Id as the largest stored Id plus one. With Ids 3 and 7 stored it
        /// returns 8; with an empty table it returns 1.
        /// </summary>
        public async Task<int> GetNextIdAsync(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The context is requested before the monitor starts, so the time to get the context
            // is not inside the monitored span.
            using (new JaegerMonitor("GetNextIdAsync"))
            {
                try
                {
                    // Sorting by Id descending and taking one row fetches the row with the highest
                    // Id.
                    var max = await dbcontext.SanadStatusReport.OrderByDescending(x => x.Id).Take(1).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    if (max == null)
                    {
                        return 1;
                    }
                    else
                    {
                        return max.Id + 1;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Records the server's answer for a sent report: it finds the row by the response's Guid
        /// and updates its host reference, server status and delivery messages on the tracked
        /// entity.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            // Requires a named transaction; the changes are only marked on the context here, and
            // the context is not disposed.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor("SetSaveResult"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    token.ThrowIfCancellationRequested();
                    var q = await context.SanadStatusReport.SingleOrDefaultAsync(q => q.Guid == item.Guid, token).ConfigureAwait(false);

                    // When no row has the response's Guid nothing changes, and ret comes back with
                    // no values added.
                    if (q != null)
                    {
                        q.HostRefrenced = item.HostRefrenced;
                        // A true SaveResultStatus sets Confirmed; false sets Failure, which makes
                        // the row show up again in GetAllNotSentAsync.
                        q.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Confirmed : ServerStatusForClient.Failure;
                        q.DeliveryMessage = item.Message;
                        q.DeliveryShortMessage = item.Shortmessage;
                        // Update marks the entity as modified in the context; no save is called in
                        // this method.
                        context.Update(q);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // In this method cancellation is not rethrown: it is recorded in ret and ret
                    // is returned like any other result.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // Other errors are logged and recorded in ret as well, so the caller must
                    // inspect ret to learn the update failed.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Left abstract; each subclass supplies how error-time models are queried.
        /// </summary>
        public abstract Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Gives the smallest non-zero ErrorMinutes among all reports, or 0 when none is found.
        /// With stored values 0, 15 and 5 it returns 5.
        /// </summary>
        public async Task<int> GetMinErrorTimeAsync(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                // Rows with ErrorMinutes equal to 0 are filtered out first, so 0 can only come
                // back from the empty-result fallbacks.
                var max = await dbcontext.SanadStatusReport.Where(q => q.ErrorMinutes != 0)
                        .OrderBy(x => x.ErrorMinutes).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                if (max == null)
                {
                    return 0;
                }
                else
                {
                    // Falls back to 0 when the row's ErrorMinutes holds no value.
                    return max?.ErrorMinutes ?? 0;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Finds the first report with the given name and document type. Unlike GetAllAsync,
        /// Document.Sanad is compared like any other type here, not treated as "all types".
        /// </summary>
        public async Task<SanadStatusReportBusiness> GetAsync(string name, Document asType, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // No token is passed to this query, so cancellation is not observed while it runs;
                // the token reaches only the mapping step.
                var model = await dbcontext.SanadStatusReport.FirstOrDefaultAsync(q => q.Name == name && (int)q.AsType == (int)asType).ConfigureAwait(false);
                if (model == null)
                {
                    return null;

                }
                else
                {
                    return await MapFromDatabase.MapAsync(this.ContextGuid, model, tranName: tranName, token: token).ConfigureAwait(false);
                }

            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }
            finally
            {

                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }


        /// <summary>
        /// Finds other reports of the same document type whose Id2From to Id2To range overlaps the
        /// range minCode to maxCode. It returns null when no range is given or no candidate rows
        /// exist, and otherwise a list that may be empty.
        /// </summary>
        public async Task<List<SanadStatusReportBusiness>> IsDuplicateCodeAsync(long minCode, long maxCode, Document asType, Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor("IsDuplicateCodeAsync"))
            {
                List<SanadStatusReportBusiness> list = null;
                try
                {
                    // Both bounds at 0 counts as no range supplied, so no overlap check is done.
                    if (minCode == 0 && maxCode == 0)
                    {
                        return null;
                    }

                    // The database step excludes the report being checked (by its Guid), other
                    // document types and rows with an open range bound; the overlap test runs in
                    // memory over the rows returned.
                    var q = await dbcontext.SanadStatusReport.Where(q => q.Guid != guid && ((int)q.AsType == (int)asType) && q.Id2From != null && q.Id2To != null).ToListAsync(token).ConfigureAwait(false);

                    if (q is null || !q.Any())
                    {
                        return null;
                    }
                    else
                    {
                        list = new List<SanadStatusReportBusiness>();
                        foreach (var item in q)
                        {
                            // A stored range matches if minCode lies inside it, maxCode lies
                            // inside it, or the requested range encloses it. With a stored range
                            // of 100 to 200: 150 to 300 matches by the first test, 50 to 120 by
                            // the second, 50 to 250 by the third, and 210 to 300 matches none.
                            if ((minCode >= item.Id2From && minCode <= item.Id2To) ||
                                ((maxCode >= item.Id2From) && (maxCode <= item.Id2To)) ||
                                ((minCode <= item.Id2From) && (maxCode >= item.Id2To)))
                            {
                                // Each overlapping row is mapped separately and added in the order
                                // the query returned it.
                                list.Add(await this.MapFromDatabase.MapAsync(this.ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false));
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
                // Reached only after the loop; by then the finally block may already have disposed
                // an owned context, but every row has been mapped.
                return list;
            }
        }
        /// <summary>
        /// Left abstract; subclasses decide how force-update models are selected for the given
        /// date.
        /// </summary>
        public abstract Task<IEnumerable<SanadStatusReportForceUpdateModel>> GetAllForceUpdateAsync(DateTime dateMoasser, CancellationToken token, string tranName);
        /// <summary>
        /// Lists reports filtered by type, status and a set of sanad Guids, returning null when
        /// nothing matches.
        /// </summary>
        public async Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(List<Guid?> sanadGuidList, Document document, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var qs = dbcontext.SanadStatusReport.AsQueryable();
                // As in the other GetAllAsync, Document.Sanad means no type filter.
                if (document != Document.Sanad)
                    qs = qs?.Where(q => (int)q.AsType == (int)document);

                if (status != null)
                    qs = qs?.Where(q => q.Status == status);
                // A non-empty list keeps rows whose SanadGuid is in the list or is Guid.Empty.
                // With list {A}, rows with A or an empty Guid pass and rows with B are dropped; a
                // null or empty list adds no filter.
                if (sanadGuidList?.Any() == true)
                    qs = qs?.Where(q => q.SanadGuid == Guid.Empty || sanadGuidList.Contains(q.SanadGuid));
                // As in the other GetAllAsync, Any() runs before loading, and no match returns
                // null instead of an empty sequence.
                var qbase = qs?.Any();
                if (qbase == false || qbase == null)
                {
                    return null;

                }
                else
                {
                    return await MapFromDatabase.MapListAsync(ContextGuid, qs?.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
(ex.Message.Contains("Invalid operation. The connection is closed.")))
                {
                    throw new System.OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        #region SubClasses
        /// <summary>
        /// Copies fields one by one between the entity and the business object, in both directions;
        /// MetaData is the only field that changes form, going between a JSON string and a
        /// SanadStatusReportMetaData object.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadStatusReportBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport>,
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport, SanadStatusReportBusiness>
        {

            /// <summary>
            /// Business-to-entity direction, used by SaveAsync. It runs synchronously and wraps the
            /// result in a completed task.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport> MapAsync(string contextGuid, SanadStatusReportBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);

                    }
                    else
                    {
                        // A destination passed in is reused and overwritten; otherwise a new
                        // entity is created.
                        if (destination == null) destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Id = source.Id;
                        destination.AsType = source.AsType;
                        destination.Name = source.Name;
                        destination.Description = source.Description;

                        // The metadata object is stored in the entity as a JSON string.
                        destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData);

                        destination.Status = source.Status;
                        destination.ServerStatus = source.ServerStatus;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.ErrorMinutes = source.ErrorMinutes;
                        destination.WarningMinutes = source.WarningMinutes;
                        destination.Id2From = source.Id2From;
                        destination.Id2To = source.Id2To;
                        destination.InactivityDays = source.InactivityDays;
                        destination.TargetStatusId = source.TargetStatusId;
                        destination.SanadGuid = source.SanadGuid;


                        return Task.FromResult(destination);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                }
            }

            /// <summary>
            /// Entity-to-business direction, used by every read method here.
            /// </summary>
            public Task<SanadStatusReportBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport source, SanadStatusReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);

                    }
                    else
                    {
                        // A new business object is created with the given contextGuid when none is
                        // supplied.
                        if (destination == null) destination = new SanadStatusReportBusiness(contextGuid);
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Id = source.Id;
                        destination.AsType = source.AsType;
                        destination.Name = source.Name;
                        destination.Description = source.Description;


                        // The stored JSON string is turned back into a SanadStatusReportMetaData
                        // object.
                        destination.MetaData = PacketParser.Json.FromJson<SanadStatusReportMetaData>(source.MetaData);


                        destination.Status = source.Status;
                        destination.ServerStatus = source.ServerStatus;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;

                        // A freshly loaded object is marked NotChanged, so it starts out
                        // unmodified; the other direction does not copy ChangeStatus.
                        destination.ChangeStatus = EntityChangeSt.NotChanged;
                        destination.ErrorMinutes = source.ErrorMinutes;
                        destination.WarningMinutes = source.WarningMinutes;
                        destination.Id2From = source.Id2From;
                        destination.Id2To = source.Id2To;
                        destination.InactivityDays = source.InactivityDays;
                        destination.TargetStatusId = source.TargetStatusId;
                        destination.SanadGuid = source.SanadGuid;



                        return Task.FromResult(destination);
                    }

                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                }
            }
            /// <summary>
            /// List form of the business-to-entity mapping; it passes this mapper to
            /// MapperUtilities.MapListAsync to convert each element.
            /// </summary>
            public Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// List form of the entity-to-business mapping, used by both GetAllAsync methods; each
            /// element goes through this mapper.
            /// </summary>
            public Task<List<SanadStatusReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.SanadStatusReport> source, List<SanadStatusReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }


        }
        #endregion
    }
}
