using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// The general (kol) accounts. In select mode a double-click or Enter raises SelectHesab; where the list drives a
    /// ledger list beside it (SelectMoeinMode) moving to a row raises RowEnter with that row's account.
    /// </summary>
    public class UCKol : UCAccountListBase
    {
        public delegate void RowEnterEventHandler(object sender, Guid selectedGuid);

        public event Action<object, Guid> SelectHesab;
        public event RowEnterEventHandler RowEnter;

        public bool SelectMoeinMode { get; set; }

        /// <summary>The general account of the current row.</summary>
        public Guid SelecteKolGuid
        {
            get => SelectedGuid;
            set => SelectedGuid = value;
        }

        public Task LoadDataAsync(string contextGuid, string search = "", CancellationToken token = default)
        {
            ContextGuid = contextGuid;
            SearchString = search;
            return LoadRowsAsync(token);
        }

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, decimal Account)>> FetchAsync(CancellationToken token)
            => (await KolBusiness.GetAllAsync(ContextGuid, SearchString, token, Status))?
                   .OrderBy(q => q.Code).Select(q => (q.Guid, (long)q.Code, q.Name, q.Account));

        protected override void OnRowActivated(Guid guid) => SelectHesab?.Invoke(this, guid);

        protected override void OnRowEntered(Guid guid)
        {
            if (SelectMoeinMode)
                RowEnter?.Invoke(this, guid);
        }
    }
}
