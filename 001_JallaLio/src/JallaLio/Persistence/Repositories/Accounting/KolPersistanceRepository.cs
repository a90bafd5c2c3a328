/*
 * Loads and saves Kol rows through an Entity Framework Core context that the inherited dbContext
 * hands out by transaction name. It converts between database Kol entities, KolBusiness objects
 * and WebKol inputs through the nested mapper. Reads project columns straight into
 * KolBusinessWithEmptyConstructor objects, and each read disposes its context only when no
 * transaction name is given. Each write throws ArgumentNullException without a transaction name
 * and records failures in a ReturnedSaveFuncInfo instead of throwing them. The base save overloads
 * without updateAccount, single removal and range deletion all throw, so records can only be added
 * or changed here.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class KolPersistanceRepository : PersistenceSyncRepository<KolBusiness, Kol>, IKolRepository
    {
        /// <summary>
        /// One mapper instance serves MapFromDatabase, MapToDatabase and the WebKol overload of
        /// SaveRangeAsync. Dispose sets it to null, so after disposal both mapping properties
        /// return null and the WebKol save fails inside its catch block.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set by Dispose so that a second Dispose call returns at once instead of calling
        /// base.Dispose again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<Kol, KolBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<KolBusiness, Kol> MapToDatabase => Mapper;

        public KolPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        
        /// <summary>
        /// Finds a Kol by its numeric Code and returns it as a KolBusiness, or null when no row has
        /// that code.
        /// </summary>
        public async Task<KolBusiness> GetAsync(int codeKol, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // With an empty tranName the context is private to this call and the finally block
                // disposes it. With a name, the context stays open after the method returns, so
                // other calls under the same name can keep using it.
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    // The projection runs in the database and leaves out GardeshHesab, so the
                    // result never carries it. That column is read only by GetGardeshHesabAsync.
                    // There is no OrderBy, so when several rows share the code, the database
                    // decides which one is returned.
                    var data = await db.Kol.Where(x => x.Code == codeKol).Select(u => new KolBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = EntityChangeSt.NotChanged,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        Mahiat = u.Mahiat,
                        GroupGuid = u.GroupGuid
                    }).FirstOrDefaultAsync(token).ConfigureAwait(false);

                    return data;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Provider errors whose message holds one of these two texts are turned into a
                    // plain OperationCanceledException. Callers then handle them like a cancelled
                    // token, and they are not logged. Every other exception is logged and rethrown
                    // unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Disposes only the context this call opened for itself, never one that
                    // belongs to a named transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Counts the Moein rows that point at the given Kol guid and have Status true. Rows with
        /// Status false are ignored, and the result is 0 when none match.
        /// </summary>
        public async Task<int> CountChilderenNotZeroAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    return db.Moein.Where(x => x.KolGuid == guid && x.Status).Count();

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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount, CancellationToken token, string tranName) => SaveAsync(kol, updateAccount, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(lstHesabsListKol, updateAccount, token, tranName);
        /// <summary>
        /// Blocks the inherited save without an updateAccount flag, so no path can save a Kol
        /// without deciding how Account is handled.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// Adds or updates one Kol in the context tied to tranName. No SaveChanges call is made
        /// here, so the change stays pending in that context. Errors raised inside the try,
        /// including the GroupGuid check, are logged and returned in the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // This check sits outside the try, so a missing name is thrown to the caller
                // instead of being folded into the returned info. Because the name is required,
                // the shared context is never disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {
                    var baseContext = await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                    Acc_ModelContext db = (Acc_ModelContext)baseContext;
                    // The incoming object is mapped first, and the tracked row is then looked up
                    // by primary key Guid. A null return from FindAsync means the row is new.
                    Kol newKol = await MapToDatabase.MapAsync(ContextGuid, kol, null, tranName, token).ConfigureAwait(false);
                    var currentKol = await db.FindAsync<Kol>(kol.Guid).ConfigureAwait(false);
                    // New row: with updateAccount false, Account is forced to 0. For example, an
                    // incoming Account of 700 is stored as 0, while with updateAccount true it is
                    // stored as 700.
                    if (currentKol == null)
                    {
                        currentKol = newKol;
                        if (!updateAccount)
                        {
                            currentKol.Account = 0;
                        }

                        db.Add<Kol>(newKol);

                    }
                    else
                    {
                        // An existing Kol may not move to another group. A GroupGuid mismatch
                        // throws, which the catch below turns into an error in the returned info.
                        if (currentKol.GroupGuid != kol.GroupGuid)
                        {
                            throw new InvalidOperationException(string.Format("update HesabGroupGuid from ({0}) to ({1}) is not valid!", currentKol.GroupGuid, kol.GroupGuid));
                        }
                        // With updateAccount false, the stored Account survives the update. For
                        // example, a stored 500 and an incoming 700 leave 500 in the row.
                        if (!updateAccount)
                        {
                            newKol.Account = currentKol.Account;
                        }
                        // Copies every mapped value, including GardeshHesab from the business
                        // object, onto the tracked entity. The tracked instance, not the mapped
                        // copy, is then marked as updated.
                        db.Entry(currentKol).CurrentValues.SetValues(newKol);
                        db.Update<Kol>(currentKol);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<KolBusiness> items, CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// Saves each non-null item through SaveAsync in list order, all under one transaction
        /// name. A null or empty list returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {
                    if (lstHesabsListKol != null && lstHesabsListKol.Any())
                    {
                        foreach (var item in lstHesabsListKol)
                        {
                            if (item != null)
                            {
                                ret.AddReturnedValue(await SaveAsync(item, updateAccount, token, tranName).ConfigureAwait(false), ignoreStates: ReturnedState.JustMessegeInfo);
                                // Stops at the first failing item. For example, with three items
                                // where the second changes its GroupGuid, the first stays pending
                                // in the context, the second is reported as an error and the third
                                // is never tried.
                                if (ret.HasError)
                                {
                                    return ret;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Searches Kol rows by free text, optional Status and optional group, and returns the
        /// matches. It returns null instead of an empty sequence when nothing matches.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, Guid? groupGuid, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    // The text is normalised and split on the listed separator characters. '%' and
                    // '_' are among the separators, so neither reaches a LIKE pattern from the
                    // search text.
                    search = search.FixString().Trim();
                    List<string> lstWords = search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    token.ThrowIfCancellationRequested();
                    // Builds the query without running it. Each filter below only narrows it, and
                    // the database is hit later by Any and ToListAsync.
                    var q = db.Kol.Select(u => new KolBusinessWithEmptyConstructor()
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.NotChanged,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        Mahiat = u.Mahiat,
                        GroupGuid = u.GroupGuid

                    });

                    // Each word adds its own Where, so all words must match, while each word may
                    // match either the Name or the Code text. For example, "cash 12" keeps rows
                    // where Name or Code contains "cash" and Name or Code also contains "12". The
                    // word is declared inside the loop, so each lambda captures its own value.
                    foreach (var item in lstWords)
                    {
                        string word = item.Trim();
                        if (!string.IsNullOrEmpty(word))
                        {
                            q = q?.Where(p => EF.Functions.Like(p.Name, $"%{word}%")
                                         || EF.Functions.Like(p.Code.ToString(), $"%{word}%"));
                        }
                    }

                    // A null status means rows with any Status are returned.
                    if (status.HasValue)
                    {
                        q = q?.Where(p => p.Status == status);
                    }

                    // A null groupGuid and Guid.Empty both mean no group filter.
                    if (groupGuid.GetValueOrDefault() != Guid.Empty)
                    {
                        q = q?.Where(p => p.GroupGuid == groupGuid.Value);
                    }

                    token.ThrowIfCancellationRequested();
                    // فقط وقتی اطلاعاتی وجود دارد بازگشت داده شود در غیر این صورت باعث بروز خطا می شود
                    if (q != null && q.Any())
                    {
                        // Any and ToListAsync each send a separate query to the database.
                        return await q.ToListAsync(token).ConfigureAwait(false);
                    }
                    // Callers must expect null here rather than an empty sequence.
                    return null;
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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first code strictly between startCode and endCode that no Kol in the group
        /// uses yet. Both bounds are excluded.
        /// </summary>
        public async Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    // The codes query is never materialised, so each Contains call below sends one
                    // query to the database.
                    var codes = db.Kol.Where(p => p.GroupGuid == groupGuid).Select(p => p.Code);
                    // Moving past startCode makes the lower bound exclusive. For example, with
                    // startCode 10, endCode 15 and used codes 11 and 12, the loop checks 11, 12
                    // and 13 and returns 13. With startCode 14 and endCode 15, no code is tried
                    // and the method throws.
                    startCode++;
                    for (var i = startCode; i < endCode; i++)
                    {
                        if (!codes.Contains(i))
                        {
                            return i;
                        }
                    }
                    // When every code in the range is taken, no code can be suggested and the
                    // call fails instead of returning a code that is already in use.
                    throw new InvalidOperationException(string.Format("no free code between ({0}) and ({1})!", startCode - 1, endCode));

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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Kol rows cannot be removed through this repository; the call always throws.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }

        /// <summary>
        /// Range deletion is refused in the same way as single removal.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }

        /// <summary>
        /// Returns the Kol rows whose Code lies between code1 and code2, both inclusive. Either
        /// bound may be null to leave that side open.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    // Every Kol row is loaded first, and the code filters below run in memory on
                    // that list.
                    var q = await db.Kol.Select(u => new KolBusinessWithEmptyConstructor()
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.NotChanged,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        Mahiat = u.Mahiat,
                        GroupGuid = u.GroupGuid

                    }).ToListAsync(token).ConfigureAwait(false);


                    // The bounds are inclusive. For example, code1 100 and code2 199 keep codes
                    // 100 through 199. With both bounds null, the full list is returned.
                    if (code1.HasValue)
                    {

                        q = q.Where(p => p.Code >= code1.Value)?.ToList();
                    }
                    if (code2.HasValue)
                    {

                        q = q.Where(p => p.Code <= code2.Value)?.ToList();
                    }

                    // Never null: no matches yield an empty list.
                    return q;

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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up one Kol by its Guid, the key that SaveAsync also uses with FindAsync. Returns
        /// null when the Guid is unknown.
        /// </summary>
        public override async Task<KolBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                try
                {
                    // SingleOrDefaultAsync throws if more than one row matches. That exception is
                    // logged and rethrown by the catch below.
                    var x = await db.Kol.Select(u => new KolBusinessWithEmptyConstructor()
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.NotChanged,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        Mahiat = u.Mahiat,
                        GroupGuid = u.GroupGuid
                    }).SingleOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);

                    return x;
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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// برای سیستم های قدیمی تر که فیلد گردش حساب در سازمانی پر نشده
        /// </summary>
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                BaseModelContext dbBase = await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                Acc_ModelContext db = (Acc_ModelContext)dbBase;
                try
                {
                    // The full entity is loaded because every projection in this class omits
                    // GardeshHesab. The result is null both when no row has the Guid and when the
                    // column itself is null.
                    var kol = await db.Kol.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);

                    return kol?.GardeshHesab;
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is passed on without logging, like cancellation.
                    throw;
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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Idempotent disposal: it clears the mapper, then lets the base class release its
        /// resources.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before base.Dispose runs, so a failing base disposal is not
                // retried by a later call.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions during disposal are logged and swallowed, so Dispose does not throw.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Stores WebKol items through the context's AddOrUpdateAsync, keyed by each item's Guid.
        /// Unlike the KolBusiness overload, there is no updateAccount rule and no GroupGuid check,
        /// so Account and GroupGuid are taken from the input as they are.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebKol> items, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {   
                    var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
                    // All items are mapped before anything is stored, and null source items map to
                    // null.
                    var hesabs = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
                    // Nothing to store: an empty result is returned without touching the context.
                    if (hesabs==null || !hesabs.Any())
                    {
                        return ret;
                    }
                    foreach (Kol item in hesabs)
                    {
                        // Each result is merged with ignoreStates set to
                        // ReturnedState.JustMessegeInfo. The loop does not stop on an error, so
                        // later items are still stored.
                        ret.AddReturnedValue(await db.AddOrUpdateAsync(item, token, item.Guid).ConfigureAwait(false), ignoreStates: ReturnedState.JustMessegeInfo);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Finds a Kol whose Name equals the given text exactly, with the first match taken in no
        /// set order. The context is obtained before the monitor starts, but it is disposed on the
        /// same empty-tranName rule as the other reads.
        /// </summary>
        public async Task<KolBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var x = await db.Kol.Select(u => new KolBusinessWithEmptyConstructor()
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.NotChanged,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        Mahiat = u.Mahiat,
                        GroupGuid = u.GroupGuid
                    }).FirstOrDefaultAsync(p => p.Name == name, token).ConfigureAwait(false);

                    return x;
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
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Copies field by field between the three Kol shapes. It is stateless, so the repository
        /// reuses one instance for every direction.
        /// </summary>
        private class mapper : IItemAsyncMapper<KolBusiness, Kol>,
                       IItemAsyncMapper<Kol, KolBusiness>,
                       IItemAsyncMapper<WebKol, Kol>
        {
            /// <summary>
            /// Business-to-database mapping used by SaveAsync. It is the only path here that writes
            /// GardeshHesab from a KolBusiness into the entity.
            /// </summary>
            public Task<Kol> MapAsync(string contextGuid, KolBusiness source, Kol destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (JaegerMonitor monitor = new JaegerMonitor())
                {
                    try
                    {
                        // A null source gives a null result, whatever destination was passed in.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A supplied destination is overwritten in place, and a new Kol is created
                        // only when none is given.
                        if (destination == null)
                        {
                            destination = new Kol();
                        }

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.GroupGuid = source.GroupGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.System = source.System;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.GardeshHesab = source.GardeshHesab;
                        destination.Mahiat = source.Mahiat;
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

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Database-to-business mapping. GardeshHesab is not copied, so the result lacks it,
            /// just as the projected reads do.
            /// </summary>
            public Task<KolBusiness> MapAsync(string contextGuid, Kol source, KolBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (JaegerMonitor monitor = new JaegerMonitor())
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
                            destination = new KolBusiness(contextGuid);
                        }

                        // ContextGuid is reassigned even when the caller supplied a destination,
                        // so the result always carries the contextGuid argument.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.GroupGuid = source.GroupGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.System = source.System;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.Mahiat = source.Mahiat;
                        // Freshly mapped objects start as unchanged, matching the ChangeStatus the
                        // projected reads set.
                        destination.ChangeStatus = EntityChangeSt.NotChanged;
                    }
                    catch (Exception ex)
                    {
                        // Unlike the other two mappings, this one does not translate cancellation
                        // messages; it only logs and rethrows.
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// WebKol-to-database mapping used by the WebKol overload of SaveRangeAsync. It copies
            /// the same fields as the KolBusiness mapping, GardeshHesab included.
            /// </summary>
            public Task<Kol> MapAsync(string contextGuid, WebKol source, Kol destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (JaegerMonitor monitor = new JaegerMonitor())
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
                            destination = new Kol();
                        }
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.GroupGuid = source.GroupGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.System = source.System;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.GardeshHesab = source.GardeshHesab;
                        destination.Mahiat = source.Mahiat;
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

                    return Task.FromResult(destination);

                }
            }

            /// <summary>
            /// All three list mappings hand the work to the shared MapListAsync extension. Each
            /// passes this mapper and the value 20, and the per-item MapAsync overload does the
            /// actual copying.
            /// </summary>
            public Task<List<Kol>> MapListAsync(string contextGuid, IEnumerable<KolBusiness> source, List<Kol> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, (short)20);
            }

            public Task<List<KolBusiness>> MapListAsync(string contextGuid, IEnumerable<Kol> source, List<KolBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, (short)20);
            }

            public Task<List<Kol>> MapListAsync(string contextGuid, IEnumerable<WebKol> source, List<Kol> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, (short)20);
            }
        }
    }
}
