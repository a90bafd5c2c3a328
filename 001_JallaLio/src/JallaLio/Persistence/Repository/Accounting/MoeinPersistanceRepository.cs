/*
 * Reads and writes Moein accounting rows through an Entity Framework context, converting between
 * the Moein entity, the MoeinBusiness object and the incoming WebMoein shape. Most reads project
 * rows straight into business objects inside the query. Writes first map the incoming object to an
 * entity with the nested mapper, then stage it on a context obtained by transaction name. Write
 * methods demand a transaction name and report failures inside a ReturnedSaveFuncInfo. Read
 * methods rethrow after logging, and dispose the context themselves when no transaction name is
 * given. Single and range removal are blocked outright.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository.Accounting
{
    /// <summary>
    /// Repository for Moein rows on top of the shared synchronising base. It also serves as its own
    /// mapper from Moein to MoeinBusiness, which MapListAsync relies on by passing this class to
    /// the list utility.
    /// </summary>
    internal class MoeinPersistanceRepository : PersistenceSyncRepository<MoeinBusiness, Moein>, IMoeinRepository, IItemAsyncMapper<Moein, MoeinBusiness>
    {
        /// <summary>
        /// Both flags are fixed at true. The mapped Moein entity carries a Status and a Modified
        /// value, and both are copied in every mapping below.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once instead of tearing down
        /// twice.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both directions resolve to the same nested mapper. Its database-to-business direction
        /// throws, so the reads in this class build business objects through projection or through
        /// this class's own MapAsync, not through this property.
        /// </summary>
        public override IItemAsyncMapper<Moein, MoeinBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<MoeinBusiness, Moein> MapToDatabase => Mapper;

        /// <summary>
        /// Dispose sets this to null. MapToDatabase and the WebMoein save therefore fail once the
        /// repository is disposed.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public MoeinPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Throws for every call, so a Moein row can never be removed through this repository.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }

        /// <summary>
        /// Range deletion is refused the same way as single removal.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }

        /// <summary>
        /// Returns only the stored GardeshHesab bytes of one row. The result is null when no row
        /// has the guid, and also when that row stores no value.
        /// </summary>
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                // With an empty transaction name the context exists only for this call and is
                // disposed in the finally block. With a name it is left open.
                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                try
                {
                    Moein? entity = await acc_Model.Moein.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);

                    return entity?.GardeshHesab;
                }

                catch (ThreadAbortException)
                {
                    throw;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    // These two message texts are treated as cancellation, so callers see an
                    // OperationCanceledException instead of a logged error. The original exception
                    // is not attached to it. Every other failure is logged and rethrown with its
                    // original stack.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns rows whose Code lies within both bounds, inclusive. A null or non-positive bound
        /// leaves that side open. With code1 = 100 and code2 = 0, every code from 100 upward is
        /// returned. With both bounds at 0, every row is returned.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName)
        {
            // The context is obtained before the try block. A failure here is neither logged nor
            // translated into a cancellation.
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext acc_Model = (Acc_ModelContext)context;
            using (new JaegerMonitor())
            {
                try
                {
                    // The projection runs in the database and fills the business object directly.
                    // The Kol guid lands in a temporary field, and GardeshHesab is not read.
                    List<MoeinBusinessWithEmptyConstructor>? moeinWithEmptyContructor = await acc_Model.Moein
                        .Where(p => ((code1 ?? 0) <= 0 || p.Code >= code1) && ((code2 ?? 0) <= 0 || (p.Code <= code2)))
                        .Select(u => new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = PacketParser.Entities.EntityChangeSt.Valid,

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
                            KolGuidTempOnwithoutCtor = u.KolGuid,
                            Mahiat = u.Mahiat,
                            Peygiri = u.Peygiri,
                            Tedadi = u.Tedadi
                        })
                        .ToListAsync(token).ConfigureAwait(false);

                    // Every Kol for the context is loaded once, with an empty search and no
                    // filters. Each Moein's Kol is then looked up in that set.
                    IEnumerable<KolBusiness> kols = await KolBusiness.GetAllAsync(ContextGuid, "", token, null, null, tranName).ConfigureAwait(false);
                    for (int i = 0; i < moeinWithEmptyContructor.Count(); i++)
                    {
                        var item = moeinWithEmptyContructor[i];

                        if (item != null)
                            item.KolGuid = kols.Single(p => p.Guid == item.KolGuidTempOnwithoutCtor).Guid;
                    }

                    return moeinWithEmptyContructor;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// The tafsil groups linked to the Moein, read through their relations and the group business.
        /// </summary>
        public async Task<List<TafsilGroupBusiness>> GetAllMoeinRelationTafsilLevelAsync(Guid moeinGuid)
        {
            var ret = new List<TafsilGroupBusiness>();
            var relations = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, moeinGuid, null).ConfigureAwait(false);
            // A null relation list is treated as empty, so the method then returns an empty list,
            // never null.
            foreach (var relation in relations ?? Enumerable.Empty<MoeinTafsilGroupRelationsBusiness>())
            {
                var group = await TafsilGroupBusiness.GetAsync(ContextGuid, relation.TafsilGroupGuid).ConfigureAwait(false);
                // Relations whose group cannot be found are skipped. The result keeps the order of
                // the relations that did resolve.
                if (group != null)
                    ret.Add(group);
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid, List<TafsilGroupBusiness> lst, short tryCount, CancellationToken token, string tranName) => SaveMoeinRelationTafsilLevelAsync(moeinGuid, lst, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid, List<TafsilGroupBusiness> lst, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards to the overload below without tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, bool updateAccount, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(lstHesabsListMoein, updateAccount, token, tranName);
        /// <summary>
        /// Saves the items one at a time through SaveAsync, in the order they are enumerated.
        /// Nothing here commits the changes. They stay staged on the context that belongs to the
        /// named transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, bool updateAccount, CancellationToken token, string tranName)
        {
            // The transaction name is checked before any other work. An empty name throws instead
            // of being reported in the result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // A null or empty list produces an empty result without touching the context.
                    if (lstHesabsListMoein == null || !lstHesabsListMoein.Any())
                        return ret;

                    foreach (var item in lstHesabsListMoein)
                    {
                        if (item != null)
                        {
                            // SaveAsync catches its own failures and returns them, so an error
                            // usually arrives here as a result rather than as an exception.
                            ret.AddReturnedValue(await SaveAsync(item, updateAccount, token, tranName).ConfigureAwait(false));

                            // The loop stops at the first item that reports an error. Items saved
                            // before it remain staged on the context.
                            if (ret.HasError)
                                return ret;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// The base overload lacks updateAccount, so callers are forced onto the overload that
        /// states how Account is handled.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// Rejected for the same reason as the base SaveRangeAsync, so that every single save also
        /// states how Account is handled.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, short tryCount, CancellationToken token, string tranName) => SaveAsync(moein, updateAccount, token, tranName);
        /// <summary>
        /// Inserts or updates one row by guid. The updateAccount flag decides whether the incoming
        /// Account is written. With it false, a new row starts at 0 and an existing row keeps its
        /// stored balance. For example, a stored 500 with an incoming 800 stays 500 when the flag
        /// is false and becomes 800 when it is true.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // This check sits outside the try block, so an empty name throws instead of
                // returning an error result.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                    // Mapping turns a null Description into an empty string and copies
                    // GardeshHesab as given, which may be null.
                    Moein newMoein = await MapToDatabase.MapAsync(ContextGuid, moein, null, tranName, token).ConfigureAwait(false);

                    // FindAsync looks first among entities the context already tracks, then in the
                    // database. This lets repeated saves within one transaction see each other.
                    Moein entity = await acc_Model.FindAsync<Moein>(moein.Guid).ConfigureAwait(false);

                    if (entity == null)
                    {
                        entity = newMoein;
                        if (!updateAccount)
                            entity.Account = 0;

                        // The new entity is only added to the context. Nothing in this method
                        // writes it to the database.
                        acc_Model.Add(newMoein);
                    }
                    else
                    {
                        if (!updateAccount)
                            newMoein.Account = entity.Account;
                        // Accounts read through this repository carry no GardeshHesab, so a
                        // missing value keeps the stored one.
                        if (newMoein.GardeshHesab == null)
                            newMoein.GardeshHesab = entity.GardeshHesab;

                        // The mapped values are copied onto the tracked entity, which keeps one
                        // tracked instance per guid. Update then marks the whole entity as
                        // modified.
                        acc_Model.Entry(entity).CurrentValues.SetValues(newMoein);
                        acc_Model.Update(entity);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, a cancellation included, is logged and returned in the result
                    // instead of being thrown.
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Forwards to the overload below without tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName) => UpdateAccountAsync(guid, p0, token, tranName);
        /// <summary>
        /// Adds p0 to a Moein's Account and to the Account of its Kol. A negative p0 lowers both.
        /// With a Moein at 1000, its Kol at 5000 and p0 = -200, they become 800 and 4800.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                try
                {
                    BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                    Moein? item = await acc_Model.Moein.FindAsync(guid).ConfigureAwait(false);

                    if (item != null)
                    {
                        // The Moein balance is changed on the tracked entity before the Kol is
                        // loaded.
                        item.Account += p0;

                        Kol kol = await acc_Model.Kol.FindAsync(item.KolGuid).ConfigureAwait(false);

                        kol.Account += p0;
                        // The Kol is written first. If that write reports an error, the Moein
                        // write below is skipped.
                        res.AddReturnedValue(await acc_Model.AddOrUpdateAsync(kol, kol.Guid).ConfigureAwait(false));
                    }

                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await acc_Model.AddOrUpdateAsync(item, guid).ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    // Failures are logged and returned in the result, as SaveAsync does, not
                    // rethrown.
                    WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                }

                return res;
            }
        }

        /// <summary>
        /// Loads one row by guid, projected into the business type. SingleOrDefault returns null
        /// when no row matches and throws when more than one does. That failure is logged with the
        /// guid and then rethrown.
        /// </summary>
        public override async Task<MoeinBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                try
                {
                    // The projection reads neither GardeshHesab nor the tafsil relations. A
                    // business object from here therefore carries no GardeshHesab.
                    MoeinBusinessWithEmptyConstructor? moein =
                        await acc_Model.Moein.Where(p => p.Guid == guid).Select(u => new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = PacketParser.Entities.EntityChangeSt.Valid,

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
                            KolGuidTempOnwithoutCtor = u.KolGuid,
                            Mahiat = u.Mahiat,
                            Peygiri = u.Peygiri,
                            Tedadi = u.Tedadi
                        }).SingleOrDefaultAsync(token).ConfigureAwait(false);

                    if (moein == null)
                        return null;

                    // KolGuid is filled from the temporary field after the query has run, not
                    // inside the projection.
                    moein.KolGuid = moein.KolGuidTempOnwithoutCtor;

                    return moein;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e, $"Guid:{guid}");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds one query step by step, and every filter supplied narrows it further. It returns
        /// null rather than an empty list when nothing matches, or when cancellation is seen before
        /// the rows are loaded.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetAllAsync(string search, Guid? kolGuid, Guid? tafsilLevelGuid, CancellationToken token, bool? status, string tranName)
        {
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext acc_Model = (Acc_ModelContext)context;
            using (new JaegerMonitor())
            {
                try
                {
                    // This projection keeps the tafsil relation collection so the group filter
                    // below can use it. GardeshHesab is left out.
                    var tbl = acc_Model.Moein.Select(u => new Moein()
                    {
                        MoeinTafsilLevelRelation = u.MoeinTafsilLevelRelation,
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
                        KolGuid = u.KolGuid,
                        Mahiat = u.Mahiat,
                        Peygiri = u.Peygiri,
                        Tedadi = u.Tedadi
                    });

                    // The search text is reduced to distinct words by the chained string
                    // extensions, which receive the character list given here. A repeated word
                    // adds no extra filter. A null search skips this step entirely.
                    var words = search?.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,აბგდევზთიკლმნოპრსტუფქღყშჩცძწჭხჯჰ")?.FixString()?.SplitString()?.Distinct();
                    if (words != null && words.Any())
                        foreach (var word in words)
                            if (!string.IsNullOrEmpty(word))
                                tbl = tbl.Where(p => EF.Functions.Like(p.Description, $"%{word}%")
                                                  || EF.Functions.Like(p.Name, $"%{word}%")
                                                  || EF.Functions.Like(p.Code.ToString(), $"%{word}%"));

                    // A null status leaves rows of every status in the result.
                    if (status != null)
                        tbl = tbl.Where(p => p.Status == status.Value);

                    // A null or empty Kol guid applies no Kol filter.
                    if ((kolGuid ?? Guid.Empty) != Guid.Empty)
                        tbl = tbl.Where(q => q.KolGuid == kolGuid);

                    if ((tafsilLevelGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        tbl.Include(p => p.MoeinTafsilLevelRelation);
                        // Keeps only rows linked to the given tafsil group through at least one
                        // relation.
                        tbl = tbl.Where
                            (q => q.MoeinTafsilLevelRelation.Any
                                (tlr => tlr.TafsilGroupGuid == tafsilLevelGuid));
                    }

                    // Any() runs its own query in the database before the rows themselves are
                    // loaded.
                    if (tbl == null || !tbl.Any())
                        return null;

                    if (token.IsCancellationRequested)
                        return null;

                    string contextGuid = ContextGuid;
                    List<Moein> lll = await tbl.ToListAsync().ConfigureAwait(false);
                    // Rows are converted through this class's own MapAsync, which does not copy
                    // GardeshHesab.
                    List<MoeinBusiness> lst = await MapListAsync(contextGuid, lll, null, tranName, token).ConfigureAwait(false);

                    return lst;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns the first code strictly between startCode and endCode that no Moein row uses,
        /// under any Kol. With startCode 100 and endCode 105, codes 101 to 104 are tried. If 101
        /// and 102 are taken, the result is 103.
        /// </summary>
        public async Task<long> NextCodeInGroupAsync(Guid KolGuid, long startCode, long endCode, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                Acc_ModelContext acc_Model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // Neither query runs here. Each Contains call below is sent to the database,
                    // once per candidate code.
                    var allCodesInsied = acc_Model.Moein.Where(p => p.KolGuid == KolGuid).Select(q => q.Code);
                    var allCodesInsiedOtherGroups = acc_Model.Moein.Select(q => q.Code);

                    // Moving the start up by one keeps startCode itself out of the candidates.
                    startCode = startCode + 1;

                    for (long i = startCode; i < endCode; i++)
                    {
                        if (!allCodesInsied.Contains(i) && !allCodesInsiedOtherGroups.Contains(i))
                            return i;
                    }

                    // When every code in the range is taken, no code can be suggested and the
                    // call fails instead of returning a code that is already in use.
                    throw new InvalidOperationException(string.Format("no free code between ({0}) and ({1})!", startCode - 1, endCode));
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    // The no-free-code exception thrown above also passes through here, so it is
                    // logged before it is rethrown.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads one row by its Code through the same projection as the guid lookup. Null means no
        /// row has that code.
        /// </summary>
        public async Task<MoeinBusiness> GetAsync(long CodeMoein, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                try
                {
                    MoeinBusinessWithEmptyConstructor? moein =
                        await acc_Model.Moein.Where(p => p.Code == CodeMoein).Select(u => new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = PacketParser.Entities.EntityChangeSt.Valid,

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
                            KolGuidTempOnwithoutCtor = u.KolGuid,
                            Mahiat = u.Mahiat,
                            Peygiri = u.Peygiri,
                            Tedadi = u.Tedadi
                        }).SingleOrDefaultAsync(token).ConfigureAwait(false);

                    if (moein == null)
                        return null;

                    moein.KolGuid = moein.KolGuidTempOnwithoutCtor;

                    return moein;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    // A duplicate code shows up as a "more than one element" failure from
                    // SingleOrDefault. It is written to the debug log instead of the error log.
                    // Every case still rethrows.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else if (e.Message.Contains("Sequence contains more than one element"))
                        Log.Debug(e, $"Code:{CodeMoein}");
                    else
                        WebErrorLog.Instance.StartLog(e, $"Code:{CodeMoein}");

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Runs its body once; later calls return at once. IsDisposed is set before the base class
        /// is disposed, so a failing base dispose is not attempted again. Such a failure is logged
        /// and swallowed.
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
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Copies an entity into a business object for MapListAsync. The given destination is
        /// reused, otherwise a new one is created for contextGuid. A null source yields null.
        /// GardeshHesab and the tafsil relations are not copied.
        /// </summary>
        public async Task<MoeinBusiness> MapAsync(string contextGuid, Moein source, MoeinBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new MoeinBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.KolGuid = source.KolGuid;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Mahiat = source.Mahiat;
                    destination.System = source.System;
                    destination.Peygiri = source.Peygiri;
                    destination.Tedadi = source.Tedadi;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // Every mapped object is marked Valid, which matches the projections in the
                    // read methods.
                    destination.ChangeStatus = EntityChangeSt.Valid;

                    return destination;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Hands this class to the list utility as the per-item mapper. The token is not passed on.
        /// </summary>
        public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<Moein> source, List<MoeinBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Moein, MoeinBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Stores WebMoein items as they arrive, with no updateAccount rule. Each item's Account
        /// and GardeshHesab are written as given. Unlike the business overload, the loop goes on
        /// after an item reports an error. All results are gathered into one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebMoein> items, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // An empty transaction name throws before the try block, as it does in SaveAsync.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Acc_ModelContext acc_Model = (Acc_ModelContext)context;
                    // The nested mapper turns a null Description into an empty string.
                    List<Moein> newMoeins = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);

                    // Nothing is written when mapping gives no entities, and the result is then
                    // empty.
                    if (newMoeins == null || !newMoeins.Any())
                        return ret;

                    foreach (Moein item in newMoeins)
                        ret.AddReturnedValue(await acc_Model.AddOrUpdateAsync(item, token, item.Guid).ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Looks up a row by exact name. It uses FirstOrDefault, so a duplicate name returns one of
        /// the matching rows instead of throwing as the code and guid lookups do. The query sets no
        /// ordering, so which row that is isn't fixed.
        /// </summary>
        public async Task<MoeinBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext acc_Model = (Acc_ModelContext)context;
            using (new JaegerMonitor())
            {
                try
                {
                    MoeinBusinessWithEmptyConstructor? moein =
                        await acc_Model.Moein.Where(p => p.Name == name).Select(u => new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = PacketParser.Entities.EntityChangeSt.Valid,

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
                            KolGuidTempOnwithoutCtor = u.KolGuid,
                            Mahiat = u.Mahiat,
                            Peygiri = u.Peygiri,
                            Tedadi = u.Tedadi
                        }).FirstOrDefaultAsync(token).ConfigureAwait(false);

                    if (moein == null)
                        return null;

                    moein.KolGuid = moein.KolGuidTempOnwithoutCtor;

                    return moein;
                }

                catch (OperationCanceledException)
                {
                    throw;
                }

                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_Model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Converts business objects and WebMoein items into entities for writes. The direction
        /// from entity to business object is deliberately not implemented.
        /// </summary>
        private class mapper : IItemAsyncMapper<MoeinBusiness, Moein>, IItemAsyncMapper<Moein, MoeinBusiness>, IItemAsyncMapper<WebMoein, Moein>
        {
            /// <summary>
            /// Copies every column, GardeshHesab included, onto the given entity or onto a new one.
            /// A null source yields null.
            /// </summary>
            public Task<Moein> MapAsync(string contextGuid, MoeinBusiness source, Moein destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new Moein();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.KolGuid = source.KolGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        // A null Description becomes an empty string, so no entity mapped here
                        // carries a null Description.
                        destination.Description = source.Description ?? "";
                        destination.Mahiat = source.Mahiat;
                        destination.System = source.System;
                        destination.Peygiri = source.Peygiri;
                        destination.Tedadi = source.Tedadi;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        // A null GardeshHesab is copied as null. SaveAsync then replaces it with
                        // the stored value for existing rows.
                        destination.GardeshHesab = source.GardeshHesab;

                        return Task.FromResult(destination);
                    }

                    catch (OperationCanceledException)
                    {
                        throw;
                    }

                    catch (Exception e)
                    {
                        if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Always throws. It is reached through MapFromDatabase and through the list overload
            /// below.
            /// </summary>
            public Task<MoeinBusiness> MapAsync(string contextGuid, Moein source, MoeinBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                throw new NotImplementedException("به علت اینکه از پروجکشن استفاده شده و مستقیما از دیتابیس به شیء business میرسیم. این کد نباید اجرا شود.");
            }

            /// <summary>
            /// Maps each business object through the MapAsync above.
            /// </summary>
            public Task<List<Moein>> MapListAsync(string contextGuid, IEnumerable<MoeinBusiness> source, List<Moein> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<MoeinBusiness, Moein>(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Every item passes through the throwing MapAsync above, so any call that reaches this
            /// overload fails.
            /// </summary>
            public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<Moein> source, List<MoeinBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Moein, MoeinBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Same field copy as the business direction, including the empty-string default for
            /// Description, with a WebMoein as the source.
            /// </summary>
            public Task<Moein> MapAsync(string contextGuid, WebMoein source, Moein destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new Moein();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.KolGuid = source.KolGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        destination.Description = source.Description ?? "";
                        destination.Mahiat = source.Mahiat;
                        destination.System = source.System;
                        destination.Peygiri = source.Peygiri;
                        destination.Tedadi = source.Tedadi;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.GardeshHesab = source.GardeshHesab;

                        return Task.FromResult(destination);
                    }

                    catch (OperationCanceledException)
                    {
                        throw;
                    }

                    catch (Exception e)
                    {
                        if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Used by the WebMoein SaveRangeAsync to map a whole batch through the MapAsync above.
            /// </summary>
            public Task<List<Moein>> MapListAsync(string contextGuid, IEnumerable<WebMoein> source, List<Moein> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<WebMoein, Moein>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
