/*
 * Stores and reads Naghz rows. One private mapper implements both directions and serves as both
 * MapFromDatabase and MapToDatabase, converting between the database entity Naghz and
 * NaghzBusiness. GetAsync fetches the row with the smallest Count, raises that Count and returns
 * the row as a business object. Its database context comes from the shared ContextHolder by
 * transaction name. An empty name means the method saves and disposes that context itself. Dispose
 * clears the mapper, after which both mapping properties return null.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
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
    /// <summary>
    /// Adds the mapper and GetAsync on top of the PersistenceRepository base, which receives the
    /// ContextHolder through the constructor.
    /// </summary>
    internal class NaghzPersistenceRepository : PersistenceRepository<NaghzBusiness, Naghz>, INaghzRepository
    {
        #region fields
        /// <summary>
        /// Set on the first Dispose call and never cleared, so later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// One instance handles both directions. It is set to null in Dispose, so MapFromDatabase
        /// and MapToDatabase return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper(); 
        #endregion

        #region constructors and destructors
        public NaghzPersistenceRepository(ContextHolder db) : base(db)
        {
        }


        #endregion

        #region public methods


        public override void Dispose()
        {
            try
            {
                // Checked before any cleanup so that base.Dispose runs at most once per instance.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during cleanup are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// Both flags are true, and the mapper below copies Status and Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<Naghz, NaghzBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<NaghzBusiness, Naghz> MapToDatabase => Mapper;
        #endregion

        #region private classes
        /// <summary>
        /// Stateless field-by-field copier. Each mapping runs synchronously and its result is
        /// wrapped in a completed task; contextGuid is used only when mapping toward the business
        /// type.
        /// </summary>
        private class mapper : IItemAsyncMapper<NaghzBusiness, Naghz>,
            IItemAsyncMapper<Naghz, NaghzBusiness>
        {
            /// <summary>
            /// Entity direction: Guid, Modified, Message, Count and Status are copied, and a
            /// supplied destination is overwritten in place and returned.
            /// </summary>
            public Task<Naghz> MapAsync(string contextGuid, NaghzBusiness source, Naghz destination = null,string tranName="", CancellationToken token = default)
            {
            	using var traceModel = new PacketParser.Entities.JaegerMonitor(nameof(MapAsync));
                try
                {
                    // A null source yields a completed task holding null, whatever destination was
                    // passed.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new Naghz();
                    }
                    
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains either text reaches callers as a plain
                    // OperationCanceledException, which drops the original and is not logged. Any
                    // other exception is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<NaghzBusiness> MapAsync(string contextGuid, Naghz source, NaghzBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
            	using var traceModel = new PacketParser.Entities.JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new NaghzBusiness(contextGuid);
                    }

                    // ContextGuid is assigned even when the caller supplies a destination, so a
                    // reused business object takes the context given here.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same conversion as the entity direction: matching messages become
                    // OperationCanceledException, and other exceptions are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping is handed to MapperUtilities, together with this mapper as the item
            /// mapper and with contextGuid and tranName.
            /// </summary>
            public Task<List<Naghz>> MapListAsync(string contextGuid, IEnumerable<NaghzBusiness> source, List<Naghz> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<NaghzBusiness, Naghz>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<NaghzBusiness>> MapListAsync(string contextGuid, IEnumerable<Naghz> source, List<NaghzBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Naghz, NaghzBusiness>(source, contextGuid, this, destination, tranName);
            }

            
        }

        #endregion

        #region StoredProc
		
		/// <summary>
		/// Returns the Naghz with the lowest Count as a business object, or null when the table has
		/// no rows. An empty tranName means the call works on a context of its own, saving and
		/// disposing it. A non-empty name uses the context GetContextAsync returns for that name
		/// and leaves saving to the caller.
		/// </summary>
		public async Task<NaghzBusiness?> GetAsync(CancellationToken token,string tranName)
        {
            using var traceModel = new PacketParser.Entities.JaegerMonitor(nameof(GetAsync));
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The Naghz set is reached through Global_ModelContext, so the context is cast to it
            // before querying.
            var context = (Global_ModelContext)dbcontext;
            try
            {
                // Ties in Count are settled by whatever order the database returns. With counts 2,
                // 2 and 7, either row with 2 may be picked.
                var m = await context.Naghz.OrderBy(q => q.Count).FirstOrDefaultAsync(token).ConfigureAwait(false);
                // With no rows nothing is updated, and the finally block still disposes a context
                // this call owns.
                if (m == null)
                    return null;
                
                // Raising the count is what rotates the messages. A row returned now sorts after
                // the others next time, for example counts 3, 3, 5 become 4, 3, 5. Without a
                // transaction name the new value is saved here; otherwise it reaches the database
                // when the caller saves the context.
                m.Count += 1;
                context.Update(m);
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
                // Mapping uses the repository's ContextGuid and runs after the increment, so the
                // returned object carries the raised Count.
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token).ConfigureAwait(false);
                
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context this call owns is disposed. A named transaction's context stays
                // open for the caller, including after an error.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }



		#endregion
    }


}
