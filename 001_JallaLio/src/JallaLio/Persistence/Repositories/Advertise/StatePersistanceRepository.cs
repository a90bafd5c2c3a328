/*
 * Reads State rows from the advertise model and converts between the State database entity and the
 * StateBusiness object. GetAllAsync gets a context by transaction name, narrows the States query
 * with one LIKE filter per search word and an optional status filter, then maps the loaded rows
 * through the nested mapper. That single mapper serves both directions through MapFromDatabase and
 * MapToDatabase. The context is disposed at the end of a call only when no transaction name was
 * given, so a named transaction keeps its context for later calls.
 */
using JallaLio.Entities.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;
using PacketParser.Mapping;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class StatePersistanceRepository : PersistenceRepository<StateBusiness, State>, IStateRepository, IRepository<StateBusiness>, INoGuidRepository<StateBusiness>, IDisposable
    {
        /// <summary>
        /// State rows carry both a Status column, which GetAllAsync filters on, and a Modified
        /// value, which both mappers copy.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// One instance serves both mapping directions; once Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public StatePersistanceRepository(ContextHolder db) : base(db)
        {
        }

        public async Task<List<StateBusiness>> GetAllAsync(string search
                                                    , CancellationToken token
                                                    , bool? status
                                                    , string tranName)
        {
            List<StateBusiness> results;
            // The context is fetched and cast before the try block, so a failed cast or lookup
            // here is not logged by WebErrorLog.
            Adv_ModelContext transaction = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // A null search skips FixString and leaves searchWords null, so no name filter
                    // is added and every state matches.
                    string fixedSearch = search == null ? null : PacketParser.Text.FixString(search);
                    List<string> searchWords = fixedSearch == null ? null : PacketParser.Text.SplitString(fixedSearch);

                    token.ThrowIfCancellationRequested();

                    IQueryable<State> names = transaction.States;

                    if (searchWords != null)
                    {
                        // Each word adds its own Where, so the filters combine with AND: if the
                        // search splits into "new" and "york", a name matches only when it
                        // contains both, in any order. Empty words are skipped so they don't add a
                        // match-all pattern.
                        foreach (string word in searchWords)
                        {
                            if (!string.IsNullOrEmpty(word))
                                names = names.Where(p => EF.Functions.Like(p.StateName, $"%{word}%"));
                        }
                    }
                    if (status.HasValue)
                    {
                        //the bool type needs to be "nullabled",
                        // and then use the "Value" attribute,
                        // so that the query remains translatable
                        names = names.Where(p => p.Status == status.Value);
                    }

                    token.ThrowIfCancellationRequested();

                    // ToList runs the query synchronously here, and the token is not passed to the
                    // mapper, so cancellation is only checked before this point.
                    results = await MapFromDatabase.MapListAsync(ContextGuid, names.ToList());
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                finally
                {
                    // Runs on success and on failure alike; a context tied to a named transaction
                    // is left open for its owner.
                    if (string.IsNullOrEmpty(tranName))
                        await transaction.DisposeAsync().ConfigureAwait(false);
                }
            }
            return results;
        }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Setting the flag first makes repeated calls no-ops, so the fields are cleared
                // and base.Dispose runs once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public override IItemAsyncMapper<State, StateBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<StateBusiness, State> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<StateBusiness, State>, IItemAsyncMapper<State, StateBusiness>
        {
            public Task<State> MapAsync(string contextGuid, StateBusiness source, State destination = null, string tranName = "", CancellationToken token = new())
            {
                try
                {
                    // A null source gives a completed task holding null instead of an empty
                    // entity.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new State();
                    // Only Guid, Modified and StateName are copied; Status is not mapped in either
                    // direction.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.StateName = source.StateName;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                //to Add methodes to data base with bulk methods,
                // we needed to use Task method 
                return Task.FromResult(destination);
            }

            public Task<StateBusiness> MapAsync(string contextGuid, State source, StateBusiness destination = null, string tranName = "", CancellationToken token = new())
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The business object gets the context guid in its constructor, and the
                    // following assignment also stamps it on a destination that was passed in.
                    if (destination is null)
                        destination = new StateBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.StateName = source.StateName;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                //to Add methodes to data base with bulk methods,
                // we needed to use Task method 
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads hand each item to MapperUtilities with this mapper as the item
            /// mapper; the token is not forwarded.
            /// </summary>
            public Task<List<State>> MapListAsync(string contextGuid, IEnumerable<StateBusiness> source, List<State> destination = null, string tranName = "", CancellationToken token = new())
            {
                return MapperUtilities.MapListAsync<StateBusiness, State>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<StateBusiness>> MapListAsync(string contextGuid, IEnumerable<State> source, List<StateBusiness> destination = null, string tranName = "", CancellationToken token = new())
            {
                return MapperUtilities.MapListAsync<State, StateBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
