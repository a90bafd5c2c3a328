using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Taradod
{
    partial class FrmReportMorakhasi
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            panelEx2 = new DevComponents.DotNetBar.PanelEx();
            LblAttention = new DevComponents.DotNetBar.LabelX();
            BtnDetailSaati = new DevComponents.DotNetBar.ButtonX();
            BtnDetailMorakhasi = new DevComponents.DotNetBar.ButtonX();
            labelX6 = new DevComponents.DotNetBar.LabelX();
            LblVacationLeft = new DevComponents.DotNetBar.LabelX();
            labelX2 = new DevComponents.DotNetBar.LabelX();
            LblVacationUsed = new DevComponents.DotNetBar.LabelX();
            LblValVacationLeft = new DevComponents.DotNetBar.LabelX();
            LblVacationSaatiDay = new DevComponents.DotNetBar.LabelX();
            LblVacationSaatiTime = new DevComponents.DotNetBar.LabelX();
            labelX1 = new DevComponents.DotNetBar.LabelX();
            labelX18 = new DevComponents.DotNetBar.LabelX();
            labelX8 = new DevComponents.DotNetBar.LabelX();
            labelX11 = new DevComponents.DotNetBar.LabelX();
            labelX10 = new DevComponents.DotNetBar.LabelX();
            LblGharardadNo = new DevComponents.DotNetBar.LabelX();
            LblCanUsed = new DevComponents.DotNetBar.LabelX();
            LblVacationSaved = new DevComponents.DotNetBar.LabelX();
            LblMorakhasiOnGharardad = new DevComponents.DotNetBar.LabelX();
            labelX9 = new DevComponents.DotNetBar.LabelX();
            LblCodeTafsil = new DevComponents.DotNetBar.LabelX();
            LblFullName = new DevComponents.DotNetBar.LabelX();
            labelX4 = new DevComponents.DotNetBar.LabelX();
            BtnAccept = new DevComponents.DotNetBar.ButtonX();
            labelx3 = new DevComponents.DotNetBar.LabelX();
            TxtVacationToNow = new DevComponents.DotNetBar.LabelX();
            panelEx1.SuspendLayout();
            panelEx2.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            panelEx1.Controls.Add(labelx3);
            panelEx1.Controls.Add(TxtVacationToNow);
            panelEx1.Controls.Add(panelEx2);
            panelEx1.Controls.Add(labelX18);
            panelEx1.Controls.Add(labelX8);
            panelEx1.Controls.Add(labelX11);
            panelEx1.Controls.Add(labelX10);
            panelEx1.Controls.Add(LblGharardadNo);
            panelEx1.Controls.Add(LblCanUsed);
            panelEx1.Controls.Add(LblVacationSaved);
            panelEx1.Controls.Add(LblMorakhasiOnGharardad);
            panelEx1.Controls.Add(labelX9);
            panelEx1.Controls.Add(LblCodeTafsil);
            panelEx1.Controls.Add(LblFullName);
            panelEx1.Controls.Add(labelX4);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.RightToLeft = RightToLeft.Yes;
            panelEx1.Size = new Size(428, 347);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.Color = Color.LightSkyBlue;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // panelEx2
            // 
            panelEx2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelEx2.CanvasColor = SystemColors.Control;
            panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            panelEx2.Controls.Add(LblAttention);
            panelEx2.Controls.Add(BtnDetailSaati);
            panelEx2.Controls.Add(BtnDetailMorakhasi);
            panelEx2.Controls.Add(labelX6);
            panelEx2.Controls.Add(LblVacationLeft);
            panelEx2.Controls.Add(labelX2);
            panelEx2.Controls.Add(LblVacationUsed);
            panelEx2.Controls.Add(LblValVacationLeft);
            panelEx2.Controls.Add(LblVacationSaatiDay);
            panelEx2.Controls.Add(LblVacationSaatiTime);
            panelEx2.Controls.Add(labelX1);
            panelEx2.DisabledBackColor = Color.Empty;
            panelEx2.Location = new Point(10, 148);
            panelEx2.Name = "panelEx2";
            panelEx2.Size = new Size(410, 148);
            panelEx2.Style.Alignment = StringAlignment.Center;
            panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx2.Style.GradientAngle = 90;
            panelEx2.TabIndex = 14;
            // 
            // LblAttention
            // 
            LblAttention.BackColor = Color.Transparent;
            LblAttention.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblAttention.Dock = DockStyle.Bottom;
            LblAttention.ForeColor = Color.Crimson;
            LblAttention.Location = new Point(0, 82);
            LblAttention.Name = "LblAttention";
            LblAttention.PaddingBottom = 3;
            LblAttention.PaddingLeft = 3;
            LblAttention.PaddingRight = 3;
            LblAttention.PaddingTop = 3;
            LblAttention.RightToLeft = RightToLeft.Yes;
            LblAttention.Size = new Size(410, 66);
            LblAttention.TabIndex = 6;
            LblAttention.Text = "توجه: نامبرده طی کل مدت قرارداد  (از 1403/01/01  الی  1403/12/29)  مدت 30 روز سهمیه استفاده از مرخصی دارند لذا به تناسب کارکردشان تا این لحظه فقط 10 روز حق استفاده از مرخصی خواهند داشت.";
            LblAttention.WordWrap = true;
            // 
            // BtnDetailSaati
            // 
            BtnDetailSaati.AccessibleRole = AccessibleRole.PushButton;
            BtnDetailSaati.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnDetailSaati.Image = Properties.Resources.search2;
            BtnDetailSaati.Location = new Point(10, 36);
            BtnDetailSaati.Name = "BtnDetailSaati";
            BtnDetailSaati.Size = new Size(22, 22);
            BtnDetailSaati.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            BtnDetailSaati.TabIndex = 2;
            BtnDetailSaati.TabStop = false;
            BtnDetailSaati.Click += BtnDetailSaati_Click;
            // 
            // BtnDetailMorakhasi
            // 
            BtnDetailMorakhasi.AccessibleRole = AccessibleRole.PushButton;
            BtnDetailMorakhasi.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnDetailMorakhasi.Image = Properties.Resources.search2;
            BtnDetailMorakhasi.Location = new Point(10, 10);
            BtnDetailMorakhasi.Name = "BtnDetailMorakhasi";
            BtnDetailMorakhasi.Size = new Size(22, 22);
            BtnDetailMorakhasi.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            BtnDetailMorakhasi.TabIndex = 2;
            BtnDetailMorakhasi.TabStop = false;
            BtnDetailMorakhasi.Click += BtnDetailMorakhasi_Click;
            // 
            // labelX6
            // 
            labelX6.BackColor = Color.Transparent;
            labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX6.Location = new Point(87, 33);
            labelX6.Name = "labelX6";
            labelX6.RightToLeft = RightToLeft.Yes;
            labelX6.Size = new Size(34, 27);
            labelX6.TabIndex = 5;
            labelX6.Text = "معادل:";
            labelX6.TextAlignment = StringAlignment.Far;
            // 
            // LblVacationLeft
            // 
            LblVacationLeft.BackColor = Color.Transparent;
            LblVacationLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblVacationLeft.ForeColor = Color.Red;
            LblVacationLeft.Location = new Point(177, 62);
            LblVacationLeft.Name = "LblVacationLeft";
            LblVacationLeft.RightToLeft = RightToLeft.Yes;
            LblVacationLeft.Size = new Size(180, 21);
            LblVacationLeft.TabIndex = 3;
            LblVacationLeft.Text = "[مانده مرخصی استحقاقی]:";
            LblVacationLeft.TextAlignment = StringAlignment.Far;
            // 
            // labelX2
            // 
            labelX2.BackColor = Color.Transparent;
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Location = new Point(177, 33);
            labelX2.Name = "labelX2";
            labelX2.RightToLeft = RightToLeft.Yes;
            labelX2.Size = new Size(189, 27);
            labelX2.TabIndex = 3;
            labelX2.Text = "[جمع مرخصی ساعتی استفاده شده]:";
            labelX2.TextAlignment = StringAlignment.Far;
            // 
            // LblVacationUsed
            // 
            LblVacationUsed.BackColor = Color.White;
            LblVacationUsed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblVacationUsed.Location = new Point(43, 10);
            LblVacationUsed.Name = "LblVacationUsed";
            LblVacationUsed.Size = new Size(128, 21);
            LblVacationUsed.TabIndex = 0;
            LblVacationUsed.TextAlignment = StringAlignment.Center;
            // 
            // LblValVacationLeft
            // 
            LblValVacationLeft.BackColor = Color.White;
            LblValVacationLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblValVacationLeft.Location = new Point(43, 62);
            LblValVacationLeft.Name = "LblValVacationLeft";
            LblValVacationLeft.Size = new Size(129, 21);
            LblValVacationLeft.TabIndex = 0;
            LblValVacationLeft.TextAlignment = StringAlignment.Center;
            // 
            // LblVacationSaatiDay
            // 
            LblVacationSaatiDay.BackColor = Color.White;
            LblVacationSaatiDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblVacationSaatiDay.Location = new Point(43, 36);
            LblVacationSaatiDay.Name = "LblVacationSaatiDay";
            LblVacationSaatiDay.Size = new Size(39, 21);
            LblVacationSaatiDay.TabIndex = 0;
            LblVacationSaatiDay.TextAlignment = StringAlignment.Center;
            // 
            // LblVacationSaatiTime
            // 
            LblVacationSaatiTime.BackColor = Color.White;
            LblVacationSaatiTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblVacationSaatiTime.Location = new Point(131, 36);
            LblVacationSaatiTime.Name = "LblVacationSaatiTime";
            LblVacationSaatiTime.Size = new Size(41, 21);
            LblVacationSaatiTime.TabIndex = 0;
            LblVacationSaatiTime.TextAlignment = StringAlignment.Center;
            // 
            // labelX1
            // 
            labelX1.BackColor = Color.Transparent;
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Location = new Point(177, 7);
            labelX1.Name = "labelX1";
            labelX1.RightToLeft = RightToLeft.Yes;
            labelX1.Size = new Size(190, 27);
            labelX1.TabIndex = 0;
            labelX1.Text = "جمع مرخصی استحقاقی استفاده شده:";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // labelX18
            // 
            labelX18.BackColor = Color.Transparent;
            labelX18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX18.Location = new Point(77, 66);
            labelX18.Name = "labelX18";
            labelX18.RightToLeft = RightToLeft.Yes;
            labelX18.Size = new Size(190, 21);
            labelX18.TabIndex = 9;
            labelX18.Text = "تعداد روز ذخیره مرخصی از قرارداد قبل :";
            labelX18.TextAlignment = StringAlignment.Far;
            // 
            // labelX8
            // 
            labelX8.BackColor = Color.Transparent;
            labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX8.Location = new Point(77, 93);
            labelX8.Name = "labelX8";
            labelX8.RightToLeft = RightToLeft.Yes;
            labelX8.Size = new Size(277, 21);
            labelX8.TabIndex = 11;
            labelX8.Text = "جمع مرخصی استحقاقی قابل استفاده در کل دوره قرارداد :";
            labelX8.TextAlignment = StringAlignment.Far;
            // 
            // labelX11
            // 
            labelX11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX11.BackColor = Color.Transparent;
            labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX11.Location = new Point(302, 39);
            labelX11.Name = "labelX11";
            labelX11.RightToLeft = RightToLeft.Yes;
            labelX11.Size = new Size(89, 21);
            labelX11.TabIndex = 4;
            labelX11.Text = "شماره قرارداد :";
            labelX11.TextAlignment = StringAlignment.Far;
            // 
            // labelX10
            // 
            labelX10.BackColor = Color.Transparent;
            labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX10.Location = new Point(77, 39);
            labelX10.Name = "labelX10";
            labelX10.RightToLeft = RightToLeft.Yes;
            labelX10.Size = new Size(146, 21);
            labelX10.TabIndex = 6;
            labelX10.Text = "[مقدار مرخصی در بازه قرارداد :]";
            labelX10.TextAlignment = StringAlignment.Far;
            // 
            // LblGharardadNo
            // 
            LblGharardadNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblGharardadNo.BackColor = Color.White;
            LblGharardadNo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblGharardadNo.Location = new Point(235, 39);
            LblGharardadNo.Name = "LblGharardadNo";
            LblGharardadNo.Size = new Size(62, 21);
            LblGharardadNo.TabIndex = 0;
            LblGharardadNo.TextAlignment = StringAlignment.Center;
            // 
            // LblCanUsed
            // 
            LblCanUsed.BackColor = Color.White;
            LblCanUsed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblCanUsed.Location = new Point(10, 93);
            LblCanUsed.Name = "LblCanUsed";
            LblCanUsed.Size = new Size(62, 21);
            LblCanUsed.TabIndex = 0;
            LblCanUsed.TextAlignment = StringAlignment.Center;
            // 
            // LblVacationSaved
            // 
            LblVacationSaved.BackColor = Color.White;
            LblVacationSaved.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblVacationSaved.Location = new Point(10, 66);
            LblVacationSaved.Name = "LblVacationSaved";
            LblVacationSaved.Size = new Size(62, 21);
            LblVacationSaved.TabIndex = 0;
            LblVacationSaved.TextAlignment = StringAlignment.Center;
            // 
            // LblMorakhasiOnGharardad
            // 
            LblMorakhasiOnGharardad.BackColor = Color.White;
            LblMorakhasiOnGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMorakhasiOnGharardad.Location = new Point(10, 39);
            LblMorakhasiOnGharardad.Name = "LblMorakhasiOnGharardad";
            LblMorakhasiOnGharardad.Size = new Size(62, 21);
            LblMorakhasiOnGharardad.TabIndex = 0;
            LblMorakhasiOnGharardad.TextAlignment = StringAlignment.Center;
            // 
            // labelX9
            // 
            labelX9.BackColor = Color.Transparent;
            labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX9.Location = new Point(77, 12);
            labelX9.Name = "labelX9";
            labelX9.RightToLeft = RightToLeft.Yes;
            labelX9.Size = new Size(58, 21);
            labelX9.TabIndex = 2;
            labelX9.Text = "[کد تفصیل]:";
            labelX9.TextAlignment = StringAlignment.Far;
            // 
            // LblCodeTafsil
            // 
            LblCodeTafsil.BackColor = Color.White;
            LblCodeTafsil.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblCodeTafsil.Location = new Point(10, 12);
            LblCodeTafsil.Name = "LblCodeTafsil";
            LblCodeTafsil.Size = new Size(62, 21);
            LblCodeTafsil.TabIndex = 0;
            LblCodeTafsil.TextAlignment = StringAlignment.Center;
            // 
            // LblFullName
            // 
            LblFullName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblFullName.BackColor = Color.White;
            LblFullName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblFullName.Location = new Point(136, 10);
            LblFullName.Name = "LblFullName";
            LblFullName.Size = new Size(161, 21);
            LblFullName.TabIndex = 0;
            // 
            // labelX4
            // 
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX4.BackColor = Color.Transparent;
            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX4.Location = new Point(302, 12);
            labelX4.Name = "labelX4";
            labelX4.RightToLeft = RightToLeft.Yes;
            labelX4.Size = new Size(91, 21);
            labelX4.TabIndex = 0;
            labelX4.Text = "نام شخص:";
            labelX4.TextAlignment = StringAlignment.Far;
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            BtnAccept.DialogResult = DialogResult.Cancel;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnAccept.Image = Properties.Resources.accept1;
            BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            BtnAccept.Location = new Point(137, 305);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(146, 34);
            BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            BtnAccept.TabIndex = 15;
            BtnAccept.Text = "[تائید]";
            BtnAccept.Click += BtnAccept_Click;
            // 
            // labelx3
            // 
            labelx3.BackColor = Color.Transparent;
            labelx3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelx3.ForeColor = Color.MediumBlue;
            labelx3.Location = new Point(77, 120);
            labelx3.Name = "labelx3";
            labelx3.RightToLeft = RightToLeft.Yes;
            labelx3.Size = new Size(216, 21);
            labelx3.TabIndex = 19;
            labelx3.Text = "حق مرخصی مجاز به استفاده تا این لحظه:";
            labelx3.TextAlignment = StringAlignment.Far;
            // 
            // TxtVacationToNow
            // 
            TxtVacationToNow.BackColor = Color.White;
            TxtVacationToNow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtVacationToNow.Location = new Point(10, 120);
            TxtVacationToNow.Name = "TxtVacationToNow";
            TxtVacationToNow.Size = new Size(62, 21);
            TxtVacationToNow.TabIndex = 18;
            TxtVacationToNow.TextAlignment = StringAlignment.Center;
            // 
            // FrmReportMorakhasi
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = BtnAccept;
            ClientSize = new Size(428, 347);
            Controls.Add(panelEx1);
            Font = new Font("Tahoma", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmReportMorakhasi";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[شرح مرخصی ساعتی]";
            panelEx1.ResumeLayout(false);
            panelEx2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX labelX11;
        private DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.LabelX labelX18;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.DotNetBar.LabelX labelX1;
        internal DevComponents.DotNetBar.ButtonX BtnDetailMorakhasi;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX LblVacationLeft;
        internal DevComponents.DotNetBar.ButtonX BtnDetailSaati;
        private DevComponents.DotNetBar.LabelX LblVacationUsed;
        private DevComponents.DotNetBar.LabelX LblValVacationLeft;
        private DevComponents.DotNetBar.LabelX LblVacationSaatiDay;
        private DevComponents.DotNetBar.LabelX LblVacationSaatiTime;
        private DevComponents.DotNetBar.LabelX LblGharardadNo;
        private DevComponents.DotNetBar.LabelX LblCanUsed;
        private DevComponents.DotNetBar.LabelX LblVacationSaved;
        private DevComponents.DotNetBar.LabelX LblMorakhasiOnGharardad;
        private DevComponents.DotNetBar.LabelX LblCodeTafsil;
        private DevComponents.DotNetBar.LabelX LblFullName;
        private DevComponents.DotNetBar.LabelX LblAttention;
        private DevComponents.DotNetBar.LabelX labelx3;
        private DevComponents.DotNetBar.LabelX TxtVacationToNow;
    }
}
