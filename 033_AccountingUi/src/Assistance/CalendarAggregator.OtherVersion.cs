/*
 * Lets the user pick customers in a modal customer form and returns the chosen ids. The context's
 * setting is loaded first. It is passed, with the current selection, into the form opened in
 * choose mode.
 */
using EntityCache.Business;
using FormCustom.Calender;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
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
        public async Task<List<Guid>> GetCustomerGuidListAsync(string contextGuid, List<Guid> selectedGuidList, IWin32Window owner, CancellationToken token)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var frm = new Customers.Customers.FrmCustomerMainNew(contextGuid, setting, isForChooseCustomer: true, selectedGuidList: selectedGuidList);
                // Cancellation is checked only after the dialog closes, so a cancelled token never
                // closes the form; it only discards the result and returns the caller's list.
                if (frm.ShowDialog(owner) != DialogResult.OK || token.IsCancellationRequested)
                    return selectedGuidList;

                // A null or empty selection falls back to the input, e.g. confirming with nothing
                // picked returns selectedGuidList unchanged.
                return frm.SelectedGuidS?.Any() == true ? frm.SelectedGuidS : selectedGuidList;
            }
            catch (Exception ex)
            {
                // Logged, then rethrown so the caller still sees the failure.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public async Task ShowReportAsync(string contextGuid, IEnumerable<BaseSmsSent> _list, IWin32Window owner)
        {
        }
    }
}
