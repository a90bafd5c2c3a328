using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, JallaLio.Entities.Accounting.Tafsil>, ITafsilRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.Tafsil, TafsilBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<TafsilBusiness, JallaLio.Entities.Accounting.Tafsil> MapToDatabase => Mapper;

        public TafsilPersistenceRepositoryBase(ContextHolder db) :
            base(db)
        {
        }
        #region RepoProcedure
        /// <summary>
        /// The hesabtype argument is not used, and the lookup is by guid only.
        /// </summary>
        public virtual async Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, CancellationToken token, string tranName)
        {
            return await base.GetAsync(hesabGuid, token, tranName);
        }
        public override async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("UpdateServerStatusAsync");
            var ret = new ReturnedSaveFuncInfo();
            BaseModelContext context = null;
            try
            {
                // The ServerStatus<>{0} condition skips rows already in the requested status, so
                // their modified time is not bumped again. Values are passed as parameters {0} and
                // {1}, not spliced into the SQL text.
                context = await dbContext.GetContextAsync(tranName);
                await context
                    .Database.ExecuteSqlRawAsync
                     ($"Update Acc_Tafsil    Set ServerStatus = {{0}}    ,modified=getdate()    Where Guid={{1}} And    ServerStatus<>{{0}}", new List<object>() { (short)status ,guid },token);
            }
            catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
            catch (Exception ext) { WebErrorLog.Instance.StartLog(ext); ret.AddReturnedValue(ext); }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && context != null) await context.DisposeAsync();
            }
            return ret;
        }

        public override async Task<TafsilBusiness> GetAsync(Guid hesabGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                TafsilBusiness ret = null;

                JallaLio.Entities.Accounting.Tafsil hesabTafsil = null;


                // No cancellation token is passed to this query, unlike the lookup by code.
                hesabTafsil = await context.Tafsil.FirstOrDefaultAsync(p => p.Guid == hesabGuid);


                if (hesabTafsil != null)
                {
                    ret = await MapFromDatabase.MapAsync(ContextGuid, hesabTafsil, null, tranName, token);
                    return ret;
                }
                else
                    throw new Exception("Does Not Exists");
            }
            catch (Exception e) { throw e; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Detail-account rows cannot be removed through this repository. Both removal paths always
        /// throw.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }
#if false // repeats GetAsync(long, token, tranName) of TafsilPersistenceRepositoryBase.GetByCodeAndName.cs (the fuller copy, built)
        public virtual async Task<TafsilBusiness> GetAsync(Int64 tafsilCode, CancellationToken token, string tranName)
        {
            TafsilBusiness ret = null;
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                var tafsil = await context.Tafsil.FirstOrDefaultAsync(p => p.Code == tafsilCode, token);
                if (tafsil != null)
                {
                    ret = await MapFromDatabase.MapAsync(ContextGuid, tafsil, null, tranName, token);
                }
                else
                    throw new Exception("Does Not Exists");


            }
            catch (Exception ex) { throw ex; }

            return ret;
        }
#endif

        public Task<string> NextTafsilSayerAsync(Guid ParentGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Every save must state updateAccount explicitly, so this overload always throws.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, CancellationToken token, string tranName)
        {
            throw new ArgumentException("SaveAsync - please fill parameter updateAccount!");
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, bool updateAccount, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                var newTafsil = await MapToDatabase.MapAsync(ContextGuid, tafsil, null, tranName, token);
                

                // FindAsync checks tracked entities before querying, so a row already loaded in
                // this transaction is updated rather than added twice.
                JallaLio.Entities.Accounting.Tafsil dbTafsil = await context.Tafsil.FindAsync(tafsil.Guid);
                if (dbTafsil == null)
                {
                    dbTafsil = newTafsil;
                    dbTafsil.Modified = DateTime.Now;
                    await context.AddAsync(newTafsil);
                }
                else
                {


                    ((EntityEntry<JallaLio.Entities.Accounting.Tafsil>)context.Entry(dbTafsil)).CurrentValues.SetValues(newTafsil);
                    dbTafsil.Modified = DateTime.Now;
                    context.Update(dbTafsil);

                }
                // Nothing is written until the transaction that owns tranName saves its context.
                // This method only stages the add or the update.
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> lstHesabsListTafsil, bool updateAccount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                // A null or empty list is a no-op and returns an empty result.
                if (lstHesabsListTafsil != null && lstHesabsListTafsil.Any())
                {
                    // Items are saved one at a time on the same context. If one throws, the
                    // remaining items are skipped and the exception is recorded in ret.
                    foreach (TafsilBusiness tafsilItem in lstHesabsListTafsil)
                        ret.AddReturnedValue(await SaveAsync(tafsilItem, updateAccount, token, tranName));
                }
            }
            catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
            return ret;
        }
        public virtual Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal accountChange, CancellationToken token, string tranName)
        {
            throw new Exception("UpdateAccountAsync");
        }


        public async Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(Guid guid, decimal price, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("UpdateSumAghsatAsync");
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName)); ;

                var tafsilDB = await context.Tafsil.FindAsync(guid);
                // An unknown guid is silently ignored and still returns a result with no error.
                if (tafsilDB != null)
                {
                    // The price is subtracted from SumAghsat. For example, 500 minus 120 leaves
                    // 380, and a negative price increases the total.
                    tafsilDB.SumAghsat = tafsilDB.SumAghsat - price;
                    // Changing the instalment total puts the row back to Normal status.
                    tafsilDB.ServerStatus = ServerStatusForClient.Normal;
                    tafsilDB.Modified = DateTime.Now;
                    context.Update(tafsilDB);
                }

            }
            catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }

            return ret;

        }
        
        public async Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType, Int64 code , CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                // The account is found by its type and code pair in Tafsil.
                JallaLio.Entities.Accounting.Tafsil tafsil = await context.Tafsil.FirstOrDefaultAsync(p => p.HType == hesabType &&
                        p.Code == code, token);

                if (tafsil != null)
                {
                   
                    var tafsilb = await MapFromDatabase.MapAsync(ContextGuid, tafsil, null, tranName, token);
                
                    return tafsilb;
                }
                else
                    throw new Exception("Does Not Exists");


            }
            catch (Exception e) { throw e; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<Int64>> NextCodeInGroupAsync(Guid tafsilLevelGuid, EnSuggestionType suggestionMode, CancellationToken token, string tranName)
        {
            // The line marker is written into the error log to show how far the method got before
            // failing.
            int line = 0;
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            line = 1;
            using var monitor = new JaegerMonitor("NextCodeInGroupAsync");
            ReturnedSaveFuncInfoWithValue<Int64> res = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {

                // An empty level guid yields 0 with no error and no database lookup.
                if (tafsilLevelGuid == Guid.Empty)
                {
                    res.value = 0;
                    return res;
                }
                // The level row is not checked for null. An unknown guid fails at the first
                // CodeMin access and is logged with the current line marker.
                var tafsilLevel = await context.TafsilLevel.FindAsync(tafsilLevelGuid);
                if (suggestionMode == EnSuggestionType.FillGaps)
                {
                    // Codes are loaded from every Tafsil row, not only this group's, so a code
                    // used in any group counts as taken.
                    var cmd = await context.Tafsil.Select(q => q.Code).ToListAsync(token);
                    
                    // The upper bound is exclusive, so CodeMax itself is never offered by this
                    // loop. If the loop finds nothing, CodeMax is still returned, together with an
                    // error saying the range is full.
                    for (long i = tafsilLevel.CodeMin; i < tafsilLevel.CodeMax; i++)
                    {
                        if (!cmd.Contains(i))
                        {
                            res.value = i;
                            return res;
                        }
                    }
                    line = 4;
                    res.AddError(EnSystem.Accounting, PacketParser.Utilities.GetTranslate("رنج کدهای گروه تفصیلی") +
                        string.Format("({0})({1}-{2})",tafsilLevel.Name, tafsilLevel.CodeMin, tafsilLevel.CodeMax)
                    + PacketParser.Utilities.GetTranslate("پر شده است."));
                    line = 5;
                    res.value = tafsilLevel.CodeMax;
                    line = 6;
                    return res;
                }
                else if (suggestionMode == EnSuggestionType.NextBiggest)
                {
                    var ConTafsil = await context.Tafsil.Where(p => p.TafsilGroupGuid == tafsilLevelGuid)
                    .OrderByDescending(x => x.Code)
                    .Take(1)
                    .FirstOrDefaultAsync(token);
                    // With no code yet in the group, the start value is CodeMin - 1, so the
                    // increment yields CodeMin. For example, CodeMin 1000 with no rows suggests
                    // 1000, and a highest code of 1041 suggests 1042.
                    Int64 con = ConTafsil?.Code ?? tafsilLevel.CodeMin - 1;
                    con++;
                    // Only the highest code is considered here, so gaps below it are not reused.
                    // Once the next code passes CodeMax, the search falls back to FillGaps,
                    // which scans the range for the first unused code.
                    if (con > tafsilLevel.CodeMax)
                    {
                        return await NextCodeInGroupAsync(tafsilLevelGuid, EnSuggestionType.FillGaps, token, tranName);
                    }
                    res.value = con;
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $" The Error Line Is :{line}");
                throw;
            }
            finally
            {
                // A context obtained without a transaction name is disposed here. Contexts tied to
                // a transaction stay open for the caller.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return res;
        }


        #endregion
        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls return early, so the base class is disposed only once.
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ext)
            {
                WebErrorLog.Instance.StartLog(ext);
            }
        }

        public async Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(CancellationToken token, string tranName)
        {
            var ret = new ConcurrentDictionary<Guid, decimal>();
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

            using var monitor = new JaegerMonitor("GetAccountsAsync");
            try
            {
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }

    }
}
