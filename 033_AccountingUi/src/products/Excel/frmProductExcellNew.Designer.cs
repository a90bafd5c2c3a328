using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Products.Excel
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmProductExcellNew : FormCustom.AccountingBaseForm
    {

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var DataGridViewCellStyle1 = new DataGridViewCellStyle();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProductExcellNew));
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            BTNSelectFile = new FormCustom.UC.UcButtons();
            txtFileAddress = new TextBox();
            Lbl_Won = new Label();
            DGrid = new DataGridView();
            fPanelContent = new FlowLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            ucCode = new FormCustom.Excel.UcExcellValue();
            ucName = new FormCustom.Excel.UcExcellValue();
            ucGroup = new FormCustom.Excel.UcExcellValue();
            ucUnit = new FormCustom.Excel.UcExcellValue();
            ucDescription = new FormCustom.Excel.UcExcellValue();
            ucImage = new FormCustom.Excel.UcExcellValue();
            ucKardexPrice = new FormCustom.Excel.UcExcellValue();
            ucAmount = new FormCustom.Excel.UcExcellValue();
            ucLenght = new FormCustom.Excel.UcExcellValue();
            ucWidth = new FormCustom.Excel.UcExcellValue();
            ucHeight = new FormCustom.Excel.UcExcellValue();
            ucWheight = new FormCustom.Excel.UcExcellValue();
            ucUnit2Name = new FormCustom.Excel.UcExcellValue();
            ucUnit2Quantity = new FormCustom.Excel.UcExcellValue();
            ucUnit2Guid = new FormCustom.Excel.UcExcellValue();
            ucUnit3Name = new FormCustom.Excel.UcExcellValue();
            ucUnit3Quantity = new FormCustom.Excel.UcExcellValue();
            ucUnit3Guid = new FormCustom.Excel.UcExcellValue();
            ucUnit4Name = new FormCustom.Excel.UcExcellValue();
            ucUnit4Quantity = new FormCustom.Excel.UcExcellValue();
            ucUnit4Guid = new FormCustom.Excel.UcExcellValue();
            ucTechnical1 = new FormCustom.Excel.UcExcellValue();
            ucTechnical2 = new FormCustom.Excel.UcExcellValue();
            ucTechnical3 = new FormCustom.Excel.UcExcellValue();
            ucTechnical4 = new FormCustom.Excel.UcExcellValue();
            ucTechnical5 = new FormCustom.Excel.UcExcellValue();
            ucTechnical6 = new FormCustom.Excel.UcExcellValue();
            ucTechnical7 = new FormCustom.Excel.UcExcellValue();
            ucTechnical8 = new FormCustom.Excel.UcExcellValue();
            ucBuy1 = new FormCustom.Excel.UcExcellValue();
            ucBuy2 = new FormCustom.Excel.UcExcellValue();
            ucBuy3 = new FormCustom.Excel.UcExcellValue();
            ucSell1 = new FormCustom.Excel.UcExcellValue();
            ucSell2 = new FormCustom.Excel.UcExcellValue();
            ucSell3 = new FormCustom.Excel.UcExcellValue();
            ucSell4 = new FormCustom.Excel.UcExcellValue();
            ucSell5 = new FormCustom.Excel.UcExcellValue();
            ucSell6 = new FormCustom.Excel.UcExcellValue();
            ucSell7 = new FormCustom.Excel.UcExcellValue();
            ucSell8 = new FormCustom.Excel.UcExcellValue();
            ucScale1 = new FormCustom.Excel.UcExcellValue();
            ucScale2 = new FormCustom.Excel.UcExcellValue();
            ucScal3 = new FormCustom.Excel.UcExcellValue();
            ucScale4 = new FormCustom.Excel.UcExcellValue();
            ucOrderPoint = new FormCustom.Excel.UcExcellValue();
            ucVisitorPercent = new FormCustom.Excel.UcExcellValue();
            ucSku = new FormCustom.Excel.UcExcellValue();
            ucSlug = new FormCustom.Excel.UcExcellValue();
            ucPic2 = new FormCustom.Excel.UcExcellValue();
            ucPic3 = new FormCustom.Excel.UcExcellValue();
            ucTaxName = new FormCustom.Excel.UcExcellValue();
            ucTaxCode = new FormCustom.Excel.UcExcellValue();
            ucTaxPercent = new FormCustom.Excel.UcExcellValue();
            ucAvarezPercent = new FormCustom.Excel.UcExcellValue();
            ucLastBuy = new FormCustom.Excel.UcExcellValue();
            ucBarcode1 = new FormCustom.Excel.UcExcellValue();
            ucBarcode2 = new FormCustom.Excel.UcExcellValue();
            ucBarcode3 = new FormCustom.Excel.UcExcellValue();
            ucBarcode4 = new FormCustom.Excel.UcExcellValue();
            ucBarcode5 = new FormCustom.Excel.UcExcellValue();
            ucMappedId = new FormCustom.Excel.UcExcellValue();
            ucGuid = new FormCustom.Excel.UcExcellValue();
            ucParentMappId = new FormCustom.Excel.UcExcellValue();
            CMBNoCode = new ComboBox();
            CMBDuplicateName = new ComboBox();
            cmbGroup = new ComboBox();
            ProductsGroupBindingSource = new BindingSource(components);
            CMBDuplicateCode = new ComboBox();
            btnSelectGroup = new FormCustom.UC.UcButtons();
            btnOk = new FormCustom.UC.UcButtons();
            LabelX3622 = new Label();
            chbGroup = new CheckBox();
            LabelX3522 = new Label();
            LabelX3422 = new Label();
            PNLGroup = new FormCustom.UC.UcGroupBox();
            label1 = new Label();
            cmbProductKind = new ComboBox();
            ProductKindBindingSource = new BindingSource(components);
            label2 = new Label();
            cmbMappingKey = new ComboBox();
            ProductMappingKeyBindingSource = new BindingSource(components);
            ucGroupBox2_Panel1 = new FormCustom.UC.UcGroupBox();
            ucAttributeName1 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue1 = new FormCustom.Excel.UcExcellValue();
            ucAttributeName2 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue2 = new FormCustom.Excel.UcExcellValue();
            ucAttributeName3 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue3 = new FormCustom.Excel.UcExcellValue();
            ucAttributeName4 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue4 = new FormCustom.Excel.UcExcellValue();
            ucAttributeName5 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue5 = new FormCustom.Excel.UcExcellValue();
            ucAttributeName6 = new FormCustom.Excel.UcExcellValue();
            ucAttributeValue6 = new FormCustom.Excel.UcExcellValue();
            ((ISupportInitialize)DGrid).BeginInit();
            fPanelContent.SuspendLayout();
            ((ISupportInitialize)ProductsGroupBindingSource).BeginInit();
            ((ISupportInitialize)ProductKindBindingSource).BeginInit();
            ((ISupportInitialize)ProductMappingKeyBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            ucGroupBox1.Dock = DockStyle.Fill;
            ucGroupBox1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucGroupBox1.HeadHeight = 40;
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new Point(0, 0);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new Size(787, 677);
            ucGroupBox1.TabIndex = 1;
            ucGroupBox1.Title = "        عنوان";
            // 
            // BTNSelectFile
            // 
            BTNSelectFile.BackColor = System.Drawing.Color.Transparent;
            BTNSelectFile.CornerType = FormCustom.UC.EnButtonCornerType.Angular;
            BTNSelectFile.DisplayText = "...";
            BTNSelectFile.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            BTNSelectFile.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            BTNSelectFile.IsShowMoreDetails = true;
            var withBlock = BTNSelectFile;
            withBlock.Location = new Point(11, 7);
            withBlock.Margin = new Padding(4, 5, 4, 5);
            withBlock.Name = "BTNSelectFile";
            withBlock.RightToLeft = RightToLeft.Yes;
            withBlock.Size = new Size(34, 27);
            withBlock.TabIndex = 77;
            BTNSelectFile.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            BTNSelectFile.Type = FormCustom.UC.EnButtonType.LightOrange;
            BTNSelectFile.OnClick += BTNSelectFile_OnClick;
            // 
            // txtFileAddress
            // 
            txtFileAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFileAddress.Enabled = false;
            txtFileAddress.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            txtFileAddress.Location = new Point(48, 7);
            txtFileAddress.Name = "txtFileAddress";
            txtFileAddress.ReadOnly = true;
            txtFileAddress.Size = new Size(610, 27);
            txtFileAddress.TabIndex = 76;
            txtFileAddress.TextAlign = HorizontalAlignment.Right;
            // 
            // Lbl_Won
            // 
            Lbl_Won.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Lbl_Won.AutoSize = true;
            Lbl_Won.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            Lbl_Won.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Lbl_Won.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            Lbl_Won.Location = new Point(664, 9);
            Lbl_Won.Name = "Lbl_Won";
            Lbl_Won.Size = new Size(112, 20);
            Lbl_Won.TabIndex = 78;
            Lbl_Won.Text = "[آدرس فایل اکسل]:";
            Lbl_Won.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.BackgroundColor = System.Drawing.Color.FromArgb(252, 252, 255);
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            DataGridViewCellStyle1.BackColor = SystemColors.Window;
            DataGridViewCellStyle1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            DataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            DataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            DataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            DataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = DataGridViewCellStyle1;
            DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(11, 37);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.ShowCellErrors = false;
            DGrid.ShowRowErrors = false;
            DGrid.Size = new Size(764, 154);
            DGrid.TabIndex = 79;
            // 
            // fPanelContent
            // 
            fPanelContent.AutoScroll = true;
            fPanelContent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            fPanelContent.Controls.Add(flowLayoutPanel1);
            fPanelContent.Controls.Add(ucCode);
            fPanelContent.Controls.Add(ucName);
            fPanelContent.Controls.Add(ucGroup);
            fPanelContent.Controls.Add(ucUnit);
            fPanelContent.Controls.Add(ucDescription);
            fPanelContent.Controls.Add(ucImage);
            fPanelContent.Controls.Add(ucKardexPrice);
            fPanelContent.Controls.Add(ucAmount);
            fPanelContent.Controls.Add(ucLenght);
            fPanelContent.Controls.Add(ucWidth);
            fPanelContent.Controls.Add(ucHeight);
            fPanelContent.Controls.Add(ucWheight);
            fPanelContent.Controls.Add(ucUnit2Name);
            fPanelContent.Controls.Add(ucUnit2Quantity);
            fPanelContent.Controls.Add(ucUnit2Guid);
            fPanelContent.Controls.Add(ucUnit3Name);
            fPanelContent.Controls.Add(ucUnit3Quantity);
            fPanelContent.Controls.Add(ucUnit3Guid);
            fPanelContent.Controls.Add(ucUnit4Name);
            fPanelContent.Controls.Add(ucUnit4Quantity);
            fPanelContent.Controls.Add(ucUnit4Guid);
            fPanelContent.Controls.Add(ucTechnical1);
            fPanelContent.Controls.Add(ucTechnical2);
            fPanelContent.Controls.Add(ucTechnical3);
            fPanelContent.Controls.Add(ucTechnical4);
            fPanelContent.Controls.Add(ucTechnical5);
            fPanelContent.Controls.Add(ucTechnical6);
            fPanelContent.Controls.Add(ucTechnical7);
            fPanelContent.Controls.Add(ucTechnical8);
            fPanelContent.Controls.Add(ucBuy1);
            fPanelContent.Controls.Add(ucBuy2);
            fPanelContent.Controls.Add(ucBuy3);
            fPanelContent.Controls.Add(ucSell1);
            fPanelContent.Controls.Add(ucSell2);
            fPanelContent.Controls.Add(ucSell3);
            fPanelContent.Controls.Add(ucSell4);
            fPanelContent.Controls.Add(ucSell5);
            fPanelContent.Controls.Add(ucSell6);
            fPanelContent.Controls.Add(ucSell7);
            fPanelContent.Controls.Add(ucSell8);
            fPanelContent.Controls.Add(ucScale1);
            fPanelContent.Controls.Add(ucScale2);
            fPanelContent.Controls.Add(ucScal3);
            fPanelContent.Controls.Add(ucScale4);
            fPanelContent.Controls.Add(ucOrderPoint);
            fPanelContent.Controls.Add(ucVisitorPercent);
            fPanelContent.Controls.Add(ucSku);
            fPanelContent.Controls.Add(ucSlug);
            fPanelContent.Controls.Add(ucPic2);
            fPanelContent.Controls.Add(ucPic3);
            fPanelContent.Controls.Add(ucTaxName);
            fPanelContent.Controls.Add(ucTaxCode);
            fPanelContent.Controls.Add(ucTaxPercent);
            fPanelContent.Controls.Add(ucAvarezPercent);
            fPanelContent.Controls.Add(ucLastBuy);
            fPanelContent.Controls.Add(ucBarcode1);
            fPanelContent.Controls.Add(ucBarcode2);
            fPanelContent.Controls.Add(ucBarcode3);
            fPanelContent.Controls.Add(ucBarcode4);
            fPanelContent.Controls.Add(ucBarcode5);
            fPanelContent.Controls.Add(ucMappedId);
            fPanelContent.Controls.Add(ucGuid);
            fPanelContent.Controls.Add(ucParentMappId);
            fPanelContent.Controls.Add(ucAttributeName1);
            fPanelContent.Controls.Add(ucAttributeValue1);
            fPanelContent.Controls.Add(ucAttributeName2);
            fPanelContent.Controls.Add(ucAttributeValue2);
            fPanelContent.Controls.Add(ucAttributeName3);
            fPanelContent.Controls.Add(ucAttributeValue3);
            fPanelContent.Controls.Add(ucAttributeName4);
            fPanelContent.Controls.Add(ucAttributeValue4);
            fPanelContent.Controls.Add(ucAttributeName5);
            fPanelContent.Controls.Add(ucAttributeValue5);
            fPanelContent.Controls.Add(ucAttributeName6);
            fPanelContent.Controls.Add(ucAttributeValue6);
            fPanelContent.Location = new Point(16, 206);
            fPanelContent.Name = "fPanelContent";
            fPanelContent.Size = new Size(757, 286);
            fPanelContent.TabIndex = 230;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Location = new Point(737, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(0, 0);
            flowLayoutPanel1.TabIndex = 231;
            flowLayoutPanel1.WrapContents = false;
            // 
            // ucCode
            // 
            ucCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucCode.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucCode.Location = new Point(593, 5);
            ucCode.Margin = new Padding(4, 5, 4, 5);
            ucCode.Name = "ucCode";
            ucCode.RightToLeft = RightToLeft.Yes;
            ucCode.Size = new Size(137, 29);
            ucCode.TabIndex = 232;
            ucCode.Title = "[کد کالا]";
            ucCode.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucCode.Value = 0;
            ucCode.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucName
            // 
            ucName.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucName.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucName.Location = new Point(448, 5);
            ucName.Margin = new Padding(4, 5, 4, 5);
            ucName.Name = "ucName";
            ucName.RightToLeft = RightToLeft.Yes;
            ucName.Size = new Size(137, 29);
            ucName.TabIndex = 232;
            ucName.Title = "[نام کالا]";
            ucName.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucName.Value = 0;
            ucName.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucGroup
            // 
            ucGroup.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucGroup.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucGroup.Location = new Point(303, 5);
            ucGroup.Margin = new Padding(4, 5, 4, 5);
            ucGroup.Name = "ucGroup";
            ucGroup.RightToLeft = RightToLeft.Yes;
            ucGroup.Size = new Size(137, 29);
            ucGroup.TabIndex = 232;
            ucGroup.Title = "[گروه کالا]";
            ucGroup.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucGroup.Value = 0;
            ucGroup.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit
            // 
            ucUnit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit.Location = new Point(158, 5);
            ucUnit.Margin = new Padding(4, 5, 4, 5);
            ucUnit.Name = "ucUnit";
            ucUnit.RightToLeft = RightToLeft.Yes;
            ucUnit.Size = new Size(137, 29);
            ucUnit.TabIndex = 232;
            ucUnit.Title = "[واحد کالا]";
            ucUnit.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit.Value = 0;
            ucUnit.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucDescription
            // 
            ucDescription.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucDescription.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucDescription.Location = new Point(13, 5);
            ucDescription.Margin = new Padding(4, 5, 4, 5);
            ucDescription.Name = "ucDescription";
            ucDescription.RightToLeft = RightToLeft.Yes;
            ucDescription.Size = new Size(137, 29);
            ucDescription.TabIndex = 232;
            ucDescription.Title = "[شرح]";
            ucDescription.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucDescription.Value = 0;
            ucDescription.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucImage
            // 
            ucImage.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucImage.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucImage.Location = new Point(593, 44);
            ucImage.Margin = new Padding(4, 5, 4, 5);
            ucImage.Name = "ucImage";
            ucImage.RightToLeft = RightToLeft.Yes;
            ucImage.Size = new Size(143, 29);
            ucImage.TabIndex = 232;
            ucImage.Title = "[آدرس تصویر]";
            ucImage.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucImage.Value = 0;
            ucImage.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucKardexPrice
            // 
            ucKardexPrice.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucKardexPrice.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucKardexPrice.Location = new Point(448, 44);
            ucKardexPrice.Margin = new Padding(4, 5, 4, 5);
            ucKardexPrice.Name = "ucKardexPrice";
            ucKardexPrice.RightToLeft = RightToLeft.Yes;
            ucKardexPrice.Size = new Size(137, 29);
            ucKardexPrice.TabIndex = 232;
            ucKardexPrice.Title = "[بهای واحد]";
            ucKardexPrice.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucKardexPrice.Value = 0;
            ucKardexPrice.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAmount
            // 
            ucAmount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAmount.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAmount.Location = new Point(303, 44);
            ucAmount.Margin = new Padding(4, 5, 4, 5);
            ucAmount.Name = "ucAmount";
            ucAmount.RightToLeft = RightToLeft.Yes;
            ucAmount.Size = new Size(137, 29);
            ucAmount.TabIndex = 232;
            ucAmount.Title = "[موجودی]";
            ucAmount.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAmount.Value = 0;
            ucAmount.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucLenght
            // 
            ucLenght.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucLenght.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucLenght.Location = new Point(158, 44);
            ucLenght.Margin = new Padding(4, 5, 4, 5);
            ucLenght.Name = "ucLenght";
            ucLenght.RightToLeft = RightToLeft.Yes;
            ucLenght.Size = new Size(137, 29);
            ucLenght.TabIndex = 232;
            ucLenght.Title = "[طول]";
            ucLenght.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucLenght.Value = 0;
            ucLenght.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucWidth
            // 
            ucWidth.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucWidth.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucWidth.Location = new Point(13, 44);
            ucWidth.Margin = new Padding(4, 5, 4, 5);
            ucWidth.Name = "ucWidth";
            ucWidth.RightToLeft = RightToLeft.Yes;
            ucWidth.Size = new Size(137, 29);
            ucWidth.TabIndex = 232;
            ucWidth.Title = "[عرض]";
            ucWidth.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucWidth.Value = 0;
            ucWidth.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucHeight
            // 
            ucHeight.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucHeight.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucHeight.Location = new Point(593, 83);
            ucHeight.Margin = new Padding(4, 5, 4, 5);
            ucHeight.Name = "ucHeight";
            ucHeight.RightToLeft = RightToLeft.Yes;
            ucHeight.Size = new Size(143, 29);
            ucHeight.TabIndex = 232;
            ucHeight.Title = "[ارتفاع]";
            ucHeight.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucHeight.Value = 0;
            ucHeight.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucWheight
            // 
            ucWheight.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucWheight.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucWheight.Location = new Point(448, 83);
            ucWheight.Margin = new Padding(4, 5, 4, 5);
            ucWheight.Name = "ucWheight";
            ucWheight.RightToLeft = RightToLeft.Yes;
            ucWheight.Size = new Size(137, 29);
            ucWheight.TabIndex = 232;
            ucWheight.Title = "[وزن]";
            ucWheight.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucWheight.Value = 0;
            ucWheight.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit2Name
            // 
            ucUnit2Name.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit2Name.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit2Name.Location = new Point(303, 83);
            ucUnit2Name.Margin = new Padding(4, 5, 4, 5);
            ucUnit2Name.Name = "ucUnit2Name";
            ucUnit2Name.RightToLeft = RightToLeft.Yes;
            ucUnit2Name.Size = new Size(137, 29);
            ucUnit2Name.TabIndex = 232;
            ucUnit2Name.Title = "[نام واحد ]2";
            ucUnit2Name.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit2Name.Value = 0;
            ucUnit2Name.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit2Quantity
            // 
            ucUnit2Quantity.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit2Quantity.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit2Quantity.Location = new Point(158, 83);
            ucUnit2Quantity.Margin = new Padding(4, 5, 4, 5);
            ucUnit2Quantity.Name = "ucUnit2Quantity";
            ucUnit2Quantity.RightToLeft = RightToLeft.Yes;
            ucUnit2Quantity.Size = new Size(137, 29);
            ucUnit2Quantity.TabIndex = 232;
            ucUnit2Quantity.Title = "[مقدار واحد ]2";
            ucUnit2Quantity.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit2Quantity.Value = 0;
            ucUnit2Quantity.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit2Guid
            // 
            ucUnit2Guid.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit2Guid.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit2Guid.Location = new Point(13, 83);
            ucUnit2Guid.Margin = new Padding(4, 5, 4, 5);
            ucUnit2Guid.Name = "ucUnit2Guid";
            ucUnit2Guid.RightToLeft = RightToLeft.Yes;
            ucUnit2Guid.Size = new Size(137, 29);
            ucUnit2Guid.TabIndex = 232;
            ucUnit2Guid.Title = "[شناسه واحد ]2";
            ucUnit2Guid.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit2Guid.Value = 0;
            ucUnit2Guid.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit3Name
            // 
            ucUnit3Name.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit3Name.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit3Name.Location = new Point(593, 122);
            ucUnit3Name.Margin = new Padding(4, 5, 4, 5);
            ucUnit3Name.Name = "ucUnit3Name";
            ucUnit3Name.RightToLeft = RightToLeft.Yes;
            ucUnit3Name.Size = new Size(143, 29);
            ucUnit3Name.TabIndex = 232;
            ucUnit3Name.Title = "[نام واحد ]3";
            ucUnit3Name.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit3Name.Value = 0;
            ucUnit3Name.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit3Quantity
            // 
            ucUnit3Quantity.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit3Quantity.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit3Quantity.Location = new Point(448, 122);
            ucUnit3Quantity.Margin = new Padding(4, 5, 4, 5);
            ucUnit3Quantity.Name = "ucUnit3Quantity";
            ucUnit3Quantity.RightToLeft = RightToLeft.Yes;
            ucUnit3Quantity.Size = new Size(137, 29);
            ucUnit3Quantity.TabIndex = 232;
            ucUnit3Quantity.Title = "[مقدار واحد ]3";
            ucUnit3Quantity.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit3Quantity.Value = 0;
            ucUnit3Quantity.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit3Guid
            // 
            ucUnit3Guid.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit3Guid.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit3Guid.Location = new Point(303, 122);
            ucUnit3Guid.Margin = new Padding(4, 5, 4, 5);
            ucUnit3Guid.Name = "ucUnit3Guid";
            ucUnit3Guid.RightToLeft = RightToLeft.Yes;
            ucUnit3Guid.Size = new Size(137, 29);
            ucUnit3Guid.TabIndex = 232;
            ucUnit3Guid.Title = "[شناسه واحد ]3";
            ucUnit3Guid.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit3Guid.Value = 0;
            ucUnit3Guid.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit4Name
            // 
            ucUnit4Name.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit4Name.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit4Name.Location = new Point(158, 122);
            ucUnit4Name.Margin = new Padding(4, 5, 4, 5);
            ucUnit4Name.Name = "ucUnit4Name";
            ucUnit4Name.RightToLeft = RightToLeft.Yes;
            ucUnit4Name.Size = new Size(137, 29);
            ucUnit4Name.TabIndex = 232;
            ucUnit4Name.Title = "[نام واحد ]4";
            ucUnit4Name.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit4Name.Value = 0;
            ucUnit4Name.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit4Quantity
            // 
            ucUnit4Quantity.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit4Quantity.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit4Quantity.Location = new Point(13, 122);
            ucUnit4Quantity.Margin = new Padding(4, 5, 4, 5);
            ucUnit4Quantity.Name = "ucUnit4Quantity";
            ucUnit4Quantity.RightToLeft = RightToLeft.Yes;
            ucUnit4Quantity.Size = new Size(137, 29);
            ucUnit4Quantity.TabIndex = 232;
            ucUnit4Quantity.Title = "[مقدار واحد ]4";
            ucUnit4Quantity.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit4Quantity.Value = 0;
            ucUnit4Quantity.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucUnit4Guid
            // 
            ucUnit4Guid.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucUnit4Guid.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucUnit4Guid.Location = new Point(593, 161);
            ucUnit4Guid.Margin = new Padding(4, 5, 4, 5);
            ucUnit4Guid.Name = "ucUnit4Guid";
            ucUnit4Guid.RightToLeft = RightToLeft.Yes;
            ucUnit4Guid.Size = new Size(143, 29);
            ucUnit4Guid.TabIndex = 232;
            ucUnit4Guid.Title = "[شناسه واحد ]4";
            ucUnit4Guid.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucUnit4Guid.Value = 0;
            ucUnit4Guid.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical1
            // 
            ucTechnical1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical1.Location = new Point(448, 161);
            ucTechnical1.Margin = new Padding(4, 5, 4, 5);
            ucTechnical1.Name = "ucTechnical1";
            ucTechnical1.RightToLeft = RightToLeft.Yes;
            ucTechnical1.Size = new Size(137, 29);
            ucTechnical1.TabIndex = 232;
            ucTechnical1.Title = "[مشخصه فنی ]1";
            ucTechnical1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical1.Value = 0;
            ucTechnical1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical2
            // 
            ucTechnical2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical2.Location = new Point(303, 161);
            ucTechnical2.Margin = new Padding(4, 5, 4, 5);
            ucTechnical2.Name = "ucTechnical2";
            ucTechnical2.RightToLeft = RightToLeft.Yes;
            ucTechnical2.Size = new Size(137, 29);
            ucTechnical2.TabIndex = 232;
            ucTechnical2.Title = "[مشخصه فنی ]2";
            ucTechnical2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical2.Value = 0;
            ucTechnical2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical3
            // 
            ucTechnical3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical3.Location = new Point(158, 161);
            ucTechnical3.Margin = new Padding(4, 5, 4, 5);
            ucTechnical3.Name = "ucTechnical3";
            ucTechnical3.RightToLeft = RightToLeft.Yes;
            ucTechnical3.Size = new Size(137, 29);
            ucTechnical3.TabIndex = 232;
            ucTechnical3.Title = "[مشخصه فنی ]3";
            ucTechnical3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical3.Value = 0;
            ucTechnical3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical4
            // 
            ucTechnical4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical4.Location = new Point(13, 161);
            ucTechnical4.Margin = new Padding(4, 5, 4, 5);
            ucTechnical4.Name = "ucTechnical4";
            ucTechnical4.RightToLeft = RightToLeft.Yes;
            ucTechnical4.Size = new Size(137, 29);
            ucTechnical4.TabIndex = 232;
            ucTechnical4.Title = "[مشخصه فنی ]4";
            ucTechnical4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical4.Value = 0;
            ucTechnical4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical5
            // 
            ucTechnical5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical5.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical5.Location = new Point(593, 200);
            ucTechnical5.Margin = new Padding(4, 5, 4, 5);
            ucTechnical5.Name = "ucTechnical5";
            ucTechnical5.RightToLeft = RightToLeft.Yes;
            ucTechnical5.Size = new Size(143, 29);
            ucTechnical5.TabIndex = 232;
            ucTechnical5.Title = "[مشخصه فنی ]5";
            ucTechnical5.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical5.Value = 0;
            ucTechnical5.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical6
            // 
            ucTechnical6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical6.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical6.Location = new Point(448, 200);
            ucTechnical6.Margin = new Padding(4, 5, 4, 5);
            ucTechnical6.Name = "ucTechnical6";
            ucTechnical6.RightToLeft = RightToLeft.Yes;
            ucTechnical6.Size = new Size(137, 29);
            ucTechnical6.TabIndex = 232;
            ucTechnical6.Title = "[مشخصه فنی ]6";
            ucTechnical6.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical6.Value = 0;
            ucTechnical6.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical7
            // 
            ucTechnical7.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical7.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical7.Location = new Point(303, 200);
            ucTechnical7.Margin = new Padding(4, 5, 4, 5);
            ucTechnical7.Name = "ucTechnical7";
            ucTechnical7.RightToLeft = RightToLeft.Yes;
            ucTechnical7.Size = new Size(137, 29);
            ucTechnical7.TabIndex = 232;
            ucTechnical7.Title = "[مشخصه فنی ]7";
            ucTechnical7.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical7.Value = 0;
            ucTechnical7.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTechnical8
            // 
            ucTechnical8.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTechnical8.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTechnical8.Location = new Point(158, 200);
            ucTechnical8.Margin = new Padding(4, 5, 4, 5);
            ucTechnical8.Name = "ucTechnical8";
            ucTechnical8.RightToLeft = RightToLeft.Yes;
            ucTechnical8.Size = new Size(137, 29);
            ucTechnical8.TabIndex = 232;
            ucTechnical8.Title = "[مشخصه فنی ]8";
            ucTechnical8.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTechnical8.Value = 0;
            ucTechnical8.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBuy1
            // 
            ucBuy1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBuy1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBuy1.Location = new Point(13, 200);
            ucBuy1.Margin = new Padding(4, 5, 4, 5);
            ucBuy1.Name = "ucBuy1";
            ucBuy1.RightToLeft = RightToLeft.Yes;
            ucBuy1.Size = new Size(137, 29);
            ucBuy1.TabIndex = 232;
            ucBuy1.Title = "[فی خرید ]1";
            ucBuy1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBuy1.Value = 0;
            ucBuy1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBuy2
            // 
            ucBuy2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBuy2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBuy2.Location = new Point(593, 239);
            ucBuy2.Margin = new Padding(4, 5, 4, 5);
            ucBuy2.Name = "ucBuy2";
            ucBuy2.RightToLeft = RightToLeft.Yes;
            ucBuy2.Size = new Size(143, 29);
            ucBuy2.TabIndex = 232;
            ucBuy2.Title = "[فی خرید ]2";
            ucBuy2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBuy2.Value = 0;
            ucBuy2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBuy3
            // 
            ucBuy3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBuy3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBuy3.Location = new Point(448, 239);
            ucBuy3.Margin = new Padding(4, 5, 4, 5);
            ucBuy3.Name = "ucBuy3";
            ucBuy3.RightToLeft = RightToLeft.Yes;
            ucBuy3.Size = new Size(137, 29);
            ucBuy3.TabIndex = 232;
            ucBuy3.Title = "[فی خرید ]3";
            ucBuy3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBuy3.Value = 0;
            ucBuy3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell1
            // 
            ucSell1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell1.Location = new Point(303, 239);
            ucSell1.Margin = new Padding(4, 5, 4, 5);
            ucSell1.Name = "ucSell1";
            ucSell1.RightToLeft = RightToLeft.Yes;
            ucSell1.Size = new Size(137, 29);
            ucSell1.TabIndex = 232;
            ucSell1.Title = "[فی فروش ]1";
            ucSell1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell1.Value = 0;
            ucSell1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell2
            // 
            ucSell2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell2.Location = new Point(158, 239);
            ucSell2.Margin = new Padding(4, 5, 4, 5);
            ucSell2.Name = "ucSell2";
            ucSell2.RightToLeft = RightToLeft.Yes;
            ucSell2.Size = new Size(137, 29);
            ucSell2.TabIndex = 232;
            ucSell2.Title = "[فی فروش ]2";
            ucSell2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell2.Value = 0;
            ucSell2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell3
            // 
            ucSell3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell3.Location = new Point(13, 239);
            ucSell3.Margin = new Padding(4, 5, 4, 5);
            ucSell3.Name = "ucSell3";
            ucSell3.RightToLeft = RightToLeft.Yes;
            ucSell3.Size = new Size(137, 29);
            ucSell3.TabIndex = 232;
            ucSell3.Title = "[فی فروش ]3";
            ucSell3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell3.Value = 0;
            ucSell3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell4
            // 
            ucSell4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell4.Location = new Point(593, 278);
            ucSell4.Margin = new Padding(4, 5, 4, 5);
            ucSell4.Name = "ucSell4";
            ucSell4.RightToLeft = RightToLeft.Yes;
            ucSell4.Size = new Size(143, 29);
            ucSell4.TabIndex = 232;
            ucSell4.Title = "[فی فروش ]4";
            ucSell4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell4.Value = 0;
            ucSell4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell5
            // 
            ucSell5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell5.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell5.Location = new Point(448, 278);
            ucSell5.Margin = new Padding(4, 5, 4, 5);
            ucSell5.Name = "ucSell5";
            ucSell5.RightToLeft = RightToLeft.Yes;
            ucSell5.Size = new Size(137, 29);
            ucSell5.TabIndex = 232;
            ucSell5.Title = "[فی فروش ]5";
            ucSell5.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell5.Value = 0;
            ucSell5.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell6
            // 
            ucSell6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell6.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell6.Location = new Point(303, 278);
            ucSell6.Margin = new Padding(4, 5, 4, 5);
            ucSell6.Name = "ucSell6";
            ucSell6.RightToLeft = RightToLeft.Yes;
            ucSell6.Size = new Size(137, 29);
            ucSell6.TabIndex = 232;
            ucSell6.Title = "[فی فروش ]6";
            ucSell6.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell6.Value = 0;
            ucSell6.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell7
            // 
            ucSell7.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell7.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell7.Location = new Point(158, 278);
            ucSell7.Margin = new Padding(4, 5, 4, 5);
            ucSell7.Name = "ucSell7";
            ucSell7.RightToLeft = RightToLeft.Yes;
            ucSell7.Size = new Size(137, 29);
            ucSell7.TabIndex = 232;
            ucSell7.Title = "[فی فروش ]7";
            ucSell7.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell7.Value = 0;
            ucSell7.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSell8
            // 
            ucSell8.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSell8.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSell8.Location = new Point(13, 278);
            ucSell8.Margin = new Padding(4, 5, 4, 5);
            ucSell8.Name = "ucSell8";
            ucSell8.RightToLeft = RightToLeft.Yes;
            ucSell8.Size = new Size(137, 29);
            ucSell8.TabIndex = 232;
            ucSell8.Title = "[فی فروش ]8";
            ucSell8.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSell8.Value = 0;
            ucSell8.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucScale1
            // 
            ucScale1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucScale1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucScale1.Location = new Point(593, 317);
            ucScale1.Margin = new Padding(4, 5, 4, 5);
            ucScale1.Name = "ucScale1";
            ucScale1.RightToLeft = RightToLeft.Yes;
            ucScale1.Size = new Size(143, 29);
            ucScale1.TabIndex = 232;
            ucScale1.Title = "[ارسال ترازو ]1";
            ucScale1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucScale1.Value = 0;
            ucScale1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucScale2
            // 
            ucScale2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucScale2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucScale2.Location = new Point(448, 317);
            ucScale2.Margin = new Padding(4, 5, 4, 5);
            ucScale2.Name = "ucScale2";
            ucScale2.RightToLeft = RightToLeft.Yes;
            ucScale2.Size = new Size(137, 29);
            ucScale2.TabIndex = 232;
            ucScale2.Title = "[ارسال ترازو ]2";
            ucScale2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucScale2.Value = 0;
            ucScale2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucScal3
            // 
            ucScal3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucScal3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucScal3.Location = new Point(303, 317);
            ucScal3.Margin = new Padding(4, 5, 4, 5);
            ucScal3.Name = "ucScal3";
            ucScal3.RightToLeft = RightToLeft.Yes;
            ucScal3.Size = new Size(137, 29);
            ucScal3.TabIndex = 232;
            ucScal3.Title = "[ارسال ترازو ]3";
            ucScal3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucScal3.Value = 0;
            ucScal3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucScale4
            // 
            ucScale4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucScale4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucScale4.Location = new Point(158, 317);
            ucScale4.Margin = new Padding(4, 5, 4, 5);
            ucScale4.Name = "ucScale4";
            ucScale4.RightToLeft = RightToLeft.Yes;
            ucScale4.Size = new Size(137, 29);
            ucScale4.TabIndex = 232;
            ucScale4.Title = "[ارسال ترازو ]4";
            ucScale4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucScale4.Value = 0;
            ucScale4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucOrderPoint
            // 
            ucOrderPoint.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucOrderPoint.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucOrderPoint.Location = new Point(13, 317);
            ucOrderPoint.Margin = new Padding(4, 5, 4, 5);
            ucOrderPoint.Name = "ucOrderPoint";
            ucOrderPoint.RightToLeft = RightToLeft.Yes;
            ucOrderPoint.Size = new Size(137, 29);
            ucOrderPoint.TabIndex = 232;
            ucOrderPoint.Title = "[نقطه سفارش]";
            ucOrderPoint.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucOrderPoint.Value = 0;
            ucOrderPoint.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucVisitorPercent
            // 
            ucVisitorPercent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucVisitorPercent.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucVisitorPercent.Location = new Point(593, 356);
            ucVisitorPercent.Margin = new Padding(4, 5, 4, 5);
            ucVisitorPercent.Name = "ucVisitorPercent";
            ucVisitorPercent.RightToLeft = RightToLeft.Yes;
            ucVisitorPercent.Size = new Size(143, 29);
            ucVisitorPercent.TabIndex = 232;
            ucVisitorPercent.Title = "[درصد بازاریابی]";
            ucVisitorPercent.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucVisitorPercent.Value = 0;
            ucVisitorPercent.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSku
            // 
            ucSku.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSku.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSku.Location = new Point(448, 356);
            ucSku.Margin = new Padding(4, 5, 4, 5);
            ucSku.Name = "ucSku";
            ucSku.RightToLeft = RightToLeft.Yes;
            ucSku.Size = new Size(137, 29);
            ucSku.TabIndex = 232;
            ucSku.Title = "Sku";
            ucSku.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSku.Value = 0;
            ucSku.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucSlug
            // 
            ucSlug.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucSlug.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSlug.Location = new Point(303, 356);
            ucSlug.Margin = new Padding(4, 5, 4, 5);
            ucSlug.Name = "ucSlug";
            ucSlug.RightToLeft = RightToLeft.Yes;
            ucSlug.Size = new Size(137, 29);
            ucSlug.TabIndex = 232;
            ucSlug.Title = "Slug";
            ucSlug.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucSlug.Value = 0;
            ucSlug.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucPic2
            // 
            ucPic2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucPic2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucPic2.Location = new Point(158, 356);
            ucPic2.Margin = new Padding(4, 5, 4, 5);
            ucPic2.Name = "ucPic2";
            ucPic2.RightToLeft = RightToLeft.Yes;
            ucPic2.Size = new Size(137, 29);
            ucPic2.TabIndex = 232;
            ucPic2.Title = "[آدرس تصویر ]2";
            ucPic2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucPic2.Value = 0;
            ucPic2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucPic3
            // 
            ucPic3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucPic3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucPic3.Location = new Point(13, 356);
            ucPic3.Margin = new Padding(4, 5, 4, 5);
            ucPic3.Name = "ucPic3";
            ucPic3.RightToLeft = RightToLeft.Yes;
            ucPic3.Size = new Size(137, 29);
            ucPic3.TabIndex = 232;
            ucPic3.Title = "[آدرس تصویر ]3";
            ucPic3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucPic3.Value = 0;
            ucPic3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTaxName
            // 
            ucTaxName.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTaxName.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTaxName.Location = new Point(593, 395);
            ucTaxName.Margin = new Padding(4, 5, 4, 5);
            ucTaxName.Name = "ucTaxName";
            ucTaxName.RightToLeft = RightToLeft.Yes;
            ucTaxName.Size = new Size(143, 29);
            ucTaxName.TabIndex = 232;
            ucTaxName.Title = "[نام مالیاتی]";
            ucTaxName.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTaxName.Value = 0;
            ucTaxName.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTaxCode
            // 
            ucTaxCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTaxCode.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTaxCode.Location = new Point(448, 395);
            ucTaxCode.Margin = new Padding(4, 5, 4, 5);
            ucTaxCode.Name = "ucTaxCode";
            ucTaxCode.RightToLeft = RightToLeft.Yes;
            ucTaxCode.Size = new Size(137, 29);
            ucTaxCode.TabIndex = 232;
            ucTaxCode.Title = "[کد مالیاتی]";
            ucTaxCode.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTaxCode.Value = 0;
            ucTaxCode.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucTaxPercent
            // 
            ucTaxPercent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucTaxPercent.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucTaxPercent.Location = new Point(303, 395);
            ucTaxPercent.Margin = new Padding(4, 5, 4, 5);
            ucTaxPercent.Name = "ucTaxPercent";
            ucTaxPercent.RightToLeft = RightToLeft.Yes;
            ucTaxPercent.Size = new Size(137, 29);
            ucTaxPercent.TabIndex = 232;
            ucTaxPercent.Title = "[درصد مالیات]";
            ucTaxPercent.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucTaxPercent.Value = 0;
            ucTaxPercent.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAvarezPercent
            // 
            ucAvarezPercent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAvarezPercent.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAvarezPercent.Location = new Point(158, 395);
            ucAvarezPercent.Margin = new Padding(4, 5, 4, 5);
            ucAvarezPercent.Name = "ucAvarezPercent";
            ucAvarezPercent.RightToLeft = RightToLeft.Yes;
            ucAvarezPercent.Size = new Size(137, 29);
            ucAvarezPercent.TabIndex = 232;
            ucAvarezPercent.Title = "[درصد عوارض]";
            ucAvarezPercent.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAvarezPercent.Value = 0;
            ucAvarezPercent.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucLastBuy
            // 
            ucLastBuy.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucLastBuy.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucLastBuy.Location = new Point(13, 395);
            ucLastBuy.Margin = new Padding(4, 5, 4, 5);
            ucLastBuy.Name = "ucLastBuy";
            ucLastBuy.RightToLeft = RightToLeft.Yes;
            ucLastBuy.Size = new Size(137, 29);
            ucLastBuy.TabIndex = 232;
            ucLastBuy.Title = "[آخرین خرید]";
            ucLastBuy.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucLastBuy.Value = 0;
            ucLastBuy.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBarcode1
            // 
            ucBarcode1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBarcode1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBarcode1.Location = new Point(593, 434);
            ucBarcode1.Margin = new Padding(4, 5, 4, 5);
            ucBarcode1.Name = "ucBarcode1";
            ucBarcode1.RightToLeft = RightToLeft.Yes;
            ucBarcode1.Size = new Size(143, 29);
            ucBarcode1.TabIndex = 232;
            ucBarcode1.Title = "[بارکد ]1";
            ucBarcode1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBarcode1.Value = 0;
            ucBarcode1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBarcode2
            // 
            ucBarcode2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBarcode2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBarcode2.Location = new Point(448, 434);
            ucBarcode2.Margin = new Padding(4, 5, 4, 5);
            ucBarcode2.Name = "ucBarcode2";
            ucBarcode2.RightToLeft = RightToLeft.Yes;
            ucBarcode2.Size = new Size(137, 29);
            ucBarcode2.TabIndex = 232;
            ucBarcode2.Title = "[بارکد ]2";
            ucBarcode2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBarcode2.Value = 0;
            ucBarcode2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBarcode3
            // 
            ucBarcode3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBarcode3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBarcode3.Location = new Point(303, 434);
            ucBarcode3.Margin = new Padding(4, 5, 4, 5);
            ucBarcode3.Name = "ucBarcode3";
            ucBarcode3.RightToLeft = RightToLeft.Yes;
            ucBarcode3.Size = new Size(137, 29);
            ucBarcode3.TabIndex = 232;
            ucBarcode3.Title = "[بارکد ]3";
            ucBarcode3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBarcode3.Value = 0;
            ucBarcode3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBarcode4
            // 
            ucBarcode4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBarcode4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBarcode4.Location = new Point(158, 434);
            ucBarcode4.Margin = new Padding(4, 5, 4, 5);
            ucBarcode4.Name = "ucBarcode4";
            ucBarcode4.RightToLeft = RightToLeft.Yes;
            ucBarcode4.Size = new Size(137, 29);
            ucBarcode4.TabIndex = 232;
            ucBarcode4.Title = "[بارکد ]4";
            ucBarcode4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBarcode4.Value = 0;
            ucBarcode4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucBarcode5
            // 
            ucBarcode5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucBarcode5.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucBarcode5.Location = new Point(13, 434);
            ucBarcode5.Margin = new Padding(4, 5, 4, 5);
            ucBarcode5.Name = "ucBarcode5";
            ucBarcode5.RightToLeft = RightToLeft.Yes;
            ucBarcode5.Size = new Size(137, 29);
            ucBarcode5.TabIndex = 232;
            ucBarcode5.Title = "[بارکد ]5";
            ucBarcode5.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucBarcode5.Value = 0;
            ucBarcode5.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucMappedId
            // 
            ucMappedId.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucMappedId.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucMappedId.Location = new Point(593, 473);
            ucMappedId.Margin = new Padding(4, 5, 4, 5);
            ucMappedId.Name = "ucMappedId";
            ucMappedId.RightToLeft = RightToLeft.Yes;
            ucMappedId.Size = new Size(143, 29);
            ucMappedId.TabIndex = 232;
            ucMappedId.Title = "[کلید نگاشت]";
            ucMappedId.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucMappedId.Value = 0;
            ucMappedId.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucGuid
            // 
            ucGuid.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucGuid.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucGuid.Location = new Point(448, 473);
            ucGuid.Margin = new Padding(4, 5, 4, 5);
            ucGuid.Name = "ucGuid";
            ucGuid.RightToLeft = RightToLeft.Yes;
            ucGuid.Size = new Size(137, 29);
            ucGuid.TabIndex = 232;
            ucGuid.Title = "[شناسه]";
            ucGuid.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucGuid.Value = 0;
            ucGuid.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucParentMappId
            // 
            ucParentMappId.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucParentMappId.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucParentMappId.Location = new Point(303, 473);
            ucParentMappId.Margin = new Padding(4, 5, 4, 5);
            ucParentMappId.Name = "ucParentMappId";
            ucParentMappId.RightToLeft = RightToLeft.Yes;
            ucParentMappId.Size = new Size(137, 29);
            ucParentMappId.TabIndex = 233;
            ucParentMappId.Title = "[شناسه والد]";
            ucParentMappId.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucParentMappId.Value = 0;
            ucParentMappId.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // CMBNoCode
            // 
            CMBNoCode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CMBNoCode.Cursor = Cursors.Hand;
            CMBNoCode.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBNoCode.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            CMBNoCode.FormattingEnabled = true;
            CMBNoCode.Items.AddRange(new object[] { "حذف کالاهای فاقد کد", "کدگذاری مجدد کالاهای فاقد کد" });
            CMBNoCode.Location = new Point(18, 519);
            CMBNoCode.Name = "CMBNoCode";
            CMBNoCode.Size = new Size(201, 28);
            CMBNoCode.TabIndex = 232;
            // 
            // CMBDuplicateName
            // 
            CMBDuplicateName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CMBDuplicateName.Cursor = Cursors.Hand;
            CMBDuplicateName.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBDuplicateName.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            CMBDuplicateName.FormattingEnabled = true;
            CMBDuplicateName.Items.AddRange(new object[] { "حذف کالاهای با نام تکراری در لیست", "حذف کالاهای با نام تکراری در سایر لیست ها", "افزودن کالاهای لیست بدون درنظر گرفتن تکراری بودن" });
            CMBDuplicateName.Location = new Point(359, 521);
            CMBDuplicateName.Name = "CMBDuplicateName";
            CMBDuplicateName.Size = new Size(288, 28);
            CMBDuplicateName.TabIndex = 231;
            // 
            // cmbGroup
            // 
            cmbGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmbGroup.Cursor = Cursors.Hand;
            cmbGroup.DataSource = ProductsGroupBindingSource;
            cmbGroup.DisplayMember = "Name";
            cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroup.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            cmbGroup.FormattingEnabled = true;
            cmbGroup.Location = new Point(55, 552);
            cmbGroup.Name = "cmbGroup";
            cmbGroup.Size = new Size(164, 28);
            cmbGroup.TabIndex = 234;
            cmbGroup.ValueMember = "Guid";
            cmbGroup.KeyDown += cmbGroup_KeyDown;
            // 
            // ProductsGroupBindingSource
            // 
            ProductsGroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
            // 
            // CMBDuplicateCode
            // 
            CMBDuplicateCode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CMBDuplicateCode.Cursor = Cursors.Hand;
            CMBDuplicateCode.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBDuplicateCode.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            CMBDuplicateCode.FormattingEnabled = true;
            CMBDuplicateCode.Items.AddRange(new object[] { "حذف کالاهای با کد تکراری", "کدگذاری مجدد کالاهای با کد تکراری", "بروزرسانی کالای جاری" });
            CMBDuplicateCode.Location = new Point(359, 553);
            CMBDuplicateCode.Name = "CMBDuplicateCode";
            CMBDuplicateCode.Size = new Size(288, 28);
            CMBDuplicateCode.TabIndex = 233;
            // 
            // btnSelectGroup
            // 
            btnSelectGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSelectGroup.BackColor = System.Drawing.Color.Transparent;
            btnSelectGroup.CornerType = FormCustom.UC.EnButtonCornerType.Angular;
            btnSelectGroup.DisplayText = "...";
            btnSelectGroup.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSelectGroup.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSelectGroup.IsShowMoreDetails = true;
            var withBlock1 = btnSelectGroup;
            withBlock1.Location = new Point(18, 552);
            withBlock1.Margin = new Padding(4, 5, 4, 5);
            withBlock1.Name = "btnSelectGroup";
            withBlock1.RightToLeft = RightToLeft.Yes;
            withBlock1.Size = new Size(30, 28);
            withBlock1.TabIndex = 235;
            btnSelectGroup.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSelectGroup.Type = FormCustom.UC.EnButtonType.LightOrange;
            btnSelectGroup.OnClick += btnSelectGroup_OnClick;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOk.BackColor = System.Drawing.Color.Transparent;
            btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            btnOk.DisplayText = "[افزودن به لیست کالاها](F5)";
            btnOk.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            var withBlock2 = btnOk;
            withBlock2.Location = new Point(18, 622);
            withBlock2.Margin = new Padding(4, 5, 4, 5);
            withBlock2.Name = "btnOk";
            withBlock2.RightToLeft = RightToLeft.Yes;
            withBlock2.Size = new Size(741, 36);
            withBlock2.TabIndex = 236;
            btnOk.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Type = FormCustom.UC.EnButtonType.LightOrange;
            btnOk.OnClick += btnOk_OnClick;
            // 
            // LabelX3622
            // 
            LabelX3622.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            LabelX3622.AutoSize = true;
            LabelX3622.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            LabelX3622.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            LabelX3622.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            LabelX3622.Location = new Point(650, 522);
            LabelX3622.Name = "LabelX3622";
            LabelX3622.Size = new Size(123, 20);
            LabelX3622.TabIndex = 238;
            LabelX3622.Text = "[کالاهای با نام تکراری]:";
            LabelX3622.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbGroup
            // 
            chbGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chbGroup.AutoSize = true;
            chbGroup.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            chbGroup.Cursor = Cursors.Hand;
            chbGroup.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            chbGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            chbGroup.Location = new Point(222, 554);
            chbGroup.Name = "chbGroup";
            chbGroup.Size = new Size(127, 24);
            chbGroup.TabIndex = 240;
            chbGroup.Text = "[گـــــروه کـــــــــالا]:";
            chbGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chbGroup.UseVisualStyleBackColor = false;
            chbGroup.CheckedChanged += chbGroup_CheckedChanged;
            // 
            // LabelX3522
            // 
            LabelX3522.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            LabelX3522.AutoSize = true;
            LabelX3522.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            LabelX3522.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            LabelX3522.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            LabelX3522.Location = new Point(650, 556);
            LabelX3522.Name = "LabelX3522";
            LabelX3522.Size = new Size(124, 20);
            LabelX3522.TabIndex = 239;
            LabelX3522.Text = "[کالاهای با  کد تکراری]:";
            LabelX3522.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelX3422
            // 
            LabelX3422.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            LabelX3422.AutoSize = true;
            LabelX3422.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            LabelX3422.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            LabelX3422.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            LabelX3422.Location = new Point(227, 524);
            LabelX3422.Name = "LabelX3422";
            LabelX3422.Size = new Size(126, 20);
            LabelX3422.TabIndex = 241;
            LabelX3422.Text = "[کالاهای فـــــــاقد کــد]:";
            LabelX3422.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PNLGroup
            // 
            PNLGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            PNLGroup.BackColor = System.Drawing.Color.Transparent;
            PNLGroup.DisplayFont = new Font("PeydaWeb Black", 14.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            PNLGroup.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            PNLGroup.HeadHeight = 40;
            PNLGroup.IsShowHeader = false;
            PNLGroup.Location = new Point(10, 508);
            PNLGroup.Margin = new Padding(4, 5, 4, 5);
            PNLGroup.Name = "PNLGroup";
            PNLGroup.RightToLeft = RightToLeft.Yes;
            PNLGroup.Size = new Size(770, 161);
            PNLGroup.TabIndex = 237;
            PNLGroup.Title = "        عنوان";
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label1.Location = new Point(696, 588);
            label1.Name = "label1";
            label1.Size = new Size(77, 20);
            label1.TabIndex = 239;
            label1.Text = "[جنس کالاها]:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbProductKind
            // 
            cmbProductKind.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmbProductKind.Cursor = Cursors.Hand;
            cmbProductKind.DataSource = ProductKindBindingSource;
            cmbProductKind.DisplayMember = "KindForDisplay";
            cmbProductKind.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProductKind.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            cmbProductKind.FormattingEnabled = true;
            cmbProductKind.Location = new Point(359, 585);
            cmbProductKind.Name = "cmbProductKind";
            cmbProductKind.Size = new Size(288, 28);
            cmbProductKind.TabIndex = 233;
            cmbProductKind.ValueMember = "Kind";
            ProductKindBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Product.ProductKindForDisplay);
            ProductKindBindingSource.CurrentChanged += ProductKindBindingSource_CurrentChanged;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label2.Location = new Point(236, 588);
            label2.Name = "label2";
            label2.Size = new Size(117, 20);
            label2.TabIndex = 241;
            label2.Text = "[انتخاب کلید نگاشت]:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbMappingKey
            // 
            cmbMappingKey.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmbMappingKey.Cursor = Cursors.Hand;
            cmbMappingKey.DataSource = ProductMappingKeyBindingSource;
            cmbMappingKey.DisplayMember = "KeyForDisplay";
            cmbMappingKey.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbMappingKey.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            cmbMappingKey.FormattingEnabled = true;
            cmbMappingKey.Location = new Point(18, 585);
            cmbMappingKey.Name = "cmbMappingKey";
            cmbMappingKey.Size = new Size(201, 28);
            cmbMappingKey.TabIndex = 232;
            cmbMappingKey.ValueMember = "Key";
            ProductMappingKeyBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Product.ProductMappingKeyForDisplay);
            ProductMappingKeyBindingSource.CurrentChanged += ProductMappingKeyBindingSource_CurrentChanged;
            // 
            // ucGroupBox2_Panel1
            // 
            ucGroupBox2_Panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucGroupBox2_Panel1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox2_Panel1.DisplayFont = new Font("PeydaWeb Black", 14.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            ucGroupBox2_Panel1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucGroupBox2_Panel1.HeadHeight = 40;
            ucGroupBox2_Panel1.IsShowHeader = false;
            ucGroupBox2_Panel1.Location = new Point(8, 199);
            ucGroupBox2_Panel1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox2_Panel1.Name = "ucGroupBox2_Panel1";
            ucGroupBox2_Panel1.RightToLeft = RightToLeft.Yes;
            ucGroupBox2_Panel1.Size = new Size(772, 303);
            ucGroupBox2_Panel1.TabIndex = 242;
            ucGroupBox2_Panel1.Title = "        [عنوان]";
            // 
            // ucAttributeName1
            // 
            ucAttributeName1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName1.Location = new Point(158, 473);
            ucAttributeName1.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName1.Name = "ucAttributeName1";
            ucAttributeName1.RightToLeft = RightToLeft.Yes;
            ucAttributeName1.Size = new Size(137, 29);
            ucAttributeName1.TabIndex = 234;
            ucAttributeName1.Title = "[نام ویژگی ]1";
            ucAttributeName1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName1.Value = 0;
            ucAttributeName1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue1
            // 
            ucAttributeValue1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue1.Location = new Point(13, 473);
            ucAttributeValue1.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue1.Name = "ucAttributeValue1";
            ucAttributeValue1.RightToLeft = RightToLeft.Yes;
            ucAttributeValue1.Size = new Size(137, 29);
            ucAttributeValue1.TabIndex = 235;
            ucAttributeValue1.Title = "[مقدار ویژگی ]1";
            ucAttributeValue1.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue1.Value = 0;
            ucAttributeValue1.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeName2
            // 
            ucAttributeName2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName2.Location = new Point(593, 512);
            ucAttributeName2.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName2.Name = "ucAttributeName2";
            ucAttributeName2.RightToLeft = RightToLeft.Yes;
            ucAttributeName2.Size = new Size(143, 29);
            ucAttributeName2.TabIndex = 236;
            ucAttributeName2.Title = "[نام ویژگی ]2";
            ucAttributeName2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName2.Value = 0;
            ucAttributeName2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue2
            // 
            ucAttributeValue2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue2.Location = new Point(448, 512);
            ucAttributeValue2.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue2.Name = "ucAttributeValue2";
            ucAttributeValue2.RightToLeft = RightToLeft.Yes;
            ucAttributeValue2.Size = new Size(137, 29);
            ucAttributeValue2.TabIndex = 237;
            ucAttributeValue2.Title = "[مقدار ویژگی ]2";
            ucAttributeValue2.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue2.Value = 0;
            ucAttributeValue2.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeName3
            // 
            ucAttributeName3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName3.Location = new Point(303, 512);
            ucAttributeName3.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName3.Name = "ucAttributeName3";
            ucAttributeName3.RightToLeft = RightToLeft.Yes;
            ucAttributeName3.Size = new Size(137, 29);
            ucAttributeName3.TabIndex = 238;
            ucAttributeName3.Title = "[نام ویژگی ]3";
            ucAttributeName3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName3.Value = 0;
            ucAttributeName3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue3
            // 
            ucAttributeValue3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue3.Location = new Point(158, 512);
            ucAttributeValue3.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue3.Name = "ucAttributeValue3";
            ucAttributeValue3.RightToLeft = RightToLeft.Yes;
            ucAttributeValue3.Size = new Size(137, 29);
            ucAttributeValue3.TabIndex = 239;
            ucAttributeValue3.Title = "[مقدار ویژگی ]3";
            ucAttributeValue3.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue3.Value = 0;
            ucAttributeValue3.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeName4
            // 
            ucAttributeName4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName4.Location = new Point(13, 512);
            ucAttributeName4.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName4.Name = "ucAttributeName4";
            ucAttributeName4.RightToLeft = RightToLeft.Yes;
            ucAttributeName4.Size = new Size(137, 29);
            ucAttributeName4.TabIndex = 240;
            ucAttributeName4.Title = "[نام ویژگی ]4";
            ucAttributeName4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName4.Value = 0;
            ucAttributeName4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue4
            // 
            ucAttributeValue4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue4.Location = new Point(593, 551);
            ucAttributeValue4.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue4.Name = "ucAttributeValue4";
            ucAttributeValue4.RightToLeft = RightToLeft.Yes;
            ucAttributeValue4.Size = new Size(143, 29);
            ucAttributeValue4.TabIndex = 241;
            ucAttributeValue4.Title = "[مقدار ویژگی ]4";
            ucAttributeValue4.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue4.Value = 0;
            ucAttributeValue4.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeName5
            // 
            ucAttributeName5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName5.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName5.Location = new Point(448, 551);
            ucAttributeName5.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName5.Name = "ucAttributeName5";
            ucAttributeName5.RightToLeft = RightToLeft.Yes;
            ucAttributeName5.Size = new Size(137, 29);
            ucAttributeName5.TabIndex = 242;
            ucAttributeName5.Title = "[نام ویژگی ]5";
            ucAttributeName5.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName5.Value = 0;
            ucAttributeName5.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue5
            // 
            ucAttributeValue5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue5.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue5.Location = new Point(303, 551);
            ucAttributeValue5.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue5.Name = "ucAttributeValue5";
            ucAttributeValue5.RightToLeft = RightToLeft.Yes;
            ucAttributeValue5.Size = new Size(137, 29);
            ucAttributeValue5.TabIndex = 243;
            ucAttributeValue5.Title = "[مقدار ویژگی ]5";
            ucAttributeValue5.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue5.Value = 0;
            ucAttributeValue5.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeName6
            // 
            ucAttributeName6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeName6.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeName6.Location = new Point(158, 551);
            ucAttributeName6.Margin = new Padding(4, 5, 4, 5);
            ucAttributeName6.Name = "ucAttributeName6";
            ucAttributeName6.RightToLeft = RightToLeft.Yes;
            ucAttributeName6.Size = new Size(137, 29);
            ucAttributeName6.TabIndex = 244;
            ucAttributeName6.Title = "[نام ویژگی ]6";
            ucAttributeName6.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeName6.Value = 0;
            ucAttributeName6.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // ucAttributeValue6
            // 
            ucAttributeValue6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ucAttributeValue6.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAttributeValue6.Location = new Point(13, 551);
            ucAttributeValue6.Margin = new Padding(4, 5, 4, 5);
            ucAttributeValue6.Name = "ucAttributeValue6";
            ucAttributeValue6.RightToLeft = RightToLeft.Yes;
            ucAttributeValue6.Size = new Size(137, 29);
            ucAttributeValue6.TabIndex = 245;
            ucAttributeValue6.Title = "[مقدار ویژگی ]6";
            ucAttributeValue6.TitleForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            ucAttributeValue6.Value = 0;
            ucAttributeValue6.ValueForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            // 
            // frmProductExcellNew
            // 
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(787, 677);
            Controls.Add(fPanelContent);
            Controls.Add(ucGroupBox2_Panel1);
            Controls.Add(cmbMappingKey);
            Controls.Add(CMBNoCode);
            Controls.Add(CMBDuplicateName);
            Controls.Add(cmbGroup);
            Controls.Add(cmbProductKind);
            Controls.Add(CMBDuplicateCode);
            Controls.Add(btnSelectGroup);
            Controls.Add(btnOk);
            Controls.Add(LabelX3622);
            Controls.Add(label1);
            Controls.Add(chbGroup);
            Controls.Add(label2);
            Controls.Add(LabelX3522);
            Controls.Add(LabelX3422);
            Controls.Add(PNLGroup);
            Controls.Add(BTNSelectFile);
            Controls.Add(txtFileAddress);
            Controls.Add(Lbl_Won);
            Controls.Add(DGrid);
            Controls.Add(ucGroupBox1);
            Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(803, 716);
            Name = "frmProductExcellNew";
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += frmProductExcellNew_FormClosed;
            KeyDown += frmProductExcellNew_KeyDown;
            ((ISupportInitialize)DGrid).EndInit();
            fPanelContent.ResumeLayout(false);
            fPanelContent.PerformLayout();
            ((ISupportInitialize)ProductsGroupBindingSource).EndInit();
            ((ISupportInitialize)ProductKindBindingSource).EndInit();
            ((ISupportInitialize)ProductMappingKeyBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
