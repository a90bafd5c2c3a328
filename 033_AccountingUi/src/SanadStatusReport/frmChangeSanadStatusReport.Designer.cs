using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace AccountingUi.SanadStatusReport
{
    partial class frmChangeSanadStatusReport
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
            cmbSanadType = new ComboBox();
            StatusBindingSource = new BindingSource(components);
            label6 = new Label();
            btnSabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            pnlPublicInfoMaster.SuspendLayout();
            ((ISupportInitialize)StatusBindingSource).BeginInit();
            SuspendLayout();
            // 
            // pnlPublicInfoMaster
            // 
            pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
            pnlPublicInfoMaster.Controls.Add(cmbSanadType);
            pnlPublicInfoMaster.Controls.Add(label6);
            pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
            pnlPublicInfoMaster.Location = new System.Drawing.Point(6, 6);
            pnlPublicInfoMaster.Margin = new Padding(4, 5, 4, 5);
            pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            pnlPublicInfoMaster.Size = new System.Drawing.Size(298, 55);
            // 
            // 
            // 
            pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            pnlPublicInfoMaster.Style.BorderWidth = 2;
            pnlPublicInfoMaster.Style.CornerDiameter = 10;
            pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlPublicInfoMaster.TabIndex = 4;
            // 
            // cmbSanadType
            // 
            cmbSanadType.Cursor = Cursors.Hand;
            cmbSanadType.DataSource = StatusBindingSource;
            cmbSanadType.DisplayMember = "Name";
            cmbSanadType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSanadType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            cmbSanadType.FormattingEnabled = true;
            cmbSanadType.Location = new System.Drawing.Point(28, 12);
            cmbSanadType.Name = "cmbSanadType";
            cmbSanadType.Size = new System.Drawing.Size(194, 26);
            cmbSanadType.TabIndex = 1;
            cmbSanadType.ValueMember = "Id";
            // 
            // StatusBindingSource
            // 
            StatusBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label6.Location = new System.Drawing.Point(228, 15);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(53, 18);
            label6.TabIndex = 72;
            label6.Text = "وضعیت:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSabt
            // 
            btnSabt.BackColor = System.Drawing.Color.Transparent;
            btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Soft;
            btnSabt.Cursor = Cursors.Hand;
            btnSabt.DisplayText = "تایید (F5)";
            btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new System.Drawing.Point(6, 71);
            btnSabt.Margin = new Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = RightToLeft.Yes;
            btnSabt.Size = new System.Drawing.Size(298, 30);
            btnSabt.TabIndex = 155;
            btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSabt.Type = FormCustom.UC.EnButtonType.CheckBox;
            btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Soft;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "انصراف (Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(6, 111);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(298, 30);
            btn_cancel.TabIndex = 156;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Type = FormCustom.UC.EnButtonType.OK;
            btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btn_cancel_OnClick);
            // 
            // frmChangeSanadStatusReport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(309, 152);
            Controls.Add(btnSabt);
            Controls.Add(btn_cancel);
            Controls.Add(pnlPublicInfoMaster);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChangeSanadStatusReport";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            KeyDown += new KeyEventHandler(frmChangeSanadStatusReport_KeyDown);
            pnlPublicInfoMaster.ResumeLayout(false);
            pnlPublicInfoMaster.PerformLayout();
            ((ISupportInitialize)StatusBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private IContainer components;
        internal ComboBox cmbSanadType;
        internal Label label6;
        private PanelEx pnlPublicInfoMaster;
        private BindingSource StatusBindingSource;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
    }
}
