namespace AccountingUi.Setting
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using FormCustom.Cache;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using PayamakDAL;
    using PayamakUi;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FrmSettings : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Lays out the product and SMS reminder tabs. All sell-title boxes share one focus-handler
        /// pair, and all template boxes share another.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponentPart6()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmSettings));
            // 
            // CBProduct4
            // 
            this.CBProduct4.Size = new System.Drawing.Size(129, 17);
            this.CBProduct4.TabIndex = 14;
            this.CBProduct4.Text = "نمایش در لیست کالاها";
            this.CBProduct4.UseVisualStyleBackColor = true;
            this.CBProduct4.Visible = false;
            // 
            // CBProduct3
            // 
            this.CBProduct3.AutoSize = true;
            this.CBProduct3.Location = new System.Drawing.Point(414, 72);
            this.CBProduct3.Name = "CBProduct3";
            this.CBProduct3.Size = new System.Drawing.Size(129, 17);
            this.CBProduct3.TabIndex = 10;
            this.CBProduct3.Text = "نمایش در لیست کالاها";
            this.CBProduct3.UseVisualStyleBackColor = true;
            this.CBProduct3.Visible = false;
            // 
            // CBProduct2
            // 
            this.CBProduct2.AutoSize = true;
            this.CBProduct2.Location = new System.Drawing.Point(414, 45);
            this.CBProduct2.Name = "CBProduct2";
            this.CBProduct2.Size = new System.Drawing.Size(129, 17);
            this.CBProduct2.TabIndex = 6;
            this.CBProduct2.Text = "نمایش در لیست کالاها";
            this.CBProduct2.UseVisualStyleBackColor = true;
            // 
            // CBProduct1
            // 
            this.CBProduct1.AutoSize = true;
            this.CBProduct1.Location = new System.Drawing.Point(414, 18);
            this.CBProduct1.Name = "CBProduct1";
            this.CBProduct1.Size = new System.Drawing.Size(129, 17);
            this.CBProduct1.TabIndex = 2;
            this.CBProduct1.Text = "نمایش در لیست کالاها";
            this.CBProduct1.UseVisualStyleBackColor = true;
            // 
            // TXTSell8
            // 
            this.TXTSell8.Location = new System.Drawing.Point(549, 203);
            this.TXTSell8.MaxLength = 14;
            this.TXTSell8.Name = "TXTSell8";
            this.TXTSell8.Size = new System.Drawing.Size(124, 21);
            this.TXTSell8.TabIndex = 29;
            this.TXTSell8.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell8.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label12
            // 
            this.Label12.AutoSize = true;
            this.Label12.Location = new System.Drawing.Point(678, 206);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(146, 13);
            this.Label12.TabIndex = 28;
            this.Label12.Text = "عنوان هشتمین قیمت فروش :";
            // 
            // TXTSell7
            // 
            this.TXTSell7.Location = new System.Drawing.Point(549, 176);
            this.TXTSell7.MaxLength = 14;
            this.TXTSell7.Name = "TXTSell7";
            this.TXTSell7.Size = new System.Drawing.Size(124, 21);
            this.TXTSell7.TabIndex = 25;
            this.TXTSell7.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell7.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label11
            // 
            this.Label11.AutoSize = true;
            this.Label11.Location = new System.Drawing.Point(679, 179);
            this.Label11.Name = "Label11";
            this.Label11.Size = new System.Drawing.Size(140, 13);
            this.Label11.TabIndex = 24;
            this.Label11.Text = "عنوان هفتمین قیمت فروش :";
            // 
            // TXTSell6
            // 
            this.TXTSell6.Location = new System.Drawing.Point(549, 149);
            this.TXTSell6.MaxLength = 14;
            this.TXTSell6.Name = "TXTSell6";
            this.TXTSell6.Size = new System.Drawing.Size(124, 21);
            this.TXTSell6.TabIndex = 21;
            this.TXTSell6.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell6.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label10
            // 
            this.Label10.AutoSize = true;
            this.Label10.Location = new System.Drawing.Point(679, 152);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(145, 13);
            this.Label10.TabIndex = 20;
            this.Label10.Text = "عنوان ششمین قیمت فروش :";
            // 
            // TXTSell5
            // 
            this.TXTSell5.Location = new System.Drawing.Point(549, 122);
            this.TXTSell5.MaxLength = 14;
            this.TXTSell5.Name = "TXTSell5";
            this.TXTSell5.Size = new System.Drawing.Size(124, 21);
            this.TXTSell5.TabIndex = 17;
            this.TXTSell5.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell5.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label9
            // 
            this.Label9.AutoSize = true;
            this.Label9.Location = new System.Drawing.Point(679, 125);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(136, 13);
            this.Label9.TabIndex = 16;
            this.Label9.Text = "عنوان پنجمین قیمت فروش :";
            // 
            // TXTSell4
            // 
            this.TXTSell4.Location = new System.Drawing.Point(549, 95);
            this.TXTSell4.MaxLength = 14;
            this.TXTSell4.Name = "TXTSell4";
            this.TXTSell4.Size = new System.Drawing.Size(124, 21);
            this.TXTSell4.TabIndex = 13;
            this.TXTSell4.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell4.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Location = new System.Drawing.Point(679, 98);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(141, 13);
            this.Label7.TabIndex = 12;
            this.Label7.Text = "عنوان چهارمین قیمت فروش :";
            // 
            // TXTSell3
            // 
            this.TXTSell3.Location = new System.Drawing.Point(549, 68);
            this.TXTSell3.MaxLength = 14;
            this.TXTSell3.Name = "TXTSell3";
            this.TXTSell3.Size = new System.Drawing.Size(124, 21);
            this.TXTSell3.TabIndex = 9;
            this.TXTSell3.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell3.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(679, 71);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(137, 13);
            this.Label3.TabIndex = 8;
            this.Label3.Text = "عنوان سومین قیمت فروش :";
            // 
            // TXTSell2
            // 
            this.TXTSell2.Location = new System.Drawing.Point(549, 41);
            this.TXTSell2.MaxLength = 14;
            this.TXTSell2.Name = "TXTSell2";
            this.TXTSell2.Size = new System.Drawing.Size(124, 21);
            this.TXTSell2.TabIndex = 5;
            this.TXTSell2.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell2.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Location = new System.Drawing.Point(679, 44);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(131, 13);
            this.Label5.TabIndex = 4;
            this.Label5.Text = "عنوان دومین قیمت فروش :";
            // 
            // TXTSell1
            // 
            this.TXTSell1.Location = new System.Drawing.Point(549, 14);
            this.TXTSell1.MaxLength = 14;
            this.TXTSell1.Name = "TXTSell1";
            this.TXTSell1.Size = new System.Drawing.Size(124, 21);
            this.TXTSell1.TabIndex = 1;
            this.TXTSell1.GotFocus += new System.EventHandler(this.TXTSell1_GotFocus);
            this.TXTSell1.LostFocus += new System.EventHandler(this.TXTSell1_LostFocus);
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(679, 17);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(126, 13);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "عنوان اولین قیمت فروش :";
            // 
            // TPProductsTech
            // 
            this.TPProductsTech.Controls.Add(this.rbPrdSuggestGapCode);
            this.TPProductsTech.Controls.Add(this.rbPrdSuggestMaxCode);
            this.TPProductsTech.Controls.Add(this.btnSearchProductUnitDefault);
            this.TPProductsTech.Controls.Add(this.btnSearchProductGroupDefault);
            this.TPProductsTech.Controls.Add(this.lblProductUnitDefault);
            this.TPProductsTech.Controls.Add(this.lblProductGroupDefault);
            this.TPProductsTech.Controls.Add(this.label407);
            this.TPProductsTech.Controls.Add(this.label408);
            this.TPProductsTech.Controls.Add(this.txtDefaultProduct);
            this.TPProductsTech.Controls.Add(this.btnDefaultProduct);
            this.TPProductsTech.Controls.Add(this.TSShow);
            this.TPProductsTech.Controls.Add(this.Serial_Caption);
            this.TPProductsTech.Controls.Add(this.Label98);
            this.TPProductsTech.Controls.Add(this.T8Enable);
            this.TPProductsTech.Controls.Add(this.T7Enable);
            this.TPProductsTech.Controls.Add(this.T6Enable);
            this.TPProductsTech.Controls.Add(this.T4Enable);
            this.TPProductsTech.Controls.Add(this.T3Enable);
            this.TPProductsTech.Controls.Add(this.T2Enable);
            this.TPProductsTech.Controls.Add(this.T5Enable);
            this.TPProductsTech.Controls.Add(this.T1Enable);
            this.TPProductsTech.Controls.Add(this.CHChandVahedi);
            this.TPProductsTech.Controls.Add(this.CHBAutoSell);
            this.TPProductsTech.Controls.Add(this.label35);
            this.TPProductsTech.Controls.Add(this.CHBPRD_Code);
            this.TPProductsTech.Controls.Add(this.ProductsFullScreen);
            this.TPProductsTech.Controls.Add(this.PicEnable);
            this.TPProductsTech.Controls.Add(this.Label729);
            this.TPProductsTech.Controls.Add(this.BTNProductsTech);
            this.TPProductsTech.Controls.Add(this.Label71);
            this.TPProductsTech.Controls.Add(this.ProductsTech8);
            this.TPProductsTech.Controls.Add(this.Label66);
            this.TPProductsTech.Controls.Add(this.ProductsTech7);
            this.TPProductsTech.Controls.Add(this.Label67);
            this.TPProductsTech.Controls.Add(this.ProductsTech6);
            this.TPProductsTech.Controls.Add(this.Label68);
            this.TPProductsTech.Controls.Add(this.ProductsTech5);
            this.TPProductsTech.Controls.Add(this.Label69);
            this.TPProductsTech.Controls.Add(this.ProductsTech4);
            this.TPProductsTech.Controls.Add(this.Label65);
            this.TPProductsTech.Controls.Add(this.ProductsTech3);
            this.TPProductsTech.Controls.Add(this.Label64);
            this.TPProductsTech.Controls.Add(this.ProductsTech2);
            this.TPProductsTech.Controls.Add(this.Label63);
            this.TPProductsTech.Controls.Add(this.ProductsTech1);
            this.TPProductsTech.Controls.Add(this.Label62);
            this.TPProductsTech.Controls.Add(this.PNLProductsFullScreen);
            this.TPProductsTech.Location = new System.Drawing.Point(4, 58);
            this.TPProductsTech.Name = "TPProductsTech";
            this.TPProductsTech.Padding = new System.Windows.Forms.Padding(3);
            this.TPProductsTech.Size = new System.Drawing.Size(849, 489);
            this.TPProductsTech.TabIndex = 10;
            this.TPProductsTech.Text = "کالاها";
            this.TPProductsTech.UseVisualStyleBackColor = true;
            // 
            // rbPrdSuggestGapCode
            // 
            this.rbPrdSuggestGapCode.AutoSize = true;
            this.rbPrdSuggestGapCode.Checked = true;
            this.rbPrdSuggestGapCode.Location = new System.Drawing.Point(366, 444);
            this.rbPrdSuggestGapCode.Name = "rbPrdSuggestGapCode";
            this.rbPrdSuggestGapCode.Size = new System.Drawing.Size(443, 17);
            this.rbPrdSuggestGapCode.TabIndex = 1064;
            this.rbPrdSuggestGapCode.TabStop = true;
            this.rbPrdSuggestGapCode.Text = "هنگام تعریف کالای جدید، کد پیشنهادی بر اساس کدهای خالی بین کدهای موجود گروه باشد";
            this.rbPrdSuggestGapCode.UseVisualStyleBackColor = true;
            // 
            // rbPrdSuggestMaxCode
            // 
            this.rbPrdSuggestMaxCode.AutoSize = true;
            this.rbPrdSuggestMaxCode.Location = new System.Drawing.Point(427, 421);
            this.rbPrdSuggestMaxCode.Name = "rbPrdSuggestMaxCode";
            this.rbPrdSuggestMaxCode.Size = new System.Drawing.Size(382, 17);
            this.rbPrdSuggestMaxCode.TabIndex = 1063;
            this.rbPrdSuggestMaxCode.Text = "هنگام تعریف کالای جدید، کد پیشنهادی بر اساس بزرگترین کد موجود گروه باشد";
            this.rbPrdSuggestMaxCode.UseVisualStyleBackColor = true;
            // 
            // btnSearchProductUnitDefault
            // 
            this.btnSearchProductUnitDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSearchProductUnitDefault.Location = new System.Drawing.Point(112, 377);
            this.btnSearchProductUnitDefault.Name = "btnSearchProductUnitDefault";
            this.btnSearchProductUnitDefault.Size = new System.Drawing.Size(31, 23);
            this.btnSearchProductUnitDefault.TabIndex = 1061;
            this.btnSearchProductUnitDefault.Text = "...";
            this.btnSearchProductUnitDefault.UseVisualStyleBackColor = true;
            this.btnSearchProductUnitDefault.Click += new System.EventHandler(this.btnSearchProductUnitDefault_Click);
            // 
            // btnSearchProductGroupDefault
            // 
            this.btnSearchProductGroupDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSearchProductGroupDefault.Location = new System.Drawing.Point(507, 378);
            this.btnSearchProductGroupDefault.Name = "btnSearchProductGroupDefault";
            this.btnSearchProductGroupDefault.Size = new System.Drawing.Size(31, 23);
            this.btnSearchProductGroupDefault.TabIndex = 1062;
            this.btnSearchProductGroupDefault.Text = "...";
            this.btnSearchProductGroupDefault.UseVisualStyleBackColor = true;
            this.btnSearchProductGroupDefault.Click += new System.EventHandler(this.btnSearchProductGroupDefault_Click);
            // 
            // lblProductUnitDefault
            // 
            this.lblProductUnitDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblProductUnitDefault.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.lblProductUnitDefault.ForeColor = Color.Blue;
            this.lblProductUnitDefault.Location = new System.Drawing.Point(149, 380);
            this.lblProductUnitDefault.Name = "lblProductUnitDefault";
            this.lblProductUnitDefault.Size = new System.Drawing.Size(149, 20);
            this.lblProductUnitDefault.TabIndex = 1059;
            this.lblProductUnitDefault.Text = "--";
            this.lblProductUnitDefault.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblProductGroupDefault
            // 
            this.lblProductGroupDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblProductGroupDefault.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.lblProductGroupDefault.ForeColor = Color.Blue;
            this.lblProductGroupDefault.Location = new System.Drawing.Point(544, 381);
            this.lblProductGroupDefault.Name = "lblProductGroupDefault";
            this.lblProductGroupDefault.Size = new System.Drawing.Size(149, 20);
            this.lblProductGroupDefault.TabIndex = 1060;
            this.lblProductGroupDefault.Text = "--";
            this.lblProductGroupDefault.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label407
            // 
            this.label407.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label407.Location = new System.Drawing.Point(304, 379);
            this.label407.Name = "label407";
            this.label407.Size = new System.Drawing.Size(110, 20);
            this.label407.TabIndex = 1057;
            this.label407.Text = "واحد پیش فرض:";
            this.label407.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label408
            // 
            this.label408.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label408.Location = new System.Drawing.Point(699, 380);
            this.label408.Name = "label408";
            this.label408.Size = new System.Drawing.Size(110, 20);
            this.label408.TabIndex = 1058;
            this.label408.Text = "گروه پیش فرض:";
            this.label408.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtDefaultProduct
            // 
            this.txtDefaultProduct.Location = new System.Drawing.Point(139, 338);
            this.txtDefaultProduct.Name = "txtDefaultProduct";
            this.txtDefaultProduct.ScrollBars = ScrollBars.Both;
            this.txtDefaultProduct.Size = new System.Drawing.Size(457, 21);
            this.txtDefaultProduct.TabIndex = 1029;
            // 
            // btnDefaultProduct
            // 
            this.btnDefaultProduct.Font = new Font("Tahoma", 8.25F);
            this.btnDefaultProduct.Location = new System.Drawing.Point(97, 338);
            this.btnDefaultProduct.Name = "btnDefaultProduct";
            this.btnDefaultProduct.Size = new System.Drawing.Size(36, 21);
            this.btnDefaultProduct.TabIndex = 1028;
            this.btnDefaultProduct.Text = "...";
            this.btnDefaultProduct.UseVisualStyleBackColor = true;
            this.btnDefaultProduct.Click += new System.EventHandler(this.btnDefaultProduct_Click);
            // 
            // TSShow
            // 
            this.TSShow.AutoSize = true;
            this.TSShow.Location = new System.Drawing.Point(503, 317);
            this.TSShow.Name = "TSShow";
            this.TSShow.Size = new System.Drawing.Size(306, 17);
            this.TSShow.TabIndex = 1025;
            this.TSShow.Text = "پیشنهاد مشخصات فنی ثبت شده در حین تعریف و ویرایش کالا";
            this.TSShow.UseVisualStyleBackColor = true;
            // 
            // Serial_Caption
            // 
            this.Serial_Caption.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.Serial_Caption.Location = new System.Drawing.Point(107, 174);
            this.Serial_Caption.MaxLength = 100;
            this.Serial_Caption.Name = "Serial_Caption";
            this.Serial_Caption.Size = new System.Drawing.Size(170, 22);
            this.Serial_Caption.TabIndex = 1024;
            // 
            // Label98
            // 
            this.Label98.Location = new System.Drawing.Point(283, 177);
            this.Label98.Name = "Label98";
            this.Label98.Size = new System.Drawing.Size(127, 17);
            this.Label98.TabIndex = 1023;
            this.Label98.Text = "عنوان فیلد سریال :";
            this.Label98.TextAlign = ContentAlignment.MiddleRight;
            // 
            // T8Enable
            // 
            this.T8Enable.AutoSize = true;
            this.T8Enable.Location = new System.Drawing.Point(4, 147);
            this.T8Enable.Name = "T8Enable";
            this.T8Enable.Size = new System.Drawing.Size(97, 17);
            this.T8Enable.TabIndex = 1022;
            this.T8Enable.Text = "نمایش در کالاها";
            this.T8Enable.UseVisualStyleBackColor = true;
            // 
            // T7Enable
            // 
            this.T7Enable.AutoSize = true;
            this.T7Enable.Location = new System.Drawing.Point(4, 122);
            this.T7Enable.Name = "T7Enable";
            this.T7Enable.Size = new System.Drawing.Size(97, 17);
            this.T7Enable.TabIndex = 1021;
            this.T7Enable.Text = "نمایش در کالاها";
            this.T7Enable.UseVisualStyleBackColor = true;
            // 
            // T6Enable
            // 
            this.T6Enable.AutoSize = true;
            this.T6Enable.Location = new System.Drawing.Point(3, 94);
            this.T6Enable.Name = "T6Enable";
            this.T6Enable.Size = new System.Drawing.Size(97, 17);
            this.T6Enable.TabIndex = 1020;
            this.T6Enable.Text = "نمایش در کالاها";
            this.T6Enable.UseVisualStyleBackColor = true;
            // 
            // T4Enable
            // 
            this.T4Enable.AutoSize = true;
            this.T4Enable.Location = new System.Drawing.Point(439, 147);
            this.T4Enable.Name = "T4Enable";
            this.T4Enable.Size = new System.Drawing.Size(97, 17);
            this.T4Enable.TabIndex = 1019;
            this.T4Enable.Text = "نمایش در کالاها";
            this.T4Enable.UseVisualStyleBackColor = true;
            // 
            // T3Enable
            // 
            this.T3Enable.AutoSize = true;
            this.T3Enable.Location = new System.Drawing.Point(439, 122);
            this.T3Enable.Name = "T3Enable";
            this.T3Enable.Size = new System.Drawing.Size(97, 17);
            this.T3Enable.TabIndex = 1018;
            this.T3Enable.Text = "نمایش در کالاها";
            this.T3Enable.UseVisualStyleBackColor = true;
            // 
            // T2Enable
            // 
            this.T2Enable.AutoSize = true;
            this.T2Enable.Location = new System.Drawing.Point(439, 94);
            this.T2Enable.Name = "T2Enable";
            this.T2Enable.Size = new System.Drawing.Size(97, 17);
            this.T2Enable.TabIndex = 1017;
            this.T2Enable.Text = "نمایش در کالاها";
            this.T2Enable.UseVisualStyleBackColor = true;
            // 
            // T5Enable
            // 
            this.T5Enable.AutoSize = true;
            this.T5Enable.Location = new System.Drawing.Point(4, 66);
            this.T5Enable.Name = "T5Enable";
            this.T5Enable.Size = new System.Drawing.Size(97, 17);
            this.T5Enable.TabIndex = 1016;
            this.T5Enable.Text = "نمایش در کالاها";
            this.T5Enable.UseVisualStyleBackColor = true;
            // 
            // T1Enable
            // 
            this.T1Enable.AutoSize = true;
            this.T1Enable.Location = new System.Drawing.Point(439, 66);
            this.T1Enable.Name = "T1Enable";
            this.T1Enable.Size = new System.Drawing.Size(97, 17);
            this.T1Enable.TabIndex = 1015;
            this.T1Enable.Text = "نمایش در کالاها";
            this.T1Enable.UseVisualStyleBackColor = true;
            // 
            // CHChandVahedi
            // 
            this.CHChandVahedi.AutoSize = true;
            this.CHChandVahedi.Location = new System.Drawing.Point(613, 295);
            this.CHChandVahedi.Name = "CHChandVahedi";
            this.CHChandVahedi.Size = new System.Drawing.Size(196, 17);
            this.CHChandVahedi.TabIndex = 1011;
            this.CHChandVahedi.Text = "چند واحدی متغیر در کالاها فعال باشد";
            this.CHChandVahedi.UseVisualStyleBackColor = true;
            // 
            // CHBAutoSell
            // 
            this.CHBAutoSell.AutoSize = true;
            this.CHBAutoSell.Location = new System.Drawing.Point(442, 272);
            this.CHBAutoSell.Name = "CHBAutoSell";
            this.CHBAutoSell.Size = new System.Drawing.Size(367, 17);
            this.CHBAutoSell.TabIndex = 1010;
            this.CHBAutoSell.Text = "تغییر اتوماتیک قیمت های فروش پس از تغییر قیمت خرید برای تمامی کالاها";
            this.CHBAutoSell.UseVisualStyleBackColor = true;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(602, 340);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(216, 15);
            this.label35.TabIndex = 1008;
            this.label35.Text = "کالای جایگزین درصورت شناسایی نشدن کالا";
            this.label35.TextAlign = ContentAlignment.MiddleRight;
            // 
            // CHBPRD_Code
            // 
            this.CHBPRD_Code.AutoSize = true;
            this.CHBPRD_Code.Location = new System.Drawing.Point(416, 249);
            this.CHBPRD_Code.Name = "CHBPRD_Code";
            this.CHBPRD_Code.Size = new System.Drawing.Size(393, 17);
            this.CHBPRD_Code.TabIndex = 1007;
            this.CHBPRD_Code.Text = "درج کردن و جستجو در کد کالاها به صورت پیش فرض با کیبورد انگلیسی انجام گیرد";
            this.CHBPRD_Code.UseVisualStyleBackColor = true;
            // 
            // ProductsFullScreen
            // 
            this.ProductsFullScreen.AutoSize = true;
            this.ProductsFullScreen.Location = new System.Drawing.Point(631, 220);
            this.ProductsFullScreen.Name = "ProductsFullScreen";
            this.ProductsFullScreen.Size = new System.Drawing.Size(178, 17);
            this.ProductsFullScreen.TabIndex = 1003;
            this.ProductsFullScreen.Text = "صفحه کالاها بصورت بزرگ باز شود";
            this.ProductsFullScreen.UseVisualStyleBackColor = true;
            this.ProductsFullScreen.CheckedChanged += new System.EventHandler(this.ProductsFullScreen_CheckedChanged);
            // 
            // PicEnable
            // 
            this.PicEnable.AutoSize = true;
            this.PicEnable.Location = new System.Drawing.Point(693, 197);
            this.PicEnable.Name = "PicEnable";
            this.PicEnable.Size = new System.Drawing.Size(116, 17);
            this.PicEnable.TabIndex = 1002;
            this.PicEnable.Text = "نمایش تصاویر کالاها";
            this.PicEnable.UseVisualStyleBackColor = true;
            // 
            // Label729
            // 
            this.Label729.Location = new System.Drawing.Point(9, 7);
            this.Label729.Name = "Label729";
            this.Label729.RightToLeft = RightToLeft.No;
            this.Label729.Size = new System.Drawing.Size(831, 49);
            this.Label729.TabIndex = 1001;
            this.Label729.Text = resources.GetString("Label729.Text");
            this.Label729.TextAlign = ContentAlignment.MiddleRight;
            this.Label729.Visible = false;
            // 
            // BTNProductsTech
            // 
            this.BTNProductsTech.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BTNProductsTech.Location = new System.Drawing.Point(6, -1158);
            this.BTNProductsTech.Name = "BTNProductsTech";
            this.BTNProductsTech.Size = new System.Drawing.Size(837, 29);
            this.BTNProductsTech.TabIndex = 1000;
            this.BTNProductsTech.Text = "ذخیره";
            this.BTNProductsTech.UseVisualStyleBackColor = true;
            // 
            // Label71
            // 
            this.Label71.ForeColor = Color.DarkGray;
            this.Label71.Location = new System.Drawing.Point(9, 39);
            this.Label71.Name = "Label71";
            this.Label71.Size = new System.Drawing.Size(837, 17);
            this.Label71.TabIndex = 20;
            this.Label71.Text = "____________________________________________________________________________________________________________________________________________________________________";
            this.Label71.TextAlign = ContentAlignment.MiddleRight;
            this.Label71.Visible = false;
            // 
            // ProductsTech8
            // 
            this.ProductsTech8.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech8.Location = new System.Drawing.Point(107, 146);
            this.ProductsTech8.MaxLength = 100;
            this.ProductsTech8.Name = "ProductsTech8";
            this.ProductsTech8.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech8.TabIndex = 18;
            this.ProductsTech8.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label66
            // 
            this.Label66.Location = new System.Drawing.Point(283, 146);
            this.Label66.Name = "Label66";
            this.Label66.Size = new System.Drawing.Size(127, 17);
            this.Label66.TabIndex = 17;
            this.Label66.Text = "عنوان مشخصه فنی &8 :";
            this.Label66.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech7
            // 
            this.ProductsTech7.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech7.Location = new System.Drawing.Point(107, 118);
            this.ProductsTech7.MaxLength = 100;
            this.ProductsTech7.Name = "ProductsTech7";
            this.ProductsTech7.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech7.TabIndex = 16;
            this.ProductsTech7.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label67
            // 
            this.Label67.Location = new System.Drawing.Point(283, 118);
            this.Label67.Name = "Label67";
            this.Label67.Size = new System.Drawing.Size(127, 17);
            this.Label67.TabIndex = 15;
            this.Label67.Text = "عنوان مشخصه فنی &7 :";
            this.Label67.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech6
            // 
            this.ProductsTech6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech6.Location = new System.Drawing.Point(107, 90);
            this.ProductsTech6.MaxLength = 100;
            this.ProductsTech6.Name = "ProductsTech6";
            this.ProductsTech6.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech6.TabIndex = 14;
            this.ProductsTech6.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label68
            // 
            this.Label68.Location = new System.Drawing.Point(283, 90);
            this.Label68.Name = "Label68";
            this.Label68.Size = new System.Drawing.Size(127, 17);
            this.Label68.TabIndex = 13;
            this.Label68.Text = "عنوان مشخصه فنی &6 :";
            this.Label68.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech5
            // 
            this.ProductsTech5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech5.Location = new System.Drawing.Point(107, 62);
            this.ProductsTech5.MaxLength = 100;
            this.ProductsTech5.Name = "ProductsTech5";
            this.ProductsTech5.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech5.TabIndex = 12;
            this.ProductsTech5.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label69
            // 
            this.Label69.Location = new System.Drawing.Point(283, 65);
            this.Label69.Name = "Label69";
            this.Label69.Size = new System.Drawing.Size(127, 17);
            this.Label69.TabIndex = 11;
            this.Label69.Text = "عنوان مشخصه فنی &5 :";
            this.Label69.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech4
            // 
            this.ProductsTech4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech4.Location = new System.Drawing.Point(542, 146);
            this.ProductsTech4.MaxLength = 100;
            this.ProductsTech4.Name = "ProductsTech4";
            this.ProductsTech4.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech4.TabIndex = 10;
            this.ProductsTech4.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label65
            // 
            this.Label65.Location = new System.Drawing.Point(718, 146);
            this.Label65.Name = "Label65";
            this.Label65.Size = new System.Drawing.Size(127, 17);
            this.Label65.TabIndex = 9;
            this.Label65.Text = "عنوان مشخصه فنی &4 :";
            this.Label65.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech3
            // 
            this.ProductsTech3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech3.Location = new System.Drawing.Point(542, 118);
            this.ProductsTech3.MaxLength = 100;
            this.ProductsTech3.Name = "ProductsTech3";
            this.ProductsTech3.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech3.TabIndex = 8;
            this.ProductsTech3.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label64
            // 
            this.Label64.Location = new System.Drawing.Point(718, 118);
            this.Label64.Name = "Label64";
            this.Label64.Size = new System.Drawing.Size(127, 17);
            this.Label64.TabIndex = 7;
            this.Label64.Text = "عنوان مشخصه فنی &3 :";
            this.Label64.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech2
            // 
            this.ProductsTech2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech2.Location = new System.Drawing.Point(542, 90);
            this.ProductsTech2.MaxLength = 100;
            this.ProductsTech2.Name = "ProductsTech2";
            this.ProductsTech2.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech2.TabIndex = 6;
            this.ProductsTech2.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label63
            // 
            this.Label63.Location = new System.Drawing.Point(718, 90);
            this.Label63.Name = "Label63";
            this.Label63.Size = new System.Drawing.Size(127, 17);
            this.Label63.TabIndex = 5;
            this.Label63.Text = "عنوان مشخصه فنی &2 :";
            this.Label63.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ProductsTech1
            // 
            this.ProductsTech1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
            this.ProductsTech1.Location = new System.Drawing.Point(542, 62);
            this.ProductsTech1.MaxLength = 100;
            this.ProductsTech1.Name = "ProductsTech1";
            this.ProductsTech1.Size = new System.Drawing.Size(170, 22);
            this.ProductsTech1.TabIndex = 4;
            this.ProductsTech1.GotFocus += new System.EventHandler(this.ProductsTech1_GotFocus);
            // 
            // Label62
            // 
            this.Label62.Location = new System.Drawing.Point(718, 65);
            this.Label62.Name = "Label62";
            this.Label62.Size = new System.Drawing.Size(127, 17);
            this.Label62.TabIndex = 3;
            this.Label62.Text = "عنوان مشخصه فنی &1 :";
            this.Label62.TextAlign = ContentAlignment.MiddleRight;
            // 
            // PNLProductsFullScreen
            // 
            this.PNLProductsFullScreen.Controls.Add(this.ProductsMainH);
            this.PNLProductsFullScreen.Controls.Add(this.طو);
            this.PNLProductsFullScreen.Controls.Add(this.Label78);
            this.PNLProductsFullScreen.Controls.Add(this.ProductsMainW);
            this.PNLProductsFullScreen.Location = new System.Drawing.Point(216, 211);
            this.PNLProductsFullScreen.Name = "PNLProductsFullScreen";
            this.PNLProductsFullScreen.Size = new System.Drawing.Size(409, 32);
            this.PNLProductsFullScreen.TabIndex = 1006;
            // 
            // ProductsMainH
            // 
            this.ProductsMainH.Location = new System.Drawing.Point(166, 5);
            this.ProductsMainH.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.ProductsMainH.Name = "ProductsMainH";
            this.ProductsMainH.Size = new System.Drawing.Size(64, 21);
            this.ProductsMainH.TabIndex = 1005;
            this.ProductsMainH.TextAlign = HorizontalAlignment.Center;
            // 
            // طو
            // 
            this.طو.AutoSize = true;
            this.طو.Location = new System.Drawing.Point(354, 7);
            this.طو.Name = "طو";
            this.طو.Size = new System.Drawing.Size(39, 13);
            this.طو.TabIndex = 1004;
            this.طو.Text = "عرض :";
            // 
            // Label78
            // 
            this.Label78.AutoSize = true;
            this.Label78.Location = new System.Drawing.Point(236, 7);
            this.Label78.Name = "Label78";
            this.Label78.Size = new System.Drawing.Size(40, 13);
            this.Label78.TabIndex = 1004;
            this.Label78.Text = "ارتفاع :";
            // 
            // ProductsMainW
            // 
            this.ProductsMainW.Location = new System.Drawing.Point(284, 5);
            this.ProductsMainW.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.ProductsMainW.Name = "ProductsMainW";
            this.ProductsMainW.Size = new System.Drawing.Size(64, 21);
            this.ProductsMainW.TabIndex = 1005;
            this.ProductsMainW.TextAlign = HorizontalAlignment.Center;
            // 
            // TPPayamakSarresid
            // 
            this.TPPayamakSarresid.Controls.Add(this.GroupBox10);
            this.TPPayamakSarresid.Location = new System.Drawing.Point(4, 58);
            this.TPPayamakSarresid.Name = "TPPayamakSarresid";
            this.TPPayamakSarresid.Padding = new System.Windows.Forms.Padding(3);
            this.TPPayamakSarresid.Size = new System.Drawing.Size(849, 489);
            this.TPPayamakSarresid.TabIndex = 19;
            this.TPPayamakSarresid.Text = "پیــــامک ســر رسید";
            this.TPPayamakSarresid.UseVisualStyleBackColor = true;
            // 
            // GroupBox10
            // 
            this.GroupBox10.Controls.Add(this.btnPayamakSarresid_CompanyTel);
            this.GroupBox10.Controls.Add(this.btnPayamakSarresid_CompanyName);
            this.GroupBox10.Controls.Add(this.BTNPayamak_DeleteSelection);
            this.GroupBox10.Controls.Add(this.BTNPayamak_SelectionCust);
            this.GroupBox10.Controls.Add(this.TXTPayamak_SelectionCust);
            this.GroupBox10.Controls.Add(this.Label217);
            this.GroupBox10.Controls.Add(this.Panel3);
            this.GroupBox10.Controls.Add(this.TXTPayamak_Check_Count);
            this.GroupBox10.Controls.Add(this.Panel4);
            this.GroupBox10.Controls.Add(this.Label99);
            this.GroupBox10.Controls.Add(this.Panel5);
            this.GroupBox10.Controls.Add(this.CBPayamakCheck_Auto);
            this.GroupBox10.Controls.Add(this.Panel6);
            this.GroupBox10.Controls.Add(this.Panel7);
            this.GroupBox10.Location = new System.Drawing.Point(6, 6);
            this.GroupBox10.Name = "GroupBox10";
            this.GroupBox10.Size = new System.Drawing.Size(837, 480);
            this.GroupBox10.TabIndex = 44;
            this.GroupBox10.TabStop = false;
            // 
            // btnPayamakSarresid_CompanyTel
            // 
            this.btnPayamakSarresid_CompanyTel.Font = new Font("Tahoma", 8.25F);
            this.btnPayamakSarresid_CompanyTel.Location = new System.Drawing.Point(76, 391);
            this.btnPayamakSarresid_CompanyTel.Name = "btnPayamakSarresid_CompanyTel";
            this.btnPayamakSarresid_CompanyTel.Size = new System.Drawing.Size(64, 75);
            this.btnPayamakSarresid_CompanyTel.TabIndex = 101;
            this.btnPayamakSarresid_CompanyTel.Text = "تلفن فروشگاه";
            this.btnPayamakSarresid_CompanyTel.UseVisualStyleBackColor = true;
            this.btnPayamakSarresid_CompanyTel.Click += new System.EventHandler(this.btnSmsArgument_ShopPhone_Click);
            // 
            // btnPayamakSarresid_CompanyName
            // 
            this.btnPayamakSarresid_CompanyName.Font = new Font("Tahoma", 8.25F);
            this.btnPayamakSarresid_CompanyName.Location = new System.Drawing.Point(6, 391);
            this.btnPayamakSarresid_CompanyName.Name = "btnPayamakSarresid_CompanyName";
            this.btnPayamakSarresid_CompanyName.Size = new System.Drawing.Size(64, 75);
            this.btnPayamakSarresid_CompanyName.TabIndex = 100;
            this.btnPayamakSarresid_CompanyName.Text = "عنوان فروشگاه";
            this.btnPayamakSarresid_CompanyName.UseVisualStyleBackColor = true;
            this.btnPayamakSarresid_CompanyName.Click += new System.EventHandler(this.btnSmsArgument_ShopTitle_Click);
            // 
            // BTNPayamak_DeleteSelection
            // 
            this.BTNPayamak_DeleteSelection.BackgroundImageLayout = ImageLayout.Stretch;
            this.BTNPayamak_DeleteSelection.Font = new Font("Tahoma", 8.25F);
            this.BTNPayamak_DeleteSelection.Location = new System.Drawing.Point(296, 445);
            this.BTNPayamak_DeleteSelection.Name = "BTNPayamak_DeleteSelection";
            this.BTNPayamak_DeleteSelection.Size = new System.Drawing.Size(28, 21);
            this.BTNPayamak_DeleteSelection.TabIndex = 76;
            this.BTNPayamak_DeleteSelection.UseVisualStyleBackColor = true;
            this.BTNPayamak_DeleteSelection.Click += new System.EventHandler(this.BTNPayamak_DeleteSelection_Click);
            // 
            // BTNPayamak_SelectionCust
            // 
            this.BTNPayamak_SelectionCust.Font = new Font("Tahoma", 8.25F);
            this.BTNPayamak_SelectionCust.Location = new System.Drawing.Point(262, 445);
            this.BTNPayamak_SelectionCust.Name = "BTNPayamak_SelectionCust";
            this.BTNPayamak_SelectionCust.Size = new System.Drawing.Size(34, 21);
            this.BTNPayamak_SelectionCust.TabIndex = 75;
            this.BTNPayamak_SelectionCust.Text = "...";
            this.BTNPayamak_SelectionCust.UseVisualStyleBackColor = true;
            this.BTNPayamak_SelectionCust.Click += new System.EventHandler(this.BTNPayamak_SelectionCust_Click);
            // 
            // TXTPayamak_SelectionCust
            // 
            this.TXTPayamak_SelectionCust.Location = new System.Drawing.Point(325, 445);
            this.TXTPayamak_SelectionCust.MaxLength = 14;
            this.TXTPayamak_SelectionCust.Name = "TXTPayamak_SelectionCust";
            this.TXTPayamak_SelectionCust.ReadOnly = true;
            this.TXTPayamak_SelectionCust.Size = new System.Drawing.Size(204, 21);
            this.TXTPayamak_SelectionCust.TabIndex = 74;
            // 
            // Label217
            // 
            this.Label217.Location = new System.Drawing.Point(535, 444);
            this.Label217.Name = "Label217";
            this.Label217.Size = new System.Drawing.Size(289, 21);
            this.Label217.TabIndex = 73;
            this.Label217.Text = "عدم ارسال پیامک های سررسید برای گروه انتخابی اشخاص:";
            this.Label217.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Panel3
            // 
            this.Panel3.Controls.Add(this.BTNGN_Serial);
            this.Panel3.Controls.Add(this.BTNGN_Code);
            this.Panel3.Controls.Add(this.BTNGN_Date);
            this.Panel3.Controls.Add(this.BTNGN_Cust);
            this.Panel3.Controls.Add(this.TXTGN_Payamak);
            this.Panel3.Controls.Add(this.CHBGN);
            this.Panel3.Location = new System.Drawing.Point(6, 275);
            this.Panel3.Name = "Panel3";
            this.Panel3.Size = new System.Drawing.Size(417, 110);
            this.Panel3.TabIndex = 72;
            // 
            // BTNGN_Serial
            // 
            this.BTNGN_Serial.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNGN_Serial.Font = new Font("Tahoma", 8.25F);
            this.BTNGN_Serial.Location = new System.Drawing.Point(201, 81);
            this.BTNGN_Serial.Name = "BTNGN_Serial";
            this.BTNGN_Serial.Size = new System.Drawing.Size(81, 25);
            this.BTNGN_Serial.TabIndex = 69;
            this.BTNGN_Serial.Text = "سریال";
            this.BTNGN_Serial.UseVisualStyleBackColor = true;
            this.BTNGN_Serial.Click += new System.EventHandler(this.BTNGN_Serial_Click);
            // 
            // BTNGN_Code
            // 
            this.BTNGN_Code.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNGN_Code.Font = new Font("Tahoma", 8.25F);
            this.BTNGN_Code.Location = new System.Drawing.Point(120, 81);
            this.BTNGN_Code.Name = "BTNGN_Code";
            this.BTNGN_Code.Size = new System.Drawing.Size(75, 25);
            this.BTNGN_Code.TabIndex = 68;
            this.BTNGN_Code.Text = "کد گارانتی";
            this.BTNGN_Code.UseVisualStyleBackColor = true;
            this.BTNGN_Code.Click += new System.EventHandler(this.BTNGN_Code_Click);
            // 
            // BTNGN_Date
            // 
            this.BTNGN_Date.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNGN_Date.Font = new Font("Tahoma", 8.25F);
            this.BTNGN_Date.Location = new System.Drawing.Point(3, 81);
            this.BTNGN_Date.Name = "BTNGN_Date";
            this.BTNGN_Date.Size = new System.Drawing.Size(111, 25);
            this.BTNGN_Date.TabIndex = 67;
            this.BTNGN_Date.Text = "تاریخ اتمام گارانتی";
            this.BTNGN_Date.UseVisualStyleBackColor = true;
            this.BTNGN_Date.Click += new System.EventHandler(this.BTNGN_Date_Click);
            // 
            // BTNGN_Cust
            // 
            this.BTNGN_Cust.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNGN_Cust.Font = new Font("Tahoma", 8.25F);
            this.BTNGN_Cust.Location = new System.Drawing.Point(288, 81);
            this.BTNGN_Cust.Name = "BTNGN_Cust";
            this.BTNGN_Cust.Size = new System.Drawing.Size(78, 25);
            this.BTNGN_Cust.TabIndex = 66;
            this.BTNGN_Cust.Text = "طرف حساب";
            this.BTNGN_Cust.UseVisualStyleBackColor = true;
            this.BTNGN_Cust.Click += new System.EventHandler(this.BTNGN_Cust_Click);
            // 
            // TXTGN_Payamak
            // 
            this.TXTGN_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TXTGN_Payamak.Location = new System.Drawing.Point(3, 6);
            this.TXTGN_Payamak.Multiline = true;
            this.TXTGN_Payamak.Name = "TXTGN_Payamak";
            this.TXTGN_Payamak.ScrollBars = ScrollBars.Both;
            this.TXTGN_Payamak.Size = new System.Drawing.Size(287, 64);
            this.TXTGN_Payamak.TabIndex = 52;
            this.TXTGN_Payamak.Enter += new System.EventHandler(this.TXT_PayamakTemplateMessage_Enter);
            this.TXTGN_Payamak.Leave += new System.EventHandler(this.TXT_PayamakTemplateMessage_Leave);
            // 
            // CHBGN
            // 
            this.CHBGN.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHBGN.Font = new Font("Tahoma", 8.25F);
            this.CHBGN.Location = new System.Drawing.Point(296, 8);
            this.CHBGN.Name = "CHBGN";
            this.CHBGN.Size = new System.Drawing.Size(115, 17);
            this.CHBGN.TabIndex = 47;
            this.CHBGN.Text = "پیامک اتمام گارانتی";
            this.CHBGN.UseVisualStyleBackColor = true;
            this.CHBGN.CheckedChanged += new System.EventHandler(this.CHBGN_CheckedChanged);
            // 
            // TXTPayamak_Check_Count
            // 
            this.TXTPayamak_Check_Count.Location = new System.Drawing.Point(626, 391);
            this.TXTPayamak_Check_Count.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.TXTPayamak_Check_Count.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTPayamak_Check_Count.Name = "TXTPayamak_Check_Count";
            this.TXTPayamak_Check_Count.Size = new System.Drawing.Size(36, 21);
            this.TXTPayamak_Check_Count.TabIndex = 50;
            this.TXTPayamak_Check_Count.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // Panel4
            // 
            this.Panel4.Controls.Add(this.BTNNO_CheckM);
            this.Panel4.Controls.Add(this.BTNDate_CheckM);
            this.Panel4.Controls.Add(this.BTNPrice_CheckM);
            this.Panel4.Controls.Add(this.BTNCust_CheckM);
            this.Panel4.Controls.Add(this.TXTCheckM_Payamak);
            this.Panel4.Controls.Add(this.CBCheckM_Payamak);
            this.Panel4.Location = new System.Drawing.Point(430, 16);
            this.Panel4.Name = "Panel4";
            this.Panel4.Size = new System.Drawing.Size(401, 125);
            this.Panel4.TabIndex = 68;
            // 
            // BTNNO_CheckM
            // 
            this.BTNNO_CheckM.Font = new Font("Tahoma", 8.25F);
            this.BTNNO_CheckM.Location = new System.Drawing.Point(162, 88);
            this.BTNNO_CheckM.Name = "BTNNO_CheckM";
            this.BTNNO_CheckM.Size = new System.Drawing.Size(73, 25);
            this.BTNNO_CheckM.TabIndex = 58;
            this.BTNNO_CheckM.Text = "شماره چک";
            this.BTNNO_CheckM.UseVisualStyleBackColor = true;
            this.BTNNO_CheckM.Click += new System.EventHandler(this.BTNNO_CheckM_Click);
            // 
            // BTNDate_CheckM
            // 
            this.BTNDate_CheckM.Font = new Font("Tahoma", 8.25F);
            this.BTNDate_CheckM.Location = new System.Drawing.Point(81, 88);
            this.BTNDate_CheckM.Name = "BTNDate_CheckM";
            this.BTNDate_CheckM.Size = new System.Drawing.Size(75, 25);
            this.BTNDate_CheckM.TabIndex = 57;
            this.BTNDate_CheckM.Text = "تاریخ چک";
            this.BTNDate_CheckM.UseVisualStyleBackColor = true;
            this.BTNDate_CheckM.Click += new System.EventHandler(this.BTNDate_CheckM_Click);
            // 
            // BTNPrice_CheckM
            // 
            this.BTNPrice_CheckM.Font = new Font("Tahoma", 8.25F);
            this.BTNPrice_CheckM.Location = new System.Drawing.Point(3, 88);
            this.BTNPrice_CheckM.Name = "BTNPrice_CheckM";
            this.BTNPrice_CheckM.Size = new System.Drawing.Size(72, 25);
            this.BTNPrice_CheckM.TabIndex = 56;
            this.BTNPrice_CheckM.Text = "مبلغ چک";
            this.BTNPrice_CheckM.UseVisualStyleBackColor = true;
            this.BTNPrice_CheckM.Click += new System.EventHandler(this.BTNPrice_CheckM_Click);
            // 
            // BTNCust_CheckM
            // 
            this.BTNCust_CheckM.Font = new Font("Tahoma", 8.25F);
            this.BTNCust_CheckM.Location = new System.Drawing.Point(241, 88);
            this.BTNCust_CheckM.Name = "BTNCust_CheckM";
            this.BTNCust_CheckM.Size = new System.Drawing.Size(65, 25);
            this.BTNCust_CheckM.TabIndex = 55;
            this.BTNCust_CheckM.Text = " پردازنده";
            this.BTNCust_CheckM.UseVisualStyleBackColor = true;
            this.BTNCust_CheckM.Click += new System.EventHandler(this.BTNCust_CheckM_Click);
            // 
            // TXTCheckM_Payamak
            // 
            this.TXTCheckM_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.TXTCheckM_Payamak.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(178));
            this.TXTCheckM_Payamak.Location = new System.Drawing.Point(3, 4);
            this.TXTCheckM_Payamak.Multiline = true;
            this.TXTCheckM_Payamak.Name = "TXTCheckM_Payamak";
            this.TXTCheckM_Payamak.ScrollBars = ScrollBars.Both;
            this.TXTCheckM_Payamak.Size = new System.Drawing.Size(287, 78);
            this.TXTCheckM_Payamak.TabIndex = 42;
            this.TXTCheckM_Payamak.Enter += new System.EventHandler(this.TXT_PayamakTemplateMessage_Enter);
            this.TXTCheckM_Payamak.Leave += new System.EventHandler(this.TXT_PayamakTemplateMessage_Leave);
            // 
            // CBCheckM_Payamak
            // 
            this.CBCheckM_Payamak.Font = new Font("Tahoma", 8.25F);
            this.CBCheckM_Payamak.Location = new System.Drawing.Point(289, 14);
            this.CBCheckM_Payamak.Name = "CBCheckM_Payamak";
            this.CBCheckM_Payamak.Size = new System.Drawing.Size(110, 17);
            this.CBCheckM_Payamak.TabIndex = 46;
            this.CBCheckM_Payamak.Text = "چک های دریافتنی";
            this.CBCheckM_Payamak.UseVisualStyleBackColor = true;
            this.CBCheckM_Payamak.CheckedChanged += new System.EventHandler(this.CBCheckM_Payamak_CheckedChanged);
            // 
            // Label99
            // 
            this.Label99.Location = new System.Drawing.Point(502, 391);
            this.Label99.Name = "Label99";
            this.Label99.Size = new System.Drawing.Size(120, 21);
            this.Label99.TabIndex = 49;
            this.Label99.Text = "روز قبل از سررسید";
            this.Label99.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Panel5
            // 
            this.Panel5.Controls.Add(this.button1BTNCheckSH_Bank);
            this.Panel5.Controls.Add(this.BTNCheckSH_Bank);
            this.Panel5.Controls.Add(this.BTNCheckSH_NU);
            this.Panel5.Controls.Add(this.BTNCheckSH_Date);
            this.Panel5.Controls.Add(this.BTNCheckSH_Price);
            this.Panel5.Controls.Add(this.BTN_CheckSH_Girande);
            this.Panel5.Controls.Add(this.TXTCheckSH_Payamak);
            this.Panel5.Controls.Add(this.CBCheckSH_Payamak);
            this.Panel5.Location = new System.Drawing.Point(6, 16);
            this.Panel5.Name = "Panel5";
            this.Panel5.Size = new System.Drawing.Size(415, 125);
            this.Panel5.TabIndex = 69;
            // 
            // button1BTNCheckSH_Bank
            // 
            this.button1BTNCheckSH_Bank.Font = new Font("Tahoma", 8.25F);
            this.button1BTNCheckSH_Bank.Location = new System.Drawing.Point(193, 66);
            this.button1BTNCheckSH_Bank.Name = "button1BTNCheckSH_Bank";
            this.button1BTNCheckSH_Bank.Size = new System.Drawing.Size(95, 25);
            this.button1BTNCheckSH_Bank.TabIndex = 64;
            this.button1BTNCheckSH_Bank.Text = "موجودی بانک";
            this.button1BTNCheckSH_Bank.UseVisualStyleBackColor = true;
            this.button1BTNCheckSH_Bank.Click += new System.EventHandler(this.button1BTNCheckSH_Bank_Click);
            // 
            // BTNCheckSH_Bank
            // 
            this.BTNCheckSH_Bank.Font = new Font("Tahoma", 8.25F);
            this.BTNCheckSH_Bank.Location = new System.Drawing.Point(98, 66);
            this.BTNCheckSH_Bank.Name = "BTNCheckSH_Bank";
            this.BTNCheckSH_Bank.Size = new System.Drawing.Size(89, 25);
            this.BTNCheckSH_Bank.TabIndex = 63;
            this.BTNCheckSH_Bank.Text = "نام بانک";
            this.BTNCheckSH_Bank.UseVisualStyleBackColor = true;
            this.BTNCheckSH_Bank.Click += new System.EventHandler(this.BTNCheckSH_Bank_Click);
            // 
            // BTNCheckSH_NU
            // 
            this.BTNCheckSH_NU.Font = new Font("Tahoma", 8.25F);
            this.BTNCheckSH_NU.Location = new System.Drawing.Point(193, 97);
            this.BTNCheckSH_NU.Name = "BTNCheckSH_NU";
            this.BTNCheckSH_NU.Size = new System.Drawing.Size(95, 25);
            this.BTNCheckSH_NU.TabIndex = 62;
            this.BTNCheckSH_NU.Text = "شماره چک";
            this.BTNCheckSH_NU.UseVisualStyleBackColor = true;
            this.BTNCheckSH_NU.Click += new System.EventHandler(this.BTNCheckSH_NU_Click);
            // 
            // BTNCheckSH_Date
            // 
            this.BTNCheckSH_Date.Font = new Font("Tahoma", 8.25F);
            this.BTNCheckSH_Date.Location = new System.Drawing.Point(98, 97);
            this.BTNCheckSH_Date.Name = "BTNCheckSH_Date";
            this.BTNCheckSH_Date.Size = new System.Drawing.Size(89, 25);
            this.BTNCheckSH_Date.TabIndex = 61;
            this.BTNCheckSH_Date.Text = "تاریخ چک";
            this.BTNCheckSH_Date.UseVisualStyleBackColor = true;
            this.BTNCheckSH_Date.Click += new System.EventHandler(this.BTNCheckSH_Date_Click);
            // 
            // BTNCheckSH_Price
            // 
            this.BTNCheckSH_Price.Font = new Font("Tahoma", 8.25F);
            this.BTNCheckSH_Price.Location = new System.Drawing.Point(3, 97);
            this.BTNCheckSH_Price.Name = "BTNCheckSH_Price";
            this.BTNCheckSH_Price.Size = new System.Drawing.Size(89, 25);
            this.BTNCheckSH_Price.TabIndex = 60;
            this.BTNCheckSH_Price.Text = "مبلغ چک";
            this.BTNCheckSH_Price.UseVisualStyleBackColor = true;
            this.BTNCheckSH_Price.Click += new System.EventHandler(this.BTNCheckSH_Price_Click);
            // 
            // BTN_CheckSH_Girande
            // 
            this.BTN_CheckSH_Girande.Font = new Font("Tahoma", 8.25F);
            this.BTN_CheckSH_Girande.Location = new System.Drawing.Point(3, 66);
            this.BTN_CheckSH_Girande.Name = "BTN_CheckSH_Girande";
            this.BTN_CheckSH_Girande.Size = new System.Drawing.Size(89, 25);
            this.BTN_CheckSH_Girande.TabIndex = 59;
            this.BTN_CheckSH_Girande.Text = " گیرنده";
            this.BTN_CheckSH_Girande.UseVisualStyleBackColor = true;
            this.BTN_CheckSH_Girande.Click += new System.EventHandler(this.BTN_CheckSH_Girande_Click);
            // 
            // TXTCheckSH_Payamak
            // 
            this.TXTCheckSH_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.TXTCheckSH_Payamak.Font = new Font("Tahoma", 8.25F);
            this.TXTCheckSH_Payamak.Location = new System.Drawing.Point(3, 4);
            this.TXTCheckSH_Payamak.Multiline = true;
            this.TXTCheckSH_Payamak.Name = "TXTCheckSH_Payamak";
            this.TXTCheckSH_Payamak.ScrollBars = ScrollBars.Both;
            this.TXTCheckSH_Payamak.Size = new System.Drawing.Size(282, 59);
            this.TXTCheckSH_Payamak.TabIndex = 50;
            this.TXTCheckSH_Payamak.TabStop = false;
            this.TXTCheckSH_Payamak.Enter += new System.EventHandler(this.TXT_PayamakTemplateMessage_Enter);
            this.TXTCheckSH_Payamak.Leave += new System.EventHandler(this.TXT_PayamakTemplateMessage_Leave);
            // 
            // CBCheckSH_Payamak
            // 
            this.CBCheckSH_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBCheckSH_Payamak.Font = new Font("Tahoma", 8.25F);
            this.CBCheckSH_Payamak.Location = new System.Drawing.Point(235, 17);
            this.CBCheckSH_Payamak.Name = "CBCheckSH_Payamak";
            this.CBCheckSH_Payamak.Size = new System.Drawing.Size(172, 17);
            this.CBCheckSH_Payamak.TabIndex = 48;
            this.CBCheckSH_Payamak.Text = "چک های پرداختنی";
            this.CBCheckSH_Payamak.UseVisualStyleBackColor = true;
            this.CBCheckSH_Payamak.CheckedChanged += new System.EventHandler(this.CBCheckSH_Payamak_CheckedChanged);
            // 
            // CBPayamakCheck_Auto
            // 
            this.CBPayamakCheck_Auto.Location = new System.Drawing.Point(665, 391);
            this.CBPayamakCheck_Auto.Name = "CBPayamakCheck_Auto";
            this.CBPayamakCheck_Auto.Size = new System.Drawing.Size(168, 21);
            this.CBPayamakCheck_Auto.TabIndex = 48;
            this.CBPayamakCheck_Auto.Text = "ارسال پیامک به صورت خودکار ";
            this.CBPayamakCheck_Auto.UseVisualStyleBackColor = true;
            // 
            // Panel6
            // 
            this.Panel6.Controls.Add(this.BTNCount_GhestM);
            this.Panel6.Controls.Add(this.TXTGhestM_PayamakMoavagh);
            this.Panel6.Controls.Add(this.CBSendGhestM_Moavagh);
            this.Panel6.Controls.Add(this.BTNNO_GhestM);
            this.Panel6.Controls.Add(this.BTNDate_GhestM);
            this.Panel6.Controls.Add(this.BTNPrice_GhestM);
            this.Panel6.Controls.Add(this.BTNPardazande_GhestM);
            this.Panel6.Controls.Add(this.TXTGhestM_Payamak);
            this.Panel6.Controls.Add(this.CBGhestM_Payamak);
            this.Panel6.Location = new System.Drawing.Point(433, 147);
            this.Panel6.Name = "Panel6";
            this.Panel6.Size = new System.Drawing.Size(401, 238);
            this.Panel6.TabIndex = 70;
            // 
            // BTNCount_GhestM
            // 
            this.BTNCount_GhestM.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNCount_GhestM.Font = new Font("Tahoma", 8.25F);
            this.BTNCount_GhestM.Location = new System.Drawing.Point(312, 208);
            this.BTNCount_GhestM.Name = "BTNCount_GhestM";
            this.BTNCount_GhestM.Size = new System.Drawing.Size(57, 25);
            this.BTNCount_GhestM.TabIndex = 72;
            this.BTNCount_GhestM.Text = "تعداد";
            this.BTNCount_GhestM.UseVisualStyleBackColor = true;
            this.BTNCount_GhestM.Click += new System.EventHandler(this.BTNCount_GhestM_Click);
            // 
            // TXTGhestM_PayamakMoavagh
            // 
            this.TXTGhestM_PayamakMoavagh.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TXTGhestM_PayamakMoavagh.Location = new System.Drawing.Point(3, 31);
            this.TXTGhestM_PayamakMoavagh.Multiline = true;
            this.TXTGhestM_PayamakMoavagh.Name = "TXTGhestM_PayamakMoavagh";
            this.TXTGhestM_PayamakMoavagh.ScrollBars = ScrollBars.Both;
            this.TXTGhestM_PayamakMoavagh.Size = new System.Drawing.Size(185, 171);
            this.TXTGhestM_PayamakMoavagh.TabIndex = 71;
            this.TXTGhestM_PayamakMoavagh.Enter += new System.EventHandler(this.TXT_PayamakTemplateMessage_Enter);
            this.TXTGhestM_PayamakMoavagh.Leave += new System.EventHandler(this.TXT_PayamakTemplateMessage_Leave);
            // 
            // CBSendGhestM_Moavagh
            // 
            this.CBSendGhestM_Moavagh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBSendGhestM_Moavagh.Font = new Font("Tahoma", 8.25F);
            this.CBSendGhestM_Moavagh.Location = new System.Drawing.Point(90, 8);
            this.CBSendGhestM_Moavagh.Name = "CBSendGhestM_Moavagh";
            this.CBSendGhestM_Moavagh.Size = new System.Drawing.Size(98, 17);
            this.CBSendGhestM_Moavagh.TabIndex = 70;
            this.CBSendGhestM_Moavagh.Text = "اقساط معوق:";
            this.CBSendGhestM_Moavagh.UseVisualStyleBackColor = true;
            this.CBSendGhestM_Moavagh.CheckedChanged += new System.EventHandler(this.CBSendGhestM_Moavagh_CheckedChanged);
            // 
            // BTNNO_GhestM
            // 
            this.BTNNO_GhestM.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNNO_GhestM.Font = new Font("Tahoma", 8.25F);
            this.BTNNO_GhestM.Location = new System.Drawing.Point(162, 209);
            this.BTNNO_GhestM.Name = "BTNNO_GhestM";
            this.BTNNO_GhestM.Size = new System.Drawing.Size(81, 25);
            this.BTNNO_GhestM.TabIndex = 69;
            this.BTNNO_GhestM.Text = "شماره قسط";
            this.BTNNO_GhestM.UseVisualStyleBackColor = true;
            this.BTNNO_GhestM.Click += new System.EventHandler(this.BTNNO_GhestM_Click);
            // 
            // BTNDate_GhestM
            // 
            this.BTNDate_GhestM.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNDate_GhestM.Font = new Font("Tahoma", 8.25F);
            this.BTNDate_GhestM.Location = new System.Drawing.Point(81, 209);
            this.BTNDate_GhestM.Name = "BTNDate_GhestM";
            this.BTNDate_GhestM.Size = new System.Drawing.Size(75, 25);
            this.BTNDate_GhestM.TabIndex = 68;
            this.BTNDate_GhestM.Text = "تاریخ قسط";
            this.BTNDate_GhestM.UseVisualStyleBackColor = true;
            this.BTNDate_GhestM.Click += new System.EventHandler(this.BTNDate_GhestM_Click);
            // 
            // BTNPrice_GhestM
            // 
            this.BTNPrice_GhestM.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNPrice_GhestM.Font = new Font("Tahoma", 8.25F);
            this.BTNPrice_GhestM.Location = new System.Drawing.Point(3, 209);
            this.BTNPrice_GhestM.Name = "BTNPrice_GhestM";
            this.BTNPrice_GhestM.Size = new System.Drawing.Size(72, 25);
            this.BTNPrice_GhestM.TabIndex = 67;
            this.BTNPrice_GhestM.Text = "مبلغ قسط";
            this.BTNPrice_GhestM.UseVisualStyleBackColor = true;
            this.BTNPrice_GhestM.Click += new System.EventHandler(this.BTNPrice_GhestM_Click);
            // 
            // BTNPardazande_GhestM
            // 
            this.BTNPardazande_GhestM.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNPardazande_GhestM.Font = new Font("Tahoma", 8.25F);
            this.BTNPardazande_GhestM.Location = new System.Drawing.Point(249, 209);
            this.BTNPardazande_GhestM.Name = "BTNPardazande_GhestM";
            this.BTNPardazande_GhestM.Size = new System.Drawing.Size(57, 25);
            this.BTNPardazande_GhestM.TabIndex = 66;
            this.BTNPardazande_GhestM.Text = " پردازنده";
            this.BTNPardazande_GhestM.UseVisualStyleBackColor = true;
            this.BTNPardazande_GhestM.Click += new System.EventHandler(this.BTNPardazande_GhestM_Click);
            // 
            // TXTGhestM_Payamak
            // 
            this.TXTGhestM_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TXTGhestM_Payamak.Location = new System.Drawing.Point(209, 31);
            this.TXTGhestM_Payamak.Multiline = true;
            this.TXTGhestM_Payamak.Name = "TXTGhestM_Payamak";
            this.TXTGhestM_Payamak.ScrollBars = ScrollBars.Both;
            this.TXTGhestM_Payamak.Size = new System.Drawing.Size(181, 171);
            this.TXTGhestM_Payamak.TabIndex = 52;
            this.TXTGhestM_Payamak.Enter += new System.EventHandler(this.TXT_PayamakTemplateMessage_Enter);
            this.TXTGhestM_Payamak.Leave += new System.EventHandler(this.TXT_PayamakTemplateMessage_Leave);
            // 
            // CBGhestM_Payamak
            // 
            this.CBGhestM_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBGhestM_Payamak.Font = new Font("Tahoma", 8.25F);
            this.CBGhestM_Payamak.Location = new System.Drawing.Point(292, 8);
            this.CBGhestM_Payamak.Name = "CBGhestM_Payamak";
            this.CBGhestM_Payamak.Size = new System.Drawing.Size(98, 17);
            this.CBGhestM_Payamak.TabIndex = 47;
            this.CBGhestM_Payamak.Text = "اقساط دریافتنی";
            this.CBGhestM_Payamak.UseVisualStyleBackColor = true;
            this.CBGhestM_Payamak.CheckedChanged += new System.EventHandler(this.CBGhestM_Payamak_CheckedChanged);
        }
    }
}
