namespace TimeAttendanceUI.Salary.Forms
{
    partial class FrmFishHoghogh
    {
        private void InitializeComponentPart3()
        {
            this.TXTEzafeSum2.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTEzafeSum2.ToolTipPostFix = "";
            this.TXTEzafeSum2.TootTipDelay = 1000;
            this.TXTEzafeSum2.Value = 0M;
            this.TXTEzafeSum2.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTEzafeSum2.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTEzafeSum1
            // 
            this.TXTEzafeSum1.AllowEmpty = true;
            this.TXTEzafeSum1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTEzafeSum1.BackColor = System.Drawing.Color.LightGray;
            this.TXTEzafeSum1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTEzafeSum1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTEzafeSum1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTEzafeSum1.CurrencyFormat = "";
            this.TXTEzafeSum1.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTEzafeSum1.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTEzafeSum1.GetColoresFromSettingDLL = true;
            this.TXTEzafeSum1.HandleKeydown = true;
            this.TXTEzafeSum1.Location = new System.Drawing.Point(8, 243);
            this.TXTEzafeSum1.MaxLength = 19;
            this.TXTEzafeSum1.Name = "TXTEzafeSum1";
            this.TXTEzafeSum1.ReadOnly = true;
            this.TXTEzafeSum1.SendShiftTabAfterDown = true;
            this.TXTEzafeSum1.SendShiftTabAfterEnter = true;
            this.TXTEzafeSum1.SendTabAfterEnter = true;
            this.TXTEzafeSum1.SendTabAfterUP = true;
            this.TXTEzafeSum1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTEzafeSum1.ShowToolTipText = true;
            this.TXTEzafeSum1.Size = new System.Drawing.Size(115, 21);
            this.TXTEzafeSum1.TabIndex = 7;
            this.TXTEzafeSum1.TabStop = false;
            this.TXTEzafeSum1.Text = "0";
            this.TXTEzafeSum1.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTEzafeSum1.ToolTipPostFix = "";
            this.TXTEzafeSum1.TootTipDelay = 1000;
            this.TXTEzafeSum1.Value = 0M;
            this.TXTEzafeSum1.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTEzafeSum1.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // LblCountMorNotHoghogh
            // 
            this.LblCountMorNotHoghogh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountMorNotHoghogh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountMorNotHoghogh.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountMorNotHoghogh.ForeColor = System.Drawing.Color.Red;
            this.LblCountMorNotHoghogh.Location = new System.Drawing.Point(7, 83);
            this.LblCountMorNotHoghogh.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountMorNotHoghogh.Name = "LblCountMorNotHoghogh";
            this.LblCountMorNotHoghogh.Size = new System.Drawing.Size(40, 19);
            this.LblCountMorNotHoghogh.TabIndex = 0;
            this.LblCountMorNotHoghogh.Text = "0";
            // 
            // LblCountMorWithHoghogh
            // 
            this.LblCountMorWithHoghogh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountMorWithHoghogh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountMorWithHoghogh.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountMorWithHoghogh.ForeColor = System.Drawing.Color.Red;
            this.LblCountMorWithHoghogh.Location = new System.Drawing.Point(298, 83);
            this.LblCountMorWithHoghogh.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountMorWithHoghogh.Name = "LblCountMorWithHoghogh";
            this.LblCountMorWithHoghogh.Size = new System.Drawing.Size(40, 19);
            this.LblCountMorWithHoghogh.TabIndex = 0;
            this.LblCountMorWithHoghogh.Text = "0";
            // 
            // TXTShabSum
            // 
            this.TXTShabSum.AllowEmpty = true;
            this.TXTShabSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTShabSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTShabSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTShabSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTShabSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTShabSum.CurrencyFormat = "";
            this.TXTShabSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTShabSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTShabSum.GetColoresFromSettingDLL = true;
            this.TXTShabSum.HandleKeydown = true;
            this.TXTShabSum.Location = new System.Drawing.Point(8, 427);
            this.TXTShabSum.MaxLength = 19;
            this.TXTShabSum.Name = "TXTShabSum";
            this.TXTShabSum.ReadOnly = true;
            this.TXTShabSum.SendShiftTabAfterDown = true;
            this.TXTShabSum.SendShiftTabAfterEnter = true;
            this.TXTShabSum.SendTabAfterEnter = true;
            this.TXTShabSum.SendTabAfterUP = true;
            this.TXTShabSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTShabSum.ShowToolTipText = true;
            this.TXTShabSum.Size = new System.Drawing.Size(115, 21);
            this.TXTShabSum.TabIndex = 34;
            this.TXTShabSum.TabStop = false;
            this.TXTShabSum.Text = "0";
            this.TXTShabSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTShabSum.ToolTipPostFix = "";
            this.TXTShabSum.TootTipDelay = 1000;
            this.TXTShabSum.Value = 0M;
            this.TXTShabSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTShabSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX74
            // 
            this.labelX74.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX74.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX74.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX74.Location = new System.Drawing.Point(398, 374);
            this.labelX74.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX74.Name = "labelX74";
            this.labelX74.Size = new System.Drawing.Size(150, 21);
            this.labelX74.TabIndex = 0;
            this.labelX74.Text = "[کسر کار آخر]";
            this.labelX74.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX70
            // 
            this.labelX70.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX70.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX70.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX70.Location = new System.Drawing.Point(398, 347);
            this.labelX70.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX70.Name = "labelX70";
            this.labelX70.Size = new System.Drawing.Size(150, 21);
            this.labelX70.TabIndex = 0;
            this.labelX70.Text = "[کسر کار وسط]";
            this.labelX70.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX23
            // 
            this.labelX23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX23.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX23.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX23.Location = new System.Drawing.Point(398, 321);
            this.labelX23.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX23.Name = "labelX23";
            this.labelX23.Size = new System.Drawing.Size(150, 21);
            this.labelX23.TabIndex = 0;
            this.labelX23.Text = "[کسر کار اول]";
            this.labelX23.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX22
            // 
            this.labelX22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX22.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX22.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX22.Location = new System.Drawing.Point(398, 401);
            this.labelX22.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX22.Name = "labelX22";
            this.labelX22.Size = new System.Drawing.Size(150, 21);
            this.labelX22.TabIndex = 61;
            this.labelX22.Text = "[غیبت] :";
            this.labelX22.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX18
            // 
            this.labelX18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX18.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX18.Location = new System.Drawing.Point(398, 529);
            this.labelX18.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX18.Name = "labelX18";
            this.labelX18.Size = new System.Drawing.Size(150, 21);
            this.labelX18.TabIndex = 0;
            this.labelX18.Text = "[جمعه کاری] :";
            this.labelX18.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblNobatKari1
            // 
            this.LblNobatKari1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblNobatKari1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblNobatKari1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.LblNobatKari1.Location = new System.Drawing.Point(398, 452);
            this.LblNobatKari1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblNobatKari1.Name = "LblNobatKari1";
            this.LblNobatKari1.Size = new System.Drawing.Size(150, 21);
            this.LblNobatKari1.TabIndex = 0;
            this.LblNobatKari1.Text = "نوبت صبح:";
            this.LblNobatKari1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX16
            // 
            this.labelX16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX16.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.labelX16.Location = new System.Drawing.Point(398, 427);
            this.labelX16.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX16.Name = "labelX16";
            this.labelX16.Size = new System.Drawing.Size(150, 21);
            this.labelX16.TabIndex = 0;
            this.labelX16.Text = "[شب کاری] :";
            this.labelX16.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblCountKarkard
            // 
            this.LblCountKarkard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountKarkard.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountKarkard.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountKarkard.ForeColor = System.Drawing.Color.Red;
            this.LblCountKarkard.Location = new System.Drawing.Point(7, 60);
            this.LblCountKarkard.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountKarkard.Name = "LblCountKarkard";
            this.LblCountKarkard.Size = new System.Drawing.Size(40, 19);
            this.LblCountKarkard.TabIndex = 0;
            this.LblCountKarkard.Text = "0";
            // 
            // labelX39
            // 
            this.labelX39.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX39.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX39.Location = new System.Drawing.Point(53, 60);
            this.labelX39.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX39.Name = "labelX39";
            this.labelX39.Size = new System.Drawing.Size(233, 19);
            this.labelX39.TabIndex = 0;
            this.labelX39.Text = "[تعداد روزهای کارکرد] :";
            this.labelX39.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblCountKol
            // 
            this.LblCountKol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountKol.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountKol.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountKol.ForeColor = System.Drawing.Color.Red;
            this.LblCountKol.Location = new System.Drawing.Point(298, 60);
            this.LblCountKol.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountKol.Name = "LblCountKol";
            this.LblCountKol.Size = new System.Drawing.Size(40, 19);
            this.LblCountKol.TabIndex = 0;
            this.LblCountKol.Text = "0";
            // 
            // labelX14
            // 
            this.labelX14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX14.Location = new System.Drawing.Point(344, 60);
            this.labelX14.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new System.Drawing.Size(204, 19);
            this.labelX14.TabIndex = 0;
            this.labelX14.Text = "[کل روزها] :";
            this.labelX14.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX32
            // 
            this.labelX32.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX32.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX32.Location = new System.Drawing.Point(53, 83);
            this.labelX32.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX32.Name = "labelX32";
            this.labelX32.Size = new System.Drawing.Size(233, 19);
            this.labelX32.TabIndex = 0;
            this.labelX32.Text = "[مرخصی/ماموریت بدون حقوق]:";
            this.labelX32.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX54
            // 
            // 
            // 
            // 
            this.labelX54.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX54.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX54.Location = new System.Drawing.Point(344, 83);
            this.labelX54.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX54.Name = "labelX54";
            this.labelX54.Size = new System.Drawing.Size(204, 19);
            this.labelX54.TabIndex = 0;
            this.labelX54.Text = "[مرخصی/ماموریت با حقوق]:";
            this.labelX54.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX54.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // LblCountGheybat
            // 
            this.LblCountGheybat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountGheybat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountGheybat.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCountGheybat.ForeColor = System.Drawing.Color.Red;
            this.LblCountGheybat.Location = new System.Drawing.Point(7, 106);
            this.LblCountGheybat.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LblCountGheybat.Name = "LblCountGheybat";
            this.LblCountGheybat.Size = new System.Drawing.Size(40, 19);
            this.LblCountGheybat.TabIndex = 0;
            this.LblCountGheybat.Text = "0";
            // 
            // TXTNobatSum1
            // 
            this.TXTNobatSum1.AllowEmpty = true;
            this.TXTNobatSum1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTNobatSum1.BackColor = System.Drawing.Color.LightGray;
            this.TXTNobatSum1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTNobatSum1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTNobatSum1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTNobatSum1.CurrencyFormat = "";
            this.TXTNobatSum1.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTNobatSum1.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTNobatSum1.GetColoresFromSettingDLL = true;
            this.TXTNobatSum1.HandleKeydown = true;
            this.TXTNobatSum1.Location = new System.Drawing.Point(8, 452);
            this.TXTNobatSum1.MaxLength = 19;
            this.TXTNobatSum1.Name = "TXTNobatSum1";
            this.TXTNobatSum1.ReadOnly = true;
            this.TXTNobatSum1.SendShiftTabAfterDown = true;
            this.TXTNobatSum1.SendShiftTabAfterEnter = true;
            this.TXTNobatSum1.SendTabAfterEnter = true;
            this.TXTNobatSum1.SendTabAfterUP = true;
            this.TXTNobatSum1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTNobatSum1.ShowToolTipText = true;
            this.TXTNobatSum1.Size = new System.Drawing.Size(115, 21);
            this.TXTNobatSum1.TabIndex = 38;
            this.TXTNobatSum1.TabStop = false;
            this.TXTNobatSum1.Text = "0";
            this.TXTNobatSum1.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNobatSum1.ToolTipPostFix = "";
            this.TXTNobatSum1.TootTipDelay = 1000;
            this.TXTNobatSum1.Value = 0M;
            this.TXTNobatSum1.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTNobatSum1.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX50
            // 
            this.labelX50.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX50.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX50.Location = new System.Drawing.Point(53, 106);
            this.labelX50.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX50.Name = "labelX50";
            this.labelX50.Size = new System.Drawing.Size(233, 19);
            this.labelX50.TabIndex = 0;
            this.labelX50.Text = "[تعداد روزهای غیبت] :";
            this.labelX50.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTJomeSum
            // 
            this.TXTJomeSum.AllowEmpty = true;
            this.TXTJomeSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTJomeSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTJomeSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTJomeSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTJomeSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTJomeSum.CurrencyFormat = "";
            this.TXTJomeSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTJomeSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTJomeSum.GetColoresFromSettingDLL = true;
            this.TXTJomeSum.HandleKeydown = true;
            this.TXTJomeSum.Location = new System.Drawing.Point(8, 529);
            this.TXTJomeSum.MaxLength = 19;
            this.TXTJomeSum.Name = "TXTJomeSum";
            this.TXTJomeSum.ReadOnly = true;
            this.TXTJomeSum.SendShiftTabAfterDown = true;
            this.TXTJomeSum.SendShiftTabAfterEnter = true;
            this.TXTJomeSum.SendTabAfterEnter = true;
            this.TXTJomeSum.SendTabAfterUP = true;
            this.TXTJomeSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTJomeSum.ShowToolTipText = true;
            this.TXTJomeSum.Size = new System.Drawing.Size(115, 21);
            this.TXTJomeSum.TabIndex = 42;
            this.TXTJomeSum.TabStop = false;
            this.TXTJomeSum.Text = "0";
            this.TXTJomeSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTJomeSum.ToolTipPostFix = "";
            this.TXTJomeSum.TootTipDelay = 1000;
            this.TXTJomeSum.Value = 0M;
            this.TXTJomeSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTJomeSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTTatilSum
            // 
            this.TXTTatilSum.AllowEmpty = true;
            this.TXTTatilSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTTatilSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTTatilSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTTatilSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTTatilSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTTatilSum.CurrencyFormat = "";
            this.TXTTatilSum.ForeColor = System.Drawing.Color.DarkGreen;
            this.TXTTatilSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTTatilSum.GetColoresFromSettingDLL = true;
            this.TXTTatilSum.HandleKeydown = true;
            this.TXTTatilSum.Location = new System.Drawing.Point(8, 553);
            this.TXTTatilSum.MaxLength = 19;
            this.TXTTatilSum.Name = "TXTTatilSum";
            this.TXTTatilSum.ReadOnly = true;
            this.TXTTatilSum.SendShiftTabAfterDown = true;
            this.TXTTatilSum.SendShiftTabAfterEnter = true;
            this.TXTTatilSum.SendTabAfterEnter = true;
            this.TXTTatilSum.SendTabAfterUP = true;
            this.TXTTatilSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTTatilSum.ShowToolTipText = true;
            this.TXTTatilSum.Size = new System.Drawing.Size(115, 21);
            this.TXTTatilSum.TabIndex = 97;
            this.TXTTatilSum.TabStop = false;
            this.TXTTatilSum.Text = "0";
            this.TXTTatilSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTTatilSum.ToolTipPostFix = "";
            this.TXTTatilSum.TootTipDelay = 1000;
            this.TXTTatilSum.Value = 0M;
            // 
            // labelX66
            // 
            this.labelX66.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX66.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX66.Location = new System.Drawing.Point(124, 295);
            this.labelX66.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX66.Name = "labelX66";
            this.labelX66.Size = new System.Drawing.Size(33, 21);
            this.labelX66.TabIndex = 0;
            this.labelX66.Text = "[جمع] :";
            this.labelX66.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTKasrSum3
            // 
            this.TXTKasrSum3.AllowEmpty = true;
            this.TXTKasrSum3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTKasrSum3.BackColor = System.Drawing.Color.LightGray;
            this.TXTKasrSum3.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKasrSum3.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKasrSum3.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum3.CurrencyFormat = "";
            this.TXTKasrSum3.ForeColor = System.Drawing.Color.Red;
            this.TXTKasrSum3.ForeColorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum3.GetColoresFromSettingDLL = true;
            this.TXTKasrSum3.HandleKeydown = true;
            this.TXTKasrSum3.Location = new System.Drawing.Point(8, 374);
            this.TXTKasrSum3.MaxLength = 19;
            this.TXTKasrSum3.Name = "TXTKasrSum3";
            this.TXTKasrSum3.ReadOnly = true;
            this.TXTKasrSum3.SendShiftTabAfterDown = true;
            this.TXTKasrSum3.SendShiftTabAfterEnter = true;
            this.TXTKasrSum3.SendTabAfterEnter = true;
            this.TXTKasrSum3.SendTabAfterUP = true;
            this.TXTKasrSum3.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTKasrSum3.ShowToolTipText = true;
            this.TXTKasrSum3.Size = new System.Drawing.Size(115, 21);
            this.TXTKasrSum3.TabIndex = 27;
            this.TXTKasrSum3.TabStop = false;
            this.TXTKasrSum3.Text = "0";
            this.TXTKasrSum3.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKasrSum3.ToolTipPostFix = "";
            this.TXTKasrSum3.TootTipDelay = 1000;
            this.TXTKasrSum3.Value = 0M;
            this.TXTKasrSum3.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTKasrSum3.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTKasrSum2
            // 
            this.TXTKasrSum2.AllowEmpty = true;
            this.TXTKasrSum2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTKasrSum2.BackColor = System.Drawing.Color.LightGray;
            this.TXTKasrSum2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKasrSum2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKasrSum2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum2.CurrencyFormat = "";
            this.TXTKasrSum2.ForeColor = System.Drawing.Color.Red;
            this.TXTKasrSum2.ForeColorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum2.GetColoresFromSettingDLL = true;
            this.TXTKasrSum2.HandleKeydown = true;
            this.TXTKasrSum2.Location = new System.Drawing.Point(8, 347);
            this.TXTKasrSum2.MaxLength = 19;
            this.TXTKasrSum2.Name = "TXTKasrSum2";
            this.TXTKasrSum2.ReadOnly = true;
            this.TXTKasrSum2.SendShiftTabAfterDown = true;
            this.TXTKasrSum2.SendShiftTabAfterEnter = true;
            this.TXTKasrSum2.SendTabAfterEnter = true;
            this.TXTKasrSum2.SendTabAfterUP = true;
            this.TXTKasrSum2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTKasrSum2.ShowToolTipText = true;
            this.TXTKasrSum2.Size = new System.Drawing.Size(115, 21);
            this.TXTKasrSum2.TabIndex = 23;
            this.TXTKasrSum2.TabStop = false;
            this.TXTKasrSum2.Text = "0";
            this.TXTKasrSum2.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKasrSum2.ToolTipPostFix = "";
            this.TXTKasrSum2.TootTipDelay = 1000;
            this.TXTKasrSum2.Value = 0M;
            this.TXTKasrSum2.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTKasrSum2.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // TXTKasrSum1
            // 
            this.TXTKasrSum1.AllowEmpty = true;
            this.TXTKasrSum1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTKasrSum1.BackColor = System.Drawing.Color.LightGray;
            this.TXTKasrSum1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTKasrSum1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTKasrSum1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum1.CurrencyFormat = "";
            this.TXTKasrSum1.ForeColor = System.Drawing.Color.Red;
            this.TXTKasrSum1.ForeColorTooltip = System.Drawing.Color.Red;
            this.TXTKasrSum1.GetColoresFromSettingDLL = true;
            this.TXTKasrSum1.HandleKeydown = true;
            this.TXTKasrSum1.Location = new System.Drawing.Point(8, 321);
            this.TXTKasrSum1.MaxLength = 19;
            this.TXTKasrSum1.Name = "TXTKasrSum1";
            this.TXTKasrSum1.ReadOnly = true;
            this.TXTKasrSum1.SendShiftTabAfterDown = true;
            this.TXTKasrSum1.SendShiftTabAfterEnter = true;
            this.TXTKasrSum1.SendTabAfterEnter = true;
            this.TXTKasrSum1.SendTabAfterUP = true;
            this.TXTKasrSum1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTKasrSum1.ShowToolTipText = true;
            this.TXTKasrSum1.Size = new System.Drawing.Size(115, 21);
            this.TXTKasrSum1.TabIndex = 19;
            this.TXTKasrSum1.TabStop = false;
            this.TXTKasrSum1.Text = "0";
            this.TXTKasrSum1.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTKasrSum1.ToolTipPostFix = "";
            this.TXTKasrSum1.TootTipDelay = 1000;
            this.TXTKasrSum1.Value = 0M;
            this.TXTKasrSum1.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTKasrSum1.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX62
            // 
            this.labelX62.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX62.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX62.Location = new System.Drawing.Point(124, 269);
            this.labelX62.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX62.Name = "labelX62";
            this.labelX62.Size = new System.Drawing.Size(33, 21);
            this.labelX62.TabIndex = 0;
            this.labelX62.Text = "[جمع] :";
            this.labelX62.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(124, 216);
            this.labelX5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(33, 21);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "[جمع] :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(124, 243);
            this.labelX6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(33, 21);
            this.labelX6.TabIndex = 0;
            this.labelX6.Text = "[جمع] :";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTGheybatSum
            // 
            this.TXTGheybatSum.AllowEmpty = true;
            this.TXTGheybatSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTGheybatSum.BackColor = System.Drawing.Color.LightGray;
            this.TXTGheybatSum.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTGheybatSum.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTGheybatSum.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTGheybatSum.CurrencyFormat = "";
            this.TXTGheybatSum.ForeColor = System.Drawing.Color.Red;
            this.TXTGheybatSum.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTGheybatSum.GetColoresFromSettingDLL = true;
            this.TXTGheybatSum.HandleKeydown = true;
            this.TXTGheybatSum.Location = new System.Drawing.Point(8, 401);
            this.TXTGheybatSum.MaxLength = 19;
            this.TXTGheybatSum.Name = "TXTGheybatSum";
            this.TXTGheybatSum.ReadOnly = true;
            this.TXTGheybatSum.SendShiftTabAfterDown = true;
            this.TXTGheybatSum.SendShiftTabAfterEnter = true;
            this.TXTGheybatSum.SendTabAfterEnter = true;
            this.TXTGheybatSum.SendTabAfterUP = true;
            this.TXTGheybatSum.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.PLUS_RIYAL;
            this.TXTGheybatSum.ShowToolTipText = true;
            this.TXTGheybatSum.Size = new System.Drawing.Size(115, 21);
            this.TXTGheybatSum.TabIndex = 30;
            this.TXTGheybatSum.TabStop = false;
            this.TXTGheybatSum.Text = "0";
            this.TXTGheybatSum.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTGheybatSum.ToolTipPostFix = "";
            this.TXTGheybatSum.TootTipDelay = 1000;
            this.TXTGheybatSum.Value = 0M;
            this.TXTGheybatSum.Enter += new System.EventHandler(this.TXT_Leave);
            this.TXTGheybatSum.Leave += new System.EventHandler(this.TXT_Leave);
            // 
            // labelX73
            // 
            this.labelX73.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX73.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX73.Location = new System.Drawing.Point(124, 374);
            this.labelX73.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX73.Name = "labelX73";
            this.labelX73.Size = new System.Drawing.Size(33, 21);
            this.labelX73.TabIndex = 0;
            this.labelX73.Text = "[جمع] :";
            this.labelX73.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(124, 427);
            this.labelX8.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(33, 21);
            this.labelX8.TabIndex = 0;
            this.labelX8.Text = "[جمع] :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX69
            // 
            this.labelX69.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX69.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX69.Location = new System.Drawing.Point(124, 347);
            this.labelX69.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX69.Name = "labelX69";
            this.labelX69.Size = new System.Drawing.Size(33, 21);
            this.labelX69.TabIndex = 0;
            this.labelX69.Text = "[جمع] :";
            this.labelX69.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(124, 452);
            this.labelX10.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(33, 21);
            this.labelX10.TabIndex = 0;
            this.labelX10.Text = "[جمع] :";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NUHKasr3
            // 
            this.NUHKasr3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHKasr3.Location = new System.Drawing.Point(296, 374);
            this.NUHKasr3.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHKasr3.Name = "NUHKasr3";
            this.NUHKasr3.Size = new System.Drawing.Size(43, 21);
            this.NUHKasr3.TabIndex = 25;
            this.NUHKasr3.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // labelX29
            // 
            this.labelX29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX29.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX29.Location = new System.Drawing.Point(124, 321);
            this.labelX29.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX29.Name = "labelX29";
            this.labelX29.Size = new System.Drawing.Size(33, 21);
            this.labelX29.TabIndex = 0;
            this.labelX29.Text = "[جمع] :";
            this.labelX29.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NUHKasr2
            // 
            this.NUHKasr2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHKasr2.Location = new System.Drawing.Point(296, 347);
            this.NUHKasr2.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHKasr2.Name = "NUHKasr2";
            this.NUHKasr2.Size = new System.Drawing.Size(43, 21);
            this.NUHKasr2.TabIndex = 21;
            this.NUHKasr2.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // labelX30
            // 
            this.labelX30.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX30.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX30.Location = new System.Drawing.Point(124, 401);
            this.labelX30.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX30.Name = "labelX30";
            this.labelX30.Size = new System.Drawing.Size(33, 21);
            this.labelX30.TabIndex = 0;
            this.labelX30.Text = "[جمع] :";
            this.labelX30.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX72
            // 
            this.labelX72.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX72.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX72.Location = new System.Drawing.Point(338, 374);
            this.labelX72.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX72.Name = "labelX72";
            this.labelX72.Size = new System.Drawing.Size(13, 21);
            this.labelX72.TabIndex = 69;
            this.labelX72.Text = ":";
            this.labelX72.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NUHKasr1
            // 
            this.NUHKasr1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHKasr1.Location = new System.Drawing.Point(296, 321);
            this.NUHKasr1.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHKasr1.Name = "NUHKasr1";
            this.NUHKasr1.Size = new System.Drawing.Size(43, 21);
            this.NUHKasr1.TabIndex = 17;
            this.NUHKasr1.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // labelX68
            // 
            this.labelX68.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX68.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX68.Location = new System.Drawing.Point(338, 347);
            this.labelX68.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX68.Name = "labelX68";
            this.labelX68.Size = new System.Drawing.Size(13, 21);
            this.labelX68.TabIndex = 69;
            this.labelX68.Text = ":";
            this.labelX68.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NUMKasr3
            // 
            this.NUMKasr3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUMKasr3.Location = new System.Drawing.Point(350, 374);
            this.NUMKasr3.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUMKasr3.Name = "NUMKasr3";
            this.NUMKasr3.Size = new System.Drawing.Size(42, 21);
            this.NUMKasr3.TabIndex = 24;
            this.NUMKasr3.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // labelX12
            // 
            this.labelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX12.Location = new System.Drawing.Point(124, 529);
            this.labelX12.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new System.Drawing.Size(33, 21);
            this.labelX12.TabIndex = 0;
            this.labelX12.Text = "[جمع] :";
            this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NUMKasr2
            // 
            this.NUMKasr2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUMKasr2.Location = new System.Drawing.Point(350, 347);
            this.NUMKasr2.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUMKasr2.Name = "NUMKasr2";
            this.NUMKasr2.Size = new System.Drawing.Size(42, 21);
            this.NUMKasr2.TabIndex = 20;
            this.NUMKasr2.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // labelX51
            // 
            this.labelX51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX51.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX51.Location = new System.Drawing.Point(338, 321);
            this.labelX51.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX51.Name = "labelX51";
            this.labelX51.Size = new System.Drawing.Size(13, 21);
            this.labelX51.TabIndex = 16;
            this.labelX51.Text = ":";
            this.labelX51.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NUMKasr1
            // 
            this.NUMKasr1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUMKasr1.Location = new System.Drawing.Point(350, 321);
            this.NUMKasr1.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUMKasr1.Name = "NUMKasr1";
            this.NUMKasr1.Size = new System.Drawing.Size(42, 21);
            this.NUMKasr1.TabIndex = 16;
            this.NUMKasr1.ValueChanged += new System.EventHandler(this.KasrKar_Changed);
            // 
            // NUHJome
            // 
            this.NUHJome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHJome.Location = new System.Drawing.Point(296, 529);
            this.NUHJome.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHJome.Name = "NUHJome";
            this.NUHJome.Size = new System.Drawing.Size(43, 21);
            this.NUHJome.TabIndex = 40;
            this.NUHJome.ValueChanged += new System.EventHandler(this.JomeKari_Changed);
            // 
            // NUHTatil
            // 
            this.NUHTatil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHTatil.Location = new System.Drawing.Point(296, 553);
            this.NUHTatil.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHTatil.Name = "NUHTatil";
            this.NUHTatil.Size = new System.Drawing.Size(43, 21);
            this.NUHTatil.TabIndex = 95;
            this.NUHTatil.ValueChanged += new System.EventHandler(this.TatilKari_Changed);
            // 
            // NUHNobat1
            // 
            this.NUHNobat1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHNobat1.Location = new System.Drawing.Point(296, 452);
            this.NUHNobat1.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHNobat1.Name = "NUHNobat1";
            this.NUHNobat1.Size = new System.Drawing.Size(43, 21);
            this.NUHNobat1.TabIndex = 36;
            this.NUHNobat1.ValueChanged += new System.EventHandler(this.NobatKari1_Changed);
            // 
            // NU_Gheybat
            // 
            this.NU_Gheybat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NU_Gheybat.Location = new System.Drawing.Point(296, 401);
            this.NU_Gheybat.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.NU_Gheybat.Name = "NU_Gheybat";
            this.NU_Gheybat.Size = new System.Drawing.Size(96, 21);
            this.NU_Gheybat.TabIndex = 28;
            this.NU_Gheybat.ValueChanged += new System.EventHandler(this.Gheybat_Changed);
            // 
            // NUHEzafe3
            // 
            this.NUHEzafe3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHEzafe3.Location = new System.Drawing.Point(296, 295);
            this.NUHEzafe3.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHEzafe3.Name = "NUHEzafe3";
            this.NUHEzafe3.Size = new System.Drawing.Size(43, 21);
            this.NUHEzafe3.TabIndex = 13;
            this.NUHEzafe3.ValueChanged += new System.EventHandler(this.EzafeKar_Changed);
            // 
            // NUHShab
            // 
            this.NUHShab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHShab.Location = new System.Drawing.Point(296, 427);
            this.NUHShab.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHShab.Name = "NUHShab";
            this.NUHShab.Size = new System.Drawing.Size(43, 21);
            this.NUHShab.TabIndex = 32;
            this.NUHShab.ValueChanged += new System.EventHandler(this.ShabKari_Changed);
            // 
            // NUHEzafe2
            // 
            this.NUHEzafe2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHEzafe2.Location = new System.Drawing.Point(296, 269);
            this.NUHEzafe2.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHEzafe2.Name = "NUHEzafe2";
            this.NUHEzafe2.Size = new System.Drawing.Size(43, 21);
            this.NUHEzafe2.TabIndex = 9;
            this.NUHEzafe2.ValueChanged += new System.EventHandler(this.EzafeKar_Changed);
            // 
            // DotJome
            // 
            this.DotJome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.DotJome.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DotJome.Location = new System.Drawing.Point(338, 529);
            this.DotJome.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DotJome.Name = "DotJome";
            this.DotJome.Size = new System.Drawing.Size(13, 21);
            this.DotJome.TabIndex = 49;
            this.DotJome.Text = ":";
            this.DotJome.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NUHEzafe1
            // 
            this.NUHEzafe1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NUHEzafe1.Location = new System.Drawing.Point(296, 243);
            this.NUHEzafe1.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.NUHEzafe1.Name = "NUHEzafe1";
            this.NUHEzafe1.Size = new System.Drawing.Size(43, 21);
            this.NUHEzafe1.TabIndex = 5;
            this.NUHEzafe1.ValueChanged += new System.EventHandler(this.EzafeKar_Changed);
            // 
            // LblKarkerd
            // 
            this.LblKarkerd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblKarkerd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblKarkerd.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.LblKarkerd.Location = new System.Drawing.Point(398, 216);
            this.LblKarkerd.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        }
    }
}
