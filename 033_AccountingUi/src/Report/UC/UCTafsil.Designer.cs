using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;
using FormCustom;

namespace AccountingUi.Report.UC
{
    public partial class UCTafsil
    {
        private System.ComponentModel.Container components;
        internal UCPanel UcTafsil1;
        internal Panel PanelUser;
        internal TextBoxCodeTafsil TXTSpecialCode;
        private Panel PanelBetweenCode;
        internal TextBoxCodeTafsil TXTCode2;
        internal TextBoxCodeTafsil TXTCode1;
        private Label Label1;
        private Label Label2;
        internal RadioButton RBSpecialCode;
        private RadioButton RBAllCodes;
        private RadioButton RBFromCode;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            PanelUser = new Panel();
            TXTSpecialCode = new TextBoxCodeTafsil();
            PanelBetweenCode = new Panel();
            TXTCode2 = new TextBoxCodeTafsil();
            TXTCode1 = new TextBoxCodeTafsil();
            Label1 = new Label();
            Label2 = new Label();
            RBSpecialCode = new RadioButton();
            RBAllCodes = new RadioButton();
            RBFromCode = new RadioButton();
            UcTafsil1 = new UCPanel();
            PanelUser.SuspendLayout();
            PanelBetweenCode.SuspendLayout();
            SuspendLayout();
            // 
            // PanelUser
            // 
            PanelUser.BackColor = Color.Transparent;
            PanelUser.Controls.Add(TXTSpecialCode);
            PanelUser.Controls.Add(PanelBetweenCode);
            PanelUser.Controls.Add(RBSpecialCode);
            PanelUser.Controls.Add(RBAllCodes);
            PanelUser.Controls.Add(RBFromCode);
            PanelUser.Location = new Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new Size(507, 81);
            PanelUser.TabIndex = 1;
            // 
            // TXTSpecialCode
            // 
            TXTSpecialCode.Access = null;
            TXTSpecialCode.BackColor = Color.White;
            TXTSpecialCode.ContextGuid = null;
            TXTSpecialCode.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            TXTSpecialCode.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            TXTSpecialCode.Location = new Point(237, 31);
            TXTSpecialCode.Name = "TXTSpecialCode";
            TXTSpecialCode.Size = new Size(100, 21);
            TXTSpecialCode.TabIndex = 7;
            TXTSpecialCode.TextChanged += TXTSpecialCode_TextChanged;
            TXTSpecialCode.GotFocus += TXTSpecialCode_GotFocus;
            TXTSpecialCode.KeyDown += TXTSpecialCode_KeyDown;
            TXTSpecialCode.LostFocus += TXTSpecialCode_LostFocus;
            // 
            // PanelBetweenCode
            // 
            PanelBetweenCode.BackColor = Color.Transparent;
            PanelBetweenCode.Controls.Add(TXTCode2);
            PanelBetweenCode.Controls.Add(TXTCode1);
            PanelBetweenCode.Controls.Add(Label1);
            PanelBetweenCode.Controls.Add(Label2);
            PanelBetweenCode.Enabled = false;
            PanelBetweenCode.Location = new Point(18, 3);
            PanelBetweenCode.Name = "PanelBetweenCode";
            PanelBetweenCode.Size = new Size(372, 25);
            PanelBetweenCode.TabIndex = 10;
            // 
            // TXTCode2
            // 
            TXTCode2.Access = null;
            TXTCode2.BackColor = Color.White;
            TXTCode2.ContextGuid = null;
            TXTCode2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            TXTCode2.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            TXTCode2.Location = new Point(43, 2);
            TXTCode2.Name = "TXTCode2";
            TXTCode2.Size = new Size(86, 21);
            TXTCode2.TabIndex = 7;
            // 
            // TXTCode1
            // 
            TXTCode1.Access = null;
            TXTCode1.BackColor = Color.White;
            TXTCode1.ContextGuid = null;
            TXTCode1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            TXTCode1.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            TXTCode1.Location = new Point(219, 2);
            TXTCode1.Name = "TXTCode1";
            TXTCode1.Size = new Size(100, 21);
            TXTCode1.TabIndex = 6;
            // 
            // Label1
            // 
            Label1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Label1.Location = new Point(325, 2);
            Label1.Name = "Label1";
            Label1.Size = new Size(44, 21);
            Label1.TabIndex = 0;
            Label1.Text = "از کد :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            Label2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Label2.Location = new Point(135, 3);
            Label2.Name = "Label2";
            Label2.Size = new Size(38, 22);
            Label2.TabIndex = 1;
            Label2.Text = "تا کد :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RBSpecialCode
            // 
            RBSpecialCode.BackColor = Color.Transparent;
            RBSpecialCode.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            RBSpecialCode.ForeColor = Color.Black;
            RBSpecialCode.Location = new Point(342, 29);
            RBSpecialCode.Name = "RBSpecialCode";
            RBSpecialCode.Size = new Size(147, 21);
            RBSpecialCode.TabIndex = 8;
            RBSpecialCode.Text = "کد حساب بخصوص ";
            RBSpecialCode.UseVisualStyleBackColor = false;
            RBSpecialCode.CheckedChanged += RBSpecialCode_CheckedChanged;
            RBSpecialCode.KeyDown += RBSpecialCode_KeyDown;
            // 
            // RBAllCodes
            // 
            RBAllCodes.BackColor = Color.Transparent;
            RBAllCodes.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            RBAllCodes.ForeColor = Color.Black;
            RBAllCodes.Location = new Point(342, 55);
            RBAllCodes.Name = "RBAllCodes";
            RBAllCodes.Size = new Size(147, 21);
            RBAllCodes.TabIndex = 9;
            RBAllCodes.Text = "کلیه حسابها";
            RBAllCodes.UseVisualStyleBackColor = false;
            RBAllCodes.CheckedChanged += RBAllCodes_CheckedChanged;
            // 
            // RBFromCode
            // 
            RBFromCode.BackColor = Color.Transparent;
            RBFromCode.Checked = true;
            RBFromCode.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            RBFromCode.ForeColor = Color.Black;
            RBFromCode.Location = new Point(383, 3);
            RBFromCode.Name = "RBFromCode";
            RBFromCode.Size = new Size(106, 21);
            RBFromCode.TabIndex = 6;
            RBFromCode.TabStop = true;
            RBFromCode.Text = "بین دو کد حساب";
            RBFromCode.UseVisualStyleBackColor = false;
            RBFromCode.CheckedChanged += RBFromCode_CheckedChanged;
            RBFromCode.KeyDown += RBFromCode_KeyDown;
            // 
            // UcTafsil1
            // 
            UcTafsil1.ContextGuid = null;
            UcTafsil1.Expand = true;
            UcTafsil1.HeaderText = "حساب تفصیلی";
            UcTafsil1.HeaderText2 = "";
            UcTafsil1.IsShowPic = true;
            UcTafsil1.Location = new Point(0, 0);
            UcTafsil1.Name = "UcTafsil1";
            UcTafsil1.RightToLeft = RightToLeft.Yes;
            UcTafsil1.Size = new Size(513, 116);
            UcTafsil1.TabIndex = 0;
            UcTafsil1.TitleFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            UcTafsil1.OnExpandEvent += UcTafsil1_OnCollapse;
            UcTafsil1.OnCollapseEvent += UcTafsil1_OnCollapse;
            UcTafsil1.Resize += UcTafsil1_Resize;
            // 
            // UCTafsil
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcTafsil1);
            Name = "UCTafsil";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 117);
            Load += UCUser_Load;
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            PanelBetweenCode.ResumeLayout(false);
            PanelBetweenCode.PerformLayout();
            ResumeLayout(false);
        }
    }
}
