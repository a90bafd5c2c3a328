/*
 * Fills the form from the business object `_cls` and keeps its totals in balance. On load it sets
 * up two grids from the materials and export lists, shows header fields and three totals, and
 * locks editing when the linked document is complete. On closing, a changed draft that has
 * material rows asks whether to save before it closes. `CalculateMavad` adds a balancing cost row
 * whenever the export total differs from materials plus costs. Load ties the form to a static
 * sum-changed event on the order business, which is the only wiring to outside updates shown here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Business.LkService.Interfaces;
using FormCustom;
using FormCustom.LockService.Class;
using Load;
using PacketParser;
using PacketParser.Command;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Interfaces.App;
using Serilog;
using TxtLanguage;
using static PacketParser.Utilities;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid
    {
        private async Task FRMTolid_Load(object sender, EventArgs e)
        {
            try
            {
                #region DataGridInit

                var cDGridMavad = DGridMavad;
                ILkClientManager managerMavad = new LkClientManager(ContextGuid, this);
                // Each grid gets its own client manager and the list fetched for the current
                // `system`, and both are configured the same way.
                var ordBMainClassMavad = await ((BaseTolidBusiness)_cls).GetMavadListAsync(system);
                cDGridMavad.ConfigGrid(managerMavad, ordBMainClassMavad, Access, this, false);

                var cDGridExport = DGridExport;
                ILkClientManager managerExport = new LkClientManager(ContextGuid, this);
                var ordBMainClassExport = await ((BaseTolidBusiness)_cls).GetExportListAsync(system);
                cDGridExport.ConfigGrid(managerExport, ordBMainClassExport, Access, this, false);

                #endregion

                #region Show Data

                LBLDate.Text = ((BaseTolidBusiness)_cls).DateSh;
                LBLFactorNumber.Text = (await _cls.GetId2Async()).ToString();
                TXTDescription.Text = _cls.Description;
                TXTSanadNO.Text = _cls.SanadNo.ToString();
                decimal sumKalaKhadamat = 0;
                decimal kalaKhadamatExtra = 0;
                decimal hazinehExtra = 0;

                if (_cls != null)
                {
                    // Each total falls back to 0 when its list comes back null, so the text boxes
                    // always receive a number.
                    sumKalaKhadamat = (await ((BaseTolidBusiness)_cls).GetMavadListAsync(system))?.SumKalaKhadamat ?? 0;
                    kalaKhadamatExtra = (await ((BaseTolidBusiness)_cls).GetExportListAsync(system))?.SumKalaKhadamat ?? 0;
                    hazinehExtra = ((BaseTolidBusiness)_cls).HazineSum;
                }

                HazineBindingSource.DataSource = _cls?.HazineList?
                    .ToSortableBindingList();

                // Each total is written only when it differs from what the box already shows, so
                // an unchanged value is not reassigned.
                if (TXTMavad.Value != sumKalaKhadamat)
                    TXTMavad.Value = sumKalaKhadamat;
                if (TXTExport.Value != kalaKhadamatExtra)
                    TXTExport.Value = kalaKhadamatExtra;
                if (TXTHazine.Value != hazinehExtra)
                    TXTHazine.Value = hazinehExtra;
               
                if(_cls != null)
                    LBLUserName.Text = await _cls.GetUserNameAsync();
                
                // A non-empty Guid takes the edit path, which retitles the form with its number
                // and checks the document state; an empty Guid only disables delete.
                if (((BaseTolidBusiness)_cls).Guid != Guid.Empty)
                {
                    Text = PacketParser.Utilities.GetTranslate("ویرایش رسید تولید شماره ") + (await _cls.GetId2Async());
                    var smstt = await EntityCache.Business.SanadBusiness.GetSanadStBySanadNoAsync(ContextGuid, system,_cls.SanadNo);
                    // A complete document leaves only viewing and printing: save, the input group,
                    // row editing and delete are all switched off before the warning.
                    if (smstt == SanadSt.Complete)
                    {
                        BTNSave.Enabled = false;
                        GroupBox1.Enabled = false;
                        BTNAddNewRow.Enabled = false;
                        BTNDeleteRow.Enabled = false;
                        BTNEditCurrentRow.Enabled = false;
                        TSBDelete.Enabled = false;
                        await this.ShowWarningAsync(GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"));
                        // This return leaves the method before the event subscription and before
                        // the change flag is cleared further down.
                        return;
                    }
                }
                else
                {
                    TSBDelete.Enabled = false;
                }
                // Removing the handler before adding it keeps a single subscription for this form,
                // even if load runs more than once.
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= ClsOnOnSumChanged;
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += ClsOnOnSumChanged;
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the form still opens, and the change flag is
                // cleared below.
                Log.Error(ex, "");
            }

            // Clearing the flag after the controls are filled lets the form start out as
            // unchanged.
            IsFormContentsChanged = false;
        }

        private async void FRMTolid_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // A prompt is shown only when all three hold: there are changes, save is enabled,
                // and the document is still a draft; otherwise the close goes ahead.
                if (IsFormContentsChanged)
                {
                    if (BTNSave.Enabled)
                    {
                        if (_cls.SanadSt == SanadSt.Draft)
                        {
                            // The close is held before the await, since a Cancel set after it
                            // comes too late; each answer that closes the form calls Close itself.
                            e.Cancel = true;
                            var ordBMainClass =
                                await ((BaseTolidBusiness)_cls).GetMavadListAsync(EnSystem.Accounting);
                            // With no material rows there is nothing worth saving, so the form
                            // closes without asking.
                            if (ordBMainClass?.ListKala?.Count > 0)
                            {
                                var answer = MessageBox.Show(
                                    GetTranslate("مایل به اعمال تغییرات هستید ؟"),
                                    GetTranslate("هشدار"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign);
                                // Cancel, the default button, matches no case, so `e.Cancel` stays
                                // true and the form stays open.
                                switch (answer)
                                {
                                    case DialogResult.Yes:
                                        // The save handler runs through the button. The flag is
                                        // cleared before `Close`, so the `FormClosing` that
                                        // `Close` raises skips the prompt.
                                        BTNSave.PerformClick();
                                        IsFormContentsChanged = false;
                                        DialogResult = DialogResult.OK;
                                        Close();
                                        break;
                                    case DialogResult.No:
                                        IsFormContentsChanged = false;
                                        Close();
                                        break;
                                }
                            }
                            else
                            {
                                IsFormContentsChanged = false;
                                Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Calculate_Values

        /// <summary>
        /// Adds a cost row that makes export equal materials plus costs. For example, export 1000,
        /// materials 700 and costs 250 give an amount of 50, so a Balance row of 50 is added.
        /// </summary>
        private async Task CalculateMavad()
        {
            try
            {
                if(IsDisposed) return;
                decimal sumKalaKhadamat = 0,hazinehExtra = 0;
                decimal export = 0;

                if (_cls != null)
                {
                    sumKalaKhadamat = (await ((BaseTolidBusiness)_cls).GetMavadListAsync(system))?.SumKalaKhadamat ?? 0;
                    // Costs are summed from the list's prices here, not read from `HazineSum` as
                    // on load.
                    hazinehExtra =  ((BaseTolidBusiness)_cls).HazineList?.Sum(q => q.Price) ?? 0;
                    export = (await ((BaseTolidBusiness)_cls).GetExportListAsync(system))?.SumKalaKhadamat ?? 0;
                }

                if (export != hazinehExtra + sumKalaKhadamat)
                {
                    var amount = export -hazinehExtra- sumKalaKhadamat;
                    // A difference that rounds to zero is ignored; `Math.Round` rounds to even by
                    // default, so 0.5 gives 0 and adds nothing.
                    if (Math.Round(amount) == 0) return;
                    // The balancing row uses the default tafsil and moein codes and the rounded
                    // amount, which may be negative when costs exceed export.
                    var tolidHazineBusiness = new TolidHazineBusiness(ContextGuid)
                        { TafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil44,Price = Math.Round(amount), Type = HazineType.Balance, Description = GetTranslate("موازنه فرمول تولید"), MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein43 };
                    
                    await ((BaseTolidBusiness)_cls).AddHazineAsync(tolidHazineBusiness,system);
                    // The cost box is refreshed from the list after the row is added, so it
                    // includes the new balance row.
                    TXTHazine.Value = _cls?.HazineList?.Sum(q => q.Price) ?? 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
