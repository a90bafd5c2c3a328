using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;

namespace AccountingUi.Setting;

public partial class FrmSettings : CacheBaseForm
{
    [DebuggerStepThrough]
    private void InitializeComponentPart7()
    {
        this.Panel7.Controls.Add((Control)this.BTNNO_GhestSH);
        this.Panel7.Controls.Add((Control)this.BTNDate_GhestSH);
        this.Panel7.Controls.Add((Control)this.BTNPrice_GhestSH);
        this.Panel7.Controls.Add((Control)this.BTNGirande_GhestSH);
        this.Panel7.Controls.Add((Control)this.TXTGhestSH_Payamak);
        this.Panel7.Controls.Add((Control)this.CBGhestSH_Payamak);
        this.Panel7.Location = new System.Drawing.Point(6, 147);
        this.Panel7.Name = "Panel7";
        this.Panel7.Size = new System.Drawing.Size(417, 122);
        this.Panel7.TabIndex = 71;

        this.BTNNO_GhestSH.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNNO_GhestSH.Location = new System.Drawing.Point(159, 92);
        this.BTNNO_GhestSH.Name = "BTNNO_GhestSH";
        this.BTNNO_GhestSH.Size = new System.Drawing.Size(74, 25);
        this.BTNNO_GhestSH.TabIndex = 67;
        this.BTNNO_GhestSH.Text = "شماره قسط";
        this.BTNNO_GhestSH.UseVisualStyleBackColor = true;
        this.BTNNO_GhestSH.Click += new EventHandler(this.BTNNO_GhestSH_Click);

        this.BTNDate_GhestSH.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNDate_GhestSH.Location = new System.Drawing.Point(81, 92);
        this.BTNDate_GhestSH.Name = "BTNDate_GhestSH";
        this.BTNDate_GhestSH.Size = new System.Drawing.Size(72, 25);
        this.BTNDate_GhestSH.TabIndex = 66;
        this.BTNDate_GhestSH.Text = "تاریخ قسط";
        this.BTNDate_GhestSH.UseVisualStyleBackColor = true;
        this.BTNDate_GhestSH.Click += new EventHandler(this.BTNDate_GhestSH_Click);

        this.BTNPrice_GhestSH.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNPrice_GhestSH.Location = new System.Drawing.Point(3, 92);
        this.BTNPrice_GhestSH.Name = "BTNPrice_GhestSH";
        this.BTNPrice_GhestSH.Size = new System.Drawing.Size(72, 25);
        this.BTNPrice_GhestSH.TabIndex = 65;
        this.BTNPrice_GhestSH.Text = "مبلغ قسط";
        this.BTNPrice_GhestSH.UseVisualStyleBackColor = true;
        this.BTNPrice_GhestSH.Click += new EventHandler(this.BTNPrice_GhestSH_Click);

        this.BTNGirande_GhestSH.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNGirande_GhestSH.Location = new System.Drawing.Point(239, 92);
        this.BTNGirande_GhestSH.Name = "BTNGirande_GhestSH";
        this.BTNGirande_GhestSH.Size = new System.Drawing.Size(60, 25);
        this.BTNGirande_GhestSH.TabIndex = 64;
        this.BTNGirande_GhestSH.Text = " گیرنده";
        this.BTNGirande_GhestSH.UseVisualStyleBackColor = true;
        this.BTNGirande_GhestSH.Click += new EventHandler(this.BTNGirande_GhestSH_Click);

        this.TXTGhestSH_Payamak.Anchor =
            AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        this.TXTGhestSH_Payamak.Location = new System.Drawing.Point(3, 6);
        this.TXTGhestSH_Payamak.Multiline = true;
        this.TXTGhestSH_Payamak.Name = "TXTGhestSH_Payamak";
        this.TXTGhestSH_Payamak.ScrollBars = ScrollBars.Both;
        this.TXTGhestSH_Payamak.Size = new System.Drawing.Size(285, 80);
        this.TXTGhestSH_Payamak.TabIndex = 54;
        this.TXTGhestSH_Payamak.TabStop = false;
        this.TXTGhestSH_Payamak.Enter += new EventHandler(this.TXT_PayamakTemplateMessage_Enter);
        this.TXTGhestSH_Payamak.Leave += new EventHandler(this.TXT_PayamakTemplateMessage_Leave);

        this.CBGhestSH_Payamak.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CBGhestSH_Payamak.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.CBGhestSH_Payamak.Location = new System.Drawing.Point(241, 6);
        this.CBGhestSH_Payamak.Name = "CBGhestSH_Payamak";
        this.CBGhestSH_Payamak.Size = new System.Drawing.Size(168, 17);
        this.CBGhestSH_Payamak.TabIndex = 49;
        this.CBGhestSH_Payamak.Text = "اقساط پرداختنی";
        this.CBGhestSH_Payamak.UseVisualStyleBackColor = true;
        this.CBGhestSH_Payamak.CheckedChanged += new EventHandler(this.CBGhestSH_Payamak_CheckedChanged);

        this.TPPayamak.Controls.Add((Control)lblPayamakService);
        this.TPPayamak.Controls.Add((Control)this.ChkRunService);
        this.TPPayamak.Controls.Add((Control)this.BTNPayamakDelete);
        this.TPPayamak.Controls.Add((Control)this.TXTPayamak_Address);
        this.TPPayamak.Controls.Add((Control)this.Label206);
        this.TPPayamak.Controls.Add((Control)this.BTNPayamakList);
        this.TPPayamak.Controls.Add((Control)this.PNLPayamak_Sell);
        this.TPPayamak.Controls.Add((Control)this.BTNSave_Payamak);
        this.TPPayamak.Location = new System.Drawing.Point(4, 58);
        this.TPPayamak.Name = "TPPayamak";
        this.TPPayamak.Padding = new Padding(3);
        this.TPPayamak.Size = new System.Drawing.Size(849, 489);
        this.TPPayamak.TabIndex = 16;
        this.TPPayamak.Text = "پیـامک";
        this.TPPayamak.UseVisualStyleBackColor = true;
        this.lblPayamakService.Location = new System.Drawing.Point(399, 18);
        this.lblPayamakService.Name = "lblPayamakService";
        this.lblPayamakService.Size = new System.Drawing.Size(174, 21);
        this.lblPayamakService.TabIndex = 1011;
        this.lblPayamakService.TabStop = true;
        this.lblPayamakService.Text = "تنظیمات سرور پیامک";
        this.lblPayamakService.TextAlign = ContentAlignment.MiddleLeft;
        this.lblPayamakService.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblPayamakService_LinkClicked);

        this.ChkRunService.Location = new System.Drawing.Point(579, 18);
        this.ChkRunService.Name = "ChkRunService";
        this.ChkRunService.Size = new System.Drawing.Size(251, 21);
        this.ChkRunService.TabIndex = 78;
        this.ChkRunService.Text = "فعال شدن سرویس پیامک در زمان اجراء برنامه";
        this.ChkRunService.UseVisualStyleBackColor = true;
        this.ChkRunService.CheckedChanged += new EventHandler(this.ChkRunService_CheckedChanged);

        this.BTNPayamakDelete.BackgroundImageLayout = ImageLayout.Zoom;
        this.BTNPayamakDelete.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNPayamakDelete.Image =
            (Image)AccountingUi.Properties.Resources.edit_delete;
        this.BTNPayamakDelete.Location = new System.Drawing.Point(82, 17);
        this.BTNPayamakDelete.Name = "BTNPayamakDelete";
        this.BTNPayamakDelete.Size = new System.Drawing.Size(28, 21);
        this.BTNPayamakDelete.TabIndex = 75;
        this.BTNPayamakDelete.UseVisualStyleBackColor = true;
        this.BTNPayamakDelete.Click += new EventHandler(this.BTNPayamakDelete_Click);

        this.TXTPayamak_Address.Enabled = false;
        this.TXTPayamak_Address.Location = new System.Drawing.Point(108, 17);
        this.TXTPayamak_Address.Name = "TXTPayamak_Address";
        this.TXTPayamak_Address.Size = new System.Drawing.Size(152, 21);
        this.TXTPayamak_Address.TabIndex = 77;

        this.Label206.Location = new System.Drawing.Point(266, 17);
        this.Label206.Name = "Label206";
        this.Label206.Size = new System.Drawing.Size(84, 21);
        this.Label206.TabIndex = 76;
        this.Label206.Text = "سامانه پیامک:";
        this.Label206.TextAlign = ContentAlignment.MiddleRight;

        this.BTNPayamakList.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.BTNPayamakList.Location = new System.Drawing.Point(50, 17);
        this.BTNPayamakList.Name = "BTNPayamakList";
        this.BTNPayamakList.Size = new System.Drawing.Size(34, 21);
        this.BTNPayamakList.TabIndex = 74;
        this.BTNPayamakList.Text = "...";
        this.BTNPayamakList.UseVisualStyleBackColor = true;
        this.BTNPayamakList.Click += new EventHandler(this.BTNPayamakList_Click);

        this.PNLPayamak_Sell.BorderStyle = BorderStyle.Fixed3D;
        this.PNLPayamak_Sell.Controls.Add((Control)this.groupBox41);
        this.PNLPayamak_Sell.Controls.Add((Control)this.groupBox40);
        this.PNLPayamak_Sell.Controls.Add((Control)this.groupBox39);
        this.PNLPayamak_Sell.Controls.Add((Control)this.GroupBox13);
        this.PNLPayamak_Sell.Controls.Add((Control)this.groupBox37);
        this.PNLPayamak_Sell.Controls.Add((Control)this.groupBox38);
        this.PNLPayamak_Sell.Enabled = false;
        this.PNLPayamak_Sell.Location = new System.Drawing.Point(6, 56);
        this.PNLPayamak_Sell.Name = "PNLPayamak_Sell";
        this.PNLPayamak_Sell.Size = new System.Drawing.Size(837, 427);
        this.PNLPayamak_Sell.TabIndex = 37;

        this.groupBox41.Controls.Add((Control)this.CBTXTPayamak_PaymentADD);
        this.groupBox41.Controls.Add((Control)this.cmbPayamakPardakht);
        this.groupBox41.Controls.Add((Control)this.label97);
        this.groupBox41.Controls.Add((Control)this.CBPayamak_PaymentEdit);
        this.groupBox41.Controls.Add((Control)this.button6);
        this.groupBox41.Controls.Add((Control)this.TXTPayamak_Payment);
        this.groupBox41.Location = new System.Drawing.Point(9, 3);
        this.groupBox41.Name = "groupBox41";
        this.groupBox41.Size = new System.Drawing.Size(210, 282);
        this.groupBox41.TabIndex = 104;
        this.groupBox41.TabStop = false;
        this.groupBox41.Text = "الگوی پیامک سند پرداخت:";

        this.CBTXTPayamak_PaymentADD.Enabled = false;
        this.CBTXTPayamak_PaymentADD.Location = new System.Drawing.Point(119, 240);
        this.CBTXTPayamak_PaymentADD.Name = "CBTXTPayamak_PaymentADD";
        this.CBTXTPayamak_PaymentADD.Size = new System.Drawing.Size(60, 21);
        this.CBTXTPayamak_PaymentADD.TabIndex = 102;
        this.CBTXTPayamak_PaymentADD.Text = "صدور";
        this.CBTXTPayamak_PaymentADD.UseVisualStyleBackColor = true;

        this.cmbPayamakPardakht.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbPayamakPardakht.FormattingEnabled = true;
        this.cmbPayamakPardakht.Location = new System.Drawing.Point(6, 188);
        this.cmbPayamakPardakht.Name = "cmbPayamakPardakht";
        this.cmbPayamakPardakht.Size = new System.Drawing.Size(151, 21);
        this.cmbPayamakPardakht.TabIndex = 94;
        this.cmbPayamakPardakht.SelectedIndexChanged += new EventHandler(this.cmbPayamakPardakht_SelectedIndexChanged);

        this.label97.Location = new System.Drawing.Point(153, 190);
        this.label97.Name = "label97";
        this.label97.Size = new System.Drawing.Size(48, 17);
        this.label97.TabIndex = 93;
        this.label97.Text = "وضعیت:";
        this.label97.TextAlign = ContentAlignment.MiddleLeft;

        this.CBPayamak_PaymentEdit.Enabled = false;
        this.CBPayamak_PaymentEdit.Location = new System.Drawing.Point(33, 240);
        this.CBPayamak_PaymentEdit.Name = "CBPayamak_PaymentEdit";
        this.CBPayamak_PaymentEdit.Size = new System.Drawing.Size(59, 21);
        this.CBPayamak_PaymentEdit.TabIndex = 102;
        this.CBPayamak_PaymentEdit.Text = "ویرایش";
        this.CBPayamak_PaymentEdit.UseVisualStyleBackColor = true;

        this.button6.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.button6.Location = new System.Drawing.Point(6, 213);
        this.button6.Name = "button6";
        this.button6.Size = new System.Drawing.Size(198, 21);
        this.button6.TabIndex = 101;
        this.button6.Text = "ویرایش الگو";
        this.button6.UseVisualStyleBackColor = true;
        this.button6.Click += new EventHandler(this.button6_Click);

        this.TXTPayamak_Payment.Enabled = false;
        this.TXTPayamak_Payment.Location = new System.Drawing.Point(6, 17);
        this.TXTPayamak_Payment.Multiline = true;
        this.TXTPayamak_Payment.Name = "TXTPayamak_Payment";
        this.TXTPayamak_Payment.ReadOnly = true;
        this.TXTPayamak_Payment.ScrollBars = ScrollBars.Both;
        this.TXTPayamak_Payment.Size = new System.Drawing.Size(198, 165);
        this.TXTPayamak_Payment.TabIndex = 80;
        this.TXTPayamak_Payment.TabStop = false;

        this.groupBox40.Controls.Add((Control)this.cmbForosh);
        this.groupBox40.Controls.Add((Control)this.button5);
        this.groupBox40.Controls.Add((Control)this.label386);
        this.groupBox40.Controls.Add((Control)this.TXTPayamak_SellMessage);
        this.groupBox40.Controls.Add((Control)this.label398);
        this.groupBox40.Location = new System.Drawing.Point(226, 148);
        this.groupBox40.Name = "groupBox40";
        this.groupBox40.Size = new System.Drawing.Size(299, 137);
        this.groupBox40.TabIndex = 103;
        this.groupBox40.TabStop = false;
        this.groupBox40.Text = "الگوی پیامک فروش(طرف حساب اشخاص ثبت شده):";

        this.cmbForosh.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbForosh.FormattingEnabled = true;
        this.cmbForosh.Location = new System.Drawing.Point(143, 109);
        this.cmbForosh.Name = "cmbForosh";
        this.cmbForosh.Size = new System.Drawing.Size(111, 21);
        this.cmbForosh.TabIndex = 102;
        this.cmbForosh.SelectedIndexChanged += new EventHandler(this.cmbForosh_SelectedIndexChanged);

        this.button5.Enabled = false;
        this.button5.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.button5.Location = new System.Drawing.Point(62, 109);
        this.button5.Name = "button5";
        this.button5.Size = new System.Drawing.Size(75, 21);
        this.button5.TabIndex = 101;
        this.button5.Text = "ویرایش الگو";
        this.button5.UseVisualStyleBackColor = true;
        this.button5.Click += new EventHandler(this.button5_Click);

        this.label386.Location = new System.Drawing.Point(251, 111);
        this.label386.Name = "label386";
        this.label386.Size = new System.Drawing.Size(48, 17);
        this.label386.TabIndex = 93;
        this.label386.Text = "وضعیت:";
        this.label386.TextAlign = ContentAlignment.MiddleLeft;

        this.TXTPayamak_SellMessage.Enabled = false;
        this.TXTPayamak_SellMessage.Location = new System.Drawing.Point(62, 16);
        this.TXTPayamak_SellMessage.Multiline = true;
        this.TXTPayamak_SellMessage.Name = "TXTPayamak_SellMessage";
        this.TXTPayamak_SellMessage.ReadOnly = true;
        this.TXTPayamak_SellMessage.ScrollBars = ScrollBars.Both;
        this.TXTPayamak_SellMessage.Size = new System.Drawing.Size(192, 88);
        this.TXTPayamak_SellMessage.TabIndex = 80;
        this.TXTPayamak_SellMessage.TabStop = false;
        this.TXTPayamak_SellMessage.Enter += new EventHandler(this.TXTPayamak_SellMessage_Enter);
        this.TXTPayamak_SellMessage.Leave += new EventHandler(this.TXTPayamak_SellMessage_Leave);

        this.label398.Location = new System.Drawing.Point(259, 37);
        this.label398.Name = "label398";
        this.label398.Size = new System.Drawing.Size(39, 29);
        this.label398.TabIndex = 88;
        this.label398.Text = "متن پیامک:";
        this.label398.TextAlign = ContentAlignment.MiddleLeft;

        this.groupBox39.Controls.Add((Control)this.cmbGhore);
        this.groupBox39.Controls.Add((Control)this.button3);
        this.groupBox39.Controls.Add((Control)this.label96);
        this.groupBox39.Controls.Add((Control)this.label385);
        this.groupBox39.Controls.Add((Control)this.TXTPayamak_Lottery);
        this.groupBox39.Location = new System.Drawing.Point(531, 148);
        this.groupBox39.Name = "groupBox39";
        this.groupBox39.Size = new System.Drawing.Size(299, 137);
        this.groupBox39.TabIndex = 102;
        this.groupBox39.TabStop = false;
        this.groupBox39.Text = "الگوی پیامک قرعه کشی:";

        this.cmbGhore.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbGhore.FormattingEnabled = true;
        this.cmbGhore.Location = new System.Drawing.Point(143, 109);
        this.cmbGhore.Name = "cmbGhore";
        this.cmbGhore.Size = new System.Drawing.Size(111, 21);
        this.cmbGhore.TabIndex = 96;
        this.cmbGhore.SelectedIndexChanged += new EventHandler(this.cmbGhore_SelectedIndexChanged);

        this.button3.Enabled = false;
        this.button3.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.button3.Location = new System.Drawing.Point(62, 109);
        this.button3.Name = "button3";
        this.button3.Size = new System.Drawing.Size(75, 21);
        this.button3.TabIndex = 100;
        this.button3.Text = "ویرایش الگو";
        this.button3.UseVisualStyleBackColor = true;
        this.button3.Click += new EventHandler(this.button3_Click);

        this.label96.Location = new System.Drawing.Point(251, 111);
        this.label96.Name = "label96";
        this.label96.Size = new System.Drawing.Size(48, 17);
        this.label96.TabIndex = 93;
        this.label96.Text = "وضعیت:";
        this.label96.TextAlign = ContentAlignment.MiddleLeft;

        this.label385.Location = new System.Drawing.Point(259, 37);
        this.label385.Name = "label385";
        this.label385.Size = new System.Drawing.Size(39, 29);
        this.label385.TabIndex = 88;
        this.label385.Text = "متن پیامک:";
        this.label385.TextAlign = ContentAlignment.MiddleLeft;

        this.TXTPayamak_Lottery.Enabled = false;
        this.TXTPayamak_Lottery.Location = new System.Drawing.Point(62, 16);
        this.TXTPayamak_Lottery.Multiline = true;
        this.TXTPayamak_Lottery.Name = "TXTPayamak_Lottery";
        this.TXTPayamak_Lottery.ReadOnly = true;
        this.TXTPayamak_Lottery.ScrollBars = ScrollBars.Both;
        this.TXTPayamak_Lottery.Size = new System.Drawing.Size(192, 88);
        this.TXTPayamak_Lottery.TabIndex = 90;
        this.TXTPayamak_Lottery.TabStop = false;
        this.TXTPayamak_Lottery.Enter += new EventHandler(this.TXTPayamak_Lottery_Enter);
        this.TXTPayamak_Lottery.Leave += new EventHandler(this.TXTPayamak_Lottery_Leave);

        this.GroupBox13.Controls.Add((Control)this.CB_Message_Manage_ADD);
        this.GroupBox13.Controls.Add((Control)this.CBMessage_Manage_Edit);
        this.GroupBox13.Controls.Add((Control)this.TXTManage_Number);
        this.GroupBox13.Controls.Add((Control)this.butManage);
        this.GroupBox13.Controls.Add((Control)this.CHPayamakManage);
        this.GroupBox13.Controls.Add((Control)this.RBSaat);
        this.GroupBox13.Controls.Add((Control)this.NUHDore);
        this.GroupBox13.Controls.Add((Control)this.RBDore);
        this.GroupBox13.Controls.Add((Control)this.Label116);
        this.GroupBox13.Controls.Add((Control)this.TXTMessage_Manage);
        this.GroupBox13.Controls.Add((Control)this.NUMSaat);
        this.GroupBox13.Controls.Add((Control)this.Label115);
        this.GroupBox13.Controls.Add((Control)this.NUHSaat);
        this.GroupBox13.Controls.Add((Control)this.Label118);
        this.GroupBox13.Controls.Add((Control)this.Label117);
        this.GroupBox13.Location = new System.Drawing.Point(3, 291);
        this.GroupBox13.Name = "GroupBox13";
        this.GroupBox13.Size = new System.Drawing.Size(824, 129);
        this.GroupBox13.TabIndex = 91;
        this.GroupBox13.TabStop = false;
        this.GroupBox13.Text = "تنظیمات پیامک به مدیریت";

        this.CB_Message_Manage_ADD.Enabled = false;
        this.CB_Message_Manage_ADD.Location = new System.Drawing.Point(14, 40);
        this.CB_Message_Manage_ADD.Name = "CB_Message_Manage_ADD";
        this.CB_Message_Manage_ADD.Size = new System.Drawing.Size(60, 21);
        this.CB_Message_Manage_ADD.TabIndex = 105;
        this.CB_Message_Manage_ADD.Text = "صدور";
        this.CB_Message_Manage_ADD.UseVisualStyleBackColor = true;

        this.CBMessage_Manage_Edit.Enabled = false;
        this.CBMessage_Manage_Edit.Location = new System.Drawing.Point(14, 85);
        this.CBMessage_Manage_Edit.Name = "CBMessage_Manage_Edit";
        this.CBMessage_Manage_Edit.Size = new System.Drawing.Size(59, 21);
        this.CBMessage_Manage_Edit.TabIndex = 104;
        this.CBMessage_Manage_Edit.Text = "ویرایش";
        this.CBMessage_Manage_Edit.UseVisualStyleBackColor = true;

        this.TXTManage_Number.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.TXTManage_Number.Enabled = false;
        this.TXTManage_Number.Location = new System.Drawing.Point(536, 40);
        this.TXTManage_Number.Name = "TXTManage_Number";
        this.TXTManage_Number.Size = new System.Drawing.Size(282, 21);
        this.TXTManage_Number.TabIndex = 65;

        this.butManage.Enabled = false;
        this.butManage.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.butManage.Location = new System.Drawing.Point(80, 16);
        this.butManage.Name = "butManage";
        this.butManage.Size = new System.Drawing.Size(59, 103);
        this.butManage.TabIndex = 103;
        this.butManage.Text = "ویرایش الگو پیام مدیریت";
        this.butManage.UseVisualStyleBackColor = true;
        this.butManage.Click += new EventHandler(this.butManage_Click);

        this.CHPayamakManage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CHPayamakManage.AutoSize = true;
        this.CHPayamakManage.Location = new System.Drawing.Point(583, 17);
        this.CHPayamakManage.Name = "CHPayamakManage";
        this.CHPayamakManage.Size = new System.Drawing.Size(235, 17);
        this.CHPayamakManage.TabIndex = 40;
        this.CHPayamakManage.Text = "ارسال پیامک جمع فروش به مدیریت به شماره:";
        this.CHPayamakManage.UseVisualStyleBackColor = true;
        this.CHPayamakManage.CheckedChanged += new EventHandler(this.CHPayamakManage_CheckedChanged);

        this.RBSaat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.RBSaat.Enabled = false;
        this.RBSaat.Location = new System.Drawing.Point(706, 67);
        this.RBSaat.Name = "RBSaat";
        this.RBSaat.Size = new System.Drawing.Size(112, 21);
        this.RBSaat.TabIndex = 47;
        this.RBSaat.Text = "ساعت به خصوص :";
        this.RBSaat.UseVisualStyleBackColor = true;
        this.RBSaat.CheckedChanged += new EventHandler(this.RBSaat_CheckedChanged);

        this.NUHDore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.NUHDore.Enabled = false;
        this.NUHDore.Location = new System.Drawing.Point(631, 98);
        this.NUHDore.Maximum = new decimal(new int[4] { 24, 0, 0, 0 });
        this.NUHDore.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
        this.NUHDore.Name = "NUHDore";
        this.NUHDore.Size = new System.Drawing.Size(36, 21);
        this.NUHDore.TabIndex = 54;
        this.NUHDore.Value = new decimal(new int[4] { 1, 0, 0, 0 });

        this.RBDore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.RBDore.Checked = true;
        this.RBDore.Enabled = false;
        this.RBDore.Location = new System.Drawing.Point(709, 98);
        this.RBDore.Name = "RBDore";
        this.RBDore.Size = new System.Drawing.Size(109, 21);
        this.RBDore.TabIndex = 48;
        this.RBDore.TabStop = true;
        this.RBDore.Text = "به صورت دوره ای :";
        this.RBDore.UseVisualStyleBackColor = true;

        this.Label116.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label116.Enabled = false;
        this.Label116.Location = new System.Drawing.Point(678, 98);
        this.Label116.Name = "Label116";
        this.Label116.Size = new System.Drawing.Size(28, 21);
        this.Label116.TabIndex = 53;
        this.Label116.Text = "هر";
        this.Label116.TextAlign = ContentAlignment.MiddleLeft;

        this.TXTMessage_Manage.Anchor =
            AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.TXTMessage_Manage.Enabled = false;
        this.TXTMessage_Manage.Location = new System.Drawing.Point(145, 16);
        this.TXTMessage_Manage.Multiline = true;
        this.TXTMessage_Manage.Name = "TXTMessage_Manage";
        this.TXTMessage_Manage.ReadOnly = true;
        this.TXTMessage_Manage.ScrollBars = ScrollBars.Both;
        this.TXTMessage_Manage.Size = new System.Drawing.Size(377, 103);
        this.TXTMessage_Manage.TabIndex = 42;
        this.TXTMessage_Manage.TabStop = false;

        this.NUMSaat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.NUMSaat.Enabled = false;
        this.NUMSaat.Location = new System.Drawing.Point(632, 69);
        this.NUMSaat.Maximum = new decimal(new int[4] { 59, 0, 0, 0 });
        this.NUMSaat.Name = "NUMSaat";
        this.NUMSaat.Size = new System.Drawing.Size(36, 21);
        this.NUMSaat.TabIndex = 50;

        this.Label115.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label115.Enabled = false;
        this.Label115.Location = new System.Drawing.Point(619, 67);
        this.Label115.Name = "Label115";
        this.Label115.Size = new System.Drawing.Size(13, 21);
        this.Label115.TabIndex = 52;
        this.Label115.Text = ":";
        this.Label115.TextAlign = ContentAlignment.MiddleLeft;

        this.NUHSaat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.NUHSaat.Enabled = false;
        this.NUHSaat.Location = new System.Drawing.Point(583, 69);
        this.NUHSaat.Maximum = new decimal(new int[4] { 23, 0, 0, 0 });
        this.NUHSaat.Name = "NUHSaat";
        this.NUHSaat.Size = new System.Drawing.Size(36, 21);
        this.NUHSaat.TabIndex = 51;
        this.NUHSaat.Value = new decimal(new int[4] { 1, 0, 0, 0 });

        this.Label118.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label118.Enabled = false;
        this.Label118.Location = new System.Drawing.Point(527, 67);
        this.Label118.Name = "Label118";
        this.Label118.Size = new System.Drawing.Size(45, 21);
        this.Label118.TabIndex = 56;
        this.Label118.Text = "هر روز";
        this.Label118.TextAlign = ContentAlignment.MiddleLeft;

        this.Label117.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label117.Enabled = false;
        this.Label117.Location = new System.Drawing.Point(549, 98);
        this.Label117.Name = "Label117";
        this.Label117.Size = new System.Drawing.Size(76, 21);
        this.Label117.TabIndex = 55;
        this.Label117.Text = "ساعت یکبار";
        this.Label117.TextAlign = ContentAlignment.MiddleLeft;

        this.groupBox37.Controls.Add((Control)this.button1);
        this.groupBox37.Controls.Add((Control)this.cmbPayamakDaryaft);
        this.groupBox37.Controls.Add((Control)this.TXTPayamak_Reception);
        this.groupBox37.Controls.Add((Control)this.label384);
        this.groupBox37.Controls.Add((Control)this.Label88);
        this.groupBox37.Controls.Add((Control)this.CBPayamak_ReceptionEdit);
        this.groupBox37.Controls.Add((Control)this.CBPayamak_ReceptionADD);
        this.groupBox37.Location = new System.Drawing.Point(531, 3);
        this.groupBox37.Name = "groupBox37";
        this.groupBox37.Size = new System.Drawing.Size(299, 137);
        this.groupBox37.TabIndex = 101;
        this.groupBox37.TabStop = false;
        this.groupBox37.Text = "الگوی پیامک سند دریافت:";

        this.button1.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.button1.Location = new System.Drawing.Point(62, 109);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(75, 21);
        this.button1.TabIndex = 100;
        this.button1.Text = "ویرایش الگو";
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new EventHandler(this.button1_Click);

        this.cmbPayamakDaryaft.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbPayamakDaryaft.FormattingEnabled = true;
        this.cmbPayamakDaryaft.Location = new System.Drawing.Point(143, 109);
        this.cmbPayamakDaryaft.Name = "cmbPayamakDaryaft";
        this.cmbPayamakDaryaft.Size = new System.Drawing.Size(111, 21);
        this.cmbPayamakDaryaft.TabIndex = 92;
        this.cmbPayamakDaryaft.SelectedIndexChanged +=
            new EventHandler(this.cmbPayamakDaryaft_SelectedIndexChanged);

        this.TXTPayamak_Reception.Enabled = false;
        this.TXTPayamak_Reception.Location = new System.Drawing.Point(62, 20);
        this.TXTPayamak_Reception.Multiline = true;
        this.TXTPayamak_Reception.Name = "TXTPayamak_Reception";
        this.TXTPayamak_Reception.ReadOnly = true;
        this.TXTPayamak_Reception.ScrollBars = ScrollBars.Both;
        this.TXTPayamak_Reception.Size = new System.Drawing.Size(192, 84);
        this.TXTPayamak_Reception.TabIndex = 87;
        this.TXTPayamak_Reception.TabStop = false;
        this.TXTPayamak_Reception.Enter += new EventHandler(this.TXTPayamak_Reception_Enter);
        this.TXTPayamak_Reception.Leave += new EventHandler(this.TXTPayamak_Reception_Leave1);

        this.label384.Location = new System.Drawing.Point(251, 111);
        this.label384.Name = "label384";
        this.label384.Size = new System.Drawing.Size(48, 17);
        this.label384.TabIndex = 93;
        this.label384.Text = "وضعیت:";
        this.label384.TextAlign = ContentAlignment.MiddleLeft;

        this.Label88.Location = new System.Drawing.Point(259, 37);
        this.Label88.Name = "Label88";
        this.Label88.Size = new System.Drawing.Size(39, 29);
        this.Label88.TabIndex = 88;
        this.Label88.Text = "متن پیامک:";
        this.Label88.TextAlign = ContentAlignment.MiddleLeft;

        this.CBPayamak_ReceptionEdit.Enabled = false;
        this.CBPayamak_ReceptionEdit.Location = new System.Drawing.Point(0, 62);
        this.CBPayamak_ReceptionEdit.Name = "CBPayamak_ReceptionEdit";
        this.CBPayamak_ReceptionEdit.Size = new System.Drawing.Size(59, 21);
        this.CBPayamak_ReceptionEdit.TabIndex = 86;
        this.CBPayamak_ReceptionEdit.Text = "ویرایش";
        this.CBPayamak_ReceptionEdit.UseVisualStyleBackColor = true;

        this.CBPayamak_ReceptionADD.Enabled = false;
        this.CBPayamak_ReceptionADD.Location = new System.Drawing.Point(-1, 35);
        this.CBPayamak_ReceptionADD.Name = "CBPayamak_ReceptionADD";
        this.CBPayamak_ReceptionADD.Size = new System.Drawing.Size(60, 21);
        this.CBPayamak_ReceptionADD.TabIndex = 85;
        this.CBPayamak_ReceptionADD.Text = "صدور";
        this.CBPayamak_ReceptionADD.UseVisualStyleBackColor = true;

        this.groupBox38.Controls.Add((Control)this.button2);
        this.groupBox38.Controls.Add((Control)this.cmbPayamakForosh);
        this.groupBox38.Controls.Add((Control)this.label396);
        this.groupBox38.Controls.Add((Control)this.label397);
        this.groupBox38.Controls.Add((Control)this.TXTPayamak_SellMessage_M);
        this.groupBox38.Controls.Add((Control)this.CBPayamak_SendAfterSell_Update);
        this.groupBox38.Controls.Add((Control)this.CBPayamak_SendAfterSell_Insert);
        this.groupBox38.Location = new System.Drawing.Point(226, 3);
        this.groupBox38.Name = "groupBox38";
        this.groupBox38.Size = new System.Drawing.Size(299, 137);
        this.groupBox38.TabIndex = 102;
        this.groupBox38.TabStop = false;
        this.groupBox38.Text = "الگوی پیامک فروش(طرف حساب متفرقه):";

        this.button2.Enabled = false;
        this.button2.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.button2.Location = new System.Drawing.Point(65, 109);
        this.button2.Name = "button2";
        this.button2.Size = new System.Drawing.Size(75, 21);
        this.button2.TabIndex = 101;
        this.button2.Text = "ویرایش الگو";
        this.button2.UseVisualStyleBackColor = true;
        this.button2.Click += new EventHandler(this.button2_Click);

        this.cmbPayamakForosh.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbPayamakForosh.FormattingEnabled = true;
        this.cmbPayamakForosh.Location = new System.Drawing.Point(144, 109);
        this.cmbPayamakForosh.Name = "cmbPayamakForosh";
        this.cmbPayamakForosh.Size = new System.Drawing.Size(111, 21);
        this.cmbPayamakForosh.TabIndex = 94;
        this.cmbPayamakForosh.SelectedIndexChanged +=
            new EventHandler(this.cmbPayamakForosh_SelectedIndexChanged);

        this.label396.Location = new System.Drawing.Point(251, 111);
        this.label396.Name = "label396";
        this.label396.Size = new System.Drawing.Size(48, 17);
        this.label396.TabIndex = 93;
        this.label396.Text = "وضعیت:";
        this.label396.TextAlign = ContentAlignment.MiddleLeft;

        this.label397.Location = new System.Drawing.Point(259, 37);
        this.label397.Name = "label397";
        this.label397.Size = new System.Drawing.Size(39, 29);
        this.label397.TabIndex = 88;
        this.label397.Text = "متن پیامک:";
        this.label397.TextAlign = ContentAlignment.MiddleLeft;

        this.TXTPayamak_SellMessage_M.Enabled = false;
        this.TXTPayamak_SellMessage_M.Location = new System.Drawing.Point(65, 20);
        this.TXTPayamak_SellMessage_M.Multiline = true;
        this.TXTPayamak_SellMessage_M.Name = "TXTPayamak_SellMessage_M";
        this.TXTPayamak_SellMessage_M.ReadOnly = true;
        this.TXTPayamak_SellMessage_M.ScrollBars = ScrollBars.Both;
        this.TXTPayamak_SellMessage_M.Size = new System.Drawing.Size(190, 84);
        this.TXTPayamak_SellMessage_M.TabIndex = 81;
        this.TXTPayamak_SellMessage_M.TabStop = false;
        this.TXTPayamak_SellMessage_M.Enter += new EventHandler(this.TXTPayamak_SellMessage_M_Enter);
        this.TXTPayamak_SellMessage_M.Leave += new EventHandler(this.TXTPayamak_SellMessage_M_Leave);

        this.CBPayamak_SendAfterSell_Update.Enabled = false;
        this.CBPayamak_SendAfterSell_Update.Location = new System.Drawing.Point(0, 62);
        this.CBPayamak_SendAfterSell_Update.Name = "CBPayamak_SendAfterSell_Update";
        this.CBPayamak_SendAfterSell_Update.Size = new System.Drawing.Size(59, 21);
        this.CBPayamak_SendAfterSell_Update.TabIndex = 79;
        this.CBPayamak_SendAfterSell_Update.Text = "ویرایش";
        this.CBPayamak_SendAfterSell_Update.UseVisualStyleBackColor = true;

        this.CBPayamak_SendAfterSell_Insert.Enabled = false;
        this.CBPayamak_SendAfterSell_Insert.Location = new System.Drawing.Point(-1, 35);
        this.CBPayamak_SendAfterSell_Insert.Name = "CBPayamak_SendAfterSell_Insert";
        this.CBPayamak_SendAfterSell_Insert.Size = new System.Drawing.Size(60, 21);
        this.CBPayamak_SendAfterSell_Insert.TabIndex = 78;
        this.CBPayamak_SendAfterSell_Insert.Text = "صدور";
        this.CBPayamak_SendAfterSell_Insert.UseVisualStyleBackColor = true;

        this.BTNSave_Payamak.Anchor =
            AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.BTNSave_Payamak.Location = new System.Drawing.Point(6, -1510);
        this.BTNSave_Payamak.Name = "BTNSave_Payamak";
        this.BTNSave_Payamak.Size = new System.Drawing.Size(837, 29);
        this.BTNSave_Payamak.TabIndex = 37;
        this.BTNSave_Payamak.Text = "ذخیره تنظیمات";
        this.BTNSave_Payamak.UseVisualStyleBackColor = true;

        this.TPLottery.Controls.Add((Control)this.PNLLottery);
        this.TPLottery.Controls.Add((Control)this.CHLottery);
        this.TPLottery.Location = new System.Drawing.Point(4, 58);
        this.TPLottery.Name = "TPLottery";
        this.TPLottery.Padding = new Padding(3);
        this.TPLottery.Size = new System.Drawing.Size(849, 489);
        this.TPLottery.TabIndex = 25;
        this.TPLottery.Text = "قـرعـــه کــشی";
        this.TPLottery.UseVisualStyleBackColor = true;

        this.PNLLottery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.PNLLottery.Controls.Add((Control)this.TXTLottery2);
        this.PNLLottery.Controls.Add((Control)this.TXTLottery1);
        this.PNLLottery.Controls.Add((Control)this.Label210);
        this.PNLLottery.Controls.Add((Control)this.Label211);
        this.PNLLottery.Controls.Add((Control)this.Label212);
        this.PNLLottery.Controls.Add((Control)this.Label213);
        this.PNLLottery.Controls.Add((Control)this.CHLoterry_Round);
        this.PNLLottery.Location = new System.Drawing.Point(25, 53);
        this.PNLLottery.Name = "PNLLottery";
        this.PNLLottery.Size = new System.Drawing.Size(806, 119);
        this.PNLLottery.TabIndex = 1036;

        this.TXTLottery2.AllowEmpty = true;
        this.TXTLottery2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
        this.TXTLottery2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
        this.TXTLottery2.BackcolorTooltip = System.Drawing.Color.Red;
        this.TXTLottery2.CurrencyFormat = "";
        this.TXTLottery2.ForeColorTooltip = System.Drawing.Color.Black;
        this.TXTLottery2.GetColoresFromSettingDLL = true;
        this.TXTLottery2.HandleKeydown = true;
        this.TXTLottery2.Location = new System.Drawing.Point(597, 41);
        this.TXTLottery2.MaxLength = 19;
        this.TXTLottery2.Name = "TXTLottery2";
        this.TXTLottery2.SendShiftTabAfterDown = true;
        this.TXTLottery2.SendShiftTabAfterEnter = true;
        this.TXTLottery2.SendTabAfterEnter = true;
        this.TXTLottery2.SendTabAfterUP = true;
        this.TXTLottery2.ShowHorofi = (FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi)3;
        this.TXTLottery2.ShowToolTipText = true;
        this.TXTLottery2.Size = new System.Drawing.Size(104, 21);
        this.TXTLottery2.TabIndex = 38;
        this.TXTLottery2.Text = "0";
        this.TXTLottery2.ToolTipFont = new System.Drawing.Font("Microsoft Sans Serif", 15f, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.TXTLottery2.ToolTipPostFix = "";
        this.TXTLottery2.TootTipDelay = 1000;
        this.TXTLottery2.Value = new decimal(new int[4] { 0, 0, 0, 0 });

        this.TXTLottery1.AllowEmpty = true;
        this.TXTLottery1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
        this.TXTLottery1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
        this.TXTLottery1.BackcolorTooltip = System.Drawing.Color.Red;
        this.TXTLottery1.CurrencyFormat = "";
        this.TXTLottery1.ForeColorTooltip = System.Drawing.Color.Black;
        this.TXTLottery1.GetColoresFromSettingDLL = true;
        this.TXTLottery1.HandleKeydown = true;
        this.TXTLottery1.Location = new System.Drawing.Point(597, 12);
        this.TXTLottery1.MaxLength = 19;
        this.TXTLottery1.Name = "TXTLottery1";
        this.TXTLottery1.SendShiftTabAfterDown = true;
        this.TXTLottery1.SendShiftTabAfterEnter = true;
        this.TXTLottery1.SendTabAfterEnter = true;
        this.TXTLottery1.SendTabAfterUP = true;
        this.TXTLottery1.ShowHorofi = (FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi)3;
        this.TXTLottery1.ShowToolTipText = true;
        this.TXTLottery1.Size = new System.Drawing.Size(104, 21);
        this.TXTLottery1.TabIndex = 36;
        this.TXTLottery1.Text = "0";
        this.TXTLottery1.ToolTipFont = new System.Drawing.Font("Microsoft Sans Serif", 15f, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.TXTLottery1.ToolTipPostFix = "";
        this.TXTLottery1.TootTipDelay = 1000;
        this.TXTLottery1.Value = new decimal(new int[4] { 0, 0, 0, 0 });

        this.Label210.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label210.Location = new System.Drawing.Point(453, 43);
        this.Label210.Name = "Label210";
        this.Label210.Size = new System.Drawing.Size(131, 21);
        this.Label210.TabIndex = 4;
        this.Label210.Text = "ریال";

        this.Label211.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label211.Location = new System.Drawing.Point(709, 40);
        this.Label211.Name = "Label211";
        this.Label211.Size = new System.Drawing.Size(94, 21);
        this.Label211.TabIndex = 4;
        this.Label211.Text = "هر جایزه معادل";
        this.Label211.TextAlign = ContentAlignment.MiddleRight;

        this.Label212.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label212.Location = new System.Drawing.Point(422, 12);
        this.Label212.Name = "Label212";
        this.Label212.Size = new System.Drawing.Size(162, 21);
        this.Label212.TabIndex = 4;
        this.Label212.Text = "ریال فروش معادل یک امتیاز";
        this.Label212.TextAlign = ContentAlignment.MiddleLeft;

        this.Label213.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label213.Location = new System.Drawing.Point(709, 12);
        this.Label213.Name = "Label213";
        this.Label213.Size = new System.Drawing.Size(80, 21);
        this.Label213.TabIndex = 4;
        this.Label213.Text = "هر";
        this.Label213.TextAlign = ContentAlignment.MiddleRight;

        this.CHLoterry_Round.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CHLoterry_Round.Location = new System.Drawing.Point(602, 76);
        this.CHLoterry_Round.Name = "CHLoterry_Round";
        this.CHLoterry_Round.Size = new System.Drawing.Size(184, 17);
        this.CHLoterry_Round.TabIndex = 34;
        this.CHLoterry_Round.Text = "گرد کردن امتیازات به سمت پایین";
        this.CHLoterry_Round.UseVisualStyleBackColor = true;

        this.CHLottery.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CHLottery.Location = new System.Drawing.Point(555, 26);
        this.CHLottery.Name = "CHLottery";
        this.CHLottery.Size = new System.Drawing.Size(288, 21);
        this.CHLottery.TabIndex = 1035;
        this.CHLottery.Text = "قرعه کشی در فاکتور فروش فعال باشد";
        this.CHLottery.UseVisualStyleBackColor = true;
        this.CHLottery.CheckedChanged += new EventHandler(this.CHLottery_CheckedChanged);

        this.TPNPACC_Save.Controls.Add((Control)this.CBNPACCEnable);
        this.TPNPACC_Save.Controls.Add((Control)this.Label125);
        this.TPNPACC_Save.Controls.Add((Control)this.PNLNPACCEnable);
        this.TPNPACC_Save.Location = new System.Drawing.Point(4, 58);
        this.TPNPACC_Save.Name = "TPNPACC_Save";
        this.TPNPACC_Save.Padding = new Padding(3);
        this.TPNPACC_Save.Size = new System.Drawing.Size(849, 489);
        this.TPNPACC_Save.TabIndex = 23;
        this.TPNPACC_Save.Text = "همگام سازی اتوماتیک با سرور";
        this.TPNPACC_Save.UseVisualStyleBackColor = true;

        this.CBNPACCEnable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CBNPACCEnable.Location = new System.Drawing.Point(511, 112);
        this.CBNPACCEnable.Name = "CBNPACCEnable";
        this.CBNPACCEnable.Size = new System.Drawing.Size(312, 17);
        this.CBNPACCEnable.TabIndex = 36;
        this.CBNPACCEnable.Text = "انتقال به هاست فعال باشد";
        this.CBNPACCEnable.UseVisualStyleBackColor = true;
        this.CBNPACCEnable.CheckedChanged += new EventHandler(this.CBNPACCEnable_CheckedChanged);

        this.Label125.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Label125.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
        this.Label125.Location = new System.Drawing.Point(57, 15);
        this.Label125.Name = "Label125";
        this.Label125.Size = new System.Drawing.Size(771, 114);
        this.Label125.TabIndex = 1;
        this.Label125.Text = "کاربر گرامی،\r\n در صورتی که از فروشگاه های اینترنتی نرم افزار حسابداری آرمان استفاده مینمایید، یا اینکه نسخه اندروید حسابداری آرمان را در اختیار دارید میتوانید از تنظیمات ذیل استفاده نمایید.";

        this.PNLNPACCEnable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.PNLNPACCEnable.Controls.Add((Control)this.chbShowServerNotif);
        this.PNLNPACCEnable.Controls.Add((Control)this.chbSendProductToScaleImmediately);
        this.PNLNPACCEnable.Controls.Add((Control)this.BtnUrlBuilder);
        this.PNLNPACCEnable.Controls.Add((Control)this.TXTNPACCUrl);
        this.PNLNPACCEnable.Controls.Add((Control)this.label34);
        this.PNLNPACCEnable.Controls.Add((Control)this.LinkLabel1);
        this.PNLNPACCEnable.Controls.Add((Control)this.TXTNPACCUserName);
        this.PNLNPACCEnable.Controls.Add((Control)this.Label131);
        this.PNLNPACCEnable.Controls.Add((Control)this.TXTNPACCPassword);
        this.PNLNPACCEnable.Controls.Add((Control)this.PNLCBNPACCSen2Server);
        this.PNLNPACCEnable.Controls.Add((Control)this.Label130);
        this.PNLNPACCEnable.Location = new System.Drawing.Point(17, 135);
        this.PNLNPACCEnable.Name = "PNLNPACCEnable";
        this.PNLNPACCEnable.Size = new System.Drawing.Size(806, 313);
        this.PNLNPACCEnable.TabIndex = 35;

        this.chbShowServerNotif.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.chbShowServerNotif.Location = new System.Drawing.Point(396, 129);
        this.chbShowServerNotif.Name = "chbShowServerNotif";
        this.chbShowServerNotif.Size = new System.Drawing.Size(312, 17);
        this.chbShowServerNotif.TabIndex = 1014;
        this.chbShowServerNotif.Text = "دریافت گزارش (Notification) عملیات های سرور";
        this.chbShowServerNotif.UseVisualStyleBackColor = true;

        this.chbSendProductToScaleImmediately.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.chbSendProductToScaleImmediately.Location = new System.Drawing.Point(396, 69);
        this.chbSendProductToScaleImmediately.Name = "chbSendProductToScaleImmediately";
        this.chbSendProductToScaleImmediately.Size = new System.Drawing.Size(312, 17);
        this.chbSendProductToScaleImmediately.TabIndex = 36;
        this.chbSendProductToScaleImmediately.Text =
            "ارسال فوری کالاهای دریافت شده از هاست به ترازو";
        this.chbSendProductToScaleImmediately.UseVisualStyleBackColor = true;
        this.chbSendProductToScaleImmediately.CheckedChanged += new EventHandler(this.CBNPACCEnable_CheckedChanged);

        this.BtnUrlBuilder.Location = new System.Drawing.Point(9, 39);
        this.BtnUrlBuilder.Name = "BtnUrlBuilder";
        this.BtnUrlBuilder.Size = new System.Drawing.Size(40, 23);
        this.BtnUrlBuilder.TabIndex = 1013;
        this.BtnUrlBuilder.Text = "...";
        this.BtnUrlBuilder.UseVisualStyleBackColor = true;
        this.BtnUrlBuilder.Click += new EventHandler(this.BtnUrlBuilder_Click);

        this.TXTNPACCUrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.TXTNPACCUrl.Location = new System.Drawing.Point(55, 41);
        this.TXTNPACCUrl.Name = "TXTNPACCUrl";
        this.TXTNPACCUrl.ReadOnly = true;
        this.TXTNPACCUrl.Size = new System.Drawing.Size(653, 21);
        this.TXTNPACCUrl.TabIndex = 1011;

        this.label34.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label34.Location = new System.Drawing.Point(714, 41);
        this.label34.Name = "label34";
        this.label34.Size = new System.Drawing.Size(68, 21);
        this.label34.TabIndex = 1012;
        this.label34.Text = "آدرس:";
        this.label34.TextAlign = ContentAlignment.MiddleRight;

        this.LinkLabel1.Location = new System.Drawing.Point(179, 14);
        this.LinkLabel1.Name = "LinkLabel1";
        this.LinkLabel1.Size = new System.Drawing.Size(229, 21);
        this.LinkLabel1.TabIndex = 1010;
        this.LinkLabel1.TabStop = true;
        this.LinkLabel1.Text = "ثبت نام وب سرویس";
        this.LinkLabel1.TextAlign = ContentAlignment.MiddleLeft;

        this.TXTNPACCUserName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.TXTNPACCUserName.Location = new System.Drawing.Point(591, 14);
        this.TXTNPACCUserName.Name = "TXTNPACCUserName";
        this.TXTNPACCUserName.Size = new System.Drawing.Size(117, 21);
        this.TXTNPACCUserName.TabIndex = 53;

        this.Label131.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label131.Location = new System.Drawing.Point(529, 14);
        this.Label131.Name = "Label131";
        this.Label131.Size = new System.Drawing.Size(71, 21);
        this.Label131.TabIndex = 56;
        this.Label131.Text = "کلمه عبور:";
        this.Label131.TextAlign = ContentAlignment.MiddleRight;

        this.TXTNPACCPassword.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.TXTNPACCPassword.Location = new System.Drawing.Point(414, 14);
        this.TXTNPACCPassword.Name = "TXTNPACCPassword";
        this.TXTNPACCPassword.PasswordChar = '*';
        this.TXTNPACCPassword.Size = new System.Drawing.Size(111, 21);
        this.TXTNPACCPassword.TabIndex = 55;

        this.PNLCBNPACCSen2Server.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.PNLCBNPACCSen2Server.Controls.Add((Control)this.NUD_NPACC_Gardesh);
        this.PNLCBNPACCSen2Server.Controls.Add((Control)this.Label192);
        this.PNLCBNPACCSen2Server.Location = new System.Drawing.Point(357, 93);
        this.PNLCBNPACCSen2Server.Name = "PNLCBNPACCSen2Server";
        this.PNLCBNPACCSen2Server.Size = new System.Drawing.Size(446, 30);
        this.PNLCBNPACCSen2Server.TabIndex = 33;

        this.NUD_NPACC_Gardesh.Location = new System.Drawing.Point(7, 2);
        this.NUD_NPACC_Gardesh.Maximum = new decimal(new int[4] { 200, 0, 0, 0 });
        this.NUD_NPACC_Gardesh.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
        this.NUD_NPACC_Gardesh.Name = "NUD_NPACC_Gardesh";
        this.NUD_NPACC_Gardesh.Size = new System.Drawing.Size(111, 21);
        this.NUD_NPACC_Gardesh.TabIndex = 5;
        this.NUD_NPACC_Gardesh.TextAlign = HorizontalAlignment.Center;
        this.NUD_NPACC_Gardesh.Value = new decimal(new int[4] { 1, 0, 0, 0 });

        this.Label192.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label192.Location = new System.Drawing.Point(122, 2);
        this.Label192.Name = "Label192";
        this.Label192.Size = new System.Drawing.Size(303, 21);
        this.Label192.TabIndex = 4;
        this.Label192.Text = "حداکثر تعداد گردش های انتقال یافته به هاست برای اشخاص :";
        this.Label192.TextAlign = ContentAlignment.MiddleRight;

        this.Label130.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label130.Location = new System.Drawing.Point(714, 14);
        this.Label130.Name = "Label130";
        this.Label130.Size = new System.Drawing.Size(68, 21);
        this.Label130.TabIndex = 54;
        this.Label130.Text = "نام کاربری:";
        this.Label130.TextAlign = ContentAlignment.MiddleRight;

        this.TPResid.Controls.Add((Control)this.TXTResid_5);
        this.TPResid.Controls.Add((Control)this.Label91);
        this.TPResid.Controls.Add((Control)this.TXTResid_4);
        this.TPResid.Controls.Add((Control)this.Label92);
        this.TPResid.Controls.Add((Control)this.TXTResid_3);
        this.TPResid.Controls.Add((Control)this.Label93);
        this.TPResid.Controls.Add((Control)this.TXTResid_2);
        this.TPResid.Controls.Add((Control)this.Label94);
        this.TPResid.Controls.Add((Control)this.TXTResid_1);
        this.TPResid.Controls.Add((Control)this.Label95);
        this.TPResid.Location = new System.Drawing.Point(4, 58);
        this.TPResid.Name = "TPResid";
        this.TPResid.Padding = new Padding(3);
        this.TPResid.Size = new System.Drawing.Size(849, 489);
        this.TPResid.TabIndex = 18;
        this.TPResid.Text = "رسیــد اشخاص";
        this.TPResid.UseVisualStyleBackColor = true;

        this.TXTResid_5.Location = new System.Drawing.Point(584, 150);
        this.TXTResid_5.MaxLength = 14;
        this.TXTResid_5.Name = "TXTResid_5";
        this.TXTResid_5.Size = new System.Drawing.Size(124, 21);
        this.TXTResid_5.TabIndex = 27;

        this.Label91.Location = new System.Drawing.Point(725, 150);
        this.Label91.Name = "Label91";
        this.Label91.Size = new System.Drawing.Size(112, 20);
        this.Label91.TabIndex = 26;
        this.Label91.Text = "عنوان مشخصه پنجم :";
        this.Label91.TextAlign = ContentAlignment.MiddleRight;

        this.TXTResid_4.Location = new System.Drawing.Point(584, 123);
        this.TXTResid_4.MaxLength = 14;
        this.TXTResid_4.Name = "TXTResid_4";
        this.TXTResid_4.Size = new System.Drawing.Size(124, 21);
        this.TXTResid_4.TabIndex = 25;

        this.Label92.Location = new System.Drawing.Point(725, 123);
        this.Label92.Name = "Label92";
        this.Label92.Size = new System.Drawing.Size(115, 20);
        this.Label92.TabIndex = 24;
        this.Label92.Text = "عنوان مشخصه چهارم :";
        this.Label92.TextAlign = ContentAlignment.MiddleRight;

        this.TXTResid_3.Location = new System.Drawing.Point(584, 96);
        this.TXTResid_3.MaxLength = 14;
        this.TXTResid_3.Name = "TXTResid_3";
        this.TXTResid_3.Size = new System.Drawing.Size(124, 21);
        this.TXTResid_3.TabIndex = 23;

        this.Label93.Location = new System.Drawing.Point(725, 96);
        this.Label93.Name = "Label93";
        this.Label93.Size = new System.Drawing.Size(118, 20);
        this.Label93.TabIndex = 22;
        this.Label93.Text = "عنوان مشخصه سوم :";
        this.Label93.TextAlign = ContentAlignment.MiddleRight;

        this.TXTResid_2.Location = new System.Drawing.Point(584, 69);
        this.TXTResid_2.MaxLength = 14;
        this.TXTResid_2.Name = "TXTResid_2";
        this.TXTResid_2.Size = new System.Drawing.Size(124, 21);
        this.TXTResid_2.TabIndex = 21;

        this.Label94.Location = new System.Drawing.Point(725, 69);
        this.Label94.Name = "Label94";
        this.Label94.Size = new System.Drawing.Size(103, 20);
        this.Label94.TabIndex = 20;
        this.Label94.Text = "عنوان مشخصه دوم :";
        this.Label94.TextAlign = ContentAlignment.MiddleRight;

        this.TXTResid_1.Location = new System.Drawing.Point(584, 42);
        this.TXTResid_1.MaxLength = 14;
        this.TXTResid_1.Name = "TXTResid_1";
        this.TXTResid_1.Size = new System.Drawing.Size(124, 21);
        this.TXTResid_1.TabIndex = 19;

        this.Label95.Location = new System.Drawing.Point(725, 42);
        this.Label95.Name = "Label95";
        this.Label95.Size = new System.Drawing.Size(103, 20);
        this.Label95.TabIndex = 18;
        this.Label95.Text = "عنوان مشخصه اول :";
        this.Label95.TextAlign = ContentAlignment.MiddleRight;

        this.TPSanad.Controls.Add((Control)this.chbCustomerTax);
        this.TPSanad.Controls.Add((Control)this.rbSuggestGapCode);
        this.TPSanad.Controls.Add((Control)this.rbSuggestMaxCode);
        this.TPSanad.Controls.Add((Control)this.label327);
        this.TPSanad.Controls.Add((Control)this.label318);
        this.TPSanad.Controls.Add((Control)this.label326);
        this.TPSanad.Controls.Add((Control)this.btnAvarezMoeinSearch);
        this.TPSanad.Controls.Add((Control)this.label319);
        this.TPSanad.Controls.Add((Control)this.lblAvarezTafsilName);
        this.TPSanad.Controls.Add((Control)this.btnTaxMoeinSearch);
        this.TPSanad.Controls.Add((Control)this.label324);
        this.TPSanad.Controls.Add((Control)this.lblTaxTafsilName);
        this.TPSanad.Controls.Add((Control)this.btnAvarezTafsilSearch);
        this.TPSanad.Controls.Add((Control)this.label321);
        this.TPSanad.Controls.Add((Control)this.lblAvarezMoeinName);
        this.TPSanad.Controls.Add((Control)this.btnTaxTafsilSearch);
        this.TPSanad.Controls.Add((Control)this.lblTaxMoeinName);
        this.TPSanad.Controls.Add((Control)this.TXTEndDore);
        this.TPSanad.Controls.Add((Control)this.TXTStartDore);
        this.TPSanad.Controls.Add((Control)this.TXTEftetahie);
        this.TPSanad.Controls.Add((Control)this.BTN_SQLCNOLD_Delete);
        this.TPSanad.Controls.Add((Control)this.BTN_SQLCN_OLD);
        this.TPSanad.Controls.Add((Control)this.TXT_SQLCN_OLD);
        this.TPSanad.Controls.Add((Control)this.Label220);
        this.TPSanad.Controls.Add((Control)this.Label214);
        this.TPSanad.Controls.Add((Control)this.Label124);
        this.TPSanad.Controls.Add((Control)this.GroupBox18);
        this.TPSanad.Controls.Add((Control)this.Label90);
        this.TPSanad.Location = new System.Drawing.Point(4, 58);
        this.TPSanad.Name = "TPSanad";
        this.TPSanad.Padding = new Padding(3);
        this.TPSanad.Size = new System.Drawing.Size(849, 489);
        this.TPSanad.TabIndex = 17;
        this.TPSanad.Text = "تنظیمات کدینگ و سند";
        this.TPSanad.UseVisualStyleBackColor = true;
        this.rbSuggestGapCode.AutoSize = true;
        this.rbSuggestGapCode.Checked = true;
        this.rbSuggestGapCode.Location = new System.Drawing.Point(376, 282);
        this.rbSuggestGapCode.Name = "rbSuggestGapCode";
        this.rbSuggestGapCode.Size = new System.Drawing.Size(449, 17);
        this.rbSuggestGapCode.TabIndex = 1064;
        this.rbSuggestGapCode.TabStop = true;
        this.rbSuggestGapCode.Text = "هنگام تعریف حساب جدید، کد پیشنهادی بر اساس کدهای خالی بین کدهای موجود گروه باشد";
        this.rbSuggestGapCode.UseVisualStyleBackColor = true;
        this.rbSuggestMaxCode.AutoSize = true;
        this.rbSuggestMaxCode.Location = new System.Drawing.Point(437, 256);
        this.rbSuggestMaxCode.Name = "rbSuggestMaxCode";
        this.rbSuggestMaxCode.Size = new System.Drawing.Size(388, 17);
        this.rbSuggestMaxCode.TabIndex = 1063;
        this.rbSuggestMaxCode.Text = "هنگام تعریف حساب جدید، کد پیشنهادی بر اساس بزرگترین کد موجود گروه باشد";
        this.rbSuggestMaxCode.UseVisualStyleBackColor = true;

        this.label327.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label327.Location = new System.Drawing.Point(662, 198);
        this.label327.Name = "label327";
        this.label327.Size = new System.Drawing.Size(48, 23);
        this.label327.TabIndex = 86;
    }
}
