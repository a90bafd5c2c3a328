/*
 * Persists Pardakht records and their child rows through an Entity Framework context taken from a
 * shared ContextHolder. The Bank, CheckM, CheckSh, Enteghal and Naghd children are handled by five
 * child repositories, which the constructor builds over the same holder. Each write method
 * requires a transaction name and works in the context for that name; each read method also
 * accepts an empty name and then disposes the context it fetched. SaveAsync writes the header,
 * clears and rewrites the child rows, and adds a mirror ledger row with debit and credit swapped
 * for each Enteghal row; GetAsync rebuilds the business object and leaves those mirror rows out. A
 * private mapper class, holding the same child repositories, converts between the entity, the
 * business object and the report object.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repository;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core.Persistence;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Sanad;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Jobs;
using Serilog;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.QueryMerges;
using Document = PacketParser.Entities.Document;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Abstract base for IPardakhtRepository. It owns the context holder and the five child
    /// repositories, and Dispose releases all of them in one pass.
    /// </summary>
    public abstract class PardakhtPersistenceRepositoryBase : IPardakhtRepository
    {
        /// <summary>
        /// Set on the first Dispose call, so any later call returns at once instead of disposing
        /// the children and the holder a second time.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// One mapper instance serves all three mapping directions. It is exposed through the
        /// MapFromDatabase, MapToDatabase and MapFromDatabaseToReport properties at the bottom of
        /// the class.
        /// </summary>
        private mapper _mapper { get; set; }
        /// <summary>
        /// Child repositories, each keyed by the owning payment's guid. The save, remove and load
        /// paths below call them in the same order: Bank, CheckM, Enteghal, Naghd, with CheckSh
        /// handled separately.
        /// </summary>
        private PardakhtBankPersistenceRepository pardakhtBankRepo;
        private PardakhtCheckMPersistanceRepository pardakhtCheckMRepo;
        /// <summary>
        /// Holds the PardakhtCheckShAccountingPersistanceRepository created in the constructor,
        /// stored under the master repository type.
        /// </summary>
        private PardakhtCheckShMasterPersistanceRepository pardakhtCheckShRepo;
        /// <summary>
        /// Enteghal rows are SanadDet rows tied to a document. Every removal and lookup through
        /// this field passes Document.Pardakht together with the payment guid.
        /// </summary>
        private SanadDetPersistenceRepository pardakhtEnteghalShRepo;
        private PardakhtNaghdPersistenceRepository pardakhtNaghdRepo;
        /// <summary>
        /// Hands out the EF context for a transaction name through GetContextAsync. Dispose
        /// releases it after the child repositories.
        /// </summary>
        protected ContextHolder dbContext;

        #region Dispose

        /// <summary>
        /// Every child repository is built over the same holder that this repository keeps. A
        /// transaction name passed down to a child therefore resolves through one holder. A failure
        /// in any child constructor is logged and rethrown, so no partly built repository is
        /// returned.
        /// </summary>
        internal PardakhtPersistenceRepositoryBase(ContextHolder context)
        {
            try
            {
                pardakhtBankRepo = new PardakhtBankPersistenceRepository(context);
                pardakhtCheckMRepo = new PardakhtCheckMPersistanceRepository(context);
                pardakhtCheckShRepo = new PardakhtCheckShAccountingPersistanceRepository(context);
                pardakhtEnteghalShRepo = new SanadDetPersistenceRepository(context);
                pardakhtNaghdRepo = new PardakhtNaghdPersistenceRepository(context);
                this.dbContext = context;
                // The mapper receives references to the child repositories just created. Its
                // entity mapping can then hand each child list to that child's own mapper.
                _mapper = new mapper(this.pardakhtCheckMRepo, this.pardakhtCheckShRepo, this.pardakhtEnteghalShRepo,
                    this.pardakhtBankRepo, this.pardakhtNaghdRepo);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Disposes the five child repositories, then the context holder, and nulls each field.
        /// Null-conditional calls let a partly built instance be disposed. Exceptions are logged
        /// and swallowed, not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                pardakhtBankRepo?.Dispose();
                pardakhtBankRepo = null;
                pardakhtCheckMRepo?.Dispose();
                pardakhtCheckMRepo = null;
                pardakhtCheckShRepo?.Dispose();
                pardakhtCheckShRepo = null;
                pardakhtEnteghalShRepo?.Dispose();
                pardakhtEnteghalShRepo = null;
                pardakhtNaghdRepo?.Dispose();
                pardakhtNaghdRepo = null;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
        
        /// <summary>
        /// Exposes the holder's WebContextHolder. The Guid read from it (ContextGuid below) is the
        /// key passed to every mapper call and business-object constructor in this class.
        /// </summary>
        public WebContextHolder Context => this.dbContext.Context;

        public string ContextGuid => this.Context.Guid;

        /// <summary>
        /// Changes only SanadNo on a stored Pardakht and writes it back with AddOrUpdateAsync
        /// inside the named transaction. Failures other than ThreadAbortException are logged and
        /// added to the returned info instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                // FindAsync returns an entity already tracked by the context before it queries the
                // database. A payment added earlier in the same transaction is therefore found.
                var model = await dbcontext.Pardakht.FindAsync(new object[] {guid});
                model.SanadNo = sanadNo;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, guid));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Deletes a payment together with its Bank, CheckM, Enteghal and Naghd rows. If CheckSh
        /// rows still point to the payment, the header is kept with all sums zeroed and Status
        /// false instead. When no payment has this guid, the method returns empty info without
        /// touching any child repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                var pardakht = await dbcontext.Pardakht.FirstOrDefaultAsync(x => x.Guid == item, token);
                if (pardakht == null)
                    return ret;
                // These four child removals always run once the header exists. CheckSh rows are
                // never removed by this method.
                ret.AddReturnedValue(await pardakhtBankRepo.RemoveAsync(item, tryCount, token, tranName));
                ret.AddReturnedValue(await pardakhtCheckMRepo.RemoveAsync(item, tryCount, token, tranName));
                ret.AddReturnedValue(
                    await pardakhtEnteghalShRepo.RemoveRangeAsync(item, Document.Pardakht, token, tranName));
                ret.AddReturnedValue(await pardakhtNaghdRepo.RemoveAsync(item, tryCount, token, tranName));
                // The CheckSh check runs after the other children are gone. A header zeroed here
                // disappears from GetAllAsync, whose last filter skips rows whose six sums are all
                // zero.
                if (dbcontext.PardakhtCheckSh.Where(p => p.MasterGuid == item).ToList()?.Any() == true)
                {
                    pardakht.Sum = 0;
                    pardakht.SumBank = 0;
                    pardakht.SumCheckM = 0;
                    pardakht.SumCheckSh = 0;
                    pardakht.SumEnteghal = 0;
                    pardakht.SumNaghd = 0;
                    pardakht.Status = false;
                    // Update and Remove only set tracking state in the transaction's context. This
                    // method does not call SaveChanges, so the change is written when the caller's
                    // transaction saves.
                    dbcontext.Update(pardakht);
                }
                else
                    dbcontext.Pardakht.Remove(pardakht);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Builds one EF query for the report list, adding a Where for each filter field that is
        /// set. It then runs the query with ToList and maps each row to PardakhtReportBusiness.
        /// Unlike the write methods, any failure is logged and rethrown.
        /// </summary>
        public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token,
            string tranName)
        {
            // Fetched before the try block so that the finally block can dispose it when no
            // transaction name was given.
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                // Normalises the description for searching. Appending "" turns a null result into
                // an empty string, so the split below always has a value.
                filter.Description = filter.Description?.FixString()?.RemoveCharactersForLinkSearch() + "";
                // TafsilItem is included because both the HesabType filter and the report's
                // TafsilGroupGuid read it.
                IQueryable<Pardakht> query = dbcontext.Pardakht.Include(q => q.TafsilItem);
                // A null or empty Id2 list adds no condition. A list such as [3, 7] keeps only the
                // payments numbered 3 and 7.
                if (filter.Id2?.Any() == true)
                    query = query.Where(p => filter.Id2.Contains(p.Id2));
                if (filter.DateFrom != null)
                    query = query?.Where(q => q.Date >= filter.DateFrom);
                if (filter.DateTo != null)
                    query = query?.Where(q => q.Date <= filter.DateTo);
                // A SumFrom of zero or less sets no lower bound. SumTo only applies when it is
                // above zero and below 999999999999. For example, SumFrom 1000 with SumTo 0 keeps
                // every payment whose Sum is 1000 or more.
                if (filter.SumFrom > 0)
                    query = query?.Where(q => q.Sum >= filter.SumFrom);
                if (filter.SumTo > 0 && filter.SumTo < 999999999999)
                    query = query?.Where(q => q.Sum <= filter.SumTo);
                // Splits the description on spaces and punctuation and drops duplicate words. Each
                // non-empty word adds its own LIKE condition, so every word must appear. A search
                // for "rent march" needs both "rent" and "march" somewhere in Description, in any
                // order.
                var descriptionWords = filter.Description?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct() ??
                                       new List<string>();
                foreach (var word in descriptionWords)
                    if (!string.IsNullOrEmpty(word))
                        query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                if (filter.IsSent != null)
                    query = query?.Where(q => q.HostRefrenced == "");
                if (filter.IsDelivered != null)
                    query = query?.Where(q => q.DeliveryId > 0);
                if (filter.IsTemp != null)
                    query = query?.Where(q => q.IsTemp);
                if (filter.Status != null)
                    query = query?.Where(q => q.Status == filter.Status);
                // An Id2From or Id2To of zero leaves that side of the number range open.
                if (filter.Id2From != 0)
                    query = query?.Where(q => q.Id2 >= filter.Id2From);
                if (filter.Id2To != 0)
                    query = query?.Where(q => q.Id2 <= filter.Id2To);
                // A null or empty TafsilGuid or CashierGuid adds no condition. CashierGuid is
                // compared with the payment's UserGuid.
                if ((filter.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    query = query?.Where(q => q.TafsilGuid == filter.TafsilGuid.Value);
                if ((filter.CashierGuid ?? Guid.Empty) != Guid.Empty)
                    query = query?.Where(q => q.UserGuid == filter.CashierGuid.Value);
                if (filter.HasSumNaghd != null)
                    query = query?.Where(q => q.SumNaghd > 0);
                // This filter is always applied and hides rows whose six sums are all zero, which
                // includes headers zeroed by RemoveAsync.
                query = query?.Where(q => q.Sum != 0 || q.SumBank != 0 || q.SumCheckM != 0 || q.SumCheckSh != 0 ||
                                          q.SumEnteghal != 0 || q.SumNaghd != 0);
                // Both همه and dontknow leave the account type unfiltered. Any other value is
                // compared with TafsilItem.HType as an integer.
                if ((filter.HesabType ?? HesabType.همه) != HesabType.همه)
                    if ((filter.HesabType ?? HesabType.همه) != HesabType.dontknow)
                        query = query?.Where(q => (int) q.TafsilItem.HType == (int) filter.HesabType.Value);
                // The customer group filter goes through TafsilItem to Customer. Customer is
                // included here so the GroupGuid comparison can follow that navigation.
                if (filter.CustomerGroupGuid.HasValue &&
                    filter.CustomerGroupGuid != Guid.Empty)
                    query = query?.Include(pardakht => pardakht.TafsilItem)
                        .ThenInclude(tafsil => tafsil.Customer)
                        .Where(p => p.TafsilItem.Customer.GroupGuid == (filter.CustomerGroupGuid!.Value));

                if (filter.Sources != null)
                    if ((filter.Sources?.Count ?? 0) > 0)
                    {
                        // Starts from false and ORs one equality per source. Sources [A, B] gives
                        // false OR Source == A OR Source == B. A null or empty list skips the
                        // filter instead of matching nothing.
                        var sourcesPredicate = PredicateBuilder.False<Pardakht>();

                        foreach (var item in filter.Sources)
                            sourcesPredicate = PredicateBuilder.Or<Pardakht>(sourcesPredicate, x => x.Source == item);

                        query = query?.Where(sourcesPredicate);
                    }

                // Keeps only payments that have at least one CheckM item whose GuidCheck equals
                // ChequeMGuid.
                if ((filter?.ChequeMGuid ?? Guid.Empty) != Guid.Empty)
                    query = query?.Where(q => q.PardakhtCheckMItem.Select(w => w.GuidCheck)
                        .Contains(filter.ChequeMGuid.Value));
                // ToList runs the built query synchronously. Each row is then converted by the
                // report mapper.
                return await MapFromDatabaseToReport.MapListAsync(ContextGuid,
                    query?.ToList(), null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here. A named
                // context stays open for the caller's transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Saves with the default EnSystem value. The overload below does the work.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, CancellationToken token,
            string tranName)
        {
            return SaveAsync(item, default(EnSystem), tryCount, token, tranName);
        }

        /// <summary>
        /// Writes the header through the mapper and clears the stored Bank, CheckM, Enteghal and
        /// Naghd rows. It then saves the incoming child lists, builds a mirror row for each
        /// Enteghal row and replaces the stored Enteghal rows. Any error is logged and rethrown, so
        /// the caller holding the transaction sees it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                // A new payment gets its guid before mapping, so the header and every child row
                // saved below carry the same key.
                if ((item.Guid) == Guid.Empty)
                {
                    item.Guid = Guid.NewGuid();
                }

                var pardakht = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(pardakht, pardakht.Guid));
                // Clearing before saving makes the incoming lists replace what is stored instead
                // of adding to it. CheckSh rows skip this clearing step and go straight to their
                // own SaveAsync.
                ret.AddReturnedValue(await pardakhtBankRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                ret.AddReturnedValue(await pardakhtCheckMRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                ret.AddReturnedValue(
                    await pardakhtEnteghalShRepo.RemoveRangeAsync(item.Guid, Document.Pardakht, token, tranName));
                ret.AddReturnedValue(await pardakhtNaghdRepo.RemoveAsync(item.Guid, tryCount, token, tranName));

                ret.AddReturnedValue(
                    await pardakhtBankRepo.SaveAsync(item.Bank?.ToList(), item.Guid, tryCount, token, tranName));
                // The CheckM repository receives the whole business item and the system value. The
                // other child saves receive only the payment guid.
                ret.AddReturnedValue(
                    await pardakhtCheckMRepo.SaveAsync(item.CheckM?.ToList(), item, system, tryCount, token, tranName));
                ret.AddReturnedValue(
                    await pardakhtCheckShRepo.SaveAsync(item.CheckSh?.ToList(), item.Guid, tryCount, token, tranName));

                // The Enteghal block only runs for a non-empty list. With a null or empty list,
                // the Enteghal rows removed above stay removed.
                if (item.Enteghal?.Any() == true)
                {
                    var lstEnteghatNew = new List<Sanad_DetBusiness> { };
                    foreach (var sanadDetBusiness in item.Enteghal)
                    {
                        // Each incoming row must already belong to this payment, with AsType
                        // Pardakht and AsGuid equal to item.Guid. Otherwise the whole save throws.
                        if (sanadDetBusiness.AsType != Document.Pardakht)
                        {
                            throw new Exception("asType is nul equal Pardakht");
                        }

                        if (sanadDetBusiness.AsGuid != item.Guid)
                        {
                            throw new Exception($"asGuid({item.Guid}) is nul equal Pardakht({item.Guid})");
                        }

                        lstEnteghatNew.Add(sanadDetBusiness);

                        // The mirror row takes the next ordinal of the payment and copies the
                        // incoming row's fields through SanadDetMapper. It then gets a new guid,
                        // swapped amounts and the payment's own Moein and Tafsil accounts. For
                        // example, an incoming row with Debit 500 and Credit 0 gives a mirror with
                        // Debit 0 and Credit 500, so the pair balances.
                        var temp = new Sanad_DetBusiness(ContextGuid, default(EnSystem), item.Guid, Document.Pardakht,
                            item.NextOrdinal(token));
                        await SanadDetMapper.Instance.MapAsync(ContextGuid, sanadDetBusiness, temp, tranName, token);

                        temp.Guid = Guid.NewGuid();
                        temp.Debit = sanadDetBusiness.Credit;
                        temp.Credit = sanadDetBusiness.Debit;
                        await temp.SetMoeinGuidAsync(item.MoeinGuid, token, tranName);
                        await temp.SetTafsilGuidAsync(item.TafsilGuid, tranName, token);

                        // If the incoming row already posts to the payment's own Moein and Tafsil
                        // (a null Tafsil counts as Guid.Empty), both rows would hit one account.
                        // The save is refused with an ArgumentException.
                        if (temp.MoeinGuid == sanadDetBusiness.MoeinGuid &&
                            (temp.TafsilGuid ?? Guid.Empty) == (sanadDetBusiness.TafsilGuid ?? Guid.Empty))
                        {
                            throw new ArgumentException($"طرف حساب انتقال با طرف حساب برگه پرداخت یکسان است.");
                        }

                        lstEnteghatNew.Add(temp);
                    }

                    // Loads the stored Enteghal rows for the payment. Each one whose guid is not
                    // among the new rows, incoming or mirror, is removed individually.
                    var lstEnteghatOld = await pardakhtEnteghalShRepo.GetAllAsync(item.Guid,
                        Document.Pardakht, null, null, token, tranName);
                    if (lstEnteghatOld != null && lstEnteghatOld.Any())
                    {
                        lstEnteghatOld = lstEnteghatOld.Where(p => !lstEnteghatNew.Select(a => a.Guid).Contains(p.Guid))
                            .ToList();
                    }

                    if (lstEnteghatOld != null && lstEnteghatOld.Any())
                    {
                        foreach (var db in lstEnteghatOld)
                        {
                            ret.AddReturnedValue(
                                await pardakhtEnteghalShRepo.RemoveRangeAsync(db.Guid, Document.Pardakht, token,
                                    tranName));
                        }
                    }

                    // Incoming and mirror rows are saved together in one range call.
                    ret.AddReturnedValue(await pardakhtEnteghalShRepo.SaveRangeAsync(lstEnteghatNew, tryCount, token, tranName));
                }

                // Naghd rows are saved only when present. Otherwise the removal above leaves the
                // payment with none.
                if (item.Naghd?.Any() == true)
                    ret.AddReturnedValue(await pardakhtNaghdRepo.SaveAsync(item.Naghd, item.Guid, tryCount, token, tranName));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns the guid of the first payment whose Id2 matches, or Guid.Empty when there is
        /// none.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                var model = await dbcontext.Pardakht.FirstOrDefaultAsync(x => x.Id2 == id2, token);
                return model?.Guid ?? Guid.Empty;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns the highest stored Id2 plus one. If the highest is 41, the result is 42. An
        /// empty table makes the null-propagating expression null, so the ?? gives 1.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                return (await dbcontext
                    .Pardakht.OrderByDescending(x => x.Id2).Take(1)
                    ?.FirstOrDefaultAsync(token))?.Id2 + 1 ?? 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Loads the header row and maps it to a business object. It then adds each child list from
        /// its child repository. Returns null when no payment has the guid.
        /// </summary>
        public async Task<PardakhtBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                var res = await dbcontext.Pardakht.FirstOrDefaultAsync(x => x.Guid == guid, token);

                if (res == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(this.ContextGuid, res, null, tranName, token);
                ret.ChangeStatus = EntityChangeSt.fine;
                ret.AddRangeToBankList(await pardakhtBankRepo.GetAllAsync(ret.Guid, token, tranName)
                    , true);
                ret.AddRangeToChequeMList(await pardakhtCheckMRepo.GetAllAsync(ret.Guid, token, tranName)
                    , true);
                // CheckSh rows whose status is DeletedFromGrid are left out. The list is added
                // only when at least one row remains.
                var chequeSh =
                    (await pardakhtCheckShRepo.GetAllAsync(ret.Guid, token, tranName))
                    ?.Where(q => q.Status != ENCheckSHStatus.DeletedFromGrid)?.ToList();
                if (chequeSh != null && chequeSh.Any())
                {
                    ret.AddRangeToChequeShList(chequeSh, true);
                }

                ret.AddRangeToNaghdList(await pardakhtNaghdRepo.GetAllAsync(ret.Guid, token, tranName)
                    , true);
                // Keeps an Enteghal row when its Tafsil or its Moein differs from the payment's
                // own. This drops the mirror rows that SaveAsync posts to the payment's accounts,
                // so the caller sees only counterparty rows, and saving again rebuilds the
                // mirrors.
                var enteghal =
                    (await pardakhtEnteghalShRepo.GetAllAsync(ret.Guid, Document.Pardakht, null, null, token, tranName))
                    ?.Where(p => (p.TafsilGuid ?? Guid.Empty) != res.TafsilGuid ||
                                 p.MoeinGuid != res.MoeinGuid)
                    ?.ToList();
                ret.AddRangeToEnteghalList(enteghal, true);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Records the server's save response on the payment: HostRefrenced, an Ok or ErrorInSave
        /// status, and both messages. A failed save marks the payment IsTemp.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token,
            short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var contex =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                var model = await contex.Pardakht.Where(x => x.Guid == item.Guid)
                    ?.FirstOrDefaultAsync(token);
                if (model == null)
                    return null;
                model.HostRefrenced = item.HostRefrenced;
                model.ServerStatus =
                    item.SaveResultStatus ? ServerStatusForClient.Ok : ServerStatusForClient.ErrorInSave;
                model.DeliveryMessage = item.Message;
                model.DeliveryShortMessage = item.Shortmessage;
                model.IsTemp = !item.SaveResultStatus;
                contex.Update(model);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }
        /// <summary>
        /// Records a delivery result on the payment. A missing payment is reported as an error in
        /// the returned info, and other failures are logged and added to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount
            , string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var contex =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                var model = await contex.Pardakht.Where(x => x.Guid == del.Guid)
                    ?.FirstOrDefaultAsync(token);
                if (model == null)
                    return ret.AddError($"pardakht with guid({del.Guid}) not exists");
                // A successful delivery gives notcome while HostRefrenced is empty and Delivery
                // once SetSaveResultAsync has stored one. A failed delivery gives ErrorInDelivery,
                // and the payment is marked IsTemp further down.
                if (del.DeliveryStatus)
                    model.ServerStatus = string.IsNullOrEmpty(model.HostRefrenced)
                        ? ServerStatusForClient.notcome
                        : ServerStatusForClient.Delivery;
                else
                    model.ServerStatus = ServerStatusForClient.ErrorInDelivery;
                // Uses the local clock, not UTC.
                model.DeliveryDate = DateTime.Now;
                model.DeliveryId = del.DeliveryId;
                model.DeliveryMessage = del.Message;
                model.DeliveryShortMessage = del.ShortMessage;
                if (!del.DeliveryStatus)
                {
                    model.IsTemp = true;
                }

                contex.Update(model);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Collects payments still waiting to be sent, meaning IsTemp false and ServerStatus
        /// ErrorInDelivery, ErrorInSave or the enum's default value. Each match is reloaded in full
        /// through GetAsync.
        /// </summary>
        public async Task<List<PardakhtBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // Progress marker written into the error log message, showing which stage failed.
            int line = 0;
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                List<PardakhtBusiness> ret = new List<PardakhtBusiness>();
                line = 1;
                var lstModels = dbcontext.Pardakht.Where(e =>
                        (e.ServerStatus == ServerStatusForClient.ErrorInDelivery
                         || e.ServerStatus == default(ServerStatusForClient)
                         || e.ServerStatus == ServerStatusForClient.ErrorInSave)
                        && e.IsTemp == false)
                    ?.ToList();
                line = 2;
                if (lstModels?.Count > 0)
                {
                    foreach (var item in lstModels)
                    {
                        if (item != null)
                        {
                            // Passing an empty transaction name makes GetAsync dispose, in its
                            // finally block, the context it fetched.
                            ret.Add(await this.GetAsync(item.Guid, token, ""));
                        }
                    }
                }

                line = 3;
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Error Line {line}");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Maps one payment to its report form, or returns null when none exists. FindAsync does
        /// not include TafsilItem, so TafsilGroupGuid is Guid.Empty unless that navigation is
        /// loaded some other way.
        /// </summary>
        public async Task<PardakhtReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new JaegerMonitor();
            try
            {
                var res = await dbcontext.Pardakht.FindAsync(guid);
                return res == null
                    ? null
                    : await this.MapFromDatabaseToReport.MapAsync(this.ContextGuid, res, null, tranName, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns the guids of all payments whose TransferDate is still null.
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            var dbcontext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                return dbcontext
                    .Pardakht?.Where(p => p.TransferDate == null)
                    ?.Select(q => q.Guid)?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Sets TransferDate on the payment identified by ObjectGuid. Failures are logged and added
        /// to the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context =
                    (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                var solItem = await context.Pardakht
                    .Where(x => x.Guid == filter.ObjectGuid)
                    ?.FirstOrDefaultAsync(token);
                solItem.TransferDate = filter.TransferDate;
                context.Update(solItem);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Same result as GetAsync with the same arguments.
        /// </summary>
        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return this.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// All three properties return the same mapper instance, typed by mapping direction.
        /// </summary>
        public IItemAsyncMapper<Pardakht, PardakhtReportBusiness> MapFromDatabaseToReport => this._mapper;
        public IItemAsyncMapper<Pardakht, PardakhtBusiness> MapFromDatabase => this._mapper;
        public IItemAsyncMapper<PardakhtBusiness, Pardakht> MapToDatabase => this._mapper;

        /// <summary>
        /// Converts a business object to an entity, an entity to a business object, and an entity
        /// to a report object. Child collections in the first two directions are handed to the
        /// child repositories' own mappers.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtBusiness, Pardakht>,
            IItemAsyncMapper<Pardakht, PardakhtBusiness>,
            IItemAsyncMapper<Pardakht, PardakhtReportBusiness>
        {
            /// <summary>
            /// The same child repository instances as the outer class, passed in through the
            /// constructor.
            /// </summary>
            private PardakhtBankPersistenceRepository _pardakhtBankRepo;
            private PardakhtCheckMPersistanceRepository _pardakhtCheckMRepo;
            private PardakhtCheckShMasterPersistanceRepository _pardakhtCheckShRepo;
            private SanadDetPersistenceRepository _pardakhtEnteghalShRepo;
            private PardakhtNaghdPersistenceRepository _pardakhtNaghdRepo;

            public mapper(PardakhtCheckMPersistanceRepository pardakhtCheckMRepo
                , PardakhtCheckShMasterPersistanceRepository pardakhtCheckShRepo
                , SanadDetPersistenceRepository pardakhtEnteghalRepo
                , PardakhtBankPersistenceRepository pardakhtbankRepo
                , PardakhtNaghdPersistenceRepository pardakhtNaghRepo)
            {
                _pardakhtCheckShRepo = pardakhtCheckShRepo;
                _pardakhtEnteghalShRepo = pardakhtEnteghalRepo;
                _pardakhtBankRepo = pardakhtbankRepo;
                _pardakhtCheckMRepo = pardakhtCheckMRepo;
                _pardakhtNaghdRepo = pardakhtNaghRepo;
            }

            /// <summary>
            /// Copies a PardakhtBusiness onto a Pardakht entity and creates the entity when none is
            /// given. A null source gives a null result.
            /// </summary>
            public async Task<Pardakht> MapAsync(string contextGuid, PardakhtBusiness source,
                Pardakht destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    #region NullCheck

                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    #endregion

                    #region Mapping

                    if (destination == null)
                        destination = new Pardakht();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Before and after balances are computed only when the cache source for this
                    // context is not Local. Otherwise the destination keeps its current values,
                    // which are the defaults for a new Pardakht.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.Local)
                    {
                        destination.AfterAccount =await source.GetAfterAccountAsync(EnSystem.Acc, token,tranName);
                        destination.BeforeAccount = await source.GetBeforeAccountAsync(EnSystem.Acc, token,tranName);
                    }
                    destination.IsTemp = source.IsTemp;
                    destination.AndroidIme = source.AndroidIme;

                    // FullName and Id2 come from async getters on the business object, not from
                    // plain fields.
                    destination.FullName = await source.GetFullNameAsync(EnSystem.Acc, token, tranName);

                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.Id2 = await source.GetId2Async();
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.Sum = source.Sum;
                    destination.SumCheckM = source.SumCheckM;
                    destination.SumCheckSh = source.SumCheckSh;
                    destination.SumEnteghal = source.SumEnteghal;
                    destination.SumBank = source.SumBank;
                    destination.SumNaghd = source.SumNaghd;
                    // StatusId is narrowed to short for the entity.
                    destination.StatusId = (short) source.StatusId;
                    destination.TransferDate = source.TransferDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Each child list is mapped by that child repository's mapper, with the
                    // destination's current children passed as the target list.
                    destination.Bank =
                        await _pardakhtBankRepo.MapToDatabase.MapListAsync(contextGuid, source.Bank,
                            destination.Bank?.ToList(), tranName, token);
                    destination.CheckM =
                        await _pardakhtCheckMRepo.MapToDatabase.MapListAsync(contextGuid, source.CheckM,
                            destination?.CheckM?.ToList(), tranName, token);
                    destination.CheckSh =
                        await _pardakhtCheckShRepo.MapToDatabase.MapListAsync(contextGuid, source.CheckSh,
                            destination?.CheckSh?.ToList(), tranName, token);
                    destination.Naghd =
                        await _pardakhtNaghdRepo.MapToDatabase.MapListAsync(contextGuid, source.Naghd,
                            destination?.Naghd?.ToList(), tranName, token);
                    destination.Enteghal =
                        await _pardakhtEnteghalShRepo.MapToDatabase.MapListAsync(contextGuid, source.Enteghal,
                            destination.Enteghal?.ToList(), tranName, token);

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Copies a Pardakht entity onto a PardakhtBusiness and creates one when none is given.
            /// Setter methods are used for the balances, Id2 and Tafsil, and TafsilGuid is resolved
            /// against EnSystem.Acc.
            /// </summary>
            public async Task<PardakhtBusiness> MapAsync(string contextGuid, Pardakht source,
                PardakhtBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtBusiness(contextGuid, null);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SetAfterAccount(source.AfterAccount);
                    destination.SetBeforeAccount(source.BeforeAccount);
                    destination.IsTemp = source.IsTemp;
                    destination.AndroidIme = source.AndroidIme;
                    destination.TransferDate = source.TransferDate;
                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.SetId2(source.Id2, token);
                    destination.MoeinGuid = source.MoeinGuid;
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Acc, token, tranName);
                    destination.UserGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.StatusId = (int) source.StatusId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Children are appended with the same AddRange calls and true flag that
                    // GetAsync uses, each list converted by that child repository's mapper.
                    destination.AddRangeToChequeMList(
                        await _pardakhtCheckMRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckM,
                            destination.CheckM?.ToList(), tranName, token), true);
                    destination.AddRangeToChequeShList(
                        await _pardakhtCheckShRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckSh,
                            destination.CheckSh?.ToList(), tranName, token), true);
                    destination.AddRangeToNaghdList(
                        await _pardakhtNaghdRepo.MapFromDatabase.MapListAsync(contextGuid, source.Naghd,
                            destination.Naghd?.ToList(), tranName, token), true);
                    destination.AddRangeToBankList(
                        await _pardakhtBankRepo.MapFromDatabase.MapListAsync(contextGuid, source.Bank,
                            destination.Bank?.ToList(), tranName, token), true);
                    destination.AddRangeToEnteghalList(
                        await _pardakhtEnteghalShRepo.MapFromDatabase.MapListAsync(contextGuid, source.Enteghal,
                            destination.Enteghal?.ToList(), tranName, token), true);
                    // Source is copied after the child lists.
                    destination.Source = source.Source;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }


            /// <summary>
            /// Maps each item through MapperUtilities with this mapper as the item mapper.
            /// </summary>
            public async Task<List<Pardakht>> MapListAsync(string contextGuid, IEnumerable<PardakhtBusiness> source,
                List<Pardakht> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public async Task<List<PardakhtBusiness>> MapListAsync(string contextGuid, IEnumerable<Pardakht> source,
                List<PardakhtBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Maps an entity to its report form without awaiting, wrapping the result in
            /// Task.FromResult. Some fields are renamed on the way: Date becomes DateM, UserGuid
            /// becomes CashierGuid, SumBank becomes SumHavale, and the CheckM and CheckSh sums
            /// become the Cheque sums.
            /// </summary>
            public Task<PardakhtReportBusiness> MapAsync(string contextGuid, Pardakht source
                , PardakhtReportBusiness destination = null
                , string tranName = ""
                , CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new PardakhtReportBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.AndroidIme = source.AndroidIme;
                    destination.CpuSerial = source.CpuSerial;
                    destination.DateM = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.Id2 = source.Id2;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.SanadNo = source.SanadNo;
                    // SanadSt is cast to short for the report.
                    destination.SanadSt = (short) source.SanadSt;
                    destination.SumChequeM = source.SumCheckM;
                    destination.SumChequeSh = source.SumCheckSh;
                    destination.SumEnteghal = source.SumEnteghal;
                    destination.SumHavale = source.SumBank;
                    destination.SumNaghd = source.SumNaghd;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AfterAccount = source.AfterAccount;
                    destination.BeforeAccount = source.BeforeAccount;
                    destination.IsTemp = source.IsTemp;
                    destination.ServerStatus = source.ServerStatus;
                    destination.TransferDate = source.TransferDate;
                    destination.Source = source.Source;
                    destination.StatusId = (int) source.StatusId;
                    // Read from the TafsilItem that GetAllAsync includes. It is Guid.Empty when
                    // that navigation is not loaded.
                    destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Report list mapping, item by item through MapperUtilities with this mapper.
            /// </summary>
            public Task<List<PardakhtReportBusiness>> MapListAsync(string contextGuid,
                IEnumerable<Pardakht> source, List<PardakhtReportBusiness> destination = null
                , string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
