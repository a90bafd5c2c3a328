/*
 * Fills the production receipt form from _cls on load, keeps its material, export and cost totals
 * in step, and asks before closing over unsaved edits. Loading reads the material and export lists
 * for the current system into the grids and totals. It locks editing when the voucher state is
 * Daem and attaches ClsOnOnSumChanged to the shared order business's static sum-changed event.
 * That handler recomputes the totals and, when exports differ from materials plus costs, adds a
 * cost line for the rounded difference. Closing asks whether to save only while the form is
 * changed, saveable and in the Question state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using FormCustom;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Tolid;

public partial class FRMTolid : FormExtention
{
    private async Task FRMTolid_Load(object sender, EventArgs e)
    {
        try
        {
            // ConfigureAwait(true) resumes on the UI thread, which the grid and control updates
            // after each await need.
            var BL = await _cls.GetMavadListAsync(system).ConfigureAwait(true);
            DGridMavad.ConfigGrid(BL, Access, false);
            BL = await _cls.GetExportListAsync(system).ConfigureAwait(true);
            DGridExport.ConfigGrid(BL,Access,false);
            LBLDate.Text = _cls.DateSh;
            LBLFactorNumber.Text = (await _cls.GetId2Async(default)).ToString();
            TXTDescription.Text = _cls.Description;
            TXTSanadNO.Text = _cls.SanadNo.ToString();
            decimal sumMavad = 0, sumExport = 0, sumHazine = 0;
            if (_cls != null)
            {
                sumMavad = (await _cls.GetMavadListAsync(system))?.SumKalaKhadamat ?? 0;
                sumExport = (await _cls.GetExportListAsync(system))?.SumKalaKhadamat ?? 0;
                sumHazine = _cls.HazineSum;
            }

            HazineBindingSource.DataSource = _cls?.HazineList?.ToSortableBindingList();
            if (TXTMavad.Value != sumMavad) TXTMavad.Value = sumMavad;
            if (TXTExport.Value != sumExport) TXTExport.Value = sumExport;
            if (TXTHazine.Value != sumHazine) TXTHazine.Value = sumHazine;
            // An empty Guid marks a new receipt: it gets no edit title and its delete button is
            // switched off.
            if (_cls.Guid != Guid.Empty)
            {
                Text = $"ویرایش رسید تولید شماره {await _cls.GetId2Async(default)}";
                // A Daem voucher is shown read-only: saving, row edits and deletion are switched
                // off before the warning.
                if (await SanadBusiness.GetSanadStBySanadNoAsync(ContextGuid, system, _cls.SanadNo)
                        .ConfigureAwait(true) == SanadSt.Daem)
                {
                    BTNSave.Enabled = false;
                    GroupBox1.Enabled = false;
                    BTNAddNewRow.Enabled = false;
                    BTNDeleteRow.Enabled = false;
                    BTNEditCurrentRow.Enabled = false;
                    TSBDelete.Enabled = false;
                    await this.ShowWarningAsync("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید", "هشدار");
                }
            }
            else
            {
                TSBDelete.Enabled = false;
            }
            // Removing before adding keeps a single subscription even if the load runs more than
            // once, since the event is static on the shared cache.
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= ClsOnOnSumChanged;
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += ClsOnOnSumChanged;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        // Cleared after the try, so it holds even when loading fails, and the load's own writes to
        // the controls don't count as edits.
        IsFormContentsChanged = false;
    }
    private async void FRM_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            if (IsFormContentsChanged && BTNSave.Enabled && _cls.SanadSt == SanadSt.Question)
            {
                // The close is held before the await, since a Cancel set after it comes too late;
                // each answer that closes the form calls Close itself.
                e.Cancel = true;
                // A null or empty official material list means there is nothing to save, so the
                // form closes with no prompt.
                if (!((await _cls.GetMavadListAsync(EnSystem.Official))?.ListKala?.Count > 0))
                {
                    // Clearing the flag first makes the re-entered closing handler skip its check
                    // and let the close go through.
                    IsFormContentsChanged = false;
                    Close();
                    return;
                }
                var res = MessageBox.Show("مایل به اعمال تغییرات هستید ؟", "هشدار", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign);
                switch (res)
                {
                    // Cancel leaves e.Cancel set, so the form stays open.
                    case System.Windows.Forms.DialogResult.Cancel:
                        break;
                    case System.Windows.Forms.DialogResult.Yes:
                        // PerformClick runs the save button's handler before the form closes with
                        // an OK result.
                        BTNSave.PerformClick();
                        IsFormContentsChanged = false;
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        IsFormContentsChanged = false;
                        Close();
                        break;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
    private async Task ClsOnOnSumChanged(object arg1, EventArgs arg2)
    {
        try
        {
            // The static event can still be raised after this form is disposed, so the handler
            // stops before touching its controls.
            if (IsDisposed) return;
            decimal sumMavad = 0, sumExport = 0, sumHazine = 0;
            if (_cls != null)
            {
                // The recalculation reads the lists for the current system value, the same lists
                // the load reads and the balancing line is added to.
                var sumMavadAsync = await _cls.GetMavadListAsync(system);
                sumMavad = sumMavadAsync?.SumKalaKhadamat ?? 0;
                sumHazine = _cls.HazineList?.Sum(q => q.Price) ?? 0;
                var SumExportAsync = await _cls.GetExportListAsync(system);
                sumExport = SumExportAsync?.SumKalaKhadamat ?? 0;
            }

            if (sumExport != sumHazine + sumMavad)
            {
                // Example: exports 1000, materials 700 and costs 250 give Diff 50; a 50 cost line
                // brings costs to 300, so 700 + 300 = 1000. A negative Diff adds a negative line.
                var Diff = sumExport - sumHazine - sumMavad;
                // Math.Round on a decimal rounds half to even, so a difference from -0.5 to 0.5 is
                // ignored and no zero-price line is added.
                if (Math.Round(Diff) == 0) return;
                var hazineTolid = new TolidHazineBusiness(ContextGuid)
                {
                    TafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil44,
                    Price = Math.Round(Diff),
                    Type = HazineType.Other,
                    Description = "موازنه فرمول تولید",
                    MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein43
                };
                await _cls.AddHazineAsync(hazineTolid, system);
                // The cost total is summed again from the list so it includes the new line.
                TXTHazine.Value = _cls?.HazineList?.Sum(q => q.Price) ?? 0;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
