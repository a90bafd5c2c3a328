/*
 * Borderless dialog that asks the user to choose one of three returned states using radio buttons
 * and exposes the choice through State. Confirming sets State and closes with DialogResult.OK.
 * Cancelling closes with DialogResult.Cancel and leaves State unchanged. KeyPreview lets Esc and
 * F5 reach the form's key handler wherever the focus is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JALLEDEX;
using DevComponents.DotNetBar;
using Serilog;
using FormCustom.Cache;
using PacketParser.Entities;
using FormCustom.UC;

namespace FormCustom.Forms
{
    public class frmReturnedState : CacheBaseForm
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        internal RadioButton rbtnError;
        internal RadioButton rbtnNone;
        internal RadioButton rbtnWarning;
        private PanelEx pnlPublicInfo;
        private UcButtons btn_sabt;
        private UcButtons btn_cancel;
        #endregion

        #region Constructor
        public frmReturnedState(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// State holds the enum's default value until the confirm button is clicked, so read it
        /// only after an OK result.
        /// </summary>
        public ReturnedState State { get; private set; }

        #endregion

        #region Events

        private void btn_sabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The three radio buttons share one panel, so at most one of them is checked. The
                // else branch maps None, and also the case where nothing is checked, to
                // ReturnedState.None.
                if (rbtnError.Checked)
                {
                    State = ReturnedState.Error;
                }
                else if (rbtnWarning.Checked)
                {
                    State = ReturnedState.Warning;
                }
                else
                {
                    State = ReturnedState.None;
                }

                // DialogResult is set before Close so that ShowDialog returns OK to the caller.
                DialogResult = DialogResult.OK;
                this.Close();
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
                this.Close();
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
                // Keys other than Escape and F5 fall through and are ignored.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            btn_cancel.PerformClick();
                            break;
                        }
                    case Keys.F5:
                        {
                            btn_sabt.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// The components container is disposed only on an explicit dispose, and only when it
        /// exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a panel with the error, warning and none options, where none is checked by
        /// default, and places the confirm and cancel buttons below it. Layout is suspended while
        /// these properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbtnError = new System.Windows.Forms.RadioButton();
            this.rbtnNone = new System.Windows.Forms.RadioButton();
            this.rbtnWarning = new System.Windows.Forms.RadioButton();
            this.pnlPublicInfo = new DevComponents.DotNetBar.PanelEx();
            this.btn_sabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.pnlPublicInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbtnError
            // 
            this.rbtnError.AutoSize = true;
            this.rbtnError.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnError.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnError.ForeColor = System.Drawing.Color.Black;
            this.rbtnError.Location = new System.Drawing.Point(107, 6);
            this.rbtnError.Name = "rbtnError";
            this.rbtnError.Size = new System.Drawing.Size(43, 24);
            this.rbtnError.TabIndex = 3;
            this.rbtnError.Text = "خطا";
            this.rbtnError.UseVisualStyleBackColor = true;
            // 
            // rbtnNone
            // 
            this.rbtnNone.AutoSize = true;
            this.rbtnNone.Checked = true;
            this.rbtnNone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnNone.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnNone.ForeColor = System.Drawing.Color.Black;
            this.rbtnNone.Location = new System.Drawing.Point(86, 59);
            this.rbtnNone.Name = "rbtnNone";
            this.rbtnNone.Size = new System.Drawing.Size(64, 24);
            this.rbtnNone.TabIndex = 5;
            this.rbtnNone.TabStop = true;
            this.rbtnNone.Text = "بی تاثیر";
            this.rbtnNone.UseVisualStyleBackColor = true;
            // 
            // rbtnWarning
            // 
            this.rbtnWarning.AutoSize = true;
            this.rbtnWarning.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnWarning.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnWarning.ForeColor = System.Drawing.Color.Black;
            this.rbtnWarning.Location = new System.Drawing.Point(89, 33);
            this.rbtnWarning.Name = "rbtnWarning";
            this.rbtnWarning.Size = new System.Drawing.Size(61, 24);
            this.rbtnWarning.TabIndex = 4;
            this.rbtnWarning.Text = "هشدار";
            this.rbtnWarning.UseVisualStyleBackColor = true;
            // 
            // pnlPublicInfo
            // 
            this.pnlPublicInfo.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlPublicInfo.Controls.Add(this.rbtnError);
            this.pnlPublicInfo.Controls.Add(this.rbtnNone);
            this.pnlPublicInfo.Controls.Add(this.rbtnWarning);
            this.pnlPublicInfo.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlPublicInfo.Location = new System.Drawing.Point(3, 4);
            this.pnlPublicInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlPublicInfo.Name = "pnlPublicInfo";
            this.pnlPublicInfo.Size = new System.Drawing.Size(162, 93);
            this.pnlPublicInfo.Style.BackColor1.Color = System.Drawing.SystemColors.ActiveCaption;
            this.pnlPublicInfo.Style.BackColor2.Color = System.Drawing.SystemColors.ActiveCaption;
            this.pnlPublicInfo.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlPublicInfo.Style.BorderColor.Color = System.Drawing.Color.Black;
            this.pnlPublicInfo.Style.BorderWidth = 2;
            this.pnlPublicInfo.Style.CornerDiameter = 10;
            this.pnlPublicInfo.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlPublicInfo.TabIndex = 10;
            // 
            // btn_sabt
            // 
            this.btn_sabt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_sabt.BackColor = System.Drawing.Color.Transparent;
            this.btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_sabt.DisplayText = "تایید (F5)";
            this.btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.IsShowMoreDetails = false;
            this.btn_sabt.Location = new System.Drawing.Point(3, 108);
            this.btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_sabt.Name = "btn_sabt";
            this.btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_sabt.Size = new System.Drawing.Size(162, 30);
            this.btn_sabt.TabIndex = 11;
            this.btn_sabt.Type = FormCustom.UC.EnButtonType.Bold;
            this.btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(3, 141);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(162, 30);
            this.btn_cancel.TabIndex = 12;
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmReturnedState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(168, 180);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_sabt);
            this.Controls.Add(this.pnlPublicInfo);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReturnedState";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReturnedState_KeyDown);
            this.pnlPublicInfo.ResumeLayout(false);
            this.pnlPublicInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
