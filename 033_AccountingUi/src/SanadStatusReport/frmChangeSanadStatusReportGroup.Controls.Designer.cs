#region

using DevComponents.DotNetBar;
using FormCustom.UC;

#endregion

namespace AccountingUi.SanadStatusReport
{
    public partial class frmChangeSanadStatusReportGroup
    {
        private System.ComponentModel.IContainer? components = null;

        private PanelEx pnlPublicInfoMaster;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        private System.Windows.Forms.FlowLayoutPanel pnlContent;

        private void InitializeComponent()
        {
            this.pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
            this.pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.pnlPublicInfoMaster.SuspendLayout();
            this.SuspendLayout();

            // pnlPublicInfoMaster
            this.pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlPublicInfoMaster.Controls.Add(this.pnlContent);
            this.pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlPublicInfoMaster.Location = new System.Drawing.Point(3, 1);
            this.pnlPublicInfoMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            this.pnlPublicInfoMaster.Size = new System.Drawing.Size(541, 381);
            this.pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.pnlPublicInfoMaster.Style.BorderWidth = 2;
            this.pnlPublicInfoMaster.Style.CornerDiameter = 10;
            this.pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlPublicInfoMaster.TabIndex = 0;

            // pnlContent
            this.pnlContent.AutoScroll = true;
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(541, 381);
            this.pnlContent.TabIndex = 0;

            // btnSabt
            this.btnSabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "تایید (F5)";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(324, 385);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(209, 30);
            this.btnSabt.TabIndex = 1;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Save;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);

            // btn_cancel
            this.btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(13, 385);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(156, 30);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);

            // frmChangeSanadStatusReportGroup
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 418);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.pnlPublicInfoMaster);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChangeSanadStatusReportGroup";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmChangeSanadStatusReportGroup_KeyDown);
            this.KeyPreview = true;
            this.pnlPublicInfoMaster.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
