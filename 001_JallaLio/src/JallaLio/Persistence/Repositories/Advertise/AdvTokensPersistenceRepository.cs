/*
 * Reads advertising token rows, each keyed by a number and an AdvertiseType, and maps them between
 * the Adv_ModelContext entity set and AdvTokensBusiness objects. Each query method gets a context
 * from dbContext for the given tranName, filters AdvTokens, loads the rows and converts them
 * through the shared mapper. When tranName is empty, the method disposes the context itself; with
 * a transaction name it leaves the context open. GetBySimCardAsync builds on the number-and-type
 * GetAllAsync overload: it first counts the rows whose Status is true, then picks one row from its
 * own context. Errors are logged through WebErrorLog and rethrown.
 */
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Entity = JallaLio.Entities;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Declares HasStatus and HasModified as true, hands the mapper to the base class through
    /// MapFromDatabase and MapToDatabase, and adds lookups by number and by type.
    /// </summary>
    internal class AdvTokensPersistenceRepository: PersistenceRepository<AdvTokensBusiness, Entity.Advertise.AdvTokens>, IAdvTokensRepository
    {



        #region Properties and Construction
        /// <summary>
        /// One mapper instance serves both mapping directions. Dispose sets it to null, and after
        /// that MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal AdvTokensPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Determines if the module works with boolean state or not
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Determines if the module works with Modified property or not
        /// </summary>
        public override bool HasModified => true;
        #endregion

        #region Custom Methods


        /// <summary>
        /// Returns the single token for a number and platform. When several active rows exist, the
        /// one with the latest Modified wins; when none exist, null is returned.
        /// </summary>
        public async Task<AdvTokensBusiness> GetBySimCardAsync(long simCardNumber, AdvertiseType type, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                // The context is fetched inside the monitor's using block, so the lookup and the
                // disposal in finally both happen while the monitor is alive.
                var tempRef_db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Adv_ModelContext db = (Adv_ModelContext)tempRef_db;
                try
                {
                    // Stays null unless the count below finds at least one row, so zero matches
                    // fall through to mapping a null source.
                    Entity.Advertise.AdvTokens tokens = null;
                    // This count runs in its own context lookup. Status is not stored (the table
                    // has no such column), so the queries below filter by number and type alone.
                    var existToken = await GetAllAsync(simCardNumber, type, true, tranName);
                    // The count covers only rows with Status true for this number and type. With
                    // exactly one such row, FirstOrDefault takes the first row that matches number
                    // and type, with no ordering and no status filter.
                    if (existToken.Count()==1)
                    {
                        tokens = db.AdvTokens.FirstOrDefault(q => q.Number == simCardNumber && q.Type == type);
                    }
                    else if (existToken.Count() > 1)
                    {
                        // With two or more, the rows for the number and type are sorted by
                        // Modified, newest first, and First returns the top one; for Modified
                        // values T1 earlier than T2, the T2 row comes back. First throws
                        // InvalidOperationException if no row matches when this query runs.
                        tokens = db.AdvTokens.OrderByDescending(q => q.Modified).First(q => q.Number == simCardNumber && q.Type == type);
                    }
                    // When no active row exists, tokens is null and the mapper returns null.
                    return await MapFromDatabase.MapAsync(ContextGuid, tokens).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Logs the exception, then rethrows with a bare throw so the caller sees the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // if the tranName is empty, we are dealing with a transactionless db call
                    // then we have to flush it ourselves.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        // With a non-empty tranName the context belongs to that transaction and
                        // stays open here.
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every row for the number, optionally narrowed by status: null skips the status
        /// filter, and true or false keeps only rows with that Status. For example, GetAllAsync(n,
        /// null, "") returns both active and inactive rows of n and then disposes its context.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber, bool? status, string tranName)
        {
            // Unlike the other query methods, this one fetches the context before the monitor is
            // created, so the lookup happens outside the monitor's using block.
            var tempRef_db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Adv_ModelContext db = (Adv_ModelContext)tempRef_db;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var query = db.AdvTokens.Where(q => q.Number == simcardNumber);
                    if (status != null)
                    {
                        query = query?.Where(q => q.Status == status);
                    }
                    // ToList runs the query here, inside try, so the rows are loaded before
                    // finally may dispose the context; mapping then works on entities already in
                    // memory.
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // if the tranName is empty, we are dealing with a transactionless db call
                    // then we have to flush it ourselves.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }




        /// <summary>
        /// Works like the number-only overload but also requires Type to match. GetBySimCardAsync
        /// calls it with status true to count active rows.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber, AdvertiseType type, bool? status, string tranName)
        {
           

            var tempRef_db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Adv_ModelContext db = (Adv_ModelContext)tempRef_db;
            using (var monitor = new JaegerMonitor())
            {


                try
                {
                    var query = db.AdvTokens.Where(q => q.Number == simcardNumber && q.Type == type);
                    if (status != null)
                    {
                        query = query?.Where(q => q.Status == status);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // if the tranName is empty, we are dealing with a transactionless db call
                    // then we have to flush it ourselves.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }

            }




           
        }
        /// <summary>
        /// Returns rows of one AdvertiseType across all numbers, with the same optional status
        /// filter and the same disposal rule for an empty tranName.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(AdvertiseType type,bool? status, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {

                var tempRef_db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Adv_ModelContext db = (Adv_ModelContext)tempRef_db;
                try
                {
                    var query = db.AdvTokens.Where(q =>  q.Type == type);
                    if (status != null)
                    {
                        query = query?.Where(q => q.Status == status);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // if the tranName is empty, we are dealing with a transactionless db call
                    // then we have to flush it ourselves.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }



        #endregion


        #region Disposing

        /// <summary>
        /// Determines whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
            // IsDisposed is set before base.Dispose runs, so a second call returns at once even if
            // the base call threw the first time.
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // Only the mapper is dropped here; dbContext is left for the base class to handle.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region Mapper

        /// <summary>
        /// The mapper class
        /// </summary>
        private class mapper : IItemAsyncMapper<AdvTokensBusiness, Entity.Advertise.AdvTokens>, IItemAsyncMapper<Entity.Advertise.AdvTokens, AdvTokensBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives a null result even when a
            /// destination was passed. Otherwise the given entity is updated in place, or a new one
            /// is created. Only Guid, Modified, Number, Type and Token are copied, so the entity's
            /// Status is not set here.
            /// </summary>
            public Task<Entity.Advertise.AdvTokens> MapAsync(string contextGuid, AdvTokensBusiness source, Entity.Advertise.AdvTokens destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When a destination is passed in, it is reused, and any field not copied
                    // below keeps its old value.
                    if (destination == null)
                    {
                        destination = new Entity.Advertise.AdvTokens();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    
                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.Token = source.Token;

                   


                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Database-to-business direction. A new AdvTokensBusiness gets contextGuid through its
            /// constructor. ContextGuid is then assigned again, so a reused destination is also
            /// bound to the current context.
            /// </summary>
            public Task<AdvTokensBusiness> MapAsync(string contextGuid, Entity.Advertise.AdvTokens source, AdvTokensBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new AdvTokensBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    
                
                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.Token = source.Token;

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<List<Entity.Advertise.AdvTokens>> MapListAsync(string contextGuid, IEnumerable<AdvTokensBusiness> source, List<Entity.Advertise.AdvTokens> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads pass the whole sequence, this mapper and the fixed argument
                // 20 to MapperUtilities.MapListAsync, which does the per-item work.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
            public Task<List<AdvTokensBusiness>> MapListAsync(string contextGuid, IEnumerable<Entity.Advertise.AdvTokens> source, List<AdvTokensBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
        }

        /// <summary>
        /// Gets or sets the mapping object
        /// </summary>
        /// <value>
        /// The mapping object.
        /// </value>
        public override IItemAsyncMapper<Entity.Advertise.AdvTokens, AdvTokensBusiness> MapFromDatabase
        {
            get
            {
                // Both properties return the same instance, which implements both mapper
                // interfaces; once Dispose has run, they return null.
                return Mapper;
            }
        }

        public override IItemAsyncMapper<AdvTokensBusiness, Entity.Advertise.AdvTokens> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        #endregion

    }
}
