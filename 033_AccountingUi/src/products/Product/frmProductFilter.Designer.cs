namespace AccountingUi.Products.Product;

partial class frmProductFilter
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.rbtnEnable = new System.Windows.Forms.RadioButton();
        this.rbtnDisable = new System.Windows.Forms.RadioButton();
        this.chbIsTax = new System.Windows.Forms.CheckBox();
        this.chbOrderPoint = new System.Windows.Forms.CheckBox();
        this.btn_sabt = new FormCustom.UC.UcButtons();
        this.btn_cancel = new FormCustom.UC.UcButtons();
        this.rbtnAll = new System.Windows.Forms.RadioButton();
        this.grpStatus = new FormCustom.UC.UcGroupBox();
        this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
        this.rbtnHasAmount = new System.Windows.Forms.RadioButton();
        this.rbtnAllAmount = new System.Windows.Forms.RadioButton();
        this.rbtnHasNotAmount = new System.Windows.Forms.RadioButton();
        this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.pnlAmount = new System.Windows.Forms.Panel();
        this.grpKind = new FormCustom.UC.UcGroupBox();
        this.pnlKind = new System.Windows.Forms.Panel();
        this.chbVariation = new System.Windows.Forms.CheckBox();
        this.chbCompositeProduct = new System.Windows.Forms.CheckBox();
        this.chbService = new System.Windows.Forms.CheckBox();
        this.chbSimpleProduct = new System.Windows.Forms.CheckBox();
        this.chbFilterDate = new System.Windows.Forms.CheckBox();
        this.pnlDate = new System.Windows.Forms.Panel();
        this.TXTYear = new System.Windows.Forms.NumericUpDown();
        this.TXTDay = new System.Windows.Forms.NumericUpDown();
        this.TXTMonth = new System.Windows.Forms.NumericUpDown();
        this.chbMultiUnit = new System.Windows.Forms.CheckBox();
        this.chbHasDiscount = new System.Windows.Forms.CheckBox();
        panel1.SuspendLayout();
        pnlAmount.SuspendLayout();
        pnlKind.SuspendLayout();
        pnlDate.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.TXTYear)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.TXTDay)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.TXTMonth)).BeginInit();
        this.SuspendLayout();
        // 
        // rbtnEnable
        // 
        this.rbtnEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnEnable.AutoSize = true;
        this.rbtnEnable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnEnable.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnEnable.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnEnable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnEnable.Location = new System.Drawing.Point(13, 41);
        this.rbtnEnable.Name = "rbtnEnable";
        this.rbtnEnable.Size = new System.Drawing.Size(153, 22);
        this.rbtnEnable.TabIndex = 15;
        this.rbtnEnable.TabStop = true;
        this.rbtnEnable.Text = "[مشاهده کالاهای فعال]";
        this.rbtnEnable.UseVisualStyleBackColor = false;
        // 
        // rbtnDisable
        // 
        this.rbtnDisable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnDisable.AutoSize = true;
        this.rbtnDisable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnDisable.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnDisable.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnDisable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnDisable.Location = new System.Drawing.Point(-2, 79);
        this.rbtnDisable.Name = "rbtnDisable";
        this.rbtnDisable.Size = new System.Drawing.Size(168, 22);
        this.rbtnDisable.TabIndex = 15;
        this.rbtnDisable.TabStop = true;
        this.rbtnDisable.Text = "[مشاهده کالاهای غیرفعال]";
        this.rbtnDisable.UseVisualStyleBackColor = false;
        // 
        // chbIsTax
        // 
        this.chbIsTax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbIsTax.AutoSize = true;
        this.chbIsTax.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbIsTax.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbIsTax.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbIsTax.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbIsTax.Location = new System.Drawing.Point(219, 325);
        this.chbIsTax.Name = "chbIsTax";
        this.chbIsTax.Size = new System.Drawing.Size(202, 22);
        this.chbIsTax.TabIndex = 14;
        this.chbIsTax.Text = "[مشاهده کالاهای مشمول مالیات]";
        this.chbIsTax.UseVisualStyleBackColor = false;
        // 
        // chbOrderPoint
        // 
        this.chbOrderPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbOrderPoint.AutoSize = true;
        this.chbOrderPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbOrderPoint.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbOrderPoint.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbOrderPoint.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbOrderPoint.Location = new System.Drawing.Point(209, 299);
        this.chbOrderPoint.Name = "chbOrderPoint";
        this.chbOrderPoint.Size = new System.Drawing.Size(212, 22);
        this.chbOrderPoint.TabIndex = 14;
        this.chbOrderPoint.Text = "[مشاهده کالاهای زیرنقطه سفارش]";
        this.chbOrderPoint.UseVisualStyleBackColor = false;
        // 
        // btn_sabt
        // 
        this.btn_sabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btn_sabt.BackColor = System.Drawing.Color.Transparent;
        this.btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        this.btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btn_sabt.DisplayText = "[تایید (F5)]";
        this.btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btn_sabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btn_sabt.IsShowMoreDetails = false;
        this.btn_sabt.Location = new System.Drawing.Point(260, 454);
        this.btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.btn_sabt.Name = "btn_sabt";
        this.btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btn_sabt.Size = new System.Drawing.Size(167, 30);
        this.btn_sabt.TabIndex = 16;
        this.btn_sabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btn_sabt.Type = FormCustom.UC.EnButtonType.Green;
        this.btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
        // 
        // btn_cancel
        // 
        this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
        this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btn_cancel.DisplayText = "[انصراف (Esc)]";
        this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btn_cancel.IsShowMoreDetails = false;
        this.btn_cancel.Location = new System.Drawing.Point(14, 454);
        this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.btn_cancel.Name = "btn_cancel";
        this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btn_cancel.Size = new System.Drawing.Size(156, 30);
        this.btn_cancel.TabIndex = 17;
        this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btn_cancel.Type = FormCustom.UC.EnButtonType.Red;
        this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
        // 
        // rbtnAll
        // 
        this.rbtnAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnAll.AutoSize = true;
        this.rbtnAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnAll.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnAll.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnAll.Location = new System.Drawing.Point(71, 3);
        this.rbtnAll.Name = "rbtnAll";
        this.rbtnAll.Size = new System.Drawing.Size(95, 22);
        this.rbtnAll.TabIndex = 15;
        this.rbtnAll.TabStop = true;
        this.rbtnAll.Text = "[همه کالاها]";
        this.rbtnAll.UseVisualStyleBackColor = false;
        // 
        // grpStatus
        // 
        this.grpStatus.BackColor = System.Drawing.Color.Transparent;
        this.grpStatus.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.grpStatus.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.grpStatus.HeadHeight = 40;
        this.grpStatus.IsShowHeader = true;
        this.grpStatus.Location = new System.Drawing.Point(244, 5);
        this.grpStatus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.grpStatus.Name = "grpStatus";
        this.grpStatus.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.grpStatus.Size = new System.Drawing.Size(197, 172);
        this.grpStatus.TabIndex = 18;
        this.grpStatus.Title = "[وضعیت کالا]";
        // 
        // ucGroupBox2
        // 
        this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
        this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.ucGroupBox2.HeadHeight = 40;
        this.ucGroupBox2.IsShowHeader = true;
        this.ucGroupBox2.Location = new System.Drawing.Point(6, 5);
        this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.ucGroupBox2.Name = "ucGroupBox2";
        this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ucGroupBox2.Size = new System.Drawing.Size(230, 172);
        this.ucGroupBox2.TabIndex = 19;
        this.ucGroupBox2.Title = "[موجودی کالا]";
        // 
        // rbtnHasAmount
        // 
        this.rbtnHasAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnHasAmount.AutoSize = true;
        this.rbtnHasAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnHasAmount.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnHasAmount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnHasAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnHasAmount.Location = new System.Drawing.Point(1, 41);
        this.rbtnHasAmount.Name = "rbtnHasAmount";
        this.rbtnHasAmount.Size = new System.Drawing.Size(201, 22);
        this.rbtnHasAmount.TabIndex = 15;
        this.rbtnHasAmount.TabStop = true;
        this.rbtnHasAmount.Text = "[مشاهده کالاهای دارای موجودی]";
        this.rbtnHasAmount.UseVisualStyleBackColor = false;
        // 
        // rbtnAllAmount
        // 
        this.rbtnAllAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnAllAmount.AutoSize = true;
        this.rbtnAllAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnAllAmount.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnAllAmount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnAllAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnAllAmount.Location = new System.Drawing.Point(107, 3);
        this.rbtnAllAmount.Name = "rbtnAllAmount";
        this.rbtnAllAmount.Size = new System.Drawing.Size(95, 22);
        this.rbtnAllAmount.TabIndex = 15;
        this.rbtnAllAmount.TabStop = true;
        this.rbtnAllAmount.Text = "[همه کالاها]";
        this.rbtnAllAmount.UseVisualStyleBackColor = false;
        // 
        // rbtnHasNotAmount
        // 
        this.rbtnHasNotAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnHasNotAmount.AutoSize = true;
        this.rbtnHasNotAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.rbtnHasNotAmount.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnHasNotAmount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.rbtnHasNotAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.rbtnHasNotAmount.Location = new System.Drawing.Point(1, 79);
        this.rbtnHasNotAmount.Name = "rbtnHasNotAmount";
        this.rbtnHasNotAmount.Size = new System.Drawing.Size(201, 22);
        this.rbtnHasNotAmount.TabIndex = 15;
        this.rbtnHasNotAmount.TabStop = true;
        this.rbtnHasNotAmount.Text = "[مشاهده کالاهای دارای موجودی]";
        this.rbtnHasNotAmount.UseVisualStyleBackColor = false;
        // 
        // ucGroupBox3
        // 
        this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
        this.ucGroupBox3.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.ucGroupBox3.HeadHeight = 40;
        this.ucGroupBox3.IsShowHeader = false;
        this.ucGroupBox3.Location = new System.Drawing.Point(5, 295);
        this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.ucGroupBox3.Name = "ucGroupBox3";
        this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ucGroupBox3.Size = new System.Drawing.Size(436, 149);
        this.ucGroupBox3.TabIndex = 20;
        this.ucGroupBox3.Title = "";
        // 
        // panel1
        // 
        this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.panel1.Controls.Add(this.rbtnAll);
        this.panel1.Controls.Add(this.rbtnEnable);
        this.panel1.Controls.Add(this.rbtnDisable);
        this.panel1.Location = new System.Drawing.Point(254, 49);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(169, 118);
        this.panel1.TabIndex = 21;
        // 
        // pnlAmount
        // 
        this.pnlAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.pnlAmount.Controls.Add(this.rbtnAllAmount);
        this.pnlAmount.Controls.Add(this.rbtnHasAmount);
        this.pnlAmount.Controls.Add(this.rbtnHasNotAmount);
        this.pnlAmount.Location = new System.Drawing.Point(16, 48);
        this.pnlAmount.Name = "pnlAmount";
        this.pnlAmount.Size = new System.Drawing.Size(205, 118);
        this.pnlAmount.TabIndex = 22;
        // 
        // grpKind
        // 
        this.grpKind.BackColor = System.Drawing.Color.Transparent;
        this.grpKind.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.grpKind.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.grpKind.HeadHeight = 40;
        this.grpKind.IsShowHeader = true;
        this.grpKind.Location = new System.Drawing.Point(6, 180);
        this.grpKind.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.grpKind.Name = "grpKind";
        this.grpKind.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.grpKind.Size = new System.Drawing.Size(435, 111);
        this.grpKind.TabIndex = 23;
        this.grpKind.Title = "[نوع کالا]";
        // 
        // pnlKind
        // 
        this.pnlKind.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.pnlKind.Controls.Add(this.chbVariation);
        this.pnlKind.Controls.Add(this.chbCompositeProduct);
        this.pnlKind.Controls.Add(this.chbService);
        this.pnlKind.Controls.Add(this.chbSimpleProduct);
        this.pnlKind.Location = new System.Drawing.Point(16, 220);
        this.pnlKind.Name = "pnlKind";
        this.pnlKind.Size = new System.Drawing.Size(407, 63);
        this.pnlKind.TabIndex = 24;
        // 
        // chbVariation
        // 
        this.chbVariation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbVariation.AutoSize = true;
        this.chbVariation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbVariation.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbVariation.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbVariation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbVariation.Location = new System.Drawing.Point(83, 35);
        this.chbVariation.Name = "chbVariation";
        this.chbVariation.Size = new System.Drawing.Size(99, 22);
        this.chbVariation.TabIndex = 14;
        this.chbVariation.Text = "[تنوع کالایی]";
        this.chbVariation.UseVisualStyleBackColor = false;
        // 
        // chbCompositeProduct
        // 
        this.chbCompositeProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbCompositeProduct.AutoSize = true;
        this.chbCompositeProduct.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbCompositeProduct.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbCompositeProduct.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbCompositeProduct.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbCompositeProduct.Location = new System.Drawing.Point(301, 35);
        this.chbCompositeProduct.Name = "chbCompositeProduct";
        this.chbCompositeProduct.Size = new System.Drawing.Size(103, 22);
        this.chbCompositeProduct.TabIndex = 14;
        this.chbCompositeProduct.Text = "[کالای مرکب]";
        this.chbCompositeProduct.UseVisualStyleBackColor = false;
        // 
        // chbService
        // 
        this.chbService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbService.AutoSize = true;
        this.chbService.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbService.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbService.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbService.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbService.Location = new System.Drawing.Point(107, 7);
        this.chbService.Name = "chbService";
        this.chbService.Size = new System.Drawing.Size(75, 22);
        this.chbService.TabIndex = 14;
        this.chbService.Text = "[خدمات]";
        this.chbService.UseVisualStyleBackColor = false;
        // 
        // chbSimpleProduct
        // 
        this.chbSimpleProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbSimpleProduct.AutoSize = true;
        this.chbSimpleProduct.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbSimpleProduct.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbSimpleProduct.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbSimpleProduct.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbSimpleProduct.Location = new System.Drawing.Point(247, 7);
        this.chbSimpleProduct.Name = "chbSimpleProduct";
        this.chbSimpleProduct.Size = new System.Drawing.Size(157, 22);
        this.chbSimpleProduct.TabIndex = 14;
        this.chbSimpleProduct.Text = "[کالاهای عمومی (ساده)]";
        this.chbSimpleProduct.UseVisualStyleBackColor = false;
        // 
        // chbFilterDate
        // 
        this.chbFilterDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbFilterDate.AutoSize = true;
        this.chbFilterDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbFilterDate.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbFilterDate.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbFilterDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbFilterDate.Location = new System.Drawing.Point(226, 353);
        this.chbFilterDate.Name = "chbFilterDate";
        this.chbFilterDate.Size = new System.Drawing.Size(195, 22);
        this.chbFilterDate.TabIndex = 14;
        this.chbFilterDate.Text = "[فیلتر تاریخ ایجاد کالا فعال باشد]";
        this.chbFilterDate.UseVisualStyleBackColor = false;
        this.chbFilterDate.CheckedChanged += new System.EventHandler(this.chbFilterDate_CheckedChanged);
        // 
        // pnlDate
        // 
        this.pnlDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.pnlDate.Controls.Add(this.TXTYear);
        this.pnlDate.Controls.Add(this.TXTDay);
        this.pnlDate.Controls.Add(this.TXTMonth);
        this.pnlDate.Location = new System.Drawing.Point(14, 345);
        this.pnlDate.Name = "pnlDate";
        this.pnlDate.Size = new System.Drawing.Size(184, 33);
        this.pnlDate.TabIndex = 25;
        // 
        // TXTYear
        // 
        this.TXTYear.Font = new System.Drawing.Font("B Titr", 10F, System.Drawing.FontStyle.Bold);
        this.TXTYear.Location = new System.Drawing.Point(33, 2);
        this.TXTYear.Maximum = new decimal(new int[] {
        1500,
        0,
        0,
        0});
        this.TXTYear.Minimum = new decimal(new int[] {
        1387,
        0,
        0,
        0});
        this.TXTYear.Name = "TXTYear";
        this.TXTYear.Size = new System.Drawing.Size(60, 31);
        this.TXTYear.TabIndex = 5;
        this.TXTYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
        this.TXTYear.Value = new decimal(new int[] {
        1387,
        0,
        0,
        0});
        // 
        // TXTDay
        // 
        this.TXTDay.Font = new System.Drawing.Font("B Titr", 10F, System.Drawing.FontStyle.Bold);
        this.TXTDay.Location = new System.Drawing.Point(139, 2);
        this.TXTDay.Maximum = new decimal(new int[] {
        31,
        0,
        0,
        0});
        this.TXTDay.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.TXTDay.Name = "TXTDay";
        this.TXTDay.Size = new System.Drawing.Size(45, 31);
        this.TXTDay.TabIndex = 3;
        this.TXTDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
        this.TXTDay.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // TXTMonth
        // 
        this.TXTMonth.Font = new System.Drawing.Font("B Titr", 10F, System.Drawing.FontStyle.Bold);
        this.TXTMonth.Location = new System.Drawing.Point(91, 2);
        this.TXTMonth.Maximum = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.TXTMonth.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.TXTMonth.Name = "TXTMonth";
        this.TXTMonth.Size = new System.Drawing.Size(48, 31);
        this.TXTMonth.TabIndex = 4;
        this.TXTMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
        this.TXTMonth.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // chbMultiUnit
        // 
        this.chbMultiUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbMultiUnit.AutoSize = true;
        this.chbMultiUnit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbMultiUnit.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbMultiUnit.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbMultiUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbMultiUnit.Location = new System.Drawing.Point(234, 381);
        this.chbMultiUnit.Name = "chbMultiUnit";
        this.chbMultiUnit.Size = new System.Drawing.Size(187, 22);
        this.chbMultiUnit.TabIndex = 14;
        this.chbMultiUnit.Text = "[مشاهده کالاهای چندواحدی]";
        this.chbMultiUnit.UseVisualStyleBackColor = false;
        this.chbMultiUnit.CheckedChanged += new System.EventHandler(this.chbFilterDate_CheckedChanged);
        // 
        // chbHasDiscount
        // 
        this.chbHasDiscount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbHasDiscount.AutoSize = true;
        this.chbHasDiscount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.chbHasDiscount.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbHasDiscount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
        this.chbHasDiscount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
        this.chbHasDiscount.Location = new System.Drawing.Point(214, 409);
        this.chbHasDiscount.Name = "chbHasDiscount";
        this.chbHasDiscount.Size = new System.Drawing.Size(207, 22);
        this.chbHasDiscount.TabIndex = 14;
        this.chbHasDiscount.Text = "[مشاهده کالاهای مشمول تخفیف]";
        this.chbHasDiscount.UseVisualStyleBackColor = false;
        this.chbHasDiscount.CheckedChanged += new System.EventHandler(this.chbFilterDate_CheckedChanged);
        // 
        // frmProductFilter
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(448, 495);
        this.Controls.Add(this.pnlDate);
        this.Controls.Add(this.pnlKind);
        this.Controls.Add(this.grpKind);
        this.Controls.Add(this.pnlAmount);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.btn_sabt);
        this.Controls.Add(this.btn_cancel);
        this.Controls.Add(this.chbOrderPoint);
        this.Controls.Add(this.chbHasDiscount);
        this.Controls.Add(this.chbMultiUnit);
        this.Controls.Add(this.chbFilterDate);
        this.Controls.Add(this.chbIsTax);
        this.Controls.Add(this.grpStatus);
        this.Controls.Add(this.ucGroupBox2);
        this.Controls.Add(this.ucGroupBox3);
        this.Font = new System.Drawing.Font("B Yekan", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.Margin = new System.Windows.Forms.Padding(4);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmProductFilter";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[جستجوی پیشرفته کالاها]";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProductFilter_FormClosed);
        this.Load += new System.EventHandler(this.frmProductFilter_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductFilter_KeyDown);
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        pnlAmount.ResumeLayout(false);
        pnlAmount.PerformLayout();
        pnlKind.ResumeLayout(false);
        pnlKind.PerformLayout();
        pnlDate.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.TXTYear)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.TXTDay)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.TXTMonth)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.RadioButton rbtnEnable;
    private System.Windows.Forms.RadioButton rbtnDisable;
    private System.Windows.Forms.CheckBox chbIsTax;
    private System.Windows.Forms.CheckBox chbOrderPoint;
    private FormCustom.UC.UcButtons btn_sabt;
    private FormCustom.UC.UcButtons btn_cancel;
    private System.Windows.Forms.RadioButton rbtnAll;
    private FormCustom.UC.UcGroupBox grpStatus;
    private FormCustom.UC.UcGroupBox ucGroupBox2;
    private System.Windows.Forms.RadioButton rbtnHasAmount;
    private System.Windows.Forms.RadioButton rbtnAllAmount;
    private System.Windows.Forms.RadioButton rbtnHasNotAmount;
    private FormCustom.UC.UcGroupBox ucGroupBox3;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel pnlAmount;
    private FormCustom.UC.UcGroupBox grpKind;
    private System.Windows.Forms.Panel pnlKind;
    private System.Windows.Forms.CheckBox chbVariation;
    private System.Windows.Forms.CheckBox chbCompositeProduct;
    private System.Windows.Forms.CheckBox chbService;
    private System.Windows.Forms.CheckBox chbSimpleProduct;
    private System.Windows.Forms.CheckBox chbFilterDate;
    private System.Windows.Forms.Panel pnlDate;
    internal System.Windows.Forms.NumericUpDown TXTYear;
    internal System.Windows.Forms.NumericUpDown TXTDay;
    internal System.Windows.Forms.NumericUpDown TXTMonth;
    private System.Windows.Forms.CheckBox chbMultiUnit;
    private System.Windows.Forms.CheckBox chbHasDiscount;
}
