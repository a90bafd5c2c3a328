/*
 * Stores and loads key/value metadata rows tied to an entity, identified by EntityGuid and
 * EntityType, through an EF Core context fetched by transaction name. A nested mapper copies the
 * same five fields between the business object and the database entity in both directions, and it
 * serves as both MapToDatabase and MapFromDatabase. SaveAsync maps one item and hands it to an
 * add-or-update call, GetAllAsync narrows the query by whichever filter fields are set, and
 * RemoveRangeAsync deletes every row for one entity and part. When no transaction name is given,
 * the read methods dispose the context and removal saves at once; with a name, the caller's
 * transaction owns the context and the commit.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    public class MetaDataPersistenceRepository : PersistenceNoGuidRepository<MetaDataBusiness, MetaData>, IMetaDataRepository
    {
        #region Properties

        /// <summary>
        /// Guards Dispose so that a second call returns early instead of disposing the base again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// A single instance handles both mapping directions. Dispose sets it to null, so both
        /// mapper properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<MetaData, MetaDataBusiness> MapFromDatabase { get { return Mapper; } }

        public override IItemAsyncMapper<MetaDataBusiness, MetaData> MapToDatabase { get { return Mapper; } }
        #endregion Properties

        #region Constructors

        internal MetaDataPersistenceRepository(ContextHolder context) : base(context)
        {
        }

        #endregion Constructors

        #region Methods
        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (_isDisposed == true)
                    return;
                // Set before base.Dispose, so a throwing base call still leaves the repository
                // marked as disposed and does not retry.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and swallowed, never rethrown to the caller.
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Database and mapping failures are logged and added to the returned info rather than
        /// thrown. Only a missing transaction name escapes as an exception.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(MetaDataBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // This check runs before the try block, so a null or empty name throws
                // ArgumentNullException before any context is opened.
                if (string.IsNullOrEmpty(tranName))
                { throw new ArgumentNullException(nameof(tranName)); }

                try
                {
                    MetaData destItem = null;
                    Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);

                    // Passing null as the destination makes the mapper build a new MetaData.
                    destItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    // The entity goes in together with its EntityGuid, EntityType and Key as the
                    // values the add-or-update call is given.
                    ret.AddReturnedValue(await db.AddOrUpdateAsync<MetaData>(destItem, destItem.EntityGuid, destItem.EntityType, destItem.Key));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, ""); ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MetaDataBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            // Bulk saving always throws, so items must be saved one at a time through SaveAsync.
            throw new NotSupportedException();
        }
        #endregion
        #region Get

        /// <summary>
        /// A null filter returns every metadata row. Each filter field that is set adds its own
        /// Where clause, and all of them must hold.
        /// </summary>
        public async Task<IEnumerable<MetaDataBusiness>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetAllAsync)))
            {
                Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
                IEnumerable<MetaDataBusiness> ret = null;
                List<MetaData> retOfDB = null;

                try
                {
                    IQueryable<MetaData> qu = db.MetaData;

                    if (filter != null)
                    {
                        // Guid.Empty counts as unset. For example, EntityGuid = Guid.Empty with
                        // Key = "a" filters by key alone.
                        if (filter.EntityGuid != null && filter.EntityGuid.HasValue && filter.EntityGuid != Guid.Empty) 
                        { qu = qu.Where(p => p.EntityGuid == filter.EntityGuid); }

                        if (filter.EntityType != null) 
                        { qu = qu.Where(p => p.EntityType == filter.EntityType); }

                        // An empty string counts as unset, the same as null, so this filter cannot
                        // match rows whose Key or Value is empty.
                        if (!string.IsNullOrEmpty(filter.Key)) 
                        { qu = qu.Where(p => p.Key == filter.Key); }

                        if (!string.IsNullOrEmpty(filter.Value)) 
                        { qu = qu.Where(p => p.Value == filter.Value); }

                        if (filter.DataType != null) 
                        { qu = qu.Where(p => p.DataType == filter.DataType); }
                    }
                    
                    // Runs the composed query. Mapping happens only after the rows are in memory.
                    retOfDB = await qu?.ToListAsync(token);
                    ret = await MapFromDatabase.MapListAsync(ContextGuid, retOfDB, null, tranName, token);
                }
                catch (Exception ex)
                {
                    // Unlike SaveAsync, read errors are rethrown after logging. The finally block
                    // still runs first.
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // A context opened without a transaction name belongs to this call and is
                    // disposed here. A named context stays open for the rest of the transaction.
                    if (string.IsNullOrEmpty(tranName))
                    { await db.DisposeAsync(nameof(GetAllAsync)); }
                }
                return ret;
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Deletes all rows whose EntityGuid and EntityType both match. Failures are logged and
        /// returned in the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(RemoveRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                {
                    try
                    {
                        var db = await dbContext.GetContextAsync(tranName);

                        // This query is deferred. RemoveRange enumerates it, which loads the
                        // matching rows and marks each one as deleted.
                        var m = db.Set<MetaData>()
                            .Where(x => x.EntityGuid == entityGuid && x.EntityType == part);

                        db.Set<MetaData>().RemoveRange(m);

                        // With a transaction name, the deletions stay pending in the context until
                        // the owner of the transaction saves.
                        if (string.IsNullOrEmpty(tranName))
                        { await db.SaveChangesAsync(token); }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, ""); ret.AddReturnedValue(ex);
                    }
                }
                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Collects the entity guids of InnerData rows whose key is one of "1" to "4" and whose
        /// value is non-empty. It returns null, not an empty list, when nothing matches.
        /// </summary>
        public async Task<List<Guid>> GetGuidListForFixAsync(CancellationToken token, string tranName)
        {
            Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {

                var str = await db.MetaData.Where(q => q.EntityType == EntityPart.InnerData &&
                (q.Key == "1" || q.Key == "2" || q.Key == "3" || q.Key == "4") && !string.IsNullOrEmpty(q.Value)).ToListAsync(token);

                if (str == null || !str.Any())
                    return null;

                // Grouping by EntityGuid and taking each group's key yields every guid once, even
                // when several keys exist for it. For example, one guid with keys "1" and "3"
                // appears a single time.
                return str.GroupBy(q => q.EntityGuid).Select(q => q.Key).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Same ownership rule as in GetAllAsync: only a context opened without a
                // transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                { await db.DisposeAsync(nameof(GetGuidListForFixAsync)); }
            }
        }
        #endregion Methods
        #region Mapper

        /// <summary>
        /// Copies DataType, EntityGuid, EntityType, Key and Value field by field in both
        /// directions. Both directions work the same way.
        /// </summary>
        private class mapper : IItemAsyncMapper<MetaDataBusiness, MetaData>,
                 IItemAsyncMapper<MetaData, MetaDataBusiness>
        {
            #region Methods
            public Task<MetaData> MapAsync(string contextGuid, MetaDataBusiness source, MetaData destination = default(MetaData),
                                           string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null rather than to an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<MetaData>(destination);
                    }

                    // When a destination is supplied, its fields are overwritten in place and the
                    // same instance is returned.
                    if (destination == null)
                    { destination = new MetaData(); }

                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<MetaData>(destination);
            }

            public Task<MetaDataBusiness> MapAsync(string contextGuid, MetaData source, MetaDataBusiness destination = default(MetaDataBusiness),
                                                  string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<MetaDataBusiness>(destination);
                    }
                    if (destination == null)
                    { destination = new MetaDataBusiness(contextGuid); }

                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<MetaDataBusiness>(destination);
            }

            public Task<List<MetaData>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<MetaData> destination = default(List<MetaData>),
                                                     string tranName = "", CancellationToken token = default)
            {
                // Passes this instance to MapperUtilities, so each element of the list goes
                // through the single-item MapAsync above.
                return MapperUtilities.MapListAsync<MetaDataBusiness, MetaData>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<MetaData> source, List<MetaDataBusiness> destination = default(List<MetaDataBusiness>),
                                                             string tranName = "", CancellationToken token = default)
            {
                // The database-to-business list mapping delegates in the same way, so each element
                // is built with the given contextGuid.
                return MapperUtilities.MapListAsync<MetaData, MetaDataBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion
        }
        #endregion
    }
}
