namespace AccountingUi.Resid
{
    partial class frmResidGroupNew
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlHeader = new DevComponents.DotNetBar.PanelEx();
            this.label1 = new System.Windows.Forms.Label();
            this.GRP_Global = new DevComponents.DotNetBar.PanelEx();
            this.picAdd = new System.Windows.Forms.PictureBox();
            this.TXTPersonName = new System.Windows.Forms.TextBox();
            this.TXTAlbaghi = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.btnSearchCustomer = new FormCustom.UC.UcButtons();
            this.LBLID2 = new System.Windows.Forms.Label();
            this.LBLI2 = new System.Windows.Forms.Label();
            this.TXTBayane = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.NUDID2 = new System.Windows.Forms.NumericUpDown();
            this.LBLI1 = new System.Windows.Forms.Label();
            this.LBLDateM = new System.Windows.Forms.Label();
            this.TXTDateM = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.LBLD1 = new System.Windows.Forms.Label();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.TXTDateMoed = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Label15 = new System.Windows.Forms.Label();
            this.TXTPersonCode = new System.Windows.Forms.TextBox();
            this.N_M = new System.Windows.Forms.NumericUpDown();
            this.LBLT1 = new System.Windows.Forms.Label();
            this.Label14 = new System.Windows.Forms.Label();
            this.TXTDateTahvil = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.N_H = new System.Windows.Forms.NumericUpDown();
            this.LBLD2 = new System.Windows.Forms.Label();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.btnEdit = new FormCustom.UC.UcButtons();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btnEbtal = new FormCustom.UC.UcButtons();
            this.btnPrint = new FormCustom.UC.UcButtons();
            this.btnDelete = new FormCustom.UC.UcButtons();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.prdCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.prdNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.date1ShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.time1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qtDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vahedNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.iD2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.date1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.date2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidVahedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.beyaneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mandehDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.prdModelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.prdColorDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.prdSerialDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tafsilGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tafsilNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.problemsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.darkhastDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stateDisplayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.residBusinessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.SanadStatusReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlHeader.SuspendLayout();
            this.GRP_Global.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDID2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).BeginInit();
            this.panelEx2.SuspendLayout();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.residBusinessBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.label1);
            this.pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlHeader.Location = new System.Drawing.Point(1, 1);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(908, 39);
            this.pnlHeader.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.pnlHeader.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.pnlHeader.Style.BorderWidth = 2;
            this.pnlHeader.Style.CornerDiameter = 10;
            this.pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlHeader.TabIndex = 143;
            // 
            // label1
            // 
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(908, 39);
            this.label1.TabIndex = 0;
            this.label1.Text = "مشخصات رسید";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GRP_Global
            // 
            this.GRP_Global.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GRP_Global.CanvasColor = System.Drawing.Color.Transparent;
            this.GRP_Global.Controls.Add(this.picAdd);
            this.GRP_Global.Controls.Add(this.TXTPersonName);
            this.GRP_Global.Controls.Add(this.TXTAlbaghi);
            this.GRP_Global.Controls.Add(this.btnSearchCustomer);
            this.GRP_Global.Controls.Add(this.LBLID2);
            this.GRP_Global.Controls.Add(this.LBLI2);
            this.GRP_Global.Controls.Add(this.TXTBayane);
            this.GRP_Global.Controls.Add(this.NUDID2);
            this.GRP_Global.Controls.Add(this.LBLI1);
            this.GRP_Global.Controls.Add(this.LBLDateM);
            this.GRP_Global.Controls.Add(this.TXTDateM);
            this.GRP_Global.Controls.Add(this.LBLD1);
            this.GRP_Global.Controls.Add(this.cmbState);
            this.GRP_Global.Controls.Add(this.TXTDateMoed);
            this.GRP_Global.Controls.Add(this.Label15);
            this.GRP_Global.Controls.Add(this.TXTPersonCode);
            this.GRP_Global.Controls.Add(this.N_M);
            this.GRP_Global.Controls.Add(this.LBLT1);
            this.GRP_Global.Controls.Add(this.Label14);
            this.GRP_Global.Controls.Add(this.TXTDateTahvil);
            this.GRP_Global.Controls.Add(this.N_H);
            this.GRP_Global.Controls.Add(this.LBLD2);
            this.GRP_Global.DisabledBackColor = System.Drawing.Color.Empty;
            this.GRP_Global.Location = new System.Drawing.Point(1, 42);
            this.GRP_Global.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.GRP_Global.Name = "GRP_Global";
            this.GRP_Global.Size = new System.Drawing.Size(905, 137);
            this.GRP_Global.Style.BackColor1.Color = System.Drawing.Color.White;
            this.GRP_Global.Style.BackColor2.Color = System.Drawing.Color.White;
            this.GRP_Global.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.GRP_Global.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.GRP_Global.Style.BorderWidth = 2;
            this.GRP_Global.Style.CornerDiameter = 10;
            this.GRP_Global.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GRP_Global.TabIndex = 147;
            // 
            // picAdd
            // 
            this.picAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAdd.Image = global::AccountingUi.Properties.Resources.Add_Image;
            this.picAdd.Location = new System.Drawing.Point(653, 72);
            this.picAdd.Name = "picAdd";
            this.picAdd.Size = new System.Drawing.Size(29, 26);
            this.picAdd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAdd.TabIndex = 152;
            this.picAdd.TabStop = false;
            this.picAdd.Click += new System.EventHandler(this.picAdd_Click);
            // 
            // TXTPersonName
            // 
            this.TXTPersonName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTPersonName.Enabled = false;
            this.TXTPersonName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTPersonName.Location = new System.Drawing.Point(11, 72);
            this.TXTPersonName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTPersonName.Multiline = true;
            this.TXTPersonName.Name = "TXTPersonName";
            this.TXTPersonName.ReadOnly = true;
            this.TXTPersonName.Size = new System.Drawing.Size(636, 26);
            this.TXTPersonName.TabIndex = 147;
            // 
            // TXTAlbaghi
            // 
            this.TXTAlbaghi.AllowEmpty = true;
            this.TXTAlbaghi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTAlbaghi.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTAlbaghi.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTAlbaghi.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTAlbaghi.CurrencyFormat = "";
            this.TXTAlbaghi.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTAlbaghi.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTAlbaghi.GetColoresFromSettingDLL = true;
            this.TXTAlbaghi.HandleKeydown = false;
            this.TXTAlbaghi.Location = new System.Drawing.Point(11, 101);
            this.TXTAlbaghi.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTAlbaghi.MaxLength = 19;
            this.TXTAlbaghi.Name = "TXTAlbaghi";
            this.TXTAlbaghi.SendShiftTabAfterDown = false;
            this.TXTAlbaghi.SendShiftTabAfterEnter = false;
            this.TXTAlbaghi.SendTabAfterEnter = false;
            this.TXTAlbaghi.SendTabAfterUP = false;
            this.TXTAlbaghi.ShowHorofi = (FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi)3;
            this.TXTAlbaghi.ShowToolTipText = true;
            this.TXTAlbaghi.Size = new System.Drawing.Size(564, 27);
            this.TXTAlbaghi.TabIndex = 9;
            this.TXTAlbaghi.Text = "0";
            this.TXTAlbaghi.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTAlbaghi.ToolTipPostFix = "";
            this.TXTAlbaghi.TootTipDelay = 5000;
            this.TXTAlbaghi.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTAlbaghi.Leave += new System.EventHandler(this.TXTAlbaghi_Leave);
            // 
            // btnSearchCustomer
            // 
            this.btnSearchCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearchCustomer.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchCustomer.CornerType = (FormCustom.UC.EnButtonCornerType)1;
            this.btnSearchCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSearchCustomer.DisplayText = "...";
            this.btnSearchCustomer.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchCustomer.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearchCustomer.IsShowMoreDetails = true;
            this.btnSearchCustomer.Location = new System.Drawing.Point(685, 72);
            this.btnSearchCustomer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSearchCustomer.Name = "btnSearchCustomer";
            this.btnSearchCustomer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearchCustomer.Size = new System.Drawing.Size(29, 26);
            this.btnSearchCustomer.TabIndex = 7;
            this.btnSearchCustomer.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchCustomer.Type = (FormCustom.UC.EnButtonType)0;
            this.btnSearchCustomer.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearchCustomer_OnClick);
            // 
            // LBLID2
            // 
            this.LBLID2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLID2.AutoSize = true;
            this.LBLID2.BackColor = System.Drawing.Color.Transparent;
            this.LBLID2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLID2.Location = new System.Drawing.Point(825, 10);
            this.LBLID2.Name = "LBLID2";
            this.LBLID2.Size = new System.Drawing.Size(70, 18);
            this.LBLID2.TabIndex = 2;
            this.LBLID2.Text = "شماره قبض:";
            this.LBLID2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLI2
            // 
            this.LBLI2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLI2.BackColor = System.Drawing.Color.Transparent;
            this.LBLI2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLI2.Location = new System.Drawing.Point(581, 102);
            this.LBLI2.Name = "LBLI2";
            this.LBLI2.Size = new System.Drawing.Size(53, 23);
            this.LBLI2.TabIndex = 154;
            this.LBLI2.Text = "الباقی :";
            this.LBLI2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTBayane
            // 
            this.TXTBayane.AllowEmpty = true;
            this.TXTBayane.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTBayane.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTBayane.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTBayane.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTBayane.CurrencyFormat = "";
            this.TXTBayane.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTBayane.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTBayane.GetColoresFromSettingDLL = true;
            this.TXTBayane.HandleKeydown = false;
            this.TXTBayane.Location = new System.Drawing.Point(653, 101);
            this.TXTBayane.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTBayane.MaxLength = 19;
            this.TXTBayane.Name = "TXTBayane";
            this.TXTBayane.SendShiftTabAfterDown = false;
            this.TXTBayane.SendShiftTabAfterEnter = false;
            this.TXTBayane.SendTabAfterEnter = false;
            this.TXTBayane.SendTabAfterUP = false;
            this.TXTBayane.ShowHorofi = (FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi)3;
            this.TXTBayane.ShowToolTipText = true;
            this.TXTBayane.Size = new System.Drawing.Size(157, 27);
            this.TXTBayane.TabIndex = 8;
            this.TXTBayane.Text = "0";
            this.TXTBayane.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTBayane.ToolTipPostFix = "";
            this.TXTBayane.TootTipDelay = 5000;
            this.TXTBayane.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTBayane.Leave += new System.EventHandler(this.TXTBayane_Leave);
            // 
            // NUDID2
            // 
            this.NUDID2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUDID2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.NUDID2.ForeColor = System.Drawing.Color.Red;
            this.NUDID2.Location = new System.Drawing.Point(704, 7);
            this.NUDID2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.NUDID2.Maximum = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            0});
            this.NUDID2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NUDID2.Name = "NUDID2";
            this.NUDID2.Size = new System.Drawing.Size(106, 26);
            this.NUDID2.TabIndex = 0;
            this.NUDID2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NUDID2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NUDID2.ValueChanged += new System.EventHandler(this.NUDID2_ValueChanged);
            // 
            // LBLI1
            // 
            this.LBLI1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLI1.AutoSize = true;
            this.LBLI1.BackColor = System.Drawing.Color.Transparent;
            this.LBLI1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLI1.Location = new System.Drawing.Point(852, 107);
            this.LBLI1.Name = "LBLI1";
            this.LBLI1.Size = new System.Drawing.Size(43, 18);
            this.LBLI1.TabIndex = 153;
            this.LBLI1.Text = "بیعانه :";
            this.LBLI1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLDateM
            // 
            this.LBLDateM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLDateM.BackColor = System.Drawing.Color.Transparent;
            this.LBLDateM.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLDateM.Location = new System.Drawing.Point(599, 8);
            this.LBLDateM.Name = "LBLDateM";
            this.LBLDateM.Size = new System.Drawing.Size(82, 23);
            this.LBLDateM.TabIndex = 138;
            this.LBLDateM.Text = "تاریخ صدور :";
            this.LBLDateM.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTDateM
            // 
            this.TXTDateM.AllowNull = false;
            this.TXTDateM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDateM.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDateM.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateM.EnterToTab = true;
            this.TXTDateM.EscToClose = true;
            this.TXTDateM.FarsyDateStyle = (FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle)1;
            this.TXTDateM.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDateM.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateM.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateM.FocusTextSelect = true;
            this.TXTDateM.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTDateM.Location = new System.Drawing.Point(511, 8);
            this.TXTDateM.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTDateM.MessageEmptyShowDialog = false;
            this.TXTDateM.MessegeEmpty = "";
            this.TXTDateM.MessegeEmptyInFormRight = true;
            this.TXTDateM.MessegeEmptyShowInForm = false;
            this.TXTDateM.MiladiDate = new System.DateTime(2022, 11, 26, 9, 13, 34, 703);
            this.TXTDateM.Name = "TXTDateM";
            this.TXTDateM.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateM.ShowNameOfDayOnToolTip = false;
            this.TXTDateM.ShowToolTipText = false;
            this.TXTDateM.Size = new System.Drawing.Size(92, 23);
            this.TXTDateM.TabIndex = 1;
            this.TXTDateM.Text = "11/26/2022";
            this.TXTDateM.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateM.TootTipDelay = 500;
            this.TXTDateM.Leave += new System.EventHandler(this.TXTDateM_Leave);
            // 
            // LBLD1
            // 
            this.LBLD1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLD1.AutoSize = true;
            this.LBLD1.BackColor = System.Drawing.Color.Transparent;
            this.LBLD1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLD1.Location = new System.Drawing.Point(817, 45);
            this.LBLD1.Name = "LBLD1";
            this.LBLD1.Size = new System.Drawing.Size(78, 18);
            this.LBLD1.TabIndex = 139;
            this.LBLD1.Text = "موعد تحویل :";
            this.LBLD1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbState
            // 
            this.cmbState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbState.DataSource = this.SanadStatusReportBindingSource;
            this.cmbState.DisplayMember = "name";
            this.cmbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbState.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.cmbState.FormattingEnabled = true;
            this.cmbState.Location = new System.Drawing.Point(357, 7);
            this.cmbState.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(123, 26);
            this.cmbState.TabIndex = 2;
            this.cmbState.ValueMember = "Id";
            // 
            // TXTDateMoed
            // 
            this.TXTDateMoed.AllowNull = false;
            this.TXTDateMoed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDateMoed.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDateMoed.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateMoed.EnterToTab = true;
            this.TXTDateMoed.EscToClose = true;
            this.TXTDateMoed.FarsyDateStyle = (FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle)1;
            this.TXTDateMoed.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDateMoed.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateMoed.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateMoed.FocusTextSelect = true;
            this.TXTDateMoed.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTDateMoed.Location = new System.Drawing.Point(714, 43);
            this.TXTDateMoed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTDateMoed.MessageEmptyShowDialog = false;
            this.TXTDateMoed.MessegeEmpty = "";
            this.TXTDateMoed.MessegeEmptyInFormRight = true;
            this.TXTDateMoed.MessegeEmptyShowInForm = false;
            this.TXTDateMoed.MiladiDate = new System.DateTime(2022, 11, 26, 9, 13, 34, 706);
            this.TXTDateMoed.Name = "TXTDateMoed";
            this.TXTDateMoed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateMoed.ShowNameOfDayOnToolTip = true;
            this.TXTDateMoed.ShowToolTipText = true;
            this.TXTDateMoed.Size = new System.Drawing.Size(96, 23);
            this.TXTDateMoed.TabIndex = 3;
            this.TXTDateMoed.Text = "11/26/2022";
            this.TXTDateMoed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateMoed.TootTipDelay = 500;
            this.TXTDateMoed.Leave += new System.EventHandler(this.TXTDateMoed_Leave);
            // 
            // Label15
            // 
            this.Label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label15.BackColor = System.Drawing.Color.Transparent;
            this.Label15.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label15.Location = new System.Drawing.Point(653, 43);
            this.Label15.Name = "Label15";
            this.Label15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label15.Size = new System.Drawing.Size(47, 23);
            this.Label15.TabIndex = 143;
            this.Label15.Text = "زمان :";
            this.Label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTPersonCode
            // 
            this.TXTPersonCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTPersonCode.Enabled = false;
            this.TXTPersonCode.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTPersonCode.Location = new System.Drawing.Point(719, 72);
            this.TXTPersonCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTPersonCode.Name = "TXTPersonCode";
            this.TXTPersonCode.ReadOnly = true;
            this.TXTPersonCode.Size = new System.Drawing.Size(91, 26);
            this.TXTPersonCode.TabIndex = 146;
            this.TXTPersonCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTPersonCode_KeyDown);
            // 
            // N_M
            // 
            this.N_M.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.N_M.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.N_M.Location = new System.Drawing.Point(602, 43);
            this.N_M.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.N_M.Name = "N_M";
            this.N_M.Size = new System.Drawing.Size(45, 26);
            this.N_M.TabIndex = 4;
            this.N_M.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.N_M.Value = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.N_M.Enter += new System.EventHandler(this.N_M_Enter);
            this.N_M.Leave += new System.EventHandler(this.N_M_Leave);
            // 
            // LBLT1
            // 
            this.LBLT1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLT1.AutoSize = true;
            this.LBLT1.BackColor = System.Drawing.Color.Transparent;
            this.LBLT1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLT1.Location = new System.Drawing.Point(825, 75);
            this.LBLT1.Name = "LBLT1";
            this.LBLT1.Size = new System.Drawing.Size(70, 18);
            this.LBLT1.TabIndex = 148;
            this.LBLT1.Text = "طرف حساب :";
            this.LBLT1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label14
            // 
            this.Label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label14.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label14.Location = new System.Drawing.Point(586, 43);
            this.Label14.Name = "Label14";
            this.Label14.Size = new System.Drawing.Size(10, 23);
            this.Label14.TabIndex = 142;
            this.Label14.Text = ":";
            this.Label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTDateTahvil
            // 
            this.TXTDateTahvil.AllowNull = false;
            this.TXTDateTahvil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDateTahvil.BackColor = System.Drawing.Color.White;
            this.TXTDateTahvil.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDateTahvil.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateTahvil.Enabled = false;
            this.TXTDateTahvil.EnterToTab = true;
            this.TXTDateTahvil.EscToClose = true;
            this.TXTDateTahvil.FarsyDateStyle = (FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle)1;
            this.TXTDateTahvil.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDateTahvil.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateTahvil.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateTahvil.FocusTextSelect = true;
            this.TXTDateTahvil.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTDateTahvil.Location = new System.Drawing.Point(357, 43);
            this.TXTDateTahvil.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTDateTahvil.MessageEmptyShowDialog = false;
            this.TXTDateTahvil.MessegeEmpty = "";
            this.TXTDateTahvil.MessegeEmptyInFormRight = true;
            this.TXTDateTahvil.MessegeEmptyShowInForm = false;
            this.TXTDateTahvil.MiladiDate = new System.DateTime(2022, 11, 26, 9, 13, 45, 708);
            this.TXTDateTahvil.Name = "TXTDateTahvil";
            this.TXTDateTahvil.ReadOnly = true;
            this.TXTDateTahvil.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateTahvil.ShowNameOfDayOnToolTip = false;
            this.TXTDateTahvil.ShowToolTipText = false;
            this.TXTDateTahvil.Size = new System.Drawing.Size(94, 20);
            this.TXTDateTahvil.TabIndex = 6;
            this.TXTDateTahvil.Text = "11/26/2022";
            this.TXTDateTahvil.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateTahvil.TootTipDelay = 500;
            // 
            // N_H
            // 
            this.N_H.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.N_H.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.N_H.Location = new System.Drawing.Point(535, 43);
            this.N_H.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.N_H.Name = "N_H";
            this.N_H.Size = new System.Drawing.Size(45, 26);
            this.N_H.TabIndex = 5;
            this.N_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.N_H.Value = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.N_H.Enter += new System.EventHandler(this.N_H_Enter);
            this.N_H.Leave += new System.EventHandler(this.N_H_Leave);
            // 
            // LBLD2
            // 
            this.LBLD2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLD2.BackColor = System.Drawing.Color.Transparent;
            this.LBLD2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLD2.Location = new System.Drawing.Point(450, 43);
            this.LBLD2.Name = "LBLD2";
            this.LBLD2.Size = new System.Drawing.Size(79, 23);
            this.LBLD2.TabIndex = 144;
            this.LBLD2.Text = "تاریخ تحویل :";
            this.LBLD2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelEx2
            // 
            this.panelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx2.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx2.Controls.Add(this.btnEdit);
            this.panelEx2.Controls.Add(this.btnSabt);
            this.panelEx2.Controls.Add(this.btnEbtal);
            this.panelEx2.Controls.Add(this.btnPrint);
            this.panelEx2.Controls.Add(this.btnDelete);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Location = new System.Drawing.Point(1, 181);
            this.panelEx2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(903, 77);
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.panelEx2.Style.BorderWidth = 2;
            this.panelEx2.Style.CornerDiameter = 10;
            this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx2.TabIndex = 151;
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.BackColor = System.Drawing.Color.Transparent;
            this.btnEdit.CornerType = (FormCustom.UC.EnButtonCornerType)0;
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.DisplayText = "مشاهده و ویرایش";
            this.btnEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEdit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnEdit.IsShowMoreDetails = false;
            this.btnEdit.Location = new System.Drawing.Point(357, 6);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnEdit.Size = new System.Drawing.Size(256, 30);
            this.btnEdit.TabIndex = 8;
            this.btnEdit.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEdit.Type = (FormCustom.UC.EnButtonType)1;
            this.btnEdit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnEdit_OnClick);
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = (FormCustom.UC.EnButtonCornerType)0;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "افزودن";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(636, 6);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(256, 30);
            this.btnSabt.TabIndex = 8;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = (FormCustom.UC.EnButtonType)1;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btnEbtal
            // 
            this.btnEbtal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEbtal.BackColor = System.Drawing.Color.Transparent;
            this.btnEbtal.CornerType = (FormCustom.UC.EnButtonCornerType)0;
            this.btnEbtal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEbtal.DisplayText = "ابطال رسید";
            this.btnEbtal.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEbtal.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnEbtal.IsShowMoreDetails = false;
            this.btnEbtal.Location = new System.Drawing.Point(357, 39);
            this.btnEbtal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnEbtal.Name = "btnEbtal";
            this.btnEbtal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnEbtal.Size = new System.Drawing.Size(156, 30);
            this.btnEbtal.TabIndex = 7;
            this.btnEbtal.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEbtal.Type = (FormCustom.UC.EnButtonType)0;
            this.btnEbtal.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnEbtal_OnClick);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnPrint.CornerType = (FormCustom.UC.EnButtonCornerType)0;
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPrint.DisplayText = "چاپ رسید";
            this.btnPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrint.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrint.IsShowMoreDetails = false;
            this.btnPrint.Location = new System.Drawing.Point(512, 39);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrint.Size = new System.Drawing.Size(226, 30);
            this.btnPrint.TabIndex = 7;
            this.btnPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrint.Type = (FormCustom.UC.EnButtonType)0;
            this.btnPrint.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrint_OnClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.CornerType = (FormCustom.UC.EnButtonCornerType)0;
            this.btnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDelete.DisplayText = "حذف";
            this.btnDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDelete.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnDelete.IsShowMoreDetails = false;
            this.btnDelete.Location = new System.Drawing.Point(736, 39);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDelete.Size = new System.Drawing.Size(156, 30);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDelete.Type = (FormCustom.UC.EnButtonType)0;
            this.btnDelete.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDelete_OnClick);
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(1, 260);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(903, 299);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.panelEx1.Style.BorderWidth = 2;
            this.panelEx1.Style.CornerDiameter = 10;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 155;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeColumns = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.prdCodeDataGridViewTextBoxColumn,
            this.prdNameDataGridViewTextBoxColumn,
            this.date1ShDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.time1DataGridViewTextBoxColumn,
            this.qtDataGridViewTextBoxColumn,
            this.vahedNameDataGridViewTextBoxColumn,
            this.priceDataGridViewTextBoxColumn,
            this.DG_Guid,
            this.modifiedDataGridViewTextBoxColumn,
            this.statusDataGridViewCheckBoxColumn,
            this.iD2DataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.date1DataGridViewTextBoxColumn,
            this.date2DataGridViewTextBoxColumn,
            this.guidVahedDataGridViewTextBoxColumn,
            this.stateDataGridViewTextBoxColumn,
            this.beyaneDataGridViewTextBoxColumn,
            this.mandehDataGridViewTextBoxColumn,
            this.prdModelDataGridViewTextBoxColumn,
            this.prdColorDataGridViewTextBoxColumn,
            this.prdSerialDataGridViewTextBoxColumn,
            this.tafsilGuidDataGridViewTextBoxColumn,
            this.tafsilNameDataGridViewTextBoxColumn,
            this.problemsDataGridViewTextBoxColumn,
            this.darkhastDataGridViewTextBoxColumn,
            this.stateDisplayDataGridViewTextBoxColumn,
            this.contextGuidDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.residBusinessBindingSource;
            this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGrid.Location = new System.Drawing.Point(0, 0);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(903, 299);
            this.DGrid.TabIndex = 16;
            // 
            // prdCodeDataGridViewTextBoxColumn
            // 
            this.prdCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.prdCodeDataGridViewTextBoxColumn.DataPropertyName = "PrdCode";
            this.prdCodeDataGridViewTextBoxColumn.HeaderText = "کد کالا";
            this.prdCodeDataGridViewTextBoxColumn.Name = "prdCodeDataGridViewTextBoxColumn";
            this.prdCodeDataGridViewTextBoxColumn.ReadOnly = true;
            this.prdCodeDataGridViewTextBoxColumn.Width = 64;
            // 
            // prdNameDataGridViewTextBoxColumn
            // 
            this.prdNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.prdNameDataGridViewTextBoxColumn.DataPropertyName = "PrdName";
            this.prdNameDataGridViewTextBoxColumn.HeaderText = "نام کالا";
            this.prdNameDataGridViewTextBoxColumn.Name = "prdNameDataGridViewTextBoxColumn";
            this.prdNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // date1ShDataGridViewTextBoxColumn
            // 
            this.date1ShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.date1ShDataGridViewTextBoxColumn.DataPropertyName = "Date1Sh";
            this.date1ShDataGridViewTextBoxColumn.HeaderText = "موعد تحویل";
            this.date1ShDataGridViewTextBoxColumn.Name = "date1ShDataGridViewTextBoxColumn";
            this.date1ShDataGridViewTextBoxColumn.ReadOnly = true;
            this.date1ShDataGridViewTextBoxColumn.Width = 91;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "شرح";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // time1DataGridViewTextBoxColumn
            // 
            this.time1DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.time1DataGridViewTextBoxColumn.DataPropertyName = "Time1";
            this.time1DataGridViewTextBoxColumn.HeaderText = "زمان";
            this.time1DataGridViewTextBoxColumn.Name = "time1DataGridViewTextBoxColumn";
            this.time1DataGridViewTextBoxColumn.ReadOnly = true;
            this.time1DataGridViewTextBoxColumn.Width = 56;
            // 
            // qtDataGridViewTextBoxColumn
            // 
            this.qtDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.qtDataGridViewTextBoxColumn.DataPropertyName = "Qt";
            this.qtDataGridViewTextBoxColumn.HeaderText = "مقدار";
            this.qtDataGridViewTextBoxColumn.Name = "qtDataGridViewTextBoxColumn";
            this.qtDataGridViewTextBoxColumn.ReadOnly = true;
            this.qtDataGridViewTextBoxColumn.Width = 61;
            // 
            // vahedNameDataGridViewTextBoxColumn
            // 
            this.vahedNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.vahedNameDataGridViewTextBoxColumn.DataPropertyName = "VahedName";
            this.vahedNameDataGridViewTextBoxColumn.HeaderText = "واحد";
            this.vahedNameDataGridViewTextBoxColumn.Name = "vahedNameDataGridViewTextBoxColumn";
            this.vahedNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.vahedNameDataGridViewTextBoxColumn.Width = 58;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            this.priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.priceDataGridViewTextBoxColumn.HeaderText = "مبلغ";
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            this.priceDataGridViewTextBoxColumn.ReadOnly = true;
            this.priceDataGridViewTextBoxColumn.Width = 54;
            // 
            // DG_Guid
            // 
            this.DG_Guid.DataPropertyName = "Guid";
            this.DG_Guid.HeaderText = "Guid";
            this.DG_Guid.Name = "DG_Guid";
            this.DG_Guid.ReadOnly = true;
            this.DG_Guid.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            this.modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            this.modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            this.modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            this.modifiedDataGridViewTextBoxColumn.ReadOnly = true;
            this.modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // iD2DataGridViewTextBoxColumn
            // 
            this.iD2DataGridViewTextBoxColumn.DataPropertyName = "ID2";
            this.iD2DataGridViewTextBoxColumn.HeaderText = "ID2";
            this.iD2DataGridViewTextBoxColumn.Name = "iD2DataGridViewTextBoxColumn";
            this.iD2DataGridViewTextBoxColumn.ReadOnly = true;
            this.iD2DataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // date1DataGridViewTextBoxColumn
            // 
            this.date1DataGridViewTextBoxColumn.DataPropertyName = "Date1";
            this.date1DataGridViewTextBoxColumn.HeaderText = "Date1";
            this.date1DataGridViewTextBoxColumn.Name = "date1DataGridViewTextBoxColumn";
            this.date1DataGridViewTextBoxColumn.ReadOnly = true;
            this.date1DataGridViewTextBoxColumn.Visible = false;
            // 
            // date2DataGridViewTextBoxColumn
            // 
            this.date2DataGridViewTextBoxColumn.DataPropertyName = "Date2";
            this.date2DataGridViewTextBoxColumn.HeaderText = "Date2";
            this.date2DataGridViewTextBoxColumn.Name = "date2DataGridViewTextBoxColumn";
            this.date2DataGridViewTextBoxColumn.ReadOnly = true;
            this.date2DataGridViewTextBoxColumn.Visible = false;
            // 
            // guidVahedDataGridViewTextBoxColumn
            // 
            this.guidVahedDataGridViewTextBoxColumn.DataPropertyName = "GuidVahed";
            this.guidVahedDataGridViewTextBoxColumn.HeaderText = "GuidVahed";
            this.guidVahedDataGridViewTextBoxColumn.Name = "guidVahedDataGridViewTextBoxColumn";
            this.guidVahedDataGridViewTextBoxColumn.ReadOnly = true;
            this.guidVahedDataGridViewTextBoxColumn.Visible = false;
            // 
            // stateDataGridViewTextBoxColumn
            // 
            this.stateDataGridViewTextBoxColumn.DataPropertyName = "State";
            this.stateDataGridViewTextBoxColumn.HeaderText = "State";
            this.stateDataGridViewTextBoxColumn.Name = "stateDataGridViewTextBoxColumn";
            this.stateDataGridViewTextBoxColumn.ReadOnly = true;
            this.stateDataGridViewTextBoxColumn.Visible = false;
            // 
            // beyaneDataGridViewTextBoxColumn
            // 
            this.beyaneDataGridViewTextBoxColumn.DataPropertyName = "Beyane";
            this.beyaneDataGridViewTextBoxColumn.HeaderText = "Beyane";
            this.beyaneDataGridViewTextBoxColumn.Name = "beyaneDataGridViewTextBoxColumn";
            this.beyaneDataGridViewTextBoxColumn.ReadOnly = true;
            this.beyaneDataGridViewTextBoxColumn.Visible = false;
            // 
            // mandehDataGridViewTextBoxColumn
            // 
            this.mandehDataGridViewTextBoxColumn.DataPropertyName = "Mandeh";
            this.mandehDataGridViewTextBoxColumn.HeaderText = "Mandeh";
            this.mandehDataGridViewTextBoxColumn.Name = "mandehDataGridViewTextBoxColumn";
            this.mandehDataGridViewTextBoxColumn.ReadOnly = true;
            this.mandehDataGridViewTextBoxColumn.Visible = false;
            // 
            // prdModelDataGridViewTextBoxColumn
            // 
            this.prdModelDataGridViewTextBoxColumn.DataPropertyName = "PrdModel";
            this.prdModelDataGridViewTextBoxColumn.HeaderText = "PrdModel";
            this.prdModelDataGridViewTextBoxColumn.Name = "prdModelDataGridViewTextBoxColumn";
            this.prdModelDataGridViewTextBoxColumn.ReadOnly = true;
            this.prdModelDataGridViewTextBoxColumn.Visible = false;
            // 
            // prdColorDataGridViewTextBoxColumn
            // 
            this.prdColorDataGridViewTextBoxColumn.DataPropertyName = "PrdColor";
            this.prdColorDataGridViewTextBoxColumn.HeaderText = "PrdColor";
            this.prdColorDataGridViewTextBoxColumn.Name = "prdColorDataGridViewTextBoxColumn";
            this.prdColorDataGridViewTextBoxColumn.ReadOnly = true;
            this.prdColorDataGridViewTextBoxColumn.Visible = false;
            // 
            // prdSerialDataGridViewTextBoxColumn
            // 
            this.prdSerialDataGridViewTextBoxColumn.DataPropertyName = "PrdSerial";
            this.prdSerialDataGridViewTextBoxColumn.HeaderText = "PrdSerial";
            this.prdSerialDataGridViewTextBoxColumn.Name = "prdSerialDataGridViewTextBoxColumn";
            this.prdSerialDataGridViewTextBoxColumn.ReadOnly = true;
            this.prdSerialDataGridViewTextBoxColumn.Visible = false;
            // 
            // tafsilGuidDataGridViewTextBoxColumn
            // 
            this.tafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid";
            this.tafsilGuidDataGridViewTextBoxColumn.HeaderText = "TafsilGuid";
            this.tafsilGuidDataGridViewTextBoxColumn.Name = "tafsilGuidDataGridViewTextBoxColumn";
            this.tafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.tafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // tafsilNameDataGridViewTextBoxColumn
            // 
            this.tafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            this.tafsilNameDataGridViewTextBoxColumn.HeaderText = "TafsilName";
            this.tafsilNameDataGridViewTextBoxColumn.Name = "tafsilNameDataGridViewTextBoxColumn";
            this.tafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.tafsilNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // problemsDataGridViewTextBoxColumn
            // 
            this.problemsDataGridViewTextBoxColumn.DataPropertyName = "Problems";
            this.problemsDataGridViewTextBoxColumn.HeaderText = "Problems";
            this.problemsDataGridViewTextBoxColumn.Name = "problemsDataGridViewTextBoxColumn";
            this.problemsDataGridViewTextBoxColumn.ReadOnly = true;
            this.problemsDataGridViewTextBoxColumn.Visible = false;
            // 
            // darkhastDataGridViewTextBoxColumn
            // 
            this.darkhastDataGridViewTextBoxColumn.DataPropertyName = "Darkhast";
            this.darkhastDataGridViewTextBoxColumn.HeaderText = "Darkhast";
            this.darkhastDataGridViewTextBoxColumn.Name = "darkhastDataGridViewTextBoxColumn";
            this.darkhastDataGridViewTextBoxColumn.ReadOnly = true;
            this.darkhastDataGridViewTextBoxColumn.Visible = false;
            // 
            // stateDisplayDataGridViewTextBoxColumn
            // 
            this.stateDisplayDataGridViewTextBoxColumn.DataPropertyName = "StateDisplay";
            this.stateDisplayDataGridViewTextBoxColumn.HeaderText = "StateDisplay";
            this.stateDisplayDataGridViewTextBoxColumn.Name = "stateDisplayDataGridViewTextBoxColumn";
            this.stateDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.stateDisplayDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            this.contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // residBusinessBindingSource
            // 
            this.residBusinessBindingSource.DataSource = typeof(EntityCache.Business.Accounting.ResidBusiness);
            this.residBusinessBindingSource.CurrentChanged += new System.EventHandler(this.residBusinessBindingSource_CurrentChanged);
            // 
            // SanadStatusReportBindingSource
            // 
            this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
            // 
            // frmResidGroupNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(907, 561);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.panelEx2);
            this.Controls.Add(this.GRP_Global);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmResidGroupNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmResidGroupNew_FormClosed);
            this.Load += new System.EventHandler(this.frmResidGroupNew_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmResidGroupNew_KeyDown);
            this.pnlHeader.ResumeLayout(false);
            this.GRP_Global.ResumeLayout(false);
            this.GRP_Global.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDID2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).EndInit();
            this.panelEx2.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.residBusinessBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.PanelEx GRP_Global;
        internal System.Windows.Forms.PictureBox picAdd;
        internal System.Windows.Forms.TextBox TXTPersonName;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTAlbaghi;
        private FormCustom.UC.UcButtons btnSearchCustomer;
        internal System.Windows.Forms.Label LBLID2;
        internal System.Windows.Forms.Label LBLI2;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTBayane;
        internal System.Windows.Forms.NumericUpDown NUDID2;
        internal System.Windows.Forms.Label LBLI1;
        internal System.Windows.Forms.Label LBLDateM;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateM;
        internal System.Windows.Forms.Label LBLD1;
        internal System.Windows.Forms.ComboBox cmbState;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateMoed;
        internal System.Windows.Forms.Label Label15;
        internal System.Windows.Forms.TextBox TXTPersonCode;
        internal System.Windows.Forms.NumericUpDown N_M;
        internal System.Windows.Forms.Label LBLT1;
        internal System.Windows.Forms.Label Label14;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateTahvil;
        internal System.Windows.Forms.NumericUpDown N_H;
        internal System.Windows.Forms.Label LBLD2;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private FormCustom.UC.UcButtons btnEbtal;
        private FormCustom.UC.UcButtons btnPrint;
        private FormCustom.UC.UcButtons btnDelete;
        private FormCustom.UC.UcButtons btnEdit;
        private FormCustom.UC.UcButtons btnSabt;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.BindingSource residBusinessBindingSource;
        internal System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn prdCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn prdNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn date1ShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn time1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn qtDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vahedNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Guid;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn iD2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn date1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn date2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidVahedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn stateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn beyaneDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mandehDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn prdModelDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn prdColorDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn prdSerialDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn problemsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn darkhastDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn stateDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource SanadStatusReportBindingSource;
    }
}
