namespace TimeAttendanceUI.Salary.Forms
{
    #region using
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using FormCustom;
    using Microsoft.EntityFrameworkCore;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;
    using TimeAttendanceDAL.Dal;
    using TimeAttendanceDAL.Dal.Salary;
    #endregion

    public partial class FrmFishHoghogh : FormExtention
    {
        /// <summary>
        /// Lays out the earnings and deductions buttons, the deductions grid and the read-only
        /// totals; the grid shows only its three declared columns, with the amount taken from
        /// TmpValue and formatted N0.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            BTNADDMazaya.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            BTNADDMazaya.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BTNADDMazaya.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BTNADDMazaya.Image = Properties.Resources.edit_add1;
            BTNADDMazaya.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BTNADDMazaya.ImageTextSpacing = 10;
            BTNADDMazaya.Location = new System.Drawing.Point(52, 23);
            BTNADDMazaya.Name = "BTNADDMazaya";
            BTNADDMazaya.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNADDMazaya.Size = new System.Drawing.Size(246, 33);
            BTNADDMazaya.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BTNADDMazaya.TabIndex = 2;
            BTNADDMazaya.TabStop = false;
            BTNADDMazaya.Click += new System.EventHandler(this.BtnAddMazaya_Click);
            // BTNDeleteMazaya
            BTNDeleteMazaya.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNDeleteMazaya.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            BTNDeleteMazaya.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BTNDeleteMazaya.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BTNDeleteMazaya.Image = Properties.Resources.edit_delete;
            BTNDeleteMazaya.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BTNDeleteMazaya.Location = new System.Drawing.Point(299, 23);
            BTNDeleteMazaya.Name = "BTNDeleteMazaya";
            BTNDeleteMazaya.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNDeleteMazaya.Size = new System.Drawing.Size(47, 33);
            BTNDeleteMazaya.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BTNDeleteMazaya.TabIndex = 1;
            BTNDeleteMazaya.TabStop = false;
            BTNDeleteMazaya.Click += new System.EventHandler(this.BtnDeleteMazaya_Click);
            // BtnEditMazaya
            BtnEditMazaya.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BtnEditMazaya.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnEditMazaya.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BtnEditMazaya.Image = Properties.Resources.edit2;
            BtnEditMazaya.Location = new System.Drawing.Point(0, 23);
            BtnEditMazaya.Name = "BtnEditMazaya";
            BtnEditMazaya.Size = new System.Drawing.Size(51, 33);
            BtnEditMazaya.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnEditMazaya.TabIndex = 3;
            BtnEditMazaya.Click += new System.EventHandler(this.BtnEditMazaya_Click);
            // groupPanel1
            groupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            groupPanel1.Location = new System.Drawing.Point(0, 3);
            groupPanel1.Name = "groupPanel1";
            groupPanel1.Size = new System.Drawing.Size(346, 23);
            groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            groupPanel1.Style.BackColorGradientAngle = 90;
            groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel1.Style.BorderBottomWidth = 1;
            groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel1.Style.BorderLeftWidth = 1;
            groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel1.Style.BorderRightWidth = 1;
            groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel1.Style.BorderTopWidth = 1;
            groupPanel1.Style.CornerDiameter = 4;
            groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            groupPanel1.TabIndex = 0;
            groupPanel1.Text = "[مزایا]";
            // BtnEditKosorat
            BtnEditKosorat.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BtnEditKosorat.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnEditKosorat.Image = Properties.Resources.edit2;
            BtnEditKosorat.Location = new System.Drawing.Point(0, 23);
            BtnEditKosorat.Name = "BtnEditKosorat";
            BtnEditKosorat.Size = new System.Drawing.Size(50, 33);
            BtnEditKosorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnEditKosorat.TabIndex = 3;
            BtnEditKosorat.Click += new System.EventHandler(this.BtnEditKosorat_Click);
            // BtnAddKosorat
            BtnAddKosorat.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BtnAddKosorat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            BtnAddKosorat.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnAddKosorat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BtnAddKosorat.Image = Properties.Resources.edit_add1;
            BtnAddKosorat.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BtnAddKosorat.ImageTextSpacing = 10;
            BtnAddKosorat.Location = new System.Drawing.Point(51, 23);
            BtnAddKosorat.Name = "BtnAddKosorat";
            BtnAddKosorat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BtnAddKosorat.Size = new System.Drawing.Size(264, 33);
            BtnAddKosorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnAddKosorat.TabIndex = 4;
            BtnAddKosorat.TabStop = false;
            BtnAddKosorat.Click += new System.EventHandler(this.BtnAddKosorat_Click);
            // BtnDelKosor
            BtnDelKosor.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BtnDelKosor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            BtnDelKosor.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnDelKosor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BtnDelKosor.Image = Properties.Resources.edit_delete;
            BtnDelKosor.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BtnDelKosor.Location = new System.Drawing.Point(318, 23);
            BtnDelKosor.Name = "BtnDelKosor";
            BtnDelKosor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BtnDelKosor.Size = new System.Drawing.Size(47, 33);
            BtnDelKosor.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnDelKosor.TabIndex = 1;
            BtnDelKosor.TabStop = false;
            BtnDelKosor.Click += new System.EventHandler(this.BtnDelKosor_Click);
            // DGKosorat1
            this.DGKosorat1.AllowUserToAddRows = false;
            this.DGKosorat1.AllowUserToDeleteRows = false;
            this.DGKosorat1.AllowUserToResizeRows = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGKosorat1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGKosorat1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DGKosorat1.AutoGenerateColumns = false;
            this.DGKosorat1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGKosorat1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGKName,
            this.DGKDebit,
            this.DgDescriptionK});
            this.DGKosorat1.DataSource = this.fishKDetBindingSource;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGKosorat1.DefaultCellStyle = dataGridViewCellStyle5;
            this.DGKosorat1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGKosorat1.Location = new System.Drawing.Point(0, 62);
            this.DGKosorat1.Name = "DGKosorat1";
            this.DGKosorat1.ReadOnly = true;
            this.DGKosorat1.RowHeadersVisible = false;
            this.DGKosorat1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGKosorat1.Size = new System.Drawing.Size(365, 438);
            this.DGKosorat1.TabIndex = 0;
            this.DGKosorat1.TabStop = false;
            this.DGKosorat1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGKosorat1_CellContentClick);
            this.DGKosorat1.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.DGKosorat1_DataBindingComplete);
            // DGKName
            this.DGKName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGKName.DataPropertyName = "Name";
            this.DGKName.HeaderText = "[نام]";
            this.DGKName.MinimumWidth = 50;
            this.DGKName.Name = "DGKName";
            this.DGKName.ReadOnly = true;
            // DGKDebit
            this.DGKDebit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGKDebit.DataPropertyName = "TmpValue";
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            this.DGKDebit.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGKDebit.HeaderText = "[مبلغ]";
            this.DGKDebit.MinimumWidth = 100;
            this.DGKDebit.Name = "DGKDebit";
            this.DGKDebit.ReadOnly = true;
            // DgDescriptionK
            this.DgDescriptionK.DataPropertyName = "Description";
            this.DgDescriptionK.HeaderText = "[شرح]";
            this.DgDescriptionK.Name = "DgDescriptionK";
            this.DgDescriptionK.ReadOnly = true;
            this.DgDescriptionK.Visible = false;
            // fishKDetBindingSource
            this.fishKDetBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Salary.FishDet);
            // groupPanel2
            groupPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            groupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            groupPanel2.Location = new System.Drawing.Point(0, 3);
            groupPanel2.Name = "groupPanel2";
            groupPanel2.Size = new System.Drawing.Size(365, 23);
            groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            groupPanel2.Style.BackColorGradientAngle = 90;
            groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel2.Style.BorderBottomWidth = 1;
            groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel2.Style.BorderLeftWidth = 1;
            groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel2.Style.BorderRightWidth = 1;
            groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            groupPanel2.Style.BorderTopWidth = 1;
            groupPanel2.Style.CornerDiameter = 4;
            groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            groupPanel2.TabIndex = 0;
            groupPanel2.Text = "[کسورات]";
            // labelX38
            labelX38.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            labelX38.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX38.Location = new System.Drawing.Point(661, 607);
            labelX38.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX38.Name = "labelX38";
            labelX38.Size = new System.Drawing.Size(94, 21);
            labelX38.TabIndex = 0;
            labelX38.Text = "[شرح] (F6) :";
            // labelX37
            labelX37.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            labelX37.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX37.Location = new System.Drawing.Point(141, 682);
            labelX37.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX37.Name = "labelX37";
            labelX37.Size = new System.Drawing.Size(78, 21);
            labelX37.TabIndex = 0;
            labelX37.Text = "[مانده خالص] :";
            labelX37.TextAlignment = System.Drawing.StringAlignment.Far;
            // TXTKolMande
            this.TXTKolMande.AllowEmpty = true;
            this.TXTKolMande.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TXTKolMande.BackColor = System.Drawing.Color.White;
            this.TXTKolMande.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKolMande.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKolMande.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKolMande.CurrencyFormat = "";
            this.TXTKolMande.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TXTKolMande.ForeColor = System.Drawing.Color.Black;
            this.TXTKolMande.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTKolMande.GetColoresFromSettingDLL = true;
            this.TXTKolMande.HandleKeydown = true;
            this.TXTKolMande.Location = new System.Drawing.Point(12, 682);
            this.TXTKolMande.MaxLength = 19;
            this.TXTKolMande.Name = "TXTKolMande";
            this.TXTKolMande.ReadOnly = true;
            this.TXTKolMande.SendShiftTabAfterDown = true;
            this.TXTKolMande.SendShiftTabAfterEnter = true;
            this.TXTKolMande.SendTabAfterEnter = true;
            this.TXTKolMande.SendTabAfterUP = true;
            this.TXTKolMande.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TXTKolMande.ShowToolTipText = true;
            this.TXTKolMande.Size = new System.Drawing.Size(123, 22);
            this.TXTKolMande.TabIndex = 59;
            this.TXTKolMande.TabStop = false;
            this.TXTKolMande.Text = "0";
            this.TXTKolMande.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKolMande.ToolTipPostFix = "";
            this.TXTKolMande.TootTipDelay = 1000;
            this.TXTKolMande.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // LblMaliat
            LblMaliat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            LblMaliat.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LblMaliat.LinkColor = System.Drawing.Color.Navy;
            LblMaliat.Location = new System.Drawing.Point(326, 682);
            LblMaliat.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            LblMaliat.Name = "LblMaliat";
            LblMaliat.Size = new System.Drawing.Size(126, 21);
            LblMaliat.TabIndex = 0;
            LblMaliat.TabStop = true;
            LblMaliat.Text = "مشمول مالیات؟";
            LblMaliat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            LblMaliat.Click += new System.EventHandler(this.labelX33_Click);
            // TxtIncludedTax
            this.TxtIncludedTax.AllowEmpty = true;
            this.TxtIncludedTax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TxtIncludedTax.BackColor = System.Drawing.Color.White;
            this.TxtIncludedTax.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtIncludedTax.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtIncludedTax.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtIncludedTax.CurrencyFormat = "";
            this.TxtIncludedTax.ForeColor = System.Drawing.Color.Navy;
            this.TxtIncludedTax.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtIncludedTax.GetColoresFromSettingDLL = true;
            this.TxtIncludedTax.HandleKeydown = true;
            this.TxtIncludedTax.Location = new System.Drawing.Point(225, 683);
            this.TxtIncludedTax.MaxLength = 19;
            this.TxtIncludedTax.Name = "TxtIncludedTax";
            this.TxtIncludedTax.ReadOnly = true;
            this.TxtIncludedTax.SendShiftTabAfterDown = true;
            this.TxtIncludedTax.SendShiftTabAfterEnter = true;
            this.TxtIncludedTax.SendTabAfterEnter = true;
            this.TxtIncludedTax.SendTabAfterUP = true;
            this.TxtIncludedTax.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TxtIncludedTax.ShowToolTipText = true;
            this.TxtIncludedTax.Size = new System.Drawing.Size(94, 21);
            this.TxtIncludedTax.TabIndex = 54;
            this.TxtIncludedTax.TabStop = false;
            this.TxtIncludedTax.Text = "0";
            this.TxtIncludedTax.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtIncludedTax.ToolTipPostFix = "";
            this.TxtIncludedTax.TootTipDelay = 1000;
            this.TxtIncludedTax.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // labelX36
            labelX36.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            labelX36.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX36.Location = new System.Drawing.Point(141, 653);
            labelX36.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX36.Name = "labelX36";
            labelX36.Size = new System.Drawing.Size(78, 21);
            labelX36.TabIndex = 0;
            labelX36.Text = "[جمع کسورات] :";
            labelX36.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX44
            labelX44.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            labelX44.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX44.Location = new System.Drawing.Point(325, 604);
            labelX44.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX44.Name = "labelX44";
            labelX44.Size = new System.Drawing.Size(111, 21);
            labelX44.TabIndex = 0;
            labelX44.Text = "[کارکرد بیمه(روز)]:";
            labelX44.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblBime
            LblBime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            LblBime.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LblBime.LinkColor = System.Drawing.Color.Navy;
            LblBime.Location = new System.Drawing.Point(325, 629);
            LblBime.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            LblBime.Name = "LblBime";
            LblBime.Size = new System.Drawing.Size(111, 21);
            LblBime.TabIndex = 0;
            LblBime.TabStop = true;
            LblBime.Text = "مشمول بیمه؟";
            LblBime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            LblBime.Click += new System.EventHandler(this.labelX20_Click);
            // TXTKolKosorat
            this.TXTKolKosorat.AllowEmpty = true;
            this.TXTKolKosorat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TXTKolKosorat.BackColor = System.Drawing.Color.White;
            this.TXTKolKosorat.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKolKosorat.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKolKosorat.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKolKosorat.CurrencyFormat = "";
            this.TXTKolKosorat.ForeColor = System.Drawing.Color.Red;
            this.TXTKolKosorat.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTKolKosorat.GetColoresFromSettingDLL = false;
            this.TXTKolKosorat.HandleKeydown = true;
            this.TXTKolKosorat.Location = new System.Drawing.Point(12, 653);
            this.TXTKolKosorat.MaxLength = 19;
            this.TXTKolKosorat.Name = "TXTKolKosorat";
            this.TXTKolKosorat.ReadOnly = true;
            this.TXTKolKosorat.SendShiftTabAfterDown = true;
            this.TXTKolKosorat.SendShiftTabAfterEnter = true;
            this.TXTKolKosorat.SendTabAfterEnter = true;
            this.TXTKolKosorat.SendTabAfterUP = true;
            this.TXTKolKosorat.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TXTKolKosorat.ShowToolTipText = true;
            this.TXTKolKosorat.Size = new System.Drawing.Size(123, 21);
            this.TXTKolKosorat.TabIndex = 58;
            this.TXTKolKosorat.TabStop = false;
            this.TXTKolKosorat.Text = "0";
            this.TXTKolKosorat.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKolKosorat.ToolTipPostFix = "";
            this.TXTKolKosorat.TootTipDelay = 1000;
            this.TXTKolKosorat.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // TxtIncludedInsurance
            this.TxtIncludedInsurance.AllowEmpty = true;
            this.TxtIncludedInsurance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TxtIncludedInsurance.BackColor = System.Drawing.Color.White;
            this.TxtIncludedInsurance.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtIncludedInsurance.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtIncludedInsurance.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtIncludedInsurance.CurrencyFormat = "";
            this.TxtIncludedInsurance.ForeColor = System.Drawing.Color.Navy;
            this.TxtIncludedInsurance.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtIncludedInsurance.GetColoresFromSettingDLL = true;
            this.TxtIncludedInsurance.HandleKeydown = true;
            this.TxtIncludedInsurance.Location = new System.Drawing.Point(225, 628);
            this.TxtIncludedInsurance.MaxLength = 19;
            this.TxtIncludedInsurance.Name = "TxtIncludedInsurance";
            this.TxtIncludedInsurance.ReadOnly = true;
            this.TxtIncludedInsurance.SendShiftTabAfterDown = true;
            this.TxtIncludedInsurance.SendShiftTabAfterEnter = true;
            this.TxtIncludedInsurance.SendTabAfterEnter = true;
            this.TxtIncludedInsurance.SendTabAfterUP = true;
            this.TxtIncludedInsurance.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TxtIncludedInsurance.ShowToolTipText = true;
            this.TxtIncludedInsurance.Size = new System.Drawing.Size(94, 21);
            this.TxtIncludedInsurance.TabIndex = 53;
            this.TxtIncludedInsurance.TabStop = false;
            this.TxtIncludedInsurance.Text = "0";
            this.TxtIncludedInsurance.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtIncludedInsurance.ToolTipPostFix = "";
            this.TxtIncludedInsurance.TootTipDelay = 1000;
            this.TxtIncludedInsurance.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // labelX35
            labelX35.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            labelX35.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX35.Location = new System.Drawing.Point(141, 624);
            labelX35.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX35.Name = "labelX35";
            labelX35.Size = new System.Drawing.Size(78, 21);
            labelX35.TabIndex = 0;
            labelX35.Text = "[جمع مزایا] :";
            labelX35.TextAlignment = System.Drawing.StringAlignment.Far;
            // TXTKolMazaya
            this.TXTKolMazaya.AllowEmpty = true;
            this.TXTKolMazaya.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TXTKolMazaya.BackColor = System.Drawing.Color.White;
            this.TXTKolMazaya.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKolMazaya.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKolMazaya.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKolMazaya.CurrencyFormat = "";
            this.TXTKolMazaya.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTKolMazaya.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTKolMazaya.GetColoresFromSettingDLL = true;
            this.TXTKolMazaya.HandleKeydown = true;
            this.TXTKolMazaya.Location = new System.Drawing.Point(12, 624);
            this.TXTKolMazaya.MaxLength = 19;
            this.TXTKolMazaya.Name = "TXTKolMazaya";
            this.TXTKolMazaya.ReadOnly = true;
            this.TXTKolMazaya.SendShiftTabAfterDown = true;
            this.TXTKolMazaya.SendShiftTabAfterEnter = true;
            this.TXTKolMazaya.SendTabAfterEnter = true;
            this.TXTKolMazaya.SendTabAfterUP = true;
            this.TXTKolMazaya.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TXTKolMazaya.ShowToolTipText = true;
            this.TXTKolMazaya.Size = new System.Drawing.Size(123, 21);
            this.TXTKolMazaya.TabIndex = 57;
            this.TXTKolMazaya.TabStop = false;
            this.TXTKolMazaya.Text = "0";
            this.TXTKolMazaya.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKolMazaya.ToolTipPostFix = "";
            this.TXTKolMazaya.TootTipDelay = 1000;
            this.TXTKolMazaya.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // labelX34
            labelX34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            labelX34.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX34.Location = new System.Drawing.Point(141, 595);
            labelX34.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX34.Name = "labelX34";
            labelX34.Size = new System.Drawing.Size(78, 21);
            labelX34.TabIndex = 0;
            labelX34.Text = "[جمع کارکرد] :";
            labelX34.TextAlignment = System.Drawing.StringAlignment.Far;
            // BtnAbort
            this.BtnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnAbort.Location = new System.Drawing.Point(1384, 702);
            this.BtnAbort.Name = "BtnAbort";
            this.BtnAbort.Size = new System.Drawing.Size(10, 10);
            this.BtnAbort.TabIndex = 65;
            this.BtnAbort.Text = "[لغو]";
            this.BtnAbort.UseVisualStyleBackColor = true;
            this.BtnAbort.Click += new System.EventHandler(this.BtnAbort_Click);
            // TXTKolKarkerd
            this.TXTKolKarkerd.AllowEmpty = true;
            this.TXTKolKarkerd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TXTKolKarkerd.BackColor = System.Drawing.Color.White;
            this.TXTKolKarkerd.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKolKarkerd.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKolKarkerd.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKolKarkerd.CurrencyFormat = "";
            this.TXTKolKarkerd.ForeColor = System.Drawing.Color.Black;
            this.TXTKolKarkerd.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTKolKarkerd.GetColoresFromSettingDLL = true;
            this.TXTKolKarkerd.HandleKeydown = true;
            this.TXTKolKarkerd.Location = new System.Drawing.Point(12, 595);
            this.TXTKolKarkerd.MaxLength = 19;
            this.TXTKolKarkerd.Name = "TXTKolKarkerd";
            this.TXTKolKarkerd.ReadOnly = true;
            this.TXTKolKarkerd.SendShiftTabAfterDown = true;
            this.TXTKolKarkerd.SendShiftTabAfterEnter = true;
            this.TXTKolKarkerd.SendTabAfterEnter = true;
            this.TXTKolKarkerd.SendTabAfterUP = true;
            this.TXTKolKarkerd.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.MeghdarRial;
            this.TXTKolKarkerd.ShowToolTipText = true;
            this.TXTKolKarkerd.Size = new System.Drawing.Size(123, 21);
            this.TXTKolKarkerd.TabIndex = 56;
            this.TXTKolKarkerd.TabStop = false;
            this.TXTKolKarkerd.Text = "0";
            this.TXTKolKarkerd.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKolKarkerd.ToolTipPostFix = "";
            this.TXTKolKarkerd.TootTipDelay = 1000;
            this.TXTKolKarkerd.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // GPHoghogh
            this.GPHoghogh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GPHoghogh.CanvasColor = System.Drawing.SystemColors.Control;
            this.GPHoghogh.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GPHoghogh.Controls.Add(this.ChkLockFish);
            this.GPHoghogh.Controls.Add(this.TXTDate);
            this.GPHoghogh.Controls.Add(this.labelX3);
            this.GPHoghogh.Controls.Add(this.LblName);
            this.GPHoghogh.Controls.Add(this.BtnAccept);
            this.GPHoghogh.Controls.Add(this.LblCodeMeli);
            this.GPHoghogh.Controls.Add(this.LblTadate);
            this.GPHoghogh.Controls.Add(this.TXTFishNO);
            this.GPHoghogh.Controls.Add(this.labelX15);
            this.GPHoghogh.Controls.Add(this.labelX43);
            this.GPHoghogh.Controls.Add(this.labelX42);
            this.GPHoghogh.Controls.Add(this.labelX41);
            this.GPHoghogh.Controls.Add(this.labelX40);
            this.GPHoghogh.Controls.Add(this.labelX4);
            this.GPHoghogh.Controls.Add(this.labelX2);
            this.GPHoghogh.Controls.Add(this.LblfromDate);
            this.GPHoghogh.Controls.Add(this.LblFName);
            this.GPHoghogh.Controls.Add(this.LblCodeTafsil);
            this.GPHoghogh.DisabledBackColor = System.Drawing.Color.Empty;
            this.GPHoghogh.Location = new System.Drawing.Point(14, 3);
            this.GPHoghogh.Name = "GPHoghogh";
            this.GPHoghogh.Size = new System.Drawing.Size(1368, 84);
            this.GPHoghogh.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GPHoghogh.Style.BackColorGradientAngle = 90;
            this.GPHoghogh.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GPHoghogh.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPHoghogh.Style.BorderBottomWidth = 1;
            this.GPHoghogh.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GPHoghogh.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPHoghogh.Style.BorderLeftWidth = 1;
            this.GPHoghogh.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPHoghogh.Style.BorderRightWidth = 1;
            this.GPHoghogh.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPHoghogh.Style.BorderTopWidth = 1;
            this.GPHoghogh.Style.CornerDiameter = 4;
            this.GPHoghogh.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GPHoghogh.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GPHoghogh.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GPHoghogh.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GPHoghogh.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPHoghogh.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPHoghogh.TabIndex = 0;
            this.GPHoghogh.Text = "[مشخصات]";
            // ChkLockFish
            this.ChkLockFish.AutoSize = true;
            this.ChkLockFish.Location = new System.Drawing.Point(132, 36);
            this.ChkLockFish.Name = "ChkLockFish";
            this.ChkLockFish.Size = new System.Drawing.Size(144, 17);
            this.ChkLockFish.TabIndex = 64;
            this.ChkLockFish.Text = "[ثبت دائم شود]";
            this.ChkLockFish.UseVisualStyleBackColor = true;
            this.ChkLockFish.Visible = false;
            this.ChkLockFish.CheckedChanged += new System.EventHandler(this.ChkLockFish_CheckedChanged);
            // TXTDate
            this.TXTDate.AllowNull = false;
            this.TXTDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate.Border.Class = "TextBoxBorder";
            this.TXTDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate.EnterToTab = true;
            this.TXTDate.EscToClose = true;
            this.TXTDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.s1398121;
            this.TXTDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate.FocusTextSelect = true;
            this.TXTDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTDate.Location = new System.Drawing.Point(1002, 5);
            this.TXTDate.MessageEmptyShowDialog = false;
            this.TXTDate.MessegeEmpty = "";
            this.TXTDate.MessegeEmptyInFormRight = true;
            this.TXTDate.MessegeEmptyShowInForm = false;
            this.TXTDate.MiladiDate = new System.DateTime(2024, 2, 28, 18, 56, 1, 616);
            this.TXTDate.Name = "TXTDate";
            this.TXTDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate.ShowNameOfDayOnToolTip = false;
            this.TXTDate.ShowToolTipText = false;
            this.TXTDate.Size = new System.Drawing.Size(100, 26);
            this.TXTDate.TabIndex = 62;
            this.TXTDate.Text = "28/02/2024";
            this.TXTDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate.TootTipDelay = 500;
            this.TXTDate.TextChanged += new System.EventHandler(this.TXTDate_TextChanged);
            // labelX3
            labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX3.Location = new System.Drawing.Point(844, 33);
            labelX3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX3.Name = "labelX3";
            labelX3.Size = new System.Drawing.Size(43, 21);
            labelX3.TabIndex = 12;
            labelX3.Text = "[نام پدر] :";
            labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblName
            LblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            LblName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblName.ForeColor = System.Drawing.Color.DarkRed;
            LblName.Location = new System.Drawing.Point(899, 33);
            LblName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            LblName.Name = "LblName";
            LblName.Size = new System.Drawing.Size(205, 21);
            LblName.TabIndex = 0;
            LblName.Text = "--------";
            LblName.Click += new System.EventHandler(this.LblName_Click);
            // BtnAccept
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(3, 3);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(123, 51);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 63;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // LblCodeMeli
            LblCodeMeli.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            LblCodeMeli.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblCodeMeli.ForeColor = System.Drawing.Color.DarkRed;
            LblCodeMeli.Location = new System.Drawing.Point(577, 33);
            LblCodeMeli.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            LblCodeMeli.Name = "LblCodeMeli";
            LblCodeMeli.Size = new System.Drawing.Size(97, 21);
            LblCodeMeli.TabIndex = 0;
            LblCodeMeli.Text = "--------";
            // LblTadate
            LblTadate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            LblTadate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblTadate.ForeColor = System.Drawing.Color.DarkRed;
            LblTadate.Location = new System.Drawing.Point(577, 3);
            LblTadate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            LblTadate.Name = "LblTadate";
            LblTadate.Size = new System.Drawing.Size(97, 26);
            LblTadate.TabIndex = 0;
            LblTadate.Text = "---------";
            TXTFishNO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTFishNO.ForeColor = System.Drawing.Color.Red;
            this.TXTFishNO.Location = new System.Drawing.Point(1206, 3);
            this.TXTFishNO.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.TXTFishNO.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTFishNO.Name = "TXTFishNO";
            this.TXTFishNO.Size = new System.Drawing.Size(62, 21);
            this.TXTFishNO.TabIndex = 61;
            this.TXTFishNO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTFishNO.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // labelX15
            labelX15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX15.Location = new System.Drawing.Point(1274, 33);
            labelX15.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX15.Name = "labelX15";
            labelX15.Size = new System.Drawing.Size(84, 21);
            labelX15.TabIndex = 8;
            labelX15.Text = "[کد تفصیل] * :";
            labelX15.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX43
            labelX43.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX43.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX43.Location = new System.Drawing.Point(678, 33);
            labelX43.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX43.Name = "labelX43";
            labelX43.Size = new System.Drawing.Size(48, 21);
            labelX43.TabIndex = 14;
            labelX43.Text = "[کد ملی] :";
            labelX43.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX42
            labelX42.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX42.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX42.Location = new System.Drawing.Point(678, 3);
            labelX42.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            labelX42.Name = "labelX42";
            labelX42.Size = new System.Drawing.Size(48, 26);
            labelX42.TabIndex = 6;
            labelX42.Text = "تا تاریخ :";
            labelX42.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX41
            labelX41.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX41.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX41.Location = new System.Drawing.Point(844, 3);
        }
    }
}
