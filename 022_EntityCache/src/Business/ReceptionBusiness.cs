/*
 * Holds one reception document, with its payment lines kept in four lists (ListNaghd, ListBank,
 * ListCheck, ListEnteghal), and works out counts, sums and display strings from those lists on
 * every read. A static resend routine loads the temporary reception reports from the context's
 * cache repository and skips those already Sent or Archived. It queues each remaining report for
 * capped parallel sending, then saves the resulting server and sync status back without sending
 * again. Property setters pass strings through FixString. The list getters create their lists on
 * demand and drop null or disposed lines, and the Guid getter creates an id and registers the
 * instance in the cache on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs.Sanad;
using static PacketParser.Utilities;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Utilities;
using Serilog;
using Log = Serilog.Log;

#pragma warning disable 8632

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception, IHasGuid,
        IHasModified, IHasStatus, IHasJustGuid, IHasSanadNo, ISyncFromClient2Server<ReceptionBusiness>,
        IDeliverableEntity, IEditableDelivery, IEntityCache, IDisposable, IChangeIntegrity,
        IBaseKhazane, IHasContext, IHasSanadStatusReport
    {
        /// <summary>
        /// Stores the context key that every cache and database lookup of this instance goes
        /// through, plus an optional master order; all other state comes from field initializers.
        /// </summary>
        public ReceptionBusiness(string contextGuid, OrderBusiness order = null)
        {
            ContextGuid = contextGuid;
            _masterOrder = order;
        }




        #region SendToServer

        #region Queue

        CancellationTokenSource _send2ServerToken = new CancellationTokenSource();
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Initial and maximum count of one, so at most one caller can hold it at a time.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Instance entry point that forwards every argument unchanged to the static version; no
        /// instance state is used.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,
            string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token,
            string tranName = "", short maxParalelTask = 20)
        {
            ReturnedSaveFuncInfo ret = null!;
            try
            {
                var c1 = ClsCache.GetCache(contextGuid);
                using var rTasks = new ParallelActionTasks<ReceptionReportBusiness>(nameof(ResendNotSentsAsync),
                    maxParalelTask);
                // Loads every temporary reception report for the context; the filter below decides
                // which of them are resent.
                var reports = await c1.CacheRepository.IReceptionReport.GetTempDataAsync(contextGuid, token);
                // Only Archived and Sent are excluded, so NotSent, ReceivedError and any other
                // status are all queued again.
                foreach (var report in reports
                             .Where(p => p.ServerStatus is not (ServerStatusForClient.Archived
                                 or ServerStatusForClient.Sent)))
                {
                    // A report that failed earlier is first reset to NotSent in the repository, so
                    // the stored status shows it as pending while this retry runs.
                    if (report.ServerStatus == ServerStatusForClient.ReceivedError)
                    {
                        await c1.CacheRepository.IReceptionReport.SetServerStatusAfterSaveAsync(report.Guid,
                            ServerStatusForClient.NotSent, token);
                    }

                    // The queue was built with maxParalelTask (default 20) and runs this delegate
                    // per report; c1 is captured, so all sends share one cache instance.
                    rTasks.Enqueue(report, async (r, cancellationToken) =>
                    {
                        // The request body returned by the send is not used here; only the error
                        // flag of the result decides the branch.
                        var (requestBody, retInfo) =
                            await _SendToServer(r, "", cancellationToken, true, false, tranName);
                        if (!retInfo.HasError)
                        {
                            // On success the report is marked Sent and Synced, and it is saved
                            // with doNotSendToServer true so the save does not start another send.
                            r.ServerStatus = ServerStatusForClient.Sent;
                            r.SyncStatus = EntityChangeSt.Synced;
                            await c1.CacheRepository.IReceptionReport.SaveOrUpdateAndSendAsync(r, "", cancellationToken,
                                doNotSendToServer: true, overrideBySanadNo: false, tranName);
                        }
                        else
                        {
                            // On failure the report becomes ReceivedError with SyncStatus None.
                            // The Where filter does not exclude that status, so the next run picks
                            // it up again and resets it to NotSent first.
                            r.ServerStatus = ServerStatusForClient.ReceivedError;
                            r.SyncStatus = EntityChangeSt.None;
                            await c1.CacheRepository.IReceptionReport.SaveOrUpdateAndSendAsync(r, "", cancellationToken,
                                doNotSendToServer: true, overrideBySanadNo: false, tranName);
                        }
                    });
                }

                // Waits for every queued send and returns the combined result that the queue
                // builds.
                ret = await rTasks.WhenAll(true);
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, is logged and turned into an error result
                // carrying the exception message, so callers never see it thrown.
                Log.Error(ex, "خطا در سینک اسناد");
                ret = new ErrorReturnedSaveFuncInfo(ex.Message, null);
                return ret;
            }
        }

    
        #endregion



        #endregion

        #region Private Members

        private int _id2;
        private int _sanadNo;
        private int _deliveryId;
        private OrderBusiness? _masterOrder;
        private OrderBusiness? _oldOrder;
        private DateTime? _deliveryDate;
        /// <summary>
        /// Stored date, read by Date only after its setter has run once; until then this initial
        /// value is ignored.
        /// </summary>
        private DateTime _Date = DateManagment.DateM;
        private DateTime _dateSabt = DateTime.Now;
        private DateTime _modified = DateTime.Now;
        /// <summary>
        /// Set by the Date setter; switches the Date getter from the current DateManagment value to
        /// the stored one.
        /// </summary>
        private bool _ChangeDate;
        private bool oldReceptionGet;
        private bool _isTemp;
        private bool _isChecked;
        private bool _status;
        private List<ReceptionCheckBusiness>? _listCheck;
        private List<ReceptionNaghdBusiness>? _listNaghd;
        private List<ReceptionHavaleBusiness>? _listBank;
        private List<Sanad_DetBusiness>? _listEnteghal;
        private TableRelationShipBusiness? _linkedSanad;
        private string _description;
        private string _hddSerial;
        private string _ip;
        private string _lkSerial;
        private string? _androidIme;
        private string? _cpuSerial;

        private string _hostRefrenced;
        private Guid _tafsilGuid;
        private Guid _guid;
        private Guid _userGuid;
        private Guid _moeinGuid;
        private ReceptionBusiness? _oldReception;
        private ENSource _source;
        private DependencyType _dependencyType;
        private short _sanadSt;
        private ServerStatusForClient _serverStatus;
        private bool? _deliveryStatus;
        private EntityChangeSt _changeStatus;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim oldReceptionGetSemaphore = new SemaphoreSlim(1, 1);
        private readonly int _dbCount;
        private decimal _afterAccount;
        private decimal? _beforeAccount;
        private PaymentMethod _paymentMethod;
        public event Func<object, EventArgs, Task> OnSumChanged;
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;
        public Guid TafsilGuid => _tafsilGuid;

        /// <summary>
        /// Resolved again on each access from the cache registered under ContextGuid, so
        /// ContextGuid must be set before any database work.
        /// </summary>
        public override IDatabaseManager DatabaseManager =>
            ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public override string ContextGuid { get; set; }

        /// <summary>
        /// True when the flag is set, and also when the server status is Sent or Archived, whatever
        /// the flag says.
        /// </summary>
        public override bool GetIsTemp()
        {
            return _isTemp || ServerStatus == ServerStatusForClient.Sent ||
                   ServerStatus == ServerStatusForClient.Archived;
        }

        public DateTime? TransferDate { get; set; }

        /// <summary>
        /// Setting false does not make this false for a Sent or Archived document. Any read error
        /// other than ThreadAbortException is logged and reported as false.
        /// </summary>
        public bool IsTemp
        {
            get
            {
                try
                {
                    return GetIsTemp();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return false;
            }
            set => _isTemp = value;
        }

        public short StatusId { get; set; }
        [XmlIgnore]
        [JsonIgnore]
        public bool IsChecked
        {
            get => _isChecked;
            set => _isChecked = value;
        }

        public ENSource Source
        {
            get => _source;
            set => _source = value;
        }

        /// <summary>
        /// Hides the base member with the count of ListNaghd lines.
        /// </summary>
        public new int NaghdCount => CountNaghd;

        public int BankCount => CountBank_Havale;

        public int PossCount => CountBank_Pos;

        public int CheckShCount => CountCheck;

        public decimal SumCheckSh => SumCheck;

        /// <summary>
        /// Fixed at zero; SumCheckM below is likewise always zero.
        /// </summary>
        public int CheckMCount => 0;

        public decimal SumCheckM => decimal.Zero;

        public DateTime DateM
        {
            get => Date;
            set => Date = value;
        }

        public DateTime? DateMoaser { get; set; }

        /// <summary>
        /// ListNaghd creates its list when missing, so this sum is zero for an empty list; the null
        /// fallback covers the declared nullable type.
        /// </summary>
        public decimal SumNaghd => ListNaghd?.Sum(p => p.Price) ?? decimal.Zero;

        public decimal SumBank => ListBank?.Sum(p => p.Price) ?? decimal.Zero;

        public decimal SumPoss => SumBankPos;

        /// <summary>
        /// Only POS lines count. For bank lines of 100 (Pos) and 50 (WebService), SumBank is 150,
        /// SumBankPos is 100 and SumBankHavale is 50.
        /// </summary>
        public decimal SumBankPos => ListBank?.ToList().Where(p => p.HavaleType == ENHavaleType.Pos)
            .Sum(w => w.Price) ?? 0;

        public decimal SumBankHavale => ListBank?.ToList().Where(p => p.HavaleType == ENHavaleType.WebService)
            .Sum(w => w.Price) ?? 0;

        /// <summary>
        /// Checks whose Status is HazineKhedmatBank are left out of the sum, though CountCheck
        /// still counts them.
        /// </summary>
        public decimal SumCheck => ListCheck?.Where(p => p.Status != ENUMCheck.HazineKhedmatBank)
            .Sum(p => p.Price) ?? 0;

        public new decimal SumEnteghal => GetSumEnteghal();

        public bool Status
        {
            get => _status;
            set => _status = value;
        }

        public DependencyType DependencyType
        {
            get => _dependencyType;
            set => _dependencyType = value;
        }

        /// <summary>
        /// Total of all four kinds. SumBank includes every bank line whatever its type, so POS and
        /// WebService amounts are each counted once.
        /// </summary>
        public decimal Sum => SumCheck + SumEnteghal + SumBank + SumNaghd;

        /// <summary>
        /// Text form of Sum produced by AdadToHoroof.
        /// </summary>
        public string SumStr => Sum.AdadToHoroof();

        public string? AndroidIme
        {
            get => _androidIme;
            set => _androidIme = value;
        }

        public string? CpuSerial
        {
            get => _cpuSerial;
            set => _cpuSerial = value;
        }

        /// <summary>
        /// Until a value is assigned, every read returns the current DateManagment.DateM, so the
        /// date moves with the clock. After one assignment the stored value is fixed.
        /// </summary>
        public DateTime Date
        {
            get => _ChangeDate ? _Date : DateManagment.DateM;
            set
            {
                _ChangeDate = true;
                _Date = value;
            }
        }

        /// <summary>
        /// Hour and minute are written without padding, so 9:05 comes out as "9:5".
        /// </summary>
        public string Time => $"{Date.Hour}:{Date.Minute}";

        public DateTime DateSabt
        {
            get => _dateSabt;
            set => _dateSabt = value;
        }

        /// <summary>
        /// Shamsi text form of Date, which follows the same clock-or-stored rule.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);

        public string Description
        {
            get => _description;
            // Null becomes an empty string and other values go through FixString; the other string
            // setters below follow the same rule.
            set => _description = value?.FixString() ?? "";
        }

        public string HddSerial
        {
            get => _hddSerial;
            set => _hddSerial = value?.FixString() ?? "";
        }

        /// <summary>
        /// Once a non-empty user is set it cannot be cleared. Setting Guid.Empty throws only when a
        /// user is already stored; setting Empty on a fresh instance is accepted.
        /// </summary>
        public Guid UserGuid
        {
            get => _userGuid;
            set
            {
                if (value == Guid.Empty && _userGuid != Guid.Empty)
                    throw new ArgumentException("userGuid could not set to Guid.Empty!!");
                _userGuid = value;
            }
        }

        /// <summary>
        /// Same value as UserGuid.
        /// </summary>
        public Guid CashierGuid => UserGuid;

        public Guid MoeinGuid
        {
            get => _moeinGuid;
            set => _moeinGuid = value;
        }

        public string Ip
        {
            get => _ip;
            set => _ip = value?.FixString() ?? "";
        }

        public string LkSerial
        {
            get => _lkSerial;
            set => _lkSerial = value?.FixString() ?? "";
        }

        public string HostRefrenced
        {
            get => _hostRefrenced;
            set => _hostRefrenced = value?.FixString() ?? "";
        }

        public int SanadNo
        {
            get => _sanadNo;
            set => _sanadNo = value;
        }

        public short SanadSt
        {
            get => _sanadSt;
            set => _sanadSt = value;
        }

        public DateTime? DeliveryDate
        {
            get => _deliveryDate;
            set => _deliveryDate = value;
        }

        private string _deliveryMessage = "";

        public int DeliveryId
        {
            get => _deliveryId;
            set => _deliveryId = value;
        }

        public string DeliveryMessage
        {
            get => _deliveryMessage;
            set => _deliveryMessage = value?.FixString() ?? "";
        }

        private string _deliveryShortMessage = "";

        public string DeliveryShortMessage
        {
            get => _deliveryShortMessage;
            set => _deliveryShortMessage = value?.FixString() ?? "";
        }
        
        /// <summary>
        /// The first read on an empty id generates a new one and passes this instance to the
        /// cache's Add2CacheAsync. The returned task is not awaited, so the getter returns before
        /// the add finishes. Assigning Guid.Empty later makes the next read generate another id.
        /// </summary>
        public override Guid Guid
        {
            get
            {
                if (_guid == Guid.Empty)
                {
                    _guid = Guid.NewGuid();
                    ClsCache.GetCache(ContextGuid).CacheRepository.IReception.Add2CacheAsync(this, default);
                }

                return _guid;
            }
            set => _guid = value;
        }

        public DateTime Modified
        {
            get => _modified;
            set => _modified = value;
        }

        public ServerStatusForClient ServerStatus
        {
            get => _serverStatus;
            set => _serverStatus = value;
        }

        public bool? DeliveryStatus
        {
            get => _deliveryStatus;
            set => _deliveryStatus = value;
        }

        public override EntityChangeSt ChangeStatus
        {
            get => _changeStatus;
            set => _changeStatus = value;
        }

        /// <summary>
        /// Count and N0-formatted sum of all bank lines; the next four strings do the same for
        /// their own subsets.
        /// </summary>
        public string BankDesc => $"{CountBank}  فقره -  جمع : {SumBank:N0} ریال";

        public string BankHavaleDesc => $"{CountBank_Havale}  فقره -  جمع : {SumBankHavale:N0}  ریال";

        public string BankPosDesc => $"{CountBank_Pos}  فقره -  جمع : {SumBankPos:N0}  ریال";

        public string NaghdDesc => $"{CountNaghd}  فقره -  جمع : {SumNaghd:N0} ریال";

        public string CheckDesc => $"{CountCheck}  فقره -  جمع : {SumCheck:N0} ریال";

        public int DbCount => _dbCount;

        public EnKhazaneMaster Type { get; set; } = EnKhazaneMaster.Reception;

        public PaymentMethod PaymentMethod
        {
            get => _paymentMethod;
            set => _paymentMethod = value;
        }

        public override Document SanadType => Document.Reception;

        public Document AsType => SanadType;

        public int CountNaghd => ListNaghd?.Count ?? 0;

        public int CountBank => ListBank?.Count ?? 0;

        /// <summary>
        /// Counts only bank lines whose HavaleType is Pos; CountBank_Havale counts WebService lines
        /// the same way.
        /// </summary>
        public int CountBank_Pos =>
            ListBank?.ToList().Where(p => p.HavaleType == ENHavaleType.Pos)
                .ToList().Count ?? 0;

        public int CountBank_Havale =>
            ListBank?.ToList().Where(p => p.HavaleType == ENHavaleType.WebService)
                .ToList().Count ?? 0;

        public int CountCheck => ListCheck?.Count() ?? 0;

        public int CountEnteghal => ListEnteghal?.Count ?? 0;

        public ReceptionMetaData? MetaData { get; set; }

        public DateTime? DateUtc { get; set; }

        public Guid? OrderGuid { get; set; }

        public Document? OrderType { get; set; }


        /// <summary>
        /// Adds up the line counts of the four lists; each list getter first drops null and
        /// disposed lines, so reading this can change the lists.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                var items = 0;
                if (ListNaghd != null)
                    items += ListNaghd.Count;
                if (ListCheck != null)
                    items += ListCheck.Count;
                if (ListBank != null)
                    items += ListBank.Count;
                if (ListEnteghal != null)
                    items += ListEnteghal.Count;
                return items;
            }
        }

        /// <summary>
        /// Each read creates the backing list if missing and removes null or disposed checks from
        /// it, then returns that same list as read-only, so it is never null despite its nullable
        /// type. The other three list getters follow the same pattern.
        /// </summary>
        public IReadOnlyList<ReceptionCheckBusiness>? ListCheck
        {
            get
            {
                _listCheck ??= new List<ReceptionCheckBusiness>();
                _listCheck.RemoveAll(q => q is null || q.IsDisposed);

                return _listCheck;
            }
        }

        public IReadOnlyList<ReceptionNaghdBusiness>? ListNaghd
        {
            get
            {
                _listNaghd ??= new List<ReceptionNaghdBusiness>();
                _listNaghd.RemoveAll(q => q is null || q.IsDisposed);

                return _listNaghd;
            }
        }

        public IReadOnlyList<ReceptionHavaleBusiness>? ListBank
        {
            get
            {
                _listBank ??= new List<ReceptionHavaleBusiness>();
                _listBank.RemoveAll(q => q is null || q.IsDisposed);

                return _listBank;
            }
        }

        public IReadOnlyList<Sanad_DetBusiness> ListEnteghal
        {
            get
            {
                _listEnteghal ??= new List<Sanad_DetBusiness>();
                _listEnteghal.RemoveAll(q => q is null || q.IsDisposed);

                return _listEnteghal;
            }
        }

        List<ProductsChanges> _lstProductsAnbarChanges = new();

        /// <summary>
        /// Builds a new list on each read, in the order Naghd, bank, check, Enteghal. Any error is
        /// logged and rethrown.
        /// </summary>
        public IReadOnlyCollection<BaseKhazaneDetail> DetailList
        {
            get
            {
                try
                {
                    var list = new List<BaseKhazaneDetail>();

                    if (ListNaghd?.Any() is true)
                        list.AddRange(ListNaghd);

                    if (ListBank?.Any() is true)
                        list.AddRange(ListBank);

                    if (ListCheck?.Any() is true)
                        list.AddRange(ListCheck);

                    if (ListEnteghal?.Any() is true)
                        list.AddRange(ListEnteghal);

                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        #endregion




    }
}
