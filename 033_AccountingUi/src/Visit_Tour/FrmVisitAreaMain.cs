using AccountingUi.UC;
using EntityCache.Business;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Visit_Tour
{
    /// <summary>
    /// مسیرهای ویزیت: the visitors' areas; in select style a double click returns the area.
    /// </summary>
    public class FrmVisitAreaMain : ListWindowBase
    {
        public FrmVisitAreaMain(string contextGuid, bool selectStyle) : base(contextGuid, "مسیرها", selectStyle)
        {
        }

        public VisitorAreaBusiness SelectedArea => SelectedRow as VisitorAreaBusiness;

        protected override async Task<IList> ReadAsync()
            => (await VisitorAreaBusiness.GetAllAsync(ContextGuid))?.ToList();
    }
}
