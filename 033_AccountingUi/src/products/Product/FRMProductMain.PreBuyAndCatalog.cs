/*
 * Two click handlers on the product list form turn the products in the grid into follow-up work.
 * The first loads order-point records and sends them to SendToPreBuyAsync, limited to the selected
 * products when any remain. The second builds a list of product guids, saves it through
 * StimulQueryBusiness and opens a print-type dialog with the saved integer value. Both replace a
 * Variation product's guid with the guids of its ProductAttributes. Both handlers log exceptions
 * instead of showing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.EntitiesForDisplay;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Models.Accounting;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using AccountingUi.Products.Product.ProductsVahed.Catalog;
using BehComponents;
using EntityCache.Entities;
using Serilog;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        /// <summary>
        /// Being async void, any exception thrown here would reach the UI thread, so the whole body
        /// is inside try and errors only go to the log.
        /// </summary>
        private async void mnuSendToPreBuy_Click(object sender, EventArgs e)
        {
            // Declared before try so that finally can dispose the waiter even when loading fails.
            Waiter waiter = null;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش اطلاعات ..."), this, null, false, EnWaiterType.Normal, null);
                // If the call returns null or no records, nothing is sent.
                IEnumerable<ProductOrderPointModel> list = await PrdAnbarRelationBusiness.GetAllProductOrderpointsAsync(this.ContextGuid, this.system, "", new CancellationToken());
                if (list != null && Enumerable.Any(list))
                {
                    List<Guid> selectedProducts = this.GetSelectedGuidList();
                    if (this.listForBind != null)
                    {
                        // Every Variation row in listForBind is expanded, whether or not it is
                        // selected, so its attribute guids join the list.
                        IEnumerable<ProductCompactForDisplay> productCompactForDisplays = this.listForBind.Where(q => q.Kind == EnProductKind.Variation);
                        if (productCompactForDisplays != null && Enumerable.Any(productCompactForDisplays))
                        {
                            foreach (ProductCompactForDisplay current in productCompactForDisplays)
                            {
                                ProductBusiness product = await current.GetProductAsync();
                                if (product?.ProductAttributes != null && Enumerable.Any(product.ProductAttributes))
                                {
                                    selectedProducts.AddRange(product.ProductAttributes.Select(q => q.Guid).ToList());
                                    // Remove drops only the first occurrence, and only if the
                                    // variation's guid is present: selected [V] with attributes
                                    // A1, A2 becomes [A1, A2].
                                    selectedProducts.Remove(current.Guid);
                                }
                            }
                        }
                    }
                    // When the list is empty, no filter is applied and every order point is sent.
                    if (selectedProducts != null && Enumerable.Any(selectedProducts))
                    {
                        // The Where is deferred and only runs in ToList below, after
                        // selectedProducts has its final contents.
                        list = list.Where(x => selectedProducts.Contains(x.ProductGuid));
                    }
                    await this.SendToPreBuyAsync(list?.ToList());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                waiter?.Dispose();
            }
        }

        private async void BtnCatalog_Click(object sender, EventArgs e)
        {
            try
            {
                // The current row is deselected and the grid is focused before the selection is
                // read.
                this.DGrid.CurrentRow.Selected = false;
                this.DGrid.Focus();
                // An empty binding source skips everything, including the save and the print
                // dialog.
                if (this.productCompactBusinessBindingSource != null && this.productCompactBusinessBindingSource.Count > 0)
                {
                    List<Guid> newList = this.GetSelectedGuidList();
                    List<Guid> guids = new List<Guid>();
                    // Zero or one selected row counts as no selection, so the catalog covers every
                    // row the binding source currently exposes rather than a single product.
                    if ((newList != null ? Enumerable.Count(newList) : 0) <= 1)
                    {
                        guids = this.productCompactBusinessBindingSource.List.OfType<ProductCompactForDisplay>().Select(p => p.Guid).ToList();
                        if (this.listForBind != null)
                        {
                            // As in the pre-buy handler, every Variation row in listForBind is
                            // expanded, not only those shown.
                            IEnumerable<ProductCompactForDisplay> productCompactForDisplays = this.listForBind.Where(q => q.Kind == EnProductKind.Variation);
                            if (productCompactForDisplays != null && Enumerable.Any(productCompactForDisplays))
                            {
                                foreach (ProductCompactForDisplay current in productCompactForDisplays)
                                {
                                    ProductBusiness product = await current.GetProductAsync();
                                    if (product?.ProductAttributes != null && Enumerable.Any(product.ProductAttributes))
                                    {
                                        guids.AddRange(product.ProductAttributes.Select(q => q.Guid).ToList());
                                        guids.Remove(current.Guid);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // guids is the same list object as newList, so the additions and removals
                        // below change the selection list as well.
                        guids = newList;
                        if (this.listForBind != null)
                        {
                            // The filter reads guids lazily during the foreach, so guids that
                            // earlier iterations add or remove change which later rows match.
                            IEnumerable<ProductCompactForDisplay> productCompactForDisplays = this.listForBind.Where(q => guids.Contains(q.Guid));
                            if (productCompactForDisplays != null && Enumerable.Any(productCompactForDisplays))
                            {
                                foreach (ProductCompactForDisplay current in productCompactForDisplays)
                                {
                                    ProductBusiness product = await current.GetProductAsync();
                                    if (product?.ProductAttributes != null && Enumerable.Any(product.ProductAttributes))
                                    {
                                        guids.AddRange(product.ProductAttributes.Select(q => q.Guid).ToList());
                                        guids.Remove(current.Guid);
                                    }
                                }
                            }
                        }
                    }
                    // The returned setting is not used; the call only completes before the save
                    // starts.
                    await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, new CancellationToken(), "");
                    ReturnedSaveFuncInfoWithValue<int> result = await StimulQueryBusiness.SaveAsync(this.ContextGuid, guids, new CancellationToken(), "");
                    // On error the message is shown with a caption and the handler's name, and no
                    // print dialog opens.
                    if (result.HasError)
                    {
                        string caption = "پیغام سیستم";
                        await this.ShowReturnedSavedFuncInfoAsync(result, caption, "ایجادکاتالوگمحصولاتToolStripMenuItem_Click");
                    }
                    else
                    {
                        // The integer returned by the save is handed to the print-type dialog.
                        await new frmSelectTypePrint(this.ContextGuid, result.value).ShowAsync(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message, and the user sees no feedback.
                Log.Error(ex, "");
            }
        }
    }
}
