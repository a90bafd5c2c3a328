using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport
{
    partial class frmChangeSanadStatusReportGroup
    {
        private IContainer components;

        private System.Windows.Forms.FlowLayoutPanel pnlContent;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChangeSanadStatusReportGroup));
            this.pnlContent = new FlowLayoutPanel();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.AutoScroll = true;
            this.pnlContent.Location = new Point(4, 6);
            this.pnlContent.Margin = new Padding(4, 3, 4, 3);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(631, 371);
            this.pnlContent.TabIndex = 0;
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.btnSabt.BackColor = Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnSabt.Cursor = Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید (F5)]";
            this.btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new Point(378, 385);
            this.btnSabt.Margin = new Padding(5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = RightToLeft.Yes;
            this.btnSabt.Size = new Size(244, 30);
            this.btnSabt.TabIndex = 1;
            this.btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Sabt;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(15, 385);
            this.btn_cancel.Margin = new Padding(5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(182, 30);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmChangeSanadStatusReportGroup
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(637, 418);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.btn_cancel);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChangeSanadStatusReportGroup";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[تغییر دسته ای وضعیت اسناد]";
            this.KeyDown += new KeyEventHandler(this.frmChangeSanadStatusReportGroup_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
