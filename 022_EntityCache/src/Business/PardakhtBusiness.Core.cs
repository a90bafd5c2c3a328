/*
 * Holds a payment document's header, its five detail-line lists (cash, bank, own cheques,
 * handed-on customer cheques, transfers) and the totals derived from them, and loads, numbers and
 * records saves of payments through the per-context repository that ClsCache.GetCache(ContextGuid)
 * returns. Every cache, repository and database access is resolved from ContextGuid, so the
 * constructor's value decides which context all other members work on. Lines enter through
 * AddToDetList or AddRangeToDetList, which stamp MasterGuid and an ordinal and raise OnSumChanged;
 * RemoveFromDetList raises the same event. The payment number and the stored prior copy are each
 * fetched lazily and then kept in fields.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs.Sanad;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The header fields, totals and detail lines of a payment document (cash, bank, own cheques,
    /// customer cheques handed on and transfers): the state the other pieces of PardakhtBusiness
    /// and its callers read, on the pattern of ReceptionBusiness.
    /// </summary>
    public partial class PardakhtBusiness
    {
        /// <summary>
        /// Payment number; 0 means none yet. GetId2Async fills it only while ChangeStatus is New,
        /// and SetId2 overwrites it directly.
        /// </summary>
        private int _id2;
        private bool _isTemp;
        /// <summary>
        /// The order passed to the constructor, null when none is given.
        /// </summary>
        private OrderBusiness _masterOrder;
        /// <summary>
        /// Stored copy read once by GetOldItemAsync and reused on every later call.
        /// </summary>
        private PardakhtBusiness _oldPardakht;
        /// <summary>
        /// Container of links to related documents, created on first use by AddToLinkedSanadsAsync.
        /// </summary>
        private TableRelationShipBusiness _linkedSanad;
        /// <summary>
        /// Each instance starts with its own random Guid until the setter replaces it.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        /// <summary>
        /// Written only by SetTafsilGuidAsync, because TafsilGuid has no setter.
        /// </summary>
        private Guid _tafsilGuid;
        private DateTime _date = DateTime.Now;
        /// <summary>
        /// Never null, since the Description setter maps null to "".
        /// </summary>
        private string _description = "";
        private EntityChangeSt _changeStatus;

        public PardakhtBusiness(string contextGuid, OrderBusiness order = null)
        {
            // ContextGuid picks the cache that every repository, database and lookup call below
            // uses.
            ContextGuid = contextGuid;
            _masterOrder = order;
        }

        /// <summary>
        /// With several handlers, Invoke runs them in order and returns only the last one's Task;
        /// the callers here discard that Task, so they neither wait for the handlers nor see their
        /// asynchronous failures.
        /// </summary>
        public event Func<object, EventArgs, Task> OnSumChanged;
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved from the cache on every read rather than stored, so it follows the context
        /// currently registered for ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht;
        public override Document SanadType => Document.Pardakht;
        /// <summary>
        /// Same value as SanadType.
        /// </summary>
        public Document AsType => Document.Pardakht;
        public EnKhazaneMaster Type { get; set; } = EnKhazaneMaster.Pardakht;

        public override Guid Guid { get => _guid; set => _guid = value; }
        public override EntityChangeSt ChangeStatus { get => _changeStatus; set => _changeStatus = value; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public short StatusId { get; set; }
        public Guid CashierGuid { get; set; }
        public ENSource Source { get; set; }
        public string AndroidIme { get; set; }
        public string CpuSerial { get; set; }
        public string HddSerial { get; set; }
        public string LkSerial { get; set; }
        public string Ip { get; set; }
        public bool IsRead { get; set; }
        public Guid UserGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid => _tafsilGuid;
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public PardakhtMetaData MetaData { get; set; }
        public DateTime? DateUtc { get; set; }
        public DateTime? TransferDate { get; set; }

        public DateTime Date
        {
            get => _date;
            set => _date = value;
        }
        /// <summary>
        /// Alias of Date; reading or writing it goes through to _date.
        /// </summary>
        public DateTime DateM
        {
            get => Date;
            set => Date = value;
        }
        public DateTime DateSabt { get; set; } = DateTime.Now;
        public string DateSh => Calendar.MiladiToShamsi(Date);
        /// <summary>
        /// No zero padding: 9:05 gives "9:5".
        /// </summary>
        public string Time => $"{Date.Hour}:{Date.Minute}";

        public string Description
        {
            get => _description;
            set => _description = value?.FixString() ?? "";
        }

        /// <summary>
        /// A payment already Sent or Archived counts as temp even when IsTemp was set to false.
        /// </summary>
        public bool IsTemp
        {
            get => GetIsTemp();
            set => _isTemp = value;
        }
        public override bool GetIsTemp() => _isTemp || ServerStatus == ServerStatusForClient.Sent || ServerStatus == ServerStatusForClient.Archived;
        public override DateTime GetDate() => Date;
        /// <summary>
        /// Completes at once with the stored SanadNo; no lookup is made.
        /// </summary>
        public override Task<int> GetSanadNumberAsync(CancellationToken token, string tranName = "") => Task.FromResult(SanadNo);

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public bool? DeliveryStatus { get; set; }
        public string HostRefrenced { get; set; }

        #region Detail lines

        /// <summary>
        /// The lists are settable and may be replaced by null; every reader below guards with ?. or
        /// ??, so a null list counts as empty.
        /// </summary>
        public List<PardakhtNaghdBusiness> Naghd { get; set; } = new List<PardakhtNaghdBusiness>();
        public List<PardakhtBankBusiness> Bank { get; set; } = new List<PardakhtBankBusiness>();
        public List<PardakhtCheckShBusiness> CheckSh { get; set; } = new List<PardakhtCheckShBusiness>();
        public List<PardakhtCheckMBusiness> CheckM { get; set; } = new List<PardakhtCheckMBusiness>();
        public List<Sanad_DetBusiness> Enteghal { get; set; } = new List<Sanad_DetBusiness>();

        public int NaghdCount => Naghd?.Count ?? 0;
        public int BankCount => Bank?.Count ?? 0;
        /// <summary>
        /// A payment's bank lines are all transfers; it has no card-reader (POS) lines.
        /// </summary>
        public int PossCount => 0;
        public int CheckShCount => CheckSh?.Count ?? 0;
        public int CheckMCount => CheckM?.Count ?? 0;

        public decimal SumNaghd => Naghd?.Sum(p => p.Price) ?? 0;
        public decimal SumBank => Bank?.Sum(p => p.Price) ?? 0;
        /// <summary>
        /// Equal to SumBank, since every bank line of a payment is a transfer.
        /// </summary>
        public decimal SumBankHavale => SumBank;
        public decimal SumPoss => 0;
        public decimal SumCheckSh => CheckSh?.Sum(p => p.Price) ?? 0;
        public decimal SumCheckM => CheckM?.Sum(p => p.Price) ?? 0;
        /// <summary>
        /// A transfer line carries its amount on one side, debit or credit.
        /// </summary>
        public decimal SumEnteghal => Enteghal?.Sum(p => p.Debit + p.Credit) ?? 0;
        /// <summary>
        /// Example: cash 100, bank 200, one own cheque of 50, no customer cheques and a transfer
        /// with Debit 0 and Credit 30 give 100 + 200 + 50 + 0 + 30 = 380.
        /// </summary>
        public decimal Sum => SumNaghd + SumBank + SumCheckSh + SumCheckM + SumEnteghal;

        /// <summary>
        /// A new list on each read, in the order cash, bank, own cheques, customer cheques.
        /// </summary>
        public IReadOnlyCollection<BaseKhazaneDetail> DetailList
        {
            get
            {
                // Transfer lines (Enteghal) are not included, so anything derived from this list,
                // such as NextOrdinal, leaves them out.
                var list = new List<BaseKhazaneDetail>();
                list.AddRange(Naghd ?? new List<PardakhtNaghdBusiness>());
                list.AddRange(Bank ?? new List<PardakhtBankBusiness>());
                list.AddRange(CheckSh ?? new List<PardakhtCheckShBusiness>());
                list.AddRange(CheckM ?? new List<PardakhtCheckMBusiness>());
                return list;
            }
        }

        /// <summary>
        /// Adds a line to the list of its kind, gives it the next ordinal and raises OnSumChanged.
        /// </summary>
        public void AddToDetList(BaseKhazaneDetail item, EnSystem system, CancellationToken token = default)
        {
            // A null item is ignored without raising OnSumChanged.
            if (item == null) return;
            item.MasterGuid = Guid;
            // The ordinal is computed before the item joins a list, so it does not count against
            // itself.
            item.SetOrdinal(system, NextOrdinal(token), token);
            switch (item)
            {
                case PardakhtNaghdBusiness naghd: (Naghd ??= new List<PardakhtNaghdBusiness>()).Add(naghd); break;
                case PardakhtBankBusiness bank: (Bank ??= new List<PardakhtBankBusiness>()).Add(bank); break;
                case PardakhtCheckShBusiness checkSh: (CheckSh ??= new List<PardakhtCheckShBusiness>()).Add(checkSh); break;
                case PardakhtCheckMBusiness checkM: checkM.MasterGuid = Guid; (CheckM ??= new List<PardakhtCheckMBusiness>()).Add(checkM); break;
                case Sanad_DetBusiness det: (Enteghal ??= new List<Sanad_DetBusiness>()).Add(det); break;
                // By this point the rejected item already carries this payment's MasterGuid and an
                // ordinal even though it was not added.
                default: throw new ArgumentException($"{item.GetType().Name} is not a payment line", nameof(item));
            }
            _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes a line off its list and raises OnSumChanged; a line not on the payment is ignored.
        /// </summary>
        public void RemoveFromDetList(BaseKhazaneDetail item)
        {
            // List.Remove matches by the item's Equals; a null item falls to the default arm, so
            // nothing is removed and no event is raised.
            var removed = item switch
            {
                PardakhtNaghdBusiness naghd => Naghd?.Remove(naghd) == true,
                PardakhtBankBusiness bank => Bank?.Remove(bank) == true,
                PardakhtCheckShBusiness checkSh => CheckSh?.Remove(checkSh) == true,
                PardakhtCheckMBusiness checkM => CheckM?.Remove(checkM) == true,
                Sanad_DetBusiness det => Enteghal?.Remove(det) == true,
                _ => false
            };
            if (removed)
                _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddRangeToDetList(IEnumerable<BaseKhazaneDetail> items, EnSystem system = EnSystem.None, CancellationToken token = default)
        {
            // A null sequence adds nothing; each item gets the next ordinal in turn and raises its
            // own OnSumChanged.
            foreach (var item in items ?? Enumerable.Empty<BaseKhazaneDetail>())
                AddToDetList(item, system, token);
        }

        /// <summary>
        /// 0 for an empty document, otherwise the highest ordinal plus one.
        /// </summary>
        public int NextOrdinal(CancellationToken token = default)
        {
            var lines = DetailList;
            // Example: lines with ordinals 0, 1 and 4 give 5; an empty payment gives 0.
            return lines.Any() ? lines.Max(p => p.Ordinal) + 1 : 0;
        }

        #endregion

        #region Number, account

        /// <summary>
        /// The payment number; a new payment that has none yet takes the next free one.
        /// </summary>
        public async Task<int> GetId2Async(CancellationToken token = default, string tranName = "")
        {
            // Only a new payment without a number asks the repository; an edited payment whose
            // number is 0 keeps returning 0.
            if (_id2 == 0 && ChangeStatus == EntityChangeSt.New)
                _id2 = await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.NextId2Async(token, tranName);
            return _id2;
        }

        /// <summary>
        /// Overwrites the number with no check; a non-zero value is what later GetId2Async calls
        /// return.
        /// </summary>
        public void SetId2(int value, CancellationToken token = default) => _id2 = value;

        /// <summary>
        /// Asks the repository for the next number without storing it on any instance.
        /// </summary>
        public static Task<int> NextId2Async(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.NextId2Async(token, tranName);

        public Task SetTafsilGuidAsync(Guid tafsilGuid, EnSystem system, CancellationToken token, string tranName = "")
        {
            // Completes synchronously; the stored value is what GetTafsilAsync and the voucher
            // rows read.
            _tafsilGuid = tafsilGuid;
            return Task.CompletedTask;
        }

        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token, string tranName = "", bool useCache = true)
        {
            // An unset account returns null without any lookup.
            if (TafsilGuid == Guid.Empty) return null;
            return useCache ? await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token)
                : await TafsilBusiness.GetFromDatabaseAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        public async Task<string> GetUserNameAsync(CancellationToken token, string tranName = "")
        {
            // An unset user, or a user the lookup does not find, gives "".
            if (UserGuid == Guid.Empty) return "";
            return (await CashierBusiness.GetAsync(ContextGuid, UserGuid, token, tranName))?.Name ?? "";
        }

        public string AutoTitle(ENAction act)
        {
            var s = act switch
            {
                ENAction.Add => "صدور",
                ENAction.Edit => "ویرایش",
                ENAction.Delete => "حذف",
                ENAction.Report => "مشاهده",
                _ => ""
            };
            // Uses _id2 directly rather than GetId2Async, so an unnumbered new payment shows 0;
            // Trim drops the edge spaces left by an unknown action or an empty description.
            return $"{s} پرداخت ({_id2}) {Description}".Trim();
        }

        #endregion

        #region Load

        /// <summary>
        /// A missing payment gives null, or throws when returnNullIfNotExists is false.
        /// </summary>
        public static async Task<PardakhtBusiness> GetAsync(string contextGuid, Guid guid, bool returnNullIfNotExists = true, CancellationToken token = default, string tranName = "")
        {
            // An empty guid gives null without asking the repository, and then throws if
            // returnNullIfNotExists is false.
            var ret = guid == Guid.Empty ? null : await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetAsync(guid, token, tranName);
            if (ret == null && !returnNullIfNotExists)
                throw new KeyNotFoundException($"Pardakht({guid}) is not exists");
            return ret;
        }

        /// <summary>
        /// By payment number.
        /// </summary>
        public static async Task<PardakhtBusiness> GetAsync(string contextGuid, int id2, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var repository = ClsCache.GetCache(contextGuid).CacheRepository.IPardakht;
            // The number is first mapped to a guid; an empty guid means no such payment and gives
            // null.
            var guid = await repository.Id2ToGuidAsync(id2, token, tranName);
            return guid == Guid.Empty ? null : await repository.GetAsync(guid, token, tranName);
        }

        public static Task<PardakhtBusiness> GetFromDbAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetFromDbAsync(guid, token, tranName);

        public static Task<PardakhtReportBusiness> GetReportAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetReportAsync(guid, token, tranName);

        /// <summary>
        /// The stored copy of this payment before the current edit (null for a new one).
        /// </summary>
        public override async Task<BaseSanadBusiness<PardakhtBusiness>> GetOldItemAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            // A new payment has no stored copy and returns null; otherwise the database copy is
            // read once, so later changes in the database are not seen.
            if (_oldPardakht == null && ChangeStatus != EntityChangeSt.New)
                _oldPardakht = await GetFromDbAsync(ContextGuid, Guid, token, tranName);
            return _oldPardakht;
        }

        #endregion

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this method owns the transaction: it makes up a name, begins
            // it, and settles it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.SetSaveResultAsync(item, token, tryCount, tranName));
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
                // Runs after success or failure alike; ret.HasError tells TransactionDestiny how
                // to settle the transaction. With a caller-supplied tranName the caller settles it
                // instead.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
    }
}
