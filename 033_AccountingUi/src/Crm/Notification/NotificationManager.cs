/*
 * Keeps one caller notification window per active calling line or call, each running on its own UI
 * thread. ManageAsync finds the calling line for an incoming calling-log event. It then either
 * builds a new notification and opens a form for it, or passes the previous event to the
 * notification already open. Open notifications are held in a shared concurrent list, and each
 * notification's Ordinal is its position in that list. When a notification raises OnDispose, it is
 * removed under a semaphore and the remaining ordinals are renumbered.
 */
using AccountingDal.Access.Interfaces;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Crm;
using FormCustom;
using AccountingUi.Crm.Notification.Old;
using PacketParser.Assistance;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Crm.Notification
{
    public class NotificationManager
    {
        /// <summary>
        /// The static constructor is empty, so the singleton is created when Instance is first
        /// read, not earlier.
        /// </summary>
        private class NestedClass
        {
            static NestedClass()
            { }
            internal static readonly NotificationManager instance = new NotificationManager();
        }

        public static NotificationManager Instance
        {
            get
            {
                return NestedClass.instance;
            }
        }
        /// <summary>
        /// This semaphore has a single slot and is taken only in Notification_OnDispose, so
        /// removals and renumbering there run one at a time.
        /// </summary>
        SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        ConcurrentList<CrmNotificationBusiness> _notifications = new ConcurrentList<CrmNotificationBusiness>();
        /// <summary>
        /// Holds the menu access from the most recent ManageAsync call; every form opened
        /// afterwards receives it.
        /// </summary>
        public IMenuAccess Access { get; private set; }
        public async Task ManageAsync(string contextGuid, CallingLogBusiness newEvent, CallingLogBusiness lastEvent, IWin32Window owner, IMenuAccess menu)
        {
            // Records how far the method got, so the error log entry in the catch block shows the
            // failing step; exceptions are logged and not rethrown.
            int line = 0;
            try
            {
                Access = menu;
                line = 1;
                CallingLineBusiness co = await newEvent.GetCoAsync("", default);
                short deviceNumber = 1;
                short lineNumber = 1;
                if (newEvent != null)
                {
                    deviceNumber = co?.DeviceNumber ?? 1;
                    lineNumber = co?.LineNumber ?? 1;
                }
                line = 3;
                co = await CallingLineBusiness.GetAsync(contextGuid, "", deviceNumber, lineNumber, default, "");
                line = 4;
                if (co == null)
                {
                    co = await CallingLineBusiness.GetAsync(contextGuid, "", 1, 1, default, "");//in this case this software must always communicate on trunk 1 line 1 for outer join
                }
                // A match on either the line's Guid or the event's Uuid counts as an existing
                // notification. For example, a second call on the same line with a new Uuid
                // updates the open window instead of opening another.
                var lastNotification = _notifications.FirstOrDefault(p => p.CoGuid == co.Guid || p.Uuid == newEvent.Uuid);
                line = 5;
                if (lastNotification == null)
                {
                    line = 6;
                    // GetNewCrmUI_Object returns null if building the notification fails;
                    // Show_Notification then throws and logs that error internally.
                    Show_Notification(GetNewCrmUI_Object(contextGuid, newEvent), owner);
                    line = 7;
                }
                else
                {
                    line = 8;
                    lastNotification.RaiseOnNotificationChange(lastEvent);
                }
                line = 10;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }
        private void Show_Notification(CrmNotificationBusiness notification, IWin32Window owner)
        {
            try
            {
                if (notification == null)
                {
                    throw new NullReferenceException(nameof(notification));
                }
                // The handler is attached before the notification joins the list, so closing the
                // form always routes through the removal logic.
                notification.OnDispose += Notification_OnDispose;
                _notifications.Add(notification);
                Thread thClient = new Thread(
                    delegate ()
                    {
                        try
                        {
                            // Application.Run starts a message loop and blocks this thread until
                            // the form closes.
                            Application.Run(new frmCallerIdNotification(notification.ContextGuid, notification, Access));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }
                );
                // WinForms needs an STA thread. IsBackground lets the process exit while forms are
                // still open.
                thClient.SetApartmentState(ApartmentState.STA);
                thClient.IsBackground = true;
                thClient.Start();
                // Renumbers ordinals to list positions; with three open notifications they become
                // 0, 1 and 2.
                for (int i = 0; i < _notifications.Count; i++)
                {
                    _notifications[i].Ordinal = (short)i;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task Notification_OnDispose(object sender, EventArgs e)
        {
            int line = 0;
            string debugDescription = "";
            bool acquired = false;
            try
            {
                // Waits at most 60 seconds. The acquired flag ensures the finally block releases
                // only a slot that was actually taken.
                acquired = await _semaphore.WaitAsync(60000);
                if (sender == null) { throw new NullReferenceException(nameof(sender)); }
                line = 1;
                if ((_notifications?.Count ?? 0) > 0)
                {
                    line = 10;
                    CrmNotificationBusiness notification = (CrmNotificationBusiness)sender;
                    line = 20;
                    // Unsubscribing stops a second dispose of the same notification from running
                    // this removal again.
                    notification.OnDispose -= Notification_OnDispose;
                    line = 30;
                    // IndexOf returns -1 when the notification is no longer listed; the removal
                    // below is then skipped.
                    int index = _notifications.IndexOf(notification);
                    line = 500;
                    // Collects context that is added to the error log entry if a later step
                    // throws.
                    debugDescription += string.Format("removing _notifications[{0}]//_notifications count:{1}", index, _notifications?.Count ?? -1);
                    line = 501;
                    if (index >= 0)
                    {
                        line = 5020;
                        _notifications.RemoveAt(index);
                    }
                    line = 6;
                    lock (_notifications)
                    {
                        // Closes the gap left by the removal. Removing index 1 from A, B, C leaves
                        // C with ordinal 1.
                        for (int i = 0; i < _notifications.Count; i++)
                        {
                            line = 7;
                            debugDescription += string.Format("for i({0}) to ({1}) changing ordinal...", i, _notifications.Count);
                            line = 8;
                            _notifications[i].Ordinal = (short)i;
                            line = 9;
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//debugDescription:{debugDescription}");
            }
            finally
            {
                if (acquired)
                {
                    _semaphore.Release();
                }
            }
        }
        private CrmNotificationBusiness GetNewCrmUI_Object(string contextGuid, CallingLogBusiness log)
        {
            CrmNotificationBusiness result = null;
            try
            {
                // A setting of zero is replaced with 30000.
                int MaxAliveNotificationSeconds = LocalSettingBusiness.GetSetting(contextGuid, default(CancellationToken)).CrmSetting.MaxAliveNotificationSeconds;
                if (MaxAliveNotificationSeconds == 0)
                {
                    MaxAliveNotificationSeconds = 30000;
                }
                result = new CrmNotificationBusiness(contextGuid, MaxAliveNotificationSeconds)
                {
                    Guid = log.Guid,
                    Type = log.Status,
                    Ordinal = (short)_notifications.Count,
                    EventTime = DateTime.Now,
                    Modified = DateTime.Now,
                    CoGuid = log.CoGuid,
                    CallerIdNumber = log.CallerIdNumber,
                    DialedNumber = log.DialedNumber,
                    Uuid = log.Uuid
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Returns null if reading settings or constructing the notification throws.
            return result;
        }
    }
}
