/*
 * Fills the product-import form's kind, mapping-key and group combo boxes, and resolves product
 * codes and unit Guids for input values. LoadDataAsync builds all lists away from the UI, waits
 * until the window handle exists, then binds them on the UI thread through BeginInvoke.
 * GetPrdCodeAsync uses the CMBNoCode and CMBDuplicateCode selections to decide whether a code is
 * kept, replaced by the next free code, mapped to an existing product or returned empty.
 * GetVahedGuidAsync finds a unit by name or creates and saves one. Each method logs exceptions and
 * swallows them.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using ValdaZa.Management.Controllers.PortalMgmt;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Filters;
using Payamak_TelveRex;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;
using EntityCache.Business.Products;
using System.Text.Json;
using FormCustom;
using CheckPrint;
using PacketParser.Entities.Transferable;
using Telerik.WinControls.GridView;
using EntityCache.Models.Accounting.Prd;
using PacketParser.BusinessLayer;
using LinkLabel = System.Windows.Forms.LinkLabel;
using EntityCache.Models.Products;
using FormCustom.Dialogs;
using EntityCache.Business.FundamentalData;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        #region LoadData

        public async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // If the user cannot be read, the access chain below is null and falls back to
                // true.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = await cashier.GetUserAsync(token);
                var kindList = new List<ProductKindForDisplay>();
                // Adds one display entry per enum value, in the enum's declared order.
                foreach (EnProductKind kind in Enum.GetValues(typeof(EnProductKind)))
                {
                    kindList.Add(new ProductKindForDisplay(kind));
                }

                var mappingList = new List<ProductMappingKeyForDisplay>();
                foreach (EnProductMappingKey mappintKey in Enum.GetValues(typeof(EnProductMappingKey)))
                {
                    mappingList.Add(new ProductMappingKeyForDisplay(mappintKey));
                }

                List<PrdGroupBusiness> groupList;
                // Users with the special-products access flag set, or with no readable access
                // data, see every group. Otherwise groups marked Special are dropped.
                if (user?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas ?? true)
                {
                    var result = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter() { System = system }, token);
                    groupList = result?.List?.ToList();
                }
                else
                {
                    var result = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter() { System = system }, token);
                    groupList = result?.List.Where(p => !p.Special).ToList();
                }

                // Polls every 100 ms until the handle exists, because BeginInvoke needs one. The
                // loop exits on dispose or cancellation and binds at most once.
                while (!IsDisposed & !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    // Checks again after the delay, since the form may have closed while waiting.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        break;
                    }

                    // BeginInvoke queues the binding on the UI thread and does not wait, so this
                    // method can return before the combos are filled.
                    BeginInvoke(new Action(() =>
                    {
                        // An empty or null list leaves that combo unbound. Display and value
                        // members are set before DataSource, so the first binding already uses
                        // them.
                        if (kindList?.Count > 0)
                        {
                            CMBKind.DisplayMember = nameof(ProductKindForDisplay.DisplayMember);
                            CMBKind.ValueMember = nameof(ProductKindForDisplay.Kind);
                            CMBKind.DataSource = kindList;
                        }
                        if (mappingList?.Count > 0)
                        {
                            CMBMappingKey.DisplayMember = nameof(ProductMappingKeyForDisplay.DisplayMember);
                            CMBMappingKey.ValueMember = nameof(ProductMappingKeyForDisplay.MappingKey);
                            CMBMappingKey.DataSource = mappingList;
                        }
                        if (groupList?.Count > 0)
                        {
                            CMBGroup.DisplayMember = nameof(PrdGroupBusiness.FullGroupPath);
                            CMBGroup.ValueMember = nameof(PrdGroupBusiness.Guid);
                            CMBGroup.DataSource = groupList;
                        }
                    }));

                    break;
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion LoadData
        #region Getter
        async Task<string> GetPrdCodeAsync(string code)
        {
            try
            {
                // With an empty code, selection 0 of CMBNoCode yields an empty string. Any other
                // selection takes the next generated code.
                if (string.IsNullOrEmpty(code))
                {
                    if (CMBNoCode.SelectedIndex == 0)
                        return "";

                    return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                }
                else
                {
                    var prd = await ProductCompactBusiness.GetAsync(ContextGuid, code, EnSystem.VisualAcc);

                    // A code not found in the VisualAcc system is new and is returned unchanged.
                    if (prd == null || prd.Guid == Guid.Empty)
                        return code;

                    // Selection 0 keeps the existing product. If it is inactive, the full record
                    // is loaded, marked active and saved. The empty result signals that no new
                    // code is needed.
                    if (CMBDuplicateCode.SelectedIndex == 0) // Add Old
                    {
                        if (!prd?.Status ?? false)
                        {
                            prd.Status = true;
                            var fullPrd = await ProductBusiness.GetAsync(ContextGuid, prd.Guid);
                            if (fullPrd != null)
                            {
                                fullPrd.Status = true;
                                await fullPrd.SaveAsync(true, 0, default, system);
                            }

                        }
                        return "";
                    }
                    else if (CMBDuplicateCode.SelectedIndex == 1)
                    {
                        // Selection 1 gives the duplicate a freshly generated code.
                        return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty)).ToString();
                    }
                    else
                    {
                        // Any other selection returns the existing product's code. The status
                        // change here touches only the compact copy and saves nothing.
                        if (!prd?.Status ?? false)
                            prd.Status = true;
                        return prd?.IdProduct ?? "";
                    }


                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // Reached only after an exception has been logged.
            return "";
        }
        async Task<Guid> GetVahedGuidAsync(string input, Guid oldUnitGuid)
        {
            try
            {
                // Blank input while adding uses the placeholder name ExcellManager.EmptyName.
                // While editing with a known old unit, that unit is kept. While editing without
                // one, the blank input goes on to the name lookup.
                if (string.IsNullOrEmpty(input?.Trim()))
                {

                    if (IsAdd)
                        input = FormCustom.Excel.ExcellManager.EmptyName;
                    else if (!IsAdd && oldUnitGuid != Guid.Empty)
                        return oldUnitGuid;
                }

                // The lookup uses the input as given, while a newly created unit stores the
                // FixString-normalised name.
                var vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, input);
                Guid vahedguid = vahed?.Guid ?? Guid.Empty;
                if (vahedguid != Guid.Empty)
                    return vahedguid;

                // Not Exist Add
                vahed = new PrdVahedBusiness(ContextGuid);
                vahed.Guid = Guid.NewGuid();
                vahed.Status = true;
                vahed.Description = string.Empty;
                vahed.Name = CurrencyText.FixString(input);

                await vahed.SaveAsync(system);
                vahedguid = vahed.Guid;
                vahed = null;
                return vahedguid;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // Guid.Empty is returned only when an exception occurred.
            return Guid.Empty;
        }
        #endregion Getter
    }
}
