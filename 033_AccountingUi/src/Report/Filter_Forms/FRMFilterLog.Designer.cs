using System;
using System.Windows.Forms;

namespace AccountingUi.Report.Filter_Forms
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMFilterLog : global::FormCustom.AccountingBaseForm
    {
        internal global::System.Windows.Forms.Button BTNGozaresh;
        internal global::AccountingUi.Report.UC.UCDate UcDate1;
        internal global::AccountingUi.Report.UC.UCDescription UcDescription1;
        internal global::AccountingUi.Report.UC.UCUser UcUser1;
        internal global::System.Windows.Forms.Panel Panel1;
        internal global::System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        internal global::System.Windows.Forms.ToolStripMenuItem CMSDate;
        internal global::System.Windows.Forms.ToolStripMenuItem CMSUser;
        internal global::System.Windows.Forms.ToolStripMenuItem CMSDescription;
        internal global::System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal global::System.Windows.Forms.ToolStripMenuItem CMSSave;
        internal global::AccountingUi.Report.UC.UCLogSection UcLogSection1;
        internal ToolStripMenuItem CMSSection;
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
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
            this.BTNGozaresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.BTNGozaresh.ContextMenuStrip = this.ContextMenuStrip1;
            this.BTNGozaresh.Location = new System.Drawing.Point(4, 3);
            this.BTNGozaresh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new System.Drawing.Size(594, 37);
            this.BTNGozaresh.TabIndex = 0;
            this.BTNGozaresh.Text = "[تهیه گزارش]";
            this.BTNGozaresh.UseVisualStyleBackColor = true;
            this.BTNGozaresh.Click += new System.EventHandler(this.BTNGozaresh_Click);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMSDate,
            this.CMSUser,
            this.CMSSection,
            this.CMSDescription,
            this.ToolStripSeparator1,
            this.CMSSave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(190, 120);
            // 
            // CMSDate
            // 
            this.CMSDate.Checked = true;
            this.CMSDate.CheckOnClick = true;
            this.CMSDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSDate.Name = "CMSDate";
            this.CMSDate.Size = new System.Drawing.Size(189, 22);
            this.CMSDate.Text = "[نمایش تاریخ]";
            this.CMSDate.Click += new System.EventHandler(this.CMSDate_Click);
            // 
            // CMSUser
            // 
            this.CMSUser.Checked = true;
            this.CMSUser.CheckOnClick = true;
            this.CMSUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSUser.Name = "CMSUser";
            this.CMSUser.Size = new System.Drawing.Size(189, 22);
            this.CMSUser.Text = "[نمایش کاربر]";
            this.CMSUser.Click += new System.EventHandler(this.CMSUser_Click);
            // 
            // CMSSection
            // 
            this.CMSSection.Checked = true;
            this.CMSSection.CheckOnClick = true;
            this.CMSSection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSSection.Name = "CMSSection";
            this.CMSSection.Size = new System.Drawing.Size(189, 22);
            this.CMSSection.Text = "[نمایش بخش لاگ گیری]";
            this.CMSSection.Click += new System.EventHandler(this.CMSSection_Click);
            // 
            // CMSDescription
            // 
            this.CMSDescription.Checked = true;
            this.CMSDescription.CheckOnClick = true;
            this.CMSDescription.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CMSDescription.Name = "CMSDescription";
            this.CMSDescription.Size = new System.Drawing.Size(189, 22);
            this.CMSDescription.Text = "[نمایش شرح]";
            this.CMSDescription.Click += new System.EventHandler(this.CMSDescription_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // CMSSave
            // 
            this.CMSSave.Name = "CMSSave";
            this.CMSSave.Size = new System.Drawing.Size(189, 22);
            this.CMSSave.Text = "[ذخیره تنظیمات فرم]";
            this.CMSSave.Click += new System.EventHandler(this.CMSSave_Click);
            // 
            // Panel1
            // 
            this.Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.Panel1.Controls.Add(this.BTNGozaresh);
            this.Panel1.Location = new System.Drawing.Point(14, 216);
            this.Panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(601, 41);
            this.Panel1.TabIndex = 6;
            // 
            // UcUser1
            // 
            this.UcUser1.ContextGuid = null;
            this.UcUser1.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcUser1.Enable = true;
            this.UcUser1.Location = new System.Drawing.Point(14, 78);
            this.UcUser1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.UcUser1.Name = "UcUser1";
            this.UcUser1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcUser1.Size = new System.Drawing.Size(598, 62);
            this.UcUser1.TabIndex = 3;
            this.UcUser1.Visible = false;
            this.UcUser1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcUser1.Resize += new System.EventHandler(this.UcDate1_Resize);
            // 
            // UcLogSection1
            // 
            this.UcLogSection1.ContextGuid = null;
            this.UcLogSection1.Enable = true;
            this.UcLogSection1.Location = new System.Drawing.Point(15, 111);
            this.UcLogSection1.LSection = "3";
            this.UcLogSection1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.UcLogSection1.Name = "UcLogSection1";
            this.UcLogSection1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcLogSection1.Size = new System.Drawing.Size(598, 62);
            this.UcLogSection1.TabIndex = 7;
            this.UcLogSection1.Visible = false;
            this.UcLogSection1.Resize += new System.EventHandler(this.UcDate1_Resize);
            // 
            // UcDescription1
            // 
            this.UcDescription1.ContextGuid = null;
            this.UcDescription1.Description = "%%";
            this.UcDescription1.Enable = true;
            this.UcDescription1.Location = new System.Drawing.Point(14, 46);
            this.UcDescription1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.UcDescription1.Name = "UcDescription1";
            this.UcDescription1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDescription1.SearchType = AccountingUi.Report.UC.ENStringSearchPosition.Contain;
            this.UcDescription1.Size = new System.Drawing.Size(598, 59);
            this.UcDescription1.TabIndex = 5;
            this.UcDescription1.Title = "[شرح سند]";
            this.UcDescription1.Visible = false;
            this.UcDescription1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcDescription1.Resize += new System.EventHandler(this.UcDate1_Resize);
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextGuid = null;
            this.UcDate1.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcDate1.Date1 = new System.DateTime(2024, 4, 24, 0, 0, 0, 0);
            this.UcDate1.Date2 = new System.DateTime(2024, 4, 24, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableDate = true;
            this.UcDate1.EnableLast30 = false;
            this.UcDate1.Location = new System.Drawing.Point(14, 18);
            this.UcDate1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDate1.SanadType = 0;
            this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.FiledUp;
            this.UcDate1.Size = new System.Drawing.Size(598, 181);
            this.UcDate1.TabIndex = 1;
            this.UcDate1.VisibleChanged += new System.EventHandler(this.UcNumber1_VisibleChanged);
            this.UcDate1.Resize += new System.EventHandler(this.UcDate1_Resize);
            // 
            // FRMFilterLog
            // 
            this.AcceptButton = this.BTNGozaresh;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7.0F, 13.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(628, 258);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.UcLogSection1);
            this.Controls.Add(this.UcUser1);
            this.Controls.Add(this.UcDescription1);
            this.Controls.Add(this.UcDate1);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش لاگ عملکرد کاربران]";
            this.Load += new System.EventHandler(this.FRMFilterRecep_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FactorType_KeyDown);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
