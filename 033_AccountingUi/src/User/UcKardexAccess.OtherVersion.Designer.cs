namespace AccountingUi.User
{
    partial class UcKardexAccess
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ChbRialy_Cardex = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Enteghal_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Tolid_Mahsol_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Anbargardani_ezafat_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_BackSell_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Buy_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Anbargardani_cosurat_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Sell_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_BackBuy_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Zayeat_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Tolid_Mavad_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Enteghal_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Sood = new System.Windows.Forms.CheckBox();
            this.ChbRialy_TotalSood = new System.Windows.Forms.CheckBox();
            this.ChbRialy_baha_Vahed = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Baha_Finished = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Fi_Cardex = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Bazaryab = new System.Windows.Forms.CheckBox();
            this.ChbRialy_Takhfif = new System.Windows.Forms.CheckBox();
            this.ChbQt_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_Buy_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_BackSell_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_Anbargardani_ezafat_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_Tolid_Mahsol_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_Enteghal_Vorod = new System.Windows.Forms.CheckBox();
            this.ChbQt_Cardex = new System.Windows.Forms.CheckBox();
            this.ChbQt_Enteghal_Khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Anbargardani_cosurat_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Sell_Khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_BackBuy_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Zayeat_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Tolid_Mavad_khoroj = new System.Windows.Forms.CheckBox();
            this.ChbQt_Mande = new System.Windows.Forms.CheckBox();
            this.GrpPanel = new System.Windows.Forms.GroupBox();
            this.GrpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ChbRialy_Cardex
            // 
            this.ChbRialy_Cardex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Cardex.AutoSize = true;
            this.ChbRialy_Cardex.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Cardex.Location = new System.Drawing.Point(307, 23);
            this.ChbRialy_Cardex.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Cardex.Name = "ChbRialy_Cardex";
            this.ChbRialy_Cardex.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Cardex.Size = new System.Drawing.Size(87, 21);
            this.ChbRialy_Cardex.TabIndex = 0;
            this.ChbRialy_Cardex.Text = "کاردکس ریالی";
            this.ChbRialy_Cardex.UseVisualStyleBackColor = true;
            this.ChbRialy_Cardex.CheckedChanged += new System.EventHandler(this.ChbRialy_Cardex_CheckedChanged);
            // 
            // ChbRialy_Enteghal_Vorod
            // 
            this.ChbRialy_Enteghal_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Enteghal_Vorod.AutoSize = true;
            this.ChbRialy_Enteghal_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Enteghal_Vorod.Location = new System.Drawing.Point(233, 154);
            this.ChbRialy_Enteghal_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Enteghal_Vorod.Name = "ChbRialy_Enteghal_Vorod";
            this.ChbRialy_Enteghal_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Enteghal_Vorod.Size = new System.Drawing.Size(119, 21);
            this.ChbRialy_Enteghal_Vorod.TabIndex = 4;
            this.ChbRialy_Enteghal_Vorod.Text = "حواله بین انبار (ورود)";
            this.ChbRialy_Enteghal_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Tolid_Mahsol_Vorod
            // 
            this.ChbRialy_Tolid_Mahsol_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Tolid_Mahsol_Vorod.AutoSize = true;
            this.ChbRialy_Tolid_Mahsol_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Tolid_Mahsol_Vorod.Location = new System.Drawing.Point(261, 133);
            this.ChbRialy_Tolid_Mahsol_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Tolid_Mahsol_Vorod.Name = "ChbRialy_Tolid_Mahsol_Vorod";
            this.ChbRialy_Tolid_Mahsol_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Tolid_Mahsol_Vorod.Size = new System.Drawing.Size(91, 21);
            this.ChbRialy_Tolid_Mahsol_Vorod.TabIndex = 5;
            this.ChbRialy_Tolid_Mahsol_Vorod.Text = "تولید (محصول)";
            this.ChbRialy_Tolid_Mahsol_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Anbargardani_ezafat_Vorod
            // 
            this.ChbRialy_Anbargardani_ezafat_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Anbargardani_ezafat_Vorod.AutoSize = true;
            this.ChbRialy_Anbargardani_ezafat_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Anbargardani_ezafat_Vorod.Location = new System.Drawing.Point(237, 111);
            this.ChbRialy_Anbargardani_ezafat_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Anbargardani_ezafat_Vorod.Name = "ChbRialy_Anbargardani_ezafat_Vorod";
            this.ChbRialy_Anbargardani_ezafat_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Anbargardani_ezafat_Vorod.Size = new System.Drawing.Size(115, 21);
            this.ChbRialy_Anbargardani_ezafat_Vorod.TabIndex = 6;
            this.ChbRialy_Anbargardani_ezafat_Vorod.Text = "انبارگردانی (اضافات)";
            this.ChbRialy_Anbargardani_ezafat_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_BackSell_Vorod
            // 
            this.ChbRialy_BackSell_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_BackSell_Vorod.AutoSize = true;
            this.ChbRialy_BackSell_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_BackSell_Vorod.Location = new System.Drawing.Point(254, 89);
            this.ChbRialy_BackSell_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_BackSell_Vorod.Name = "ChbRialy_BackSell_Vorod";
            this.ChbRialy_BackSell_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_BackSell_Vorod.Size = new System.Drawing.Size(98, 21);
            this.ChbRialy_BackSell_Vorod.TabIndex = 7;
            this.ChbRialy_BackSell_Vorod.Text = "برگشت از فروش";
            this.ChbRialy_BackSell_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Buy_Vorod
            // 
            this.ChbRialy_Buy_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Buy_Vorod.AutoSize = true;
            this.ChbRialy_Buy_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Buy_Vorod.Location = new System.Drawing.Point(304, 67);
            this.ChbRialy_Buy_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Buy_Vorod.Name = "ChbRialy_Buy_Vorod";
            this.ChbRialy_Buy_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Buy_Vorod.Size = new System.Drawing.Size(48, 21);
            this.ChbRialy_Buy_Vorod.TabIndex = 8;
            this.ChbRialy_Buy_Vorod.Text = "خرید";
            this.ChbRialy_Buy_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Vorod
            // 
            this.ChbRialy_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Vorod.AutoSize = true;
            this.ChbRialy_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Vorod.Location = new System.Drawing.Point(322, 45);
            this.ChbRialy_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Vorod.Name = "ChbRialy_Vorod";
            this.ChbRialy_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Vorod.Size = new System.Drawing.Size(47, 21);
            this.ChbRialy_Vorod.TabIndex = 9;
            this.ChbRialy_Vorod.Text = "ورود";
            this.ChbRialy_Vorod.UseVisualStyleBackColor = true;
            this.ChbRialy_Vorod.CheckedChanged += new System.EventHandler(this.ChbRialy_Vorod_CheckedChanged);
            // 
            // ChbRialy_Khoroj
            // 
            this.ChbRialy_Khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Khoroj.AutoSize = true;
            this.ChbRialy_Khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Khoroj.Location = new System.Drawing.Point(320, 175);
            this.ChbRialy_Khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Khoroj.Name = "ChbRialy_Khoroj";
            this.ChbRialy_Khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Khoroj.Size = new System.Drawing.Size(49, 21);
            this.ChbRialy_Khoroj.TabIndex = 15;
            this.ChbRialy_Khoroj.Text = "خروج";
            this.ChbRialy_Khoroj.UseVisualStyleBackColor = true;
            this.ChbRialy_Khoroj.CheckedChanged += new System.EventHandler(this.ChbRialy_Khoroj_CheckedChanged);
            // 
            // ChbRialy_Anbargardani_cosurat_khoroj
            // 
            this.ChbRialy_Anbargardani_cosurat_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Anbargardani_cosurat_khoroj.AutoSize = true;
            this.ChbRialy_Anbargardani_cosurat_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Anbargardani_cosurat_khoroj.Location = new System.Drawing.Point(233, 200);
            this.ChbRialy_Anbargardani_cosurat_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Anbargardani_cosurat_khoroj.Name = "ChbRialy_Anbargardani_cosurat_khoroj";
            this.ChbRialy_Anbargardani_cosurat_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Anbargardani_cosurat_khoroj.Size = new System.Drawing.Size(119, 21);
            this.ChbRialy_Anbargardani_cosurat_khoroj.TabIndex = 14;
            this.ChbRialy_Anbargardani_cosurat_khoroj.Text = "انبارگردانی (کسورات)";
            this.ChbRialy_Anbargardani_cosurat_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Sell_khoroj
            // 
            this.ChbRialy_Sell_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Sell_khoroj.AutoSize = true;
            this.ChbRialy_Sell_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Sell_khoroj.Location = new System.Drawing.Point(298, 222);
            this.ChbRialy_Sell_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Sell_khoroj.Name = "ChbRialy_Sell_khoroj";
            this.ChbRialy_Sell_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Sell_khoroj.Size = new System.Drawing.Size(54, 21);
            this.ChbRialy_Sell_khoroj.TabIndex = 13;
            this.ChbRialy_Sell_khoroj.Text = "فروش";
            this.ChbRialy_Sell_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_BackBuy_khoroj
            // 
            this.ChbRialy_BackBuy_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_BackBuy_khoroj.AutoSize = true;
            this.ChbRialy_BackBuy_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_BackBuy_khoroj.Location = new System.Drawing.Point(260, 244);
            this.ChbRialy_BackBuy_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_BackBuy_khoroj.Name = "ChbRialy_BackBuy_khoroj";
            this.ChbRialy_BackBuy_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_BackBuy_khoroj.Size = new System.Drawing.Size(92, 21);
            this.ChbRialy_BackBuy_khoroj.TabIndex = 12;
            this.ChbRialy_BackBuy_khoroj.Text = "برگشت از خرید";
            this.ChbRialy_BackBuy_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Zayeat_khoroj
            // 
            this.ChbRialy_Zayeat_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Zayeat_khoroj.AutoSize = true;
            this.ChbRialy_Zayeat_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Zayeat_khoroj.Location = new System.Drawing.Point(294, 266);
            this.ChbRialy_Zayeat_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Zayeat_khoroj.Name = "ChbRialy_Zayeat_khoroj";
            this.ChbRialy_Zayeat_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Zayeat_khoroj.Size = new System.Drawing.Size(58, 21);
            this.ChbRialy_Zayeat_khoroj.TabIndex = 11;
            this.ChbRialy_Zayeat_khoroj.Text = "ضایعات";
            this.ChbRialy_Zayeat_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Tolid_Mavad_khoroj
            // 
            this.ChbRialy_Tolid_Mavad_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Tolid_Mavad_khoroj.AutoSize = true;
            this.ChbRialy_Tolid_Mavad_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Tolid_Mavad_khoroj.Location = new System.Drawing.Point(241, 288);
            this.ChbRialy_Tolid_Mavad_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Tolid_Mavad_khoroj.Name = "ChbRialy_Tolid_Mavad_khoroj";
            this.ChbRialy_Tolid_Mavad_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Tolid_Mavad_khoroj.Size = new System.Drawing.Size(111, 21);
            this.ChbRialy_Tolid_Mavad_khoroj.TabIndex = 10;
            this.ChbRialy_Tolid_Mavad_khoroj.Text = "تولید (مواد مصرفی)";
            this.ChbRialy_Tolid_Mavad_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Enteghal_khoroj
            // 
            this.ChbRialy_Enteghal_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Enteghal_khoroj.AutoSize = true;
            this.ChbRialy_Enteghal_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Enteghal_khoroj.Location = new System.Drawing.Point(231, 310);
            this.ChbRialy_Enteghal_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Enteghal_khoroj.Name = "ChbRialy_Enteghal_khoroj";
            this.ChbRialy_Enteghal_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Enteghal_khoroj.Size = new System.Drawing.Size(121, 21);
            this.ChbRialy_Enteghal_khoroj.TabIndex = 16;
            this.ChbRialy_Enteghal_khoroj.Text = "حواله بین انبار (خروج)";
            this.ChbRialy_Enteghal_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Sood
            // 
            this.ChbRialy_Sood.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Sood.AutoSize = true;
            this.ChbRialy_Sood.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Sood.Location = new System.Drawing.Point(324, 335);
            this.ChbRialy_Sood.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Sood.Name = "ChbRialy_Sood";
            this.ChbRialy_Sood.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Sood.Size = new System.Drawing.Size(45, 21);
            this.ChbRialy_Sood.TabIndex = 17;
            this.ChbRialy_Sood.Text = "سود";
            this.ChbRialy_Sood.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_TotalSood
            // 
            this.ChbRialy_TotalSood.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_TotalSood.AutoSize = true;
            this.ChbRialy_TotalSood.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_TotalSood.Location = new System.Drawing.Point(308, 357);
            this.ChbRialy_TotalSood.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_TotalSood.Name = "ChbRialy_TotalSood";
            this.ChbRialy_TotalSood.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_TotalSood.Size = new System.Drawing.Size(61, 21);
            this.ChbRialy_TotalSood.TabIndex = 18;
            this.ChbRialy_TotalSood.Text = "سود کل";
            this.ChbRialy_TotalSood.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_baha_Vahed
            // 
            this.ChbRialy_baha_Vahed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_baha_Vahed.AutoSize = true;
            this.ChbRialy_baha_Vahed.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_baha_Vahed.Location = new System.Drawing.Point(302, 378);
            this.ChbRialy_baha_Vahed.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_baha_Vahed.Name = "ChbRialy_baha_Vahed";
            this.ChbRialy_baha_Vahed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_baha_Vahed.Size = new System.Drawing.Size(67, 21);
            this.ChbRialy_baha_Vahed.TabIndex = 19;
            this.ChbRialy_baha_Vahed.Text = "بهای واحد";
            this.ChbRialy_baha_Vahed.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Baha_Finished
            // 
            this.ChbRialy_Baha_Finished.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Baha_Finished.AutoSize = true;
            this.ChbRialy_Baha_Finished.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Baha_Finished.Location = new System.Drawing.Point(283, 400);
            this.ChbRialy_Baha_Finished.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Baha_Finished.Name = "ChbRialy_Baha_Finished";
            this.ChbRialy_Baha_Finished.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Baha_Finished.Size = new System.Drawing.Size(86, 21);
            this.ChbRialy_Baha_Finished.TabIndex = 20;
            this.ChbRialy_Baha_Finished.Text = "بهای تمام شده";
            this.ChbRialy_Baha_Finished.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Fi_Cardex
            // 
            this.ChbRialy_Fi_Cardex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Fi_Cardex.AutoSize = true;
            this.ChbRialy_Fi_Cardex.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Fi_Cardex.Location = new System.Drawing.Point(292, 422);
            this.ChbRialy_Fi_Cardex.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Fi_Cardex.Name = "ChbRialy_Fi_Cardex";
            this.ChbRialy_Fi_Cardex.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Fi_Cardex.Size = new System.Drawing.Size(77, 21);
            this.ChbRialy_Fi_Cardex.TabIndex = 21;
            this.ChbRialy_Fi_Cardex.Text = "فی کاردکس";
            this.ChbRialy_Fi_Cardex.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Bazaryab
            // 
            this.ChbRialy_Bazaryab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Bazaryab.AutoSize = true;
            this.ChbRialy_Bazaryab.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Bazaryab.Location = new System.Drawing.Point(307, 444);
            this.ChbRialy_Bazaryab.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Bazaryab.Name = "ChbRialy_Bazaryab";
            this.ChbRialy_Bazaryab.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Bazaryab.Size = new System.Drawing.Size(62, 21);
            this.ChbRialy_Bazaryab.TabIndex = 22;
            this.ChbRialy_Bazaryab.Text = "بازاریاب";
            this.ChbRialy_Bazaryab.UseVisualStyleBackColor = true;
            // 
            // ChbRialy_Takhfif
            // 
            this.ChbRialy_Takhfif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbRialy_Takhfif.AutoSize = true;
            this.ChbRialy_Takhfif.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbRialy_Takhfif.Location = new System.Drawing.Point(314, 466);
            this.ChbRialy_Takhfif.Margin = new System.Windows.Forms.Padding(2);
            this.ChbRialy_Takhfif.Name = "ChbRialy_Takhfif";
            this.ChbRialy_Takhfif.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbRialy_Takhfif.Size = new System.Drawing.Size(55, 21);
            this.ChbRialy_Takhfif.TabIndex = 23;
            this.ChbRialy_Takhfif.Text = "تخفیف";
            this.ChbRialy_Takhfif.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Vorod
            // 
            this.ChbQt_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Vorod.AutoSize = true;
            this.ChbQt_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Vorod.Location = new System.Drawing.Point(127, 42);
            this.ChbQt_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Vorod.Name = "ChbQt_Vorod";
            this.ChbQt_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Vorod.Size = new System.Drawing.Size(47, 21);
            this.ChbQt_Vorod.TabIndex = 30;
            this.ChbQt_Vorod.Text = "ورود";
            this.ChbQt_Vorod.UseVisualStyleBackColor = true;
            this.ChbQt_Vorod.CheckedChanged += new System.EventHandler(this.ChbQt_Vorod_CheckedChanged);
            // 
            // ChbQt_Buy_Vorod
            // 
            this.ChbQt_Buy_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Buy_Vorod.AutoSize = true;
            this.ChbQt_Buy_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Buy_Vorod.Location = new System.Drawing.Point(101, 67);
            this.ChbQt_Buy_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Buy_Vorod.Name = "ChbQt_Buy_Vorod";
            this.ChbQt_Buy_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Buy_Vorod.Size = new System.Drawing.Size(48, 21);
            this.ChbQt_Buy_Vorod.TabIndex = 29;
            this.ChbQt_Buy_Vorod.Text = "خرید";
            this.ChbQt_Buy_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbQt_BackSell_Vorod
            // 
            this.ChbQt_BackSell_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_BackSell_Vorod.AutoSize = true;
            this.ChbQt_BackSell_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_BackSell_Vorod.Location = new System.Drawing.Point(51, 89);
            this.ChbQt_BackSell_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_BackSell_Vorod.Name = "ChbQt_BackSell_Vorod";
            this.ChbQt_BackSell_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_BackSell_Vorod.Size = new System.Drawing.Size(98, 21);
            this.ChbQt_BackSell_Vorod.TabIndex = 28;
            this.ChbQt_BackSell_Vorod.Text = "برگشت از فروش";
            this.ChbQt_BackSell_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Anbargardani_ezafat_Vorod
            // 
            this.ChbQt_Anbargardani_ezafat_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Anbargardani_ezafat_Vorod.AutoSize = true;
            this.ChbQt_Anbargardani_ezafat_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Anbargardani_ezafat_Vorod.Location = new System.Drawing.Point(34, 111);
            this.ChbQt_Anbargardani_ezafat_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Anbargardani_ezafat_Vorod.Name = "ChbQt_Anbargardani_ezafat_Vorod";
            this.ChbQt_Anbargardani_ezafat_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Anbargardani_ezafat_Vorod.Size = new System.Drawing.Size(115, 21);
            this.ChbQt_Anbargardani_ezafat_Vorod.TabIndex = 27;
            this.ChbQt_Anbargardani_ezafat_Vorod.Text = "انبارگردانی (اضافات)";
            this.ChbQt_Anbargardani_ezafat_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Tolid_Mahsol_Vorod
            // 
            this.ChbQt_Tolid_Mahsol_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Tolid_Mahsol_Vorod.AutoSize = true;
            this.ChbQt_Tolid_Mahsol_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Tolid_Mahsol_Vorod.Location = new System.Drawing.Point(58, 133);
            this.ChbQt_Tolid_Mahsol_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Tolid_Mahsol_Vorod.Name = "ChbQt_Tolid_Mahsol_Vorod";
            this.ChbQt_Tolid_Mahsol_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Tolid_Mahsol_Vorod.Size = new System.Drawing.Size(91, 21);
            this.ChbQt_Tolid_Mahsol_Vorod.TabIndex = 26;
            this.ChbQt_Tolid_Mahsol_Vorod.Text = "تولید (محصول)";
            this.ChbQt_Tolid_Mahsol_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Enteghal_Vorod
            // 
            this.ChbQt_Enteghal_Vorod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Enteghal_Vorod.AutoSize = true;
            this.ChbQt_Enteghal_Vorod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Enteghal_Vorod.Location = new System.Drawing.Point(30, 154);
            this.ChbQt_Enteghal_Vorod.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Enteghal_Vorod.Name = "ChbQt_Enteghal_Vorod";
            this.ChbQt_Enteghal_Vorod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Enteghal_Vorod.Size = new System.Drawing.Size(119, 21);
            this.ChbQt_Enteghal_Vorod.TabIndex = 25;
            this.ChbQt_Enteghal_Vorod.Text = "حواله بین انبار (ورود)";
            this.ChbQt_Enteghal_Vorod.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Cardex
            // 
            this.ChbQt_Cardex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Cardex.AutoSize = true;
            this.ChbQt_Cardex.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Cardex.Location = new System.Drawing.Point(107, 23);
            this.ChbQt_Cardex.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Cardex.Name = "ChbQt_Cardex";
            this.ChbQt_Cardex.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Cardex.Size = new System.Drawing.Size(87, 21);
            this.ChbQt_Cardex.TabIndex = 24;
            this.ChbQt_Cardex.Text = "کاردکس تعداد";
            this.ChbQt_Cardex.UseVisualStyleBackColor = true;
            this.ChbQt_Cardex.CheckedChanged += new System.EventHandler(this.ChbQt_Cardex_CheckedChanged);
            // 
            // ChbQt_Enteghal_Khoroj
            // 
            this.ChbQt_Enteghal_Khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Enteghal_Khoroj.AutoSize = true;
            this.ChbQt_Enteghal_Khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Enteghal_Khoroj.Location = new System.Drawing.Point(27, 310);
            this.ChbQt_Enteghal_Khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Enteghal_Khoroj.Name = "ChbQt_Enteghal_Khoroj";
            this.ChbQt_Enteghal_Khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Enteghal_Khoroj.Size = new System.Drawing.Size(121, 21);
            this.ChbQt_Enteghal_Khoroj.TabIndex = 37;
            this.ChbQt_Enteghal_Khoroj.Text = "حواله بین انبار (خروج)";
            this.ChbQt_Enteghal_Khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Khoroj
            // 
            this.ChbQt_Khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Khoroj.AutoSize = true;
            this.ChbQt_Khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Khoroj.Location = new System.Drawing.Point(125, 176);
            this.ChbQt_Khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Khoroj.Name = "ChbQt_Khoroj";
            this.ChbQt_Khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Khoroj.Size = new System.Drawing.Size(49, 21);
            this.ChbQt_Khoroj.TabIndex = 36;
            this.ChbQt_Khoroj.Text = "خروج";
            this.ChbQt_Khoroj.UseVisualStyleBackColor = true;
            this.ChbQt_Khoroj.CheckedChanged += new System.EventHandler(this.ChbQt_Khoroj_CheckedChanged);
            // 
            // ChbQt_Anbargardani_cosurat_khoroj
            // 
            this.ChbQt_Anbargardani_cosurat_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Anbargardani_cosurat_khoroj.AutoSize = true;
            this.ChbQt_Anbargardani_cosurat_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Anbargardani_cosurat_khoroj.Location = new System.Drawing.Point(29, 200);
            this.ChbQt_Anbargardani_cosurat_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Anbargardani_cosurat_khoroj.Name = "ChbQt_Anbargardani_cosurat_khoroj";
            this.ChbQt_Anbargardani_cosurat_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Anbargardani_cosurat_khoroj.Size = new System.Drawing.Size(119, 21);
            this.ChbQt_Anbargardani_cosurat_khoroj.TabIndex = 35;
            this.ChbQt_Anbargardani_cosurat_khoroj.Text = "انبارگردانی (کسورات)";
            this.ChbQt_Anbargardani_cosurat_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Sell_Khoroj
            // 
            this.ChbQt_Sell_Khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Sell_Khoroj.AutoSize = true;
            this.ChbQt_Sell_Khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Sell_Khoroj.Location = new System.Drawing.Point(94, 222);
            this.ChbQt_Sell_Khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Sell_Khoroj.Name = "ChbQt_Sell_Khoroj";
            this.ChbQt_Sell_Khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Sell_Khoroj.Size = new System.Drawing.Size(54, 21);
            this.ChbQt_Sell_Khoroj.TabIndex = 34;
            this.ChbQt_Sell_Khoroj.Text = "فروش";
            this.ChbQt_Sell_Khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_BackBuy_khoroj
            // 
            this.ChbQt_BackBuy_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_BackBuy_khoroj.AutoSize = true;
            this.ChbQt_BackBuy_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_BackBuy_khoroj.Location = new System.Drawing.Point(56, 244);
            this.ChbQt_BackBuy_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_BackBuy_khoroj.Name = "ChbQt_BackBuy_khoroj";
            this.ChbQt_BackBuy_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_BackBuy_khoroj.Size = new System.Drawing.Size(92, 21);
            this.ChbQt_BackBuy_khoroj.TabIndex = 33;
            this.ChbQt_BackBuy_khoroj.Text = "برگشت از خرید";
            this.ChbQt_BackBuy_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Zayeat_khoroj
            // 
            this.ChbQt_Zayeat_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Zayeat_khoroj.AutoSize = true;
            this.ChbQt_Zayeat_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Zayeat_khoroj.Location = new System.Drawing.Point(90, 266);
            this.ChbQt_Zayeat_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Zayeat_khoroj.Name = "ChbQt_Zayeat_khoroj";
            this.ChbQt_Zayeat_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Zayeat_khoroj.Size = new System.Drawing.Size(58, 21);
            this.ChbQt_Zayeat_khoroj.TabIndex = 32;
            this.ChbQt_Zayeat_khoroj.Text = "ضایعات";
            this.ChbQt_Zayeat_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Tolid_Mavad_khoroj
            // 
            this.ChbQt_Tolid_Mavad_khoroj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Tolid_Mavad_khoroj.AutoSize = true;
            this.ChbQt_Tolid_Mavad_khoroj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Tolid_Mavad_khoroj.Location = new System.Drawing.Point(37, 288);
            this.ChbQt_Tolid_Mavad_khoroj.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Tolid_Mavad_khoroj.Name = "ChbQt_Tolid_Mavad_khoroj";
            this.ChbQt_Tolid_Mavad_khoroj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Tolid_Mavad_khoroj.Size = new System.Drawing.Size(111, 21);
            this.ChbQt_Tolid_Mavad_khoroj.TabIndex = 31;
            this.ChbQt_Tolid_Mavad_khoroj.Text = "تولید (مواد مصرفی)";
            this.ChbQt_Tolid_Mavad_khoroj.UseVisualStyleBackColor = true;
            // 
            // ChbQt_Mande
            // 
            this.ChbQt_Mande.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbQt_Mande.AutoSize = true;
            this.ChbQt_Mande.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ChbQt_Mande.Location = new System.Drawing.Point(120, 344);
            this.ChbQt_Mande.Margin = new System.Windows.Forms.Padding(2);
            this.ChbQt_Mande.Name = "ChbQt_Mande";
            this.ChbQt_Mande.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbQt_Mande.Size = new System.Drawing.Size(48, 21);
            this.ChbQt_Mande.TabIndex = 38;
            this.ChbQt_Mande.Text = "مانده";
            this.ChbQt_Mande.UseVisualStyleBackColor = true;
            // 
            // GrpPanel
            // 
            this.GrpPanel.Controls.Add(this.ChbQt_Zayeat_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Mande);
            this.GrpPanel.Controls.Add(this.ChbRialy_Cardex);
            this.GrpPanel.Controls.Add(this.ChbQt_Enteghal_Khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_Enteghal_Vorod);
            this.GrpPanel.Controls.Add(this.ChbQt_Khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_Tolid_Mahsol_Vorod);
            this.GrpPanel.Controls.Add(this.ChbQt_Anbargardani_cosurat_khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_Anbargardani_ezafat_Vorod);
            this.GrpPanel.Controls.Add(this.ChbQt_Sell_Khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_BackSell_Vorod);
            this.GrpPanel.Controls.Add(this.ChbQt_BackBuy_khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_Buy_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Vorod);
            this.GrpPanel.Controls.Add(this.ChbQt_Tolid_Mavad_khoroj);
            this.GrpPanel.Controls.Add(this.ChbRialy_Tolid_Mavad_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Zayeat_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Buy_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_BackBuy_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_BackSell_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Sell_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Anbargardani_ezafat_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Anbargardani_cosurat_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Tolid_Mahsol_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Enteghal_Vorod);
            this.GrpPanel.Controls.Add(this.ChbRialy_Enteghal_khoroj);
            this.GrpPanel.Controls.Add(this.ChbQt_Cardex);
            this.GrpPanel.Controls.Add(this.ChbRialy_Sood);
            this.GrpPanel.Controls.Add(this.ChbRialy_Takhfif);
            this.GrpPanel.Controls.Add(this.ChbRialy_TotalSood);
            this.GrpPanel.Controls.Add(this.ChbRialy_Bazaryab);
            this.GrpPanel.Controls.Add(this.ChbRialy_baha_Vahed);
            this.GrpPanel.Controls.Add(this.ChbRialy_Fi_Cardex);
            this.GrpPanel.Controls.Add(this.ChbRialy_Baha_Finished);
            this.GrpPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GrpPanel.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.GrpPanel.Location = new System.Drawing.Point(0, 0);
            this.GrpPanel.Name = "GrpPanel";
            this.GrpPanel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.GrpPanel.Size = new System.Drawing.Size(400, 487);
            this.GrpPanel.TabIndex = 39;
            this.GrpPanel.TabStop = false;
            // 
            // UcKardexAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GrpPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UcKardexAccess";
            this.Size = new System.Drawing.Size(400, 487);
            this.GrpPanel.ResumeLayout(false);
            this.GrpPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox ChbRialy_Cardex;
        private System.Windows.Forms.CheckBox ChbRialy_Enteghal_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_Tolid_Mahsol_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_Anbargardani_ezafat_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_BackSell_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_Buy_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_Vorod;
        private System.Windows.Forms.CheckBox ChbRialy_Khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Anbargardani_cosurat_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Sell_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_BackBuy_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Zayeat_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Tolid_Mavad_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Enteghal_khoroj;
        private System.Windows.Forms.CheckBox ChbRialy_Sood;
        private System.Windows.Forms.CheckBox ChbRialy_TotalSood;
        private System.Windows.Forms.CheckBox ChbRialy_baha_Vahed;
        private System.Windows.Forms.CheckBox ChbRialy_Baha_Finished;
        private System.Windows.Forms.CheckBox ChbRialy_Fi_Cardex;
        private System.Windows.Forms.CheckBox ChbRialy_Bazaryab;
        private System.Windows.Forms.CheckBox ChbRialy_Takhfif;
        private System.Windows.Forms.CheckBox ChbQt_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_Buy_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_BackSell_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_Anbargardani_ezafat_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_Tolid_Mahsol_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_Enteghal_Vorod;
        private System.Windows.Forms.CheckBox ChbQt_Cardex;
        private System.Windows.Forms.CheckBox ChbQt_Enteghal_Khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Anbargardani_cosurat_khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Sell_Khoroj;
        private System.Windows.Forms.CheckBox ChbQt_BackBuy_khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Zayeat_khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Tolid_Mavad_khoroj;
        private System.Windows.Forms.CheckBox ChbQt_Mande;
        private System.Windows.Forms.GroupBox GrpPanel;
    }
}
