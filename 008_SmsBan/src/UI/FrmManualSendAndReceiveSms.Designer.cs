namespace Sms_Ban.UI
{
    partial class FrmManualSendAndReceiveSms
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmManualSendAndReceiveSms));
            this.BtnBulkSend = new System.Windows.Forms.Button();
            this.TbxStatus = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BtnGetSerial = new System.Windows.Forms.Button();
            this.BtnSmsRead = new System.Windows.Forms.Button();
            this.TbxATCmd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnAtCmd = new System.Windows.Forms.Button();
            this.TbxAtResultCmd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.BtnGetSmsMessages = new System.Windows.Forms.Button();
            this.ucGsmStatus1 = new FormCustom.UC.UcGsmStatus();
            this.label4 = new System.Windows.Forms.Label();
            this.LblListCount = new System.Windows.Forms.Label();
            this.lable2 = new System.Windows.Forms.Label();
            this.LblSentCount = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.NumSendCountPerSim = new System.Windows.Forms.NumericUpDown();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.BtnReadSimInfo = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.TbxDivertNumber = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.BtnSendSmsFromOutbox = new System.Windows.Forms.Button();
            this.LblSendMessagesFromOutBox = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.LblsmsOutBoxCountForSend = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.LblCountSmsWereSentByThisSimTodayBefore = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.LblCountSmsWereSentByThisSimTodayNow = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.axMS_SMS_BAN1 = new AxMS_SMS.AxMS_SMS_BAN();
            this.BtnCancelDivert = new System.Windows.Forms.Button();
            this.BtnDivert = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendCountPerSim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axMS_SMS_BAN1)).BeginInit();
            this.SuspendLayout();
            // 
            // BtnBulkSend
            // 
            this.BtnBulkSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnBulkSend.Location = new System.Drawing.Point(673, 83);
            this.BtnBulkSend.Name = "BtnBulkSend";
            this.BtnBulkSend.Size = new System.Drawing.Size(153, 27);
            this.BtnBulkSend.TabIndex = 158;
            this.BtnBulkSend.Text = "Start send sms from list";
            this.BtnBulkSend.UseVisualStyleBackColor = true;
            // 
            // TbxStatus
            // 
            this.TbxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.TbxStatus.Location = new System.Drawing.Point(1025, 6);
            this.TbxStatus.Name = "TbxStatus";
            this.TbxStatus.ReadOnly = true;
            this.TbxStatus.Size = new System.Drawing.Size(68, 21);
            this.TbxStatus.TabIndex = 97;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(942, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 160;
            this.label1.Text = "Modem status :";
            // 
            // BtnGetSerial
            // 
            this.BtnGetSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnGetSerial.Location = new System.Drawing.Point(770, 186);
            this.BtnGetSerial.Name = "BtnGetSerial";
            this.BtnGetSerial.Size = new System.Drawing.Size(164, 29);
            this.BtnGetSerial.TabIndex = 166;
            this.BtnGetSerial.Text = "Read flash serials";
            this.BtnGetSerial.UseVisualStyleBackColor = true;
            this.BtnGetSerial.Visible = false;
            this.BtnGetSerial.Click += new System.EventHandler(this.BtnGetSerial_Click);
            // 
            // BtnSmsRead
            // 
            this.BtnSmsRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSmsRead.Location = new System.Drawing.Point(940, 186);
            this.BtnSmsRead.Name = "BtnSmsRead";
            this.BtnSmsRead.Size = new System.Drawing.Size(153, 27);
            this.BtnSmsRead.TabIndex = 169;
            this.BtnSmsRead.Text = "Start read Sms";
            this.BtnSmsRead.UseVisualStyleBackColor = true;
            this.BtnSmsRead.Click += new System.EventHandler(this.BtnSmsRead_Click);
            // 
            // TbxATCmd
            // 
            this.TbxATCmd.Location = new System.Drawing.Point(58, 107);
            this.TbxATCmd.Name = "TbxATCmd";
            this.TbxATCmd.Size = new System.Drawing.Size(294, 21);
            this.TbxATCmd.TabIndex = 170;
            this.TbxATCmd.Text = "AT + CUSD = 1,\"*140*11#\",15";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 110);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 171;
            this.label2.Text = "AT cmd:";
            // 
            // BtnAtCmd
            // 
            this.BtnAtCmd.Location = new System.Drawing.Point(359, 104);
            this.BtnAtCmd.Name = "BtnAtCmd";
            this.BtnAtCmd.Size = new System.Drawing.Size(34, 23);
            this.BtnAtCmd.TabIndex = 172;
            this.BtnAtCmd.Text = "Run";
            this.BtnAtCmd.UseVisualStyleBackColor = true;
            this.BtnAtCmd.Click += new System.EventHandler(this.BtnAtCmd_Click);
            // 
            // TbxAtResultCmd
            // 
            this.TbxAtResultCmd.Location = new System.Drawing.Point(58, 134);
            this.TbxAtResultCmd.Multiline = true;
            this.TbxAtResultCmd.Name = "TbxAtResultCmd";
            this.TbxAtResultCmd.Size = new System.Drawing.Size(335, 59);
            this.TbxAtResultCmd.TabIndex = 173;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 137);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 174;
            this.label3.Text = "result:";
            // 
            // BtnGetSmsMessages
            // 
            this.BtnGetSmsMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnGetSmsMessages.Location = new System.Drawing.Point(939, 84);
            this.BtnGetSmsMessages.Name = "BtnGetSmsMessages";
            this.BtnGetSmsMessages.Size = new System.Drawing.Size(152, 27);
            this.BtnGetSmsMessages.TabIndex = 175;
            this.BtnGetSmsMessages.Text = "Get messages list";
            this.BtnGetSmsMessages.UseVisualStyleBackColor = true;
            this.BtnGetSmsMessages.Click += new System.EventHandler(this.BtnGetSmsMessages_Click);
            // 
            // ucGsmStatus1
            // 
            this.ucGsmStatus1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucGsmStatus1.Location = new System.Drawing.Point(0, 238);
            this.ucGsmStatus1.MaxLineRichText = 20;
            this.ucGsmStatus1.Name = "ucGsmStatus1";
            this.ucGsmStatus1.Size = new System.Drawing.Size(1105, 478);
            this.ucGsmStatus1.SoundFileDirectory = null;
            this.ucGsmStatus1.TabIndex = 165;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(850, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 176;
            this.label4.Text = "ListCount:";
            // 
            // LblListCount
            // 
            this.LblListCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblListCount.Location = new System.Drawing.Point(907, 91);
            this.LblListCount.Name = "LblListCount";
            this.LblListCount.Size = new System.Drawing.Size(31, 13);
            this.LblListCount.TabIndex = 177;
            this.LblListCount.Text = "0";
            // 
            // lable2
            // 
            this.lable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lable2.AutoSize = true;
            this.lable2.ForeColor = System.Drawing.Color.Green;
            this.lable2.Location = new System.Drawing.Point(580, 90);
            this.lable2.Name = "lable2";
            this.lable2.Size = new System.Drawing.Size(62, 13);
            this.lable2.TabIndex = 178;
            this.lable2.Text = "SentCount:";
            // 
            // LblSentCount
            // 
            this.LblSentCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSentCount.ForeColor = System.Drawing.Color.DarkGreen;
            this.LblSentCount.Location = new System.Drawing.Point(642, 90);
            this.LblSentCount.Name = "LblSentCount";
            this.LblSentCount.Size = new System.Drawing.Size(31, 13);
            this.LblSentCount.TabIndex = 179;
            this.LblSentCount.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(762, 157);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 13);
            this.label5.TabIndex = 181;
            this.label5.Text = "Send Count per sim:";
            // 
            // NumSendCountPerSim
            // 
            this.NumSendCountPerSim.Location = new System.Drawing.Point(873, 156);
            this.NumSendCountPerSim.Maximum = new decimal(new int[] {
            70,
            0,
            0,
            0});
            this.NumSendCountPerSim.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumSendCountPerSim.Name = "NumSendCountPerSim";
            this.NumSendCountPerSim.Size = new System.Drawing.Size(40, 21);
            this.NumSendCountPerSim.TabIndex = 182;
            this.NumSendCountPerSim.Value = new decimal(new int[] {
            70,
            0,
            0,
            0});
            this.NumSendCountPerSim.ValueChanged += new System.EventHandler(this.NumSendCountPerSim_ValueChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BtnReadSimInfo
            // 
            this.BtnReadSimInfo.Location = new System.Drawing.Point(400, 9);
            this.BtnReadSimInfo.Name = "BtnReadSimInfo";
            this.BtnReadSimInfo.Size = new System.Drawing.Size(167, 21);
            this.BtnReadSimInfo.TabIndex = 158;
            this.BtnReadSimInfo.Text = "ReadSimInfo";
            this.BtnReadSimInfo.UseVisualStyleBackColor = true;
            this.BtnReadSimInfo.Click += new System.EventHandler(this.BtnReadSimInfo_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(434, 42);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 184;
            this.label6.Text = "Divert to:";
            // 
            // TbxDivertNumber
            // 
            this.TbxDivertNumber.Location = new System.Drawing.Point(487, 38);
            this.TbxDivertNumber.Name = "TbxDivertNumber";
            this.TbxDivertNumber.Size = new System.Drawing.Size(81, 21);
            this.TbxDivertNumber.TabIndex = 185;
            this.TbxDivertNumber.Text = "09120000000";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(434, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(70, 13);
            this.label7.TabIndex = 187;
            this.label7.Text = "Cancel divert";
            // 
            // BtnSendSmsFromOutbox
            // 
            this.BtnSendSmsFromOutbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSendSmsFromOutbox.Location = new System.Drawing.Point(941, 38);
            this.BtnSendSmsFromOutbox.Name = "BtnSendSmsFromOutbox";
            this.BtnSendSmsFromOutbox.Size = new System.Drawing.Size(153, 27);
            this.BtnSendSmsFromOutbox.TabIndex = 188;
            this.BtnSendSmsFromOutbox.Text = "Start send sms from OutBox";
            this.BtnSendSmsFromOutbox.UseVisualStyleBackColor = true;
            this.BtnSendSmsFromOutbox.Click += new System.EventHandler(this.BtnSendSmsFromOutbox_Click);
            // 
            // LblSendMessagesFromOutBox
            // 
            this.LblSendMessagesFromOutBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSendMessagesFromOutBox.ForeColor = System.Drawing.Color.DarkGreen;
            this.LblSendMessagesFromOutBox.Location = new System.Drawing.Point(812, 44);
            this.LblSendMessagesFromOutBox.Name = "LblSendMessagesFromOutBox";
            this.LblSendMessagesFromOutBox.Size = new System.Drawing.Size(31, 13);
            this.LblSendMessagesFromOutBox.TabIndex = 190;
            this.LblSendMessagesFromOutBox.Text = "0";
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.Color.Green;
            this.label9.Location = new System.Drawing.Point(750, 44);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(62, 13);
            this.label9.TabIndex = 189;
            this.label9.Text = "SentCount:";
            // 
            // LblsmsOutBoxCountForSend
            // 
            this.LblsmsOutBoxCountForSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblsmsOutBoxCountForSend.Location = new System.Drawing.Point(907, 44);
            this.LblsmsOutBoxCountForSend.Name = "LblsmsOutBoxCountForSend";
            this.LblsmsOutBoxCountForSend.Size = new System.Drawing.Size(31, 13);
            this.LblsmsOutBoxCountForSend.TabIndex = 192;
            this.LblsmsOutBoxCountForSend.Text = "0";
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(850, 44);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 13);
            this.label10.TabIndex = 191;
            this.label10.Text = "ListCount:";
            // 
            // LblCountSmsWereSentByThisSimTodayBefore
            // 
            this.LblCountSmsWereSentByThisSimTodayBefore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCountSmsWereSentByThisSimTodayBefore.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.LblCountSmsWereSentByThisSimTodayBefore.Location = new System.Drawing.Point(224, 196);
            this.LblCountSmsWereSentByThisSimTodayBefore.Name = "LblCountSmsWereSentByThisSimTodayBefore";
            this.LblCountSmsWereSentByThisSimTodayBefore.Size = new System.Drawing.Size(31, 13);
            this.LblCountSmsWereSentByThisSimTodayBefore.TabIndex = 194;
            this.LblCountSmsWereSentByThisSimTodayBefore.Text = "0";
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label11.Location = new System.Drawing.Point(1, 196);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(222, 13);
            this.label11.TabIndex = 193;
            this.label11.Text = "CountSmsWereSentByThisSimToday_Before:";
            // 
            // LblCountSmsWereSentByThisSimTodayNow
            // 
            this.LblCountSmsWereSentByThisSimTodayNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCountSmsWereSentByThisSimTodayNow.ForeColor = System.Drawing.Color.DarkGreen;
            this.LblCountSmsWereSentByThisSimTodayNow.Location = new System.Drawing.Point(224, 213);
            this.LblCountSmsWereSentByThisSimTodayNow.Name = "LblCountSmsWereSentByThisSimTodayNow";
            this.LblCountSmsWereSentByThisSimTodayNow.Size = new System.Drawing.Size(31, 13);
            this.LblCountSmsWereSentByThisSimTodayNow.TabIndex = 196;
            this.LblCountSmsWereSentByThisSimTodayNow.Text = "0";
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.Green;
            this.label12.Location = new System.Drawing.Point(1, 213);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(211, 13);
            this.label12.TabIndex = 195;
            this.label12.Text = "CountSmsWereSentByThisSimToday_Now:";
            // 
            // axMS_SMS_BAN1
            // 
            this.axMS_SMS_BAN1.Location = new System.Drawing.Point(4, 4);
            this.axMS_SMS_BAN1.Name = "axMS_SMS_BAN1";
            this.axMS_SMS_BAN1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMS_SMS_BAN1.OcxState")));
            this.axMS_SMS_BAN1.Size = new System.Drawing.Size(376, 81);
            this.axMS_SMS_BAN1.TabIndex = 197;
            // 
            // BtnCancelDivert
            // 
            this.BtnCancelDivert.Enabled = false;
            this.BtnCancelDivert.Image = global::Sms_Ban.Properties.Resources.icons8_cancel_48;
            this.BtnCancelDivert.Location = new System.Drawing.Point(399, 61);
            this.BtnCancelDivert.Name = "BtnCancelDivert";
            this.BtnCancelDivert.Size = new System.Drawing.Size(30, 24);
            this.BtnCancelDivert.TabIndex = 186;
            this.BtnCancelDivert.UseVisualStyleBackColor = true;
            this.BtnCancelDivert.Click += new System.EventHandler(this.BtnCancelDivert_Click);
            // 
            // BtnDivert
            // 
            this.BtnDivert.Enabled = false;
            this.BtnDivert.Image = global::Sms_Ban.Properties.Resources.icons8_tick_48;
            this.BtnDivert.Location = new System.Drawing.Point(399, 35);
            this.BtnDivert.Name = "BtnDivert";
            this.BtnDivert.Size = new System.Drawing.Size(30, 24);
            this.BtnDivert.TabIndex = 183;
            this.BtnDivert.UseVisualStyleBackColor = true;
            this.BtnDivert.Click += new System.EventHandler(this.BtnDivert_Click);
            // 
            // FrmManualSendAndReceiveSms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1105, 716);
            this.Controls.Add(this.axMS_SMS_BAN1);
            this.Controls.Add(this.LblCountSmsWereSentByThisSimTodayNow);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.LblCountSmsWereSentByThisSimTodayBefore);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.LblsmsOutBoxCountForSend);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.LblSendMessagesFromOutBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.BtnSendSmsFromOutbox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.BtnCancelDivert);
            this.Controls.Add(this.TbxDivertNumber);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.BtnDivert);
            this.Controls.Add(this.NumSendCountPerSim);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.LblSentCount);
            this.Controls.Add(this.lable2);
            this.Controls.Add(this.LblListCount);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.BtnGetSmsMessages);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TbxAtResultCmd);
            this.Controls.Add(this.BtnAtCmd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TbxATCmd);
            this.Controls.Add(this.BtnSmsRead);
            this.Controls.Add(this.BtnGetSerial);
            this.Controls.Add(this.ucGsmStatus1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BtnReadSimInfo);
            this.Controls.Add(this.BtnBulkSend);
            this.Controls.Add(this.TbxStatus);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "FrmManualSendAndReceiveSms";
            this.Text = "Form2";
            this.Load += new System.EventHandler(this.FrmManualSendAndReceiveSms_Load);
            ((System.ComponentModel.ISupportInitialize)(this.NumSendCountPerSim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axMS_SMS_BAN1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button BtnBulkSend;
        private System.Windows.Forms.TextBox TbxStatus;
        private System.Windows.Forms.Label label1;
        private FormCustom.UC.UcGsmStatus ucGsmStatus1;
        private System.Windows.Forms.Button BtnGetSerial;
        private System.Windows.Forms.Button BtnSmsRead;
        private System.Windows.Forms.TextBox TbxATCmd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button BtnAtCmd;
        private System.Windows.Forms.TextBox TbxAtResultCmd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button BtnGetSmsMessages;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label LblListCount;
        private System.Windows.Forms.Label lable2;
        private System.Windows.Forms.Label LblSentCount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown NumSendCountPerSim;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button BtnReadSimInfo;
        private System.Windows.Forms.Button BtnDivert;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox TbxDivertNumber;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button BtnCancelDivert;
        private System.Windows.Forms.Button BtnSendSmsFromOutbox;
        private System.Windows.Forms.Label LblSendMessagesFromOutBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label LblsmsOutBoxCountForSend;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label LblCountSmsWereSentByThisSimTodayBefore;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label LblCountSmsWereSentByThisSimTodayNow;
        private System.Windows.Forms.Label label12;
        private AxMS_SMS.AxMS_SMS_BAN axMS_SMS_BAN1;
    }
}
