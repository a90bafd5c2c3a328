/*
 * A wizard step that collects a user name and password for an exchange key, checks that both are
 * non-empty, and then either reports the errors or passes the credentials, with the stored
 * version-5 context guid, to FiscalYear.SelectMaliYearAsync. The Cancel button raises a back
 * request through FiscalYear, and Register opens a registration web page. Pressing Enter in either
 * text box moves focus to the other box if it is empty, or otherwise clicks OK. Closing the form
 * disposes it, and the _isDisposed flag keeps later calls from disposing it again.
 */
using AccountingUi.Properties;
using AccountingDal.Settings.ApllicationSettings;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.WizardForms.New_Version
{
    public class frm11_ExchangeKey : frmWizardBaseFrom
    {
        /// <summary>
        /// Set once inside Dispose and read through IsDisposed, so code that runs after an await
        /// can tell the form is gone.
        /// </summary>
        private bool _isDisposed;
        private string _contextGuidVersion5;
        private IContainer components;
        private UcButtons btnCancel;
        private UcButtons btnRegister;
        private TextBox txtUserName;
        private TextBox txtPassword;
        internal Label label3;
        internal Label label2;
        private UcButtons btnOk;

        public string Version { get; private set; }

        /// <summary>
        /// True if Dispose has run here or the base form reports disposal; btnOk_OnClick checks it
        /// before calling FiscalYear.
        /// </summary>
        public bool IsDisposed => this._isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns here, so components and the base form are disposed only
                // once, even though FormClosed also calls Dispose(true).
                if (this._isDisposed)
                    return;
                this._isDisposed = true;
                this.components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// contextGuidVersion5 is kept for the OK step. A failure during setup is logged rather
        /// than thrown, so the form may still be created without all of its settings.
        /// </summary>
        public frm11_ExchangeKey(string contextGuid, string contextGuidVersion5, string version, FiscalYearHolder holder)
          : base(contextGuid, holder)
        {
            try
            {
                this.InitializeComponent();
                this.Version = version;
                this._contextGuidVersion5 = contextGuidVersion5;
                this.btnCancel.ForeColor = Color.White;
                this.btnRegister.ForeColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This is an async void handler, so an exception from the awaited back request cannot
        /// reach the caller and is logged here.
        /// </summary>
        private async void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                await FiscalYear.RaiseOnBackRequest(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form is disposed as soon as it closes rather than being kept for reuse.
            this.Dispose(true);
        }

        private void txtTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox textBox))
                    return;
                // Both text boxes share these Enter and Leave handlers, which switch between the
                // focused and unfocused background colors.
                textBox.BackColor = APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtTitle_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox textBox))
                    return;
                textBox.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnRegister_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the address with the shell's default handler; a failure, such as having no
                // handler, is only logged.
                System.Diagnostics.Process.Start("http://webservice-portal.example/webservice/webservice.aspx");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            // Collects the validation errors; its HasError value picks the branch in the finally
            // block.
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();


            try
            {
                // Only a null or empty value fails this check; a value made only of spaces passes.
                if (string.IsNullOrEmpty(txtUserName.Text))
                    result.AddError("نام کاربری صحیح نمی باشد".GetTranslate());

                if (string.IsNullOrEmpty(txtPassword.Text))
                    result.AddError("رمز عبور صحیح نمی باشد".GetTranslate());


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The caught exception is stored in result along with any validation errors.
                result.AddReturnedValue(ex);
            }
            finally
            {
                // The finally block runs after validation in every case, but does nothing if the
                // form was already disposed.
                if (!this.IsDisposed)
                {
                    if (result.HasError)
                    {
                        await FiscalYear.RaiseOnActionResponseAsync(result, "خطا در ثبت کلید تبادل".GetTranslate());
                    }
                    else
                    {
                        // The credentials are passed through FixString before being handed on
                        // together with this form, Context and the version-5 guid.
                        await FiscalYear.SelectMaliYearAsync(this,
                            Context,
                            _contextGuidVersion5,
                            txtUserName.Text.FixString(), txtPassword.Text.FixString());
                    }
                }
            }

        }

        private void txtUserName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // For example, if the user name is typed and the password is empty, Enter moves
                // focus to the password box; if both are filled, Enter clicks OK.
                if (e.KeyCode != Keys.Return)
                    return;
                if (string.IsNullOrEmpty(this.txtPassword.Text))
                    this.txtPassword.Focus();
                else
                    this.btnOk.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                if (string.IsNullOrEmpty(this.txtUserName.Text))
                    this.txtUserName.Focus();
                else
                    this.btnOk.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The tab order runs user name 0, password 1, OK 2, Register 3, Cancel 4, and the password
        /// box hides its characters.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.btnCancel.CornerType = default(EnButtonCornerType);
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
            this.btnCancel.Type = EnButtonType.Normal;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnRegister.BackColor = Color.Transparent;
            this.btnRegister.CornerType = default(EnButtonCornerType);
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
            this.btnRegister.Type = EnButtonType.Normal;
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
            this.btnOk.CornerType = default(EnButtonCornerType);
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
            this.BackgroundImage = Resources.RightSide;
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
