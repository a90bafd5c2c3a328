using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// The detail (tafsil) accounts, those related to one ledger account where MoeinGuid is set (setting it reloads
    /// the list) and of one level where Level is One..Four. The search text goes to the code where it is a number,
    /// else to the name. In select mode a double-click or Enter raises SelectHesab.
    /// </summary>
    public class UCTafsil : UCAccountListBase
    {
        private Guid? _moeinGuid;

        public event Action<object, Guid> SelectHesab;

        public IMenuAccess Access { get; set; }

        public EnMoeinTafsilRelationLevel Level { get; set; }

        public Guid? MoeinGuid
        {
            get => _moeinGuid;
            set { _moeinGuid = value == Guid.Empty ? null : value; ReloadData(); }
        }

        public Task LoadDataAsync(CancellationToken token = default) => LoadRowsAsync(token);

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, decimal Account)>> FetchAsync(CancellationToken token)
        {
            var filter = AccountSearch.TafsilFilter(SearchString.Trim(), relatedMoeinGuid: _moeinGuid,
                tafsilLevel: AccountSearch.TafsilLevel(Level), status: Status);
            return (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, token))?
                .OrderBy(q => q.Code).Select(q => (q.Guid, q.Code, q.Name, q.Account));
        }

        protected override void OnRowActivated(Guid guid) => SelectHesab?.Invoke(this, guid);
    }
}
