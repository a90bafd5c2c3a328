/*
 * Shows the penalty and earlier relief of one delayed installment and saves a new penalty-relief
 * amount for it. The constructor starts SetDataAsync in the background, and it fills the two
 * amount labels on the UI thread once the window handle exists. The save handler checks the
 * entered amount against the displayed penalty, reloads the installment through AghsatMBusiness,
 * sets its PenaltyRelief and saves it. Dispose cancels the fill task through the shared token
 * source, so a late fill cannot touch disposed controls.
 */
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Aghsat.AghsatM.DelayedInstallments
{
    public class frmPenaltyRelief : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once; FormClosed calls
        /// Dispose(true) and the framework may call it again.
        /// </summary>
        bool _isDisposed;

        /// <summary>
        /// Owned by the form: created in the constructor, then cancelled, disposed and cleared in
        /// Dispose.
        /// </summary>
        private CancellationTokenSource _setDataToken;

        private IContainer components;
        private UcGroupBox grpPublicInfo;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        internal Label lblPenaltyPrice;
        internal Label Label1;
        internal Label label2;
        internal Label lblPenaltyRelief;
        internal Label label4;
        private TextBoxFa txtPenaltyRelief;

        public AghsatMDelayModel Model { get; private set; }
        /// <summary>
        /// Hides the base property so the fill task sees the form as gone as soon as our Dispose
        /// starts, before base disposal finishes.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if (Model == null || IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms and checks
                // disposal and cancellation after each wait; if no handle appears within the 60 s
                // token lifetime, the labels keep "---".
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    // Checked again here because the form may close between posting the delegate
                    // and running it.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // A null model shows 0 in both labels.
                        lblPenaltyPrice.Text = (Model?.PenaltyPrice ?? 0).NpToString();
                        lblPenaltyRelief.Text = (Model?.PenaltyRelief ?? 0).NpToString();
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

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
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        public frmPenaltyRelief(string contextGuid, AghsatMDelayModel model)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Model = model;

                // The token cancels itself after 60,000 ms, which bounds the handle wait.
                _setDataToken = new CancellationTokenSource(60_000);
                var token = _setDataToken.Token;
                // Fire-and-forget: SetDataAsync catches and logs its own exceptions.
                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        private void frmPenaltyRelief_FormClosed(object sender, FormClosedEventArgs e)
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
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        /// <summary>
        /// The checks run in order and the first failure records an error and returns. Example:
        /// with a penalty of 500, an entry of 600 fails the upper-limit check; 0 passes it but
        /// fails the positive check; 500 is accepted. The limit comes from the label text, not from
        /// Model.
        /// </summary>
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            var returned = new ReturnedSaveFuncInfo();

            try
            {
                try
                {
                    if ((Model?.Guid ?? Guid.Empty) == Guid.Empty)
                    {
                        returned.AddError(Utilities.GetTranslate("اطلاعات ورودی معتبر نمی باشد"), "", $"{nameof(btnSabt_OnClick)}");
                        return;
                    }

                    if (Utilities.ParseToDecimal(lblPenaltyPrice.Text) <= 0)
                    {
                        returned.AddError(Utilities.GetTranslate("قسط انتخاب شده مشمول جریمه نمی باشد"), "", $"{nameof(btnSabt_OnClick)}");
                        return;
                    }

                    if (Utilities.ParseToDecimal(lblPenaltyPrice.Text) < txtPenaltyRelief.Value)
                    {
                        returned.AddError(Utilities.GetTranslate("مبلغ بخشودگی جریمه نمی تواند از مبلغ جریمه بیشتر باشد"), "", $"{nameof(btnSabt_OnClick)}");
                        return;
                    }

                    if (txtPenaltyRelief.Value <= 0)
                    {
                        returned.AddError(Utilities.GetTranslate("لطفا مبلغ بخشودگی جریمه را وارد نمایید"), "", $"{nameof(btnSabt_OnClick)}");
                        return;
                    }

                    // Reloads the installment instead of saving Model, and only PenaltyRelief is
                    // changed, to the entered value.
                    var model = await AghsatMBusiness.GetAsync(ContextGuid, Model.Guid);
                    if (model == null)
                    {
                        returned.AddError(Utilities.GetTranslate("قسط انتخاب شده یافت نشد"), "", $"{nameof(btnSabt_OnClick)}");
                        return;
                    }

                    model.PenaltyRelief = txtPenaltyRelief.Value;
                    returned.AddReturnedValue(await model.SaveAsync(system), ReturnedState.Successful, $"{nameof(btnSabt_OnClick)}");
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    returned.AddReturnedValue(exception, "", $"{nameof(btnSabt_OnClick)}");
                }
            }
            finally
            {
                // Runs on early returns too: with an error the message is shown and the dialog
                // stays open; otherwise it closes with OK.
                if (returned.HasError) await this.ShowReturnedSavedFuncInfoAsync(returned, "پیغام سیستم");
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void frmPenaltyRelief_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Uses PerformClick so that keys go through the same handlers, and the same
                    // checks, as the buttons.
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        private void txtPenaltyRelief_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Space fills in the whole displayed penalty, so the full penalty is forgiven.
                if (e.KeyCode != Keys.Space) return;
                txtPenaltyRelief.Value = lblPenaltyPrice.Text.ParseToDecimal();
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        /// <summary>
        /// Builds the layout. The relief box has TabIndex 0, so it takes focus first, and it
        /// accepts at most 19 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPublicInfo = new UcGroupBox();
            this.btnSabt = new UcButtons();
            this.btn_cancel = new UcButtons();
            this.lblPenaltyPrice = new Label();
            this.Label1 = new Label();
            this.label2 = new Label();
            this.lblPenaltyRelief = new Label();
            this.label4 = new Label();
            this.txtPenaltyRelief = new TextBoxFa();
            this.SuspendLayout();
            // 
            // grpPublicInfo
            // 
            this.grpPublicInfo.BackColor = Color.Transparent;
            this.grpPublicInfo.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.Dock = DockStyle.Fill;
            this.grpPublicInfo.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.HeadHeight = 30;
            this.grpPublicInfo.IsShowHeader = false;
            this.grpPublicInfo.Location = new Point(0, 0);
            this.grpPublicInfo.Margin = new Padding(4, 5, 4, 5);
            this.grpPublicInfo.Name = "grpPublicInfo";
            this.grpPublicInfo.RightToLeft = RightToLeft.Yes;
            this.grpPublicInfo.Size = new Size(315, 225);
            this.grpPublicInfo.TabIndex = 12;
            this.grpPublicInfo.Title = "";
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnSabt.BackColor = Color.FromArgb(249, 250, 255);
            this.btnSabt.CornerType = default(EnButtonCornerType);
            this.btnSabt.Cursor = Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید](F5)";
            this.btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.Id = 0;
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new Point(12, 151);
            this.btnSabt.Margin = new Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = RightToLeft.Yes;
            this.btnSabt.Size = new Size(289, 30);
            this.btnSabt.TabIndex = 1;
            this.btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = EnButtonType.Save;
            this.btnSabt.OnClick += new UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btn_cancel.BackColor = Color.FromArgb(249, 250, 255);
            this.btn_cancel.CornerType = default(EnButtonCornerType);
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف](Esc)";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.Id = 0;
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(12, 186);
            this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(289, 30);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = default(EnButtonType);
            this.btn_cancel.OnClick += new UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // lblPenaltyPrice
            // 
            this.lblPenaltyPrice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblPenaltyPrice.BackColor = Color.FromArgb(249, 250, 255);
            this.lblPenaltyPrice.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblPenaltyPrice.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblPenaltyPrice.Location = new Point(12, 13);
            this.lblPenaltyPrice.Name = "lblPenaltyPrice";
            this.lblPenaltyPrice.Size = new Size(197, 33);
            this.lblPenaltyPrice.TabIndex = 16;
            this.lblPenaltyPrice.Text = "---";
            this.lblPenaltyPrice.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.AutoSize = true;
            this.Label1.BackColor = Color.FromArgb(249, 250, 255);
            this.Label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label1.Location = new Point(229, 20);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(76, 20);
            this.Label1.TabIndex = 15;
            this.Label1.Text = "[مبلغ جریمه]:";
            this.Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(249, 250, 255);
            this.label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.label2.Location = new Point(211, 57);
            this.label2.Name = "label2";
            this.label2.Size = new Size(94, 20);
            this.label2.TabIndex = 15;
            this.label2.Text = "[بخشودگی قبلی]:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPenaltyRelief
            // 
            this.lblPenaltyRelief.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblPenaltyRelief.BackColor = Color.FromArgb(249, 250, 255);
            this.lblPenaltyRelief.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblPenaltyRelief.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblPenaltyRelief.Location = new Point(12, 50);
            this.lblPenaltyRelief.Name = "lblPenaltyRelief";
            this.lblPenaltyRelief.Size = new Size(193, 33);
            this.lblPenaltyRelief.TabIndex = 16;
            this.lblPenaltyRelief.Text = "---";
            this.lblPenaltyRelief.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.FromArgb(249, 250, 255);
            this.label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.label4.Location = new Point(211, 93);
            this.label4.Name = "label4";
            this.label4.Size = new Size(97, 20);
            this.label4.TabIndex = 15;
            this.label4.Text = "[بخشودگی جدید]:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtPenaltyRelief
            // 
            this.txtPenaltyRelief.AllowEmpty = true;
            this.txtPenaltyRelief.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPenaltyRelief.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.txtPenaltyRelief.BackColorTextBoxWhenLostFocus = Color.White;
            this.txtPenaltyRelief.BackcolorTooltip = Color.Red;
            this.txtPenaltyRelief.CausesValidation = false;
            this.txtPenaltyRelief.CurrencyFormat = "";
            this.txtPenaltyRelief.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtPenaltyRelief.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtPenaltyRelief.ForeColorTooltip = Color.Black;
            this.txtPenaltyRelief.GetColoresFromSettingDLL = false;
            this.txtPenaltyRelief.HandleKeydown = true;
            this.txtPenaltyRelief.Location = new Point(12, 87);
            this.txtPenaltyRelief.Margin = new Padding(3, 5, 3, 5);
            this.txtPenaltyRelief.MaxLength = 19;
            this.txtPenaltyRelief.Name = "txtPenaltyRelief";
            this.txtPenaltyRelief.SendShiftTabAfterDown = true;
            this.txtPenaltyRelief.SendShiftTabAfterEnter = true;
            this.txtPenaltyRelief.SendTabAfterEnter = true;
            this.txtPenaltyRelief.SendTabAfterUP = true;
            this.txtPenaltyRelief.ShowHorofi = TextBoxFa.ENShowHorofi.Both;
            this.txtPenaltyRelief.ShowToolTipText = true;
            this.txtPenaltyRelief.Size = new Size(189, 32);
            this.txtPenaltyRelief.TabIndex = 0;
            this.txtPenaltyRelief.Text = "0";
            this.txtPenaltyRelief.TextAlign = HorizontalAlignment.Center;
            this.txtPenaltyRelief.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtPenaltyRelief.ToolTipPostFix = "";
            this.txtPenaltyRelief.TootTipDelay = 2000;
            this.txtPenaltyRelief.Value = 0m;
            this.txtPenaltyRelief.KeyDown += new KeyEventHandler(this.txtPenaltyRelief_KeyDown);
            // 
            // frmPenaltyRelief
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(315, 225);
            this.Controls.Add(this.txtPenaltyRelief);
            this.Controls.Add(this.lblPenaltyRelief);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPenaltyPrice);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.grpPublicInfo);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPenaltyRelief";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[بخشودگی جریمه قسط]";
            this.FormClosed += new FormClosedEventHandler(this.frmPenaltyRelief_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmPenaltyRelief_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
