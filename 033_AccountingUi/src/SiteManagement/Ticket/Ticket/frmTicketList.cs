/*
 * Lists the tickets returned by TicketBusiness.GetAllAsync for this window's filter, and opens
 * either a new ticket or an existing ticket's reply window from the list. Both paths reload the
 * list only when their window returns OK, so a cancelled window leaves the grid as it was.
 */
using AccountingUi.UC;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using PacketParser.Filters;
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Ticket.Ticket
{
    /// <summary>
    /// لیست تیکت‌ها: the tickets the filter selects (all where none is given); New opens the ticket window, a double click the reply window.
    /// </summary>
    public class frmTicketList : ListWindowBase
    {
        public TicketFilter Filter { get; }

        public frmTicketList(string contextGuid, TicketFilter filter) : base(contextGuid, "لیست تیکت ها")
        {
            // A null filter becomes an empty TicketFilter, so Filter is never null and ReadAsync
            // always passes a filter object.
            Filter = filter ?? new TicketFilter();
            AddButton("جدید (F2)", NewAsync);
        }

        private async Task NewAsync()
        {
            // The new ticket is built by GenerateDefault with an empty Guid, and the using block
            // disposes the window before the list reloads.
            using (var frm = new frmTicket(ContextGuid, TicketBusiness.GenerateDefault(ContextGuid, Guid.Empty)))
                if (await frm.ShowAsync(this) != System.Windows.Forms.DialogResult.OK)
                    return;
            await ReloadAsync();
        }

        /// <summary>A double click opens the ticket's reply window.</summary>
        protected override async Task OnRowDoubleClickAsync()
        {
            // The base behaviour runs instead when the list is in select style, when the selected
            // row is not a TicketReportBusiness, or when GetAsync returns no ticket for that row's
            // Guid.
            if (SelectStyle || Selected<TicketReportBusiness>() is not TicketReportBusiness row
                || await TicketBusiness.GetAsync(ContextGuid, row.Guid) is not TicketBusiness ticket)
            {
                await base.OnRowDoubleClickAsync();
                return;
            }
            using (var frm = new FrmTicketDet(ContextGuid, ticket))
                if (frm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;
            await ReloadAsync();
        }

        /// <summary>
        /// The result is copied into a list; a null result from GetAllAsync stays null.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await TicketBusiness.GetAllAsync(ContextGuid, Filter))?.ToList();
    }
}
