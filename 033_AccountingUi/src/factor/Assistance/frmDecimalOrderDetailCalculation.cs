/*
 * A read-only dialog that lays out how one order detail's total is built up from the detail's own
 * price, fee, profit and tax values and the sum of the order's other rows. The constructor stores
 * the detail and starts SetDataAsync on a thread-pool task. That method reads local settings,
 * filters the rows, waits for a window handle and then posts one UI update. Dispose, reached from
 * FormClosed, sets a flag that the background work checks so it stops touching controls. Escape
 * and the cancel button both close the dialog through the same click handler.
 */
using EntityCache.Business;
using FormCustom;
using FormCustom.UC;
using global::PacketParser;
using global::PacketParser.Entities;
using global::PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Factor.Assistance
{
    public class frmDecimalOrderDetailCalculation : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so that a second call returns at once, and so that the
        /// background task, which reads it from another thread, stops before the controls are gone.
        /// </summary>
        private bool _isDisposed;
        private CancellationTokenSource _setDataToken;

        private System.ComponentModel.IContainer components;
        private TextBox txtTaxPercent;
        private TextBox txtTempProfitPercent;
        private TextBox txtTempFeePercent;
        private TextBox txtTempTotalPrice3;
        private TextBox txtTempTotalPrice2;
        private TextBox txtTempFeePrice2;
        private TextBox txtTempProfitPrice1;
        private TextBox txtTempFeePrice1;
        private TextBox txtTotalPrice;
        private TextBox txtTaxPrice;
        private TextBox txtTempProfitPrice;
        private TextBox txtTempFeePrice;
        private TextBox txtTempTotalPrice1;
        private TextBox txtTempSellPrice;
        private TextBox txtTemptxtWeight;
        internal Label label40;
        internal Label label37;
        internal Label label41;
        internal Label label39;
        internal Label label35;
        internal Label label36;
        internal Label label32;
        internal Label label31;
        internal Label label52;
        internal Label label49;
        internal Label label53;
        internal Label label50;
        internal Label label47;
        internal Label label54;
        internal Label label51;
        internal Label label33;
        internal Label label48;
        internal Label label46;
        internal Label label30;
        internal Label lblTotalPriceDigits;
        internal Label lblTotalPrice;
        internal Label label43;
        internal Label label42;
        internal Label label38;
        internal Label label34;
        internal Label label29;
        private UcGroupBox ucGroupBox5;
        private UcButtons btn_cancel;
        internal Label label3;
        private TextBox txtProductSum;
        internal Label label2;
        internal Label lblProductAndServices;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private GroupBox groupBox5;

        /// <summary>
        /// Assigned only in the constructor, which rejects null, so SetDataAsync can read its
        /// members without null checks.
        /// </summary>
        public OrderDetailBusiness OrderDetail { get; private set; }
        /// <summary>
        /// Combines this form's own flag with the base flag, so the polling loop also stops when
        /// disposal happens outside this Dispose override.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Dispose can run twice, once from FormClosed and once more from the framework; the early
        /// return makes the second call do nothing. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Because of ConfigureAwait(false), everything after the first await runs off the UI
        /// thread, so controls are only touched inside the BeginInvoke callback.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);
                // Drops rows for this detail's own product. For example, rows A (this product), B
                // and F (the configured fee product) reduce to B and F here, and to B alone after
                // the fee filter below. A null detail list leaves detList null.
                var detList = OrderDetail?.DetailList?.Where(q => q.ProductGuid != OrderDetail.ProductGuid).ToList();

                // Filters only when the setting holds a non-empty Guid; otherwise rows of that
                // product stay in the sum.
                if (setting?.Products?.DefaultFeeProductGuid is { } feeProductGuid && feeProductGuid != Guid.Empty)
                {
                    detList = detList?.Where(q => q.ProductGuid != feeProductGuid)?.ToList();
                }

                if (setting?.Products?.DefaultProfitProductGuid is { } profitProductGuid && profitProductGuid != Guid.Empty)
                {
                    detList = detList?.Where(q => q.ProductGuid != profitProductGuid)?.ToList();
                }

                // The constructor starts this task before the form is shown, so it polls every 100
                // ms until the handle exists, because BeginInvoke needs one. The break at the end
                // ends the loop after a single post.
                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100).ConfigureAwait(false);
                        if (IsDisposed || token.IsCancellationRequested)
                            break;

                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                        break;

                    BeginInvoke(new Action(() =>
                    {
                        // Checked again on the UI thread, because the form can close between
                        // posting the callback and running it.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            txtTempFeePercent.Text = OrderDetail.FeePercentString;
                            txtTempProfitPercent.Text = OrderDetail.ProfitPercentString;

                            // The chained assignment writes the same formatted value into the
                            // boxes of three different groups.
                            txtTempTotalPrice3.Text = txtTempTotalPrice2.Text = txtTempTotalPrice1.Text = OrderDetail.GoldPrice.NpToString();
                            txtTempFeePrice.Text = txtTempFeePrice2.Text = txtTempFeePrice1.Text = OrderDetail.TotalFeePrice.NpToString();
                            txtTempSellPrice.Text = OrderDetail.MetaSellPrice.NpToString();
                            txtTemptxtWeight.Text = OrderDetail.DecimalQtString;
                            txtTempProfitPrice.Text = txtTempProfitPrice1.Text = OrderDetail.TotalProfitPrice.NpToString();
                            txtTaxPrice.Text = OrderDetail.TotalTaxPrice.NpToString();

                            // The percent is shown only when the fee and profit tax percents
                            // match. Otherwise the box stays empty.
                            if (OrderDetail.FeeTaxPercentString == OrderDetail.ProfitTaxPercentString)
                            {
                                txtTaxPercent.Text = OrderDetail.ProfitTaxPercentString;
                            }

                            // A null list yields 0. Names are shown comma-joined in parentheses,
                            // for example "( B,C )".
                            txtProductSum.Text = (detList?.Sum(q => q.DecimalRowSum) ?? 0).NpToString();
                            lblProductAndServices.Text = "( " + string.Join(",", detList?.Select(q => q.ProductName)) + " )";

                            // With DecimalTotalPrice 1,000,000 and TotalTaxPrice 90,000, the box
                            // shows 1,090,000.
                            txtTotalPrice.Text = (OrderDetail.DecimalTotalPrice + OrderDetail.TotalTaxPrice).NpToString();
                            // The total is floored before AdadToHoroof, so 1,090,000.75 is passed
                            // as 1,090,000.
                            lblTotalPriceDigits.Text = (Math.Floor(OrderDetail.DecimalTotalPrice + OrderDetail.TotalTaxPrice)).AdadToHoroof();
                        }
                        catch (Exception ex)
                        {
                            ex.StartLog();
                        }
                    }));

                    break;
                }
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// A null detail throws before any control is built. The task gets the default token, so
        /// only disposal stops it. An exception from InitializeComponent is logged and the form is
        /// still returned.
        /// </summary>
        public frmDecimalOrderDetailCalculation(string contextGuid, OrderDetailBusiness det) : base(contextGuid)
        {
            if (det == null)
            {
                throw new ArgumentException();
            }

            try
            {
                InitializeComponent();

                OrderDetail = det;
                _ = Task.Run(() => SetDataAsync());
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }
        private void frmDecimalOrderDetailCalculation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmDecimalOrderDetailCalculation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Routes Escape through the button so that key and click share one closing
                    // path.
                    btn_cancel.PerformClick();
                }
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Set before Close so that a ShowDialog caller receives Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
            }
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDecimalOrderDetailCalculation));
            var textColor = Color.FromArgb(98, 116, 125);
            var panelColor = Color.FromArgb(249, 250, 255);

            txtTaxPercent = new TextBox();
            txtTempProfitPercent = new TextBox();
            txtTempFeePercent = new TextBox();
            txtTempTotalPrice3 = new TextBox();
            txtTempTotalPrice2 = new TextBox();
            txtTempFeePrice2 = new TextBox();
            txtTempProfitPrice1 = new TextBox();
            txtTempFeePrice1 = new TextBox();
            txtTotalPrice = new TextBox();
            txtTaxPrice = new TextBox();
            txtTempProfitPrice = new TextBox();
            txtTempFeePrice = new TextBox();
            txtTempTotalPrice1 = new TextBox();
            txtTempSellPrice = new TextBox();
            txtTemptxtWeight = new TextBox();
            label40 = new Label();
            label37 = new Label();
            label41 = new Label();
            label39 = new Label();
            label35 = new Label();
            label36 = new Label();
            label32 = new Label();
            label31 = new Label();
            label52 = new Label();
            label49 = new Label();
            label53 = new Label();
            label50 = new Label();
            label47 = new Label();
            label54 = new Label();
            label51 = new Label();
            label33 = new Label();
            label48 = new Label();
            label46 = new Label();
            label30 = new Label();
            lblTotalPriceDigits = new Label();
            lblTotalPrice = new Label();
            label43 = new Label();
            label42 = new Label();
            label38 = new Label();
            label34 = new Label();
            label29 = new Label();
            ucGroupBox5 = new UcGroupBox();
            btn_cancel = new UcButtons();
            label3 = new Label();
            txtProductSum = new TextBox();
            label2 = new Label();
            lblProductAndServices = new Label();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            groupBox3 = new GroupBox();
            groupBox4 = new GroupBox();
            groupBox5 = new GroupBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox5.SuspendLayout();
            SuspendLayout();

            // txtTaxPercent
            txtTaxPercent.CausesValidation = false;
            txtTaxPercent.ForeColor = textColor;
            txtTaxPercent.Location = new Point(250, 34);
            txtTaxPercent.Margin = new Padding(3, 5, 3, 5);
            txtTaxPercent.Name = "txtTaxPercent";
            txtTaxPercent.ReadOnly = true;
            txtTaxPercent.Size = new Size(59, 27);
            txtTaxPercent.TabIndex = 64;
            txtTaxPercent.TextAlign = HorizontalAlignment.Center;

            // txtTempProfitPercent
            txtTempProfitPercent.CausesValidation = false;
            txtTempProfitPercent.ForeColor = textColor;
            txtTempProfitPercent.Location = new Point(250, 34);
            txtTempProfitPercent.Margin = new Padding(3, 5, 3, 5);
            txtTempProfitPercent.Name = "txtTempProfitPercent";
            txtTempProfitPercent.ReadOnly = true;
            txtTempProfitPercent.Size = new Size(59, 27);
            txtTempProfitPercent.TabIndex = 76;
            txtTempProfitPercent.TextAlign = HorizontalAlignment.Center;

            // txtTempFeePercent
            txtTempFeePercent.CausesValidation = false;
            txtTempFeePercent.ForeColor = textColor;
            txtTempFeePercent.Location = new Point(150, 37);
            txtTempFeePercent.Margin = new Padding(3, 5, 3, 5);
            txtTempFeePercent.Name = "txtTempFeePercent";
            txtTempFeePercent.ReadOnly = true;
            txtTempFeePercent.Size = new Size(77, 27);
            txtTempFeePercent.TabIndex = 85;
            txtTempFeePercent.TextAlign = HorizontalAlignment.Center;

            // txtTempTotalPrice3
            txtTempTotalPrice3.CausesValidation = false;
            txtTempTotalPrice3.ForeColor = textColor;
            txtTempTotalPrice3.Location = new Point(5, 34);
            txtTempTotalPrice3.Margin = new Padding(3, 5, 3, 5);
            txtTempTotalPrice3.Name = "txtTempTotalPrice3";
            txtTempTotalPrice3.ReadOnly = true;
            txtTempTotalPrice3.Size = new Size(117, 27);
            txtTempTotalPrice3.TabIndex = 72;
            txtTempTotalPrice3.TextAlign = HorizontalAlignment.Center;

            // txtTempTotalPrice2
            txtTempTotalPrice2.CausesValidation = false;
            txtTempTotalPrice2.ForeColor = textColor;
            txtTempTotalPrice2.Location = new Point(5, 37);
            txtTempTotalPrice2.Margin = new Padding(3, 5, 3, 5);
            txtTempTotalPrice2.Name = "txtTempTotalPrice2";
            txtTempTotalPrice2.ReadOnly = true;
            txtTempTotalPrice2.Size = new Size(117, 27);
            txtTempTotalPrice2.TabIndex = 83;
            txtTempTotalPrice2.TextAlign = HorizontalAlignment.Center;

            // txtTempFeePrice2
            txtTempFeePrice2.CausesValidation = false;
            txtTempFeePrice2.ForeColor = textColor;
            txtTempFeePrice2.Location = new Point(5, 34);
            txtTempFeePrice2.Margin = new Padding(3, 5, 3, 5);
            txtTempFeePrice2.Name = "txtTempFeePrice2";
            txtTempFeePrice2.ReadOnly = true;
            txtTempFeePrice2.Size = new Size(117, 27);
            txtTempFeePrice2.TabIndex = 60;
            txtTempFeePrice2.TextAlign = HorizontalAlignment.Center;

            // txtTempProfitPrice1
            txtTempProfitPrice1.CausesValidation = false;
            txtTempProfitPrice1.ForeColor = textColor;
            txtTempProfitPrice1.Location = new Point(150, 34);
            txtTempProfitPrice1.Margin = new Padding(3, 5, 3, 5);
            txtTempProfitPrice1.Name = "txtTempProfitPrice1";
            txtTempProfitPrice1.ReadOnly = true;
            txtTempProfitPrice1.Size = new Size(77, 27);
            txtTempProfitPrice1.TabIndex = 62;
            txtTempProfitPrice1.TextAlign = HorizontalAlignment.Center;

            // txtTempFeePrice1
            txtTempFeePrice1.CausesValidation = false;
            txtTempFeePrice1.ForeColor = textColor;
            txtTempFeePrice1.Location = new Point(150, 34);
            txtTempFeePrice1.Margin = new Padding(3, 5, 3, 5);
            txtTempFeePrice1.Name = "txtTempFeePrice1";
            txtTempFeePrice1.ReadOnly = true;
            txtTempFeePrice1.Size = new Size(77, 27);
            txtTempFeePrice1.TabIndex = 74;
            txtTempFeePrice1.TextAlign = HorizontalAlignment.Center;

            // txtTotalPrice
            txtTotalPrice.CausesValidation = false;
            txtTotalPrice.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtTotalPrice.ForeColor = Color.Red;
            txtTotalPrice.Location = new Point(34, 367);
            txtTotalPrice.Margin = new Padding(3, 5, 3, 5);
            txtTotalPrice.Name = "txtTotalPrice";
            txtTotalPrice.ReadOnly = true;
            txtTotalPrice.Size = new Size(339, 36);
            txtTotalPrice.TabIndex = 67;
            txtTotalPrice.Text = "0";
            txtTotalPrice.TextAlign = HorizontalAlignment.Center;

            // txtTaxPrice
            txtTaxPrice.CausesValidation = false;
            txtTaxPrice.ForeColor = textColor;
            txtTaxPrice.Location = new Point(328, 34);
            txtTaxPrice.Margin = new Padding(3, 5, 3, 5);
            txtTaxPrice.Name = "txtTaxPrice";
            txtTaxPrice.ReadOnly = true;
            txtTaxPrice.Size = new Size(117, 27);
            txtTaxPrice.TabIndex = 66;
            txtTaxPrice.TextAlign = HorizontalAlignment.Center;

            // txtTempProfitPrice
            txtTempProfitPrice.CausesValidation = false;
            txtTempProfitPrice.ForeColor = textColor;
            txtTempProfitPrice.Location = new Point(328, 34);
            txtTempProfitPrice.Margin = new Padding(3, 5, 3, 5);
            txtTempProfitPrice.Name = "txtTempProfitPrice";
            txtTempProfitPrice.ReadOnly = true;
            txtTempProfitPrice.Size = new Size(117, 27);
            txtTempProfitPrice.TabIndex = 78;
            txtTempProfitPrice.TextAlign = HorizontalAlignment.Center;

            // txtTempFeePrice
            txtTempFeePrice.CausesValidation = false;
            txtTempFeePrice.ForeColor = textColor;
            txtTempFeePrice.Location = new Point(328, 37);
            txtTempFeePrice.Margin = new Padding(3, 5, 3, 5);
            txtTempFeePrice.Name = "txtTempFeePrice";
            txtTempFeePrice.ReadOnly = true;
            txtTempFeePrice.Size = new Size(117, 27);
            txtTempFeePrice.TabIndex = 87;
            txtTempFeePrice.TextAlign = HorizontalAlignment.Center;

            // txtTempTotalPrice1
            txtTempTotalPrice1.CausesValidation = false;
            txtTempTotalPrice1.ForeColor = textColor;
            txtTempTotalPrice1.Location = new Point(328, 35);
            txtTempTotalPrice1.Margin = new Padding(3, 5, 3, 5);
            txtTempTotalPrice1.Name = "txtTempTotalPrice1";
            txtTempTotalPrice1.ReadOnly = true;
            txtTempTotalPrice1.Size = new Size(117, 27);
            txtTempTotalPrice1.TabIndex = 95;
            txtTempTotalPrice1.TextAlign = HorizontalAlignment.Center;

            // txtTempSellPrice
            txtTempSellPrice.CausesValidation = false;
            txtTempSellPrice.ForeColor = textColor;
            txtTempSellPrice.Location = new Point(5, 35);
            txtTempSellPrice.Margin = new Padding(3, 5, 3, 5);
            txtTempSellPrice.Name = "txtTempSellPrice";
            txtTempSellPrice.ReadOnly = true;
            txtTempSellPrice.Size = new Size(117, 27);
            txtTempSellPrice.TabIndex = 93;
            txtTempSellPrice.TextAlign = HorizontalAlignment.Center;

            // txtTemptxtWeight
            txtTemptxtWeight.CausesValidation = false;
            txtTemptxtWeight.ForeColor = textColor;
            txtTemptxtWeight.Location = new Point(149, 35);
            txtTemptxtWeight.Margin = new Padding(3, 5, 3, 5);
            txtTemptxtWeight.Name = "txtTemptxtWeight";
            txtTemptxtWeight.ReadOnly = true;
            txtTemptxtWeight.Size = new Size(79, 27);
            txtTemptxtWeight.TabIndex = 91;
            txtTemptxtWeight.TextAlign = HorizontalAlignment.Center;

            // label40
            label40.AutoSize = true;
            label40.BackColor = panelColor;
            label40.ForeColor = textColor;
            label40.ImeMode = ImeMode.NoControl;
            label40.Location = new Point(25, 12);
            label40.Name = "label40";
            label40.RightToLeft = RightToLeft.Yes;
            label40.Size = new Size(79, 20);
            label40.TabIndex = 71;
            label40.Text = "[اجرت ساخت]";
            label40.TextAlign = ContentAlignment.MiddleRight;

            // label37
            label37.AutoSize = true;
            label37.BackColor = panelColor;
            label37.ForeColor = textColor;
            label37.ImeMode = ImeMode.NoControl;
            label37.Location = new Point(147, 12);
            label37.Name = "label37";
            label37.RightToLeft = RightToLeft.Yes;
            label37.Size = new Size(79, 20);
            label37.TabIndex = 81;
            label37.Text = "[اجرت ساخت]";
            label37.TextAlign = ContentAlignment.MiddleRight;

            // label41
            label41.AutoSize = true;
            label41.BackColor = panelColor;
            label41.ForeColor = textColor;
            label41.ImeMode = ImeMode.NoControl;
            label41.Location = new Point(140, 12);
            label41.Name = "label41";
            label41.RightToLeft = RightToLeft.Yes;
            label41.Size = new Size(87, 20);
            label41.TabIndex = 70;
            label41.Text = "[سود تکفروشی]";
            label41.TextAlign = ContentAlignment.MiddleRight;

            // label39
            label39.AutoSize = true;
            label39.BackColor = panelColor;
            label39.ForeColor = textColor;
            label39.ImeMode = ImeMode.NoControl;
            label39.Location = new Point(356, 12);
            label39.Name = "label39";
            label39.RightToLeft = RightToLeft.Yes;
            label39.Size = new Size(87, 20);
            label39.TabIndex = 79;
            label39.Text = "[سود تکفروشی]";
            label39.TextAlign = ContentAlignment.MiddleRight;

            // label35
            label35.AutoSize = true;
            label35.BackColor = panelColor;
            label35.ForeColor = textColor;
            label35.ImeMode = ImeMode.NoControl;
            label35.Location = new Point(364, 15);
            label35.Name = "label35";
            label35.RightToLeft = RightToLeft.Yes;
            label35.Size = new Size(79, 20);
            label35.TabIndex = 88;
            label35.Text = "[اجرت ساخت]";
            label35.TextAlign = ContentAlignment.MiddleRight;

            // label36
            label36.AutoSize = true;
            label36.BackColor = panelColor;
            label36.ForeColor = textColor;
            label36.ImeMode = ImeMode.NoControl;
            label36.Location = new Point(24, 12);
            label36.Name = "label36";
            label36.RightToLeft = RightToLeft.Yes;
            label36.Size = new Size(83, 20);
            label36.TabIndex = 82;
            label36.Text = "[مبلغ طلای خام]";
            label36.TextAlign = ContentAlignment.MiddleRight;

            // label32
            label32.AutoSize = true;
            label32.BackColor = panelColor;
            label32.ForeColor = textColor;
            label32.ImeMode = ImeMode.NoControl;
            label32.Location = new Point(23, 15);
            label32.Name = "label32";
            label32.RightToLeft = RightToLeft.Yes;
            label32.Size = new Size(83, 20);
            label32.TabIndex = 90;
            label32.Text = "[مبلغ طلای خام]";
            label32.TextAlign = ContentAlignment.MiddleRight;

            // label31
            label31.AutoSize = true;
            label31.BackColor = panelColor;
            label31.ForeColor = textColor;
            label31.ImeMode = ImeMode.NoControl;
            label31.Location = new Point(362, 13);
            label31.Name = "label31";
            label31.RightToLeft = RightToLeft.Yes;
            label31.Size = new Size(83, 20);
            label31.TabIndex = 96;
            label31.Text = "[مبلغ طلای خام]";
            label31.TextAlign = ContentAlignment.MiddleRight;

            // label52
            label52.AutoSize = true;
            label52.BackColor = panelColor;
            label52.ForeColor = textColor;
            label52.ImeMode = ImeMode.NoControl;
            label52.Location = new Point(123, 37);
            label52.Name = "label52";
            label52.RightToLeft = RightToLeft.Yes;
            label52.Size = new Size(17, 20);
            label52.TabIndex = 61;
            label52.Text = "+";
            label52.TextAlign = ContentAlignment.MiddleRight;

            // label49
            label49.AutoSize = true;
            label49.BackColor = panelColor;
            label49.ForeColor = textColor;
            label49.ImeMode = ImeMode.NoControl;
            label49.Location = new Point(126, 37);
            label49.Name = "label49";
            label49.RightToLeft = RightToLeft.Yes;
            label49.Size = new Size(17, 20);
            label49.TabIndex = 73;
            label49.Text = "+";
            label49.TextAlign = ContentAlignment.MiddleRight;

            // label53
            label53.AutoSize = true;
            label53.BackColor = panelColor;
            label53.ForeColor = textColor;
            label53.ImeMode = ImeMode.NoControl;
            label53.Location = new Point(229, 37);
            label53.Name = "label53";
            label53.RightToLeft = RightToLeft.Yes;
            label53.Size = new Size(17, 20);
            label53.TabIndex = 63;
            label53.Text = "×";
            label53.TextAlign = ContentAlignment.MiddleRight;

            // label50
            label50.AutoSize = true;
            label50.BackColor = panelColor;
            label50.ForeColor = textColor;
            label50.ImeMode = ImeMode.NoControl;
            label50.Location = new Point(232, 37);
            label50.Name = "label50";
            label50.RightToLeft = RightToLeft.Yes;
            label50.Size = new Size(17, 20);
            label50.TabIndex = 75;
            label50.Text = "×";
            label50.TextAlign = ContentAlignment.MiddleRight;

            // label47
            label47.AutoSize = true;
            label47.BackColor = panelColor;
            label47.ForeColor = textColor;
            label47.ImeMode = ImeMode.NoControl;
            label47.Location = new Point(126, 40);
            label47.Name = "label47";
            label47.RightToLeft = RightToLeft.Yes;
            label47.Size = new Size(17, 20);
            label47.TabIndex = 84;
            label47.Text = "×";
            label47.TextAlign = ContentAlignment.MiddleRight;

            // label54
            label54.AutoSize = true;
            label54.BackColor = panelColor;
            label54.ForeColor = textColor;
            label54.ImeMode = ImeMode.NoControl;
            label54.Location = new Point(309, 37);
            label54.Name = "label54";
            label54.RightToLeft = RightToLeft.Yes;
            label54.Size = new Size(17, 20);
            label54.TabIndex = 65;
            label54.Text = "=";
            label54.TextAlign = ContentAlignment.MiddleRight;

            // label51
            label51.AutoSize = true;
            label51.BackColor = panelColor;
            label51.ForeColor = textColor;
            label51.ImeMode = ImeMode.NoControl;
            label51.Location = new Point(312, 37);
            label51.Name = "label51";
            label51.RightToLeft = RightToLeft.Yes;
            label51.Size = new Size(17, 20);
            label51.TabIndex = 77;
            label51.Text = "=";
            label51.TextAlign = ContentAlignment.MiddleRight;

            // label33
            label33.AutoSize = true;
            label33.BackColor = panelColor;
            label33.ForeColor = textColor;
            label33.ImeMode = ImeMode.NoControl;
            label33.Location = new Point(273, 40);
            label33.Name = "label33";
            label33.RightToLeft = RightToLeft.Yes;
            label33.Size = new Size(17, 20);
            label33.TabIndex = 86;
            label33.Text = "=";
            label33.TextAlign = ContentAlignment.MiddleRight;

            // label48
            label48.AutoSize = true;
            label48.BackColor = panelColor;
            label48.ForeColor = textColor;
            label48.ImeMode = ImeMode.NoControl;
            label48.Location = new Point(275, 38);
            label48.Name = "label48";
            label48.RightToLeft = RightToLeft.Yes;
            label48.Size = new Size(17, 20);
            label48.TabIndex = 94;
            label48.Text = "=";
            label48.TextAlign = ContentAlignment.MiddleRight;

            // label46
            label46.AutoSize = true;
            label46.BackColor = panelColor;
            label46.ForeColor = textColor;
            label46.ImeMode = ImeMode.NoControl;
            label46.Location = new Point(126, 38);
            label46.Name = "label46";
            label46.RightToLeft = RightToLeft.Yes;
            label46.Size = new Size(17, 20);
            label46.TabIndex = 92;
            label46.Text = "×";
            label46.TextAlign = ContentAlignment.MiddleRight;

            // label30
            label30.AutoSize = true;
            label30.BackColor = panelColor;
            label30.ForeColor = textColor;
            label30.ImeMode = ImeMode.NoControl;
            label30.Location = new Point(24, 13);
            label30.Name = "label30";
            label30.RightToLeft = RightToLeft.Yes;
            label30.Size = new Size(84, 20);
            label30.TabIndex = 97;
            label30.Text = "[قیمت هر گرم]";
            label30.TextAlign = ContentAlignment.MiddleRight;

            // lblTotalPriceDigits
            lblTotalPriceDigits.BackColor = panelColor;
            lblTotalPriceDigits.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            lblTotalPriceDigits.ForeColor = Color.Red;
            lblTotalPriceDigits.ImeMode = ImeMode.NoControl;
            lblTotalPriceDigits.Location = new Point(9, 408);
            lblTotalPriceDigits.Name = "lblTotalPriceDigits";
            lblTotalPriceDigits.RightToLeft = RightToLeft.Yes;
            lblTotalPriceDigits.Size = new Size(445, 24);
            lblTotalPriceDigits.TabIndex = 58;
            lblTotalPriceDigits.Text = "---";
            lblTotalPriceDigits.TextAlign = ContentAlignment.MiddleLeft;

            // lblTotalPrice
            lblTotalPrice.AutoSize = true;
            lblTotalPrice.BackColor = panelColor;
            lblTotalPrice.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            lblTotalPrice.ForeColor = Color.Red;
            lblTotalPrice.ImeMode = ImeMode.NoControl;
            lblTotalPrice.Location = new Point(379, 371);
            lblTotalPrice.Name = "lblTotalPrice";
            lblTotalPrice.RightToLeft = RightToLeft.Yes;
            lblTotalPrice.Size = new Size(71, 29);
            lblTotalPrice.TabIndex = 57;
            lblTotalPrice.Text = "جمع کل:";
            lblTotalPrice.TextAlign = ContentAlignment.MiddleLeft;

            // label43
            label43.AutoSize = true;
            label43.BackColor = panelColor;
            label43.ForeColor = textColor;
            label43.ImeMode = ImeMode.NoControl;
            label43.Location = new Point(392, 12);
            label43.Name = "label43";
            label43.RightToLeft = RightToLeft.Yes;
            label43.Size = new Size(48, 20);
            label43.TabIndex = 68;
            label43.Text = "[مالیات]";
            label43.TextAlign = ContentAlignment.MiddleRight;

            // label42
            label42.AutoSize = true;
            label42.BackColor = panelColor;
            label42.ForeColor = textColor;
            label42.ImeMode = ImeMode.NoControl;
            label42.Location = new Point(250, 12);
            label42.Name = "label42";
            label42.RightToLeft = RightToLeft.Yes;
            label42.Size = new Size(60, 20);
            label42.TabIndex = 69;
            label42.Text = "%[ مالیات]";
            label42.TextAlign = ContentAlignment.MiddleRight;

            // label38
            label38.AutoSize = true;
            label38.BackColor = panelColor;
            label38.ForeColor = textColor;
            label38.ImeMode = ImeMode.NoControl;
            label38.Location = new Point(261, 12);
            label38.Name = "label38";
            label38.RightToLeft = RightToLeft.Yes;
            label38.Size = new Size(52, 20);
            label38.TabIndex = 80;
            label38.Text = "%[ سود]";
            label38.TextAlign = ContentAlignment.MiddleRight;

            // label34
            label34.AutoSize = true;
            label34.BackColor = panelColor;
            label34.ForeColor = textColor;
            label34.ImeMode = ImeMode.NoControl;
            label34.Location = new Point(161, 15);
            label34.Name = "label34";
            label34.RightToLeft = RightToLeft.Yes;
            label34.Size = new Size(58, 20);
            label34.TabIndex = 89;
            label34.Text = "%[ اجرت]";
            label34.TextAlign = ContentAlignment.MiddleRight;

            // label29
            label29.AutoSize = true;
            label29.BackColor = panelColor;
            label29.ForeColor = textColor;
            label29.ImeMode = ImeMode.NoControl;
            label29.Location = new Point(169, 13);
            label29.Name = "label29";
            label29.RightToLeft = RightToLeft.Yes;
            label29.Size = new Size(39, 20);
            label29.TabIndex = 98;
            label29.Text = "[وزن]";
            label29.TextAlign = ContentAlignment.MiddleRight;

            // ucGroupBox5
            ucGroupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucGroupBox5.BackColor = Color.Transparent;
            ucGroupBox5.DisplayFont = new Font("B Yekan", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox5.HeadHeight = 30;
            ucGroupBox5.IsShowHeader = false;
            ucGroupBox5.Location = new Point(3, 2);
            ucGroupBox5.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox5.Name = "ucGroupBox5";
            ucGroupBox5.RightToLeft = RightToLeft.Yes;
            ucGroupBox5.Size = new Size(470, 440);
            ucGroupBox5.TabIndex = 56;
            ucGroupBox5.Title = "[اطلاعات تکمیلی]";

            // btn_cancel
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = Color.Transparent;
            btn_cancel.CornerType = EnButtonCornerType.None;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف](Esc)";
            btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Guid = Guid.Empty;
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new Point(9, 447);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new Size(156, 30);
            btn_cancel.TabIndex = 106;
            btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Type = EnButtonType.Default;
            btn_cancel.OnClick += btn_cancel_OnClick;

            // label3
            label3.AutoSize = true;
            label3.BackColor = panelColor;
            label3.ForeColor = textColor;
            label3.ImeMode = ImeMode.NoControl;
            label3.Location = new Point(311, 12);
            label3.Name = "label3";
            label3.RightToLeft = RightToLeft.Yes;
            label3.Size = new Size(137, 20);
            label3.TabIndex = 70;
            label3.Text = "[مجموع سایر کالا و خدمات]";
            label3.TextAlign = ContentAlignment.MiddleRight;

            // txtProductSum
            txtProductSum.CausesValidation = false;
            txtProductSum.ForeColor = textColor;
            txtProductSum.Location = new Point(146, 34);
            txtProductSum.Margin = new Padding(3, 5, 3, 5);
            txtProductSum.Name = "txtProductSum";
            txtProductSum.ReadOnly = true;
            txtProductSum.Size = new Size(299, 27);
            txtProductSum.TabIndex = 62;
            txtProductSum.TextAlign = HorizontalAlignment.Center;

            // label2
            label2.AutoSize = true;
            label2.BackColor = panelColor;
            label2.ForeColor = textColor;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new Point(131, 37);
            label2.Name = "label2";
            label2.RightToLeft = RightToLeft.Yes;
            label2.Size = new Size(17, 20);
            label2.TabIndex = 61;
            label2.Text = "+";
            label2.TextAlign = ContentAlignment.MiddleRight;

            // lblProductAndServices
            lblProductAndServices.BackColor = panelColor;
            lblProductAndServices.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            lblProductAndServices.ForeColor = textColor;
            lblProductAndServices.ImeMode = ImeMode.NoControl;
            lblProductAndServices.Location = new Point(8, 12);
            lblProductAndServices.Name = "lblProductAndServices";
            lblProductAndServices.RightToLeft = RightToLeft.Yes;
            lblProductAndServices.Size = new Size(297, 20);
            lblProductAndServices.TabIndex = 70;
            lblProductAndServices.Text = "---";
            lblProductAndServices.TextAlign = ContentAlignment.MiddleLeft;

            // groupBox1
            groupBox1.BackColor = panelColor;
            groupBox1.Controls.Add(txtTempSellPrice);
            groupBox1.Controls.Add(label29);
            groupBox1.Controls.Add(label30);
            groupBox1.Controls.Add(label48);
            groupBox1.Controls.Add(label31);
            groupBox1.Controls.Add(txtTemptxtWeight);
            groupBox1.Controls.Add(txtTempTotalPrice1);
            groupBox1.Controls.Add(label46);
            groupBox1.Location = new Point(7, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(459, 69);
            groupBox1.TabIndex = 107;
            groupBox1.TabStop = false;

            // groupBox2
            groupBox2.BackColor = panelColor;
            groupBox2.Controls.Add(txtTempFeePrice);
            groupBox2.Controls.Add(label34);
            groupBox2.Controls.Add(label33);
            groupBox2.Controls.Add(label47);
            groupBox2.Controls.Add(label32);
            groupBox2.Controls.Add(txtTempFeePercent);
            groupBox2.Controls.Add(label35);
            groupBox2.Controls.Add(txtTempTotalPrice2);
            groupBox2.Location = new Point(7, 77);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(459, 69);
            groupBox2.TabIndex = 107;
            groupBox2.TabStop = false;

            // groupBox3
            groupBox3.BackColor = panelColor;
            groupBox3.Controls.Add(txtTempProfitPrice);
            groupBox3.Controls.Add(label38);
            groupBox3.Controls.Add(label51);
            groupBox3.Controls.Add(label50);
            groupBox3.Controls.Add(label49);
            groupBox3.Controls.Add(txtTempProfitPercent);
            groupBox3.Controls.Add(label36);
            groupBox3.Controls.Add(txtTempTotalPrice3);
            groupBox3.Controls.Add(label39);
            groupBox3.Controls.Add(label37);
            groupBox3.Controls.Add(txtTempFeePrice1);
            groupBox3.Location = new Point(7, 147);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(459, 69);
            groupBox3.TabIndex = 107;
            groupBox3.TabStop = false;

            // groupBox4
            groupBox4.BackColor = panelColor;
            groupBox4.Controls.Add(txtTaxPrice);
            groupBox4.Controls.Add(label42);
            groupBox4.Controls.Add(label43);
            groupBox4.Controls.Add(label54);
            groupBox4.Controls.Add(label53);
            groupBox4.Controls.Add(txtTaxPercent);
            groupBox4.Controls.Add(label52);
            groupBox4.Controls.Add(txtTempFeePrice2);
            groupBox4.Controls.Add(label41);
            groupBox4.Controls.Add(label40);
            groupBox4.Controls.Add(txtTempProfitPrice1);
            groupBox4.Location = new Point(7, 219);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(459, 69);
            groupBox4.TabIndex = 107;
            groupBox4.TabStop = false;

            // groupBox5
            groupBox5.BackColor = panelColor;
            groupBox5.Controls.Add(txtProductSum);
            groupBox5.Controls.Add(label2);
            groupBox5.Controls.Add(label3);
            groupBox5.Controls.Add(lblProductAndServices);
            groupBox5.Location = new Point(7, 290);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(459, 69);
            groupBox5.TabIndex = 108;
            groupBox5.TabStop = false;

            // frmDecimalOrderDetailCalculation
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(475, 483);
            Controls.Add(groupBox5);
            Controls.Add(groupBox4);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btn_cancel);
            Controls.Add(txtTotalPrice);
            Controls.Add(lblTotalPriceDigits);
            Controls.Add(lblTotalPrice);
            Controls.Add(ucGroupBox5);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDecimalOrderDetailCalculation";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[نحوه محاسبه]";
            FormClosed += frmDecimalOrderDetailCalculation_FormClosed;
            KeyDown += frmDecimalOrderDetailCalculation_KeyDown;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
