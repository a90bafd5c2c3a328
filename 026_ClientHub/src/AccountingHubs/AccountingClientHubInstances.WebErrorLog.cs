/*
 * Keeps a process-wide map from a context GUID string to one object that bundles the SignalR
 * client interfaces used for accounting data. Callers register an instance with SetInstance and
 * look it up with GetInstance, and both take a lock on the same static dictionary. DisposeAsync
 * goes through the client properties one by one. For each client that is set, it awaits the
 * client's DisposeAsync and then clears the property. Once an instance is marked disposed,
 * SetInstance lets a newer instance take its key. SetInstance and DisposeAsync log exceptions to
 * WebErrorLog instead of throwing, while GetInstance lets them propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Account;
using PacketParser.Connection.LowLevel.Accounting.Entities.CashierLog;
using PacketParser.Connection.LowLevel.Accounting.Entities.Crm;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Hesab;
using PacketParser.Connection.LowLevel.Accounting.Entities.Kol;
using PacketParser.Connection.LowLevel.Accounting.Entities.LocalSetting;
using PacketParser.Connection.LowLevel.Accounting.Entities.MetaData;
using PacketParser.Connection.LowLevel.Accounting.Entities.Moein;
using PacketParser.Connection.LowLevel.Accounting.Entities.MoeinTafsilGroupRelations;
using PacketParser.Connection.LowLevel.Accounting.Entities.Note;
using PacketParser.Connection.LowLevel.Accounting.Entities.NoteGroup;
using PacketParser.Connection.LowLevel.Accounting.Entities.Order;
using PacketParser.Connection.LowLevel.Accounting.Entities.Reception;
using PacketParser.Connection.LowLevel.Accounting.Entities.VisitorArea;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace ClientHub.AccountingHubs
{
    /// <summary>
    /// Holds one set of SignalR clients for each context GUID. DisposeAsync closes every client
    /// that is set and drops the reference to it.
    /// </summary>
    public class AccountingClientHubInstances : INpAsyncDisposable
    {
        /// <summary>
        /// This dictionary is static; every access takes a lock on it, so several threads can
        /// register or look up at once. Entries are never removed here, so a disposed instance
        /// stays registered under its key until a new instance replaces it.
        /// </summary>
        private static Dictionary<string, AccountingClientHubInstances> _dic =
            new Dictionary<string, AccountingClientHubInstances>();

        /// <summary>
        /// Set once by DisposeAsync and never reset to false. SetInstance reads it through
        /// IsDisposed to decide whether an existing entry for the same key may be overwritten.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Each client property can be set from outside and may stay null. DisposeAsync skips null
        /// properties, so an instance with only some of its clients filled in is still valid to
        /// register and dispose.
        /// </summary>
        public ITafsilSignalRClient Tafsil { get; set; }


        public IUserInfoSignalRClient UserInformation { get; set; }

        public ITicketPartSignalRClient TicketPart { get; set; }

        public ISanadStatusReportSignalRClient SanadStatusReport { get; set; }

        public IFileInfoSignalRClient FileInfo { get; set; }

        public ITafsilGroupSignalRClient TafsilGroup { get; set; }

        public ICashierSignalRClient Cashier { get; set; }

        public IUserAccSignalRClient UserAcc { get; set; }

        public ITicketSignalRClient Ticket { get; set; }

        public ITicketDetailSignalRClient TicketDetail { get; set; }

        public IContextHolderSignalRClient ContextHolder { get; set; }

        public IGardeshTafsilSignalRClient GardeshTafsil { get; set; }

        public ICheckedSaveSignalRClient CheckedSave { get; set; }

        public ISanadPrintSignalRClient SanadPrint { get; set; }

        public ICustomerCompactSignalRClient CustomerCompact { get; set; }

        public ITafsilNumberSignalRClient TafsilNumber { get; set; }

        public ICustomerSignalRClient Customer { get; set; }

        public IDescSignalRClient Desc { get; set; }

        public ICallingLogDetailSignalRClient CallingLogDetail { get; set; }

        public ILocalSettingSignalRClient LocalSetting { get; set; }

        public IOrderSignalRClient Order { get; set; }

        public IMetaDataSignalRClient MetaData { get; set; }

        public ICustomerRoleSignalRClient CustomerRole { get; set; }

        public IVisitorAreaSignalRClient VisitorArea { get; set; }

        public ICustomerGroupSignalRClient CustomerGroup { get; set; }

        public ICustomerTitelSignalRClient CustomerTitel { get; set; }

        public IMoeinSignalRClient Moein { get; set; }

        public IKolSignalRClient Kol { get; set; }

        public IAccountSignalRClient Account { get; set; }

        /// <summary>
        /// Named differently from the other client properties. The declaration and the two lines in
        /// DisposeAsync that close and clear it all use this full name, so a rename must change all
        /// three.
        /// </summary>
        public IMoeinTafsilGroupRelationsSignalRClient MoeinTafsilGroupRelationsSignalRClient { get; set; }

        public INoteSignalRClient Note { get; set; }

        public INoteGroupSignalRClient NoteGroup { get; set; }

        public ICashierLogSignalRClient CashierLog { get; set; }

        public ICallingLogSignalRClient CallingLog { get; set; }

        /// <summary>
        /// Declared last and disposed last. Any new client property needs its own block in
        /// DisposeAsync as well, or its client will stay open after the instance is disposed.
        /// </summary>
        public IReceptionSignalRClient Reception { get; set; }

        /// <summary>
        /// Becomes true at the very start of DisposeAsync, before any client has been closed. From
        /// that point, SetInstance may replace this entry even while its clients are still being
        /// closed.
        /// </summary>
        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Returns null when no instance is registered for the GUID. A null GUID throws from
        /// TryGetValue because this call is not wrapped in a try block.
        /// </summary>
        public static AccountingClientHubInstances GetInstance(string contextGuid)
        {
            // Locks the same object as SetInstance, so a lookup never runs while the dictionary is
            // being changed.
            lock (_dic)
            {
                // On a missing key, TryGetValue leaves instance null. Disposed instances stay in
                // the map and are still returned, so a caller that needs a live set of clients
                // must check IsDisposed.
                _dic.TryGetValue(contextGuid, out AccountingClientHubInstances instance);
                // Returning from inside the lock block is fine, because the lock is released when
                // the block exits.
                return instance;
            }
        }

        /// <summary>
        /// A later call for the same GUID is ignored without any error, unless the registered
        /// instance is disposed: then it is replaced. A null GUID is logged, not thrown.
        /// </summary>
        public static void SetInstance(string contextGuid, AccountingClientHubInstances instance)
        {
            // The try wraps the lock, so any exception raised here, such as ArgumentNullException
            // for a null key, is logged and the method returns without registering anything.
            try
            {
                lock (_dic)
                {
                    _dic.TryGetValue(contextGuid, out var ret);
                    // Example: SetInstance("g1", A) stores A. A later SetInstance("g1", B) returns
                    // here while A is live, and B is not stored. After A.DisposeAsync, the same
                    // call passes this check and B replaces A. A replaced instance is not disposed
                    // by this method. If a null instance was stored earlier, ret comes back null
                    // and the next call for that key overwrites it.
                    if (ret != null && !ret.IsDisposed)
                        return;
                    // Assigning through the indexer rather than calling Add lets a disposed or
                    // null entry be replaced without a duplicate-key exception.
                    _dic[contextGuid] = instance;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so the caller gets no sign that
                // registration failed, and GetInstance keeps returning whatever was there before.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Clients are closed one after another, each awaited before the next one starts, so the
        /// total time is the sum of the individual closes.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            // A single try covers every step. If one client's DisposeAsync throws, the exception
            // is logged, that client's property keeps its reference, and no client after it in the
            // sequence is disposed. Because the flag is already true, calling DisposeAsync again
            // will not retry the rest.
            try
            {
                // The flag is set before any client is closed, so a second call, including one
                // made after a partial failure, returns at once. The flag is not thread-safe.
                if (_isDisposed)
                    return;

                // Each client is disposed and then set to null so that it cannot be used after it
                // has been closed.
                _isDisposed = true;

                //----------------------------------------------------------
                if (Tafsil != null)
                {
                    // ConfigureAwait(false) lets the rest run on any thread; nothing below depends
                    // on the captured context.
                    await Tafsil.DisposeAsync().ConfigureAwait(false);
                    // The property is cleared only after the await finishes, so the reference
                    // stays visible to other code while that client is still closing.
                    Tafsil = null;
                }

                //----------------------------------------------------------
                if (UserInformation != null)
                {
                    await UserInformation.DisposeAsync().ConfigureAwait(false);
                    UserInformation = null;
                }

                //----------------------------------------------------------
                if (TicketPart != null)
                {
                    // Same pattern as the block above: close the client, then clear the property.
                    // A property that is already null is skipped.
                    await TicketPart.DisposeAsync().ConfigureAwait(false);
                    TicketPart = null;
                }

                //----------------------------------------------------------
                if (SanadStatusReport != null)
                {
                    await SanadStatusReport.DisposeAsync().ConfigureAwait(false);
                    SanadStatusReport = null;
                }

                //----------------------------------------------------------
                if (FileInfo != null)
                {
                    await FileInfo.DisposeAsync().ConfigureAwait(false);
                    FileInfo = null;
                }

                //----------------------------------------------------------
                if (TafsilGroup != null)
                {
                    await TafsilGroup.DisposeAsync().ConfigureAwait(false);
                    TafsilGroup = null;
                }

                //----------------------------------------------------------
                if (Cashier != null)
                {
                    await Cashier.DisposeAsync().ConfigureAwait(false);
                    Cashier = null;
                }

                //----------------------------------------------------------
                if (UserAcc != null)
                {
                    await UserAcc.DisposeAsync().ConfigureAwait(false);
                    UserAcc = null;
                }

                //----------------------------------------------------------
                if (Ticket != null)
                {
                    await Ticket.DisposeAsync().ConfigureAwait(false);
                    Ticket = null;
                }

                //----------------------------------------------------------
                if (TicketDetail != null)
                {
                    await TicketDetail.DisposeAsync().ConfigureAwait(false);
                    TicketDetail = null;
                }

                //----------------------------------------------------------
                if (ContextHolder != null)
                {
                    await ContextHolder.DisposeAsync().ConfigureAwait(false);
                    ContextHolder = null;
                }

                //----------------------------------------------------------
                if (GardeshTafsil != null)
                {
                    await GardeshTafsil.DisposeAsync().ConfigureAwait(false);
                    GardeshTafsil = null;
                }

                //----------------------------------------------------------
                if (CheckedSave != null)
                {
                    await CheckedSave.DisposeAsync().ConfigureAwait(false);
                    CheckedSave = null;
                }

                //----------------------------------------------------------
                if (SanadPrint != null)
                {
                    await SanadPrint.DisposeAsync().ConfigureAwait(false);
                    SanadPrint = null;
                }

                //----------------------------------------------------------
                if (CustomerCompact != null)
                {
                    await CustomerCompact.DisposeAsync().ConfigureAwait(false);
                    CustomerCompact = null;
                }

                //----------------------------------------------------------
                if (TafsilNumber != null)
                {
                    await TafsilNumber.DisposeAsync().ConfigureAwait(false);
                    TafsilNumber = null;
                }

                //----------------------------------------------------------
                if (Customer != null)
                {
                    // Customer is closed before LocalSetting, Desc and CallingLogDetail. This does
                    // not follow the order the properties are declared in, so look up each
                    // property by name rather than by position.
                    await Customer.DisposeAsync().ConfigureAwait(false);
                    Customer = null;
                }

                //----------------------------------------------------------
                if (LocalSetting != null)
                {
                    // LocalSetting is closed here, ahead of Desc and CallingLogDetail, although it
                    // is declared after them.
                    await LocalSetting.DisposeAsync().ConfigureAwait(false);
                    LocalSetting = null;
                }

                //----------------------------------------------------------
                if (Desc != null)
                {
                    await Desc.DisposeAsync().ConfigureAwait(false);
                    Desc = null;
                }

                //----------------------------------------------------------
                if (CallingLogDetail != null)
                {
                    await CallingLogDetail.DisposeAsync().ConfigureAwait(false);
                    CallingLogDetail = null;
                }

                //----------------------------------------------------------
                if (Order != null)
                {
                    await Order.DisposeAsync().ConfigureAwait(false);
                    Order = null;
                }

                //----------------------------------------------------------
                if (MetaData != null)
                {
                    await MetaData.DisposeAsync().ConfigureAwait(false);
                    MetaData = null;
                }

                //----------------------------------------------------------
                if (CustomerRole != null)
                {
                    await CustomerRole.DisposeAsync().ConfigureAwait(false);
                    CustomerRole = null;
                }

                //----------------------------------------------------------
                if (VisitorArea != null)
                {
                    await VisitorArea.DisposeAsync().ConfigureAwait(false);
                    VisitorArea = null;
                }

                //----------------------------------------------------------
                if (CustomerGroup != null)
                {
                    await CustomerGroup.DisposeAsync().ConfigureAwait(false);
                    CustomerGroup = null;
                }

                //----------------------------------------------------------
                if (CustomerTitel != null)
                {
                    await CustomerTitel.DisposeAsync().ConfigureAwait(false);
                    CustomerTitel = null;
                }

                //----------------------------------------------------------
                if (Moein != null)
                {
                    await Moein.DisposeAsync().ConfigureAwait(false);
                    Moein = null;
                }

                //----------------------------------------------------------
                if (Kol != null)
                {
                    await Kol.DisposeAsync().ConfigureAwait(false);
                    Kol = null;
                }

                //----------------------------------------------------------
                if (Account != null)
                {
                    await Account.DisposeAsync().ConfigureAwait(false);
                    Account = null;
                }

                //----------------------------------------------------------
                if (MoeinTafsilGroupRelationsSignalRClient != null)
                {
                    // Disposed under its full property name, which matches the declaration.
                    await MoeinTafsilGroupRelationsSignalRClient.DisposeAsync().ConfigureAwait(false);
                    MoeinTafsilGroupRelationsSignalRClient = null;
                }

                //----------------------------------------------------------
                if (Note != null)
                {
                    await Note.DisposeAsync().ConfigureAwait(false);
                    Note = null;
                }

                //----------------------------------------------------------
                if (NoteGroup != null)
                {
                    await NoteGroup.DisposeAsync().ConfigureAwait(false);
                    NoteGroup = null;
                }

                //----------------------------------------------------------
                if (CashierLog != null)
                {
                    await CashierLog.DisposeAsync().ConfigureAwait(false);
                    CashierLog = null;
                }

                //----------------------------------------------------------
                if (CallingLog != null)
                {
                    await CallingLog.DisposeAsync().ConfigureAwait(false);
                    CallingLog = null;
                }

                // This block has no divider line, but it is still inside the same try, so a
                // failure here is logged like any other.
                if (Reception != null)
                {
                    await Reception.DisposeAsync().ConfigureAwait(false);
                    Reception = null;
                }
            }
            catch (Exception ex)
            {
                // Only the exception is logged. The instance keeps IsDisposed true, so SetInstance
                // treats its key as free to replace even if some of its clients may still be open.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
