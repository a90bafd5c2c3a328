using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Payamak.Entities;

namespace FormCustom.Calender
{
    /// <summary>
    /// What the calendar window asks of the program that opens it (AccountingUi's CalendarAggregator):
    /// the customers an occasion's SMS goes to, and the report of the SMS sent for it.
    /// </summary>
    public interface ICalendarAggregator
    {
        /// <summary>The customers chosen; the given list when the choice is cancelled or empty.</summary>
        Task<List<Guid>> GetCustomerGuidListAsync(string contextGuid, List<Guid> selectedGuidList, IWin32Window owner,
            CancellationToken token);

        Task ShowReportAsync(string contextGuid, IEnumerable<BaseSmsSent> _list, IWin32Window owner);
    }
}
