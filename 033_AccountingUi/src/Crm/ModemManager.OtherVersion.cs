/*
 * Turns telephone-modem events into call-log records and passes saved records to the desktop
 * notification layer. The init method registers one handler per modem event on the context's
 * WebModem, and each handler looks up the latest log record for the event's device serial, device
 * number and line with CallingLogBusiness.GetLast. The handler then opens, updates or closes that
 * record and saves it. Every save is started on the thread pool without being awaited, and the
 * saved record is kept in _lastEvent. When a UI is present, the cache's save-persistence event
 * hands each saved call, together with _lastEvent, to NotificationManager.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Crm.Notification;
using EntityCache;
using EntityCache.Business.Crm;
using EntityCache.EventArguments;
using Modem.Dal;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM;
using PacketParser.EventArgs;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Crm;

/// <summary>
/// Implements IHasContext through ContextGuid, which scopes every cache lookup and each new
/// CallingLogBusiness to one context.
/// </summary>
public class ModemManager : PacketParser.Entities.Interfaces.IHasContext
{
    /// <summary>
    /// Static, so it is shared by every ModemManager in the process: after the first init call,
    /// later calls on any instance return at once.
    /// </summary>
    static bool inited;

    public ModemManager(string contextGuid,
        IMenuAccess menu)
    {
        // The guid is stored before init runs because init and every handler read it.
        ContextGuid = contextGuid;
        Access = menu;
    }
    /// <summary>
    /// Holds the DateM of the most recent ring event on any line. Instance_Answer uses it as the
    /// start time of a record it has to create itself, and falls back to DateTime.Now when no ring
    /// has been seen.
    /// </summary>
    DateTime? _firstRingTime = null;
    public void init(PacketParser.Entities.WebContextHolder context, bool hasWindowsUi,
        IWin32Window owner)
    {
        try
        {
            // The flag is set before the subscriptions are made, so if a later step throws, the
            // exception is only logged and init will not run again.
            if (inited)
                return;
            inited = true;
            _owner = owner;
            if (hasWindowsUi)
            {
                // The notification hook is registered only when a Windows UI exists. Without one,
                // records are still saved but nothing is shown.
                ClsCache.GetCache(ContextGuid).BusinessAggregator.CallingLogBusiness.OnSavePersistence +=
                    CallingLogBusinessOnOnSavePersistence;
            }

            Dal.Instance.Init(context);
            {
                // Each handler is removed before it is added, so the same handler is never
                // registered twice on the same WebModem object.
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
        }
        catch (Exception e)
        {
            // Failures in init are logged and swallowed, so the caller gets no exception.
            Log.Error(e, "");
        }
    }
    /// <summary>
    /// The record most recently handed to a background save by any handler. It is passed to
    /// NotificationManager alongside the call being reported.
    /// </summary>
    private CallingLogBusiness? _lastEvent = null;
    IWin32Window? _owner;
    public IMenuAccess Access { get; private set; }

    public string ContextGuid { get; set; }

    /// <summary>
    /// Raised by the cache whenever a call-log record is persisted. Saves made from the
    /// presentation layer are skipped, so only saves from other systems, such as the modem handlers
    /// here, produce a notification.
    /// </summary>
    private void CallingLogBusinessOnOnSavePersistence(object sender, CallingLogEventArgs e)
    {
        try
        {
            if (e.System == EnSystem.PresentationLayer)
                return;
            // ManageAsync is not awaited, so exceptions thrown after its first await do not reach
            // this catch.
            NotificationManager.Instance.ManageAsync(ContextGuid, e.Call, _lastEvent, _owner, Access);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task AOnLineDisEvent(object sender,
        ConnectionEventArgs<LineDisconnectEventArgs> e)
    {
        
    }

    private async Task AOnDeviceDisconnectEvent(object sender,
        ConnectionEventArgs<OtherEventArgumant> e)
    {
        
    }

    private async Task AOnDeviceConnecEvent(object sender,
        ConnectionEventArgs<OtherEventArgumant> e)
    {
        
    }

    /// <summary>
    /// Answer events move the line's latest record to PickUp. If no record exists yet, the handler
    /// creates an incoming one dated from the last ring.
    /// </summary>
    private async Task Instance_Answer(object sender, ConnectionEventArgs<AnswerEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var answerEventArgument in e.ConnectionData)
            {
                if (answerEventArgument == null)
                    continue;
               

               {
                   // GetLast is keyed by device serial, device number and line, so each physical
                   // line tracks its own current call.
                   var log = await CallingLogBusiness.GetLast(ContextGuid,
                       answerEventArgument.DeviceSerial,
                       answerEventArgument.DeviceNumber,
                       answerEventArgument.LineNumber);
                   log ??= new CallingLogBusiness(ContextGuid)
                   {
                       Guid = answerEventArgument.Guid,
                       DateM = _firstRingTime ?? DateTime.Now,
                       Status = EnumNotification.PickUp,
                       IsIncoming = true,
                   };
                   // An answer arriving on an outgoing record is treated as a state mismatch. That
                   // record is closed, a fixed note is appended on a new line, it is saved, and
                   // nothing else is done for this item.
                   if (!log.IsIncoming)
                   {
                       log.Version++;
                       log.IsCompleteCall = true;
                       if (!string.IsNullOrEmpty(log.Description))
                           log.Description += "\r\n";
                       log.Description += "وضعیت قبلی تماس با وضعیت فعلی که تماس پاسخ داده شده است همخوانی ندارد";
                       #region skip DeadLockExceptionError
                       {
                           var tempEvent = log;
                           // The save runs on the thread pool and is not awaited, so the loop
                           // continues at once and an exception from SaveAsync is not caught by
                           // this method.
                           _ = Task.Run(() => tempEvent.SaveAsync());
                           _lastEvent = tempEvent;
                       }
                       #endregion DeadLockExceptionError
                       continue;
                   }

                   log.Status = EnumNotification.PickUp;
                   // The first pickup time is kept, so a repeated answer event does not overwrite
                   // when the call was actually picked up.
                   if (!log.PickUpDateM.HasValue)
                       log.PickUpDateM = answerEventArgument.DateM;
                   // Version is raised on every change before saving, including on the freshly
                   // created record.
                   log.Version++;


                   #region skip DeadLockExceptionError
                   {
                       var tempEvent2 =
                           log;
                       _ = Task.Run(() => tempEvent2.SaveAsync());
                       _lastEvent =
                           tempEvent2;
                   }
                   #endregion DeadLockExceptionError
               }
            }
        }
        catch (Exception error)
        {
            // Errors here go to WebErrorLog, while the missed-call, dialed, hook-off and number
            // handlers use Serilog.
            WebErrorLog.ErrorLogInstance.StartLog(error);
        }
    }
    private async Task InstanceOnMissedCall(object sender,
        ConnectionEventArgs<MissedCallEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var arg in e.ConnectionData)
            {
                if(arg==null)
                    continue;
                var log = await CallingLogBusiness.GetLast(ContextGuid,
                    arg.DeviceSerial,
                    arg.DeviceNumber,
                    arg.LineNumber);
                // A missed call never creates a record. It only closes the last one found for the
                // line when that record is still open.
                if (log != null && !log.IsCompleteCall)
                {
                    // An outgoing record is only marked complete, and its status and times are
                    // kept.
                    if (!log.IsIncoming)
                    {
                        log.Version++;
                        log.IsCompleteCall = true;
                        #region skip DeadLockExceptionError
                        {
                            var tempEvent = log;
                            _ = Task.Run(() => tempEvent.SaveAsync());
                            _lastEvent = tempEvent;
                        }
                        #endregion DeadLockExceptionError
                    }
                    else
                    {
                        // An incoming record is closed as a missed call, and its pickup and
                        // hang-up times are cleared so that it carries no talk time.
                        log.Status = EnumNotification.MissCall;
                        log.IsCompleteCall = true;
                        log.PickUpDateM = null;
                        log.HangUpDateM = null;
                        log.Version++;


                        #region skip DeadLockExceptionError
                        {
                            var tempEvent = log;
                            _ = Task.Run(() => tempEvent.SaveAsync());
                             _lastEvent = tempEvent;
                        }
                        #endregion DeadLockExceptionError

                    }
                }
            }
        }
        catch (Exception error)
        {
            Log.Error(error, "");
        }
    }

    /// <summary>
    /// Dialed events record the number of an outgoing call on the line's open record, or on a new
    /// one when the last record is missing or already complete.
    /// </summary>
    private async Task ModemInstance_Dialed(object sender,
        ConnectionEventArgs<DialedEventArgumen> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var dialedEventArgumen in e.ConnectionData)
            {
                // Items without a number are skipped, so an empty dial string never opens a
                // record.
                if (dialedEventArgumen == null || string.IsNullOrEmpty(dialedEventArgumen.Number))
                    continue;
                 {
                     // The calling line is looked up by device number and line with an empty first
                     // key. Its Guid becomes CoGuid on a new record only.
                     var co = await CallingLineBusiness.GetAsync(ContextGuid, "",
                        dialedEventArgumen.DeviceNumber,
                        dialedEventArgumen.LineNumber);
                     var log = await CallingLogBusiness.GetLast(ContextGuid,
                         dialedEventArgumen.DeviceSerial,
                         dialedEventArgumen.DeviceNumber,
                         dialedEventArgumen.LineNumber);
                    if (log == null || log.IsCompleteCall)
                        log = new CallingLogBusiness(ContextGuid)
                        {
                            Guid = dialedEventArgumen.Guid,
                            CoGuid = co.Guid,
                            IsIncoming = false,
                            IsCompleteCall = false
                        };
                    log.Version++;

                    // The dialed number is stored only when neither existing number parses to a
                    // positive value. Otherwise it is appended to Description, so a second dial on
                    // a record that already has, for example, a caller id keeps the first number
                    // and adds "//dialed added:" plus the new digits.
                    if (Utilities.ParseToLong(log.DialedNumber) <= 0 &&
                        Utilities.ParseToLong(log.CallerIdNumber) <= 0)
                        log.DialedNumber = dialedEventArgumen.Number;
                    else
                        log.Description += "//dialed added:" + dialedEventArgumen.Number;
                    log.Status = EnumNotification.PickUp;
                    // The record is forced to outgoing even when it was an open incoming record,
                    // and pickup is stamped with the local clock rather than the event time.
                    log.IsIncoming = false;
                    if (!log.PickUpDateM.HasValue)
                        log.PickUpDateM = DateTime.Now;
                    // Version has already been raised once above, so each dialed event raises it
                    // by two before the single save.
                    log.Version++;

                    {
                        var tempEvent1 = log;
                        _ = Task.Run(() => tempEvent1.SaveAsync());
                        _lastEvent = tempEvent1;
                    }
                }
            }
        }
        catch (Exception error)
        {
            Log.Error(error, "");
        }
    }

    /// <summary>
    /// Ring events never create a record. They only raise the ring count of the line's open record.
    /// </summary>
    private async Task ModemInstance_Ring(object sender,
        ConnectionEventArgs<RingEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var ringEventArgument in e.ConnectionData)
            {
                // Items with a ring number of zero or below are ignored.
                if(ringEventArgument==null||ringEventArgument.RingNo<=0)
                    continue;
                 {
                     var log = await CallingLogBusiness.GetLast(ContextGuid,
                         ringEventArgument.DeviceSerial,
                         ringEventArgument.DeviceNumber,
                         ringEventArgument.LineNumber);
                     if (!_firstRingTime.HasValue)
                         _firstRingTime = DateTime.Now;
                     // After this line the field always equals the event's DateM, whatever the
                     // line before set.
                     _firstRingTime = ringEventArgument.DateM;
                    // Only a higher ring number is written. For example, with Rings at 2, ring 3
                    // updates the record to 3, while a repeated ring 2 or a late ring 1 is skipped
                    // without saving.
                    if (log != null && !log.IsCompleteCall && log.Rings < ringEventArgument.RingNo)
                    {
                        log.Rings = ringEventArgument.RingNo;
                        log.Version++;
                        // Ringing marks the record as incoming even if it was created as outgoing.
                        log.IsIncoming = true;
                        #region skip DeadLockExceptionError
                        {
                            var tempEvent = log;
                            _ = Task.Run(() => tempEvent.SaveAsync());
                            _lastEvent = tempEvent;
                        }
                        #endregion DeadLockExceptionError
                        continue;
                    }
                }
            }
        }
        catch (Exception error)
        {
            WebErrorLog.ErrorLogInstance.StartLog(error);
        }
    }

    /// <summary>
    /// Hook-off only fills in a missing pickup time. A record that already has one is left
    /// unchanged and is not saved.
    /// </summary>
    private async Task ModemInstance_HookOff(object sender,
        ConnectionEventArgs<HookOffEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var offEventArgument in e.ConnectionData)
            {
                if(offEventArgument==null)
                    continue;

                var log = await CallingLogBusiness.GetLast(ContextGuid,
                    offEventArgument.DeviceSerial,
                    offEventArgument.DeviceNumber,
                    offEventArgument.LineNumber);

                if (log != null)
                {
                    if (!log.PickUpDateM.HasValue)
                    {

                        log.PickUpDateM = offEventArgument.DateM;
                        log.Version++;
                        #region skip DeadLockExceptionError
                        {
                            var tempEvent = log;
                            _ = Task.Run(() => tempEvent.SaveAsync());
                            _lastEvent = tempEvent;
                        }
                        #endregion DeadLockExceptionError
                    }
                }
            }
        }
        catch (Exception error)
        {
            Log.Error(error, "");
        }
    }

    /// <summary>
    /// Hook-on closes the line's latest record whether or not it was already complete, and
    /// overwrites its hang-up time and status each time.
    /// </summary>
    private async Task ModemInstance_HookOn(object sender,
        ConnectionEventArgs<HookOnEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var onEventArgument in e.ConnectionData)
            {
                if(onEventArgument==null)
                    continue;
                var log = await CallingLogBusiness.GetLast(ContextGuid,
                    onEventArgument.DeviceSerial,
                    onEventArgument.DeviceNumber,
                    onEventArgument.LineNumber);
                if (log == null)
                    continue;
                log.HangUpDateM = (onEventArgument.DateM);
                log.Status = EnumNotification.end;
                log.IsCompleteCall = true;
                log.Version++;

               {
                   var tempEvent2 = log;
                   _ = Task.Run(() => tempEvent2.SaveAsync());
                   _lastEvent = tempEvent2;
               }
            }
        }
        catch (Exception error)
        {
            WebErrorLog.ErrorLogInstance.StartLog(error);
        }
    }

    /// <summary>
    /// Caller-id events start an incoming record. If the line's latest record already carries a
    /// caller id or dialed number, that record is closed first and a new one is created.
    /// </summary>
    private async Task InstanceOnNumber(object sender,
        ConnectionEventArgs<NumberEventArgument> e)
    {
        try
        {
            if (e?.ConnectionData == null)
                return;
            foreach (var numberEventArgument in e.ConnectionData)
            {
                if (numberEventArgument == null || string.IsNullOrEmpty(numberEventArgument.CallerIdNumber))
                    continue;
               {
                   var co = await CallingLineBusiness.GetAsync(ContextGuid, "",
                       numberEventArgument.DeviceNumber,
                       numberEventArgument.LineNumber);
                   var log = await CallingLogBusiness.GetLast(ContextGuid,
                       numberEventArgument.DeviceSerial,
                       numberEventArgument.DeviceNumber,
                       numberEventArgument.LineNumber);
                   if (log != null)
                   {
                       if (!string.IsNullOrEmpty(log.CallerIdNumber) ||
                           !string.IsNullOrEmpty(log.DialedNumber))
                       {
                           log.Version++;
                           log.IsCompleteCall = true;
                           // The note appended to the old record contains the new event's Number
                           // and Guid.
                           var appendix =
                               string.Format("شماره جدید({0}) دریافت شد به همین دلیل تماس قبلی({1}) بسته شد.",
                                   numberEventArgument.Number,
                                   numberEventArgument.Guid);
                           log.Description += appendix;
                           #region skip DeadLockExceptionError
                           {
                               // The lambda captures this copy rather than log, because log is set
                               // to null just below and the background save must still see the old
                               // record.
                               var tempLastEvent = log;
                               _ = Task.Run(() => tempLastEvent.SaveAsync());
                               _lastEvent = tempLastEvent;
                           }
                           #endregion DeadLockExceptionError
                           // Clearing log forces the creation of a new record further down.
                           log = null;
                       }
                   }

                   if (log != null && !log.IsIncoming)
                       throw new Exception("outgoing call changing to Incomming call");
                   // A new record is created when none is open, taking its time from the event and
                   // its CoGuid from the calling line.
                   if (log == null || log.IsCompleteCall)
                       log = new CallingLogBusiness(ContextGuid)
                       { Guid = numberEventArgument.Guid ,
                           CoGuid = co.Guid, IsIncoming = true, DateM = numberEventArgument.DateM};
                   {
                       log.CallerIdNumber = numberEventArgument.CallerIdNumber;
                       // The status is set to Ring whether the record is new or reused, and the
                       // caller id overwrites any earlier value.
                       log.Status = EnumNotification.Ring;
                       log.Version++;


                       #region skip DeadLockExceptionError
                       {
                           var tempEvent = log;
                           _ = Task.Run(() => tempEvent.SaveAsync());
                           _lastEvent = tempEvent;
                       }
                       #endregion DeadLockExceptionError
                   }
               }

            }
        }
        catch (Exception error)
        {
            Log.Error(error, "");
        }
    }
}
