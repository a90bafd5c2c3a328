using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Tickets;
using FormCustom;

namespace AccountingUi.SiteManagement.Ticket.TicketPart.SubForms
{
    /// <summary>
    /// Base for the pages of a ticket part: each page edits the part in place.
    /// LoadDataAsync fills the page from TicketPart, FetchDataAsync writes the page back into TicketPart.
    /// </summary>
    public class frmTicketPartBaseForm : AccountingBaseForm
    {
        /// <summary>The ticket part the page edits; the pages set it in their constructors.</summary>
        public TicketPartBusiness TicketPart { get; protected set; }

        public frmTicketPartBaseForm()
        {
        }

        public frmTicketPartBaseForm(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>Fills the page's controls from TicketPart; the default does nothing.</summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>Writes the page's controls back into TicketPart; the default does nothing.</summary>
        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
