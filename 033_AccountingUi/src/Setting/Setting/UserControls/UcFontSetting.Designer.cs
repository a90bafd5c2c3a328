using System.Windows.Forms;
namespace AccountingUi.Setting.Setting.UserControls
{
    partial class UcFontSetting : UserControl
    {
        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcButtons btnSelectFont;
        internal Label lblPreview;
        internal Label lblFontItalic;
        internal Label Label8;
        internal Label lblFontBold;
        internal Label Label6;
        internal Label lblFontSize;
        internal Label Label4;
        internal Label lblFontName;
        internal Label Label1;
        internal FontDialog FontDialog1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSelectFont = new FormCustom.UC.UcButtons();
            this.lblPreview = new Label();
            this.lblFontItalic = new Label();
            this.Label8 = new Label();
            this.lblFontBold = new Label();
            this.Label6 = new Label();
            this.lblFontSize = new Label();
            this.Label4 = new Label();
            this.lblFontName = new Label();
            this.Label1 = new Label();
            this.FontDialog1 = new FontDialog();
            this.SuspendLayout();
            // 
            // btnSelectFont
            // 
            this.btnSelectFont.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectFont.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectFont.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelectFont.Cursor = Cursors.Hand;
            this.btnSelectFont.DisplayText = "[انتخاب قلم برنامه]";
            this.btnSelectFont.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectFont.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectFont.IsShowMoreDetails = false;
            this.btnSelectFont.Location = new System.Drawing.Point(4, 73);
            this.btnSelectFont.Margin = new Padding(4, 5, 4, 5);
            this.btnSelectFont.Name = "btnSelectFont";
            this.btnSelectFont.RightToLeft = RightToLeft.Yes;
            this.btnSelectFont.Size = new System.Drawing.Size(149, 38);
            this.btnSelectFont.TabIndex = 239;
            this.btnSelectFont.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnSelectFont.Type = FormCustom.UC.EnButtonType.Default;
            this.btnSelectFont.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectFont_OnClick);
            // 
            // lblPreview
            // 
            this.lblPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblPreview.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblPreview.Location = new System.Drawing.Point(2, 125);
            this.lblPreview.Margin = new Padding(4, 0, 4, 0);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(477, 245);
            this.lblPreview.TabIndex = 238;
            this.lblPreview.Text = "[پیش نمایش قلم انتخاب شده]\r\n[1234567890]\r\n[ا-ب-پ-ت-ث-ج-چ-ح-خ-د-ذ-ر-ز-ژ-س-ش-ص-ض-ط-ظ-ع-غ-ف-ق-ک-گ-ل-م-ن-و-ه-ی]\r\n[AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz]";
            // 
            // lblFontItalic
            // 
            this.lblFontItalic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblFontItalic.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFontItalic.Location = new System.Drawing.Point(161, 85);
            this.lblFontItalic.Margin = new Padding(4, 0, 4, 0);
            this.lblFontItalic.Name = "lblFontItalic";
            this.lblFontItalic.Size = new System.Drawing.Size(168, 26);
            this.lblFontItalic.TabIndex = 237;
            this.lblFontItalic.Text = "[بلی]";
            this.lblFontItalic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label8
            // 
            this.Label8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label8.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label8.Location = new System.Drawing.Point(336, 85);
            this.Label8.Margin = new Padding(4, 0, 4, 0);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(147, 26);
            this.Label8.TabIndex = 236;
            this.Label8.Text = "[قلم کج (Italic) :]";
            this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFontBold
            // 
            this.lblFontBold.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblFontBold.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFontBold.Location = new System.Drawing.Point(161, 59);
            this.lblFontBold.Margin = new Padding(4, 0, 4, 0);
            this.lblFontBold.Name = "lblFontBold";
            this.lblFontBold.Size = new System.Drawing.Size(168, 26);
            this.lblFontBold.TabIndex = 235;
            this.lblFontBold.Text = "[بلی]";
            this.lblFontBold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label6
            // 
            this.Label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label6.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label6.Location = new System.Drawing.Point(336, 59);
            this.Label6.Margin = new Padding(4, 0, 4, 0);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(147, 26);
            this.Label6.TabIndex = 234;
            this.Label6.Text = "[ قلم نوع تو پر(Bold) :]";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFontSize
            // 
            this.lblFontSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblFontSize.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFontSize.Location = new System.Drawing.Point(27, 31);
            this.lblFontSize.Margin = new Padding(4, 0, 4, 0);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(302, 26);
            this.lblFontSize.TabIndex = 233;
            this.lblFontSize.Text = "[FontSize]";
            this.lblFontSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label4
            // 
            this.Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label4.Location = new System.Drawing.Point(336, 31);
            this.Label4.Margin = new Padding(4, 0, 4, 0);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(147, 26);
            this.Label4.TabIndex = 232;
            this.Label4.Text = "[سایز قلم انتخابی :]";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFontName
            // 
            this.lblFontName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblFontName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFontName.Location = new System.Drawing.Point(27, 5);
            this.lblFontName.Margin = new Padding(4, 0, 4, 0);
            this.lblFontName.Name = "lblFontName";
            this.lblFontName.Size = new System.Drawing.Size(302, 26);
            this.lblFontName.TabIndex = 231;
            this.lblFontName.Text = "[FontName]";
            this.lblFontName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label1.Location = new System.Drawing.Point(336, 5);
            this.Label1.Margin = new Padding(4, 0, 4, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(147, 26);
            this.Label1.TabIndex = 230;
            this.Label1.Text = "[نام قلم انتخاب شده :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UcFontSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnSelectFont);
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.lblFontItalic);
            this.Controls.Add(this.Label8);
            this.Controls.Add(this.lblFontBold);
            this.Controls.Add(this.Label6);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.lblFontName);
            this.Controls.Add(this.Label1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcFontSetting";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new System.Drawing.Size(487, 372);
            this.ResumeLayout(false);
        }
    }
}
