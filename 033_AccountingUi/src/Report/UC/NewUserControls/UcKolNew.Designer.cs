using System;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls;

partial class UcKolNew
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        UcPane1 = new UcFilterPanelNew();
        RBSpecialCode = new RadioButton();
        RBAllCodes = new RadioButton();
        RBFromCode = new RadioButton();
        PanelBetweenCode = new Panel();
        TXTCode2 = new TextBoxCodeKol();
        TXTCode1 = new TextBoxCodeKol();
        Label1 = new Label();
        Label2 = new Label();
        ucSelectHesab1 = new UcSelectHesab();
        PanelBetweenCode.SuspendLayout();
        SuspendLayout();
        // 
        // UcPane1
        // 
        UcPane1.Dock = DockStyle.Fill;
        UcPane1.Expand = true;
        UcPane1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
        UcPane1.Location = new Point(0, 0);
        UcPane1.Margin = new Padding(4, 5, 4, 5);
        UcPane1.Name = "UcPane1";
        UcPane1.RightToLeft = RightToLeft.Yes;
        UcPane1.Size = new Size(539, 155);
        UcPane1.TabIndex = 0;
        UcPane1.Title = "تاریخ";
        // 
        // RBSpecialCode
        // 
        RBSpecialCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        RBSpecialCode.AutoSize = true;
        RBSpecialCode.BackColor = Color.FromArgb(249, 250, 255);
        RBSpecialCode.Cursor = Cursors.Hand;
        RBSpecialCode.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        RBSpecialCode.ForeColor = Color.FromArgb(64, 64, 64);
        RBSpecialCode.Location = new Point(394, 87);
        RBSpecialCode.Name = "RBSpecialCode";
        RBSpecialCode.Size = new Size(132, 22);
        RBSpecialCode.TabIndex = 6;
        RBSpecialCode.Text = "کد حساب بخصوص ";
        RBSpecialCode.UseVisualStyleBackColor = false;
        RBSpecialCode.CheckedChanged += RBFromCode_CheckedChanged;
        // 
        // RBAllCodes
        // 
        RBAllCodes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        RBAllCodes.AutoSize = true;
        RBAllCodes.BackColor = Color.FromArgb(249, 250, 255);
        RBAllCodes.Cursor = Cursors.Hand;
        RBAllCodes.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        RBAllCodes.ForeColor = Color.FromArgb(64, 64, 64);
        RBAllCodes.Location = new Point(431, 123);
        RBAllCodes.Name = "RBAllCodes";
        RBAllCodes.Size = new Size(95, 22);
        RBAllCodes.TabIndex = 7;
        RBAllCodes.Text = "کلیه حسابها";
        RBAllCodes.UseVisualStyleBackColor = false;
        RBAllCodes.CheckedChanged += RBFromCode_CheckedChanged;
        // 
        // RBFromCode
        // 
        RBFromCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        RBFromCode.AutoSize = true;
        RBFromCode.BackColor = Color.FromArgb(249, 250, 255);
        RBFromCode.Checked = true;
        RBFromCode.Cursor = Cursors.Hand;
        RBFromCode.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        RBFromCode.ForeColor = Color.FromArgb(64, 64, 64);
        RBFromCode.Location = new Point(407, 50);
        RBFromCode.Name = "RBFromCode";
        RBFromCode.Size = new Size(119, 22);
        RBFromCode.TabIndex = 5;
        RBFromCode.TabStop = true;
        RBFromCode.Text = "بین دو کد حساب";
        RBFromCode.UseVisualStyleBackColor = false;
        RBFromCode.CheckedChanged += RBFromCode_CheckedChanged;
        // 
        // PanelBetweenCode
        // 
        PanelBetweenCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        PanelBetweenCode.BackColor = Color.FromArgb(249, 250, 255);
        PanelBetweenCode.Controls.Add(TXTCode2);
        PanelBetweenCode.Controls.Add(TXTCode1);
        PanelBetweenCode.Controls.Add(Label1);
        PanelBetweenCode.Controls.Add(Label2);
        PanelBetweenCode.Enabled = false;
        PanelBetweenCode.Location = new Point(22, 47);
        PanelBetweenCode.Name = "PanelBetweenCode";
        PanelBetweenCode.Size = new Size(372, 30);
        PanelBetweenCode.TabIndex = 8;
        // 
        // TXTCode2
        // 
        TXTCode2.Access = null;
        TXTCode2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TXTCode2.BackColor = Color.White;
        TXTCode2.ContextGuid = null;
        TXTCode2.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        TXTCode2.ForeColor = Color.FromArgb(64, 64, 64);
        TXTCode2.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        TXTCode2.Location = new Point(46, 2);
        TXTCode2.Name = "TXTCode2";
        TXTCode2.Size = new Size(86, 26);
        TXTCode2.TabIndex = 7;
        TXTCode2.TextChanged += TXTCode1_TextChanged;
        // 
        // TXTCode1
        // 
        TXTCode1.Access = null;
        TXTCode1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TXTCode1.BackColor = Color.White;
        TXTCode1.ContextGuid = null;
        TXTCode1.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        TXTCode1.ForeColor = Color.FromArgb(64, 64, 64);
        TXTCode1.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        TXTCode1.Location = new Point(222, 2);
        TXTCode1.Name = "TXTCode1";
        TXTCode1.Size = new Size(100, 26);
        TXTCode1.TabIndex = 6;
        TXTCode1.TextChanged += TXTCode1_TextChanged;
        // 
        // Label1
        // 
        Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label1.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        Label1.ForeColor = Color.FromArgb(64, 64, 64);
        Label1.Location = new Point(328, 5);
        Label1.Name = "Label1";
        Label1.Size = new Size(41, 21);
        Label1.TabIndex = 0;
        Label1.Text = "از کد :";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // Label2
        // 
        Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label2.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
        Label2.ForeColor = Color.FromArgb(64, 64, 64);
        Label2.Location = new Point(138, 5);
        Label2.Name = "Label2";
        Label2.Size = new Size(38, 21);
        Label2.TabIndex = 1;
        Label2.Text = "تا کد :";
        Label2.TextAlign = ContentAlignment.MiddleRight;
        // 
        // ucSelectHesab1
        // 
        ucSelectHesab1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucSelectHesab1.BackColor = Color.FromArgb(249, 250, 255);
        ucSelectHesab1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucSelectHesab1.Location = new Point(22, 82);
        ucSelectHesab1.Margin = new Padding(4, 5, 4, 5);
        ucSelectHesab1.Name = "ucSelectHesab1";
        ucSelectHesab1.RightToLeft = RightToLeft.Yes;
        ucSelectHesab1.SelectedCode = 0L;
        ucSelectHesab1.Size = new Size(372, 34);
        ucSelectHesab1.TabIndex = 9;
        // 
        // UcKolNew
        // 
        AutoScaleDimensions = new SizeF(8F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(ucSelectHesab1);
        Controls.Add(PanelBetweenCode);
        Controls.Add(RBSpecialCode);
        Controls.Add(RBAllCodes);
        Controls.Add(RBFromCode);
        Controls.Add(UcPane1);
        Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4, 5, 4, 5);
        Name = "UcKolNew";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(539, 155);
        PanelBetweenCode.ResumeLayout(false);
        PanelBetweenCode.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private UcFilterPanelNew UcPane1;
    internal System.Windows.Forms.RadioButton RBSpecialCode;
    private System.Windows.Forms.RadioButton RBAllCodes;
    private System.Windows.Forms.RadioButton RBFromCode;
    private System.Windows.Forms.Panel PanelBetweenCode;
    internal TextBoxCodeKol TXTCode2;
    internal TextBoxCodeKol TXTCode1;
    private System.Windows.Forms.Label Label1;
    private System.Windows.Forms.Label Label2;
    private UcSelectHesab ucSelectHesab1;
}
