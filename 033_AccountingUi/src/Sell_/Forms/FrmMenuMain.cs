using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Global;
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Sell_.Forms
{
    /// <summary>
    /// The sale screen's menus (MenuBusiness); in select style a double click returns the menu (the sale card's
    /// target box UcTarget picks one so).
    /// </summary>
    public class FrmMenuMain : ListWindowBase
    {
        public FrmMenuMain(string contextGuid, IMenuAccess access, bool selectStyle) : base(contextGuid, "منوها", selectStyle)
        {
            Access = access;
        }

        public IMenuAccess Access { get; }
        public Guid SelectedGuid => (SelectedRow as MenuBusiness)?.Guid ?? Guid.Empty;

        protected override async Task<IList> ReadAsync()
            => (await MenuBusiness.GetAllAsync(ContextGuid))?.OrderBy(q => q.Title).ToList();
    }
}
