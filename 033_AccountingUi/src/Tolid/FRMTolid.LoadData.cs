/*
 * Fills the voucher form from its business object. The material and export lists are fetched
 * first, then the grids, header fields, cost binding and totals are set from them. An existing
 * voucher whose document is permanent has its editing controls disabled and shows a warning.
 * Otherwise the form subscribes to the order sum-changed event, drops it on close, and marks
 * itself unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.factor;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.LockService.Class;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid
    {
        /// <summary>
        /// Fills both grids, the costs and the three totals when the form loads, and locks editing when the voucher's
        /// document is permanent (Daemi).
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                var mavad = await _cls.GetMavadListAsync(system);
                var export = await _cls.GetExportListAsync(system);
                // The form may have closed during the awaits, so nothing is written to disposed
                // controls.
                if (IsDisposed)
                    return;
                DGridMavad.ConfigGrid(new LkClientManager(ContextGuid, this), mavad, Access, this, false);
                DGridExport.ConfigGrid(new LkClientManager(ContextGuid, this), export, Access, this, false);

                LBLDate.Text = _cls.DateSh;
                LBLFactorNumber.Text = (await _cls.GetId2Async()).ToString();
                TXTDescription.Text = _cls.Description;
                TXTSanadNO.Text = _cls.SanadNo.ToString();
                HazineBindingSource.DataSource = _cls.HazineList?.ToList();
                // A null list counts as a total of 0.
                TXTMavad.Value = mavad?.SumKalaKhadamat ?? 0;
                TXTExport.Value = export?.SumKalaKhadamat ?? 0;
                TXTHazine.Value = _cls.HazineSum;
                RefreshTaraz();

                if (_cls.Guid == Guid.Empty)
                    TSBDelete.Enabled = false;
                else
                {
                    Text = PacketParser.Utilities.GetTranslate("ویرایش رسید تولید شماره ") + LBLFactorNumber.Text;
                    if (await SanadBusiness.GetSanadStBySanadNoAsync(ContextGuid, system, _cls.SanadNo) == SanadSt.Daemi)
                    {
                        BTNSave.Enabled = GroupBox1.Enabled = BTNAddNewRow.Enabled = BTNDeleteRow.Enabled = BTNEditCurrentRow.Enabled = TSBDelete.Enabled = false;
                        MessageBox.Show(this, PacketParser.Utilities.GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returning here skips the subscription and the changed-flag reset below,
                        // so a read-only voucher never triggers balancing.
                        return;
                    }
                }

                var orders = ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness;
                // Removing before adding keeps a single subscription if loading runs twice.
                orders.OnSumChanged_static -= ClsOnOnSumChanged;
                orders.OnSumChanged_static += ClsOnOnSumChanged;
                // The event source outlives the form, so the handler is detached when the form
                // closes.
                FormClosed += (s, e) => orders.OnSumChanged_static -= ClsOnOnSumChanged;
                IsFormContentsChanged = false;
            }
            catch (Exception ex)
            {
                // Failures are only logged, leaving the form partly filled.
                Log.Error(ex, "");
            }
        }
    }
}
