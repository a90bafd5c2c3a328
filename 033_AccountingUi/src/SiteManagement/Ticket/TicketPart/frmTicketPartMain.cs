using AccountingUi.UC;
using EntityCache.Business.Tickets;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Ticket.TicketPart
{
    /// <summary>
    /// بخش‌های تیکت: the ticket departments with their full names; in select style a double click returns one.
    /// </summary>
    public class frmTicketPartMain : ListWindowBase
    {
        public frmTicketPartMain(string contextGuid, bool selectStyle) : base(contextGuid, "بخش های تیکت", selectStyle)
        {
        }

        protected override async Task<IList> ReadAsync()
            => (await TicketPartBusiness.GetAllAsync(ContextGuid, true))?.ToList();
    }
}
