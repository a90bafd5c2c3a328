/*
 * Wraps a detail account (tafsil) of HesabType.Bank as a bank account. Identity fields forward to
 * the TafsilBusiness, while bank settings live in a BankData object that is read lazily from the
 * tafsil's SerializedData as JSON and written back to it. Static loaders fetch tafsils, and the
 * private GetFactoryAsync wraps each one, optionally querying its balance under the bank ledger.
 * SaveAsync serializes BankData, then validates and saves the tafsil inside a transaction it opens
 * itself when no transaction name is given. SaveFromTafsil runs many such saves under one
 * transaction while holding the shared save semaphore, and helpers at the end find a bank from an
 * IBAN or card number.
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
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Bank-account view over a TafsilBusiness of HesabType.Bank, like SandoghBusiness for cash
    /// boxes. Code, Guid, Name, Status and the other identity fields forward to Tafsil; the account,
    /// branch, holder, POS and negative-balance settings live as JSON (BankData) in
    /// Tafsil.SerializedData.
    /// </summary>
    public class BankBusiness : Serializable<BankBusiness>, IBank, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// Static, so only one SaveAsync or SaveFromTafsil runs at a time across all contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// GetAllAsync waits on this and releases it only after a successful wait, so with its
        /// initial count of one these calls run one at a time.
        /// </summary>
        private static SemaphoreSlim _getAllSemaphore = new SemaphoreSlim(1, 10);
        /// <summary>
        /// Null until BankData is first read; it then holds the parsed object that all the
        /// BankData-backed properties edit in place.
        /// </summary>
        private BankData _bankData;

        /// <summary>
        /// The constructor creates an empty tafsil so the forwarding properties always have a
        /// target; GetFactoryAsync replaces it with the loaded or new tafsil.
        /// </summary>
        [NotNull]
        public TafsilBusiness Tafsil { get; private set; }

        /// <summary>
        /// Deserialized once from Tafsil.SerializedData; SaveAsync writes it back. Never null.
        /// </summary>
        public BankData BankData => _bankData ??= Json.FromJson<BankData>(Tafsil?.SerializedData) ?? new BankData();

        /// <summary>
        /// Like every BankData-backed property, a change here reaches the database only when
        /// SaveAsync serializes BankData into Tafsil.SerializedData.
        /// </summary>
        public List<string> BarcodeFormatList
        {
            get => BankData.BarcodeFormatList;
            set => BankData.BarcodeFormatList = value;
        }

        #region IBank
        /// <summary>
        /// These forward straight to Tafsil, so changes land on the object SaveAsync saves, with no
        /// serialization step.
        /// </summary>
        public long Code { get => Tafsil.Code; set => Tafsil.Code = value; }
        public Guid Guid { get => Tafsil.Guid; set => Tafsil.Guid = value; }
        public DateTime Modified { get => Tafsil.Modified; set => Tafsil.Modified = value; }
        public string Name { get => Tafsil.Name; set => Tafsil.Name = value; }
        public string Description { get => Tafsil.Description; set => Tafsil.Description = value; }
        public bool Status { get => Tafsil.Status; set => Tafsil.Status = value; }
        public DateTime DateM { get => Tafsil.DateM; set => Tafsil.DateM = value; }
        public Guid TafsilGroupGuid { get => Tafsil.TafsilGroupGuid; set => Tafsil.TafsilGroupGuid = value; }
        public ServerStatusForClient ServerStatus { get => Tafsil.ServerStatus; set => Tafsil.ServerStatus = value; }
        /// <summary>
        /// Read-only here; the new, changed or unchanged state is kept by the tafsil.
        /// </summary>
        public EntityChangeSt ChangeStatus => Tafsil.ChangeStatus;

        /// <summary>
        /// These read and write the lazily parsed BankData; the first access parses the JSON, and
        /// later edits are kept in memory until SaveAsync writes them back.
        /// </summary>
        public bool IsPos { get => BankData.IsPos; set => BankData.IsPos = value; }
        public string Shobe { get => BankData.Shobe; set => BankData.Shobe = value; }
        public string ShobeCode { get => BankData.ShobeCode; set => BankData.ShobeCode = value; }
        public string HesabNo { get => BankData.HesabNo; set => BankData.HesabNo = value; }
        public string ShabaNumber { get => BankData.ShabaNumber; set => BankData.ShabaNumber = value; }
        public string CardNumber { get => BankData.CardNumber; set => BankData.CardNumber = value; }
        public string HesabType { get => BankData.HesabType; set => BankData.HesabType = value; }
        public string Tel1 { get => BankData.Tel1; set => BankData.Tel1 = value; }
        public string Tel2 { get => BankData.Tel2; set => BankData.Tel2 = value; }
        public string Fax { get => BankData.Fax; set => BankData.Fax = value; }
        public string DarandeName { get => BankData.DarandeName; set => BankData.DarandeName = value; }
        public string DarandeTel { get => BankData.DarandeTel; set => BankData.DarandeTel = value; }
        public string DarandeADD { get => BankData.DarandeADD; set => BankData.DarandeADD = value; }
        public string VName { get => BankData.VName; set => BankData.VName = value; }
        public string VFName { get => BankData.VFName; set => BankData.VFName = value; }
        public string VShenas { get => BankData.VShenas; set => BankData.VShenas = value; }
        public string VMeli { get => BankData.VMeli; set => BankData.VMeli = value; }
        public string VPosti { get => BankData.VPosti; set => BankData.VPosti = value; }
        public string VTel { get => BankData.VTel; set => BankData.VTel = value; }
        public string VAdd { get => BankData.VAdd; set => BankData.VAdd = value; }
        public string PortName { get => BankData.PortName; set => BankData.PortName = value; }
        public EnumConnectionType ConnectionType { get => BankData.ConnectionType; set => BankData.ConnectionType = value; }
        public long PortSpeed { get => BankData.PortSpeed; set => BankData.PortSpeed = value; }
        public double PosMultiplier { get => BankData.PosMultiplier; set => BankData.PosMultiplier = value; }

        /// <summary>
        /// Full code of the ledger (moein) the bank's tafsil is listed under, when the caller knows it.
        /// </summary>
        public string ParentFullCode { get; set; }

        /// <summary>
        /// Reads and writes the older BankManfi flag, which NegativeAmount falls back on while no
        /// NegativeAmount value has been stored.
        /// </summary>
        [Obsolete("Use NegativeAmount")]
        public bool Manfi
        {
            get => BankData.BankManfi;
            set => BankData.BankManfi = value;
        }
        #endregion

        /// <summary>
        /// What a save gives when the balance would go negative; records with only the older
        /// BankManfi flag map false to Deny and true to Invalid, as cash boxes do.
        /// </summary>
        public ReturnedState NegativeAmount
        {
            get
            {
                // Once a value has been set, it wins over BankManfi; until then the old flag is
                // translated on each read.
                if (!BankData.NegativeAmount.HasValue)
                    return BankData.BankManfi == false ? ReturnedState.Deny : ReturnedState.Invalid;
                return BankData.NegativeAmount.Value;
            }
            set => BankData.NegativeAmount = value;
        }

        /// <summary>
        /// Balance of the bank's tafsil under the bank ledger; loaded by GetFactoryAsync.
        /// </summary>
        public decimal Account { get; private set; }

        /// <summary>
        /// Blank parts are dropped before joining, so Name "A", Shobe " " and HesabNo "123" give "A
        /// - 123", not "A -  - 123".
        /// </summary>
        public string FullName => string.Join(" - ", new[] { Name, Shobe, HesabNo }.Where(q => !string.IsNullOrWhiteSpace(q)));

        public string ContextGuid
        {
            // Getter and setter both go to the tafsil, so replacing Tafsil also replaces the
            // context the bank reports.
            get => Tafsil.ContextGuid;
            set
            {
                if (Tafsil != null)
                    Tafsil.ContextGuid = value;
            }
        }

        /// <summary>
        /// Setting ContextGuid after creating the tafsil only rewrites the same value on it.
        /// </summary>
        public BankBusiness([NotNull] string contextGuid)
        {
            Tafsil = new TafsilBusiness(contextGuid);
            ContextGuid = contextGuid;
        }

        public override string ToString() => Name;

        /// <summary>
        /// The public factory always loads the balance; only the private overload can skip that
        /// query.
        /// </summary>
        public static Task<BankBusiness> GetFactoryAsync([NotNull] TafsilBusiness tafsil, CancellationToken token = default, string tranName = "")
            => GetFactoryAsync(tafsil, true, token, tranName);

        /// <summary>
        /// loadAccount lets SaveFromTafsil and GetAllAsync avoid a balance query per tafsil when
        /// they do not need Account.
        /// </summary>
        private static async Task<BankBusiness> GetFactoryAsync([NotNull] TafsilBusiness tafsil, bool loadAccount, CancellationToken token, string tranName)
        {
            // Checked before any await, so a null tafsil throws here rather than inside the object
            // initializer.
            if (tafsil == null) throw new ArgumentNullException(nameof(tafsil));
            try
            {
                // The balance is summed only for a tafsil that has a Guid, and only under the bank
                // ledger CLSMoein4; in all other cases Account stays 0.
                return new BankBusiness(tafsil.ContextGuid)
                {
                    Tafsil = tafsil,
                    Account = loadAccount && tafsil.Guid != Guid.Empty
                        ? await AccountBusiness.GetAccountSumAsync(tafsil.ContextGuid, tafsil.Guid,
                            new List<Guid>(1) { ParentDefaults.MoeinCoding.CLSMoein4 }, tranName, token)
                        : default
                };
            }
            catch (Exception e)
            {
                // Loaders log and rethrow, so callers see the exception; the save methods instead
                // return it inside ReturnedSaveFuncInfo.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Banks (tafsils of HesabType.Bank) under the given ledgers, by default the bank ledger.
        /// The balance (Account) is loaded only with mojodi or loadTafsilTat; onlyWhitCashDesk keeps
        /// the accounts that are POS devices. Returns null when nothing matches.
        /// </summary>
        public static async Task<IEnumerable<BankBusiness>> GetAllAsync(string contextGuid, EnSystem system = default, string search = "",
            CancellationToken token = default, bool? status = true, string tranName = "", List<Guid> moeinGuidList = null,
            bool loadTafsilTat = false, bool onlyWhitCashDesk = false, bool mojodi = false)
        {
            // Set only after WaitAsync returns, so a wait cancelled by the token does not release
            // a slot it never took.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _getAllSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                // A null search becomes an empty string, and a null moeinGuidList means the bank
                // ledger alone; status true by default keeps only active accounts.
                var filter = new TafsilFilter()
                {
                    NameSearchString = search ?? "",
                    HesabType = PacketParser.Entities.HesabType.Bank,
                    Status = status,
                    MoeinGuidList = moeinGuidList ?? new List<Guid> { ParentDefaults.MoeinCoding.CLSMoein4 }
                };
                var list = await TafsilBusiness.GetAllAsync(contextGuid, system, filter, token, tranName);
                // Null, not an empty list, is returned when no tafsil matches; with
                // onlyWhitCashDesk an empty list can still come back when none is a POS.
                if (list?.Any() != true)
                    return null;

                var ret = new List<BankBusiness>();
                foreach (var tafsil in list)
                {
                    // Banks are built one after another, and each needing its balance waits for
                    // its own sum query.
                    var bank = await GetFactoryAsync(tafsil, mojodi || loadTafsilTat, token, tranName);
                    // The POS filter runs after the factory, so skipped accounts still had their
                    // balance loaded when it was asked for.
                    if (onlyWhitCashDesk && !bank.IsPos)
                        continue;
                    ret.Add(bank);
                }
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // Released in finally so an exception or early return does not leave the next
                // GetAllAsync waiting.
                if (semaphoreHasBeenTaken)
                    _getAllSemaphore.Release();
            }
        }

        /// <summary>
        /// A code lookup has no empty-value check; a missing tafsil gives null, and a found one
        /// comes back with its balance loaded.
        /// </summary>
        public static async Task<BankBusiness> GetAsync(string contextGuid, long code, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The tafsil is read by code only, so whether it is really a bank is not checked
                // here.
                var tafsil = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(code, token, tranName);
                if (tafsil == null) return null;
                return await GetFactoryAsync(tafsil, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The system argument is not used; this just calls the Guid overload.
        /// </summary>
        public static Task<BankBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system, CancellationToken token = default, string tranName = "")
            => GetAsync(contextGuid, guid, token, tranName);

        public static async Task<BankBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // An empty Guid returns null without touching the cache.
                if (guid == Guid.Empty) return null;
                var tafsil = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAsync(guid, token, tranName);
                if (tafsil == null) return null;
                return await GetFactoryAsync(tafsil, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Opens and ends its own transaction only when tranName is empty; with a caller's tranName
        /// it joins that transaction and leaves the commit or rollback to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default,
            bool awaitOnSemaphore = true, bool updateAccount = false, bool send2Server = true,
            short tryCount = 10, string tranName = "", short autoFixValidationErrorsCount = 0)
        {
            // The generated name is what the finally block passes to TransactionDestiny.
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            var ret = new ReturnedSaveFuncInfo();
            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;
            try
            {
                // Sending to the server happens only when the context's buffer is enabled,
                // whatever the caller asked.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;

                // SaveFromTafsil calls this with awaitOnSemaphore false while it already holds
                // _databaseSemaphore, which has a single slot.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(BankBusiness) + "/" + nameof(SaveAsync),
                    token: token);
                // A cancelled guard returns before a transaction exists, so the finally block has
                // nothing to end.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Must come before Tafsil.SaveAsync so the saved tafsil carries the current bank
                // settings.
                Tafsil.SerializedData = Json.ToStringJson(BankData);

                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Also set when a caller's transaction is used, but the finally block checks
                // autoCommitTran first.
                transactionHasBeenCreated = true;

                // Forced so a tafsil loaded or built with another type is validated and saved as a
                // bank.
                Tafsil.HType = PacketParser.Entities.HesabType.Bank;

                // Validation runs on the tafsil, since all stored bank fields live in it.
                ret.AddReturnedValue(await Tafsil.CheckValidationAsync(system, false, tranName, autoFixValidationErrorsCount, token));
                // An empty Guid is added as an error next to any validation errors, so both are
                // reported together.
                if (Guid == Guid.Empty)
                    ret.AddError(system, "شناسه تهی");
                // Throwing lands in the catch below, so the caller gets the errors in the returned
                // info, and the finally block sees HasError.
                ret.throwExceptionIfError();

                // Forwards to Tafsil.Modified, so the saved tafsil gets the save time.
                Modified = DateTime.Now;
                // The guard's token is passed instead of the caller's token.
                ret.AddReturnedValue(await Tafsil.SaveAsync(system, false, dis.Token, updateAccount, false,
                    autoFixValidationErrorsCount, send2Server, tryCount: tryCount, tranName: tranName));
            }
            catch (Exception e)
            {
                // Any failure, including the validation errors raised above, is logged and kept in
                // ret rather than rethrown.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // TransactionDestiny gets ret.HasError, so the outcome of every step decides how
                // this method's own transaction ends.
                if (autoCommitTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Saves the bank tafsils of a list received from elsewhere (other HesabTypes are skipped) in
        /// one transaction, without sending them back to the server; the first error stops the batch.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveFromTafsil(string contextGuid, EnSystem system,
            CancellationToken token, List<TafsilBusiness> lstHesabsListTafsil,
            bool awaitOnSemaphore, bool updateAccount, short tryCount = 10, string tranName = "")
        {
            // With a caller's tranName, all bank saves join that transaction; without one, this
            // method opens and ends its own.
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(BankBusiness) + "/" + nameof(SaveFromTafsil),
                    token: token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Checked before a transaction is opened, so a disposed cache returns an error
                // with nothing to roll back.
                if (ClsCache.GetCache(contextGuid)?.DatabaseManager == null || (ClsCache.GetCache(contextGuid)?.IsDisposed ?? true))
                    return ret.AddError(system, "cache is disposed!");

                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                // A null list saves nothing and ends the transaction with no errors.
                foreach (var item in lstHesabsListTafsil ?? new List<TafsilBusiness>())
                {
                    // Null items and tafsils of other types are skipped, not reported.
                    if (item == null || item.HType != PacketParser.Entities.HesabType.Bank)
                        continue;
                    // No balance is loaded, since only the tafsil is saved.
                    var bank = await GetFactoryAsync(item, false, token, tranName);
                    // awaitOnSemaphore false avoids waiting again on the semaphore this method
                    // holds, send2Server false keeps received data from going back, and the shared
                    // tranName keeps each save inside this transaction.
                    ret.AddReturnedValue(await bank.SaveAsync(system, token, false, updateAccount, false, tryCount, tranName));
                    // Returning here still runs the finally block, which sees HasError and ends
                    // the transaction with every earlier save in the batch.
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Ends the transaction only when this method opened it.
                if (autoCommitTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Builds an unsaved bank; nothing reaches the database until SaveAsync is called.
        /// </summary>
        public static async Task<BankBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? guid = null,
            Guid? tafsilGroupGuid = null, string description = "", CancellationToken token = default, string tranName = "")
        {
            try
            {
                var tafsil = new TafsilBusiness(contextGuid)
                {
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    System = false,
                    HType = PacketParser.Entities.HesabType.Bank
                };
                // A code is taken only when a non-empty group Guid is given; otherwise Code and
                // TafsilGroupGuid are left as the new tafsil has them.
                if ((tafsilGroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    tafsil.TafsilGroupGuid = tafsilGroupGuid.Value;
                    var kk = await TafsilBusiness.NextCodeInGroupAsync(contextGuid, system, tafsilGroupGuid.Value, token);
                    // A null result from the code lookup gives code 0.
                    tafsil.Code = kk?.value ?? 0;
                }
                // The description is passed through Text.FixString before it is stored.
                if (!string.IsNullOrEmpty(description))
                    tafsil.Description = Text.FixString(description);
                // A supplied non-empty Guid is kept so callers can fix the identity; otherwise a
                // fresh one is made.
                tafsil.Guid = (guid ?? Guid.Empty) != Guid.Empty ? guid.Value : Guid.NewGuid();
                // The public factory runs the balance query, since the Guid is never empty here.
                return await GetFactoryAsync(tafsil, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #region Bank detection
        /// <summary>
        /// Bank codes of the Iranian IBAN (the three digits after "IR" and the two check digits).
        /// </summary>
        private static readonly Dictionary<string, EnBank> ShabaBankCodes = new Dictionary<string, EnBank>
        {
            ["010"] = EnBank.Markazi, ["011"] = EnBank.SanatMadan, ["012"] = EnBank.Mellat, ["013"] = EnBank.Refah,
            ["014"] = EnBank.Maskan, ["015"] = EnBank.Sepah, ["016"] = EnBank.Keshavarzi, ["017"] = EnBank.Melli,
            ["018"] = EnBank.Tejarat, ["019"] = EnBank.Saderat, ["020"] = EnBank.ToseeSaderat, ["021"] = EnBank.PostBank,
            ["022"] = EnBank.ToseeTaavon, ["051"] = EnBank.EtebariTosee, ["052"] = EnBank.Ghavamin, ["053"] = EnBank.KarAfarin,
            ["054"] = EnBank.Parsian, ["055"] = EnBank.EghtesadTelvebex, ["056"] = EnBank.Saman, ["057"] = EnBank.Pasargad,
            ["058"] = EnBank.Sarmaye, ["059"] = EnBank.Sina, ["060"] = EnBank.MehrIran, ["061"] = EnBank.Shahr,
            ["062"] = EnBank.Ayande, ["063"] = EnBank.Ansar, ["064"] = EnBank.Gardeshgari, ["065"] = EnBank.Hekmat,
            ["066"] = EnBank.Dey, ["069"] = EnBank.IranZamin, ["070"] = EnBank.Resalat, ["073"] = EnBank.EtebariKosar,
            ["075"] = EnBank.EtebariAskariye, ["079"] = EnBank.MehrEghtesad,
        };

        /// <summary>
        /// Issuer numbers (the first six digits) of Iranian bank cards.
        /// </summary>
        private static readonly Dictionary<string, EnBank> CardBankCodes = new Dictionary<string, EnBank>
        {
            ["603799"] = EnBank.Melli, ["589210"] = EnBank.Sepah, ["627648"] = EnBank.ToseeSaderat, ["627961"] = EnBank.SanatMadan,
            ["603770"] = EnBank.Keshavarzi, ["628023"] = EnBank.Maskan, ["627760"] = EnBank.PostBank, ["502908"] = EnBank.ToseeTaavon,
            ["627412"] = EnBank.EghtesadTelvebex, ["622106"] = EnBank.Parsian, ["639194"] = EnBank.Parsian, ["627884"] = EnBank.Parsian,
            ["502229"] = EnBank.Pasargad, ["639347"] = EnBank.Pasargad, ["627488"] = EnBank.KarAfarin, ["502910"] = EnBank.KarAfarin,
            ["621986"] = EnBank.Saman, ["639346"] = EnBank.Sina, ["639607"] = EnBank.Sarmaye, ["636214"] = EnBank.Ayande,
            ["502806"] = EnBank.Shahr, ["504706"] = EnBank.Shahr, ["502938"] = EnBank.Dey, ["603769"] = EnBank.Saderat,
            ["610433"] = EnBank.Mellat, ["991975"] = EnBank.Mellat, ["627353"] = EnBank.Tejarat, ["585983"] = EnBank.Tejarat,
            ["589463"] = EnBank.Refah, ["627381"] = EnBank.Ansar, ["639370"] = EnBank.MehrEghtesad, ["639599"] = EnBank.Ghavamin,
            ["505416"] = EnBank.Gardeshgari, ["636949"] = EnBank.Hekmat, ["505785"] = EnBank.IranZamin, ["504172"] = EnBank.Resalat,
            ["606373"] = EnBank.MehrIran, ["628157"] = EnBank.EtebariTosee, ["505801"] = EnBank.EtebariKosar,
            ["606256"] = EnBank.EtebariAskariye, ["636795"] = EnBank.Markazi,
        };

        /// <summary>
        /// Maps Persian digits (U+06F0 to U+06F9) and Arabic-Indic digits (U+0660 to U+0669) to
        /// ASCII, then drops every non-digit, so "IR12-۰۱۷" becomes "12017".
        /// </summary>
        private static string OnlyLatinDigits(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            var chars = text.Select(c => c >= '۰' && c <= '۹' ? (char)('0' + (c - '۰'))
                : c >= '٠' && c <= '٩' ? (char)('0' + (c - '٠')) : c);
            return new string(chars.Where(c => c >= '0' && c <= '9').ToArray());
        }

        /// <summary>
        /// The bank of an IBAN (with or without the "IR"); EnBank.None when it is not known.
        /// </summary>
        public static EnBank DetecetBankByShabaNumber(string shaba)
        {
            // Letters are dropped by OnlyLatinDigits, so the IBAN works with or without "IR" and
            // with spaces or dashes.
            var digits = OnlyLatinDigits(shaba);
            // 24 digits after "IR": two check digits, then the bank code.
            if (digits.Length < 5) return EnBank.None;
            // For "IR12 0170 ..." the digits start "120170", so Substring(2, 3) gives "017" after
            // the two check digits.
            return ShabaBankCodes.TryGetValue(digits.Substring(2, 3), out var bank) ? bank : EnBank.None;
        }

        /// <summary>
        /// Uses the first six digits after cleanup; a number with fewer than six digits, or with an
        /// unlisted prefix, gives EnBank.None.
        /// </summary>
        public static EnBank DetecetBankByCardNumber(string cardNumber)
        {
            var digits = OnlyLatinDigits(cardNumber);
            if (digits.Length < 6) return EnBank.None;
            return CardBankCodes.TryGetValue(digits.Substring(0, 6), out var bank) ? bank : EnBank.None;
        }

        /// <summary>
        /// The bank of a card number or of an IBAN (one that starts with "IR" or has 24 digits).
        /// </summary>
        public static EnBank DetecetBank(string number)
        {
            // Null, empty or blank input gives EnBank.None before any parsing.
            if (string.IsNullOrWhiteSpace(number)) return EnBank.None;
            var text = number.Trim();
            // A number is treated as an IBAN when it starts with "IR" in any case or has exactly
            // 24 digits; everything else, such as a 16-digit card, goes to the card lookup.
            if (text.StartsWith("IR", StringComparison.OrdinalIgnoreCase) || OnlyLatinDigits(text).Length == 24)
                return DetecetBankByShabaNumber(text);
            return DetecetBankByCardNumber(text);
        }

        /// <summary>
        /// Does the work synchronously and wraps the result in a completed task.
        /// </summary>
        public static Task<EnBank> DetecetBankAsync(string number) => Task.FromResult(DetecetBank(number));
        #endregion
    }
}
