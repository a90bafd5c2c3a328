using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;
using FormCustom;
using AccountingDal.Extentions.RTL;

namespace AccountingUi.Report.UC
{
    public partial class UCTafsilSingle
    {
        private System.ComponentModel.Container components;
        internal UCPanel UcTafsilCode1;
        internal Panel PanelUser;
        internal Button BTNSelect;
        internal TextBox TXTCode;
        internal TextBox TXTName;
        internal Label Label1;
        internal Label Label2;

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
            BTNSelect = new Button();
            TXTCode = new TextBox();
            TXTName = new TextBox();
            Label1 = new Label();
            Label2 = new Label();
            UcTafsilCode1 = new UCPanel();
            PanelUser.SuspendLayout();
            SuspendLayout();
            // 
            // PanelUser
            // 
            PanelUser.BackColor = Color.Transparent;
            PanelUser.Controls.Add(BTNSelect);
            PanelUser.Controls.Add(TXTCode);
            PanelUser.Controls.Add(TXTName);
            PanelUser.Controls.Add(Label1);
            PanelUser.Controls.Add(Label2);
            PanelUser.Location = new Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new Size(507, 29);
            PanelUser.TabIndex = 1;
            // 
            // BTNSelect
            // 
            BTNSelect.Location = new Point(321, 2);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new Size(35, 22);
            BTNSelect.TabIndex = 15;
            BTNSelect.Text = "...";
            BTNSelect.UseVisualStyleBackColor = true;
            BTNSelect.Click += BTNSelect_Click;
            // 
            // TXTCode
            // 
            TXTCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTCode.Location = new Point(355, 3);
            TXTCode.Name = "TXTCode";
            TXTCode.Size = new Size(82, 20);
            TXTCode.TabIndex = 14;
            TXTCode.GotFocus += TXTCode_GotFocus;
            TXTCode.KeyDown += TXTCode_KeyDown;
            TXTCode.LostFocus += TXTCode_LostFocus;
            // 
            // TXTName
            // 
            TXTName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTName.BackColor = SystemColors.ButtonFace;
            TXTName.Location = new Point(3, 3);
            TXTName.Name = "TXTName";
            TXTName.ReadOnly = true;
            TXTName.Size = new Size(258, 20);
            TXTName.TabIndex = 13;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(443, 1);
            Label1.Name = "Label1";
            Label1.Size = new Size(58, 23);
            Label1.TabIndex = 11;
            Label1.Text = "کد تفصیل :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label2.BackColor = Color.Transparent;
            Label2.Location = new Point(267, 1);
            Label2.Name = "Label2";
            Label2.Size = new Size(61, 23);
            Label2.TabIndex = 12;
            Label2.Text = "نام تفصیل :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcTafsilCode1
            // 
            UcTafsilCode1.Expand = true;
            UcTafsilCode1.HeaderText = "کد حساب";
            UcTafsilCode1.HeaderText2 = "غیر فعال";
            UcTafsilCode1.Location = new Point(0, 0);
            UcTafsilCode1.Name = "UcTafsilCode1";
            UcTafsilCode1.RightToLeft = RightToLeft.Yes;
            UcTafsilCode1.Size = new Size(513, 64);
            UcTafsilCode1.TabIndex = 0;
            UcTafsilCode1.Resize += UcTafsilCode1_Resize;
            // 
            // UCTafsilSingle
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcTafsilCode1);
            Name = "UCTafsilSingle";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 64);
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            ResumeLayout(false);
        }
    }
}
