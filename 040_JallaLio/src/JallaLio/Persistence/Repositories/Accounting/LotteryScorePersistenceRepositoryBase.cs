/*
 * Persists lottery score records by pairing LotteryScoreBusiness with the database entity
 * LotteryScore on top of the generic PersistenceRepository. A nested two-way mapper copies ten
 * fields: Guid, Modified, OrderGuid, DateM, TafsilGuid, ExpirationDate, CashierGuid, Score,
 * Description and Status. GetAllAsync filters scores by status, an optional customer and an
 * inclusive DateM range, then maps the rows back to business objects. Each call obtains its own
 * database context and disposes it only when no transaction name is given. StartLottery is
 * abstract and left to subclasses.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Mapping.Common;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Common;
using EntityCache.Business.Inventory;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Common;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    #region ScoreSection
    internal abstract class LotteryScorePersistenceRepositoryBase : PersistenceRepository<LotteryScoreBusiness, LotteryScore>, ILotteryScoreRepository
    {
        /// <summary>
        /// Abstract: a subclass implements this with count and returns a list of Guids.
        /// </summary>
        public abstract Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName);

        /// <summary>
        /// Builds one query step by step: the status filter always, TafsilGuid only when cusGuid is
        /// not empty, then the date window. It returns null when nothing matches status and
        /// customer. Otherwise it returns a mapped list, which can be empty when no matching row
        /// falls inside the window.
        /// </summary>
        public async Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, CancellationToken token, string tranName)
        {
            using var position = new JaegerMonitor();
            // The context is fetched before the try, so if this call fails the finally never runs
            // and there is nothing to dispose.
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                var itemSource = model.LotteryScores.Where(w => w.Status == status);

                // Guid.Empty means any customer. For example, passing Guid.Empty with status S
                // returns the scores of every TafsilGuid that have status S.
                if (cusGuid != Guid.Empty)
                    itemSource = itemSource?.Where(w => w.TafsilGuid == cusGuid);

                // Any() executes its own database query before the list is loaded. No match gives
                // null, not an empty collection.
                if (itemSource == null || !itemSource.Any()) return null;

                // Both bounds are inclusive and compare full timestamps. If date2 is midnight of a
                // day, rows later that same day are excluded.
                var item = await itemSource.Where(w => w.DateM >= date1 && w.DateM <= date2).ToListAsync(token);

                // Rows are mapped under this repository's ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid, item, null, tranName, token);
            }
            catch (Exception ex)
            {
                // Logs and rethrows. The finally block still runs, so when tranName is empty the
                // context is disposed on failure too.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a non-empty tranName the context is not disposed here, so its lifetime
                // stays with the named transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await model.DisposeAsync();//کوئری گیرنده داخل متد خود مدل را کلوز می کند
                }
            }
        }

        public LotteryScorePersistenceRepositoryBase(ContextHolder db) : base(db) { }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// The same stateless two-way pattern. OrderGuid, ExpirationDate and Score are copied
        /// unchanged in both directions, with no validation or defaulting.
        /// </summary>
        private class mapper : IItemAsyncMapper<LotteryScoreBusiness, LotteryScore>, IItemAsyncMapper<LotteryScore, LotteryScoreBusiness>
        {
            public Task<LotteryScore> MapAsync(string contextGuid, LotteryScoreBusiness source, LotteryScore? destination = null, string? tranName = "", CancellationToken token = default)
            {
                using var position = new JaegerMonitor();
                try
                {
                    // A null source returns a completed task holding null.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten in place; any of its fields not listed
                    // below keep their old values.
                    if (destination == null)
                        destination = new LotteryScore();


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.OrderGuid = source.OrderGuid;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.ExpirationDate = source.ExpirationDate;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Score = source.Score;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    // Logs and rethrows the original exception.
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<LotteryScoreBusiness> MapAsync(string contextGuid, LotteryScore source, LotteryScoreBusiness? destination = null, string? tranName = "", CancellationToken token = default)
            {
                using var position = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new LotteryScoreBusiness(contextGuid);

                    // ContextGuid is reassigned even on a supplied destination, which binds it to
                    // the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.OrderGuid = source.OrderGuid;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.ExpirationDate = source.ExpirationDate;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Score = source.Score;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<LotteryScore>> MapListAsync(string contextGuid, IEnumerable<LotteryScoreBusiness> source, List<LotteryScore>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // The interface cast selects the business-to-entity MapAsync for each item.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<LotteryScoreBusiness, LotteryScore>)this, destination, tranName, 20);
            }

            public Task<List<LotteryScoreBusiness>> MapListAsync(string contextGuid, IEnumerable<LotteryScore> source, List<LotteryScoreBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // The interface cast selects the entity-to-business MapAsync for each item.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<LotteryScore, LotteryScoreBusiness>)this, destination, tranName, 20);
            }
        }
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; } = false;
        public override void Dispose()
        {
            try
            {
                // Repeated calls do nothing. The flag is set before base.Dispose, so a failing
                // base dispose is not retried.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads and writes share the one mapper instance.
        /// </summary>
        public override IItemAsyncMapper<LotteryScore, LotteryScoreBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LotteryScoreBusiness, LotteryScore> MapToDatabase => Mapper;
    }
    #endregion ScoreSection
}
