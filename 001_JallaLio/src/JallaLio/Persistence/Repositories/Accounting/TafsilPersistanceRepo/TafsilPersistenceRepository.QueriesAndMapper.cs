/*
 * Implements the Tafsil repository's read queries and the mapping between TafsilBusiness objects
 * and Tafsil database rows. Each query first gets a database context from GetContextAsync using
 * the transaction name. NextCodeInGroupAsync and GetAccountsAsync dispose that context themselves
 * when no transaction name is given. Lookups either reach a Tafsil through a related row's
 * TafsilGuid, or filter the Tafsil set by type, level, status and search text. The resulting rows
 * go to the base class's mapping helpers, which reach the nested mapper through the
 * MapFromDatabase, MapToDatabase and MapFromDatabaseNoneAsync properties.
 */
using JallaLio.Entities.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using System.Linq.Expressions;
using System.Threading;
using PacketParser;
using System.Collections.Concurrent;
using System.Linq;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, JallaLio.Entities.Accounting.Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// For Bank, Cheque, Employee and ProductGroup, the code is matched against that table's
        /// own id column, and the found row's TafsilGuid selects the Tafsil. Customer follows a
        /// longer chain, and any other type matches Tafsil.Code and HType directly. A missing row
        /// at any step returns null instead of throwing.
        /// </summary>
        public async Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType, long code, string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);
            Tafsil tafsil;
            if (hesabType == HesabType.Bank)
            {
                var bank = await _dbContext.Bank.FirstOrDefaultAsync(p => p.BankId == code);
                if (bank == null) return null;
                tafsil = await _dbContext.Tafsil.FindAsync(bank.TafsilGuid);
            }
            else if (hesabType == HesabType.Cheque)
            {
                var bank = await _dbContext.Cheque.FirstOrDefaultAsync(p => p.ChequeId == code);
                if (bank == null) return null;
                tafsil = await _dbContext.Tafsil.FindAsync(bank.TafsilGuid);
            }
            else if (hesabType == HesabType.Employee)
            {
                var employee = await _dbContext.Employee.FirstOrDefaultAsync(p => p.EmployeeId == code);
                if (employee == null) return null;
                tafsil = await _dbContext.Tafsil.FindAsync(employee.TafsilGuid);
            }
            else if (hesabType == HesabType.Customer)
            {
                // Customer goes customer, then organ (by CustomerOrganCode), then the organ's
                // Tafsil.
                var customer = await _dbContext.Customers.FirstOrDefaultAsync(p => p.CustomerId == code);
                if (customer == null) return null;
                var ent = await _dbContext.CustomrOrgan.FirstOrDefaultAsync(p => p.Code == customer.CustomerOrganCode);
                if(ent is null) return null;
                tafsil = await _dbContext.Tafsil.FindAsync(ent.TafsilGuid);
                if (tafsil == null) return null;

                // If a CustomrOrganHmo row pairs that Tafsil's Guid with the customer's HmoGuid,
                // its TafsilGuid replaces the result. If that second FindAsync finds nothing,
                // tafsil becomes null and the check below returns null.
                var hmo = await _dbContext.CustomrOrganHmo.FirstOrDefaultAsync(p => p.CustomerOrganGuid == tafsil.Guid && p.HmoGuid == customer.HmoGuid);
                if (hmo != null)
                    tafsil = await _dbContext.Tafsil.FindAsync(hmo.TafsilGuid);
            }
            else if(hesabType==HesabType.ProductGroup)
            {
                var bank = await _dbContext.GoodGroup.FirstOrDefaultAsync(p => p.GoodGroupId == code);
                if (bank == null) return null;
                tafsil = await _dbContext.Tafsil.FindAsync(bank.TafsilGuid);
            }
            else
            {
                // Types without a linked table are looked up by the Tafsil's own Code together
                // with HType.
                tafsil = await _dbContext.Tafsil.FirstOrDefaultAsync(p => p.Code == code && p.HType == hesabType);
            }
            if (tafsil == null) return null;
            return await MapFromDatabaseNoneAsync(()=>tafsil);
        }

        /// <summary>
        /// Sums Account over every Safe-type Tafsil. The bank variant below does the same for
        /// Bank-type rows.
        /// </summary>
        public async Task<decimal> GetSandoghsBalanceAsync(string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);

            var ddd = await _dbContext.Tafsil.Where(p => p.HType == HesabType.Safe)
                .SumAsync(p => p.Account);

            return ddd;
        }

        public async Task<decimal> GetBanksBalanceAsync(string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);

            var ddd = await _dbContext.Tafsil.Where(p => p.HType == HesabType.Bank)
                .SumAsync(p => p.Account);

            return ddd;
        }

        /// <summary>
        /// Returns the next free code in a tafsil level. Errors are reported through the returned
        /// object rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tafsilLevelGuid, string tranName)
        {
            var _dbContext = (Acc_ModelContext)await GetContextAsync(tranName);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ReturnParam = new ReturnedSaveFuncInfoWithValue<long>();

                try
                {
                    try
                    {
                        var tafsilLevel = await _dbContext.TafsilLevel.FindAsync(tafsilLevelGuid);
                        // Loads every existing code in the level. If tafsilLevelGuid matches no
                        // level, tafsilLevel is null here and the resulting exception is handled
                        // by the catch below.
                        var ddd = await _dbContext.Tafsil.Where(p => p.TafsilGroupGuid == tafsilLevel.Guid).OrderBy(p => p.Code).Select(q => q.Code).ToListAsync();

                        if (ddd.Count > 0)
                        {
                            // Example: existing codes 1, 2 and 5 with CodeMin 1 and CodeMax 10
                            // give max = 6. That is returned only when the SuggestNextCode setting
                            // is on and 6 lies inside the range; otherwise the scan below runs.
                            var max = ddd.Max() + 1;
                            if (LocalSettingBusiness.GetSetting(ContextGuid).Customers.SuggestNextCode && max >=tafsilLevel.CodeMin && max <= tafsilLevel.CodeMax)
                            {
                                ReturnParam.value = max;
                                return ReturnParam;
                            }
                        }

                        // Takes the first unused code, starting at CodeMin. With codes 1, 2 and 5
                        // this returns 3, and with no existing codes it returns CodeMin.
                        for (long i = tafsilLevel.CodeMin; i < tafsilLevel.CodeMax; i++)
                        {
                            if (ddd.Contains(i))
                                continue;
                            ReturnParam.value = i;
                            return ReturnParam;
                        }

                        // Reached when every code the loop visits is taken. An error is added and
                        // value is set to CodeMax.
                        ReturnParam.AddError(EnSystem.Acc,
                            $"رنج کدهای گروه تفصیلی({tafsilLevel.Name})({tafsilLevel.CodeMin}-{tafsilLevel.CodeMax}) پر شده است.");
                        ReturnParam.value = tafsilLevel.CodeMax;

                        return ReturnParam;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and attached to ReturnParam, so the caller sees
                        // it in the result instead of as a throw.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ReturnParam.AddReturnedValue(ex);
                    }
                }
                finally
                {
                    // With no transaction name the context belongs to this call, so it is disposed
                    // here on every path, including early returns.
                    if (string.IsNullOrEmpty(tranName))
                        await _dbContext.DisposeAsync();
                }

                return ReturnParam;
            }
        }

        /// <summary>
        /// Picks the filter from the level's HType. Most branches return an unmaterialized query,
        /// while the default branch returns a list ordered by Code.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllByTafsilLevelAsync(Guid tfGuid,string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);

            return await MapFromDatabaseListAsync(()=>
            {
                // Only the level's guid, name, type and minimum code are projected, and this
                // lookup runs synchronously inside the mapping lambda.
                var tf = _dbContext.TafsilLevel.Where(p => p.Guid == tfGuid).Select(p => new
                {
                    guid = p.Guid,
                    name = p.Name,
                    hType = p.HType,
                    taflisCode = p.CodeMin
                }).FirstOrDefault();

                // An unknown level guid, or an empty guid, yields an empty list.
                if (tf != null && tf.guid != Guid.Empty)
                {
                    switch (tf.hType)
                    {
                        case HesabType.Customer:
                            {
                                // The lower code bound is 0 unless the level's guid string or name
                                // begins with a fixed prefix, which raises it to 1 or 4. Only rows
                                // with a nonzero Account and a code above the bound are returned;
                                // with bound 4, codes 1 to 4 are always excluded.
                                long codeTafsilly = 0;
                                if (tf.guid.ToString().StartsWith("606aead3"))
                                    codeTafsilly = 1;
                                else if (tf.name.StartsWith("طرف مراجعه"))
                                    codeTafsilly = 4;

                                return _dbContext.Tafsil.Where(p =>
                                p.TafsilGroupGuid == tfGuid &&
                                p.Account != 0 &&
                                p.Code > codeTafsilly
                                );
                            }
                        case HesabType.Employee:
                            {
                                return _dbContext.Tafsil.Where(p => p.TafsilGroupGuid == tfGuid && p.Account != 0);
                            }
                        // Keeps rows that have a balance, or whose code is above 1. A code-1 row
                        // with zero Account is dropped.
                        case HesabType.Safe:
                            {
                                return _dbContext.Tafsil.Where(p => p.TafsilGroupGuid == tfGuid &&
                                (p.Account != 0 || p.Code > 1));
                            }
                        // Bank and the two loan types return every row of the level, whatever its
                        // balance.
                        case HesabType.Bank:
                            {
                                var lst = _dbContext.Tafsil.Where(p =>
                                    p.TafsilGroupGuid == tf.guid
                                    );
                                return lst;
                            }
                        case HesabType.SoghootVamMoshtari:
                            {
                                return _dbContext.Tafsil.Where(p =>
                                    p.TafsilGroupGuid == tfGuid
                                    );
                            }
                        case HesabType.SoghootVamForoosh:
                            {
                                return _dbContext.Tafsil.Where(p =>
                                    p.TafsilGroupGuid == tfGuid
                                    );
                            }
                        // Other types return all rows of the level, sorted by Code.
                        default:
                            return _dbContext.Tafsil.Where(p => p.TafsilGroupGuid == tfGuid
                            ).OrderBy(p => p.Code).ToList();
                    }
                }

                return new List<Tafsil>();
            });
            
        }

        /// <summary>
        /// Sums only positive Account values of tafsils that have a matching TafsilLevel.
        /// </summary>
        public async Task<decimal> TotalAccountAsync(HesabType type, string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);
            // For HesabType.Other, only levels whose Column2 equals "1" count. Every other value
            // of type sums the positive balances across all levels.
            if (type == HesabType.Other)
            {
                var dd = await _dbContext.Tafsil
                    .Join(_dbContext.TafsilLevel
    , t => t.TafsilGroupGuid
    , tl => tl.Guid
    , (t, tl) => new { Account = t.Account, Level = tl })
                    .Where(p => p.Account > 0 && p.Level.Column2 == "1")
                    .SumAsync(p => p.Account);
                    return dd;
            }
            else
            {
                var dd = await _dbContext.Tafsil
                    .Join(_dbContext.TafsilLevel
    , t => t.TafsilGroupGuid
    , tl => tl.Guid
    , (t, tl) => new { Account = t.Account, Level = tl })
                    .Where(p => p.Account > 0).SumAsync(p => p.Account);
                
                return dd;
            }
        }

        /// <summary>
        /// Builds one predicate starting from an always-true expression and ANDs in each filter. A
        /// null type, level list or status, or a blank search, leaves that filter out.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllAsync(string search,CancellationToken token,HesabType? type, IEnumerable<Guid> tafsilLevelGuids, bool? status,string tranName)
        {
            var _dbContext = await GetContextAsync(tranName);
            long str1 = -1;
            long str2 = -1;
            string str3 = "";
            var expression = LinqExtensions.TrueExpression<Entities.Accounting.Tafsil>();
            if (type != null)
            {
                HesabType typ = (HesabType)type;
                expression = expression.And(p => p.HType == typ);
            }
            if (tafsilLevelGuids != null)
            {
                Guid[] tafsilLevelGuids1 = tafsilLevelGuids.ToArray();
                expression = expression.And(p => tafsilLevelGuids1.Contains(p.TafsilGroupGuid));
            }

            if (status != null)
            {
                var kj = (bool)status;
                expression = expression.And(p => p.Status == kj);
            }

            if (!string.IsNullOrWhiteSpace(search))
            {
                // The search text is normalized with ReplaceArabiToPersian before it is used for
                // both the name match and the number parse.
                str3 = search.ReplaceArabiToPersian();
                // Matches the normalized text anywhere in Name through a SQL LIKE pattern. For
                // example, "12" matches names containing "12".
                Expression<Func<Entities.Accounting.Tafsil, bool>> searchExpression = p => EF.Functions.Like(p.Name, $"%{str3}%");
                if (long.TryParse(str3, out str1))
                {
                    str2 = str1;
                    // Or joins only the name match, so a number search also returns a record whose
                    // code equals it, as long as it passes the type, level and status filters.
                    searchExpression = searchExpression.Or(p => p.Code == str2);
                }
                expression = expression.And(searchExpression);
            }

            // The combined predicate is applied in the database query, and the rows are mapped by
            // the base helper.
            return await MapFromDatabaseListAsync(() => _dbContext.Tafsil.Where(expression));
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls are no-ops because of the IsDisposed flag. Mapper is cleared before the
        /// base dispose, and any exception is logged rather than propagated.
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
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns every Tafsil's balance keyed by its Guid, read in one pass over the table.
        /// </summary>
        public async Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(string tranName)
        {
            var accounts = new ConcurrentDictionary<Guid, decimal>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var _dbContext = await GetContextAsync( tranName);
                try
                {
                    await _dbContext.Tafsil.ForEachAsync(p =>
                    {
                        // TryAdd ignores a Guid that is already present, keeping the first balance
                        // seen.
                        accounts.TryAdd(p.Guid, p.Account);
                    });
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await _dbContext.DisposeAsync();
                }

                return accounts;
            }
        }
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            IEnumerable<TafsilBusiness> lstHesabsListTafsil,
            short tryCount, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// All three mapping properties return the same Mapper instance, so the one nested class
        /// serves both directions.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.Tafsil, TafsilBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TafsilBusiness, Entities.Accounting.Tafsil> MapToDatabase => Mapper;
        public override IItemMapper<Entities.Accounting.Tafsil, TafsilBusiness> MapFromDatabaseNoneAsync => Mapper;

        #region Mapper

        /// <summary>
        /// One object converts business objects to entities and entities back to business objects,
        /// for single items and for lists.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilBusiness, Entities.Accounting.Tafsil>,
            IItemAsyncMapper<Entities.Accounting.Tafsil, TafsilBusiness>,
            IItemMapper<Entities.Accounting.Tafsil, TafsilBusiness>
        {
            /// <summary>
            /// A null source returns null. A null destination gets a new entity; otherwise the
            /// given entity is overwritten field by field.
            /// </summary>
            public async Task<Entities.Accounting.Tafsil> MapAsync(string contextGuid, TafsilBusiness source, Entities.Accounting.Tafsil destination = null, string tranName = "")
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new Entities.Accounting.Tafsil();

                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.SerializedData = source.SerializedData;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // ToArray gives the entity its own array of GardeshHesab items, and a null
                    // source list stays null.
                    destination.GardeshHesab = source.GardeshHesab?.ToArray();
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the caller receives the
                    // destination as filled up to the failing assignment.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<TafsilBusiness> MapAsync(string contextGuid, Entities.Accounting.Tafsil source, TafsilBusiness destination = null, string tranName = "")
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            public TafsilBusiness Map(string contextGuid, Entities.Accounting.Tafsil source, TafsilBusiness destination = null, string tranName = "")
            {
                throw new NotImplementedException("این کد نباید فراخوانی شود.");
            }

            /// <summary>
            /// List mapping is delegated to the MapListAsync extension, passing this mapper so each
            /// item goes through the single-item MapAsync overloads.
            /// </summary>
            public Task<List<Entities.Accounting.Tafsil>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<Entities.Accounting.Tafsil> destination = null, string tranName = "")
            {
                return source.MapListAsync(contextGuid, this, destination,tranName);
            }

            public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Tafsil> source, List<TafsilBusiness> destination = null, string tranName = "")
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

        }
        #endregion
    }
}
