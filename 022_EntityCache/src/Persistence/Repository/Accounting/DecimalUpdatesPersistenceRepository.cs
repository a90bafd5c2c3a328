using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Mapping;
using PacketParser.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Repository for price-history rows; each row links to its instrument through DecimalGuid.
    /// </summary>
    public class DecimalUpdatesPersistenceRepository : PersistenceRepository<DecimalUpdatesBusiness, DecimalUpdates>, IDecimalUpdatesRepository
    {
        /// <see cref="IRepository.HasStatus"/>
        override public bool HasStatus
        {
            get { return true; }
        }

        /// <see cref="IRepository.HasModified"/>
        override public bool HasModified
        {
            get { return true; }
        }

        /// <summary>
        /// A mapper to map entities and business objects.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        //*** CONSTRUCTOR ***
        public DecimalUpdatesPersistenceRepository(SQLiteAsyncConnection asyncConnection,
        WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Dispose is idempotent: repeat calls return before touching the mapper or the
                // base.
                if (IsDisposed)
                    return;

                // Marked disposed before cleanup, so a failure in base.Dispose is only logged and
                // the object still counts as disposed.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Both directions return the same mapper instance, which is null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates> MapToDatabase
        {
            get { return Mapper; }
        }

        //*** HELPER CLASS ***

        /// <summary>
        /// A mapper to map entities and business objects.
        /// </summary>
        private class mapper : IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates>, IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness>
        {
            /// <summary>
            /// Maps from a Business model to an Entity model.
            /// </summary>
            /// <param name="contextGuid">The identifier of the related Context Guid.</param>
            /// <param name="source">The source to map.</param>
            /// <param name="destination">The destination to map.</param>
            public async Task<DecimalUpdates> MapAsync(string contextGuid,
                DecimalUpdatesBusiness source, DecimalUpdates destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
          

                    // A null source yields null regardless of any destination passed in.
                    if (source == null)
                        return destination = null;
                    if (destination == null)
                        destination = new DecimalUpdates();

                    // Only these six fields are stored; a new field stays unsaved until copied
                    // here and in the reverse mapper.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    // DecimalGuid carries the link to the instrument, so dropping it would orphan
                    // the price row.
                    destination.DecimalGuid = source.DecimalGuid;

                    destination.DateM = source.DateM;
                    destination.Price = source.Price;

                }
                catch (Exception e)
                {
                    // Errors are logged, not thrown; a partly copied destination is returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                // entity does not need any child/navigation props to save all

                return destination;
            }
            /// <summary>
            /// Maps from an Entity model to a Business model.
            /// </summary>
            /// <param name="contextGuid">The identifier of the related Context Guid.</param>
            /// <param name="source">The source to map.</param>
            /// <param name="destination">The destination to map.</param>
            public async Task<DecimalUpdatesBusiness> MapAsync(string contextGuid,
                DecimalUpdates source, DecimalUpdatesBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;
                    if (destination == null)
                        destination = new DecimalUpdatesBusiness(contextGuid);

                    // The context is overwritten even on a reused destination, tying the result to
                    // the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.DateM = source.DateM;
                    destination.Price = source.Price;

                }
                catch (Exception e)
                {
                    // Failures are swallowed after logging, so a partly filled business object can
                    // reach the caller.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                // entity does not need any child/navigation props to map to get all
                return destination;
            }

            public Task<List<DecimalUpdates>> MapListAsync(string contextGuid,
                IEnumerable<DecimalUpdatesBusiness> source, List<DecimalUpdates> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping runs each item through the single-item overloads of this mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid,
                IEnumerable<DecimalUpdates> source, List<DecimalUpdatesBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {      
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Price changes of one decimal value, newest first; a null status takes every row.
        /// Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, System.Threading.CancellationToken token, string tranName = "")
        {
            try
            {
                var query = AsyncConnection.Table<DecimalUpdates>().Where(q => q.DecimalGuid == decimalGuid);
                if (status.HasValue) { var st = status.Value; query = query.Where(q => q.Status == st); }
                var rows = await query.OrderByDescending(q => q.DateM).ToListAsync();
                return await MapFromDatabase.MapListAsync(Context.Guid, rows);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }
}
