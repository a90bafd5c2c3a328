/*
 * Borderless dialog that shows one order line in a product-detail control and turns the control's
 * plus and minus events into changes on that line. Decrease lowers the line's quantity and
 * disposes the line at zero. Increase adds a fresh one-unit line through clsKiosk, priced from the
 * product's first sell price. Handlers are attached only after the control has loaded, and are
 * detached on the first dispose.
 */
using AccountingUi.Kiosk.DarkMode.Classes;
using AccountingUi.Sell_.Classes;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Products;
using FormCustom;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Forms;

public partial class frmKioskProductDialog : AccountingBaseForm
{
    /// <summary>
    /// Set on the first Dispose so later calls return early, since closing can reach Dispose more
    /// than once.
    /// </summary>
    private bool _isDisposed = false;
    public OrderDetailBusiness OrderDetail { get; private set; }
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #region Disposed
    protected override void Dispose(bool disposing)
    {
        try
        {
            // The close label calls Close, whose FormClosed handler disposes, and then calls
            // Dispose again, so this guard makes the second call do nothing.
            if (this._isDisposed)
                return;

            this._isDisposed = true;
            ucProductDetail.OnIncreaseProduct -= UcProductDetail_OnIncreaseProduct;
            ucProductDetail.OnDecreaseProduct -= UcProductDetail_OnDecreaseProduct;


            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion Disposed
    #region Init
    public frmKioskProductDialog(string contextGuid, OrderDetailBusiness _det, int width, int top)
        : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            OrderDetail = _det;
            this.Width = width;
            this.Top = top;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Example: quantity 1 becomes 0, and the order line is then disposed.
    /// </summary>
    private async Task UcProductDetail_OnDecreaseProduct(Guid prdGuid)
    {
        try
        {
            if (OrderDetail == null) return;
            await OrderDetail.SetQuantityAsync(system, OrderDetail.Quantity - 1);
            if (OrderDetail.Quantity == 0)
            {
                OrderDetail?.Dispose();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task UcProductDetail_OnIncreaseProduct(Guid prdGuid)
    {
        // Thrown before the try, so this error reaches the caller instead of being logged.
        if (prdGuid == Guid.Empty)
            throw new ArgumentNullException(nameof(prdGuid));
        try
        {
            clsKiosk clsKiosk = new(ContextGuid, this, OrderDetail.MasterOrder);
            ProductBusiness cellProductCache = await ProductBusiness.GetAsync(ContextGuid, prdGuid);
            var setting = await LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);
            decimal taxPercent = await clsKiosk.GetMaliatPercentAsync(cellProductCache.Guid);
            decimal firstValue = await ProductPriceRelationBusiness.GetFirstSellDecimalAsync(ContextGuid, prdGuid);
            // When no positive first sell price exists, nothing is added and no message is shown.
            if (firstValue > 0)
            {
                var _addChildOrderParameter = new InvoiceOrderAddParameters()
                {
                    ProductGuid = prdGuid,
                    UnitPrice = firstValue,
                    Quantity = 1,
                    DiscountPercent = cellProductCache.DiscountPercent,
                    TaxPercent = taxPercent,
                };

                await clsKiosk.AddDetAsync(_addChildOrderParameter);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void frmKioskProductDialog_Load(object sender, EventArgs e)
    {
        try
        {
            // The control is filled with the line's product and quantity before the handlers are
            // attached.
            await ucProductDetail.InitAsync(ContextGuid, OrderDetail.ProductGuid, OrderDetail.Quantity);
            ucProductDetail.OnIncreaseProduct += UcProductDetail_OnIncreaseProduct;
            ucProductDetail.OnDecreaseProduct += UcProductDetail_OnDecreaseProduct;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion Init

    /// <summary>
    /// Closing by any route disposes the form, including its handler unsubscription.
    /// </summary>
    private void frmKioskProductDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
        this.Dispose(true);
    }

    private void lblClose_Click(object sender, EventArgs e)
    {
        try
        {
            // A line whose quantity has dropped to zero or below is disposed before the dialog
            // closes.
            if (OrderDetail.Quantity <= 0)
                OrderDetail?.Dispose(true);
            this.Close();
            Dispose(true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
