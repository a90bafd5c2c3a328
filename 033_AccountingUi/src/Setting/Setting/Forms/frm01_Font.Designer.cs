namespace AccountingUi.Setting.Setting.Forms;

partial class frm01_Font
{
    private System.ComponentModel.IContainer components = null;
    private FormCustom.UC.UcButtons btnSelectFont;
    internal System.Windows.Forms.Label lblPreview;
    internal System.Windows.Forms.Label lblFontItalic;
    internal System.Windows.Forms.Label Label8;
    internal System.Windows.Forms.Label lblFontBold;
    internal System.Windows.Forms.Label Label6;
    internal System.Windows.Forms.Label lblFontSize;
    internal System.Windows.Forms.Label Label4;
    internal System.Windows.Forms.Label lblFontName;
    internal System.Windows.Forms.Label Label1;
    internal System.Windows.Forms.FontDialog FontDialog1;

    private void InitializeComponent()
    {
        this.btnSelectFont = new FormCustom.UC.UcButtons();
        this.lblPreview = new System.Windows.Forms.Label();
        this.lblFontItalic = new System.Windows.Forms.Label();
        this.Label8 = new System.Windows.Forms.Label();
        this.lblFontBold = new System.Windows.Forms.Label();
        this.Label6 = new System.Windows.Forms.Label();
        this.lblFontSize = new System.Windows.Forms.Label();
        this.Label4 = new System.Windows.Forms.Label();
        this.lblFontName = new System.Windows.Forms.Label();
        this.Label1 = new System.Windows.Forms.Label();
        this.FontDialog1 = new System.Windows.Forms.FontDialog();
        this.SuspendLayout();
        // 
        // btnSelectFont
        // 
        this.btnSelectFont.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.btnSelectFont.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.btnSelectFont.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
        this.btnSelectFont.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnSelectFont.DisplayText = "[انتخاب قلم برنامه]";
        this.btnSelectFont.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btnSelectFont.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnSelectFont.IsShowMoreDetails = false;
        this.btnSelectFont.Location = new System.Drawing.Point(28, 72);
        this.btnSelectFont.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.btnSelectFont.Name = "btnSelectFont";
        this.btnSelectFont.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btnSelectFont.Size = new System.Drawing.Size(149, 38);
        this.btnSelectFont.TabIndex = 249;
        this.btnSelectFont.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
        this.btnSelectFont.Type = FormCustom.UC.EnButtonType.Primary;
        this.btnSelectFont.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectFont_OnClick);
        // 
        // lblPreview
        // 
        this.lblPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.lblPreview.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.lblPreview.Location = new System.Drawing.Point(3, 124);
        this.lblPreview.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblPreview.Name = "lblPreview";
        this.lblPreview.Size = new System.Drawing.Size(500, 245);
        this.lblPreview.TabIndex = 248;
        this.lblPreview.Text = "[پیش نمایش قلم انتخاب شده]\r\n[1234567890]\r\n[ا-ب-پ-ت-ث-ج-چ-ح-خ-د-ذ-ر-ز-ژ-س-ش-ص-ض-ط-ظ-ع-غ-ف-ق-ک-گ-ل-م-ن-و-ه-ی]\r\n[AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz]";
        // 
        // lblFontItalic
        // 
        this.lblFontItalic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblFontItalic.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.lblFontItalic.Location = new System.Drawing.Point(185, 84);
        this.lblFontItalic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblFontItalic.Name = "lblFontItalic";
        this.lblFontItalic.Size = new System.Drawing.Size(168, 26);
        this.lblFontItalic.TabIndex = 247;
        this.lblFontItalic.Text = "[بلی]";
        this.lblFontItalic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label8
        // 
        this.Label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label8.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label8.Location = new System.Drawing.Point(360, 84);
        this.Label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label8.Name = "Label8";
        this.Label8.Size = new System.Drawing.Size(147, 26);
        this.Label8.TabIndex = 246;
        this.Label8.Text = "[قلم کج (Italic) :]";
        this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblFontBold
        // 
        this.lblFontBold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblFontBold.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.lblFontBold.Location = new System.Drawing.Point(185, 58);
        this.lblFontBold.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblFontBold.Name = "lblFontBold";
        this.lblFontBold.Size = new System.Drawing.Size(168, 26);
        this.lblFontBold.TabIndex = 245;
        this.lblFontBold.Text = "[بلی]";
        this.lblFontBold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label6
        // 
        this.Label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label6.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label6.Location = new System.Drawing.Point(360, 58);
        this.Label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label6.Name = "Label6";
        this.Label6.Size = new System.Drawing.Size(147, 26);
        this.Label6.TabIndex = 244;
        this.Label6.Text = "[ قلم نوع تو پر(Bold) :]";
        this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblFontSize
        // 
        this.lblFontSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblFontSize.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.lblFontSize.Location = new System.Drawing.Point(-273, 30);
        this.lblFontSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblFontSize.Name = "lblFontSize";
        this.lblFontSize.Size = new System.Drawing.Size(626, 26);
        this.lblFontSize.TabIndex = 243;
        this.lblFontSize.Text = "[FontSize]";
        this.lblFontSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label4
        // 
        this.Label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label4.Location = new System.Drawing.Point(360, 30);
        this.Label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label4.Name = "Label4";
        this.Label4.Size = new System.Drawing.Size(147, 26);
        this.Label4.TabIndex = 242;
        this.Label4.Text = "[سایز قلم انتخابی :]";
        this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblFontName
        // 
        this.lblFontName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblFontName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.lblFontName.Location = new System.Drawing.Point(-273, 4);
        this.lblFontName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblFontName.Name = "lblFontName";
        this.lblFontName.Size = new System.Drawing.Size(626, 26);
        this.lblFontName.TabIndex = 241;
        this.lblFontName.Text = "[FontName]";
        this.lblFontName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label1
        // 
        this.Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label1.Location = new System.Drawing.Point(360, 4);
        this.Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label1.Name = "Label1";
        this.Label1.Size = new System.Drawing.Size(147, 26);
        this.Label1.TabIndex = 240;
        this.Label1.Text = "[نام قلم انتخاب شده :]";
        this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // frm01_Font
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.ClientSize = new System.Drawing.Size(514, 241);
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
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "frm01_Font";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_Font_FormClosed);
        this.ResumeLayout(false);
    }
}
