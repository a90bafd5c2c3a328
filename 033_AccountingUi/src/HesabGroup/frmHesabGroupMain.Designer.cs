using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.UC;

namespace AccountingUi.HesabGroup;

partial class frmHesabGroupMain
{
    private System.ComponentModel.IContainer components;
    private Label label17;
    private Label label1;
    private TextBox txtName;
    private ComboBox ComHesabType;
    private BindingSource bindHesabType;
    private UcGroupBox ucGroupBox2;
    private UcButtons btnOkk;
    private UcButtons btnCan;
    private Label label2;
    private NumericUpDown nudCode;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.ComHesabType = new ComboBox();
        this.bindHesabType = new BindingSource(this.components);
        this.txtName = new TextBox();
        this.label1 = new Label();
        this.label17 = new Label();
        this.ucGroupBox2 = new UcGroupBox();
        this.btnOkk = new UcButtons();
        this.btnCan = new UcButtons();
        this.label2 = new Label();
        this.nudCode = new NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.bindHesabType)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nudCode)).BeginInit();
        this.SuspendLayout();
        // 
        // ComHesabType
        // 
        this.ComHesabType.Cursor = Cursors.Hand;
        this.ComHesabType.DataSource = this.bindHesabType;
        this.ComHesabType.DisplayMember = "Name";
        this.ComHesabType.DropDownStyle = ComboBoxStyle.DropDownList;
        this.ComHesabType.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.ComHesabType.FormattingEnabled = true;
        this.ComHesabType.Location = new Point(22, 147);
        this.ComHesabType.Margin = new Padding(5, 5, 5, 5);
        this.ComHesabType.Name = "ComHesabType";
        this.ComHesabType.Size = new Size(477, 38);
        this.ComHesabType.TabIndex = 4;
        this.ComHesabType.ValueMember = "Guid";
        // 
        // bindHesabType
        // 
        this.bindHesabType.DataSource = typeof(EntityCache.Business.Accounting.HesabTypeBusiness);
        this.bindHesabType.CurrentChanged += new EventHandler(this.bindHesabType_CurrentChanged);
        // 
        // txtName
        // 
        this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.txtName.Cursor = Cursors.Default;
        this.txtName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.txtName.Location = new Point(22, 218);
        this.txtName.Margin = new Padding(5, 5, 5, 5);
        this.txtName.Name = "txtName";
        this.txtName.Size = new Size(477, 37);
        this.txtName.TabIndex = 0;
        // 
        // label1
        // 
        this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label1.AutoSize = true;
        this.label1.BackColor = Color.FromArgb(249, 250, 255);
        this.label1.Font = new Font("B Yekan", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        this.label1.ForeColor = Color.FromArgb(98, 116, 125);
        this.label1.Location = new Point(513, 218);
        this.label1.Margin = new Padding(5, 0, 5, 0);
        this.label1.Name = "label1";
        this.label1.Size = new Size(69, 30);
        this.label1.TabIndex = 181;
        this.label1.Text = "[نام :]";
        // 
        // label17
        // 
        this.label17.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label17.AutoSize = true;
        this.label17.BackColor = Color.FromArgb(249, 250, 255);
        this.label17.Font = new Font("B Yekan", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        this.label17.ForeColor = Color.FromArgb(98, 116, 125);
        this.label17.Location = new Point(513, 92);
        this.label17.Margin = new Padding(5, 0, 5, 0);
        this.label17.Name = "label17";
        this.label17.Size = new Size(71, 30);
        this.label17.TabIndex = 180;
        this.label17.Text = "[ کد :]";
        // 
        // ucGroupBox2
        // 
        this.ucGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.ucGroupBox2.BackColor = Color.Transparent;
        this.ucGroupBox2.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.ucGroupBox2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.ucGroupBox2.HeadHeight = 40;
        this.ucGroupBox2.IsShowHeader = true;
        this.ucGroupBox2.Location = new Point(0, 0);
        this.ucGroupBox2.Margin = new Padding(7, 8, 7, 8);
        this.ucGroupBox2.Name = "ucGroupBox2";
        this.ucGroupBox2.RightToLeft = RightToLeft.Yes;
        this.ucGroupBox2.Size = new Size(655, 279);
        this.ucGroupBox2.TabIndex = 186;
        this.ucGroupBox2.Title = "[مشخصات گروه حساب]";
        // 
        // btnOkk
        // 
        this.btnOkk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btnOkk.BackColor = Color.Transparent;
        this.btnOkk.CornerType = default(EnButtonCornerType);
        this.btnOkk.Cursor = Cursors.Hand;
        this.btnOkk.DisplayText = "[ تایید(F5)]";
        this.btnOkk.Font = new Font("B Yekan", 9.75F, FontStyle.Bold);
        this.btnOkk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnOkk.IsShowMoreDetails = false;
        this.btnOkk.Location = new Point(284, 286);
        this.btnOkk.Margin = new Padding(7, 8, 7, 8);
        this.btnOkk.Name = "btnOkk";
        this.btnOkk.RightToLeft = RightToLeft.Yes;
        this.btnOkk.Size = new Size(279, 48);
        this.btnOkk.TabIndex = 1;
        this.btnOkk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Bold);
        this.btnOkk.Type = default(EnButtonType);
        this.btnOkk.OnClick += new UcButtons.OnClickEventHandler(this.btnOkk_OnClick);
        // 
        // btnCan
        // 
        this.btnCan.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btnCan.BackColor = Color.Transparent;
        this.btnCan.CornerType = default(EnButtonCornerType);
        this.btnCan.Cursor = Cursors.Hand;
        this.btnCan.DisplayText = "[انصراف(Esc)]";
        this.btnCan.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnCan.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnCan.IsShowMoreDetails = false;
        this.btnCan.Location = new Point(22, 286);
        this.btnCan.Margin = new Padding(7, 8, 7, 8);
        this.btnCan.Name = "btnCan";
        this.btnCan.RightToLeft = RightToLeft.Yes;
        this.btnCan.Size = new Size(247, 48);
        this.btnCan.TabIndex = 2;
        this.btnCan.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Bold);
        this.btnCan.Type = default(EnButtonType);
        this.btnCan.OnClick += new UcButtons.OnClickEventHandler(this.btnCan_OnClick);
        // 
        // label2
        // 
        this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label2.AutoSize = true;
        this.label2.BackColor = Color.FromArgb(249, 250, 255);
        this.label2.Font = new Font("B Yekan", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        this.label2.ForeColor = Color.FromArgb(98, 116, 125);
        this.label2.Location = new Point(513, 152);
        this.label2.Margin = new Padding(5, 0, 5, 0);
        this.label2.Name = "label2";
        this.label2.Size = new Size(123, 30);
        this.label2.TabIndex = 187;
        this.label2.Text = "[نوع گروه  :]";
        // 
        // nudCode
        // 
        this.nudCode.Font = new Font("B Yekan", 9.75F);
        this.nudCode.Location = new Point(282, 81);
        this.nudCode.Margin = new Padding(5, 5, 5, 5);
        this.nudCode.Name = "nudCode";
        this.nudCode.Size = new Size(220, 37);
        this.nudCode.TabIndex = 3;
        // 
        // frmHesabGroupMain
        // 
        this.AutoScaleDimensions = new SizeF(11F, 21F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.FromArgb(249, 250, 255);
        this.ClientSize = new Size(655, 348);
        this.Controls.Add(this.nudCode);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.btnCan);
        this.Controls.Add(this.btnOkk);
        this.Controls.Add(this.ComHesabType);
        this.Controls.Add(this.txtName);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.label17);
        this.Controls.Add(this.ucGroupBox2);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmHesabGroupMain";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.FormClosed += new FormClosedEventHandler(this.frmHesabGroupMain_FormClosed);
        this.KeyDown += new KeyEventHandler(this.frmHesabGroupMain_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.bindHesabType)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nudCode)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
