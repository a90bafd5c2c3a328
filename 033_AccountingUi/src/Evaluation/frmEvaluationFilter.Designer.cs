using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Report.UC.NewUserControls;
using PacketParser.Entities;
using FormCustom.UC;

namespace AccountingUi.Evaluation
{
    partial class frmEvaluationFilter
    {
        private IContainer components;
        private UcDateNew ucDate;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem mnuSave;
        internal Panel Panel1;
        private UcButtons btnReport;
        private ToolStripMenuItem mnuSanadNo;
        private UcNumberNew ucNumber;
        private ToolStripMenuItem mnuCashier;
        private UcCashierNew ucCashier;
        private UcDescriptionNew ucDescription;
        private ToolStripMenuItem mnuDescription;
        private ToolStripMenuItem mnuDate;
        private UcNumberNew ucSanadNumber;
        private ToolStripMenuItem mnuNumber;

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmEvaluationFilter));
            this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
            this.mnuDate = new ToolStripMenuItem();
            this.mnuNumber = new ToolStripMenuItem();
            this.mnuSanadNo = new ToolStripMenuItem();
            this.mnuCashier = new ToolStripMenuItem();
            this.mnuDescription = new ToolStripMenuItem();
            this.ToolStripSeparator1 = new ToolStripSeparator();
            this.mnuSave = new ToolStripMenuItem();
            this.Panel1 = new Panel();
            this.btnReport = new UcButtons();
            this.ucDate = new UcDateNew();
            this.ucNumber = new UcNumberNew();
            this.ucCashier = new UcCashierNew();
            this.ucDescription = new UcDescriptionNew();
            this.ucSanadNumber = new UcNumberNew();
            this.ContextMenuStrip1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.mnuDate,
            this.mnuNumber,
            this.mnuSanadNo,
            this.mnuCashier,
            this.mnuDescription,
            this.ToolStripSeparator1,
            this.mnuSave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new Size(191, 154);
            // 
            // mnuDate
            // 
            this.mnuDate.CheckOnClick = true;
            this.mnuDate.Name = "mnuDate";
            this.mnuDate.Size = new Size(190, 24);
            this.mnuDate.Text = "نمایش تاریخ";
            this.mnuDate.Click += new System.EventHandler(this.mnuDate_Click);
            // 
            // mnuNumber
            // 
            this.mnuNumber.CheckOnClick = true;
            this.mnuNumber.Name = "mnuNumber";
            this.mnuNumber.Size = new Size(190, 24);
            this.mnuNumber.Text = "نمایش شماره برگه";
            this.mnuNumber.Click += new System.EventHandler(this.mnuNumber_Click);
            // 
            // mnuSanadNo
            // 
            this.mnuSanadNo.CheckOnClick = true;
            this.mnuSanadNo.Name = "mnuSanadNo";
            this.mnuSanadNo.Size = new Size(190, 24);
            this.mnuSanadNo.Text = "نمایش شماره سند";
            this.mnuSanadNo.Click += new System.EventHandler(this.mnuSanadNo_Click);
            // 
            // mnuCashier
            // 
            this.mnuCashier.CheckOnClick = true;
            this.mnuCashier.Name = "mnuCashier";
            this.mnuCashier.Size = new Size(190, 24);
            this.mnuCashier.Text = "نمایش کاربر صادرکننده";
            this.mnuCashier.Click += new System.EventHandler(this.mnuCashier_Click);
            // 
            // mnuDescription
            // 
            this.mnuDescription.CheckOnClick = true;
            this.mnuDescription.Name = "mnuDescription";
            this.mnuDescription.Size = new Size(190, 24);
            this.mnuDescription.Text = "شرح سند";
            this.mnuDescription.Click += new System.EventHandler(this.mnuDescription_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new Size(187, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new Size(190, 24);
            this.mnuSave.Text = "ذخیره تنظیمات فرم";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnReport);
            this.Panel1.Location = new Point(8, 266);
            this.Panel1.Margin = new Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(527, 41);
            this.Panel1.TabIndex = 7;
            // 
            // btnReport
            // 
            this.btnReport.BackColor = Color.Transparent;
            this.btnReport.CornerType = EnButtonCornerType.None;
            this.btnReport.Cursor = Cursors.Hand;
            this.btnReport.DisplayText = "[تهیه گزارش]";
            this.btnReport.Dock = DockStyle.Fill;
            this.btnReport.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnReport.IsShowMoreDetails = false;
            this.btnReport.Location = new Point(0, 0);
            this.btnReport.Margin = new Padding(4, 5, 4, 5);
            this.btnReport.Name = "btnReport";
            this.btnReport.RightToLeft = RightToLeft.Yes;
            this.btnReport.Size = new Size(527, 41);
            this.btnReport.TabIndex = 155;
            this.btnReport.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Type = EnButtonType.Default;
            this.btnReport.OnClick += new UcButtons.OnClickEventHandler(this.btnReport_OnClick);
            // 
            // ucDate
            // 
            this.ucDate.BackColor = Color.Transparent;
            this.ucDate.Enable = true;
            this.ucDate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucDate.Location = new Point(2, 2);
            this.ucDate.Margin = new Padding(4, 5, 4, 5);
            this.ucDate.Name = "ucDate";
            this.ucDate.RightToLeft = RightToLeft.Yes;
            this.ucDate.SelectionType = GardeshHesab.Custom;
            this.ucDate.Size = new Size(538, 153);
            this.ucDate.TabIndex = 2;
            this.ucDate.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucDate.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucNumber
            // 
            this.ucNumber.BackColor = Color.Transparent;
            this.ucNumber.ContextGuid = null;
            this.ucNumber.Enable = true;
            this.ucNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucNumber.Location = new Point(1, 33);
            this.ucNumber.Margin = new Padding(4, 5, 4, 5);
            this.ucNumber.Name = "ucNumber";
            this.ucNumber.NumberFrom = -1;
            this.ucNumber.NumbersList = ((List<int>)(resources.GetObject("ucNumber.NumbersList")));
            this.ucNumber.NumberTo = int.MaxValue;
            this.ucNumber.RightToLeft = RightToLeft.Yes;
            this.ucNumber.SearchType = ENNumberSelectionType.Range;
            this.ucNumber.Size = new Size(539, 72);
            this.ucNumber.TabIndex = 11;
            this.ucNumber.Title = "[شماره برگه]";
            this.ucNumber.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucNumber.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucCashier
            // 
            this.ucCashier.BackColor = Color.Transparent;
            this.ucCashier.Enable = true;
            this.ucCashier.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCashier.Location = new Point(2, 93);
            this.ucCashier.Margin = new Padding(4, 5, 4, 5);
            this.ucCashier.Name = "ucCashier";
            this.ucCashier.RightToLeft = RightToLeft.Yes;
            this.ucCashier.Size = new Size(538, 91);
            this.ucCashier.TabIndex = 13;
            this.ucCashier.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucCashier.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucDescription
            // 
            this.ucDescription.BackColor = Color.Transparent;
            this.ucDescription.ContextGuid = null;
            this.ucDescription.Description = "%%";
            this.ucDescription.Enable = true;
            this.ucDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucDescription.Location = new Point(2, 123);
            this.ucDescription.Margin = new Padding(4, 5, 4, 5);
            this.ucDescription.Name = "ucDescription";
            this.ucDescription.RightToLeft = RightToLeft.Yes;
            this.ucDescription.SearchType = ENStringSearchPosition.Contains;
            this.ucDescription.Size = new Size(538, 74);
            this.ucDescription.TabIndex = 15;
            this.ucDescription.Title = "[شرح]";
            this.ucDescription.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucDescription.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucSanadNumber
            // 
            this.ucSanadNumber.BackColor = Color.Transparent;
            this.ucSanadNumber.ContextGuid = null;
            this.ucSanadNumber.Enable = true;
            this.ucSanadNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadNumber.Location = new Point(1, 63);
            this.ucSanadNumber.Margin = new Padding(4, 5, 4, 5);
            this.ucSanadNumber.Name = "ucSanadNumber";
            this.ucSanadNumber.NumberFrom = -1;
            this.ucSanadNumber.NumbersList = ((List<int>)(resources.GetObject("ucSanadNumber.NumbersList")));
            this.ucSanadNumber.NumberTo = int.MaxValue;
            this.ucSanadNumber.RightToLeft = RightToLeft.Yes;
            this.ucSanadNumber.SearchType = ENNumberSelectionType.Range;
            this.ucSanadNumber.Size = new Size(539, 72);
            this.ucSanadNumber.TabIndex = 17;
            this.ucSanadNumber.Title = "[شماره سند]";
            this.ucSanadNumber.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucSanadNumber.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // frmEvaluationFilter
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(542, 310);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.ucDescription);
            this.Controls.Add(this.ucCashier);
            this.Controls.Add(this.ucSanadNumber);
            this.Controls.Add(this.ucNumber);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.ucDate);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEvaluationFilter";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[گزارش تجدید ارزیابی]";
            this.FormClosed += new FormClosedEventHandler(this.frmAccountBallanceFilterNew_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmAccountBallanceFilterNew_KeyDown);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
