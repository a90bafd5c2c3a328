/*
 * Provides the abstract persistence repository for LotteryScore rows: a concrete query by status,
 * optional TafsilGuid and an inclusive DateM range, a two-way field copier between LotteryScore
 * and LotteryScoreBusiness, and disposal. GetAllAsync obtains a context from dbContext, builds the
 * filtered query, loads the rows and converts them through MapFromDatabase. MapFromDatabase is the
 * same private mapper instance as MapToDatabase. The context is disposed at the end only when no
 * tranName is given. StartLottery is left abstract for subclasses.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal abstract class LotteryScorePersistenceRepositoryBase : PersistenceRepository<LotteryScoreBusiness, LotteryScore>, ILotteryScoreRepository
    {
        private mapper Mapper { get; set; } = new mapper();
        public LotteryScorePersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Returns null, not an empty sequence, when no row matches the status and cusGuid filters;
        /// the date range is applied only after that check. Example: if three rows match the status
        /// but none fall between date1 and date2, the result is an empty list, while zero status
        /// matches gives null.
        /// </summary>
        public async Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(
               DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid,
               CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor("GetAllAsync", "", 60000))
            {
                // ctx is used for the query and, in finally, for disposal when tranName is empty.
                var ctx = (await dbContext.GetContextAsync(tranName).ConfigureAwait(false)) as Acc_ModelContext;
                try
                {
                    // The query is deferred; nothing reaches the database until Any or ToListAsync
                    // runs.
                    var res = ctx.LotteryScores.Where(w =>
                w.Status == status
                ).AsQueryable();
                    // Guid.Empty means no TafsilGuid filter; any other value keeps only rows whose
                    // TafsilGuid equals cusGuid.
                    if (cusGuid != Guid.Empty)
                    {
                        res = res?.Where(w => w.TafsilGuid == cusGuid);
                    }

                    // Any issues its own database query, separate from the later ToListAsync load.
                    if (res is null || !res.Any())
                    {
                        return null;
                    }
                    // Both bounds are inclusive: with date1 equal to date2, only rows whose DateM
                    // is exactly that value are kept.
                    var result = await res.Where(
                        w => w.DateM >= date1 && w.DateM <= date2
                        )
                        .ToListAsync(token).ConfigureAwait(false);

                    // The repository's ContextGuid, not a parameter, is stamped onto every mapped
                    // business object.
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // An error whose message contains either text becomes
                    // OperationCanceledException without logging; other errors are logged and
                    // rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With a tranName, the context is left open here; without one, it is disposed
                    // on every exit path, including errors.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await ctx.DisposeAsync().ConfigureAwait(false);
                    }
                }

            }
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// IsDisposed is set first, so repeated calls return at once; any exception from
        /// base.Dispose is logged and not rethrown.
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
                // After this, MapFromDatabase and MapToDatabase return null, so GetAllAsync cannot
                // map results on a disposed repository.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        /// <summary>
        /// Both properties return the same mapper object; the overload is chosen by the source and
        /// destination types.
        /// </summary>
        public override IItemAsyncMapper<LotteryScore, LotteryScoreBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LotteryScoreBusiness, LotteryScore> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<LotteryScoreBusiness, LotteryScore>,
                 IItemAsyncMapper<LotteryScore, LotteryScoreBusiness>
        {
            /// <summary>
            /// Copies every score field from business object to entity, creating a LotteryScore
            /// when no destination is given; a null source yields a completed task with null.
            /// </summary>
            public Task<LotteryScore> MapAsync(string contextGuid, LotteryScoreBusiness source, LotteryScore destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync", "", 60000))
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination is null)
                        {
                            destination = new LotteryScore();
                        }

                        // Guid is copied as well, so a supplied destination takes on the source's
                        // identity.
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
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // An error whose message contains either text becomes
                        // OperationCanceledException without logging; other errors are logged and
                        // rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }

            }

            /// <summary>
            /// Reverse direction: creates a LotteryScoreBusiness bound to contextGuid when none is
            /// supplied.
            /// </summary>
            public Task<LotteryScoreBusiness> MapAsync(string contextGuid, LotteryScore source, LotteryScoreBusiness destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync", "", 60000))
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination is null)
                        {
                            destination = new LotteryScoreBusiness(contextGuid);
                        }

                        // Assigned even on a supplied destination, so reused objects are rebound
                        // to the caller's context.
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
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }

            }

            /// <summary>
            /// Hands the source, this mapper and any destination list to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<LotteryScore>> MapListAsync(string contextGuid,
                    IEnumerable<LotteryScoreBusiness> source,
                     List<LotteryScore> destination = null,
                     string tranName = "",
                     CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination: destination, tranName: tranName);
            }

            public Task<List<LotteryScoreBusiness>> MapListAsync(string contextGuid,
                            IEnumerable<LotteryScore> source,
                             List<LotteryScoreBusiness> destination = null,
                             string tranName = "",
                             CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination: destination, tranName: tranName);
            }
        }

        /// <summary>
        /// Left to subclasses; takes a count and returns a list of Guids.
        /// </summary>
        public abstract Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName);
    }
}
