/*
 * Shows a small top-most, right-to-left popup for one call notification and fills its labels from
 * the CrmNotificationBusiness passed in. The labels stay current through the notification's change
 * event. Both event handlers post their work through BeginInvoke, so label updates and Close run
 * on the form's own thread whichever thread raises the events. OnLoad places the popup, starts a
 * half-second timer that keeps re-placing it, and looks up the linked customer's name. Closing the
 * form unhooks the handlers, stops the timer and disposes the notification, so the form owns the
 * notification once it is constructed.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using Serilog;

namespace AccountingUi.Crm.Notification.Old
{
    /// <summary>
    /// The caller-ID popup NotificationManager runs on a thread of its own for each call: it shows
    /// the number (and the customer's name when the call is linked to one) in the lower corner of
    /// the screen, stacked above the popups before it by the notification's Ordinal, and closes
    /// when the notification ends (its alive time) or when the user closes it, which ends the
    /// notification in turn.
    /// </summary>
    public class frmCallerIdNotification : Form
    {
        /// <summary>
        /// PopupHeight also sets the stacking step: each Ordinal moves the popup up by PopupHeight
        /// plus a 5-pixel gap, 95 pixels in all.
        /// </summary>
        private const int PopupWidth = 300;
        private const int PopupHeight = 90;

        /// <summary>
        /// Disposed by OnFormClosed. May be null: the number label is then empty and the popup
        /// takes the lowest slot.
        /// </summary>
        private readonly CrmNotificationBusiness _notification;
        private readonly Label lblNumber;
        private readonly Label lblCustomer;
        private readonly Label lblTime;
        private readonly Timer _placeTimer;

        public string ContextGuid { get; }
        public IMenuAccess Access { get; }

        public frmCallerIdNotification(string contextGuid, CrmNotificationBusiness notification, IMenuAccess access)
        {
            ContextGuid = contextGuid;
            Access = access;
            _notification = notification;

            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            RightToLeft = RightToLeft.Yes;
            Size = new Size(PopupWidth, PopupHeight);
            Text = Utilities.GetTranslate("تماس");

            lblNumber = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 12F, FontStyle.Bold) };
            lblCustomer = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleCenter };
            lblTime = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            // Fill is added first and the Top labels after it, so docking puts lblNumber at the
            // very top, lblCustomer under it, and lblTime in the space left below.
            Controls.Add(lblTime);
            Controls.Add(lblCustomer);
            Controls.Add(lblNumber);

            // Fills the labels before any change event arrives; the customer label is filled
            // later, in OnLoad.
            ShowState();

            // Re-placing every 500 ms moves the popup when the notification's Ordinal or the
            // screen's working area changes; the timer is started in OnLoad and stopped in
            // OnFormClosed.
            _placeTimer = new Timer { Interval = 500 };
            _placeTimer.Tick += (s, e) => Place();

            if (notification != null)
            {
                // These handlers are removed again in OnFormClosed, so a closed form receives no
                // more events from the notification.
                notification.OnDispose += Notification_OnDispose;
                notification.OnNotificationChange += Notification_OnNotificationChange;
            }
        }

        /// <summary>The number (the dialled one for an outgoing call), the state and the time.</summary>
        private void ShowState()
        {
            // An outgoing call (IsIncoming false) shows the dialled number; in any other case,
            // including a null notification, the caller-ID number is used.
            lblNumber.Text = _notification?.IsIncoming == false ? _notification.DialedNumber : _notification?.CallerIdNumber;
            lblTime.Text = $"{Utilities.GetDisplay(_notification?.Type)}  {_notification?.EventTime:HH:mm:ss}";
        }

        private Task Notification_OnNotificationChange(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke needs a window handle, so ShowState is only posted once the form has
                // one and is not disposed.
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new Action(ShowState));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // The work is posted rather than awaited, so a finished task is returned at once.
            return Task.CompletedTask;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Place();
            _placeTimer.Start();
            try
            {
                // The lookup runs only for a linked customer (a non-empty CoGuid); otherwise the
                // customer label stays empty.
                if (_notification?.CoGuid is Guid customerGuid && customerGuid != Guid.Empty)
                {
                    var customer = await CusBusiness.GetAsync(ContextGuid, customerGuid);
                    // The form may have closed while the lookup was pending, for example when the
                    // notification ended, so the label is only written if the form still exists.
                    if (!IsDisposed)
                        lblCustomer.Text = customer?.FullName ?? "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Lower corner of the working area, one popup height per Ordinal above it.</summary>
        private void Place()
        {
            // With no primary screen, an 800×600 area at the origin is used. Example: with a
            // working-area bottom of 1040 and Ordinal 2, y = 1040 - 3 × 95 = 755, and x = left +
            // 10.
            var area = Screen.PrimaryScreen?.WorkingArea ?? new Rectangle(0, 0, 800, 600);
            var ordinal = _notification?.Ordinal ?? 0;
            Location = new Point(area.Left + 10, area.Bottom - (ordinal + 1) * (PopupHeight + 5));
        }

        private Task Notification_OnDispose(object sender, EventArgs e)
        {
            try
            {
                // Close is posted rather than called, so it runs on the form's thread and only
                // once the form has a handle.
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new Action(Close));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The handlers are removed before the notification is disposed, so nothing it raises
            // while disposing reaches this closing form.
            _placeTimer.Stop();
            if (_notification != null)
            {
                _notification.OnDispose -= Notification_OnDispose;
                _notification.OnNotificationChange -= Notification_OnNotificationChange;
                _notification.Dispose();
            }
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is a managed component, so it is disposed only on the disposing path.
            if (disposing)
                _placeTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
