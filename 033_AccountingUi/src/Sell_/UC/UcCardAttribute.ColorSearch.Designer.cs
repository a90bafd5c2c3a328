using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC;

partial class UcCardAttribute
{
    private System.ComponentModel.IContainer components;
    private DevComponents.DotNetBar.PanelEx panelEx1;
    private FormCustom.UC.UcSearchBox txtTitle;
    internal Label label2;
    internal Label label1;
    private FormCustom.UC.UcButtons btnFontSearch;
    private FormCustom.UC.UcSearchBox txtFont;
    private FormCustom.UC.UcButtons btnColorSearch;
    internal Label lblColorTemplate;
    internal Label label3;
    internal Label lblTemplate;
    private PictureBox picBox;
    private ContextMenuStrip Context;
    internal Label label4;
    internal ComboBox cmbAlign;
    private BindingSource AlignBindingSource;

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.cmbAlign = new ComboBox();
        this.AlignBindingSource = new BindingSource(this.components);
        this.picBox = new PictureBox();
        this.lblTemplate = new Label();
        this.txtFont = new FormCustom.UC.UcSearchBox();
        this.btnColorSearch = new FormCustom.UC.UcButtons();
        this.btnFontSearch = new FormCustom.UC.UcButtons();
        this.txtTitle = new FormCustom.UC.UcSearchBox();
        this.lblColorTemplate = new Label();
        this.label4 = new Label();
        this.label3 = new Label();
        this.label1 = new Label();
        this.label2 = new Label();
        this.Context = new ContextMenuStrip(this.components);
        this.panelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.AlignBindingSource)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
        this.SuspendLayout();
        // 
        // panelEx1
        // 
        this.panelEx1.CanvasColor = Color.Transparent;
        this.panelEx1.Controls.Add(this.cmbAlign);
        this.panelEx1.Controls.Add(this.picBox);
        this.panelEx1.Controls.Add(this.lblTemplate);
        this.panelEx1.Controls.Add(this.txtFont);
        this.panelEx1.Controls.Add(this.btnColorSearch);
        this.panelEx1.Controls.Add(this.btnFontSearch);
        this.panelEx1.Controls.Add(this.txtTitle);
        this.panelEx1.Controls.Add(this.lblColorTemplate);
        this.panelEx1.Controls.Add(this.label4);
        this.panelEx1.Controls.Add(this.label3);
        this.panelEx1.Controls.Add(this.label1);
        this.panelEx1.Controls.Add(this.label2);
        this.panelEx1.DisabledBackColor = Color.Empty;
        this.panelEx1.Dock = DockStyle.Fill;
        this.panelEx1.Location = new Point(0, 0);
        this.panelEx1.Margin = new Padding(4, 5, 4, 5);
        this.panelEx1.Name = "panelEx1";
        this.panelEx1.Size = new Size(255, 179);
        this.panelEx1.Style.BackColor1.Color = Color.White;
        this.panelEx1.Style.BackColor2.Color = Color.White;
        this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx1.Style.BorderColor.Color = Color.Black;
        this.panelEx1.Style.BorderWidth = 2;
        this.panelEx1.Style.CornerDiameter = 10;
        this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.panelEx1.TabIndex = 13;
        // 
        // cmbAlign
        // 
        this.cmbAlign.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.cmbAlign.Cursor = Cursors.Hand;
        this.cmbAlign.DataSource = this.AlignBindingSource;
        this.cmbAlign.DisplayMember = "AlignStr";
        this.cmbAlign.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbAlign.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.cmbAlign.FormattingEnabled = true;
        this.cmbAlign.Location = new Point(13, 100);
        this.cmbAlign.Margin = new Padding(3, 4, 3, 4);
        this.cmbAlign.Name = "cmbAlign";
        this.cmbAlign.Size = new Size(196, 28);
        this.cmbAlign.TabIndex = 154;
        this.cmbAlign.ValueMember = "Align";
        // 
        // AlignBindingSource
        // 
        this.AlignBindingSource.DataSource = typeof(TextAlign);
        this.AlignBindingSource.CurrentChanged += new System.EventHandler(this.AlignBindingSource_CurrentChanged);
        // 
        // picBox
        // 
        this.picBox.Cursor = Cursors.Hand;
        this.picBox.Image = AccountingUi.Properties.Resources.More;
        this.picBox.Location = new Point(18, 17);
        this.picBox.Name = "picBox";
        this.picBox.Size = new Size(20, 25);
        this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;
        this.picBox.TabIndex = 153;
        this.picBox.TabStop = false;
        this.picBox.Click += new System.EventHandler(this.picBox_Click);
        // 
        // lblTemplate
        // 
        this.lblTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.lblTemplate.BackColor = Color.Transparent;
        this.lblTemplate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.lblTemplate.Location = new Point(55, 135);
        this.lblTemplate.Name = "lblTemplate";
        this.lblTemplate.Size = new Size(94, 34);
        this.lblTemplate.TabIndex = 152;
        this.lblTemplate.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // txtFont
        // 
        this.txtFont.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtFont.BackColor = Color.Transparent;
        this.txtFont.Enabled = false;
        this.txtFont.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.txtFont.IsSaerchBox = false;
        this.txtFont.Location = new Point(56, 54);
        this.txtFont.Margin = new Padding(4, 5, 4, 5);
        this.txtFont.Name = "txtFont";
        this.txtFont.RightToLeft = RightToLeft.Yes;
        this.txtFont.SelectionLength = 0;
        this.txtFont.SelectionStart = 0;
        this.txtFont.Size = new Size(153, 45);
        this.txtFont.TabIndex = 151;
        // 
        // btnColorSearch
        // 
        this.btnColorSearch.BackColor = Color.Transparent;
        this.btnColorSearch.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
        this.btnColorSearch.DisplayText = "...";
        this.btnColorSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnColorSearch.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnColorSearch.IsShowMoreDetails = true;
        this.btnColorSearch.Location = new Point(13, 137);
        this.btnColorSearch.Margin = new Padding(4, 5, 4, 5);
        this.btnColorSearch.Name = "btnColorSearch";
        this.btnColorSearch.RightToLeft = RightToLeft.Yes;
        this.btnColorSearch.Size = new Size(35, 30);
        this.btnColorSearch.TabIndex = 150;
        this.btnColorSearch.TitleFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnColorSearch.Type = FormCustom.UC.EnButtonType.Default;
        this.btnColorSearch.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnColorSearch_OnClick);
        // 
        // btnFontSearch
        // 
        this.btnFontSearch.BackColor = Color.Transparent;
        this.btnFontSearch.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
        this.btnFontSearch.DisplayText = "...";
        this.btnFontSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnFontSearch.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnFontSearch.IsShowMoreDetails = true;
        this.btnFontSearch.Location = new Point(13, 60);
        this.btnFontSearch.Margin = new Padding(4, 5, 4, 5);
        this.btnFontSearch.Name = "btnFontSearch";
        this.btnFontSearch.RightToLeft = RightToLeft.Yes;
        this.btnFontSearch.Size = new Size(35, 30);
        this.btnFontSearch.TabIndex = 150;
        this.btnFontSearch.TitleFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnFontSearch.Type = FormCustom.UC.EnButtonType.Default;
        this.btnFontSearch.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnFontSearch_OnClick);
        // 
        // txtTitle
        // 
        this.txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtTitle.BackColor = Color.Transparent;
        this.txtTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.txtTitle.IsSaerchBox = false;
        this.txtTitle.Location = new Point(13, 9);
        this.txtTitle.Margin = new Padding(4, 5, 4, 5);
        this.txtTitle.Name = "txtTitle";
        this.txtTitle.RightToLeft = RightToLeft.Yes;
        this.txtTitle.SelectionLength = 0;
        this.txtTitle.SelectionStart = 0;
        this.txtTitle.Size = new Size(196, 43);
        this.txtTitle.TabIndex = 147;
        this.txtTitle.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.txtTitle_OnTextChanged);
        // 
        // lblColorTemplate
        // 
        this.lblColorTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.lblColorTemplate.BackColor = Color.Transparent;
        this.lblColorTemplate.BorderStyle = BorderStyle.FixedSingle;
        this.lblColorTemplate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.lblColorTemplate.Location = new Point(155, 141);
        this.lblColorTemplate.Name = "lblColorTemplate";
        this.lblColorTemplate.Size = new Size(23, 20);
        this.lblColorTemplate.TabIndex = 146;
        this.lblColorTemplate.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label4
        // 
        this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label4.AutoSize = true;
        this.label4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label4.Location = new Point(216, 103);
        this.label4.Name = "label4";
        this.label4.Size = new Size(33, 20);
        this.label4.TabIndex = 146;
        this.label4.Text = "تراز:";
        this.label4.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label3
        // 
        this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label3.AutoSize = true;
        this.label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label3.Location = new Point(184, 141);
        this.label3.Name = "label3";
        this.label3.Size = new Size(65, 20);
        this.label3.TabIndex = 146;
        this.label3.Text = "رنگ عنوان:";
        this.label3.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label1
        // 
        this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label1.AutoSize = true;
        this.label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label1.Location = new Point(209, 61);
        this.label1.Name = "label1";
        this.label1.Size = new Size(40, 20);
        this.label1.TabIndex = 146;
        this.label1.Text = "فونت:";
        this.label1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label2
        // 
        this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label2.AutoSize = true;
        this.label2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label2.Location = new Point(208, 15);
        this.label2.Name = "label2";
        this.label2.Size = new Size(41, 20);
        this.label2.TabIndex = 146;
        this.label2.Text = "عنوان:";
        this.label2.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // Context
        // 
        this.Context.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.Context.Name = "Context";
        this.Context.Size = new Size(61, 4);
        // 
        // UcCardAttribute
        // 
        this.AutoScaleDimensions = new SizeF(8F, 20F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.Transparent;
        this.Controls.Add(this.panelEx1);
        this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.Margin = new Padding(4, 5, 4, 5);
        this.Name = "UcCardAttribute";
        this.RightToLeft = RightToLeft.Yes;
        this.Size = new Size(255, 179);
        this.panelEx1.ResumeLayout(false);
        this.panelEx1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.AlignBindingSource)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
        this.ResumeLayout(false);
    }
}
