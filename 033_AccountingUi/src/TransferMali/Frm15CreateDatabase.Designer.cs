using System;

namespace AccountingUi.TransferMali
{
    partial class Frm15CreateDatabase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.Btn_SelectServerSql = new System.Windows.Forms.Button();
            this.TXTEftetahieRows = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX8 = new System.Windows.Forms.Label();
            this.TXTEftetahie = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new System.Windows.Forms.Label();
            this.BTNCreateDatabase = new DevComponents.DotNetBar.ButtonX();
            this.Date_NewMali_End = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Date_Mali_End = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX6 = new System.Windows.Forms.Label();
            this.labelX4 = new System.Windows.Forms.Label();
            this.Date_NewMali_Start = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX5 = new System.Windows.Forms.Label();
            this.Date_Mali_Start = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX3 = new System.Windows.Forms.Label();
            this.labelX2 = new System.Windows.Forms.Label();
            this.NUD_DoreMali = new System.Windows.Forms.NumericUpDown();
            this.TXTNewYearTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new System.Windows.Forms.Label();
            this.BTNProfesionalCN = new DevComponents.DotNetBar.ButtonX();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_DoreMali)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.Btn_SelectServerSql);
            this.panelEx1.Controls.Add(this.TXTEftetahieRows);
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.TXTEftetahie);
            this.panelEx1.Controls.Add(this.labelX7);
            this.panelEx1.Controls.Add(this.BTNCreateDatabase);
            this.panelEx1.Controls.Add(this.Date_NewMali_End);
            this.panelEx1.Controls.Add(this.Date_Mali_End);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.Date_NewMali_Start);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.Date_Mali_Start);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.Controls.Add(this.NUD_DoreMali);
            this.panelEx1.Controls.Add(this.TXTNewYearTitle);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.BTNProfesionalCN);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.pictureBox1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(589, 394);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // Btn_SelectServerSql
            // 
            this.Btn_SelectServerSql.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_SelectServerSql.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Btn_SelectServerSql.Image = global::AccountingUi.Properties.Resources.Setting;
            this.Btn_SelectServerSql.Location = new System.Drawing.Point(487, 353);
            this.Btn_SelectServerSql.Name = "Btn_SelectServerSql";
            this.Btn_SelectServerSql.Size = new System.Drawing.Size(34, 29);
            this.Btn_SelectServerSql.TabIndex = 37;
            this.Btn_SelectServerSql.TabStop = false;
            this.Btn_SelectServerSql.Click += new System.EventHandler(this.Btn_SelectServerSql_Click);
            // 
            // TXTEftetahieRows
            // 
            this.TXTEftetahieRows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TXTEftetahieRows.Border.Class = "TextBoxBorder";
            this.TXTEftetahieRows.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEftetahieRows.Location = new System.Drawing.Point(12, 324);
            this.TXTEftetahieRows.Name = "TXTEftetahieRows";
            this.TXTEftetahieRows.Size = new System.Drawing.Size(442, 20);
            this.TXTEftetahieRows.TabIndex = 25;
            this.TXTEftetahieRows.Text = "انتقال از سال 96";
            this.TXTEftetahieRows.TextChanged += new System.EventHandler(this.TXTEftetahieRows_TextChanged);
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.AutoSize = true;
            this.labelX8.Location = new System.Drawing.Point(479, 326);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(99, 13);
            this.labelX8.TabIndex = 24;
            this.labelX8.Text = "شرح اقلام افتتاحیه :";
            this.labelX8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTEftetahie
            // 
            this.TXTEftetahie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TXTEftetahie.Border.Class = "TextBoxBorder";
            this.TXTEftetahie.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEftetahie.Location = new System.Drawing.Point(12, 299);
            this.TXTEftetahie.Name = "TXTEftetahie";
            this.TXTEftetahie.Size = new System.Drawing.Size(442, 20);
            this.TXTEftetahie.TabIndex = 25;
            this.TXTEftetahie.Text = "افتتاحیه";
            this.TXTEftetahie.TextChanged += new System.EventHandler(this.TXTEftetahie_TextChanged);
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.AutoSize = true;
            this.labelX7.Location = new System.Drawing.Point(482, 299);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(96, 13);
            this.labelX7.TabIndex = 24;
            this.labelX7.Text = "شرح سند افتتاحیه :";
            this.labelX7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNCreateDatabase
            // 
            this.BTNCreateDatabase.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCreateDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNCreateDatabase.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNCreateDatabase.Location = new System.Drawing.Point(12, 353);
            this.BTNCreateDatabase.Name = "BTNCreateDatabase";
            this.BTNCreateDatabase.Size = new System.Drawing.Size(442, 29);
            this.BTNCreateDatabase.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNCreateDatabase.TabIndex = 23;
            this.BTNCreateDatabase.TabStop = false;
            this.BTNCreateDatabase.Text = "ایجاد بانک اطلاعاتی";
            this.BTNCreateDatabase.Click += new System.EventHandler(this.BTNCreateDatabase_Click);
            // 
            // Date_NewMali_End
            // 
            this.Date_NewMali_End.AllowNull = false;
            this.Date_NewMali_End.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Date_NewMali_End.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.Date_NewMali_End.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Date_NewMali_End.EnterToTab = true;
            this.Date_NewMali_End.EscToClose = true;
            this.Date_NewMali_End.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.N1401_12_12;
            this.Date_NewMali_End.FocusBackColor = System.Drawing.Color.Yellow;
            this.Date_NewMali_End.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.Date_NewMali_End.FocusForeColor = System.Drawing.Color.Blue;
            this.Date_NewMali_End.FocusTextSelect = true;
            this.Date_NewMali_End.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.Date_NewMali_End.Location = new System.Drawing.Point(136, 274);
            this.Date_NewMali_End.MessageEmptyShowDialog = false;
            this.Date_NewMali_End.MessegeEmpty = "";
            this.Date_NewMali_End.MessegeEmptyInFormRight = true;
            this.Date_NewMali_End.MessegeEmptyShowInForm = false;
            this.Date_NewMali_End.MiladiDate = new System.DateTime(2023, 3, 27, 8, 7, 2, 414);
            this.Date_NewMali_End.Name = "Date_NewMali_End";
            this.Date_NewMali_End.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Date_NewMali_End.ShowNameOfDayOnToolTip = false;
            this.Date_NewMali_End.ShowToolTipText = false;
            this.Date_NewMali_End.Size = new System.Drawing.Size(93, 20);
            this.Date_NewMali_End.TabIndex = 22;
            this.Date_NewMali_End.Text = "3/26/2023 ";
            this.Date_NewMali_End.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Date_NewMali_End.TootTipDelay = 500;
            this.Date_NewMali_End.TextChanged += new System.EventHandler(this.Date_NewMali_End_TextChanged);
            // 
            // Date_Mali_End
            // 
            this.Date_Mali_End.AllowNull = false;
            this.Date_Mali_End.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Date_Mali_End.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.Date_Mali_End.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Date_Mali_End.EnterToTab = true;
            this.Date_Mali_End.EscToClose = true;
            this.Date_Mali_End.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.N1401_12_12;
            this.Date_Mali_End.FocusBackColor = System.Drawing.Color.Yellow;
            this.Date_Mali_End.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.Date_Mali_End.FocusForeColor = System.Drawing.Color.Blue;
            this.Date_Mali_End.FocusTextSelect = true;
            this.Date_Mali_End.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.Date_Mali_End.Location = new System.Drawing.Point(136, 224);
            this.Date_Mali_End.MessageEmptyShowDialog = false;
            this.Date_Mali_End.MessegeEmpty = "";
            this.Date_Mali_End.MessegeEmptyInFormRight = true;
            this.Date_Mali_End.MessegeEmptyShowInForm = false;
            this.Date_Mali_End.MiladiDate = new System.DateTime(2023, 3, 27, 8, 7, 2, 417);
            this.Date_Mali_End.Name = "Date_Mali_End";
            this.Date_Mali_End.ReadOnly = true;
            this.Date_Mali_End.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Date_Mali_End.ShowNameOfDayOnToolTip = false;
            this.Date_Mali_End.ShowToolTipText = false;
            this.Date_Mali_End.Size = new System.Drawing.Size(93, 20);
            this.Date_Mali_End.TabIndex = 22;
            this.Date_Mali_End.Text = "3/26/2023 ";
            this.Date_Mali_End.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Date_Mali_End.TootTipDelay = 500;
            this.Date_Mali_End.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChengeMaliYearDate);
            this.Date_Mali_End.TextChanged += new System.EventHandler(this.Date_Mali_End_TextChanged);
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.Location = new System.Drawing.Point(231, 274);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(111, 20);
            this.labelX6.TabIndex = 21;
            this.labelX6.Text = "پایان دوره مالی جدید :";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.Location = new System.Drawing.Point(231, 224);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(114, 20);
            this.labelX4.TabIndex = 21;
            this.labelX4.Text = "پایان دوره مالی فعلی :";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelX4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChengeMaliYearDate);
            // 
            // Date_NewMali_Start
            // 
            this.Date_NewMali_Start.AllowNull = false;
            this.Date_NewMali_Start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Date_NewMali_Start.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.Date_NewMali_Start.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Date_NewMali_Start.EnterToTab = true;
            this.Date_NewMali_Start.EscToClose = true;
            this.Date_NewMali_Start.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.N1401_12_12;
            this.Date_NewMali_Start.FocusBackColor = System.Drawing.Color.Yellow;
            this.Date_NewMali_Start.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.Date_NewMali_Start.FocusForeColor = System.Drawing.Color.Blue;
            this.Date_NewMali_Start.FocusTextSelect = true;
            this.Date_NewMali_Start.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.Date_NewMali_Start.Location = new System.Drawing.Point(349, 274);
            this.Date_NewMali_Start.MessageEmptyShowDialog = false;
            this.Date_NewMali_Start.MessegeEmpty = "";
            this.Date_NewMali_Start.MessegeEmptyInFormRight = true;
            this.Date_NewMali_Start.MessegeEmptyShowInForm = false;
            this.Date_NewMali_Start.MiladiDate = new System.DateTime(2023, 3, 27, 8, 7, 2, 421);
            this.Date_NewMali_Start.Name = "Date_NewMali_Start";
            this.Date_NewMali_Start.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Date_NewMali_Start.ShowNameOfDayOnToolTip = false;
            this.Date_NewMali_Start.ShowToolTipText = false;
            this.Date_NewMali_Start.Size = new System.Drawing.Size(105, 20);
            this.Date_NewMali_Start.TabIndex = 22;
            this.Date_NewMali_Start.Text = "3/26/2023 ";
            this.Date_NewMali_Start.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Date_NewMali_Start.TootTipDelay = 500;
            this.Date_NewMali_Start.TextChanged += new System.EventHandler(this.Date_NewMali_Start_TextChanged);
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.AutoSize = true;
            this.labelX5.Location = new System.Drawing.Point(463, 274);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(114, 13);
            this.labelX5.TabIndex = 21;
            this.labelX5.Text = "شروع دوره مالی جدید :";
            this.labelX5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Date_Mali_Start
            // 
            this.Date_Mali_Start.AllowNull = false;
            this.Date_Mali_Start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Date_Mali_Start.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.Date_Mali_Start.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Date_Mali_Start.EnterToTab = true;
            this.Date_Mali_Start.EscToClose = true;
            this.Date_Mali_Start.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.N1401_12_12;
            this.Date_Mali_Start.FocusBackColor = System.Drawing.Color.Yellow;
            this.Date_Mali_Start.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.Date_Mali_Start.FocusForeColor = System.Drawing.Color.Blue;
            this.Date_Mali_Start.FocusTextSelect = true;
            this.Date_Mali_Start.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.Date_Mali_Start.Location = new System.Drawing.Point(349, 224);
            this.Date_Mali_Start.MessageEmptyShowDialog = false;
            this.Date_Mali_Start.MessegeEmpty = "";
            this.Date_Mali_Start.MessegeEmptyInFormRight = true;
            this.Date_Mali_Start.MessegeEmptyShowInForm = false;
            this.Date_Mali_Start.MiladiDate = new System.DateTime(2023, 3, 27, 8, 7, 2, 424);
            this.Date_Mali_Start.Name = "Date_Mali_Start";
            this.Date_Mali_Start.ReadOnly = true;
            this.Date_Mali_Start.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Date_Mali_Start.ShowNameOfDayOnToolTip = false;
            this.Date_Mali_Start.ShowToolTipText = false;
            this.Date_Mali_Start.Size = new System.Drawing.Size(105, 20);
            this.Date_Mali_Start.TabIndex = 22;
            this.Date_Mali_Start.Text = "3/26/2023 ";
            this.Date_Mali_Start.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Date_Mali_Start.TootTipDelay = 500;
            this.Date_Mali_Start.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChengeMaliYearDate);
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(460, 228);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(118, 13);
            this.labelX3.TabIndex = 21;
            this.labelX3.Text = "شروع دوره مالی فعلی :";
            this.labelX3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelX3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChengeMaliYearDate);
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(496, 251);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(81, 13);
            this.labelX2.TabIndex = 21;
            this.labelX2.Text = "دوره مالی جدید:";
            this.labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NUD_DoreMali
            // 
            this.NUD_DoreMali.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUD_DoreMali.Location = new System.Drawing.Point(349, 249);
            this.NUD_DoreMali.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.NUD_DoreMali.Minimum = new decimal(new int[] {
            1390,
            0,
            0,
            0});
            this.NUD_DoreMali.Name = "NUD_DoreMali";
            this.NUD_DoreMali.Size = new System.Drawing.Size(105, 20);
            this.NUD_DoreMali.TabIndex = 20;
            this.NUD_DoreMali.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NUD_DoreMali.Value = new decimal(new int[] {
            1396,
            0,
            0,
            0});
            this.NUD_DoreMali.ValueChanged += new System.EventHandler(this.NUD_DoreMali_ValueChanged);
            // 
            // TXTNewYearTitle
            // 
            this.TXTNewYearTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TXTNewYearTitle.Border.Class = "TextBoxBorder";
            this.TXTNewYearTitle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTNewYearTitle.Location = new System.Drawing.Point(12, 199);
            this.TXTNewYearTitle.Name = "TXTNewYearTitle";
            this.TXTNewYearTitle.Size = new System.Drawing.Size(442, 20);
            this.TXTNewYearTitle.TabIndex = 19;
            this.TXTNewYearTitle.TextChanged += new System.EventHandler(this.TXTNewYearTitle_TextChanged);
            this.TXTNewYearTitle.Enter += new System.EventHandler(this.TXTNewYearTitle_Enter);
            this.TXTNewYearTitle.Leave += new System.EventHandler(this.TXTNewYearTitle_Leave);
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(522, 201);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(55, 13);
            this.labelX1.TabIndex = 18;
            this.labelX1.Text = "نام شرکت:";
            this.labelX1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNProfesionalCN
            // 
            this.BTNProfesionalCN.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNProfesionalCN.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNProfesionalCN.Location = new System.Drawing.Point(12, 224);
            this.BTNProfesionalCN.Name = "BTNProfesionalCN";
            this.BTNProfesionalCN.Size = new System.Drawing.Size(117, 20);
            this.BTNProfesionalCN.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNProfesionalCN.TabIndex = 17;
            this.BTNProfesionalCN.TabStop = false;
            this.BTNProfesionalCN.Text = "پیشرفته ...";
            this.BTNProfesionalCN.Click += new System.EventHandler(this.BTNProfesionalCN_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 143);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label1.Size = new System.Drawing.Size(589, 53);
            this.label1.TabIndex = 16;
            this.label1.Text = "ایجاد دوره مالی جدید";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Enteghal_5_CreateDB_Top;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(589, 143);
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // Frm15CreateDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 394);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Frm15CreateDatabase";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "frm3";
            this.Load += new System.EventHandler(this.frm15_CreateDatabase_Load);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_DoreMali)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTNewYearTitle;
        private System.Windows.Forms.Label labelX1;
        private DevComponents.DotNetBar.ButtonX BTNProfesionalCN;
        private System.Windows.Forms.Label labelX2;
        private System.Windows.Forms.NumericUpDown NUD_DoreMali;
        private FormCustom.CurrencyTextBox.DateBoxFa Date_NewMali_End;
        private FormCustom.CurrencyTextBox.DateBoxFa Date_Mali_End;
        private System.Windows.Forms.Label labelX6;
        private System.Windows.Forms.Label labelX4;
        private FormCustom.CurrencyTextBox.DateBoxFa Date_NewMali_Start;
        private System.Windows.Forms.Label labelX5;
        private FormCustom.CurrencyTextBox.DateBoxFa Date_Mali_Start;
        private System.Windows.Forms.Label labelX3;
        private DevComponents.DotNetBar.ButtonX BTNCreateDatabase;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTEftetahieRows;
        private System.Windows.Forms.Label labelX8;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTEftetahie;
        private System.Windows.Forms.Label labelX7;
        private System.Windows.Forms.Button Btn_SelectServerSql;
    }
}
