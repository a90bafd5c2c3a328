/*
 * A dialog that takes a total price for one order detail line, asks the order detail object to
 * derive a unit price and discount from it, shows both, and on confirm writes them back. The
 * constructor starts a background fill of the code, name and quantity labels. Each change to the
 * total-price box starts a delayed background calculation. Both background paths wait for the
 * window handle, then send their label updates to the UI thread with BeginInvoke, checking
 * disposal and their own cancellation token before each step. Data holds the latest result, and
 * the confirm button commits it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Factor.Assistance
{
    public class frmCalculateUnitPrice : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so background work still running sees IsDisposed as true
        /// before the base form is torn down, and so a second Dispose call returns at once.
        /// </summary>
        private bool _isDisposed;

        private CancellationTokenSource _setDataToken;
        /// <summary>
        /// Replaced on every text change; each source also cancels itself after 60 seconds.
        /// </summary>
        private CancellationTokenSource _setPriceToken;

        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcGroupBox grpPublicInfo;
        internal Label Label1;
        internal Label lblCode;
        internal Label lblProductName;
        internal Label label4;
        internal Label lblQuantity;
        private FormCustom.CurrencyTextBox.TextBoxFa txtTotalPrice;
        internal Label label6;
        internal Label label7;
        internal Label lblUnitPrice;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
        internal Label label2;
        internal Label lblDiscount;

        public EntityCache.Business.OrderDetailBusiness OrderDetail { get; private set; }
        public PacketParser.BusinessLayer.Models.Order.OrderCalculateUnitPriceModel Data { get; private set; }
        /// <summary>
        /// Hides the base property so the checks in this class also honour the local flag.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested || OrderDetail == null) return;

                // BeginInvoke needs a window handle, so the loop polls every 100 ms until one
                // exists, giving up if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                 {
                     // Checked again on the UI thread because the form may have closed between
                     // posting and running.
                     if (IsDisposed || token.IsCancellationRequested) return;

                     try
                     {
                         lblCode.Text = OrderDetail.Code;
                         lblProductName.Text = OrderDetail.ProductNameForDisplay;
                         lblQuantity.Text = OrderDetail.QuantityString + " " + OrderDetail.ProductVahed;

                         // Assigning txtTotalPrice.Text can raise TextChanged and so start a price
                         // calculation.
                         lblDiscount.Text = txtTotalPrice.Text = lblUnitPrice.Text = "0";
                     }
                     catch (OperationCanceledException) { }
                     catch (Exception ex)
                     {
                         PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                     }
                 }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        private async Task SetPriceAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested || OrderDetail == null) return;

                // The token is passed along so a newer keystroke or the 60-second timeout can stop
                // the calculation.
                var result = await OrderDetail.CalculateUnitPriceAsync(txtTotalPrice.Value, token).ConfigureAwait(false);

                if (IsDisposed || token.IsCancellationRequested) return;
                // A result from a cancelled or superseded request is dropped here rather than
                // stored in Data.
                Data = result;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        // A null Data shows 0; any "." in the formatted text is shown as "/".
                        lblUnitPrice.Text = PacketParser.Utilities.NpToString(Data?.UnitPrice ?? 0M, "N0").Replace(".", "/");
                        lblDiscount.Text = PacketParser.Utilities.NpToString(Data?.Discount ?? 0M, "N0").Replace(".", "/");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// The flag is set first, then the load token is cancelled and released before the
        /// components and the base form are disposed; any exception is logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public frmCalculateUnitPrice(string contextGuid, EntityCache.Business.OrderDetailBusiness orderDetail) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                OrderDetail = orderDetail;

                _setDataToken = new CancellationTokenSource(60000);
                // The token is copied to a local so the task does not read the field, which
                // Dispose sets to null.
                var token = _setDataToken.Token;
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private void frmCalculateUnitPrice_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed guard makes any later Dispose
            // call a no-op.
            Dispose(true);
        }

        private void frmCalculateUnitPrice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        /// <summary>
        /// Does nothing until a calculation has stored Data; the price and then the discount are
        /// awaited in order, and the dialog closes with OK only if both succeed, otherwise the
        /// error is logged and the form stays open.
        /// </summary>
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Data == null || OrderDetail == null) return;
                await OrderDetail.SetPriceAsync(system, Data.UnitPrice);
                await OrderDetail.SetDiscountAsync(system, Data.Discount);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        /// <summary>
        /// Delays each recalculation: the previous source is cancelled, and after a 100 ms wait
        /// this call proceeds only if no newer change cancelled its token. Typing "1", "2", "5"
        /// within 100 ms of each other calculates only for 125.
        /// </summary>
        private async void txtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _setPriceToken?.Cancel();

                _setPriceToken = new CancellationTokenSource(60000);
                var token = _setPriceToken.Token;

                await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested) return;

                Task.Run(() => SetPriceAsync(token));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Builds the layout and wires TextChanged, both button clicks, FormClosed and KeyDown to
        /// the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            grpPublicInfo = new FormCustom.UC.UcGroupBox();
            Label1 = new Label();
            lblCode = new Label();
            lblProductName = new Label();
            label4 = new Label();
            lblQuantity = new Label();
            txtTotalPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            label6 = new Label();
            label7 = new Label();
            lblUnitPrice = new Label();
            btnSabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            label2 = new Label();
            lblDiscount = new Label();
            SuspendLayout();
            // 
            // grpPublicInfo
            // 
            grpPublicInfo.BackColor = Color.Transparent;
            grpPublicInfo.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            grpPublicInfo.Dock = DockStyle.Fill;
            grpPublicInfo.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            grpPublicInfo.HeadHeight = 30;
            grpPublicInfo.IsShowHeader = false;
            grpPublicInfo.Location = new Point(0, 0);
            grpPublicInfo.Margin = new Padding(4, 5, 4, 5);
            grpPublicInfo.Name = "grpPublicInfo";
            grpPublicInfo.RightToLeft = RightToLeft.Yes;
            grpPublicInfo.Size = new Size(408, 365);
            grpPublicInfo.TabIndex = 11;
            grpPublicInfo.Title = "";
            // 
            // Label1
            // 
            Label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            Label1.AutoSize = true;
            Label1.BackColor = Color.FromArgb(249, 250, 255);
            Label1.ForeColor = Color.FromArgb(98, 116, 125);
            Label1.Location = new Point(337, 20);
            Label1.Name = "Label1";
            Label1.Size = new Size(53, 20);
            Label1.TabIndex = 1;
            Label1.Text = "[کد کالا]:";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCode
            // 
            lblCode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblCode.BackColor = Color.FromArgb(249, 250, 255);
            lblCode.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblCode.ForeColor = Color.FromArgb(98, 116, 125);
            lblCode.Location = new Point(12, 13);
            lblCode.Name = "lblCode";
            lblCode.Size = new Size(304, 33);
            lblCode.TabIndex = 2;
            lblCode.Text = "---";
            lblCode.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblProductName
            // 
            lblProductName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblProductName.BackColor = Color.FromArgb(249, 250, 255);
            lblProductName.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblProductName.ForeColor = Color.FromArgb(98, 116, 125);
            lblProductName.Location = new Point(12, 46);
            lblProductName.Name = "lblProductName";
            lblProductName.Size = new Size(378, 33);
            lblProductName.TabIndex = 3;
            lblProductName.Text = "---";
            lblProductName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            label4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label4.AutoSize = true;
            label4.BackColor = Color.FromArgb(249, 250, 255);
            label4.ForeColor = Color.FromArgb(98, 116, 125);
            label4.Location = new Point(341, 89);
            label4.Name = "label4";
            label4.Size = new Size(49, 20);
            label4.TabIndex = 4;
            label4.Text = "[تعداد]:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblQuantity
            // 
            lblQuantity.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblQuantity.BackColor = Color.FromArgb(249, 250, 255);
            lblQuantity.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblQuantity.ForeColor = Color.FromArgb(98, 116, 125);
            lblQuantity.Location = new Point(12, 82);
            lblQuantity.Name = "lblQuantity";
            lblQuantity.Size = new Size(304, 33);
            lblQuantity.TabIndex = 5;
            lblQuantity.Text = "---";
            lblQuantity.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtTotalPrice
            // 
            txtTotalPrice.AllowEmpty = true;
            txtTotalPrice.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            txtTotalPrice.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            txtTotalPrice.BackColorTextBoxWhenLostFocus = Color.White;
            txtTotalPrice.BackcolorTooltip = Color.Red;
            txtTotalPrice.CausesValidation = false;
            txtTotalPrice.CurrencyFormat = "";
            txtTotalPrice.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            txtTotalPrice.ForeColor = Color.FromArgb(98, 116, 125);
            txtTotalPrice.ForeColorTooltip = Color.Black;
            txtTotalPrice.GetColoresFromSettingDLL = false;
            txtTotalPrice.HandleKeydown = true;
            txtTotalPrice.Location = new Point(28, 125);
            txtTotalPrice.Margin = new Padding(3, 5, 3, 5);
            txtTotalPrice.MaxLength = 19;
            txtTotalPrice.Name = "txtTotalPrice";
            txtTotalPrice.SendShiftTabAfterDown = true;
            txtTotalPrice.SendShiftTabAfterEnter = true;
            txtTotalPrice.SendTabAfterEnter = true;
            txtTotalPrice.SendTabAfterUP = true;
            txtTotalPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both_Prefix_And_Postfix;
            txtTotalPrice.ShowToolTipText = true;
            txtTotalPrice.Size = new Size(288, 32);
            txtTotalPrice.TabIndex = 0;
            txtTotalPrice.Text = "0";
            txtTotalPrice.TextAlign = HorizontalAlignment.Center;
            txtTotalPrice.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            txtTotalPrice.ToolTipPostFix = "";
            txtTotalPrice.TootTipDelay = 2000;
            txtTotalPrice.Value = new decimal(new int[] { 0, 0, 0, 0 });
            txtTotalPrice.TextChanged += txtTotalPrice_TextChanged;
            // 
            // label6
            // 
            label6.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label6.AutoSize = true;
            label6.BackColor = Color.FromArgb(249, 250, 255);
            label6.ForeColor = Color.FromArgb(98, 116, 125);
            label6.Location = new Point(322, 131);
            label6.Name = "label6";
            label6.Size = new Size(68, 20);
            label6.TabIndex = 6;
            label6.Text = "[قیمت کل]:";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            label7.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label7.AutoSize = true;
            label7.BackColor = Color.FromArgb(249, 250, 255);
            label7.ForeColor = Color.FromArgb(98, 116, 125);
            label7.Location = new Point(320, 169);
            label7.Name = "label7";
            label7.Size = new Size(70, 20);
            label7.TabIndex = 7;
            label7.Text = "[بهای واحد]:";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUnitPrice
            // 
            lblUnitPrice.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblUnitPrice.BackColor = Color.FromArgb(249, 250, 255);
            lblUnitPrice.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblUnitPrice.ForeColor = Color.FromArgb(98, 116, 125);
            lblUnitPrice.Location = new Point(12, 162);
            lblUnitPrice.Name = "lblUnitPrice";
            lblUnitPrice.Size = new Size(304, 33);
            lblUnitPrice.TabIndex = 8;
            lblUnitPrice.Text = "---";
            lblUnitPrice.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnSabt
            // 
            btnSabt.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            btnSabt.BackColor = Color.FromArgb(249, 250, 255);
            btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Four_Corners_Rounded;
            btnSabt.Cursor = Cursors.Hand;
            btnSabt.DisplayText = "[تایید](F5)";
            btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.Id = 0;
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new Point(12, 292);
            btnSabt.Margin = new Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = RightToLeft.Yes;
            btnSabt.Size = new Size(374, 30);
            btnSabt.TabIndex = 9;
            btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Type = FormCustom.UC.EnButtonType.Action_Button_Blue_Color;
            btnSabt.OnClick += btnSabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            btn_cancel.BackColor = Color.FromArgb(249, 250, 255);
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Four_Corners_Rounded;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف](Esc)";
            btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.Id = 0;
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new Point(12, 327);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new Size(374, 30);
            btn_cancel.TabIndex = 10;
            btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Type = FormCustom.UC.EnButtonType.Generic_Button_Black_Color;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // label2
            // 
            label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label2.AutoSize = true;
            label2.BackColor = Color.FromArgb(249, 250, 255);
            label2.ForeColor = Color.FromArgb(98, 116, 125);
            label2.Location = new Point(336, 206);
            label2.Name = "label2";
            label2.Size = new Size(54, 20);
            label2.TabIndex = 7;
            label2.Text = "[تخفیف]:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDiscount
            // 
            lblDiscount.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblDiscount.BackColor = Color.FromArgb(249, 250, 255);
            lblDiscount.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            lblDiscount.ForeColor = Color.FromArgb(98, 116, 125);
            lblDiscount.Location = new Point(12, 199);
            lblDiscount.Name = "lblDiscount";
            lblDiscount.Size = new Size(304, 33);
            lblDiscount.TabIndex = 8;
            lblDiscount.Text = "---";
            lblDiscount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // frmCalculateUnitPrice
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(408, 365);
            Controls.Add(btnSabt);
            Controls.Add(btn_cancel);
            Controls.Add(txtTotalPrice);
            Controls.Add(lblProductName);
            Controls.Add(lblDiscount);
            Controls.Add(lblUnitPrice);
            Controls.Add(lblQuantity);
            Controls.Add(lblCode);
            Controls.Add(label2);
            Controls.Add(label6);
            Controls.Add(label7);
            Controls.Add(label4);
            Controls.Add(Label1);
            Controls.Add(grpPublicInfo);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCalculateUnitPrice";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[محاسبه بهای واحد]";
            FormClosed += frmCalculateUnitPrice_FormClosed;
            KeyDown += frmCalculateUnitPrice_KeyDown;
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
