using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using FormCustom;

namespace AccountingUi.User.Forms.SubForms
{
    /// <summary>
    /// Base for the pages of the user window: each page edits the access of one user in place.
    /// LoadDataAsync fills the page from User, FetchDataAsync writes the page back into User.
    /// </summary>
    public class frmUserBaseForm : AccountingBaseForm
    {
        /// <summary>
        /// The user the page edits; the pages set it in their constructors.
        /// </summary>
        public UserAccBusiness User { get; protected set; }

        public frmUserBaseForm()
        {
        }

        public frmUserBaseForm(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>
        /// Fills the page's controls from User; a page with nothing to show keeps this no op.
        /// </summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the page's controls back into User; the default does nothing.
        /// </summary>
        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
