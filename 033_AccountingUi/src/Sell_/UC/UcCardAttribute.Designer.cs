using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.UC;

namespace AccountingUi.Sell_.UC
{
    partial class UcCardAttribute
    {
        private IContainer components;
        private UcGroupBox panelEx1;
        private TextBox txtTitle;
        internal Label label2;
        internal Label label1;
        private UcButtons btnFontSearch;
        private TextBox txtFont;
        private ContextMenuStrip Context;
        internal Label label4;
        internal ComboBox cmbAlign;
        private BindingSource AlignBindingSource;
        private UcButtons btnSearchTitles;
        internal Label lblColorTemplate;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            panelEx1 = new UcGroupBox();
            cmbAlign = new ComboBox();
            AlignBindingSource = new BindingSource(components);
            txtFont = new TextBox();
            btnFontSearch = new UcButtons();
            txtTitle = new TextBox();
            label4 = new Label();
            label1 = new Label();
            label2 = new Label();
            Context = new ContextMenuStrip(components);
            btnSearchTitles = new UcButtons();
            lblColorTemplate = new Label();
            ((ISupportInitialize)AlignBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.BackColor = Color.Transparent;
            panelEx1.DisplayFont = new Font("PeydaWeb Black", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            panelEx1.HeadHeight = 40;
            panelEx1.IsShowHeader = false;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new Padding(4, 5, 4, 5);
            panelEx1.Name = "panelEx1";
            panelEx1.RightToLeft = RightToLeft.Yes;
            panelEx1.Size = new Size(453, 79);
            panelEx1.TabIndex = 13;
            panelEx1.Title = "        عنوان";
            // 
            // cmbAlign
            // 
            cmbAlign.Cursor = Cursors.Hand;
            cmbAlign.DataSource = AlignBindingSource;
            cmbAlign.DisplayMember = "AlignStr";
            cmbAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAlign.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            cmbAlign.FormattingEnabled = true;
            cmbAlign.Location = new Point(11, 41);
            cmbAlign.Margin = new Padding(3, 4, 3, 4);
            cmbAlign.Name = "cmbAlign";
            cmbAlign.Size = new Size(123, 28);
            cmbAlign.TabIndex = 154;
            cmbAlign.ValueMember = "Align";
            // 
            // AlignBindingSource
            // 
            AlignBindingSource.DataSource = typeof(TextAlign);
            AlignBindingSource.CurrentChanged += AlignBindingSource_CurrentChanged;
            // 
            // txtFont
            // 
            txtFont.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFont.Enabled = false;
            txtFont.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtFont.Location = new Point(270, 41);
            txtFont.Margin = new Padding(4, 5, 4, 5);
            txtFont.Name = "txtFont";
            txtFont.RightToLeft = RightToLeft.Yes;
            txtFont.Size = new Size(123, 27);
            txtFont.TabIndex = 151;
            // 
            // btnFontSearch
            // 
            btnFontSearch.BackColor = Color.Transparent;
            btnFontSearch.CornerType = EnButtonCornerType.Round;
            btnFontSearch.DisplayText = "...";
            btnFontSearch.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnFontSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnFontSearch.IsShowMoreDetails = true;
            btnFontSearch.Location = new Point(227, 41);
            btnFontSearch.Margin = new Padding(4, 5, 4, 5);
            btnFontSearch.Name = "btnFontSearch";
            btnFontSearch.RightToLeft = RightToLeft.Yes;
            btnFontSearch.Size = new Size(35, 27);
            btnFontSearch.TabIndex = 150;
            btnFontSearch.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnFontSearch.Type = EnButtonType.Default;
            btnFontSearch.OnClick += new UcButtons.OnClickEventHandler(btnFontSearch_OnClick);
            // 
            // txtTitle
            // 
            txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtTitle.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtTitle.Location = new Point(54, 9);
            txtTitle.Margin = new Padding(4, 5, 4, 5);
            txtTitle.Name = "txtTitle";
            txtTitle.RightToLeft = RightToLeft.Yes;
            txtTitle.Size = new Size(339, 27);
            txtTitle.TabIndex = 147;
            txtTitle.TextChanged += txtTitle_OnTextChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = Color.FromArgb(249, 250, 255);
            label4.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            label4.ForeColor = Color.FromArgb(98, 116, 125);
            label4.Location = new Point(140, 44);
            label4.Name = "label4";
            label4.Size = new Size(43, 20);
            label4.TabIndex = 146;
            label4.Text = "[تراز:]";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = Color.FromArgb(249, 250, 255);
            label1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            label1.ForeColor = Color.FromArgb(98, 116, 125);
            label1.Location = new Point(400, 44);
            label1.Name = "label1";
            label1.Size = new Size(50, 20);
            label1.TabIndex = 146;
            label1.Text = "[فونت:]";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = Color.FromArgb(249, 250, 255);
            label2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            label2.ForeColor = Color.FromArgb(98, 116, 125);
            label2.Location = new Point(399, 12);
            label2.Name = "label2";
            label2.Size = new Size(51, 20);
            label2.TabIndex = 146;
            label2.Text = "[عنوان:]";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Context
            // 
            Context.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            Context.Name = "Context";
            Context.Size = new Size(61, 4);
            // 
            // btnSearchTitles
            // 
            btnSearchTitles.BackColor = Color.Transparent;
            btnSearchTitles.CornerType = EnButtonCornerType.Round;
            btnSearchTitles.DisplayText = "...";
            btnSearchTitles.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchTitles.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSearchTitles.IsShowMoreDetails = true;
            btnSearchTitles.Location = new Point(11, 9);
            btnSearchTitles.Margin = new Padding(4, 5, 4, 5);
            btnSearchTitles.Name = "btnSearchTitles";
            btnSearchTitles.RightToLeft = RightToLeft.Yes;
            btnSearchTitles.Size = new Size(35, 27);
            btnSearchTitles.TabIndex = 150;
            btnSearchTitles.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSearchTitles.Type = EnButtonType.Default;
            btnSearchTitles.OnClick += new UcButtons.OnClickEventHandler(picBox_Click);
            // 
            // lblColorTemplate
            // 
            lblColorTemplate.BackColor = Color.Black;
            lblColorTemplate.BorderStyle = BorderStyle.FixedSingle;
            lblColorTemplate.Cursor = Cursors.Hand;
            lblColorTemplate.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            lblColorTemplate.Location = new Point(189, 41);
            lblColorTemplate.Name = "lblColorTemplate";
            lblColorTemplate.Size = new Size(35, 27);
            lblColorTemplate.TabIndex = 155;
            lblColorTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblColorTemplate.Click += lblColorTemplate_Click;
            // 
            // UcCardAttribute
            // 
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(lblColorTemplate);
            Controls.Add(cmbAlign);
            Controls.Add(txtFont);
            Controls.Add(btnSearchTitles);
            Controls.Add(btnFontSearch);
            Controls.Add(txtTitle);
            Controls.Add(label4);
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(panelEx1);
            Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcCardAttribute";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(453, 79);
            ((ISupportInitialize)AlignBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
