/*
 * Shows a modal customer picker and returns the chosen customer Guids in an already-completed
 * task, because the dialog runs synchronously on the caller's thread.
 */
using AccountingUi.Customers.Customers;
using FormCustom.Calender;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Assistance
{
    public class CalendarAggregator : ICalendarAggregator

    {
        public Task<List<Guid>> GetCustomerGuidListAsync(string contextGuid, List<Guid> selectedGuidList, IWin32Window owner, CancellationToken token)
        {
            try
            {
                var frm = new FrmCustomerMainNew(contextGuid, null, true, null, null, selectedGuidList);
                if (frm.ShowDialog(owner) != DialogResult.OK)
                    return Task.FromResult(selectedGuidList);

                // Cancellation is checked only after the dialog closes; a cancelled token or an
                // empty or null selection returns the list passed in.
                if (token.IsCancellationRequested || frm.SelectedGuidS?.Any() != true)
                    return Task.FromResult(selectedGuidList);
                return Task.FromResult(frm.SelectedGuidS);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so the caller still sees it.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task ShowReportAsync(string contextGuid, IEnumerable<BaseSmsSent> _list, IWin32Window owner)
        {
        }
    }
}
