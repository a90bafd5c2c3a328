using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;



namespace TimeAttendanceUI.Salary.Forms
{
    public partial class FrmFishHoghogh : FormCustom.FormExtention
    {
        void InitializeComponentPart2()
        {
            this.NUMNobat2.ValueChanged += new System.EventHandler(this.NobatKari2_Changed);
            this.TXTNobatPrice2.AllowEmpty = true;
            this.TXTNobatPrice2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTNobatPrice2.BackColor = System.Drawing.Color.White;
            this.TXTNobatPrice2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTNobatPrice2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTNobatPrice2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTNobatPrice2.CurrencyFormat = "";
            this.TXTNobatPrice2.ForeColor = System.Drawing.Color.ForestGreen;
            this.TXTNobatPrice2.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTNobatPrice2.GetColoresFromSettingDLL = true;
            this.TXTNobatPrice2.HandleKeydown = true;
            this.TXTNobatPrice2.Location = new System.Drawing.Point(163, 478);
            this.TXTNobatPrice2.MaxLength = 19;
            this.TXTNobatPrice2.Name = "TXTNobatPrice2";
            this.TXTNobatPrice2.SendShiftTabAfterDown = true;
            this.TXTNobatPrice2.SendShiftTabAfterEnter = true;
            this.TXTNobatPrice2.SendTabAfterEnter = true;
            this.TXTNobatPrice2.SendTabAfterUP = true;
            this.TXTNobatPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTNobatPrice2.ShowToolTipText = true;
            this.TXTNobatPrice2.Size = new System.Drawing.Size(91, 21);
            this.TXTNobatPrice2.TabIndex = 119;
            this.TXTNobatPrice2.Text = "0";
            this.TXTNobatPrice2.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNobatPrice2.ToolTipPostFix = "";
            this.TXTNobatPrice2.TootTipDelay = 1000;
            this.TXTNobatPrice2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTNobatPrice2.TextChanged += new System.EventHandler(this.NobatKari2_Changed);
            // 
            // labelX84
            // 
            this.labelX84.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX84.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX84.Location = new System.Drawing.Point(256, 478);
            this.labelX84.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX84.Name = "labelX84";
            this.labelX84.Size = new System.Drawing.Size(44, 21);
            this.labelX84.TabIndex = 116;
            this.labelX84.Text = "[مبلغ] :";
            this.labelX84.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.labelX80);
            this.groupBox1.Controls.Add(this.RbtnEndGharardad);
            this.groupBox1.Controls.Add(this.RbtnEndMonth);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.groupBox1.ForeColor = System.Drawing.Color.Navy;
            this.groupBox1.Location = new System.Drawing.Point(8, 179);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(545, 30);
            this.groupBox1.TabIndex = 113;
            this.groupBox1.TabStop = false;
            // 
            // labelX80
            // 
            this.labelX80.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX80.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX80.Location = new System.Drawing.Point(407, 7);
            this.labelX80.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX80.Name = "labelX80";
            this.labelX80.Size = new System.Drawing.Size(133, 19);
            this.labelX80.TabIndex = 115;
            this.labelX80.Text = "[نحوه تسویه مانده مرخصی]:";
            this.labelX80.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // RbtnEndGharardad
            // 
            this.RbtnEndGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnEndGharardad.AutoSize = true;
            this.RbtnEndGharardad.Enabled = false;
            this.RbtnEndGharardad.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnEndGharardad.Location = new System.Drawing.Point(247, 10);
            this.RbtnEndGharardad.Name = "RbtnEndGharardad";
            this.RbtnEndGharardad.Size = new System.Drawing.Size(104, 16);
            this.RbtnEndGharardad.TabIndex = 110;
            this.RbtnEndGharardad.Text = "[پایان قرارداد]";
            this.RbtnEndGharardad.UseVisualStyleBackColor = true;
            this.RbtnEndGharardad.CheckedChanged += new System.EventHandler(this.Rb_vacation_CheckedChanged);
            // 
            // RbtnEndMonth
            // 
            this.RbtnEndMonth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnEndMonth.AutoSize = true;
            this.RbtnEndMonth.Enabled = false;
            this.RbtnEndMonth.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnEndMonth.Location = new System.Drawing.Point(99, 10);
            this.RbtnEndMonth.Name = "RbtnEndMonth";
            this.RbtnEndMonth.Size = new System.Drawing.Size(94, 16);
            this.RbtnEndMonth.TabIndex = 109;
            this.RbtnEndMonth.Text = "[پایان هر ماه]";
            this.RbtnEndMonth.UseVisualStyleBackColor = true;
            this.RbtnEndMonth.CheckedChanged += new System.EventHandler(this.Rb_vacation_CheckedChanged);
            // 
            // GbxSalaryType
            // 
            this.GbxSalaryType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GbxSalaryType.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.GbxSalaryType.Controls.Add(this.labelX79);
            this.GbxSalaryType.Controls.Add(this.RbtnMonthly);
            this.GbxSalaryType.Controls.Add(this.RbtnDaily);
            this.GbxSalaryType.Controls.Add(this.RbtnSaati);
            this.GbxSalaryType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GbxSalaryType.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.GbxSalaryType.ForeColor = System.Drawing.Color.Navy;
            this.GbxSalaryType.Location = new System.Drawing.Point(8, 147);
            this.GbxSalaryType.Name = "GbxSalaryType";
            this.GbxSalaryType.Size = new System.Drawing.Size(545, 30);
            this.GbxSalaryType.TabIndex = 112;
            this.GbxSalaryType.TabStop = false;
            // 
            // labelX79
            // 
            this.labelX79.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX79.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX79.Location = new System.Drawing.Point(410, 7);
            this.labelX79.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX79.Name = "labelX79";
            this.labelX79.Size = new System.Drawing.Size(133, 19);
            this.labelX79.TabIndex = 114;
            this.labelX79.Text = "[نحوه محاسبه حقوق]:";
            this.labelX79.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // RbtnMonthly
            // 
            this.RbtnMonthly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnMonthly.AutoSize = true;
            this.RbtnMonthly.Enabled = false;
            this.RbtnMonthly.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnMonthly.Location = new System.Drawing.Point(297, 9);
            this.RbtnMonthly.Name = "RbtnMonthly";
            this.RbtnMonthly.Size = new System.Drawing.Size(105, 16);
            this.RbtnMonthly.TabIndex = 0;
            this.RbtnMonthly.Text = "[حقوق ثابت]";
            this.RbtnMonthly.UseVisualStyleBackColor = true;
            this.RbtnMonthly.CheckedChanged += new System.EventHandler(this.Rb_CheckedChanged);
            // 
            // RbtnDaily
            // 
            this.RbtnDaily.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnDaily.AutoSize = true;
            this.RbtnDaily.Enabled = false;
            this.RbtnDaily.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnDaily.Location = new System.Drawing.Point(144, 9);
            this.RbtnDaily.Name = "RbtnDaily";
            this.RbtnDaily.Size = new System.Drawing.Size(125, 16);
            this.RbtnDaily.TabIndex = 0;
            this.RbtnDaily.Text = "[حقوق روزانه]";
            this.RbtnDaily.UseVisualStyleBackColor = true;
            this.RbtnDaily.CheckedChanged += new System.EventHandler(this.Rb_CheckedChanged);
            // 
            // RbtnSaati
            // 
            this.RbtnSaati.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnSaati.AutoSize = true;
            this.RbtnSaati.Enabled = false;
            this.RbtnSaati.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnSaati.Location = new System.Drawing.Point(11, 9);
            this.RbtnSaati.Name = "RbtnSaati";
            this.RbtnSaati.Size = new System.Drawing.Size(102, 16);
            this.RbtnSaati.TabIndex = 0;
            this.RbtnSaati.Text = "[حقوق ساعتی]";
            this.RbtnSaati.UseVisualStyleBackColor = true;
            this.RbtnSaati.CheckedChanged += new System.EventHandler(this.Rb_CheckedChanged);
            // 
            // NU_Jarime
            // 
            this.NU_Jarime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NU_Jarime.Location = new System.Drawing.Point(349, 578);
            this.NU_Jarime.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.NU_Jarime.Name = "NU_Jarime";
            this.NU_Jarime.Size = new System.Drawing.Size(42, 21);
            this.NU_Jarime.TabIndex = 108;
            // 
            // labelX75
            // 
            this.labelX75.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX75.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX75.Location = new System.Drawing.Point(302, 578);
            this.labelX75.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX75.Name = "labelX75";
            this.labelX75.Size = new System.Drawing.Size(42, 21);
            this.labelX75.TabIndex = 106;
            this.labelX75.Text = "[روز]";
            // 
            // labelX55
            // 
            this.labelX55.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX55.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX55.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX55.Location = new System.Drawing.Point(398, 579);
            this.labelX55.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX55.Name = "labelX55";
            this.labelX55.Size = new System.Drawing.Size(150, 21);
            this.labelX55.TabIndex = 99;
            this.labelX55.Text = "[جریمه تاخیر]:";
            this.labelX55.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX56
            // 
            this.labelX56.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX56.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX56.Location = new System.Drawing.Point(123, 579);
            this.labelX56.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX56.Name = "labelX56";
            this.labelX56.Size = new System.Drawing.Size(33, 21);
            this.labelX56.TabIndex = 100;
            this.labelX56.Text = "[جمع] :";
            this.labelX56.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX77
            // 
            this.labelX77.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX77.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX77.Location = new System.Drawing.Point(255, 579);
            this.labelX77.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX77.Name = "labelX77";
            this.labelX77.Size = new System.Drawing.Size(31, 21);
            this.labelX77.TabIndex = 101;
            this.labelX77.Text = "[مبلغ] :";
            this.labelX77.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTJarimeSum
            // 
            this.TXTJarimeSum.AllowEmpty = true;
            this.TXTJarimeSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTJarimeSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTJarimeSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTJarimeSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTJarimeSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTJarimeSum.CurrencyFormat = "";
            this.TXTJarimeSum.ForeColor = System.Drawing.Color.Red;
            this.TXTJarimeSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTJarimeSum.GetColoresFromSettingDLL = true;
            this.TXTJarimeSum.HandleKeydown = true;
            this.TXTJarimeSum.Location = new System.Drawing.Point(7, 579);
            this.TXTJarimeSum.MaxLength = 19;
            this.TXTJarimeSum.Name = "TXTJarimeSum";
            this.TXTJarimeSum.ReadOnly = true;
            this.TXTJarimeSum.SendShiftTabAfterDown = true;
            this.TXTJarimeSum.SendShiftTabAfterEnter = true;
            this.TXTJarimeSum.SendTabAfterEnter = true;
            this.TXTJarimeSum.SendTabAfterUP = true;
            this.TXTJarimeSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTJarimeSum.ShowToolTipText = true;
            this.TXTJarimeSum.Size = new System.Drawing.Size(115, 21);
            this.TXTJarimeSum.TabIndex = 105;
            this.TXTJarimeSum.TabStop = false;
            this.TXTJarimeSum.Text = "0";
            this.TXTJarimeSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTJarimeSum.ToolTipPostFix = "";
            this.TXTJarimeSum.TootTipDelay = 1000;
            this.TXTJarimeSum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTJarimeSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTJarimeSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTJarimePrice
            // 
            this.TXTJarimePrice.AllowEmpty = true;
            this.TXTJarimePrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTJarimePrice.BackColor = System.Drawing.Color.White;
            this.TXTJarimePrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTJarimePrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTJarimePrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTJarimePrice.CurrencyFormat = "";
            this.TXTJarimePrice.ForeColor = System.Drawing.Color.Red;
            this.TXTJarimePrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTJarimePrice.GetColoresFromSettingDLL = true;
            this.TXTJarimePrice.HandleKeydown = true;
            this.TXTJarimePrice.Location = new System.Drawing.Point(162, 579);
            this.TXTJarimePrice.MaxLength = 19;
            this.TXTJarimePrice.Name = "TXTJarimePrice";
            this.TXTJarimePrice.SendShiftTabAfterDown = true;
            this.TXTJarimePrice.SendShiftTabAfterEnter = true;
            this.TXTJarimePrice.SendTabAfterEnter = true;
            this.TXTJarimePrice.SendTabAfterUP = true;
            this.TXTJarimePrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTJarimePrice.ShowToolTipText = true;
            this.TXTJarimePrice.Size = new System.Drawing.Size(91, 21);
            this.TXTJarimePrice.TabIndex = 104;
            this.TXTJarimePrice.Text = "0";
            this.TXTJarimePrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTJarimePrice.ToolTipPostFix = "";
            this.TXTJarimePrice.TootTipDelay = 1000;
            this.TXTJarimePrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTJarimePrice.TextChanged += new System.EventHandler(this.Jarime_Changed);
            // 
            // labelX21
            // 
            this.labelX21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX21.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX21.Location = new System.Drawing.Point(398, 553);
            this.labelX21.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX21.Name = "labelX21";
            this.labelX21.Size = new System.Drawing.Size(150, 21);
            this.labelX21.TabIndex = 91;
            this.labelX21.Text = "[تعطیل کاری] :";
            this.labelX21.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX28
            // 
            this.labelX28.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX28.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX28.Location = new System.Drawing.Point(124, 553);
            this.labelX28.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX28.Name = "labelX28";
            this.labelX28.Size = new System.Drawing.Size(33, 21);
            this.labelX28.TabIndex = 92;
            this.labelX28.Text = "[جمع] :";
            this.labelX28.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX31
            // 
            this.labelX31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX31.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX31.Location = new System.Drawing.Point(338, 553);
            this.labelX31.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX31.Name = "labelX31";
            this.labelX31.Size = new System.Drawing.Size(13, 21);
            this.labelX31.TabIndex = 98;
            this.labelX31.Text = ":";
            this.labelX31.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX49
            // 
            this.labelX49.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX49.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX49.Location = new System.Drawing.Point(256, 553);
            this.labelX49.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX49.Name = "labelX49";
            this.labelX49.Size = new System.Drawing.Size(31, 21);
            this.labelX49.TabIndex = 93;
            this.labelX49.Text = "[مبلغ] :";
            this.labelX49.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtVacationRemind
            // 
            this.TxtVacationRemind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtVacationRemind.Location = new System.Drawing.Point(7, 628);
            this.TxtVacationRemind.Name = "TxtVacationRemind";
            this.TxtVacationRemind.ReadOnly = true;
            this.TxtVacationRemind.Size = new System.Drawing.Size(57, 21);
            this.TxtVacationRemind.TabIndex = 90;
            this.TxtVacationRemind.TextChanged += new System.EventHandler(this.TxtVacationRemind_TextChanged);
            // 
            // Lbl11
            // 
            this.Lbl11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl11.Location = new System.Drawing.Point(69, 627);
            this.Lbl11.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl11.Name = "Lbl11";
            this.Lbl11.Size = new System.Drawing.Size(42, 21);
            this.Lbl11.TabIndex = 89;
            this.Lbl11.Text = "[روز]";
            // 
            // Lbl10
            // 
            this.Lbl10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.Lbl10.Location = new System.Drawing.Point(122, 627);
            this.Lbl10.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl10.Name = "Lbl10";
            this.Lbl10.Size = new System.Drawing.Size(173, 24);
            this.Lbl10.TabIndex = 88;
            this.Lbl10.Text = "[مانده مرخصی تا پایان قرارداد]";
            this.Lbl10.TextAlignment = System.Drawing.StringAlignment.Center;
            this.Lbl10.WordWrap = true;
            // 
            // NumDailyVacation
            // 
            this.NumDailyVacation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumDailyVacation.Location = new System.Drawing.Point(350, 631);
            this.NumDailyVacation.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.NumDailyVacation.Name = "NumDailyVacation";
            this.NumDailyVacation.Size = new System.Drawing.Size(41, 21);
            this.NumDailyVacation.TabIndex = 48;
            this.NumDailyVacation.ValueChanged += new System.EventHandler(this.VacationUsed_Changed);
            // 
            // labelX78
            // 
            this.labelX78.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX78.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX78.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX78.Location = new System.Drawing.Point(398, 631);
            this.labelX78.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX78.Name = "labelX78";
            this.labelX78.Size = new System.Drawing.Size(150, 45);
            this.labelX78.TabIndex = 0;
            this.labelX78.Text = "[مرخصی استفاده شده]";
            this.labelX78.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX78.WordWrap = true;
            // 
            // Lbl1
            // 
            this.Lbl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.Lbl1.Location = new System.Drawing.Point(398, 673);
            this.Lbl1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl1.Name = "Lbl1";
            this.Lbl1.Size = new System.Drawing.Size(150, 32);
            this.Lbl1.TabIndex = 0;
            this.Lbl1.Text = "[حق مرخصی در ماه]";
            this.Lbl1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.Lbl1.WordWrap = true;
            // 
            // Lbl2
            // 
            this.Lbl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl2.Location = new System.Drawing.Point(337, 679);
            this.Lbl2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl2.Name = "Lbl2";
            this.Lbl2.Size = new System.Drawing.Size(13, 21);
            this.Lbl2.TabIndex = 77;
            this.Lbl2.Text = ":";
            this.Lbl2.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NUMVacation
            // 
            this.NUMVacation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUMVacation.Location = new System.Drawing.Point(349, 679);
            this.NUMVacation.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUMVacation.Name = "NUMVacation";
            this.NUMVacation.Size = new System.Drawing.Size(42, 21);
            this.NUMVacation.TabIndex = 46;
            this.NUMVacation.ValueChanged += new System.EventHandler(this.Vacation_Changed);
            // 
            // NUHVacation
            // 
            this.NUHVacation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHVacation.Location = new System.Drawing.Point(294, 679);
            this.NUHVacation.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHVacation.Name = "NUHVacation";
            this.NUHVacation.Size = new System.Drawing.Size(43, 21);
            this.NUHVacation.TabIndex = 47;
            this.NUHVacation.ValueChanged += new System.EventHandler(this.Vacation_Changed);
            // 
            // LblCountMorHourly
            // 
            this.LblCountMorHourly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountMorHourly.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountMorHourly.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountMorHourly.ForeColor = System.Drawing.Color.Red;
            this.LblCountMorHourly.Location = new System.Drawing.Point(298, 107);
            this.LblCountMorHourly.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountMorHourly.Name = "LblCountMorHourly";
            this.LblCountMorHourly.Size = new System.Drawing.Size(40, 19);
            this.LblCountMorHourly.TabIndex = 0;
            this.LblCountMorHourly.Text = "0";
            // 
            // Lbl4
            // 
            this.Lbl4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl4.Location = new System.Drawing.Point(254, 652);
            this.Lbl4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl4.Name = "Lbl4";
            this.Lbl4.Size = new System.Drawing.Size(33, 21);
            this.Lbl4.TabIndex = 0;
            this.Lbl4.Text = "[مبلغ] :";
            this.Lbl4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Lbl3
            // 
            this.Lbl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl3.Location = new System.Drawing.Point(123, 679);
            this.Lbl3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl3.Name = "Lbl3";
            this.Lbl3.Size = new System.Drawing.Size(33, 21);
            this.Lbl3.TabIndex = 0;
            this.Lbl3.Text = "[جمع] :";
            this.Lbl3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX57
            // 
            this.labelX57.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX57.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX57.Location = new System.Drawing.Point(337, 654);
            this.labelX57.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX57.Name = "labelX57";
            this.labelX57.Size = new System.Drawing.Size(13, 21);
            this.labelX57.TabIndex = 87;
            this.labelX57.Text = ":";
            this.labelX57.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // TXTVacationSum
            // 
            this.TXTVacationSum.AllowEmpty = true;
            this.TXTVacationSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTVacationSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTVacationSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTVacationSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTVacationSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTVacationSum.CurrencyFormat = "";
            this.TXTVacationSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTVacationSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTVacationSum.GetColoresFromSettingDLL = true;
            this.TXTVacationSum.HandleKeydown = true;
            this.TXTVacationSum.Location = new System.Drawing.Point(7, 679);
            this.TXTVacationSum.MaxLength = 19;
            this.TXTVacationSum.Name = "TXTVacationSum";
            this.TXTVacationSum.ReadOnly = true;
            this.TXTVacationSum.SendShiftTabAfterDown = true;
            this.TXTVacationSum.SendShiftTabAfterEnter = true;
            this.TXTVacationSum.SendTabAfterEnter = true;
            this.TXTVacationSum.SendTabAfterUP = true;
            this.TXTVacationSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTVacationSum.ShowToolTipText = true;
            this.TXTVacationSum.Size = new System.Drawing.Size(115, 21);
            this.TXTVacationSum.TabIndex = 47;
            this.TXTVacationSum.TabStop = false;
            this.TXTVacationSum.Text = "0";
            this.TXTVacationSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTVacationSum.ToolTipPostFix = "";
            this.TXTVacationSum.TootTipDelay = 1000;
            this.TXTVacationSum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTVacationSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTVacationSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX59
            // 
            this.labelX59.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX59.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX59.Location = new System.Drawing.Point(344, 107);
            this.labelX59.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX59.Name = "labelX59";
            this.labelX59.Size = new System.Drawing.Size(204, 19);
            this.labelX59.TabIndex = 0;
            this.labelX59.Text = "[مرخصی ساعتی]:";
            this.labelX59.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Lbl5
            // 
            this.Lbl5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lbl5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl5.Location = new System.Drawing.Point(122, 653);
            this.Lbl5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Lbl5.Name = "Lbl5";
            this.Lbl5.Size = new System.Drawing.Size(33, 21);
            this.Lbl5.TabIndex = 0;
            this.Lbl5.Text = "[جمع] :";
            this.Lbl5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NU_Mission
            // 
            this.NU_Mission.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NU_Mission.Location = new System.Drawing.Point(350, 606);
            this.NU_Mission.Name = "NU_Mission";
            this.NU_Mission.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.NU_Mission.Size = new System.Drawing.Size(41, 21);
            this.NU_Mission.TabIndex = 43;
            this.NU_Mission.ValidatingType = typeof(int);
            this.NU_Mission.TextChanged += new System.EventHandler(this.Mission_Changed);
            // 
            // NUH_ClocklyVacation
            // 
            this.NUH_ClocklyVacation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUH_ClocklyVacation.Location = new System.Drawing.Point(294, 655);
            this.NUH_ClocklyVacation.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUH_ClocklyVacation.Name = "NUH_ClocklyVacation";
            this.NUH_ClocklyVacation.Size = new System.Drawing.Size(44, 21);
            this.NUH_ClocklyVacation.TabIndex = 50;
            this.NUH_ClocklyVacation.ValueChanged += new System.EventHandler(this.VacationUsed_Changed);
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX1.Location = new System.Drawing.Point(398, 606);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(150, 21);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "[ماموریت] :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTVacationPrice
            // 
            this.TXTVacationPrice.AllowEmpty = true;
            this.TXTVacationPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTVacationPrice.BackColor = System.Drawing.Color.White;
            this.TXTVacationPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTVacationPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTVacationPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTVacationPrice.CurrencyFormat = "";
            this.TXTVacationPrice.ForeColor = System.Drawing.Color.ForestGreen;
            this.TXTVacationPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTVacationPrice.GetColoresFromSettingDLL = true;
            this.TXTVacationPrice.HandleKeydown = true;
            this.TXTVacationPrice.Location = new System.Drawing.Point(163, 653);
            this.TXTVacationPrice.MaxLength = 19;
            this.TXTVacationPrice.Multiline = true;
            this.TXTVacationPrice.Name = "TXTVacationPrice";
            this.TXTVacationPrice.SendShiftTabAfterDown = true;
            this.TXTVacationPrice.SendShiftTabAfterEnter = true;
            this.TXTVacationPrice.SendTabAfterEnter = true;
            this.TXTVacationPrice.SendTabAfterUP = true;
            this.TXTVacationPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTVacationPrice.ShowToolTipText = true;
            this.TXTVacationPrice.Size = new System.Drawing.Size(89, 21);
            this.TXTVacationPrice.TabIndex = 51;
            this.TXTVacationPrice.Text = "0";
            this.TXTVacationPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTVacationPrice.ToolTipPostFix = "";
            this.TXTVacationPrice.TootTipDelay = 1000;
            this.TXTVacationPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTVacationPrice.TextChanged += new System.EventHandler(this.Vacation_Changed);
            // 
            // TXTVacationSumUsed
            // 
            this.TXTVacationSumUsed.AllowEmpty = true;
            this.TXTVacationSumUsed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTVacationSumUsed.BackColor = System.Drawing.Color.LightGray;
            this.TXTVacationSumUsed.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTVacationSumUsed.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTVacationSumUsed.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTVacationSumUsed.CurrencyFormat = "";
            this.TXTVacationSumUsed.ForeColor = System.Drawing.Color.Red;
            this.TXTVacationSumUsed.ForeColorTooltip = System.Drawing.Color.Red;
            this.TXTVacationSumUsed.GetColoresFromSettingDLL = true;
            this.TXTVacationSumUsed.HandleKeydown = true;
            this.TXTVacationSumUsed.Location = new System.Drawing.Point(6, 653);
            this.TXTVacationSumUsed.MaxLength = 19;
            this.TXTVacationSumUsed.Name = "TXTVacationSumUsed";
            this.TXTVacationSumUsed.ReadOnly = true;
            this.TXTVacationSumUsed.SendShiftTabAfterDown = true;
            this.TXTVacationSumUsed.SendShiftTabAfterEnter = true;
            this.TXTVacationSumUsed.SendTabAfterEnter = true;
            this.TXTVacationSumUsed.SendTabAfterUP = true;
            this.TXTVacationSumUsed.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTVacationSumUsed.ShowToolTipText = true;
            this.TXTVacationSumUsed.Size = new System.Drawing.Size(115, 21);
            this.TXTVacationSumUsed.TabIndex = 52;
            this.TXTVacationSumUsed.TabStop = false;
            this.TXTVacationSumUsed.Text = "0";
            this.TXTVacationSumUsed.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTVacationSumUsed.ToolTipPostFix = "";
            this.TXTVacationSumUsed.TootTipDelay = 1000;
            this.TXTVacationSumUsed.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTVacationSumUsed.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTVacationSumUsed.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTMissionSum
            // 
            this.TXTMissionSum.AllowEmpty = true;
            this.TXTMissionSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTMissionSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTMissionSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTMissionSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTMissionSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTMissionSum.CurrencyFormat = "";
            this.TXTMissionSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTMissionSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTMissionSum.GetColoresFromSettingDLL = true;
            this.TXTMissionSum.HandleKeydown = true;
            this.TXTMissionSum.Location = new System.Drawing.Point(7, 606);
            this.TXTMissionSum.MaxLength = 19;
            this.TXTMissionSum.Name = "TXTMissionSum";
            this.TXTMissionSum.ReadOnly = true;
            this.TXTMissionSum.SendShiftTabAfterDown = true;
            this.TXTMissionSum.SendShiftTabAfterEnter = true;
            this.TXTMissionSum.SendTabAfterEnter = true;
            this.TXTMissionSum.SendTabAfterUP = true;
            this.TXTMissionSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTMissionSum.ShowToolTipText = true;
            this.TXTMissionSum.Size = new System.Drawing.Size(115, 21);
            this.TXTMissionSum.TabIndex = 45;
            this.TXTMissionSum.TabStop = false;
            this.TXTMissionSum.Text = "0";
            this.TXTMissionSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTMissionSum.ToolTipPostFix = "";
            this.TXTMissionSum.TootTipDelay = 1000;
            this.TXTMissionSum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTMissionSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTMissionSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX24
            // 
            this.labelX24.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX24.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX24.Location = new System.Drawing.Point(123, 606);
            this.labelX24.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX24.Name = "labelX24";
            this.labelX24.Size = new System.Drawing.Size(33, 21);
            this.labelX24.TabIndex = 0;
            this.labelX24.Text = "[جمع] :";
            this.labelX24.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX76
            // 
            this.labelX76.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX76.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX76.Location = new System.Drawing.Point(301, 631);
            this.labelX76.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX76.Name = "labelX76";
            this.labelX76.Size = new System.Drawing.Size(45, 21);
            this.labelX76.TabIndex = 0;
            this.labelX76.Text = "[روز]";
            // 
            // TXTMissionPrice
            // 
            this.TXTMissionPrice.AllowEmpty = true;
            this.TXTMissionPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTMissionPrice.BackColor = System.Drawing.Color.White;
            this.TXTMissionPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTMissionPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTMissionPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTMissionPrice.CurrencyFormat = "";
            this.TXTMissionPrice.ForeColor = System.Drawing.Color.ForestGreen;
            this.TXTMissionPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTMissionPrice.GetColoresFromSettingDLL = true;
            this.TXTMissionPrice.HandleKeydown = true;
            this.TXTMissionPrice.Location = new System.Drawing.Point(162, 606);
            this.TXTMissionPrice.MaxLength = 19;
            this.TXTMissionPrice.Name = "TXTMissionPrice";
            this.TXTMissionPrice.SendShiftTabAfterDown = true;
            this.TXTMissionPrice.SendShiftTabAfterEnter = true;
            this.TXTMissionPrice.SendTabAfterEnter = true;
            this.TXTMissionPrice.SendTabAfterUP = true;
            this.TXTMissionPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTMissionPrice.ShowToolTipText = true;
            this.TXTMissionPrice.Size = new System.Drawing.Size(91, 21);
            this.TXTMissionPrice.TabIndex = 44;
            this.TXTMissionPrice.Text = "0";
            this.TXTMissionPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTMissionPrice.ToolTipPostFix = "";
            this.TXTMissionPrice.TootTipDelay = 1000;
            this.TXTMissionPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTMissionPrice.TextChanged += new System.EventHandler(this.Mission_Changed);
            // 
            // labelX48
            // 
            this.labelX48.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX48.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX48.Location = new System.Drawing.Point(301, 605);
            this.labelX48.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX48.Name = "labelX48";
            this.labelX48.Size = new System.Drawing.Size(42, 21);
            this.labelX48.TabIndex = 0;
            this.labelX48.Text = "[روز]";
            // 
            // labelX25
            // 
            this.labelX25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX25.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX25.Location = new System.Drawing.Point(255, 606);
            this.labelX25.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX25.Name = "labelX25";
            this.labelX25.Size = new System.Drawing.Size(44, 21);
            this.labelX25.TabIndex = 0;
            this.labelX25.Text = "[مبلغ] :";
            this.labelX25.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTKarkerdSum
            // 
            this.TXTKarkerdSum.AllowEmpty = true;
            this.TXTKarkerdSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTKarkerdSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTKarkerdSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKarkerdSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKarkerdSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKarkerdSum.CurrencyFormat = "";
            this.TXTKarkerdSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTKarkerdSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTKarkerdSum.GetColoresFromSettingDLL = true;
            this.TXTKarkerdSum.HandleKeydown = true;
            this.TXTKarkerdSum.Location = new System.Drawing.Point(8, 216);
            this.TXTKarkerdSum.MaxLength = 19;
            this.TXTKarkerdSum.Name = "TXTKarkerdSum";
            this.TXTKarkerdSum.ReadOnly = true;
            this.TXTKarkerdSum.SendShiftTabAfterDown = true;
            this.TXTKarkerdSum.SendShiftTabAfterEnter = true;
            this.TXTKarkerdSum.SendTabAfterEnter = true;
            this.TXTKarkerdSum.SendTabAfterUP = true;
            this.TXTKarkerdSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTKarkerdSum.ShowToolTipText = true;
            this.TXTKarkerdSum.Size = new System.Drawing.Size(115, 21);
            this.TXTKarkerdSum.TabIndex = 3;
            this.TXTKarkerdSum.TabStop = false;
            this.TXTKarkerdSum.Text = "0";
            this.TXTKarkerdSum.ToolTipFont = new System.Drawing.Font("B Traffic", 5F, System.Drawing.FontStyle.Bold);
            this.TXTKarkerdSum.ToolTipPostFix = "";
            this.TXTKarkerdSum.TootTipDelay = 1000;
            this.TXTKarkerdSum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTKarkerdSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTKarkerdSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // NUM_ClocklyVacation
            // 
            this.NUM_ClocklyVacation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUM_ClocklyVacation.Location = new System.Drawing.Point(349, 655);
            this.NUM_ClocklyVacation.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUM_ClocklyVacation.Name = "NUM_ClocklyVacation";
            this.NUM_ClocklyVacation.Size = new System.Drawing.Size(42, 21);
            this.NUM_ClocklyVacation.TabIndex = 49;
            this.NUM_ClocklyVacation.ValueChanged += new System.EventHandler(this.VacationUsed_Changed);
            // 
            // TXTEzafeSum3
            // 
            this.TXTEzafeSum3.AllowEmpty = true;
            this.TXTEzafeSum3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTEzafeSum3.BackColor = System.Drawing.Color.LightGray;
            this.TXTEzafeSum3.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTEzafeSum3.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTEzafeSum3.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTEzafeSum3.CurrencyFormat = "";
            this.TXTEzafeSum3.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTEzafeSum3.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTEzafeSum3.GetColoresFromSettingDLL = true;
            this.TXTEzafeSum3.HandleKeydown = true;
            this.TXTEzafeSum3.Location = new System.Drawing.Point(8, 295);
            this.TXTEzafeSum3.MaxLength = 19;
            this.TXTEzafeSum3.Name = "TXTEzafeSum3";
            this.TXTEzafeSum3.ReadOnly = true;
            this.TXTEzafeSum3.SendShiftTabAfterDown = true;
            this.TXTEzafeSum3.SendShiftTabAfterEnter = true;
            this.TXTEzafeSum3.SendTabAfterEnter = true;
            this.TXTEzafeSum3.SendTabAfterUP = true;
            this.TXTEzafeSum3.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTEzafeSum3.ShowToolTipText = true;
            this.TXTEzafeSum3.Size = new System.Drawing.Size(115, 21);
            this.TXTEzafeSum3.TabIndex = 15;
            this.TXTEzafeSum3.TabStop = false;
            this.TXTEzafeSum3.Text = "0";
            this.TXTEzafeSum3.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTEzafeSum3.ToolTipPostFix = "";
            this.TXTEzafeSum3.TootTipDelay = 1000;
            this.TXTEzafeSum3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTEzafeSum3.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTEzafeSum3.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTEzafeSum2
            // 
            this.TXTEzafeSum2.AllowEmpty = true;
            this.TXTEzafeSum2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTEzafeSum2.BackColor = System.Drawing.Color.LightGray;
            this.TXTEzafeSum2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTEzafeSum2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTEzafeSum2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTEzafeSum2.CurrencyFormat = "";
            this.TXTEzafeSum2.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTEzafeSum2.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTEzafeSum2.GetColoresFromSettingDLL = true;
            this.TXTEzafeSum2.HandleKeydown = true;
            this.TXTEzafeSum2.Location = new System.Drawing.Point(8, 269);
            this.TXTEzafeSum2.MaxLength = 19;
            this.TXTEzafeSum2.Name = "TXTEzafeSum2";
            this.TXTEzafeSum2.ReadOnly = true;
            this.TXTEzafeSum2.SendShiftTabAfterDown = true;
            this.TXTEzafeSum2.SendShiftTabAfterEnter = true;
            this.TXTEzafeSum2.SendTabAfterEnter = true;
            this.TXTEzafeSum2.SendTabAfterUP = true;
            this.TXTEzafeSum2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.TXTEzafeSum2.ShowToolTipText = true;
            this.TXTEzafeSum2.Size = new System.Drawing.Size(115, 21);
            this.TXTEzafeSum2.TabIndex = 11;
            this.TXTEzafeSum2.TabStop = false;
            this.TXTEzafeSum2.Text = "0";
        }
    }
}
