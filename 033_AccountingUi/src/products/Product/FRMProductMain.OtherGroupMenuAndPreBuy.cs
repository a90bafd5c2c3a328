/*
 * Handles the product form's group context menu and the send-to-pre-buy menu item. Editing or
 * adding a group first checks the current cashier's product rights and stops silently if the right
 * is missing. It then opens the group dialog and, on OK, reloads the group grid and moves the
 * current cell to the saved group. Sending to pre-buy reads every product's order-point data,
 * narrows it to the selected products when there are any, and passes the list to
 * SendToPreBuyAsync. In each handler any exception is logged and the click simply ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Financial.Sarfasl;
using AccountingUi.Products.products_group;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Blu;
using EntityCache.Business.Accounting.Prd;
using EntityCache.Business.Chart;
using EntityCache.DataContexts;
using EntityCache.Models.Accounting;
using EntityCache.Models.Accounting.Prd;
using EntityCache.Models.Acm;
using EntityCache.Queries;
using EntityCache.Queries.Accounting;
using EntityCache.Queries.Accounting.Prd;
using EntityCache.Queries.Chart;
using EntityCache.ViewModel;
using EntityCache.ViewModel.Accounting;
using EntityCache.ViewModel.Accounting.Prd;
using EntityCache.ViewModel.Accounting.Prd.Next;
using EntityCache.ViewModel.Accounting.Prd.Next.BlindSearch;
using EntityCache.ViewModel.Accounting.Prd.Next.FilterComponents;
using FormCustom;
using FormCustom.CalculatorDialog;
using FormCustom.Enums;
using FormCustom.Waiting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using DevComponents.DotNetBar;
using Serilog;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        private async void cmGRP_Edit_Click(object sender, EventArgs e)
        {
            try
            {
                // If no current cashier is returned, the GetUserAsync call throws and the catch
                // below logs it; a missing user or access record leaves the right null, and the
                // check fails.
                var user = (await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))
                    .GetUserAsync())?.UserAccess?.Product;
                if (user?.Product_Upadte != true)
                    return;
                // The parent is read before the dialog opens, so the grid is reloaded at the level
                // the selected group sat on. With no selected group it falls back to Guid.Empty.
                var _parentGuid = (await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid))?.ParentGuid ?? Guid.Empty;
                if (DGGroup.RowCount > 0)
                {
                    var group = await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid);
                    FRMProductsGroup frmAdd = new FRMProductsGroup(group);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frmAdd.ShowDialog(this) == DialogResult.OK)
                    {
                        // The reload gets a 60-second cancellation token.
                        var cancellationToken = new CancellationTokenSource(60000).Token;
                        await LoadGroupsAsync(_parentGuid, cancellationToken);
                        if (DGGroup.Rows.Count > 0)
                        {
                            // Rows are matched on the guid the dialog reports. The loop does not
                            // stop at a match, so if several rows matched, the last one would end
                            // up current.
                            for (int i = 0; i <= DGGroup.RowCount - 1; i++)
                            {
                                if (DGGroup[DGGroup_Guid.Index, i].Value != null && (Guid) DGGroup[DGGroup_Guid.Index, i].Value == frmAdd.PrdGroupGuid)
                                {
                                    if (DGGroup[DGGroup_Name.Index, i] != null)
                                    {
                                        DGGroup.CurrentCell = DGGroup[DGGroup_Name.Index, i];
                                    }
                                }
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



        private async void cmGRP_New_Click(object sender, EventArgs e)
        {
            try
            {
                var user = (await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))
                    .GetUserAsync())?.UserAccess?.Product;
                if (user?.Product_Insert != true)
                    return;
                // The new group goes to the dialog with only its Type set from _prdType. The grid
                // then reloads under the parent of the group selected before the click.
                var _parentGuid = (await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid))?.ParentGuid ?? Guid.Empty;
                var frmAdd = new FRMProductsGroup(new PrdGroupBusiness(ContextGuid)
                {
                    Type = _prdType
                });
                FormCustom.Utilities.CheckVisibility(this);
                if (frmAdd.ShowDialog(this) == DialogResult.OK)
                {
                    var cancellationToken = new CancellationTokenSource(60000).Token;
                    await LoadGroupsAsync(_parentGuid, cancellationToken);
                    // An empty PrdGroupGuid means the dialog reported no saved group, so no row is
                    // searched for.
                    if (DGGroup.Rows.Count > 0 && frmAdd.PrdGroupGuid != Guid.Empty)
                    {
                        for (int i = 0; i <= DGGroup.RowCount - 1; i++)
                        {
                            if (DGGroup[DGGroup_Guid.Index, i].Value != null && (Guid) DGGroup[DGGroup_Guid.Index, i].Value == frmAdd.PrdGroupGuid)
                            {
                                if (DGGroup[DGGroup_Name.Index, i] != null)
                                {
                                    DGGroup.CurrentCell = DGGroup[DGGroup_Name.Index, i];
                                }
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



        private async void mnuSendToPreBuy_Click(object sender, EventArgs e)
        {
            // The using declaration keeps the waiting indicator shown until the handler returns,
            // including after a logged exception.
            using var _ = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش اطلاعات ..."), this, waiterType: EnWaiterType.RadWaiting);

            try
            {
                var models = await PrdAnbarRelationBusiness.GetAllProductOrderpointsAsync(ContextGuid, system);

                // When the order-point query returns null or no items, nothing is sent.
                if (models?.Any() == true)
                {
                    if (GetSelectedGuidList()?.Any() == true)
                    {
                        // GetSelectedGuidList is called again for each model, because the filter
                        // runs lazily when ToList enumerates it. With no selection the filter is
                        // skipped and every model is sent.
                        models = models.Where(q => GetSelectedGuidList().Contains(q.ProductGuid));
                    }

                    await SendToPreBuyAsync(models.ToList());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
