/*
 * Shows a dialog for resetting a product's eight sale-price levels after a new purchase price, and
 * saves them. The constructor stores the product id and new purchase price, then starts
 * SetDataAsync in the background. SetDataAsync reads the previous purchase price from the kardex,
 * loads the product and starts the eight row controls and the percent calculation. Both loaders
 * wait for the window handle and then post their label and field updates to the UI thread with
 * BeginInvoke. F6 or F7 applies the percent in the edit box to every row, using either the new
 * purchase price or each row's own price as the base. F5 copies the row prices into Product and
 * saves it, closing with OK only when the save reports no error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Setting.Key;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.UC;
using PacketParser.BusinessLayer;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using Task = System.Threading.Tasks.Task;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.factor
{
    /// <summary>
    /// A modal price editor built on AccountingBaseForm, which supplies ContextGuid, the key
    /// handling and the system value used by the save.
    /// </summary>
    public class frmChangeSellPrice : AccountingBaseForm
    {
        private bool _isDisposed;
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal Label lblNewBuy;
        internal Label lblOldBuy;
        internal Label label2;
        internal Label label1;
        private UcButtons btnSell;
        private UcButtons btnBuy;
        private UcButtons btn_cancel;
        private UcButtons btnOk;
        /// <summary>
        /// Filled by CalculateThelloranceAsync but left editable, so the F6 and F7 handlers use
        /// whatever the user has typed over the computed value.
        /// </summary>
        internal TextBox txtThellorancePercent;
        internal TextBox txtKasrRyal;
        internal Label label3;
        private PictureBox picThellorance;
        private FlowLayoutPanel pnlContent;
        /// <summary>
        /// The eight rows are one per sale level: InitAsync gives each row its level number,
        /// SetPercent recomputes it, and its SellPrice is copied to Sell1..Sell8 on save.
        /// </summary>
        private UC.UcChangeOrderSell ucOrderSell1;
        private UC.UcChangeOrderSell ucOrderSell2;
        private UC.UcChangeOrderSell ucOrderSell3;
        private UC.UcChangeOrderSell ucOrderSell4;
        private UC.UcChangeOrderSell ucOrderSell5;
        private UC.UcChangeOrderSell ucOrderSell6;
        private UC.UcChangeOrderSell ucOrderSell7;
        private UC.UcChangeOrderSell ucOrderSell8;

        public Guid ProductGuid { get; private set; }

        /// <summary>
        /// The purchase price passed in by the caller, compared with the kardex price to get the
        /// percent and shown in lblNewBuy.
        /// </summary>
        public decimal NewBuyPrice { get; private set; }

        /// <summary>
        /// Stays null until SetDataAsync has finished loading it; the save handler depends on it
        /// being set.
        /// </summary>
        public ProductBusiness Product { get; private set; }

        /// <summary>
        /// Only ever set to true, and only when NewBuyPrice is below the previous purchase price;
        /// it stays false for equal prices, missing history and increases.
        /// </summary>
        public bool IsNavigatePrice { get; private set; }

        /// <summary>
        /// _isDisposed is set before base.Dispose runs, so the background loops see the form as
        /// disposed as soon as disposal starts.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Loads everything the dialog shows, then writes both price labels in one posted UI
        /// update; it runs on a pool thread throughout.
        /// </summary>
        private async Task SetDataAsync()
        {
            try
            {
                // The source cancels itself after 60,000 ms; the token is used only as a deadline
                // checked by the loops and delegates here, not passed to any call.
                var token = new CancellationTokenSource(60000).Token;

                // The only source of the previous price is the kardex row that GetLastAsync
                // returns for this product's purchase factors.
                var kardex = await KardexBusiness.GetLastAsync(ContextGuid, prdGuid: ProductGuid,
                    docType: Document.PurchaseFactor);

                // When no purchase-factor kardex row exists, the previous price is taken as 0,
                // which CalculateThelloranceAsync treats as a 100% increase.
                var unitPrice = kardex?.UnitPrice ?? 0;
                // Because the row tasks below are created after this await, each one receives the
                // loaded Product rather than null.
                Product = await ProductBusiness.GetAsync(ContextGuid, ProductGuid);


                // Runs on a pool thread and marshals to the UI itself; it does not wait for the
                // product load or the row init tasks below.
                _ = Task.Run(async () => await CalculateThelloranceAsync(unitPrice));

                // Each row gets the loaded product and its level number 1..8; these tasks are not
                // awaited, so a row may still be loading when the user presses a button.
                _ = Task.Run(() => ucOrderSell1.InitAsync(ContextGuid, Product, 1));
                _ = Task.Run(() => ucOrderSell2.InitAsync(ContextGuid, Product, 2));
                _ = Task.Run(() => ucOrderSell3.InitAsync(ContextGuid, Product, 3));
                _ = Task.Run(() => ucOrderSell4.InitAsync(ContextGuid, Product, 4));
                _ = Task.Run(() => ucOrderSell5.InitAsync(ContextGuid, Product, 5));
                _ = Task.Run(() => ucOrderSell6.InitAsync(ContextGuid, Product, 6));
                _ = Task.Run(() => ucOrderSell7.InitAsync(ContextGuid, Product, 7));
                _ = Task.Run(() => ucOrderSell8.InitAsync(ContextGuid, Product, 8));

                // The constructor starts this method before the window exists, and BeginInvoke
                // needs a handle, so it polls every 100 ms until the handle is created, the form
                // is disposed, or the 60-second token expires.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // Checked once more because the handle may already exist, in which case the loop
                // body never ran.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke posts the update and returns without waiting, so this method
                // finishes before the labels change.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The form can close between posting and running the delegate, so disposal
                        // and timeout are checked again on the UI thread.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // N0 shows a whole number with group separators, so 80000.6 appears as
                        // 80,001 under a culture that uses commas.
                        lblOldBuy.Text = unitPrice.ToString("N0");
                        lblNewBuy.Text = NewBuyPrice.ToString("N0");
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The newPrice parameter actually receives the previous purchase price from the kardex and
        /// is compared with NewBuyPrice, the new one.
        /// </summary>
        private async Task CalculateThelloranceAsync(decimal newPrice)
        {
            // Declared outside the try so the posted delegate below captures the same deadline
            // that the polling loop checks.
            CancellationToken token;
            try
            {
                // Same 60-second limit and handle wait as SetDataAsync, because this also starts
                // before the form is shown.
                token = new CancellationTokenSource(60000).Token;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    try
                    {
                        // The arrow is shown by default and hidden only in the equal-price case.
                        picThellorance.Visible = true;
                        // With no earlier purchase price (zero, or no kardex row), a percentage
                        // can't be computed, so the change is shown as 100 and upward.
                        if (newPrice <= 0)
                        {
                            txtThellorancePercent.Text = "100";
                            picThellorance.Image = Properties.Resources.UpArrow;
                        }
                        else if (newPrice == NewBuyPrice)
                        {
                            // Equal prices leave IsNavigatePrice false and show no arrow.
                            txtThellorancePercent.Text = "0";
                            picThellorance.Visible = false;
                        }
                        else
                        {
                            // Positive when the new purchase price is higher than the previous
                            // one, which selects the up arrow below.
                            var thelloranceValue = NewBuyPrice - newPrice;
                            // Percent change is relative to the previous purchase price. Example:
                            // previous 80,000, new 100,000 gives 20,000 / 80,000 * 100 = 25.0;
                            // previous 100,000, new 80,000 also gives 20.0, and the sign is
                            // carried by IsNavigatePrice and the arrow, not by the text.
                            var w = Math.Abs(thelloranceValue) / newPrice * 100;
                            // Rounding keeps one decimal: previous 30,000 and new 40,000 give
                            // 10,000 / 30,000 * 100 = 33.33..., shown as 33.3. Math.Round uses
                            // banker's rounding here by default, and ToString follows the current
                            // culture's decimal separator.
                            var round = Math.Round(w, 1);
                            if (thelloranceValue > 0)
                            {
                                txtThellorancePercent.Text = round.ToString();
                                picThellorance.Image = Properties.Resources.UpArrow;
                            }
                            else
                            {
                                // A price drop is remembered here so the F6/F7 handlers pass it to
                                // every row's SetPercent; the percent text itself is always
                                // non-negative.
                                IsNavigatePrice = true;
                                txtThellorancePercent.Text = round.ToString();
                                picThellorance.Image = Properties.Resources.DownArrow;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Safe to call more than once; any exception during disposal is logged rather than thrown
        /// back to the closing code.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose runs from FormClosed and again from the normal close path; the flag
                // makes the second call a no-op and backs the IsDisposed property read by the
                // background loops.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (disposing)
                {
                    // components is not assigned in InitializeComponent, so the null-conditional
                    // call is what lets this line run without throwing.
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// contextGuid goes to the base form; buyPrice becomes NewBuyPrice and is never changed
        /// afterwards.
        /// </summary>
        public frmChangeSellPrice(string contextGuid, Guid prdGuid, decimal buyPrice)
            : base(contextGuid)
        {
            try
            {
                // The controls must exist before the background load starts, because SetDataAsync
                // and the row tasks use them.
                InitializeComponent();

                ProductGuid = prdGuid;
                NewBuyPrice = buyPrice;

                // Loading runs in the background so the constructor returns at once; errors there
                // are only logged, leaving the labels blank.
                _ = Task.Run(SetDataAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// KeyPreview is enabled in InitializeComponent, so the form sees keys before the focused
        /// control; as an async void handler it must catch its own errors.
        /// </summary>
        private async void frmChangeSellPrice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        // Each shortcut goes through the matching button's PerformClick, so
                        // keyboard and mouse share one handler per action.
                        btnOk.PerformClick();
                        break;
                    case Keys.F6:
                        btnBuy.PerformClick();
                        break;
                    case Keys.F7:
                        btnSell.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    default:
                        // Any key other than the four shortcuts goes to the shared key handling
                        // for this context.
                        var keyManagement = new KeyManagment(ContextGuid, this);
                        await keyManagement.PressAsync(e);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Closing the form disposes it at once, which also stops the background loops through
        /// IsDisposed.
        /// </summary>
        private void frmChangeSellPrice_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The result is set before Close so the caller reads Cancel from ShowDialog.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Writes all eight row prices into the loaded product and saves it, choosing between
        /// closing and showing an error from the outcome.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            // Disabling the button stops a second save from starting while the first is awaited;
            // the finally block always turns it back on.
            btnOk.Enabled = false;
            try
            {
                // Product is set by SetDataAsync; if that load failed or is not finished, this
                // throws, and the error is reported through the result below instead of closing
                // the form.
                Product.Sell1 = ucOrderSell1.SellPrice;
                Product.Sell2 = ucOrderSell2.SellPrice;
                Product.Sell3 = ucOrderSell3.SellPrice;
                Product.Sell4 = ucOrderSell4.SellPrice;
                Product.Sell5 = ucOrderSell5.SellPrice;
                Product.Sell6 = ucOrderSell6.SellPrice;
                Product.Sell7 = ucOrderSell7.SellPrice;
                Product.Sell8 = ucOrderSell8.SellPrice;
                // Marks the record as changed so the save sends it as a replacement.
                Product.ServerStatus = ServerStatusForClient.Replaced;

                // A new CancellationToken is never cancelled, so the save has no time limit from
                // this side.
                var infoSave = await Product.SaveAsync(true, 0, new CancellationToken(), system);
                // Save results and caught exceptions both go into res, and its HasError alone
                // decides how the finally block ends.
                res.AddReturnedValue(infoSave);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                btnOk.Enabled = true;
                // The dialog closes with OK only on a save with no error; otherwise it stays open
                // with the error shown so the user can retry.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Recomputes all eight rows from the typed percent and the rounding amount, using the new
        /// purchase price as the base.
        /// </summary>
        private void btnBuy_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The percent field is editable, so the user's value is read here; zero, negative
                // or unparsable input leaves every row as it was.
                var percent = txtThellorancePercent.Text.ParseToDecimal(0, 3);
                if (percent <= 0)
                {
                    return;
                }
                // The rial-rounding amount is parsed with no decimals; an empty field parses as 0.
                var kasr = txtKasrRyal.Text.ParseToDecimal(0, 0);
                // Passing the new purchase price makes each row apply the percent to the new cost.
                ucOrderSell1.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell2.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell3.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell4.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell5.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell6.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell7.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
                ucOrderSell8.SetPercent(percent, kasr, IsNavigatePrice, NewBuyPrice);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Follows the same parsing and early return as the F6 handler; only the base passed to
        /// SetPercent differs.
        /// </summary>
        private void btnSell_OnClick(object sender, EventArgs e)
        {
            try
            {
                var percent = txtThellorancePercent.Text.ParseToDecimal(0, 3);
                if (percent <= 0)
                {
                    return;
                }
                var kasr = txtKasrRyal.Text.ParseToDecimal(0, 0);
                // Passing 0 as the base makes each row apply the percent to its own current sale
                // price, unlike the F6 handler.
                ucOrderSell1.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell2.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell3.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell4.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell5.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell6.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell7.SetPercent(percent, kasr, IsNavigatePrice, 0);
                ucOrderSell8.SetPercent(percent, kasr, IsNavigatePrice, 0);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Builds the fixed layout: a top panel with the old and new price labels, the percent and
        /// rounding fields and the two apply buttons, and below it an auto-scrolling flow panel
        /// holding the eight rows. The rows are 76 pixels tall in a 342-pixel panel, so only some
        /// are visible at once and the rest scroll. FormClosed and KeyDown are wired here, and
        /// KeyPreview is turned on for the shortcuts.
        /// </summary>
        private void InitializeComponent()
        {
            panelEx3 = new DevComponents.DotNetBar.PanelEx();
            picThellorance = new PictureBox();
            txtKasrRyal = new TextBox();
            txtThellorancePercent = new TextBox();
            lblNewBuy = new Label();
            btnSell = new UcButtons();
            lblOldBuy = new Label();
            btnBuy = new UcButtons();
            label3 = new Label();
            label2 = new Label();
            label1 = new Label();
            btn_cancel = new UcButtons();
            btnOk = new UcButtons();
            pnlContent = new FlowLayoutPanel();
            ucOrderSell1 = new UC.UcChangeOrderSell();
            ucOrderSell2 = new UC.UcChangeOrderSell();
            ucOrderSell3 = new UC.UcChangeOrderSell();
            ucOrderSell4 = new UC.UcChangeOrderSell();
            ucOrderSell5 = new UC.UcChangeOrderSell();
            ucOrderSell6 = new UC.UcChangeOrderSell();
            ucOrderSell7 = new UC.UcChangeOrderSell();
            ucOrderSell8 = new UC.UcChangeOrderSell();
            panelEx3.SuspendLayout();
            ((ISupportInitialize)picThellorance).BeginInit();
            pnlContent.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx3
            // 
            panelEx3.CanvasColor = Color.Transparent;
            panelEx3.Controls.Add(picThellorance);
            panelEx3.Controls.Add(txtKasrRyal);
            panelEx3.Controls.Add(txtThellorancePercent);
            panelEx3.Controls.Add(lblNewBuy);
            panelEx3.Controls.Add(btnSell);
            panelEx3.Controls.Add(lblOldBuy);
            panelEx3.Controls.Add(btnBuy);
            panelEx3.Controls.Add(label3);
            panelEx3.Controls.Add(label2);
            panelEx3.Controls.Add(label1);
            panelEx3.DisabledBackColor = Color.Empty;
            panelEx3.Location = new Point(2, 2);
            panelEx3.Margin = new Padding(4, 5, 4, 5);
            panelEx3.Name = "panelEx3";
            panelEx3.Size = new Size(773, 71);
            panelEx3.Style.BackColor1.Color = Color.White;
            panelEx3.Style.BackColor2.Color = Color.White;
            panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            panelEx3.Style.BorderWidth = 2;
            panelEx3.Style.CornerDiameter = 10;
            panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            panelEx3.TabIndex = 14;
            // 
            // picThellorance
            // 
            picThellorance.Location = new Point(208, 4);
            picThellorance.Name = "picThellorance";
            picThellorance.Size = new Size(30, 30);
            picThellorance.SizeMode = PictureBoxSizeMode.Zoom;
            picThellorance.TabIndex = 24;
            picThellorance.TabStop = false;
            // 
            // txtKasrRyal
            // 
            txtKasrRyal.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            txtKasrRyal.Location = new Point(11, 4);
            txtKasrRyal.Margin = new Padding(3, 5, 3, 5);
            txtKasrRyal.MaxLength = 15;
            txtKasrRyal.Name = "txtKasrRyal";
            txtKasrRyal.Size = new Size(118, 42);
            txtKasrRyal.TabIndex = 21;
            // 
            // txtThellorancePercent
            // 
            txtThellorancePercent.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            txtThellorancePercent.Location = new Point(242, 4);
            txtThellorancePercent.Margin = new Padding(3, 5, 3, 5);
            txtThellorancePercent.MaxLength = 15;
            txtThellorancePercent.Name = "txtThellorancePercent";
            txtThellorancePercent.Size = new Size(69, 42);
            txtThellorancePercent.TabIndex = 21;
            txtThellorancePercent.TextAlign = HorizontalAlignment.Center;
            // 
            // lblNewBuy
            // 
            lblNewBuy.BackColor = Color.Transparent;
            lblNewBuy.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            lblNewBuy.ImeMode = ImeMode.NoControl;
            lblNewBuy.Location = new Point(317, 4);
            lblNewBuy.Name = "lblNewBuy";
            lblNewBuy.Size = new Size(162, 31);
            lblNewBuy.TabIndex = 51;
            lblNewBuy.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnSell
            // 
            btnSell.BackColor = Color.Transparent;
            btnSell.CornerType = EnButtonCornerType.Rounded;
            btnSell.Cursor = Cursors.Hand;
            btnSell.DisplayText = "[بروز رسانی قیمت بر اساس درصد روی فی فروش (F7)]";
            btnSell.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSell.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSell.IsShowMoreDetails = false;
            btnSell.Location = new Point(11, 35);
            btnSell.Margin = new Padding(4, 5, 4, 5);
            btnSell.Name = "btnSell";
            btnSell.RightToLeft = RightToLeft.Yes;
            btnSell.Size = new Size(366, 28);
            btnSell.TabIndex = 18;
            btnSell.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSell.Type = EnButtonType.Ok;
            btnSell.OnClick += new UcButtons.OnClickEventHandler(btnSell_OnClick);
            // 
            // lblOldBuy
            // 
            lblOldBuy.BackColor = Color.Transparent;
            lblOldBuy.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            lblOldBuy.ImeMode = ImeMode.NoControl;
            lblOldBuy.Location = new Point(548, 3);
            lblOldBuy.Name = "lblOldBuy";
            lblOldBuy.Size = new Size(152, 28);
            lblOldBuy.TabIndex = 51;
            lblOldBuy.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnBuy
            // 
            btnBuy.BackColor = Color.Transparent;
            btnBuy.CornerType = EnButtonCornerType.Rounded;
            btnBuy.Cursor = Cursors.Hand;
            btnBuy.DisplayText = "[بروزرسانی قیمت بر اساس درصد روی خرید جدید (F6)]";
            btnBuy.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnBuy.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnBuy.IsShowMoreDetails = false;
            btnBuy.Location = new Point(404, 35);
            btnBuy.Margin = new Padding(4, 5, 4, 5);
            btnBuy.Name = "btnBuy";
            btnBuy.RightToLeft = RightToLeft.Yes;
            btnBuy.Size = new Size(357, 29);
            btnBuy.TabIndex = 19;
            btnBuy.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnBuy.Type = EnButtonType.Ok;
            btnBuy.OnClick += new UcButtons.OnClickEventHandler(btnBuy_OnClick);
            // 
            // label3
            // 
            label3.BackColor = Color.Transparent;
            label3.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            label3.ImeMode = ImeMode.NoControl;
            label3.Location = new Point(135, 10);
            label3.Name = "label3";
            label3.Size = new Size(69, 25);
            label3.TabIndex = 51;
            label3.Text = "[کسر ریال:]";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new Point(470, 8);
            label2.Name = "label2";
            label2.Size = new Size(84, 25);
            label2.TabIndex = 51;
            label2.Text = "[خرید جدید:]";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            label1.BackColor = Color.Transparent;
            label1.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(693, 9);
            label1.Name = "label1";
            label1.Size = new Size(71, 23);
            label1.TabIndex = 51;
            label1.Text = "[خرید قبلی:]";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = Color.Transparent;
            btn_cancel.CornerType = EnButtonCornerType.Rounded;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف (Esc)]";
            btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new Point(13, 424);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new Size(202, 30);
            btn_cancel.TabIndex = 20;
            btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Type = EnButtonType.Cancel;
            btn_cancel.OnClick += new UcButtons.OnClickEventHandler(btn_cancel_OnClick);
            // 
            // btnOk
            // 
            btnOk.BackColor = Color.Transparent;
            btnOk.CornerType = EnButtonCornerType.Rounded;
            btnOk.Cursor = Cursors.Hand;
            btnOk.DisplayText = "[اعمال قیمت ها (F5)]";
            btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new Point(522, 425);
            btnOk.Margin = new Padding(4, 5, 4, 5);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = RightToLeft.Yes;
            btnOk.Size = new Size(241, 29);
            btnOk.TabIndex = 19;
            btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Type = EnButtonType.Ok;
            btnOk.OnClick += new UcButtons.OnClickEventHandler(btnOk_OnClick);
            // 
            // pnlContent
            // 
            pnlContent.AutoScroll = true;
            pnlContent.Controls.Add(ucOrderSell1);
            pnlContent.Controls.Add(ucOrderSell2);
            pnlContent.Controls.Add(ucOrderSell3);
            pnlContent.Controls.Add(ucOrderSell4);
            pnlContent.Controls.Add(ucOrderSell5);
            pnlContent.Controls.Add(ucOrderSell6);
            pnlContent.Controls.Add(ucOrderSell7);
            pnlContent.Controls.Add(ucOrderSell8);
            pnlContent.Location = new Point(2, 75);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new Size(773, 342);
            pnlContent.TabIndex = 24;
            // 
            // ucOrderSell1
            // 
            ucOrderSell1.BackColor = Color.Black;
            ucOrderSell1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell1.Location = new Point(4, 5);
            ucOrderSell1.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell1.Name = "ucOrderSell1";
            ucOrderSell1.RightToLeft = RightToLeft.Yes;
            ucOrderSell1.Size = new Size(740, 76);
            ucOrderSell1.TabIndex = 0;
            // 
            // ucOrderSell2
            // 
            ucOrderSell2.BackColor = Color.Black;
            ucOrderSell2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell2.Location = new Point(4, 91);
            ucOrderSell2.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell2.Name = "ucOrderSell2";
            ucOrderSell2.RightToLeft = RightToLeft.Yes;
            ucOrderSell2.Size = new Size(740, 76);
            ucOrderSell2.TabIndex = 0;
            // 
            // ucOrderSell3
            // 
            ucOrderSell3.BackColor = Color.Black;
            ucOrderSell3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell3.Location = new Point(4, 177);
            ucOrderSell3.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell3.Name = "ucOrderSell3";
            ucOrderSell3.RightToLeft = RightToLeft.Yes;
            ucOrderSell3.Size = new Size(740, 76);
            ucOrderSell3.TabIndex = 1;
            // 
            // ucOrderSell4
            // 
            ucOrderSell4.BackColor = Color.Black;
            ucOrderSell4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell4.Location = new Point(4, 263);
            ucOrderSell4.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell4.Name = "ucOrderSell4";
            ucOrderSell4.RightToLeft = RightToLeft.Yes;
            ucOrderSell4.Size = new Size(740, 76);
            ucOrderSell4.TabIndex = 2;
            // 
            // ucOrderSell5
            // 
            ucOrderSell5.BackColor = Color.Black;
            ucOrderSell5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell5.Location = new Point(4, 349);
            ucOrderSell5.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell5.Name = "ucOrderSell5";
            ucOrderSell5.RightToLeft = RightToLeft.Yes;
            ucOrderSell5.Size = new Size(740, 76);
            ucOrderSell5.TabIndex = 3;
            // 
            // ucOrderSell6
            // 
            ucOrderSell6.BackColor = Color.Black;
            ucOrderSell6.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell6.Location = new Point(4, 435);
            ucOrderSell6.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell6.Name = "ucOrderSell6";
            ucOrderSell6.RightToLeft = RightToLeft.Yes;
            ucOrderSell6.Size = new Size(740, 76);
            ucOrderSell6.TabIndex = 4;
            // 
            // ucOrderSell7
            // 
            ucOrderSell7.BackColor = Color.Black;
            ucOrderSell7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell7.Location = new Point(4, 521);
            ucOrderSell7.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell7.Name = "ucOrderSell7";
            ucOrderSell7.RightToLeft = RightToLeft.Yes;
            ucOrderSell7.Size = new Size(740, 76);
            ucOrderSell7.TabIndex = 5;
            // 
            // ucOrderSell8
            // 
            ucOrderSell8.BackColor = Color.Black;
            ucOrderSell8.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderSell8.Location = new Point(4, 607);
            ucOrderSell8.Margin = new Padding(4, 5, 4, 5);
            ucOrderSell8.Name = "ucOrderSell8";
            ucOrderSell8.RightToLeft = RightToLeft.Yes;
            ucOrderSell8.Size = new Size(740, 76);
            ucOrderSell8.TabIndex = 6;
            // 
            // frmChangeSellPrice
            // 
            AutoScaleDimensions = new SizeF(12F, 30F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(778, 458);
            Controls.Add(pnlContent);
            Controls.Add(btn_cancel);
            Controls.Add(panelEx3);
            Controls.Add(btnOk);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChangeSellPrice";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[تغییر فی فروش کالا]";
            FormClosed += new FormClosedEventHandler(frmChangeSellPrice_FormClosed);
            KeyDown += new KeyEventHandler(frmChangeSellPrice_KeyDown);
            panelEx3.ResumeLayout(false);
            panelEx3.PerformLayout();
            ((ISupportInitialize)picThellorance).EndInit();
            pnlContent.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
