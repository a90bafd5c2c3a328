/*
 * Shows a borderless dialog that hosts a product detail control for one order line, sized and
 * positioned by the caller. Load initializes the control with the line's product and quantity,
 * then subscribes to its increase and decrease events. Increase adds one unit through a clsKiosk
 * instance at the product's Sell1 price, with its discount and tax percent. Decrease lowers the
 * line's quantity by one and disposes the line once it reaches zero. Dispose detaches both
 * handlers and runs its body once.
 */
using System;
using System.Windows.Forms;
using AccountingUi.Kiosk.DarkMode.Classes;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    public partial class frmKioskProductDialog : FormCustom.AccountingBaseForm
    {

        /// <summary>
        /// Guards Dispose so the unsubscribe and base disposal run once, since both the close label
        /// and FormClosed call Dispose(true).
        /// </summary>
        private bool _isDisposed;
        public OrderDetailBusiness OrderDetail { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Detaching here stops the control's events from reaching this form after
                // disposal.
                ucProductDetail.OnIncreaseProduct -= UcProductDetail_OnIncreaseProduct;
                ucProductDetail.OnDecreaseProduct -= UcProductDetail_OnDecreaseProduct;
                if (disposing)
                    components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

      
      
        /// <summary>
        /// Width and top are set after InitializeComponent, so they override the designer size;
        /// with no border, a width of 900 replaces the designer's 1235.
        /// </summary>
        public frmKioskProductDialog(string contextGuid, OrderDetailBusiness _det, int width,int top) 
            :base(contextGuid)
        {

            InitializeComponent();
            OrderDetail = _det;
            Width = width;
            Top = top;
        }


         
        private async System.Threading.Tasks.Task UcProductDetail_OnDecreaseProduct(Guid prdGuid)
        {
                          try
                      {

                          if (OrderDetail == null)
                              return;
                          // For example, quantity 1 becomes 0 here, and the check below then
                          // disposes the line.
                          await OrderDetail.SetQuantityAsync(system, OrderDetail.Quantity - 1);
                          if (OrderDetail.Quantity == 0)
                              OrderDetail?.Dispose();
                         
                      }
                      catch (Exception exc)
                      {
                          Log.Error(exc, "");
                      }
        }


        private async System.Threading.Tasks.Task UcProductDetail_OnIncreaseProduct(Guid prdGuid)
        {
            // An empty guid throws before the try block, so it reaches whoever raised the event
            // instead of the log.
            if (prdGuid == Guid.Empty)
                throw new ArgumentNullException(nameof(prdGuid));
            try
            {
                // clsKiosk is built on the line's master order, so the added unit goes into the
                // same order.
                var cls = new clsKiosk(ContextGuid, this, OrderDetail.MasterOrder);
                var product = await ProductBusiness.GetAsync(ContextGuid, prdGuid,default,  "");
                var sett = await LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid, default, false);
                var mPercent = await cls.GetMaliatPercentAsync(product.Guid);
                // Products with Sell1 of zero or less are not added by this handler.
                if (product.Sell1 > 0)
                {
                    var parms = new AccountingUi.Sell_.Classes.InvoiceOrderAddParameters
                    {
                        ProductGuid = prdGuid,
                        UnitPrice = product.Sell1,
                        Quantity = 1,
                        DiscountPercent = product.DiscountPercent,
                        TaxPercent = mPercent,
                    };
                    await cls.AddDetAsync( parms);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        private async void frmKioskProductDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Handlers are attached only after InitAsync completes; if it throws, they are
                // never attached and the buttons do nothing for this form.
                await ucProductDetail.InitAsync(ContextGuid, OrderDetail.ProductGuid, OrderDetail.Quantity);
                ucProductDetail.OnIncreaseProduct += UcProductDetail_OnIncreaseProduct;
                ucProductDetail.OnDecreaseProduct += UcProductDetail_OnDecreaseProduct;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        private void frmKioskProductDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            
                Dispose(true);
            
           

        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            try
            {
                // A line left at zero or below is disposed before the dialog closes.
                if ( OrderDetail.Quantity <= 0 )
                    OrderDetail.Dispose(true);

                Close();
                Dispose(true);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
    }
}
