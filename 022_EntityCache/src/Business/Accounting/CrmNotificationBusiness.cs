using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A phone call shown as a CRM notification: the call's numbers, direction, ring and duration.
    /// </summary>
    public class CrmNotificationBusiness : Serializable<CrmNotificationBusiness>, IHasGuid, IHasContext
    {
        public CrmNotificationBusiness()
        {
        }

        public CrmNotificationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// A notification that disposes itself after maxAliveMilliseconds (the CRM setting
        /// MaxAliveNotificationSeconds, whose default 30000 is in milliseconds); 0 or less keeps it
        /// until it is disposed by its window.
        /// </summary>
        public CrmNotificationBusiness(string contextGuid, int maxAliveMilliseconds) : this(contextGuid)
        {
            MaxAliveMilliseconds = maxAliveMilliseconds;
            if (maxAliveMilliseconds > 0)
                _aliveTimer = new Timer(_ => Dispose(), null, maxAliveMilliseconds, Timeout.Infinite);
        }

        private Timer _aliveTimer;
        public int MaxAliveMilliseconds { get; }

        /// <summary>
        /// Raised once when the notification is disposed, by its window or by its alive time.
        /// </summary>
        public event Func<object, System.EventArgs, Task> OnDispose;

        /// <summary>
        /// Raised when a later event of the same call or line reaches an open notification
        /// (NotificationManager); the notification already holds that event's state.
        /// </summary>
        public event Func<object, System.EventArgs, Task> OnNotificationChange;

        /// <summary>
        /// Takes the state of a later event of this call (its status, and its direction and
        /// numbers when it carries them) and tells the window through OnNotificationChange.
        /// </summary>
        public void RaiseOnNotificationChange(EntityCache.Business.Crm.CallingLogBusiness log)
        {
            if (log != null)
            {
                Type = log.Status;
                IsIncoming = log.IsIncoming;
                if (!string.IsNullOrEmpty(log.CallerIdNumber)) CallerIdNumber = log.CallerIdNumber;
                if (!string.IsNullOrEmpty(log.DialedNumber)) DialedNumber = log.DialedNumber;
                Modified = DateTime.Now;
            }
            OnNotificationChange?.RaiseEvent(this, System.EventArgs.Empty);
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public EnumNotification Type { get; set; }
        public DateTime EventTime { get; set; }
        public string Uuid { get; set; }
        public double Duration { get; set; }
        public string DialedNumber { get; set; }
        public bool IsIncoming { get; set; }
        public string CallerIdNumber { get; set; }
        public Guid? CoGuid { get; set; }
        public short Ordinal { get; set; }
        public short Ring { get; set; }
        public bool Status { get; set; } = true;
        #endregion

        public override void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            base.Dispose(disposing);
            _aliveTimer?.Dispose();
            _aliveTimer = null;
            var handler = OnDispose;
            OnDispose = null;
            handler?.RaiseEvent(this, System.EventArgs.Empty);
        }
    }
}
