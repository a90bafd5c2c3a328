/*
 * Asks for a password and closes with OK only when the typed text equals the global password that
 * ClsSystem holds for this context. A mismatch clears the box, refocuses it and shows an error,
 * keeping the dialog open for another try. KeyPreview lets the form's KeyDown send Enter and
 * Escape to the two buttons. Kind is stored for callers and is not read anywhere in this class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.Settings;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// Asks for the program's global password (ClsSystem.GlobalPass, which FRMSetPass changes) before a protected
    /// action: the fiscal-year window's restore, edit and delete (ForMain) and the leave kinds' edit and delete
    /// (GetPassDefault). OK only when the typed text is the password.
    /// </summary>
    public class FrmGetPass : BaseForm
    {
        public enum GetPassEnum
        {
            ForMain,
            GetPassDefault
        }

        private System.ComponentModel.IContainer components = null;
        internal TextBox TXTPas;
        internal Label Label1;
        internal Button OK_Button;
        internal Button Cancel_Button;

        public GetPassEnum Kind { get; }

        public FrmGetPass(string contextGuid, GetPassEnum kind) : base(contextGuid)
        {
            Kind = kind;
            InitializeComponent();
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            try
            {
                // The comparison is exact: case matters and surrounding spaces are not trimmed.
                if (TXTPas.Text != ClsSystem.GetClsSystem(ContextGuid).GlobalPass)
                {
                    TXTPas.Focus();
                    TXTPas.Text = "";
                    Utility.MessageBoxShowError("رمز وارد شده صحیح نیست", ContextGuid);
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OK_Button_Click");
            }
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FrmGetPass_KeyDown(object sender, KeyEventArgs e)
        {
            // Both keys go through PerformClick, so Enter runs the same check as clicking OK.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                OK_Button.PerformClick();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Cancel_Button.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the controls out by hand on a borderless black form. KeyPreview is set so the form
        /// sees keys before the focused text box, which is how Enter and Escape work without
        /// AcceptButton or CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            TXTPas = new TextBox();
            Label1 = new Label();
            OK_Button = new Button();
            Cancel_Button = new Button();
            SuspendLayout();
            TXTPas.Location = new Point(14, 13);
            TXTPas.Name = "TXTPas";
            TXTPas.PasswordChar = '*';
            TXTPas.Size = new Size(195, 22);
            TXTPas.TabIndex = 1;
            Label1.ForeColor = Color.Red;
            Label1.Location = new Point(217, 13);
            Label1.Name = "Label1";
            Label1.Size = new Size(117, 25);
            Label1.Text = "[رمز عبور] :";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            OK_Button.ForeColor = Color.White;
            OK_Button.Location = new Point(101, 50);
            OK_Button.Name = "OK_Button";
            OK_Button.Size = new Size(83, 23);
            OK_Button.TabIndex = 2;
            OK_Button.Text = "[تائید]";
            OK_Button.Click += OK_Button_Click;
            Cancel_Button.ForeColor = Color.White;
            Cancel_Button.Location = new Point(12, 50);
            Cancel_Button.Name = "Cancel_Button";
            Cancel_Button.Size = new Size(83, 23);
            Cancel_Button.TabIndex = 3;
            Cancel_Button.Text = "[لغو]";
            Cancel_Button.Click += Cancel_Button_Click;
            AutoScaleDimensions = new SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size(340, 85);
            Controls.Add(Cancel_Button);
            Controls.Add(OK_Button);
            Controls.Add(TXTPas);
            Controls.Add(Label1);
            Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Name = "FrmGetPass";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FrmGetPass";
            KeyDown += FrmGetPass_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
