/*
 * Keeps key/value meta data rows in SQLite through the base class for entities that have no Guid
 * key. A private mapper copies DataType, EntityGuid, EntityType, Key and Value in both directions.
 * The token-taking GetAllAsync narrows the MetaData table by each filter value that is present and
 * maps the rows back with the repository's context guid. GetGuidListForFixAsync reads the same
 * table to find entities with inner data under the keys "1" to "4". The overloads that take only a
 * transaction name log an error and return an empty result, and the token form of RemoveRangeAsync
 * forwards to one of them.
 */
using System.Linq;
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static PacketParser.Mapping.MapperUtilities;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class MetaDataPersistenceRepository : PersistenceNoGuidRepository<MetaDataBusiness, MetaData>, IMetaDataRepository
    {
        /// <summary>
        /// Both directions live on one class, so a single instance backs both mapper properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<MetaDataBusiness, MetaData>, IItemAsyncMapper<MetaData, MetaDataBusiness>
        {
            /// <summary>
            /// A null source gives null; otherwise only these five fields are copied, into the
            /// given row or a new one. An exception is logged, and the partly filled destination is
            /// still returned.
            /// </summary>
            public async Task<MetaData> MapAsync(string contextGuid, MetaDataBusiness source, MetaData destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return await Task.FromResult<MetaData>(null);
                    if (destination == null)
                        destination = new MetaData();
                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;

                }
                catch (Exception exc)
                {
                    exc.StartLog();
                }
                return destination;
            }
            /// <summary>
            /// Unlike the HesabType mapper, this one never sets ContextGuid, so a passed-in
            /// destination keeps whatever context it had; only a newly built object gets the
            /// caller's context guid.
            /// </summary>
            public async Task<MetaDataBusiness> MapAsync(string contextGuid, MetaData source, MetaDataBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return await Task.FromResult<MetaDataBusiness>(null);
                    if (destination == null)
                        destination = new MetaDataBusiness(contextGuid);
                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (Exception exc)
                {
                    exc.StartLog();
                }
                return destination;
            }
            public Task<List<MetaData>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<MetaData> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<MetaData> source, List<MetaDataBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }

        private mapper Mapper { get; set; } = new mapper();
        private SQLiteAsyncConnection connectionAync;
        public MetaDataPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }

        public override IItemAsyncMapper<MetaData, MetaDataBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<MetaDataBusiness, MetaData> MapToDatabase => Mapper;

        /// <summary>
        /// Writes an error-level log entry and returns an empty list; the filter and the
        /// transaction name are not read.
        /// </summary>
        public async Task<IEnumerable<MetaDataBusiness>> GetAllAsync(MetaDataFilter filter, string tranName)
        {
            var finalResult = new List<MetaDataBusiness>();
            try
            {
                Log.Error("MetaDataPersistenceRepository.GetAllAsync is not implemented!");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            return finalResult;
        }

        /// <summary>
        /// Removes nothing: it logs an error and returns a result object with no error added to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, string tranName)
        {
            var returnVal = new ReturnedSaveFuncInfo();
            try
            {
                Log.Error("MetaDataPersistenceRepository.RemoveRangeAsync is not implemented!");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                returnVal.AddReturnedValue(exc);
            }
            return returnVal;
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        /// <summary>
        /// Meta data rows that match every filter value given (empty text and null values do not
        /// filter). Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<MetaDataBusiness>> GetAllAsync(PacketParser.Filters.MetaDataFilter filter, CancellationToken token, string tranName = null)
        {
            try
            {
                // The query is only built here: each Where appended below narrows it with AND, and
                // nothing runs until ToListAsync. For example, a filter with Key "1" and
                // EntityType set matches only rows that have both, and a null filter returns the
                // whole table.
                var query = AsyncConnection.Table<MetaData>();
                // Each filter value is copied to a local before the lambda captures it, so the
                // query compares against that fixed value.
                if (!string.IsNullOrEmpty(filter?.Key)) { var k = filter.Key; query = query.Where(q => q.Key == k); }
                if (!string.IsNullOrEmpty(filter?.Value)) { var v = filter.Value; query = query.Where(q => q.Value == v); }
                if (filter?.EntityGuid != null) { var g = filter.EntityGuid.Value; query = query.Where(q => q.EntityGuid == g); }
                if (filter?.EntityType != null) { var t = filter.EntityType.Value; query = query.Where(q => q.EntityType == t); }
                if (filter?.DataType != null) { var d = filter.DataType.Value; query = query.Where(q => q.DataType == d); }
                // The rows are loaded in one query and then mapped to business objects tagged with
                // this repository's ContextGuid; the token is passed to neither step.
                return await Mapper.MapListAsync(ContextGuid, await query.ToListAsync());
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                // A failure gives null rather than an empty sequence, which is how a caller can
                // tell an error from no matches.
                return null;
            }
        }

        /// <summary>
        /// Guids of the records whose inner data holds a non-empty value under one of the keys
        /// "1" to "4", each once; null when there is none.
        /// </summary>
        public async Task<List<Guid>> GetGuidListForFixAsync(CancellationToken token, string tranName)
        {
            var part = EntityPart.InnerData;
            var rows = await AsyncConnection.Table<MetaData>()
                .Where(q => q.EntityType == part && (q.Key == "1" || q.Key == "2" || q.Key == "3" || q.Key == "4")).ToListAsync();
            // For example, rows (A, "1", "x"), (A, "3", "y") and (B, "2", "") give [A]: B has only
            // an empty value, and A is kept once.
            var ret = rows.Where(q => !string.IsNullOrEmpty(q.Value)).Select(q => q.EntityGuid).Distinct().ToList();
            // An empty result becomes null, so callers must test for null rather than for a count
            // of zero.
            return ret.Count == 0 ? null : ret;
        }
        /// <summary>
        /// The token is dropped, and the target logs and returns without removing anything.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName = null) => RemoveRangeAsync(entityGuid, part, tranName);

    }
}
