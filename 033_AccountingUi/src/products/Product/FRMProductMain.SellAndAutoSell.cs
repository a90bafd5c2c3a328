/*
 * Handles three actions on the product grid: printing a special-point report, opening a kardex
 * report for the current row, and turning off automatic sell pricing for the selected products.
 * The report handler first adds the rest of _lstProducts to the binding source. For selected
 * products that have attributes, it puts the attribute guids in place of the product guid. It then
 * saves the guid list through StimulQueryBusiness and prints using the returned reference id. The
 * other two handlers first check flags on the current cashier's user, and turning off auto-sell
 * ends by cancelling any pending load and reloading the grid behind a Waiter.
 */
#region | ---------------- Using ---------------- |

using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Microsoft.Extensions.DependencyInjection;
using static PacketParser.Utilities;
using Serilog;
using AccountingUi.Products.Report;
using AccountingUi.Report.UC;
using PrintV6;
using AccountingUi.EntitiesForDisplay;
#endregion

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        [SmartAssembly.Attributes.DoNotObfuscate()]
        private async void BTNSpeceialPointProduct_Click(object sender, EventArgs e)
        {
            try
            {
                this.Focus();
                this.DGrid.Focus();
                if (this.productCompactBusinessBindingSource != null && this.productCompactBusinessBindingSource.Count > 0)
                {
                    // index counts the products of _lstProducts not yet in the binding source, and
                    // reading starts at position Count. For example, with 500 of 1200 bound, 700
                    // more are added from item 500 on. This relies on the binding source holding
                    // the first Count items of _lstProducts in order.
                    var index = _lstProducts.Count() - this.productCompactBusinessBindingSource.Count;
                    var i = this.productCompactBusinessBindingSource.Count;
                    for   (int j = 0 ; j < index ; j++)
                    {
                        var prd = _lstProducts[i];
                        i++;
                        productCompactBusinessBindingSource.Add(new ProductCompactForDisplay(prd));
                    }
                    
                    // The guids come from every row in the binding source, not only the selected
                    // rows.
                    var guids = this.productCompactBusinessBindingSource.List.OfType<ProductCompactForDisplay>().Select(p => p.Guid)?.ToList() ;
                    // Keeps the listForBind items whose Guid matches the DG_Guid cell of a
                    // selected grid row; where is null when listForBind is null.
                    var where = this.listForBind?.Where(p => this.DGrid.SelectedRows.OfType<DataGridViewRow>().Select(p => (Guid)p.Cells[DGrid.Columns[nameof(this.DG_Guid)].Index].Value).ToArray()?.Contains(p.Guid) == true);
                    if (where != null && where.Any() == true)
                    {
                        foreach (var prd in where)
                        {
                            var attProduct = (await prd.GetProductAsync());
                            if (attProduct?.ProductAttributes?.Any() == true )
                            {
                                // A selected product with attributes gets its attribute guids in
                                // the list instead; Remove drops only the first occurrence of its
                                // own guid.
                                guids.AddRange(attProduct.ProductAttributes.Select(q => q.Guid).ToList());
                                guids.Remove(prd.Guid);
                            }
                        }
                    }
                    // retVal.value becomes the report's RefrenceId, which links the printed report
                    // to the saved guid list.
                    var retVal = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(this.ContextGuid , guids) ;
                    if (!retVal.HasError)
                    {
                        var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);

                        var report = await ReportGenerator.GetFactoryAsync(this.ContextGuid, StiType.SpecialPointOfProduct, null);
                        report.RefrenceId = retVal.value;
                        await report.PrintAsync(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate()]
        private async void BTNSell_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var user = await cashier.GetUserAsync();
                // Without Product_Cardex access the click does nothing and shows no message.
                if (user?.UserAccess?.Product?.Product_Cardex == true)
                {
                    if (DGrid.CurrentRow != null)
                    {
                        // The cast throws if the DG_Guid cell is null; the catch below logs the
                        // exception.
                        Guid RowGuid = (System.Guid)this.DGrid[this.DG_Guid.Index, this.DGrid.CurrentRow.Index].Value;
                        #region | ---------------- Kardex Filter ---------------- |
                        // The date and unit price ranges are made as wide as possible, so only the
                        // product guid narrows the kardex entries.
                        var filter = new KardexFilter
                        {
                            PrdGuid = RowGuid,
                            FactorType = null,
                            Date1 = UCDate.MinDate,
                            Date2 = UCDate.MaxDate,
                            UnitPrice1 = -99999999999999,
                            UnitPrice2 = 99999999999999,
                            CountForDisplay = null
                        };
                        #endregion



                        var f = new AccountingUi.Products.Report.FRMKalaMoshtarit(this.ContextGuid , filter, 2 , this.Access);
                        FormCustom.Utilities.CheckVisibility(this);
                        // Shown modally with this form as owner, and disposed as soon as the
                        // dialog closes.
                        f.ShowDialog(this);
                        f.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate()]
        private async void CMAutoSell_False_Click(object sender, EventArgs e)
        {
            // Collects errors from the access check, the selection check and any exception; below,
            // it decides between reloading and showing errors.
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo returnedSaveFuncInfo = new();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var user = await cashier.GetUserAsync();
                // Both checks run even when the first one fails, so the user can get both errors
                // at once.
                if (user?.UserAccess?.Product?.Product_Upadte != true)
                {
                    await returnedSaveFuncInfo.AddErrorAsync(GetTranslate("شما دسترسی به ایجاد تغییر در کالا را ندارید"));
                }
                if (!(GetSelectedGuidList()?.Any() == true))
                {
                    await returnedSaveFuncInfo.AddErrorAsync(GetTranslate("هیچ کالایی برای تغییر گروه انتخاب نشده است"));
                }
                if (returnedSaveFuncInfo.HasError == false)
                {
                    var successfull = await ProductBusiness.UpdateAutoSellPriceOfProductsAsync(ContextGuid, GetSelectedGuidList() , false);
                    this.ShowMessage(GetTranslate("تغییر اتوماتیک قیمت فروش برای کالاهای انتخابی غیرفعال شد"), "پیغام سیستم");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored so that the error branch below shows it to the user.
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            if (returnedSaveFuncInfo.HasError == false)
            {
                // The current row index is saved in _rowindex before the grid is cleared; it is 0
                // when there is no current row.
                this._rowindex = this.DGrid.CurrentRow?.Index ?? 0;
                // Cancelling the previous token first means only the newest load keeps running;
                // the new token also expires on its own after 60000 ms.
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(60000);
                var token = _tokenLoadData.Token;
                _ = new Waiter(GetTranslate("در حال بارگذاری اطلاعات...") , this , Task.Run(async () => {
                    if (this.InvokeRequired == false)
                        this.Invoke(new Action(() =>
                        {
                           this.listForBind.Clear();
                           this.productCompactBusinessBindingSource.Clear();
                        }));

                    // A load cancelled before this point never starts.
                    if (token.IsCancellationRequested == true)
                        return;

                    // LoadDataAsync is started as a separate task and not awaited, so the outer
                    // task ends right away.
                    _ = Task.Run( () =>  LoadDataAsync(token) , token );
                }));
            }
            else
            {
                // Shows every collected error under a translated title.
                await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo , GetTranslate("خطا در عملیات انتقال گروه کالا"));
            }
        }
    }
}
