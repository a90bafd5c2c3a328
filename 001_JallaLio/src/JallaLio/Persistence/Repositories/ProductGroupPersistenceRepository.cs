/*
 * Maps product groups between the ProductGroup database rows and the PrdGroupBusiness objects, and
 * offers the queries and saves that the business layer calls. Reads get an Acc_ModelContext from
 * dbContext, query ProductGroup rows and convert them through the nested mapper. Saves convert the
 * other way before writing. The read methods share one error pattern: cancellation is rethrown as
 * is, two specific message texts are turned into OperationCanceledException, and anything else is
 * logged and rethrown. SaveAsync and SaveRangeAsync require a transaction name, and several reads
 * dispose their context only when no transaction name is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JallaLio.Model;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Compression;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.Data.SqlClient;
using EntityCache.Core;
using JallaLio.Entities;

namespace JallaLio.Persistence.Repositories
{
    internal class ProductGroupPersistenceRepository : PersistenceSyncRepository<PrdGroupBusiness,ProductGroup>, IProductGroupRepository
    {
        public override bool HasStatus => true;

        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();

        #region mapping

        /// <summary>
        /// One instance serves both directions, so MapFromDatabase and MapToDatabase return the
        /// same object. It holds no state, and each call works only from its arguments.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdGroupBusiness, ProductGroup>,
            IItemAsyncMapper<ProductGroup, PrdGroupBusiness>
        {
            /// <summary>
            /// Copies every business field onto a database row, reusing the given destination or
            /// creating a new one. A null source gives a null result, whatever destination was
            /// passed.
            /// </summary>
            public Task<ProductGroup> MapAsync(string contextGuid, PrdGroupBusiness source, ProductGroup destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new ProductGroup();
                    }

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
                    // This is the only field changed on the way in: a null ShortName is stored as
                    // an empty string, so rows never get null here. The reverse mapping copies
                    // ShortName unchanged.
                    destination.ShortName = source.ShortName ?? "";
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two message texts come from aborted or closed connections. They are
                    // turned into OperationCanceledException so callers handle them like a
                    // cancelled token rather than a logged fault. The same check recurs in the
                    // methods below.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Builds or refreshes a business object from a row. ContextGuid is written even when a
            /// destination is passed in, so a reused object always ends up tied to the caller's
            /// context.
            /// </summary>
            public Task<PrdGroupBusiness> MapAsync(string contextGuid, ProductGroup source, PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new PrdGroupBusiness(contextGuid);
                    }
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
                    // Every object produced from the database is marked EntityChangeSt.Lazy,
                    // whatever change state a reused destination had before.
                    destination.ChangeStatus = EntityChangeSt.Lazy;
                    destination.Type = source.Type;
                    destination.ShortName = source.ShortName;
                    return Task.FromResult(destination);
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
            }

            /// <summary>
            /// Both list overloads pass their work to MapperUtilities.MapListAsync with this mapper
            /// as the item mapper. The token argument is accepted but not forwarded.
            /// </summary>
            public Task<List<ProductGroup>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source, List<ProductGroup> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this , destination, tranName, 20);

            public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroup> source, List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid,   this, destination, tranName, 20);
        }

        #endregion

        /// <summary>
        /// Both properties return the Mapper field. After Dispose has set it to null, they return
        /// null.
        /// </summary>
        public override IItemAsyncMapper<ProductGroup, PrdGroupBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdGroupBusiness, ProductGroup> MapToDatabase => Mapper;

        public bool IsDisposed { get; private set; }

        public ProductGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns every group whose Name matches exactly, mapped to business objects. An empty
        /// match gives whatever the list mapper returns for an empty input.
        /// </summary>
        public async Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block, so a failure here is not logged or
            // translated. The finally block disposes the context only when tranName is empty; a
            // context obtained for a named transaction is left open.
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                var p = await context.Set<ProductGroup>().Where(x => x.Name == name).ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, p, tranName: tranName, token: token).ConfigureAwait(false);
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
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks up the first group with the given FullCode. When none exists, FirstOrDefaultAsync
        /// yields null and the mapper returns null, so callers must check for null.
        /// </summary>
        public async Task<PrdGroupBusiness> GetAsync(long fullCode, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                var p = await context.Set<ProductGroup>().FirstOrDefaultAsync(x => x.FullCode == fullCode , token).ConfigureAwait(false);

                return await MapFromDatabase.MapAsync(ContextGuid, p, tranName: tranName, token: token).ConfigureAwait(false);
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
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The lookup is by exact Name, taking the first row if several share it. SaveAsync relies
        /// on this overload to find an existing group with the same name.
        /// </summary>
        public async Task<PrdGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                var p = await context.Set<ProductGroup>().FirstOrDefaultAsync(x => x.Name == name , token).ConfigureAwait(false);

                return await MapFromDatabase.MapAsync(ContextGuid, p, tranName: tranName, token: token).ConfigureAwait(false);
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
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Computes a Code value for a new group. temp holds all groups when parent is Guid.Empty;
        /// otherwise it holds only rows whose own Guid equals parent.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid parent, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                List<ProductGroup> temp;
                if (parent == Guid.Empty)
                    temp = await context.Set<ProductGroup>().ToListAsync(token).ConfigureAwait(false);
                else
                    temp = await context.Set<ProductGroup>().Where(x => x.Guid == parent).ToListAsync(token).ConfigureAwait(false);

                // This loads every Code in the table, so the membership test below can run in
                // memory.
                var list = await context.Set<ProductGroup>().Select(q => q.Code).ToListAsync(token).ConfigureAwait(false);

                // Starting value when temp is empty. For example, a parent Guid that matches no
                // row leaves code at 99. The method then returns 100, unless 99 is already in use.
                long code = 99;
                if (temp?.Count > 0)
                {
                    code = temp.Max(m => m.Code);
                }

                // When temp was non-empty, code came from a row in this same table, so it is
                // always in list. The result is then the table's highest Code plus one. For
                // example, with Codes 5 and 7 and any matching parent, code becomes 7 and the
                // method returns 8.
                if (list.Contains(code))
                {
                    code = (await context.Products_group.OrderByDescending(x => x.Code).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false)).Code;
                }

                return code + 1;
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
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Searches groups by free text and an optional status. It returns null rather than an
        /// empty list when nothing matches.
        /// </summary>
        public async Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                // The search text is normalised and split into words. A null search leaves words
                // null, and the loop then runs over an empty list, so no text filter is applied.
                var words = search?.FixString()?.SplitString();

                token.ThrowIfCancellationRequested();

                IQueryable<ProductGroup> query = context.Products_group;
                // Each word adds its own Where, so all words must match. Within one word, a match
                // in Description, Name or FullCode as text is enough. For example, "red box" keeps
                // only rows containing both "red" and "box" somewhere in those fields.
                foreach (var word in words ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(word))
                    {
                        query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%") ||
                            EF.Functions.Like(p.Name, $"%{word}%") ||
                            EF.Functions.Like(p.FullCode.ToString(), $"%{word}%")
                        );
                    }
                }

                if (status.HasValue)
                    query = query.Where(p => p.Status == status.Value);

                token.ThrowIfCancellationRequested();

                // Any() runs a separate database round trip before the list is loaded. When no row
                // qualifies, the method returns null and skips mapping.
                if (query == null || !query.Any())
                    return null;

                var temp = await query.ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, temp, tranName: tranName, token: token).ConfigureAwait(false);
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
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Inserts or updates one group within a named transaction. An empty tranName is rejected
        /// up front, which also means the GetAsync call below never disposes the shared context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdGroupBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // line records how far the method got. It is written into the error log as #Line_n, so
            // a failure can be traced to the step that threw.
            int line = 0;
            try
            {
                // A new Guid is assigned before any lookup. For a new item, current is therefore
                // null, and the subgroup step is skipped.
                if (item.Guid == Guid.Empty)
                {
                    item.Guid = Guid.NewGuid();
                }

                line = 1;
                var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)db;
                line = 2;
                var old = await GetAsync(item.Name, token, tranName).ConfigureAwait(false);

                line = 3;
                // The stored row is read without tracking, so it only supplies the old Special
                // value. It does not add a second tracked instance with the same key ahead of the
                // later write.
                var current = await dbcontext.Products_group.AsNoTracking().FirstOrDefaultAsync(x => x.Guid == item.Guid, token).ConfigureAwait(false);
                // Only a change of Special from false to true spreads to the subgroups. Turning
                // Special off, or saving an item that is already special, leaves the children as
                // they are.
                if (current != null && current.Special == false && item.Special == true)
                {
                    line = 4;
                    await SetSubGroupSpecialAsync(item.Guid, dbcontext, token).ConfigureAwait(false);
                }

                // When another group already has this Name and a different Status, only that
                // group's Status is changed. The method then returns early with an empty result,
                // and item itself is not written.
                if (old != null && old.Guid != item.Guid && old.Status != item.Status)
                {
                    line = 5;
                    old.Status = item.Status;
                    line = 6;
                    // The tracked instance from Local is passed as the destination when one
                    // exists. The mapped values then go onto the entity the context already
                    // tracks, instead of a new object with the same key.
                    dbcontext.Products_group.Update(await MapToDatabase.MapAsync(ContextGuid, old, dbcontext.Products_group.Local.FirstOrDefault(x => x.Guid == old.Guid), tranName: tranName, token: token).ConfigureAwait(false));
                    line = 7;
                    return ret;
                }

                line = 8;
                // The mapped row is written through AddOrUpdateAsync, keyed by item.Guid. Its
                // result is recorded as Successful in ret.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false), item.Guid).ConfigureAwait(false), ReturnedState.Successful);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the read methods, failures here are not translated by message text. They
                // are logged with the step counter, recorded in ret and rethrown, so callers never
                // receive ret on failure.
                WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Marks the direct children of guid as special and recurses into each child it changed. A
        /// child that was already special stops the recursion on its branch. For example, if child
        /// B is already special, B's own subtree is left untouched.
        /// </summary>
        private async Task SetSubGroupSpecialAsync(Guid guid, Acc_ModelContext context, CancellationToken token)
        {
            try
            {
                var masters = await context.Products_group.Where(p => p.ParentGuid == guid).ToListAsync(token).ConfigureAwait(false);

                if (masters != null && masters.Any())
                {
                    foreach (var item in masters)
                    {
                        if (item.Special == false)
                        {
                            item.Special = true;
                            // ServerStatus is reset to None and Modified is refreshed on each
                            // changed child, so the row is seen as changed. The updates are only
                            // staged on the context passed in.
                            item.ServerStatus = ServerStatusForClient.None;
                            item.Modified = DateTime.Now;
                            context.Update(item);
                            await SetSubGroupSpecialAsync(item.Guid, context, token).ConfigureAwait(false);
                        }
                    }
                }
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
        }

        /// <summary>
        /// Saves each item in turn through SaveAsync on the same transaction. The first exception
        /// stops the loop and is rethrown, so the items after it are not attempted.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdGroupBusiness> items, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Reports whether any group uses fileName as its Pic. Errors are not thrown: they are
        /// logged with the file name and recorded in ret, and value is set to false. A failure to
        /// get the context, though, happens outside the try block and propagates.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)db;
            try
            {
                using (var monitor = new JaegerMonitor())
                {
                    // Any() here is the synchronous LINQ call and runs on the calling thread. The
                    // token is not consulted.
                    ret.value = dbcontext.Products_group.Any(w => w.Pic == fileName);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "filename:" + fileName);
                ret.AddReturnedValue(ex);
                ret.value = false;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
            return ret;
        }

        /// <summary>
        /// Running Dispose again returns at once because of IsDisposed. The flag is set before
        /// base.Dispose runs, so a failing base dispose is logged and swallowed but still counts as
        /// disposed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both of these members always throw NotImplementedException, whatever arguments they get.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<PrdGroupBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException(PacketParser.Utilities.GetTranslate("داداش از کش استفاده کن"));
        }

        /// <summary>
        /// Sets Special and TechInfoData on the descendants of masterGuid, recursing depth-first.
        /// Children with Level 0 or below are skipped along with their whole subtree. Errors and
        /// cancellation are recorded in the returned result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSubGroupSpecialAsync(Guid masterGuid, bool special, string technicalInfo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext)db;
                var masters = await context.Products_group.Where(p => p.ParentGuid == masterGuid).ToListAsync(token).ConfigureAwait(false);

                if (masters != null && masters.Any())
                {
                    foreach (var item in masters)
                    {
                        if(item.Level > 0)
                        {
                            item.Special = special;
                            item.ServerStatus = ServerStatusForClient.None;
                            item.Modified = DateTime.Now;
                            item.TechInfoData = technicalInfo;
                            // Each child's write result and the result of its recursive call are
                            // both merged into res. A failure deep in the tree therefore shows up
                            // in the top-level result.
                            res.AddReturnedValue(await context.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                            res.AddReturnedValue(await UpdateSubGroupSpecialAsync(item.Guid, special, technicalInfo, token, tranName).ConfigureAwait(false));
                        }
                     
                    }
                }
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Sets Level on every listed group whose Level differs. A null or empty list returns an
        /// empty result without touching the database. Rows already at that level are left
        /// unchanged, so their Modified and ServerStatus stay as they were.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateLevelAsync(List<Guid> guidList, int level, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (guidList?.Any() != true)
                {
                    return res;
                }

                var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext)db;
                var masters = await context.Products_group.Where(p => guidList.Contains(p.Guid)).ToListAsync(token);

                if (masters != null && masters.Any())
                {
                    foreach (var item in masters)
                    {
                        if (item.Level != level)
                        {
                            item.Level = level;
                            item.ServerStatus = ServerStatusForClient.None;
                            item.Modified = DateTime.Now;
                            res.AddReturnedValue(await context.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled token is reported through AddErrorTokenIsCancelled instead of being
                // rethrown. Callers must check the result to notice the cancellation.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
