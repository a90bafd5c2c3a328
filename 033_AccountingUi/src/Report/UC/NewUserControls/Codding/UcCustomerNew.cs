/*
 * Puts an account picker where the base filter box has its drop-down and exposes the detail
 * account chosen in it. SetGuidAsync may run before the control has a window handle. It checks
 * every 100 ms until one exists, then queues Init on the UI thread with BeginInvoke. Cancellation
 * or disposal stops it at either stage. ContextGuid is read only when the queued Init runs.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls.Codding
{
    /// <summary>
    /// The person (customer) box of the report filters: one detail account (tafsil) chosen with the account picker
    /// UcSelectHesab; TafsilGuid is the chosen one.
    /// </summary>
    public class UcCustomerNew : UcComboFilterNew, IHasContext
    {
        private readonly UcSelectHesab ucSelectHesab1 = new UcSelectHesab { Dock = DockStyle.Fill };

        public UcCustomerNew() : base("[شخص]")
        {
            // The base drop-down is hidden, and the picker is placed in panel5, the panel that
            // holds it.
            cmbItems.Visible = false;
            panel5.Controls.Add(ucSelectHesab1);
        }

        public string ContextGuid { get; set; }

        public Guid? TafsilGuid => ucSelectHesab1.Guid;

        public async Task SetGuidAsync(Guid? tafsilGuid, CancellationToken token = default)
        {
            try
            {
                // BeginInvoke needs a window handle, so the method waits here until the control
                // has one.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                BeginInvoke(new Action(() =>
                {
                    if (!token.IsCancellationRequested && !IsDisposed)
                        ucSelectHesab1.Init(ContextGuid, ENHesabLevel.Tafsil, tafsilGuid, true);
                }));
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the returned task still completes
                // normally.
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
