/*
 * Holds one accounting document (a sanad) for a cache context: its header fields, its ordered list
 * of detail rows, and the events raised when rows are added, removed, renumbered or change the
 * totals. Rows enter through AddToListSanadAsync or AddRangeToListSanadAsync, which set this
 * object as their master, attach its handlers and assign consecutive ordinals. Rows leave through
 * disposal, and Det_OnDispose then drops them and renumbers the rest from 1. Debit and Credit are
 * summed from the rows on each read. GetOldSanadAsync loads the stored copy of this document once
 * per instance under a semaphore, and GetIsEditAsync uses it to decide between a new document and
 * an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using EntityCache.Models.Accounting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs.Sanad;

namespace EntityCache.Business
{
    public partial class SanadBusiness : ISanad, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasSanadNo,
        ISanadBusiness, EntityCache.Entities.IChangeIntegrity, IHasContext, ISyncFromClient2Server<SanadBusiness>,
        IDeliverableEntity, IEditableDelivery, IHasSanadStatusReport
    {
        private bool _isDisposed;

        /// <summary>
        /// Raised on the context's shared instance returned by EventManager, not on the sanad whose
        /// rows changed, so a listener attached there sees sum changes from every sanad that raises
        /// through it.
        /// </summary>
        public event Func<object, System.EventArgs, Task> OnSumChanged_static;

        public event Func<object, System.EventArgs, Task> OnItemRemoved;

        public event Func<object, System.EventArgs, Task> OnItemAdded;

        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        /// <summary>
        /// Stored copy of this document, loaded lazily by GetOldSanadAsync; OldSanadGet marks it
        /// loaded even when the load returned null.
        /// </summary>
        private SanadBusiness _oldSanad;


        /// <summary>
        /// Single-slot gate so that concurrent GetOldSanadAsync calls load the stored copy only
        /// once.
        /// </summary>
        private readonly SemaphoreSlim oldSanadGetSemaphore = new SemaphoreSlim(1, 1);

        private List<Sanad_DetBusiness> listSanadDet;
        private DateTime? dateM;
        /// <summary>
        /// Nonzero means the document already exists under that number; the ChangeStatus setter
        /// requires it before accepting Edited.
        /// </summary>
        private int _oldSanadNumber;
        private bool OldSanadGet;
        private EntityChangeSt changeStatus;
        private Guid guid = Guid.NewGuid();
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        private List<SanadAttchmentModel> _attachmentList;
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        #region Properties

        public EntityChangeSt ChangeStatus
        {
            get
            {
                // An unset status reads as New, and that value is stored, so the first read fixes
                // it.
                if (changeStatus == EntityChangeSt.None) changeStatus = EntityChangeSt.New;
                return changeStatus;
            }
            set
            {
                // Checks the Source of the context's cache, not this object's Source property;
                // only a WebService context enforces the rules below.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.WebService)
                {
                    // In a WebService context only New, or Edited with a nonzero old number, is
                    // accepted; every other value throws, including Edited on a document created
                    // with old number 0.
                    if (value == EntityChangeSt.New ||
                        value == EntityChangeSt.Edited && _oldSanadNumber != 0)
                    {
                        changeStatus = value;
                    }
                    else
                        throw new ArgumentException(
                            "please fill oldSanadNumber before set ChangeStatus to edited!");
                }
                else
                {
                    changeStatus = value;
                }
            }
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Defaults to WebService, but ChangeStatus and GetSanadNoAsync read the cache's Source
        /// instead of this property.
        /// </summary>
        public ENSource Source { get; set; } = ENSource.WebService;


        public IReadOnlyList<Sanad_DetBusiness> ListSanad_Det
        {
            get
            {
                // Returns a new list sorted by Ordinal on every read, so changes to it do not
                // reach the stored rows; it is null while no row has been added.
                return listSanadDet?.OrderBy(p => p.Ordinal)
                    .ToList();
            }
        }

        public int Id { get; set; }

        public DateTime DateM
        {
            // An unset date reads as the current time on each access, so it keeps moving until a
            // value is assigned.
            get { return dateM ?? DateTime.Now; }
            set { dateM = value; }
        }


        public string DateSh
        {
            get { return Calendar.MiladiToShamsi(DateM); }
        }

        public short StatusId { get; set; }

        public SanadSt SanadSt { get; set; } = SanadSt.Temporary;

        public string Description { get; set; }

        public int OldSanadNumber => _oldSanadNumber;


        public int SanadNo { get; set; }

        public SanadType SanadType { get; set; } = SanadType.Movaghat;

        public string SanadStName => SanadSt.GetDisplay();

        public string SanadTypeName
        {
            get
            {
                if (SanadType == SanadType.Movaghat)
                    return "عادی";
                if (SanadType == SanadType.Eftetahiye)
                    return "افتتاحیه";
                if (SanadType == SanadType.Ekhtetamiye)
                    return "اختتامیه";
                if (SanadType == SanadType.CostAndBenefit)
                    return "سود و زیانی";
                // Any SanadType not matched above gets this last label.
                return "اتومات";
            }
        }

        public Guid UserGuid { get; set; }

        /// <summary>
        /// Permission checks compare this with the current cashier to decide the "own document"
        /// rights.
        /// </summary>
        public Guid CashierGuid => UserGuid;

        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;


        public Guid Guid
        {
            get { return guid; }
            set
            {
                // Rows whose AsType is Sanad point back to this document by Guid, so a new Guid is
                // copied into them; rows of other document types keep their own reference.
                guid = value;
                if (listSanadDet?.Any() == true)
                {
                    foreach (var det in listSanadDet)
                    {
                        if (det.AsType == Document.Sanad)
                        {
                            det.AsGuid = guid;
                        }
                    }
                }
            }
        }


        public bool IsTemp { get; set; }
        public SanadMetaData MetaData { get; set; }
        public bool IsDisposed => _isDisposed;

        public decimal Debit
        {
            get
            {
                // The monitor is disposed when the getter returns, covering the whole summation.
                using var thread = new JaegerMonitor();
                var sanadSum = decimal.Zero;
                try
                {
                    // Null rows count as zero. If summing throws, the error is logged and the
                    // partial sum so far is returned instead of an exception.
                    if (ListSanad_Det?.Count > 0)
                    {
                        foreach(var det in  ListSanad_Det ?? new List<Sanad_DetBusiness>())
                        {
                            sanadSum += det?.Debit ?? decimal.Zero;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }


                return sanadSum;
            }
        }

        public decimal Credit
        {
            get
            {
                using var thread = new JaegerMonitor();
                var sanadSum = decimal.Zero;
                try
                {
                    // Same rules as Debit: null rows add zero, and any exception is logged and the
                    // partial sum returned.
                    if (ListSanad_Det?.Count > 0)
                    {
                        foreach (var det in ListSanad_Det ?? new List<Sanad_DetBusiness>())
                        {
                            sanadSum += det?.Credit ?? decimal.Zero;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }


                return sanadSum;
            }
        }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }


        /// <summary>
        /// Resolved from the context's BusinessAggregator on every access; sum-change notifications
        /// are raised on this shared instance.
        /// </summary>
        public SanadBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.SanadBusiness;

        public Document AsType => Document.Sanad;
       
        #endregion Properties

        #region Constructor

        public SanadBusiness(string contextGuid, int oldSanadNo)
        {
            // ContextGuid must be set before ChangeStatus, because the setter looks up the cache
            // by ContextGuid.
            ContextGuid = contextGuid;
            _oldSanadNumber = oldSanadNo;
            // A nonzero old number leaves ChangeStatus unset; the caller sets Edited later, which
            // the WebService rule then accepts.
            if (_oldSanadNumber == 0)
            {
                ChangeStatus = EntityChangeSt.New;
            }
        }

        #endregion Constructor

        #region Methods

        public async Task<bool> CanUpdateAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = await cashier.GetUserAccessAsync(token);
                // Allowed with the general update right, or with the self-update right when this
                // document's user is the current cashier. Any failure while fetching the cashier
                // or rights is logged and denies the update.
                return access.ManualSanad.ManualSanad_Update ||
                       access.ManualSanad.ManualSanad_Update_Self && CashierGuid == cashier.Guid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                return false;
            }
        }

        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = await cashier.GetUserAccessAsync(token);
                // Same rule as CanUpdateAsync, using the delete rights; failures deny the delete.
                return access.ManualSanad.ManualSanad_Delete ||
                       access.ManualSanad.ManualSanad_Delete_Self && CashierGuid == cashier.Guid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                return false;
            }
        }

        private async Task<SanadBusiness> GetOldSanadAsync(CancellationToken token, string tranName, EnSystem system,
            params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            try
            {
                // Double-checked load: a fast path without the lock, then a second check after the
                // gate, because another caller may have finished loading while this one waited.
                if (OldSanadGet)
                    return _oldSanad;

                using var dis = await PacketParser.Utilities.GaurdAsync(oldSanadGetSemaphore,true,"SanadBusiness/GetOldSand",60000,token);
                // If the guard's token is cancelled, null is returned without marking the copy as
                // loaded, so a later call tries again.
                if (dis.Token.IsCancellationRequested) return null;
                if (OldSanadGet)
                    return _oldSanad;

                SanadBusiness sanad;
                // With auto-sanad sources, the first non-null source loads the base copy and each
                // later one is merged into it with JoinAsync. For example, three sources give one
                // object holding all three stored documents.
                if (autoSanadItemsForSave?.Any() == true)
                {
                    foreach (var item in autoSanadItemsForSave)
                    {
                        if (item != null)
                        {
                            if (_oldSanad == null)
                            {
                                sanad = await ClsCache.GetCache(ContextGuid)
                                    .CacheRepository.ISanad.GetFromDbAsync(item.Item2, item.Item1, token, tranName);
                                _oldSanad = sanad;
                            }
                            else
                            {
                                sanad = await ClsCache.GetCache(ContextGuid)
                                    .CacheRepository.ISanad.GetFromDbAsync(item.Item2, item.Item1, token, tranName);
                                await _oldSanad.JoinAsync(sanad, system, token);
                            }
                        }
                    }
                }
                else
                {
                    // Without sources, the stored copy is looked up by this document's own Guid as
                    // a Sanad.
                    sanad = await ClsCache.GetCache(ContextGuid)
                        .CacheRepository.ISanad.GetFromDbAsync(Guid, Document.Sanad, token, tranName);
                    _oldSanad = sanad;
                }

                // Set after loading, even when the result is null, so the database is read at most
                // once per instance.
                OldSanadGet = true;
                return _oldSanad;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
        }

        public async Task<int> GetSanadNoAsync(CancellationToken token = default, string tranName = "")
        {
            // Only an unset number in a WebService context draws the next id; the number is
            // returned, not stored in SanadNo.
            if (SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.WebService)
                return await NextIdAsync(ContextGuid, token, tranName);

            return SanadNo;
        }

        public async Task<bool> GetIsEditAsync(CancellationToken token, string tranName, EnSystem system)
        {
            var oldSanad = await GetOldSanadAsync(token, tranName, system);

            // Counts as an edit only if a stored copy exists, its Debit is above zero and it is
            // not temporary. A stored copy with Debit 0 counts as new.
            return oldSanad != null && !(oldSanad.Debit <= decimal.Zero) && oldSanad?.IsTemp != true;
        }

        /// <summary>
        /// Builds a row numbered by NextOrdinal; outside ClientSide the overload below then assigns
        /// the ordinal again.
        /// </summary>
        public Task<Sanad_DetBusiness> AddToListSanadAsync(Guid asGuid, Document asType, EnSystem system,
            CancellationToken token = default)
            => AddToListSanadAsync(new Sanad_DetBusiness(ContextGuid, system, asGuid, asType, NextOrdinal()), system,
                token);

        public Task<Sanad_DetBusiness> AddToListSanadAsync(Sanad_DetBusiness sanadDetBusiness, EnSystem system,
            CancellationToken token = default)
        {
            using var thread = new JaegerMonitor();
            try
            {
                listSanadDet ??= new List<Sanad_DetBusiness>();

                // A duplicate Guid throws here, but the catch below only logs it, so the row comes
                // back without being added.
                if (listSanadDet.Any(p => p.Guid == sanadDetBusiness.Guid))
                {
                    throw new InvalidOperationException("Duplicate det Guid is adding to Sanad items...");
                }
                // Taken before the Add so the new row gets the old maximum plus one. For example,
                // ordinals 1, 2, 3 give ord 3 and the new row 4; an empty list gives 1.
                var ord = listSanadDet?.Any() != true ? 0 : listSanadDet?.Max(p => p.Ordinal) ?? 0;
                listSanadDet.Add(sanadDetBusiness);
                sanadDetBusiness.MasterSanadItem = this;

                // ClientSide rows are kept in the list and linked to this master, but get no
                // handlers, no renumbering and no events.
                if (system == EnSystem.ClientSide)
                {
                    return Task.FromResult(sanadDetBusiness);
                }

                // Removing before adding keeps exactly one subscription if the same row is
                // attached again.
                sanadDetBusiness.OnSumChanged -= Det_OnSumChanged;
                sanadDetBusiness.OnSumChanged += Det_OnSumChanged;
                sanadDetBusiness.OnDispose -= Det_OnDispose;
                sanadDetBusiness.OnDispose += Det_OnDispose;
                sanadDetBusiness.OnOrdinalChanged -= Det_OnOrdinalChanged;
                sanadDetBusiness.OnOrdinalChanged += Det_OnOrdinalChanged;
                sanadDetBusiness.SetOrdinalChange(system, ord + 1, false, token);

             
                // Only the WebService path raises the added and sum notifications.
                if (system == EnSystem.WebService)
                {
                    if (OnItemAdded != null)
                        PacketParser.Utilities.RaiseEvent(OnItemAdded, this, System.EventArgs.Empty, token);
                    if (EventManager?.OnSumChanged_static != null)
                        PacketParser.Utilities.RaiseEvent(EventManager.OnSumChanged_static, this, System.EventArgs.Empty, token);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }

            return Task.FromResult(sanadDetBusiness);
        }

        public Task RemoveFromListSanad(Guid guid, EnSystem system, CancellationToken token = default)
        {
            using var thread = new JaegerMonitor();
            try
            {
                listSanadDet ??= new List<Sanad_DetBusiness>();

                // The list is not changed here: Det_OnDispose, attached to rows added outside
                // ClientSide, removes the row and renumbers the rest. An unknown Guid disposes
                // nothing, but the sum event is still raised.
                listSanadDet.FirstOrDefault(p => p.Guid == guid)?.Dispose(system);

                if (EventManager?.OnSumChanged_static != null)
                    return PacketParser.Utilities.RaiseEvent(EventManager.OnSumChanged_static, this, System.EventArgs.Empty, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }


        public async Task<string> GetUserNameAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // An empty user Guid or a missing cashier gives an empty name; lookup errors are
                // logged and rethrown.
                if (UserGuid == Guid.Empty)
                    return "";
                var name = (await CashierBusiness.GetAsync(ContextGuid, UserGuid, token, tranName))
                    ?.Name;
                return name ?? "";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
        }
        public void ClearListSanad(EnSystem system)
        {
            // Loops over a snapshot because Det_OnDispose removes rows from listSanadDet, which
            // would otherwise change the list during the loop. A fresh empty list replaces it
            // afterwards.
            foreach (var item in listSanadDet?.ToList() ?? new List<Sanad_DetBusiness>())
            {
                DisposeDet(item, system);
            }

            listSanadDet = new List<Sanad_DetBusiness>();
        }

        public Task AddRangeToListSanadAsync(List<Sanad_DetBusiness> sanaddet, EnSystem system,
            bool appendCurrentItems = false, CancellationToken token = default)
        {
            using var thread = new JaegerMonitor();
            try
            {
                listSanadDet ??= new List<Sanad_DetBusiness>();

                // Unless appending, existing rows are disposed first, so the incoming rows are
                // numbered from 1.
                if (!appendCurrentItems)
                {
                    ClearListSanad(system);
                }

                if (sanaddet?.Any() == true)
                    foreach (var sanadDetBusiness in sanaddet)
                    {
                        if (sanadDetBusiness != null)
                        {
                            sanadDetBusiness.MasterSanadItem = this;
                            sanadDetBusiness.OnSumChanged -= Det_OnSumChanged;
                            sanadDetBusiness.OnSumChanged += Det_OnSumChanged;
                            sanadDetBusiness.OnDispose -= Det_OnDispose;
                            sanadDetBusiness.OnDispose += Det_OnDispose;
                            // The ordinal handler stays detached until the renumbering below ends,
                            // so ordinal events raised during the bulk renumber do not reach this
                            // sanad's OnOrdinalChanged.
                            sanadDetBusiness.OnOrdinalChanged -= Det_OnOrdinalChanged;
                        }
                    }

                // Maximum before the new rows are added. For example, existing 1 to 3 plus two
                // appended rows gives 4 and 5.
                var ord = listSanadDet?.Any() != true ? 0 : listSanadDet?.Max(p => p.Ordinal) ?? 0;

                if (listSanadDet != null && sanaddet?.Any() == true)
                    foreach (var row in sanaddet)
                    {
                        Sanad_DetBusiness exists = listSanadDet.SingleOrDefault(p => p.Guid == row.Guid);
                        if(exists != null)
                        {
                            // A Guid already in the list gets a fresh Guid outside WebService; in
                            // WebService the add stops with a message listing both rows, and the
                            // catch below logs it and rethrows.
                            if(system != EnSystem.WebService)
                            {
                                row.Guid = Guid.NewGuid();
                                
                            }
                            else
                            {
                                throw new InvalidOperationException("sanad already conains exists row Guid\r\n" +
                                                                    $"ExistsDebit:{exists.Debit:N0}/ExistsCredit{exists.Credit:N0}/ExistsDesc:{exists.RowDesc}\r\n" +
                                                                    $"rowDebit:{row.Debit:N0}/RowCredit{row.Credit:N0}/rowDesc:{row.RowDesc}\r\n"+
                                                                    $"Guid:{row.Guid}\r\n"+
                                                                    $"ExistsItem Is refrencedEqual current row item:{ReferenceEquals(exists, row)}"
                                    );
                            }
                        }
                        listSanadDet.Add(row);
                        // Unlike the single add, OnItemAdded is raised once per row on every
                        // system, and no sum event is raised here.
                        if (OnItemAdded != null)
                            PacketParser.Utilities.RaiseEvent(OnItemAdded, this, System.EventArgs.Empty, token);
                    }
 
                if (sanaddet?.Any() == true)
                {
                    foreach (var row in sanaddet)
                    {
                        // Each new row is numbered in the order given, continuing from the earlier
                        // maximum.
                        row.SetOrdinalChange(system, ++ord, false, token);
                    }

                    foreach (var row in sanaddet)
                    {
                        row.OnOrdinalChanged += Det_OnOrdinalChanged;
                    }
                }

              
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }

            return Task.CompletedTask;
        }

        public int NextOrdinal()
        {
            try
            {
                if (listSanadDet?.Any() == true)
                {
                    // One past the highest ordinal, or 1 when the list is empty or missing. Gaps
                    // are not filled: ordinals 1 and 5 give 6.
                    return (listSanadDet?.Max(p => p.Ordinal) ?? -1) + 1;
                }

                return 1;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
        }

        #endregion Methods

        #region EventHandlers

        private async Task Det_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
        {

            // Forwards a row's ordinal change unchanged, with the row still as sender.
            if (OnOrdinalChanged != null) await OnOrdinalChanged.Invoke(sender, e);
        }


        private Task Det_OnDispose(object sender, DisposedEventArgs e)
        {
            try
            {
                // Ignored once this sanad is disposed, so rows disposed along with it do not
                // renumber or raise events.
                if (IsDisposed) return Task.CompletedTask;

                var row = (Sanad_DetBusiness) sender;
                listSanadDet.Remove(row);

                var ord = 0;
                // Renumbers the remaining live rows from 1 in their current order. For example, 1,
                // 2, 3, 4 with row 2 removed becomes 1, 2, 3.
                foreach (var det in (listSanadDet?.ToList())?.Where(p => p != null && !p.IsDisposed)
                             .OrderBy(p => p.Ordinal).ToList() ?? new List<Sanad_DetBusiness>())
                {
                    det.SetOrdinalChange(e.System, ++ord, false);
                }

                if (OnItemRemoved != null)
                    PacketParser.Utilities.RaiseEvent(OnItemRemoved, this, System.EventArgs.Empty, CancellationToken.None);
                if (EventManager?.OnSumChanged_static != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnSumChanged_static, this, System.EventArgs.Empty, CancellationToken.None);

                // Reports the removed row with its last ordinal and -1, with this sanad as sender.
                if (OnOrdinalChanged != null)
                    PacketParser.Utilities.RaiseEvent(OnOrdinalChanged, this,
                        new OrdinalChangedEventArgs(row.Ordinal, -1, row.Guid, e.System), CancellationToken.None);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }

            return Task.CompletedTask;
        }

        #endregion EventHandlers

    }
}
