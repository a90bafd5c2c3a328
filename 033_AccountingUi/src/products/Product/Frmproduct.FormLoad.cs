/*
 * Prepares the product form when it opens: it sets up the tax grid and reads local settings and
 * the current cashier's user, which control menu access and last-price visibility. It names the
 * sell and buy price labels from settings and loads units, groups and attributes. For a variation
 * (a product with a master), it loads the master and its attributes and starts creating attribute
 * relations in the background. Add mode sets the title and type buttons, while edit mode reloads
 * the product, fills the controls and splits its technical entries into T1 to T8 for background
 * loading. Exceptions are only logged, and the finally block always clears _inload, completes
 * _formLoaded and sets focus.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Products.Product;

public partial class FRMproduct : AccountingBaseForm
{
    private async void FRMProduct_Load(object sender, EventArgs e)
    {
        try
        {
            new ToolTip().SetToolTip(picAppendFile, Utilities.GetTranslate("الصاق فایل"));
            ucTaxStuff1.InitGrid();
            // One 60-second token is shared by the awaited unit, user, code and technical-list
            // lookups, so a lookup running past a minute is cancelled and ends in the catch block.
            var token = new CancellationTokenSource(60 * 1000).Token;
            // Set before any control is filled and cleared only in finally, so it covers every
            // assignment made during load, including failed or early-returning ones.
            _inload = true;
            StartPosition = FormStartPosition.CenterScreen;
            var globalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            // The throw expressions turn a missing cashier or user into an exception that the
            // catch block logs, ending the load while finally still runs.
            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid) ??
                                 throw new ArgumentNullException("Current Cashier is Null");
            var user = await currentCashier.GetUserAsync(token) ?? throw new ArgumentNullException("User is Null");
            mnuGozareshGardesh.Enabled = user.UserAccess.Product.Product_SodoZian;
            // A null product or an empty MasterGuid marks a standalone product, so only variations
            // tied to a master show the variation tab.
            if ((_currentProduct?.MasterGuid ?? Guid.Empty) == Guid.Empty) tpVariation.Visible = false;
            else tpVariation.Visible = true;
            await UpdateProductsVahedAsync(_currentProduct.GuidVahed, token);
            await UpdateGroupAsync();
            // Each label reads as the configured name with a leading ampersand and a trailing " :
            // ", so a Sell1Name of "Retail" becomes "&Retail : ".
            LBLSell1.Text = "&" + globalSetting.Products.Sell1Name + " : ";
            LBLSell2.Text = "&" + globalSetting.Products.Sell2Name + " : ";
            LBLSell3.Text = "&" + globalSetting.Products.Sell3Name + " : ";
            LBLSell4.Text = "&" + globalSetting.Products.Sell4Name + " : ";
            LBLSell5.Text = "&" + globalSetting.Products.Sell5Name + " : ";
            LBLSell6.Text = "&" + globalSetting.Products.Sell6Name + " : ";
            LBLSell7.Text = "&" + globalSetting.Products.Sell7Name + " : ";
            LBLSell8.Text = "&" + globalSetting.Products.Sell8Name + " : ";
            LBLBuy1.Text = "&" + globalSetting.Products.Buy1Name + " : ";
            LBLBuy2.Text = "&" + globalSetting.Products.Buy2Name + " : ";
            LBLBuy3.Text = "&" + globalSetting.Products.Buy3Name + " : ";
            Task.Run(() => UpdateTecknicalInfoLabelsAsync());

            List<Guid>? listAttribute = null;
            // Attributes come from the product itself when it is standalone, and from its master
            // when it is a variation.
            if ((_currentProduct?.MasterGuid ?? Guid.Empty) == Guid.Empty)
            {
                if (_currentProduct is not null)
                    listAttribute = await _currentProduct.GetAttributeGuidListAsync();

                Task.Run(async () => { });
            }
            else
            {
                var masterProduct = await ProductBusiness.GetAsync(ContextGuid, _currentProduct.MasterGuid!.Value);
                _masterProduct = masterProduct;
                if (_masterProduct is not null)
                    listAttribute = await _masterProduct.GetAttributeGuidListAsync();

                // Collects the attribute value GUIDs that the master's relations assign to this
                // variation, or null when the master or its relations are missing.
                var selectedAttribute =
                    _masterProduct?.AttributeRelations?.Where(q => q.ProductGuid == _currentProduct.Guid)
                        .Select(q => q.AttributeValueGuid).ToList();

                // Not awaited, so the form keeps loading while this variation's relations under
                // its master are created.
                Task.Run(async () =>
                {
                    await ProductAttributeRelationBusiness.CreateForProductAsync(ContextGuid,
                        _currentProduct.MasterGuid!.Value, _currentProduct.Guid, false);
                });
            }

            TXTDateCreate.MiladiDate = DateTime.Now;
            RBVDepotDefault.Checked = true;
            // A code is generated only for an empty box, so an existing code is kept, and the next
            // code is requested within the product's group.
            if (string.IsNullOrEmpty(TXTCode.Text))
            {
                var codeAsync = await ProductBusiness.GetNextCodeAsync(ContextGuid, _currentProduct.GuidGroup, token: token);
                TXTCode.Text = codeAsync.ToString();
            }

            // The tax and levy percent boxes are editable only for taxable products.
            TXTMaliatPercent.Enabled = _currentProduct.IsTax;
            TXTAvarezPercent.Enabled = _currentProduct.IsTax;


            // In add mode, a service disables all four type buttons so its type cannot be
            // switched, while a product starts as simple with the buttons left enabled.
            if (_isAdd)
            {
                if (_currentProduct.Type == EnProductType.Product)
                {
                    Text = Utilities.GetTranslate("تعریف کالا");
                    rbtnSimpleProduct.Checked = true;
                }
                else
                {
                    Text = Utilities.GetTranslate("تعریف خدمات");
                    rbtnService.Checked = true;
                    rbtnAttribute.Enabled = rbtnCompositeProduct.Enabled = false;
                    rbtnSimpleProduct.Enabled = rbtnService.Enabled = false;
                }

                // Selecting the suggested code lets typing replace it at once.
                TXTCode.SelectAll();
            }
            else
            {
                if (_currentProduct.Type == EnProductType.Product)
                    Text = Utilities.GetTranslate("ویرایش کالای ") + _currentProduct.Name;
                else
                    Text = Utilities.GetTranslate("ویرایش خدمت ") + _currentProduct.Name;

                // Only standalone products are re-read by Guid, and a null result shows an error
                // and returns early, skipping _isFullLoad.
                if ((_currentProduct?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                {
                    _currentProduct = await ProductBusiness.GetAsync(ContextGuid, _currentProduct!.Guid);
                    if (_currentProduct == null)
                    {
                        MessageBox.Show(Utilities.GetTranslate("خطا در بارگذاری کالا"), Utilities.GetTranslate("خطا"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RightAlign);
                        return;
                    }
                }

                // Runs after the possible reload, so the controls show the freshly read copy.
                await FillUiAsync(default);

                var t = await _currentProduct.GetPrdTechnicalListAsync(system, token);
                if (t != null && t.Any())
                {
                    // A missing type yields null, while two entries with the same type make
                    // SingleOrDefault throw, which ends the load in the catch block.
                    T1 = t?.SingleOrDefault(q => q.TechnicalType == 1);
                    T2 = t?.SingleOrDefault(q => q.TechnicalType == 2);
                    T3 = t?.SingleOrDefault(q => q.TechnicalType == 3);
                    T4 = t?.SingleOrDefault(q => q.TechnicalType == 4);
                    T5 = t?.SingleOrDefault(q => q.TechnicalType == 5);
                    T6 = t?.SingleOrDefault(q => q.TechnicalType == 6);
                    T7 = t?.SingleOrDefault(q => q.TechnicalType == 7);
                    T8 = t?.SingleOrDefault(q => q.TechnicalType == 8);
                }
            }

            // Each slot loads in its own task with its entry, or null when none matched; in add
            // mode T1 to T8 keep their existing values.
            Task.Run(() => LoadTechnicalInfoAsync(1, T1));
            Task.Run(() => LoadTechnicalInfoAsync(2, T2));
            Task.Run(() => LoadTechnicalInfoAsync(3, T3));
            Task.Run(() => LoadTechnicalInfoAsync(4, T4));
            Task.Run(() => LoadTechnicalInfoAsync(5, T5));
            Task.Run(() => LoadTechnicalInfoAsync(6, T6));
            Task.Run(() => LoadTechnicalInfoAsync(7, T7));
            Task.Run(() => LoadTechnicalInfoAsync(8, T8));


            // When Shift is set, the form moves to the second tab, clears the name and starts
            // Timer1 at 100 ms.
            if (Shift)
            {
                TabControl1.SelectedTabIndex = 1;
                TabControl1.SelectedTabIndex = 1;
                TXTName.Text = "";
                Timer1.Interval = 100;
                Timer1.Enabled = true;
            }

            // The last-price group is shown only to users who have SeeLastPrice access.
            GroupBox2.Visible = user.UserAccess.Product.SeeLastPrice;

            // Reached only when every step above finished without an exception or the early
            // return.
            _isFullLoad = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            _inload = false;
            // TrySetResult accepts an already completed source, and the null check skips it when
            // no one waits, so waiters on _formLoaded resume after both success and failure.
            _formLoaded?.TrySetResult(true);
            SetCurrectFocus();
        }
    }
}
