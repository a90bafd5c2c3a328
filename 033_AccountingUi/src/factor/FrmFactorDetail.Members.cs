using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Product;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// The state the invoice line window's pieces share and no piece declares: the line being
    /// edited, its copy as first opened, the price list and the tokens of its background loads.
    /// </summary>
    public partial class FrmFactorDetail
    {
        private OrderDetailBusiness _str;
        private WebOrderDetail _OriginalOrder;
        private EnProductType _productType;
        public IMenuAccess Access { get; private set; }
        private List<ProductPriceRelationModel> _lstPrice;
        private ProductPriceRelationModel _selectedPrice;
        private bool _isShowBahayeVahed, _simpleMode, _formClosed, _isDisposed, InitLocked;

        /// <summary>The last step a load reached, for its error log.</summary>
        private int line;

        /// <summary>Values the load reads once (FillData2UiAsync) and the handlers use afterwards.</summary>
        private bool sayerVisible, picMojodi, enableDiscount, priceEnable;
        private string serialCaption;
        private UserAccBusiness user;

        /// <summary>The form's own token: cancelled when the form closes, so no work outlives it.</summary>
        private readonly CancellationTokenSource _formToken = new CancellationTokenSource();
        private CancellationToken token => _formToken.Token;

        private CancellationTokenSource _fillDataToUiToken, _refreshMojodiToken, _kardexToken, _prdCodeToken,
            _refreshFormToken, TokenRefresh = new CancellationTokenSource();

        /// <summary>The price picked in the price box, or null while a typed price stands.</summary>
        private ProductPriceRelationModel CurrentPrice => PriceBindingSource.Current as ProductPriceRelationModel;

        /// <summary>Shows the sections the options menu has checked.</summary>
        private void Draw()
        {
            PNLDiscount.Visible = CMSShowDiscount.Checked;
            PNLTax.Visible = CMSShowTax.Checked;
            PNLVisitor.Visible = CMSShowBazaryab.Checked;
            PNLVisitor2.Visible = CMSShowBazaryab2.Checked;
            GRPSayer.Visible = ShowSayer.Checked || CMSSayer.Checked;
            PIC.Visible = ShowPic.Checked;
        }

        private void Sections_CheckedChanged(object sender, EventArgs e) => Draw();

        /// <summary>The stock of the line's product in its store, shown by ShowMojoodi.</summary>
        private async Task RefreshMojodiAsync(CancellationToken token)
        {
            try
            {
                if (_str == null || _str.ProductGuid == Guid.Empty || !_str.IsKala) return;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = user ?? await cashier.GetUserAsync(token);
                var relation = await PrdAnbarRelationBusiness.GetAsync(ContextGuid, system, _str.ProductGuid, _str.DepotGuid, token);
                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() => ShowMojoodi(token, access, relation)));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>Writes the line's amounts back into the boxes after the line changed them.</summary>
        private Task RefreshTextBoxesAsync(CancellationToken token)
        {
            if (IsDisposed || token.IsCancellationRequested || !IsHandleCreated) return Task.CompletedTask;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed) return;
                if (!TXTDiscountRiali.Focused) TXTDiscountRiali.Value = _str.Discount;
                if (!TXTDiscountpercent.Focused) TXTDiscountpercent.Text = _str.DiscountPercentString;
                if (!TXTBazaryabRial.Focused) TXTBazaryabRial.Value = _str.VisitorPrice1;
                if (!TXTBazaryabPercent.Focused) TXTBazaryabPercent.Text = _str.VisitorPrice1PercentString;
                TXTB2Rial.Value = _str.VisitorPrice2;
                TXTB3Rial.Value = _str.VisitorPrice3;
                TXTB4Rial.Value = _str.VisitorPrice4;
                TXTMaliatRial.Value = _str.Tax;
                TXTMaliatPercent.Text = _str.TaxPercentString;
                TXTAvarezRial.Value = _str.Avarez;
                TXTAvarezPercent.Text = _str.AvarezPercentString;
                TXTSum.Value = _str.RowSum + _str.Discount;
                TXTPardakht.Value = _str.RowSum;
            }));
            return Task.CompletedTask;
        }

        /// <summary>Reloads the prices and rates of the line's product (RefreshCurrentFormAsync).</summary>
        private async Task RefreshFormAsync(CancellationToken token)
        {
            var product = await _str.GetPrdInfoAsync(system, token);
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
            await RefreshCurrentFormAsync(token, product, setting);
        }

        /// <summary>The product typed in the code box: the line takes it and the window shows it.</summary>
        private async Task SetProductAsync(string code, CancellationToken token)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                await _str.SetCodeAsync(code, system, setting.Sells.AddOriginalPriceToOrder, token);
                if (IsDisposed || token.IsCancellationRequested || _str.ProductGuid == Guid.Empty) return;
                BeginInvoke(new Action(() => TXTName.Text = _str.ProductName));
                await SetLstPriceAsync(await _str.GetAllPricesAsync(system, token));
                await RefreshMojodiAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The product list: the chosen product goes on the line. False when the user picked none,
        /// so the caller returns to the code box.
        /// </summary>
        private async Task<bool> SelectProductOrServiceAsync()
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            using var frm = new FrmProductMain(ContextGuid, _productType, Access, _str.MasterOrder, Guid.Empty, "", txtIdProduct.Text,
                setting.Factors.InsertPRDQT, setting.Factors.ViewPRDForm);
            if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty) return false;
            await _str.SetProductGuidAsync(system, frm.SelectedGuid, setting.Sells.AddOriginalPriceToOrder);
            txtIdProduct.Text = _str.Code;
            TXTName.Text = _str.ProductName;
            await SetLstPriceAsync(await _str.GetAllPricesAsync(system));
            _ = RefreshMojodiAsync(token);
            return true;
        }

        /// <summary>The product's price list goes into the price box.</summary>
        private Task SetLstPriceAsync(IEnumerable<ProductPriceRelationModel> lstPrice)
        {
            _lstPrice = lstPrice?.ToList() ?? new List<ProductPriceRelationModel>();
            if (IsHandleCreated)
                BeginInvoke(new Action(() => PriceBindingSource.DataSource = _lstPrice));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The party's earlier sales of this product (the kardex window); a picked one is referred
        /// to by the line (ShowLinkedSellsAsync).
        /// </summary>
        private async Task SelectFromKardexAsync(bool changeQuantity, CancellationToken token)
        {
            try
            {
                var order = _str?.MasterOrder;
                if (order == null || _str.ProductGuid == Guid.Empty) return;
                var list = await _str.GetKardexLinkedOrdersQueryAsync(token);
                if (IsDisposed || token.IsCancellationRequested) return;
                await (Task)Invoke(new Func<Task>(() => ShowLinkedSellsAsync(list ?? new List<KardexLinkedOrder>(), changeQuantity, token)));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>F11 and the last-transactions link: the party's last sales of this product (SeeLastMoamelat).</summary>
        private Task LinkClickAsync() => SeeLastMoamelat();

        /// <summary>Runs the action on the window's thread and completes when it has run.</summary>
        private Task doWorkRun(Action action, CancellationToken token)
        {
            if (IsDisposed || token.IsCancellationRequested) return Task.CompletedTask;
            if (InvokeRequired) Invoke(action);
            else action();
            return Task.CompletedTask;
        }

        private DialogResult MessageBoxShow(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
            => MessageBox.Show(this, text, caption, buttons, icon, defaultButton);

        /// <summary>The decimal button names the line's decimal unit when it has one.</summary>
        private void RefreshDecimal() => BtnDecimalFactor.Text = string.IsNullOrEmpty(_str?.DecimalName) ? "اعشار" : _str.DecimalName;
    }

    /// <summary>The window a line window was opened from.</summary>
    internal static class FormHandler
    {
        public static Form GetParentForm(Form form) => form.Owner ?? form;
    }
}