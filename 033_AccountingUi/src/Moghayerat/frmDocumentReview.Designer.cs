namespace AccountingUi.Moghayerat
{
    public partial class frmDocumentReview : FormCustom.AccountingBaseForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnMoein = new FormCustom.UC.UcButtons();
            this.btnTafsilGroup = new FormCustom.UC.UcButtons();
            this.btnProduct = new FormCustom.UC.UcButtons();
            this.btnTafsil = new FormCustom.UC.UcButtons();
            this.btnKol = new FormCustom.UC.UcButtons();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSanadError = new FormCustom.UC.UcButtons();
            this.btnDocumentError = new FormCustom.UC.UcButtons();
            this.btn21 = new FormCustom.UC.UcButtons();
            this.btn22 = new FormCustom.UC.UcButtons();
            this.btn23 = new FormCustom.UC.UcButtons();
            this.btn24 = new FormCustom.UC.UcButtons();
            this.btn25 = new FormCustom.UC.UcButtons();
            this.btn26 = new FormCustom.UC.UcButtons();
            this.btn27 = new FormCustom.UC.UcButtons();
            this.btn28 = new FormCustom.UC.UcButtons();
            this.btn29 = new FormCustom.UC.UcButtons();
            this.btn30 = new FormCustom.UC.UcButtons();
            this.btn31 = new FormCustom.UC.UcButtons();
            this.btn32 = new FormCustom.UC.UcButtons();
            this.btn33 = new FormCustom.UC.UcButtons();
            this.btn34 = new FormCustom.UC.UcButtons();
            this.btn35 = new FormCustom.UC.UcButtons();
            this.btn36 = new FormCustom.UC.UcButtons();
            this.btn37 = new FormCustom.UC.UcButtons();
            this.btn38 = new FormCustom.UC.UcButtons();
            this.btn39 = new FormCustom.UC.UcButtons();
            this.btn40 = new FormCustom.UC.UcButtons();
            this.btn41 = new FormCustom.UC.UcButtons();
            this.btn42 = new FormCustom.UC.UcButtons();
            this.btn43 = new FormCustom.UC.UcButtons();
            this.btn44 = new FormCustom.UC.UcButtons();
            this.btn45 = new FormCustom.UC.UcButtons();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btnMoein);
            this.groupBox2.Controls.Add(this.btnTafsilGroup);
            this.groupBox2.Controls.Add(this.btnProduct);
            this.groupBox2.Controls.Add(this.btnTafsil);
            this.groupBox2.Controls.Add(this.btnKol);
            this.groupBox2.Location = new System.Drawing.Point(4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(440, 122);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "[اطلاعات پایه]";
            // 
            // btnMoein
            // 
            this.btnMoein.BackColor = System.Drawing.Color.Transparent;
            this.btnMoein.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMoein.DisplayText = "[بازنگری حساب های معین]";
            this.btnMoein.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnMoein.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnMoein.IsShowMoreDetails = false;
            this.btnMoein.Location = new System.Drawing.Point(7, 28);
            this.btnMoein.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnMoein.Name = "btnMoein";
            this.btnMoein.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnMoein.Size = new System.Drawing.Size(206, 28);
            this.btnMoein.TabIndex = 4;
            this.btnMoein.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnMoein.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnMoein.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnMoein_OnClick);
            // 
            // btnTafsilGroup
            // 
            this.btnTafsilGroup.BackColor = System.Drawing.Color.Transparent;
            this.btnTafsilGroup.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnTafsilGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTafsilGroup.DisplayText = "[بازنگری گروه های تفصیلی]";
            this.btnTafsilGroup.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnTafsilGroup.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnTafsilGroup.IsShowMoreDetails = false;
            this.btnTafsilGroup.Location = new System.Drawing.Point(7, 58);
            this.btnTafsilGroup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnTafsilGroup.Name = "btnTafsilGroup";
            this.btnTafsilGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnTafsilGroup.Size = new System.Drawing.Size(206, 28);
            this.btnTafsilGroup.TabIndex = 5;
            this.btnTafsilGroup.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnTafsilGroup.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnTafsilGroup.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnTafsilGroup_OnClick);
            // 
            // btnProduct
            // 
            this.btnProduct.BackColor = System.Drawing.Color.Transparent;
            this.btnProduct.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnProduct.DisplayText = "[بازنگری کالاها]";
            this.btnProduct.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnProduct.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnProduct.IsShowMoreDetails = false;
            this.btnProduct.Location = new System.Drawing.Point(226, 88);
            this.btnProduct.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnProduct.Name = "btnProduct";
            this.btnProduct.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnProduct.Size = new System.Drawing.Size(206, 28);
            this.btnProduct.TabIndex = 5;
            this.btnProduct.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnProduct.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnProduct.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnProduct_OnClick);
            // 
            // btnTafsil
            // 
            this.btnTafsil.BackColor = System.Drawing.Color.Transparent;
            this.btnTafsil.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTafsil.DisplayText = "[بازنگری حساب های تفصیلی]";
            this.btnTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnTafsil.IsShowMoreDetails = false;
            this.btnTafsil.Location = new System.Drawing.Point(226, 58);
            this.btnTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnTafsil.Name = "btnTafsil";
            this.btnTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnTafsil.Size = new System.Drawing.Size(206, 28);
            this.btnTafsil.TabIndex = 5;
            this.btnTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnTafsil.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnTafsil_OnClick);
            // 
            // btnKol
            // 
            this.btnKol.BackColor = System.Drawing.Color.Transparent;
            this.btnKol.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnKol.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnKol.DisplayText = "[بازنگری حساب های کل]";
            this.btnKol.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnKol.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnKol.IsShowMoreDetails = false;
            this.btnKol.Location = new System.Drawing.Point(226, 28);
            this.btnKol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnKol.Name = "btnKol";
            this.btnKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnKol.Size = new System.Drawing.Size(206, 28);
            this.btnKol.TabIndex = 5;
            this.btnKol.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnKol.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnKol.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnKol_OnClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(4, 132);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(440, 426);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "[اسناد و عملیات ها]";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.btnSanadError);
            this.flowLayoutPanel1.Controls.Add(this.btnDocumentError);
            this.flowLayoutPanel1.Controls.Add(this.btn21);
            this.flowLayoutPanel1.Controls.Add(this.btn22);
            this.flowLayoutPanel1.Controls.Add(this.btn23);
            this.flowLayoutPanel1.Controls.Add(this.btn24);
            this.flowLayoutPanel1.Controls.Add(this.btn25);
            this.flowLayoutPanel1.Controls.Add(this.btn26);
            this.flowLayoutPanel1.Controls.Add(this.btn27);
            this.flowLayoutPanel1.Controls.Add(this.btn28);
            this.flowLayoutPanel1.Controls.Add(this.btn29);
            this.flowLayoutPanel1.Controls.Add(this.btn30);
            this.flowLayoutPanel1.Controls.Add(this.btn31);
            this.flowLayoutPanel1.Controls.Add(this.btn32);
            this.flowLayoutPanel1.Controls.Add(this.btn33);
            this.flowLayoutPanel1.Controls.Add(this.btn34);
            this.flowLayoutPanel1.Controls.Add(this.btn35);
            this.flowLayoutPanel1.Controls.Add(this.btn36);
            this.flowLayoutPanel1.Controls.Add(this.btn37);
            this.flowLayoutPanel1.Controls.Add(this.btn38);
            this.flowLayoutPanel1.Controls.Add(this.btn39);
            this.flowLayoutPanel1.Controls.Add(this.btn40);
            this.flowLayoutPanel1.Controls.Add(this.btn41);
            this.flowLayoutPanel1.Controls.Add(this.btn42);
            this.flowLayoutPanel1.Controls.Add(this.btn43);
            this.flowLayoutPanel1.Controls.Add(this.btn44);
            this.flowLayoutPanel1.Controls.Add(this.btn45);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 23);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(434, 400);
            this.flowLayoutPanel1.TabIndex = 228;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // btnSanadError
            // 
            this.btnSanadError.BackColor = System.Drawing.Color.Transparent;
            this.btnSanadError.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnSanadError.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSanadError.DisplayText = "[اسناد صادر شده فاقد برگه]";
            this.btnSanadError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSanadError.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSanadError.IsShowMoreDetails = false;
            this.btnSanadError.Location = new System.Drawing.Point(12, 5);
            this.btnSanadError.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSanadError.Name = "btnSanadError";
            this.btnSanadError.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSanadError.Size = new System.Drawing.Size(401, 28);
            this.btnSanadError.TabIndex = 5;
            this.btnSanadError.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnSanadError.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnSanadError.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSanadError_OnClick);
            // 
            // btnDocumentError
            // 
            this.btnDocumentError.BackColor = System.Drawing.Color.Transparent;
            this.btnDocumentError.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnDocumentError.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDocumentError.DisplayText = "[برگه های صادر شده فاقد سند]";
            this.btnDocumentError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDocumentError.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnDocumentError.IsShowMoreDetails = false;
            this.btnDocumentError.Location = new System.Drawing.Point(12, 43);
            this.btnDocumentError.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDocumentError.Name = "btnDocumentError";
            this.btnDocumentError.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDocumentError.Size = new System.Drawing.Size(401, 28);
            this.btnDocumentError.TabIndex = 4;
            this.btnDocumentError.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnDocumentError.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btnDocumentError.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDocumentError_OnClick);
            // 
            // btn21
            // 
            this.btn21.BackColor = System.Drawing.Color.Transparent;
            this.btn21.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn21.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn21.DisplayText = "[کد 21 (مغایرت بین اسناد صادر شده و برگه های موجود)]";
            this.btn21.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn21.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn21.IsShowMoreDetails = false;
            this.btn21.Location = new System.Drawing.Point(12, 81);
            this.btn21.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn21.Name = "btn21";
            this.btn21.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn21.Size = new System.Drawing.Size(401, 28);
            this.btn21.TabIndex = 5;
            this.btn21.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn21.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn21.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn21_OnClick);
            // 
            // btn22
            // 
            this.btn22.BackColor = System.Drawing.Color.Transparent;
            this.btn22.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn22.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn22.DisplayText = "[کد 22 (لیست اسنادی که سمت بدهکار و بستانکار همخوانی ندارند)]";
            this.btn22.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn22.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn22.IsShowMoreDetails = false;
            this.btn22.Location = new System.Drawing.Point(12, 119);
            this.btn22.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn22.Name = "btn22";
            this.btn22.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn22.Size = new System.Drawing.Size(401, 28);
            this.btn22.TabIndex = 5;
            this.btn22.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn22.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn22.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn22_OnClick);
            // 
            // btn23
            // 
            this.btn23.BackColor = System.Drawing.Color.Transparent;
            this.btn23.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn23.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn23.DisplayText = "[کد 23 (لیست اسناد با شماره سند صفر)]";
            this.btn23.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn23.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn23.IsShowMoreDetails = false;
            this.btn23.Location = new System.Drawing.Point(12, 157);
            this.btn23.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn23.Name = "btn23";
            this.btn23.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn23.Size = new System.Drawing.Size(401, 28);
            this.btn23.TabIndex = 5;
            this.btn23.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn23.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn23.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn23_OnClick);
            // 
            // btn24
            // 
            this.btn24.BackColor = System.Drawing.Color.Transparent;
            this.btn24.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn24.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn24.DisplayText = "[کد 24 (لیست برگه های انبارگردانی بدون فی واحد)]";
            this.btn24.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn24.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn24.IsShowMoreDetails = false;
            this.btn24.Location = new System.Drawing.Point(12, 195);
            this.btn24.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn24.Name = "btn24";
            this.btn24.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn24.Size = new System.Drawing.Size(401, 28);
            this.btn24.TabIndex = 5;
            this.btn24.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn24.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn24.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn24_OnClick);
            // 
            // btn25
            // 
            this.btn25.BackColor = System.Drawing.Color.Transparent;
            this.btn25.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn25.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn25.DisplayText = "[کد 25 (لیست چک هایی که شماره سند آنها با عملیات همخوانی ندارد)]";
            this.btn25.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn25.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn25.IsShowMoreDetails = false;
            this.btn25.Location = new System.Drawing.Point(12, 233);
            this.btn25.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn25.Name = "btn25";
            this.btn25.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn25.Size = new System.Drawing.Size(401, 28);
            this.btn25.TabIndex = 5;
            this.btn25.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn25.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn25.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn25_OnClick);
            // 
            // btn26
            // 
            this.btn26.BackColor = System.Drawing.Color.Transparent;
            this.btn26.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn26.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn26.DisplayText = "[کد 26 (عدم تطابق بین اقلام سند حسابداری و اسناد)]";
            this.btn26.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn26.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn26.IsShowMoreDetails = false;
            this.btn26.Location = new System.Drawing.Point(12, 271);
            this.btn26.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn26.Name = "btn26";
            this.btn26.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn26.Size = new System.Drawing.Size(401, 28);
            this.btn26.TabIndex = 5;
            this.btn26.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn26.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn26.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn26_OnClick);
            // 
            // btn27
            // 
            this.btn27.BackColor = System.Drawing.Color.Transparent;
            this.btn27.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn27.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn27.DisplayText = "[کد 27 (اسناد دریافتنی که قبل از سررسید چک وصول شده اند)]";
            this.btn27.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn27.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn27.IsShowMoreDetails = false;
            this.btn27.Location = new System.Drawing.Point(12, 309);
            this.btn27.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn27.Name = "btn27";
            this.btn27.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn27.Size = new System.Drawing.Size(401, 28);
            this.btn27.TabIndex = 5;
            this.btn27.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn27.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn27.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn27_OnClick);
            // 
            // btn28
            // 
            this.btn28.BackColor = System.Drawing.Color.Transparent;
            this.btn28.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn28.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn28.DisplayText = "[کد 28 (عدم تطابق وضعیت پایان سطر کاردکس چک با وضعیت شروع سطر بعد)]";
            this.btn28.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn28.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn28.IsShowMoreDetails = false;
            this.btn28.Location = new System.Drawing.Point(12, 347);
            this.btn28.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn28.Name = "btn28";
            this.btn28.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn28.Size = new System.Drawing.Size(401, 28);
            this.btn28.TabIndex = 5;
            this.btn28.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn28.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn28.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn28_OnClick);
            // 
            // btn29
            // 
            this.btn29.BackColor = System.Drawing.Color.Transparent;
            this.btn29.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn29.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn29.DisplayText = "[کد 29 (عدم تطابق اسناد ابتدای دوره با دفتر چک)]";
            this.btn29.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn29.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn29.IsShowMoreDetails = false;
            this.btn29.Location = new System.Drawing.Point(12, 385);
            this.btn29.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn29.Name = "btn29";
            this.btn29.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn29.Size = new System.Drawing.Size(401, 28);
            this.btn29.TabIndex = 5;
            this.btn29.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn29.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn29.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn29_OnClick);
            // 
            // btn30
            // 
            this.btn30.BackColor = System.Drawing.Color.Transparent;
            this.btn30.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn30.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn30.DisplayText = "[کد 30 (اسناد با تاریخ خارج از تاریخ دوره مالی)]";
            this.btn30.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn30.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn30.IsShowMoreDetails = false;
            this.btn30.Location = new System.Drawing.Point(12, 423);
            this.btn30.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn30.Name = "btn30";
            this.btn30.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn30.Size = new System.Drawing.Size(401, 28);
            this.btn30.TabIndex = 5;
            this.btn30.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn30.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn30.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn30_OnClick);
            // 
            // btn31
            // 
            this.btn31.BackColor = System.Drawing.Color.Transparent;
            this.btn31.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn31.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn31.DisplayText = "[کد 31 (فاکتورهایی که طرف حساب بدهکار با طرف حساب بستانکار یکسان است)]";
            this.btn31.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn31.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn31.IsShowMoreDetails = false;
            this.btn31.Location = new System.Drawing.Point(12, 461);
            this.btn31.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn31.Name = "btn31";
            this.btn31.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn31.Size = new System.Drawing.Size(401, 28);
            this.btn31.TabIndex = 6;
            this.btn31.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn31.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn31.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn31_OnClick);
            // 
            // btn32
            // 
            this.btn32.BackColor = System.Drawing.Color.Transparent;
            this.btn32.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn32.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn32.DisplayText = "[کد 32 (اسنادی که در گردش لحاظ نشده)]";
            this.btn32.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn32.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn32.IsShowMoreDetails = false;
            this.btn32.Location = new System.Drawing.Point(12, 499);
            this.btn32.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn32.Name = "btn32";
            this.btn32.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn32.Size = new System.Drawing.Size(401, 28);
            this.btn32.TabIndex = 7;
            this.btn32.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn32.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn32.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn32_OnClick);
            // 
            // btn33
            // 
            this.btn33.BackColor = System.Drawing.Color.Transparent;
            this.btn33.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn33.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn33.DisplayText = "[کد 33 (وجود بیش از یک انبارگردانی افتتاحیه یا اختتامیه)]";
            this.btn33.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn33.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn33.IsShowMoreDetails = false;
            this.btn33.Location = new System.Drawing.Point(12, 537);
            this.btn33.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn33.Name = "btn33";
            this.btn33.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn33.Size = new System.Drawing.Size(401, 28);
            this.btn33.TabIndex = 8;
            this.btn33.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn33.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn33.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn33_OnClick);
            // 
            // btn34
            // 
            this.btn34.BackColor = System.Drawing.Color.Transparent;
            this.btn34.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn34.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn34.DisplayText = "[کد 34 (عدم تطابق حساب های معین و تفصیلی در کاردکس چک)]";
            this.btn34.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn34.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn34.IsShowMoreDetails = false;
            this.btn34.Location = new System.Drawing.Point(12, 575);
            this.btn34.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn34.Name = "btn34";
            this.btn34.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn34.Size = new System.Drawing.Size(401, 28);
            this.btn34.TabIndex = 9;
            this.btn34.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn34.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn34.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn34_OnClick);
            // 
            // btn35
            // 
            this.btn35.BackColor = System.Drawing.Color.Transparent;
            this.btn35.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn35.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn35.DisplayText = "[کد 35 (وجود سند متصل به برگه حذف شده)]";
            this.btn35.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn35.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn35.IsShowMoreDetails = false;
            this.btn35.Location = new System.Drawing.Point(12, 613);
            this.btn35.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn35.Name = "btn35";
            this.btn35.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn35.Size = new System.Drawing.Size(401, 28);
            this.btn35.TabIndex = 10;
            this.btn35.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn35.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn35.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn35_OnClick);
            // 
            // btn36
            // 
            this.btn36.BackColor = System.Drawing.Color.Transparent;
            this.btn36.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn36.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn36.DisplayText = "[کد 36 (وجود فاکتورهای بی تاثیر در سند یا کاردکس)]";
            this.btn36.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn36.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn36.IsShowMoreDetails = false;
            this.btn36.Location = new System.Drawing.Point(12, 651);
            this.btn36.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn36.Name = "btn36";
            this.btn36.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn36.Size = new System.Drawing.Size(401, 28);
            this.btn36.TabIndex = 11;
            this.btn36.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn36.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn36.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn36_OnClick);
            // 
            // btn37
            // 
            this.btn37.BackColor = System.Drawing.Color.Transparent;
            this.btn37.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn37.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn37.DisplayText = "[کد 37 (عدم تطابق بین طرف حساب فاکتور و طرف حساب برگه پیوست شده)]";
            this.btn37.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn37.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn37.IsShowMoreDetails = false;
            this.btn37.Location = new System.Drawing.Point(12, 689);
            this.btn37.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn37.Name = "btn37";
            this.btn37.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn37.Size = new System.Drawing.Size(401, 28);
            this.btn37.TabIndex = 12;
            this.btn37.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn37.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn37.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn37_OnClick);
            // 
            // btn38
            // 
            this.btn38.BackColor = System.Drawing.Color.Transparent;
            this.btn38.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn38.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn38.DisplayText = "[کد 38 (مغایرت بین جمع برگه با جمع اسناد پیوست شده)]";
            this.btn38.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn38.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn38.IsShowMoreDetails = false;
            this.btn38.Location = new System.Drawing.Point(12, 727);
            this.btn38.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn38.Name = "btn38";
            this.btn38.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn38.Size = new System.Drawing.Size(401, 28);
            this.btn38.TabIndex = 13;
            this.btn38.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn38.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn38.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn38_OnClick);
            // 
            // btn39
            // 
            this.btn39.BackColor = System.Drawing.Color.Transparent;
            this.btn39.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn39.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn39.DisplayText = "[کد 39 (مغایرت بین کاردکس سریال کالا و فاکتورهای موجود)]";
            this.btn39.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn39.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn39.IsShowMoreDetails = false;
            this.btn39.Location = new System.Drawing.Point(12, 765);
            this.btn39.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn39.Name = "btn39";
            this.btn39.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn39.Size = new System.Drawing.Size(401, 28);
            this.btn39.TabIndex = 14;
            this.btn39.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn39.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn39.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn39_OnClick);
            // 
            // btn40
            // 
            this.btn40.BackColor = System.Drawing.Color.Transparent;
            this.btn40.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn40.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn40.DisplayText = "[کد 40 (وجود پیوستی که برگه اصلی از سیستم حذف شده)]";
            this.btn40.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn40.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn40.IsShowMoreDetails = false;
            this.btn40.Location = new System.Drawing.Point(12, 803);
            this.btn40.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn40.Name = "btn40";
            this.btn40.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn40.Size = new System.Drawing.Size(401, 28);
            this.btn40.TabIndex = 15;
            this.btn40.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn40.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn40.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn40_OnClick);
            // 
            // btn41
            // 
            this.btn41.BackColor = System.Drawing.Color.Transparent;
            this.btn41.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn41.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn41.DisplayText = "[کد 41 (مغایرت بین تعداد اقلام فاکتور شده با تعداد سریال ثبت شده)]";
            this.btn41.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn41.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn41.IsShowMoreDetails = false;
            this.btn41.Location = new System.Drawing.Point(12, 841);
            this.btn41.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn41.Name = "btn41";
            this.btn41.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn41.Size = new System.Drawing.Size(401, 28);
            this.btn41.TabIndex = 16;
            this.btn41.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn41.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn41.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn41_OnClick);
            // 
            // btn42
            // 
            this.btn42.BackColor = System.Drawing.Color.Transparent;
            this.btn42.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn42.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn42.DisplayText = "[کد 42 (مغایرت بین سند خرج چک و کاردکس چک)]";
            this.btn42.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn42.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn42.IsShowMoreDetails = false;
            this.btn42.Location = new System.Drawing.Point(12, 879);
            this.btn42.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn42.Name = "btn42";
            this.btn42.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn42.Size = new System.Drawing.Size(401, 28);
            this.btn42.TabIndex = 17;
            this.btn42.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn42.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn42.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn42_OnClick);
            // 
            // btn43
            // 
            this.btn43.BackColor = System.Drawing.Color.Transparent;
            this.btn43.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn43.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn43.DisplayText = "[کد 43 (مغایرت بین تنوع ها و ویژگی های کالا)]";
            this.btn43.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn43.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn43.IsShowMoreDetails = false;
            this.btn43.Location = new System.Drawing.Point(12, 917);
            this.btn43.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn43.Name = "btn43";
            this.btn43.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn43.Size = new System.Drawing.Size(401, 28);
            this.btn43.TabIndex = 18;
            this.btn43.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn43.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn43.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn43_OnClick);
            // 
            // btn44
            // 
            this.btn44.BackColor = System.Drawing.Color.Transparent;
            this.btn44.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn44.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn44.DisplayText = "[کد 44 (اسناد پرداختنی غیر موجود بدون عملیات)]";
            this.btn44.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn44.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn44.IsShowMoreDetails = false;
            this.btn44.Location = new System.Drawing.Point(12, 955);
            this.btn44.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn44.Name = "btn44";
            this.btn44.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn44.Size = new System.Drawing.Size(401, 28);
            this.btn44.TabIndex = 19;
            this.btn44.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn44.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn44.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn44_OnClick);
            // 
            // btn45
            // 
            this.btn45.BackColor = System.Drawing.Color.Transparent;
            this.btn45.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn45.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn45.DisplayText = "[کد 45 (مغایرت تعداد ویژگی تنوع کالا با کالای مرجع)]";
            this.btn45.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn45.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn45.IsShowMoreDetails = false;
            this.btn45.Location = new System.Drawing.Point(12, 993);
            this.btn45.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn45.Name = "btn45";
            this.btn45.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn45.Size = new System.Drawing.Size(401, 28);
            this.btn45.TabIndex = 20;
            this.btn45.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btn45.Type = FormCustom.UC.EnButtonType.PrimaryButton;
            this.btn45.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn45_OnClick);
            // 
            // frmDocumentReview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 561);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDocumentReview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[بازنگری اطلاعات]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDocumentReview_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDocumentReview_KeyDown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
