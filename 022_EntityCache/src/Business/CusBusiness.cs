/*
 * Holds a customer and what is stored with it: its detail account (same Guid), that account's
 * phone numbers and the customer's metadata rows. Static readers go through the context's cached
 * customer repository. SaveAsync checks the customer, then writes the account, the customer row,
 * the numbers and the metadata under one class-wide semaphore and one transaction, and may then
 * send the customer to the server in the background. Send2ServerAsync maps the customer to a
 * WebCus, sends it and waits for the save response, which SetSaveResultAsync stores. Pending state
 * (code, numbers, account instance, metadata) lives on the instance and only reaches the store
 * through SaveAsync, so set it before saving.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A customer (person or company) of the accounting program. Every customer is also a detail
    /// account (tafsil) with the same Guid: its code and balance live on that account, whose group
    /// comes from the customer's group. Free-form fields (bank data, birth date...) are kept as
    /// metadata rows (CustomerMetaDataBusiness) of the customer.
    /// </summary>
    public class CusBusiness : Serializable<CusBusiness>, ICus, IHasContext, IDeliverableEntity, IEditableDelivery, ISyncFromClient2Server<CusBusiness>, IHasChangeStatus
    {
        /// <summary>
        /// Static, so saves of all customers in all contexts go one at a time. SaveAsync hands it
        /// to GaurdAsync together with its awaitOnSemaphore flag and a 60000 ms timeout, and holds
        /// it for the whole database write.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static: ResendNotSentsAsync takes it for its whole pass, so two resend passes never
        /// overlap; it is released in finally only when it was actually taken.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance: one Send2ServerAsync of this customer runs at a time, while sends of
        /// different customers can run in parallel (as ResendNotSentsAsync does).
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// In-memory metadata rows. When it is non-empty, SaveAsync deletes every stored metadata
        /// row of the customer and writes these instead; when empty, stored rows are left alone.
        /// </summary>
        private readonly List<CustomerMetaDataBusiness> _metaDataList = new List<CustomerMetaDataBusiness>();
        /// <summary>
        /// Set by AddTafsilNumbers, LoadTafsilNumbersAsync and the SaveAsync overloads that take
        /// numbers. While it is set, SaveAsync deletes all stored numbers of the account and writes
        /// TafsilNumbers, so numbers added without loading the stored ones first replace them.
        /// </summary>
        private bool _numbersChanged;
        private Guid _visitorGuid;
        /// <summary>
        /// Pending account code from SetCodeAsync; SaveTafsilAsync writes it onto the account, and
        /// SaveAsync clears it after a save without errors.
        /// </summary>
        private long? _code;
        private string _name = "";
        private string _family = "";
        /// <summary>
        /// An explicit full name; null or whitespace here makes FullName build the name from Name
        /// and Family.
        /// </summary>
        private string _fullName;

        public CusBusiness(string contextGuid)
        {
            // The context Guid selects the cache (ClsCache.GetCache) that every repository call of
            // this instance uses.
            ContextGuid = contextGuid;
        }

        #region Properties

        public string ContextGuid { get; set; }
        /// <summary>
        /// A new Guid per instance; SaveAsync uses it as the detail account's Guid and as
        /// EntityGuid of the numbers and metadata rows.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public int IdPath { get; set; }
        public short Title { get; set; }
        public string Name
        {
            get => _name;
            // Trims before FixString; null stays null. Example: "  Ali " is stored as
            // FixString("Ali").
            set => _name = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }
        public string Family
        {
            get => _family;
            set => _family = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }
        /// <summary>
        /// Name and family together unless set otherwise.
        /// </summary>
        public string FullName
        {
            // Trim drops the lone space when one part is empty: Name "Ali", Family "" gives "Ali",
            // not "Ali ".
            get => string.IsNullOrWhiteSpace(_fullName) ? $"{Name} {Family}".Trim() : _fullName;
            set => _fullName = value;
        }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Description { get; set; }
        public string Zip { get; set; }
        public string EghtesadiNo { get; set; }
        public string CodeMeli { get; set; }
        public string Company { get; set; }
        public string Job { get; set; }
        public string Email { get; set; }
        public string Location { get; set; }
        public string PhoneNumbers { get; set; }
        public decimal EtebarCheck { get; set; }
        public decimal Etebar { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
        public string PicFace { get; set; }
        public string PicSign { get; set; }
        public string Password { get; set; }
        public string User { get; set; }
        public EnPriceType DefPrice { get; set; }
        public bool IsBazaryab { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsEtebari { get; set; }
        public bool Special { get; set; }
        public bool InPlacePayment { get; set; }
        public CustomerType CustType { get; set; }
        public short TafsilLevel { get; set; }
        public float BPercent { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid TitleGuid { get; set; }
        public Guid SupervisorGuid { get; set; }
        public Guid? AreaGuid { get; set; }
        public Guid? RoleGuid { get; set; }
        public EnTaxType TaxType { get; set; }
        public ReturnedState ChequeBargashtiValidation { get; set; }
        public ReturnedState OrderTasvieTimeValidation { get; set; }
        public bool IsChecked { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Marketer (bazaryab) of the customer; see GetVisitorGuidAsync for the one in force.
        /// </summary>
        public Guid VisitorGuid
        {
            get => _visitorGuid;
            set => _visitorGuid = value;
        }

        /// <summary>
        /// Tafsil group of the customer's detail account: the one set here, else the one of the
        /// customer's group.
        /// </summary>
        public Guid TafsilGroupGuid
        {
            // When none is set, the customer's group is read through CusGroupBusiness.Get on every
            // call; a missing group gives Guid.Empty.
            get => _tafsilGroupGuid != Guid.Empty ? _tafsilGroupGuid : CusGroupBusiness.Get(ContextGuid, GroupGuid)?.TafsilGroupGuid ?? Guid.Empty;
            set => _tafsilGroupGuid = value;
        }
        private Guid _tafsilGroupGuid;

        /// <summary>
        /// SaveAsync and UpdateSpecialAsync set NotSent; ResendNotSentsAsync skips customers whose
        /// stored status is Delivered or DeliveredSuccessfully.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// A read-only view of the live list, so later AddDet or LoadMetaDataAsync calls show
        /// through it.
        /// </summary>
        public IReadOnlyList<CustomerMetaDataBusiness> MetaDataList => _metaDataList;

        public override string ToString() => FullName;

        /// <summary>A copy of the person's own values, kept to compare an edit with (FrmCustomerNew).</summary>
        public CusBusiness GetCopy() => (CusBusiness)MemberwiseClone();

        #endregion

        #region Details

        /// <summary>
        /// Sets a metadata field of the customer; an existing field with the same key is replaced.
        /// </summary>
        public void AddDet(CustomerMetaKey key, string value, EnDataType dataType = EnDataType.String)
        {
            // Null entries go too, so the list holds at most one row per key: AddDet(k, "a") then
            // AddDet(k, "b") leaves one row with "b".
            _metaDataList.RemoveAll(q => q == null || q.MetaKey == key);
            // EntityGuid is the customer's Guid as it is now; SaveAsync sets it again on every row
            // before writing.
            _metaDataList.Add(new CustomerMetaDataBusiness(ContextGuid)
            {
                EntityGuid = Guid,
                EntityType = EntityPart.Customer,
                MetaKey = key,
                Value = value,
                DataType = dataType,
                ContextGuid = ContextGuid
            });
        }

        /// <summary>
        /// Phone numbers of the customer's detail account; they replace the stored ones on the next
        /// SaveAsync once a number was added here or the list was loaded.
        /// </summary>
        public List<TafsilNumberBusiness> TafsilNumbers { get; } = new List<TafsilNumberBusiness>();

        /// <summary>
        /// Null numbers are ignored. The number is bound to this customer's account and context,
        /// and setting the flag makes the next SaveAsync rewrite the whole stored list.
        /// </summary>
        public void AddTafsilNumbers(TafsilNumberBusiness number)
        {
            if (number == null)
                return;
            number.TafsilGuid = Guid;
            number.ContextGuid = ContextGuid;
            TafsilNumbers.Add(number);
            _numbersChanged = true;
        }

        public async Task LoadTafsilNumbersAsync(CancellationToken token = default, string tranName = "")
        {
            // Reads the stored numbers of this account; a null result is treated as none.
            var numbers = await ClsCache.GetCache(ContextGuid).CacheRepository.ITafsilNumberRepository.GetAllAsync(Guid, token, tranName);
            TafsilNumbers.Clear();
            TafsilNumbers.AddRange(numbers ?? new List<TafsilNumberBusiness>());
            // Marking the list changed after a plain load means the next SaveAsync deletes and
            // writes back the same numbers, plus any added afterwards.
            _numbersChanged = true;
        }

        /// <summary>
        /// The stored phone numbers of the customer's detail account; the customer is not changed
        /// (the fiscal-year transfer reads them from the old year's customer).
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetTafsilNumbersAsync(CancellationToken token = default, string tranName = "")
        {
            // Returns a new list and leaves TafsilNumbers and the changed flag untouched.
            var numbers = await ClsCache.GetCache(ContextGuid).CacheRepository.ITafsilNumberRepository.GetAllAsync(Guid, token, tranName);
            return numbers?.ToList() ?? new List<TafsilNumberBusiness>();
        }

        /// <summary>
        /// Saves the customer with the given numbers as its detail account's numbers (the
        /// fiscal-year transfer saves a customer copied into the new year this way).
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem enSystem, IEnumerable<TafsilNumberBusiness> tafsilNumbers, CancellationToken token = default)
        {
            // A null sequence leaves TafsilNumbers empty; with the flag set on the next line, the
            // save then deletes every stored number of the account.
            TafsilNumbers.Clear();
            foreach (var number in tafsilNumbers ?? Enumerable.Empty<TafsilNumberBusiness>())
                AddTafsilNumbers(number);
            _numbersChanged = true;
            return SaveAsync(enSystem, token);
        }

        /// <summary>
        /// The person windows' and the Excel import's form of the save: the numbers (where given) become the detail
        /// account's numbers and the face and signature pictures (where given) are stored as this customer's files.
        /// The message code, the web login, timeout, await4send and messageSender of this form have no use here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool isFromServer, bool isTemp, short messageType, bool sendToServer,
            Priority priority, bool awaitOnSemaphore = true, string CustomerUserName = "", string CustomerPassword = "", int timeout = 60000,
            bool await4send = false, List<TafsilNumberBusiness> lstTafsilNumber = null, short tryCount = 10, string tranName = "",
            FileInfoBusiness faceExtension = null, FileInfoBusiness signExtension = null, PacketParser.BusinessLayer.Interfaces.IMessageSender messageSender = null,
            CancellationToken cancellationToken = default)
        {
            // Null leaves TafsilNumbers and the flag as they were; an empty list clears the stored
            // numbers on save.
            if (lstTafsilNumber != null)
            {
                TafsilNumbers.Clear();
                foreach (var number in lstTafsilNumber)
                    AddTafsilNumbers(number);
                _numbersChanged = true;
            }
            // Only system, cancellation token, sendToServer, priority, tryCount, tranName and
            // awaitOnSemaphore reach the core save.
            var ret = await SaveAsync(system, cancellationToken, sendToServer, priority, tryCount, tranName, awaitOnSemaphore);
            // Where is evaluated lazily per picture, so an error from the face picture's save
            // filters out the signature picture. Both run only after the customer's save has
            // returned.
            foreach (var file in new[] { faceExtension, signExtension }.Where(q => q != null && !ret.HasError))
            {
                file.EntityGuid = Guid;
                ret.AddReturnedValue(await file.SaveAsync(system, 0, sendToServer, priority, awaitOnSemaphore, false, tryCount, "", cancellationToken));
            }
            return ret;
        }

        /// <summary>
        /// Clearing does not delete stored rows: with an empty list SaveAsync skips metadata, and
        /// GetMetaDataListAsync reloads from the store.
        /// </summary>
        public void ClearListMetaData() => _metaDataList.Clear();

        /// <summary>
        /// First row with the key, or null when there is none; null entries are skipped by the ?.
        /// test.
        /// </summary>
        public string GetDet(CustomerMetaKey key) => _metaDataList.FirstOrDefault(q => q?.MetaKey == key)?.Value;

        /// <summary>
        /// Reads all metadata rows stored for the customer Guid and wraps each as a customer row; a
        /// null result gives an empty list.
        /// </summary>
        public static async Task<IEnumerable<CustomerMetaDataBusiness>> GetMetaDataListAsync(string contextGuid, Guid customerGuid, CancellationToken token = default, string tranName = "")
        {
            var rows = await MetaDataBusiness.GetAllAsync(contextGuid, new PacketParser.Filters.MetaDataFilter
            {
                EntityGuid = customerGuid,
                EntityType = EntityPart.Customer
            }, token, tranName);
            return rows?.Select(q => new CustomerMetaDataBusiness(contextGuid, q)).ToList() ?? new List<CustomerMetaDataBusiness>();
        }

        public async Task LoadMetaDataAsync(CancellationToken token = default, string tranName = "")
        {
            // Replaces the in-memory rows, so AddDet changes not yet saved are lost.
            var rows = await GetMetaDataListAsync(ContextGuid, Guid, token, tranName);
            _metaDataList.Clear();
            _metaDataList.AddRange(rows);
        }

        /// <summary>
        /// The customer's metadata rows; reload (or rows not loaded yet) reads them again first.
        /// </summary>
        public async Task<IReadOnlyList<CustomerMetaDataBusiness>> GetMetaDataListAsync(bool reload = false, CancellationToken token = default, string tranName = "")
        {
            // An empty list also triggers a read, so a customer with no stored rows reads the
            // store on every call. A copy is returned, so changes to it do not reach
            // _metaDataList.
            if (reload || _metaDataList.Count == 0)
                await LoadMetaDataAsync(token, tranName);
            return _metaDataList.ToList();
        }

        #endregion

        #region Account (tafsil)

        /// <summary>
        /// The customer's detail account (a new one for a customer not saved yet); the same instance
        /// every call, so what a caller sets on it (IsSpecial, Description, group) is stored by SaveAsync.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system = default, CancellationToken token = default, string tranName = "")
            => _tafsil ??= await TafsilBusiness.GetAsync(ContextGuid, system, Guid, tranName, token)
                           ?? new TafsilBusiness(ContextGuid) { Guid = Guid, HType = HesabType.Customers };

        /// <summary>
        /// Cached account instance, filled only by GetTafsilAsync; SaveTafsilAsync saves this
        /// instance when present, so edits made on it are stored, else it reads the account from
        /// the database on each save.
        /// </summary>
        private TafsilBusiness _tafsil;

        /// <summary>
        /// Code of the customer's detail account; a code set by SetCodeAsync and not yet saved wins.
        /// </summary>
        public async Task<long> GetCodeAsync(EnSystem system, string tranName = "", CancellationToken token = default)
        {
            // A pending code wins even before saving: after SetCodeAsync(…, 1005) this returns
            // 1005 until a successful SaveAsync clears _code, then the account's code.
            if (_code.HasValue)
                return _code.Value;
            return (await GetTafsilAsync(system, token, tranName))?.Code ?? 0;
        }

        /// <summary>
        /// Gives the customer's detail account a new code; it is stored with the next SaveAsync.
        /// </summary>
        public Task SetCodeAsync(EnSystem system, long code, string tranName = "", CancellationToken token = default)
        {
            // Only remembers the code; nothing is checked or written until SaveTafsilAsync runs
            // inside SaveAsync.
            _code = code;
            return Task.CompletedTask;
        }

        public void SetVisitorGuid(Guid visitorGuid) => _visitorGuid = visitorGuid;

        /// <summary>
        /// Example: no marketer on the customer and a null default gives Guid.Empty.
        /// </summary>
        public Guid GetVisitorGuid(Guid? defaultVisitorGuid, string tranName = "")
            => _visitorGuid != Guid.Empty ? _visitorGuid : defaultVisitorGuid ?? Guid.Empty;

        /// <summary>
        /// The customer's own marketer, else defaultVisitorGuid, else none.
        /// </summary>
        public Task<Guid> GetVisitorGuidAsync(Guid? defaultVisitorGuid, CancellationToken token = default, string tranName = "")
            => Task.FromResult(GetVisitorGuid(defaultVisitorGuid, tranName));

        /// <summary>
        /// A null or empty RoleGuid yields null without a repository call.
        /// </summary>
        public Task<CustomerRoleBusiness> GetRoleAsync(CancellationToken token = default, string tranName = "")
            => (RoleGuid ?? Guid.Empty) == Guid.Empty
                ? Task.FromResult<CustomerRoleBusiness>(null)
                : CustomerRoleBusiness.GetAsync(ContextGuid, RoleGuid.Value, token, tranName);

        public Task<CusGroupBusiness> GetGroupAsync(CancellationToken token = default, string tranName = "")
            => CusGroupBusiness.GetAsync(ContextGuid, GroupGuid, token, tranName);

        #endregion

        #region Read

        /// <summary>
        /// Each call resolves the context's cache again and takes its customer repository.
        /// </summary>
        private static ICustomerRepository Repository(string contextGuid) => ClsCache.GetCache(contextGuid).CacheRepository.ICustomer;

        /// <summary>
        /// The customer repository also serves as this entity's IEditableDelivery.
        /// </summary>
        public IEditableDelivery GetRepository() => Repository(ContextGuid);

        /// <summary>
        /// An empty Guid yields null without touching the repository; system is not passed on.
        /// </summary>
        public static Task<CusBusiness> GetAsync(string contextGuid, EnSystem system, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? Task.FromResult<CusBusiness>(null) : Repository(contextGuid).GetAsync(guid, token, tranName);

        public static Task<CusBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => GetAsync(contextGuid, EnSystem.None, guid, token, tranName);

        /// <summary>
        /// By account code; there is no check for zero here.
        /// </summary>
        public static Task<CusBusiness> GetAsync(string contextGuid, long code, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAsync(code, token, tranName);

        public static CusBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? null : Repository(contextGuid).Get(guid, token, tranName);

        /// <summary>
        /// ResendNotSentsAsync reads each unsent customer through this method.
        /// </summary>
        public static Task<CusBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetFromDatabaseAsync(guid, token, tranName);

        /// <summary>
        /// Same lookup as GetAsync by code; system is not used.
        /// </summary>
        public static Task<CusBusiness> GetByCodeAsync(string contextGuid, EnSystem system, long code, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAsync(code, token, tranName);

        /// <summary>
        /// Another customer (not excludeGuid) with the same name and family, if one exists.
        /// </summary>
        public static Task<CusBusiness> GetByNameAsync(string contextGuid, string name, string family, Guid excludeGuid, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetByNameAsync(name, family, excludeGuid, token, tranName);

        /// <summary>
        /// The next free account code for a customer of the group (from the group's tafsil group).
        /// </summary>
        public static async Task<long> GetNextCodeAsync(string contextGuid, Guid cusGroupGuid, CancellationToken token = default, string tranName = "")
        {
            // Returns 0 when the group is missing, has no tafsil group or the code lookup reports
            // an error, so 0 means no code could be found.
            var group = await CusGroupBusiness.GetAsync(contextGuid, cusGroupGuid, token, tranName);
            if (group == null || group.TafsilGroupGuid == Guid.Empty)
                return 0;
            var next = await TafsilBusiness.NextCodeInGroupAsync(contextGuid, EnSystem.None, group.TafsilGroupGuid, token, tranName);
            return next.HasError ? 0 : next.value;
        }

        public static Task<CusBusiness> GetByNationalCodeAsync(string contextGuid, string nationalCode, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetByNationalCodeAsync(nationalCode, token, tranName);

        /// <summary>
        /// The repository matches on both user name and password.
        /// </summary>
        public static Task<CusBusiness> GetByUserNameAsync(string contextGuid, string userName, string password, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetByUserNameAsync(userName, password, token, tranName);

        #endregion

        #region Save

        /// <summary>The checks of the person together with the numbers it is to be saved with: a number may stand once.</summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, List<TafsilNumberBusiness> lstTafsilNumber, CancellationToken token = default)
        {
            var ret = await CheckValidationAsync(system, token);
            // Entries with a null or non-positive OriginalNumber are not checked; each value that
            // occurs more than once adds one error, shown with its first entry's display form.
            foreach (var number in (lstTafsilNumber ?? new List<TafsilNumberBusiness>()).Where(q => q?.OriginalNumber > 0)
                         .GroupBy(q => q.OriginalNumber).Where(q => q.Count() > 1))
                ret.AddError($"شماره {number.First().NumberForDisplay()} تکراری است");
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // No check returns early, so ret collects every problem at once.
                if (Guid == Guid.Empty)
                    ret.AddError("شناسه مشتری خالی است");
                // FullName falls back to Name and Family, so either an explicit full name or a
                // name suffices.
                if (string.IsNullOrWhiteSpace(FullName))
                    ret.AddError("نام مشتری را وارد نمایید");
                if (GroupGuid == Guid.Empty)
                    ret.AddError("گروه مشتری را انتخاب نمایید");
                if (!string.IsNullOrWhiteSpace(User))
                {
                    // Only when a user name is set; this customer's Guid is passed so its own user
                    // name does not count, and false means another customer holds it.
                    if (!await Repository(ContextGuid).CheckUserNameAsync(Guid, User, token, tranName))
                        ret.AddError($"نام کاربری {User} قبلا ثبت شده است");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a token-cancelled error rather than thrown to the
                // caller.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Stores the customer, its detail account (created on first save, with the next free code
        /// of the group's tafsil group unless a code was set) and its metadata, all in one
        /// transaction (or the caller's when tranName is given); then sends it when sendToServer is
        /// set and the buffer is on.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool sendToServer = true,
            Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", bool awaitOnSemaphore = true)
        {
            // Without tranName the method opens, commits or rolls back its own transaction under a
            // fresh Guid name; with one, the caller's transaction is used and the caller decides
            // its end.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Decided once for the whole save: it needs the caller's flag, the context's
                // buffer and a system other than WebService. Example: SaveRangeAsync with isSync
                // false saves as WebService, so nothing is sent back.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.WebService;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CusBusiness/SaveAsync", 60000, token))
                {
                    // Leaves before any transaction is begun, so finally skips TransactionDestiny.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the caller owns the transaction; finally also checks autoTran,
                    // so only a transaction begun here is ended here.
                    transactionHasBeenCreated = true;
                    // Validation runs under the same transaction name, after the semaphore is
                    // held.
                    ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // The account is written before the customer row; on error the customer row is
                    // not written and finally passes the error state to TransactionDestiny.
                    ret.AddReturnedValue(await SaveTafsilAsync(system, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // The status is set before the row is written, so the stored row carries
                    // NotSent; if the background send does not complete, ResendNotSentsAsync finds
                    // it.
                    if (sendToServer)
                        ServerStatus = ServerStatusForClient.NotSent;
                    ret.AddReturnedValue(await Repository(ContextGuid).SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // Stored numbers are deleted first, then the non-null ones are written, but
                    // only if the deletion reported no error; an empty list leaves the account
                    // with no numbers.
                    if (_numbersChanged)
                    {
                        var numbers = ClsCache.GetCache(ContextGuid).CacheRepository.ITafsilNumberRepository;
                        ret.AddReturnedValue(await numbers.RemoveAsync(Guid, tryCount, token, tranName));
                        foreach (var number in TafsilNumbers.Where(q => q != null))
                            number.TafsilGuid = Guid;
                        if (!ret.HasError && TafsilNumbers.Count > 0)
                            ret.AddReturnedValue(await numbers.SaveRangeAsync(TafsilNumbers.Where(q => q != null).ToList(), tryCount, token, tranName));
                        if (ret.HasError)
                            return ret;
                    }
                    // Metadata errors do not return early, but they set ret.HasError, which
                    // finally passes to TransactionDestiny.
                    if (_metaDataList.Count > 0)
                    {
                        ret.AddReturnedValue(await MetaDataBusiness.RemoveRangeAsync(ContextGuid, Guid, EntityPart.Customer, token, tranName));
                        ret.AddReturnedValue(await MetaDataBusiness.SaveRangeAsync(_metaDataList.Where(q => q != null).Select(q =>
                        {
                            // Each row is rebound to this customer's Guid as it is cast for
                            // saving.
                            q.EntityGuid = Guid;
                            return (MetaDataBusiness)q;
                        }).ToList(), token, tryCount, tranName));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only a transaction begun by this call is ended here; ret.HasError decides how
                // TransactionDestiny ends it.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // After a successful save the pending code is on the account, so GetCodeAsync
                // reads the account from then on.
                if (!ret.HasError)
                    _code = null;
                // The send starts after the transaction has ended and is not awaited; its outcome
                // only shows through the stored server status.
                if (!ret.HasError && sendToServer)
                    _ = Task.Run(() => Send2ServerAsync(token, system, priority));
            }
            return ret;
        }

        /// <summary>
        /// Picks the account from the cached instance, else the database, else a new Customers
        /// account with this Guid, then fills group, code, name and status and saves it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveTafsilAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var tafsil = _tafsil ?? await TafsilBusiness.GetFromDatabaseAsync(ContextGuid, system, Guid, tranName, token)
                         ?? new TafsilBusiness(ContextGuid) { Guid = Guid, HType = HesabType.Customers };
            // TafsilGroupGuid falls back to the customer group's tafsil group; when both are empty
            // the account keeps its own group.
            if (TafsilGroupGuid != Guid.Empty)
                tafsil.TafsilGroupGuid = TafsilGroupGuid;
            // Code choice: a pending code wins; else an account with a positive code keeps it;
            // else the group's next free code is taken, e.g. a new account with Code 0 gets 1023
            // if that is the group's next code.
            if (_code.HasValue)
                tafsil.Code = _code.Value;
            else if (tafsil.Code <= 0)
            {
                var next = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, system, tafsil.TafsilGroupGuid, token, tranName);
                ret.AddReturnedValue(next);
                if (ret.HasError)
                    return ret;
                tafsil.Code = next.value;
            }
            // The account's name follows FullName on every save.
            tafsil.Name = FullName;
            tafsil.Status = Status;
            tafsil.Modified = DateTime.Now;
            // tranName is passed on, so the account write joins the customer's transaction.
            ret.AddReturnedValue(await tafsil.SaveAsync(system, true, token, false, false, 10, false, 10, tranName));
            return ret;
        }

        /// <summary>
        /// Stores customers that came over the wire. With onlyDatabase they are written as they are
        /// in one transaction; otherwise each goes through SaveAsync (account, metadata) and is sent
        /// on to the main web service when saveToMasterWebservice is set.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<SaveResponse>>> SaveRangeAsync(string contextGuid, bool isSync, bool saveToMasterWebservice,
            IEnumerable<WebCus> data, CancellationToken token = default, bool OnlyDatabase = true)
        {
            // value is never null; null or empty input returns an empty, successful result.
            var ret = new ReturnedSaveFuncInfoWithValue<List<SaveResponse>> { value = new List<SaveResponse>() };
            var items = data?.Where(q => q != null).ToList();
            if (items == null || items.Count == 0)
                return ret;
            // Database-only path: all items are written as they are in one transaction, with no
            // account, metadata or send step.
            if (OnlyDatabase)
            {
                var tranName = Guid.NewGuid().ToString();
                var transactionHasBeenCreated = false;
                try
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when BeginTransactionAsync reported an error, so finally still ends
                    // the transaction.
                    transactionHasBeenCreated = true;
                    if (!ret.HasError)
                        ret.AddReturnedValue(await Repository(contextGuid).SaveRangeAsync(items, token, tranName));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (transactionHasBeenCreated)
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
                // Every response gets the same success flag and message, so one failure marks all
                // items as failed.
                ret.value.AddRange(items.Select(q => new SaveResponse(0, q.Guid, DateTime.Now, !ret.HasError, ret.ErrorMessage, ret.ErrorMessage) { HostRefrenced = q.HostRefrenced }));
                return ret;
            }
            // Each item is mapped and saved through SaveAsync in its own transaction; a failure
            // does not stop the rest, and items that map to null get no response.
            foreach (var web in items)
            {
                // On cancellation the responses gathered so far are returned with the cancelled
                // error.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var bus = await CustomerMapper.Instance.MapAsync(contextGuid, web, (CusBusiness)null, "", token);
                if (bus == null)
                    continue;
                // isSync saves as Server; otherwise as WebService, which makes SaveAsync skip
                // sending.
                var saved = await bus.SaveAsync(isSync ? EnSystem.Server : EnSystem.WebService, token, saveToMasterWebservice);
                ret.AddReturnedValue(saved);
                ret.value.Add(new SaveResponse(0, web.Guid, DateTime.Now, !saved.HasError, saved.ErrorMessage, saved.ErrorMessage) { HostRefrenced = web.HostRefrenced });
            }
            return ret;
        }

        /// <summary>Whether the current cashier's access lets them add a person (false where it can not be read).</summary>
        public Task<bool> CanInsertAsync(CancellationToken token = default) => HasAccessAsync(q => q.Customer_Insert, token);

        /// <summary>Whether the current cashier's access lets them edit a person (false where it can not be read).</summary>
        public Task<bool> CanUpdateAsync(CancellationToken token = default) => HasAccessAsync(q => q.Customer_Update, token);

        /// <summary>Whether the current cashier's access lets them delete a person (false where it can not be read).</summary>
        public Task<bool> CanDeleteAsync(CancellationToken token = default) => HasAccessAsync(q => q.Customer_Delete, token);

        /// <summary>
        /// Any exception while reading the current cashier or their access is logged and yields
        /// false.
        /// </summary>
        private async Task<bool> HasAccessAsync(Func<PacketParser.Access.CustomerAccess, bool> right, CancellationToken token)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = await cashier.GetUserAccessAsync(token);
                return right(access.Customers);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, IEnumerable<Guid> guids, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // This return happens before a transaction is begun, so finally skips
                // TransactionDestiny.
                if (guids == null || !guids.Any())
                    return ret;
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // guids is enumerated once by Any and again by the repository.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await Repository(contextGuid).DeleteRangeAsync(guids, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Moves the customers of the given price type to the role.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(string contextGuid, EnPriceType priceType, Guid roleGuid,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).UpdateRoleGuidAsync(priceType, roleGuid, token, tranName);

        /// <summary>
        /// A null list is passed on as an empty one.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(string contextGuid, List<Guid> customerGuids, Guid roleGuid,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).UpdateRoleGuidAsync(customerGuids ?? new List<Guid>(), roleGuid, token, tranName);

        /// <summary>
        /// A null list is passed on as an empty one.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(string contextGuid, List<Guid> customerGuids, ReturnedState state,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).ChangeChequeBargashtiValidationAsync(customerGuids ?? new List<Guid>(), state, token, tranName);

        /// <summary>
        /// A null list is passed on as an empty one.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> ChangeOrderTasvieTimeValidationAsync(string contextGuid, List<Guid> customerGuids, ReturnedState state,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).ChangeOrderTimeValidationAsync(customerGuids ?? new List<Guid>(), state, token, tranName);

        /// <summary>
        /// Gives every customer of the group the group's Special flag.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateSpecialAsync(string contextGuid, Guid groupGuid, bool special,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var members = await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact.GetAllAsync(
                    new EntityCache.Filters.CustomerCompactFilter { GroupGuid = groupGuid, Status = null }, token, tranName);
                var customers = new List<CusBusiness>();
                foreach (var member in members ?? Enumerable.Empty<CusCompactBusiness>())
                {
                    // Each member is loaded in full; those already holding the flag are skipped,
                    // so only changed customers are written.
                    var cus = await GetAsync(contextGuid, member.Guid, token, tranName);
                    if (cus == null || cus.Special == special)
                        continue;
                    cus.Special = special;
                    cus.Modified = DateTime.Now;
                    cus.ServerStatus = ServerStatusForClient.NotSent;
                    customers.Add(cus);
                }
                if (customers.Count > 0)
                    ret.AddReturnedValue(await Repository(contextGuid).SaveRangeAsync(customers, 10, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region Sync

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(ServerStatusForClient status, CancellationToken token = default, string tranName = "")
        {
            // Changes both the in-memory status and the stored one.
            ServerStatus = status;
            return Repository(ContextGuid).UpdateServerStatusAsync(Guid, status, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => Repository(ContextGuid).SetDeliveryAsync(del, token, tryCount, tranName);

        /// <summary>
        /// Stores the server's save response for this customer, inside its own transaction when no
        /// tranName is given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await Repository(ContextGuid).SetSaveResultAsync(item, token, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // With the context's buffer off nothing is sent and an empty, successful result is
                // returned.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "CusBusiness/Send2ServerAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The customer is mapped to a new WebCus and packed into one save request.
                    var web = await CustomerMapper.Instance.MapAsync(ContextGuid, this, new WebCus(), "", token);
                    var paks = WebCus.GenerateSaveRequest(new List<WebCus> { web });
                    // The waiter for this customer's Guid is set up before the data is sent, so it
                    // is in place when the response arrives; it gets the guard's token and a
                    // 300000 ms (five minute) timeout.
                    using (var waiter = new CustomerWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // Sending runs in the background; this method waits on the waiter instead.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var response = await waiter.WaitForSaveResponse("CusBusinessWaiter");
                        ret.AddReturnedValue(response);
                        // Only a response with an error-free result and a value is stored.
                        if (!ret.HasError && response?.value != null)
                            ret.AddReturnedValue(await SetSaveResultAsync(response.value, token));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in ret rather than thrown.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The interface member forwards to the static resend method.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<CusBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);

        /// <summary>
        /// Keeps at most maxParalelTask sends running: with 5, the sixth unsent customer waits
        /// until one of the first five finishes. With 0 or less, every added task is awaited at
        /// once, so sends run one at a time.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            var lockTaken = false;
            try
            {
                // Waiting is cancellable; a cancellation here throws before lockTaken is set, so
                // finally does not release.
                await _resendToServerSemaphore.WaitAsync(token);
                lockTaken = true;
                var guids = await Repository(contextGuid).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var guid in guids)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var bus = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                    // The status comes from the stored row, so customers delivered meanwhile are
                    // skipped.
                    if (bus == null || bus.ServerStatus == ServerStatusForClient.Delivered || bus.ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                        continue;
                    // Each send takes that customer's own send semaphore and runs as
                    // EnSystem.Server.
                    tasks.Add(Task.Run(() => bus.Send2ServerAsync(token, EnSystem.Server), token));
                    if (tasks.Count >= maxParalelTask)
                    {
                        var done = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await done);
                        tasks.Remove(done);
                    }
                }
                // The remaining sends are awaited and their results merged into ret.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (lockTaken)
                    _resendToServerSemaphore.Release();
            }
            return ret;
        }

        #endregion
    }
}
