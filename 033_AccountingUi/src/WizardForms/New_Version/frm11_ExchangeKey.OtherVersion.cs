/*
 * A borderless wizard step collects a user name and password and passes them on for fiscal-year
 * selection. Pressing OK checks that both fields are non-empty. Errors go to
 * FiscalYear.RaiseOnActionResponseAsync; otherwise FiscalYear.SelectMaliYearAsync receives the
 * form, the context, the second context guid and both values after PacketParser.Text.FixString.
 * Cancel raises a back request, and closing the form disposes it once, guarded by a flag.
 */
using PacketParser;
using FormCustom;
using FormCustom.UC;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using AccountingDal.Settings;
using PacketParser.Business;
using PacketParser.Modems.SmartModem.Packets;
using System.Diagnostics;
using System.Net.Http;
using PacketParser.Web;
using PacketParser.Modems.ModemUtils.Packets;

namespace AccountingUi.WizardForms.New_Version {
    public class frm11_ExchangeKey : frmWizardBaseFrom {
        /// <summary>
        /// Set before anything is released, so a repeated Dispose call, such as one from FormClosed
        /// followed by another, returns at once.
        /// </summary>
        private bool _isDisposed;
        public string Version { get; private set; }
        /// <summary>
        /// Hides the base property so that the handlers see the form as disposed as soon as this
        /// class's Dispose has started.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing) {
            try {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            } catch (Exception e) {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private string _contextGuidVersion5;

        /// <summary>
        /// Exceptions are logged and not rethrown, so a failure here can leave a partly built form.
        /// </summary>
        public frm11_ExchangeKey(string contextGuid, string contextGuidVersion5, string version, FiscalYearHolder holder) : base(contextGuid, holder) {
            try {
                InitializeComponent();
                Version = version;
                _contextGuidVersion5 = contextGuidVersion5;
                // Set after InitializeComponent so it overrides the designer values.
                btnCancel.ForeColor = Color.White;
                btnRegister.ForeColor = Color.White;
            } catch (Exception e) {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Being async void, this handler must catch its own exceptions, since nothing awaits it.
        /// </summary>
        private async void btnCancel_OnClick(object sender, EventArgs e) {
            try {
                await FiscalYear.RaiseOnBackRequest(sender, e);
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e) {
            Dispose(true);
        }

        /// <summary>
        /// Shared Enter handler for both text boxes; a sender that is not a TextBox is ignored.
        /// </summary>
        private void txtTitle_Enter(object sender, EventArgs e) {
            try {
                var txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtTitle_Leave(object sender, EventArgs e) {
            try {
                var txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens the page through the shell; any failure is only logged.
        /// </summary>
        private void btnRegister_OnClick(object sender, EventArgs e) {
            try {
                Process.Start("http://registration.example/webservice/webservice.aspx");
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both checks run independently, so an empty user name and an empty password add two
        /// errors to the same result.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e) {
            var result = new ReturnedSaveFuncInfo();
            try {
                if (string.IsNullOrEmpty(txtUserName.Text)) result.AddError(Utilities.GetTranslate("نام کاربری صحیح نمی باشد"));
                if (string.IsNullOrEmpty(txtPassword.Text)) result.AddError(Utilities.GetTranslate("رمز عبور صحیح نمی باشد"));
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                result.AddReturnedValue(ex);
            } finally {
                // The finally block runs even after a caught exception, so the result is still
                // reported unless the form is already disposed.
                if (!IsDisposed)
                    if (result.HasError) await FiscalYear.RaiseOnActionResponseAsync(result, Utilities.GetTranslate("خطا در ثبت کلید تبادل"));
                    else await FiscalYear.SelectMaliYearAsync(this, Context, _contextGuidVersion5, PacketParser.Text.FixString(txtUserName.Text), PacketParser.Text.FixString(txtPassword.Text));
            }
        }

        /// <summary>
        /// Return in the user name box moves focus to an empty password box, or otherwise clicks
        /// OK. The password handler below mirrors this.
        /// </summary>
        private void txtUserName_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode != Keys.Return) return;

                if (string.IsNullOrEmpty(txtPassword.Text)) txtPassword.Focus();
                else btnOk.PerformClick();
            } catch (Exception exception) {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode != Keys.Return) return;

                if (string.IsNullOrEmpty(txtUserName.Text)) txtUserName.Focus();
                else btnOk.PerformClick();
            } catch (Exception exception) {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private System.ComponentModel.IContainer components;
        private UcButtons btnCancel;
        private UcButtons btnRegister;
        private TextBox txtUserName;
        private TextBox txtPassword;
        internal Label label3;
        internal Label label2;
        private UcButtons btnOk;

        /// <summary>
        /// Sets up the designer layout. The tab order runs user name, password, OK, register,
        /// cancel, and the buttons are anchored to the bottom.
        /// </summary>
        private void InitializeComponent() {
            this.btnCancel = new UcButtons();
            this.btnRegister = new UcButtons();
            this.txtUserName = new TextBox();
            this.txtPassword = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.btnOk = new UcButtons();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.Rounded;
            this.btnCancel.DisplayText = "[انصراف]";
            this.btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(16, 251);
            this.btnCancel.Margin = new Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(342, 33);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.TitleFont = new Font("B Yekan", 12F);
            this.btnCancel.Type = EnButtonType.Default;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnRegister.BackColor = Color.Transparent;
            this.btnRegister.CornerType = EnButtonCornerType.Rounded;
            this.btnRegister.DisplayText = "[ثبت نام وب سرویس]";
            this.btnRegister.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnRegister.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnRegister.IsShowMoreDetails = false;
            this.btnRegister.Location = new Point(16, 216);
            this.btnRegister.Margin = new Padding(4, 5, 4, 5);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.RightToLeft = RightToLeft.Yes;
            this.btnRegister.Size = new Size(342, 33);
            this.btnRegister.TabIndex = 3;
            this.btnRegister.TitleFont = new Font("B Yekan", 12F);
            this.btnRegister.Type = EnButtonType.Default;
            this.btnRegister.OnClick += new UcButtons.OnClickEventHandler(this.btnRegister_OnClick);
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUserName.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.txtUserName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtUserName.Location = new Point(12, 43);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.RightToLeft = RightToLeft.Yes;
            this.txtUserName.Size = new Size(346, 32);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.TextAlign = HorizontalAlignment.Center;
            this.txtUserName.Enter += new EventHandler(this.txtTitle_Enter);
            this.txtUserName.KeyDown += new KeyEventHandler(this.txtUserName_KeyDown);
            this.txtUserName.Leave += new EventHandler(this.txtTitle_Leave);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassword.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.txtPassword.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtPassword.Location = new Point(12, 115);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.RightToLeft = RightToLeft.Yes;
            this.txtPassword.Size = new Size(346, 32);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.TextAlign = HorizontalAlignment.Center;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Enter += new EventHandler(this.txtTitle_Enter);
            this.txtPassword.KeyDown += new KeyEventHandler(this.txtPassword_KeyDown);
            this.txtPassword.Leave += new EventHandler(this.txtTitle_Leave);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label3.ForeColor = Color.FromArgb(65, 81, 220);
            this.label3.Location = new Point(293, 83);
            this.label3.Name = "label3";
            this.label3.Size = new Size(69, 24);
            this.label3.TabIndex = 19;
            this.label3.Text = "[رمزعبور]";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label2.ForeColor = Color.FromArgb(65, 81, 220);
            this.label2.Location = new Point(278, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(84, 24);
            this.label2.TabIndex = 20;
            this.label2.Text = "[نام کاربری]";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "[ثبت کلید تبادل]";
            this.btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(16, 180);
            this.btnOk.Margin = new Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(342, 33);
            this.btnOk.TabIndex = 2;
            this.btnOk.TitleFont = new Font("B Yekan", 12F);
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // frm11_ExchangeKey
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BackgroundImage = AccountingUi.Properties.Resources.RightSide;
            this.ClientSize = new Size(371, 298);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm11_ExchangeKey";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TransparencyKey = Color.Gainsboro;
            this.FormClosed += new FormClosedEventHandler(this.frm05_WellCome_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
