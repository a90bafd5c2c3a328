/*
 * Wraps a detail-account record (TafsilBusiness) as a cash-box entity. Most properties read and
 * write straight through to the wrapped Tafsil, and extra settings live in a SandoghData object
 * stored as JSON in Tafsil.SerializedData. Static loaders fetch tafsil records from the cache
 * repository or from TafsilBusiness.GetAllAsync and pass each one through GetFactoryAsync, which
 * also fills Account with a balance summed under the CLSMoein7 coding. SaveAsync writes
 * SandoghData back to JSON, validates the record and saves the Tafsil inside a transaction; it
 * opens that transaction itself when no name is given. SaveFromTafsil runs that save for a batch
 * under one shared transaction, and both save paths guard on the same static semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using JetBrains.Annotations;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.SerializeData;
using PacketParser.Exceptions;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Holds no stored state of its own except the cached SandoghData and the Account balance;
    /// everything else lives in Tafsil, so replacing Tafsil replaces the entity.
    /// </summary>
    public class SandoghBusiness : Serializable<SandoghBusiness>,ISandogh, IHasGuid,IHasModified,IHasStatus,IHasJustGuid,IHasContext
    {
        /// <summary>
        /// Static and single-slot, so it is shared by every instance and by both SaveAsync and
        /// SaveFromTafsil. SaveFromTafsil passes false for awaitOnSemaphore to the nested SaveAsync
        /// calls it makes while holding this guard.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private SandoghData _sandoghData;
        /// <summary>
        /// The initial count is 1, so only one GetAllAsync call proceeds at a time; the maximum of
        /// 10 only bounds how far Release may raise the count.
        /// </summary>
        private static SemaphoreSlim _getAllSemaphore = new SemaphoreSlim(1, 10);

        [NotNull]
        public TafsilBusiness Tafsil { get; private set; }

        public PacketParser.Entities.SerializeData.SandoghData SandoghData
        {
            get
            {
                // Parsed once from Tafsil.SerializedData and cached, so later edits to the
                // returned object persist until SaveAsync serializes it back. The cache is never
                // reset when Tafsil changes, which is why the factories assign Tafsil before
                // anything reads this property.
                var ret = _sandoghData;

                if (ret == null) 
                    return _sandoghData =
                        Json.FromJson<SandoghData>(Tafsil?.SerializedData) ?? new SandoghData();

                return ret;
            }
        }

        #region ISandogh
        /// <summary>
        /// These pass-through properties have no backing field; Tafsil is non-null after
        /// construction because the constructor creates one and the factories only assign checked,
        /// non-null values.
        /// </summary>
        public long Code
        {
            get => Tafsil.Code;
            set => Tafsil.Code = value;
        }

        public ServerStatusForClient ServerStatus
        {
            get => Tafsil.ServerStatus;
            set => Tafsil.ServerStatus = value;
        }

        public Guid Guid
        {
            get => Tafsil.Guid;
            set => Tafsil.Guid = value;
        }
        
        public DateTime Modified
        {
            get => Tafsil.Modified;
            set => Tafsil.Modified = value;
        }

        public string Name
        {
            get => Tafsil.Name;
            set => Tafsil.Name = value;
        }

        public string Description
        {
            get => Tafsil.Description;
            set => Tafsil.Description = value;
        }

        /// <summary>
        /// Set only by GetFactoryAsync and stays 0 for records with an empty Guid; SaveAsync does
        /// not refresh it.
        /// </summary>
        public decimal Account { get; private set; }

        [Obsolete("Use NegativeAmount")]
        public bool Manfi
        {
            // Kept for older data; NegativeAmount falls back to the SandoghManfi flag when its own
            // value is unset.
            get => SandoghData?.SandoghManfi == true;
            set => SandoghData.SandoghManfi = value;
        }

        public ReturnedState NegativeAmount
        {
            get
            {
                if (SandoghData == null)
                {
                    return ReturnedState.Invalid;
                }
                
                // With no explicit NegativeAmount stored, SandoghManfi == false maps to Deny and
                // any other value maps to Invalid. For example, older JSON with only SandoghManfi
                // = false reads as Deny.
                if (!SandoghData.NegativeAmount.HasValue)
                {
                    return SandoghData.SandoghManfi == false ? ReturnedState.Deny : ReturnedState.Invalid;

                }

                return SandoghData.NegativeAmount.Value;
            }
            set => SandoghData.NegativeAmount = value;
        }

        public bool Status {
            get => Tafsil.Status;
            set => Tafsil.Status = value;
        }

        public EntityChangeSt EntityChangeSt => Tafsil.ChangeStatus;

        public Guid TafsilGroupGuid
        {
            get => Tafsil.TafsilGroupGuid;
            set => Tafsil.TafsilGroupGuid = value;
        }

        #endregion

        public string ContextGuid
        {
            get => Tafsil.ContextGuid;
            // Unlike the getter, the setter tolerates a null Tafsil.
            set
            {
                if (Tafsil != null)
                    Tafsil.ContextGuid = value;
            }
        }

        #region Construct

        public SandoghBusiness([NotNull] string contextGuid)
        {
            // Builds a blank Tafsil; the factories replace it through the private setter with a
            // loaded or prepared record.
            Tafsil = new TafsilBusiness(contextGuid);
            ContextGuid = contextGuid;
        }

        #endregion

        /// <summary>
        /// The balance is queried only when the record already has a Guid, so a record with an
        /// empty Guid gets Account = 0 without a database call. Any failure is logged and rethrown
        /// to the caller.
        /// </summary>
        public static async Task<SandoghBusiness> GetFactoryAsync([NotNull] TafsilBusiness tafsil,
            CancellationToken token = default, string tranName = "")
        {
            if (tafsil == null) throw new ArgumentNullException(nameof(tafsil));
            
            try
            {
                return new SandoghBusiness(tafsil.ContextGuid)
                {
                    Tafsil = tafsil,
                    Account = tafsil.Guid != Guid.Empty ? await AccountBusiness.GetAccountSumAsync(tafsil.ContextGuid, tafsil.Guid,
                        new List<Guid>(1) {ParentDefaults.MoeinCoding.CLSMoein7}, tranName, token) : default
                };
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static Task<IEnumerable<SandoghBusiness>> GetAllAsync(string contextGuid, EnSystem system, string search="",
            bool? status=true, string tranName="", CancellationToken token = default)
        {
             // Convenience overload that limits the search to the CLSMoein7 coding.
             return GetAllAsync(contextGuid, system, search, status, tranName, token, new List<Guid>()
            {
                ParentDefaults.MoeinCoding.CLSMoein7
            });
        }

        public static async Task<IEnumerable<SandoghBusiness>> GetAllAsync(string contextGuid, EnSystem system, string search, bool? status,
            string tranName,
            CancellationToken token, List<Guid> lstMoeinGuid)
        {
            // Records whether WaitAsync actually succeeded, so a cancelled or failed wait does not
            // lead to a Release that would raise the semaphore count above what was taken.
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _getAllSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                var filter = new TafsilFilter()
                {
                    NameSearchString = search,
                    HesabType = HesabType.Sandogh,
                    Status = status,
                    MoeinGuidList = lstMoeinGuid
                };

                var list = await TafsilBusiness.GetAllAsync(contextGuid, system, filter, token, tranName);

                // CreateSandoghObjectAsync returns null rather than an empty list when nothing
                // matches, so callers must handle null.
                return await CreateSandoghObjectAsync(list);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _getAllSemaphore.Release();
            }

        }

        public static async Task<SandoghBusiness> GetAsync(string contextGuid, long code, CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                var tafsil = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(code, token, tranName);
                // A code that is not in the cache repository yields null instead of an exception.
                if (tafsil == null) return null;

                return await SandoghBusiness.GetFactoryAsync(tafsil);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        public static async Task<SandoghBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                // An empty Guid short-circuits to null without touching the repository.
                if (Guid.Empty == guid) return null;

                var tafsil =
                    await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(guid, token, tranName);
                if (tafsil == null) return null;

                return await GetFactoryAsync(tafsil);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,CancellationToken token,
            bool awaitOnSemaphore, bool updateAccount, bool send2Server
            , short tryCount = 10, string tranName = "" , short autoFixValidationErrorsCount = 0)
        {
            // An empty tranName means this call owns the transaction: it creates one under a fresh
            // Guid name and settles it in the finally block. Otherwise the caller's named
            // transaction is reused and left for the caller to settle.
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;
            try
            {
                // Sending to the server is requested only when the context's buffer is enabled.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;

                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(SandoghBusiness) + "/" + nameof(SaveAsync),
                    token: token);

                // A cancelled guard returns before any transaction is opened, so the finally block
                // has nothing to settle.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Serializing here makes edits made through SandoghData, such as NegativeAmount,
                // part of the saved Tafsil.
                Tafsil.SerializedData = Json.ToStringJson(SandoghData);

                if (autoCommitTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                // Set whether or not BeginTransactionAsync reported an error, so an error from it
                // still reaches TransactionDestiny with HasError true.
                transactionHasBeenCreated = true;

                // Forces the cash-box account type before validation and saving, whatever type the
                // Tafsil carried before.
                Tafsil.HType = HesabType.Sandogh;

                ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName, autoFixValidationErrorsCount));
                
                ret.throwExceptionIfError();
                
                // if no error occured proceed to and save
                Modified = DateTime.Now;
                Tafsil.Modified = DateTime.Now;
                
                // Passes the guard's token and the same tranName, so the Tafsil save runs inside
                // this transaction.
                ret.AddReturnedValue(await Tafsil.SaveAsync(system, false, dis.Token,updateAccount,false
                    ,autoFixValidationErrorsCount,
                    send2Server,tryCount: tryCount, tranName: tranName));
                if (ret.HasError)
                    return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Only a transaction this call created is settled here, and ret.HasError tells
                // TransactionDestiny whether the work failed.
                if (autoCommitTran && transactionHasBeenCreated) 
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError));
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName, short autoFixValidationErrorsCount)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Outside the Restaurant source the checks are skipped and an empty, error-free
                // result is returned.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.Restaurant)
                {
                    return res;
                }

                // Balance of this cash box under CLSMoein7, used below by the POS check.
                var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, ParentDefaults.MoeinCoding.CLSMoein7,
                    Guid, true, tranName, token);

                // check tafsil validation
                res.AddReturnedValue(await Tafsil.CheckValidationAsync(system,false, tranName, autoFixValidationErrorsCount, token));
                // Tafsil validation errors stop here, before the Guid and balance checks run.
                if (res.HasError) return res;

                #region check guid
                if (Guid == Guid.Empty)
                {
                    // Records the error but keeps going, so the POS balance check can add its own
                    // result too.
                    res.AddError(system, "شناسه تهی");
                }
                #endregion


                #region check state for Deactivating
                if (system == EnSystem.POS)
                {
                    // Only a positive summed balance triggers this. The message shows the balance
                    // through Math.Abs with N0 formatting, so 1500000 appears as 1,500,000 in an
                    // invariant-style culture.
                    if (account > 0)
                    {
                        res.AddReturnedValue(NegativeAmount,$"موجودی حساب {Name} ({Math.Abs(account):N0}) بستانکار(منفی) می باشد \r\n" +
                                                            "در چنین شرایطی امکان غیرفعال کردن موجودی منفی وجود ندارد");
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public static async Task<decimal> TotalAccountAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {

                // Sums every account under CLSMoein7 for the context; a null list gives 0.
                var list = await AccountBusiness.GetAllAsync(contextGuid,ParentDefaults.MoeinCoding.CLSMoein7, default,true, token);
                return list?.Sum(q => q.Account) ?? 0;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<ReturnedSaveFuncInfo> SaveFromTafsil(string contextGuid, EnSystem system,
            CancellationToken token, List<TafsilBusiness> lstHesabsListTafsil,
            bool awaitOnSemaphore, bool updateAccount, bool send2server,
            short tryCount = 10, string tranName = "")
        {
            // Same ownership rule as SaveAsync: an empty name means this batch creates and settles
            // one transaction for all items.
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    using SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(SandoghBusiness) + "/" + nameof(SaveFromTafsil),
                        token: token);

                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoCommitTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Checked after the transaction is begun, so an error here still passes
                    // through TransactionDestiny in the finally block.
                    if (ClsCache.GetCache(contextGuid)?.DatabaseManager == null ||
                        (ClsCache.GetCache(contextGuid)?.IsDisposed ?? true))
                        return ret.AddError(system, "cache is disposed!");

                    foreach (var item in lstHesabsListTafsil)
                    {
                        // Null entries and records that are not cash boxes are skipped silently.
                        if (item == null || item.HType != HesabType.Sandogh)
                            continue;

                        var h = await GetFactoryAsync(item);
                        // The non-empty tranName makes each nested SaveAsync join this batch's
                        // transaction instead of opening its own. The first failing item stops the
                        // loop, and the error then rolls through the finally block for the whole
                        // batch.
                        ret.AddReturnedValue(await h.SaveAsync(system, token, false, updateAccount, send2server, tryCount, tranName));
                        if (ret.HasError)
                            return ret;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
            finally
            {
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        public static async Task<SandoghBusiness> GenerateNewWithDefaultsAsync(string contextGuid,EnSystem system, Guid? guid = null,
            Guid? tafsilGroupGuid = null, string description = "", CancellationToken token = default, string tranName = "")
        {
            try
            {
                // New records start with ChangeStatus New and System false, stamped with the
                // current time.
                var tafsil = new TafsilBusiness(contextGuid)
                {
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    System = false
                };

                // A code is assigned only when a non-empty group Guid is given. Without a group,
                // Code keeps its default.
                if ((tafsilGroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    tafsil.TafsilGroupGuid = tafsilGroupGuid.Value;
                    var kk = await TafsilBusiness.NextCodeInGroupAsync(contextGuid,system, tafsilGroupGuid.Value,token);
                    // A null result from the next-code lookup leaves Code at 0.
                    tafsil.Code = kk?.value ?? 0;
                }

                if (!string.IsNullOrEmpty(description))
                    tafsil.Description = Text.FixString(description);

                // A caller-supplied Guid is kept; otherwise a new one is generated. Either way the
                // Guid is non-empty, so GetFactoryAsync then queries the balance.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                    tafsil.Guid = guid.Value;
                else tafsil.Guid = Guid.NewGuid();

                return await GetFactoryAsync(tafsil);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private static async Task<List<SandoghBusiness>> CreateSandoghObjectAsync(
            IEnumerable<TafsilBusiness> list)
        {
            var lst = new List<SandoghBusiness>();
            try
            {
                // Records are built one after another, each making its own balance query; a null
                // or empty input returns null.
                if (list?.Any() == true)
                    foreach (var q in list)
                        lst.Add(await GetFactoryAsync(q));
                else return null;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return lst;
        }
    }
}
