/*
 * A Windows Forms dialog that edits one DecimalBusiness record (name, country, price, sign and
 * description) and saves it. The constructor keeps the caller's object and uses the mapper to
 * snapshot it into _originalObject. SetDataAsync then fills the controls on the UI thread once the
 * window handle exists. The save button writes the controls back into the caller's object and
 * calls SaveAsync. If the form is disposed with any DialogResult other than OK, Dispose maps the
 * snapshot back onto that object.
 */
using EntityCache;
using EntityCache.Business.Accounting;
using Serilog;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Decimal
{
    public  class frmDecimalNew : FormCustom.AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// The caller's object, kept by reference; saving writes straight into it, so the caller
        /// sees the edited values.
        /// </summary>
        private DecimalBusiness _currentObject;
        /// <summary>
        /// Snapshot of _currentObject taken in the constructor; Dispose copies it back when the
        /// dialog is not confirmed.
        /// </summary>
        private DecimalBusiness _originalObject;
        /// <summary>
        /// Set at the start of Dispose so the restore and base disposal run once, even though
        /// FormClosed also calls Dispose(true).
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal TextBox txtName;
        internal Label Label8;
        internal TextBox txtDescription;
        internal Label Label7;
        internal TextBox txtCountry;
        internal Label Label4;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
        internal Label Label3;
        private FormCustom.UC.UcButtons btn_sabt;
        private FormCustom.UC.UcButtons btn_cancel;
        internal Label label1;
        internal TextBox txtSign;
        private FormCustom.UC.UcButtons btnSelect;

        #endregion

        /// <summary>
        /// Goes true as soon as Dispose starts, before base disposal finishes, so SetDataAsync
        /// stops early.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #region Ctors

        /// <summary>
        /// ایجاد فرم ثبت و ویرایش ارز
        /// </summary>
        /// <param name="contextGuid">کانتکست</param>
        public frmDecimalNew(string contextGuid, DecimalBusiness decimalItem) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
             
                _currentObject = decimalItem;
                // A fresh, empty instance that receives the snapshot of the caller's object.
                _originalObject = new DecimalBusiness(contextGuid);
                // Replaces the focus colour set in InitializeComponent with the one from
                // application settings.
                this.txtPrice.BackColorTextBoxWhenFocus = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                // Not awaited; SetDataAsync runs on a pool thread and waits for the handle itself.
                Task.Run(() => SetDataAsync());
                try
                {
                    // The returned task is not awaited, so this catch only sees exceptions thrown
                    // before MapAsync returns its task.
                    EntityCache.Mapping.BusinessMappers.Accounting.DecimalMapper.Instance.MapAsync(
                        this.ContextGuid,
                        _currentObject, _originalObject);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

       
        protected override void  Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Cancel, Escape or a failed save leave DialogResult other than OK. The snapshot
                // is then mapped back, which also discards values a failed save wrote into the
                // object.
                if (DialogResult != DialogResult.OK)
                    try
                    {
                        EntityCache.Mapping.BusinessMappers.Accounting.DecimalMapper.Instance.MapAsync(this.ContextGuid,
                            _originalObject, _currentObject);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                components?.Dispose();
                base.Dispose(disposing);
            }catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        #endregion

        /// <summary>
        /// Polls every 100 ms until the handle exists, because BeginInvoke needs one. It checks
        /// disposal and cancellation before and after each wait. For example, a handle created
        /// after 250 ms means three delays.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Queues the control updates on the UI thread. It checks again inside because the
                // form may close between queuing and running.
                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        txtName.Text = _currentObject?.Name;
                        txtCountry.Text = _currentObject?.Country;
                       
                        txtDescription.Text = _currentObject?.Description;
                        txtSign.Text = _currentObject?.Abstract;
                        // A null object or a null LastPrice shows 0.
                        txtPrice.Value = _currentObject?.LastPrice ?? 0;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region EventHendlers

        /// <summary>
        /// Escape and F5 go through PerformClick, so they run the same handlers as clicking cancel
        /// or save.
        /// </summary>
        private void frmCustomerCardNew_KeyDown(object sender, KeyEventArgs e)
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

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes at close so the restore check in Dispose runs at once.
        /// </summary>
        private void frmCustomerCardNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared Enter handler for the text boxes; the sender pattern skips any sender that is not
        /// a TextBox.
        /// </summary>
        private void txtName_Enter(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox txt))
                    return;
                txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox txt))
                    return;
                txt.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Turns Enter into Tab, moving focus to the next control in TabIndex order.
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the currency picker and copies its AlphabeticCode into txtSign only on OK with a
        /// selection.
        /// </summary>
        private async void btnSelect_OnClick(object sender, EventArgs e)
        {
            try
            {
                Advanced.Tax.frmTaxCurrency frm = new Advanced.Tax.frmTaxCurrency(this.ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK && frm.Current != null)
                    this.txtSign.Text = frm.Current.AlphabeticCode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the trimmed control values into _currentObject and saves it. Save results and
        /// exceptions both go into res. The finally block shows the errors and keeps the form open,
        /// or sets OK and closes, so Dispose skips the restore.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    _currentObject.Name = txtName.Text.Trim();
                    _currentObject.Country = txtCountry.Text.Trim();
                  
                    _currentObject.Description = txtDescription.Text.Trim();
                    _currentObject.Status = true;
                    _currentObject.Abstract = txtSign.Text.Trim();
                    // Date only; the time of day is dropped.
                    _currentObject.LastUpdate = DateTime.Now.Date;

                    _currentObject.LastPrice = txtPrice.Value;

                    _currentObject.IconIndex = 0;
                    _currentObject.Status = true;

                    res.AddReturnedValue(await _currentObject.SaveAsync(system, default));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }

            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }

            }

        }

        #endregion

        /// <summary>
        /// Builds the layout at fixed positions. The text boxes share the Enter and Leave colour
        /// handlers. txtDescription has no KeyDown handler, so Enter there adds a line to the
        /// multiline text instead of moving to the next field.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDecimalNew));
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.txtName = new TextBox();
            this.Label8 = new Label();
            this.txtDescription = new TextBox();
            this.Label7 = new Label();
            this.txtCountry = new TextBox();
            this.Label4 = new Label();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label3 = new Label();
            this.btn_sabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.label1 = new Label();
            this.txtSign = new TextBox();
            this.btnSelect = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(429, 408);
            this.ucGroupBox1.TabIndex = 7;
            this.ucGroupBox1.Title = "[کارت مشتریان]";
            // 
            // txtName
            // 
            this.txtName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtName.Location = new Point(14, 13);
            this.txtName.Margin = new Padding(4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(296, 27);
            this.txtName.TabIndex = 0;
            this.txtName.Enter += new EventHandler(this.txtName_Enter);
            this.txtName.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
            this.txtName.Leave += new EventHandler(this.txtName_Leave);
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.BackColor = Color.FromArgb(249, 250, 255);
            this.Label8.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label8.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label8.Location = new Point(360, 16);
            this.Label8.Margin = new Padding(4, 0, 4, 0);
            this.Label8.Name = "Label8";
            this.Label8.Size = new Size(56, 20);
            this.Label8.TabIndex = 86;
            this.Label8.Text = "[نام ارز:]";
            this.Label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtDescription.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtDescription.Location = new Point(14, 142);
            this.txtDescription.Margin = new Padding(4);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            this.txtDescription.Size = new Size(296, 198);
            this.txtDescription.TabIndex = 4;
            this.txtDescription.Enter += new EventHandler(this.txtName_Enter);
            this.txtDescription.Leave += new EventHandler(this.txtName_Leave);
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.BackColor = Color.FromArgb(249, 250, 255);
            this.Label7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label7.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label7.Location = new Point(345, 145);
            this.Label7.Margin = new Padding(4, 0, 4, 0);
            this.Label7.Name = "Label7";
            this.Label7.Size = new Size(71, 20);
            this.Label7.TabIndex = 85;
            this.Label7.Text = "[توضیحات :]";
            this.Label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCountry
            // 
            this.txtCountry.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtCountry.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCountry.Location = new Point(14, 45);
            this.txtCountry.Margin = new Padding(4);
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.Size = new Size(296, 27);
            this.txtCountry.TabIndex = 1;
            this.txtCountry.Enter += new EventHandler(this.txtName_Enter);
            this.txtCountry.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
            this.txtCountry.Leave += new EventHandler(this.txtName_Leave);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.BackColor = Color.FromArgb(249, 250, 255);
            this.Label4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label4.Location = new Point(366, 48);
            this.Label4.Margin = new Padding(4, 0, 4, 0);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(50, 20);
            this.Label4.TabIndex = 78;
            this.Label4.Text = "[کشور:]";
            this.Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.txtPrice.BackColorTextBoxWhenLostFocus = Color.White;
            this.txtPrice.BackcolorTooltip = Color.Red;
            this.txtPrice.CurrencyFormat = "";
            this.txtPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtPrice.ForeColorTooltip = Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = false;
            this.txtPrice.HandleKeydown = true;
            this.txtPrice.Location = new Point(14, 77);
            this.txtPrice.Margin = new Padding(4);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new Size(296, 27);
            this.txtPrice.TabIndex = 2;
            this.txtPrice.Text = "0";
            this.txtPrice.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 2000;
            this.txtPrice.Value = 0m;
            this.txtPrice.Enter += new EventHandler(this.txtName_Enter);
            this.txtPrice.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
            this.txtPrice.Leave += new EventHandler(this.txtName_Leave);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.BackColor = Color.FromArgb(249, 250, 255);
            this.Label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label3.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label3.Location = new Point(373, 80);
            this.Label3.Margin = new Padding(4, 0, 4, 0);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(43, 20);
            this.Label3.TabIndex = 75;
            this.Label3.Text = "[مبلغ:]";
            this.Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btn_sabt
            // 
            this.btn_sabt.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btn_sabt.BackColor = Color.Transparent;
            this.btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btn_sabt.Cursor = Cursors.Hand;
            this.btn_sabt.DisplayText = "[تایید (F5)]";
            this.btn_sabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_sabt.IsShowMoreDetails = false;
            this.btn_sabt.Location = new Point(177, 359);
            this.btn_sabt.Margin = new Padding(4, 5, 4, 5);
            this.btn_sabt.Name = "btn_sabt";
            this.btn_sabt.RightToLeft = RightToLeft.Yes;
            this.btn_sabt.Size = new Size(167, 30);
            this.btn_sabt.TabIndex = 5;
            this.btn_sabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Type = FormCustom.UC.EnButtonType.Primary;
            this.btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(13, 359);
            this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(156, 30);
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Default;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.FromArgb(249, 250, 255);
            this.label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.label1.Location = new Point(318, 112);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(98, 20);
            this.label1.TabIndex = 75;
            this.label1.Text = "[علامت اختصاری:]";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtSign
            // 
            this.txtSign.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtSign.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtSign.Location = new Point(54, 109);
            this.txtSign.Margin = new Padding(4);
            this.txtSign.Name = "txtSign";
            this.txtSign.Size = new Size(256, 27);
            this.txtSign.TabIndex = 3;
            this.txtSign.Enter += new EventHandler(this.txtName_Enter);
            this.txtSign.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
            this.txtSign.Leave += new EventHandler(this.txtName_Leave);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btnSelect.BackColor = Color.Transparent;
            this.btnSelect.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnSelect.Cursor = Cursors.Hand;
            this.btnSelect.DisplayText = "...";
            this.btnSelect.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelect.IsShowMoreDetails = true;
            this.btnSelect.Location = new Point(13, 109);
            this.btnSelect.Margin = new Padding(4, 5, 4, 5);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.RightToLeft = RightToLeft.Yes;
            this.btnSelect.Size = new Size(33, 26);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelect.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
            // 
            // frmDecimalNew
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(429, 408);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btn_sabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.Label8);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.Label7);
            this.Controls.Add(this.txtCountry);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.txtSign);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDecimalNew";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[مدیریت ارز]";
            this.FormClosed += new FormClosedEventHandler(this.frmCustomerCardNew_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmCustomerCardNew_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
