/*
 * Wraps a TafsilBusiness record of HesabType.Sandogh. Most of its fields pass straight through to
 * that record, and extra SandoghData is kept as JSON in the record's SerializedData. Static
 * loaders fetch Tafsil records from the context's cache repository or from
 * TafsilBusiness.GetAllAsync, then pass each one through GetFactoryAsync, which also loads the
 * account sum for the CLSMoein7 moein. Saving serializes SandoghData back into the Tafsil,
 * validates it and delegates to Tafsil.SaveAsync, inside a transaction that is created and ended
 * here only when the caller passes no transaction name. SaveAsync and SaveFromTafsil both go
 * through one static semaphore, and SaveFromTafsil holds it while calling SaveAsync with
 * awaitOnSemaphore false.
 */
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Filters;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.SerializeData;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Most properties read and write straight through to Tafsil, so Tafsil must be set before they
    /// are used; Account is the exception, and it is filled only by GetFactoryAsync.
    /// </summary>
    public class SandoghBusiness : Serializable<SandoghBusiness>, ISandogh
    {
        /// <summary>
        /// Shared by every instance; a count of one lets a single SaveAsync or SaveFromTafsil hold
        /// the guarded section at a time through GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with one free slot, so GetAllAsync calls run one at a time; the maximum of ten
        /// only bounds how many releases it can absorb.
        /// </summary>
        private static SemaphoreSlim _getAllSemaphore = new SemaphoreSlim(1, 10);

        private SandoghData _sandoghData;
        public SandoghData SandoghData
        {
            get
            {
                if (_sandoghData == null)
                {
                    // Parsed once and cached, so later changes to Tafsil.SerializedData are not
                    // re-read. When parsing gives null, an empty SandoghData is used, so callers
                    // never get null.
                    _sandoghData = PacketParser.Json.FromJson<SandoghData>(Tafsil?.SerializedData) ?? new SandoghData();
                }
                return _sandoghData;
            }
        }
        public TafsilBusiness Tafsil { get; private set; }
        public long Code { get => Tafsil.Code; set => Tafsil.Code = value; }
        public ServerStatusForClient ServerStatus { get => Tafsil.ServerStatus; set => Tafsil.ServerStatus = value; }
        public Guid Guid { get => Tafsil.Guid; set => Tafsil.Guid = value; }
        public DateTime Modified { get => Tafsil.Modified; set => Tafsil.Modified = value; }
        public string Name { get => Tafsil.Name; set => Tafsil.Name = value; }
        public string Description { get => Tafsil.Description; set => Tafsil.Description = value; }
        /// <summary>
        /// Balance for the CLSMoein7 moein, set only in GetFactoryAsync and only for a non-empty
        /// Guid; otherwise it stays 0, and SaveAsync does not refresh it.
        /// </summary>
        public decimal Account { get; private set; }
        public bool Status { get => Tafsil.Status; set => Tafsil.Status = value; }
        public EntityChangeSt EntityChangeSt => Tafsil.ChangeStatus;
        public Guid TafsilGroupGuid { get => Tafsil.TafsilGroupGuid; set => Tafsil.TafsilGroupGuid = value; }
        /// <summary>
        /// Stored inside SandoghData, so the value reaches storage only when SaveAsync serializes
        /// SandoghData into Tafsil.SerializedData.
        /// </summary>
        public bool Manfi { get => SandoghData?.SandoghManfi ?? false; set => SandoghData.SandoghManfi = value; }
        /// <summary>
        /// The setter ignores a null Tafsil, but the getter does not guard against it.
        /// </summary>
        public string ContextGuid { get => Tafsil.ContextGuid; set { if (Tafsil != null) Tafsil.ContextGuid = value; } }

        public SandoghBusiness(string contextGuid)
        {
            // This placeholder Tafsil is replaced by GetFactoryAsync, whose object initializer
            // assigns the Tafsil passed in.
            Tafsil = new TafsilBusiness(contextGuid);
            ContextGuid = contextGuid;
        }

        public static async Task<SandoghBusiness> GetFactoryAsync(TafsilBusiness tafsil, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            if (tafsil == null)
                throw new ArgumentNullException(nameof(tafsil));

            try
            {
                var obj = new SandoghBusiness(tafsil.ContextGuid)
                {
                    Tafsil = tafsil
                };
                // With Guid.Empty there is no stored record to sum, so Account stays 0.
                // GenerateNewWithDefaultsAsync always sets a Guid, so new entries built there
                // still query the sum.
                if (tafsil.Guid != Guid.Empty)
                {
                    obj.Account = await AccountBusiness.GetAccountSumAsync(tafsil.ContextGuid, tafsil.Guid, new List<Guid> { PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein7 }, tranName, token);
                }
                return obj;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrows after logging, so callers see the original exception; the Get and
                // GetAll methods follow the same pattern.
                throw;
            }
        }

        public static Task<IEnumerable<SandoghBusiness>> GetAllAsync(string contextGuid, EnSystem system, string search = "", bool? status = true,
                string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Defaults the moein list to the CLSMoein7 entry alone.
            return GetAllAsync(contextGuid, system, search, status, tranName, token, new List<Guid> { PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein7 });
        }

        public static async Task<IEnumerable<SandoghBusiness>>
            GetAllAsync(string contextGuid, EnSystem system, string search, bool? status, string tranName
                , CancellationToken token, List<Guid> lstMoeinGuid)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // The wait honours the token; if it is cancelled the flag stays false, so finally
                // does not release a slot that was never taken.
                await _getAllSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                var filter = new TafsilFilter
                {
                    NameSearchString = search,
                    HesabType = HesabType.Sandogh,
                    Status = status,
                    MoeinGuidList = lstMoeinGuid
                };
                // The result can be null rather than an empty sequence when nothing matches,
                // because CreateSandoghObjectAsync returns null for an empty list.
                return await CreateSandoghObjectAsync(await TafsilBusiness.GetAllAsync(contextGuid, system, filter, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _getAllSemaphore.Release();
            }
        }

        public static async Task<SandoghBusiness> GetAsync(string contextGuid, long code, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                // Loads the Tafsil by its numeric code without checking its HType, so any record
                // with that code is wrapped.
                var t = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(code, token, tranName);
                if (t == null)
                    return null;
                return await GetFactoryAsync(t);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<SandoghBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                // An empty Guid returns null straight away, without touching the cache.
                if (Guid.Empty == guid)
                    return null;
                var t = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(guid, token, tranName);
                if (t == null)
                    return null;
                return await GetFactoryAsync(t);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore, bool updateAccount, bool send2Server, short tryCount = 10, string tranName = "", short autoFixValidationErrorsCount = 0)
        {
            // An empty tranName means this call owns the transaction: it begins one under a new
            // Guid name and ends it in finally. When a name is given, the caller begins and ends
            // the transaction.
            bool autoCommitTran = string.IsNullOrEmpty(tranName);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // Sending to the server happens only if the cache's BufferEnable is also set.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var disposable = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SandoghBusiness/SaveAsync", 60000, token))
                {
                    // Returns before any transaction is begun, so finally skips TransactionDestiny
                    // because transactionHasBeenCreated is still false.
                    if (disposable.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Written before validation and save, so the stored JSON reflects the current
                    // SandoghData, including Manfi.
                    Tafsil.SerializedData = SandoghData.ToStringJson();

                    if (autoCommitTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeOut: 60000));


                    transactionHasBeenCreated = true;

                    // Forces the record type, so the Tafsil is saved as a Sandogh whatever HType
                    // it held before.
                    Tafsil.HType = HesabType.Sandogh;

                    ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName, autoFixValidationErrorsCount));

                    // Turns validation errors into an exception. The catch below logs it and adds
                    // it to ret, so finally sees HasError and passes it to TransactionDestiny.
                    ret.throwExceptionIfError();
                    Modified = DateTime.Now;
                    Tafsil.Modified = DateTime.Now;

                    // updateAccount, send2Server and tryCount pass through to the Tafsil save;
                    // lockSemaphore is passed false while this method holds _databaseSemaphore.
                    ret.AddReturnedValue(await Tafsil.SaveAsync(system, false, disposable.Token, updateAccount, lockSemaphore: false,
                        autoFixValidationErrorsCount: autoFixValidationErrorsCount,
                        send2CssServer: send2Server, tryCount: tryCount, tranName: tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoCommitTran && transactionHasBeenCreated)
                {
                    // TransactionDestiny receives ret.HasError, so any error gathered in this
                    // method, including a caught exception, decides how the transaction ends.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName, short autoFixValidationErrorsCount)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Validation runs only when the cache source is CssSellerelServer. Every other
                // source returns an empty result, so the balance and Guid checks are skipped
                // there.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.CssSellerelServer) return res;

                // Sum for this entry's Guid under CLSMoein7. It is computed before the Tafsil
                // checks and used only in the balance check below.
                var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein7, Guid, true, tranName, token);

                res.AddReturnedValue(await Tafsil.CheckValidationAsync(system, false, tranName, autoFixValidationErrorsCount, token));
                // Stops at the first failing Tafsil check, so the Sandogh-specific errors are not
                // added on top.
                if (res.HasError)
                    return res;


                if (Guid == Guid.Empty)
                    res.AddError(system: system, message: "شناسه تهی");

                // Example: for acc_npacc with account 1500000 and Manfi false, an error is added
                // that shows the absolute amount with group separators and no decimals, 1,500,000
                // under an en-US culture. A zero or negative account, or Manfi true, passes.
                if (system == EnSystem.acc_npacc && account > 0 && Manfi == false)
                    res.AddError(system: system, message: $"موجودی حساب {Name} ({Math.Abs(account):N0}) بستانکار(منفی) می باشد \r\n" +
                        "در چنین شرایطی امکان غیرفعال کردن موجودی منفی وجود ندارد");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike the loaders, this method returns exceptions inside the result instead of
                // rethrowing them.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public static Task<decimal> TotalAccountAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // Delegates the total to the repository for all records of HesabType.Sandogh.
            return ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.TotalAccountAsync(HesabType.Sandogh, token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> SaveFromTafsil(string contextGuid, EnSystem system, CancellationToken token,
            List<TafsilBusiness> lstHesabsListTafsil, bool awaitOnSemaphore, bool updateAccount, bool send2server,
            short tryCount = 10, string tranName = "")
        {
            bool autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // Holds _databaseSemaphore for the whole loop. Each inner SaveAsync gets
                // awaitOnSemaphore false and the shared tranName, so all entries join one
                // transaction.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SandoghBusiness/SaveFromTafsil", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoCommitTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeOut: 60000));


                    // Checked after the transaction is begun; this error return still reaches
                    // finally, which ends the transaction with HasError set.
                    if (ClsCache.GetCache(contextGuid)?.DatabaseManager == null || ClsCache.GetCache(contextGuid)?.IsDisposed != false)
                        return ret.AddError(system, "cache is disposed!");

                    foreach (var item in lstHesabsListTafsil)
                    {
                        // Null items and Tafsil records of any other HType are skipped without a
                        // message.
                        if (item != null && item.HType == HesabType.Sandogh)
                        {
                            var sandogh = await GetFactoryAsync(item);
                            ret.AddReturnedValue(await sandogh.SaveAsync(system, token, false, updateAccount, send2server, tryCount, tranName));
                            // The first failing entry stops the loop. Entries saved before it
                            // share the transaction, which finally ends with HasError true.
                            if (ret.HasError)
                                return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike SaveAsync, this method rethrows exceptions; finally still runs first and
                // passes ret.HasError to TransactionDestiny.
                throw;
            }
            finally
            {
                if (autoCommitTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds an unsaved Sandogh around a new Tafsil marked EntityChangeSt.New; the caller must
        /// still call SaveAsync to store it.
        /// </summary>
        public static async Task<SandoghBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? guid = null, Guid? tafsilGroupGuid = null,
          string description = "", CancellationToken token = default, string tranName = "")
        {
            try
            {
                var nTafsil = new TafsilBusiness(contextGuid)
                {
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    System = false
                };

                if ((tafsilGroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    nTafsil.TafsilGroupGuid = tafsilGroupGuid.Value;
                    // Code is assigned only when a group is given. A null result from
                    // NextCodeInGroupAsync gives 0, and without a group Code keeps whatever the
                    // new TafsilBusiness starts with.
                    nTafsil.Code = (await TafsilBusiness.NextCodeInGroupAsync(contextGuid, system, tafsilGroupGuid.Value, token))?.value ?? 0;
                }

                if (!string.IsNullOrEmpty(description))
                    nTafsil.Description = description.FixString();

                // A supplied non-empty Guid is kept, otherwise a fresh one is made, so the result
                // always has a Guid and GetFactoryAsync queries its account sum.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                {
                    nTafsil.Guid = guid.Value;
                }
                else
                {
                    nTafsil.Guid = Guid.NewGuid();
                }
                return await GetFactoryAsync(nTafsil);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Awaits GetFactoryAsync one item at a time, so each entry costs its own account-sum query
        /// in sequence. A null or empty list yields null, not an empty list.
        /// </summary>
        private static async Task<List<SandoghBusiness>> CreateSandoghObjectAsync(IEnumerable<TafsilBusiness> list)
        {
            List<SandoghBusiness> lst = new List<SandoghBusiness>();
            try
            {
                if (list?.Any() == true)
                {
                    foreach (var item in list)
                    {
                        lst.Add(await GetFactoryAsync(item));
                    }
                    return lst;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
