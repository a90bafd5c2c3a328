/*
 * Reads and writes Reception rows and their detail collections (check, naghd, havale and enteghal
 * lines) through an EF Core context that the shared ContextHolder hands out per transaction name.
 * The constructor builds the enteghal, havale and naghd repositories over the same holder and
 * takes the check repository from the caller. It gives all four to a nested mapper that converts
 * between Reception, ReceptionBusiness and ReceptionReportBusiness. Write methods demand a
 * non-empty transaction name and never dispose the context. Read methods accept an empty name and
 * then dispose the context they fetched. SaveAsync rewrites a reception's details and pairs each
 * enteghal line with a mirrored line on the reception's own account, which GetAsync later filters
 * out again.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Details;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Enums;
using EntityCache.Interface.Repository.Accounting.Details;
using EntityCache.Mapping.BusinessMappers.Sanad;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.GeneralModels;
using PacketParser.Filters;
using PacketParser.Mapping;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories
{
    public abstract class ReceptionPersistenceRepositoryBase : IReceptionRepository
    {
        /// <summary>
        /// Shared holder whose GetContextAsync(tranName) supplies the EF context for every method;
        /// the same instance is passed to the three detail repositories built in the constructor,
        /// and Dispose disposes it, so this repository takes ownership of the holder it receives.
        /// </summary>
        protected ContextHolder dbContext;

        /// <summary>
        /// Supplied by the caller rather than built here; the nested mapper casts it to
        /// ReceptionCheckMasterPersistenceRepository, so any other implementation makes mapping
        /// throw InvalidCastException.
        /// </summary>
        private IReceptionCheckRepository? _receptionCheckRepo;
        /// <summary>
        /// Enteghal lines are stored as Sanad_Det rows keyed by the owning reception's Guid
        /// together with Document.Reception, which is how SaveAsync, GetAsync and RemoveDetAsync
        /// find them.
        /// </summary>
        private SanadDetPersistenceRepository? _receptionEnteghalRepo;
        private ReceptionHavalePersistenceRepository? _receptionHavaleRepo;
        private ReceptionNaghdPersistenceRepository? _receptionNaghRepo;
        /// <summary>
        /// Single instance exposed through MapFromDatabase, MapToDatabase and
        /// MapFromDatabaseToReport, each typed as a different mapping interface.
        /// </summary>
        private mapper _mapper;

        #region properties

        public WebContextHolder Context => dbContext.Context;
        /// <summary>
        /// Passed to every mapper call and business-object constructor so cache lookups resolve
        /// against this context.
        /// </summary>
        public string ContextGuid => dbContext.Context.Guid;

        /// <summary>
        /// Exceptions are logged and swallowed, so a failure part-way still yields an object whose
        /// later fields are null; methods that use those fields with the null-forgiving operator
        /// then throw NullReferenceException.
        /// </summary>
        public ReceptionPersistenceRepositoryBase(ContextHolder dbContext, IReceptionCheckRepository recCheque)
        {
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                this.dbContext = dbContext;

                _receptionCheckRepo = recCheque;
                _receptionEnteghalRepo = new SanadDetPersistenceRepository(dbContext);
                _receptionHavaleRepo = new ReceptionHavalePersistenceRepository(dbContext);
                _receptionNaghRepo = new ReceptionNaghdPersistenceRepository(dbContext);
                // Built last because it stores references to the four repositories assigned just
                // above.
                _mapper = new mapper(_receptionCheckRepo, _receptionEnteghalRepo, _receptionHavaleRepo, _receptionNaghRepo);
            }
            catch (Exception ex) { DevLog.SaveLogError(ex); }
        }

        #endregion
        #region base

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new System.Data.RowNotInTableException();
        }

        /// <summary>
        /// ANDs together one Where per filter field that is set, then maps the matches to report
        /// objects; returns null rather than an empty list when nothing matches. The context is
        /// fetched before the try, so a failure to obtain it is neither logged here nor followed by
        /// disposal.
        /// </summary>
        async public Task<List<ReceptionReportBusiness>?> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                // Normalises the search text, then turns null into an empty string so the word
                // split below always has input.
                filter.Description = filter.Description?.FixString()?.RemoveCharactersForLinkSearch();
                if (filter.Description == null)
                    filter.Description = "";

                // TafsilItem is included because the report mapper reads
                // TafsilItem.TafsilGroupGuid.
                IQueryable<Reception> query = context.Receptions
                    .Include(q => q.TafsilItem!);
                // Id2 list acts as an IN filter; a null or empty list adds no condition.
                if (filter.Id2?.Any() ?? false)
                    query = query.Where(p => filter.Id2.Contains(p.Id2));

                if (filter.Type != null)
                    query = query.Where(q => (DependencyType?)q.DependencyType == filter.Type);

                // Bounds of zero or below mean no bound, and set bounds are inclusive: SumFrom 0
                // with SumTo 500 keeps only rows with Sum <= 500, while SumFrom 100 with SumTo 500
                // keeps 100 through 500.
                if (filter.SumFrom > 0)
                    query = query.Where(q => q.Sum >= filter.SumFrom);

                if (filter.SumTo > 0)
                    query = query.Where(q => q.Sum <= filter.SumTo);

                if (filter.Id2From > 0)
                    query = query.Where(q => q.Id2 >= filter.Id2From);

                if (filter.Id2To > 0)
                    query = query.Where(q => q.Id2 <= filter.Id2To);

                // Both date bounds are inclusive and are compared as nullable DateTime to match
                // the column.
                if (filter.DateFrom != null)
                    query = query.Where(q => q.Date >= (DateTime?)filter.DateFrom);

                if (filter.DateTo != null)
                    query = query.Where(q => q.Date <= (DateTime?)filter.DateTo);

                // Splits the description on a fixed set of separator characters and drops
                // duplicate words; each remaining word adds its own LIKE condition. All words must
                // then appear, in any order: "ali 12" becomes Description LIKE '%ali%' AND
                // Description LIKE '%12%'.
                var words = filter.Description?.
                    SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.
                    Distinct() ?? new List<string>();
                foreach (var word in words)
                {
                    // Empty tokens are skipped because LIKE '%%' would also drop rows whose
                    // Description is null.
                    if (!string.IsNullOrEmpty(word))
                        query = query.Where(p => EF.Functions.Like(p.Description, string.Format("%{0}%", word)));
                }

                // A null or Guid.Empty tafsil means no filter.
                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                    query = query.Where(q => q.TafsilGuid == filter.TafsilGuid);

                // Builds an OR chain that starts from PredicateBuilder.False, so Sources {1, 3}
                // becomes false OR Source == 1 OR Source == 3. An empty list is skipped because
                // False alone would match no row.
                if (filter.Sources != null)
                    if ((filter.Sources?.Count ?? 0) > 0)
                    {
                        var sourceFilter = PredicateBuilder.False<JallaLio.Entities.Reception>();
                        foreach (var item in filter.Sources)
                            sourceFilter = sourceFilter.Or(x => x.Source == (byte)item);
                        query = query.Where(sourceFilter);
                    }

                // Narrows only when IsSent is true and a host reference is given, matching
                // HostRefrenced exactly; any other IsSent value adds no condition.
                if (filter.IsSent != null)
                    if (filter.IsSent == true && !string.IsNullOrEmpty(filter.HostRefrences))
                        query = query.Where(q => q.HostRefrenced == filter.HostRefrences);

                if (filter.IsTemp != null)
                    query = query.Where(q => q.IsTemp == filter.IsTemp);

                // FullName holds the tafsil name that MapToDatabase writes, so this is a substring
                // search on the customer name.
                if (!string.IsNullOrEmpty(filter.CustomerFullName))
                    query = query.Where(q => q.FullName!.Contains(filter.CustomerFullName));

                if (filter.Id2 != null && filter.Id2.Count > 0)
                    query = query.Where(q => filter.Id2.Contains(q.Id2));

                // A null or Guid.Empty cashier means no filter; the cashier is stored in UserGuid,
                // which the report mapper exposes as CashierGuid.
                if ((filter.CashierGuid ?? Guid.Empty) != Guid.Empty)
                    query = query.Where(q => q.UserGuid == filter.CashierGuid!.Value);

                // Always drops receptions whose five sums are all zero, including those that
                // RemoveAsync(Guid) zeroed and kept because they had checks.
                query = query.Where(q => q.Sum != 0 || q.SumBank != 0 || q.SumCheck != 0 || q.SumEnteghal != 0 || q.SumNaghd != 0);

                // The customer group sits on TafsilItem.Customer, so that navigation chain is
                // included before the Where that reads it.
                if ((filter.CustomerGroupGuid ?? Guid.Empty) != Guid.Empty)
                    query = query.Include(reception => reception.TafsilItem)
                        .ThenInclude(tafsil => tafsil!.Customer)
                        .Where(p => p.TafsilItem!.Customer!.GroupGuid == filter.CustomerGroupGuid!.Value);

                // Any() runs its own query before the rows are fetched; with no match the method
                // returns null.
                if (query != null && query.Any())
                    return await MapFromDatabaseToReport.MapListAsync(ContextGuid, await query.ToListAsync(), new List<ReceptionReportBusiness>(), tranName, token);
                return null;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                // Logged and rethrown, unlike the write methods, which return the error inside
                // ReturnedSaveFuncInfo.
                throw;
            }
            finally
            {
                // An empty transaction name means the context was fetched just for this call, so
                // it is disposed here; under a named transaction the owner keeps it open.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Maps the business object to a fresh entity, detail lists included, and marks it for
        /// removal on the transaction's context. Errors are logged and returned in the result
        /// instead of thrown.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> RemoveAsync(ReceptionBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                // The mapping step can itself run queries, because it resolves Id2, the tafsil
                // name and the account balances.
                Reception master = await MapToDatabase!.MapAsync(ContextGuid, item, null, tranName, token)!;
                context.Receptions.Remove(master);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Upserts the master, clears its enteghal, havale and naghd rows, and then writes checks,
        /// enteghal lines with mirrors, havale and naghd in that order. Any exception, including
        /// the ownership and same-account checks below, is logged and added to the result. Once one
        /// is thrown the remaining steps are skipped, while the steps already done stay staged on
        /// the transaction.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Assigned before mapping because the master, the check rows and the enteghal
                // mirrors all take item.Guid as their key or owner.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                var master = await MapToDatabase!.MapAsync(ContextGuid, item, null, tranName, token);
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                ret.AddReturnedValue(await context.AddOrUpdateAsync(master, master.Guid));
                // Runs after the master upsert and removes the old detail rows so that they can be
                // written again from the lists below; checks are not cleared here and go to the
                // check repository as a full list instead.
                ret.AddReturnedValue(await RemoveDetAsync(item.Guid, tryCount, token, tranName));

                // Fills defaults before saving: a check with no debit moein gets
                // MoeinCoding.CLSMoein29976, and Status All is stored as Recieved, which is the
                // status RemoveAsync(Guid) can turn into Deleted.
                if (item.ListCheck != null && item.ListCheck.Any())
                {
                    foreach (var itm in item.ListCheck)
                    {
                        if (itm.DebitMoeinGuid == Guid.Empty)
                            itm.DebitMoeinGuid = MoeinCoding.CLSMoein29976;
                        if (itm.Status == ENUMCheck.All)
                            itm.Status = ENUMCheck.Recieved;
                    }
                    ret.AddReturnedValue(await _receptionCheckRepo!.SaveAsync(item.ListCheck.ToList(), item.Guid, tryCount, token, tranName));
                }

                #region internal parts

                // Collects every supplied line plus its mirror; later code uses it both as the set
                // to save and as the set of Guids to keep.
                var lstEnteghatNew = new List<Sanad_DetBusiness>();
                var lst = item.ListEnteghal ?? new List<Sanad_DetBusiness>();
                foreach (var itmEnteghal in lst)
                {
                    // Each supplied line must already point at this reception through AsType and
                    // AsGuid; otherwise the save stops with an exception.
                    if (itmEnteghal.AsType != Document.Reception)
#pragma warning disable CA2208 // Instantiate argument exceptions correctly
                        throw new Exception("asType is nul equal recepion");
#pragma warning restore CA2208 // Instantiate argument exceptions correctly
                    if (itmEnteghal.AsGuid != item.Guid)
                        throw new Exception($"asGuid({itmEnteghal.AsGuid}) is nul equal recepion({item.Guid})");
                    lstEnteghatNew.Add(itmEnteghal);

                    // The mirror copies the line into a new Sanad_DetBusiness owned by this
                    // reception with the same Ordinal. It gets a new Guid and swapped debit and
                    // credit, and it is moved onto the reception's own moein and tafsil. A line
                    // with Debit 0 and Credit 500 on account X yields a mirror with Debit 500 and
                    // Credit 0 on the reception's account, so the pair balances.
                    var sanadDetMirror = (await SanadDetMapper.Instance.MapAsync(ContextGuid, itmEnteghal,
                        new Sanad_DetBusiness(ContextGuid, EnSystem.Unknown, item.Guid, Document.Reception, itmEnteghal.Ordinal),
                        tranName, token))!;
                    sanadDetMirror.Guid = Guid.NewGuid();
                    sanadDetMirror.Debit = itmEnteghal.Credit;
                    sanadDetMirror.Credit = itmEnteghal.Debit;
                    await sanadDetMirror.SetMoeinGuidAsync(item.MoeinGuid, token, tranName);
                    await sanadDetMirror.SetTafsilGuidAsync(item.TafsilGuid, tranName, token);
                    // Fails when the mirror would land on the very account of its original line,
                    // comparing moein and tafsil with null tafsil treated as Guid.Empty. Because
                    // of this rule, GetAsync can tell mirrors and originals apart by account
                    // alone.
                    if (sanadDetMirror.MoeinGuid == itmEnteghal.MoeinGuid && (sanadDetMirror.TafsilGuid ?? Guid.Empty) == (itmEnteghal.TafsilGuid ?? Guid.Empty))
                        throw new ArgumentException("طرف حساب انتقال با طرف حساب برگه دریافت یکسان است.");
                    lstEnteghatNew.Add(sanadDetMirror);
                }

                // Loads the stored enteghal rows of this reception and keeps those whose Guid is
                // not in the new set. Mirrors always receive fresh Guids, so mirrors from an
                // earlier save always end up in this leftover set.
                var entList3 = await _receptionEnteghalRepo!.GetAllAsync(item.Guid, Document.Reception, null, null, token, tranName);
                if (entList3 != null && entList3.Any())
                {
                    entList3 = entList3.Where(our => !lstEnteghatNew.Select(a => a.Guid).Contains(our.Guid)).ToList();
                }
                if (entList3 != null && entList3.Any())
                {
                    // Each leftover row is removed by passing its own Guid together with
                    // Document.Reception.
                    foreach (var itmdel in entList3)
                        ret.AddReturnedValue(await _receptionEnteghalRepo.RemoveRangeAsync(itmdel.Guid, Document.Reception, token, tranName));
                }

                // Saves originals and mirrors together; originals keep their incoming Guid, so
                // saving again updates them rather than duplicating them.
                if (lstEnteghatNew.Count > 0)
                    ret.AddReturnedValue(await _receptionEnteghalRepo.SaveRangeAsync(lstEnteghatNew, tryCount, token, tranName));
                #endregion

                // Havale and naghd rows are written only when their lists have items;
                // RemoveDetAsync has already cleared the old rows, so an empty list leaves the
                // reception with none.
                if (item?.ListBank?.Any() ?? false)
                    ret.AddReturnedValue(await _receptionHavaleRepo!.SaveAsync(item.ListBank.ToList(), item.Guid, tryCount, token, tranName));

                if (item?.ListNaghd?.Any() ?? false)
                    ret.AddReturnedValue(await _receptionNaghRepo!.SaveAsync(item.ListNaghd.ToList(), item.Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Records the server's answer to a send. On success it stores Succeed and clears IsTemp.
        /// On failure it stores RetrySendBecauseError and sets IsTemp, and because
        /// GetAllNotSentAsync requires IsTemp false, a failed row is not picked up for resending
        /// until IsTemp is cleared. A missing row yields an Errore entry, not an exception.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();

            ReturnedSaveFuncInfo ret = new();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                var data = await context.Receptions?.Where(x => x.Guid == item.Guid)?.FirstOrDefaultAsync(token);
                if (data == null)
                {
                    ret.AddReturnedValue(
                        ReturnedState.Errore, $"برگه دریافت با شناسه Guid:{item.Guid} یافت نشد.");
                    return ret;
                }
                // HostRefrenced and both messages are copied whatever the result, so a failed
                // response overwrites an earlier host reference as well.
                data.HostRefrenced = item.HostRefrenced;
                data.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Succeed : ServerStatusForClient.RetrySendBecauseError;
                data.DeliveryMessage = item.Message;
                data.DeliveryShortMessage = item.Shortmessage;
                data.IsTemp = !item.SaveResultStatus ? true : false;

                context.Update(data);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Records delivery feedback. When delivered, the status becomes Updated if a host
        /// reference exists and RetrySendBecauseDublicate if it is null or empty. When not
        /// delivered, the status becomes NotSent and IsTemp is set. Delivery date, id and messages
        /// are always copied. A missing row returns an error result without throwing.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                var data = await context.Receptions?.Where(x => x.Guid == item.Guid)?.FirstOrDefaultAsync(token);

                if (data == null)
                    return ret.AddError($"دریافتی با شناسه وارد شده یافت نشد.\r\nGuid:{item.Guid}");

                if (item.DeliveryStatus)
                {
                    data.ServerStatus = string.IsNullOrEmpty(data.HostRefrenced) ? ServerStatusForClient.RetrySendBecauseDublicate : ServerStatusForClient.Updated;
                }
                else
                {
                    data.ServerStatus = ServerStatusForClient.NotSent;
                }
                data.DeliveryDate = item.DeliveryDate;
                data.DeliveryId = item.DeliveryId;
                data.DeliveryMessage = item.Message;
                data.DeliveryShortMessage = item.ShortMessage;
                if (!item.DeliveryStatus)
                    data.IsTemp = true;
                context.Update(data);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Loads every reception into memory and marks each one for removal; detail rows are not
        /// removed here.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                context.Receptions.RemoveRange(context.Receptions.ToList());
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Removes the enteghal, havale and naghd rows owned by the given reception Guid, leaving
        /// checks untouched; unlike the public write methods it rethrows, so callers see the
        /// failure as an exception.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveDetAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await _receptionEnteghalRepo!.RemoveRangeAsync(guid, Document.Reception, token, tranName));
                ret.AddReturnedValue(await _receptionHavaleRepo!.RemoveAsync(guid, tryCount, token, tranName));
                ret.AddReturnedValue(await _receptionNaghRepo!.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// A missing reception returns an empty result. Otherwise details are removed first, and
        /// then the checks decide the outcome: with no checks the row is deleted. With checks, each
        /// Recieved check becomes Deleted, Deleted ones are left as they are, and any other status
        /// throws. For example, one Recieved check gives a Deleted check and a kept row with zero
        /// sums and Status false.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                var data = await context.Receptions?.FirstOrDefaultAsync(w => w.Guid == guid, token);
                if (data == null)
                    return ret;

                ret.AddReturnedValue(await RemoveDetAsync(guid, tryCount, token, tranName));
                // Runs synchronously and reads only the check table; these rows are the ones
                // updated in the loop below.
                var cheques = context.ReceptionCheck.Where(p => p.MasterGuid == guid).ToList();
                if (cheques != null && cheques.Any() == true)
                {
                    foreach (var itm in cheques)
                    {
                        if (itm.Status == ENUMCheck.Recieved)
                        {
                            itm.Status = ENUMCheck.Deleted;
                            context.Update(itm);
                        }
                        else if (itm.Status != ENUMCheck.Deleted)
                            throw new Exception($"برگه دریافت ({data.Id2}) حاوی چک ({itm.Status.GetDisplay()}) قابل ابطال نمیباشد.");
                    }

                    // The master is kept because checks still point to it; zeroing all five sums
                    // also hides it from GetAllAsync.
                    data.Sum = decimal.Zero;
                    data.SumCheck = decimal.Zero;
                    data.SumBank = decimal.Zero;
                    data.SumEnteghal = decimal.Zero;
                    data.SumNaghd = decimal.Zero;
                    data.Status = false;

                    context.Update(data);
                }
                else
                    context.Receptions.Remove(data);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns the highest stored Id2 plus one, or 1 for an empty table; a maximum of 41 gives
        /// 42. The number is only computed and is not reserved.
        /// </summary>
        async public Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                var data = await context.Receptions.OrderByDescending(x => x.Id2).Take(1)?.FirstOrDefaultAsync(token);
                if (data == null)
                    return 1;
                else
                    return data.Id2 + 1;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(NextId2Async), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Returns Guid.Empty when no reception has this Id2; if several share it, the query has no
        /// ordering to say which one is returned.
        /// </summary>
        async public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                var data = await context.Receptions.Where(x => x.Id2 == id2)?.FirstOrDefaultAsync(token);
                if (data == null)
                    return Guid.Empty;
                return data.Guid;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(Id2ToGuidAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Selects receptions with status NotSent, Unknown or RetrySendBecauseError, with no host
        /// reference (null or empty) and IsTemp false. Each one is loaded fully through GetAsync
        /// with EnSystem.Core. Returns an empty list, not null, when nothing qualifies.
        /// </summary>
        async public Task<List<ReceptionBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                var ret = new List<ReceptionBusiness>();
                var data = context.Receptions?.Where(e => (e.ServerStatus == ServerStatusForClient.NotSent || e.ServerStatus == ServerStatusForClient.Unknown || e.ServerStatus == ServerStatusForClient.RetrySendBecauseError) && (e.HostRefrenced == null || e.HostRefrenced == "") && e.IsTemp == false)?.ToList();
                if (data?.Count > 0)
                {
                    foreach (var itm in data)
                    {
                        if (itm != null)
                        {
                            // Passes an empty transaction name, so each GetAsync fetches and then
                            // disposes a context of its own instead of using this method's
                            // context.
                            ret.Add(await GetAsync(itm.Guid, null, EnSystem.Core, token, ""));
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllNotSentAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Returns the Guids of receptions with no TransferDate, or null when none remain.
        /// </summary>
        async public Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                IQueryable<Reception> data = context.Receptions;
                data = data?.Where(p => p.TransferDate == null);
                if (data == null || !data.Any())
                    return null;

                return await data.Select(q => q.Guid).ToListAsync(token!);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetNotTransferedAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Sets TransferDate on the reception named by filter.ObjectGuid. When no row has that
        /// Guid, the assignment throws; the exception is logged and returned in the result.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod); ;
                var data = await context.Receptions?.Where(x => x.Guid == filter.ObjectGuid)?.FirstOrDefaultAsync(token);
                data.TransferDate = filter.TransferDate;
                context.Update(data);
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// FindAsync checks entities the context already tracks before querying, then the new
        /// SanadNo is written back through AddOrUpdateAsync keyed by the same Guid. A Guid with no
        /// row ends in an exception that is returned in the result.
        /// </summary>
        async public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor jaegerMonitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
                var data = await context.Receptions.FindAsync(guid);
                data.SanadNo = sanadNo;
                ret.AddReturnedValue(await context.AddOrUpdateAsync(data, guid));
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #region cach methods

        /// <summary>
        /// Just forwards to GetAsync, so the same context and disposal rules apply.
        /// </summary>
        public Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness? order, EnSystem system, CancellationToken token, string tranName)
        {
            return GetAsync(guid, order, system, token, tranName);
        }

        /// <summary>
        /// Maps the master and marks it unchanged, then appends details read from each detail
        /// repository. line records the last stage reached so that the log names where a failure
        /// happened. Under EnSystem.Sell, Deleted checks are left out. Enteghal rows on the
        /// reception's own moein and tafsil are dropped, and these are the mirrors SaveAsync
        /// created. A saved line on account X plus its mirror therefore comes back as the X line
        /// only.
        /// </summary>
        async public Task<ReceptionBusiness?> GetAsync(Guid guid, OrderBusiness? order, EnSystem system, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            int line = 0;
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                var result = await context.Receptions.FirstOrDefaultAsync(x => x.Guid == guid, token);
                Reception? res = result;
                if (res == null)
                    return null;
                ReceptionBusiness ret = await MapFromDatabase!.MapAsync(ContextGuid, res, new ReceptionBusiness(ContextGuid, order), tranName, token);

                line = 1;
                ret.ChangeStatus = EntityChangeSt.None;

                var lst = await _receptionCheckRepo!.GetAllAsync(ret.Guid, token, tranName);

                if (system == EnSystem.Sell)
                    lst = lst?.Where(q => q.Status != ENUMCheck.Deleted)?.ToList();

                ret.AddRangeToDetList(lst, system);

                line = 2;
                ret.AddRangeToDetList(await _receptionNaghRepo!.GetAllAsync(ret.Guid, token, tranName), system);
                line = 3;
                ret.AddRangeToDetList(await _receptionHavaleRepo!.GetAllAsync(ret.Guid, token, tranName), system);
                line = 4;
                var lst2 = await _receptionEnteghalRepo!.GetAllAsync(ret.Guid, Document.Reception, null, null, token, tranName);

                // Keeps a row when its tafsil or its moein differs from the reception's, with null
                // tafsil compared as Guid.Empty; only rows matching on both are removed.
                lst2 = lst2?.Where(p => (p.TafsilGuid ?? Guid.Empty) != res.TafsilGuid || p.MoeinGuid != res.MoeinGuid)?.ToList();

                ret.AddRangeToDetList(lst2, system);
                line = 5;
                return ret;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex, $"The Error Line Is : {line}");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Uses EnSystem.Unknown, so unlike the Sell view the result includes Deleted checks.
        /// </summary>
        async public Task<ReceptionBusiness?> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return await GetAsync(guid, null, EnSystem.Unknown, token, tranName);
        }

        public IItemAsyncMapper<Reception, ReceptionBusiness> MapFromDatabase { get { return _mapper; } }
        public IItemAsyncMapper<ReceptionBusiness, Reception> MapToDatabase { get { return _mapper; } }
        public IItemAsyncMapper<Reception, ReceptionReportBusiness> MapFromDatabaseToReport { get { return _mapper; } }

        #endregion

        /// <summary>
        /// Maps only the master row to its report form and returns null when the Guid is not found.
        /// The query has no Include, so TafsilGroupGuid and SumBankPos depend on navigation data
        /// the context already holds.
        /// </summary>
        async public Task<ReceptionReportBusiness?> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod);
            using JaegerMonitor jaegerMonitor = new();
            try
            {
                var result = await context.Receptions.FirstOrDefaultAsync(x => x.Guid == guid, token);
                if (result == null)
                    return null;

                var ret = await MapFromDatabaseToReport.MapAsync(ContextGuid, result, new ReceptionReportBusiness(ContextGuid), tranName, token);
                return ret;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetReportAsync), DevLog.GetCaller());
            }
        }

        /// <summary>
        /// Converts a reception in three directions: business to entity, entity to business, and
        /// entity to report. It holds the same four detail repositories as the outer class so that
        /// each detail list goes through that repository's own mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionBusiness, Reception>, IItemAsyncMapper<Reception, ReceptionBusiness>, IItemAsyncMapper<Reception, ReceptionReportBusiness>
        {
            private IReceptionCheckRepository? _receptionCheckRepo;
            private SanadDetPersistenceRepository? _receptionEnteghalRepo;
            private ReceptionHavalePersistenceRepository? _receptionHavaleRepo;
            private ReceptionNaghdPersistenceRepository? _receptionNaghRepo;

            /// <summary>
            /// Parameterless constructor kept private, so every instance must be built through the
            /// public constructor, which chains to it.
            /// </summary>
            private mapper()
            {

            }
            public mapper(IReceptionCheckRepository receptionCheckRepo,
                SanadDetPersistenceRepository receptionEnteghalRepo,
                ReceptionHavalePersistenceRepository receptionHavaleRepo,
                ReceptionNaghdPersistenceRepository receptionNaghRepo) : this()
            {
                _receptionCheckRepo = receptionCheckRepo;

                _receptionEnteghalRepo = receptionEnteghalRepo;
                _receptionHavaleRepo = receptionHavaleRepo;
                _receptionNaghRepo = receptionNaghRepo;
            }

            #region methods

            /// <summary>
            /// A null source returns null; a null destination gets a new Reception, and otherwise
            /// the given entity is overwritten in place. Id2 and FullName may trigger lookups.
            /// FullName becomes an empty string when no tafsil name is found. Each detail list is
            /// replaced by the result of the matching repository's MapToDatabase, with the entity's
            /// current list offered as the destination.
            /// </summary>
            async public Task<Reception> MapAsync(string contextGuid, ReceptionBusiness? source, Reception? destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor jaegerMonitor = new();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new Reception();
                    }


                    destination.Guid = source.Guid;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.IsChecked = source.IsChecked;
                    destination.Source = source.Source;
                    destination.Modified = source.Modified;
                    destination.IsTemp = source.IsTemp;
                    destination!.AndroidIme = source.AndroidIme;
                    destination!.CpuSerial = source.CpuSerial;
                    destination!.Date = source.Date;
                    destination!.DateSabt = source.DateSabt;
                    destination!.Description = source.Description;
                    destination!.HddSerial = source.HddSerial;
                    destination!.Id2 = await source.GetId2Async(token, tranName);
                    destination!.FullName = ((await source.GetTafsilAsync(EnSystem.Accounting, token, tranName, true))?.Name) ?? ("");
                    destination!.TafsilGuid = source.TafsilGuid;
                    destination!.UserGuid = source.UserGuid;
                    destination!.MoeinGuid = source.MoeinGuid;
                    destination!.Ip = source.Ip;
                    destination!.LkSerial = source.LkSerial;

                    destination!.SanadNo = source.SanadNo;
                    destination!.SanadSt = source.SanadSt;
                    destination!.Sum = source.Sum;
                    destination!.SumNaghd = source.SumNaghd;
                    destination!.SumBank = source.SumBank;
                    destination!.SumCheck = source.SumCheck;
                    destination!.SumEnteghal = source.SumEnteghal;
                    // Account balances are computed only when the cached source for this context
                    // is not KhazGardan; otherwise the entity keeps whatever BeforeAccount and
                    // AfterAccount it already had, which on a new entity are the defaults.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.KhazGardan)
                    {
                        destination!.AfterAccount = await source.GetAfterAccountAsync(EnSystem.Accounting, token, tranName);
                        destination!.BeforeAccount = await source.GetBeforeAccountAsync(EnSystem.Accounting, token, tranName);
                    }
                    destination!.Status = source.Status;
                    destination!.DependencyType = source.DependencyType;
                    destination!.ServerStatus = source.ServerStatus;
                    destination!.DeliveryDate = source.DeliveryDate;
                    destination!.DeliveryId = source.DeliveryId;
                    destination!.DeliveryMessage = source.DeliveryMessage;
                    destination!.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination!.HostRefrenced = source.HostRefrenced;
                    destination!.PaymentMethod = source.PaymentMethod;
                    destination!.TransferDate = source.TransferDate;
                    // StatusId is narrowed to short on the entity and widened back to int by the
                    // two reverse mappings.
                    destination!.StatusId = (short)source!.StatusId;

                    // Cast needed because the field is typed as the interface, while MapToDatabase
                    // is reached through the concrete repository.
                    destination!.ListCheck = await ((ReceptionCheckMasterPersistenceRepository)_receptionCheckRepo!).MapToDatabase!.MapListAsync(contextGuid, source.ListCheck, destination?.ListCheck?.ToList(), tranName, token);


                    destination!.ListNaghd = await _receptionNaghRepo!.MapToDatabase!.MapListAsync(contextGuid, source.ListNaghd, destination?.ListNaghd?.ToList(), tranName, token);

                    destination!.ListBank = await _receptionHavaleRepo!.MapToDatabase!.MapListAsync(contextGuid, source.ListBank, destination?.ListBank?.ToList(), tranName, token);

                    destination!.ListEnteghal = await _receptionEnteghalRepo!.MapToDatabase!.MapListAsync(contextGuid, source.ListEnteghal, destination?.ListEnteghal?.ToList(), tranName, token);
                }
                catch (Exception ex)
                {
                    DevLog.SaveLogError(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Copies scalar fields into a new or given ReceptionBusiness, using its setter methods
            /// for Id2, tafsil and account balances. It then appends each mapped detail list to the
            /// business object under EnSystem.Accounting. The detail lists are read from the
            /// entity's navigation properties, so their content depends on what the context has
            /// loaded.
            /// </summary>
            async public Task<ReceptionBusiness?> MapAsync(string contextGuid, Reception? source, ReceptionBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new ReceptionBusiness(contextGuid, null);
                    }
                    destination!.ContextGuid = contextGuid;
                    destination!.Guid = source.Guid;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.IsChecked = source.IsChecked;
                    destination.Source = source.Source;
                    destination.Modified = source.Modified;
                    destination.IsTemp = source.IsTemp;
                    destination!.AndroidIme = source.AndroidIme;
                    destination!.CpuSerial = source.CpuSerial;
                    destination!.Date = source.Date;
                    destination!.DateSabt = source.DateSabt;
                    destination!.Description = source.Description;
                    destination!.HddSerial = source.HddSerial;
                    destination.SetId2(source!.Id2);
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Accounting, token, tranName);
                    destination!.UserGuid = source.UserGuid;
                    destination!.MoeinGuid = source.MoeinGuid;
                    destination!.Ip = source.Ip;
                    destination!.LkSerial = source.LkSerial;

                    destination!.SanadNo = source.SanadNo;
                    destination!.SanadSt = source.SanadSt;
                    destination.SetBeforeAccount(source.BeforeAccount);
                    destination.SetAfterAccount(source.AfterAccount);
                    destination!.Status = source.Status;
                    destination!.DependencyType = source.DependencyType;
                    destination!.ServerStatus = source.ServerStatus;
                    destination!.DeliveryDate = source.DeliveryDate;
                    destination!.DeliveryId = source.DeliveryId;
                    destination!.DeliveryMessage = source.DeliveryMessage;
                    destination!.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination!.HostRefrenced = source.HostRefrenced;
                    destination!.PaymentMethod = source.PaymentMethod;
                    destination!.TransferDate = source.TransferDate;
                    destination!.StatusId = (int)source!.StatusId;

                    var lstCheck = await ((ReceptionCheckMasterPersistenceRepository)_receptionCheckRepo!).MapFromDatabase!.MapListAsync(contextGuid, source.ListCheck,
                        destination?.ListCheck?.ToList(), tranName, token);
                    destination!.AddRangeToDetList(lstCheck, EnSystem.Accounting);

                    var lstNaghd = await _receptionNaghRepo!.MapFromDatabase!.MapListAsync(contextGuid, source.ListNaghd,
                        destination?.ListNaghd?.ToList(), tranName, token);
                    destination!.AddRangeToDetList(lstNaghd, EnSystem.Accounting);

                    var lstbank = await _receptionHavaleRepo!.MapFromDatabase!.MapListAsync(contextGuid, source.ListBank,
                        destination?.ListBank?.ToList(), tranName, token);
                    destination!.AddRangeToDetList(lstbank, EnSystem.Accounting);

                    var lstEnteghal = await _receptionEnteghalRepo!.MapFromDatabase!.MapListAsync(contextGuid, source.ListEnteghal
                        , destination?.ListEnteghal?.ToList(), tranName, token)!;
                    destination!.AddRangeToDetList(lstEnteghal, EnSystem.Accounting);
                }
                catch (Exception ex)
                {
                    DevLog.SaveLogError(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// The list overloads here and below hand the source, the destination and this mapper
            /// to MapperUtilities.MapListAsync; the cancellation token is not passed along.
            /// </summary>
            async public Task<List<Reception>> MapListAsync(string contextGuid, IEnumerable<ReceptionBusiness?>? source, List<Reception?>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            async public Task<List<ReceptionBusiness?>> MapListAsync(string contextGuid, IEnumerable<Reception?>? source, List<ReceptionBusiness?>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Several fields are renamed on the way into the report: Date becomes DateM, UserGuid
            /// becomes CashierGuid, SumBank becomes SumHavale and SumCheck becomes SumChequeSh. The
            /// mapping also computes two derived values that the entity does not store directly.
            /// </summary>
            async public Task<ReceptionReportBusiness?> MapAsync(string contextGuid, Reception? source, ReceptionReportBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new ReceptionReportBusiness(contextGuid);
                    }
                    destination!.DeliveryStatus = source.DeliveryStatus;
                    destination.IsChecked = source.IsChecked;
                    destination.Source = source.Source;
                    destination!.AndroidIme = source.AndroidIme;
                    destination!.CpuSerial = source.CpuSerial;
                    destination!.DateM = source.Date;
                    destination!.DateSabt = source.DateSabt;
                    destination!.Description = source.Description;
                    destination!.HddSerial = source.HddSerial;
                    destination!.Id2 = source.Id2;
                    destination!.TafsilGuid = source.TafsilGuid;
                    destination!.CashierGuid = source.UserGuid;
                    destination!.MoeinGuid = source.MoeinGuid;
                    destination!.Ip = source.Ip;
                    destination!.LkSerial = source.LkSerial;
                    destination!.HostRefrenced = source.HostRefrenced;
                    destination!.SanadNo = source.SanadNo;
                    destination!.SanadSt = source.SanadSt;
                    destination!.SumNaghd = source.SumNaghd;
                    destination!.SumHavale = source.SumBank;
                    destination!.SumChequeSh = source.SumCheck;
                    destination!.SumEnteghal = source.SumEnteghal;
                    destination!.AfterAccount = source.AfterAccount;
                    destination!.BeforeAccount = source.BeforeAccount;
                    destination!.Status = source.Status;
                    destination!.DependencyType = source.DependencyType;
                    destination!.DeliveryId = source.DeliveryId;
                    destination!.DeliveryMessage = source.DeliveryMessage;
                    destination!.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination!.DeliveryDate = source.DeliveryDate;
                    destination!.Guid = source.Guid;
                    destination!.Modified = source.Modified;
                    destination!.IsTemp = source.IsTemp;
                    destination!.ServerStatus = source.ServerStatus;
                    destination!.PaymentMethod = source.PaymentMethod;
                    destination!.TransferDate = source.TransferDate;
                    destination!.StatusId = (int)source!.StatusId;
                    // Adds the Price of havale items whose type is POS, giving 0 when there are
                    // none; items of 100 and 250 POS plus one other type give 350.
                    destination.SumBankPos = source.ReceptionHavaleItem?.Where(q => q.Type == ENHavaleType.POS)?.Sum(q => q.Price) ?? 0;
                    // Comes from the TafsilItem navigation, which GetAllAsync includes; when it is
                    // not loaded the value is Guid.Empty.
                    destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;
                }
                catch (Exception ex)
                {
                    DevLog.SaveLogError(ex);
                    throw;
                }

                return destination;
            }

            async public Task<List<ReceptionReportBusiness>> MapListAsync(string contextGuid, IEnumerable<Reception> source, List<ReceptionReportBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion
        }

        #region IDisposable

        /// <summary>
        /// Disposes and clears the holder and all four detail repositories, including the check
        /// repository that the caller supplied. Errors are logged and swallowed, and one failure
        /// skips the disposals that follow it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                dbContext?.Dispose();
                dbContext = null;
                _receptionCheckRepo?.Dispose();
                _receptionCheckRepo = null;
                _receptionEnteghalRepo?.Dispose();
                _receptionEnteghalRepo = null;
                _receptionHavaleRepo?.Dispose();
                _receptionHavaleRepo = null;
                _receptionNaghRepo?.Dispose();
                _receptionNaghRepo = null;
            }
            catch (Exception ex)
            {
                DevLog.SaveLogError(ex);
            }
        }
        #endregion
        #endregion
    }
}
