using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hazine
{
    /// <summary>
    /// The expense (hazine) accounts: the detail accounts of type Hazine, with their balance. In select mode the
    /// chosen account is SelectedGuid; otherwise the form lists them.
    /// </summary>
    public class FRMHazineMain : AccountPickerForm
    {
        public IMenuAccess Access { get; private set; }

        public FRMHazineMain(string contextGuid, IMenuAccess access, bool selectMode = false)
            : base(contextGuid, "حساب های هزینه", "مانده", "")
        {
            SelectMode = selectMode;
            Access = access;
            Name = "FRMHazineMain";
        }

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
        {
            var isCode = search.Length > 0 && search.All(char.IsDigit);
            var filter = new TafsilFilter { HesabType = HesabType.Hazine, CodeSearchString = isCode ? search : "", NameSearchString = isCode ? "" : search };
            return (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, token))?
                .Select(q => (q.Guid, q.Code, q.Name, q.Account.ToString("N0")));
        }
    }
}
