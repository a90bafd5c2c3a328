/*
 * Base repository for ViewSanadDetailCover detail lines: it maps them to and from
 * ViewSanadDetailCoverBusiness and adds two bulk operations that work on the context tied to a
 * named transaction. SaveArticlesAsync maps each business item and upserts it by Guid, while
 * RemoveArticlesAsync loads every row that matches a document Guid and document type and marks
 * those rows for deletion. Both operations require a non-empty tranName. Both report cancellation
 * and other errors through the returned ReturnedSaveFuncInfo instead of throwing. A single nested
 * mapper serves both mapping directions, and Dispose releases it once before forwarding to the
 * base.
 */
using JallaLio;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Sanad;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{
    internal abstract class ViewSanadDetailCoverBasePersistenceRepository : PersistenceRepository<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IViewSanadDetailCoverRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(System.Threading.CancellationToken token, string tranName);
        /// <summary>
        /// Only Dispose reads or writes this flag, which keeps the teardown from running twice.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Both mapping directions hand out the single nested mapper, so they become null together
        /// once Dispose clears Mapper.
        /// </summary>
        public override IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCover> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();
        public ViewSanadDetailCoverBasePersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            try
            {
                // Repeat calls return here. Because the flag is set before base.Dispose, a base
                // failure is logged once and is not retried on the next call.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Deletes every detail line of one source document, matched on both AsGuid and
        /// AsTypeDocument, so lines of another document type that share the Guid stay untouched. It
        /// only marks rows as deleted on the transaction's context and calls no SaveChanges itself.
        /// On success it returns an empty ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveArticlesAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            // A missing transaction name is a caller error and throws, unlike later failures,
            // which are folded into the result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            var ret = new ReturnedSaveFuncInfo();
            // The monitor wraps the whole lookup and removal, and it is disposed on every return
            // path, including both catch blocks.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The transaction's context is cast to the accounting model context to reach
                    // the ViewSanadDetailCover set.
                    var contextData = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = (Acc_ModelContext)contextData;
                    // The filter runs through ToListAsync with the caller's token, so a
                    // cancellation during the query lands in the OperationCanceledException
                    // handler. For asGuid G and asType X, only rows with AsGuid == G and
                    // AsTypeDocument == X are fetched.
                    var query = await dbcontext.ViewSanadDetailCover.Where(p => p.AsGuid == asGuid && p.AsTypeDocument == asType).ToListAsync(token);
                    // When no rows match, nothing is removed and the call still succeeds.
                    if (query != null && query.Any())
                        dbcontext.ViewSanadDetailCover.RemoveRange(query);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is reported in the result rather than thrown, so callers must
                    // inspect ret.
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }
                catch (Exception ex)
                {
                    // Other failures are logged and stored on the result; past the argument check,
                    // the method never rethrows.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    return ret;
                }
                return ret;
            }
        }
        #region Save
        /// <summary>
        /// Upserts a batch of detail lines into the transaction's context, making one
        /// AddOrUpdateAsync call per non-null item, keyed on the mapped Guid, and merges each
        /// outcome into the returned result. For example, items [a, null, b] give two upserts, for
        /// a.Guid and b.Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveArticlesAsync(IEnumerable<ViewSanadDetailCoverBusiness> items, CancellationToken token, string tranName)
        {
            // This check runs before the empty-items shortcut, so an empty batch with no
            // transaction name still throws.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            var ret = new ReturnedSaveFuncInfo();
            // Null or empty input is a successful no-op and never opens a context.
            if (items == null || !items.Any())
                return ret;

            try
            {
                // Unlike RemoveArticlesAsync, this passes a second argument to GetContextAsync: 30
                // * 60 * 1000 = 1,800,000.
                var contextData = await dbContext.GetContextAsync(tranName, 30 * 60 * 1000).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)contextData;

                foreach (var item in items)
                {
                    // Null entries are skipped silently and add nothing to the result.
                    if (item == null)
                        continue;
                    // ContextGuid comes from the base repository and is passed through to the
                    // mapper. Each item gets a fresh entity because no destination is given.
                    ViewSanadDetailCover save = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    // If cancellation or an error stops the loop, the items upserted before it
                    // stay on the context, and the returned result holds their outcomes plus the
                    // error.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(save, save.Guid).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                return ret;
            }
            return ret;
        }
        #endregion

        #region Map
        /// <summary>
        /// Two-way field copy for detail lines. AsTypeDocument is copied in both directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness>
        {
            #region NewMap    
            /// <summary>
            /// Business-to-database copy that completes synchronously and returns a finished task.
            /// A null source yields a null result, and a supplied destination is overwritten field
            /// by field rather than replaced.
            /// </summary>
            public Task<ViewSanadDetailCover> MapAsync(string contextGuid, ViewSanadDetailCoverBusiness source, ViewSanadDetailCover destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Only a plain database entity is built here; the business direction instead
                    // passes contextGuid into its constructor.
                    if (destination == null)
                        destination = new ViewSanadDetailCover();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Qt = source.Qt;
                    destination.Serial = source.Serial;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Date = source.Date;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.Id2 = source.Id2;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.Price = source.Price;
                    destination.Qt2 = source.Qt2;
                    destination.RDiscount = source.RDiscount;
                    destination.RBazaryab = source.RBazaryab;
                    destination.SanadDesc = source.SanadDesc;
                    destination.RDesc = source.RDesc;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.VahedGuid = source.VahedGuid;
                    destination.DateMoaser = source.DateMoaser;
                    destination.DecimalQt = source.DecimalQt;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DetailGuid = source.DetailGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsTypeDocument = source.AsTypeDocument;
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;
                    destination.RealAccount = source.RealAccount;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An error whose message contains either text is rethrown as a bare
                    // OperationCanceledException, without the original as inner exception and
                    // without logging; any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Database-to-business copy with the same null and reuse rules as the other direction;
            /// new business objects are bound to contextGuid.
            /// </summary>
            public Task<ViewSanadDetailCoverBusiness> MapAsync(string contextGuid, ViewSanadDetailCover source, ViewSanadDetailCoverBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ViewSanadDetailCoverBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Qt = source.Qt;
                    destination.Serial = source.Serial;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Date = source.Date;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.Id2 = source.Id2;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.Price = source.Price;
                    destination.Qt2 = source.Qt2;
                    destination.RDiscount = source.RDiscount;
                    destination.RBazaryab = source.RBazaryab;
                    destination.SanadDesc = source.SanadDesc;
                    destination.RDesc = source.RDesc;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.VahedGuid = source.VahedGuid;
                    destination.DateMoaser = source.DateMoaser;
                    destination.DecimalQt = source.DecimalQt;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DetailGuid = source.DetailGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsTypeDocument = source.AsTypeDocument;
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;
                    destination.RealAccount = source.RealAccount;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads hand each element to this mapper through
            /// MapperUtilities.MapListAsync, along with contextGuid, the optional destination list
            /// and tranName.
            /// </summary>
            public Task<List<ViewSanadDetailCover>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailCoverBusiness> source, List<ViewSanadDetailCover> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<ViewSanadDetailCoverBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailCover> source, List<ViewSanadDetailCoverBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion
        }
        #endregion
    }
}
