using FormCustom.Excel;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Stimulsoft.Report;
using DevComponents.DotNetBar;
using FormCustom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Models.Accounting;
using EntityCache.Models.Accounting.Prd;
using PacketParser;
using System.Collections.Concurrent;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {

        #region GetPrdVahedBusinessInfo
        /// <summary>
        /// Resolves a unit name to its Guid, creating the unit when no unit has that name. Returns
        /// Guid.Empty when anything throws, so callers must treat Guid.Empty as "no unit".
        /// </summary>
        private async Task<Guid> GetPrdVahedBusinessInfo(string input , Guid oldUnitGuid)
        {
            try
            {
                if (string.IsNullOrEmpty(input?.Trim()))
                {
                    // On add, a blank name maps to the shared EmptyName unit. On edit, a blank
                    // name keeps the row's existing unit if it had one.
                    if (IsAdd)
                        input = FormCustom.Excel.ExcellManager.EmptyName;
                    else if ((!IsAdd) && oldUnitGuid != Guid.Empty)
                        return oldUnitGuid;
                }

                var vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, input);
                var unitGuid = vahed?.Guid ?? Guid.Empty;

                // If unit found by name return it
                if (unitGuid != Guid.Empty)
                    return unitGuid;

                // No unit matched the name, so a new active unit is created. The name is passed
                // through FixString before saving.
                var newUnit = new PrdVahedBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Status = true,
                    Description = "",
                    Name = input.FixString(),
                };

                await newUnit.SaveAsync(system);

                return newUnit.Guid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Guid.Empty;
        }
        #endregion

        #region FinalNewProductCode
        /// <summary>
        /// Picks the code an imported product gets. CMBNoCode decides blank codes, and
        /// CMBDuplicateCode decides codes already in use.
        /// </summary>
        async Task<string> FinalNewProductCode(string code)
        {
            try
            {
                if (string.IsNullOrEmpty(code))
                {
                    // Option 0 leaves the product without a code. Any other option draws the next
                    // generated code.
                    if (CMBNoCode.SelectedIndex == 0)
                        return "";

                    return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                }

                var product = await ProductCompactBusiness.GetAsync(ContextGuid, code);

                // If no product has this code, keep the code
                if (product == null || product.Guid == Guid.Empty)
                    return code;

                // Update Status
                if (CMBDuplicateCode.SelectedIndex == 0)
                {
                    // Duplicate option 0 reactivates an inactive product that already owns the
                    // code. The imported row then gets an empty code instead of the duplicate.
                    if (product?.Status == false)
                    {
                        product.Status = true;
                        var fullProduct = await ProductBusiness.GetAsync(ContextGuid, product.Guid);
                        if (fullProduct != null)
                        {
                            fullProduct.Status = true;
                            await fullProduct.SaveAsync(true, 0, default, system);
                        }
                    }

                    return "";
                }
                else if (CMBDuplicateCode.SelectedIndex == 1)
                {
                    // Duplicate option 1 gives the imported row a fresh generated code, so both
                    // products keep distinct codes.
                    return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                }
                else
                {
                    if (product?.Status == false)
                        product.Status = true;

                    // Any other option reuses the existing product's IdProduct.
                    return product?.IdProduct ?? "";
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return "";
        }
        #endregion

        #region PrefetchData
#if OTHER_VERSION // another version of LoadDataAsync (frmProductExcellNew.cs, kept), for a window with a multi-select box and five kind lists (MultiSelectControl, kindListOne..Five) that this window's designer does not hold
        /// <summary>
        /// Loads the user's rights and the lookup lists off the UI thread. It then hands the
        /// results to the form through BeginInvoke.
        /// </summary>
        async Task PrefetchData(CancellationToken token)
        {
            try
            {
                // Cache current cashier and its user
                var cur = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = await cur.GetUserAsync(token);

                // Build lightweight in-memory lists
                var kindList = new List<ProductKindForDisplay>();
                foreach (EnProductKind item in System.Enum.GetValues(typeof(EnProductKind)))
                    kindList.Add(new ProductKindForDisplay(item));

                var mappingList = new List<ProductMappingKeyForDisplay>();
                foreach (EnProductMappingKey item in System.Enum.GetValues(typeof(EnProductMappingKey)))
                    mappingList.Add(new ProductMappingKeyForDisplay(item));

                // Prefetch groups
                List<EntityCache.Business.PrdGroupBusiness> groupList;
                // A missing user or missing rights counts as having access to special groups, so
                // all groups load.
                if (user?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas ?? true)
                {
                    var list = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { System = system }, token);
                    groupList = list?.List?.ToList();
                }
                else
                {
                    var list = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { System = system }, token);
                    // Without that right, groups flagged Special are excluded.
                    groupList = list?.List.Where(p => !p.Special)?.ToList();
                }

                // Notify UI thread to update UI lists and configure MultiSelectControl
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // BeginInvoke needs a window handle. This polls every 100 ms until the handle
                    // exists, and gives up if the form is disposed or the token is cancelled.
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }

                    // Checked again because the form may close between the loop and the call.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // All five fields point at the same list instance. A change made
                            // through one field shows in the others.
                            kindListOne = kindList;
                            kindListTwo = kindList;
                            kindListThree = kindList;
                            kindListFour = kindList;
                            kindListFive = kindList;

                            // configure MultiSelectControl item styling without additional DB calls
                            if (MultiSelectControl != null)
                            {
                                foreach (Exceptionide.MultiSelect.MultiSelectItem it in MultiSelectControl.Items)
                                {
                                    if (it.Value is ProductKindForDisplay p)
                                    {
                                        it.ForeColor = p.Color;
                                        it.Checked = p.Checked;
                                    }
                                    else if (it.Value is ProductMappingKeyForDisplay pm)
                                    {
                                        it.ForeColor = pm.Color;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // swallow UI update issues
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
#endif
        #endregion


    }
}
