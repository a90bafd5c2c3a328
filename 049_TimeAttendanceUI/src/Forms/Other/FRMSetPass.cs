/*
 * Runs a borderless dialog that replaces the global password held by the ClsSystem instance for
 * this form's context. The OK handler checks three things in order: the current password matches
 * the stored one, the new password has at least 3 characters, and the confirmation matches. Only
 * when all three pass does it write the new value and close with DialogResult.OK. Each failed
 * check shows an error and returns early, leaving the stored password unchanged. With KeyPreview
 * on, the form sees keys first, so Return moves focus forward and Escape cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Forms;
using PacketParser.Entities;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.Settings;
using BaseFormConfig = FormCustom.BaseFormConfig;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace TimeAttendanceUI.Forms.Other
{
    public class FRMSetPass : BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        internal TextBox New2;
        internal Label Label3;
        internal TextBox New1;
        internal Label Label2;
        internal TextBox TXTPas;
        internal Label Label1;
        internal Label Label4;
        internal Button OK_Button;
        internal Button Cancel_Button;
        /// <summary>
        /// A null config is passed to the base. ContextGuid then picks which ClsSystem instance is
        /// read and written.
        /// </summary>
        public FRMSetPass(string contextGuid) : base(contextGuid, (BaseFormConfig)null)
        {
            InitializeComponent();
        }
        private void OK_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The comparison is ordinal and case-sensitive. On a mismatch the current-password
                // box is cleared and refocused.
                if (TXTPas.Text != ClsSystem.GetClsSystem(ContextGuid).GlobalPass)
                {
                    TXTPas.Focus();
                    TXTPas.Text = "";
                    Utility.MessageBoxShowError( "رمز وارد شده صحیح نیست",ContextGuid);
                    return;
                }
                // Length counts UTF-16 chars. For example, "ab" (2) or an empty box is rejected,
                // while "abc" (3) passes.
                if (New1.Text.Length < 3)
                {
                    New1.Focus();
                    Utility.MessageBoxShowError( "کلمه عبور باید حداقل 3 حرف باشد",ContextGuid);
                    return;
                }
                // Both new fields are cleared on a mismatch so they must be retyped. The verified
                // current password stays in its box.
                if (New1.Text != New2.Text)
                {
                    New1.Focus();
                    New1.Text = "";
                    New2.Text = "";
                    Utility.MessageBoxShowError( "کلمه عبور وارد شده مطابقت ندارد",ContextGuid);
                    return;
                }

                ClsSystem.GetClsSystem(ContextGuid).GlobalPass = New1.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the dialog stays open with no
                // DialogResult set.
                WebErrorLog.ErrorLogInstance.StartLog(ex,"","OK_Button_Click");
            }
        }

        private void Cancel_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,"","Cancel_Button_Click");
            }
        }
        /// <summary>
        /// All three text boxes share this handler through the sender cast. Selecting all lets
        /// typing replace the old contents.
        /// </summary>
        private void TXTPas_Enter(object sender, System.EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
                ((TextBox)sender).BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,"","TXTPas_Enter");
            }
        }
        private void TXTPas_Leave(object sender, System.EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,"","TXTPas_Leave");
            }
        }
        private void FRMSetPass_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        // Moves forward by TabIndex over tab stops only, wrapping at the end:
                        // TXTPas (1) → New1 (3) → New2 (5) → OK (6). Cancel_Button has TabStop
                        // false, so it is skipped.
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        // Escape closes with Cancel without any checks, the same as the Cancel
                        // button.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception oEX)
            {
                WebErrorLog.ErrorLogInstance.StartLog(oEX,"","FRMSetPass_KeyDown");
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            New2 = new TextBox();
            Label3 = new Label();
            New1 = new TextBox();
            Label2 = new Label();
            TXTPas = new TextBox();
            Label1 = new Label();
            Label4 = new Label();
            OK_Button = new Button();
            Cancel_Button = new Button();
            SuspendLayout();
            // 
            // New2
            // 
            New2.Location = new Point(14, 90);
            New2.Name = "New2";
            New2.PasswordChar = '*';
            New2.Size = new Size(195, 22);
            New2.TabIndex = 5;
            New2.Enter += TXTPas_Enter;
            New2.Leave += TXTPas_Leave;
            // 
            // Label3
            // 
            Label3.ForeColor = Color.Red;
            Label3.Location = new Point(217, 88);
            Label3.Name = "Label3";
            Label3.Size = new Size(117, 25);
            Label3.TabIndex = 4;
            Label3.Text = "[تکرار رمز] :";
            Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // New1
            // 
            New1.Location = new Point(14, 60);
            New1.Name = "New1";
            New1.PasswordChar = '*';
            New1.Size = new Size(195, 22);
            New1.TabIndex = 3;
            New1.Enter += TXTPas_Enter;
            New1.Leave += TXTPas_Leave;
            // 
            // Label2
            // 
            Label2.ForeColor = Color.Red;
            Label2.Location = new Point(216, 60);
            Label2.Name = "Label2";
            Label2.Size = new Size(117, 25);
            Label2.TabIndex = 2;
            Label2.Text = "[رمز جدید] :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTPas
            // 
            TXTPas.Location = new Point(14, 13);
            TXTPas.Name = "TXTPas";
            TXTPas.PasswordChar = '*';
            TXTPas.Size = new Size(195, 22);
            TXTPas.TabIndex = 1;
            TXTPas.Enter += TXTPas_Enter;
            TXTPas.Leave += TXTPas_Leave;
            // 
            // Label1
            // 
            Label1.ForeColor = Color.Red;
            Label1.Location = new Point(217, 13);
            Label1.Name = "Label1";
            Label1.Size = new Size(117, 25);
            Label1.TabIndex = 0;
            Label1.Text = "[رمز فعلی] :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label4
            // 
            Label4.ForeColor = Color.Red;
            Label4.Location = new Point(14, 36);
            Label4.Name = "Label4";
            Label4.Size = new Size(292, 25);
            Label4.TabIndex = 8;
            Label4.Text = "__________________________________________";
            Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // OK_Button
            // 
            OK_Button.Anchor =  AnchorStyles.Bottom | AnchorStyles.Left;
            OK_Button.ForeColor = Color.White;
            OK_Button.Location = new Point(101, 131);
            OK_Button.Name = "OK_Button";
            OK_Button.Size = new Size(83, 23);
            OK_Button.TabIndex = 6;
            OK_Button.Text = "[تائید]";
            OK_Button.Click += OK_Button_Click;
            // 
            // Cancel_Button
            // 
            Cancel_Button.Anchor =  AnchorStyles.Bottom | AnchorStyles.Left;
            Cancel_Button.DialogResult = DialogResult.Cancel;
            Cancel_Button.ForeColor = Color.White;
            Cancel_Button.Location = new Point(12, 131);
            Cancel_Button.Name = "Cancel_Button";
            Cancel_Button.Size = new Size(83, 23);
            Cancel_Button.TabIndex = 7;
            Cancel_Button.TabStop = false;
            Cancel_Button.Text = "[لغو]";
            Cancel_Button.Click += Cancel_Button_Click;
            // 
            // FRMSetPass
            // 
            AutoScaleDimensions = new SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size(306, 166);
            Controls.Add(Cancel_Button);
            Controls.Add(OK_Button);
            Controls.Add(New2);
            Controls.Add(Label3);
            Controls.Add(New1);
            Controls.Add(Label2);
            Controls.Add(TXTPas);
            Controls.Add(Label1);
            Controls.Add(Label4);
            Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            MaximumSize = new Size(306, 166);
            MinimumSize = new Size(306, 166);
            Name = "FRMSetPass";
            RightToLeft = RightToLeft.Yes;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FRMSetPass";
            KeyDown += FRMSetPass_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
