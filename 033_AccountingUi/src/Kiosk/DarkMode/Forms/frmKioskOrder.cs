/*
 * Builds and pays one kiosk order. On load it makes sure an Order exists, ties it to the signed-in
 * customer, lists the configured products as tiles (except for a scale order) and draws the
 * order's lines. Product tiles and line tiles change the shared Order, through clsKiosk or the
 * product dialog, and every change ends by calling ShowLines again. Pay hands the Order's sum and
 * accounts to clsKiosk, and the window closes with OK only when that payment returns OK; Back
 * closes it with Cancel.
 */
using AccountingUi.Kiosk.DarkMode.Classes;
using AccountingUi.Sell_.Classes;
using EntityCache.Business;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Business.Products;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    /// <summary>
    /// The kiosk's order: the products of the group list chosen in the kiosk settings, each adding one to the order
    /// through the kiosk's checkout (clsKiosk), the order's lines, each opening the product dialog to change its
    /// quantity, the sum, and the payment on the card terminal. A scale order comes with its lines as the scale read
    /// them: no products are offered and its lines stay as they are. The customer signed in (Guid.Empty for a guest)
    /// is the order's account.
    /// </summary>
    public partial class frmKioskOrder : AccountingBaseForm
    {
        public Guid CustomerGuid { get; }
        public OrderBusiness Order { get; private set; }
        public bool IsScaleOrder { get; }

        /// <summary>
        /// Only stores its arguments. A null order is allowed here and is replaced in
        /// frmKioskOrder_Load, so Order must not be read before Load has run.
        /// </summary>
        public frmKioskOrder(string contextGuid, Guid cusGuid, OrderBusiness order, bool isScaleOrder) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                CustomerGuid = cusGuid;
                Order = order;
                IsScaleOrder = isScaleOrder;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private static void AddTile(FlowLayoutPanel panel, string text, EventHandler onClick)
        {
            // Tiles are 30 pixels narrower than the panel's client width: on the 275-pixel panels
            // that gives 245.
            var tile = new Button
            {
                Text = text,
                Size = new Size(panel.ClientSize.Width - 30, 56),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.White,
                ForeColor = Color.Black
            };
            tile.Click += onClick;
            panel.Controls.Add(tile);
        }

        /// <summary>The products of the group list; one that cannot be read is logged and the order is still shown.</summary>
        private async Task LoadProductsAsync(Guid groupListGuid)
        {
            try
            {
                var groupList = await PrdGroupSelectedListBusiness.GetAsync(ContextGuid, groupListGuid);
                var productGuids = new List<Guid>();
                // A missing group list, or a group whose relation lookup returns null, adds no
                // products instead of throwing.
                foreach (var group in groupList?.DetList ?? new List<PrdGroupSelectedDetListBusiness>())
                    productGuids.AddRange((await ProductGroupRelationBusiness.GetAllAsync(ContextGuid, null, group.GetGroupGuid()))?.Select(p => p.ProductGuid) ?? Enumerable.Empty<Guid>());
                // Distinct keeps one tile for a product that belongs to several groups of the
                // list.
                foreach (var prdGuid in productGuids.Distinct())
                {
                    var product = await ProductBusiness.GetAsync(ContextGuid, prdGuid);
                    // The foreach variable is new on each pass, so each tile's handler adds its
                    // own product. A product that no longer exists gets no tile.
                    if (product != null)
                        AddTile(pnlProducts, product.Name, async (s, e) => await AddProductAsync(prdGuid));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>One of the product onto the order at its first selling price; a product with no price is not sold.</summary>
        private async Task AddProductAsync(Guid prdGuid)
        {
            try
            {
                // A new clsKiosk is made on each click around the same Order, so all additions
                // land on that one order.
                var kiosk = new clsKiosk(ContextGuid, this, Order);
                var product = await ProductBusiness.GetAsync(ContextGuid, prdGuid);
                var price = await ProductPriceRelationBusiness.GetFirstSellDecimalAsync(ContextGuid, prdGuid);
                // Nothing is added for a product with no first selling price (zero or below), and
                // no message is shown.
                if (product == null || price <= 0)
                    return;
                await kiosk.AddDetAsync(new InvoiceOrderAddParameters
                {
                    ProductGuid = prdGuid,
                    UnitPrice = price,
                    Quantity = 1,
                    DiscountPercent = product.DiscountPercent,
                    TaxPercent = await kiosk.GetMaliatPercentAsync(prdGuid)
                });
                // The line list and sum are redrawn only after the line has been added.
                ShowLines();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ShowLines()
        {
            // All line tiles are rebuilt from Order.ListKala each time, so the panel always
            // mirrors the order, including lines changed in the dialog.
            pnlLines.Controls.Clear();
            foreach (var det in Order.ListKala)
                AddTile(pnlLines, $"{det.ProductName}  ×{PacketParser.Utilities.ToString(det.Quantity, 3)}  {det.RowSum:N0}", (s, e) => EditLine(det));
            // N0 shows the sum with digit grouping and no decimals, so 125000.5 becomes 125,001 in
            // a culture whose separator is a comma.
            lblSum.Text = Order.Sum.ToString("N0");
        }

        private void EditLine(OrderDetailBusiness det)
        {
            // Scale-order lines come from the scale and cannot be edited, so tapping them does
            // nothing.
            if (IsScaleOrder)
                return;
            // The dialog edits det in place. The list is redrawn once the modal dialog closes,
            // whatever its result.
            new frmKioskProductDialog(ContextGuid, det, Width, Top).ShowDialog(this);
            ShowLines();
        }

        private async void frmKioskOrder_Load(object sender, EventArgs e)
        {
            try
            {
                this.BackgroundImage = Properties.Resources.KioskBackGroupdNew;
                // The header load is started without being awaited, so it does not hold up the
                // order. The header control logs its own errors.
                _ = ucCompanyInfo.InitAsync(ContextGuid);
                // Must come before every later step, because they all use Order.
                if (Order == null)
                    Order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid);
                // A guest (Guid.Empty) leaves the order's account as the new order set it.
                if (CustomerGuid != Guid.Empty)
                    await Order.SetTafsilGuid(CustomerGuid, EnSystem.Shop);
                var setting = await LocalSettingBusiness.GetKioskSettingsAsync(ContextGuid);
                lblTitle.Text = setting.MenuTitle;
                // A scale order shows no product tiles, only its own lines.
                if (!IsScaleOrder)
                    await LoadProductsAsync(setting.ProductGroupSelectedGuid);
                ShowLines();
            }
            catch (Exception exception)
            {
                // Any failure above stops the remaining steps, so the title, products or lines may
                // stay empty.
                Log.Error(exception, "");
            }
        }

        private async void lblPay_Click(object sender, EventArgs e)
        {
            try
            {
                // The payment is built from the Order as it stands at the moment of the click: its
                // sum, its user account, its customer account and its Guid.
                var model = new PaymentModel
                {
                    Sum = Order.Sum,
                    CashierGuid = Order.UserAccGuid,
                    TafsilGuid = Order.TafsilGuid,
                    OrderGuid = Order.Guid
                };
                var res = await new clsKiosk(ContextGuid, this, Order).PaymentAsync(model);
                // Any other payment result leaves the window open so the customer can retry or go
                // back.
                if (res.value == DialogResult.OK)
                    DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void lblBack_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal window with Cancel.
            DialogResult = DialogResult.Cancel;
        }
    }
}
