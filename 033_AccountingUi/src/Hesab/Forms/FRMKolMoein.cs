using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms
{
    /// <summary>
    /// The ledger (moein) accounts with their general (kol) account. lstMoeinguid, where given and not empty, limits
    /// the list to those accounts (the ones already linked to the caller's detail group); kolGuid to one general
    /// account; showInactive lists the inactive accounts too. In select mode the chosen account is SelectedMoeinGuid.
    /// </summary>
    public class FRMKolMoein : AccountPickerForm
    {
        private readonly bool _showInactive;
        private readonly Guid? _kolGuid;
        private readonly List<Guid> _lstMoeinguid;

        public Guid SelectedMoeinGuid => SelectedGuid;

        public FRMKolMoein(string contextGuid, bool selectMode = false, string search = "", bool showInactive = false,
            Guid? kolGuid = null, List<Guid> lstMoeinguid = null)
            : base(contextGuid, "حسابهای معین", "حساب کل", search)
        {
            SelectMode = selectMode;
            _showInactive = showInactive;
            _kolGuid = kolGuid;
            _lstMoeinguid = lstMoeinguid;
            Name = "FRMKolMoein";
        }

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
        {
            var moeins = (await MoeinBusiness.GetAllAsync(ContextGuid, search, _kolGuid, null, token,
                _showInactive ? (bool?)null : true))?.ToList() ?? new List<MoeinBusiness>();
            if (_lstMoeinguid != null && _lstMoeinguid.Count > 0)
                moeins = moeins.Where(q => _lstMoeinguid.Contains(q.Guid)).ToList();
            var kols = (await KolBusiness.GetAllAsync(ContextGuid, "", token, null))?.ToDictionary(q => q.Guid, q => q.Name)
                       ?? new Dictionary<Guid, string>();
            return moeins.Select(q => (q.Guid, q.Code, q.Name, kols.TryGetValue(q.KolGuid, out var kolName) ? kolName : ""));
        }
    }
}
