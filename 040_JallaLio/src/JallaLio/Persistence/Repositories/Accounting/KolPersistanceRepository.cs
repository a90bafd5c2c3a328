/*
 * Reads and writes Kol rows through Entity Framework Core. Reads project database rows straight
 * into KolBusinessWithEmptyConstructor objects, and writes map KolBusiness or WebKol objects onto
 * Kol entities. Every read method gets an Acc_ModelContext from dbContext by transaction name and
 * disposes it only when the name is empty, so calls that share a transaction name reuse one open
 * context. The save methods require a transaction name and report failures inside a
 * ReturnedSaveFuncInfo rather than throwing them. The base class's generic save, remove and delete
 * overrides all throw, so saving goes through the overloads that take updateAccount, and rows
 * cannot be removed through this class.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Implements IKolRepository on top of the generic PersistenceSyncRepository base, replacing
    /// its mapping properties and blocking its generic save and delete paths.
    /// </summary>
    internal class KolPersistanceRepository : PersistenceSyncRepository<KolBusiness, Kol>, IKolRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// All three mapping properties return the same nested mapper instance, and after Dispose
        /// they return null.
        /// </summary>
        public override IItemAsyncMapper<Kol, KolBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<KolBusiness, Kol> MapToDatabase { get => Mapper; }
        public override IItemMapper<Kol, KolBusiness> MapFromDatabaseNoneAsync { get => Mapper; }
        private mapper Mapper { get; set; } = new mapper();

        public KolPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Finds a Kol by Code rather than Guid. Code is matched across every group, and
        /// FirstOrDefaultAsync is given no ordering, so when several rows share a code the one
        /// returned is whichever the database yields first. The result is null when no row matches.
        /// </summary>
        public async Task<KolBusiness> GetAsync(int codeKol,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            // With a non-empty tranName the context belongs to that named transaction and the
            // finally block leaves it open; with an empty name it is disposed when the method
            // ends.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The projection runs in the database, so only the listed columns are read and
                // GardeshHesab is left out; GetGardeshHesabAsync reads that column separately.
                // Each result is stamped NotChanged and carries this repository's ContextGuid.
                var x = db.Set<Kol>().Where(p => p.Code == codeKol).Select(u => new KolBusinessWithEmptyConstructor
                {
                    ChangeStatus = EntityChangeSt.NotChanged,
                    ContextGuid = this.ContextGuid,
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
                var tmpo = await x.FirstOrDefaultAsync(token);
                return tmpo;
            }
            catch (Exception exp)
            {
                // The error is logged and rethrown unchanged, so callers still receive the
                // original exception.
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Counts the Moein rows that point at this Kol Guid and have Status true; rows with a
        /// false Status are not counted.
        /// </summary>
        public async Task<int> CountChilderenNotZeroAsync(Guid guid,
       CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                return db.Moein.Where(x => x.KolGuid == guid && x.Status).Count();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Stages an insert or update of one Kol on the named transaction's context without calling
        /// SaveChanges, so nothing is written until that context is saved. updateAccount decides
        /// whether the incoming Account is used: on insert, false forces Account to 0; on update,
        /// false keeps the stored Account.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount,
             CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // This check sits before the try block, so a missing tranName reaches the caller as an
            // exception instead of inside the returned result.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                // The business object is mapped to a detached Kol first, so both the insert branch
                // and the update branch work from the same mapped values.
                var newKol = await MapToDatabase.MapAsync(ContextGuid, kol, tranName: tranName, token: token);
                // FindAsync returns the instance the context already tracks for this Guid if there
                // is one; otherwise it queries by key.
                var selectItem2 = await db.FindAsync<Kol>(kol.Guid);
                if (selectItem2 == null)
                {
                    // selectItem2 and newKol are now the same object, so zeroing Account below
                    // also changes the entity that gets added.
                    selectItem2 = newKol;
                    if (updateAccount == false)
                    {
                        selectItem2.Account = 0;
                    }
                    db.Add(newKol);
                }
                else
                {
                    // GroupGuid cannot change once a row exists. The exception is thrown inside
                    // the try, so the catch below turns it into an error result instead of letting
                    // it propagate. Example: a stored row in group A saved with group B returns an
                    // error, and nothing is staged.
                    if (selectItem2.GroupGuid != kol.GroupGuid)
                    {
                        throw new InvalidOperationException($"update HesabGroupGuid from ({selectItem2.GroupGuid}) to ({kol.GroupGuid}) is not valid!");
                    }
                    if (updateAccount == false)
                    {
                        // Copying the stored Account into newKol before SetValues makes the update
                        // overwrite every other column while Account stays as it was.
                        newKol.Account = selectItem2.Account;
                    }
                    // SetValues copies the mapped values onto the tracked entity, and Update marks
                    // it modified so its columns are written on the next save.
                    db.Entry(selectItem2).CurrentValues.SetValues(newKol);
                    db.Update(selectItem2);
                }
            }
            catch (Exception exp)
            {
                // Every failure, including the group check above, is logged and added to ret, so
                // callers must check ret.HasError.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// This base overload has no way to say whether Account should change, so it rejects every
        /// call and points callers to the overload that takes updateAccount.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, short tryCount,
             CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// Saves the items one at a time through SaveAsync on the same transaction and skips null
        /// entries. It stops at the first item whose result has an error, and items staged before
        /// that item stay on the context. A null or empty list returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, short tryCount,
             CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            try
            {
                if (lstHesabsListKol != null && lstHesabsListKol.Any())
                {
                    foreach (var item in lstHesabsListKol)
                    {
                        if (item == null)
                        {
                            continue;
                        }
                        // Each item's result is added to ret and then checked. Example: with three
                        // items where the second fails, the third is never attempted.
                        ret.AddReturnedValue(await SaveAsync(item, updateAccount, tryCount, token, tranName));
                        if (ret.HasError)
                        {
                            return ret;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// Rejected for the same reason as the base SaveAsync override: updateAccount must be given
        /// explicitly.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<KolBusiness> items, short tryCount,
             CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// Returns the Kols that match every word of search in Name or Code, optionally narrowed by
        /// Status and by group. Cancellation noticed at either token check returns null rather than
        /// throwing. Cancellation during the query itself propagates as OperationCanceledException
        /// and is not logged.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status,
            Guid? groupGuid, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            {
                try
                {
                    search = search.FixString().Trim();
                    // Splits the normalized text on whitespace, slashes, brackets and the other
                    // listed punctuation. Example: "12-cash box" gives the words 12, cash and box.
                    var arrayWord = search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    if (token.IsCancellationRequested) return null;
                    IQueryable<KolBusinessWithEmptyConstructor> quarable = db.Set<Kol>().Select(u => new KolBusinessWithEmptyConstructor
                    {
                        ContextGuid = this.ContextGuid,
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
                    foreach (var item in arrayWord)
                    {
                        var word = item.Trim();
                        if (string.IsNullOrEmpty(word))
                        {
                            continue;
                        }
                        // Each word adds another Where, so the conditions are ANDed across words
                        // and ORed between Name and Code within one word. Code is converted to
                        // text so that a partial number can match anywhere in it. Example: the
                        // words 12 and cash match a row with Code 1205 whose Name contains cash,
                        // but not a row where only Code 1205 matches.
                        quarable = quarable.Where(p =>
                            EF.Functions.Like(p.Name, $"%{word}%") ||
                            EF.Functions.Like(p.Code.ToString(), $"%{word}%")
                            );
                    }
                    if (status.HasValue)
                    {
                        // Only rows whose Status equals the given value remain.
                        quarable = quarable.Where(p => p.Status == status);
                    }
                    // A null or empty groupGuid applies no group filter.
                    if ((groupGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        quarable = quarable.Where(p => p.GroupGuid == groupGuid.Value);
                    }
                    if (token.IsCancellationRequested) return null;
                    // The composed query is executed once here, and the token can cancel it while
                    // it runs.
                    List<KolBusinessWithEmptyConstructor> x = await quarable?
                        .ToListAsync(token);
                    return x;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception en)
                {
                    Log.Error(en, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Looks for the lowest code in the group that lies strictly between startCode and endCode
        /// and is not used by any Kol. codeMojodi stays an IQueryable, so each Contains call sends
        /// its own query to the database. Example: startCode 100, endCode 105, existing codes 101
        /// and 102: the candidates are 101 to 104, and 103 is returned.
        /// </summary>
        public async Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var codeMojodi = db.Kol.Where(p => p.GroupGuid == groupGuid).Select(p => p.Code);
                // Incrementing first means startCode itself is never a candidate.
                startCode++;
                for (var i = startCode; i < endCode; i++)
                {
                    if (codeMojodi.Contains(i) == false)
                    {
                        return i;
                    }
                }
                return startCode;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Kol rows cannot be removed through this repository; this override and DeleteRangeAsync
        /// throw on every call.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount,
              CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount,
            CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }
        /// <summary>
        /// Returns the Kols whose Code lies between code1 and code2, with both bounds inclusive. A
        /// null bound leaves that side open, and two nulls return every row. The whole table is
        /// projected and loaded first, and the bounds are applied in memory. Example: code1 10 with
        /// code2 null keeps codes 10 and above.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var x = await db.Set<Kol>().Select(u => new KolBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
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
                }).ToListAsync(token);
                if (code1.HasValue)
                {
                    x = x.Where(p => p.Code >= code1.Value).ToList();
                }
                if (code2.HasValue)
                {
                    x = x.Where(p => p.Code <= code2.Value).ToList();
                }
                return x;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Synchronous lookup by Guid that uses GetContext and Dispose instead of their async
        /// forms. SingleOrDefault returns null when no row matches and throws if more than one
        /// does.
        /// </summary>
        public override KolBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var db = (Acc_ModelContext)dbContext.GetContext(tranName);
            try
            {

                var x = db.Set<Kol>().Select(u => new KolBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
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
                }).SingleOrDefault(p => p.Guid == guid);
                return x;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    db.Dispose();
                }
            }
        }

        /// <summary>
        /// Async counterpart of Get, with the same projection and single-match rule, awaited with
        /// the token.
        /// </summary>
        public async override Task<KolBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {

                var x = db.Set<Kol>().Select(u => new KolBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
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
                var tmpo = await x.SingleOrDefaultAsync(p => p.Guid == guid, token);
                return tmpo;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Reads the GardeshHesab bytes that the read projections leave out. The full Kol entity is
        /// loaded to reach them. Null is returned when no row has this Guid or when the column
        /// itself is null.
        /// </summary>
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var kol = await db.Kol.FirstOrDefaultAsync(x => x.Guid == guid, token);
                return kol?.GardeshHesab;
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown ahead of the general handler, so it is not
                // logged.
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Repeated calls return early through IsDisposed. Setting Mapper to null makes the mapping
        /// properties return null afterwards. Exceptions from the base Dispose are logged and not
        /// rethrown.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Maps WebKol items to Kol and passes each one, keyed by its Guid, to AddOrUpdateAsync on
        /// the named transaction's context. Unlike the KolBusiness range save, it does not stop at
        /// a failed item: every mapped item is attempted and every result is added to ret. Nothing
        /// is done when mapping yields null or an empty list.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebKol> items,
             CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var lstKol = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token);
                if (lstKol == null || !lstKol.Any())
                {
                    return ret;
                }
                foreach (var item in lstKol)
                {
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(item, token, item.Guid));
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// One instance implements all four mapper interfaces, so the repository can expose it
        /// under each mapping property. Only the mappings toward Kol do real work. Mapping a Kol
        /// back to KolBusiness throws, which is why every read builds its results with a query
        /// projection instead.
        /// </summary>
        private class mapper : IItemAsyncMapper<KolBusiness, Kol>, IItemAsyncMapper<Kol, KolBusiness>,
            IItemMapper<Kol, KolBusiness>, IItemAsyncMapper<WebKol, Kol>
        {
            /// <summary>
            /// Both ways of mapping a Kol to a KolBusiness end here and throw
            /// NotImplementedException.
            /// </summary>
            public KolBusiness Map(string contextGuid, Kol source, KolBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                throw new NotImplementedException("نباید این تابع صدا زده شود.");
            }
            /// <summary>
            /// Copies every business field onto destination, creating a new Kol when none is
            /// supplied; a supplied destination is overwritten in place. A null source gives a
            /// completed task holding null. GardeshHesab is copied here, unlike in the read
            /// projections.
            /// </summary>
            public Task<Kol> MapAsync(string contextGuid, KolBusiness source, Kol destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Kol();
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
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// This calls Map, so it throws at the call itself rather than returning a faulted
            /// task.
            /// </summary>
            public Task<KolBusiness> MapAsync(string contextGuid, Kol source, KolBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName, default));
            }
            /// <summary>
            /// Performs the same field-by-field copy as the KolBusiness overload, but from a
            /// WebKol, so a column added to or removed from Kol has to be changed in both copies.
            /// </summary>
            public Task<Kol> MapAsync(string contextGuid, WebKol source, Kol destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Kol();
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
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Each list overload passes the sequence and this mapper to the MapListAsync
            /// extension. The overload that builds KolBusiness from Kol ends up in a mapper whose
            /// per-item mapping throws.
            /// </summary>
            public Task<List<Kol>> MapListAsync(string contextGuid, IEnumerable<KolBusiness> source,
                List<Kol> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<KolBusiness>> MapListAsync(string contextGuid, IEnumerable<Kol> source,
                List<KolBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<Kol>> MapListAsync(string contextGuid, IEnumerable<WebKol> source,
                List<Kol> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
