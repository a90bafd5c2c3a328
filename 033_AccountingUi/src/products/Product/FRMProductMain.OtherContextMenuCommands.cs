using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.products_group;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        private async void CMAutoSell_True_Click(object sender, EventArgs e)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default(CancellationToken), "");
                var user = await cashier.GetUserAsync(default(CancellationToken), "");
                bool? productUpdate = user?.UserAccess?.Product?.Product_Upadte;
                if (!productUpdate.GetValueOrDefault())
                    await returnedSaveFuncInfo.AddErrorAsync(PacketParser.Utilities.GetTranslate("شما دسترسی به ایجاد تغییر در کالا را ندارید"), "");

                var selectedList = GetSelectedGuidList();
                if (!(selectedList != null && selectedList.Any()))
                    await returnedSaveFuncInfo.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ کالایی برای تغییر گروه انتخاب نشده است"), "");

                if (returnedSaveFuncInfo.HasError)
                    return;

                await ProductBusiness.UpdateAutoSellPriceOfProductsAsync(GetSelectedGuidList(), true);
                AggregatorExtention.ShowMessage(this, PacketParser.Utilities.GetTranslate("تغییر اتوماتیک قیمت فروش برای کالاهای انتخابی فعال شد"), "پیغام سیستم");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex, "");
            }
            finally
            {
                if (returnedSaveFuncInfo.HasError)
                {
                    await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(this, returnedSaveFuncInfo, PacketParser.Utilities.GetTranslate("خطا در عملیات انتقال گروه کالا"));
                }
                else
                {
                    _rowindex = DGrid.CurrentRow?.Index ?? 0;
                    _tokenLoadData?.Cancel();
                    _tokenLoadData = new CancellationTokenSource(60000);
                    var token = _tokenLoadData.Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(() => SetDataGridAsync(token, true)), false, EnWaiterType.Simple, null);
                }
            }
        }

        private async void CMCode_RenewAll_Click(object sender, EventArgs e)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            Waiter waiter = null;
            try
            {
                if (!CMCode_RenewAll.Enabled)
                    return;

                CMCode_RenewAll.Enabled = false;
                if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به بازنویسی کدینگ کالاها هستید ؟") + "\r\n" + PacketParser.Utilities.GetTranslate("در صورت ادامه کد کلیه کالا ها حذف و با کدهای جدید بازنویسی خواهد شد"), PacketParser.Utilities.GetTranslate("بازنویسی کدینگ کالها"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;

                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال بازنویسی کدینگ کالا"), this, null, false, EnWaiterType.Simple, null);
                returnedSaveFuncInfo.AddReturnedValue(await ProductBusiness.ReNewAllCodesAsync(ContextGuid, default(CancellationToken), ""), ReturnedState.Successfull);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex, "");
            }
            finally
            {
                waiter?.Dispose();
                CMCode_RenewAll.Enabled = true;
                if (returnedSaveFuncInfo.HasError)
                {
                    await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(this, returnedSaveFuncInfo, "پیغام سیستم");
                }
                else if (waiter != null)
                {
                    AggregatorExtention.ShowMessage(this, PacketParser.Utilities.GetTranslate("عملیات با موفقیت انجام شد"), "پیغام سیستم");
                    _tokenLoadData?.Cancel();
                    _tokenLoadData = new CancellationTokenSource(60000);
                    var token = _tokenLoadData.Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(() => SetDataGridAsync(token, true)), false, EnWaiterType.Simple, null);
                }
            }
        }

        private async void CMGroup_Change_Click(object sender, EventArgs e)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default(CancellationToken), "");
                var user = await cashier.GetUserAsync(default(CancellationToken), "");
                bool? productUpdate = user?.UserAccess?.Product?.Product_Upadte;
                if (!productUpdate.GetValueOrDefault())
                    await returnedSaveFuncInfo.AddErrorAsync(PacketParser.Utilities.GetTranslate("شما دسترسی به ایجاد تغییر در کالا را ندارید"), "");

                var selectedList = GetSelectedGuidList();
                if (!(selectedList != null && selectedList.Any()))
                    await returnedSaveFuncInfo.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ کالایی برای تغییر گروه انتخاب نشده است"), "");

                if (returnedSaveFuncInfo.HasError)
                    return;

                if (DGrid.CurrentRow == null)
                    return;

                var frm = new frmProductGroupMainNew(ContextGuid, true, null);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                returnedSaveFuncInfo.AddReturnedValue(await ProductCompactBusiness.UpdateGroupOfProductsAsync(ContextGuid, GetSelectedGuidList(), frm.CurrentGroup.Guid, 10, default(CancellationToken), ""), ReturnedState.Successfull);
                AggregatorExtention.ShowMessage(this, PacketParser.Utilities.GetTranslate("انتقال گروه ها با موفقیت انجام شد."), "پیغام سیستم");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex, "");
            }
            finally
            {
                if (returnedSaveFuncInfo.HasError)
                {
                    await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FrmProductMain>(this, returnedSaveFuncInfo, PacketParser.Utilities.GetTranslate("خطا در عملیات انتقال گروه کالا"));
                }
                else
                {
                    _rowindex = DGrid.CurrentRow?.Index ?? 0;
                    _tokenLoadData?.Cancel();
                    _tokenLoadData = new CancellationTokenSource(60000);
                    var token = _tokenLoadData.Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(() => SetDataGridAsync(token, true)), false, EnWaiterType.Simple, null);
                }
            }
        }
    }
}
