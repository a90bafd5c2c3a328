/*
 * Loads the detail rows of a stock-count sheet, then pushes them onto the form. When the caller
 * passes no list, rows come from the sheet's query, filtered by date, depot and type. Matching
 * rows are mapped from the sheet's saved detail list. Once the window handle exists, the UI thread
 * sets the surplus and shortage checkboxes and starts a background search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Models.Accounting;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani.NewForms
{
    public partial class frmAnbarGardaniDetailNew : AccountingBaseForm
    {
        private Task InitSanadStatusSelectAsync()
        {
            // The status selector receives 0 as the status id when no sheet is loaded.
            return ucSanadStatusReportSelect1.InitAsync(base.ContextGuid, _cls?.StatusId ?? 0, _cls);
        }

        private async Task LoadDetailsAsync(bool isLoadDetails, CancellationToken token,
            IEnumerable<PrdAnbarGardaniDetBusiness> detList = null)
        {
            try
            {
                _listDetAll = detList;
                // A caller-supplied list skips the query entirely, and the date filter falls back
                // to the current time.
                if (_listDetAll == null)
                    _listDetAll = await _cls.GetAllProductMergedWithDetListAsync(new AnbarGardaniFilter
                    {
                        DateFrom = _cls?.DateM ?? DateTime.Now,
                        DepotGuid = DepotGuid,
                        Type = _cls?.Type
                    }, token, "");

                if (!isLoadDetails)
                {
                    foreach (var item in _cls.ListAnbarGardaniDet ?? new List<PrdAnbarGardaniDetBusiness>())
                    {
                        // A saved row matches a loaded row only when both product and depot guids
                        // agree, and saved rows with no match are skipped.
                        var det = _listDetAll.FirstOrDefault(q => q.PrdGuid == item.PrdGuid && q.DptGuid == item.DptGuid);
                        if (det == null) continue;
                        det = await PrdAnbarGardaniDetMapper.Instance.MapAsync(ContextGuid, item, det, "", token);
                    }
                }

                _filteredList = _listDetAll;

                // Invoke needs a window handle, so this polls every 100 ms until one exists and
                // stops if the form closes or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                Invoke(new Action(() =>
                {
                    chbEzafe.Checked = _listDetAll?.Any(q => q.QtEzafe > 0) ?? false;
                    Ezafat = chbEzafe.Checked;
                    chbKasr.Checked = _listDetAll?.Any(q => q.QtKasr > 0) ?? false;
                    Kosoorat = chbKasr.Checked;

                    // Cancelling the previous search source means only the newest search keeps
                    // running. The linked token stops this search on caller cancellation or after
                    // 60000 ms.
                    _searchToken?.Cancel();
                    _searchToken = new CancellationTokenSource(60000);
                    var seToken = CancellationTokenSource.CreateLinkedTokenSource(token, _searchToken.Token).Token;
                    Task.Run(() => SearchAsync(seToken));

                    if (Cache.Source == ENSource.Web)
                        this.ShowMessage(
                            Utilities.GetTranslate("کاربر گرامی توجه نمائید که موجودی کالا در این برگه ی انبارگردانی مربوط به تاریخ") +
                            _cls.DateSh + Utilities.GetTranslate("می باشد"), "پیغام سیستم");
                }));
                // The load flag is set only on success, because any exception is logged and
                // swallowed here.
                _isLoad = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
