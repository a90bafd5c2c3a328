/*
 * Abstract repository that reads the Sanad detail view through an Acc_ModelContext taken from the
 * shared context holder. Each query method follows the same pattern. It fetches a context for
 * tranName and runs an EF Core query. It turns two specific driver messages into
 * OperationCanceledException and logs any other exception before rethrowing it. In finally, it
 * disposes the context only when tranName is empty, so a caller running a named transaction keeps
 * its context alive across calls. Rows go through the nested mapper into business objects, and the
 * saving and detail-row operations are left abstract for derived repositories.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad.Models;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Sanads;
using PacketParser.Mapping;
using PacketParser.Records.Sanad;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Derived classes must supply GetAllSanadDetailsAsync, RemoveAutoArticlesAsync and
    /// SaveRangeAsync; everything else here is shared read logic over the ViewSanadDetail view.
    /// </summary>
    internal abstract class ViewSanadDetailPersistenceRepositoryBase : PersistenceSyncRepository<ViewSanadDetailBusiness, ViewSanadDetail>, IViewSanadDetailRepository
    {
        #region Props
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Set once by Dispose and never cleared, so a second Dispose call returns before touching
        /// the mapper or the base class again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion
        /// <summary>
        /// Both mapping directions return the same mapper instance, because the nested class
        /// implements both IItemAsyncMapper interfaces.
        /// </summary>
        public override IItemAsyncMapper<ViewSanadDetail, ViewSanadDetailBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<ViewSanadDetailBusiness, ViewSanadDetail> MapToDatabase { get { return Mapper; } }
        /// <summary>
        /// Dispose nulls this property, so after disposal MapFromDatabase and MapToDatabase both
        /// return null and any later mapping call would fail.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        //=====================================
        public ViewSanadDetailPersistenceRepositoryBase(ContextHolder db) : base(db) { }
        //=================
        public override void Dispose()
        {
            // Anything thrown while disposing is logged and swallowed, so this method never lets
            // an exception escape.
            try
            {
                if (IsDisposed)
                    return;
                // The flag is raised before the mapper and base resources are released, so a
                // re-entrant Dispose during base.Dispose returns early.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
        //=================
        public async Task<int> NextSanadNoAsync(CancellationToken token, string tranName)
        {
            // With a non-empty tranName the caller owns the context and its transaction; with an
            // empty one the context is released in the finally block below.
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            // The monitor named after the method spans the whole computation, including the
            // finally that disposes the context.
            using (var jaeger = new JaegerMonitor(nameof(NextSanadNoAsync)))
            {
                #region execute

                try
                {
                    // Sanad numbers of rows whose SanadType casts to 8 are loaded fully into
                    // memory; the loop below steps past them so a new number never collides with
                    // one of them.
                    var noteSanadNumbers = await context.Sanads.Where(q => (int)q.SanadType == 8)
                        .Select(q => q.SanadNo).ToListAsync(token).ConfigureAwait(false);
                    // Takes the highest SanadNo in the view and adds one; an empty view yields 0 +
                    // 1 = 1.
                    var sanadNo = ((await context.ViewSanadDetail.OrderByDescending(x => x.SanadNo).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false))?.SanadNo ?? 0) + 1;

                    // The result is never below 2: an empty view gives 1, which is bumped to 2
                    // here.
                    if (sanadNo <= 1)
                        sanadNo = 2;

                    // Example: the highest number is 10, giving 11; if the reserved list holds 11
                    // and 12, the loop advances to 13 and returns it.
                    if (noteSanadNumbers?.Any() == true)
                        while (noteSanadNumbers.Contains(sanadNo))
                            sanadNo++;

                    return sanadNo;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // These two message texts are treated as cancellation, so callers see one
                    // exception type whether cancellation came through the token or from the
                    // closed connection.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                #endregion
                finally
                {
                    // The context is disposed only when this method created it for itself, that
                    // is, when no named transaction was given.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync(nameof(NextSanadNoAsync)).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Returns rows dated before startDate or after endDate; both bounds count as inside the
        /// period. It yields null, not an empty sequence, when nothing matches.
        /// </summary>
        public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
        {
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            try
            {
                // The query is still an IQueryable here, so Any runs one database round trip and
                // ToList runs a second.
                var books = context.ViewSanadDetail.Where(q => q.DateM < startDate || q.DateM > endDate);
                if (books == null || !books.Any())
                    return null;
                //=============
                return await MapFromDatabase.MapListAsync(ContextGuid, books.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.")
                    || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllSanadOutOfFinancialPeriodAsync)).ConfigureAwait(false); }
        }

        /// <summary>
        /// Returns every detail row of one Sanad number, or null when that number has no rows.
        /// </summary>
        public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(int sanadNo, CancellationToken token, string tranName)
        {
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            try
            {
                var books = context.ViewSanadDetail.Where(q => q.SanadNo == sanadNo);
                if (books == null || !books.Any())
                    return null;
                //=============
                return await MapFromDatabase.MapListAsync(ContextGuid, books.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.")
                    || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks the row up by its primary key; a missing row yields 0 rather than an exception.
        /// </summary>
        public async Task<int> GetSanadNoAsync(Guid guid, CancellationToken token, string tranName)
        {
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            try
            {
                var books = await context.ViewSanadDetail.FindAsync(guid).ConfigureAwait(false);
                return books?.SanadNo ?? 0;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.")
                    || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetSanadNoAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Counts the live vouchers dated after lastDate.
        /// </summary>
        public async Task<int> GetFutureSanadCountAsync(DateTime lastDate, CancellationToken token, string tranName)
        {
            // Unlike the other queries, this method has no catch, so exceptions reach the caller
            // untranslated and unlogged, though the context is still disposed.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Only rows with Status true and a date strictly after lastDate are counted; a row
                // dated exactly lastDate is excluded.
                return await context.Sanads.CountAsync(q => q.Status && q.DateM > lastDate, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetFutureSanadCountAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Saving, auto-article removal and raw detail loading depend on the derived repository's
        /// storage, so they are declared here without a body.
        /// </summary>
        public abstract Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, CancellationToken token, string tranName = "");
        public abstract Task<ReturnedSaveFuncInfo> RemoveAutoArticlesAsync(Document asType, Guid asGuid, IEnumerable<Sanad_DetBusiness> containsItems, string tranName, CancellationToken token);
        public abstract Task<ReturnedSaveFuncInfo> SaveRangeAsync(string caller, SanadBusiness sanadMaster, string tranName, CancellationToken token);


        /// <summary>
        /// A null filter returns null before any query runs. Otherwise each criterion is applied
        /// only when set, and the result is projected in the database to the listed columns only.
        /// </summary>
        public async Task<IEnumerable<ViewSanadDetailModel>> GetAllModelAsync(ViewSanadDetailFilter filter, CancellationToken token, string tranName)
        {
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            try
            {
                if (filter == null)
                    return null;

                IQueryable<ViewSanadDetail> books = context.ViewSanadDetail;

                // The view maps the document type to the same enum, so the two compare directly.
                if (filter?.AsType != Document.None)
                    books = books?.Where(q => q.AsType == filter.AsType);

                // A null TafsilGuid and Guid.Empty are treated alike and leave the query
                // unfiltered by it.
                if ((filter?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    books = books?.Where(q => q.TafsilGuid == filter.TafsilGuid);

                var finalBooks = books;
                // Any issues a separate existence query before the projection runs, and an empty
                // match returns null instead of an empty list.
                if (finalBooks == null || !finalBooks.Any())
                    return null;

                // The projection runs in SQL, so only these nine columns are read; columns left
                // out of the projection keep their default values in each model.
                return await books?.Select(q => new ViewSanadDetailModel
                {
                    TafsilGuid = q.TafsilGuid,
                    AsGuid = q.AsGuid,
                    AsType = q.AsType,
                    DateM = q.DateM,
                    Debit = q.Debit,
                    Description = q.Description,
                    Guid = q.Guid,
                    SanadNo = q.SanadNo,
                    SanadSt = q.SanadSt
                })?.ToListAsync(token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.")
                    || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllModelAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Finds rows that have no primary TafsilGuid but do carry at least one of TafsilGuid2,
        /// TafsilGuid3 or TafsilGuid4; null and Guid.Empty both count as unset.
        /// </summary>
        public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllTafsilConflictAsync(CancellationToken token, string tranName)
        {
            var contextHolder = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)contextHolder;
            try
            {
                var books = await context.ViewSanadDetail.Where(q =>
                                (q.TafsilGuid ?? Guid.Empty) == Guid.Empty &&
                                ((q.TafsilGuid2 ?? Guid.Empty) != Guid.Empty
                                || (q.TafsilGuid3 ?? Guid.Empty) != Guid.Empty
                                || (q.TafsilGuid4 ?? Guid.Empty) != Guid.Empty))
                            .ToListAsync(token).ConfigureAwait(false);

                // ToListAsync materialises the list, so this check is a plain in-memory count; an
                // empty list returns null to the caller.
                if (books == null || !books.Any())
                    return null;

                return await MapFromDatabase.MapListAsync(ContextGuid, books, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // This method skips the message-to-cancellation translation used elsewhere, so
                // those driver errors are logged and rethrown unchanged.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllTafsilConflictAsync)).ConfigureAwait(false);
            }
        }
        #region IMapper
        /// <summary>
        /// Copies the same set of properties field by field in both directions between the business
        /// object and the view entity, with no conversion of values.
        /// </summary>
        private class mapper : IItemAsyncMapper<ViewSanadDetailBusiness, ViewSanadDetail>, IItemAsyncMapper<ViewSanadDetail, ViewSanadDetailBusiness>
        {
            /// <summary>
            /// A null source produces a completed task holding null. A supplied destination is
            /// overwritten in place, otherwise a new entity is created.
            /// </summary>
            public Task<ViewSanadDetail> MapAsync(string contextGuid, ViewSanadDetailBusiness source, ViewSanadDetail destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ViewSanadDetail();

                    destination.Guid = source.Guid;
                    destination.KolGuid = source.KolGuid;
                    destination.Status = source.Status;

                    destination.Description = source.Description;
                    destination.DateM = source.DateM;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;

                    destination.Qt = source.Qt;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.KolGuid = source.KolGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Serial = source.Serial;
                    destination.CashierGuid = source.CashierGuid;
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            /// <summary>
            /// A new business object is constructed with contextGuid, tying it to the caller's
            /// context, while an existing destination keeps its own.
            /// </summary>
            public Task<ViewSanadDetailBusiness> MapAsync(string contextGuid, ViewSanadDetail source, ViewSanadDetailBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ViewSanadDetailBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.KolGuid = source.KolGuid;
                    destination.Status = source.Status;

                    destination.Description = source.Description;
                    destination.DateM = source.DateM;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;

                    destination.Qt = source.Qt;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.KolGuid = source.KolGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Serial = source.Serial;
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is delegated to the MapListAsync extension with this mapper, which
            /// applies the single-item MapAsync to each source element.
            /// </summary>
            public Task<List<ViewSanadDetail>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailBusiness> source, List<ViewSanadDetail> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid,
                                            this, destination,
                                            tranName: tranName, 20);
            }

            /// <summary>
            /// The same delegation runs in the database-to-business direction; this is the overload
            /// the query methods above reach through MapFromDatabase.
            /// </summary>
            public Task<List<ViewSanadDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetail> source, List<ViewSanadDetailBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid,
                                            this, destination,
                                            tranName: tranName, 20);
            }
        }
        #endregion
    }
}
