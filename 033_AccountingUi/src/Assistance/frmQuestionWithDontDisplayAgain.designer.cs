using FormCustom.UC;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Assistance
{
    partial class frmQuestionWithDontDisplayAgain
    {
        private IContainer components;
        private TextBox txtQuestion;
        private UcCheckBox chbDontShowAgain;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmQuestionWithDontDisplayAgain));
            this.txtQuestion = new TextBox();
            this.chbDontShowAgain = new UcCheckBox();
            this.btnSabt = new UcButtons();
            this.btn_cancel = new UcButtons();
            base.SuspendLayout();
            this.txtQuestion.Location = new Point(12, 12);
            this.txtQuestion.Multiline = true;
            this.txtQuestion.Name = "txtQuestion";
            this.txtQuestion.ReadOnly = true;
            this.txtQuestion.ScrollBars = ScrollBars.Vertical;
            this.txtQuestion.Size = new Size(385, 327);
            this.txtQuestion.TabIndex = 0;
            this.chbDontShowAgain.BackColor = Color.Transparent;
            this.chbDontShowAgain.Checked = false;
            this.chbDontShowAgain.Color = Color.Empty;
            this.chbDontShowAgain.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.chbDontShowAgain.Location = new Point(12, 347);
            this.chbDontShowAgain.Margin = new Padding(4, 5, 4, 5);
            this.chbDontShowAgain.Name = "chbDontShowAgain";
            this.chbDontShowAgain.RightToLeft = RightToLeft.Yes;
            this.chbDontShowAgain.Size = new Size(385, 24);
            this.chbDontShowAgain.TabIndex = 1;
            this.chbDontShowAgain.Title = "[دیگر این پیغام را نمایش نده]";
            this.chbDontShowAgain.TitleColor = Color.FromArgb(106, 123, 132);
            this.chbDontShowAgain.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnSabt.Anchor =  AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSabt.BackColor = Color.Transparent;
            this.btnSabt.CornerType = EnButtonCornerType.Left;
            this.btnSabt.Cursor = Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید](F5)";
            this.btnSabt.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new Point(188, 393);
            this.btnSabt.Margin = new Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = RightToLeft.Yes;
            this.btnSabt.Size = new Size(209, 30);
            this.btnSabt.TabIndex = 156;
            this.btnSabt.TabStop = false;
            this.btnSabt.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btnSabt.Type = EnButtonType.Apply;
            this.btnSabt.OnClick += this.btnSabt_OnClick;
            this.btn_cancel.Anchor =  AnchorStyles.Bottom | AnchorStyles.Left;
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = EnButtonCornerType.Left;
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف](Esc)";
            this.btn_cancel.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(12, 393);
            this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(156, 30);
            this.btn_cancel.TabIndex = 157;
            this.btn_cancel.TabStop = false;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.btn_cancel.Type = EnButtonType.Cancel;
            this.btn_cancel.OnClick += this.btn_cancel_OnClick;
            base.AutoScaleDimensions = new SizeF(8f, 20f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(409, 433);
            base.Controls.Add(this.btn_cancel);
            base.Controls.Add(this.btnSabt);
            base.Controls.Add(this.chbDontShowAgain);
            base.Controls.Add(this.txtQuestion);
            this.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmQuestionWithDontDisplayAgain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[پیغام سیستم]";
            this.FormClosed += new FormClosedEventHandler(frmQuestionWithDontDisplayAgain_FormClosed);
            this.KeyDown += new KeyEventHandler(frmQuestionWithDontDisplayAgain_KeyDown);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
