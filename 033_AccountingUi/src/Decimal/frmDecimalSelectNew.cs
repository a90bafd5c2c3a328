/*
 * A dialog for picking one entry from the list that DecimalBusiness.GetAllAsync returns, entering
 * a count and a rate, and marking the row as credit or debit; the caller reads Price, Quantity and
 * FullDesc back after an OK result. The constructor starts LoadDataAsync on a pool thread and does
 * not wait for it. The load waits for the window handle, then posts to the UI thread to fill the
 * binding source and preset the fields from the constructor arguments. Edits to count or rate
 * refresh the total through CalculatePrice. Dispose cancels the load so a closed form is not
 * touched.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;

namespace AccountingUi.Decimal
{
    using Entities = PacketParser.Entities;
    public class frmDecimalSelectNew : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Callers pass an optional preselected guid, a quantity and a signed price, where a
        /// negative price means debit. These are stored before the load starts because
        /// LoadDataAsync reads them.
        /// </summary>
        public frmDecimalSelectNew(string contextGuid, Guid? decimalGuid = null, decimal quantity = 0, decimal price = 0, 
            string rowDesc = "") : base(contextGuid)
        {
            try
            {
                InitializeComponent(); 
                DecimalGuid = decimalGuid;
                Quantity = quantity;
                Price = price;
                FullDesc = rowDesc;

                // The source cancels itself after 60000 ms, so the load gives up if no handle ever
                // appears; Dispose also cancels it.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Null until the load finds DecimalGuid in the list or the binding source moves. Saving
        /// refuses to close while it is null.
        /// </summary>
        public DecimalBusiness Current { get; private set; }
        /// <summary>
        /// Signed: negative for debit, positive for credit. Saving writes it back with the same
        /// convention.
        /// </summary>
        public decimal Price { get; private set; }
        public string FullDesc { get; private set; }
        public decimal Quantity { get; private set; }
        public Guid? DecimalGuid { get; private set; }
        private bool _isDisposed;
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Combines the flag set at the top of Dispose with the base flag, so the background load
        /// stops as soon as disposal begins.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private RadioButton rbtnCredit;
        private RadioButton rbtnDebit;
        internal TextBox txtCount;
        internal TextBox txtDescription;
        internal Label label3;
        internal Label lblSumRiali;
        internal Label label2;
        internal ComboBox CMBGP;
        private BindingSource DecimalBindingSource;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
        internal Label label1;
        internal Label L1;
        internal Label L2;
        private FormCustom.UC.UcButtons btn_sabt;
        private FormCustom.UC.UcButtons btn_cancel;

        /// <summary>
        /// Runs off the UI thread. The token and disposal are checked after each await, so a form
        /// that closed meanwhile is left alone.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                var list = await DecimalBusiness.GetAllAsync(ContextGuid, true, token).ConfigureAwait(false);
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Only a non-empty guid is matched. FirstOrDefault leaves Current null when
                // nothing matches or the list is null.
                if (DecimalGuid.HasValue && DecimalGuid != Guid.Empty)
                    Current = list?.FirstOrDefault(q => q.Guid == DecimalGuid.Value);

                // Setting DataSource below raises CurrentChanged, which can overwrite DecimalGuid
                // with the first item when Price is 0. This snapshot keeps the caller's guid for
                // the combo selection.
                var forcedDeciamlGuid = DecimalGuid;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and quits on cancellation or disposal.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                
                // Controls may only be changed on the UI thread, so all binding and field setup is
                // posted there.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        DecimalBindingSource.DataSource = list?.ToSortableBindingList(token);

                        // Selection goes through ValueMember (Guid), which also moves the binding
                        // source's current item.
                        if (forcedDeciamlGuid != null && forcedDeciamlGuid != Guid.Empty)
                            CMBGP.SelectedValue = forcedDeciamlGuid;

                        // The sign of Price picks the radio button. For example, -1500 checks
                        // Debit and shows 1500, and 1500 checks Credit and shows 1500. With 0,
                        // Credit is checked and the rate comes from Current's LastPrice, or 0 if
                        // there is no Current.
                        if (Price < 0)
                        {
                            rbtnDebit.Checked = true;
                            txtPrice.Text = (-Price).ToString();
                        }
                        else
                        {
                            rbtnCredit.Checked = true;
                            if (Price > 0)
                                txtPrice.Text = Price.ToString();
                            else
                            {
                                DecimalGuid = Current?.Guid;
                                txtPrice.Text = (Current?.LastPrice ?? 0).ToString();
                            }

                        }

                        txtCount.Text = Quantity.ToString();
                    }
                    catch (Exception ex)
                    {
                        Entities.WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Shows count × rate in lblSumRiali only when both are positive, and clears it otherwise.
        /// For example, 2.5 × 40000 gives 100000, formatted with the N0 pattern.
        /// </summary>
        private void CalculatePrice()
        {
            try
            {
                if (txtCount.Text.ParseToDecimal(0, 0) > 0 && txtPrice.Value > 0)
                {
                    lblSumRiali.Text = (txtCount.Text.Trim().ParseToDecimal() *txtPrice.Text.ParseToDecimal()).NpToString("N0");
                }
                else
                {
                    lblSumRiali.Text = "";
                }
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The flag makes a second call return early, since FormClosed already calls Dispose. The
        /// load token is cancelled before components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region UI Event handlers
        /// <summary>
        /// Enter and Leave together highlight the focused box with the settings colour and restore
        /// white afterwards.
        /// </summary>
        private void txtName_Enter(object sender, EventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;
                if (textBox == null) return;
                textBox.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;
                if (textBox == null) return;
                textBox.BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Turns Return into Tab for the count and description boxes.
        /// </summary>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Disposing on close cancels any load that is still waiting.
        /// </summary>
        private void frmDecimalSelectNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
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
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both the count and the rate boxes raise this, so the total follows either edit.
        /// </summary>
        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            CalculatePrice();
        }

        /// <summary>
        /// When the caller passed a nonzero Price, only a change the user makes in the focused
        /// combo replaces the rate. Binding during the load therefore keeps the caller's price.
        /// Otherwise the rate becomes the new item's LastPrice.
        /// </summary>
        private void DecimalBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CMBGP.Focused && Price != 0)
                    return;

                Current = (DecimalBusiness) DecimalBindingSource.Current;

                DecimalGuid = Current?.Guid;
                txtPrice.Text = (Current?.LastPrice ?? 0).ToString();
                CalculatePrice();
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Checks the selection, a count above 0 and a rate above 0, and collects every failure
        /// before stopping. Only when all checks pass are the results written and the form closed
        /// with OK.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                if (Current == null)
                    result.AddError(PacketParser.Utilities.GetTranslate("هیچ ارزی تعریف نشده است"));

                if (txtCount.Text.ParseToDecimal(0, 3) <= 0)
                    result.AddError(PacketParser.Utilities.GetTranslate("مقدار ارز نمی تواند خالی باشد"));

                if (txtPrice.Value <= 0)
                    result.AddError(PacketParser.Utilities.GetTranslate("مبلغ ارز نمی تواند خالی باشد"));

                if (result.HasError)
                    return;


                // Debit stores the rate negated, for example 1500 becomes -1500, matching the sign
                // convention LoadDataAsync reads.
                if (rbtnDebit.Checked)
                    Price = -txtPrice.Value;
                else
                    Price = txtPrice.Value;

                // Built from the count with '.' replaced by '/', the combo text, the rate text,
                // the cached currency unit and the free text.
                FullDesc = PacketParser.Utilities.GetTranslate($"{txtCount.Text.Replace(".","/")} {CMBGP.Text } در {txtPrice.Text} {EntityCache.ClsCache.GetCache(ContextGuid).MultiLanguageConfig.CurrencyUnit} {txtDescription.Text}");
                // Rounded to three decimals; for example, 1.23456 becomes 1.235.
                Quantity = Math.Round(txtCount.Text.ToString().ParseToDecimal(0, 3),3);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
                // The exception is added to result, so finally shows it instead of closing.
                result.AddReturnedValue(ex);
            }
            finally
            {

                // finally also runs after the validation return, which is where those errors get
                // shown.
                if (result.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(result);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }


        /// <summary>
        /// Escape and F5 go through the buttons' click handlers, so keyboard and mouse take the
        /// same path.
        /// </summary>
        private void frmDecimalSelectNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btn_sabt.PerformClick();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// The binding source over DecimalBusiness feeds CMBGP, showing NameForDisplay and using
        /// Guid as the value. The TextChanged events of both the count and the rate boxes are wired
        /// to txtPrice_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            rbtnCredit = new RadioButton();
            rbtnDebit = new RadioButton();
            txtCount = new TextBox();
            txtDescription = new TextBox();
            label3 = new Label();
            lblSumRiali = new Label();
            label2 = new Label();
            CMBGP = new ComboBox();
            DecimalBindingSource = new BindingSource(components);
            txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            label1 = new Label();
            L1 = new Label();
            L2 = new Label();
            btn_sabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)DecimalBindingSource).BeginInit();
            SuspendLayout();
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ucGroupBox1.Dock = DockStyle.Fill;
            ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 40;
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(358, 343);
            ucGroupBox1.TabIndex = 14;
            ucGroupBox1.Title = "[عنوان]";
            // 
            // rbtnCredit
            // 
            rbtnCredit.AutoSize = true;
            rbtnCredit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            rbtnCredit.Cursor = Cursors.Hand;
            rbtnCredit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnCredit.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            rbtnCredit.Location = new System.Drawing.Point(189, 12);
            rbtnCredit.Name = "rbtnCredit";
            rbtnCredit.Size = new System.Drawing.Size(78, 24);
            rbtnCredit.TabIndex = 6;
            rbtnCredit.TabStop = true;
            rbtnCredit.Text = "[بستانکار]";
            rbtnCredit.UseVisualStyleBackColor = false;
            // 
            // rbtnDebit
            // 
            rbtnDebit.AutoSize = true;
            rbtnDebit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            rbtnDebit.Cursor = Cursors.Hand;
            rbtnDebit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnDebit.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            rbtnDebit.Location = new System.Drawing.Point(56, 12);
            rbtnDebit.Name = "rbtnDebit";
            rbtnDebit.Size = new System.Drawing.Size(70, 24);
            rbtnDebit.TabIndex = 7;
            rbtnDebit.TabStop = true;
            rbtnDebit.Text = "[بدهکار]";
            rbtnDebit.UseVisualStyleBackColor = false;
            // 
            // txtCount
            // 
            txtCount.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtCount.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            txtCount.Location = new System.Drawing.Point(12, 85);
            txtCount.Margin = new Padding(3, 4, 3, 4);
            txtCount.Name = "txtCount";
            txtCount.Size = new System.Drawing.Size(255, 27);
            txtCount.TabIndex = 1;
            txtCount.TextChanged += txtPrice_TextChanged;
            txtCount.Enter += txtName_Enter;
            txtCount.KeyDown += txtName_KeyDown;
            txtCount.Leave += txtName_Leave;
            // 
            // txtDescription
            // 
            txtDescription.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtDescription.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            txtDescription.Location = new System.Drawing.Point(12, 184);
            txtDescription.Margin = new Padding(3, 4, 3, 4);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Size = new System.Drawing.Size(255, 105);
            txtDescription.TabIndex = 3;
            txtDescription.Enter += txtName_Enter;
            txtDescription.KeyDown += txtName_KeyDown;
            txtDescription.Leave += txtName_Leave;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label3.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label3.Location = new System.Drawing.Point(277, 188);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(69, 20);
            label3.TabIndex = 12;
            label3.Text = "[شرح سطر]:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumRiali
            // 
            lblSumRiali.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSumRiali.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            lblSumRiali.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblSumRiali.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblSumRiali.Location = new System.Drawing.Point(12, 155);
            lblSumRiali.Name = "lblSumRiali";
            lblSumRiali.Size = new System.Drawing.Size(255, 21);
            lblSumRiali.TabIndex = 13;
            lblSumRiali.Text = "---------";
            lblSumRiali.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label2.Location = new System.Drawing.Point(276, 154);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(70, 20);
            label2.TabIndex = 11;
            label2.Text = "[جمع ریالی]:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CMBGP
            // 
            CMBGP.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CMBGP.Cursor = Cursors.Hand;
            CMBGP.DataSource = DecimalBindingSource;
            CMBGP.DisplayMember = "NameForDisplay";
            CMBGP.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBGP.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            CMBGP.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            CMBGP.FormattingEnabled = true;
            CMBGP.Location = new System.Drawing.Point(12, 49);
            CMBGP.Margin = new Padding(3, 4, 3, 4);
            CMBGP.Name = "CMBGP";
            CMBGP.Size = new System.Drawing.Size(255, 28);
            CMBGP.TabIndex = 0;
            CMBGP.ValueMember = "Guid";
            // 
            // DecimalBindingSource
            // 
            DecimalBindingSource.DataSource = typeof(DecimalBusiness);
            DecimalBindingSource.CurrentChanged += DecimalBindingSource_CurrentChanged;
            // 
            // txtPrice
            // 
            txtPrice.AllowEmpty = true;
            txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(210, 221, 251);
            txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            txtPrice.CurrencyFormat = "";
            txtPrice.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtPrice.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            txtPrice.GetColoresFromSettingDLL = false;
            txtPrice.HandleKeydown = true;
            txtPrice.Location = new System.Drawing.Point(12, 120);
            txtPrice.Margin = new Padding(3, 4, 3, 4);
            txtPrice.MaxLength = 19;
            txtPrice.Name = "txtPrice";
            txtPrice.SendShiftTabAfterDown = true;
            txtPrice.SendShiftTabAfterEnter = true;
            txtPrice.SendTabAfterEnter = true;
            txtPrice.SendTabAfterUP = true;
            txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            txtPrice.ShowToolTipText = true;
            txtPrice.Size = new System.Drawing.Size(255, 27);
            txtPrice.TabIndex = 2;
            txtPrice.Text = "0";
            txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            txtPrice.ToolTipPostFix = "";
            txtPrice.TootTipDelay = 1000;
            txtPrice.Value = 0m;
            txtPrice.TextChanged += txtPrice_TextChanged;
            txtPrice.Enter += txtName_Enter;
            txtPrice.Leave += txtName_Leave;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label1.Location = new System.Drawing.Point(287, 120);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(59, 20);
            label1.TabIndex = 10;
            label1.Text = "[نرخ ارز]:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // L1
            // 
            L1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            L1.AutoSize = true;
            L1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            L1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            L1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            L1.Location = new System.Drawing.Point(290, 52);
            L1.Name = "L1";
            L1.Size = new System.Drawing.Size(56, 20);
            L1.TabIndex = 8;
            L1.Text = "[نام ارز]:";
            L1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // L2
            // 
            L2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            L2.AutoSize = true;
            L2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            L2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            L2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            L2.Location = new System.Drawing.Point(297, 86);
            L2.Name = "L2";
            L2.Size = new System.Drawing.Size(49, 20);
            L2.TabIndex = 9;
            L2.Text = "[تعداد]:";
            L2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn_sabt
            // 
            btn_sabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btn_sabt.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
            btn_sabt.Cursor = Cursors.Hand;
            btn_sabt.DisplayText = "[تایید](F5)";
            btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_sabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_sabt.IsShowMoreDetails = false;
            btn_sabt.Location = new System.Drawing.Point(134, 299);
            btn_sabt.Margin = new Padding(4, 5, 4, 5);
            btn_sabt.Name = "btn_sabt";
            btn_sabt.RightToLeft = RightToLeft.Yes;
            btn_sabt.Size = new System.Drawing.Size(208, 30);
            btn_sabt.TabIndex = 4;
            btn_sabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_sabt.Type = FormCustom.UC.EnButtonType.Ok;
            btn_sabt.OnClick += btn_sabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف](Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(12, 299);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(114, 30);
            btn_cancel.TabIndex = 5;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // frmDecimalSelectNew
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(358, 343);
            Controls.Add(btn_sabt);
            Controls.Add(btn_cancel);
            Controls.Add(txtCount);
            Controls.Add(txtDescription);
            Controls.Add(label3);
            Controls.Add(lblSumRiali);
            Controls.Add(label2);
            Controls.Add(CMBGP);
            Controls.Add(txtPrice);
            Controls.Add(label1);
            Controls.Add(L1);
            Controls.Add(L2);
            Controls.Add(rbtnCredit);
            Controls.Add(rbtnDebit);
            Controls.Add(ucGroupBox1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDecimalSelectNew";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[انتخاب ارز]";
            FormClosed += frmDecimalSelectNew_FormClosed;
            KeyDown += frmDecimalSelectNew_KeyDown;
            ((System.ComponentModel.ISupportInitialize)DecimalBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
