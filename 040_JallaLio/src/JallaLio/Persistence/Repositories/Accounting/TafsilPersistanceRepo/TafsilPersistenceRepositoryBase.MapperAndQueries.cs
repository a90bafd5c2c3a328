/*
 * Stores and queries Tafsil records, converting between TafsilBusiness objects and Tafsil database
 * entities through the nested mapper. Each query method gets its database context from dbContext
 * by transaction name. When tranName is empty, some methods dispose the context themselves. Others
 * refuse an empty tranName and leave the context to whoever owns that transaction. Lookups by type
 * and code read a list kept in ClsCache and fill it from the repository on a miss. The three
 * mapping properties all hand out the one Mapper value, which Dispose sets to null.
 */
using JallaLio.Common;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Core.Infrastructure.Logging.Tools;
using EntityCache.Core.MemoryChecker;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Workflow.Cartable;
using EntityCache.Entities.Message;
using EntityCache.Enums.BussinessEnum;
using EntityCache.Interface;
using EntityCache.Repository;
using EntityCache.Repository.Accounting;
using ExtensionMethod;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Commons;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Extensions.Helper;
using PacketParser.Settings.Accounting;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PersianExtension = PacketParser.PersianExtensions.Extension;


namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal abstract partial class TafsilPersistenceRepositoryBase :
        PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        #region Mapper
        /// <summary>
        /// A Guid paired with a decimal amount.
        /// </summary>
        class clsAccount
        {
            public Guid Guid { get; set; }
            public decimal Account { get; set; }
        }

        /// <summary>
        /// Copies fields from TafsilBusiness to Tafsil, and turns lists in either direction into
        /// per-item calls through MapperUtilities with this instance as the item mapper.
        /// </summary>
        class mapper : IItemAsyncMapper<TafsilBusiness, Tafsil>,
            IItemAsyncMapper<Tafsil, TafsilBusiness>,
            IItemMapper<Tafsil, TafsilBusiness>
        {
            public Task<Tafsil> MapAsync(string contextGuid, TafsilBusiness source, Tafsil destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result even when a destination was passed in, so
                    // callers must not assume the destination they supplied is returned.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten in place, which lets a tracked entity
                    // be refreshed without creating a new object.
                    if (destination == null)
                        destination = new Tafsil();

                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    // A null Description is stored as an empty string; the reverse projections in
                    // GetAllAsync copy Description unchanged.
                    destination.Description = source.Description??"";
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.SerializedData = source.SerializedData;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.SumAghsat = source.SumAghsat;
                    destination.Version = source.Version;
                    destination.IsSpecial = source.IsSpecial;

                }
                catch (Exception e)
                {
                    // Mapping errors are logged and then rethrown, so list mapping stops at the
                    // first failing item.
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Wraps the synchronous Map result in a completed task, so it behaves exactly as Map
            /// does.
            /// </summary>
            public Task<TafsilBusiness> MapAsync(string contextGuid, Tafsil source, TafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            public TafsilBusiness Map(string contextGuid, Tafsil source, TafsilBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                throw new NotImplementedException("این کد نباید فراخوانی شود.");
            }

            /// <summary>
            /// The token is not passed on to MapperUtilities, so cancellation is not seen during
            /// list mapping.
            /// </summary>
            public Task<List<Tafsil>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<Tafsil> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<Tafsil> source, List<TafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

        }
         #endregion

        /// <summary>
        /// Subtracts price from the row's SumAghsat and announces the new total through the cache's
        /// event aggregator. Example: SumAghsat 1000 and price 250 leave 750, and 750 is sent with
        /// the guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(Guid guid, decimal price, short tryCount, CancellationToken token, string tranName)
        {
            var feedback = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            // This check is outside the try, so an empty tranName reaches the caller as an
            // exception rather than inside feedback.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            try
            {
                var con = await dbContext.GetContextAsync(tranName);
                var context = (Acc_ModelContext)con;
                // FindAsync returns an entity the context already tracks before it queries the
                // database, so earlier unsaved changes in the same transaction are included.
                var tafs = await context.Tafsil.FindAsync(guid);
                if (tafs != null)
                {
                    tafs.SumAghsat -= price;
                    // The change is only marked on the shared transaction context; this method
                    // issues no save.
                    context.Update(tafs);
                }

                // The event is raised only when the row exists; for an unknown guid the method
                // returns an empty feedback with no error.
                if (tafs != null)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.CusCompact.RaiseSumAghsatChanged(this, tafs.SumAghsat, guid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Failures are recorded in feedback and not thrown, so callers must inspect the
                // returned info.
                feedback.AddReturnedValue(e);
            }
            return feedback;
        }

        /// <summary>
        /// Finds the record whose HType and Code both match, or returns null when none does.
        /// </summary>
        public async Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType, long code, CancellationToken token, string tranName)
        {
            try
            {
                // The cache key is the numeric value of hesabType under the General category, so
                // each type has its own cache slot.
                var tafsils = ClsCache.GetItems<TafsilBusiness>(ContextGuid, CacheCategory.General, name: ((long)hesabType).ToString());
                if (tafsils == null)
                {
                    // On a miss, the full item list is loaded and stored under this type's key;
                    // filtering by type happens only in the FirstOrDefault below.
                    tafsils = await _tafsilRepository._cachedAllItems(null, token);
                    ClsCache.AddMasterfiles(ContextGuid, tafsils, name: ((long)hesabType).ToString(), category: CacheCategory.General);
                }

                TafsilBusiness temp = tafsils.FirstOrDefault(q => q.HType == hesabType && q.Code == code);
                return temp;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the lowest code in the level's half-open range [CodeMin, CodeMax) that no Tafsil
        /// row uses. Example: CodeMin 100, CodeMax 105 and existing codes 100, 101 and 103 give
        /// 102.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tafsilLevelGuid, CancellationToken token, string tranName)
        {
            // line records how far the method got, and the error log reports it. A missing level
            // throws at the loop after line is set to 3.
            int line = 0;
            // Getting the context is outside both try blocks, so a failure here reaches the caller
            // directly.
            var con = await dbContext.GetContextAsync(tranName);
            var context = (Acc_ModelContext)con;
            line = 1;
            using var monitor = new JaegerMonitor();
            try
            {
                var res = new ReturnedSaveFuncInfoWithValue<long>();
                try
                {
                    var tafsilLevel = await context.TafsilLevel.FindAsync(tafsilLevelGuid);
                    line = 2;

                    // Codes are gathered from all Tafsil rows, not just this level's group, so a
                    // code used anywhere counts as taken.
                    var tafsilCodes = await context.Tafsil
                        .Select(q => q.Code)
                        .ToListAsync(token);

                    line = 3;

                    // CodeMax itself is never tried, because the loop stops before it.
                    for (long tafsilCode = tafsilLevel.CodeMin; tafsilCode < tafsilLevel.CodeMax; tafsilCode++)
                    {
                        if (!tafsilCodes.Contains(tafsilCode))
                        {
                            res.value = tafsilCode;
                            return res;
                        }

                    }

                    line = 4;

                    // When every code in the range is taken, an error is added but CodeMax is
                    // still returned as the value, so callers must check the errors before using
                    // it.
                    res.AddError(EnSystem.cnAndroidSms, $"رنج کدهای گروه تفصیلی({tafsilLevel.Name})" +
                        $"({tafsilLevel.CodeMin}-{tafsilLevel.CodeMax}) پر شده است.");

                    line = 5;

                    res.value = tafsilLevel.CodeMax;
                    line = 6;
                    return res;
                }

                catch (Exception e)
                {
                    // The exception is logged and stored in res and not rethrown, so the method
                    // still returns res.
                    WebErrorLog.ErrorLogInstance.StartLog(e, $" The Error Line Is :{line}");
                    res.AddReturnedValue(e);
                }
                finally
                {
                    // The context is disposed only when this call created it for an empty
                    // transaction name.
                    if (string.IsNullOrEmpty(tranName) && context != null) await context.DisposeAsync();
                }
                return res;
            }
            finally
            {

            }

        }

        public async Task<decimal> TotalAccountAsync(HesabType type, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            return 0;
        }

        /// <summary>
        /// Builds the result dictionary and disposes the context when no transaction name was
        /// given.
        /// </summary>
        public async Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(CancellationToken token, string tranName)
        {
            var ret = new ConcurrentDictionary<Guid, decimal>();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();

            try
            {
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
            return ret;
        }

        #region SaveFuncTafsilTemp


        /// <summary>
        /// Every call to this overload is rejected with an ArgumentException. Saving a range works
        /// only through the overload without tryCount.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo>SaveRangeAsync(IEnumerable<TafsilBusiness> lstHesabsListTafsil, short tryCount, CancellationToken token, string tranName)
        {
            throw new ArgumentException("SaveRangeAsync - please fill parameter updateAccount!");
        }

        #endregion
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeated calls do nothing after the first, because IsDisposed is set before any cleanup.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // After this the three mapping properties return null, so no mapping is possible
                // once disposed.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // Errors during disposal are logged and swallowed, so Dispose never throws.
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Returns the first record that the name filter matches, or null when nothing matches.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            try
            {
                // The name is passed both as an argument and through TafsilFilter.GetNameFilter,
                // and the other repository's GetAllAsync is what applies them.
                var cat = await _tafsilRepository.GetAllAsync(EnSystem.cntAccounting, null, name, TafsilFilter.GetNameFilter(name), token: token, tranName: tranName);

                if (cat == null || !cat.Any())
                    return null;

                return cat.First();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Chooses a query by filter.HesabKind, treating a null filter as Moeen, and materializes
        /// the rows as TafsilBusiness objects.
        /// </summary>
        public virtual async Task<IEnumerable<TafsilBusiness>> GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
        {
            var con = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)con;
            using var monitor = new JaegerMonitor();
            try
            {
                IEnumerable<TafsilBusiness> temp = null;
                // accGlobalSetting is read here; the demo check below uses the static IsDemo flag.
                AccGlobalSettings accGlobalSetting = AccGlobalSettings.Instance;

                switch (filter?.HesabKind ?? HesabKind.Moeen)
                {
                    case HesabKind.Moeen:
                        {
                            IQueryable<TafsilBusinessWithEmptyConstructor> query;
                            // In demo mode every Tafsil row is returned. Otherwise only rows whose
                            // group appears in MoeinTafsilGroupRelations are returned.
                            if (AccGlobalSettings.IsDemo)
                            {
                                query = context.Tafsil
                                    .Select(a =>
                                        new TafsilBusinessWithEmptyConstructor
                                        {
                                            Guid = a.Guid,
                                            Name = a.Name,
                                            Code = a.Code,
                                            Status = a.Status,
                                            Description = a.Description,
                                            System = a.System,
                                            TafsilGroupGuid = a.TafsilGroupGuid,
                                            HType = a.HType,
                                            DateM = a.DateM,
                                            Modified = a.Modified,
                                            SerializedData = a.SerializedData,
                                            ServerStatus = a.ServerStatus,
                                            DeliveryId = a.DeliveryId,
                                            DeliveryMessage = a.DeliveryMessage,
                                            DeliveryShortMessage = a.DeliveryShortMessage,
                                            HostRefrenced = a.HostRefrenced,
                                            DeliveryDate = a.DeliveryDate,
                                            SumAghsat = a.SumAghsat,
                                            Version = a.Version,
                                            IsSpecial = a.IsSpecial
                                        });
                            }
                            else
                            {
                                // This cross join with a where clause works as an inner join. A
                                // Tafsil row is repeated once per relation row sharing its group,
                                // and rows whose group has no relation are left out.
                                query = from t in context.Tafsil
                                        from mt in context.MoeinTafsilGroupRelations
                                        where t.TafsilGroupGuid == mt.TafsilGroupGuid
                                        select new TafsilBusinessWithEmptyConstructor
                                        {
                                            Guid = t.Guid,
                                            Name = t.Name,
                                            Code = t.Code,
                                            Status = t.Status,
                                            Description = t.Description,
                                            System = t.System,
                                            TafsilGroupGuid = t.TafsilGroupGuid,
                                            HType = t.HType,
                                            DateM = t.DateM,
                                            Modified = t.Modified,
                                            SerializedData = t.SerializedData,
                                            ServerStatus = t.ServerStatus,
                                            DeliveryId = t.DeliveryId,
                                            DeliveryMessage = t.DeliveryMessage,
                                            DeliveryShortMessage = t.DeliveryShortMessage,
                                            HostRefrenced = t.HostRefrenced,
                                            DeliveryDate = t.DeliveryDate,
                                            SumAghsat = t.SumAghsat,
                                            Version = t.Version,
                                            IsSpecial = t.IsSpecial
                                        };
                            }

                            var rows = await query.ToListAsync(token).ConfigureAwait(false);
                            temp = rows;
                        }
                        break;
                    case HesabKind.Tafsil:
                        // The Tafsil kind always uses the joined query, whatever the demo setting,
                        // so its rows follow the same repeat and exclusion rules as non-demo
                        // Moeen.
                        var query1 = from t in context.Tafsil
                                     from mt in context.MoeinTafsilGroupRelations
                                     where t.TafsilGroupGuid == mt.TafsilGroupGuid
                                     select new TafsilBusinessWithEmptyConstructor
                                     {
                                         Guid = t.Guid,
                                         Name = t.Name,
                                         Code = t.Code,
                                         Status = t.Status,
                                         Description = t.Description,
                                         System = t.System,
                                         TafsilGroupGuid = t.TafsilGroupGuid,
                                         HType = t.HType,
                                         DateM = t.DateM,
                                         Modified = t.Modified,
                                         SerializedData = t.SerializedData,
                                         ServerStatus = t.ServerStatus,
                                         DeliveryId = t.DeliveryId,
                                         DeliveryMessage = t.DeliveryMessage,
                                         DeliveryShortMessage = t.DeliveryShortMessage,
                                         HostRefrenced = t.HostRefrenced,
                                         DeliveryDate = t.DeliveryDate,
                                         SumAghsat = t.SumAghsat,
                                         Version = t.Version,
                                         IsSpecial = t.IsSpecial
                                     };

                        var rows1 = await query1.ToListAsync(token).ConfigureAwait(false);
                        temp = rows1;
                        break;

                    case HesabKind.Users:
                        {
                            // The Users kind gives an empty list without querying; any HesabKind
                            // value without a case leaves temp null, which is returned as null.
                            temp = new List<TafsilBusiness>();
                        }
                        break;
                }

                return temp;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, $" The Error Guid: {ContextGuid}");
                throw;
            }
            finally
            {
                // The context is disposed only when tranName is empty.
                if (string.IsNullOrEmpty(tranName) && context != null) await context.DisposeAsync();
            }
        }

        #region SaveFuncTafsil

        /// <summary>
        /// Maps the business objects to entities and adds or updates each one by Guid on the
        /// transaction's context, collecting every result in the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> list, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = new ReturnedSaveFuncInfo();

                // This check is inside the outer try but before the inner catch, so the
                // ArgumentNullException reaches the caller.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException("tranName");

                var con = await dbContext.GetContextAsync(tranName);
                var context = (JallaLio.Model.Acc_ModelContext)con;
                try
                {
                    // A null or empty list returns an empty result without mapping or touching the
                    // context.
                    if (list == null || !list.Any()) return ret;
                    foreach (var tafContent in await MapToDatabase.MapListAsync(ContextGuid, list, null, tranName, token))
                    {
                        // Cancellation is checked before each item, so items handled before it
                        // stay applied to the context.
                        token.ThrowIfCancellationRequested();
                        ret.AddReturnedValue(await context.AddOrUpdateAsync(tafContent, tafContent.Guid));
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // Any other failure ends the loop; the error is added to ret alongside the
                    // results of items already saved.
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
            finally
            {

            }
        }

        #endregion

        /// <summary>
        /// Returns the Guids from lst that exist as Tafsil rows, in the order the query returns
        /// them.
        /// </summary>
        public async Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token, string tranName)
        {
            var con = await dbContext.GetContextAsync(tranName);
            var context = (Acc_ModelContext)con;
            try
            {
                // An empty or null input returns null, not an empty list, and so does an input
                // where no Guid matches.
                if (lst == null || !lst.Any()) return null;

                // Contains on the list is translated by EF Core into a SQL IN over the given
                // Guids.
                var tafs = await context.Tafsil.Where(q => lst.Contains(q.Guid)).ToListAsync(token);

                if (tafs == null || !tafs.Any()) return null;

                return tafs.Select(q => q.Guid).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // The context was obtained before the empty-input check, so this disposal also
                // runs on the early return.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }

        /// <summary>
        /// All three mapping directions return the same Mapper value.
        /// </summary>
        public override IItemAsyncMapper<Tafsil, TafsilBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TafsilBusiness, Tafsil> MapToDatabase => Mapper;
        public override IItemMapper<Tafsil, TafsilBusiness> MapFromDatabaseNoneAsync => Mapper;

        /// <summary>
        /// Gives TafsilBusiness a parameterless constructor so the LINQ projections in GetAllAsync
        /// can build it with object initializers. The base constructor gets a fixed argument.
        /// </summary>
        internal class TafsilBusinessWithEmptyConstructor : TafsilBusiness
        {
            public TafsilBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }

        }
    }
}
