/*
 * Caches calling-log records by Guid in front of a database repository. It also keeps a second
 * cache mapping each CoGuid to the Guid of its latest known log. GetLast reads that map first and
 * loads the log by Guid on a hit. On a miss, and in the not-sent, latest-by-time and search
 * queries, results come from the database and each non-null one is pushed into TimingCache.
 * SaveAsync refreshes the map before saving, and the class serves as the mapper for its own map
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Crm;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.Filters.Crm;
using PacketParser.Mapping;
using Serilog;
using EntityCache.Business.Crm.Report;

namespace EntityCache.Cache.Repository.Crm
{
    /// <summary>
    /// Implements the item mapper for MapperItemContainer&lt;Guid&gt; itself so it can be handed to
    /// the CoGuid map cache as that cache's mapper.
    /// </summary>
    public class CallingLogCacheRepository : SyncCacheRepository<CallingLogBusiness>, ICallingLogRepository, IItemAsyncMapper<MapperItemContainer<Guid>, MapperItemContainer<Guid>>
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<CallingLogBusiness, CallingLogBusiness> Mapper => CallingLogMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;
        /// <summary>
        /// Maps a CoGuid to the Guid of the most recently fetched or saved calling log for it. It
        /// is created with a caching time of 30 rather than the configured CachingTime.
        /// </summary>
        private TimingCache<Guid, MapperItemContainer<Guid>> coGuid2Guid;

        private ICallingLogRepository dbRepository;
        /// <summary>
        /// Clears the CoGuid map and disposes the base. It has no IsDisposed guard of its own and
        /// keeps the database repository reference. Failures are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this.coGuid2Guid = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

        }
        public CallingLogCacheRepository(ICallingLogRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // Passing this as the mapper means entries in this cache are copied by MapAsync
                // below.
                coGuid2Guid = new TimingCache<Guid, MapperItemContainer<Guid>>(ContextGuid, this, 30);
                this.dbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, CallingLogBusiness>(ContextGuid, Mapper, CachingTime);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }


        #endregion

        #region ---------------------------------------------------------------------- Method

        protected override TimingCache<Guid, CallingLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// Looks up by uuid string straight from the database; this overload neither reads nor
        /// fills TimingCache.
        /// </summary>
        public Task<CallingLogBusiness> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetAsync(uuid, token, tranName);
        }

        public async Task<CallingLogBusiness> GetLast(Guid coGuid, CancellationToken token, string tranName = "")
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // A hit loads the log by its stored Guid through the inherited Guid overload of
                // GetAsync, not the uuid string overload above. A hit whose stored container is
                // null falls through to the database query below.
                if (coGuid2Guid.TryGetValue(coGuid, out var tmpId))
                    if (tmpId != null)
                        return await GetAsync(tmpId?.Value ?? Guid.Empty, token, tranName);

                CallingLogBusiness tmp = await this.dbRepository.GetLast(coGuid, token, tranName);
                if (tmp != null)
                {
                    // Drops any earlier mapping for this CoGuid so the map points at the log just
                    // returned by the database.
                    coGuid2Guid.TryRemove(coGuid, out var tmpCoGuid);
                    // Both the map entry and the log itself are cached, so the next GetLast for
                    // this CoGuid takes the hit path above.
                    await coGuid2Guid.UpdateTimeAsync(coGuid, new MapperItemContainer<System.Guid> { Value = tmp.Guid }, tranName);
                    await TimingCache.UpdateTimeAsync(tmp.Guid, tmp, tranName);
                }
                return tmp;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        public async Task<List<CallingLogBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName)
        {
            // Progress marker written into the error log message. For example, #Line_2 means the
            // database call failed and #Line_6 means caching an item failed.
            var line = 0;
            try
            {
                line = 1;
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);
                line = 2;
                List<CallingLogBusiness> all = await this.dbRepository.GetAllNotSentAsync(count,token, tranName);
                line = 3;
                // A null list from the database is returned as null, whereas GetLastRecordsByTime
                // turns it into an empty list. Null items are skipped when caching.
                if (all != null)
                {
                    line = 4;
                    foreach (CallingLogBusiness item in all)
                    {
                        line = 5;
                        if (item != null)
                        {
                            line = 6;
                            await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                        }
                    }
                }
                return all;
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"#Line_{line}");
                throw;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CallingLogBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // The CoGuid mapping is written before the save is attempted, so it exists even if
                // the save fails. Logs without a CoGuid all share the Guid.Empty entry, and the
                // last one saved wins.
                await coGuid2Guid.UpdateTimeAsync(item.CoGuid ?? Guid.Empty, new MapperItemContainer<Guid> { Value = item.Guid }, tranName);

                // The saved item itself is not put into TimingCache here; only the map entry is
                // refreshed.
                return await dbRepository.SaveAsync(item, tryCount, token, tranName);

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        public Task<MapperItemContainer<Guid>> MapAsync(string contextGuid, MapperItemContainer<Guid> source, MapperItemContainer<Guid> destination, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Requires a non-null destination whenever source is non-null. A null destination
                // makes this throw, which is logged and rethrown.
                destination.Value = source.Value;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<MapperItemContainer<Guid>>> MapListAsync(string contextGuid, IEnumerable<MapperItemContainer<Guid>> source, List<MapperItemContainer<Guid>> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public async Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count, CancellationToken token, string tranName)
        {
            try
            {

                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                List<CallingLogBusiness> allDb = await this.dbRepository.GetLastRecordsByTime(count, token, tranName);
                if (allDb != null)
                {
                    foreach (CallingLogBusiness t in allDb)
                    {
                        if (t != null)
                        {
                            await TimingCache.UpdateTimeAsync(t.Guid, t, tranName);
                        }
                    }
                    return allDb;
                }
                // A null result from the database becomes an empty list, so callers never receive
                // null here.
                return new List<CallingLogBusiness>();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        public async Task<List<CallingLogBusiness>> SearchAsync<TKey>(Expression<Func<ICallingLog, bool>> predicate, Expression<Func<ICallingLog, TKey>> orderby, int count, bool descending, CancellationToken token, string tranName)
        {
            try
            {
                // This disposed check also ends in the catch below, so a disposed instance yields
                // an empty list.
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // Both expressions are handed unchanged to the database repository, and
                // TimingCache is not consulted.
                List<CallingLogBusiness> allDb = await this.dbRepository.SearchAsync(predicate, orderby, count, descending, token, tranName);
                if (allDb != null)
                {
                    foreach (CallingLogBusiness t in allDb)
                    {
                        if (t != null)
                        {
                            await TimingCache.UpdateTimeAsync(t.Guid, t, tranName);
                        }
                    }
                    return allDb;

                }
                return new List<CallingLogBusiness>();
            }
            catch (Exception exp)
            {
                // Errors are logged and swallowed, returning an empty list, so a failed search
                // looks to the caller the same as one with no matches.
                Log.Error(exp, "");
                return new List<CallingLogBusiness>();
            }
        }



        public Task<IEnumerable<CallingLogBusiness>> GetAllAsync(long number, string tafsilName,CancellationToken token, DateTime startDate, DateTime endDate, short maxCount, EnumNotification? type, string tranName, Guid? tafsilGuid)
        {
            return this.dbRepository.GetAllAsync(number, tafsilName, token, startDate, endDate, maxCount, type, tranName, tafsilGuid);
        }

        /// <summary>
        /// Bypasses TimingCache entirely and does not fill it.
        /// </summary>
        public Task<CallingLogBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            return dbRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        public Task<IEnumerable<CallingLogReportBusiness>> GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName)
        {
            return this.dbRepository.GetAllAsync(filter, token, tranName);
        }

        #endregion
    }
}
