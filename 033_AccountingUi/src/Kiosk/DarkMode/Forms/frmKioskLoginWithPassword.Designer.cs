namespace AccountingUi.Kiosk.DarkMode.Forms
{
    partial class frmKioskLoginWithPassword
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlOk = new DevComponents.DotNetBar.PanelEx();
            this.lblOk = new System.Windows.Forms.Label();
            this.pnlBack = new DevComponents.DotNetBar.PanelEx();
            this.lblBack = new System.Windows.Forms.Label();
            this.pnlOk.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("PeydaWeb ExtBd", 24F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(253, 171, 6);
            this.lblTitle.Location = new System.Drawing.Point(0, 20);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(581, 60);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUserName
            // 
            this.lblUserName.ForeColor = System.Drawing.Color.White;
            this.lblUserName.Location = new System.Drawing.Point(391, 100);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(150, 36);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new System.Drawing.Font("B Yekan", 16F);
            this.txtUserName.Location = new System.Drawing.Point(40, 100);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(340, 40);
            this.txtUserName.TabIndex = 2;
            // 
            // lblPassword
            // 
            this.lblPassword.ForeColor = System.Drawing.Color.White;
            this.lblPassword.Location = new System.Drawing.Point(391, 160);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(150, 36);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "[کلمه عبور]";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("B Yekan", 16F);
            this.txtPassword.Location = new System.Drawing.Point(40, 160);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(340, 40);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblMessage.Location = new System.Drawing.Point(0, 215);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(581, 36);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlOk
            // 
            this.pnlOk.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlOk.Controls.Add(this.lblOk);
            this.pnlOk.Location = new System.Drawing.Point(300, 270);
            this.pnlOk.Name = "pnlOk";
            this.pnlOk.Size = new System.Drawing.Size(240, 62);
            this.pnlOk.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlOk.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlOk.Style.CornerDiameter = 15;
            this.pnlOk.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlOk.TabIndex = 6;
            // 
            // lblOk
            // 
            this.lblOk.BackColor = System.Drawing.Color.Transparent;
            this.lblOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOk.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblOk.ForeColor = System.Drawing.Color.Black;
            this.lblOk.Name = "lblOk";
            this.lblOk.Text = "[ورود]";
            this.lblOk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOk.Click += new System.EventHandler(this.lblOk_Click);
            // 
            // pnlBack
            // 
            this.pnlBack.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlBack.Controls.Add(this.lblBack);
            this.pnlBack.Location = new System.Drawing.Point(40, 270);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(240, 62);
            this.pnlBack.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlBack.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlBack.Style.CornerDiameter = 15;
            this.pnlBack.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlBack.TabIndex = 7;
            // 
            // lblBack
            // 
            this.lblBack.BackColor = System.Drawing.Color.Transparent;
            this.lblBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBack.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblBack.ForeColor = System.Drawing.Color.Black;
            this.lblBack.Name = "lblBack";
            this.lblBack.Text = "[بازگشت]";
            this.lblBack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBack.Click += new System.EventHandler(this.lblBack_Click);
            // 
            // frmKioskLoginWithPassword
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(581, 360);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pnlOk);
            this.Controls.Add(this.pnlBack);
            this.Font = new System.Drawing.Font("B Yekan", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmKioskLoginWithPassword";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.pnlOk.ResumeLayout(false);
            this.pnlBack.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblMessage;
        private DevComponents.DotNetBar.PanelEx pnlOk;
        private System.Windows.Forms.Label lblOk;
        private DevComponents.DotNetBar.PanelEx pnlBack;
        private System.Windows.Forms.Label lblBack;
    }
}
