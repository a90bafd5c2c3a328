namespace TimeAttendanceUI.AttPersonLeave
{
    partial class frmAttPersonLeave
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAttPersonLeave));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.label4 = new System.Windows.Forms.Label();
            this.txtReason = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtManagerMessage = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtnRemoved = new System.Windows.Forms.RadioButton();
            this.rbnAccepted = new System.Windows.Forms.RadioButton();
            this.rbnPending = new System.Windows.Forms.RadioButton();
            this.rbnFailed = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbnDaily = new System.Windows.Forms.RadioButton();
            this.rbnHourly = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.RbnTashvighi = new System.Windows.Forms.RadioButton();
            this.RbnMission = new System.Windows.Forms.RadioButton();
            this.rbnBiHoghogh = new System.Windows.Forms.RadioButton();
            this.rbnEstehghaghi = new System.Windows.Forms.RadioButton();
            this.rbnEstelaji = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dateModifiedDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.txtToHour = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFromHour = new System.Windows.Forms.TextBox();
            this.dateRequestDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.label2 = new System.Windows.Forms.Label();
            this.dateFromDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.dateToDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.label8 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.AutoSize = true;
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.groupBox2);
            this.panelEx1.Controls.Add(this.groupBox1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(646, 550);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            this.panelEx1.TabStop = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BtnAccept);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtReason);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtManagerMessage);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.panel4);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Location = new System.Drawing.Point(10, 151);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox2.Size = new System.Drawing.Size(625, 394);
            this.groupBox2.TabIndex = 34;
            this.groupBox2.TabStop = false;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(10, 354);
            this.BtnAccept.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnAccept.Size = new System.Drawing.Size(134, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 33;
            this.BtnAccept.Text = "[ثبت] (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(525, 69);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "دوره مرخصی:";
            // 
            // txtReason
            // 
            this.txtReason.Enabled = false;
            this.txtReason.Location = new System.Drawing.Point(10, 134);
            this.txtReason.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtReason.Multiline = true;
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new System.Drawing.Size(511, 76);
            this.txtReason.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(525, 107);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(94, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "وضعیت مرخصی:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(525, 222);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(55, 13);
            this.label9.TabIndex = 23;
            this.label9.Text = "پیام مدیر:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(525, 31);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "نوع مرخصی:";
            // 
            // txtManagerMessage
            // 
            this.txtManagerMessage.Location = new System.Drawing.Point(10, 216);
            this.txtManagerMessage.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtManagerMessage.Multiline = true;
            this.txtManagerMessage.Name = "txtManagerMessage";
            this.txtManagerMessage.Size = new System.Drawing.Size(511, 130);
            this.txtManagerMessage.TabIndex = 22;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(525, 141);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "دلیل درخواست:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbtnRemoved);
            this.panel4.Controls.Add(this.rbnAccepted);
            this.panel4.Controls.Add(this.rbnPending);
            this.panel4.Controls.Add(this.rbnFailed);
            this.panel4.Location = new System.Drawing.Point(6, 97);
            this.panel4.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(516, 32);
            this.panel4.TabIndex = 19;
            // 
            // rbtnRemoved
            // 
            this.rbtnRemoved.AutoSize = true;
            this.rbtnRemoved.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnRemoved.Location = new System.Drawing.Point(100, 6);
            this.rbtnRemoved.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbtnRemoved.Name = "rbtnRemoved";
            this.rbtnRemoved.Size = new System.Drawing.Size(77, 17);
            this.rbtnRemoved.TabIndex = 18;
            this.rbtnRemoved.TabStop = true;
            this.rbtnRemoved.Text = "حذف شده";
            this.rbtnRemoved.UseVisualStyleBackColor = true;
            // 
            // rbnAccepted
            // 
            this.rbnAccepted.AutoSize = true;
            this.rbnAccepted.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbnAccepted.Location = new System.Drawing.Point(200, 6);
            this.rbnAccepted.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnAccepted.Name = "rbnAccepted";
            this.rbnAccepted.Size = new System.Drawing.Size(89, 17);
            this.rbnAccepted.TabIndex = 18;
            this.rbnAccepted.TabStop = true;
            this.rbnAccepted.Text = "پذیرفته شده";
            this.rbnAccepted.UseVisualStyleBackColor = true;
            // 
            // rbnPending
            // 
            this.rbnPending.AutoSize = true;
            this.rbnPending.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbnPending.Location = new System.Drawing.Point(405, 6);
            this.rbnPending.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnPending.Name = "rbnPending";
            this.rbnPending.Size = new System.Drawing.Size(94, 17);
            this.rbnPending.TabIndex = 1;
            this.rbnPending.TabStop = true;
            this.rbnPending.Text = "در انتظار تائید";
            this.rbnPending.UseVisualStyleBackColor = true;
            // 
            // rbnFailed
            // 
            this.rbnFailed.AutoSize = true;
            this.rbnFailed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbnFailed.Location = new System.Drawing.Point(327, 6);
            this.rbnFailed.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnFailed.Name = "rbnFailed";
            this.rbnFailed.Size = new System.Drawing.Size(63, 17);
            this.rbnFailed.TabIndex = 0;
            this.rbnFailed.TabStop = true;
            this.rbnFailed.Text = "رد شده";
            this.rbnFailed.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbnDaily);
            this.panel1.Controls.Add(this.rbnHourly);
            this.panel1.Location = new System.Drawing.Point(5, 59);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(516, 32);
            this.panel1.TabIndex = 15;
            // 
            // rbnDaily
            // 
            this.rbnDaily.AutoSize = true;
            this.rbnDaily.Location = new System.Drawing.Point(443, 7);
            this.rbnDaily.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnDaily.Name = "rbnDaily";
            this.rbnDaily.Size = new System.Drawing.Size(56, 17);
            this.rbnDaily.TabIndex = 1;
            this.rbnDaily.TabStop = true;
            this.rbnDaily.Text = "روزانه";
            this.rbnDaily.UseVisualStyleBackColor = true;
            // 
            // rbnHourly
            // 
            this.rbnHourly.AutoSize = true;
            this.rbnHourly.Location = new System.Drawing.Point(326, 7);
            this.rbnHourly.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnHourly.Name = "rbnHourly";
            this.rbnHourly.Size = new System.Drawing.Size(64, 17);
            this.rbnHourly.TabIndex = 0;
            this.rbnHourly.TabStop = true;
            this.rbnHourly.Text = "ساعتی";
            this.rbnHourly.UseVisualStyleBackColor = true;
            this.rbnHourly.CheckedChanged += new System.EventHandler(this.rbnHourly_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.RbnTashvighi);
            this.panel2.Controls.Add(this.RbnMission);
            this.panel2.Controls.Add(this.rbnBiHoghogh);
            this.panel2.Controls.Add(this.rbnEstehghaghi);
            this.panel2.Controls.Add(this.rbnEstelaji);
            this.panel2.Location = new System.Drawing.Point(6, 21);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(516, 32);
            this.panel2.TabIndex = 16;
            // 
            // RbnTashvighi
            // 
            this.RbnTashvighi.AutoSize = true;
            this.RbnTashvighi.Location = new System.Drawing.Point(219, 6);
            this.RbnTashvighi.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RbnTashvighi.Name = "RbnTashvighi";
            this.RbnTashvighi.Size = new System.Drawing.Size(70, 17);
            this.RbnTashvighi.TabIndex = 20;
            this.RbnTashvighi.TabStop = true;
            this.RbnTashvighi.Text = "تشویقی";
            this.RbnTashvighi.UseVisualStyleBackColor = true;
            // 
            // RbnMission
            // 
            this.RbnMission.AutoSize = true;
            this.RbnMission.Location = new System.Drawing.Point(3, 6);
            this.RbnMission.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RbnMission.Name = "RbnMission";
            this.RbnMission.Size = new System.Drawing.Size(69, 17);
            this.RbnMission.TabIndex = 19;
            this.RbnMission.TabStop = true;
            this.RbnMission.Text = "ماموریت";
            this.RbnMission.UseVisualStyleBackColor = true;
            // 
            // rbnBiHoghogh
            // 
            this.rbnBiHoghogh.AutoSize = true;
            this.rbnBiHoghogh.Location = new System.Drawing.Point(93, 6);
            this.rbnBiHoghogh.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnBiHoghogh.Name = "rbnBiHoghogh";
            this.rbnBiHoghogh.Size = new System.Drawing.Size(84, 17);
            this.rbnBiHoghogh.TabIndex = 18;
            this.rbnBiHoghogh.TabStop = true;
            this.rbnBiHoghogh.Text = "بدون حقوق";
            this.rbnBiHoghogh.UseVisualStyleBackColor = true;
            // 
            // rbnEstehghaghi
            // 
            this.rbnEstehghaghi.AutoSize = true;
            this.rbnEstehghaghi.Location = new System.Drawing.Point(418, 6);
            this.rbnEstehghaghi.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnEstehghaghi.Name = "rbnEstehghaghi";
            this.rbnEstehghaghi.Size = new System.Drawing.Size(81, 17);
            this.rbnEstehghaghi.TabIndex = 1;
            this.rbnEstehghaghi.TabStop = true;
            this.rbnEstehghaghi.Text = "استحقاقی";
            this.rbnEstehghaghi.UseVisualStyleBackColor = true;
            // 
            // rbnEstelaji
            // 
            this.rbnEstelaji.AutoSize = true;
            this.rbnEstelaji.Location = new System.Drawing.Point(311, 6);
            this.rbnEstelaji.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbnEstelaji.Name = "rbnEstelaji";
            this.rbnEstelaji.Size = new System.Drawing.Size(79, 17);
            this.rbnEstelaji.TabIndex = 0;
            this.rbnEstelaji.TabStop = true;
            this.rbnEstelaji.Text = "استعلاجی";
            this.rbnEstelaji.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateModifiedDate);
            this.groupBox1.Controls.Add(this.txtToHour);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtFromHour);
            this.groupBox1.Controls.Add(this.dateRequestDate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dateFromDate);
            this.groupBox1.Controls.Add(this.dateToDate);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Location = new System.Drawing.Point(10, 5);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox1.Size = new System.Drawing.Size(625, 146);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            // 
            // dateModifiedDate
            // 
            this.dateModifiedDate.AllowNull = false;
            this.dateModifiedDate.BackcolorTooltip = System.Drawing.Color.Empty;
            this.dateModifiedDate.Border.Class = "TextBoxBorder";
            this.dateModifiedDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateModifiedDate.Enabled = false;
            this.dateModifiedDate.EnterToTab = true;
            this.dateModifiedDate.EscToClose = true;
            this.dateModifiedDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            this.dateModifiedDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.dateModifiedDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.dateModifiedDate.FocusForeColor = System.Drawing.Color.Blue;
            this.dateModifiedDate.FocusTextSelect = true;
            this.dateModifiedDate.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.dateModifiedDate.Location = new System.Drawing.Point(8, 25);
            this.dateModifiedDate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dateModifiedDate.MessageEmptyShowDialog = false;
            this.dateModifiedDate.MessegeEmpty = "";
            this.dateModifiedDate.MessegeEmptyInFormRight = true;
            this.dateModifiedDate.MessegeEmptyShowInForm = false;
            this.dateModifiedDate.MiladiDate = new System.DateTime(2025, 6, 29, 11, 58, 33, 857);
            this.dateModifiedDate.Name = "dateModifiedDate";
            this.dateModifiedDate.PreventEnterBeep = true;
            this.dateModifiedDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateModifiedDate.ShowNameOfDayOnToolTip = false;
            this.dateModifiedDate.ShowToolTipText = false;
            this.dateModifiedDate.Size = new System.Drawing.Size(141, 27);
            this.dateModifiedDate.TabIndex = 21;
            this.dateModifiedDate.Text = "28/06/2025";
            this.dateModifiedDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dateModifiedDate.TootTipDelay = 0;
            // 
            // txtToHour
            // 
            this.txtToHour.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.txtToHour.Location = new System.Drawing.Point(8, 75);
            this.txtToHour.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtToHour.Name = "txtToHour";
            this.txtToHour.Size = new System.Drawing.Size(54, 27);
            this.txtToHour.TabIndex = 30;
            this.txtToHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(525, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "تاریخ درخواست:";
            // 
            // txtFromHour
            // 
            this.txtFromHour.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.txtFromHour.Location = new System.Drawing.Point(376, 75);
            this.txtFromHour.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtFromHour.Name = "txtFromHour";
            this.txtFromHour.Size = new System.Drawing.Size(54, 27);
            this.txtFromHour.TabIndex = 29;
            this.txtFromHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dateRequestDate
            // 
            this.dateRequestDate.AllowNull = false;
            this.dateRequestDate.BackcolorTooltip = System.Drawing.Color.Empty;
            this.dateRequestDate.Border.Class = "TextBoxBorder";
            this.dateRequestDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateRequestDate.Enabled = false;
            this.dateRequestDate.EnterToTab = true;
            this.dateRequestDate.EscToClose = true;
            this.dateRequestDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            this.dateRequestDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.dateRequestDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.dateRequestDate.FocusForeColor = System.Drawing.Color.Blue;
            this.dateRequestDate.FocusTextSelect = true;
            this.dateRequestDate.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.dateRequestDate.Location = new System.Drawing.Point(376, 25);
            this.dateRequestDate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dateRequestDate.MessageEmptyShowDialog = false;
            this.dateRequestDate.MessegeEmpty = "";
            this.dateRequestDate.MessegeEmptyInFormRight = true;
            this.dateRequestDate.MessegeEmptyShowInForm = false;
            this.dateRequestDate.MiladiDate = new System.DateTime(2025, 6, 28, 18, 37, 20, 866);
            this.dateRequestDate.Name = "dateRequestDate";
            this.dateRequestDate.PreventEnterBeep = true;
            this.dateRequestDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateRequestDate.ShowNameOfDayOnToolTip = false;
            this.dateRequestDate.ShowToolTipText = false;
            this.dateRequestDate.Size = new System.Drawing.Size(145, 27);
            this.dateRequestDate.TabIndex = 2;
            this.dateRequestDate.Text = "28/06/2025";
            this.dateRequestDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dateRequestDate.TootTipDelay = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(525, 82);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "از تاریخ:";
            // 
            // dateFromDate
            // 
            this.dateFromDate.AllowNull = false;
            this.dateFromDate.BackcolorTooltip = System.Drawing.Color.Empty;
            this.dateFromDate.Border.Class = "TextBoxBorder";
            this.dateFromDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFromDate.EnterToTab = true;
            this.dateFromDate.EscToClose = true;
            this.dateFromDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            this.dateFromDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.dateFromDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.dateFromDate.FocusForeColor = System.Drawing.Color.Blue;
            this.dateFromDate.FocusTextSelect = true;
            this.dateFromDate.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.dateFromDate.Location = new System.Drawing.Point(439, 75);
            this.dateFromDate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dateFromDate.MessageEmptyShowDialog = false;
            this.dateFromDate.MessegeEmpty = "";
            this.dateFromDate.MessegeEmptyInFormRight = true;
            this.dateFromDate.MessegeEmptyShowInForm = false;
            this.dateFromDate.MiladiDate = new System.DateTime(2025, 6, 28, 21, 37, 36, 869);
            this.dateFromDate.Name = "dateFromDate";
            this.dateFromDate.PreventEnterBeep = true;
            this.dateFromDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateFromDate.ShowNameOfDayOnToolTip = false;
            this.dateFromDate.ShowToolTipText = false;
            this.dateFromDate.Size = new System.Drawing.Size(82, 27);
            this.dateFromDate.TabIndex = 28;
            this.dateFromDate.Text = "28/06/2025";
            this.dateFromDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dateFromDate.TootTipDelay = 0;
            // 
            // dateToDate
            // 
            this.dateToDate.AllowNull = false;
            this.dateToDate.BackcolorTooltip = System.Drawing.Color.Empty;
            this.dateToDate.Border.Class = "TextBoxBorder";
            this.dateToDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateToDate.EnterToTab = true;
            this.dateToDate.EscToClose = true;
            this.dateToDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            this.dateToDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.dateToDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.dateToDate.FocusForeColor = System.Drawing.Color.Blue;
            this.dateToDate.FocusTextSelect = true;
            this.dateToDate.Font = new System.Drawing.Font("B Titr", 9.75F);
            this.dateToDate.Location = new System.Drawing.Point(67, 75);
            this.dateToDate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dateToDate.MessageEmptyShowDialog = false;
            this.dateToDate.MessegeEmpty = "";
            this.dateToDate.MessegeEmptyInFormRight = true;
            this.dateToDate.MessegeEmptyShowInForm = false;
            this.dateToDate.MiladiDate = new System.DateTime(2025, 6, 28, 23, 50, 43, 872);
            this.dateToDate.Name = "dateToDate";
            this.dateToDate.PreventEnterBeep = true;
            this.dateToDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateToDate.ShowNameOfDayOnToolTip = false;
            this.dateToDate.ShowToolTipText = false;
            this.dateToDate.Size = new System.Drawing.Size(82, 27);
            this.dateToDate.TabIndex = 26;
            this.dateToDate.Text = "28/06/2025";
            this.dateToDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dateToDate.TootTipDelay = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(150, 32);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 13);
            this.label8.TabIndex = 20;
            this.label8.Text = "تاریخ آخرین بروزرسانی:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(150, 82);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(47, 13);
            this.label11.TabIndex = 25;
            this.label11.Text = "تا تاریخ:";
            // 
            // frmAttPersonLeave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(646, 550);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.MinimumSize = new System.Drawing.Size(538, 525);
            this.Name = "frmAttPersonLeave";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAttPersonLeave_FormClosed);
            this.Load += new System.EventHandler(this.frmAttPersonLeave_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAttPersonLeave_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtReason;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtManagerMessage;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton rbtnRemoved;
        private System.Windows.Forms.RadioButton rbnAccepted;
        private System.Windows.Forms.RadioButton rbnPending;
        private System.Windows.Forms.RadioButton rbnFailed;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbnDaily;
        private System.Windows.Forms.RadioButton rbnHourly;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton RbnTashvighi;
        private System.Windows.Forms.RadioButton RbnMission;
        private System.Windows.Forms.RadioButton rbnBiHoghogh;
        private System.Windows.Forms.RadioButton rbnEstehghaghi;
        private System.Windows.Forms.RadioButton rbnEstelaji;
        private System.Windows.Forms.GroupBox groupBox1;
        private FormCustom.CurrencyTextBox.DateBoxFa dateModifiedDate;
        private System.Windows.Forms.TextBox txtToHour;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFromHour;
        private FormCustom.CurrencyTextBox.DateBoxFa dateRequestDate;
        private System.Windows.Forms.Label label2;
        private FormCustom.CurrencyTextBox.DateBoxFa dateFromDate;
        private FormCustom.CurrencyTextBox.DateBoxFa dateToDate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label11;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
    }
}
