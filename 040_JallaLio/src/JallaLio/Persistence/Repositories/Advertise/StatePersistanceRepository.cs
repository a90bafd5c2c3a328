/*
 * Reads State records from the advertising database and converts them between the database entity
 * and the business object. GetAllAsync gets a context, possibly bound to a named transaction, and
 * narrows the States query by search words and status. It runs the query, then hands the rows to
 * the nested mapper. The one mapper instance serves both mapping directions. Dispose clears both
 * the context holder and the mapper.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class StatePersistanceRepository : PersistenceRepository<StateBusiness, State>, IStateRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Shared by MapFromDatabase and MapToDatabase; Dispose sets it to null, so both properties
        /// return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public StatePersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns null instead of throwing when the token is already cancelled at either check.
        /// </summary>
        public async Task<List<StateBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            // The cast assumes the holder returns an Adv_ModelContext for this repository; any
            // other context type throws InvalidCastException here, before the try block.
            BaseModelContext entityDb = await dbContext.GetContextAsync(tranName);
            Adv_ModelContext db = (Adv_ModelContext)entityDb;
            using (var jmon = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    try
                    {
                        List<string> keywords = search?.FixString()?.SplitString();
                        if (token.IsCancellationRequested)
                            return null;
                        IQueryable<JallaLio.Entities.Advertise.State> q = db.States;
                        // A null search gives null keywords, which means no text filter. Each
                        // non-empty word adds its own Where, so a row must match every word: words
                        // "ab" and "cd" keep only StateNames containing both.
                        foreach (string word in keywords ?? new List<string>())
                        {
                            if (!string.IsNullOrEmpty(word))
                            {
                                q = q.Where(p => EF.Functions.Like(p.StateName, $"%{word}%"));
                            }
                        }

                        // A null status applies no status filter, so rows with either status value
                        // are returned.
                        if (status.HasValue)
                            q = q.Where(p => p.Status == status.Value);

                        if (token.IsCancellationRequested)
                            return null;

                        // ToList runs the query synchronously. The cancellation token is not
                        // passed to the mapping call.
                        return await MapFromDatabase.MapListAsync(ContextGuid, q.ToList());
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // Logs and rethrows every failure except cancellation, which the previous
                        // catch rethrows without logging.
                        Serilog.Log.Error(ex, "");
                        throw;
                    }
                }
                finally
                {
                    // A context fetched without a transaction name belongs to this call and is
                    // disposed here. Under a named transaction it stays open.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }


        public bool IsDisposed { get; private set; }
        #region Disposable
        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a repeated call returns early even if the
        /// first call threw.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                this.dbContext = null;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region Mapper
        public override IItemAsyncMapper<State, StateBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<StateBusiness, State> MapToDatabase => Mapper;
        /// <summary>
        /// No synchronous read mapper exists; reading this property always throws.
        /// </summary>
        public override IItemMapper<State, StateBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        private class mapper : IItemAsyncMapper<StateBusiness, State>, IItemAsyncMapper<State, StateBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source yields null. A supplied destination is
            /// filled in place; otherwise a new State is created. Only Guid, Modified and StateName
            /// are copied.
            /// </summary>
            public Task<State> MapAsync(string contextGuid, StateBusiness source, State destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new State();


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.StateName = source.StateName;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// Entity-to-business direction. ContextGuid is set even when a destination is
            /// supplied, so a reused object takes the caller's context.
            /// </summary>
            public Task<StateBusiness> MapAsync(string contextGuid, State source, StateBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new StateBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.StateName = source.StateName;


                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities, passing this mapper, with at most
            /// 20 items mapped in parallel.
            /// </summary>
            public Task<List<State>> MapListAsync(string contextGuid, IEnumerable<StateBusiness> source, List<State> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxDegreeOfParallelism:20);
            }

            public Task<List<StateBusiness>> MapListAsync(string contextGuid, IEnumerable<State> source, List<StateBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxDegreeOfParallelism: 20);

            }
        }
        #endregion
    }
}
