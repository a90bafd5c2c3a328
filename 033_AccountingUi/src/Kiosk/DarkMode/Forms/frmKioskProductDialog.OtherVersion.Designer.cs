using System.ComponentModel;
using AccountingUi.Kiosk.UC;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    partial class frmKioskProductDialog
    {
        private IContainer components = null;
        private DevComponents.DotNetBar.PanelEx pnlClose;
        private System.Windows.Forms.Label lblClose;

        private UcKiosk_ProductDetail ucProductDetail;

    #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnlClose = new DevComponents.DotNetBar.PanelEx();
            this.lblClose = new System.Windows.Forms.Label();
            this.ucProductDetail = new UcKiosk_ProductDetail();
            this.pnlClose.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClose
            // 
            this.pnlClose.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlClose.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlClose.Controls.Add(this.lblClose);
            this.pnlClose.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlClose.Location = new System.Drawing.Point(351, 359);
            this.pnlClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlClose.Name = "pnlClose";
            this.pnlClose.Size = new System.Drawing.Size(517, 81);
            this.pnlClose.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(171)))), ((int)(((byte)(6)))));
            this.pnlClose.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(171)))), ((int)(((byte)(6)))));
            this.pnlClose.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlClose.Style.BorderWidth = 0;
            this.pnlClose.Style.CornerDiameter = 15;
            this.pnlClose.Style.CornerType = DevComponents.DotNetBar.eCornerType.Round;
            this.pnlClose.TabIndex = 265;
            // 
            // lblClose
            // 
            this.lblClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblClose.Font = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblClose.ForeColor = System.Drawing.Color.Black;
            this.lblClose.Location = new System.Drawing.Point(0, 0);
            this.lblClose.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(517, 81);
            this.lblClose.TabIndex = 185;
            this.lblClose.Text = "[بستن]";
            this.lblClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // ucProductDetail
            // 
            this.ucProductDetail.BackColor = System.Drawing.Color.Transparent;
            this.ucProductDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucProductDetail.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductDetail.Location = new System.Drawing.Point(0, 0);
            this.ucProductDetail.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductDetail.Name = "ucProductDetail";
            this.ucProductDetail.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductDetail.Size = new System.Drawing.Size(1235, 301);
            this.ucProductDetail.TabIndex = 2;
            // 
            // frmKioskProductDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1235, 483);
            this.Controls.Add(this.pnlClose);
            this.Controls.Add(this.ucProductDetail);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKioskProductDialog";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKioskProductDialog_FormClosed);
            this.Load += new System.EventHandler(this.frmKioskProductDialog_Load);
            this.pnlClose.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    #endregion
    }
}
