/*
 * Helpers for an Excel product import form: they pick the product code to use for an imported row,
 * find or create a unit by name, and load product groups while setting the import option combo
 * boxes. GetPrdCodeAsync reads the CMBNoCode and CMBDuplicateCode selections that SetGroup sets,
 * so SetGroup must run before codes are resolved. When IsAdd is false the option combos are fixed
 * and disabled. Errors are logged and become an empty string or Guid.Empty.
 */
using System;
using PacketParser;
using System.Linq;
using FormCustom;
using Serilog;
using EntityCache;
using System.Threading;
using PacketParser.Entities;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;

namespace AccountingUi.Products.Excel
{
    public partial class FRMProducts_AddExcel : AccountingBaseForm
    {
        private async Task<string> GetPrdCodeAsync(string Code)
        {
            try
            {
                // Blank code: CMBNoCode index 0 yields "", any other index takes the next product
                // code from the business layer.
                if (string.IsNullOrEmpty(Code))
                {
                    if (CMBNoCode.SelectedIndex == 0)
                    {
                        return "";
                    }
                    else
                        return (await EntityCache.Business.ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                }

                var info = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, Code);
                // No stored product has this code, so the code is free and returned unchanged.
                if (info == null || info?.Guid == Guid.Empty)
                {
                    return Code;
                }
                // Duplicate code policy by CMBDuplicateCode index: 0 reactivates an inactive
                // existing product, saves it and returns "", 1 returns a freshly generated code,
                // any other index returns the existing product's IdProduct.
                if (CMBDuplicateCode.SelectedIndex == 0)
                {
                    if (info?.Status == false)
                    {
                        info.Status = true;
                        if (await EntityCache.Business.ProductBusiness.GetAsync(ContextGuid, info.Guid) is { } prd) { prd.Status = true; await prd.SaveAsync(true, 10, default, system, true, false); }
                    }
                    return "";
                }
                else if (CMBDuplicateCode.SelectedIndex == 1)
                {
                    return (await EntityCache.Business.ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                }
                else
                {
                    // Only the compact record's Status is set here; no product is saved in this
                    // branch.
                    if (info?.Status == false)
                    {
                        info.Status = true;
                    }
                    return info?.IdProduct ?? "";
                }

            }
            catch (Exception ex)
            {
                // A failure returns "", the same value the other empty-result branches return.
                Log.Error(ex, "");
                return "";
            }
        }

        /// <summary>
        /// Returns the Guid of the unit whose name matches input, creating and saving a new active
        /// unit when none matches; Guid.Empty if anything throws.
        /// </summary>
        private async Task<Guid> GetVahedGuidAsync(string input,Guid oldUnitGuid)
        {
            Guid guid = Guid.Empty;
            try
            {
                // Blank name: when adding, EMPName is looked up instead; when editing with a known
                // unit, that unit is kept. Editing with no old unit falls through and looks up the
                // blank input.
                if (string.IsNullOrEmpty(input?.Trim()))
                {
                    if(IsAdd)
                        input = EMPName;
                    else if (!IsAdd && oldUnitGuid != Guid.Empty)
                    {
                        return oldUnitGuid;
                    }
                }

                EntityCache.Business.PrdVahedBusiness business = await EntityCache.Business.PrdVahedBusiness.GetByNameAsync(ContextGuid, input);
                guid = business?.Guid ?? Guid.Empty;

                if (guid != Guid.Empty)
                    return guid;

                business = new EntityCache.Business.PrdVahedBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Status = true,
                    Description = "",
                    Name = PacketParser.Text.FixString(input)
                };

                await business.SaveAsync(system);
                guid = business.Guid;
                business = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return guid;
        }

        /// <summary>
        /// Loads the product groups into the binding source, then sets the duplicate and no-code
        /// options.
        /// </summary>
        private async Task SetGroup(CancellationToken token)
        {
            try
            {
                CmbGroup.Focus();
                // A null user, access record or product access entry counts as allowed, so all
                // groups load; only an explicit false hides groups marked Special.
                if ((await (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid,token)).GetUserAsync(token))
                    ?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas ?? true)
                {
                    lst_PrdGroup=(await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid, filter: new PacketParser.Filters.ProductGroupFilter()
                    { System = system }))?.List;
                }
                else
                {
                    lst_PrdGroup = (await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid, filter: new PacketParser.Filters.ProductGroupFilter()
                    { System = system }))?.List?.Where(p => !p.Special);
                }
                ProductsgroupBindingSource.DataSource = lst_PrdGroup.ToSortableBindingList();


                // Defaults for adding: duplicate name and code use index 0, and rows without a
                // code get a generated one.
                CMBDuplicateName.SelectedIndex = 0;
                CMBDuplicateCode.SelectedIndex = 0;
                CMBNoCode.SelectedIndex = 1;
                // Editing fixes duplicates to index 2, so existing codes are reused, leaves blank
                // codes empty, and turns off group assignment.
                if (!IsAdd)
                {
                    CMBDuplicateCode.SelectedIndex = 2;
                    CMBDuplicateCode.Enabled = false;
                    CMBDuplicateName.SelectedIndex = 2;
                    CMBDuplicateName.Enabled = false;
                    CMBNoCode.SelectedIndex = 0;
                    CMBNoCode.Enabled = false;
                    CBGroup.Checked = false;
                    CBGroup.Enabled = CmbGroup.Enabled = BtnMore.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "");
            }
        }

    }
}
