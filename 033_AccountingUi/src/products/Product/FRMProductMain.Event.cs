/*
 * Handles events on the product main form and shows an order-detail editor inside the product
 * grid. When select mode is on, setOrderDetailProdAsync loads the order detail for the current
 * row's product and places the editor over that row's quantity and price cells.
 * CMAutoSell_False_Click checks the user's update access and the selection, collects any errors,
 * turns off automatic sell pricing for the selected products, and then either reports the errors
 * or reloads the grid under a new cancellation token. The buy and sell buttons check cardex access
 * and open the same report form for the current product, passing 1 or 2.
 */
using AccountingUi.Products.Report;
using AccountingUi.Report.UC;
using EntityCache;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using FormCustom.InputBox;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : FormCustom.AccountingBaseForm
    {
        #region Method

        private async Task setOrderDetailProdAsync()
        {
            try
            {
                if (!_selectMode)
                {
                    UcprD_Grid_QT1.Visible = false;
                    return;
                }

                if (this.DGrid.CurrentRow == null)
                    return;


                // The editor is placed only when the grid has rows and both the quantity and price
                // columns are visible; otherwise it is hidden.
                if (this.DGrid.RowCount > 0 && this.DgColumn_OrderedQuantity.Visible && this.DGPrice.Visible)
                {

                    // The product Guid falls back to SelectedGuid when the cell is null or holds
                    // Guid.Empty.
                    var guid = Guid.Empty;
                    if (this.DGrid[DG_Guid.Index, rowIndex].Value != null)
                        guid = (Guid)this.DGrid[DG_Guid.Index, rowIndex].Value;

                    if (guid == Guid.Empty)
                        guid = SelectedGuid;

                    // SelectedItem changes only when listForBind exists and holds a product with
                    // this Guid; otherwise the previous item stays.
                    if (listForBind?.FirstOrDefault(q => q.Guid == guid) is { } selectedProd)
                        SelectedItem = selectedProd;

                    CurrentOrderDetail = await _orderBusiness.GetAsync(this.system, guid, this.setting.Sells.AddOriginalPriceToOrder);

                    UcprD_Grid_QT1.OrderDet = this.CurrentOrderDetail;
                    // With cutOverflow false, the rectangles give the whole cell bounds, even when
                    // a cell is partly scrolled out of view.
                    var countRect = this.DGrid.GetCellDisplayRectangle(this.DgColumn_OrderedQuantity.Index, rowIndex, false);
                    var priceRect = this.DGrid.GetCellDisplayRectangle(this.DGPrice.Index, rowIndex, false);

                    UcprD_Grid_QT1.Visible = true;
                    // Adding the editor to the grid's own controls places it in grid coordinates.
                    // For example, a price cell 100 wide and a count cell 80 wide give an editor
                    // 180 wide.
                    this.DGrid.Controls.Add(UcprD_Grid_QT1);
                    UcprD_Grid_QT1.Left = priceRect.Left;
                    UcprD_Grid_QT1.Width = countRect.Width + priceRect.Width;
                    UcprD_Grid_QT1.Top = priceRect.Top;
                    UcprD_Grid_QT1.Height = priceRect.Height;

                    UcprD_Grid_QT1.BringToFront();
                }
                else
                {
                    UcprD_Grid_QT1.Visible = false;
                }
            }
            catch (Exception ess)
            {
                // Errors are logged and swallowed, so the editor keeps whatever visibility it had.
                Log.Error(ess, "");
            }

        }

        #endregion

        #region Event Produt

        private async void CMAutoSell_False_Click(object sender, EventArgs e)
        {
            // Both checks add to returnInfo, so every failed check is reported together in the
            // finally block.
            var returnInfo = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    var response = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                    var userInfo = await response.GetUserAsync();
                    // Using != true treats a null anywhere in the access chain as having no
                    // permission.
                    if (userInfo?.UserAccess?.Product?.Product_Upadte != true)
                        await returnInfo.AddErrorAsync(Utilities.GetTranslate("شما دسترسی به ایجاد تغییر در کالا را ندارید"), "");
                    if (!(this.GetSelectedGuidList()?.Any() ?? false))
                        await returnInfo.AddErrorAsync(Utilities.GetTranslate("هیچ کالایی برای تغییر گروه انتخاب نشده است"), "");
                    // The return still runs the finally block, which shows the collected errors
                    // instead of reloading.
                    if (returnInfo.HasError)
                        return;

                    await EntityCache.Business.ProductBusiness.UpdateAutoSellPriceOfProductsAsync(GetSelectedGuidList(), false);

                    this.ShowMessage(Utilities.GetTranslate("تغییر اتوماتیک قیمت فروش برای کالاهای انتخابی غیرفعال شد"), "پیغام سیستم");
                }
                catch (Exception ess)
                {
                    Log.Error(ess, "");
                    // Recording the exception makes the finally block show it rather than reload
                    // the data.
                    returnInfo.AddReturnedValue(ess, "");
                }
            }
            finally
            {
                if (returnInfo.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(returnInfo, Utilities.GetTranslate("خطا در عملیات انتقال گروه کالا"));
                else
                {
                    // The current row index is saved before the reload and is 0 when there is no
                    // current row.
                    _rowindex = DGrid.CurrentRow?.Index ?? 0;
                    // Cancelling first stops any load still running. The new source cancels itself
                    // after 60,000 ms (60 seconds).
                    _tokenLoadData?.Cancel();
                    _tokenLoadData = new CancellationTokenSource(60_000);
                    var token = _tokenLoadData.Token;
                    // RefreshDataAsync runs on the thread pool while the waiter is shown.
                    new FormCustom.Waiting.Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(() => RefreshDataAsync(token)));
                }
            }
        }

        private async void BTNBUY_Click(object sender, EventArgs e)
        {
            try
            {
                // Without cardex access, the click does nothing and shows no message.
                if ((await (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid)).GetUserAsync())?.UserAccess?.Product?.Product_Cardex == true)
                {
                    if (this.DGrid.CurrentRow == null)
                        return;
                    // The cast expects a Guid in the cell. A null or any other value throws, and
                    // the catch below logs it.
                    var guid = ((Guid)this.DGrid[DG_Guid.Index, this.DGrid.CurrentRow!.Index].Value);

                    // The filter is tied to one product. FactorType and CountForDisplay stay null,
                    // and the dates and unit prices are set to the extreme values shown.
                    var filter = new PacketParser.Filters.KardexFilter
                    {
                        PrdGuid = guid,
                        FactorType = null,
                        Date1 = UCDate.MinDate,
                        Date2 = UCDate.MaxDate,
                        UnitPrice1 = -99999999999999m,
                        UnitPrice2 = 99999999999999m,
                        CountForDisplay = null
                    };

                    // The third argument is 1 here and 2 in BTNSell_Click; otherwise the two
                    // handlers are the same.
                    var frmRep = new FRMKalaMoshtarit(this.ContextGuid, filter, 1, this.Access);
                    FormCustom.Utilities.CheckVisibility(this);
                    frmRep.ShowDialog(this);
                    // ShowDialog blocks until the report closes, so the form is disposed only
                    // after use.
                    frmRep.Dispose();
                }
            }
            catch (Exception ess)
            {
                Log.Error(ess, "");
            }

        }

        /// <summary>
        /// Same flow as BTNBUY_Click, opening the report with 2 instead of 1.
        /// </summary>
        private async void BTNSell_Click(object sender, EventArgs e)
        {
            try
            {
                if ((await (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid)).GetUserAsync())?.UserAccess?.Product?.Product_Cardex == true)
                {
                    if (this.DGrid.CurrentRow == null)
                        return;
                    var guid = ((Guid)this.DGrid[DG_Guid.Index, this.DGrid.CurrentRow!.Index].Value);

                    var filter = new PacketParser.Filters.KardexFilter
                    {
                        PrdGuid = guid,
                        FactorType = null,
                        Date1 = UCDate.MinDate,
                        Date2 = UCDate.MaxDate,
                        UnitPrice1 = -99999999999999m,
                        UnitPrice2 = 99999999999999m,
                        CountForDisplay = null
                    };

                    var frmRep = new FRMKalaMoshtarit(this.ContextGuid, filter, 2, this.Access);
                    FormCustom.Utilities.CheckVisibility(this);
                    frmRep.ShowDialog(this);
                    frmRep.Dispose();
                }
            }
            catch (Exception ess)
            {
                Log.Error(ess, "");
            }

        }

        #endregion
    }
}
