using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponentPart9()
        {
            Label74.Location = new System.Drawing.Point(596, 190);
            Label74.Name = "Label74";
            Label74.Size = new System.Drawing.Size(247, 23);
            Label74.TabIndex = 25;
            Label74.Text = "پشتیبان گیری اتوماتیک در تمامی درایوها";
            Label74.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Label73.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label73.ForeColor = System.Drawing.Color.SlateGray;
            Label73.Location = new System.Drawing.Point(6, 187);
            Label73.Name = "Label73";
            Label73.Size = new System.Drawing.Size(718, 23);
            Label73.TabIndex = 26;
            Label73.Text = "________________________________________________________________________________________________________________________";
            Label73.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            PNLAutoBackup.Controls.Add(BackupBTNFindPath);
            PNLAutoBackup.Controls.Add(TPBackup_DefaultPath);
            PNLAutoBackup.Controls.Add(Label60);
            PNLAutoBackup.Controls.Add(Label57);
            PNLAutoBackup.Controls.Add(Label48);
            PNLAutoBackup.Controls.Add(TPBackup_BackupTimeBetween);
            PNLAutoBackup.Location = new System.Drawing.Point(19, 90);
            PNLAutoBackup.Name = "PNLAutoBackup";
            PNLAutoBackup.Size = new System.Drawing.Size(821, 78);
            PNLAutoBackup.TabIndex = 20;
            BackupBTNFindPath.Location = new System.Drawing.Point(689, 45);
            BackupBTNFindPath.Name = "BackupBTNFindPath";
            BackupBTNFindPath.Size = new System.Drawing.Size(26, 21);
            BackupBTNFindPath.TabIndex = 5;
            BackupBTNFindPath.Text = "...";
            BackupBTNFindPath.UseVisualStyleBackColor = true;
            BackupBTNFindPath.Click += new System.EventHandler(BackupBTNFindPath_Click);
            // 
            // TPBackup_DefaultPath
            // 
            TPBackup_DefaultPath.Location = new System.Drawing.Point(61, 49);
            TPBackup_DefaultPath.Name = "TPBackup_DefaultPath";
            TPBackup_DefaultPath.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TPBackup_DefaultPath.Size = new System.Drawing.Size(629, 13);
            TPBackup_DefaultPath.TabIndex = 4;
            TPBackup_DefaultPath.TabStop = true;
            TPBackup_DefaultPath.Text = "LinkLabel1";
            TPBackup_DefaultPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            TPBackup_DefaultPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(TPBackup_DefaultPath_LinkClicked);
            // 
            // Label60
            // 
            Label60.AutoSize = true;
            Label60.Location = new System.Drawing.Point(717, 49);
            Label60.Name = "Label60";
            Label60.Size = new System.Drawing.Size(103, 13);
            Label60.TabIndex = 3;
            Label60.Text = "مسیر تهیه پشتیبان :";
            // 
            // Label57
            // 
            Label57.AutoSize = true;
            Label57.Location = new System.Drawing.Point(619, 13);
            Label57.Name = "Label57";
            Label57.Size = new System.Drawing.Size(33, 13);
            Label57.TabIndex = 2;
            Label57.Text = "دقیقه";
            // 
            // Label48
            // 
            Label48.AutoSize = true;
            Label48.Location = new System.Drawing.Point(717, 13);
            Label48.Name = "Label48";
            Label48.Size = new System.Drawing.Size(101, 13);
            Label48.TabIndex = 1;
            Label48.Text = "پشتیبان گیری پس از";
            // 
            // TPBackup_BackupTimeBetween
            // 
            TPBackup_BackupTimeBetween.Location = new System.Drawing.Point(657, 9);
            TPBackup_BackupTimeBetween.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            TPBackup_BackupTimeBetween.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            TPBackup_BackupTimeBetween.Name = "TPBackup_BackupTimeBetween";
            TPBackup_BackupTimeBetween.Size = new System.Drawing.Size(54, 21);
            TPBackup_BackupTimeBetween.TabIndex = 0;
            TPBackup_BackupTimeBetween.Value = new decimal(new int[] { 30, 0, 0, 0 });
            Label58.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label58.ForeColor = System.Drawing.Color.SlateGray;
            Label58.Location = new System.Drawing.Point(6, 26);
            Label58.Name = "Label58";
            Label58.Size = new System.Drawing.Size(645, 23);
            Label58.TabIndex = 19;
            Label58.Text = "________________________________________________________________________________________________________________________";
            Label58.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Label59.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label59.ForeColor = System.Drawing.Color.Blue;
            Label59.Location = new System.Drawing.Point(633, 29);
            Label59.Name = "Label59";
            Label59.Size = new System.Drawing.Size(210, 23);
            Label59.TabIndex = 18;
            Label59.Text = "پشتیبان گیری اتوماتیک انتخابی";
            Label59.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CHEnableAutoBackup
            // 
            CHEnableAutoBackup.AutoSize = true;
            CHEnableAutoBackup.Location = new System.Drawing.Point(618, 67);
            CHEnableAutoBackup.Name = "CHEnableAutoBackup";
            CHEnableAutoBackup.Size = new System.Drawing.Size(181, 17);
            CHEnableAutoBackup.TabIndex = 16;
            CHEnableAutoBackup.Text = "پشتیبان گیری اتوماتیک فعال باشد";
            CHEnableAutoBackup.UseVisualStyleBackColor = true;
            CHEnableAutoBackup.CheckedChanged += new System.EventHandler(CMBEnableAutoBackup_CheckedChanged);
            // 
            // TPPrint
            // 
            TPPrint.Controls.Add(CHPrint_CheckAghsat);
            TPPrint.Controls.Add(Label55);
            TPPrint.Controls.Add(Label56);
            TPPrint.Controls.Add(Label53);
            TPPrint.Controls.Add(Label54);
            TPPrint.Controls.Add(Label52);
            TPPrint.Controls.Add(TPPrintReceptionCountPrint);
            TPPrint.Controls.Add(TPPrintOrderSellCountPrint);
            TPPrint.Controls.Add(Label51);
            TPPrint.Controls.Add(Label50);
            TPPrint.Controls.Add(TPPrintShowPreview);
            TPPrint.Controls.Add(TPPrintAskWouldYouLikeToPrint);
            TPPrint.Controls.Add(TPPrintDesign);
            TPPrint.Controls.Add(Label49);
            TPPrint.Controls.Add(Panel1);
            TPPrint.Controls.Add(PNLPrintAskWouldYouLikeToPrint);
            TPPrint.Location = new System.Drawing.Point(4, 58);
            TPPrint.Name = "TPPrint";
            TPPrint.Padding = new System.Windows.Forms.Padding(3);
            TPPrint.Size = new System.Drawing.Size(849, 489);
            TPPrint.TabIndex = 7;
            TPPrint.Text = "چاپ";
            TPPrint.UseVisualStyleBackColor = true;
            // 
            // CHPrint_CheckAghsat
            // 
            CHPrint_CheckAghsat.Location = new System.Drawing.Point(442, 323);
            CHPrint_CheckAghsat.Name = "CHPrint_CheckAghsat";
            CHPrint_CheckAghsat.Size = new System.Drawing.Size(367, 17);
            CHPrint_CheckAghsat.TabIndex = 24;
            CHPrint_CheckAghsat.Text = "ارسال چک ها و اقساط در راه مشتریان به چاپ فاکتور فروش";
            CHPrint_CheckAghsat.UseVisualStyleBackColor = true;
            // 
            // Label55
            // 
            Label55.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label55.ForeColor = System.Drawing.Color.SlateGray;
            Label55.Location = new System.Drawing.Point(6, 354);
            Label55.Name = "Label55";
            Label55.Size = new System.Drawing.Size(707, 23);
            Label55.TabIndex = 17;
            Label55.Text = "________________________________________________________________________________________________________________________";
            Label55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label56
            // 
            Label56.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label56.ForeColor = System.Drawing.Color.Blue;
            Label56.Location = new System.Drawing.Point(704, 357);
            Label56.Name = "Label56";
            Label56.Size = new System.Drawing.Size(139, 23);
            Label56.TabIndex = 16;
            Label56.Text = "تعداد نسخه ها جهت چاپ";
            Label56.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label53
            // 
            Label53.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label53.ForeColor = System.Drawing.Color.SlateGray;
            Label53.Location = new System.Drawing.Point(5, 142);
            Label53.Name = "Label53";
            Label53.Size = new System.Drawing.Size(754, 23);
            Label53.TabIndex = 15;
            Label53.Text = "________________________________________________________________________________________________________________________";
            Label53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label54
            // 
            Label54.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label54.ForeColor = System.Drawing.Color.Blue;
            Label54.Location = new System.Drawing.Point(736, 147);
            Label54.Name = "Label54";
            Label54.Size = new System.Drawing.Size(107, 23);
            Label54.TabIndex = 14;
            Label54.Text = "تنظیمات چاپ";
            Label54.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label52
            // 
            Label52.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label52.ForeColor = System.Drawing.Color.SlateGray;
            Label52.Location = new System.Drawing.Point(6, 9);
            Label52.Name = "Label52";
            Label52.Size = new System.Drawing.Size(712, 23);
            Label52.TabIndex = 13;
            Label52.Text = "________________________________________________________________________________________________________________________";
            Label52.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TPPrintReceptionCountPrint
            // 
            TPPrintReceptionCountPrint.Enabled = false;
            TPPrintReceptionCountPrint.Location = new System.Drawing.Point(578, 402);
            TPPrintReceptionCountPrint.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            TPPrintReceptionCountPrint.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            TPPrintReceptionCountPrint.Name = "TPPrintReceptionCountPrint";
            TPPrintReceptionCountPrint.Size = new System.Drawing.Size(38, 21);
            TPPrintReceptionCountPrint.TabIndex = 12;
            TPPrintReceptionCountPrint.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // TPPrintOrderSellCountPrint
            // 
            TPPrintOrderSellCountPrint.Location = new System.Drawing.Point(578, 380);
            TPPrintOrderSellCountPrint.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            TPPrintOrderSellCountPrint.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            TPPrintOrderSellCountPrint.Name = "TPPrintOrderSellCountPrint";
            TPPrintOrderSellCountPrint.Size = new System.Drawing.Size(38, 21);
            TPPrintOrderSellCountPrint.TabIndex = 11;
            TPPrintOrderSellCountPrint.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // Label51
            // 
            Label51.Location = new System.Drawing.Point(622, 402);
            Label51.Name = "Label51";
            Label51.Size = new System.Drawing.Size(200, 21);
            Label51.TabIndex = 10;
            Label51.Text = "تعداد نسخه ها جهت چاپ سند دریافت :";
            Label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label50
            // 
            Label50.Location = new System.Drawing.Point(622, 380);
            Label50.Name = "Label50";
            Label50.Size = new System.Drawing.Size(200, 21);
            Label50.TabIndex = 9;
            Label50.Text = "تعداد نسخه ها جهت چاپ فاکتور فروش :";
            Label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TPPrintShowPreview
            // 
            TPPrintShowPreview.Location = new System.Drawing.Point(440, 186);
            TPPrintShowPreview.Name = "TPPrintShowPreview";
            TPPrintShowPreview.Size = new System.Drawing.Size(367, 17);
            TPPrintShowPreview.TabIndex = 6;
            TPPrintShowPreview.Text = "پیش نمایش  چاپ";
            TPPrintShowPreview.UseVisualStyleBackColor = true;
            // 
            // TPPrintAskWouldYouLikeToPrint
            // 
            TPPrintAskWouldYouLikeToPrint.Location = new System.Drawing.Point(440, 236);
            TPPrintAskWouldYouLikeToPrint.Name = "TPPrintAskWouldYouLikeToPrint";
            TPPrintAskWouldYouLikeToPrint.Size = new System.Drawing.Size(367, 17);
            TPPrintAskWouldYouLikeToPrint.TabIndex = 6;
            TPPrintAskWouldYouLikeToPrint.Text = "نمایش سوال \"مایل به چاپ سند هستید\" پس از صدور یا اصلاح سند";
            TPPrintAskWouldYouLikeToPrint.UseVisualStyleBackColor = true;
            TPPrintAskWouldYouLikeToPrint.CheckedChanged += new System.EventHandler(TPPrintAskWouldYouLikeToPrint_CheckedChanged);
            // 
            // TPPrintDesign
            // 
            TPPrintDesign.Location = new System.Drawing.Point(440, 211);
            TPPrintDesign.Name = "TPPrintDesign";
            TPPrintDesign.Size = new System.Drawing.Size(367, 17);
            TPPrintDesign.TabIndex = 5;
            TPPrintDesign.Text = "چاپ ها در حالت طراحی باز شوند";
            TPPrintDesign.UseVisualStyleBackColor = true;
            // 
            // Label49
            // 
            Label49.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
            Label49.ForeColor = System.Drawing.Color.Blue;
            Label49.Location = new System.Drawing.Point(724, 12);
            Label49.Name = "Label49";
            Label49.Size = new System.Drawing.Size(119, 23);
            Label49.TabIndex = 3;
            Label49.Text = "نوع پرینتر و سایز کاغذ";
            Label49.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(TPPrintRBA5);
            Panel1.Controls.Add(TPPrintRBA4);
            Panel1.Controls.Add(TPPrintRB8cm);
            Panel1.Location = new System.Drawing.Point(368, 35);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(454, 104);
            Panel1.TabIndex = 22;
            // 
            // TPPrintRBA5
            // 
            TPPrintRBA5.AutoSize = true;
            TPPrintRBA5.Location = new System.Drawing.Point(296, 30);
            TPPrintRBA5.Name = "TPPrintRBA5";
            TPPrintRBA5.Size = new System.Drawing.Size(136, 17);
            TPPrintRBA5.TabIndex = 3;
            TPPrintRBA5.Text = "کلیه پرینتر های سایز A5";
            TPPrintRBA5.UseVisualStyleBackColor = true;
            // 
            // TPPrintRBA4
            // 
            TPPrintRBA4.AutoSize = true;
            TPPrintRBA4.Checked = true;
            TPPrintRBA4.Location = new System.Drawing.Point(296, 7);
            TPPrintRBA4.Name = "TPPrintRBA4";
            TPPrintRBA4.Size = new System.Drawing.Size(136, 17);
            TPPrintRBA4.TabIndex = 0;
            TPPrintRBA4.TabStop = true;
            TPPrintRBA4.Text = "کلیه پرینتر های سایز A4";
            TPPrintRBA4.UseVisualStyleBackColor = true;
            // 
            // TPPrintRB8cm
            // 
            TPPrintRB8cm.AutoSize = true;
            TPPrintRB8cm.Location = new System.Drawing.Point(278, 53);
            TPPrintRB8cm.Name = "TPPrintRB8cm";
            TPPrintRB8cm.Size = new System.Drawing.Size(153, 17);
            TPPrintRB8cm.TabIndex = 1;
            TPPrintRB8cm.Text = "پرینتر حرارتی پهنای 8 سانت";
            TPPrintRB8cm.UseVisualStyleBackColor = true;
            // 
            // PNLPrintAskWouldYouLikeToPrint
            // 
            PNLPrintAskWouldYouLikeToPrint.Controls.Add(TPPrintRBFRMPrintForMotefareghe);
            PNLPrintAskWouldYouLikeToPrint.Controls.Add(TPPrintRBFRMPrintForAll);
            PNLPrintAskWouldYouLikeToPrint.Location = new System.Drawing.Point(368, 261);
            PNLPrintAskWouldYouLikeToPrint.Name = "PNLPrintAskWouldYouLikeToPrint";
            PNLPrintAskWouldYouLikeToPrint.Size = new System.Drawing.Size(454, 56);
            PNLPrintAskWouldYouLikeToPrint.TabIndex = 23;
            // 
            // TPPrintRBFRMPrintForMotefareghe
            // 
            TPPrintRBFRMPrintForMotefareghe.Location = new System.Drawing.Point(65, 35);
            TPPrintRBFRMPrintForMotefareghe.Name = "TPPrintRBFRMPrintForMotefareghe";
            TPPrintRBFRMPrintForMotefareghe.Size = new System.Drawing.Size(367, 17);
            TPPrintRBFRMPrintForMotefareghe.TabIndex = 20;
            TPPrintRBFRMPrintForMotefareghe.Text = "نمایش صفحه تنظیمات پیش از چاپ سند (فقط برای مشتری متفرقه)";
            TPPrintRBFRMPrintForMotefareghe.UseVisualStyleBackColor = true;
            // 
            // TPPrintRBFRMPrintForAll
            // 
            TPPrintRBFRMPrintForAll.Checked = true;
            TPPrintRBFRMPrintForAll.Location = new System.Drawing.Point(65, 10);
            TPPrintRBFRMPrintForAll.Name = "TPPrintRBFRMPrintForAll";
            TPPrintRBFRMPrintForAll.Size = new System.Drawing.Size(367, 17);
            TPPrintRBFRMPrintForAll.TabIndex = 19;
            TPPrintRBFRMPrintForAll.TabStop = true;
            TPPrintRBFRMPrintForAll.Text = "نمایش صفحه تنظیمات پیش از چاپ سند (برای کلیه مشتریان)";
            TPPrintRBFRMPrintForAll.UseVisualStyleBackColor = true;
            // 
            // TPCustomers2
            // 
            TPCustomers2.Controls.Add(panel27);
            TPCustomers2.Controls.Add(panel26);
            TPCustomers2.Controls.Add(panel25);
            TPCustomers2.Controls.Add(label205);
            TPCustomers2.Controls.Add(label204);
            TPCustomers2.Controls.Add(label243);
            TPCustomers2.Controls.Add(groupBox34);
            TPCustomers2.Controls.Add(CBCust_NextCode);
            TPCustomers2.Controls.Add(CBShowPic);
            TPCustomers2.Controls.Add(GroupBox16);
            TPCustomers2.Controls.Add(GroupBox15);
            TPCustomers2.Location = new System.Drawing.Point(4, 58);
            TPCustomers2.Name = "TPCustomers2";
            TPCustomers2.Padding = new System.Windows.Forms.Padding(3);
            TPCustomers2.Size = new System.Drawing.Size(849, 489);
            TPCustomers2.TabIndex = 20;
            TPCustomers2.Text = "اشخاص 2";
            TPCustomers2.UseVisualStyleBackColor = true;
            // 
            // panel27
            // 
            panel27.Controls.Add(rbtnCustomer_WithoutZip_Error);
            panel27.Controls.Add(rbtnCustomer_WithoutZip_Warning);
            panel27.Controls.Add(rbtnCustomer_WithoutZip_None);
            panel27.Location = new System.Drawing.Point(458, 417);
            panel27.Name = "panel27";
            panel27.Size = new System.Drawing.Size(200, 27);
            panel27.TabIndex = 1064;
            // 
            // rbtnCustomer_WithoutZip_Error
            // 
            rbtnCustomer_WithoutZip_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutZip_Error.AutoSize = true;
            rbtnCustomer_WithoutZip_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutZip_Error.Name = "rbtnCustomer_WithoutZip_Error";
            rbtnCustomer_WithoutZip_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutZip_Error.TabIndex = 1057;
            rbtnCustomer_WithoutZip_Error.Text = "خطا";
            rbtnCustomer_WithoutZip_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutZip_Warning
            // 
            rbtnCustomer_WithoutZip_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutZip_Warning.AutoSize = true;
            rbtnCustomer_WithoutZip_Warning.Checked = true;
            rbtnCustomer_WithoutZip_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutZip_Warning.Name = "rbtnCustomer_WithoutZip_Warning";
            rbtnCustomer_WithoutZip_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutZip_Warning.TabIndex = 1059;
            rbtnCustomer_WithoutZip_Warning.TabStop = true;
            rbtnCustomer_WithoutZip_Warning.Text = "هشدار";
            rbtnCustomer_WithoutZip_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutZip_None
            // 
            rbtnCustomer_WithoutZip_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutZip_None.AutoSize = true;
            rbtnCustomer_WithoutZip_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutZip_None.Name = "rbtnCustomer_WithoutZip_None";
            rbtnCustomer_WithoutZip_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutZip_None.TabIndex = 1061;
            rbtnCustomer_WithoutZip_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutZip_None.UseVisualStyleBackColor = true;
            // 
            // panel26
            // 
            panel26.Controls.Add(rbtnCustomer_WithoutNatCode_Error);
            panel26.Controls.Add(rbtnCustomer_WithoutNatCode_Warning);
            panel26.Controls.Add(rbtnCustomer_WithoutNatCode_None);
            panel26.Location = new System.Drawing.Point(458, 390);
            panel26.Name = "panel26";
            panel26.Size = new System.Drawing.Size(200, 27);
            panel26.TabIndex = 1064;
            // 
            // rbtnCustomer_WithoutNatCode_Error
            // 
            rbtnCustomer_WithoutNatCode_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNatCode_Error.AutoSize = true;
            rbtnCustomer_WithoutNatCode_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutNatCode_Error.Name = "rbtnCustomer_WithoutNatCode_Error";
            rbtnCustomer_WithoutNatCode_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutNatCode_Error.TabIndex = 1057;
            rbtnCustomer_WithoutNatCode_Error.Text = "خطا";
            rbtnCustomer_WithoutNatCode_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutNatCode_Warning
            // 
            rbtnCustomer_WithoutNatCode_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNatCode_Warning.AutoSize = true;
            rbtnCustomer_WithoutNatCode_Warning.Checked = true;
            rbtnCustomer_WithoutNatCode_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutNatCode_Warning.Name = "rbtnCustomer_WithoutNatCode_Warning";
            rbtnCustomer_WithoutNatCode_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutNatCode_Warning.TabIndex = 1059;
            rbtnCustomer_WithoutNatCode_Warning.TabStop = true;
            rbtnCustomer_WithoutNatCode_Warning.Text = "هشدار";
            rbtnCustomer_WithoutNatCode_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutNatCode_None
            // 
            rbtnCustomer_WithoutNatCode_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNatCode_None.AutoSize = true;
            rbtnCustomer_WithoutNatCode_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutNatCode_None.Name = "rbtnCustomer_WithoutNatCode_None";
            rbtnCustomer_WithoutNatCode_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutNatCode_None.TabIndex = 1061;
            rbtnCustomer_WithoutNatCode_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutNatCode_None.UseVisualStyleBackColor = true;
            // 
            // panel25
            // 
            panel25.Controls.Add(rbtnCustomer_WithoutState_Error);
            panel25.Controls.Add(rbtnCustomer_WithoutState_Warning);
            panel25.Controls.Add(rbtnCustomer_WithoutState_None);
            panel25.Location = new System.Drawing.Point(458, 363);
            panel25.Name = "panel25";
            panel25.Size = new System.Drawing.Size(200, 27);
            panel25.TabIndex = 1064;
            // 
            // rbtnCustomer_WithoutState_Error
            // 
            rbtnCustomer_WithoutState_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutState_Error.AutoSize = true;
            rbtnCustomer_WithoutState_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutState_Error.Name = "rbtnCustomer_WithoutState_Error";
            rbtnCustomer_WithoutState_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutState_Error.TabIndex = 1057;
            rbtnCustomer_WithoutState_Error.Text = "خطا";
            rbtnCustomer_WithoutState_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutState_Warning
            // 
            rbtnCustomer_WithoutState_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutState_Warning.AutoSize = true;
            rbtnCustomer_WithoutState_Warning.Checked = true;
            rbtnCustomer_WithoutState_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutState_Warning.Name = "rbtnCustomer_WithoutState_Warning";
            rbtnCustomer_WithoutState_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutState_Warning.TabIndex = 1059;
            rbtnCustomer_WithoutState_Warning.TabStop = true;
            rbtnCustomer_WithoutState_Warning.Text = "هشدار";
            rbtnCustomer_WithoutState_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutState_None
            // 
            rbtnCustomer_WithoutState_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutState_None.AutoSize = true;
            rbtnCustomer_WithoutState_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutState_None.Name = "rbtnCustomer_WithoutState_None";
            rbtnCustomer_WithoutState_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutState_None.TabIndex = 1061;
            rbtnCustomer_WithoutState_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutState_None.UseVisualStyleBackColor = true;
            // 
            // label205
            // 
            label205.Location = new System.Drawing.Point(664, 421);
            label205.Name = "label205";
            label205.Size = new System.Drawing.Size(179, 21);
            label205.TabIndex = 1065;
            label205.Text = "ثبت شخص بدون کدپستی:";
            // 
            // label204
            // 
            label204.Location = new System.Drawing.Point(664, 394);
            label204.Name = "label204";
            label204.Size = new System.Drawing.Size(179, 21);
            label204.TabIndex = 1065;
            label204.Text = "ثبت شخص بدون کدملی:";
            // 
            // label243
            // 
            label243.Location = new System.Drawing.Point(664, 367);
            label243.Name = "label243";
            label243.Size = new System.Drawing.Size(179, 21);
            label243.TabIndex = 1065;
            label243.Text = "ثبت شخص بدون استان و شهرستان:";
            // 
            // groupBox34
            // 
            groupBox34.Controls.Add(panel24);
            groupBox34.Controls.Add(panel23);
            groupBox34.Controls.Add(panel22);
            groupBox34.Controls.Add(panel21);
            groupBox34.Controls.Add(panel20);
            groupBox34.Controls.Add(panel19);
            groupBox34.Controls.Add(label389);
            groupBox34.Controls.Add(label390);
            groupBox34.Controls.Add(label387);
            groupBox34.Controls.Add(label388);
            groupBox34.Controls.Add(label218);
            groupBox34.Controls.Add(label219);
            groupBox34.Location = new System.Drawing.Point(9, 318);
            groupBox34.Name = "groupBox34";
            groupBox34.Size = new System.Drawing.Size(425, 173);
            groupBox34.TabIndex = 1025;
            groupBox34.TabStop = false;
            // 
            // panel24
            // 
            panel24.Controls.Add(rbtnCustomer_WithoutUserName_Error);
            panel24.Controls.Add(rbtnCustomer_WithoutUserName_Warning);
            panel24.Controls.Add(rbtnCustomer_WithoutUserName_None);
            panel24.Location = new System.Drawing.Point(53, 146);
            panel24.Name = "panel24";
            panel24.Size = new System.Drawing.Size(200, 27);
            panel24.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutUserName_Error
            // 
            rbtnCustomer_WithoutUserName_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutUserName_Error.AutoSize = true;
            rbtnCustomer_WithoutUserName_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutUserName_Error.Name = "rbtnCustomer_WithoutUserName_Error";
            rbtnCustomer_WithoutUserName_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutUserName_Error.TabIndex = 1057;
            rbtnCustomer_WithoutUserName_Error.Text = "خطا";
            rbtnCustomer_WithoutUserName_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutUserName_Warning
            // 
            rbtnCustomer_WithoutUserName_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutUserName_Warning.AutoSize = true;
            rbtnCustomer_WithoutUserName_Warning.Checked = true;
            rbtnCustomer_WithoutUserName_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutUserName_Warning.Name = "rbtnCustomer_WithoutUserName_Warning";
            rbtnCustomer_WithoutUserName_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutUserName_Warning.TabIndex = 1059;
            rbtnCustomer_WithoutUserName_Warning.TabStop = true;
            rbtnCustomer_WithoutUserName_Warning.Text = "هشدار";
            rbtnCustomer_WithoutUserName_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutUserName_None
            // 
            rbtnCustomer_WithoutUserName_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutUserName_None.AutoSize = true;
            rbtnCustomer_WithoutUserName_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutUserName_None.Name = "rbtnCustomer_WithoutUserName_None";
            rbtnCustomer_WithoutUserName_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutUserName_None.TabIndex = 1061;
            rbtnCustomer_WithoutUserName_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutUserName_None.UseVisualStyleBackColor = true;
            // 
            // panel23
            // 
            panel23.Controls.Add(rbtnCustomer_WithoutEmail_Error);
            panel23.Controls.Add(rbtnCustomer_WithoutEmail_Warning);
            panel23.Controls.Add(rbtnCustomer_WithoutEmail_None);
            panel23.Location = new System.Drawing.Point(53, 117);
            panel23.Name = "panel23";
            panel23.Size = new System.Drawing.Size(200, 27);
            panel23.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutEmail_Error
            // 
            rbtnCustomer_WithoutEmail_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutEmail_Error.AutoSize = true;
            rbtnCustomer_WithoutEmail_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutEmail_Error.Name = "rbtnCustomer_WithoutEmail_Error";
            rbtnCustomer_WithoutEmail_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutEmail_Error.TabIndex = 1058;
            rbtnCustomer_WithoutEmail_Error.Text = "خطا";
            rbtnCustomer_WithoutEmail_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutEmail_Warning
            // 
            rbtnCustomer_WithoutEmail_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutEmail_Warning.AutoSize = true;
            rbtnCustomer_WithoutEmail_Warning.Checked = true;
            rbtnCustomer_WithoutEmail_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutEmail_Warning.Name = "rbtnCustomer_WithoutEmail_Warning";
            rbtnCustomer_WithoutEmail_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutEmail_Warning.TabIndex = 1060;
            rbtnCustomer_WithoutEmail_Warning.TabStop = true;
            rbtnCustomer_WithoutEmail_Warning.Text = "هشدار";
            rbtnCustomer_WithoutEmail_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutEmail_None
            // 
            rbtnCustomer_WithoutEmail_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutEmail_None.AutoSize = true;
            rbtnCustomer_WithoutEmail_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutEmail_None.Name = "rbtnCustomer_WithoutEmail_None";
            rbtnCustomer_WithoutEmail_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutEmail_None.TabIndex = 1062;
            rbtnCustomer_WithoutEmail_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutEmail_None.UseVisualStyleBackColor = true;
            // 
            // panel22
            // 
            panel22.Controls.Add(rbtnCustomer_WithoutMethodOfIntroduction_Error);
            panel22.Controls.Add(rbtnCustomer_WithoutMethodOfIntroduction_Warning);
            panel22.Controls.Add(rbtnCustomer_WithoutMethodOfIntroduction_None);
            panel22.Location = new System.Drawing.Point(53, 89);
            panel22.Name = "panel22";
            panel22.Size = new System.Drawing.Size(200, 27);
            panel22.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutMethodOfIntroduction_Error
            // 
            rbtnCustomer_WithoutMethodOfIntroduction_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutMethodOfIntroduction_Error.AutoSize = true;
            rbtnCustomer_WithoutMethodOfIntroduction_Error.Location = new System.Drawing.Point(154, 5);
            rbtnCustomer_WithoutMethodOfIntroduction_Error.Name = "rbtnCustomer_WithoutMethodOfIntroduction_Error";
            rbtnCustomer_WithoutMethodOfIntroduction_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutMethodOfIntroduction_Error.TabIndex = 1049;
            rbtnCustomer_WithoutMethodOfIntroduction_Error.Text = "خطا";
            rbtnCustomer_WithoutMethodOfIntroduction_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutMethodOfIntroduction_Warning
            // 
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.AutoSize = true;
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Checked = true;
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Location = new System.Drawing.Point(79, 5);
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Name = "rbtnCustomer_WithoutMethodOfIntroduction_Warning";
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.TabIndex = 1051;
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.TabStop = true;
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.Text = "هشدار";
            rbtnCustomer_WithoutMethodOfIntroduction_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutMethodOfIntroduction_None
            // 
            rbtnCustomer_WithoutMethodOfIntroduction_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutMethodOfIntroduction_None.AutoSize = true;
            rbtnCustomer_WithoutMethodOfIntroduction_None.Location = new System.Drawing.Point(4, 5);
            rbtnCustomer_WithoutMethodOfIntroduction_None.Name = "rbtnCustomer_WithoutMethodOfIntroduction_None";
            rbtnCustomer_WithoutMethodOfIntroduction_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutMethodOfIntroduction_None.TabIndex = 1053;
            rbtnCustomer_WithoutMethodOfIntroduction_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutMethodOfIntroduction_None.UseVisualStyleBackColor = true;
            // 
            // panel21
            // 
            panel21.Controls.Add(rbtnCustomer_WithoutAddress_Error);
            panel21.Controls.Add(rbtnCustomer_WithoutAddress_Warning);
            panel21.Controls.Add(rbtnCustomer_WithoutAddress_None);
            panel21.Location = new System.Drawing.Point(53, 62);
            panel21.Name = "panel21";
            panel21.Size = new System.Drawing.Size(200, 27);
            panel21.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutAddress_Error
            // 
            rbtnCustomer_WithoutAddress_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutAddress_Error.AutoSize = true;
            rbtnCustomer_WithoutAddress_Error.Location = new System.Drawing.Point(155, 5);
            rbtnCustomer_WithoutAddress_Error.Name = "rbtnCustomer_WithoutAddress_Error";
            rbtnCustomer_WithoutAddress_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutAddress_Error.TabIndex = 1050;
            rbtnCustomer_WithoutAddress_Error.Text = "خطا";
            rbtnCustomer_WithoutAddress_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutAddress_Warning
            // 
            rbtnCustomer_WithoutAddress_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutAddress_Warning.AutoSize = true;
            rbtnCustomer_WithoutAddress_Warning.Checked = true;
            rbtnCustomer_WithoutAddress_Warning.Location = new System.Drawing.Point(80, 5);
            rbtnCustomer_WithoutAddress_Warning.Name = "rbtnCustomer_WithoutAddress_Warning";
            rbtnCustomer_WithoutAddress_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutAddress_Warning.TabIndex = 1052;
            rbtnCustomer_WithoutAddress_Warning.TabStop = true;
            rbtnCustomer_WithoutAddress_Warning.Text = "هشدار";
            rbtnCustomer_WithoutAddress_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutAddress_None
            // 
            rbtnCustomer_WithoutAddress_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutAddress_None.AutoSize = true;
            rbtnCustomer_WithoutAddress_None.Location = new System.Drawing.Point(5, 5);
            rbtnCustomer_WithoutAddress_None.Name = "rbtnCustomer_WithoutAddress_None";
            rbtnCustomer_WithoutAddress_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutAddress_None.TabIndex = 1054;
            rbtnCustomer_WithoutAddress_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutAddress_None.UseVisualStyleBackColor = true;
            // 
            // panel20
            // 
            panel20.Controls.Add(rbtnCustomer_WithoutName_Error);
            panel20.Controls.Add(rbtnCustomer_WithoutName_Warning);
            panel20.Controls.Add(rbtnCustomer_WithoutName_None);
            panel20.Location = new System.Drawing.Point(53, 35);
            panel20.Name = "panel20";
            panel20.Size = new System.Drawing.Size(200, 27);
            panel20.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutName_Error
            // 
            rbtnCustomer_WithoutName_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutName_Error.AutoSize = true;
            rbtnCustomer_WithoutName_Error.Location = new System.Drawing.Point(155, 4);
            rbtnCustomer_WithoutName_Error.Name = "rbtnCustomer_WithoutName_Error";
            rbtnCustomer_WithoutName_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutName_Error.TabIndex = 48;
            rbtnCustomer_WithoutName_Error.Text = "خطا";
            rbtnCustomer_WithoutName_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutName_Warning
            // 
            rbtnCustomer_WithoutName_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutName_Warning.AutoSize = true;
            rbtnCustomer_WithoutName_Warning.Checked = true;
            rbtnCustomer_WithoutName_Warning.Location = new System.Drawing.Point(80, 4);
            rbtnCustomer_WithoutName_Warning.Name = "rbtnCustomer_WithoutName_Warning";
            rbtnCustomer_WithoutName_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutName_Warning.TabIndex = 49;
            rbtnCustomer_WithoutName_Warning.TabStop = true;
            rbtnCustomer_WithoutName_Warning.Text = "هشدار";
            rbtnCustomer_WithoutName_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutName_None
            // 
            rbtnCustomer_WithoutName_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutName_None.AutoSize = true;
            rbtnCustomer_WithoutName_None.Location = new System.Drawing.Point(5, 4);
            rbtnCustomer_WithoutName_None.Name = "rbtnCustomer_WithoutName_None";
            rbtnCustomer_WithoutName_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutName_None.TabIndex = 50;
            rbtnCustomer_WithoutName_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutName_None.UseVisualStyleBackColor = true;
            // 
            // panel19
            // 
            panel19.Controls.Add(rbtnCustomer_WithoutNumber_Warning);
            panel19.Controls.Add(rbtnCustomer_WithoutNumber_Error);
            panel19.Controls.Add(rbtnCustomer_WithoutNumber_None);
            panel19.Location = new System.Drawing.Point(53, 8);
            panel19.Name = "panel19";
            panel19.Size = new System.Drawing.Size(200, 27);
            panel19.TabIndex = 1047;
            // 
            // rbtnCustomer_WithoutNumber_Warning
            // 
            rbtnCustomer_WithoutNumber_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNumber_Warning.AutoSize = true;
            rbtnCustomer_WithoutNumber_Warning.Checked = true;
            rbtnCustomer_WithoutNumber_Warning.Location = new System.Drawing.Point(79, 5);
            rbtnCustomer_WithoutNumber_Warning.Name = "rbtnCustomer_WithoutNumber_Warning";
            rbtnCustomer_WithoutNumber_Warning.Size = new System.Drawing.Size(58, 17);
            rbtnCustomer_WithoutNumber_Warning.TabIndex = 49;
            rbtnCustomer_WithoutNumber_Warning.TabStop = true;
            rbtnCustomer_WithoutNumber_Warning.Text = "هشدار";
            rbtnCustomer_WithoutNumber_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutNumber_Error
            // 
            rbtnCustomer_WithoutNumber_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNumber_Error.AutoSize = true;
            rbtnCustomer_WithoutNumber_Error.Location = new System.Drawing.Point(154, 5);
            rbtnCustomer_WithoutNumber_Error.Name = "rbtnCustomer_WithoutNumber_Error";
            rbtnCustomer_WithoutNumber_Error.Size = new System.Drawing.Size(43, 17);
            rbtnCustomer_WithoutNumber_Error.TabIndex = 48;
            rbtnCustomer_WithoutNumber_Error.Text = "خطا";
            rbtnCustomer_WithoutNumber_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnCustomer_WithoutNumber_None
            // 
            rbtnCustomer_WithoutNumber_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnCustomer_WithoutNumber_None.AutoSize = true;
            rbtnCustomer_WithoutNumber_None.Location = new System.Drawing.Point(4, 5);
            rbtnCustomer_WithoutNumber_None.Name = "rbtnCustomer_WithoutNumber_None";
            rbtnCustomer_WithoutNumber_None.Size = new System.Drawing.Size(60, 17);
            rbtnCustomer_WithoutNumber_None.TabIndex = 50;
            rbtnCustomer_WithoutNumber_None.Text = "بی تاثیر";
            rbtnCustomer_WithoutNumber_None.UseVisualStyleBackColor = true;
            // 
            // label389
            // 
            label389.Location = new System.Drawing.Point(257, 150);
            label389.Name = "label389";
            label389.Size = new System.Drawing.Size(160, 21);
            label389.TabIndex = 1063;
            label389.Text = "ثبت شخص بدون نام کاربری:";
            // 
            // label390
            // 
            label390.Location = new System.Drawing.Point(256, 122);
            label390.Name = "label390";
            label390.Size = new System.Drawing.Size(161, 21);
            label390.TabIndex = 1064;
            label390.Text = "ثبت شخص بدون پست الکترونیک:";
            // 
            // label387
            // 
            label387.Location = new System.Drawing.Point(257, 93);
            label387.Name = "label387";
            label387.Size = new System.Drawing.Size(160, 21);
            label387.TabIndex = 1055;
            label387.Text = "ثبت شخص بدون نحوه آشنایی:";
            // 
            // label388
            // 
            label388.Location = new System.Drawing.Point(257, 66);
            label388.Name = "label388";
            label388.Size = new System.Drawing.Size(160, 21);
            label388.TabIndex = 1056;
            label388.Text = "ثبت شخص بدون آدرس:";
            // 
            // label218
            // 
            label218.Location = new System.Drawing.Point(259, 40);
            label218.Name = "label218";
            label218.Size = new System.Drawing.Size(158, 21);
            label218.TabIndex = 1048;
            label218.Text = "ثبت شخص بدون نام:";
            // 
            // label219
            // 
            label219.Location = new System.Drawing.Point(256, 13);
            label219.Name = "label219";
            label219.Size = new System.Drawing.Size(161, 21);
            label219.TabIndex = 1048;
            label219.Text = "ثبت شخص بدون شماره:";
            // 
            // CBCust_NextCode
            // 
            CBCust_NextCode.Location = new System.Drawing.Point(497, 341);
            CBCust_NextCode.Name = "CBCust_NextCode";
            CBCust_NextCode.Size = new System.Drawing.Size(343, 17);
            CBCust_NextCode.TabIndex = 1024;
            CBCust_NextCode.Text = "در فرم افزودن شخص جدید همواره کد بعدی پیشنهاد گردد";
            CBCust_NextCode.UseVisualStyleBackColor = true;
            // 
            // CBShowPic
            // 
            CBShowPic.Location = new System.Drawing.Point(497, 318);
            CBShowPic.Name = "CBShowPic";
            CBShowPic.Size = new System.Drawing.Size(343, 17);
            CBShowPic.TabIndex = 1023;
            CBShowPic.Text = "نمایش تصویر چهره و نمونه امضا شخص در لیست اشخاص";
            CBShowPic.UseVisualStyleBackColor = true;
            // 
            // GroupBox16
            // 
            GroupBox16.Controls.Add(TXTErtebati_T10);
            GroupBox16.Controls.Add(Label176);
            GroupBox16.Controls.Add(TXTErtebati_T1);
            GroupBox16.Controls.Add(Label166);
            GroupBox16.Controls.Add(Label167);
            GroupBox16.Controls.Add(TXTErtebati_T2);
            GroupBox16.Controls.Add(Label169);
            GroupBox16.Controls.Add(TXTErtebati_T3);
            GroupBox16.Controls.Add(Label170);
            GroupBox16.Controls.Add(TXTErtebati_T4);
            GroupBox16.Controls.Add(Label171);
            GroupBox16.Controls.Add(TXTErtebati_T5);
            GroupBox16.Controls.Add(Label172);
            GroupBox16.Controls.Add(TXTErtebati_T6);
            GroupBox16.Controls.Add(TXTErtebati_T9);
            GroupBox16.Controls.Add(Label173);
            GroupBox16.Controls.Add(Label174);
            GroupBox16.Controls.Add(TXTErtebati_T7);
            GroupBox16.Controls.Add(TXTErtebati_T8);
            GroupBox16.Controls.Add(Label175);
            GroupBox16.Location = new System.Drawing.Point(9, 18);
            GroupBox16.Name = "GroupBox16";
            GroupBox16.Size = new System.Drawing.Size(425, 297);
            GroupBox16.TabIndex = 1022;
            GroupBox16.TabStop = false;
            GroupBox16.Text = "عنوان فیلد ها در سربرگ مشخصات ارتباطی اشخاص";
            // 
            // TXTErtebati_T10
            // 
            TXTErtebati_T10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T10.Location = new System.Drawing.Point(27, 265);
            TXTErtebati_T10.MaxLength = 14;
            TXTErtebati_T10.Name = "TXTErtebati_T10";
            TXTErtebati_T10.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T10.TabIndex = 1024;
            // 
            // Label176
            // 
            Label176.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label176.AutoSize = true;
            Label176.Location = new System.Drawing.Point(337, 268);
            Label176.Name = "Label176";
            Label176.Size = new System.Drawing.Size(77, 13);
            Label176.TabIndex = 1023;
            Label176.Text = "عنوان فیلد 10 :";
            // 
            // TXTErtebati_T1
            // 
            TXTErtebati_T1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T1.Location = new System.Drawing.Point(27, 23);
            TXTErtebati_T1.MaxLength = 14;
            TXTErtebati_T1.Name = "TXTErtebati_T1";
            TXTErtebati_T1.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T1.TabIndex = 31;
            // 
            // Label166
            // 
            Label166.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label166.AutoSize = true;
            Label166.Location = new System.Drawing.Point(338, 26);
            Label166.Name = "Label166";
            Label166.Size = new System.Drawing.Size(71, 13);
            Label166.TabIndex = 30;
            Label166.Text = "عنوان فیلد 1 :";
            // 
            // Label167
            // 
            Label167.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label167.AutoSize = true;
            Label167.Location = new System.Drawing.Point(338, 53);
            Label167.Name = "Label167";
            Label167.Size = new System.Drawing.Size(71, 13);
            Label167.TabIndex = 32;
            Label167.Text = "عنوان فیلد 2 :";
            // 
            // TXTErtebati_T2
            // 
            TXTErtebati_T2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T2.Location = new System.Drawing.Point(27, 50);
            TXTErtebati_T2.MaxLength = 14;
            TXTErtebati_T2.Name = "TXTErtebati_T2";
            TXTErtebati_T2.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T2.TabIndex = 33;
            // 
            // Label169
            // 
            Label169.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label169.AutoSize = true;
            Label169.Location = new System.Drawing.Point(338, 80);
            Label169.Name = "Label169";
            Label169.Size = new System.Drawing.Size(71, 13);
            Label169.TabIndex = 34;
            Label169.Text = "عنوان فیلد 3 :";
            // 
            // TXTErtebati_T3
            // 
            TXTErtebati_T3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T3.Location = new System.Drawing.Point(27, 77);
            TXTErtebati_T3.MaxLength = 14;
            TXTErtebati_T3.Name = "TXTErtebati_T3";
            TXTErtebati_T3.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T3.TabIndex = 35;
            // 
            // Label170
            // 
            Label170.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label170.AutoSize = true;
            Label170.Location = new System.Drawing.Point(338, 107);
            Label170.Name = "Label170";
            Label170.Size = new System.Drawing.Size(71, 13);
            Label170.TabIndex = 36;
            Label170.Text = "عنوان فیلد 4 :";
            // 
            // TXTErtebati_T4
            // 
            TXTErtebati_T4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T4.Location = new System.Drawing.Point(27, 104);
            TXTErtebati_T4.MaxLength = 14;
            TXTErtebati_T4.Name = "TXTErtebati_T4";
            TXTErtebati_T4.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T4.TabIndex = 37;
            // 
            // Label171
            // 
            Label171.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label171.AutoSize = true;
            Label171.Location = new System.Drawing.Point(338, 134);
            Label171.Name = "Label171";
            Label171.Size = new System.Drawing.Size(71, 13);
            Label171.TabIndex = 38;
            Label171.Text = "عنوان فیلد 5 :";
            // 
            // TXTErtebati_T5
            // 
            TXTErtebati_T5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T5.Location = new System.Drawing.Point(27, 131);
            TXTErtebati_T5.MaxLength = 14;
            TXTErtebati_T5.Name = "TXTErtebati_T5";
            TXTErtebati_T5.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T5.TabIndex = 39;
            // 
            // Label172
            // 
            Label172.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label172.AutoSize = true;
            Label172.Location = new System.Drawing.Point(338, 161);
            Label172.Name = "Label172";
            Label172.Size = new System.Drawing.Size(71, 13);
            Label172.TabIndex = 40;
            Label172.Text = "عنوان فیلد 6 :";
            // 
            // TXTErtebati_T6
            // 
            TXTErtebati_T6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T6.Location = new System.Drawing.Point(27, 158);
            TXTErtebati_T6.MaxLength = 14;
            TXTErtebati_T6.Name = "TXTErtebati_T6";
            TXTErtebati_T6.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T6.TabIndex = 41;
            // 
            // TXTErtebati_T9
            // 
            TXTErtebati_T9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T9.Location = new System.Drawing.Point(27, 238);
            TXTErtebati_T9.MaxLength = 14;
            TXTErtebati_T9.Name = "TXTErtebati_T9";
            TXTErtebati_T9.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T9.TabIndex = 47;
            // 
            // Label173
            // 
            Label173.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label173.AutoSize = true;
            Label173.Location = new System.Drawing.Point(338, 188);
            Label173.Name = "Label173";
            Label173.Size = new System.Drawing.Size(71, 13);
            Label173.TabIndex = 42;
            Label173.Text = "عنوان فیلد 7 :";
            // 
            // Label174
            // 
            Label174.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label174.AutoSize = true;
            Label174.Location = new System.Drawing.Point(337, 241);
            Label174.Name = "Label174";
            Label174.Size = new System.Drawing.Size(71, 13);
            Label174.TabIndex = 46;
            Label174.Text = "عنوان فیلد 9 :";
            // 
            // TXTErtebati_T7
            // 
            TXTErtebati_T7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T7.Location = new System.Drawing.Point(27, 185);
            TXTErtebati_T7.MaxLength = 14;
            TXTErtebati_T7.Name = "TXTErtebati_T7";
            TXTErtebati_T7.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T7.TabIndex = 43;
            // 
            // TXTErtebati_T8
            // 
            TXTErtebati_T8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXTErtebati_T8.Location = new System.Drawing.Point(27, 212);
            TXTErtebati_T8.MaxLength = 14;
            TXTErtebati_T8.Name = "TXTErtebati_T8";
            TXTErtebati_T8.Size = new System.Drawing.Size(305, 21);
            TXTErtebati_T8.TabIndex = 45;
            // 
            // Label175
            // 
            Label175.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label175.AutoSize = true;
            Label175.Location = new System.Drawing.Point(337, 215);
            Label175.Name = "Label175";
            Label175.Size = new System.Drawing.Size(71, 13);
            Label175.TabIndex = 44;
            Label175.Text = "عنوان فیلد 8 :";
            // 
            // GroupBox15
            // 
            GroupBox15.Controls.Add(TXT_Customers_T1);
            GroupBox15.Controls.Add(CHB_Customers_T9);
            GroupBox15.Controls.Add(Label107);
            GroupBox15.Controls.Add(CHB_Customers_T8);
            GroupBox15.Controls.Add(Label106);
            GroupBox15.Controls.Add(CHB_Customers_T7);
            GroupBox15.Controls.Add(TXT_Customers_T2);
            GroupBox15.Controls.Add(CHB_Customers_T6);
            GroupBox15.Controls.Add(Label105);
            GroupBox15.Controls.Add(CHB_Customers_T5);
            GroupBox15.Controls.Add(TXT_Customers_T3);
            GroupBox15.Controls.Add(CHB_Customers_T4);
            GroupBox15.Controls.Add(Label104);
            GroupBox15.Controls.Add(CHB_Customers_T3);
            GroupBox15.Controls.Add(TXT_Customers_T4);
            GroupBox15.Controls.Add(CHB_Customers_T2);
            GroupBox15.Controls.Add(Label103);
            GroupBox15.Controls.Add(CHB_Customers_T1);
            GroupBox15.Controls.Add(TXT_Customers_T5);
            GroupBox15.Controls.Add(Label44);
            GroupBox15.Controls.Add(TXT_Customers_T6);
            GroupBox15.Controls.Add(TXT_Customers_T9);
            GroupBox15.Controls.Add(Label17);
            GroupBox15.Controls.Add(Label108);
            GroupBox15.Controls.Add(TXT_Customers_T7);
            GroupBox15.Controls.Add(TXT_Customers_T8);
            GroupBox15.Controls.Add(Label16);
            GroupBox15.Location = new System.Drawing.Point(440, 18);
            GroupBox15.Name = "GroupBox15";
            GroupBox15.Size = new System.Drawing.Size(403, 297);
            GroupBox15.TabIndex = 1021;
            GroupBox15.TabStop = false;
            GroupBox15.Text = "عنوان فیلد ها در سربرگ مشخصات عمومی اشخاص";
            // 
            // TXT_Customers_T1
            // 
            TXT_Customers_T1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            TXT_Customers_T1.Location = new System.Drawing.Point(186, 23);
            TXT_Customers_T1.MaxLength = 14;
            TXT_Customers_T1.Name = "TXT_Customers_T1";
            TXT_Customers_T1.Size = new System.Drawing.Size(124, 21);
            TXT_Customers_T1.TabIndex = 31;
            // 
            // CHB_Customers_T9
            // 
            CHB_Customers_T9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            CHB_Customers_T9.AutoSize = true;
            CHB_Customers_T9.Location = new System.Drawing.Point(44, 241);
            CHB_Customers_T9.Name = "CHB_Customers_T9";
            CHB_Customers_T9.Size = new System.Drawing.Size(136, 17);
            CHB_Customers_T9.TabIndex = 1020;
            CHB_Customers_T9.Text = "نمایش در جدول اشخاص";
            CHB_Customers_T9.UseVisualStyleBackColor = true;
            // 
            // Label107
            // 
            Label107.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label107.AutoSize = true;
            Label107.Location = new System.Drawing.Point(316, 26);
            Label107.Name = "Label107";
            Label107.Size = new System.Drawing.Size(71, 13);
            Label107.TabIndex = 30;
        }
    }
}
