using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using FormCustom;

namespace AccountingUi.Products.Product.SubForms
{
    /// <summary>
    /// Base of the pages of the product window (public info, prices, units, tax, barcodes, online shop, variations):
    /// each page edits one product in place. LoadDataAsync fills the page from Product, FetchDataAsync writes the
    /// page back into Product. MasterProduct is the product whose variation Product is (null for a plain product).
    /// </summary>
    public class frmProductBaseForm : AccountingBaseForm
    {
        /// <summary>The product the page edits; the pages set it in their constructors.</summary>
        public ProductBusiness Product { get; protected set; }

        /// <summary>The product Product is a variation of; the product window sets it for a variation.</summary>
        public ProductBusiness MasterProduct { get; set; }

        public frmProductBaseForm()
        {
        }

        public frmProductBaseForm(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>Fills the page's controls from Product; a page with nothing to show keeps this no op.</summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>Writes the page's controls back into Product; the default does nothing.</summary>
        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
