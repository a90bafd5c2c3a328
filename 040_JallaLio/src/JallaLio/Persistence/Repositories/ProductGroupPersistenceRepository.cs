/*
 * Reads and writes product groups through an Entity Framework Core context that each call gets by
 * transaction name, and converts between the stored ProductGroup entity and PrdGroupBusiness with
 * a nested two-way mapper. Every query method gets a context, casts it to Acc_ModelContext, runs
 * one LINQ query and maps the result. It disposes the context in finally only when no transaction
 * name was given, so a named transaction's context stays open for later calls. Saves require a
 * transaction name and report failures inside a ReturnedSaveFuncInfo rather than throwing, and
 * SaveRangeAsync repeats SaveAsync item by item.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Models;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Serilog;
using JallaLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Text;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The base repository supplies dbContext, ContextGuid and base.Dispose; the three mapper
    /// overrides near the end all return the one nested mapper instance.
    /// </summary>
    internal class ProductGroupPersistenceRepository : PersistenceSyncRepository<PrdGroupBusiness, ProductGroup>, IProductGroupRepository
    {
        /// <summary>
        /// Both flags are true; ProductGroup does carry Status and Modified, which the mapper
        /// copies and SetSubGroupSpecialAsync updates.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        //*****************************************************
        private mapper Mapper { get; set; } = new mapper();
        //*****************************************************
        public ProductGroupPersistenceRepository(ContextHolder db) : base(db) { }
        //*****************************************************
        public async Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name, CancellationToken token, string tranName)
        {
            // Declared outside try so finally can see it; if GetContextAsync throws it stays null
            // and the null check skips disposal.
            BaseModelContext? cn = default;
            Acc_ModelContext db;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // With a non-empty tranName the holder returns that transaction's context, which
                // the caller still needs, so finally disposes only contexts taken with an empty
                // name.
                cn = await dbContext.GetContextAsync(tranName);
                db = (Acc_ModelContext)cn;
                // Exact match on Name, so the list may hold several groups or be empty.
                List<ProductGroup> m = await db.Set<ProductGroup>()?
                    .Where(x => x.Name == name).ToListAsync(token);
                // The cast picks the MapListAsync overload that maps entities to business objects.
                return await MapFromDatabase.MapListAsync(ContextGuid,
                            (IEnumerable<ProductGroup>)m, token: token, tranName: tranName);

            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown unchanged, so callers still see the
                // original exception.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (cn != null && string.IsNullOrEmpty(tranName))
                    await cn.DisposeAsync();
            }
        }
        public async Task<PrdGroupBusiness?> GetAsync(long fullCode, CancellationToken token, string tranName)
        {
            BaseModelContext? cn = default;
            Acc_ModelContext db;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                cn = await dbContext.GetContextAsync(tranName);
                db = (Acc_ModelContext)cn;
                // When no row has this FullCode, m is null and the mapper returns null.
                ProductGroup? m = await db.Set<ProductGroup>().FirstOrDefaultAsync(x => x.FullCode == fullCode, token);
                return await MapFromDatabase.MapAsync(ContextGuid, m, token: token, tranName: tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (cn != null && string.IsNullOrEmpty(tranName))
                    await cn.DisposeAsync();
            }
        }
        public async Task<PrdGroupBusiness?> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext? cn = default;
            Acc_ModelContext db;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                cn = await dbContext.GetContextAsync(tranName);
                db = (Acc_ModelContext)cn;
                // Exact name match; SaveAsync uses this lookup to find another group that already
                // holds the same name.
                ProductGroup? m = await db.Set<ProductGroup>().FirstOrDefaultAsync(x => x.Name == name, token);
                return await MapFromDatabase.MapAsync(ContextGuid, m, token: token, tranName: tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (cn != null && string.IsNullOrEmpty(tranName))
                    await cn.DisposeAsync();
            }
        }
        /// <summary>
        /// Takes the highest Code among the candidate rows (all rows when parent is empty,
        /// otherwise the row whose own Guid equals parent), starting from 99 when there is no
        /// candidate. If that code is already used by any row, it jumps to the table's overall
        /// highest Code, then adds one. Example: codes 100, 105, 230 and parent's code 105, so 105
        /// exists, jumps to 230 and returns 231. On an empty table it stays at 99 and returns 100.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid parent, CancellationToken token, string tranName)
        {
            BaseModelContext? cn = default;
            Acc_ModelContext db;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                cn = await dbContext.GetContextAsync(tranName);
                db = (Acc_ModelContext)cn;
                List<ProductGroup> temp;
                if (parent == Guid.Empty)
                    temp = await db.Set<ProductGroup>()?.ToListAsync(token);
                else
                    temp = await db.Set<ProductGroup>()?
                        .Where(x => x.Guid == parent)
                        .ToListAsync(token);
                List<long> allCodesExist = await db.Set<ProductGroup>()?.Select(q => q.Code).ToListAsync(token);
                long parenCode = 99;
                if (temp?.Count > 0)
                    parenCode = temp.Max(m => m.Code);
                if (allCodesExist.Contains(parenCode))
                {
                    // Reached only when parenCode matches a stored Code, so the table has at least
                    // one row and SingleOrDefaultAsync returns one.
                    long x = (await db.Products_group.OrderByDescending(x => x.Code).Take(1).SingleOrDefaultAsync(token)).Code;
                    parenCode = x;
                }
                return parenCode + 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (cn != null && string.IsNullOrEmpty(tranName))
                    await cn.DisposeAsync();
            }
        }
        /// <summary>
        /// Each non-empty search word adds its own Where, so a group must match every word, each in
        /// Description, Name or FullCode text. Example: "steel pipe" returns only groups containing
        /// both words. Status filters only when given.
        /// </summary>
        public async Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(string? search, CancellationToken token, bool? status, string tranName)
        {
            BaseModelContext? cn = default;
            Acc_ModelContext db;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                cn = await dbContext.GetContextAsync(tranName);
                db = (Acc_ModelContext)cn;
                // FixString and SplitString normalize and split the search text; a null search
                // skips word filtering entirely.
                List<string>? words = search?.FixString().SplitString();
                // These checks return null instead of throwing, while cancellation during an
                // awaited query raises OperationCanceledException.
                if (token.IsCancellationRequested)
                    return null;
                var temp = db.Products_group.AsQueryable();
                if (words != null)
                    foreach (var word in words)
                    {
                        if (!string.IsNullOrEmpty(word))
                            temp = temp.Where(p => EF.Functions.Like(p.Description, $"%{word}%") ||
                                              EF.Functions.Like(p.Name, $"%{word}%") ||
                                              EF.Functions.Like(p.FullCode.ToString(), $"%{word}%"));
                    }
                if (status.HasValue)
                    temp = temp.Where(p => p.Status == status.Value);
                if (token.IsCancellationRequested)
                    return null;
                // Any runs a separate query before the list is loaded; no matching rows gives null
                // rather than an empty sequence, so callers must handle null.
                if (temp == null || !temp.Any())
                    return null;
                var mapToStore = MapFromDatabase;
                string ContextId = ContextGuid;
                List<ProductGroup> items = await temp.ToListAsync(token);
                return await mapToStore.MapListAsync(ContextId, items, tranName: tranName, token: token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so only real failures reach Log.Error.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (cn != null && string.IsNullOrEmpty(tranName))
                    await cn.DisposeAsync();
            }
        }
        public async override Task<ReturnedSaveFuncInfo> SaveAsync(PrdGroupBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // The method never disposes the context it takes, so that context has to belong to a
            // named transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Records the last step reached; the error log prefixes it as "#Line_n" to show where
            // a failure happened.
            int line = 0;
            try
            {
                // A new item gets its Guid first, so the Guid lookup below and AddOrUpdateAsync
                // both work with a real key.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                line = 1;
                BaseModelContext _dbcontext = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)_dbcontext;
                line = 2;
                // Uses the same tranName, so it shares this transaction's context and does not
                // dispose it.
                PrdGroupBusiness old = await GetAsync(item.Name, token, tranName);
                line = 3;
                // AsNoTracking keeps this snapshot out of the change tracker; it is used only to
                // compare the stored Special flag.
                ProductGroup? current = await dbcontext.Products_group.AsNoTracking().FirstOrDefaultAsync(x => x.Guid == item.Guid, token);
                // Cascades only when an existing group changes from not special to special; a new
                // item (current null) or one already special does not touch subgroups.
                if (current != null && !current.Special && item.Special)
                {
                    line = 4;
                    await SetSubGroupSpecialAsync(item.Guid, dbcontext, token);
                }

                // If another group with a different Guid has this name and a different Status,
                // only that group's Status is changed and the method returns without saving the
                // item. With equal status it falls through and the item is saved.
                if (old != null && old.Guid != item.Guid && old.Status != item.Status)
                {
                    line = 5;
                    old.Status = item.Status;
                    line = 6;
                    // Loads the tracked entity so the mapper overwrites it in place before Update
                    // marks it modified.
                    ProductGroup? tracked = await dbcontext.Products_group.FirstOrDefaultAsync(x => x.Guid == old.Guid, token);
                    dbcontext.Products_group.Update(await MapToDatabase.MapAsync(ContextGuid, old, tracked, tranName: tranName, token: token));
                    line = 7;
                    return ret;
                }
                line = 8;
                var ret11 = await dbcontext.AddOrUpdateAsync(await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token), item.Guid);
                ret.AddReturnedValue(ret11);
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; they are logged and added to ret for the caller to
                // inspect.
                WebErrorLog.ErrorLogInstance.StartLog(ex, preAppendString: $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Walks the subgroup tree depth-first and changes only rows already in the context's
        /// tracker, saving nothing itself. A child that is already special is skipped, and so is
        /// its branch. Example: A→B→C with B not special marks B and C, but if B is already
        /// special, C stays as it is.
        /// </summary>
        private async Task SetSubGroupSpecialAsync(Guid guid, Acc_ModelContext context, CancellationToken token)
        {
            try
            {
                var subs = await context.Products_group.Where(p => p.ParentGuid == guid)
                    .ToListAsync(token);
                if (subs != null && subs.Any())
                {
                    foreach (var sub in subs)
                    {
                        if (!sub.Special)
                        {
                            sub.Special = true;
                            // Each changed subgroup is marked Edited with a fresh local-time
                            // Modified so the change is recorded on the row like any other edit.
                            sub.ServerStatus = ServerStatusForClient.Edited;
                            sub.Modified = DateTime.Now;
                            context.Update(sub);
                            await SetSubGroupSpecialAsync(sub.Guid, context, token);
                        }
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Items are saved one after another under the same transaction. SaveAsync already catches
        /// its own errors into its result, so one failed item does not stop the loop.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdGroupBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (PrdGroupBusiness itm in items)
                {
                    var ret11 = await SaveAsync(itm, tryCount, token, tranName);
                    ret.AddReturnedValue(ret11);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            // The context is taken before try, so a failure here is neither logged nor followed by
            // disposal.
            Acc_ModelContext? db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                // Runs synchronously and without the token; true when any group's Pic equals
                // fileName.
                ret.value = db.Products_group.Any(w => w.Pic == fileName);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, preAppendString: "filename:" + fileName);
                ret.AddReturnedValue(ex);
                // On failure the value is false and the error is carried in ret.
                ret.value = false;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return ret;
        }
        //*****************************************************
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The IsDisposed flag makes a second call return at once; clearing Mapper leaves the three
        /// mapper properties returning null afterwards.
        /// </summary>
        public override void Dispose()
        {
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
        public void ResetCache(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public Task<IEnumerable<PrdGroupBusiness>?> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("داداش از کش استفاده کن");
        }
        /// <summary>
        /// All three mapper properties return the same instance, which has no fields and so holds
        /// no state between calls.
        /// </summary>
        public override IItemAsyncMapper<ProductGroup, PrdGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdGroupBusiness, ProductGroup> MapToDatabase => Mapper;
        public override IItemMapper<ProductGroup, PrdGroupBusiness> MapFromDatabaseNoneAsync => Mapper;
        private class mapper : IItemAsyncMapper<PrdGroupBusiness, ProductGroup>,
                              IItemAsyncMapper<ProductGroup, PrdGroupBusiness>,
                              IItemMapper<ProductGroup, PrdGroupBusiness>
        {
            /// <summary>
            /// Business to entity: a null source gives null, and a supplied destination (such as
            /// the tracked entity in SaveAsync) is overwritten in place. ChangeStatus and
            /// ContextGuid are not copied because the entity has no such fields here.
            /// </summary>
            public Task<ProductGroup?> MapAsync(string contextGuid, PrdGroupBusiness? source, ProductGroup? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ProductGroup();
                    destination.Level = source.Level;
                    destination.Code = source.Code;
                    destination.Description = source.Description;
                    destination.FullCode = source.FullCode;
                    destination.HtmlFull = source.HtmlFull;
                    destination.HtmlQuick = source.HtmlQuick;
                    destination.Name = source.Name;
                    destination.Pic = source.Pic;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.TechInfoData = source.TechInfoData;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Slug = source.Slug;
                    destination.Type = source.Type;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Wraps the synchronous Map in a completed task; nothing is awaited.
            /// </summary>
            public Task<PrdGroupBusiness?> MapAsync(string contextGuid, ProductGroup? source, PrdGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }
            /// <summary>
            /// Entity to business: a null source gives null. The result is bound to contextGuid and
            /// marked Actived as a freshly loaded item.
            /// </summary>
            public PrdGroupBusiness? Map(string contextGuid, ProductGroup? source, PrdGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new PrdGroupBusiness(contextGuid);
                    // Set even when a destination is supplied, because the constructor that also
                    // sets it runs only for a new object.
                    destination.ContextGuid = contextGuid;
                    destination.Level = source.Level;
                    destination.Code = source.Code;
                    destination.Description = source.Description;
                    destination.FullCode = source.FullCode;
                    destination.HtmlFull = source.HtmlFull;
                    destination.HtmlQuick = source.HtmlQuick;
                    destination.Name = source.Name;
                    destination.Pic = source.Pic;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.TechInfoData = source.TechInfoData;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Slug = source.Slug;
                    destination.ChangeStatus = EntityChangeSt.Actived;
                    destination.Type = source.Type;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }
            /// <summary>
            /// Both list overloads hand this mapper to MapperUtilities.MapListAsync, which maps
            /// each item; the token is not passed on.
            /// </summary>
            public Task<List<ProductGroup>?> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness>? source, List<ProductGroup>? destination = null, string tranName = "", CancellationToken token = default) =>
                PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<PrdGroupBusiness>?> MapListAsync(string contextGuid, IEnumerable<ProductGroup>? source, List<PrdGroupBusiness>? destination = null, string tranName = "", CancellationToken token = default) =>
                PacketParser.Mapping.MapperUtilities.MapListAsync<ProductGroup, PrdGroupBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
