/*
 * Applies the loaded global settings, the signed-in user's access rights and the cashier's
 * settings to the product list form: grid columns and styles, window state and size, and which
 * buttons and menu items are enabled. The form's disposal and the token are checked at two points
 * so that a closed or cancelled form is left untouched. Two background tasks are started here
 * without being awaited: one refreshes the filter UI and one loads the grid behind a waiter. Any
 * exception is logged, and the finally block always moves focus to the product grid.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using FormCustom;
using FormCustom.Waiting;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product;

[DesignerGenerated]
public partial class FrmProductMain : AccountingBaseForm
{
    private void ApplyLoadedSettings(AccGlobalSettings setting, UserAccBusiness user, CashierBusiness currentCashier, CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            LoadComoSearch();
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(picSearch, Utilities.GetTranslate("جستجوی پیشرفته"));
            if (!string.IsNullOrEmpty(_techString))
            {
                txtsearch.Text = _techString;
                // A search text handed to the form is shown and the filter refresh starts at once;
                // this call gets no token, unlike the call further down.
                Task.Run(() => SetFilterUiAsync());
            }

            DGSell1.HeaderText = setting.Products.Sell1Name;
            DGsell2.HeaderText = setting.Products.Sell2Name;
            // This reads EditableCurrentForm before the next step overwrites it with _editMode, so
            // it uses the earlier value of the flag.
            if (!EditableCurrentForm)
            {
                DGSell1.Visible = setting.Products.Sell1PRDGrid;
                DGsell2.Visible = setting.Products.Sell2PRDGrid;
            }

            EditableCurrentForm = _editMode;
            BTNSelect.Visible = true;
            BTNSelect.Enabled = true;
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            if (EditableCurrentForm)
            {
                DGrid.Columns[DgColumn_OrderedQuantity.Name].Visible = true;
                DGrid.Columns[DGPrice.Name].Visible = true;
                DGrid.Columns[DgColumn_PrdRemAmount.Name].Visible = true;
                DGrid.Columns[DGSell1.Name].Visible = setting.Products.Sell1PRDFactor;
                DGrid.Columns[DGsell2.Name].Visible = setting.Products.Sell2PRDFactor;
            }
            else
            {
                // In non-edit mode these two columns are disposed instead of hidden, so the later
                // code here only sets their cell alignment.
                DGrid.Columns[DgColumn_OrderedQuantity.Name].Dispose();
                DGrid.Columns[DGPrice.Name].Dispose();
            }

            WindowState = ((!setting.Products.FullScreen) ? FormWindowState.Normal : FormWindowState.Maximized);
            // With PRDCode on, the grid switches to left-to-right, and headers, quantity and price
            // get fixed alignments.
            if (setting.Products.PRDCode)
            {
                DGrid.RightToLeft = RightToLeft.No;
                DGrid.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.NotSet;
                DGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                DgColumn_OrderedQuantity.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DGPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            DGrid.Font = ApllicationSettings.APPSettings.Font;
            DGGroup.Font = ApllicationSettings.APPSettings.Font;
            // A filter that already exists is kept; only a missing one is replaced by a filter
            // with Status = true.
            if (filter == null)
            {
                filter = new ProductCompactFilter
                {
                    Status = true
                };
            }

            // Any earlier filter refresh is cancelled first. The new source cancels itself after
            // 6000 ms, so this refresh gets at most six seconds.
            _setUiFilterToken?.Cancel();
            _setUiFilterToken = new CancellationTokenSource(6000);
            CancellationToken setUiToken = _setUiFilterToken.Token;
            Task.Run(() => SetFilterUiAsync(setUiToken));
            DG_Guid.Visible = false;
            DGGroup.DefaultCellStyle.SelectionBackColor = Color.LightGray;
            DGrid.DefaultCellStyle.SelectionBackColor = Color.LightGray;
            string message = Utilities.GetTranslate("در حال بارگذاری اطلاعات...");
            // The waiter shows the loading message while SetUiAsync runs on the thread pool, and
            // the user cannot cancel it.
            new Waiter(message, this, Task.Run(() => SetUiAsync()), isCanCancel: false, EnWaiterType.None, DGrid, "SetUiAsync");
            // The stronger selection colour goes to whichever grid has focus at this moment; if
            // neither has it, both stay light gray.
            if (DGrid.Focused)
            {
                DGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);
            }
            else if (DGGroup.Focused)
            {
                DGGroup.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);
            }

            PIC.Visible = setting.Products.PicEnable;
            // The stored height and width are cast to int before the form is centred with its new
            // size.
            Height = (int)setting.Products.ProductsMainH;
            Width = (int)setting.Products.ProductsMainW;
            CenterToScreen();
            if (!_selectMode)
            {
                BTNSelect.Visible = false;
            }

            DGGroup.Visible = true;
            DGGroup_Guid.Visible = false;
            DG_Guid.Visible = false;
            if (DGrid.RowCount <= 0)
            {
                UcprD_Grid_QT1.Visible = false;
            }

            // LBLTECK becomes a child of the grid, so it is drawn over the grid, and it starts out
            // hidden.
            DGrid.Controls.Add(LBLTECK);
            LBLTECK.Hide();

            // A null user or UserAccess leaves both access objects null. Each "== true" test below
            // then gives false, so every gated control is hidden or disabled.
            SellAccess sellAccess = user?.UserAccess?.Sell;
            ProductAccess productAccess = user?.UserAccess?.Product;

            // Example: Sell_SeeLastMoamelat true with Product_Cardex false hides the report panel
            // and disables the cardex link, while the depot column also stays hidden.
            PNLReport.Visible = sellAccess?.Sell_SeeLastMoamelat == true && productAccess?.Product_Cardex == true;
            DGDepot.Visible = productAccess?.Product_Cardex == true;
            LLCardex.Enabled = sellAccess?.Sell_SeeLastMoamelat == true && productAccess?.Product_Cardex == true;
            BTNDelete.Enabled = productAccess?.Product_Delete == true;
            BTNUpdate.Enabled = productAccess?.Product_Upadte == true;
            BTNInsert.Enabled = productAccess?.Product_Insert == true;
            // The stock column stays hidden for service products even when Product_SeeMojoodi is
            // granted.
            DgColumn_PrdRemAmount.Visible = productAccess?.Product_SeeMojoodi == true && !(_prdType == EnProductType.Service);
            // currentCashier is not checked for null. A null value throws here, the catch logs it,
            // and none of the later access settings are applied.
            btnSendToScale.Visible = currentCashier.Settings.Sell.ScaleListenEnable;
            // The print button is only ever disabled here; when any one of the three print rights
            // is granted it keeps its current state.
            if (productAccess?.Product_PrintPriceList != true
                && productAccess?.Product_PrintPriceListPic != true
                && productAccess?.Product_PrintBarcode != true)
            {
                BTNPrint.Enabled = false;
            }

            cmGRP_Delete.Enabled = productAccess?.ProductGroup_Delete == true;
            cmGRP_New.Enabled = productAccess?.ProductGroup_Insert == true;
            cmGRP_Edit.Enabled = productAccess?.ProductGroup_Upadte == true;
            CMExcel_Add.Enabled = productAccess?.Product_Exel == true;
            CMExelKhoroj.Enabled = productAccess?.Product_Exel == true;
            CMRowDiscount.Enabled = productAccess?.Product_Takhfif == true;
            CMPrice_Auto.Enabled = productAccess?.Product_SabtPrice == true;
            CMPrice_Increase.Enabled = productAccess?.Product_SabtPrice == true;
            CMCode_Recod_NoCode.Enabled = productAccess?.Product_BazsaziCode == true;
            CMCode_RenewAll.Enabled = productAccess?.Product_BazsaziCode == true;
            // The price update menu is enabled only when the context's cache source is Local.
            mnuProductPriceUpdate.Enabled = ClsCache.GetCache(ContextGuid).Source == ENSource.Local;
        }
        catch (Exception innerException)
        {
            Log.Error(innerException, "");
        }
        finally
        {
            // This also runs after the early returns and after a logged exception.
            DGrid.Focus();
        }
    }
}
