/*
 * Stores and loads links between a card and its targets through an Entity Framework context.
 * Saving maps business items to rows with the nested mapper and sets each row's card key to one
 * master card. Each row is then written with its card and target values as the key, and every
 * outcome is gathered into a ReturnedSaveFuncInfo rather than thrown. Loading reads the rows for
 * one card, maps each back to a business item and appends it to that card's detail list. The base
 * class supplies the context by transaction name, and Dispose marks the repository as disposed and
 * drops the mapper.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal class CardTargetRelationPersistenceRepository : PersistenceNoGuidRepository<CardTargetRelationBusiness, CardTargetRelation>, ICardTargetRelationRepository
    {
        /// <summary>
        /// Both directions return the same nested mapper instance, which implements both mapping
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<CardTargetRelation, CardTargetRelationBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<CardTargetRelationBusiness, CardTargetRelation> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// GetAllAsync checks this flag, and Dispose uses it so its work runs only once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose sets this to null, after which both mapping properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public CardTargetRelationPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Saves one link under the card it names (CardGuid), keyed on the card and target pair.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(CardTargetRelationBusiness item, CancellationToken token, string tranName)
            => item == null ? Task.FromResult(new ReturnedSaveFuncInfo()) : SaveRangeAsync(new[] { item }, item.CardGuid, token, tranName);

        /// <summary>
        /// Saves the links card by card, each under the card it names.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CardTargetRelationBusiness> items, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // Null collections and null entries are skipped. Grouping by CardGuid means links for
            // cards A, A and B become two calls: one with two links under A and one with a single
            // link under B. Each call's result is merged into res.
            foreach (var group in (items ?? Enumerable.Empty<CardTargetRelationBusiness>()).Where(q => q != null).GroupBy(q => q.CardGuid))
                res.AddReturnedValue(await SaveRangeAsync(group.ToList(), group.Key, token, tranName).ConfigureAwait(false));
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CardTargetRelationBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required here, while GetAllAsync accepts an empty one.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (JaegerMonitor metric = new JaegerMonitor("SaveRangeAsync"))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    // Null or empty input returns an empty result before any mapping or context
                    // lookup.
                    if (items?.Any() != true)
                        return res;

                    var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
                    var dbcontext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    foreach (CardTargetRelation p in des)
                    {
                        // masterGuid replaces whatever CardGuid the item carried, so every row
                        // from this call is stored under the one card passed in.
                        p.CardGuid = masterGuid;
                        // The card and target values are passed as the key for the add-or-update,
                        // and each returned outcome is added to res.
                        res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(p, p.CardGuid, p.TargetGuid).ConfigureAwait(false));
                    }
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts pass through unchanged, and any other exception is logged and
                    // recorded in res instead of thrown. Outcomes already added for earlier rows
                    // stay in the result.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }

        public async Task GetAllAsync(CardBusiness card, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor metric = new JaegerMonitor("GetAllAsync"))
            {
                // The cast exposes the CardTargetRelation set, which the query below filters by
                // card.
                var global = (Global_ModelContext)await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var query = global.CardTargetRelation.Where(x => x.CardGuid == card.Guid);
                    // When the card has no rows, nothing is mapped or added, and the card's list
                    // is left as it was.
                    if (query?.Any() == true)
                    {
                        foreach (CardTargetRelation item in query)
                        {
                            // Each row becomes a new business item that carries this repository's
                            // context Guid, and it is added to the card in query order.
                            var bus = await MapFromDatabase.MapAsync(Context.Guid, item, null, tranName, token).ConfigureAwait(false);
                            await card.AddToDetailListAsync(bus, token).ConfigureAwait(false);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Cancellations are rethrown without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are converted into an OperationCanceledException, so a
                    // closed connection during loading reaches the caller as a cancellation and is
                    // not logged. All other errors are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // The context is disposed here only when no transaction name was given. With a
                    // name, it is left open after the call.
                    if (string.IsNullOrEmpty(tranName))
                        await global.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public override void Dispose()
        {
            try
            {
                // A repeated call returns at this point, so base.Dispose runs only once.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors raised while disposing are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Copies only CardGuid and TargetGuid in each direction. A null source yields a null
        /// result instead of an error.
        /// </summary>
        private class mapper : IItemAsyncMapper<CardTargetRelationBusiness, CardTargetRelation>, IItemAsyncMapper<CardTargetRelation, CardTargetRelationBusiness>
        {
            public Task<CardTargetRelation> MapAsync(string contextGuid, CardTargetRelationBusiness source, CardTargetRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A destination supplied by the caller is reused and its two keys are
                    // overwritten. Otherwise a new row is created.
                    destination ??= new CardTargetRelation();
                    destination.CardGuid = source.CardGuid;
                    destination.TargetGuid = source.TargetGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // This uses the same message check as GetAllAsync, turning those two messages
                    // into a cancellation before any logging.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<CardTargetRelationBusiness> MapAsync(string contextGuid, CardTargetRelation source, CardTargetRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new CardTargetRelationBusiness(contextGuid);
                    // ContextGuid is assigned again so a reused destination also takes the
                    // caller's context, not only a newly built one.
                    destination.ContextGuid = contextGuid;
                    destination.CardGuid = source.CardGuid;
                    destination.TargetGuid = source.TargetGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<CardTargetRelation>> MapListAsync(string contextGuid, IEnumerable<CardTargetRelationBusiness> source, List<CardTargetRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list is mapped by the shared extension, with this mapper handling each item.
                return source.MapListAsync<CardTargetRelationBusiness, CardTargetRelation>(contextGuid, this, destination, tranName);
            }

            public Task<List<CardTargetRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CardTargetRelation> source, List<CardTargetRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<CardTargetRelation, CardTargetRelationBusiness>(contextGuid, this, destination, tranName);
            }
        }
    }
}
