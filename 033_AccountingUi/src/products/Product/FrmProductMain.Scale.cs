/*
 * Sends the selected products to a scale service. A service is taken from the factory for the
 * current context or created and registered on first use, then each selected product flagged
 * ScaleSt is converted at the first sell price and saved to the scale. Every conversion and save
 * result is collected so errors and warnings are shown together when the click finishes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Scale.Service;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain
    {
        /// <summary>
        /// "ارسال کالا به ترازو": the selected scale products (ScaleSt) go to the scale service, which
        /// converts each to the scale's product (first sell price) and stores it on the scale.
        /// </summary>
        private async void btnSendToScale_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Disabling the button keeps a second click from starting another send while this
                // async handler runs; the finally block turns it back on even after an exception.
                btnSendToScale.Enabled = false;
                var service = ScaleServiceFactory.GetService(ContextGuid);
                if (service == null)
                {
                    // Creation happens only once per ContextGuid; registering it lets later clicks
                    // reuse the same service.
                    service = await ScaleServiceContainer.FactoryAsync(ContextGuid, this);
                    ScaleServiceFactory.RegisterService(ContextGuid, service);
                }
                var sent = 0;
                foreach (var guid in GetSelectedGuidList())
                {
                    var product = await ProductBusiness.GetAsync(ContextGuid, guid);
                    // Missing products and products without the scale flag are skipped without
                    // adding any message.
                    if (product == null || !product.ScaleSt) continue;
                    var converted = await service.ProductService.ConvertAsync(await product.ToWebItemAsync(), EnPriceType.sell1);
                    ret.AddReturnedValue(converted);
                    // A failed conversion is still recorded in ret so its error is reported, but
                    // nothing is saved for that product.
                    if (converted.HasError || converted.value == null) continue;
                    var saved = await service.ProductService.SaveAsync(converted.value);
                    ret.AddReturnedValue(saved);
                    // sent counts only successful saves, so the final count can be lower than the
                    // number of selected scale products.
                    if (!saved.HasError) sent++;
                }
                // With no errors, zero sends produce a warning and any sends produce a count
                // message; with errors, neither is shown and the error report in finally takes
                // over.
                if (sent == 0 && !ret.HasError)
                    ret.AddWarning(Utilities.GetTranslate("هیچ کالای ترازویی انتخاب نشده است"));
                else if (!ret.HasError)
                    MessageBox.Show(this, Utilities.GetTranslate("تعداد کالای ارسال شده به ترازو") + " : " + sent,
                        Utilities.GetTranslate("پیغام سیستم"));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                btnSendToScale.Enabled = true;
                if (ret.HasError || ret.HasWarning) await this.ShowReturnedSavedFuncInfoAsync(ret);
            }
        }
    }
}
