/*
 * Keeps one bundle of accounting SignalR clients per context guid in a process-wide dictionary, so
 * code that has only the guid can reach the clients built for that context. A bundle starts with
 * every client property null, and the clients are assigned through the public setters. SetInstance
 * publishes the bundle under its guid and GetInstance reads it back; both take the same lock, so
 * the dictionary is never read and written at the same time. DisposeAsync releases each assigned
 * client in turn and marks the bundle disposed. It leaves the bundle in the dictionary, where a
 * later SetInstance for the same guid may replace it.
 */
using PacketParser.Connection;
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
using PacketParser;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs
{
    public class AccountingClientHubInstances : INpAsyncDisposable
    {
        #region Fields

        /// <summary>
        /// Set at the very start of DisposeAsync and never cleared, so IsDisposed stays true from
        /// the first DisposeAsync call on, even if that call fails part way through.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Static, so one map is shared by the whole process. It uses the default ordinal,
        /// case-sensitive string comparison, so two guid strings that differ only in letter case
        /// are separate entries.
        /// </summary>
        static Dictionary<string, AccountingClientHubInstances> _dic = new Dictionary<string, AccountingClientHubInstances> { };
        /// <summary>
        /// Guards every access to _dic. Reads take the lock too, because Dictionary gives no
        /// guarantee for a read that overlaps a write.
        /// </summary>
        static readonly object _dicLock = new object();
        #endregion

        #region Properties

        public ITafsilSignalRClient Tafsil { get; set; }

        public IUserInfoSignalRClient UserInformation { get; set; }

        public ITicketPartSignalRClient TicketPart { get; set; }

        public ISanadStatusReportSignalRClient SanadStatusReport { get; set; }

        public ITicketTargetSignalRClient TicketTarget { get; set; }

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

        public IMoeinTafsilGroupRelationsSignalRClient MoeinTafsilGroupRelationsSignalRClient { get; set; }

        public INoteSignalRClient Note { get; set; }

        public INoteGroupSignalRClient NoteGroup { get; set; }

        public ICashierLogSignalRClient CashierLog { get; set; }

        public ICallingLogSignalRClient CallingLog { get; set; }

        public IReceptionSignalRClient Reception { get; set; }

        #endregion

        /// <summary>
        /// Check this on anything GetInstance returns, because disposed bundles stay in the
        /// dictionary until SetInstance replaces them.
        /// </summary>
        public bool IsDisposed => _isDisposed;


        /// <summary>
        /// Returns the registered bundle, or null when the guid has none, because TryGetValue
        /// leaves the out value at its default on a miss. A disposed bundle is returned as is. A
        /// null guid makes TryGetValue throw ArgumentNullException, and here, unlike in
        /// SetInstance, nothing catches it.
        /// </summary>
        public static AccountingClientHubInstances GetInstance(string contextGuid)
        {
            AccountingClientHubInstances instance;
            lock (_dicLock)
            {
                _dic.TryGetValue(contextGuid, out instance);
            }
            return instance;
        }
        /// <summary>
        /// The first registration for a guid wins. A later call with the same guid is ignored
        /// without any error, unless the stored instance is already disposed, in which case it is
        /// replaced. A null guid throws inside the try block and is only logged.
        /// </summary>
        public static void SetInstance(string contextGuid, AccountingClientHubInstances instance)
        {
            try
            {

                AccountingClientHubInstances item;
                lock (_dicLock)
                {
                    _dic.TryGetValue(contextGuid, out item);

                    // Example: while bundle A under guid g is live, SetInstance(g, B) keeps A.
                    // Once A has been disposed, SetInstance(g, B) stores B. Passing a null
                    // instance for an unused guid stores null, and GetInstance then returns null
                    // just as if nothing were registered.
                    if (item != null && !item.IsDisposed)
                        return;

                    // The indexer overwrites a disposed entry in place or adds a missing key, so
                    // no separate Remove is needed.
                    _dic[contextGuid] = instance;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the caller gets no sign that
                // registration failed.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Disposes the clients one at a time in a fixed order, awaiting each before starting the
        /// next. Each property is nulled only after its client's DisposeAsync completes, so a
        /// property that is still non-null after a failed call holds a client whose disposal threw
        /// or never started.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            try
            {
                // A repeated call returns at once, so the clients are not disposed twice.
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set before the first await, so any DisposeAsync call that checks it
                // after this point returns without touching the clients.
                _isDisposed = true;

                // Every block below follows this pattern: skip a client that was never assigned,
                // await its DisposeAsync, then clear the reference.
                if (Tafsil != null)
                {
                    await Tafsil.DisposeAsync();
                    Tafsil = null;
                }
                if (UserInformation != null)
                {
                    await UserInformation.DisposeAsync();
                    UserInformation = null;
                }
                if (TicketPart != null)
                {
                    await TicketPart.DisposeAsync();
                    TicketPart = null;
                }
                if (SanadStatusReport != null)
                {
                    await SanadStatusReport.DisposeAsync();
                    SanadStatusReport = null;
                }
                if (TicketTarget != null)
                {
                    await TicketTarget.DisposeAsync();
                    TicketTarget = null;
                }
                if (FileInfo != null)
                {
                    await FileInfo.DisposeAsync();
                    FileInfo = null;
                }
                if (TafsilGroup != null)
                {
                    await TafsilGroup.DisposeAsync();
                    TafsilGroup = null;
                }
                if (Cashier != null)
                {
                    await Cashier.DisposeAsync();
                    Cashier = null;
                }
                if (UserAcc != null)
                {
                    await UserAcc.DisposeAsync();
                    UserAcc = null;
                }
                if (Ticket != null)
                {
                    await Ticket.DisposeAsync();
                    Ticket = null;
                }
                if (TicketDetail != null)
                {
                    await TicketDetail.DisposeAsync();
                    TicketDetail = null;
                }
                if (ContextHolder != null)
                {
                    await ContextHolder.DisposeAsync();
                    ContextHolder = null;
                }
                if (GardeshTafsil != null)
                {
                    await GardeshTafsil.DisposeAsync();
                    GardeshTafsil = null;
                }
                if (CheckedSave != null)
                {
                    await CheckedSave.DisposeAsync();
                    CheckedSave = null;
                }
                if (SanadPrint != null)
                {
                    await SanadPrint.DisposeAsync();
                    SanadPrint = null;
                }
                if (CustomerCompact != null)
                {
                    await CustomerCompact.DisposeAsync();
                    CustomerCompact = null;
                }
                if (TafsilNumber != null)
                {
                    await TafsilNumber.DisposeAsync();
                    TafsilNumber = null;
                }
                if (Customer != null)
                {
                    await Customer.DisposeAsync();
                    Customer = null;
                }
                if (LocalSetting != null)
                {
                    await LocalSetting.DisposeAsync();
                    LocalSetting = null;
                }
                if (Desc != null)
                {
                    await Desc.DisposeAsync();
                    Desc = null;
                }
                if (CallingLogDetail != null)
                {
                    await CallingLogDetail.DisposeAsync();
                    CallingLogDetail = null;
                }
                if (Order != null)
                {
                    await Order.DisposeAsync();
                    Order = null;
                }
                if (MetaData != null)
                {
                    await MetaData.DisposeAsync();
                    MetaData = null;
                }
                if (CustomerRole != null)
                {
                    await CustomerRole.DisposeAsync();
                    CustomerRole = null;
                }
                if (VisitorArea != null)
                {
                    await VisitorArea.DisposeAsync();
                    VisitorArea = null;
                }
                if (CustomerGroup != null)
                {
                    await CustomerGroup.DisposeAsync();
                    CustomerGroup = null;
                }
                if (CustomerTitel != null)
                {
                    await CustomerTitel.DisposeAsync();
                    CustomerTitel = null;
                }
                if (Moein != null)
                {
                    await Moein.DisposeAsync();
                    Moein = null;
                }
                if (Kol != null)
                {
                    await Kol.DisposeAsync();
                    Kol = null;
                }
                if (Account != null)
                {
                    await Account.DisposeAsync();
                    Account = null;
                }
                if (MoeinTafsilGroupRelationsSignalRClient != null)
                {
                    await MoeinTafsilGroupRelationsSignalRClient.DisposeAsync();
                    MoeinTafsilGroupRelationsSignalRClient = null;
                }
                if (Note != null)
                {
                    await Note.DisposeAsync();
                    Note = null;
                }
                if (NoteGroup != null)
                {
                    await NoteGroup.DisposeAsync();
                    NoteGroup = null;
                }
                if (CashierLog != null)
                {
                    await CashierLog.DisposeAsync();
                    CashierLog = null;
                }
                if (CallingLog != null)
                {
                    await CallingLog.DisposeAsync();
                    CallingLog = null;
                }
                if (Reception != null)
                {
                    await Reception.DisposeAsync();
                    Reception = null;
                }
            }
            catch (Exception e)
            {
                // When one client's DisposeAsync throws, the exception is logged and the clients
                // after it in the order above stay undisposed. Because _isDisposed is already
                // true, a second DisposeAsync call will not retry them.
                Log.Error(e, "");
            }
        }

        #region Constructors

        /// <summary>
        /// All client properties start null until they are set through their setters.
        /// </summary>
        public AccountingClientHubInstances()
        {
        }
        #endregion
    }
}
