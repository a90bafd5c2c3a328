/*
 * Shows the detail-account groups, ordered by Id, through the shared list base, which runs the
 * load, search and selection. The group Id fills the code column and every balance is zero.
 * SelecMode forwards to SelectMode, so a double-click or Enter reaches OnRowActivated only while
 * it is true.
 */
using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// The detail-account groups (tafsil levels). In select mode (SelecMode) a double-click or Enter raises
    /// OnSelectTafilGroup with the group.
    /// </summary>
    public class UCTafsilLevel : UCAccountListBase
    {
        public delegate void SelectTafilGroupHandler(object sender, Guid selectedGuid);

        public event SelectTafilGroupHandler OnSelectTafilGroup;

        public UCTafsilLevel()
        {
            DGrid.Columns["DGAccount"].Visible = false;
        }

        public bool SelecMode
        {
            get => SelectMode;
            set => SelectMode = value;
        }

        public Task LoadDataAsync(CancellationToken token = default) => LoadRowsAsync(token);

        /// <summary>
        /// Status and the search text go to the group query. A null result passes null on, which
        /// LoadRowsAsync treats as no rows.
        /// </summary>
        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, decimal Account)>> FetchAsync(CancellationToken token)
            => (await TafsilGroupBusiness.GetAllAsync(ContextGuid, Status, token, SearchString))?
                .OrderBy(q => q.Id).Select(q => (q.Guid, (long)q.Id, q.Name, 0M));

        protected override void OnRowActivated(Guid guid) => OnSelectTafilGroup?.Invoke(this, guid);
    }
}
