namespace AccountingUi.TransferMali.NewVersion
{
    partial class UcTransferMaliYear
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource1 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource2 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource3 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource4 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource5 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource6 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource7 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource8 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource9 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource10 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource11 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource12 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource13 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource14 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource15 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource16 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource17 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource18 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource19 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource20 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource21 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource22 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource23 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource24 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource25 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource26 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource27 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource28 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource29 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource30 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource31 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource32 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource33 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource34 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource35 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource36 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource37 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource38 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource39 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource40 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource41 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource42 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource43 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource44 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource45 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource46 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource47 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            System.Threading.Tasks.TaskCompletionSource<bool> taskCompletionSource48 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.ucProductGroup = new UcTransferEntity();
            this.ucProductVahed = new UcTransferEntity();
            this.ucProductPriceLevel = new UcTransferEntity();
            this.ucTaxClass = new UcTransferEntity();
            this.ucProduct = new UcTransferEntity();
            this.ucDepot = new UcTransferEntity();
            this.ucProductAttribute = new UcTransferEntity();
            this.ucFileInfo = new UcTransferEntity();
            this.ucProductSelected = new UcTransferEntity();
            this.ucBarcode = new UcTransferEntity();
            this.ucSerial = new UcTransferEntity();
            this.ucDiscountCoupon = new UcTransferEntity();
            this.ucTolidFormula = new UcTransferEntity();
            this.ucHesabType = new UcTransferEntity();
            this.ucHesabGroup = new UcTransferEntity();
            this.ucKol = new UcTransferEntity();
            this.ucMoein = new UcTransferEntity();
            this.ucTafsil = new UcTransferEntity();
            this.ucTafsilGroup = new UcTransferEntity();
            this.ucMoeinTafsilRelation = new UcTransferEntity();
            this.ucCustomer = new UcTransferEntity();
            this.ucCustomerGroup = new UcTransferEntity();
            this.ucCustomerTitle = new UcTransferEntity();
            this.ucCustomerCard = new UcTransferEntity();
            this.ucVisitorArea = new UcTransferEntity();
            this.ucCustomerRole = new UcTransferEntity();
            this.ucUser = new UcTransferEntity();
            this.ucCashier = new UcTransferEntity();
            this.ucDecimal = new UcTransferEntity();
            this.ucBankSuggest = new UcTransferEntity();
            this.ucShortCutKey = new UcTransferEntity();
            this.ucReadyDesc = new UcTransferEntity();
            this.ucSetting = new UcTransferEntity();
            this.ucReport = new UcTransferEntity();
            this.ucSanadStatusReport = new UcTransferEntity();
            this.ucWage = new UcTransferEntity();
            this.ucChequeM = new UcTransferEntity();
            this.ucChequeMVagozar = new UcTransferEntity();
            this.ucChequeMKharj = new UcTransferEntity();
            this.ucChequeMEntezami = new UcTransferEntity();
            this.ucChequeSh = new UcTransferEntity();
            this.ucChequeShEntezami = new UcTransferEntity();
            this.ucTafsilSelected = new UcTransferEntity();
            this.ucChequeBook = new UcTransferEntity();
            this.ucAghsatMGroup = new UcTransferEntity();
            this.ucAghsatM = new UcTransferEntity();
            this.ucAghsatSh = new UcTransferEntity();
            this.ucIntroductionMethod = new UcTransferEntity();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.ucProductGroup);
            this.flowLayoutPanel1.Controls.Add(this.ucProductVahed);
            this.flowLayoutPanel1.Controls.Add(this.ucProductPriceLevel);
            this.flowLayoutPanel1.Controls.Add(this.ucTaxClass);
            this.flowLayoutPanel1.Controls.Add(this.ucProduct);
            this.flowLayoutPanel1.Controls.Add(this.ucDepot);
            this.flowLayoutPanel1.Controls.Add(this.ucProductAttribute);
            this.flowLayoutPanel1.Controls.Add(this.ucFileInfo);
            this.flowLayoutPanel1.Controls.Add(this.ucProductSelected);
            this.flowLayoutPanel1.Controls.Add(this.ucBarcode);
            this.flowLayoutPanel1.Controls.Add(this.ucSerial);
            this.flowLayoutPanel1.Controls.Add(this.ucDiscountCoupon);
            this.flowLayoutPanel1.Controls.Add(this.ucTolidFormula);
            this.flowLayoutPanel1.Controls.Add(this.ucHesabType);
            this.flowLayoutPanel1.Controls.Add(this.ucHesabGroup);
            this.flowLayoutPanel1.Controls.Add(this.ucKol);
            this.flowLayoutPanel1.Controls.Add(this.ucMoein);
            this.flowLayoutPanel1.Controls.Add(this.ucTafsil);
            this.flowLayoutPanel1.Controls.Add(this.ucTafsilGroup);
            this.flowLayoutPanel1.Controls.Add(this.ucMoeinTafsilRelation);
            this.flowLayoutPanel1.Controls.Add(this.ucCustomer);
            this.flowLayoutPanel1.Controls.Add(this.ucCustomerGroup);
            this.flowLayoutPanel1.Controls.Add(this.ucCustomerTitle);
            this.flowLayoutPanel1.Controls.Add(this.ucCustomerCard);
            this.flowLayoutPanel1.Controls.Add(this.ucVisitorArea);
            this.flowLayoutPanel1.Controls.Add(this.ucCustomerRole);
            this.flowLayoutPanel1.Controls.Add(this.ucUser);
            this.flowLayoutPanel1.Controls.Add(this.ucCashier);
            this.flowLayoutPanel1.Controls.Add(this.ucDecimal);
            this.flowLayoutPanel1.Controls.Add(this.ucBankSuggest);
            this.flowLayoutPanel1.Controls.Add(this.ucShortCutKey);
            this.flowLayoutPanel1.Controls.Add(this.ucReadyDesc);
            this.flowLayoutPanel1.Controls.Add(this.ucSetting);
            this.flowLayoutPanel1.Controls.Add(this.ucReport);
            this.flowLayoutPanel1.Controls.Add(this.ucSanadStatusReport);
            this.flowLayoutPanel1.Controls.Add(this.ucWage);
            this.flowLayoutPanel1.Controls.Add(this.ucIntroductionMethod);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeM);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeMVagozar);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeMKharj);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeMEntezami);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeSh);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeShEntezami);
            this.flowLayoutPanel1.Controls.Add(this.ucTafsilSelected);
            this.flowLayoutPanel1.Controls.Add(this.ucChequeBook);
            this.flowLayoutPanel1.Controls.Add(this.ucAghsatMGroup);
            this.flowLayoutPanel1.Controls.Add(this.ucAghsatM);
            this.flowLayoutPanel1.Controls.Add(this.ucAghsatSh);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(516, 343);
            this.flowLayoutPanel1.TabIndex = 228;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // ucProductGroup
            // 
            this.ucProductGroup.CompletionTask = taskCompletionSource1;
            this.ucProductGroup.ContextGuid = null;
            this.ucProductGroup.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductGroup.Location = new System.Drawing.Point(9, 4);
            this.ucProductGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProductGroup.Name = "ucProductGroup";
            this.ucProductGroup.PartName = "[انتقال گروه کالا]";
            this.ucProductGroup.Result = null;
            this.ucProductGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductGroup.Size = new System.Drawing.Size(487, 30);
            this.ucProductGroup.TabIndex = 11;
            // 
            // ucProductVahed
            // 
            this.ucProductVahed.CompletionTask = taskCompletionSource2;
            this.ucProductVahed.ContextGuid = null;
            this.ucProductVahed.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductVahed.Location = new System.Drawing.Point(9, 42);
            this.ucProductVahed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProductVahed.Name = "ucProductVahed";
            this.ucProductVahed.PartName = "[انتقال واحد کالا]";
            this.ucProductVahed.Result = null;
            this.ucProductVahed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductVahed.Size = new System.Drawing.Size(487, 30);
            this.ucProductVahed.TabIndex = 11;
            // 
            // ucProductPriceLevel
            // 
            this.ucProductPriceLevel.CompletionTask = taskCompletionSource3;
            this.ucProductPriceLevel.ContextGuid = null;
            this.ucProductPriceLevel.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductPriceLevel.Location = new System.Drawing.Point(9, 80);
            this.ucProductPriceLevel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProductPriceLevel.Name = "ucProductPriceLevel";
            this.ucProductPriceLevel.PartName = "[انتقال سطوح قیمت کالا]";
            this.ucProductPriceLevel.Result = null;
            this.ucProductPriceLevel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductPriceLevel.Size = new System.Drawing.Size(487, 30);
            this.ucProductPriceLevel.TabIndex = 56;
            // 
            // ucTaxClass
            // 
            this.ucTaxClass.CompletionTask = taskCompletionSource4;
            this.ucTaxClass.ContextGuid = null;
            this.ucTaxClass.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTaxClass.Location = new System.Drawing.Point(9, 118);
            this.ucTaxClass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucTaxClass.Name = "ucTaxClass";
            this.ucTaxClass.PartName = "[انتقال مالیات کالا]";
            this.ucTaxClass.Result = null;
            this.ucTaxClass.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTaxClass.Size = new System.Drawing.Size(487, 30);
            this.ucTaxClass.TabIndex = 54;
            // 
            // ucProduct
            // 
            this.ucProduct.CompletionTask = taskCompletionSource5;
            this.ucProduct.ContextGuid = null;
            this.ucProduct.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProduct.Location = new System.Drawing.Point(9, 156);
            this.ucProduct.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProduct.Name = "ucProduct";
            this.ucProduct.PartName = "[انتقال کالاها]";
            this.ucProduct.Result = null;
            this.ucProduct.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProduct.Size = new System.Drawing.Size(487, 30);
            this.ucProduct.TabIndex = 37;
            // 
            // ucDepot
            // 
            this.ucDepot.CompletionTask = taskCompletionSource6;
            this.ucDepot.ContextGuid = null;
            this.ucDepot.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDepot.Location = new System.Drawing.Point(9, 194);
            this.ucDepot.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucDepot.Name = "ucDepot";
            this.ucDepot.PartName = "[انتقال انبارها]";
            this.ucDepot.Result = null;
            this.ucDepot.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDepot.Size = new System.Drawing.Size(487, 30);
            this.ucDepot.TabIndex = 16;
            // 
            // ucProductAttribute
            // 
            this.ucProductAttribute.CompletionTask = taskCompletionSource7;
            this.ucProductAttribute.ContextGuid = null;
            this.ucProductAttribute.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductAttribute.Location = new System.Drawing.Point(9, 232);
            this.ucProductAttribute.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProductAttribute.Name = "ucProductAttribute";
            this.ucProductAttribute.PartName = "[انتقال تنوع و ویژگی های کالا]";
            this.ucProductAttribute.Result = null;
            this.ucProductAttribute.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductAttribute.Size = new System.Drawing.Size(487, 30);
            this.ucProductAttribute.TabIndex = 19;
            // 
            // ucFileInfo
            // 
            this.ucFileInfo.CompletionTask = taskCompletionSource8;
            this.ucFileInfo.ContextGuid = null;
            this.ucFileInfo.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucFileInfo.Location = new System.Drawing.Point(9, 270);
            this.ucFileInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucFileInfo.Name = "ucFileInfo";
            this.ucFileInfo.PartName = "[انتقال فایل ها و تصاویر]";
            this.ucFileInfo.Result = null;
            this.ucFileInfo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucFileInfo.Size = new System.Drawing.Size(487, 30);
            this.ucFileInfo.TabIndex = 24;
            // 
            // ucProductSelected
            // 
            this.ucProductSelected.CompletionTask = taskCompletionSource9;
            this.ucProductSelected.ContextGuid = null;
            this.ucProductSelected.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductSelected.Location = new System.Drawing.Point(9, 308);
            this.ucProductSelected.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucProductSelected.Name = "ucProductSelected";
            this.ucProductSelected.PartName = "[انتقال کالاهای انتخابی]";
            this.ucProductSelected.Result = null;
            this.ucProductSelected.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductSelected.Size = new System.Drawing.Size(487, 30);
            this.ucProductSelected.TabIndex = 29;
            // 
            // ucBarcode
            // 
            this.ucBarcode.CompletionTask = taskCompletionSource10;
            this.ucBarcode.ContextGuid = null;
            this.ucBarcode.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBarcode.Location = new System.Drawing.Point(9, 346);
            this.ucBarcode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucBarcode.Name = "ucBarcode";
            this.ucBarcode.PartName = "[انتقال بارکدهای ثانویه کالا]";
            this.ucBarcode.Result = null;
            this.ucBarcode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBarcode.Size = new System.Drawing.Size(487, 30);
            this.ucBarcode.TabIndex = 47;
            // 
            // ucSerial
            // 
            this.ucSerial.CompletionTask = taskCompletionSource11;
            this.ucSerial.ContextGuid = null;
            this.ucSerial.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSerial.Location = new System.Drawing.Point(9, 384);
            this.ucSerial.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucSerial.Name = "ucSerial";
            this.ucSerial.PartName = "[انتقال سریال های کالا]";
            this.ucSerial.Result = null;
            this.ucSerial.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSerial.Size = new System.Drawing.Size(487, 30);
            this.ucSerial.TabIndex = 52;
            // 
            // ucDiscountCoupon
            // 
            this.ucDiscountCoupon.CompletionTask = taskCompletionSource12;
            this.ucDiscountCoupon.ContextGuid = null;
            this.ucDiscountCoupon.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDiscountCoupon.Location = new System.Drawing.Point(9, 422);
            this.ucDiscountCoupon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucDiscountCoupon.Name = "ucDiscountCoupon";
            this.ucDiscountCoupon.PartName = "[انتقال کوپن های تخفیف]";
            this.ucDiscountCoupon.Result = null;
            this.ucDiscountCoupon.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDiscountCoupon.Size = new System.Drawing.Size(487, 30);
            this.ucDiscountCoupon.TabIndex = 36;
            // 
            // ucTolidFormula
            // 
            this.ucTolidFormula.CompletionTask = taskCompletionSource13;
            this.ucTolidFormula.ContextGuid = null;
            this.ucTolidFormula.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTolidFormula.Location = new System.Drawing.Point(9, 460);
            this.ucTolidFormula.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucTolidFormula.Name = "ucTolidFormula";
            this.ucTolidFormula.PartName = "[انتقال فرمول تولید]";
            this.ucTolidFormula.Result = null;
            this.ucTolidFormula.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTolidFormula.Size = new System.Drawing.Size(487, 30);
            this.ucTolidFormula.TabIndex = 28;
            // 
            // ucHesabType
            // 
            this.ucHesabType.CompletionTask = taskCompletionSource14;
            this.ucHesabType.ContextGuid = null;
            this.ucHesabType.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucHesabType.Location = new System.Drawing.Point(9, 498);
            this.ucHesabType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucHesabType.Name = "ucHesabType";
            this.ucHesabType.PartName = "[انتقال نوع حساب ها]";
            this.ucHesabType.Result = null;
            this.ucHesabType.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucHesabType.Size = new System.Drawing.Size(487, 30);
            this.ucHesabType.TabIndex = 21;
            // 
            // ucHesabGroup
            // 
            this.ucHesabGroup.CompletionTask = taskCompletionSource15;
            this.ucHesabGroup.ContextGuid = null;
            this.ucHesabGroup.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucHesabGroup.Location = new System.Drawing.Point(9, 536);
            this.ucHesabGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucHesabGroup.Name = "ucHesabGroup";
            this.ucHesabGroup.PartName = "[انتقال گروه حساب ها]";
            this.ucHesabGroup.Result = null;
            this.ucHesabGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucHesabGroup.Size = new System.Drawing.Size(487, 30);
            this.ucHesabGroup.TabIndex = 40;
            // 
            // ucKol
            // 
            this.ucKol.CompletionTask = taskCompletionSource16;
            this.ucKol.ContextGuid = null;
            this.ucKol.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucKol.Location = new System.Drawing.Point(9, 574);
            this.ucKol.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucKol.Name = "ucKol";
            this.ucKol.PartName = "[انتقال حساب های کل]";
            this.ucKol.Result = null;
            this.ucKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKol.Size = new System.Drawing.Size(487, 30);
            this.ucKol.TabIndex = 41;
            // 
            // ucMoein
            // 
            this.ucMoein.CompletionTask = taskCompletionSource17;
            this.ucMoein.ContextGuid = null;
            this.ucMoein.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucMoein.Location = new System.Drawing.Point(9, 612);
            this.ucMoein.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucMoein.Name = "ucMoein";
            this.ucMoein.PartName = "[انتقال حساب های معین]";
            this.ucMoein.Result = null;
            this.ucMoein.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMoein.Size = new System.Drawing.Size(487, 30);
            this.ucMoein.TabIndex = 42;
            // 
            // ucTafsil
            // 
            this.ucTafsil.CompletionTask = taskCompletionSource18;
            this.ucTafsil.ContextGuid = null;
            this.ucTafsil.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTafsil.Location = new System.Drawing.Point(9, 650);
            this.ucTafsil.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucTafsil.Name = "ucTafsil";
            this.ucTafsil.PartName = "[انتقال حساب های تفصیلی]";
            this.ucTafsil.Result = null;
            this.ucTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsil.Size = new System.Drawing.Size(487, 30);
            this.ucTafsil.TabIndex = 43;
            // 
            // ucTafsilGroup
            // 
            this.ucTafsilGroup.CompletionTask = taskCompletionSource19;
            this.ucTafsilGroup.ContextGuid = null;
            this.ucTafsilGroup.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTafsilGroup.Location = new System.Drawing.Point(9, 688);
            this.ucTafsilGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucTafsilGroup.Name = "ucTafsilGroup";
            this.ucTafsilGroup.PartName = "[انتقال گروه حساب های تفصیلی]";
            this.ucTafsilGroup.Result = null;
            this.ucTafsilGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsilGroup.Size = new System.Drawing.Size(487, 30);
            this.ucTafsilGroup.TabIndex = 44;
            // 
            // ucMoeinTafsilRelation
            // 
            this.ucMoeinTafsilRelation.CompletionTask = taskCompletionSource20;
            this.ucMoeinTafsilRelation.ContextGuid = null;
            this.ucMoeinTafsilRelation.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucMoeinTafsilRelation.Location = new System.Drawing.Point(9, 726);
            this.ucMoeinTafsilRelation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucMoeinTafsilRelation.Name = "ucMoeinTafsilRelation";
            this.ucMoeinTafsilRelation.PartName = "[انتقال رابطه حساب معین و گروه حساب تفصیلی]";
            this.ucMoeinTafsilRelation.Result = null;
            this.ucMoeinTafsilRelation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMoeinTafsilRelation.Size = new System.Drawing.Size(487, 30);
            this.ucMoeinTafsilRelation.TabIndex = 45;
            // 
            // ucCustomer
            // 
            this.ucCustomer.CompletionTask = taskCompletionSource21;
            this.ucCustomer.ContextGuid = null;
            this.ucCustomer.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomer.Location = new System.Drawing.Point(9, 764);
            this.ucCustomer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCustomer.Name = "ucCustomer";
            this.ucCustomer.PartName = "[انتقال اشخاص]";
            this.ucCustomer.Result = null;
            this.ucCustomer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomer.Size = new System.Drawing.Size(487, 30);
            this.ucCustomer.TabIndex = 38;
            // 
            // ucCustomerGroup
            // 
            this.ucCustomerGroup.CompletionTask = taskCompletionSource22;
            this.ucCustomerGroup.ContextGuid = null;
            this.ucCustomerGroup.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomerGroup.Location = new System.Drawing.Point(9, 802);
            this.ucCustomerGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCustomerGroup.Name = "ucCustomerGroup";
            this.ucCustomerGroup.PartName = "[انتقال گروه اشخاص]";
            this.ucCustomerGroup.Result = null;
            this.ucCustomerGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomerGroup.Size = new System.Drawing.Size(487, 30);
            this.ucCustomerGroup.TabIndex = 39;
            // 
            // ucCustomerTitle
            // 
            this.ucCustomerTitle.CompletionTask = taskCompletionSource23;
            this.ucCustomerTitle.ContextGuid = null;
            this.ucCustomerTitle.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomerTitle.Location = new System.Drawing.Point(9, 840);
            this.ucCustomerTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCustomerTitle.Name = "ucCustomerTitle";
            this.ucCustomerTitle.PartName = "[انتقال عناوین اشخاص]";
            this.ucCustomerTitle.Result = null;
            this.ucCustomerTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomerTitle.Size = new System.Drawing.Size(487, 30);
            this.ucCustomerTitle.TabIndex = 20;
            // 
            // ucCustomerCard
            // 
            this.ucCustomerCard.CompletionTask = taskCompletionSource24;
            this.ucCustomerCard.ContextGuid = null;
            this.ucCustomerCard.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomerCard.Location = new System.Drawing.Point(9, 878);
            this.ucCustomerCard.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCustomerCard.Name = "ucCustomerCard";
            this.ucCustomerCard.PartName = "[انتقال کارت اشخاص]";
            this.ucCustomerCard.Result = null;
            this.ucCustomerCard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomerCard.Size = new System.Drawing.Size(487, 30);
            this.ucCustomerCard.TabIndex = 46;
            // 
            // ucVisitorArea
            // 
            this.ucVisitorArea.CompletionTask = taskCompletionSource25;
            this.ucVisitorArea.ContextGuid = null;
            this.ucVisitorArea.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucVisitorArea.Location = new System.Drawing.Point(9, 916);
            this.ucVisitorArea.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucVisitorArea.Name = "ucVisitorArea";
            this.ucVisitorArea.PartName = "[انتقال مسیر اشخاص]";
            this.ucVisitorArea.Result = null;
            this.ucVisitorArea.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucVisitorArea.Size = new System.Drawing.Size(487, 30);
            this.ucVisitorArea.TabIndex = 22;
            // 
            // ucCustomerRole
            // 
            this.ucCustomerRole.CompletionTask = taskCompletionSource26;
            this.ucCustomerRole.ContextGuid = null;
            this.ucCustomerRole.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomerRole.Location = new System.Drawing.Point(9, 954);
            this.ucCustomerRole.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCustomerRole.Name = "ucCustomerRole";
            this.ucCustomerRole.PartName = "[انتقال نقش اشخاص]";
            this.ucCustomerRole.Result = null;
            this.ucCustomerRole.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomerRole.Size = new System.Drawing.Size(487, 30);
            this.ucCustomerRole.TabIndex = 25;
            // 
            // ucUser
            // 
            this.ucUser.CompletionTask = taskCompletionSource27;
            this.ucUser.ContextGuid = null;
            this.ucUser.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucUser.Location = new System.Drawing.Point(9, 992);
            this.ucUser.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucUser.Name = "ucUser";
            this.ucUser.PartName = "[انتقال گروه های کاربری]";
            this.ucUser.Result = null;
            this.ucUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucUser.Size = new System.Drawing.Size(487, 30);
            this.ucUser.TabIndex = 34;
            // 
            // ucCashier
            // 
            this.ucCashier.CompletionTask = taskCompletionSource28;
            this.ucCashier.ContextGuid = null;
            this.ucCashier.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCashier.Location = new System.Drawing.Point(9, 1030);
            this.ucCashier.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucCashier.Name = "ucCashier";
            this.ucCashier.PartName = "[انتقال کاربران]";
            this.ucCashier.Result = null;
            this.ucCashier.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCashier.Size = new System.Drawing.Size(487, 30);
            this.ucCashier.TabIndex = 35;
            // 
            // ucDecimal
            // 
            this.ucDecimal.CompletionTask = taskCompletionSource29;
            this.ucDecimal.ContextGuid = null;
            this.ucDecimal.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDecimal.Location = new System.Drawing.Point(9, 1068);
            this.ucDecimal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucDecimal.Name = "ucDecimal";
            this.ucDecimal.PartName = "[انتقال چند ارزی]";
            this.ucDecimal.Result = null;
            this.ucDecimal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDecimal.Size = new System.Drawing.Size(487, 30);
            this.ucDecimal.TabIndex = 12;
            // 
            // ucBankSuggest
            // 
            this.ucBankSuggest.CompletionTask = taskCompletionSource30;
            this.ucBankSuggest.ContextGuid = null;
            this.ucBankSuggest.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBankSuggest.Location = new System.Drawing.Point(9, 1106);
            this.ucBankSuggest.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucBankSuggest.Name = "ucBankSuggest";
            this.ucBankSuggest.PartName = "[انتقال بانک های پیشنهادی]";
            this.ucBankSuggest.Result = null;
            this.ucBankSuggest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBankSuggest.Size = new System.Drawing.Size(487, 30);
            this.ucBankSuggest.TabIndex = 53;
            // 
            // ucShortCutKey
            // 
            this.ucShortCutKey.CompletionTask = taskCompletionSource31;
            this.ucShortCutKey.ContextGuid = null;
            this.ucShortCutKey.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucShortCutKey.Location = new System.Drawing.Point(9, 1144);
            this.ucShortCutKey.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucShortCutKey.Name = "ucShortCutKey";
            this.ucShortCutKey.PartName = "[انتقال کلیدهای میانبر]";
            this.ucShortCutKey.Result = null;
            this.ucShortCutKey.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucShortCutKey.Size = new System.Drawing.Size(487, 30);
            this.ucShortCutKey.TabIndex = 13;
            // 
            // ucReadyDesc
            // 
            this.ucReadyDesc.CompletionTask = taskCompletionSource32;
            this.ucReadyDesc.ContextGuid = null;
            this.ucReadyDesc.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReadyDesc.Location = new System.Drawing.Point(9, 1182);
            this.ucReadyDesc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucReadyDesc.Name = "ucReadyDesc";
            this.ucReadyDesc.PartName = "[انتقال شرح های آماده]";
            this.ucReadyDesc.Result = null;
            this.ucReadyDesc.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReadyDesc.Size = new System.Drawing.Size(487, 30);
            this.ucReadyDesc.TabIndex = 14;
            // 
            // ucSetting
            // 
            this.ucSetting.CompletionTask = taskCompletionSource33;
            this.ucSetting.ContextGuid = null;
            this.ucSetting.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSetting.Location = new System.Drawing.Point(9, 1220);
            this.ucSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucSetting.Name = "ucSetting";
            this.ucSetting.PartName = "[انتقال تنظیمات]";
            this.ucSetting.Result = null;
            this.ucSetting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSetting.Size = new System.Drawing.Size(487, 30);
            this.ucSetting.TabIndex = 15;
            // 
            // ucReport
            // 
            this.ucReport.CompletionTask = taskCompletionSource34;
            this.ucReport.ContextGuid = null;
            this.ucReport.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReport.Location = new System.Drawing.Point(9, 1258);
            this.ucReport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucReport.Name = "ucReport";
            this.ucReport.PartName = "[انتقال گزارشات پویا]";
            this.ucReport.Result = null;
            this.ucReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReport.Size = new System.Drawing.Size(487, 30);
            this.ucReport.TabIndex = 17;
            // 
            // ucSanadStatusReport
            // 
            this.ucSanadStatusReport.CompletionTask = taskCompletionSource35;
            this.ucSanadStatusReport.ContextGuid = null;
            this.ucSanadStatusReport.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadStatusReport.Location = new System.Drawing.Point(9, 1296);
            this.ucSanadStatusReport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucSanadStatusReport.Name = "ucSanadStatusReport";
            this.ucSanadStatusReport.PartName = "[انتقال وضعیت اسناد]";
            this.ucSanadStatusReport.Result = null;
            this.ucSanadStatusReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadStatusReport.Size = new System.Drawing.Size(487, 30);
            this.ucSanadStatusReport.TabIndex = 18;
            // 
            // ucWage
            // 
            this.ucWage.CompletionTask = taskCompletionSource36;
            this.ucWage.ContextGuid = null;
            this.ucWage.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucWage.Location = new System.Drawing.Point(9, 1334);
            this.ucWage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucWage.Name = "ucWage";
            this.ucWage.PartName = "[انتقال کامزدهای بانکی]";
            this.ucWage.Result = null;
            this.ucWage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucWage.Size = new System.Drawing.Size(487, 30);
            this.ucWage.TabIndex = 23;
            // 
            // ucChequeM
            // 
            this.ucChequeM.CompletionTask = taskCompletionSource37;
            this.ucChequeM.ContextGuid = null;
            this.ucChequeM.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeM.Location = new System.Drawing.Point(9, 1410);
            this.ucChequeM.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeM.Name = "ucChequeM";
            this.ucChequeM.PartName = "[انتقال اسناد دریافتنی موجود]";
            this.ucChequeM.Result = null;
            this.ucChequeM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeM.Size = new System.Drawing.Size(487, 30);
            this.ucChequeM.TabIndex = 26;
            // 
            // ucChequeMVagozar
            // 
            this.ucChequeMVagozar.CompletionTask = taskCompletionSource38;
            this.ucChequeMVagozar.ContextGuid = null;
            this.ucChequeMVagozar.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeMVagozar.Location = new System.Drawing.Point(9, 1448);
            this.ucChequeMVagozar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeMVagozar.Name = "ucChequeMVagozar";
            this.ucChequeMVagozar.PartName = "[انتقال اسناد دریافتنی واگذار شده]";
            this.ucChequeMVagozar.Result = null;
            this.ucChequeMVagozar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeMVagozar.Size = new System.Drawing.Size(487, 30);
            this.ucChequeMVagozar.TabIndex = 49;
            // 
            // ucChequeMKharj
            // 
            this.ucChequeMKharj.CompletionTask = taskCompletionSource39;
            this.ucChequeMKharj.ContextGuid = null;
            this.ucChequeMKharj.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeMKharj.Location = new System.Drawing.Point(9, 1486);
            this.ucChequeMKharj.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeMKharj.Name = "ucChequeMKharj";
            this.ucChequeMKharj.PartName = "[انتقال اسناد دریافتنی خرج شده]";
            this.ucChequeMKharj.Result = null;
            this.ucChequeMKharj.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeMKharj.Size = new System.Drawing.Size(487, 30);
            this.ucChequeMKharj.TabIndex = 50;
            // 
            // ucChequeMEntezami
            // 
            this.ucChequeMEntezami.CompletionTask = taskCompletionSource40;
            this.ucChequeMEntezami.ContextGuid = null;
            this.ucChequeMEntezami.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeMEntezami.Location = new System.Drawing.Point(9, 1524);
            this.ucChequeMEntezami.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeMEntezami.Name = "ucChequeMEntezami";
            this.ucChequeMEntezami.PartName = "[انتقال اسناد دریافتنی انتظامی موجود]";
            this.ucChequeMEntezami.Result = null;
            this.ucChequeMEntezami.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeMEntezami.Size = new System.Drawing.Size(487, 30);
            this.ucChequeMEntezami.TabIndex = 51;
            // 
            // ucChequeSh
            // 
            this.ucChequeSh.CompletionTask = taskCompletionSource41;
            this.ucChequeSh.ContextGuid = null;
            this.ucChequeSh.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeSh.Location = new System.Drawing.Point(9, 1562);
            this.ucChequeSh.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeSh.Name = "ucChequeSh";
            this.ucChequeSh.PartName = "[انتقال اسناد پرداختنی پرداخت شده]";
            this.ucChequeSh.Result = null;
            this.ucChequeSh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeSh.Size = new System.Drawing.Size(487, 30);
            this.ucChequeSh.TabIndex = 27;
            // 
            // ucChequeShEntezami
            // 
            this.ucChequeShEntezami.CompletionTask = taskCompletionSource42;
            this.ucChequeShEntezami.ContextGuid = null;
            this.ucChequeShEntezami.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeShEntezami.Location = new System.Drawing.Point(9, 1600);
            this.ucChequeShEntezami.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeShEntezami.Name = "ucChequeShEntezami";
            this.ucChequeShEntezami.PartName = "[انتقال اسناد پرداختنی انتظامی]";
            this.ucChequeShEntezami.Result = null;
            this.ucChequeShEntezami.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeShEntezami.Size = new System.Drawing.Size(487, 30);
            this.ucChequeShEntezami.TabIndex = 48;
            // 
            // ucTafsilSelected
            // 
            this.ucTafsilSelected.CompletionTask = taskCompletionSource43;
            this.ucTafsilSelected.ContextGuid = null;
            this.ucTafsilSelected.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTafsilSelected.Location = new System.Drawing.Point(9, 1638);
            this.ucTafsilSelected.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucTafsilSelected.Name = "ucTafsilSelected";
            this.ucTafsilSelected.PartName = "[انتقال اشخاص انتخابی]";
            this.ucTafsilSelected.Result = null;
            this.ucTafsilSelected.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsilSelected.Size = new System.Drawing.Size(487, 30);
            this.ucTafsilSelected.TabIndex = 30;
            // 
            // ucChequeBook
            // 
            this.ucChequeBook.CompletionTask = taskCompletionSource44;
            this.ucChequeBook.ContextGuid = null;
            this.ucChequeBook.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeBook.Location = new System.Drawing.Point(9, 1676);
            this.ucChequeBook.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucChequeBook.Name = "ucChequeBook";
            this.ucChequeBook.PartName = "[انتقال دسته چک ها]";
            this.ucChequeBook.Result = null;
            this.ucChequeBook.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucChequeBook.Size = new System.Drawing.Size(487, 30);
            this.ucChequeBook.TabIndex = 31;
            // 
            // ucAghsatMGroup
            // 
            this.ucAghsatMGroup.CompletionTask = taskCompletionSource45;
            this.ucAghsatMGroup.ContextGuid = null;
            this.ucAghsatMGroup.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAghsatMGroup.Location = new System.Drawing.Point(9, 1714);
            this.ucAghsatMGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucAghsatMGroup.Name = "ucAghsatMGroup";
            this.ucAghsatMGroup.PartName = "[انتقال گروه اقساط دریافتنی]";
            this.ucAghsatMGroup.Result = null;
            this.ucAghsatMGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAghsatMGroup.Size = new System.Drawing.Size(487, 30);
            this.ucAghsatMGroup.TabIndex = 55;
            // 
            // ucAghsatM
            // 
            this.ucAghsatM.CompletionTask = taskCompletionSource46;
            this.ucAghsatM.ContextGuid = null;
            this.ucAghsatM.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAghsatM.Location = new System.Drawing.Point(9, 1752);
            this.ucAghsatM.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucAghsatM.Name = "ucAghsatM";
            this.ucAghsatM.PartName = "[انتقال اقساط دریافتنی]";
            this.ucAghsatM.Result = null;
            this.ucAghsatM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAghsatM.Size = new System.Drawing.Size(487, 30);
            this.ucAghsatM.TabIndex = 32;
            // 
            // ucAghsatSh
            // 
            this.ucAghsatSh.CompletionTask = taskCompletionSource47;
            this.ucAghsatSh.ContextGuid = null;
            this.ucAghsatSh.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAghsatSh.Location = new System.Drawing.Point(9, 1790);
            this.ucAghsatSh.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucAghsatSh.Name = "ucAghsatSh";
            this.ucAghsatSh.PartName = "[انتقال اقساط پرداختنی]";
            this.ucAghsatSh.Result = null;
            this.ucAghsatSh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAghsatSh.Size = new System.Drawing.Size(487, 30);
            this.ucAghsatSh.TabIndex = 33;
            // 
            // ucIntroductionMethod
            // 
            this.ucIntroductionMethod.CompletionTask = taskCompletionSource48;
            this.ucIntroductionMethod.ContextGuid = null;
            this.ucIntroductionMethod.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucIntroductionMethod.Location = new System.Drawing.Point(9, 1372);
            this.ucIntroductionMethod.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucIntroductionMethod.Name = "ucIntroductionMethod";
            this.ucIntroductionMethod.PartName = "[انتقال نحوه آشنایی]";
            this.ucIntroductionMethod.Result = null;
            this.ucIntroductionMethod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucIntroductionMethod.Size = new System.Drawing.Size(487, 30);
            this.ucIntroductionMethod.TabIndex = 57;
            // 
            // UcTransferMaliYear
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "UcTransferMaliYear";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(516, 343);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private UcTransferEntity ucProductGroup;
        private UcTransferEntity ucProductVahed;
        private UcTransferEntity ucDecimal;
        private UcTransferEntity ucShortCutKey;
        private UcTransferEntity ucReadyDesc;
        private UcTransferEntity ucSetting;
        private UcTransferEntity ucDepot;
        private UcTransferEntity ucReport;
        private UcTransferEntity ucSanadStatusReport;
        private UcTransferEntity ucProductAttribute;
        private UcTransferEntity ucCustomerTitle;
        private UcTransferEntity ucHesabType;
        private UcTransferEntity ucVisitorArea;
        private UcTransferEntity ucWage;
        private UcTransferEntity ucFileInfo;
        private UcTransferEntity ucCustomerRole;
        private UcTransferEntity ucChequeM;
        private UcTransferEntity ucChequeSh;
        private UcTransferEntity ucTolidFormula;
        private UcTransferEntity ucProductSelected;
        private UcTransferEntity ucTafsilSelected;
        private UcTransferEntity ucChequeBook;
        private UcTransferEntity ucAghsatM;
        private UcTransferEntity ucAghsatSh;
        private UcTransferEntity ucUser;
        private UcTransferEntity ucCashier;
        private UcTransferEntity ucDiscountCoupon;
        private UcTransferEntity ucProduct;
        private UcTransferEntity ucCustomer;
        private UcTransferEntity ucCustomerGroup;
        private UcTransferEntity ucHesabGroup;
        private UcTransferEntity ucKol;
        private UcTransferEntity ucMoein;
        private UcTransferEntity ucTafsil;
        private UcTransferEntity ucTafsilGroup;
        private UcTransferEntity ucMoeinTafsilRelation;
        private UcTransferEntity ucCustomerCard;
        private UcTransferEntity ucBarcode;
        private UcTransferEntity ucChequeShEntezami;
        private UcTransferEntity ucChequeMVagozar;
        private UcTransferEntity ucChequeMKharj;
        private UcTransferEntity ucChequeMEntezami;
        private UcTransferEntity ucSerial;
        private UcTransferEntity ucBankSuggest;
        private UcTransferEntity ucTaxClass;
        private UcTransferEntity ucAghsatMGroup;
        private UcTransferEntity ucProductPriceLevel;
        private UcTransferEntity ucIntroductionMethod;
    }
}
