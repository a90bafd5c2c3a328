#pragma warning disable CS8981
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCHesab : System.Windows.Forms.UserControl
    {
        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.Container components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelButtomHesabDes = new System.Windows.Forms.Panel();
            PanelHesabSpecial = new System.Windows.Forms.Panel();
            LBLHesabName = new System.Windows.Forms.LinkLabel();
            BTNElectHesab = new System.Windows.Forms.Button();
            RBSpecial = new System.Windows.Forms.RadioButton();
            RBAll = new System.Windows.Forms.RadioButton();
            PanelTopHesabType = new System.Windows.Forms.Panel();
            RBBank = new System.Windows.Forms.RadioButton();
            RBSandogh = new System.Windows.Forms.RadioButton();
            RBOther = new System.Windows.Forms.RadioButton();
            RBHazine = new System.Windows.Forms.RadioButton();
            RBCustomers = new System.Windows.Forms.RadioButton();
            RBBardasht = new System.Windows.Forms.RadioButton();
            Panel2 = new System.Windows.Forms.Panel();
            UcHesabSelect1 = new UCPanel();
            PanelButtomHesabDes.SuspendLayout();
            PanelHesabSpecial.SuspendLayout();
            PanelTopHesabType.SuspendLayout();
            Panel2.SuspendLayout();
            SuspendLayout();
            // 
            // PanelButtomHesabDes
            // 
            PanelButtomHesabDes.BackColor = System.Drawing.Color.Transparent;
            PanelButtomHesabDes.Controls.Add(PanelHesabSpecial);
            PanelButtomHesabDes.Controls.Add(RBSpecial);
            PanelButtomHesabDes.Controls.Add(RBAll);
            PanelButtomHesabDes.Location = new System.Drawing.Point(5, 54);
            PanelButtomHesabDes.Name = "PanelButtomHesabDes";
            PanelButtomHesabDes.Size = new System.Drawing.Size(507, 27);
            PanelButtomHesabDes.TabIndex = 1;
            // 
            // PanelHesabSpecial
            // 
            PanelHesabSpecial.Controls.Add(LBLHesabName);
            PanelHesabSpecial.Controls.Add(BTNElectHesab);
            PanelHesabSpecial.Location = new System.Drawing.Point(3, 0);
            PanelHesabSpecial.Name = "PanelHesabSpecial";
            PanelHesabSpecial.Size = new System.Drawing.Size(324, 29);
            PanelHesabSpecial.TabIndex = 3;
            // 
            // LBLHesabName
            // 
            LBLHesabName.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LBLHesabName.Location = new System.Drawing.Point(40, 6);
            LBLHesabName.Name = "LBLHesabName";
            LBLHesabName.Size = new System.Drawing.Size(281, 19);
            LBLHesabName.TabIndex = 3;
            LBLHesabName.TabStop = true;
            LBLHesabName.Text = "[برای انتخاب حساب کلیک کنید]";
            LBLHesabName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LBLHesabName_LinkClicked);
            // 
            // BTNElectHesab
            // 
            BTNElectHesab.Location = new System.Drawing.Point(3, 1);
            BTNElectHesab.Name = "BTNElectHesab";
            BTNElectHesab.Size = new System.Drawing.Size(37, 23);
            BTNElectHesab.TabIndex = 2;
            BTNElectHesab.Text = "...";
            BTNElectHesab.UseVisualStyleBackColor = true;
            BTNElectHesab.Click += new System.EventHandler(BTNElectHesab_Click);
            // 
            // RBSpecial
            // 
            RBSpecial.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            RBSpecial.Location = new System.Drawing.Point(266, 3);
            RBSpecial.Name = "RBSpecial";
            RBSpecial.Size = new System.Drawing.Size(149, 22);
            RBSpecial.TabIndex = 1;
            RBSpecial.Text = "[شخص بخصوص]";
            RBSpecial.UseVisualStyleBackColor = true;
            RBSpecial.CheckedChanged += new System.EventHandler(RBSpecial_CheckedChanged);
            // 
            // RBAll
            // 
            RBAll.Checked = true;
            RBAll.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            RBAll.Location = new System.Drawing.Point(352, 3);
            RBAll.Name = "RBAll";
            RBAll.Size = new System.Drawing.Size(149, 22);
            RBAll.TabIndex = 0;
            RBAll.TabStop = true;
            RBAll.Text = "[کلیه اشخاص]";
            RBAll.UseVisualStyleBackColor = true;
            RBAll.CheckedChanged += new System.EventHandler(RBSpecial_CheckedChanged);
            // 
            // PanelTopHesabType
            // 
            PanelTopHesabType.BackColor = System.Drawing.Color.Transparent;
            PanelTopHesabType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            PanelTopHesabType.Controls.Add(RBBank);
            PanelTopHesabType.Controls.Add(RBSandogh);
            PanelTopHesabType.Controls.Add(RBOther);
            PanelTopHesabType.Controls.Add(RBHazine);
            PanelTopHesabType.Controls.Add(RBCustomers);
            PanelTopHesabType.Controls.Add(RBBardasht);
            PanelTopHesabType.Location = new System.Drawing.Point(5, 3);
            PanelTopHesabType.Name = "PanelTopHesabType";
            PanelTopHesabType.Size = new System.Drawing.Size(503, 51);
            PanelTopHesabType.TabIndex = 0;
            // 
            // RBBank
            // 
            RBBank.AutoSize = false;
            RBBank.BackColor = System.Drawing.Color.Transparent;
            RBBank.Location = new System.Drawing.Point(310, 25);
            RBBank.Name = "RBBank";
            RBBank.Size = new System.Drawing.Size(104, 24);
            RBBank.TabIndex = 5;
            RBBank.Text = "[بانکها]";
            RBBank.UseVisualStyleBackColor = false;
            RBBank.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // RBSandogh
            // 
            RBSandogh.AutoSize = false;
            RBSandogh.BackColor = System.Drawing.Color.Transparent;
            RBSandogh.Location = new System.Drawing.Point(200, 25);
            RBSandogh.Name = "RBSandogh";
            RBSandogh.Size = new System.Drawing.Size(104, 24);
            RBSandogh.TabIndex = 4;
            RBSandogh.Text = "[صندوقها]";
            RBSandogh.UseVisualStyleBackColor = false;
            RBSandogh.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // RBOther
            // 
            RBOther.AutoSize = false;
            RBOther.BackColor = System.Drawing.Color.Transparent;
            RBOther.Location = new System.Drawing.Point(90, 25);
            RBOther.Name = "RBOther";
            RBOther.Size = new System.Drawing.Size(104, 24);
            RBOther.TabIndex = 3;
            RBOther.Text = "[سایر حسابها]";
            RBOther.UseVisualStyleBackColor = false;
            RBOther.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // RBHazine
            // 
            RBHazine.AutoSize = false;
            RBHazine.BackColor = System.Drawing.Color.Transparent;
            RBHazine.Location = new System.Drawing.Point(90, 5);
            RBHazine.Name = "RBHazine";
            RBHazine.Size = new System.Drawing.Size(104, 24);
            RBHazine.TabIndex = 0;
            RBHazine.Text = "[هزینه ها]";
            RBHazine.UseVisualStyleBackColor = false;
            RBHazine.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // RBCustomers
            // 
            RBCustomers.AutoSize = false;
            RBCustomers.BackColor = System.Drawing.Color.Transparent;
            RBCustomers.Checked = true;
            RBCustomers.Location = new System.Drawing.Point(310, 5);
            RBCustomers.Name = "RBCustomers";
            RBCustomers.Size = new System.Drawing.Size(104, 24);
            RBCustomers.TabIndex = 2;
            RBCustomers.TabStop = true;
            RBCustomers.Text = "[اشخاص]";
            RBCustomers.UseVisualStyleBackColor = false;
            RBCustomers.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // RBBardasht
            // 
            RBBardasht.AutoSize = false;
            RBBardasht.BackColor = System.Drawing.Color.Transparent;
            RBBardasht.Location = new System.Drawing.Point(200, 5);
            RBBardasht.Name = "RBBardasht";
            RBBardasht.Size = new System.Drawing.Size(104, 24);
            RBBardasht.TabIndex = 1;
            RBBardasht.Text = "[برداشتها]";
            RBBardasht.UseVisualStyleBackColor = false;
            RBBardasht.CheckedChanged += new System.EventHandler(RBCode_CheckedChanged);
            // 
            // Panel2
            // 
            Panel2.BackColor = System.Drawing.SystemColors.Control;
            Panel2.Controls.Add(PanelTopHesabType);
            Panel2.Controls.Add(PanelButtomHesabDes);
            Panel2.Location = new System.Drawing.Point(0, 32);
            Panel2.Name = "Panel2";
            Panel2.Size = new System.Drawing.Size(513, 80);
            Panel2.TabIndex = 7;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.ContextGuid = null;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "[طرف حساب]";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.IsShowPic = true;
            UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcHesabSelect1.Size = new System.Drawing.Size(513, 115);
            UcHesabSelect1.TabIndex = 1;
            UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            UcHesabSelect1.Resize += new System.EventHandler(UcHesabSelect1_Resize);
            // 
            // UCHesab
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(Panel2);
            Controls.Add(UcHesabSelect1);
            Name = "UCHesab";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 118);
            PanelButtomHesabDes.ResumeLayout(false);
            PanelHesabSpecial.ResumeLayout(false);
            PanelTopHesabType.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal System.Windows.Forms.Panel PanelButtomHesabDes;
        internal System.Windows.Forms.Panel PanelTopHesabType;
        internal System.Windows.Forms.RadioButton RBOther;
        internal System.Windows.Forms.RadioButton RBHazine;
        internal System.Windows.Forms.RadioButton RBCustomers;
        internal System.Windows.Forms.RadioButton RBBardasht;
        internal System.Windows.Forms.Panel Panel2;
        internal System.Windows.Forms.RadioButton RBAll;
        internal System.Windows.Forms.RadioButton RBSpecial;
        internal System.Windows.Forms.RadioButton RBBank;
        internal System.Windows.Forms.RadioButton RBSandogh;
        internal System.Windows.Forms.Panel PanelHesabSpecial;
        internal System.Windows.Forms.Button BTNElectHesab;
        internal System.Windows.Forms.LinkLabel LBLHesabName;
    }
}
