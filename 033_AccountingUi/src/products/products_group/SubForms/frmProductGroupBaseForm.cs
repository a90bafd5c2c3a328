using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using FormCustom;

namespace AccountingUi.Products.products_group.SubForms
{
    /// <summary>
    /// Base of the pages of the product group window (public info, technical info): each page edits one group in
    /// place. LoadDataAsync fills the page from ProductGroup, FetchDataAsync writes the page back into it.
    /// </summary>
    public class frmProductGroupBaseForm : AccountingBaseForm
    {
        /// <summary>The group the page edits; the pages set it in their constructors.</summary>
        public PrdGroupBusiness ProductGroup { get; protected set; }

        public frmProductGroupBaseForm()
        {
        }

        public frmProductGroupBaseForm(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>Fills the page's controls from ProductGroup; the default does nothing.</summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>Writes the page's controls back into ProductGroup; the default does nothing.</summary>
        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
