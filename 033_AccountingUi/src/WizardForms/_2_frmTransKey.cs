/*
 * Builds a two-field sign-in dialog entirely in code and checks it when OK is pressed. Both boxes
 * are checked in one pass, so every empty field is reported in a single message. The dialog ends
 * with OK only when neither box is blank. Until then, it either stays open or is dismissed with
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.WizardForms
{
    /// <summary>
    /// Asks for the data-exchange (web service) user name and password when none are stored
    /// (BazsaziDataBaje.InitCacheAsync). Closes with OK only when both are filled; the caller reads
    /// UserTabadol and PassTabadol and stores them.
    /// </summary>
    public class _2_frmTransKey : AccountingBaseForm
    {
        private readonly TextBox txtUserName;
        private readonly TextBox txtPassword;
        private readonly Button btnOk;
        private readonly Button btnCancel;

        public string Version { get; }
        /// <summary>
        /// Both values are read from the boxes only when the caller asks and are passed through
        /// FixString, while the blank checks in btnOk_Click look at the raw Text.
        /// </summary>
        public string UserTabadol => txtUserName.Text.FixString();
        public string PassTabadol => txtPassword.Text.FixString();

        public _2_frmTransKey(string contextGuid, string version) : base(contextGuid)
        {
            Version = version;
            var lblUserName = new Label { Text = "نام کاربری تبادلات", Location = new Point(250, 15), Size = new Size(150, 24), TextAlign = ContentAlignment.MiddleRight };
            txtUserName = new TextBox { Name = "txtUserName", Location = new Point(12, 15), Size = new Size(230, 24), TabIndex = 0 };
            var lblPassword = new Label { Text = "رمز عبور تبادلات", Location = new Point(250, 50), Size = new Size(150, 24), TextAlign = ContentAlignment.MiddleRight };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(12, 50), Size = new Size(230, 24), TabIndex = 1, UseSystemPasswordChar = true };
            btnOk = new Button { Name = "btnOk", Text = "تایید", Location = new Point(12, 90), Size = new Size(110, 30), TabIndex = 2 };
            // Because btnCancel carries DialogResult.Cancel and is also the CancelButton, clicking
            // it or pressing Escape closes the dialog with Cancel without any handler.
            btnCancel = new Button { Name = "btnCancel", Text = "انصراف", Location = new Point(132, 90), Size = new Size(110, 30), TabIndex = 3, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;

            SuspendLayout();
            ClientSize = new Size(412, 132);
            Controls.AddRange(new Control[] { lblUserName, txtUserName, lblPassword, txtPassword, btnOk, btnCancel });
            // Enter anywhere in the form raises btnOk's Click, so the same checks run as for a
            // mouse click.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "_2_frmTransKey";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "کلید تبادل";
            ResumeLayout(false);
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            // Errors are collected rather than returned at the first one, so a user who left both
            // boxes empty sees both messages together.
            var result = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrWhiteSpace(txtUserName.Text))
                    result.AddError("نام کاربری صحیح نمی باشد".GetTranslate());
                if (string.IsNullOrWhiteSpace(txtPassword.Text))
                    result.AddError("رمز عبور صحیح نمی باشد".GetTranslate());
                if (result.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(result, "خطا در ثبت کلید تبادل".GetTranslate());
                    return;
                }

                // OK is set only after both checks pass, so a caller that sees OK finds both
                // properties non-blank in the raw text.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failure is logged and DialogResult stays unset, so the dialog remains open for
                // another try.
                Log.Error(ex, "");
            }
        }
    }
}
