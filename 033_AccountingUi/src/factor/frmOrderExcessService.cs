/*
 * Shows a small dialog that adds an extra service line to an order. The constructor starts
 * SetDataAsync on a background thread. That method loads the default service product from local
 * settings and the order's introduction method, waits for the window handle, then posts the values
 * to the controls with BeginInvoke. The user may pick another service product or introduction
 * method. Confirming (button or F5) writes the people count and a new detail line into Order and
 * closes with OK; cancel (button or Esc) closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Products.Product;
using EntityCache.Business;
using EntityCache.Business.Global;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser.Entities;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.factor
{
    public class frmOrderExcessService : FormCustom.AccountingBaseForm
    {
        #region Controls

        private IContainer components;
        internal Label LBLI3;
        internal TextBox TXTPRDName;
        internal TextBox TXTPRDCode;
        private UcButtons btnSearchProduct;
        internal TextBoxFa TXTPrice;
        internal Label label3;
        internal Label LBLID2;
        internal NumericUpDown txtCount;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        private UcGroupBox ucGroupBox1;
        private UcGroupBox ucGroupBox3;
        internal Label label5;
        internal TextBox txtIntroductionMethod;
        private UcButtons btnSearchIntroductionMethod;

        #endregion

        #region Properties

        /// <summary>
        /// Order being edited. Confirm changes its MetaData and adds a detail, and picking an
        /// introduction method sets its IntroductionMethodGuid. Both handlers use it without a null
        /// check, so a null order ends in a logged exception.
        /// </summary>
        public OrderBusiness Order { get; private set; }

        /// <summary>
        /// Passed unchanged to the product picker.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Starts as the product set in local settings and is replaced by the picker; Guid.Empty
        /// means confirm adds nothing to the order.
        /// </summary>
        public Guid ProductGuid { get; private set; }

        #endregion

        #region _ctor

        /// <summary>
        /// Set at the start of Dispose so the background loader and any queued UI callback stop
        /// touching controls.
        /// </summary>
        private bool _isDisposed;

        public bool IsDisposed => _isDisposed || base.IsDisposed ;


        private async Task SetDataAsync()
        {
            try
            {
                // A 60-second limit that bounds the wait for the window handle and the
                // introduction-method lookup; the settings and product loads do not use it.
                var token = new CancellationTokenSource(60000).Token;

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                ProductGuid = setting.Factors.ExcessServiceProductGuid;

                var prd = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, system);

                IntroductionMethodBusiness introductionMethod=null;
                // Looks up only when the order carries a non-empty introduction method guid;
                // otherwise the text box is set to "".
                if ((Order?.IntroductionMethodGuid ?? Guid.Empty) != Guid.Empty)
                {
                    introductionMethod = await IntroductionMethodBusiness.GetAsync(ContextGuid,Order.IntroductionMethodGuid.Value, token);
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up once the form is disposed or 60 seconds pass.
                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (IsHandleCreated == false)
                    {
                        await Task.Delay(100);
                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                        break;

                    // Marshals the control updates onto the UI thread and posts them exactly once.
                    // The inner re-check covers the form being disposed after posting but before
                    // the callback runs.
                    BeginInvoke(new Action(() =>
                                {
                                    if (IsDisposed || token.IsCancellationRequested)
                                        return;

                                    try
                                    {
                                        TXTPRDCode.Text = prd?.IdProduct ?? "";
                                        TXTPRDName.Text = prd?.Name ?? "";
                                        // If the product is not found, the price shows 0 and name
                                        // and code are empty.
                                        TXTPrice.Value = prd?.Sell1 ?? 0;
                                        txtIntroductionMethod.Text = introductionMethod?.Name ?? "";
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Error(e, "");
                                    }
                                }
                            )
                    );
                    break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated Dispose calls a no-op.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public frmOrderExcessService(string contextGuid, OrderBusiness _order, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Order = _order;
                Access = _menu;

                 // Not awaited, so the constructor returns at once; SetDataAsync catches and logs
                 // its own exceptions.
                 Task.Run(SetDataAsync);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region Events

        private async void btnSearchProduct_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Picker limited to service-type products.
                var frm = new FrmProductMain(ContextGuid, EnProductType.Service, Access);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Only name and code are refreshed; the price box keeps whatever it held.
                    ProductGuid = frm.SelectedGuid;
                    var prd = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, system);

                    TXTPRDName.Text = prd?.Name ?? "";
                    TXTPRDCode.Text = prd?.IdProduct ?? "";
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                // With no product chosen, neither the people count nor a detail is written, but
                // the dialog still closes with OK.
                if (ProductGuid != Guid.Empty)
                {
                    Order.MetaData ??= new PacketParser.Entities.MetaData.OrderMetaData();
                    // Truncates the decimal to int; the designer sets txtCount's minimum and
                    // starting value to 1.
                    Order.MetaData.PeopleCount = (int)txtCount.Value;

                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    // Creates the detail, then sets its product, quantity and finally the price
                    // from TXTPrice, in that order.
                    var det = await Order.AddDetAsync(system, true, setting.Sells.AddOriginalPriceToOrder);
                    await det.SetProductGuidAsync(system, ProductGuid, setting.Sells.AddOriginalPriceToOrder);

                    // Example: count 3. With the static-price setting on, quantity is 1 at the
                    // entered price; with it off, quantity is 3.
                    if (setting.Factors.ExcessServiceStaticPrice)
                        await det.SetQuantityAsync(system, 1);
                    else
                        await det.SetQuantityAsync(system, txtCount.Value);
                    await det.SetPriceAsync(system, TXTPrice.Value);
                }

                // Reached only when every step above succeeded; an exception is logged and leaves
                // the form open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmOrderExcessService_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keyboard shortcuts that reuse the button handlers.
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnSearchIntroductionMethod_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FormCustom.IntroductionMethod.frmIntroductionMethod(ContextGuid, APPSettings.Font, APPSettings.RegularFont);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // If nothing is selected this sets the guid to null, and the text box keeps
                    // its previous name.
                    Order.IntroductionMethodGuid = frm.Current?.Guid;
                    if ((Order?.IntroductionMethodGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        // Called without the timeout token, unlike the lookup in SetDataAsync.
                        var introductionMethod = await IntroductionMethodBusiness.GetAsync(ContextGuid,Order.IntroductionMethodGuid.Value);
                        txtIntroductionMethod.Text = introductionMethod?.Name ?? "";
                    }
                }

                frm = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Builds and lays out the controls and wires each button's OnClick and the form's KeyDown
        /// to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmOrderExcessService));
            LBLID2 = new Label();
            LBLI3 = new Label();
            TXTPrice = new TextBoxFa();
            TXTPRDName = new TextBox();
            txtCount = new NumericUpDown();
            TXTPRDCode = new TextBox();
            label3 = new Label();
            btnSearchProduct = new UcButtons();
            btnSabt = new UcButtons();
            btn_cancel = new UcButtons();
            ucGroupBox1 = new UcGroupBox();
            ucGroupBox3 = new UcGroupBox();
            label5 = new Label();
            txtIntroductionMethod = new TextBox();
            btnSearchIntroductionMethod = new UcButtons();
            ((ISupportInitialize)txtCount).BeginInit();
            SuspendLayout();
            // 
            // LBLID2
            // 
            LBLID2.AutoSize = true;
            LBLID2.BackColor = Color.FromArgb(249, 250, 255);
            LBLID2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            LBLID2.ForeColor = Color.FromArgb(98, 116, 125);
            LBLID2.Location = new Point(284, 40);
            LBLID2.Name = "LBLID2";
            LBLID2.Size = new Size(81, 20);
            LBLID2.TabIndex = 154;
            LBLID2.Text = "[تعداد نفرات:]";
            LBLID2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLI3
            // 
            LBLI3.AutoSize = true;
            LBLI3.BackColor = Color.FromArgb(249, 250, 255);
            LBLI3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            LBLI3.ForeColor = Color.FromArgb(98, 116, 125);
            LBLI3.Location = new Point(280, 76);
            LBLI3.Name = "LBLI3";
            LBLI3.Size = new Size(82, 20);
            LBLI3.TabIndex = 145;
            LBLI3.Text = "[خدمات مازاد:]";
            LBLI3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTPrice
            // 
            TXTPrice.AllowEmpty = true;
            TXTPrice.BackColorTextBoxWhenFocus = Color.Yellow;
            TXTPrice.BackColorTextBoxWhenLostFocus = Color.White;
            TXTPrice.BackcolorTooltip = Color.Red;
            TXTPrice.CurrencyFormat = "";
            TXTPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            TXTPrice.ForeColorTooltip = Color.Black;
            TXTPrice.GetColoresFromSettingDLL = true;
            TXTPrice.HandleKeydown = false;
            TXTPrice.Location = new Point(12, 136);
            TXTPrice.Margin = new Padding(3, 4, 3, 4);
            TXTPrice.MaxLength = 19;
            TXTPrice.Name = "TXTPrice";
            TXTPrice.SendShiftTabAfterDown = false;
            TXTPrice.SendShiftTabAfterEnter = false;
            TXTPrice.SendTabAfterEnter = false;
            TXTPrice.SendTabAfterUP = false;
            TXTPrice.ShowHorofi = TextBoxFa.ENShowHorofi.Both;
            TXTPrice.ShowToolTipText = true;
            TXTPrice.Size = new Size(257, 27);
            TXTPrice.TabIndex = 4;
            TXTPrice.Text = "0";
            TXTPrice.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, 178);
            TXTPrice.ToolTipPostFix = "";
            TXTPrice.TootTipDelay = 5000;
            TXTPrice.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // TXTPRDName
            // 
            TXTPRDName.Enabled = false;
            TXTPRDName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            TXTPRDName.Location = new Point(11, 101);
            TXTPRDName.Margin = new Padding(3, 4, 3, 4);
            TXTPRDName.Multiline = true;
            TXTPRDName.Name = "TXTPRDName";
            TXTPRDName.ReadOnly = true;
            TXTPRDName.Size = new Size(258, 26);
            TXTPRDName.TabIndex = 147;
            // 
            // txtCount
            // 
            txtCount.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtCount.ForeColor = Color.Black;
            txtCount.Location = new Point(163, 37);
            txtCount.Margin = new Padding(3, 4, 3, 4);
            txtCount.Maximum = new decimal(new int[] { -1981284353, -1966660860, 0, 0 });
            txtCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            txtCount.Name = "txtCount";
            txtCount.Size = new Size(106, 27);
            txtCount.TabIndex = 2;
            txtCount.TextAlign = HorizontalAlignment.Center;
            txtCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // TXTPRDCode
            // 
            TXTPRDCode.Enabled = false;
            TXTPRDCode.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            TXTPRDCode.Location = new Point(48, 68);
            TXTPRDCode.Margin = new Padding(3, 4, 3, 4);
            TXTPRDCode.Name = "TXTPRDCode";
            TXTPRDCode.ReadOnly = true;
            TXTPRDCode.Size = new Size(221, 27);
            TXTPRDCode.TabIndex = 146;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.FromArgb(249, 250, 255);
            label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            label3.ForeColor = Color.FromArgb(98, 116, 125);
            label3.Location = new Point(289, 141);
            label3.Name = "label3";
            label3.Size = new Size(70, 20);
            label3.TabIndex = 152;
            label3.Text = "[بهای واحد:]";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnSearchProduct
            // 
            btnSearchProduct.BackColor = Color.Transparent;
            btnSearchProduct.CornerType = EnButtonCornerType.Rounded;
            btnSearchProduct.Cursor = Cursors.Hand;
            btnSearchProduct.DisplayText = "...";
            btnSearchProduct.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchProduct.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSearchProduct.IsShowMoreDetails = true;
            btnSearchProduct.Location = new Point(12, 68);
            btnSearchProduct.Margin = new Padding(4, 5, 4, 5);
            btnSearchProduct.Name = "btnSearchProduct";
            btnSearchProduct.RightToLeft = RightToLeft.Yes;
            btnSearchProduct.Size = new Size(29, 26);
            btnSearchProduct.TabIndex = 3;
            btnSearchProduct.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchProduct.Type = EnButtonType.Default;
            btnSearchProduct.OnClick += new UcButtons.OnClickEventHandler(btnSearchProduct_OnClick);
            // 
            // btnSabt
            // 
            btnSabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSabt.BackColor = Color.Transparent;
            btnSabt.CornerType = EnButtonCornerType.None;
            btnSabt.Cursor = Cursors.Hand;
            btnSabt.DisplayText = "[تایید (F5)]";
            btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new Point(13, 255);
            btnSabt.Margin = new Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = RightToLeft.Yes;
            btnSabt.Size = new Size(313, 30);
            btnSabt.TabIndex = 10;
            btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSabt.Type = EnButtonType.Primary;
            btnSabt.OnClick += new UcButtons.OnClickEventHandler(btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = Color.Transparent;
            btn_cancel.CornerType = EnButtonCornerType.None;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف (Esc)]";
            btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new Point(13, 291);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new Size(313, 30);
            btn_cancel.TabIndex = 11;
            btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Type = EnButtonType.Default;
            btn_cancel.OnClick += new UcButtons.OnClickEventHandler(btn_cancel_OnClick);
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = Color.Transparent;
            ucGroupBox1.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 30;
            ucGroupBox1.IsShowHeader = true;
            ucGroupBox1.Location = new Point(4, 4);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new Size(364, 169);
            ucGroupBox1.TabIndex = 7;
            ucGroupBox1.Title = "[خدمات مازاد]";
            // 
            // ucGroupBox3
            // 
            ucGroupBox3.BackColor = Color.Transparent;
            ucGroupBox3.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox3.HeadHeight = 30;
            ucGroupBox3.IsShowHeader = true;
            ucGroupBox3.Location = new Point(4, 176);
            ucGroupBox3.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox3.Name = "ucGroupBox3";
            ucGroupBox3.RightToLeft = RightToLeft.Yes;
            ucGroupBox3.Size = new Size(364, 70);
            ucGroupBox3.TabIndex = 9;
            ucGroupBox3.Title = "[اطلاعات تکمیلی]";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.BackColor = Color.FromArgb(249, 250, 255);
            label5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            label5.ForeColor = Color.FromArgb(98, 116, 125);
            label5.Location = new Point(280, 214);
            label5.Name = "label5";
            label5.Size = new Size(80, 20);
            label5.TabIndex = 161;
            label5.Text = "[نحوه آشنایی:]";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtIntroductionMethod
            // 
            txtIntroductionMethod.Enabled = false;
            txtIntroductionMethod.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtIntroductionMethod.Location = new Point(48, 211);
            txtIntroductionMethod.Margin = new Padding(3, 4, 3, 4);
            txtIntroductionMethod.Name = "txtIntroductionMethod";
            txtIntroductionMethod.ReadOnly = true;
            txtIntroductionMethod.Size = new Size(221, 27);
            txtIntroductionMethod.TabIndex = 5;
            // 
            // btnSearchIntroductionMethod
            // 
            btnSearchIntroductionMethod.BackColor = Color.Transparent;
            btnSearchIntroductionMethod.CornerType = EnButtonCornerType.Rounded;
            btnSearchIntroductionMethod.Cursor = Cursors.Hand;
            btnSearchIntroductionMethod.DisplayText = "...";
            btnSearchIntroductionMethod.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchIntroductionMethod.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSearchIntroductionMethod.IsShowMoreDetails = true;
            btnSearchIntroductionMethod.Location = new Point(12, 211);
            btnSearchIntroductionMethod.Margin = new Padding(4, 5, 4, 5);
            btnSearchIntroductionMethod.Name = "btnSearchIntroductionMethod";
            btnSearchIntroductionMethod.RightToLeft = RightToLeft.Yes;
            btnSearchIntroductionMethod.Size = new Size(29, 26);
            btnSearchIntroductionMethod.TabIndex = 6;
            btnSearchIntroductionMethod.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchIntroductionMethod.Type = EnButtonType.Default;
            btnSearchIntroductionMethod.OnClick += new UcButtons.OnClickEventHandler(btnSearchIntroductionMethod_OnClick);
            // 
            // frmOrderExcessService
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(372, 328);
            Controls.Add(label5);
            Controls.Add(txtIntroductionMethod);
            Controls.Add(btnSearchIntroductionMethod);
            Controls.Add(ucGroupBox3);
            Controls.Add(LBLID2);
            Controls.Add(LBLI3);
            Controls.Add(TXTPrice);
            Controls.Add(TXTPRDName);
            Controls.Add(txtCount);
            Controls.Add(TXTPRDCode);
            Controls.Add(btnSearchProduct);
            Controls.Add(label3);
            Controls.Add(ucGroupBox1);
            Controls.Add(btn_cancel);
            Controls.Add(btnSabt);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmOrderExcessService";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[سایر اطلاعات فاکتور]";
            KeyDown += new KeyEventHandler(frmOrderExcessService_KeyDown);
            ((ISupportInitialize)txtCount).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
