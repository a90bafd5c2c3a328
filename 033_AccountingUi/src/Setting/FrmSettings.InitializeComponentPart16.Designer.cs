namespace AccountingUi.Setting;

using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;

public partial class FrmSettings : AccountingBaseForm
{
    [DebuggerStepThrough]
    private void InitializeComponentPart16()
    {
       this.ucAmaniVorodColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAmaniVorodColor.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodColor.HexColor = null;
            this.ucAmaniVorodColor.Location = new System.Drawing.Point(8, 227);
            this.ucAmaniVorodColor.Margin = new System.Windows.Forms.Padding(5);
            this.ucAmaniVorodColor.Name = "ucAmaniVorodColor";
            this.ucAmaniVorodColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodColor.Size = new System.Drawing.Size(372, 35);
            this.ucAmaniVorodColor.TabIndex = 0;
            this.ucAmaniVorodColor.Title = "[رنگ زمینه فاکتور امانی وارده:]";
            // 
            // ucBuyColor
            // 
            this.ucBuyColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBuyColor.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyColor.HexColor = null;
            this.ucBuyColor.Location = new System.Drawing.Point(8, 90);
            this.ucBuyColor.Margin = new System.Windows.Forms.Padding(5);
            this.ucBuyColor.Name = "ucBuyColor";
            this.ucBuyColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyColor.Size = new System.Drawing.Size(372, 35);
            this.ucBuyColor.TabIndex = 0;
            this.ucBuyColor.Title = "[رنگ زمینه فاکتور خرید:]";
            // 
            // ucZayeatColor
            // 
            this.ucZayeatColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucZayeatColor.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatColor.HexColor = null;
            this.ucZayeatColor.Location = new System.Drawing.Point(8, 159);
            this.ucZayeatColor.Margin = new System.Windows.Forms.Padding(5);
            this.ucZayeatColor.Name = "ucZayeatColor";
            this.ucZayeatColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatColor.Size = new System.Drawing.Size(372, 35);
            this.ucZayeatColor.TabIndex = 0;
            this.ucZayeatColor.Title = "[رنگ زمینه فاکتور ضایعات:]";
            // 
            // ucSellColor
            // 
            this.ucSellColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSellColor.BackColor = System.Drawing.Color.Transparent;
            this.ucSellColor.HexColor = null;
            this.ucSellColor.Location = new System.Drawing.Point(8, 22);
            this.ucSellColor.Margin = new System.Windows.Forms.Padding(5);
            this.ucSellColor.Name = "ucSellColor";
            this.ucSellColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellColor.Size = new System.Drawing.Size(372, 35);
            this.ucSellColor.TabIndex = 0;
            this.ucSellColor.Title = "[رنگ زمینه فاکتور فروش:]";
            this.TP_CRM.Controls.Add(this.chbIsStart);
            this.TP_CRM.Controls.Add(this.txtDisposeNotification);
            this.TP_CRM.Controls.Add(this.label313);
            this.TP_CRM.Controls.Add(this.label312);
            this.TP_CRM.Location = new System.Drawing.Point(4, 76);
            this.TP_CRM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TP_CRM.Name = "TP_CRM";
            this.TP_CRM.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TP_CRM.Size = new System.Drawing.Size(992, 471);
            this.TP_CRM.TabIndex = 29;
            this.TP_CRM.Text = "[تنظیمات عمومی]";
            this.TP_CRM.UseVisualStyleBackColor = true;
            // 
            // chbIsStart
            // 
            this.chbIsStart.AutoSize = true;
            this.chbIsStart.Location = new System.Drawing.Point(593, 23);
            this.chbIsStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbIsStart.Name = "chbIsStart";
            this.chbIsStart.Size = new System.Drawing.Size(329, 17);
            this.chbIsStart.TabIndex = 32;
            this.chbIsStart.Text = "[به محض بالا آمدن ویندوز، برنامه حسابداری شروع به فعالیت نماید]";
            this.chbIsStart.UseVisualStyleBackColor = true;
            // 
            // txtDisposeNotification
            // 
            this.txtDisposeNotification.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDisposeNotification.Location = new System.Drawing.Point(635, 47);
            this.txtDisposeNotification.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDisposeNotification.Name = "txtDisposeNotification";
            this.txtDisposeNotification.Size = new System.Drawing.Size(108, 21);
            this.txtDisposeNotification.TabIndex = 7;
            // 
            // label313
            // 
            this.label313.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label313.AutoSize = true;
            this.label313.Location = new System.Drawing.Point(593, 50);
            this.label313.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label313.Name = "label313";
            this.label313.Size = new System.Drawing.Size(34, 13);
            this.label313.TabIndex = 6;
            this.label313.Text = "[ثانیه]";
            // 
            // label312
            // 
            this.label312.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label312.AutoSize = true;
            this.label312.Location = new System.Drawing.Point(751, 50);
            this.label312.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label312.Name = "label312";
            this.label312.Size = new System.Drawing.Size(174, 13);
            this.label312.TabIndex = 6;
            this.label312.Text = "[حداکثر زمان نمایش اعلان کالرآیدی:]";
           this.tabPage1.Controls.Add(this.cmbKiosk_Currency);
            this.tabPage1.Controls.Add(this.chbKiosk_AuthorizeByCard);
            this.tabPage1.Controls.Add(this.chbKiosk_AuthorizeByUserName);
            this.tabPage1.Controls.Add(this.chbKiosk_AuthorizeByMobile);
            this.tabPage1.Controls.Add(this.chbKiosk_AuthorizeByCode);
            this.tabPage1.Controls.Add(this.label393);
            this.tabPage1.Controls.Add(this.btnKiosk_ProductGroupSelect);
            this.tabPage1.Controls.Add(this.lblKiosk_ProductGroupName);
            this.tabPage1.Controls.Add(this.label391);
            this.tabPage1.Controls.Add(this.rbtnKiosk_DarkTheme);
            this.tabPage1.Controls.Add(this.label392);
            this.tabPage1.Controls.Add(this.rbtnKiosk_LightTheme);
            this.tabPage1.Controls.Add(this.txtKiosk_MenuTitle);
            this.tabPage1.Controls.Add(this.chbKiosk_ShowServeType);
            this.tabPage1.Controls.Add(this.chbKiosk_ShowPopularProduct);
            this.tabPage1.Controls.Add(this.label251);
            this.tabPage1.Location = new System.Drawing.Point(4, 76);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(992, 471);
            this.tabPage1.TabIndex = 31;
            this.tabPage1.Text = "[کیوسک سفارش گیر]";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cmbKiosk_Currency
            // 
            this.cmbKiosk_Currency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbKiosk_Currency.DataSource = this.currencyBindingSource;
            this.cmbKiosk_Currency.DisplayMember = "CurrencyName";
            this.cmbKiosk_Currency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKiosk_Currency.FormattingEnabled = true;
            this.cmbKiosk_Currency.Location = new System.Drawing.Point(630, 159);
            this.cmbKiosk_Currency.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbKiosk_Currency.Name = "cmbKiosk_Currency";
            this.cmbKiosk_Currency.Size = new System.Drawing.Size(265, 21);
            this.cmbKiosk_Currency.TabIndex = 1057;
            this.cmbKiosk_Currency.ValueMember = "Currency";
            // 
            // chbKiosk_AuthorizeByCard
            // 
            this.chbKiosk_AuthorizeByCard.AutoSize = true;
            this.chbKiosk_AuthorizeByCard.Location = new System.Drawing.Point(375, 94);
            this.chbKiosk_AuthorizeByCard.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_AuthorizeByCard.Name = "chbKiosk_AuthorizeByCard";
            this.chbKiosk_AuthorizeByCard.Size = new System.Drawing.Size(168, 17);
            this.chbKiosk_AuthorizeByCard.TabIndex = 1056;
            this.chbKiosk_AuthorizeByCard.Text = "[احراز هویت با کارت فعال باشد]";
            this.chbKiosk_AuthorizeByCard.UseVisualStyleBackColor = true;
            // 
            // chbKiosk_AuthorizeByUserName
            // 
            this.chbKiosk_AuthorizeByUserName.AutoSize = true;
            this.chbKiosk_AuthorizeByUserName.Location = new System.Drawing.Point(350, 71);
            this.chbKiosk_AuthorizeByUserName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_AuthorizeByUserName.Name = "chbKiosk_AuthorizeByUserName";
            this.chbKiosk_AuthorizeByUserName.Size = new System.Drawing.Size(193, 17);
            this.chbKiosk_AuthorizeByUserName.TabIndex = 1056;
            this.chbKiosk_AuthorizeByUserName.Text = "[احراز هویت با نام کاربری فعال باشد]";
            this.chbKiosk_AuthorizeByUserName.UseVisualStyleBackColor = true;
            // 
            // chbKiosk_AuthorizeByMobile
            // 
            this.chbKiosk_AuthorizeByMobile.AutoSize = true;
            this.chbKiosk_AuthorizeByMobile.Location = new System.Drawing.Point(335, 48);
            this.chbKiosk_AuthorizeByMobile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_AuthorizeByMobile.Name = "chbKiosk_AuthorizeByMobile";
            this.chbKiosk_AuthorizeByMobile.Size = new System.Drawing.Size(208, 17);
            this.chbKiosk_AuthorizeByMobile.TabIndex = 1056;
            this.chbKiosk_AuthorizeByMobile.Text = "[احراز هویت با شماره موبایل فعال باشد]";
            this.chbKiosk_AuthorizeByMobile.UseVisualStyleBackColor = true;
            // 
            // chbKiosk_AuthorizeByCode
            // 
            this.chbKiosk_AuthorizeByCode.AutoSize = true;
            this.chbKiosk_AuthorizeByCode.Location = new System.Drawing.Point(346, 25);
            this.chbKiosk_AuthorizeByCode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_AuthorizeByCode.Name = "chbKiosk_AuthorizeByCode";
            this.chbKiosk_AuthorizeByCode.Size = new System.Drawing.Size(197, 17);
            this.chbKiosk_AuthorizeByCode.TabIndex = 1056;
            this.chbKiosk_AuthorizeByCode.Text = "[احراز هویت با کد اشتراک فعال باشد]";
            this.chbKiosk_AuthorizeByCode.UseVisualStyleBackColor = true;
            // 
            // label393
            // 
            this.label393.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label393.Location = new System.Drawing.Point(903, 157);
            this.label393.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label393.Name = "label393";
            this.label393.Size = new System.Drawing.Size(79, 23);
            this.label393.TabIndex = 1054;
            this.label393.Text = "[واحد پول:]";
            this.label393.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnKiosk_ProductGroupSelect
            // 
            this.btnKiosk_ProductGroupSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnKiosk_ProductGroupSelect.Location = new System.Drawing.Point(630, 102);
            this.btnKiosk_ProductGroupSelect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKiosk_ProductGroupSelect.Name = "btnKiosk_ProductGroupSelect";
            this.btnKiosk_ProductGroupSelect.Size = new System.Drawing.Size(36, 23);
            this.btnKiosk_ProductGroupSelect.TabIndex = 1053;
            this.btnKiosk_ProductGroupSelect.Text = "...";
            this.btnKiosk_ProductGroupSelect.UseVisualStyleBackColor = true;
            this.btnKiosk_ProductGroupSelect.Click += new System.EventHandler(this.btnKiosk_ProductGroupSelect_Click);
            // 
            // lblKiosk_ProductGroupName
            // 
            this.lblKiosk_ProductGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblKiosk_ProductGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblKiosk_ProductGroupName.ForeColor = System.Drawing.Color.Blue;
            this.lblKiosk_ProductGroupName.Location = new System.Drawing.Point(673, 105);
            this.lblKiosk_ProductGroupName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblKiosk_ProductGroupName.Name = "lblKiosk_ProductGroupName";
            this.lblKiosk_ProductGroupName.Size = new System.Drawing.Size(174, 20);
            this.lblKiosk_ProductGroupName.TabIndex = 1052;
            this.lblKiosk_ProductGroupName.Text = "--";
            this.lblKiosk_ProductGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label391
            // 
            this.label391.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label391.Location = new System.Drawing.Point(854, 104);
            this.label391.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label391.Name = "label391";
            this.label391.Size = new System.Drawing.Size(128, 20);
            this.label391.TabIndex = 1051;
            this.label391.Text = "[گروه کالاهای انتخابی:]";
            this.label391.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbtnKiosk_DarkTheme
            // 
            this.rbtnKiosk_DarkTheme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnKiosk_DarkTheme.AutoSize = true;
            this.rbtnKiosk_DarkTheme.Checked = true;
            this.rbtnKiosk_DarkTheme.Enabled = false;
            this.rbtnKiosk_DarkTheme.Location = new System.Drawing.Point(691, 25);
            this.rbtnKiosk_DarkTheme.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnKiosk_DarkTheme.Name = "rbtnKiosk_DarkTheme";
            this.rbtnKiosk_DarkTheme.Size = new System.Drawing.Size(50, 17);
            this.rbtnKiosk_DarkTheme.TabIndex = 49;
            this.rbtnKiosk_DarkTheme.TabStop = true;
            this.rbtnKiosk_DarkTheme.Text = "[تیره]";
            this.rbtnKiosk_DarkTheme.UseVisualStyleBackColor = true;
            // 
            // label392
            // 
            this.label392.Location = new System.Drawing.Point(818, 27);
            this.label392.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label392.Name = "label392";
            this.label392.Size = new System.Drawing.Size(164, 21);
            this.label392.TabIndex = 1050;
            this.label392.Text = "[قالب صفحه سفارش گیری:]";
            // 
            // rbtnKiosk_LightTheme
            // 
            this.rbtnKiosk_LightTheme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnKiosk_LightTheme.AutoSize = true;
            this.rbtnKiosk_LightTheme.Enabled = false;
            this.rbtnKiosk_LightTheme.Location = new System.Drawing.Point(749, 25);
            this.rbtnKiosk_LightTheme.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnKiosk_LightTheme.Name = "rbtnKiosk_LightTheme";
            this.rbtnKiosk_LightTheme.Size = new System.Drawing.Size(61, 17);
            this.rbtnKiosk_LightTheme.TabIndex = 48;
            this.rbtnKiosk_LightTheme.Text = "[روشن]";
            this.rbtnKiosk_LightTheme.UseVisualStyleBackColor = true;
            // 
            // txtKiosk_MenuTitle
            // 
            this.txtKiosk_MenuTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtKiosk_MenuTitle.Location = new System.Drawing.Point(630, 50);
            this.txtKiosk_MenuTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKiosk_MenuTitle.Name = "txtKiosk_MenuTitle";
            this.txtKiosk_MenuTitle.Size = new System.Drawing.Size(265, 21);
            this.txtKiosk_MenuTitle.TabIndex = 4;
            // 
            // chbKiosk_ShowServeType
            // 
            this.chbKiosk_ShowServeType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbKiosk_ShowServeType.Location = new System.Drawing.Point(33, 133);
            this.chbKiosk_ShowServeType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_ShowServeType.Name = "chbKiosk_ShowServeType";
            this.chbKiosk_ShowServeType.Size = new System.Drawing.Size(946, 21);
            this.chbKiosk_ShowServeType.TabIndex = 1045;
            this.chbKiosk_ShowServeType.Text = "[بعد از ثبت سفارش، صفحه نوع سرو نمایش داده شود]";
            this.chbKiosk_ShowServeType.UseVisualStyleBackColor = true;
            // 
            // chbKiosk_ShowPopularProduct
            // 
            this.chbKiosk_ShowPopularProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbKiosk_ShowPopularProduct.Location = new System.Drawing.Point(749, 78);
            this.chbKiosk_ShowPopularProduct.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbKiosk_ShowPopularProduct.Name = "chbKiosk_ShowPopularProduct";
            this.chbKiosk_ShowPopularProduct.Size = new System.Drawing.Size(230, 21);
            this.chbKiosk_ShowPopularProduct.TabIndex = 1045;
            this.chbKiosk_ShowPopularProduct.Text = "[کالاهای محبوب نمایش داده شوند]";
            this.chbKiosk_ShowPopularProduct.UseVisualStyleBackColor = true;

            // 
            // label251
            // 
            this.label251.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label251.Location = new System.Drawing.Point(903, 48);
            this.label251.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label251.Name = "label251";
            this.label251.Size = new System.Drawing.Size(79, 23);
            this.label251.TabIndex = 2;
            this.label251.Text = "[عنوان منو:]";
            this.label251.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabPage3.Controls.Add(this.chbTaxServiceEnable);
            this.tabPage3.Controls.Add(this.grpTax13);
            this.tabPage3.Controls.Add(this.grpTax1);
            this.tabPage3.Controls.Add(this.grpTax2);
            this.tabPage3.Location = new System.Drawing.Point(4, 76);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Size = new System.Drawing.Size(992, 471);
            this.tabPage3.TabIndex = 33;
            this.tabPage3.Text = "[سامانه مودیان]";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // chbTaxServiceEnable
            // 
            this.chbTaxServiceEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbTaxServiceEnable.Location = new System.Drawing.Point(751, 11);
            this.chbTaxServiceEnable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbTaxServiceEnable.Name = "chbTaxServiceEnable";
            this.chbTaxServiceEnable.Size = new System.Drawing.Size(229, 21);
            this.chbTaxServiceEnable.TabIndex = 1034;
            this.chbTaxServiceEnable.Text = "[تنظیمات سامانه مودیان فعال باشد]";
            this.chbTaxServiceEnable.UseVisualStyleBackColor = true;
            this.chbTaxServiceEnable.CheckedChanged += new System.EventHandler(this.chbTaxServiceEnable_CheckedChanged);
            // 
            // grpTax13
            // 
            this.grpTax13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTax13.Controls.Add(this.nudTaxApiBillBranckNumber);
            this.grpTax13.Controls.Add(this.cBTaxApiBillBranckEnable);
            this.grpTax13.Controls.Add(this.cmbBillType);
            this.grpTax13.Controls.Add(this.lblTaxBillTypeDesc);
            this.grpTax13.Controls.Add(this.label401);
            this.grpTax13.Location = new System.Drawing.Point(5, 247);
            this.grpTax13.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax13.Name = "grpTax13";
            this.grpTax13.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax13.Size = new System.Drawing.Size(981, 237);
            this.grpTax13.TabIndex = 20;
            this.grpTax13.TabStop = false;
            this.grpTax13.Text = "[سایر تنظیمات]";
            // 
            // nudTaxApiBillBranckNumber
            // 
            this.nudTaxApiBillBranckNumber.Location = new System.Drawing.Point(723, 68);
            this.nudTaxApiBillBranckNumber.Name = "nudTaxApiBillBranckNumber";
            this.nudTaxApiBillBranckNumber.Size = new System.Drawing.Size(90, 21);
            this.nudTaxApiBillBranckNumber.TabIndex = 1060;
            // 
            // cBTaxApiBillBranckEnable
            // 
            this.cBTaxApiBillBranckEnable.Location = new System.Drawing.Point(827, 63);
            this.cBTaxApiBillBranckEnable.Name = "cBTaxApiBillBranckEnable";
            this.cBTaxApiBillBranckEnable.Size = new System.Drawing.Size(125, 28);
            this.cBTaxApiBillBranckEnable.TabIndex = 1059;
            this.cBTaxApiBillBranckEnable.Text = "[کد شعبه فروشنده :]";
            this.cBTaxApiBillBranckEnable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cBTaxApiBillBranckEnable.UseVisualStyleBackColor = true;
            this.cBTaxApiBillBranckEnable.CheckedChanged += new System.EventHandler(this.cBTaxApiBillBranckEnable_CheckedChanged);
            // 
            // cmbBillType
            // 
            this.cmbBillType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBillType.DataSource = this.TaxBillTypeBindingSource;
            this.cmbBillType.DisplayMember = "TypeForDisplay";
            this.cmbBillType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBillType.FormattingEnabled = true;
            this.cmbBillType.Location = new System.Drawing.Point(626, 31);
            this.cmbBillType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbBillType.Name = "cmbBillType";
            this.cmbBillType.Size = new System.Drawing.Size(187, 21);
            this.cmbBillType.TabIndex = 1058;
            this.cmbBillType.ValueMember = "Type";
            this.TaxBillTypeBindingSource.CurrentChanged += new System.EventHandler(this.TaxBillTypeBindingSource_CurrentChanged);
            // 
            // lblTaxBillTypeDesc
            // 
            this.lblTaxBillTypeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTaxBillTypeDesc.Location = new System.Drawing.Point(12, 16);
            this.lblTaxBillTypeDesc.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTaxBillTypeDesc.Name = "lblTaxBillTypeDesc";
            this.lblTaxBillTypeDesc.Size = new System.Drawing.Size(609, 64);
            this.lblTaxBillTypeDesc.TabIndex = 5;
            // 
            // label401
            // 
            this.label401.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label401.AutoSize = true;
            this.label401.Location = new System.Drawing.Point(827, 34);
            this.label401.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label401.Name = "label401";
            this.label401.Size = new System.Drawing.Size(120, 13);
            this.label401.TabIndex = 5;
            this.label401.Text = "[نوع صورتحساب فروش:]";
            // 
            // grpTax1
            // 
            this.grpTax1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTax1.Controls.Add(this.btnManageSereverDaraee);
            this.grpTax1.Controls.Add(this.txtTaxServerUrl);
            this.grpTax1.Controls.Add(this.label405);
            this.grpTax1.Controls.Add(this.txtTaxClientId);
            this.grpTax1.Controls.Add(this.label404);
            this.grpTax1.Location = new System.Drawing.Point(5, 37);
            this.grpTax1.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax1.Name = "grpTax1";
            this.grpTax1.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax1.Size = new System.Drawing.Size(981, 78);
            this.grpTax1.TabIndex = 19;
            this.grpTax1.TabStop = false;
            this.grpTax1.Text = "[تنظیمات عمومی]";
            // 
            // btnManageSereverDaraee
            // 
            this.btnManageSereverDaraee.Location = new System.Drawing.Point(58, 18);
            this.btnManageSereverDaraee.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnManageSereverDaraee.Name = "btnManageSereverDaraee";
            this.btnManageSereverDaraee.Size = new System.Drawing.Size(33, 21);
            this.btnManageSereverDaraee.TabIndex = 7;
            this.btnManageSereverDaraee.Text = "...";
            this.btnManageSereverDaraee.UseVisualStyleBackColor = true;
            this.btnManageSereverDaraee.Click += new System.EventHandler(this.btnManageSereverDaraee_Click);
            // 
            // txtTaxServerUrl
            // 
            this.txtTaxServerUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTaxServerUrl.Location = new System.Drawing.Point(93, 18);
            this.txtTaxServerUrl.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.txtTaxServerUrl.Name = "txtTaxServerUrl";
            this.txtTaxServerUrl.ReadOnly = true;
            this.txtTaxServerUrl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtTaxServerUrl.Size = new System.Drawing.Size(664, 21);
            this.txtTaxServerUrl.TabIndex = 14;
            // 
            // label405
            // 
            this.label405.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label405.AutoSize = true;
            this.label405.Location = new System.Drawing.Point(786, 47);
            this.label405.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label405.Name = "label405";
            this.label405.Size = new System.Drawing.Size(151, 13);
            this.label405.TabIndex = 13;
            this.label405.Text = "[شناسه یکتای حافظه مالیاتی:]";
            // 
            // txtTaxClientId
            // 
            this.txtTaxClientId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTaxClientId.Location = new System.Drawing.Point(626, 44);
            this.txtTaxClientId.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.txtTaxClientId.Name = "txtTaxClientId";
            this.txtTaxClientId.Size = new System.Drawing.Size(131, 21);
            this.txtTaxClientId.TabIndex = 12;
            // 
            // label404
            // 
            this.label404.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label404.AutoSize = true;
            this.label404.Location = new System.Drawing.Point(777, 21);
            this.label404.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label404.Name = "label404";
            this.label404.Size = new System.Drawing.Size(159, 13);
            this.label404.TabIndex = 15;
            this.label404.Text = "[مسیر پیش فرض سرور دارایی :]";
            // 
            // grpTax2
            // 
            this.grpTax2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTax2.Controls.Add(this.btnDeletePrivate);
            this.grpTax2.Controls.Add(this.btnAddPrivate);
            this.grpTax2.Controls.Add(this.btnLookPrivate);
            this.grpTax2.Controls.Add(this.btnDeletePublic);
            this.grpTax2.Controls.Add(this.btnAddPublic);
            this.grpTax2.Controls.Add(this.btnLookPublic);
            this.grpTax2.Controls.Add(this.lblPrivateKeyStatus);
            this.grpTax2.Controls.Add(this.lblPublicKeyStatus);
            this.grpTax2.Controls.Add(this.rbtnSoftwareToken);
            this.grpTax2.Controls.Add(this.rbtnHardwareToken);
            this.grpTax2.Location = new System.Drawing.Point(5, 118);
            this.grpTax2.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax2.Name = "grpTax2";
            this.grpTax2.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.grpTax2.Size = new System.Drawing.Size(981, 125);
            this.grpTax2.TabIndex = 16;
            this.grpTax2.TabStop = false;
            this.grpTax2.Text = "[نحوه ی ارسال]";
            // 
            // btnDeletePrivate
            // 
            this.btnDeletePrivate.Location = new System.Drawing.Point(377, 84);
            this.btnDeletePrivate.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnDeletePrivate.Name = "btnDeletePrivate";
            this.btnDeletePrivate.Size = new System.Drawing.Size(145, 21);
            this.btnDeletePrivate.TabIndex = 12;
            this.btnDeletePrivate.Text = "[حذف کلید خصوصی]";
            this.btnDeletePrivate.UseVisualStyleBackColor = true;
            this.btnDeletePrivate.Click += new System.EventHandler(this.btnDeletePrivate_Click);
            // 
            // btnAddPrivate
            // 
            this.btnAddPrivate.Location = new System.Drawing.Point(377, 62);
            this.btnAddPrivate.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnAddPrivate.Name = "btnAddPrivate";
            this.btnAddPrivate.Size = new System.Drawing.Size(145, 21);
            this.btnAddPrivate.TabIndex = 11;
            this.btnAddPrivate.Text = "[افزودن کلید خصوصی]";
            this.btnAddPrivate.UseVisualStyleBackColor = true;
            this.btnAddPrivate.Click += new System.EventHandler(this.btnAddPrivate_Click);
            // 
            // btnLookPrivate
            // 
            this.btnLookPrivate.Location = new System.Drawing.Point(377, 41);
            this.btnLookPrivate.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnLookPrivate.Name = "btnLookPrivate";
            this.btnLookPrivate.Size = new System.Drawing.Size(145, 21);
            this.btnLookPrivate.TabIndex = 10;
            this.btnLookPrivate.Text = "[مشاهده کلید خصوصی]";
            this.btnLookPrivate.UseVisualStyleBackColor = true;
            this.btnLookPrivate.Click += new System.EventHandler(this.btnLookPrivate_Click);
            // 
            // btnDeletePublic
            // 
            this.btnDeletePublic.Location = new System.Drawing.Point(620, 84);
            this.btnDeletePublic.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnDeletePublic.Name = "btnDeletePublic";
            this.btnDeletePublic.Size = new System.Drawing.Size(139, 21);
            this.btnDeletePublic.TabIndex = 9;
            this.btnDeletePublic.Text = "[حذف کلید عمومی]";
            this.btnDeletePublic.UseVisualStyleBackColor = true;
            this.btnDeletePublic.Click += new System.EventHandler(this.btnDeletePublic_Click);
            // 
            // btnAddPublic
            // 
            this.btnAddPublic.Location = new System.Drawing.Point(620, 62);
            this.btnAddPublic.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnAddPublic.Name = "btnAddPublic";
            this.btnAddPublic.Size = new System.Drawing.Size(139, 21);
            this.btnAddPublic.TabIndex = 8;
            this.btnAddPublic.Text = "[افزودن کلید عمومی]";
            this.btnAddPublic.UseVisualStyleBackColor = true;
            this.btnAddPublic.Click += new System.EventHandler(this.btnAddPublic_Click);
            // 
            // btnLookPublic
            // 
            this.btnLookPublic.Location = new System.Drawing.Point(620, 41);
            this.btnLookPublic.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnLookPublic.Name = "btnLookPublic";
            this.btnLookPublic.Size = new System.Drawing.Size(139, 21);
            this.btnLookPublic.TabIndex = 7;
            this.btnLookPublic.Text = "[مشاهده کلید عمومی]";
            this.btnLookPublic.UseVisualStyleBackColor = true;
            this.btnLookPublic.Click += new System.EventHandler(this.btnLookPublic_Click);
            // 
            // lblPrivateKeyStatus
            // 
            this.lblPrivateKeyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrivateKeyStatus.AutoSize = true;
            this.lblPrivateKeyStatus.Location = new System.Drawing.Point(377, 18);
            this.lblPrivateKeyStatus.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblPrivateKeyStatus.Name = "lblPrivateKeyStatus";
            this.lblPrivateKeyStatus.Size = new System.Drawing.Size(135, 13);
            this.lblPrivateKeyStatus.TabIndex = 5;
            this.lblPrivateKeyStatus.Text = "[کلید خصوصی تعیین نشده]";
            // 
            // lblPublicKeyStatus
            // 
            this.lblPublicKeyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPublicKeyStatus.AutoSize = true;
            this.lblPublicKeyStatus.Location = new System.Drawing.Point(620, 18);
            this.lblPublicKeyStatus.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblPublicKeyStatus.Name = "lblPublicKeyStatus";
            this.lblPublicKeyStatus.Size = new System.Drawing.Size(130, 13);
            this.lblPublicKeyStatus.TabIndex = 5;
            this.lblPublicKeyStatus.Text = "[کلید عمومی تعیین نشده]";
            // 
            // rbtnSoftwareToken
            // 
            this.rbtnSoftwareToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSoftwareToken.AutoSize = true;
            this.rbtnSoftwareToken.Checked = true;
            this.rbtnSoftwareToken.Location = new System.Drawing.Point(845, 16);
            this.rbtnSoftwareToken.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnSoftwareToken.Name = "rbtnSoftwareToken";
            this.rbtnSoftwareToken.Size = new System.Drawing.Size(105, 17);
            this.rbtnSoftwareToken.TabIndex = 0;
            this.rbtnSoftwareToken.TabStop = true;
            this.rbtnSoftwareToken.Text = "[توکن نرم افزاری]";
            this.rbtnSoftwareToken.UseVisualStyleBackColor = true;
            // 
            // rbtnHardwareToken
            // 
            this.rbtnHardwareToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnHardwareToken.AutoSize = true;
            this.rbtnHardwareToken.Location = new System.Drawing.Point(831, 43);
            this.rbtnHardwareToken.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnHardwareToken.Name = "rbtnHardwareToken";
            this.rbtnHardwareToken.Size = new System.Drawing.Size(118, 17);
            this.rbtnHardwareToken.TabIndex = 0;
            this.rbtnHardwareToken.Text = "[توکن سخت افزاری]";
            this.rbtnHardwareToken.UseVisualStyleBackColor = true;
            this.tabPage2.Controls.Add(this.rbtnPcPoss_Rial);
            this.tabPage2.Controls.Add(this.rbtnPcPoss_Toman);
            this.tabPage2.Location = new System.Drawing.Point(4, 76);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(992, 471);
            this.tabPage2.TabIndex = 34;
            this.tabPage2.Text = "PcPoss";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // rbtnPcPoss_Rial
            // 
            this.rbtnPcPoss_Rial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnPcPoss_Rial.AutoSize = true;
            this.rbtnPcPoss_Rial.Checked = true;
            this.rbtnPcPoss_Rial.Location = new System.Drawing.Point(741, 16);
            this.rbtnPcPoss_Rial.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnPcPoss_Rial.Name = "rbtnPcPoss_Rial";
            this.rbtnPcPoss_Rial.Size = new System.Drawing.Size(234, 17);
            this.rbtnPcPoss_Rial.TabIndex = 1;
            this.rbtnPcPoss_Rial.TabStop = true;
            this.rbtnPcPoss_Rial.Text = "[ارسال مبلغ فاکتور به کارتخوان به صورت ریالی]";
            this.rbtnPcPoss_Rial.UseVisualStyleBackColor = true;
            // 
            // rbtnPcPoss_Toman
            // 
            this.rbtnPcPoss_Toman.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnPcPoss_Toman.AutoSize = true;
            this.rbtnPcPoss_Toman.Location = new System.Drawing.Point(732, 43);
            this.rbtnPcPoss_Toman.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnPcPoss_Toman.Name = "rbtnPcPoss_Toman";
            this.rbtnPcPoss_Toman.Size = new System.Drawing.Size(241, 17);
            this.rbtnPcPoss_Toman.TabIndex = 2;
            this.rbtnPcPoss_Toman.Text = "[ارسال مبلغ فاکتور به کارتخوان به صورت تومانی]";
            this.rbtnPcPoss_Toman.UseVisualStyleBackColor = true;
            this.tabPage4.Controls.Add(this.panel28);
            this.tabPage4.Controls.Add(this.label154);
            this.tabPage4.Controls.Add(this.CHDepotFactorVisible);
            this.tabPage4.Location = new System.Drawing.Point(4, 76);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Size = new System.Drawing.Size(992, 471);
            this.tabPage4.TabIndex = 35;
            this.tabPage4.Text = "[تنظیمات انبار]";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // panel28
            // 
            this.panel28.Controls.Add(this.rbtnSerail_Error);
            this.panel28.Controls.Add(this.rbtnSerail_None);
            this.panel28.Controls.Add(this.rbtnSerail_Warning);
            this.panel28.Location = new System.Drawing.Point(481, 31);
            this.panel28.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(243, 27);
            this.panel28.TabIndex = 1049;
            // 
            // rbtnSerail_Error
            // 
            this.rbtnSerail_Error.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSerail_Error.AutoSize = true;
            this.rbtnSerail_Error.Location = new System.Drawing.Point(189, 4);
            this.rbtnSerail_Error.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnSerail_Error.Name = "rbtnSerail_Error";
            this.rbtnSerail_Error.Size = new System.Drawing.Size(51, 17);
            this.rbtnSerail_Error.TabIndex = 48;
            this.rbtnSerail_Error.Text = "[خطا]";
            this.rbtnSerail_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnSerail_None
            // 
            this.rbtnSerail_None.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSerail_None.AutoSize = true;
            this.rbtnSerail_None.Location = new System.Drawing.Point(16, 4);
            this.rbtnSerail_None.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnSerail_None.Name = "rbtnSerail_None";
            this.rbtnSerail_None.Size = new System.Drawing.Size(68, 17);
            this.rbtnSerail_None.TabIndex = 50;
            this.rbtnSerail_None.Text = "[بی تاثیر]";
            this.rbtnSerail_None.UseVisualStyleBackColor = true;
            // 
            // rbtnSerail_Warning
            // 
            this.rbtnSerail_Warning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSerail_Warning.AutoSize = true;
            this.rbtnSerail_Warning.Checked = true;
            this.rbtnSerail_Warning.Location = new System.Drawing.Point(104, 4);
            this.rbtnSerail_Warning.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnSerail_Warning.Name = "rbtnSerail_Warning";
            this.rbtnSerail_Warning.Size = new System.Drawing.Size(66, 17);
            this.rbtnSerail_Warning.TabIndex = 49;
            this.rbtnSerail_Warning.TabStop = true;
            this.rbtnSerail_Warning.Text = "[هشدار]";
            this.rbtnSerail_Warning.UseVisualStyleBackColor = true;
            // 
            // label154
            // 
            this.label154.Location = new System.Drawing.Point(700, 35);
            this.label154.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label154.Name = "label154";
            this.label154.Size = new System.Drawing.Size(275, 21);
            this.label154.TabIndex = 1050;
            this.label154.Text = "[ثبت سند ورود یا خروج از انبار بدون سریال کالا]";
            // 
            // CHDepotFactorVisible
            // 
            this.CHDepotFactorVisible.AutoSize = true;
            this.CHDepotFactorVisible.Location = new System.Drawing.Point(656, 6);
            this.CHDepotFactorVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.CHDepotFactorVisible.Name = "CHDepotFactorVisible";
            this.CHDepotFactorVisible.Size = new System.Drawing.Size(279, 17);
            this.CHDepotFactorVisible.TabIndex = 1013;
            this.CHDepotFactorVisible.Text = "[نمایش نام انبار در جدول فاکتورهای خرید ، فروش و ....]";
            this.CHDepotFactorVisible.UseVisualStyleBackColor = true;
            this.tabPage5.Controls.Add(this.txtInstallmentKarmozd);
            this.tabPage5.Controls.Add(this.label428);
            this.tabPage5.Controls.Add(this.txtInstallmentPenaltyPercent);
            this.tabPage5.Controls.Add(this.label410);
            this.tabPage5.Controls.Add(this.button7);
            this.tabPage5.Controls.Add(this.button18);
            this.tabPage5.Controls.Add(this.button19);
            this.tabPage5.Controls.Add(this.button21);
            this.tabPage5.Controls.Add(this.button22);
            this.tabPage5.Controls.Add(this.button23);
            this.tabPage5.Controls.Add(this.button24);
            this.tabPage5.Controls.Add(this.txtProfitInstallmentSanadDesc);
            this.tabPage5.Controls.Add(this.txtAghsatSanadDesc);
            this.tabPage5.Controls.Add(this.label403);
            this.tabPage5.Controls.Add(this.label427);
            this.tabPage5.Controls.Add(this.label400);
            this.tabPage5.Controls.Add(this.label422);
            this.tabPage5.Controls.Add(this.label409);
            this.tabPage5.Controls.Add(this.label421);
            this.tabPage5.Controls.Add(this.label426);
            this.tabPage5.Controls.Add(this.label402);
            this.tabPage5.Controls.Add(this.btnVam_LoanMoein);
            this.tabPage5.Controls.Add(this.btnAghsatPaneltyMoein);
            this.tabPage5.Controls.Add(this.btnVam_BaseMoein);
            this.tabPage5.Controls.Add(this.lblAghsatPaneltyTafsil);
            this.tabPage5.Controls.Add(this.btnAghsatMoein);
            this.tabPage5.Controls.Add(this.label424);
            this.tabPage5.Controls.Add(this.lblAghsatTafsil);
            this.tabPage5.Controls.Add(this.btnAghsatPaneltyTafsil);
            this.tabPage5.Controls.Add(this.label406);
            this.tabPage5.Controls.Add(this.btnAghsatTafsil);
            this.tabPage5.Controls.Add(this.lblVam_LoanMoein);
            this.tabPage5.Controls.Add(this.lblAghsatPaneltyMoein);
            this.tabPage5.Controls.Add(this.lblVam_BaseMoein);
            this.tabPage5.Controls.Add(this.lblAghsatMoein);
            this.tabPage5.Controls.Add(this.label382);
            this.tabPage5.Controls.Add(this.txtAghatMNumberOfPenaltyDays);
            this.tabPage5.Location = new System.Drawing.Point(4, 76);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(992, 471);
            this.tabPage5.TabIndex = 36;
            this.tabPage5.Text = "[تنظیمات وام و اقساط]";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // txtInstallmentKarmozd
            // 
            this.txtInstallmentKarmozd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInstallmentKarmozd.Location = new System.Drawing.Point(90, 18);
            this.txtInstallmentKarmozd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtInstallmentKarmozd.Name = "txtInstallmentKarmozd";
            this.txtInstallmentKarmozd.Size = new System.Drawing.Size(65, 21);
            this.txtInstallmentKarmozd.TabIndex = 1073;
            this.txtInstallmentKarmozd.Leave += new System.EventHandler(this.txtInstallmentPenaltyPercent_Enter);
            // 
            // label428
            // 
            this.label428.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label428.AutoSize = true;
            this.label428.Location = new System.Drawing.Point(163, 20);
            this.label428.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label428.Name = "label428";
            this.label428.Size = new System.Drawing.Size(199, 13);
            this.label428.TabIndex = 1072;
            this.label428.Text = "[درصد پیش فرض کارمزد فروش اقساطی:]";
            this.label428.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtInstallmentPenaltyPercent
            // 
            this.txtInstallmentPenaltyPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInstallmentPenaltyPercent.Location = new System.Drawing.Point(397, 17);
            this.txtInstallmentPenaltyPercent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtInstallmentPenaltyPercent.Name = "txtInstallmentPenaltyPercent";
            this.txtInstallmentPenaltyPercent.Size = new System.Drawing.Size(65, 21);
            this.txtInstallmentPenaltyPercent.TabIndex = 1073;
            this.txtInstallmentPenaltyPercent.Leave += new System.EventHandler(this.txtInstallmentPenaltyPercent_Enter);
            // 
            // label410
            // 
            this.label410.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label410.AutoSize = true;
            this.label410.Location = new System.Drawing.Point(470, 19);
            this.label410.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label410.Name = "label410";
            this.label410.Size = new System.Drawing.Size(74, 13);
            this.label410.TabIndex = 1072;
            this.label410.Text = "[درصد جریمه:]";
            this.label410.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button7
            // 
            this.button7.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button7.Location = new System.Drawing.Point(7, 256);
            this.button7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(132, 25);
            this.button7.TabIndex = 1071;
            this.button7.Text = "[وجه التزام]";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button18_Click);
            // 
            // button18
            // 
            this.button18.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button18.Location = new System.Drawing.Point(7, 106);
            this.button18.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button18.Name = "button18";
            this.button18.Size = new System.Drawing.Size(132, 25);
            this.button18.TabIndex = 1064;
            this.button18.Text = "[شماره قسط]";
            this.button18.UseVisualStyleBackColor = true;
            this.button18.Click += new System.EventHandler(this.button18_Click);
            // 
            // button19
            // 
            this.button19.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button19.Location = new System.Drawing.Point(7, 156);
            this.button19.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button19.Name = "button19";
            this.button19.Size = new System.Drawing.Size(132, 25);
            this.button19.TabIndex = 1070;
            this.button19.Text = "[نام طرف حساب]";
            this.button19.UseVisualStyleBackColor = true;
            this.button19.Click += new System.EventHandler(this.button18_Click);
            // 
            // button21
            // 
            this.button21.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button21.Location = new System.Drawing.Point(7, 231);
            this.button21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button21.Name = "button21";
            this.button21.Size = new System.Drawing.Size(132, 25);
            this.button21.TabIndex = 1069;
            this.button21.Text = "[تعداد روز تاخیر]";
            this.button21.UseVisualStyleBackColor = true;
            this.button21.Click += new System.EventHandler(this.button18_Click);
            // 
            // button22
            // 
            this.button22.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button22.Location = new System.Drawing.Point(7, 181);
            this.button22.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button22.Name = "button22";
            this.button22.Size = new System.Drawing.Size(132, 25);
            this.button22.TabIndex = 1066;
            this.button22.Text = "[مبلغ قسط]";
            this.button22.UseVisualStyleBackColor = true;
            this.button22.Click += new System.EventHandler(this.button18_Click);
            // 
            // button23
            // 
            this.button23.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button23.Location = new System.Drawing.Point(7, 206);
            this.button23.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button23.Name = "button23";
            this.button23.Size = new System.Drawing.Size(132, 25);
            this.button23.TabIndex = 1068;
            this.button23.Text = "[تاریخ شروع جریمه]";
            this.button23.UseVisualStyleBackColor = true;
            this.button23.Click += new System.EventHandler(this.button18_Click);
            // 
            // button24
            // 
            this.button24.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button24.Location = new System.Drawing.Point(7, 131);
            this.button24.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button24.Name = "button24";
            this.button24.Size = new System.Drawing.Size(132, 25);
            this.button24.TabIndex = 1067;
            this.button24.Text = "[تاریخ سررسید]";
            this.button24.UseVisualStyleBackColor = true;
            this.button24.Click += new System.EventHandler(this.button18_Click);
            // 
            // txtProfitInstallmentSanadDesc
            // 
            this.txtProfitInstallmentSanadDesc.Location = new System.Drawing.Point(142, 287);
            this.txtProfitInstallmentSanadDesc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtProfitInstallmentSanadDesc.Name = "txtProfitInstallmentSanadDesc";
            this.txtProfitInstallmentSanadDesc.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtProfitInstallmentSanadDesc.Size = new System.Drawing.Size(745, 21);
            this.txtProfitInstallmentSanadDesc.TabIndex = 1062;
            // 
            // txtAghsatSanadDesc
            // 
            this.txtAghsatSanadDesc.Location = new System.Drawing.Point(142, 106);
            this.txtAghsatSanadDesc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAghsatSanadDesc.Multiline = true;
            this.txtAghsatSanadDesc.Name = "txtAghsatSanadDesc";
            this.txtAghsatSanadDesc.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtAghsatSanadDesc.Size = new System.Drawing.Size(745, 175);
            this.txtAghsatSanadDesc.TabIndex = 1062;
            // 
            // label403
            // 
            this.label403.Location = new System.Drawing.Point(895, 109);
            this.label403.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label403.Name = "label403";
            this.label403.Size = new System.Drawing.Size(66, 57);
            this.label403.TabIndex = 1063;
            this.label403.Text = "[شرح سند جریمه تاخیر در بازپرداخت اقساط:]";
            this.label403.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label427
            // 
            this.label427.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label427.AutoSize = true;
            this.label427.Location = new System.Drawing.Point(710, 76);
            this.label427.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label427.Name = "label427";
            this.label427.Size = new System.Drawing.Size(46, 13);
            this.label427.TabIndex = 1061;
            this.label427.Text = "[معین :]";
            this.label427.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label400
            // 
            this.label400.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label400.AutoSize = true;
            this.label400.Location = new System.Drawing.Point(710, 47);
            this.label400.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label400.Name = "label400";
            this.label400.Size = new System.Drawing.Size(46, 13);
            this.label400.TabIndex = 1061;
            this.label400.Text = "[معین :]";
            this.label400.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label422
            // 
            this.label422.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label422.AutoSize = true;
            this.label422.Location = new System.Drawing.Point(368, 328);
            this.label422.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label422.Name = "label422";
            this.label422.Size = new System.Drawing.Size(126, 13);
            this.label422.TabIndex = 1060;
            this.label422.Text = "[حساب معین وام گیرنده:]";
            this.label422.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label409
            // 
            this.label409.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label409.AutoSize = true;
            this.label409.Location = new System.Drawing.Point(895, 290);
            this.label409.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label409.Name = "label409";
            this.label409.Size = new System.Drawing.Size(90, 13);
            this.label409.TabIndex = 1060;
            this.label409.Text = "[شرح سند سود:]";
            this.label409.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label421
            // 
            this.label421.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label421.AutoSize = true;
            this.label421.Location = new System.Drawing.Point(783, 328);
            this.label421.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label421.Name = "label421";
            this.label421.Size = new System.Drawing.Size(179, 13);
            this.label421.TabIndex = 1060;
            this.label421.Text = "[حساب معین سپرده (مبنای معدل): ]";
            this.label421.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label426
            // 
            this.label426.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label426.AutoSize = true;
            this.label426.Location = new System.Drawing.Point(798, 76);
            this.label426.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label426.Name = "label426";
            this.label426.Size = new System.Drawing.Size(163, 13);
            this.label426.TabIndex = 1060;
            this.label426.Text = "[بستانکار کارمزد فروش اقساطی:]";
            this.label426.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label402
            // 
            this.label402.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label402.AutoSize = true;
            this.label402.Location = new System.Drawing.Point(773, 47);
            this.label402.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label402.Name = "label402";
            this.label402.Size = new System.Drawing.Size(188, 13);
            this.label402.TabIndex = 1060;
            this.label402.Text = "[بستانکار درآمد حاصل از دیرکرد اقساط:]";
            this.label402.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnVam_LoanMoein
            // 
            this.btnVam_LoanMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVam_LoanMoein.Location = new System.Drawing.Point(97, 318);
            this.btnVam_LoanMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnVam_LoanMoein.Name = "btnVam_LoanMoein";
            this.btnVam_LoanMoein.Size = new System.Drawing.Size(33, 23);
            this.btnVam_LoanMoein.TabIndex = 1059;
            this.btnVam_LoanMoein.Text = "...";
            this.btnVam_LoanMoein.UseVisualStyleBackColor = true;
            this.btnVam_LoanMoein.Click += new System.EventHandler(this.BTNMoeins_Click);
            // 
            // btnAghsatPaneltyMoein
            // 
            this.btnAghsatPaneltyMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAghsatPaneltyMoein.Location = new System.Drawing.Point(429, 73);
            this.btnAghsatPaneltyMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAghsatPaneltyMoein.Name = "btnAghsatPaneltyMoein";
            this.btnAghsatPaneltyMoein.Size = new System.Drawing.Size(33, 23);
            this.btnAghsatPaneltyMoein.TabIndex = 1059;
            this.btnAghsatPaneltyMoein.Text = "...";
            this.btnAghsatPaneltyMoein.UseVisualStyleBackColor = true;
            this.btnAghsatPaneltyMoein.Click += new System.EventHandler(this.BTNMoeins_Click);
            // 
            // btnVam_BaseMoein
            // 
            this.btnVam_BaseMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVam_BaseMoein.Location = new System.Drawing.Point(502, 323);
            this.btnVam_BaseMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnVam_BaseMoein.Name = "btnVam_BaseMoein";
            this.btnVam_BaseMoein.Size = new System.Drawing.Size(33, 23);
            this.btnVam_BaseMoein.TabIndex = 1059;
            this.btnVam_BaseMoein.Text = "...";
            this.btnVam_BaseMoein.UseVisualStyleBackColor = true;
            this.btnVam_BaseMoein.Click += new System.EventHandler(this.BTNMoeins_Click);
            // 
            // lblAghsatPaneltyTafsil
            // 
            this.lblAghsatPaneltyTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAghsatPaneltyTafsil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblAghsatPaneltyTafsil.ForeColor = System.Drawing.Color.Blue;
            this.lblAghsatPaneltyTafsil.Location = new System.Drawing.Point(176, 74);
            this.lblAghsatPaneltyTafsil.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAghsatPaneltyTafsil.Name = "lblAghsatPaneltyTafsil";
            this.lblAghsatPaneltyTafsil.Size = new System.Drawing.Size(179, 20);
            this.lblAghsatPaneltyTafsil.TabIndex = 1058;
            this.lblAghsatPaneltyTafsil.Text = "--";
            this.lblAghsatPaneltyTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAghsatMoein
            // 
            this.btnAghsatMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAghsatMoein.Location = new System.Drawing.Point(429, 44);
            this.btnAghsatMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAghsatMoein.Name = "btnAghsatMoein";
            this.btnAghsatMoein.Size = new System.Drawing.Size(33, 23);
            this.btnAghsatMoein.TabIndex = 1059;
            this.btnAghsatMoein.Text = "...";
            this.btnAghsatMoein.UseVisualStyleBackColor = true;
            this.btnAghsatMoein.Click += new System.EventHandler(this.BTNMoeins_Click);
            // 
            // label424
            // 
            this.label424.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label424.AutoSize = true;
            this.label424.Location = new System.Drawing.Point(363, 78);
            this.label424.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label424.Name = "label424";
            this.label424.Size = new System.Drawing.Size(56, 13);
            this.label424.TabIndex = 1057;
            this.label424.Text = "[تفصیلی:]";
            this.label424.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAghsatTafsil
            // 
            this.lblAghsatTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAghsatTafsil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblAghsatTafsil.ForeColor = System.Drawing.Color.Blue;
            this.lblAghsatTafsil.Location = new System.Drawing.Point(176, 45);
            this.lblAghsatTafsil.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAghsatTafsil.Name = "lblAghsatTafsil";
            this.lblAghsatTafsil.Size = new System.Drawing.Size(179, 20);
            this.lblAghsatTafsil.TabIndex = 1058;
            this.lblAghsatTafsil.Text = "--";
            this.lblAghsatTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAghsatPaneltyTafsil
            // 
            this.btnAghsatPaneltyTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAghsatPaneltyTafsil.Location = new System.Drawing.Point(142, 73);
            this.btnAghsatPaneltyTafsil.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAghsatPaneltyTafsil.Name = "btnAghsatPaneltyTafsil";
            this.btnAghsatPaneltyTafsil.Size = new System.Drawing.Size(31, 23);
            this.btnAghsatPaneltyTafsil.TabIndex = 1056;
            this.btnAghsatPaneltyTafsil.Text = "...";
            this.btnAghsatPaneltyTafsil.UseVisualStyleBackColor = true;
            this.btnAghsatPaneltyTafsil.Click += new System.EventHandler(this.BTNTafsils_Click);
            // 
            // label406
            // 
            this.label406.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label406.AutoSize = true;
            this.label406.Location = new System.Drawing.Point(363, 49);
    }
}
