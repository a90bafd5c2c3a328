using DevComponents.DotNetBar;
using Serilog;
using System;
using System.Windows.Forms;

namespace FormCustom.Forms
{
    public class frmReturnedState : Cache.CacheBaseForm
    {
        private System.ComponentModel.IContainer components = null;

        internal RadioButton rbtnError;
        internal RadioButton rbtnNone;
        internal RadioButton rbtnWarning;
        private DevComponents.DotNetBar.PanelEx pnlPublicInfo;
        private UC.UcButtons btn_sabt;
        private UC.UcButtons btn_cancel;

        public PacketParser.Entities.ReturnedState State { get; private set; }

        public frmReturnedState(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        private void btn_sabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (rbtnError.Checked)
                {
                    State = PacketParser.Entities.ReturnedState.Fail;
                }
                else if (rbtnWarning.Checked)
                {
                    State = PacketParser.Entities.ReturnedState.Warning;
                }
                else
                {
                    State = PacketParser.Entities.ReturnedState.Success;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmReturnedState_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;

                    case Keys.F5:
                        btn_sabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            rbtnError = new System.Windows.Forms.RadioButton();
            rbtnNone = new System.Windows.Forms.RadioButton();
            rbtnWarning = new System.Windows.Forms.RadioButton();
            pnlPublicInfo = new DevComponents.DotNetBar.PanelEx();
            btn_sabt = new UC.UcButtons();
            btn_cancel = new UC.UcButtons();
            pnlPublicInfo.SuspendLayout();
            SuspendLayout();
            // 
            // rbtnError
            // 
            rbtnError.AutoSize = true;
            rbtnError.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnError.Font = new System.Drawing.Font("B Yekan", 9.75F);
            rbtnError.ForeColor = System.Drawing.Color.Black;
            rbtnError.Location = new System.Drawing.Point(107, 6);
            rbtnError.Name = "rbtnError";
            rbtnError.Size = new System.Drawing.Size(43, 24);
            rbtnError.TabIndex = 3;
            rbtnError.Text = "خطا";
            rbtnError.UseVisualStyleBackColor = true;
            // 
            // rbtnNone
            // 
            rbtnNone.AutoSize = true;
            rbtnNone.Checked = true;
            rbtnNone.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnNone.Font = new System.Drawing.Font("B Yekan", 9.75F);
            rbtnNone.ForeColor = System.Drawing.Color.Black;
            rbtnNone.Location = new System.Drawing.Point(86, 59);
            rbtnNone.Name = "rbtnNone";
            rbtnNone.Size = new System.Drawing.Size(64, 24);
            rbtnNone.TabIndex = 5;
            rbtnNone.TabStop = true;
            rbtnNone.Text = "بی تاثیر";
            rbtnNone.UseVisualStyleBackColor = true;
            // 
            // rbtnWarning
            // 
            rbtnWarning.AutoSize = true;
            rbtnWarning.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnWarning.Font = new System.Drawing.Font("B Yekan", 9.75F);
            rbtnWarning.ForeColor = System.Drawing.Color.Black;
            rbtnWarning.Location = new System.Drawing.Point(89, 33);
            rbtnWarning.Name = "rbtnWarning";
            rbtnWarning.Size = new System.Drawing.Size(61, 24);
            rbtnWarning.TabIndex = 4;
            rbtnWarning.Text = "هشدار";
            rbtnWarning.UseVisualStyleBackColor = true;
            // 
            // pnlPublicInfo
            // 
            pnlPublicInfo.CanvasColor = System.Drawing.Color.Transparent;
            pnlPublicInfo.Controls.Add(rbtnError);
            pnlPublicInfo.Controls.Add(rbtnNone);
            pnlPublicInfo.Controls.Add(rbtnWarning);
            pnlPublicInfo.DisabledBackColor = System.Drawing.Color.Empty;
            pnlPublicInfo.Location = new System.Drawing.Point(3, 4);
            pnlPublicInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlPublicInfo.Name = "pnlPublicInfo";
            pnlPublicInfo.Size = new System.Drawing.Size(162, 93);
            pnlPublicInfo.Style.BackColor1.Color = System.Drawing.SystemColors.ActiveCaption;
            pnlPublicInfo.Style.BackColor2.Color = System.Drawing.SystemColors.ActiveCaption;
            pnlPublicInfo.Style.Border = eBorderType.SingleLine;
            pnlPublicInfo.Style.BorderColor.Color = System.Drawing.Color.Black;
            pnlPublicInfo.Style.BorderWidth = 2;
            pnlPublicInfo.Style.CornerDiameter = 10;
            pnlPublicInfo.Style.CornerType = eCornerType.Rounded;
            pnlPublicInfo.TabIndex = 10;
            // 
            // btn_sabt
            // 
            btn_sabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btn_sabt.BackColor = System.Drawing.Color.Transparent;
            btn_sabt.CornerType = UC.EnButtonCornerType.Round;
            btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_sabt.DisplayText = "تایید (F5)";
            btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 178);
            btn_sabt.IsShowMoreDetails = false;
            btn_sabt.Location = new System.Drawing.Point(3, 108);
            btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_sabt.Name = "btn_sabt";
            btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_sabt.Size = new System.Drawing.Size(162, 30);
            btn_sabt.TabIndex = 11;
            btn_sabt.Type = UC.EnButtonType.Bold;
            btn_sabt.OnClick += btn_sabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = UC.EnButtonCornerType.Round;
            btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_cancel.DisplayText = "انصراف (Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(3, 141);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(162, 30);
            btn_cancel.TabIndex = 12;
            btn_cancel.Type = UC.EnButtonType.Normal;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // frmReturnedState
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ActiveCaption;
            ClientSize = new System.Drawing.Size(168, 180);
            Controls.Add(btn_cancel);
            Controls.Add(btn_sabt);
            Controls.Add(pnlPublicInfo);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmReturnedState";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            KeyDown += frmReturnedState_KeyDown;
            pnlPublicInfo.ResumeLayout(false);
            pnlPublicInfo.PerformLayout();
            ResumeLayout(false);
        }
    }
}
