namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcTafsilNew
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rbtnSpecialCode = new System.Windows.Forms.RadioButton();
            this.rbtnAllCodes = new System.Windows.Forms.RadioButton();
            this.rbtnFromCode = new System.Windows.Forms.RadioButton();
            this.PanelBetweenCode = new System.Windows.Forms.Panel();
            this.txtCodeTo = new TextBoxCodeTafsil();
            this.txtCodeFrom = new TextBoxCodeTafsil();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.ucSelectHesab1 = new UcSelectHesab();
            this.UcPane1 = new UcFilterPanelNew();
            this.PanelBetweenCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbtnSpecialCode
            // 
            this.rbtnSpecialCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSpecialCode.AutoSize = true;
            this.rbtnSpecialCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnSpecialCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSpecialCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnSpecialCode.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnSpecialCode.Location = new System.Drawing.Point(400, 111);
            this.rbtnSpecialCode.Name = "rbtnSpecialCode";
            this.rbtnSpecialCode.Size = new System.Drawing.Size(126, 24);
            this.rbtnSpecialCode.TabIndex = 6;
            this.rbtnSpecialCode.Text = "[کد حساب بخصوص]";
            this.rbtnSpecialCode.UseVisualStyleBackColor = false;
            this.rbtnSpecialCode.CheckedChanged += new System.EventHandler(this.RBFromCode_CheckedChanged);
            // 
            // rbtnAllCodes
            // 
            this.rbtnAllCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnAllCodes.AutoSize = true;
            this.rbtnAllCodes.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnAllCodes.Checked = true;
            this.rbtnAllCodes.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllCodes.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnAllCodes.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnAllCodes.Location = new System.Drawing.Point(433, 147);
            this.rbtnAllCodes.Name = "rbtnAllCodes";
            this.rbtnAllCodes.Size = new System.Drawing.Size(93, 24);
            this.rbtnAllCodes.TabIndex = 7;
            this.rbtnAllCodes.TabStop = true;
            this.rbtnAllCodes.Text = "[کلیه حسابها]";
            this.rbtnAllCodes.UseVisualStyleBackColor = false;
            this.rbtnAllCodes.CheckedChanged += new System.EventHandler(this.RBFromCode_CheckedChanged);
            // 
            // rbtnFromCode
            // 
            this.rbtnFromCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnFromCode.AutoSize = true;
            this.rbtnFromCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnFromCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnFromCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnFromCode.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnFromCode.Location = new System.Drawing.Point(408, 74);
            this.rbtnFromCode.Name = "rbtnFromCode";
            this.rbtnFromCode.Size = new System.Drawing.Size(118, 24);
            this.rbtnFromCode.TabIndex = 5;
            this.rbtnFromCode.Text = "[بین دو کد حساب]";
            this.rbtnFromCode.UseVisualStyleBackColor = false;
            this.rbtnFromCode.CheckedChanged += new System.EventHandler(this.RBFromCode_CheckedChanged);
            // 
            // PanelBetweenCode
            // 
            this.PanelBetweenCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelBetweenCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.PanelBetweenCode.Controls.Add(this.txtCodeTo);
            this.PanelBetweenCode.Controls.Add(this.txtCodeFrom);
            this.PanelBetweenCode.Controls.Add(this.Label1);
            this.PanelBetweenCode.Controls.Add(this.Label2);
            this.PanelBetweenCode.Enabled = false;
            this.PanelBetweenCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.PanelBetweenCode.Location = new System.Drawing.Point(22, 71);
            this.PanelBetweenCode.Name = "PanelBetweenCode";
            this.PanelBetweenCode.Size = new System.Drawing.Size(372, 30);
            this.PanelBetweenCode.TabIndex = 8;
            // 
            // txtCodeTo
            // 
            this.txtCodeTo.Access = null;
            this.txtCodeTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCodeTo.BackColor = System.Drawing.Color.White;
            this.txtCodeTo.ContextGuid = null;
            this.txtCodeTo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtCodeTo.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.txtCodeTo.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.txtCodeTo.Location = new System.Drawing.Point(46, 2);
            this.txtCodeTo.Name = "txtCodeTo";
            this.txtCodeTo.Size = new System.Drawing.Size(86, 27);
            this.txtCodeTo.TabIndex = 7;
            this.txtCodeTo.TextChanged += new System.EventHandler(this.TXTCode1_TextChanged);
            // 
            // txtCodeFrom
            // 
            this.txtCodeFrom.Access = null;
            this.txtCodeFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCodeFrom.BackColor = System.Drawing.Color.White;
            this.txtCodeFrom.ContextGuid = null;
            this.txtCodeFrom.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtCodeFrom.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.txtCodeFrom.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.txtCodeFrom.Location = new System.Drawing.Point(222, 2);
            this.txtCodeFrom.Name = "txtCodeFrom";
            this.txtCodeFrom.Size = new System.Drawing.Size(100, 27);
            this.txtCodeFrom.TabIndex = 6;
            this.txtCodeFrom.TextChanged += new System.EventHandler(this.TXTCode1_TextChanged);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.Label1.Location = new System.Drawing.Point(328, 5);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(41, 21);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[از کد]:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label2.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.Label2.Location = new System.Drawing.Point(138, 5);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(38, 21);
            this.Label2.TabIndex = 1;
            this.Label2.Text = "[تا کد]:";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucSelectHesab1
            // 
            this.ucSelectHesab1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSelectHesab1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ucSelectHesab1.Enabled = false;
            this.ucSelectHesab1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSelectHesab1.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.ucSelectHesab1.Location = new System.Drawing.Point(22, 106);
            this.ucSelectHesab1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSelectHesab1.Name = "ucSelectHesab1";
            this.ucSelectHesab1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSelectHesab1.SelectedCode = ((long)(0));
            this.ucSelectHesab1.Size = new System.Drawing.Size(372, 34);
            this.ucSelectHesab1.TabIndex = 9;
            this.ucSelectHesab1.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.ShowExpandIcon = true;
            this.UcPane1.Size = new System.Drawing.Size(539, 181);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.Title1 = "[حساب تفصیلی]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // 
            // 
            // UcTafsilNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ucSelectHesab1);
            this.Controls.Add(this.PanelBetweenCode);
            this.Controls.Add(this.rbtnSpecialCode);
            this.Controls.Add(this.rbtnAllCodes);
            this.Controls.Add(this.rbtnFromCode);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcTafsilNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(539, 181);
            this.PanelBetweenCode.ResumeLayout(false);
            this.PanelBetweenCode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.RadioButton rbtnSpecialCode;
        private System.Windows.Forms.RadioButton rbtnAllCodes;
        private System.Windows.Forms.RadioButton rbtnFromCode;
        private System.Windows.Forms.Panel PanelBetweenCode;
        internal TextBoxCodeTafsil txtCodeTo;
        internal TextBoxCodeTafsil txtCodeFrom;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private UcSelectHesab ucSelectHesab1;
        private UcFilterPanelNew UcPane1;
    }
}
