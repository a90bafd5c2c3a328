/*
 * Turns modem telephony events into saved call-log records and passes call logs on to the
 * notification manager. Init, which runs once per process, subscribes the handlers to the WebModem
 * events of a WebContextHolder, and can also subscribe to cache save events and report-hub
 * notifications. Each modem handler walks the event's ConnectionData, fetches the newest
 * CallingLogBusiness for the entry's device serial, device number and line, changes it, raises
 * Version, and starts SaveAsync in the background without awaiting it. Caller-id (Number) and
 * Answer events can create incoming logs and Dialed creates outgoing ones. _firstRingTime and
 * _lastEvent are shared by every device and line this instance serves.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Crm.Notification;
using ClientHub;
using EntityCache;
using EntityCache.Business.Crm;
using EntityCache.EventArguments;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using Modem.Dal;
using Newtonsoft.Json.Schema;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.CRM;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;

namespace AccountingUi.Crm
{
    public class ModemManager : IHasContext
    {
        /// <summary>
        /// Static, so it is shared by all ModemManager instances: after the first Init call, later
        /// calls on any instance return at once.
        /// </summary>
        private static bool inited = false;

        /// <summary>
        /// Holds the DateM of the most recent ring event, not of the first one. Answer uses it as
        /// the start time of a log it has to create itself.
        /// </summary>
        private DateTime? _firstRingTime;
        /// <summary>
        /// The record most recently handed to SaveAsync by any handler. Both notification paths
        /// pass it to NotificationManager along with the call being reported.
        /// </summary>
        private CallingLogBusiness _lastEvent;
        private IWin32Window _owner;
        public string ContextGuid { get; set; }
        public IMenuAccess Access { get; private set; }

        public ModemManager(string contextGuid, IMenuAccess menu)
        {
            ContextGuid = contextGuid;
            Access = menu;
        }

        /// <summary>
        /// Wires the handlers. hasWindowsUi decides whether save events from the cache raise
        /// notifications, and a null report skips the report-hub path.
        /// </summary>
        public void Init(WebContextHolder context, ClientHub.ReportClientHub report, bool hasWindowsUi, IWin32Window owner)
        {
            try
            {
                if (inited)
                    return;

                // The flag is set before any wiring, so if a later step throws, the exception is
                // only logged and no later call retries the wiring.
                inited = true;


                _owner = owner;

                if (hasWindowsUi)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.CallingLogBusiness.OnSavePersistence += CallingLogBusiness_OnSavePersistence;

                if (report != null)
                    report.OnNotifToClient += Report_OnNotifToClient;

                // The Modem data layer is initialised with the same context before any handler can
                // fire.
                Dal.Instance.Init(context);



                // Each handler is removed before it is added, so it stays attached to this
                // WebModem only once even if the wiring runs again.
                context.WebModem.HookOnEvent -= ModemInstance_HookOn;
                context.WebModem.HookOnEvent += ModemInstance_HookOn;

                context.WebModem.HookOffEvent -= ModemInstance_HookOff;
                context.WebModem.HookOffEvent += ModemInstance_HookOff;

                context.WebModem.RingEvent -= ModemInstance_Ring;
                context.WebModem.RingEvent += ModemInstance_Ring;

                context.WebModem.DialedEvent -= ModemInstance_Dialed;
                context.WebModem.DialedEvent += ModemInstance_Dialed;

                context.WebModem.DeviceConnecEvent -= AOnDeviceConnecEvent;
                context.WebModem.DeviceConnecEvent += AOnDeviceConnecEvent;

                context.WebModem.DeviceDisconnectEvent -= AOnDeviceDisconnectEvent;
                context.WebModem.DeviceDisconnectEvent += AOnDeviceDisconnectEvent;

                context.WebModem.NumberEvent -= InstanceOnNumber;
                context.WebModem.NumberEvent += InstanceOnNumber;

                context.WebModem.MissEvent -= InstanceOnMissedCall;
                context.WebModem.MissEvent += InstanceOnMissedCall;

                context.WebModem.AnswerEvent -= Instance_Answer;
                context.WebModem.AnswerEvent += Instance_Answer;

                context.WebModem.LineDisEvent -= AOnLineDisEvent;
                context.WebModem.LineDisEvent += AOnLineDisEvent;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Maps the incoming WebCallingLog to the cache's call-log entity, then passes it to the
        /// notification manager with the last saved record, the owner window and the menu access.
        /// </summary>
        private async Task Report_OnNotifToClient(WebCallingLog e)
        {
            try
            {
                NotificationManager.Instance.ManageAsync(ContextGuid,await CallingLogMapper.Instance.MapAsync(ContextGuid, e),_lastEvent ,_owner,Access);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private Task CallingLogBusiness_OnSavePersistence(object arg1, CallingLogEventArgs e)
        {
            try
            {
                // Every save made by the handlers in this class is tagged EnSystem.Windows, and
                // saves with that tag return here without a notification. Saves from other systems
                // are passed on.
                if (e.System == EnSystem.Windows)
                    return Task.CompletedTask;


                NotificationManager.Instance.ManageAsync(ContextGuid,e.Call, _lastEvent, _owner,Access);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }

        private Task AOnLineDisEvent(object sender, ConnectionEventArgs<LineDisconnectEventArgs> e)
        {
            return Task.CompletedTask;
        }

        private Task AOnDeviceDisconnectEvent(object sender, ConnectionEventArgs<OtherEventArgumant> e)
        {
            return Task.CompletedTask;
        }

        private Task AOnDeviceConnecEvent(object sender, ConnectionEventArgs<OtherEventArgumant> e)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// An answered call moves the open incoming log to ConversationStarted. If no log exists
        /// yet, one is created with incoming defaults.
        /// </summary>
        private async Task Instance_Answer(object sender, ConnectionEventArgs<AnswerEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (AnswerEventArgument o in e.ConnectionData)
                {
                    if (o == null)
                        continue;


                    var oldLog = await CallingLogBusiness.GetLast(ContextGuid, o.DeviceSerial, o.DeviceNumber,
                        o.LineNumber);
                    
                    if (oldLog == null)
                    {
                        oldLog = new CallingLogBusiness(ContextGuid);
                        oldLog.Guid = o.Guid;
                        // Falls back to the current time when no ring has been seen yet.
                        oldLog.DateM = _firstRingTime ?? DateTime.Now;
                        oldLog.Status = EnumNotification.ConversationStarted;
                        oldLog.IsIncoming = true;
                    }


                    // An answer on an outgoing log only closes that log, with a fixed note
                    // appended. A newline is added first when the log already has a description,
                    // so notes stay on separate lines.
                    if (!oldLog.IsIncoming)
                    {
                        oldLog.Version++;
                        oldLog.IsCompleteCall = true;

                        if (!string.IsNullOrEmpty(oldLog.Description))
                            oldLog.Description += "\r\n";

                        oldLog.Description += "وضعیت قبلی تماس با وضعیت فعلی که تماس پاسخ داده شده است همخوانی ندارد";
                        var tempEvent = oldLog;
                        // The save runs on a pool thread and is not awaited, so the loop goes on
                        // before the write finishes. Any failure in it is not caught by this
                        // method's handler.
                        _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                        _lastEvent = tempEvent;
                        continue;
                    }

                    oldLog.Status = EnumNotification.ConversationStarted;
                    // An earlier hook-off may have set the pick-up time already. That value is
                    // kept.
                    if (oldLog.PickUpDateM == null)
                        oldLog.PickUpDateM = o.DateM;

                    oldLog.Version++;
                    var tempEvent1 = oldLog;
                    _ = Task.Run(() => tempEvent1.SaveAsync(EnSystem.Windows, true, false));
                    _lastEvent = tempEvent1;
                }

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// A missed call with no open log is ignored. An outgoing log is only closed. An
        /// incoming one is marked حذف and its pick-up and hang-up times are cleared.
        /// </summary>
        private async Task InstanceOnMissedCall(object sender, ConnectionEventArgs<MissedCallEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (MissedCallEventArgument o in e.ConnectionData)
                {
                    if (o == null)
                        continue;

                    var oldLog = await CallingLogBusiness.GetLast(ContextGuid, o.DeviceSerial, o.DeviceNumber,
                        o.LineNumber);

                    // A log that is already complete is left untouched as well.
                    if (oldLog != null && !oldLog.IsCompleteCall)
                    {
                        if (!oldLog.IsIncoming)
                        {
                            oldLog.IsCompleteCall = true;
                            oldLog.Version++;
                            var tempEvent1 = oldLog;
                            _ = Task.Run(() => tempEvent1.SaveAsync(EnSystem.Windows, true, false));
                            _lastEvent = tempEvent1;
                            continue;
                        }

                        oldLog.Status = EnumNotification.Deleted;
                        oldLog.IsCompleteCall = true;
                        // Both times are cleared so that a missed call keeps no duration.
                        oldLog.PickUpDateM = null;
                        oldLog.HangUpDateM = null;
                        oldLog.Version++;
                        var tempEvent = oldLog;
                        _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                        _lastEvent = tempEvent;
                    }
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// A dialed number either opens a new outgoing log or is added to the open log of that
        /// line. Entries with an empty number are skipped.
        /// </summary>
        private async Task ModemInstance_Dialed(object sender, ConnectionEventArgs<DialedEventArgumen> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (DialedEventArgumen o in e.ConnectionData)
                {
                    if (o == null || string.IsNullOrEmpty(o.Number))
                        continue;

                    // The line is looked up only by device number and line number, with an empty
                    // string as the second argument. Its Guid becomes the new log's CoGuid.
                    CallingLineBusiness line = await CallingLineBusiness.GetAsync(ContextGuid, "", o.DeviceNumber,
                        o.LineNumber);

                    CallingLogBusiness oldLog = await CallingLogBusiness.GetLast(ContextGuid,
                        o.DeviceSerial, o.DeviceNumber, o.LineNumber);
                    // A new log starts only when none exists or the newest one is already
                    // complete. Otherwise the open log is reused, even if it was incoming.
                    if (oldLog == null || oldLog.IsCompleteCall)
                    {
                        oldLog = new CallingLogBusiness(ContextGuid)
                        {
                            Guid = o.Guid,
                            CoGuid = line.Guid,
                            IsIncoming = false,
                            IsCompleteCall = false
                        };
                    }

                    // Version is raised here and again before the save, so one dial entry adds 2.
                    oldLog.Version++;
                    // The first number dialed on a log becomes DialedNumber. If the log already
                    // has a caller-id or dialed number that parses to a positive value, the new
                    // digits go into Description instead. For example, dialing 123 sets
                    // DialedNumber to 123, and a later 45 on the same open log appends "//dialed
                    // added:45".
                    if (oldLog.DialedNumber.ParseToLong() <= 0 && oldLog.CallerIdNumber.ParseToLong() <= 0)
                        oldLog.DialedNumber = o.Number;
                    else
                        oldLog.Description += "//dialed added:" + o.Number;

                    oldLog.Status = EnumNotification.ConversationStarted;
                    // A reused incoming log is turned into an outgoing one here.
                    oldLog.IsIncoming = false;

                    if (oldLog.PickUpDateM == null)
                        oldLog.PickUpDateM = DateTime.Now;

                    oldLog.Version++;
                    var tempEvent = oldLog;
                    _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                    _lastEvent = tempEvent;
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Ring entries with RingNo of zero or less are ignored. A ring never creates a log. It
        /// only updates an open one.
        /// </summary>
        private async Task ModemInstance_Ring(object sender, ConnectionEventArgs<RingEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (RingEventArgument o in e.ConnectionData)
                {
                    if (o == null || o.RingNo <= 0)
                        continue;

                    var oldLog = await CallingLogBusiness.GetLast(ContextGuid,
                        o.DeviceSerial, o.DeviceNumber, o.LineNumber);


                    if (_firstRingTime == null)
                        _firstRingTime = DateTime.Now;

                    // This overwrites the value set just above, so the field always ends up
                    // holding the current entry's DateM.
                    _firstRingTime = o.DateM;

                    // The ring count only rises. If a log stores 3 rings and a packet brings
                    // RingNo 2, the log is not changed or saved.
                    if (oldLog != null
                        && !oldLog.IsCompleteCall
                        && oldLog.Rings < o.RingNo)
                    {
                        oldLog.Rings = o.RingNo;
                        oldLog.Version++;
                        oldLog.IsIncoming = true;
                        var tempEvent = oldLog;
                        _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                        _lastEvent = tempEvent;
                    }
                }
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async Task ModemInstance_HookOff(object sender, ConnectionEventArgs<HookOffEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (HookOffEventArgument o in e.ConnectionData)
                {
                    if (o == null)
                        continue;

                    var oldLog = await CallingLogBusiness.GetLast(ContextGuid,
                        o.DeviceSerial, o.DeviceNumber, o.LineNumber);

                    // Completeness is not checked, and nothing is saved when a pick-up time
                    // already exists.
                    if (oldLog != null)
                    {
                        if (oldLog.PickUpDateM == null)
                        {
                            oldLog.PickUpDateM = o.DateM;
                            oldLog.Version++;
                            var tempEvent = oldLog;
                            _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                            _lastEvent = tempEvent;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Hook-on closes the newest log of the line whatever its state. It sets hang-up time,
        /// ConversationFinished and IsCompleteCall, even on a log that was already closed.
        /// </summary>
        private async Task ModemInstance_HookOn(object sender, ConnectionEventArgs<HookOnEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (HookOnEventArgument o in e.ConnectionData)
                {
                    if (o == null)
                        continue;

                    CallingLogBusiness oldLog = await CallingLogBusiness.GetLast(ContextGuid,
                        o.DeviceSerial, o.DeviceNumber, o.LineNumber);

                    if (oldLog == null)
                        continue;

                    {
                        oldLog.HangUpDateM = o.DateM;
                        oldLog.Status = EnumNotification.ConversationFinished;
                        oldLog.IsCompleteCall = true;
                        oldLog.Version++;
                        var tempEvent = oldLog;
                        _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                        _lastEvent = tempEvent;
                    }
                }

            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// A caller-id number starts a new incoming log. Entries without CallerIdNumber are
        /// skipped.
        /// </summary>
        private async Task InstanceOnNumber(object sender, ConnectionEventArgs<NumberEventArgument> e)
        {
            try
            {
                if (e?.ConnectionData == null)
                    return;

                foreach (NumberEventArgument o in e.ConnectionData)
                {
                    if (o == null || string.IsNullOrEmpty(o.CallerIdNumber))
                        continue;

                    CallingLineBusiness line = await CallingLineBusiness.GetAsync(ContextGuid, "", o.DeviceNumber,
                        o.LineNumber);

                    CallingLogBusiness oldLog = await CallingLogBusiness.GetLast(ContextGuid,
                        o.DeviceSerial, o.DeviceNumber, o.LineNumber);

                    // A log that already holds a caller-id or dialed number belongs to an earlier
                    // call. It is closed with a note that includes the new number and the event
                    // Guid.
                    if (oldLog != null &&
                        (!string.IsNullOrEmpty(oldLog.CallerIdNumber) ||
                         !string.IsNullOrEmpty(oldLog.DialedNumber)))
                    {
                        oldLog.Version++;
                        oldLog.IsCompleteCall = true;
                        oldLog.Description +=
                            $"شماره جدید({o.Number}) دریافت شد به همین دلیل تماس قبلی({o.Guid}) بسته شد.";
                        // The save closure captures this separate variable, so setting oldLog to
                        // null on the next lines does not change what gets saved.
                        var tempLastEvent = oldLog;
                        _ = Task.Run(() => tempLastEvent.SaveAsync(EnSystem.Windows, true, false));
                        oldLog = null;
                        _lastEvent = tempLastEvent;
                    }

                    // This check runs before the completeness test, so a log with no numbers that
                    // is marked outgoing throws even when it is complete. The exception is caught
                    // and logged below, which also ends processing of the remaining entries in
                    // ConnectionData.
                    if (oldLog is { IsIncoming: false })
                    {
                        throw new Exception("outgoing call changing to Incomming call");
                    }

                    // A new log takes the line's Guid as CoGuid and the event's DateM as its start
                    // time. An open incoming log with no numbers is reused and only receives the
                    // caller id.
                    if (oldLog == null || oldLog.IsCompleteCall)
                    {
                        oldLog = new CallingLogBusiness(ContextGuid)
                        {
                            Guid = o.Guid,
                            CoGuid = line.Guid,
                            IsIncoming = true,
                            DateM = o.DateM
                        };
                    }

                    oldLog.CallerIdNumber = o.CallerIdNumber;
                    oldLog.Status = EnumNotification.IncommingCall;
                    oldLog.Version++;
                    var tempEvent = oldLog;
                    _ = Task.Run(() => tempEvent.SaveAsync(EnSystem.Windows, true, false));
                    _lastEvent = tempEvent;

                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
