using AccountingUi.UC;
using EntityCache.Business.Tickets;
using PacketParser.Filters;
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Ticket.Ticket
{
    /// <summary>
    /// لیست تیکت‌ها: the tickets the filter selects (all where none is given); New opens the ticket window.
    /// </summary>
    public class frmTicketList : ListWindowBase
    {
        public TicketFilter Filter { get; }

        public frmTicketList(string contextGuid, TicketFilter filter) : base(contextGuid, "لیست تیکت ها")
        {
            Filter = filter ?? new TicketFilter();
            AddButton("جدید (F2)", NewAsync);
        }

        private async Task NewAsync()
        {
            using (var frm = new frmTicket(ContextGuid, TicketBusiness.GenerateDefault(ContextGuid, Guid.Empty)))
                if (await frm.ShowAsync(this) != System.Windows.Forms.DialogResult.OK)
                    return;
            await ReloadAsync();
        }

        protected override async Task<IList> ReadAsync()
            => (await TicketBusiness.GetAllAsync(ContextGuid, Filter))?.ToList();
    }
}
