using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;

namespace TimeAttendanceUI.Forms.Gharardads
{
    public partial class FrmGharardad : FormExtention
    {
        /// <summary>
        /// Resumes layout at the end; Esc returns Cancel, and users cannot edit grid rows directly.
        /// </summary>
        private void InitializeComponentPart4()
        {         
            this.BTNMore.Location = new System.Drawing.Point(9, 124);
            this.BTNMore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNMore.Name = "BTNMore";
            this.BTNMore.Size = new System.Drawing.Size(30, 21);
            this.BTNMore.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNMore.TabIndex = 17;
            this.BTNMore.TabStop = false;
            this.BTNMore.Text = "...";
            this.BTNMore.Click += new System.EventHandler(this.BTNMore_Click);
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(178, 7);
            this.labelX3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(99, 23);
            this.labelX3.TabIndex = 2;
            this.labelX3.Text = "[ ثبت قرارداد]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(632, 155);
            this.labelX2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(86, 23);
            this.labelX2.TabIndex = 18;
            this.labelX2.Text = "پیوست:";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(632, 188);
            this.labelX1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(86, 23);
            this.labelX1.TabIndex = 20;
            this.labelX1.Text = "[شرح]:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX8.Location = new System.Drawing.Point(178, 57);
            this.labelX8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(89, 23);
            this.labelX8.TabIndex = 6;
            this.labelX8.Text = "[پایان قرارداد]:";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TxtPeyvast.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtPeyvast.Border.Class = "TextBoxBorder";
            this.TxtPeyvast.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtPeyvast.Location = new System.Drawing.Point(9, 156);
            this.TxtPeyvast.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtPeyvast.MaxLength = 100;
            this.TxtPeyvast.Name = "TxtPeyvast";
            this.TxtPeyvast.Size = new System.Drawing.Size(620, 20);
            this.TxtPeyvast.TabIndex = 19;
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackColor = System.Drawing.Color.Transparent;
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX10.Location = new System.Drawing.Point(178, 32);
            this.labelX10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(86, 23);
            this.labelX10.TabIndex = 4;
            this.labelX10.Text = "[شروع قرارداد]:";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TxtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDesc.Location = new System.Drawing.Point(8, 188);
            this.TxtDesc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtDesc.MaxLength = 990000;
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtDesc.Size = new System.Drawing.Size(621, 232);
            this.TxtDesc.TabIndex = 21;
            this.CmbShift.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbShift.DisplayMember = "Name";
            this.CmbShift.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbShift.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbShift.FormattingEnabled = true;
            this.CmbShift.ItemHeight = 15;
            this.CmbShift.Location = new System.Drawing.Point(40, 124);
            this.CmbShift.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.CmbShift.Name = "CmbShift";
            this.CmbShift.Size = new System.Drawing.Size(588, 21);
            this.CmbShift.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbShift.TabIndex = 16;
            this.CmbShift.ValueMember = "Id";
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(632, 57);
            this.labelX7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(86, 23);
            this.labelX7.TabIndex = 8;
            this.labelX7.Text = "[کد شخص]:";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            this.CmbCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbCompany.DisplayMember = "Name";
            this.CmbCompany.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbCompany.FormattingEnabled = true;
            this.CmbCompany.ItemHeight = 15;
            this.CmbCompany.Location = new System.Drawing.Point(40, 92);
            this.CmbCompany.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.CmbCompany.Name = "CmbCompany";
            this.CmbCompany.Size = new System.Drawing.Size(588, 21);
            this.CmbCompany.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbCompany.TabIndex = 13;
            this.CmbCompany.ValueMember = "Id";
            // 
            // TXTDateRegister
            // 
            this.TXTDateRegister.AllowNull = false;
            this.TXTDateRegister.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDateRegister.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateRegister.EnterToTab = true;
            this.TXTDateRegister.EscToClose = true;
            this.TXTDateRegister.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.StandardStyle_FarsiCalendar;
            this.TXTDateRegister.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDateRegister.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateRegister.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateRegister.FocusTextSelect = true;
            this.TXTDateRegister.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTDateRegister.Location = new System.Drawing.Point(9, 9);
            this.TXTDateRegister.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTDateRegister.MessageEmptyShowDialog = false;
            this.TXTDateRegister.MessegeEmpty = "";
            this.TXTDateRegister.MessegeEmptyInFormRight = true;
            this.TXTDateRegister.MessegeEmptyShowInForm = false;
            this.TXTDateRegister.MiladiDate = new System.DateTime(2025, 6, 26, 19, 54, 0, 560);
            this.TXTDateRegister.Name = "TXTDateRegister";
            this.TXTDateRegister.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateRegister.ShowNameOfDayOnToolTip = false;
            this.TXTDateRegister.ShowToolTipText = false;
            this.TXTDateRegister.Size = new System.Drawing.Size(161, 20);
            this.TXTDateRegister.TabIndex = 3;
            this.TXTDateRegister.Text = "26/06/2025";
            this.TXTDateRegister.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateRegister.TootTipDelay = 500;
            // 
            // TxtEndDate
            // 
            this.TxtEndDate.AllowNull = false;
            this.TxtEndDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtEndDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtEndDate.EnterToTab = true;
            this.TxtEndDate.EscToClose = true;
            this.TxtEndDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.StandardStyle_FarsiCalendar;
            this.TxtEndDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtEndDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtEndDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtEndDate.FocusTextSelect = true;
            this.TxtEndDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TxtEndDate.Location = new System.Drawing.Point(9, 61);
            this.TxtEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtEndDate.MessageEmptyShowDialog = false;
            this.TxtEndDate.MessegeEmpty = "";
            this.TxtEndDate.MessegeEmptyInFormRight = true;
            this.TxtEndDate.MessegeEmptyShowInForm = false;
            this.TxtEndDate.MiladiDate = new System.DateTime(2025, 6, 26, 19, 54, 0, 576);
            this.TxtEndDate.Name = "TxtEndDate";
            this.TxtEndDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtEndDate.ShowNameOfDayOnToolTip = false;
            this.TxtEndDate.ShowToolTipText = false;
            this.TxtEndDate.Size = new System.Drawing.Size(161, 20);
            this.TxtEndDate.TabIndex = 7;
            this.TxtEndDate.Text = "26/06/2025";
            this.TxtEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtEndDate.TootTipDelay = 500;
            // 
            // TXTStartDate
            // 
            this.TXTStartDate.AllowNull = false;
            this.TXTStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDate.EnterToTab = true;
            this.TXTStartDate.EscToClose = true;
            this.TXTStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.StandardStyle_FarsiCalendar;
            this.TXTStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTStartDate.FocusTextSelect = true;
            this.TXTStartDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTStartDate.Location = new System.Drawing.Point(9, 35);
            this.TXTStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTStartDate.MessageEmptyShowDialog = false;
            this.TXTStartDate.MessegeEmpty = "";
            this.TXTStartDate.MessegeEmptyInFormRight = true;
            this.TXTStartDate.MessegeEmptyShowInForm = false;
            this.TXTStartDate.MiladiDate = new System.DateTime(2025, 6, 26, 19, 54, 0, 578);
            this.TXTStartDate.Name = "TXTStartDate";
            this.TXTStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTStartDate.ShowNameOfDayOnToolTip = false;
            this.TXTStartDate.ShowToolTipText = false;
            this.TXTStartDate.Size = new System.Drawing.Size(161, 20);
            this.TXTStartDate.TabIndex = 5;
            this.TXTStartDate.Text = "26/06/2025";
            this.TXTStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTStartDate.TootTipDelay = 500;
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Name = "tabItem1";
            this.tabItem1.Text = "[اطلاعات عمومی]";
            this.tabControlPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlPanel4.Controls.Add(this.DGrid);
            this.tabControlPanel4.Controls.Add(this.LblDescFormula);
            this.tabControlPanel4.Controls.Add(this.LblMandeh);
            this.tabControlPanel4.Controls.Add(this.labelX13);
            this.tabControlPanel4.Controls.Add(this.LblSumkosor);
            this.tabControlPanel4.Controls.Add(this.labelX15);
            this.tabControlPanel4.Controls.Add(this.labelX14);
            this.tabControlPanel4.Controls.Add(this.LblSumMazaya);
            this.tabControlPanel4.Controls.Add(this.BTNEdit);
            this.tabControlPanel4.Controls.Add(this.BTNADDMazaya);
            this.tabControlPanel4.Controls.Add(this.btnKosoratFormula);
            this.tabControlPanel4.Controls.Add(this.BTNAddKosorat);
            this.tabControlPanel4.Controls.Add(this.BTNDelete);
            this.tabControlPanel4.DisabledBackColor = System.Drawing.Color.Empty;
            this.tabControlPanel4.Location = new System.Drawing.Point(0, 26);
            this.tabControlPanel4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControlPanel4.Name = "tabControlPanel4";
            this.tabControlPanel4.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel4.Size = new System.Drawing.Size(728, 424);
            this.tabControlPanel4.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.tabControlPanel4.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.tabControlPanel4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel4.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.tabControlPanel4.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
                        | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel4.Style.GradientAngle = 90;
            this.tabControlPanel4.TabIndex = 1;
            this.tabControlPanel4.TabItem = this.tabItem4;
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGGharardadID,
            this.DGHesabID,
            this.DGName,
            this.DGCredit,
            this.DGDebit});
            this.DGrid.Location = new System.Drawing.Point(163, 4);
            this.DGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(553, 370);
            this.DGrid.TabIndex = 0;
            this.DGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDoubleClick);
            this.DGGharardadID.HeaderText = "GHarardadID";
            this.DGGharardadID.Name = "DGGharardadID";
            this.DGGharardadID.ReadOnly = true;
            this.DGGharardadID.Visible = false;
            this.DGHesabID.HeaderText = "HesabID";
            this.DGHesabID.Name = "DGHesabID";
            this.DGHesabID.ReadOnly = true;
            this.DGHesabID.Visible = false;
            this.DGName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGName.HeaderText = "[نام]";
            this.DGName.MinimumWidth = 100;
            this.DGName.Name = "DGName";
            this.DGName.ReadOnly = true;
            this.DGCredit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGCredit.HeaderText = "[مزایا]";
            this.DGCredit.MinimumWidth = 100;
            this.DGCredit.Name = "DGCredit";
            this.DGCredit.ReadOnly = true;
            this.DGDebit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGDebit.HeaderText = "[کسورات]";
            this.DGDebit.MinimumWidth = 40;
            this.DGDebit.Name = "DGDebit";
            this.DGDebit.ReadOnly = true;
            this.DGDebit.Width = 86;
            // 
            // LblDescFormula
            // 
            this.LblDescFormula.BackColor = System.Drawing.Color.Transparent;
            this.LblDescFormula.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblDescFormula.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LblDescFormula.ForeColor = System.Drawing.Color.Crimson;
            this.LblDescFormula.Location = new System.Drawing.Point(5, 378);
            this.LblDescFormula.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblDescFormula.Name = "LblDescFormula";
            this.LblDescFormula.Size = new System.Drawing.Size(712, 41);
            this.LblDescFormula.TabIndex = 9;
            this.LblDescFormula.Text = "بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین می ش" +
                "ود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسب" +
                "ه نشده است";
            this.LblDescFormula.WordWrap = true;
            // 
            // LblMandeh
            // 
            this.LblMandeh.BackColor = System.Drawing.Color.Transparent;
            this.LblMandeh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblMandeh.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblMandeh.ForeColor = System.Drawing.Color.Black;
            this.LblMandeh.Location = new System.Drawing.Point(9, 337);
            this.LblMandeh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblMandeh.Name = "LblMandeh";
            this.LblMandeh.Size = new System.Drawing.Size(148, 23);
            this.LblMandeh.TabIndex = 10;
            this.LblMandeh.Text = "0";
            this.LblMandeh.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX13
            // 
            this.labelX13.BackColor = System.Drawing.Color.Transparent;
            this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX13.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelX13.ForeColor = System.Drawing.Color.Black;
            this.labelX13.Location = new System.Drawing.Point(9, 310);
            this.labelX13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new System.Drawing.Size(148, 23);
            this.labelX13.TabIndex = 0;
            this.labelX13.Text = "[تفاضل مزایا و کسورات]";
            this.labelX13.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // LblSumkosor
            // 
            this.LblSumkosor.BackColor = System.Drawing.Color.Transparent;
            this.LblSumkosor.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSumkosor.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblSumkosor.ForeColor = System.Drawing.Color.Red;
            this.LblSumkosor.Location = new System.Drawing.Point(9, 281);
            this.LblSumkosor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblSumkosor.Name = "LblSumkosor";
            this.LblSumkosor.Size = new System.Drawing.Size(148, 23);
            this.LblSumkosor.TabIndex = 8;
            this.LblSumkosor.Text = "0";
            this.LblSumkosor.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX15
            // 
            this.labelX15.BackColor = System.Drawing.Color.Transparent;
            this.labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX15.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelX15.ForeColor = System.Drawing.Color.Green;
            this.labelX15.Location = new System.Drawing.Point(9, 201);
            this.labelX15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX15.Name = "labelX15";
            this.labelX15.Size = new System.Drawing.Size(148, 23);
            this.labelX15.TabIndex = 5;
            this.labelX15.Text = "[جمع کل مزایا] ";
            this.labelX15.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX14
            // 
            this.labelX14.BackColor = System.Drawing.Color.Transparent;
            this.labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX14.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelX14.ForeColor = System.Drawing.Color.Crimson;
            this.labelX14.Location = new System.Drawing.Point(9, 259);
            this.labelX14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new System.Drawing.Size(148, 23);
            this.labelX14.TabIndex = 7;
            this.labelX14.Text = "[جمع کل کسورات] ";
            this.labelX14.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // LblSumMazaya
            // 
            this.LblSumMazaya.BackColor = System.Drawing.Color.Transparent;
            this.LblSumMazaya.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSumMazaya.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblSumMazaya.ForeColor = System.Drawing.Color.Green;
            this.LblSumMazaya.Location = new System.Drawing.Point(9, 230);
            this.LblSumMazaya.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblSumMazaya.Name = "LblSumMazaya";
            this.LblSumMazaya.Size = new System.Drawing.Size(148, 23);
            this.LblSumMazaya.TabIndex = 6;
            this.LblSumMazaya.Text = "0";
            this.LblSumMazaya.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // BTNEdit
            // 
            this.BTNEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BTNEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNEdit.Image = global::TimeAttendanceUI.Properties.Resources.edit2;
            this.BTNEdit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNEdit.Location = new System.Drawing.Point(9, 121);
            this.BTNEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNEdit.Size = new System.Drawing.Size(148, 34);
            this.BTNEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNEdit.TabIndex = 3;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = " [ویرایش مبلغ](F7)";
            this.BTNEdit.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BTNEdit.Click += new System.EventHandler(this.BTNEdit_Click);
            // 
            // BTNADDMazaya
            // 
            this.BTNADDMazaya.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNADDMazaya.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BTNADDMazaya.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNADDMazaya.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.BTNADDMazaya.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNADDMazaya.ImageTextSpacing = 2;
            this.BTNADDMazaya.Location = new System.Drawing.Point(9, 4);
            this.BTNADDMazaya.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNADDMazaya.Name = "BTNADDMazaya";
            this.BTNADDMazaya.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNADDMazaya.Size = new System.Drawing.Size(148, 34);
            this.BTNADDMazaya.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNADDMazaya.TabIndex = 1;
            this.BTNADDMazaya.TabStop = false;
            this.BTNADDMazaya.Text = " [افزودن مزایا] (Insert) ";
            this.BTNADDMazaya.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BTNADDMazaya.Click += new System.EventHandler(this.BTNADDMazaya_Click);
            // 
            // btnKosoratFormula
            // 
            this.btnKosoratFormula.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnKosoratFormula.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnKosoratFormula.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKosoratFormula.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.btnKosoratFormula.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnKosoratFormula.ImageTextSpacing = 1;
            this.btnKosoratFormula.Location = new System.Drawing.Point(9, 82);
            this.btnKosoratFormula.Margin = new System.Windows.Forms.Padding(10);
            this.btnKosoratFormula.Name = "btnKosoratFormula";
            this.btnKosoratFormula.Padding = new System.Windows.Forms.Padding(10);
            this.btnKosoratFormula.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnKosoratFormula.Size = new System.Drawing.Size(148, 34);
            this.btnKosoratFormula.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnKosoratFormula.TabIndex = 2;
            this.btnKosoratFormula.TabStop = false;
            this.btnKosoratFormula.Text = " [مزایا و کسورات  فرمولی]";
            this.btnKosoratFormula.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.btnKosoratFormula.Click += new System.EventHandler(this.BtnMazayaFormula_Click);
            // 
            // BTNAddKosorat
            // 
            this.BTNAddKosorat.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAddKosorat.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BTNAddKosorat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNAddKosorat.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.BTNAddKosorat.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNAddKosorat.ImageTextSpacing = 2;
            this.BTNAddKosorat.Location = new System.Drawing.Point(9, 43);
            this.BTNAddKosorat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNAddKosorat.Name = "BTNAddKosorat";
            this.BTNAddKosorat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNAddKosorat.Size = new System.Drawing.Size(148, 34);
            this.BTNAddKosorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNAddKosorat.TabIndex = 2;
            this.BTNAddKosorat.TabStop = false;
            this.BTNAddKosorat.Text = " [افزودن کسورات](F6)";
            this.BTNAddKosorat.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BTNAddKosorat.Click += new System.EventHandler(this.BTNAddKosorat_Click);
            // 
            // BTNDelete
            // 
            this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BTNDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BTNDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNDelete.ImageTextSpacing = 2;
            this.BTNDelete.Location = new System.Drawing.Point(9, 160);
            this.BTNDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNDelete.Size = new System.Drawing.Size(148, 34);
            this.BTNDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNDelete.TabIndex = 0;
            this.BTNDelete.TabStop = false;
            this.BTNDelete.Text = " [حذف سطر](Del)";
            this.BTNDelete.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
            // 
            // tabItem4
            // 
            this.tabItem4.AttachedControl = this.tabControlPanel4;
            this.tabItem4.Name = "tabItem4";
            this.tabItem4.Text = "[مزایا و کسورات]";
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 513);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(134, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 33;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو] (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(154, 513);
            this.BtnAccept.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnAccept.Size = new System.Drawing.Size(134, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 32;
            this.BtnAccept.Text = "[ثبت] (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_click);
            this.LblSumMazayaKosorat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSumMazayaKosorat.BackColor = System.Drawing.Color.Transparent;
            this.LblSumMazayaKosorat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSumMazayaKosorat.ForeColor = System.Drawing.Color.DarkRed;
            this.LblSumMazayaKosorat.Location = new System.Drawing.Point(394, 501);
            this.LblSumMazayaKosorat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblSumMazayaKosorat.Name = "LblSumMazayaKosorat";
            this.LblSumMazayaKosorat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblSumMazayaKosorat.Size = new System.Drawing.Size(206, 20);
            this.LblSumMazayaKosorat.TabIndex = 0;
            this.LblSumMazayaKosorat.Text = "----------";
            this.LblSumHogh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSumHogh.BackColor = System.Drawing.Color.Transparent;
            this.LblSumHogh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSumHogh.ForeColor = System.Drawing.Color.DarkRed;
            this.LblSumHogh.Location = new System.Drawing.Point(394, 475);
            this.LblSumHogh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblSumHogh.Name = "LblSumHogh";
            this.LblSumHogh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblSumHogh.Size = new System.Drawing.Size(206, 20);
            this.LblSumHogh.TabIndex = 0;
            this.LblSumHogh.Text = "----------";
            // 
            // LblSumHoghMazaya
            // 
            this.LblSumHoghMazaya.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSumHoghMazaya.BackColor = System.Drawing.Color.Transparent;
            this.LblSumHoghMazaya.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSumHoghMazaya.ForeColor = System.Drawing.Color.DarkRed;
            this.LblSumHoghMazaya.Location = new System.Drawing.Point(394, 527);
            this.LblSumHoghMazaya.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblSumHoghMazaya.Name = "LblSumHoghMazaya";
            this.LblSumHoghMazaya.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblSumHoghMazaya.Size = new System.Drawing.Size(206, 20);
            this.LblSumHoghMazaya.TabIndex = 0;
            this.LblSumHoghMazaya.Text = "----------";
            // 
            // labelX42
            // 
            this.labelX42.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX42.BackColor = System.Drawing.Color.Transparent;
            this.labelX42.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX42.Location = new System.Drawing.Point(608, 501);
            this.labelX42.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX42.Name = "labelX42";
            this.labelX42.Size = new System.Drawing.Size(132, 20);
            this.labelX42.TabIndex = 0;
            this.labelX42.Text = "[جمع مزایا و کسورات]: ";
            this.labelX42.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX37
            // 
            this.labelX37.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX37.BackColor = System.Drawing.Color.Transparent;
            this.labelX37.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX37.Location = new System.Drawing.Point(608, 527);
            this.labelX37.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX37.Name = "labelX37";
            this.labelX37.Size = new System.Drawing.Size(132, 20);
            this.labelX37.TabIndex = 0;
            this.labelX37.Text = "[جمع کل حقوق و مزایا]: ";
            this.labelX37.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX29
            // 
            this.labelX29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX29.BackColor = System.Drawing.Color.Transparent;
            this.labelX29.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX29.Location = new System.Drawing.Point(608, 475);
            this.labelX29.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX29.Name = "labelX29";
            this.labelX29.Size = new System.Drawing.Size(132, 20);
            this.labelX29.TabIndex = 0;
            this.labelX29.Text = "[جمع حقوق]: ";
            this.labelX29.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmGharardad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(752, 577);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(639, 562);
            this.Name = "FrmGharardad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[قرارداد]*";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmGharardad_FormClosing);
            this.Load += new System.EventHandler(this.FrmGharardad_Load);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel3.ResumeLayout(false);
            this.groupPanelTaradod.ResumeLayout(false);
            this.tabControlPanel2.ResumeLayout(false);
            this.tabControlPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TxtLeavHoures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TxtLeavMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TxtLeaveSaved)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumberCountChild)).EndInit();
            this.tabControlPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numberCod)).EndInit();
            this.tabControlPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
