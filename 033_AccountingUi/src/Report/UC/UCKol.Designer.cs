using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCKol : System.Windows.Forms.UserControl
    {
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                var components = this.components;
                if (components is object)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private System.ComponentModel.IContainer components;

        internal Report.UC.UCPanel UcPane1;
        internal System.Windows.Forms.Panel PanelUser;
        private System.Windows.Forms.Panel PanelBetweenCode;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.RadioButton RBAllCodes;
        private System.Windows.Forms.RadioButton RBFromCode;
        internal Report.UC.TextBoxCodeKol TXTSpecialCode;
        internal Report.UC.TextBoxCodeKol TXTCode2;
        internal Report.UC.TextBoxCodeKol TXTCode1;
        internal System.Windows.Forms.RadioButton RBSpecialCode;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelUser = new System.Windows.Forms.Panel();
            this.TXTSpecialCode = new Report.UC.TextBoxCodeKol();
            this.PanelBetweenCode = new System.Windows.Forms.Panel();
            this.TXTCode2 = new Report.UC.TextBoxCodeKol();
            this.TXTCode1 = new Report.UC.TextBoxCodeKol();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.RBSpecialCode = new System.Windows.Forms.RadioButton();
            this.RBAllCodes = new System.Windows.Forms.RadioButton();
            this.RBFromCode = new System.Windows.Forms.RadioButton();
            this.UcPane1 = new Report.UC.UCPanel();
            this.PanelUser.SuspendLayout();
            this.PanelBetweenCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelUser
            // 
            this.PanelUser.BackColor = System.Drawing.Color.Transparent;
            this.PanelUser.Controls.Add(this.TXTSpecialCode);
            this.PanelUser.Controls.Add(this.PanelBetweenCode);
            this.PanelUser.Controls.Add(this.RBSpecialCode);
            this.PanelUser.Controls.Add(this.RBAllCodes);
            this.PanelUser.Controls.Add(this.RBFromCode);
            this.PanelUser.Location = new System.Drawing.Point(3, 35);
            this.PanelUser.Name = "PanelUser";
            this.PanelUser.Size = new System.Drawing.Size(507, 91);
            this.PanelUser.TabIndex = 1;
            // 
            // TXTSpecialCode
            // 
            this.TXTSpecialCode.Access = null;
            this.TXTSpecialCode.BackColor = System.Drawing.Color.White;
            this.TXTSpecialCode.ContextGuid = null;
            this.TXTSpecialCode.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTSpecialCode.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTSpecialCode.Location = new System.Drawing.Point(238, 42);
            this.TXTSpecialCode.Name = "TXTSpecialCode";
            this.TXTSpecialCode.Size = new System.Drawing.Size(100, 21);
            this.TXTSpecialCode.TabIndex = 2;
            this.TXTSpecialCode.TextChanged += new System.EventHandler(TXTSpecialCode_TextChanged);
            this.TXTSpecialCode.GotFocus += new System.EventHandler(TXTSpecialCode_GotFocus);
            this.TXTSpecialCode.KeyDown += new System.Windows.Forms.KeyEventHandler(TXTSpecialCode_KeyDown);
            this.TXTSpecialCode.LostFocus += new System.EventHandler(TXTSpecialCode_LostFocus);
            // 
            // PanelBetweenCode
            // 
            this.PanelBetweenCode.BackColor = System.Drawing.Color.Transparent;
            this.PanelBetweenCode.Controls.Add(this.TXTCode2);
            this.PanelBetweenCode.Controls.Add(this.TXTCode1);
            this.PanelBetweenCode.Controls.Add(this.Label1);
            this.PanelBetweenCode.Controls.Add(this.Label2);
            this.PanelBetweenCode.Enabled = false;
            this.PanelBetweenCode.Location = new System.Drawing.Point(16, 6);
            this.PanelBetweenCode.Name = "PanelBetweenCode";
            this.PanelBetweenCode.Size = new System.Drawing.Size(372, 30);
            this.PanelBetweenCode.TabIndex = 5;
            // 
            // TXTCode2
            // 
            this.TXTCode2.Access = null;
            this.TXTCode2.BackColor = System.Drawing.Color.White;
            this.TXTCode2.ContextGuid = null;
            this.TXTCode2.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCode2.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTCode2.Location = new System.Drawing.Point(46, 8);
            this.TXTCode2.Name = "TXTCode2";
            this.TXTCode2.Size = new System.Drawing.Size(86, 21);
            this.TXTCode2.TabIndex = 7;
            this.TXTCode2.TextChanged += new System.EventHandler(TXTToCode_TextChanged);
            // 
            // TXTCode1
            // 
            this.TXTCode1.Access = null;
            this.TXTCode1.BackColor = System.Drawing.Color.White;
            this.TXTCode1.ContextGuid = null;
            this.TXTCode1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCode1.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTCode1.Location = new System.Drawing.Point(222, 8);
            this.TXTCode1.Name = "TXTCode1";
            this.TXTCode1.Size = new System.Drawing.Size(100, 21);
            this.TXTCode1.TabIndex = 6;
            this.TXTCode1.TextChanged += new System.EventHandler(TXTFromCode_TextChanged);
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.Location = new System.Drawing.Point(328, 8);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(41, 21);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[از کد :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label2.Location = new System.Drawing.Point(138, 8);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(38, 21);
            this.Label2.TabIndex = 1;
            this.Label2.Text = "[تا کد :]";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBSpecialCode
            // 
            this.RBSpecialCode.BackColor = System.Drawing.Color.Transparent;
            this.RBSpecialCode.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBSpecialCode.ForeColor = System.Drawing.Color.Black;
            this.RBSpecialCode.Location = new System.Drawing.Point(353, 36);
            this.RBSpecialCode.Name = "RBSpecialCode";
            this.RBSpecialCode.Size = new System.Drawing.Size(147, 28);
            this.RBSpecialCode.TabIndex = 2;
            this.RBSpecialCode.Text = "[کد حساب بخصوص ]";
            this.RBSpecialCode.UseVisualStyleBackColor = false;
            this.RBSpecialCode.CheckedChanged += new System.EventHandler(RBSpecialFullCode_CheckedChanged);
            this.RBSpecialCode.KeyDown += new System.Windows.Forms.KeyEventHandler(RBSpecialCode_KeyDown);
            // 
            // RBAllCodes
            // 
            this.RBAllCodes.BackColor = System.Drawing.Color.Transparent;
            this.RBAllCodes.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBAllCodes.ForeColor = System.Drawing.Color.Black;
            this.RBAllCodes.Location = new System.Drawing.Point(353, 64);
            this.RBAllCodes.Name = "RBAllCodes";
            this.RBAllCodes.Size = new System.Drawing.Size(147, 28);
            this.RBAllCodes.TabIndex = 4;
            this.RBAllCodes.Text = "[کلیه حسابها]";
            this.RBAllCodes.UseVisualStyleBackColor = false;
            this.RBAllCodes.CheckedChanged += new System.EventHandler(RBAllCodes_CheckedChanged);
            // 
            // RBFromCode
            // 
            this.RBFromCode.BackColor = System.Drawing.Color.Transparent;
            this.RBFromCode.Checked = true;
            this.RBFromCode.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBFromCode.ForeColor = System.Drawing.Color.Black;
            this.RBFromCode.Location = new System.Drawing.Point(394, 8);
            this.RBFromCode.Name = "RBFromCode";
            this.RBFromCode.Size = new System.Drawing.Size(106, 28);
            this.RBFromCode.TabIndex = 0;
            this.RBFromCode.TabStop = true;
            this.RBFromCode.Text = "[بین دو کد حساب]";
            this.RBFromCode.UseVisualStyleBackColor = false;
            this.RBFromCode.CheckedChanged += new System.EventHandler(RBFromFullCode_CheckedChanged);
            this.RBFromCode.KeyDown += new System.Windows.Forms.KeyEventHandler(RBFromCode_KeyDown);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "[حساب کل]";
            this.UcPane1.HeaderText2 = "";
            this.UcPane1.IsShowPic = true;
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 127);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Resize += new System.EventHandler(UcPane1_Resize);
            // 
            // UCKol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelUser);
            this.Controls.Add(this.UcPane1);
            this.Name = "UCKol";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 128);
            this.PanelUser.ResumeLayout(false);
            this.PanelUser.PerformLayout();
            this.PanelBetweenCode.ResumeLayout(false);
            this.PanelBetweenCode.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
