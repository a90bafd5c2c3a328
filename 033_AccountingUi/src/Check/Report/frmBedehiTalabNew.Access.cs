/*
 * Loads the current cashier's access rights asynchronously and enables the turnover menu only when
 * the customer turnover-viewing flag is true.
 */
using FormCustom;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Check.Report
{
    public partial class frmBedehiTalabNew : AccountingBaseForm
    {
        private async Task SetAccessAsync(CancellationToken token) {
            try {
                // ConfigureAwait(true) keeps continuations on the captured context, which the
                // later control update needs.
                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid).ConfigureAwait(true);
                var access = cashier == null ? null : await cashier.GetUserAccessAsync(token).ConfigureAwait(true);

                // The form may have closed during the awaits.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                mnuTurnover.Enabled = access?.Customers?.Customer_SeeGardesh == true;
            } catch (Exception ex) {
                // Failures are logged and not rethrown, so the menu keeps its previous state.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
