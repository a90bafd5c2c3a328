using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.UserControls;
using PacketParser.Entities;

namespace AccountingUi.User.Forms.SubForms
{
    partial class frm11_UserKardexAccessInfo
    {
        private System.ComponentModel.IContainer components = null;
        private UcKardexAccess ucKardexAccess1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucKardexAccess1 = new UcKardexAccess();
            this.SuspendLayout();
            // 
            // ucKardexAccess1
            // 
            this.ucKardexAccess1.Dock = DockStyle.Fill;
            this.ucKardexAccess1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucKardexAccess1.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucKardexAccess1.Location = new Point(0, 0);
            this.ucKardexAccess1.Margin = new Padding(4, 5, 4, 5);
            this.ucKardexAccess1.Name = "ucKardexAccess1";
            this.ucKardexAccess1.RightToLeft = RightToLeft.Yes;
            this.ucKardexAccess1.Size = new Size(512, 464);
            this.ucKardexAccess1.TabIndex = 0;
            this.ucKardexAccess1.Type = default(EnKardexAccessType);
            // 
            // frm11_UserKardexAccessInfo
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(512, 464);
            this.Controls.Add(this.ucKardexAccess1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm11_UserKardexAccessInfo";
            this.FormClosed += new FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
