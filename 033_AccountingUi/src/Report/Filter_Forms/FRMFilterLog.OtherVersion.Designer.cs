namespace AccountingUi.Report.Filter_Forms
{
    partial class FRMFilterLog
    {
        private System.ComponentModel.Container components;
        internal System.Windows.Forms.Button BTNGozaresh;
        internal AccountingUi.Report.UC.UCDate UcDate1;
        internal AccountingUi.Report.UC.UCDescription UcDescription1;
        internal AccountingUi.Report.UC.UCUser UcUser1;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        internal System.Windows.Forms.ToolStripMenuItem CMSDate;
        internal System.Windows.Forms.ToolStripMenuItem CMSUser;
        internal System.Windows.Forms.ToolStripMenuItem CMSDescription;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem CMSSave;
        internal AccountingUi.Report.UC.UCLogSection UcLogSection1;
        internal System.Windows.Forms.ToolStripMenuItem CMSSection;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BTNGozaresh = new System.Windows.Forms.Button();
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMSDate = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSUser = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSSection = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSDescription = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSSave = new System.Windows.Forms.ToolStripMenuItem();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.UcUser1 = new AccountingUi.Report.UC.UCUser();
            this.UcLogSection1 = new AccountingUi.Report.UC.UCLogSection();
            this.UcDescription1 = new AccountingUi.Report.UC.UCDescription();
            this.UcDate1 = new AccountingUi.Report.UC.UCDate();
            this.ContextMenuStrip1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNGozaresh
            // 
            this.BTNGozaresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BTNGozaresh.ContextMenuStrip = this.ContextMenuStrip1;
            this.BTNGozaresh.Location = new System.Drawing.Point(3, 3);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new System.Drawing.Size(508, 37);
            this.BTNGozaresh.TabIndex = 0;
            this.BTNGozaresh.Text = "تهیه گزارش";
            this.BTNGozaresh.UseVisualStyleBackColor = true;
            this.BTNGozaresh.Click += new System.EventHandler(this.BTNGozaresh_Click);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.CMSDate, this.CMSUser, this.CMSSection, this.CMSDescription, this.ToolStripSeparator1, this.CMSSave });
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(170, 142);
            // 
            // CMSDate
            // 
            this.CMSDate.Checked = true;
            this.CMSDate.CheckOnClick = true;
            this.CMSDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSDate.Name = "CMSDate";
            this.CMSDate.Size = new System.Drawing.Size(169, 22);
            this.CMSDate.Text = "نمایش تاریخ";
            this.CMSDate.Click += new System.EventHandler(this.CMSDate_Click);
            // 
            // CMSUser
            // 
            this.CMSUser.Checked = true;
            this.CMSUser.CheckOnClick = true;
            this.CMSUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSUser.Name = "CMSUser";
            this.CMSUser.Size = new System.Drawing.Size(169, 22);
            this.CMSUser.Text = "نمایش کاربر";
            this.CMSUser.Click += new System.EventHandler(this.CMSUser_Click);
            // 
            // CMSSection
            // 
            this.CMSSection.Checked = true;
            this.CMSSection.CheckOnClick = true;
            this.CMSSection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSSection.Name = "CMSSection";
            this.CMSSection.Size = new System.Drawing.Size(169, 22);
            this.CMSSection.Text = "نمایش بخش لاگ گیری";
            this.CMSSection.Click += new System.EventHandler(this.CMSSection_Click);
            // 
            // CMSDescription
            // 
            this.CMSDescription.Checked = true;
            this.CMSDescription.CheckOnClick = true;
            this.CMSDescription.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSDescription.Name = "CMSDescription";
            this.CMSDescription.Size = new System.Drawing.Size(169, 22);
            this.CMSDescription.Text = "نمایش شرح";
            this.CMSDescription.Click += new System.EventHandler(this.CMSDescription_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(166, 6);
            // 
            // CMSSave
            // 
            this.CMSSave.Name = "CMSSave";
            this.CMSSave.Size = new System.Drawing.Size(169, 22);
            this.CMSSave.Text = "ذخیره تنظیمات فرم";
            this.CMSSave.Click += new System.EventHandler(this.CMSSave_Click);
            // 
            // Panel1
            // 
            this.Panel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Panel1.Controls.Add(this.BTNGozaresh);
            this.Panel1.Location = new System.Drawing.Point(12, 205);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(514, 41);
            this.Panel1.TabIndex = 6;
            // 
            // UcUser1
            // 
            this.UcUser1.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcUser1.Location = new System.Drawing.Point(12, 78);
            this.UcUser1.Name = "UcUser1";
            this.UcUser1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcUser1.Size = new System.Drawing.Size(513, 62);
            this.UcUser1.TabIndex = 3;
            this.UcUser1.Visible = false;
            this.UcUser1.Resize += new System.EventHandler(this.UcDate1_Resize);
            this.UcUser1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcUser1.Load += new System.EventHandler(this.UcUser1.UCUser_Load);
            // 
            // UcLogSection1
            // 
            this.UcLogSection1.Enable = true;
            this.UcLogSection1.Location = new System.Drawing.Point(13, 111);
            this.UcLogSection1.LSection = "3";
            this.UcLogSection1.Name = "UcLogSection1";
            this.UcLogSection1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcLogSection1.Size = new System.Drawing.Size(513, 62);
            this.UcLogSection1.TabIndex = 7;
            this.UcLogSection1.Visible = false;
            this.UcLogSection1.Resize += new System.EventHandler(this.UcDate1_Resize);
            this.UcLogSection1.Load += new System.EventHandler(this.UcLogSection1.UCUser_Load);
            // 
            // UcDescription1
            // 
            this.UcDescription1.Enable = true;
            this.UcDescription1.Location = new System.Drawing.Point(12, 46);
            this.UcDescription1.Name = "UcDescription1";
            this.UcDescription1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDescription1.SearchType = AccountingUi.Report.UC.ENStringSearchPosition.Contain;
            this.UcDescription1.Size = new System.Drawing.Size(513, 59);
            this.UcDescription1.TabIndex = 5;
            this.UcDescription1.Title = "شرح سند";
            this.UcDescription1.Visible = false;
            this.UcDescription1.Resize += new System.EventHandler(this.UcDate1_Resize);
            this.UcDescription1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcDescription1.Load += new System.EventHandler(this.UcDescription1.UCDescription_Load);
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcDate1.Date1 = new System.DateTime(2016, 12, 24, 0, 0, 1, 0);
            this.UcDate1.Date2 = new System.DateTime(2016, 12, 24, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableLast30 = false;
            this.UcDate1.Location = new System.Drawing.Point(12, 18);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDate1.SanadType = System.Convert.ToInt16(0);
            this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.Daily;
            this.UcDate1.Size = new System.Drawing.Size(513, 181);
            this.UcDate1.TabIndex = 1;
            this.UcDate1.Resize += new System.EventHandler(this.UcDate1_Resize);
            this.UcDate1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcDate1.Load += new System.EventHandler(this.UcDate1.UCDate_Load);
            // 
            // FRMFilterLog
            // 
            this.AcceptButton = this.BTNGozaresh;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(538, 258);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.UcLogSection1);
            this.Controls.Add(this.UcUser1);
            this.Controls.Add(this.UcDescription1);
            this.Controls.Add(this.UcDate1);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterLog";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "گزارش لاگ عملکرد کاربران";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FactorType_KeyDown);
            this.Load += new System.EventHandler(this.FRMFilterRecep_Load);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
