using AccountingUi.UC;
using EntityCache.Business.Global.Tickets;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Ticket.TicketTarget
{
    /// <summary>
    /// مقصدهای تیکت: who tickets can be sent to; in select style a double click returns one.
    /// </summary>
    public class frmTicketTargetMain : ListWindowBase
    {
        public frmTicketTargetMain(string contextGuid, bool selectStyle) : base(contextGuid, "مقصدهای تیکت", selectStyle)
        {
        }

        protected override async Task<IList> ReadAsync()
            => (await TicketTargetBusiness.GetAllAsync(ContextGuid))?.ToList();
    }
}
