/*
 * Persists inventory-count master records (PrdAnbarGardani) through an Acc_ModelContext obtained
 * per transaction name, together with their detail rows and serials. Detail rows go through an
 * injected detail repository and serials through a serial repository built on the same
 * ContextHolder. Reads fetch entities, turn them into business objects through the nested mapper,
 * then hand each object to the detail repository so its lines can be loaded. SaveAsync maps the
 * business object back and upserts it, replaces its detail rows, then saves serials. Read methods
 * dispose their context in a finally block when no transaction name is given, while SaveAsync,
 * RemoveAsync and SetSanadNoAsync require a name and leave the context to the caller.
 */
namespace JallaLio.Persistence.Repositories.Accounting
{
    using JallaLio.Entities.Accounting;
    using JallaLio.Model;
    using JallaLio.Persistence.Repositories;
    using EntityCache.Business.Accounting;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Accounting;
    using Microsoft.EntityFrameworkCore;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.MetaData;
    using PacketParser.EventArgs;
    using PacketParser.Filters;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Abstract repository for PrdAnbarGardani on top of PersistenceSyncRepository; subclasses must
    /// supply the report lookup and the filtered detail listing, while everything else, including
    /// the three-way mapping, is implemented here.
    /// </summary>
    internal abstract class PrdAnbarGardaniPersistenceRepositoryBase
        : PersistenceSyncRepository<PrdAnbarGardaniBusiness, PrdAnbarGardani>
        , IPrdAnbarGardaniRepository
    {
        /// <summary>
        /// Serial repository created in the constructor on the same ContextHolder, so serial work
        /// runs against the same transaction names. SaveAsync uses it to save serial lists, and
        /// RemoveAsync uses it to remove serials per detail row. Dispose disposes it and sets it to
        /// null.
        /// </summary>
        protected PrdSerialPersistanceRepositoryBase _serialRepo;
        /// <summary>
        /// Detail repository received from the caller. Saves use it to delete and re-add lines, and
        /// reads use it to load lines into mapped objects. Dispose disposes it, so this repository
        /// takes over its lifetime.
        /// </summary>
        protected IPrdAnbargardaniDetRepository prdAnbarGardaniDet;

        /// <summary>
        /// Report lookup for one record; each subclass decides how it is built.
        /// </summary>
        public abstract Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName);

        /// <summary>
        /// Filtered detail listing for one master record, implemented by subclasses.
        /// </summary>
        public abstract Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master,
            AnbarGardaniFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The only mapper instance; MapFromDatabase, MapToDatabase and MapToReport all return it.
        /// Dispose sets it to null, after which those properties also return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// The holder goes to the base class, which exposes it as dbContext, and is also used to
        /// build the serial repository so both share one source of contexts.
        /// </summary>
        public PrdAnbarGardaniPersistenceRepositoryBase(ContextHolder db,
            IPrdAnbargardaniDetRepository prdAnbargardaniDetRepository) : base(db)
        {
            _serialRepo = new PrdSerialPersistanceRepository(db);
            prdAnbarGardaniDet = prdAnbargardaniDetRepository;
        }

        // -------------------- GetAllAsync
        public virtual async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(
            AnbarGardaniFilter filter,
            CancellationToken token, string tranName)
        {
            // The context is disposed in the finally block only when tranName is empty; with a
            // name, the context belongs to the caller's transaction and stays open.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Filters below are appended as Where clauses to an unexecuted query; nothing
                // reaches the database until Any and ToListAsync run.
                var query1 = context.PrdAnbarGardani as IQueryable<PrdAnbarGardani>;
                if (!string.IsNullOrEmpty(filter.Description))
                {
                    // Each non-empty word adds its own Where, so all words must match (AND).
                    // Within one word, a row matches if its Description contains the word or its
                    // Number equals word.ParseToInt(). For example, "bolt 12" becomes (Description
                    // contains "bolt" or Number == ParseToInt("bolt")) and (Description contains
                    // "12" or Number == 12).
                    foreach (var word in filter.Description.FixString().SplitString())
                    {
                        if (string.IsNullOrEmpty(word)) continue;
                        query1 = query1?.Where(p => p.Description.Contains(word)
                                                   || p.Number == word.ParseToInt());
                    }
                }

                // Both date bounds are inclusive and apply independently; a null bound adds no
                // condition.
                if (filter.DateFrom != null) query1 = query1?.Where(q => q.DateM >= filter.DateFrom);
                if (filter.DateTo != null) query1 = query1?.Where(q => q.DateM <= filter.DateTo);
                // Type must match exactly when given; a null Type leaves all types in.
                if (filter.Type != null) query1 = query1?.Where(q => q.Type == filter.Type);
                // Results come back in ascending DateM order, and the report list keeps that
                // order.
                query1 = query1?.OrderBy(x => x.DateM);
                // Any sends its own query before ToListAsync. When nothing matches, the method
                // returns null rather than an empty list, so callers must handle null.
                if (query1 != null && query1.Any())
                {
                    // A cancellation already requested at this point returns null instead of
                    // throwing. A cancellation during ToListAsync throws
                    // OperationCanceledException, which the first catch rethrows without logging.
                    if (token.IsCancellationRequested)
                        return null;

                    var mapper = MapToReport;
                    var contextGuid = ContextGuid;
                    var qlist = await query1.ToListAsync(token);
                    // Entity rows become PrdAnbarGardaniReportBusiness items through the report
                    // overload of the nested mapper.
                    var ret = await mapper.MapListAsync(contextGuid,
                        qlist, null, tranName, token);
                    return ret;
                }

                return null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged and rethrown, so callers still see the exception after
                // the context cleanup in finally.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllAsync");
            }
        }

        // -------------------- SetSaveResultAsync
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(
            SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            // Delegates to the base class's synchronous-named SetSaveResult, which returns the
            // task itself.
            return base.SetSaveResult(item, token, tryCount, tranName);
        }

        // -------------------- SetSanadNoAsync
        public override bool HasModified => true;
        /// <summary>
        /// Both flags report true to the base class for this entity type.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Loads the record by key with FindAsync, overwrites only SanadNo and upserts it. Failures
        /// are logged and returned inside ReturnedSaveFuncInfo instead of being thrown. If no
        /// record has this guid, setting SanadNo on the null entity throws NullReferenceException,
        /// which ends up in the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(
            Guid guid,
            int sanadNo,
            CancellationToken token,
            string tranName)
        {
            // A transaction name is required because this method never disposes the context; its
            // lifetime is left to the transaction's owner.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (var dis = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    var entity =
                        await dbcontext.PrdAnbarGardani.FindAsync(guid);
                    entity.SanadNo = sanadNo;
                    // The upsert is keyed by the guid argument, and its result is merged into ret
                    // so the caller can check HasError.
                    ret.AddReturnedValue(
                        await dbcontext.AddOrUpdateAsync(entity, guid));
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown unchanged; every other exception is logged
                    // and recorded in ret.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public Task ClearCachedAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> DbCountAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        // -------------------- SaveAsync
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(
            PrdAnbarGardaniBusiness item,
            short tryCount,
            CancellationToken token,
            string tranName)
        {
            // Saving requires a transaction name: the master upsert, detail replacement and serial
            // save all run on the context for that name and are never disposed here.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (var dis = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The master row is written first; a new record whose Guid is Guid.Empty gets
                    // a fresh Guid before mapping, so every later step uses that same key.
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    // مشخص کردن کلید اصلی پیش فرض در صورت خالی بودن
                    if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                    //                                      مپ کردن اطلاعات مربوط به انبار
                    var entity = await MapToDatabase.MapAsync(ContextGuid,
                        item, null, tranName, token);
                    // انبار
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.Guid));
                        // Stops before touching detail rows if the master upsert failed. After a
                        // successful upsert, the existing detail rows for item.Guid are removed
                        // and the current list is saved again. The stored lines therefore end up
                        // equal to ListAnbarGardaniDet, and a null or empty list leaves the master
                        // with no lines.
                        if (ret.HasError) return ret;

                        // حذف اقلام انبار قبل از اضافه کردن مجدد
                        ret.AddReturnedValue(await prdAnbarGardaniDet.RemoveAsync(item.Guid, tryCount, token, tranName));
                        //                                                  مپ کردن اقلام انبار
                        if (item.ListAnbarGardaniDet?.Any() == true)
                        {
                            // Points every line at the master's key, which matters when the key
                            // was just generated. For example, a new record gets Guid.NewGuid()
                            // above, and each line's MasterGuid takes that same value.
                            foreach (var item2 in item.ListAnbarGardaniDet) item2.MasterGuid = item.Guid;
                            // The lines are passed as a new list together with the master key; the
                            // detail repository's result is merged into ret.
                            ret.AddReturnedValue(await prdAnbarGardaniDet.SaveAsync(item.ListAnbarGardaniDet?.ToList(), item.Guid, tryCount, token, tranName));
                        }
                        // ret holds every earlier result, so an error from the detail removal also
                        // stops here, even when there were no lines to save.
                        if (ret.HasError) return ret;
                        {
                            // Serials are saved only when line items saved without error; the
                            // result of this call is added to the returned info.
                            if (item.SerialList?.Any() == true)
                                ret.AddReturnedValue(await _serialRepo.SaveRangeAsync(item.SerialList, tryCount, token, tranName));
                        }
                    }
                catch (ThreadAbortException)
                {
                    // Same handling as SetSanadNoAsync: ThreadAbortException is rethrown, and any
                    // other exception is logged and stored in ret.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public Task Add2CacheAsync(PrdAnbarGardaniBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        // -------------------- GetAllAsync
        public override async Task<IEnumerable<PrdAnbarGardaniBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            // Loads every master row, maps them all, then calls the detail repository once per
            // record, so the number of detail calls grows with the number of rows.
            using (var dis = new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                try
                {
                    var query = await context.PrdAnbarGardani?.ToListAsync(token);
                    var ret = await MapFromDatabase.MapListAsync(ContextGuid,
                        query, null, tranName, token);
                    foreach (var anbarGardani in ret)
                    {
                        // The call's return value is not used, so lines reach the caller only
                        // through what the detail repository sets on the object it is given.
                        await prdAnbarGardaniDet.GetAllAsync(anbarGardani, token, tranName);
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    // Logged and rethrown; unlike the other read methods, this one has no separate
                    // ThreadAbortException branch.
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    // The context is disposed only for calls made outside a transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync("GetAllAsync");
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        // -------------------- RemoveAsync
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            // Removal requires a transaction name; the context is left open for the transaction's
            // owner.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (var dis = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    // SingleOrDefaultAsync throws if more than one row has this Guid; that
                    // exception is caught below and returned in ret.
                    var entity = await dbcontext.PrdAnbarGardani.SingleOrDefaultAsync(p => p.Guid == guid, token);
                    // A missing record returns a result with nothing added to it, so the caller
                    // sees no error.
                    if (entity == null) return ret;
                    // Remove only marks the entity as deleted in the change tracker; it reaches
                    // the database only when this context's changes are saved, which this method
                    // does not do.
                    dbcontext.PrdAnbarGardani.Remove(entity);
                    // حذف اقلام انبارداری
                    var det = dbcontext.Set<PrdAnbarGardaniDet>().Where(x => x.MasterGuid == guid);
                    // Enumerating det runs the query; serials are removed per detail row, keyed by
                    // the detail's Guid with Document.PrdSerial.
                    foreach (var items in det)
                    {
                        if (items != null)
                        {
                            // Each serial removal result is merged into ret, but a failure does
                            // not stop the loop or the detail removal that follows.
                            ret.AddReturnedValue(await _serialRepo.RemoveRangAsync(items.Guid, Document.PrdSerial, token, tranName));
                        }
                    }

                    // RemoveRange enumerates the same query again and marks the matching detail
                    // rows as deleted on the same context as the master.
                    dbcontext.Set<PrdAnbarGardaniDet>().RemoveRange(det);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        // -------------------- GetAsync
        public override async Task<PrdAnbarGardaniBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // Looks up one record by key, maps it and asks the detail repository to load its
            // lines. Returns null when no row matches; the finally block still disposes the
            // context in that case when tranName is empty.
            using (var dis = new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                try
                {
                    var query = await context.PrdAnbarGardani?.FirstOrDefaultAsync(x => x.Guid == guid, token);
                    if (query == null) return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid,
                        query, null, tranName, token);
                    // Lines are loaded after mapping because the detail repository works on the
                    // business object rather than the entity.
                    await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName);
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync("GetAsync");
                }
            }
        }

        /// <summary>
        /// Same flow as GetAsync by Guid, but matches on Number. FirstOrDefaultAsync has no
        /// ordering here, so if several rows share a number, which one is returned depends on the
        /// database.
        /// </summary>
        public async Task<PrdAnbarGardaniBusiness> GetByNumberAsync(
            int number,
            CancellationToken token, string tranName)
        {
            using (var dis = new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                try
                {
                    var query = await context.PrdAnbarGardani?.FirstOrDefaultAsync(x => x.Number == number, token);
                    if (query == null) return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid,
                        query, null, tranName, token);
                    await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName);
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync("GetByNumberAsync");
                }
            }
        }

        // -------------------- GetAsync
        public async Task<PrdAnbarGardaniBusiness> GetAsync(
            int sanadNumber,
            CancellationToken token, string tranName)
        {
            // Same flow as the other single-record reads, matched on SanadNo; returns null when no
            // record carries that document number.
            using (var dis = new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                try
                {
                    var query = await context.PrdAnbarGardani?.FirstOrDefaultAsync(x => x.SanadNo == sanadNumber, token);
                    if (query == null) return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid,
                        query, null, tranName, token);
                    await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName);
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync("GetAsync");
                }
            }
        }

        // -------------------- NextNumberAsync
        public async Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            // Reads the highest Number and adds one. For example, a table whose largest Number is
            // 57 yields 58, and an empty table yields 0 + 1 = 1. Only reads are done; nothing is
            // reserved.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var dis = new JaegerMonitor();
            try
            {
                // مشخص کردن ردیف نهایی جدول جهت گرفتن شماره جدید
                var query = await context.PrdAnbarGardani
                    .OrderByDescending(x => x.Number).Take(1)
                    .SingleOrDefaultAsync(token);
                // تعین مقدار پیش فرض و افزایش شماره جدول ردیف فعلی
                return (query?.Number ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("NextNumberAsync");
            }
        }
        /// <summary>
        /// Calls the base class's GetAsync directly, bypassing this class's override, which loads
        /// lines through the detail repository.
        /// </summary>
        public Task<PrdAnbarGardaniBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return base.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Disposes the owned serial and detail repositories, drops the mapper, then disposes the
        /// base. Any exception is logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before child repositories are disposed, so a repeated or
                // re-entrant call returns at the check above.
                IsDisposed = true;
                _serialRepo?.Dispose();
                _serialRepo = null;
                prdAnbarGardaniDet?.Dispose();
                prdAnbarGardaniDet = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up one detail row by its own Guid and returns its DptGuid. Returns Guid.Empty when
        /// the row is missing, so a missing row and a row whose stored DptGuid is empty give the
        /// same result.
        /// </summary>
        public async Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token,
            string tranName)
        {
            using (var dis = new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                try
                {
                    var query = await context.PrdAnbarGardaniDet?.FirstOrDefaultAsync(x => x.Guid == detailGuid, token);
                    if (query == null) return Guid.Empty;
                    return query.DptGuid;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync("GetDepotGuidAsync");
                }
            }
        }

        /// <summary>
        /// For Release or Refund, every record that currently has that type is first set back to
        /// Movaghat, and only then is the target record given the new type. For example, if A is
        /// Release and B gets Release, A becomes Movaghat and B Release. Other types skip the
        /// reset. A missing target changes nothing and adds no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token,
            short tryCount, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                if (type == SanadType.Release || type == SanadType.Refund)
                {
                    // Both sides are cast to int, so the comparison uses the enum's underlying
                    // values.
                    var query = dbcontext.PrdAnbarGardani.Where(q => (int)q.Type == (int)type);
                    // Any runs one query, and the foreach enumerates the query again to get
                    // tracked entities; each reset is upserted and its result merged into res.
                    if (query != null && query.Any())
                        foreach (var item in query)
                        {
                            item.Type = SanadType.Movaghat;
                            res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid));
                        }
                }

                var entity =
                    await dbcontext.PrdAnbarGardani.FindAsync(guid);
                // When FindAsync returns null, the method returns whatever the reset step
                // produced.
                if (entity != null)
                {
                    entity.Type = type;
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.Guid));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        async Task<List<PrdAnbarGardaniBusiness>> IEntityRepository<PrdAnbarGardaniBusiness, PrdAnbarGardaniReportBusiness>
            .GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var dis = new JaegerMonitor();
            try
            {
                var query = new List<PrdAnbarGardaniBusiness>();
                return query;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllNotSentAsync");
            }
        }

        /// <summary>
        /// MapFromDatabase, MapToDatabase and MapToReport all return the same mapper instance,
        /// which picks the MapAsync overload from the source and destination types.
        /// </summary>
        public override IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani> MapToDatabase => Mapper;
        public IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniReportBusiness> MapToReport => Mapper;
        public override IItemMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Holds one MapAsync per direction: business object to entity, entity to business object,
        /// and entity to report row. Each returns null for a null source, fills a supplied
        /// destination, and otherwise creates a new one. Errors are logged and rethrown.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani>,
            IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness>,
            IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniReportBusiness>
        {
            // -------------------- MapAsync
            public async Task<PrdAnbarGardani> MapAsync(string contextGuid,
                PrdAnbarGardaniBusiness source, PrdAnbarGardani destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // Copies the business object onto the entity. Detail lines and serials are not
                // copied here; SaveAsync saves them separately.
                using (var dis = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        // A supplied destination is updated in place; otherwise a new entity is
                        // created.
                        destination ??= new PrdAnbarGardani();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.DateSabt = source.DateSabt;
                        destination.Number = source.Number;
                        // SanadNo comes from the awaited GetSanadNumberAsync call rather than from
                        // the source's SanadNo property, and it receives the same token and
                        // transaction name.
                        destination.SanadNo = await source.GetSanadNumberAsync(token, tranName);
                        destination.SanadSt = source.SanadSt;
                        destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                        destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                        destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                        destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                        destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                        destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                        destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                        destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;
                        destination.KasrSum = source.KasrSum;
                        destination.EzafeSum = source.EzafeSum;
                        destination.IsTemp = source.IsTemp;
                        destination.UserGuid = source.UserGuid;
                        destination.Description = source.Description;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.StatusId = source.StatusId;
                        // MetaData is stored on the entity as a JSON string and parsed back by the
                        // reverse mapping.
                        destination.MetaData = source.MetaData.ToStringJson();
                        destination.Type = source.Type;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }

                    return destination;
                }
            }

            // -------------------- MapAsync
            public Task<PrdAnbarGardaniBusiness> MapAsync(string contextGuid,
                PrdAnbarGardani source, PrdAnbarGardaniBusiness destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // The work is synchronous and wrapped in Task.FromResult. The business object is
                // built with contextGuid, and ContextGuid is also set so that a supplied
                // destination gets it too.
                using (var dis = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new PrdAnbarGardaniBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.DateSabt = source.DateSabt;
                        destination.Number = source.Number;
                        destination.SanadNo = source.SanadNo;
                        destination.SanadSt = source.SanadSt;
                        destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                        destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                        destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                        destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                        destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                        destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                        destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                        destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;
                        destination.UserGuid = source.UserGuid;
                        destination.Description = source.Description;
                        // A freshly loaded object starts with ChangeStatus NotSet, whatever value
                        // a reused destination had before.
                        destination.ChangeStatus = EntityChangeSt.NotSet;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.IsTemp = source.IsTemp;
                        destination.StatusId = source.StatusId;
                        // The JSON string stored in MetaData is parsed back into
                        // AnbarGardaniMetaData.
                        destination.MetaData = source.MetaData.FromJson<AnbarGardaniMetaData>();
                        destination.Type = source.Type;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            // -------------------- MapAsync
            public Task<PrdAnbarGardaniReportBusiness> MapAsync(string contextGuid,
                PrdAnbarGardani source, PrdAnbarGardaniReportBusiness destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // Fills the report row with a subset of the entity's fields and no detail lines.
                using (var dis = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new PrdAnbarGardaniReportBusiness();
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Number = source.Number;
                        destination.SanadNo = source.SanadNo;
                        destination.KasrSum = source.KasrSum;
                        destination.EzafeSum = source.EzafeSum;
                        destination.Description = source.Description;
                        destination.ServerStatus = source.ServerStatus;
                        destination.IsTemp = source.IsTemp;
                        // UserName falls back to an empty string when CashierItem is null.
                        destination.UserName = source.CashierItem?.Name ?? "";
                        destination.StatusId = source.StatusId;
                        destination.Type = source.Type;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            //الحاقي
            public Task<List<PrdAnbarGardani>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniBusiness> source,
                List<PrdAnbarGardani> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // Each list overload hands the sequence, this mapper and the destination to the
                // shared MapListAsync extension, so the single-item MapAsync for the matching
                // direction is used.
                return source.MapListAsync<PrdAnbarGardaniBusiness, PrdAnbarGardani>(contextGuid, this, destination, tranName, 20);
            }

            //الحاقي
            public Task<List<PrdAnbarGardaniBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardani> source,
                List<PrdAnbarGardaniBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync<PrdAnbarGardani, PrdAnbarGardaniBusiness>(contextGuid, this, destination, tranName, 20);
            }

            public Task<List<PrdAnbarGardaniReportBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardani> source,
                List<PrdAnbarGardaniReportBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync<PrdAnbarGardani, PrdAnbarGardaniReportBusiness>(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
