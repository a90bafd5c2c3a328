/*
 * Stores and reads decimal values in a local SQLite table, converting between DecimalEntity rows
 * and DecimalBusiness objects through one nested mapper that handles both directions. A lookup by
 * name and country checks disposal, queries the table, then maps the row with the repository's
 * ContextGuid. The slug lookup instead loads every mapped row through GetAllAsync and filters in
 * memory. Dispose sets IsDisposed, drops the mapper and then calls the base class.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Mapping;
using PacketParser.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class DecimalPersistenceRepository : PersistenceRepository<DecimalBusiness, DecimalEntity>, IDecimalRepository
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
        public DecimalPersistenceRepository(SQLiteAsyncConnection asyncConnection,
        WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Set once by Dispose and never cleared; GetAsync checks it before touching the
        /// connection.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeat calls return here, so base.Dispose runs at most once because the flag is
                // set before it.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // After this both MapFromDatabase and MapToDatabase return null, so any mapping
                // requested through them after disposal gets null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // Errors from base disposal are logged and swallowed; IsDisposed already stays
                // true, so a later call will not retry.
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        #region IDecimalRepository

        //** Custom Query Methods **

        //*** IDecimalRepository ***

        public async Task<DecimalBusiness> GetAsync(string name, string country, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The monitor covers both the query and the mapping and is disposed when the block
            // exits, including on the logged-failure path.
            using (JaegerMonitor s = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    // Only name and country filter the query; tranName plays no part in it. If
                    // several rows match, one is returned with no ordering specified; no match
                    // gives null, which the mapper then passes through as null.
                    var ret = await AsyncConnection.Table<DecimalEntity>().FirstOrDefaultAsync(x => (x.Name == name) && (x.Country == country));
                    // The repository's ContextGuid is stamped onto the resulting business object
                    // by the entity-to-business mapper.
                    return await MapFromDatabase.MapAsync(ContextGuid, ret);
                }
                catch (Exception e)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // Null is returned both for a missing row and for a failure, so callers cannot
                    // tell them apart.
                    return null;
                }
            }
        }

        #endregion IDecimalRepository

        /// <summary>
        /// Both properties return the same mapper instance, which implements the mapping in each
        /// direction.
        /// </summary>
        public override IItemAsyncMapper<DecimalEntity, DecimalBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<DecimalBusiness, DecimalEntity> MapToDatabase
        {
            get { return Mapper; }
        }

        //*** HELPER CLASS ***

        /// <summary>
        /// A mapper to map entities and business objects.
        /// </summary>
        private class mapper : IItemAsyncMapper<DecimalBusiness, DecimalEntity>, IItemAsyncMapper<DecimalEntity, DecimalBusiness>
        {
            /// <summary>
            /// Maps from a Business model to an Entity model.
            /// </summary>
            /// <param name="contextGuid">The identifier of the related Context Guid.</param>
            /// <param name="source">The source to map.</param>
            /// <param name="destination">The destination to map.</param>
            public async Task<DecimalEntity> MapAsync(string contextGuid,
                DecimalBusiness source, DecimalEntity destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when the caller supplied a destination.
                    if (source == null)
                        return destination = null;
                    // An existing destination is updated in place; otherwise a new entity is
                    // created.
                    if (destination == null)
                        destination = new DecimalEntity();

                    // Nine fields are copied; ContextGuid exists only on the business side and has
                    // no entity field.
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Country = source.Country;
                    destination.Description = source.Description;
                    destination.Abstract = source.Abstract;
                    destination.LastUpdate = source.LastUpdate;
                    destination.LastPrice = source.LastPrice;
                    destination.IconIndex = source.IconIndex;
                    destination.Modified = source.Modified;
                }
                catch (Exception e)
                {
                    // On an exception the partly filled destination is still returned, with fields
                    // after the failing one keeping their earlier values.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;

            }
            /// <summary>
            /// Maps from an Entity model to a Business model.
            /// </summary>
            /// <param name="contextGuid">The identifier of the related Context Guid.</param>
            /// <param name="source">The source to map.</param>
            /// <param name="destination">The destination to map.</param>
            public async Task<DecimalBusiness> MapAsync(string contextGuid,
                DecimalEntity source, DecimalBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;
                    // A new object receives contextGuid through its constructor; the assignment
                    // below also stamps it onto a reused destination.
                    if (destination == null)
                        destination = new DecimalBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Country = source.Country;
                    destination.Description = source.Description;
                    destination.Abstract = source.Abstract;
                    destination.LastUpdate = source.LastUpdate;
                    destination.LastPrice = source.LastPrice;
                    destination.IconIndex = source.IconIndex;
                    destination.Modified = source.Modified;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            public Task<List<DecimalEntity>> MapListAsync(string contextGuid,
                IEnumerable<DecimalBusiness> source, List<DecimalEntity> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                 // List mapping delegates to MapperUtilities with this mapper as the per-item
                 // mapper; the token is not passed along.
                 return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DecimalBusiness>> MapListAsync(string contextGuid,
                IEnumerable<DecimalEntity> source, List<DecimalBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {    
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<DecimalBusiness> GetAsync(string name, string country, CancellationToken token, string tranName = null) => GetAsync(name, country, tranName);
        // The local table keeps no Symbol column, so the slug is matched on the mapped rows.
        public async Task<DecimalBusiness> GetAsync(string slug, CancellationToken token, string tranName = null)
            => System.Linq.Enumerable.FirstOrDefault(await GetAllAsync(token, tranName) ?? new List<DecimalBusiness>(), q => !string.IsNullOrEmpty(q.Symbol) && q.Symbol == slug);

    }
}
