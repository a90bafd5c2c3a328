using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// The ledger (moein) accounts, of one general account (KolGuid) and/or one detail group (TafsilLevelGuid) where
    /// these are set; setting either reloads the list. A click on a row raises SelectHesab_Clicked; in select mode a
    /// double-click, Enter or the select button raises SelectHesab_DoubleClicked.
    /// </summary>
    public class UCMoein : UCAccountListBase
    {
        private Guid _kolGuid = Guid.Empty;
        private Guid _tafsilLevelGuid = Guid.Empty;

        public event Action<object, Guid> SelectHesab_DoubleClicked;
        public event Action<object, Guid> SelectHesab_Clicked;

        /// <summary>Picks the current row, as a double-click does.</summary>
        public readonly Button BTNSelect;

        public UCMoein()
        {
            BTNSelect = new Button { Dock = DockStyle.Bottom, Name = "BTNSelect", Text = "انتخاب", Height = 32 };
            BTNSelect.Click += (s, e) => ActivateCurrentRow();
            Controls.Add(BTNSelect);
        }

        public Guid KolGuid
        {
            get => _kolGuid;
            set { _kolGuid = value; ReloadData(); }
        }

        public Guid TafsilLevelGuid
        {
            get => _tafsilLevelGuid;
            set { _tafsilLevelGuid = value; ReloadData(); }
        }

        public Task LoadDataAsync(CancellationToken token = default) => LoadRowsAsync(token);

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, decimal Account)>> FetchAsync(CancellationToken token)
            => (await MoeinBusiness.GetAllAsync(ContextGuid, SearchString,
                    _kolGuid == Guid.Empty ? null : _kolGuid,
                    _tafsilLevelGuid == Guid.Empty ? null : _tafsilLevelGuid, token, Status))?
                .OrderBy(q => q.Code).Select(q => (q.Guid, q.Code, q.Name, q.Account));

        protected override void OnRowActivated(Guid guid) => SelectHesab_DoubleClicked?.Invoke(this, guid);

        protected override void OnRowClicked(Guid guid) => SelectHesab_Clicked?.Invoke(this, guid);
    }
}
