using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Sandogh
{
    /// <summary>
    /// The cash boxes (sandogh) with their balance. With insert (select mode) the chosen box's account is Guid
    /// (also SelectedGuid); without it the form lists the boxes.
    /// </summary>
    public class FRMSandoghMain : AccountPickerForm
    {
        public IMenuAccess Access { get; private set; }

        /// <summary>The chosen cash box's account.</summary>
        public Guid Guid => SelectedGuid;

        public FRMSandoghMain(string contextGuid, bool insert, IMenuAccess access)
            : base(contextGuid, "صندوق ها", "مانده", "")
        {
            SelectMode = insert;
            Access = access;
            Name = "FRMSandoghMain";
        }

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
            => (await SandoghBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, search, true, "", token))?
                .Select(q => (q.Guid, q.Code, q.Name, q.Account.ToString("N0")));
    }
}
