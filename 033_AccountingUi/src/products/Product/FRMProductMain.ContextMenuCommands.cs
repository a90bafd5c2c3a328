/*
 * Context-menu handlers for the product list form: they turn on automatic sell-price updates for
 * the selected products, regenerate the codes of all products, and move the selected products into
 * another group. Each handler gathers problems in a ReturnedSaveFuncInfo, logs any exception with
 * Serilog and adds it to that object, and shows the collected errors through
 * ShowReturnedSavedFuncInfoAsync. When there is no error, each handler reloads the grid the same
 * way: it cancels the previous _tokenLoadData, creates a new source that times out after 60
 * seconds, and runs LoadDataAsync inside a Waiter. _tokenLoadData is shared by all three handlers,
 * and _rowindex by the first and third.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.SqlClient;
using PayamakSettings;
using FormCustom;
using System.Linq.Expressions;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Business;
using Newtonsoft.Json;
using EntityCache.Entities.Accounting;
using EntityCache.Business.Accounting;
using System.Data.Common;
using AccountingUi.Products.products_group;
using FormCustom.Waiting;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {

        /// <summary>
        /// Turns on automatic sell price for the selected products. The permission check and the
        /// selection check each add an error instead of returning, so both problems can be reported
        /// together, and the update runs only when neither failed.
        /// </summary>
        private async void CMAutoSell_True_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                CashierBusiness currentCashier =
                    await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UserAccBusiness user = await currentCashier.GetUserAsync();
                // Comparing with `!= true` treats a null user, a null access chain and a false
                // flag the same way, as no permission.
                if (user?.UserAccess?.Product?.Product_Upadte != true)
                    await returnedSaveFuncInfo.AddErrorAsync("شما دسترسی به ایجاد تغییر در کالا را ندارید");

                // A null list and an empty list both count as no selection.
                if (GetSelectedGuidList()?.Any() != true)
                    await returnedSaveFuncInfo.AddErrorAsync("هیچ کالایی برای تغییر گروه انتخاب نشده است");
                if (!returnedSaveFuncInfo.HasError)
                {
                    await EntityCache.Business.ProductBusiness.UpdateAutoSellPriceOfProductsAsync(ContextGuid, GetSelectedGuidList(),true);
                    this.ShowMessage("تغییر اتوماتیک قیمت فروش برای کالاهای انتخابی فعال شد");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }

            if (returnedSaveFuncInfo.HasError)
                await this.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(returnedSaveFuncInfo,"خطا در عملیات انتقال گروه کالا");
            else
            {
                // Saved before the reload; it is 0 when the grid has no current row.
                _rowindex = this.DGrid.CurrentRow?.Index ?? 0;
                // Cancelling the earlier source stops any load still running on its token, so only
                // the newest load keeps a live token. The new source cancels itself after 60000
                // ms.
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(60000);
                CancellationToken token = _tokenLoadData.Token;
                // The Waiter is not kept, and the load runs on the thread pool through Task.Run.
                _ = new Waiter("در حال بارگذاری اطلاعات...",
                    this,Task.Run(async () => { await LoadDataAsync(token); }));

            }



        }

        /// <summary>
        /// Rewrites the codes of every product after the user confirms. The menu item is disabled
        /// while this runs, so a second click finds it disabled and does nothing; the finally block
        /// enables it again.
        /// </summary>
        private async void CMCode_RenewAll_Click(object sender, EventArgs e)
        { 
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            Waiter waitform = null;
            try
            {
                if (this.CMCode_RenewAll.Enabled == true)
                {
                    this.CMCode_RenewAll.Enabled = false;
                if (MessageBox.Show("مایل به بازنویسی کدینگ کالاها هستید ؟" + "\r\n" +
                    "در صورت ادامه کد کلیه کالا ها حذف و با کدهای جدید بازنویسی خواهد شد", "بازنویسی کدینگ کالها", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                        return;
                    waitform = new Waiter("درحال بازنویسی کدینگ کالا", this); 
                    ReturnedSaveFuncInfo deleteFunc = await EntityCache.Business.ProductBusiness.ReNewAllCodesAsync(ContextGuid);
                    // Merging the result lets errors reported by ReNewAllCodesAsync set HasError,
                    // even though no exception was thrown.
                    returnedSaveFuncInfo.AddReturnedValue(deleteFunc);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                // The progress Waiter is disposed before any message box is shown; it is still
                // null if the confirmation was declined.
                waitform?.Dispose();
                this.CMCode_RenewAll.Enabled = true;
                if (returnedSaveFuncInfo.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(returnedSaveFuncInfo);
                else
                {
               
                    this.ShowMessage("عملیات با موفقیت انجام شد");
                    _tokenLoadData?.Cancel();
                    _tokenLoadData = new CancellationTokenSource(60000);
                    CancellationToken token = _tokenLoadData.Token;
                    _ = new Waiter("در حال بارگذاری اطلاعات...",
                        this,Task.Run(async () => { await LoadDataAsync(token); }));
                }
            }
          
        }

        /// <summary>
        /// Moves the selected products into a group that the user picks in a dialog. This needs
        /// update permission, a non-empty selection and a current grid row.
        /// </summary>
        private async void CMGroup_Change_Click(object sender, EventArgs e)
        { 
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                CashierBusiness currentCashier =
                    await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UserAccBusiness user = await currentCashier.GetUserAsync();
                if (user?.UserAccess?.Product?.Product_Upadte != true)
                    await returnedSaveFuncInfo.AddErrorAsync("شما دسترسی به ایجاد تغییر در کالا را ندارید");

                if (GetSelectedGuidList()?.Any() != true)
                    await returnedSaveFuncInfo.AddErrorAsync("هیچ کالایی برای تغییر گروه انتخاب نشده است");
                // With no current row, nothing is changed and no error is added, so the code falls
                // through to the reload.
                if (!returnedSaveFuncInfo.HasError && DGrid.CurrentRow != null)
                {
                    frmProductGroupMainNew frmProductsGroupMain = new frmProductGroupMainNew(ContextGuid);
                    this.CheckVisibility();
                    // The change is applied only on OK. If the dialog is cancelled, no error is
                    // added, and the else branch below still reloads the data.
                    if (frmProductsGroupMain.ShowDialog(this) == DialogResult.OK)
                    {
                        ReturnedSaveFuncInfo returnedResult =
                           await EntityCache.Business.ProductCompactBusiness.UpdateGroupOfProductsAsync(ContextGuid,GetSelectedGuidList() ,frmProductsGroupMain.CurrentGroup.Guid,10);
                        returnedSaveFuncInfo.AddReturnedValue(returnedResult);
                        this.ShowMessage("انتقال گروه ها با موفقیت انجام شد.");
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }

            if (returnedSaveFuncInfo.HasError)
                await this.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(returnedSaveFuncInfo,"خطا در عملیات انتقال گروه کالا");
            else
            {

                // This follows the same reload sequence as the first handler: save the row index,
                // replace the token, then load inside a Waiter.
                _rowindex = this.DGrid.CurrentRow?.Index ?? 0;
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(60000);
                CancellationToken token = _tokenLoadData.Token;
                _ = new Waiter("در حال بارگذاری اطلاعات...", this,
                    Task.Run(async () => { await LoadDataAsync(token); }));

            }

        }
    }
}
