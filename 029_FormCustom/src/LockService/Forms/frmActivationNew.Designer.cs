namespace FormCustom.LockService.Forms
{
    partial class frmActivationNew
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivationNew));
            this.Label3 = new System.Windows.Forms.Label();
            this.TXTActive = new System.Windows.Forms.TextBox();
            this.BTNOK = new System.Windows.Forms.Button();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnActiveBySite = new System.Windows.Forms.Button();
            this.Pbox_ActivationCode = new System.Windows.Forms.PictureBox();
            this.Panel4 = new System.Windows.Forms.Panel();
            this.LBLSamane = new System.Windows.Forms.Label();
            this.LBLCode = new System.Windows.Forms.Label();
            this.Label12 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label9 = new System.Windows.Forms.Label();
            this.Label10 = new System.Windows.Forms.Label();
            this.Timer1 = new System.Windows.Forms.Timer(this.components);
            this.GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pbox_ActivationCode)).BeginInit();
            this.Panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label3
            // 
            this.Label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Label3.AutoSize = true;
            this.Label3.BackColor = System.Drawing.Color.Transparent;
            this.Label3.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label3.Location = new System.Drawing.Point(477, 249);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(145, 23);
            this.Label3.TabIndex = 2;
            this.Label3.Text = "[کد فعال سازی را وارد کنید]:";
            this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTActive
            // 
            this.TXTActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTActive.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTActive.Location = new System.Drawing.Point(46, 283);
            this.TXTActive.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTActive.Name = "TXTActive";
            this.TXTActive.Size = new System.Drawing.Size(572, 32);
            this.TXTActive.TabIndex = 0;
            this.TXTActive.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TXTActive.TextChanged += new System.EventHandler(this.TXTActive_TextChanged);
            this.TXTActive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTActive_KeyDown);
            // 
            // BTNOK
            // 
            this.BTNOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNOK.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNOK.Image = ((System.Drawing.Image)(resources.GetObject("BTNOK.Image")));
            this.BTNOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNOK.Location = new System.Drawing.Point(16, 386);
            this.BTNOK.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new System.Drawing.Size(601, 50);
            this.BTNOK.TabIndex = 6;
            this.BTNOK.TabStop = false;
            this.BTNOK.Text = "[تـایید]";
            this.BTNOK.UseVisualStyleBackColor = true;
            this.BTNOK.Click += new System.EventHandler(this.BTNOK_Click);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBox1.Controls.Add(this.linkLabel1);
            this.GroupBox1.Controls.Add(this.btnActiveBySite);
            this.GroupBox1.Controls.Add(this.Pbox_ActivationCode);
            this.GroupBox1.Controls.Add(this.Panel4);
            this.GroupBox1.Controls.Add(this.Label3);
            this.GroupBox1.Controls.Add(this.TXTActive);
            this.GroupBox1.Controls.Add(this.Label12);
            this.GroupBox1.Controls.Add(this.Label4);
            this.GroupBox1.Controls.Add(this.Label9);
            this.GroupBox1.Controls.Add(this.Label10);
            this.GroupBox1.Location = new System.Drawing.Point(3, -6);
            this.GroupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GroupBox1.Size = new System.Drawing.Size(631, 383);
            this.GroupBox1.TabIndex = 8;
            this.GroupBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold);
            this.linkLabel1.Location = new System.Drawing.Point(13, 348);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.linkLabel1.Size = new System.Drawing.Size(142, 23);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.PelvoLor.example";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnActiveBySite
            // 
            this.btnActiveBySite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnActiveBySite.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnActiveBySite.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnActiveBySite.Location = new System.Drawing.Point(182, 199);
            this.btnActiveBySite.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnActiveBySite.Name = "btnActiveBySite";
            this.btnActiveBySite.Size = new System.Drawing.Size(251, 43);
            this.btnActiveBySite.TabIndex = 15;
            this.btnActiveBySite.TabStop = false;
            this.btnActiveBySite.Text = "[دریافت کد فعال سازی از طریق سایت]";
            this.btnActiveBySite.UseVisualStyleBackColor = true;
            this.btnActiveBySite.Click += new System.EventHandler(this.btnActiveBySite_Click);
            // 
            // Pbox_ActivationCode
            // 
            this.Pbox_ActivationCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Pbox_ActivationCode.Location = new System.Drawing.Point(9, 283);
            this.Pbox_ActivationCode.Margin = new System.Windows.Forms.Padding(0);
            this.Pbox_ActivationCode.Name = "Pbox_ActivationCode";
            this.Pbox_ActivationCode.Size = new System.Drawing.Size(33, 32);
            this.Pbox_ActivationCode.TabIndex = 14;
            this.Pbox_ActivationCode.TabStop = false;
            this.Pbox_ActivationCode.Visible = false;
            // 
            // Panel4
            // 
            this.Panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Panel4.Controls.Add(this.LBLSamane);
            this.Panel4.Controls.Add(this.LBLCode);
            this.Panel4.Location = new System.Drawing.Point(13, 59);
            this.Panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Panel4.Name = "Panel4";
            this.Panel4.Size = new System.Drawing.Size(605, 132);
            this.Panel4.TabIndex = 13;
            // 
            // LBLSamane
            // 
            this.LBLSamane.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLSamane.BackColor = System.Drawing.Color.Transparent;
            this.LBLSamane.Font = new System.Drawing.Font("B Titr", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLSamane.ForeColor = System.Drawing.Color.Blue;
            this.LBLSamane.Location = new System.Drawing.Point(-1, 75);
            this.LBLSamane.Name = "LBLSamane";
            this.LBLSamane.Size = new System.Drawing.Size(605, 47);
            this.LBLSamane.TabIndex = 7;
            this.LBLSamane.Text = "سامانه پیامک] : 30000000]";
            this.LBLSamane.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBLCode
            // 
            this.LBLCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLCode.BackColor = System.Drawing.Color.Transparent;
            this.LBLCode.Font = new System.Drawing.Font("B Titr", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLCode.ForeColor = System.Drawing.Color.Red;
            this.LBLCode.Location = new System.Drawing.Point(-1, 0);
            this.LBLCode.Name = "LBLCode";
            this.LBLCode.Size = new System.Drawing.Size(605, 75);
            this.LBLCode.TabIndex = 10;
            this.LBLCode.Text = "1234567890";
            this.LBLCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LBLCode.Click += new System.EventHandler(this.LBLCode_Click);
            // 
            // Label12
            // 
            this.Label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Label12.BackColor = System.Drawing.Color.Transparent;
            this.Label12.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label12.ForeColor = System.Drawing.Color.Red;
            this.Label12.Location = new System.Drawing.Point(39, 17);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(556, 29);
            this.Label12.TabIndex = 7;
            this.Label12.Text = "[جهت دریافت کد فعال سازی ، کد ذیل را به سامانه پیامک هوشمند 24 ساعته ارسال نمایید] .";
            this.Label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label4
            // 
            this.Label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Label4.BackColor = System.Drawing.Color.Transparent;
            this.Label4.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label4.Location = new System.Drawing.Point(379, 343);
            this.Label4.Name = "Label4";
            this.Label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Label4.Size = new System.Drawing.Size(166, 23);
            this.Label4.TabIndex = 6;
            this.Label4.Text = "05100000000-05100000001";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label9
            // 
            this.Label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Label9.BackColor = System.Drawing.Color.Transparent;
            this.Label9.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label9.Location = new System.Drawing.Point(545, 343);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(77, 23);
            this.Label9.TabIndex = 7;
            this.Label9.Text = "[پشتیبانی فنی] :";
            this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label10
            // 
            this.Label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Label10.BackColor = System.Drawing.Color.Transparent;
            this.Label10.Font = new System.Drawing.Font("B Titr", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label10.ForeColor = System.Drawing.Color.Blue;
            this.Label10.Location = new System.Drawing.Point(70, 305);
            this.Label10.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(496, 33);
            this.Label10.TabIndex = 8;
            this.Label10.Text = "____________________________________";
            this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Timer1
            // 
            this.Timer1.Enabled = true;
            this.Timer1.Interval = 1000;
            this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // frmActivationNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 442);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.BTNOK);
            this.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActivationNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[فعالسازی]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMActivation_FormClosed);
            this.Load += new System.EventHandler(this.FRMActivation_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMActivation_KeyDown);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pbox_ActivationCode)).EndInit();
            this.Panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.TextBox TXTActive;
        internal System.Windows.Forms.Button BTNOK;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label Label9;
        internal System.Windows.Forms.Label Label12;
        internal System.Windows.Forms.Label Label10;
        internal System.Windows.Forms.Label LBLSamane;
        internal System.Windows.Forms.Label LBLCode;
        internal System.Windows.Forms.Timer Timer1;
        internal System.Windows.Forms.PictureBox Pbox_ActivationCode;
        internal System.Windows.Forms.Button btnActiveBySite;
        internal System.Windows.Forms.Panel Panel4;
        private System.Windows.Forms.LinkLabel linkLabel1;
    }
}
