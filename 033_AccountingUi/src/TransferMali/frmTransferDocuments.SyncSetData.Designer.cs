namespace AccountingUi.TransferMali
{
    partial class frmTransferDocuments
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chbAnbarGardaniEftetah = new FormCustom.ExtendedControls.CustomeToggleButton();
            this.chbSanadEftetah = new FormCustom.ExtendedControls.CustomeToggleButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            this.chbSelectAllOperations = new FormCustom.UC.UcCheckBox();
            this.ucOrderBuy = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucOrderBackSell = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucAmaniVorod = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucOrderSell = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucOrderBackBuy = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucAmaniKhoroj = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucPishFactor = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucZayeat = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucReception = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucPardakht = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucChequeM = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucChequeSh = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucChequeMOperation = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucChequeShOperation = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucEnteghal = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucAnbarGardani = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucTolid = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucListTozie = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.ucSanad = new AccountingUi.SanadStatusReport.UcChangeSanadStatus();
            this.label20 = new System.Windows.Forms.Label();
            this.chbDeleteAfterTransfer = new FormCustom.ExtendedControls.CustomeToggleButton();
            this.label21 = new System.Windows.Forms.Label();
            this.M2One = new System.Windows.Forms.NumericUpDown();
            this.H2One = new System.Windows.Forms.NumericUpDown();
            this.TXTDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.label23 = new System.Windows.Forms.Label();
            this.M1One = new System.Windows.Forms.NumericUpDown();
            this.TXTDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX4 = new System.Windows.Forms.Label();
            this.H1One = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.btn_sabt = new FormCustom.UC.UcButtons();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chbSelectAll = new FormCustom.UC.UcCheckBox();
            this.chbDecimal = new FormCustom.UC.UcCheckBox();
            this.chbCustomers = new FormCustom.UC.UcCheckBox();
            this.chbCustomerSelected = new FormCustom.UC.UcCheckBox();
            this.chbAghsatSh = new FormCustom.UC.UcCheckBox();
            this.chbAghsatM = new FormCustom.UC.UcCheckBox();
            this.chbDepot = new FormCustom.UC.UcCheckBox();
            this.chbSettings = new FormCustom.UC.UcCheckBox();
            this.chbChequeSh = new FormCustom.UC.UcCheckBox();
            this.chbChequeKhraj = new FormCustom.UC.UcCheckBox();
            this.chbChequeM = new FormCustom.UC.UcCheckBox();
            this.chbTafsil = new FormCustom.UC.UcCheckBox();
            this.chbKol = new FormCustom.UC.UcCheckBox();
            this.chbMoein = new FormCustom.UC.UcCheckBox();
            this.chbChequeBook = new FormCustom.UC.UcCheckBox();
            this.chbMoeinTafsilGroupRelation = new FormCustom.UC.UcCheckBox();
            this.chbDescription = new FormCustom.UC.UcCheckBox();
            this.chbCustomerTitle = new FormCustom.UC.UcCheckBox();
            this.chbTolidFormula = new FormCustom.UC.UcCheckBox();
            this.chbCashiers = new FormCustom.UC.UcCheckBox();
            this.chbCustomersCard = new FormCustom.UC.UcCheckBox();
            this.chbProducts = new FormCustom.UC.UcCheckBox();
            this.chbProductSelection = new FormCustom.UC.UcCheckBox();
            this.chbShortCuts = new FormCustom.UC.UcCheckBox();
            this.chbCustomerGroups = new FormCustom.UC.UcCheckBox();
            this.chbTafsilGroups = new FormCustom.UC.UcCheckBox();
            this.chbHesabGroups = new FormCustom.UC.UcCheckBox();
            this.chbUsers = new FormCustom.UC.UcCheckBox();
            this.chbProductGroups = new FormCustom.UC.UcCheckBox();
            this.chbVisitorArea = new FormCustom.UC.UcCheckBox();
            this.chbHesabType = new FormCustom.UC.UcCheckBox();
            this.chbProductVahed = new FormCustom.UC.UcCheckBox();
            this.chbFileInfo = new FormCustom.UC.UcCheckBox();
            this.chbWage = new FormCustom.UC.UcCheckBox();
            this.chbCustomerRoles = new FormCustom.UC.UcCheckBox();
            this.chbProductAttribute = new FormCustom.UC.UcCheckBox();
            this.chbDiscountCoupon = new FormCustom.UC.UcCheckBox();
            this.chbSanadStatusReport = new FormCustom.UC.UcCheckBox();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbAnbarGardaniEftetah
            // 
            this.chbAnbarGardaniEftetah.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbAnbarGardaniEftetah.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbAnbarGardaniEftetah.Location = new System.Drawing.Point(721, 42);
            this.chbAnbarGardaniEftetah.Name = "chbAnbarGardaniEftetah";
            this.chbAnbarGardaniEftetah.OffBackColor = System.Drawing.Color.Gray;
            this.chbAnbarGardaniEftetah.OfToggleColor = System.Drawing.Color.DimGray;
            this.chbAnbarGardaniEftetah.OnBackColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.chbAnbarGardaniEftetah.OnToggleColor = System.Drawing.Color.FromArgb(228, 236, 255);
            this.chbAnbarGardaniEftetah.Size = new System.Drawing.Size(51, 24);
            this.chbAnbarGardaniEftetah.TabIndex = 1;
            this.chbAnbarGardaniEftetah.Text = "customeToggleButton1";
            this.chbAnbarGardaniEftetah.UseVisualStyleBackColor = false;
            // 
            // chbSanadEftetah
            // 
            this.chbSanadEftetah.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbSanadEftetah.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbSanadEftetah.Location = new System.Drawing.Point(721, 13);
            this.chbSanadEftetah.Name = "chbSanadEftetah";
            this.chbSanadEftetah.OffBackColor = System.Drawing.Color.Gray;
            this.chbSanadEftetah.OfToggleColor = System.Drawing.Color.DimGray;
            this.chbSanadEftetah.OnBackColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.chbSanadEftetah.OnToggleColor = System.Drawing.Color.FromArgb(228, 236, 255);
            this.chbSanadEftetah.Size = new System.Drawing.Size(51, 24);
            this.chbSanadEftetah.TabIndex = 1;
            this.chbSanadEftetah.Text = "customeToggleButton1";
            this.chbSanadEftetah.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label2.Location = new System.Drawing.Point(405, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(307, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "انتقال انبارگردانی پایان دوره به عنوان انبارگردانی ابتدای دوره";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label1.Location = new System.Drawing.Point(496, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(216, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "انتقال سند اختتامیه به عنوان سند افتتاحیه";
            // 
            // pnlContent
            // 
            this.pnlContent.AutoScroll = true;
            this.pnlContent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.pnlContent.Controls.Add(this.chbSelectAllOperations);
            this.pnlContent.Controls.Add(this.ucOrderBuy);
            this.pnlContent.Controls.Add(this.ucOrderBackSell);
            this.pnlContent.Controls.Add(this.ucAmaniVorod);
            this.pnlContent.Controls.Add(this.ucOrderSell);
            this.pnlContent.Controls.Add(this.ucOrderBackBuy);
            this.pnlContent.Controls.Add(this.ucAmaniKhoroj);
            this.pnlContent.Controls.Add(this.ucPishFactor);
            this.pnlContent.Controls.Add(this.ucZayeat);
            this.pnlContent.Controls.Add(this.ucReception);
            this.pnlContent.Controls.Add(this.ucPardakht);
            this.pnlContent.Controls.Add(this.ucChequeM);
            this.pnlContent.Controls.Add(this.ucChequeSh);
            this.pnlContent.Controls.Add(this.ucChequeMOperation);
            this.pnlContent.Controls.Add(this.ucChequeShOperation);
            this.pnlContent.Controls.Add(this.ucEnteghal);
            this.pnlContent.Controls.Add(this.ucAnbarGardani);
            this.pnlContent.Controls.Add(this.ucTolid);
            this.pnlContent.Controls.Add(this.ucListTozie);
            this.pnlContent.Controls.Add(this.ucSanad);
            this.pnlContent.Location = new System.Drawing.Point(15, 131);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(541, 338);
            this.pnlContent.TabIndex = 5;
            // 
            // chbSelectAllOperations
            // 
            this.chbSelectAllOperations.BackColor = System.Drawing.Color.Transparent;
            this.chbSelectAllOperations.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbSelectAllOperations.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbSelectAllOperations.IsChecked = false;
            this.chbSelectAllOperations.Location = new System.Drawing.Point(354, 5);
            this.chbSelectAllOperations.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbSelectAllOperations.Name = "chbSelectAllOperations";
            this.chbSelectAllOperations.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbSelectAllOperations.Size = new System.Drawing.Size(166, 29);
            this.chbSelectAllOperations.TabIndex = 0;
            this.chbSelectAllOperations.Title = "انتخاب همه";
            this.chbSelectAllOperations.OnCheckedChanged += new System.EventHandler(this.chbSelectAllOperations_OnCheckedChanged);
            // 
            // ucOrderBuy
            // 
            this.ucOrderBuy.BackColor = System.Drawing.Color.Transparent;
            this.ucOrderBuy.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucOrderBuy.Location = new System.Drawing.Point(32, 44);
            this.ucOrderBuy.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucOrderBuy.Name = "ucOrderBuy";
            this.ucOrderBuy.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucOrderBuy.Size = new System.Drawing.Size(488, 33);
            this.ucOrderBuy.TabIndex = 4;
            // 
            // ucOrderBackSell
            // 
            this.ucOrderBackSell.BackColor = System.Drawing.Color.Transparent;
            this.ucOrderBackSell.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucOrderBackSell.Location = new System.Drawing.Point(32, 87);
            this.ucOrderBackSell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucOrderBackSell.Name = "ucOrderBackSell";
            this.ucOrderBackSell.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucOrderBackSell.Size = new System.Drawing.Size(488, 33);
            this.ucOrderBackSell.TabIndex = 4;
            // 
            // ucAmaniVorod
            // 
            this.ucAmaniVorod.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorod.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorod.Location = new System.Drawing.Point(32, 130);
            this.ucAmaniVorod.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorod.Name = "ucAmaniVorod";
            this.ucAmaniVorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorod.Size = new System.Drawing.Size(488, 33);
            this.ucAmaniVorod.TabIndex = 4;
            // 
            // ucOrderSell
            // 
            this.ucOrderSell.BackColor = System.Drawing.Color.Transparent;
            this.ucOrderSell.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucOrderSell.Location = new System.Drawing.Point(32, 173);
            this.ucOrderSell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucOrderSell.Name = "ucOrderSell";
            this.ucOrderSell.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucOrderSell.Size = new System.Drawing.Size(488, 33);
            this.ucOrderSell.TabIndex = 4;
            // 
            // ucOrderBackBuy
            // 
            this.ucOrderBackBuy.BackColor = System.Drawing.Color.Transparent;
            this.ucOrderBackBuy.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucOrderBackBuy.Location = new System.Drawing.Point(32, 216);
            this.ucOrderBackBuy.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucOrderBackBuy.Name = "ucOrderBackBuy";
            this.ucOrderBackBuy.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucOrderBackBuy.Size = new System.Drawing.Size(488, 33);
            this.ucOrderBackBuy.TabIndex = 4;
            // 
            // ucAmaniKhoroj
            // 
            this.ucAmaniKhoroj.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhoroj.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhoroj.Location = new System.Drawing.Point(32, 259);
            this.ucAmaniKhoroj.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhoroj.Name = "ucAmaniKhoroj";
            this.ucAmaniKhoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhoroj.Size = new System.Drawing.Size(488, 33);
            this.ucAmaniKhoroj.TabIndex = 4;
            // 
            // ucPishFactor
            // 
            this.ucPishFactor.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactor.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactor.Location = new System.Drawing.Point(32, 302);
            this.ucPishFactor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactor.Name = "ucPishFactor";
            this.ucPishFactor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactor.Size = new System.Drawing.Size(488, 33);
            this.ucPishFactor.TabIndex = 4;
            // 
            // ucZayeat
            // 
            this.ucZayeat.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeat.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeat.Location = new System.Drawing.Point(32, 345);
            this.ucZayeat.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeat.Name = "ucZayeat";
            this.ucZayeat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeat.Size = new System.Drawing.Size(488, 33);
            this.ucZayeat.TabIndex = 4;
            // 
            // ucReception
            // 
            this.ucReception.BackColor = System.Drawing.Color.Transparent;
            this.ucReception.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReception.Location = new System.Drawing.Point(32, 388);
            this.ucReception.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucReception.Name = "ucReception";
            this.ucReception.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReception.Size = new System.Drawing.Size(488, 33);
            this.ucReception.TabIndex = 5;
            // 
            // ucPardakht
            // 
            this.ucPardakht.BackColor = System.Drawing.Color.Transparent;
            this.ucPardakht.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPardakht.Location = new System.Drawing.Point(32, 431);
            this.ucPardakht.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPardakht.Name = "ucPardakht";
            this.ucPardakht.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPardakht.Size = new System.Drawing.Size(488, 33);
            this.ucPardakht.TabIndex = 6;
            // 
            // ucChequeM
            // 
            this.ucChequeM.BackColor = System.Drawing.Color.Transparent;
            this.ucChequeM.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeM.Location = new System.Drawing.Point(32, 474);
            this.ucChequeM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucChequeM.Name = "ucChequeM";
            this.ucChequeM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeM.Size = new System.Drawing.Size(488, 33);
            this.ucChequeM.TabIndex = 7;
            // 
            // ucChequeSh
            // 
            this.ucChequeSh.BackColor = System.Drawing.Color.Transparent;
            this.ucChequeSh.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeSh.Location = new System.Drawing.Point(32, 517);
            this.ucChequeSh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucChequeSh.Name = "ucChequeSh";
            this.ucChequeSh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeSh.Size = new System.Drawing.Size(488, 33);
            this.ucChequeSh.TabIndex = 8;
            // 
            // ucChequeMOperation
            // 
            this.ucChequeMOperation.BackColor = System.Drawing.Color.Transparent;
            this.ucChequeMOperation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeMOperation.Location = new System.Drawing.Point(32, 560);
            this.ucChequeMOperation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucChequeMOperation.Name = "ucChequeMOperation";
            this.ucChequeMOperation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeMOperation.Size = new System.Drawing.Size(488, 33);
            this.ucChequeMOperation.TabIndex = 9;
            // 
            // ucChequeShOperation
            // 
            this.ucChequeShOperation.BackColor = System.Drawing.Color.Transparent;
            this.ucChequeShOperation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeShOperation.Location = new System.Drawing.Point(32, 603);
            this.ucChequeShOperation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucChequeShOperation.Name = "ucChequeShOperation";
            this.ucChequeShOperation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeShOperation.Size = new System.Drawing.Size(488, 33);
            this.ucChequeShOperation.TabIndex = 10;
            // 
            // ucEnteghal
            // 
            this.ucEnteghal.BackColor = System.Drawing.Color.Transparent;
            this.ucEnteghal.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucEnteghal.Location = new System.Drawing.Point(32, 646);
            this.ucEnteghal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucEnteghal.Name = "ucEnteghal";
            this.ucEnteghal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucEnteghal.Size = new System.Drawing.Size(488, 33);
            this.ucEnteghal.TabIndex = 11;
            // 
            // ucAnbarGardani
            // 
            this.ucAnbarGardani.BackColor = System.Drawing.Color.Transparent;
            this.ucAnbarGardani.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAnbarGardani.Location = new System.Drawing.Point(32, 689);
            this.ucAnbarGardani.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAnbarGardani.Name = "ucAnbarGardani";
            this.ucAnbarGardani.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAnbarGardani.Size = new System.Drawing.Size(488, 33);
            this.ucAnbarGardani.TabIndex = 12;
            // 
            // ucTolid
            // 
            this.ucTolid.BackColor = System.Drawing.Color.Transparent;
            this.ucTolid.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTolid.Location = new System.Drawing.Point(32, 732);
            this.ucTolid.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTolid.Name = "ucTolid";
            this.ucTolid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTolid.Size = new System.Drawing.Size(488, 33);
            this.ucTolid.TabIndex = 13;
            // 
            // ucListTozie
            // 
            this.ucListTozie.BackColor = System.Drawing.Color.Transparent;
            this.ucListTozie.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucListTozie.Location = new System.Drawing.Point(32, 775);
            this.ucListTozie.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucListTozie.Name = "ucListTozie";
            this.ucListTozie.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucListTozie.Size = new System.Drawing.Size(488, 33);
            this.ucListTozie.TabIndex = 14;
            // 
            // ucSanad
            // 
            this.ucSanad.BackColor = System.Drawing.Color.Transparent;
            this.ucSanad.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanad.Location = new System.Drawing.Point(32, 818);
            this.ucSanad.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanad.Name = "ucSanad";
            this.ucSanad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanad.Size = new System.Drawing.Size(488, 33);
            this.ucSanad.TabIndex = 15;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label20.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label20.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label20.Location = new System.Drawing.Point(447, 491);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(27, 18);
            this.label20.TabIndex = 54;
            this.label20.Text = "الی:";
            // 
            // chbDeleteAfterTransfer
            // 
            this.chbDeleteAfterTransfer.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDeleteAfterTransfer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbDeleteAfterTransfer.Location = new System.Drawing.Point(721, 524);
            this.chbDeleteAfterTransfer.Name = "chbDeleteAfterTransfer";
            this.chbDeleteAfterTransfer.OffBackColor = System.Drawing.Color.Gray;
            this.chbDeleteAfterTransfer.OfToggleColor = System.Drawing.Color.DimGray;
            this.chbDeleteAfterTransfer.OnBackColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.chbDeleteAfterTransfer.OnToggleColor = System.Drawing.Color.FromArgb(228, 236, 255);
            this.chbDeleteAfterTransfer.Size = new System.Drawing.Size(51, 24);
            this.chbDeleteAfterTransfer.TabIndex = 1;
            this.chbDeleteAfterTransfer.Text = "customeToggleButton1";
            this.chbDeleteAfterTransfer.UseVisualStyleBackColor = false;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label21.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label21.Location = new System.Drawing.Point(717, 491);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(47, 18);
            this.label21.TabIndex = 55;
            this.label21.Text = "از تاریخ:";
            // 
            // M2One
            // 
            this.M2One.Location = new System.Drawing.Point(290, 490);
            this.M2One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.M2One.Name = "M2One";
            this.M2One.Size = new System.Drawing.Size(47, 27);
            this.M2One.TabIndex = 52;
            this.M2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // H2One
            // 
            this.H2One.Location = new System.Drawing.Point(240, 490);
            this.H2One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.H2One.Name = "H2One";
            this.H2One.Size = new System.Drawing.Size(44, 27);
            this.H2One.TabIndex = 53;
            this.H2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TXTDate2
            // 
            this.TXTDate2.AllowNull = false;
            this.TXTDate2.BackColor = System.Drawing.SystemColors.Info;
            this.TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate2.EnterToTab = true;
            this.TXTDate2.EscToClose = true;
            this.TXTDate2.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDate2.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate2.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate2.FocusTextSelect = true;
            this.TXTDate2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate2.Location = new System.Drawing.Point(343, 491);
            this.TXTDate2.MessageEmptyShowDialog = false;
            this.TXTDate2.MessegeEmpty = "";
            this.TXTDate2.MessegeEmptyInFormRight = true;
            this.TXTDate2.MessegeEmptyShowInForm = false;
            this.TXTDate2.MiladiDate = new System.DateTime(2024, 2, 11, 2, 4, 50, 278);
            this.TXTDate2.Name = "TXTDate2";
            this.TXTDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate2.ShowNameOfDayOnToolTip = false;
            this.TXTDate2.ShowToolTipText = false;
            this.TXTDate2.Size = new System.Drawing.Size(98, 22);
            this.TXTDate2.TabIndex = 51;
            this.TXTDate2.Text = "2/10/2024 ";
            this.TXTDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate2.TootTipDelay = 5000;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label23.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label23.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label23.Location = new System.Drawing.Point(371, 525);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(347, 18);
            this.label23.TabIndex = 1;
            this.label23.Text = "پس از انتقال اطلاعات به سال مالی دیگر، از سال مالی جاری حذف شوند";
            // 
            // M1One
            // 
            this.M1One.Location = new System.Drawing.Point(560, 491);
            this.M1One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.M1One.Name = "M1One";
            this.M1One.Size = new System.Drawing.Size(47, 27);
            this.M1One.TabIndex = 48;
            this.M1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TXTDate1
            // 
            this.TXTDate1.AllowNull = false;
            this.TXTDate1.BackColor = System.Drawing.SystemColors.Info;
            this.TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate1.EnterToTab = true;
            this.TXTDate1.EscToClose = true;
            this.TXTDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDate1.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate1.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate1.FocusTextSelect = true;
            this.TXTDate1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate1.Location = new System.Drawing.Point(613, 491);
            this.TXTDate1.MessageEmptyShowDialog = false;
            this.TXTDate1.MessegeEmpty = "";
            this.TXTDate1.MessegeEmptyInFormRight = true;
            this.TXTDate1.MessegeEmptyShowInForm = false;
            this.TXTDate1.MiladiDate = new System.DateTime(2024, 2, 11, 2, 4, 36, 283);
            this.TXTDate1.Name = "TXTDate1";
            this.TXTDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate1.ShowNameOfDayOnToolTip = false;
            this.TXTDate1.ShowToolTipText = false;
            this.TXTDate1.Size = new System.Drawing.Size(98, 20);
            this.TXTDate1.TabIndex = 47;
            this.TXTDate1.Text = "2/10/2024 ";
            this.TXTDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate1.TootTipDelay = 5000;
            // 
            // labelX4
            // 
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(549, 495);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(10, 20);
            this.labelX4.TabIndex = 49;
            this.labelX4.Text = ":";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // H1One
            // 
            this.H1One.Location = new System.Drawing.Point(506, 491);
            this.H1One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.H1One.Name = "H1One";
            this.H1One.Size = new System.Drawing.Size(43, 27);
            this.H1One.TabIndex = 50;
            this.H1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label22.Location = new System.Drawing.Point(283, 492);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(10, 20);
            this.label22.TabIndex = 56;
            this.label22.Text = ":";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_sabt
            // 
            this.btn_sabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_sabt.BackColor = System.Drawing.Color.Transparent;
            this.btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_sabt.DisplayText = "تایید (F5)";
            this.btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_sabt.IsShowMoreDetails = false;
            this.btn_sabt.Location = new System.Drawing.Point(9, 566);
            this.btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_sabt.Name = "btn_sabt";
            this.btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_sabt.Size = new System.Drawing.Size(240, 38);
            this.btn_sabt.TabIndex = 4;
            this.btn_sabt.TitleFont = new System.Drawing.Font("PeydaWeb Black", 12F, System.Drawing.FontStyle.Bold);
            this.btn_sabt.Type = FormCustom.UC.EnButtonType.Primary;
            this.btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(9, 83);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(556, 397);
            this.ucGroupBox1.TabIndex = 5;
            this.ucGroupBox1.Title = "انتقال عملیات ها";
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 40;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new System.Drawing.Point(9, 5);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(772, 75);
            this.ucGroupBox2.TabIndex = 6;
            this.ucGroupBox2.Title = "انتقال عملیات ها";
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 40;
            this.ucGroupBox3.IsShowHeader = false;
            this.ucGroupBox3.Location = new System.Drawing.Point(9, 482);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(772, 75);
            this.ucGroupBox3.TabIndex = 7;
            this.ucGroupBox3.Title = "انتقال عملیات ها";
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 40;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new System.Drawing.Point(573, 83);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(208, 397);
            this.ucGroupBox4.TabIndex = 5;
            this.ucGroupBox4.Title = "انتقال اطلاعات پایه";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.flowLayoutPanel1.Controls.Add(this.chbSelectAll);
            this.flowLayoutPanel1.Controls.Add(this.chbDecimal);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomers);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomerSelected);
            this.flowLayoutPanel1.Controls.Add(this.chbAghsatSh);
            this.flowLayoutPanel1.Controls.Add(this.chbAghsatM);
            this.flowLayoutPanel1.Controls.Add(this.chbDepot);
            this.flowLayoutPanel1.Controls.Add(this.chbSettings);
            this.flowLayoutPanel1.Controls.Add(this.chbChequeSh);
            this.flowLayoutPanel1.Controls.Add(this.chbChequeKhraj);
            this.flowLayoutPanel1.Controls.Add(this.chbChequeM);
            this.flowLayoutPanel1.Controls.Add(this.chbTafsil);
            this.flowLayoutPanel1.Controls.Add(this.chbKol);
            this.flowLayoutPanel1.Controls.Add(this.chbMoein);
            this.flowLayoutPanel1.Controls.Add(this.chbChequeBook);
            this.flowLayoutPanel1.Controls.Add(this.chbMoeinTafsilGroupRelation);
            this.flowLayoutPanel1.Controls.Add(this.chbDescription);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomerTitle);
            this.flowLayoutPanel1.Controls.Add(this.chbTolidFormula);
            this.flowLayoutPanel1.Controls.Add(this.chbCashiers);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomersCard);
            this.flowLayoutPanel1.Controls.Add(this.chbProducts);
            this.flowLayoutPanel1.Controls.Add(this.chbProductSelection);
            this.flowLayoutPanel1.Controls.Add(this.chbShortCuts);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomerGroups);
            this.flowLayoutPanel1.Controls.Add(this.chbTafsilGroups);
            this.flowLayoutPanel1.Controls.Add(this.chbHesabGroups);
            this.flowLayoutPanel1.Controls.Add(this.chbUsers);
            this.flowLayoutPanel1.Controls.Add(this.chbProductGroups);
            this.flowLayoutPanel1.Controls.Add(this.chbVisitorArea);
            this.flowLayoutPanel1.Controls.Add(this.chbHesabType);
            this.flowLayoutPanel1.Controls.Add(this.chbProductVahed);
            this.flowLayoutPanel1.Controls.Add(this.chbFileInfo);
            this.flowLayoutPanel1.Controls.Add(this.chbWage);
            this.flowLayoutPanel1.Controls.Add(this.chbCustomerRoles);
            this.flowLayoutPanel1.Controls.Add(this.chbProductAttribute);
            this.flowLayoutPanel1.Controls.Add(this.chbDiscountCoupon);
            this.flowLayoutPanel1.Controls.Add(this.chbSanadStatusReport);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(577, 131);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(201, 341);
            this.flowLayoutPanel1.TabIndex = 57;
            // 
            // chbSelectAll
            // 
            this.chbSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.chbSelectAll.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbSelectAll.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbSelectAll.IsChecked = false;
            this.chbSelectAll.Location = new System.Drawing.Point(14, 5);
            this.chbSelectAll.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbSelectAll.Name = "chbSelectAll";
            this.chbSelectAll.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbSelectAll.Size = new System.Drawing.Size(166, 29);
            this.chbSelectAll.TabIndex = 0;
            this.chbSelectAll.Title = "انتخاب همه";
            this.chbSelectAll.OnCheckedChanged += new System.EventHandler(this.chbSelectAll_OnCheckedChanged);
            // 
            // chbDecimal
            // 
            this.chbDecimal.BackColor = System.Drawing.Color.Transparent;
            this.chbDecimal.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDecimal.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbDecimal.IsChecked = false;
            this.chbDecimal.Location = new System.Drawing.Point(14, 44);
            this.chbDecimal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbDecimal.Name = "chbDecimal";
            this.chbDecimal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbDecimal.Size = new System.Drawing.Size(166, 29);
            this.chbDecimal.TabIndex = 0;
            this.chbDecimal.Title = "ارزها";
            // 
            // chbCustomers
            // 
            this.chbCustomers.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomers.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomers.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomers.IsChecked = false;
            this.chbCustomers.Location = new System.Drawing.Point(14, 83);
            this.chbCustomers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomers.Name = "chbCustomers";
            this.chbCustomers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomers.Size = new System.Drawing.Size(166, 29);
            this.chbCustomers.TabIndex = 1;
            this.chbCustomers.Title = "اشخاص";
            this.chbCustomers.OnCheckedChanged += new System.EventHandler(this.chbCustomers_OnCheckedChanged);
            // 
            // chbCustomerSelected
            // 
            this.chbCustomerSelected.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomerSelected.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomerSelected.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomerSelected.IsChecked = false;
            this.chbCustomerSelected.Location = new System.Drawing.Point(14, 122);
            this.chbCustomerSelected.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomerSelected.Name = "chbCustomerSelected";
            this.chbCustomerSelected.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomerSelected.Size = new System.Drawing.Size(166, 29);
            this.chbCustomerSelected.TabIndex = 2;
            this.chbCustomerSelected.Title = "اشخاص انتخابی";
            this.chbCustomerSelected.OnCheckedChanged += new System.EventHandler(this.chbCustomerSelected_OnCheckedChanged);
            // 
            // chbAghsatSh
            // 
            this.chbAghsatSh.BackColor = System.Drawing.Color.Transparent;
            this.chbAghsatSh.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbAghsatSh.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbAghsatSh.IsChecked = false;
            this.chbAghsatSh.Location = new System.Drawing.Point(14, 161);
            this.chbAghsatSh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbAghsatSh.Name = "chbAghsatSh";
            this.chbAghsatSh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbAghsatSh.Size = new System.Drawing.Size(166, 29);
            this.chbAghsatSh.TabIndex = 3;
            this.chbAghsatSh.Title = "اقساط پرداختنی";
            this.chbAghsatSh.OnCheckedChanged += new System.EventHandler(this.chbAghsatSh_OnCheckedChanged);
            // 
            // chbAghsatM
            // 
            this.chbAghsatM.BackColor = System.Drawing.Color.Transparent;
            this.chbAghsatM.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbAghsatM.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbAghsatM.IsChecked = false;
            this.chbAghsatM.Location = new System.Drawing.Point(14, 200);
            this.chbAghsatM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbAghsatM.Name = "chbAghsatM";
            this.chbAghsatM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbAghsatM.Size = new System.Drawing.Size(166, 29);
            this.chbAghsatM.TabIndex = 4;
            this.chbAghsatM.Title = "اقساط دریافتنی";
            this.chbAghsatM.OnCheckedChanged += new System.EventHandler(this.chbAghsatM_OnCheckedChanged);
            // 
            // chbDepot
            // 
            this.chbDepot.BackColor = System.Drawing.Color.Transparent;
            this.chbDepot.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDepot.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbDepot.IsChecked = false;
            this.chbDepot.Location = new System.Drawing.Point(14, 239);
            this.chbDepot.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbDepot.Name = "chbDepot";
            this.chbDepot.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbDepot.Size = new System.Drawing.Size(166, 29);
            this.chbDepot.TabIndex = 5;
            this.chbDepot.Title = "انبارها";
            // 
            // chbSettings
            // 
            this.chbSettings.BackColor = System.Drawing.Color.Transparent;
            this.chbSettings.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbSettings.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbSettings.IsChecked = false;
            this.chbSettings.Location = new System.Drawing.Point(14, 278);
            this.chbSettings.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbSettings.Name = "chbSettings";
            this.chbSettings.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbSettings.Size = new System.Drawing.Size(166, 29);
            this.chbSettings.TabIndex = 6;
            this.chbSettings.Title = "تنظیمات";
            // 
            // chbChequeSh
            // 
            this.chbChequeSh.BackColor = System.Drawing.Color.Transparent;
            this.chbChequeSh.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbChequeSh.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbChequeSh.IsChecked = false;
            this.chbChequeSh.Location = new System.Drawing.Point(14, 317);
            this.chbChequeSh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbChequeSh.Name = "chbChequeSh";
            this.chbChequeSh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbChequeSh.Size = new System.Drawing.Size(166, 29);
            this.chbChequeSh.TabIndex = 7;
            this.chbChequeSh.Title = "چک پرداختنی";
            this.chbChequeSh.OnCheckedChanged += new System.EventHandler(this.chbChequeSh_OnCheckedChanged);
            // 
            // chbChequeKhraj
            // 
            this.chbChequeKhraj.BackColor = System.Drawing.Color.Transparent;
            this.chbChequeKhraj.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbChequeKhraj.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbChequeKhraj.IsChecked = false;
            this.chbChequeKhraj.Location = new System.Drawing.Point(14, 356);
            this.chbChequeKhraj.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbChequeKhraj.Name = "chbChequeKhraj";
            this.chbChequeKhraj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbChequeKhraj.Size = new System.Drawing.Size(166, 29);
            this.chbChequeKhraj.TabIndex = 8;
            this.chbChequeKhraj.Title = "چک خرج شده";
            // 
            // chbChequeM
            // 
            this.chbChequeM.BackColor = System.Drawing.Color.Transparent;
            this.chbChequeM.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbChequeM.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbChequeM.IsChecked = false;
            this.chbChequeM.Location = new System.Drawing.Point(14, 395);
            this.chbChequeM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbChequeM.Name = "chbChequeM";
            this.chbChequeM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbChequeM.Size = new System.Drawing.Size(166, 29);
            this.chbChequeM.TabIndex = 9;
            this.chbChequeM.Title = "چک دریافتنی";
            this.chbChequeM.OnCheckedChanged += new System.EventHandler(this.chbChequeM_OnCheckedChanged);
            // 
            // chbTafsil
            // 
            this.chbTafsil.BackColor = System.Drawing.Color.Transparent;
            this.chbTafsil.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbTafsil.IsChecked = false;
            this.chbTafsil.Location = new System.Drawing.Point(14, 434);
            this.chbTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbTafsil.Name = "chbTafsil";
            this.chbTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbTafsil.Size = new System.Drawing.Size(166, 29);
            this.chbTafsil.TabIndex = 10;
            this.chbTafsil.Title = "حساب تفصیلی";
            this.chbTafsil.OnCheckedChanged += new System.EventHandler(this.chbTafsil_OnCheckedChanged);
            // 
            // chbKol
            // 
            this.chbKol.BackColor = System.Drawing.Color.Transparent;
            this.chbKol.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbKol.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbKol.IsChecked = false;
            this.chbKol.Location = new System.Drawing.Point(14, 473);
            this.chbKol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbKol.Name = "chbKol";
            this.chbKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbKol.Size = new System.Drawing.Size(166, 29);
            this.chbKol.TabIndex = 11;
            this.chbKol.Title = "حساب کل";
            this.chbKol.OnCheckedChanged += new System.EventHandler(this.chbKol_OnCheckedChanged);
            // 
            // chbMoein
            // 
            this.chbMoein.BackColor = System.Drawing.Color.Transparent;
            this.chbMoein.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbMoein.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbMoein.IsChecked = false;
            this.chbMoein.Location = new System.Drawing.Point(14, 512);
            this.chbMoein.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbMoein.Name = "chbMoein";
            this.chbMoein.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbMoein.Size = new System.Drawing.Size(166, 29);
            this.chbMoein.TabIndex = 12;
            this.chbMoein.Title = "حساب معین";
            this.chbMoein.OnCheckedChanged += new System.EventHandler(this.chbMoein_OnCheckedChanged);
            // 
            // chbChequeBook
            // 
            this.chbChequeBook.BackColor = System.Drawing.Color.Transparent;
            this.chbChequeBook.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbChequeBook.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbChequeBook.IsChecked = false;
            this.chbChequeBook.Location = new System.Drawing.Point(14, 551);
            this.chbChequeBook.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbChequeBook.Name = "chbChequeBook";
            this.chbChequeBook.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbChequeBook.Size = new System.Drawing.Size(166, 29);
            this.chbChequeBook.TabIndex = 13;
            this.chbChequeBook.Title = "دسته چک";
            this.chbChequeBook.OnCheckedChanged += new System.EventHandler(this.chbChequeBook_OnCheckedChanged);
            // 
            // chbMoeinTafsilGroupRelation
            // 
            this.chbMoeinTafsilGroupRelation.BackColor = System.Drawing.Color.Transparent;
            this.chbMoeinTafsilGroupRelation.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbMoeinTafsilGroupRelation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbMoeinTafsilGroupRelation.IsChecked = false;
            this.chbMoeinTafsilGroupRelation.Location = new System.Drawing.Point(14, 590);
            this.chbMoeinTafsilGroupRelation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbMoeinTafsilGroupRelation.Name = "chbMoeinTafsilGroupRelation";
            this.chbMoeinTafsilGroupRelation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbMoeinTafsilGroupRelation.Size = new System.Drawing.Size(166, 29);
            this.chbMoeinTafsilGroupRelation.TabIndex = 14;
            this.chbMoeinTafsilGroupRelation.Title = "رابط معین و تفصیل";
            this.chbMoeinTafsilGroupRelation.OnCheckedChanged += new System.EventHandler(this.chbMoeinTafsilGroupRelation_OnCheckedChanged);
            // 
            // chbDescription
            // 
            this.chbDescription.BackColor = System.Drawing.Color.Transparent;
            this.chbDescription.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDescription.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbDescription.IsChecked = false;
            this.chbDescription.Location = new System.Drawing.Point(14, 629);
            this.chbDescription.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbDescription.Name = "chbDescription";
            this.chbDescription.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbDescription.Size = new System.Drawing.Size(166, 29);
            this.chbDescription.TabIndex = 15;
            this.chbDescription.Title = "شرح های آماده";
            // 
            // chbCustomerTitle
            // 
            this.chbCustomerTitle.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomerTitle.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomerTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomerTitle.IsChecked = false;
            this.chbCustomerTitle.Location = new System.Drawing.Point(14, 668);
            this.chbCustomerTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomerTitle.Name = "chbCustomerTitle";
            this.chbCustomerTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomerTitle.Size = new System.Drawing.Size(166, 29);
            this.chbCustomerTitle.TabIndex = 16;
            this.chbCustomerTitle.Title = "عناوین اشخاص";
            // 
            // chbTolidFormula
            // 
            this.chbTolidFormula.BackColor = System.Drawing.Color.Transparent;
            this.chbTolidFormula.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbTolidFormula.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbTolidFormula.IsChecked = false;
            this.chbTolidFormula.Location = new System.Drawing.Point(14, 707);
            this.chbTolidFormula.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbTolidFormula.Name = "chbTolidFormula";
            this.chbTolidFormula.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbTolidFormula.Size = new System.Drawing.Size(166, 29);
            this.chbTolidFormula.TabIndex = 17;
            this.chbTolidFormula.Title = "فرمول تولید";
            this.chbTolidFormula.OnCheckedChanged += new System.EventHandler(this.chbTolidFormula_OnCheckedChanged);
            // 
            // chbCashiers
            // 
            this.chbCashiers.BackColor = System.Drawing.Color.Transparent;
            this.chbCashiers.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCashiers.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCashiers.IsChecked = false;
            this.chbCashiers.Location = new System.Drawing.Point(14, 746);
            this.chbCashiers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCashiers.Name = "chbCashiers";
            this.chbCashiers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCashiers.Size = new System.Drawing.Size(166, 29);
            this.chbCashiers.TabIndex = 18;
            this.chbCashiers.Title = "کاربران";
            this.chbCashiers.OnCheckedChanged += new System.EventHandler(this.chbCashiers_OnCheckedChanged);
            // 
            // chbCustomersCard
            // 
            this.chbCustomersCard.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomersCard.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomersCard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomersCard.IsChecked = false;
            this.chbCustomersCard.Location = new System.Drawing.Point(14, 785);
            this.chbCustomersCard.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomersCard.Name = "chbCustomersCard";
            this.chbCustomersCard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomersCard.Size = new System.Drawing.Size(166, 29);
            this.chbCustomersCard.TabIndex = 19;
            this.chbCustomersCard.Title = "کارت مشتریان";
            this.chbCustomersCard.OnCheckedChanged += new System.EventHandler(this.chbCustomersCard_OnCheckedChanged);
            // 
            // chbProducts
            // 
            this.chbProducts.BackColor = System.Drawing.Color.Transparent;
            this.chbProducts.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbProducts.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbProducts.IsChecked = false;
            this.chbProducts.Location = new System.Drawing.Point(14, 824);
            this.chbProducts.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbProducts.Name = "chbProducts";
            this.chbProducts.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbProducts.Size = new System.Drawing.Size(166, 29);
            this.chbProducts.TabIndex = 20;
            this.chbProducts.Title = "کالاها";
            this.chbProducts.OnCheckedChanged += new System.EventHandler(this.chbProducts_OnCheckedChanged);
            // 
            // chbProductSelection
            // 
            this.chbProductSelection.BackColor = System.Drawing.Color.Transparent;
            this.chbProductSelection.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbProductSelection.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbProductSelection.IsChecked = false;
            this.chbProductSelection.Location = new System.Drawing.Point(14, 863);
            this.chbProductSelection.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbProductSelection.Name = "chbProductSelection";
            this.chbProductSelection.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbProductSelection.Size = new System.Drawing.Size(166, 29);
            this.chbProductSelection.TabIndex = 21;
            this.chbProductSelection.Title = "کالاهای انتخابی";
            this.chbProductSelection.OnCheckedChanged += new System.EventHandler(this.chbProductSelection_OnCheckedChanged);
            // 
            // chbShortCuts
            // 
            this.chbShortCuts.BackColor = System.Drawing.Color.Transparent;
            this.chbShortCuts.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbShortCuts.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbShortCuts.IsChecked = false;
            this.chbShortCuts.Location = new System.Drawing.Point(14, 902);
            this.chbShortCuts.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbShortCuts.Name = "chbShortCuts";
            this.chbShortCuts.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbShortCuts.Size = new System.Drawing.Size(166, 29);
            this.chbShortCuts.TabIndex = 22;
            this.chbShortCuts.Title = "کلیدهای میانبر";
            // 
            // chbCustomerGroups
            // 
            this.chbCustomerGroups.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomerGroups.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomerGroups.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomerGroups.IsChecked = false;
            this.chbCustomerGroups.Location = new System.Drawing.Point(14, 941);
            this.chbCustomerGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomerGroups.Name = "chbCustomerGroups";
            this.chbCustomerGroups.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomerGroups.Size = new System.Drawing.Size(166, 29);
            this.chbCustomerGroups.TabIndex = 23;
            this.chbCustomerGroups.Title = "گروه اشخاص";
            this.chbCustomerGroups.OnCheckedChanged += new System.EventHandler(this.chbCustomerGroups_OnCheckedChanged);
            // 
            // chbTafsilGroups
            // 
            this.chbTafsilGroups.BackColor = System.Drawing.Color.Transparent;
            this.chbTafsilGroups.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbTafsilGroups.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbTafsilGroups.IsChecked = false;
            this.chbTafsilGroups.Location = new System.Drawing.Point(14, 980);
            this.chbTafsilGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbTafsilGroups.Name = "chbTafsilGroups";
            this.chbTafsilGroups.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbTafsilGroups.Size = new System.Drawing.Size(166, 29);
            this.chbTafsilGroups.TabIndex = 24;
            this.chbTafsilGroups.Title = "گروه تفصیلی";
            this.chbTafsilGroups.OnCheckedChanged += new System.EventHandler(this.chbTafsilGroups_OnCheckedChanged);
            // 
            // chbHesabGroups
            // 
            this.chbHesabGroups.BackColor = System.Drawing.Color.Transparent;
            this.chbHesabGroups.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbHesabGroups.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbHesabGroups.IsChecked = false;
            this.chbHesabGroups.Location = new System.Drawing.Point(14, 1019);
            this.chbHesabGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbHesabGroups.Name = "chbHesabGroups";
            this.chbHesabGroups.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbHesabGroups.Size = new System.Drawing.Size(166, 29);
            this.chbHesabGroups.TabIndex = 25;
            this.chbHesabGroups.Title = "گروه حساب ها";
            this.chbHesabGroups.OnCheckedChanged += new System.EventHandler(this.chbHesabGroups_OnCheckedChanged);
            // 
            // chbUsers
            // 
            this.chbUsers.BackColor = System.Drawing.Color.Transparent;
            this.chbUsers.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbUsers.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbUsers.IsChecked = false;
            this.chbUsers.Location = new System.Drawing.Point(14, 1058);
            this.chbUsers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbUsers.Name = "chbUsers";
            this.chbUsers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbUsers.Size = new System.Drawing.Size(166, 29);
            this.chbUsers.TabIndex = 26;
            this.chbUsers.Title = "گروه های کاربری";
            this.chbUsers.OnCheckedChanged += new System.EventHandler(this.chbUsers_OnCheckedChanged);
            // 
            // chbProductGroups
            // 
            this.chbProductGroups.BackColor = System.Drawing.Color.Transparent;
            this.chbProductGroups.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbProductGroups.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbProductGroups.IsChecked = false;
            this.chbProductGroups.Location = new System.Drawing.Point(14, 1097);
            this.chbProductGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbProductGroups.Name = "chbProductGroups";
            this.chbProductGroups.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbProductGroups.Size = new System.Drawing.Size(166, 29);
            this.chbProductGroups.TabIndex = 27;
            this.chbProductGroups.Title = "گروه کالاها";
            // 
            // chbVisitorArea
            // 
            this.chbVisitorArea.BackColor = System.Drawing.Color.Transparent;
            this.chbVisitorArea.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbVisitorArea.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbVisitorArea.IsChecked = false;
            this.chbVisitorArea.Location = new System.Drawing.Point(14, 1136);
            this.chbVisitorArea.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbVisitorArea.Name = "chbVisitorArea";
            this.chbVisitorArea.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbVisitorArea.Size = new System.Drawing.Size(166, 29);
            this.chbVisitorArea.TabIndex = 28;
            this.chbVisitorArea.Title = "مسیر اشخاص";
            // 
            // chbHesabType
            // 
            this.chbHesabType.BackColor = System.Drawing.Color.Transparent;
            this.chbHesabType.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbHesabType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbHesabType.IsChecked = false;
            this.chbHesabType.Location = new System.Drawing.Point(14, 1175);
            this.chbHesabType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbHesabType.Name = "chbHesabType";
            this.chbHesabType.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbHesabType.Size = new System.Drawing.Size(166, 29);
            this.chbHesabType.TabIndex = 29;
            this.chbHesabType.Title = "نوع حساب ها";
            // 
            // chbProductVahed
            // 
            this.chbProductVahed.BackColor = System.Drawing.Color.Transparent;
            this.chbProductVahed.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbProductVahed.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbProductVahed.IsChecked = false;
            this.chbProductVahed.Location = new System.Drawing.Point(14, 1214);
            this.chbProductVahed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbProductVahed.Name = "chbProductVahed";
            this.chbProductVahed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbProductVahed.Size = new System.Drawing.Size(166, 29);
            this.chbProductVahed.TabIndex = 30;
            this.chbProductVahed.Title = "واحد کالاها";
            // 
            // chbFileInfo
            // 
            this.chbFileInfo.BackColor = System.Drawing.Color.Transparent;
            this.chbFileInfo.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbFileInfo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbFileInfo.IsChecked = false;
            this.chbFileInfo.Location = new System.Drawing.Point(14, 1253);
            this.chbFileInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbFileInfo.Name = "chbFileInfo";
            this.chbFileInfo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbFileInfo.Size = new System.Drawing.Size(166, 29);
            this.chbFileInfo.TabIndex = 31;
            this.chbFileInfo.Title = "فایل ها (تصاویر)";
            // 
            // chbWage
            // 
            this.chbWage.BackColor = System.Drawing.Color.Transparent;
            this.chbWage.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbWage.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbWage.IsChecked = false;
            this.chbWage.Location = new System.Drawing.Point(14, 1292);
            this.chbWage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbWage.Name = "chbWage";
            this.chbWage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbWage.Size = new System.Drawing.Size(166, 29);
            this.chbWage.TabIndex = 32;
            this.chbWage.Title = "کارمزد بانکی";
            // 
            // chbCustomerRoles
            // 
            this.chbCustomerRoles.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomerRoles.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCustomerRoles.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomerRoles.IsChecked = false;
            this.chbCustomerRoles.Location = new System.Drawing.Point(14, 1331);
            this.chbCustomerRoles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbCustomerRoles.Name = "chbCustomerRoles";
            this.chbCustomerRoles.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomerRoles.Size = new System.Drawing.Size(166, 29);
            this.chbCustomerRoles.TabIndex = 33;
            this.chbCustomerRoles.Title = "نقش اشخاص";
            // 
            // chbProductAttribute
            // 
            this.chbProductAttribute.BackColor = System.Drawing.Color.Transparent;
            this.chbProductAttribute.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbProductAttribute.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbProductAttribute.IsChecked = false;
            this.chbProductAttribute.Location = new System.Drawing.Point(14, 1370);
            this.chbProductAttribute.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbProductAttribute.Name = "chbProductAttribute";
            this.chbProductAttribute.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbProductAttribute.Size = new System.Drawing.Size(166, 29);
            this.chbProductAttribute.TabIndex = 34;
            this.chbProductAttribute.Title = "تنوع کالاها";
            // 
            // chbDiscountCoupon
            // 
            this.chbDiscountCoupon.BackColor = System.Drawing.Color.Transparent;
            this.chbDiscountCoupon.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDiscountCoupon.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbDiscountCoupon.IsChecked = false;
            this.chbDiscountCoupon.Location = new System.Drawing.Point(14, 1409);
            this.chbDiscountCoupon.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbDiscountCoupon.Name = "chbDiscountCoupon";
            this.chbDiscountCoupon.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbDiscountCoupon.Size = new System.Drawing.Size(166, 29);
            this.chbDiscountCoupon.TabIndex = 35;
            this.chbDiscountCoupon.Title = "کوپن تخفیف";
            // 
            // chbSanadStatusReport
            // 
            this.chbSanadStatusReport.BackColor = System.Drawing.Color.Transparent;
            this.chbSanadStatusReport.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbSanadStatusReport.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbSanadStatusReport.IsChecked = false;
            this.chbSanadStatusReport.Location = new System.Drawing.Point(14, 1448);
            this.chbSanadStatusReport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbSanadStatusReport.Name = "chbSanadStatusReport";
            this.chbSanadStatusReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbSanadStatusReport.Size = new System.Drawing.Size(166, 29);
            this.chbSanadStatusReport.TabIndex = 36;
            this.chbSanadStatusReport.Title = "وضعیت اسناد";
            // 
            // frmTransferDocuments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(786, 613);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.chbDeleteAfterTransfer);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.M2One);
            this.Controls.Add(this.H2One);
            this.Controls.Add(this.TXTDate2);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.M1One);
            this.Controls.Add(this.TXTDate1);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.H1One);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.ucGroupBox3);
            this.Controls.Add(this.chbAnbarGardaniEftetah);
            this.Controls.Add(this.chbSanadEftetah);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ucGroupBox4);
            this.Controls.Add(this.ucGroupBox1);
            this.Controls.Add(this.btn_sabt);
            this.Controls.Add(this.ucGroupBox2);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTransferDocuments";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "انتقال اطلاعات بین سال های مالی";
            this.Load += new System.EventHandler(this.frmTransferDocuments_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmTransferDocuments_KeyDown);
            this.pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private FormCustom.ExtendedControls.CustomeToggleButton chbSanadEftetah;
        private FormCustom.ExtendedControls.CustomeToggleButton chbAnbarGardaniEftetah;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown M2One;
        private System.Windows.Forms.NumericUpDown H2One;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate2;
        private System.Windows.Forms.NumericUpDown M1One;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate1;
        internal System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.NumericUpDown H1One;
        internal System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private FormCustom.ExtendedControls.CustomeToggleButton chbDeleteAfterTransfer;
        private FormCustom.UC.UcButtons btn_sabt;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucAmaniKhoroj;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucOrderBackBuy;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucOrderSell;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucAmaniVorod;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucOrderBackSell;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucOrderBuy;
        private System.Windows.Forms.FlowLayoutPanel pnlContent;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucPishFactor;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucZayeat;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucReception;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucPardakht;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucChequeM;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucChequeSh;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucChequeMOperation;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucChequeShOperation;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucEnteghal;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucAnbarGardani;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucTolid;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucListTozie;
        private AccountingUi.SanadStatusReport.UcChangeSanadStatus ucSanad;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private FormCustom.UC.UcCheckBox chbDecimal;
        private FormCustom.UC.UcCheckBox chbCustomers;
        private FormCustom.UC.UcCheckBox chbCustomerSelected;
        private FormCustom.UC.UcCheckBox chbAghsatSh;
        private FormCustom.UC.UcCheckBox chbAghsatM;
        private FormCustom.UC.UcCheckBox chbDepot;
        private FormCustom.UC.UcCheckBox chbSettings;
        private FormCustom.UC.UcCheckBox chbChequeSh;
        private FormCustom.UC.UcCheckBox chbChequeKhraj;
        private FormCustom.UC.UcCheckBox chbChequeM;
        private FormCustom.UC.UcCheckBox chbTafsil;
        private FormCustom.UC.UcCheckBox chbKol;
        private FormCustom.UC.UcCheckBox chbMoein;
        private FormCustom.UC.UcCheckBox chbChequeBook;
        private FormCustom.UC.UcCheckBox chbMoeinTafsilGroupRelation;
        private FormCustom.UC.UcCheckBox chbDescription;
        private FormCustom.UC.UcCheckBox chbCustomerTitle;
        private FormCustom.UC.UcCheckBox chbTolidFormula;
        private FormCustom.UC.UcCheckBox chbCashiers;
        private FormCustom.UC.UcCheckBox chbCustomersCard;
        private FormCustom.UC.UcCheckBox chbProducts;
        private FormCustom.UC.UcCheckBox chbProductSelection;
        private FormCustom.UC.UcCheckBox chbShortCuts;
        private FormCustom.UC.UcCheckBox chbCustomerGroups;
        private FormCustom.UC.UcCheckBox chbTafsilGroups;
        private FormCustom.UC.UcCheckBox chbHesabGroups;
        private FormCustom.UC.UcCheckBox chbUsers;
        private FormCustom.UC.UcCheckBox chbProductGroups;
        private FormCustom.UC.UcCheckBox chbVisitorArea;
        private FormCustom.UC.UcCheckBox chbHesabType;
        private FormCustom.UC.UcCheckBox chbProductVahed;
        private FormCustom.UC.UcCheckBox chbFileInfo;
        private FormCustom.UC.UcCheckBox chbWage;
        private FormCustom.UC.UcCheckBox chbSelectAll;
        private FormCustom.UC.UcCheckBox chbSelectAllOperations;
        private FormCustom.UC.UcCheckBox chbCustomerRoles;
        private FormCustom.UC.UcCheckBox chbProductAttribute;
        private FormCustom.UC.UcCheckBox chbDiscountCoupon;
        private FormCustom.UC.UcCheckBox chbSanadStatusReport;
    }
}
