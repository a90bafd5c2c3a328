/*
 * Stores StimulQuery rows through a context that the base class's dbContext hands out by
 * transaction name, and maps between business objects and entity rows with one nested mapper that
 * works in both directions. GetNextRefrenced reads the highest RefrencedId, queues old rows for
 * removal and returns the next number. It saves and disposes the context itself only when no
 * transaction name is given. SaveAsync and SaveRangeAsync require a transaction name and never
 * call SaveChangesAsync, so their changes stay on the caller's transaction context until that
 * context is saved. Inside the try blocks, errors are logged and added to the returned result
 * instead of being thrown.
 */
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    internal class StimulQueryPersistenceRepository : PersistenceRepository<StimulQueryBusiness, Entities.Global.StimulQuery>, IStimulQueryRepository
    {
        /// <summary>
        /// Both mapping properties return the same Mapper instance, because the nested class
        /// implements both directions.
        /// </summary>
        public override IItemAsyncMapper<Entities.Global.StimulQuery, StimulQueryBusiness> MapFromDatabase { get { return Mapper; } }

        public override IItemAsyncMapper<StimulQueryBusiness, Entities.Global.StimulQuery> MapToDatabase { get { return Mapper; } }
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Dispose sets this to null, so after disposal MapFromDatabase and MapToDatabase return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public StimulQueryPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        //MapFromDatabase --> Database Entity to Business
        //MapToDatabase --> Business to Database Entity
        public override void Dispose()
        {
            // IsDisposed is set before any resources are released, so a second call returns at
            // once. Any exception is logged and swallowed, so Dispose never throws.
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the next reference number, which is one more than the current highest
        /// RefrencedId. Stale rows are queued for removal here; without a transaction name the
        /// context is saved here, otherwise the removals apply when the caller's transaction saves.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(CancellationToken token,string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            using var monitorState = new JaegerMonitor();

            // The context is looked up by tranName. With an empty name this method owns it and
            // disposes it in finally; otherwise the context stays open for the transaction.
            var con = (Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                int max = 0;
                // Max on an empty integer set throws, so the count check guards it. An empty table
                // leaves max at 0 and the method returns 1.
                if (con.StimulQuery.Count() > 0)
                {
                    max = con.StimulQuery.Max(q => q.RefrencedId);
                }
                // When the highest number passes 1000, the whole table is queued for removal and
                // numbering restarts. For example, max 1001 removes every row, sets max to 0 and
                // yields 1.
                if (max > 1000)
                {
                    var deleteData = con.StimulQuery;
                    if (deleteData != null && deleteData.Any())
                    {
                        con.StimulQuery.RemoveRange(deleteData);
                    }
                    max = 0;
                }
                // Only the top few numbers are kept. With max 20, rows below 15 are queued for
                // removal and rows 15 to 20 stay. After a reset max is 0, so this matches only
                // RefrencedId values below -5.
                var dataForDelete = con.StimulQuery.Where(q => q.RefrencedId < max - 5);
                if (dataForDelete != null && dataForDelete.Any())
                {
                    con.StimulQuery.RemoveRange(dataForDelete);
                }
                // Without a transaction the removals are written here. With one, they remain
                // pending on the shared context.
                if (string.IsNullOrEmpty(tranName))
                    await con.SaveChangesAsync(token);
                // On an exception this line is skipped, so value keeps its default and the caller
                // must check the errors added to ret.
                ret.value = max + 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await con.DisposeAsync();
            }
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(StimulQueryBusiness item, short tryCount,CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so a missing transaction name surfaces as a thrown
            // exception rather than a returned error.
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            try
            {
                var db = await dbContext.GetContextAsync(tranName);

                Model.Global_ModelContext con = (Model.Global_ModelContext)db;
                // The mapper stamps the entity's Modified and Date with its own DateTime.Now. The
                // row's values can therefore differ slightly from the ones set on item here.
                item.Modified = item.Date = DateTime.Now;
                Entities.Global.StimulQuery model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // RefrencedId and Order go to AddOrUpdateAsync along with the mapped entity, and
                // its result is merged into ret.
                ret.AddReturnedValue(await con.AddOrUpdateAsync(model, item.RefrencedId, item.Order));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<StimulQueryBusiness> items, short tryCount,CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            try
            {
                var db = (Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);
                List<Entities.Global.StimulQuery>? model = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);
                // AddRangeAsync only starts tracking the entities. They are written when the
                // transaction's context is saved.
                await db.AddRangeAsync(model, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Both MapAsync overloads return null for a null source, fill a supplied destination in
        /// place, and otherwise create a new instance. Exceptions are logged and rethrown.
        /// </summary>
        private class mapper : IItemAsyncMapper<StimulQueryBusiness, Entities.Global.StimulQuery>,
                               IItemAsyncMapper<Entities.Global.StimulQuery, StimulQueryBusiness>
        {
            public Task<Entities.Global.StimulQuery> MapAsync(string contextGuid, StimulQueryBusiness source, Entities.Global.StimulQuery? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Global.StimulQuery();
                    }
                    destination.Guid = source.Guid;
                    // Going to the database, Modified and Date are always the current local time
                    // and ignore the source's values. Coming back, they are copied as stored.
                    destination.Modified = DateTime.Now;
                    destination.RefrencedId = source.RefrencedId;
                    destination.Order = source.Order;
                    destination.Date = DateTime.Now;
                    destination.Id = source.Id;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<StimulQueryBusiness> MapAsync(string contextGuid, Entities.Global.StimulQuery source, StimulQueryBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        // A new business object is created with the contextGuid the caller passed
                        // in.
                        destination = new StimulQueryBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.RefrencedId = source.RefrencedId;
                    destination.Order = source.Order;
                    destination.Date = source.Date;
                    destination.Id = source.Id;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Entities.Global.StimulQuery>?> MapListAsync(string contextGuid, IEnumerable<StimulQueryBusiness> source, List<Entities.Global.StimulQuery>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities with this mapper as the per-item
                // mapper; the 20 is passed through unchanged.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<StimulQueryBusiness>?> MapListAsync(string contextGuid, IEnumerable<Entities.Global.StimulQuery> source, List<StimulQueryBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
