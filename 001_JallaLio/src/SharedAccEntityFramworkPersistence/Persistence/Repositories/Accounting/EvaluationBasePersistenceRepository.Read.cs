/*
 * Reads evaluation records from the accounting context and turns them into business objects or
 * list models. Every public lookup passes a query lambda to ReadAsync. ReadAsync gets the context
 * for tranName, turns driver abort messages into OperationCanceledException, logs other failures
 * and disposes the context only when tranName is empty. Single-record lookups hand the row to the
 * nested mapper, which copies each column and marks the result NotChanged. GetAllAsync instead
 * projects straight into EvaluationModel inside the query, adding the cashier name and the two
 * stock adjustment sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Evaluation;
using JallaLio;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using EvaluationEntity = SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    /// <summary>
    /// The evaluation repository's construction, its read direction of the mapper and the lookups of
    /// IEvaluationRepository, over the Evaluation table of the accounting context.
    /// </summary>
    internal abstract partial class EvaluationBasePersistenceRepository
    {
        /// <summary>
        /// One mapper instance serves both directions, because both properties below return the
        /// same object; each MapAsync works only on its arguments and keeps no per-call state.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<EvaluationEntity, EvaluationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<EvaluationBusiness, EvaluationEntity> MapToDatabase => Mapper;
        /// <summary>
        /// Both flags are fixed to true, matching the Status and Modified columns the mapper
        /// copies.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected EvaluationBasePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        private partial class mapper
        {
            /// <summary>
            /// Maps a stored evaluation back to the business object; a null row gives null. The object
            /// comes back unchanged against its row.
            /// </summary>
            public Task<EvaluationBusiness> MapAsync(string contextGuid, EvaluationEntity source, EvaluationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source is null)
                    return Task.FromResult<EvaluationBusiness>(null);
                // A caller-supplied destination is filled in place and returned; otherwise a new
                // object is created for this context.
                destination ??= new EvaluationBusiness(contextGuid);
                // Set again even on a reused destination, so the object ends up in the caller's
                // context rather than the one it was created with.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.DateM = source.DateM;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.AnbarGardaniEzafeGuid = source.AnbarGardaniEzafeGuid;
                destination.AnbarGardaniKasrGuid = source.AnbarGardaniKasrGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // Set after all the copies so a freshly loaded object reports no pending change.
                destination.ChangeStatus = EntityChangeSt.NotChanged;
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to MapperUtilities, passing this mapper; the cancellation token is not
            /// forwarded.
            /// </summary>
            public Task<List<EvaluationBusiness>> MapListAsync(string contextGuid, IEnumerable<EvaluationEntity> source, List<EvaluationBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// The business-to-entity list direction, delegated the same way and also without the
            /// token.
            /// </summary>
            public Task<List<EvaluationEntity>> MapListAsync(string contextGuid, IEnumerable<EvaluationBusiness> source, List<EvaluationEntity> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Runs one read on the accounting context of tranName (a context of its own, disposed after,
        /// when tranName is empty).
        /// </summary>
        private async Task<TResult> ReadAsync<TResult>(Func<Acc_ModelContext, Task<TResult>> read, string tranName)
        {
            // The double cast through object compiles whatever type GetContextAsync returns; a
            // context that is not an Acc_ModelContext throws InvalidCastException here, before the
            // try, so nothing is disposed for it.
            var db = (Acc_ModelContext)(object)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Awaited inside the try so the read's exceptions reach the handlers below, and
                // the finally block waits for the query to finish before disposing.
                return await read(db).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Cancellation that the driver reports only through these message texts is
                // rethrown as OperationCanceledException and not logged; a real
                // OperationCanceledException already passed the earlier catch untouched.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                // Other failures are logged and rethrown with their original stack.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A named transaction owns its context and keeps it open for later calls; a null
                // or empty name means the context was made for this read alone.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The evaluations the filter selects (cashier, date range, number and voucher ranges or
        /// lists, description text), newest first, with the cashier's name and the two stock
        /// adjustments' sums.
        /// </summary>
        public Task<IEnumerable<EvaluationModel>> GetAllAsync(EvaluationFilter filter, CancellationToken token, string tranName)
            => ReadAsync<IEnumerable<EvaluationModel>>(async db =>
            {
                // Filters are appended one by one, so every criterion that is set must hold at
                // once.
                var q = db.Evaluation.AsQueryable();
                if (filter != null)
                {
                    // Guid.Empty is treated the same as no cashier filter.
                    if (filter.CashierGuid.HasValue && filter.CashierGuid.Value != Guid.Empty)
                        q = q.Where(x => x.CashierGuid == filter.CashierGuid.Value);
                    if (filter.StartDate.HasValue)
                        q = q.Where(x => x.DateM >= filter.StartDate.Value);
                    if (filter.EndDate.HasValue)
                        q = q.Where(x => x.DateM <= filter.EndDate.Value);
                    // Zero or negative bounds mean open-ended: Id2From 5 with Id2To 0 keeps only
                    // Id2 >= 5. The SanadNo bounds below work the same way.
                    if (filter.Id2From > 0)
                        q = q.Where(x => x.Id2 >= filter.Id2From);
                    if (filter.Id2To > 0)
                        q = q.Where(x => x.Id2 <= filter.Id2To);
                    // A null list makes the Count test null, which compares as false, so null and
                    // empty lists both skip this filter. A list also combines with the range:
                    // range 1–10 with list {3, 12} returns only 3.
                    if (filter.NumberList?.Count > 0)
                        q = q.Where(x => filter.NumberList.Contains(x.Id2));
                    if (filter.SanadNoFrom > 0)
                        q = q.Where(x => x.SanadNo >= filter.SanadNoFrom);
                    if (filter.SanadNoTo > 0)
                        q = q.Where(x => x.SanadNo <= filter.SanadNoTo);
                    if (filter.SanadNoList?.Count > 0)
                        q = q.Where(x => filter.SanadNoList.Contains(x.SanadNo));
                    // Blank or whitespace-only descriptions are ignored; otherwise the text must
                    // occur in Description, as the database provider translates Contains.
                    if (!string.IsNullOrWhiteSpace(filter.Description))
                        q = q.Where(x => x.Description.Contains(filter.Description));
                }
                // The projection runs in the database, so the cashier and stock adjustment items
                // are read in the same query. Missing items give an empty name and zero sums
                // instead of a null reference.
                return await q.OrderByDescending(x => x.DateM).Select(x => new EvaluationModel
                {
                    Guid = x.Guid,
                    Status = x.Status,
                    Modified = x.Modified,
                    Id2 = x.Id2,
                    DateM = x.DateM,
                    SanadNo = x.SanadNo,
                    SanadSt = x.SanadSt,
                    CashierGuid = x.CashierGuid,
                    CashierName = x.CashierItem == null ? "" : x.CashierItem.Name,
                    Description = x.Description,
                    AnbarGardaniEzafeGuid = x.AnbarGardaniEzafeGuid,
                    AnbarGardaniEzafeSum = x.AnbarGardaniEzafeItem == null ? 0 : x.AnbarGardaniEzafeItem.EzafeSum,
                    AnbarGardaniKasrGuid = x.AnbarGardaniKasrGuid,
                    AnbarGardaniKasrSum = x.AnbarGardaniKasrItem == null ? 0 : x.AnbarGardaniKasrItem.KasrSum,
                }).ToListAsync(token).ConfigureAwait(false);
            }, tranName);

        /// <summary>
        /// One more than the highest Id2 in use (1 for an empty table).
        /// </summary>
        public Task<int> GetNextId2Async(CancellationToken token, string tranName)
            => ReadAsync(async db => (await db.Evaluation.MaxAsync(x => (int?)x.Id2, token).ConfigureAwait(false) ?? 0) + 1, tranName);

        /// <summary>
        /// The evaluation numbered Id2 = number, or null.
        /// </summary>
        public Task<EvaluationBusiness> GetAsync(int number, CancellationToken token, string tranName)
            => ReadAsync(async db =>
            {
                // Takes the first row with this Id2; a missing number gives a null row, which the
                // mapper turns into a null result.
                var row = await db.Evaluation.FirstOrDefaultAsync(x => x.Id2 == number, token).ConfigureAwait(false);
                return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token).ConfigureAwait(false);
            }, tranName);

        /// <summary>
        /// The evaluation whose surplus or deficit stock adjustment is anbarGardaniGuid, or null.
        /// </summary>
        public Task<EvaluationBusiness> GetByAnbargardaniAsync(Guid anbarGardaniGuid, CancellationToken token, string tranName)
            => ReadAsync(async db =>
            {
                // One guid is checked against both the surplus and the deficit column, so either
                // kind of stock adjustment finds its evaluation.
                var row = await db.Evaluation.FirstOrDefaultAsync(x => x.AnbarGardaniEzafeGuid == anbarGardaniGuid || x.AnbarGardaniKasrGuid == anbarGardaniGuid, token).ConfigureAwait(false);
                return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token).ConfigureAwait(false);
            }, tranName);
    }
}
