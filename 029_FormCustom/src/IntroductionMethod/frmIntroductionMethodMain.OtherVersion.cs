/*
 * Shows a small borderless dialog for editing the name of one IntroductionMethodBusiness entity
 * and saving it. The constructor copies the entity's name into the text box. The save handler
 * fills the identity fields of a new record, writes the name back and saves asynchronously, then
 * closes with OK on success or shows the errors. KeyPreview lets Escape and F5 reach the cancel
 * and save buttons.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Business.Global;
using DevComponents.DotNetBar;
using FormCustom.UC;

namespace FormCustom.IntroductionMethod
{
    public class frmIntroductionMethodMain : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Entity supplied by the caller and edited in place, so a new Guid or name stays on the
        /// caller's object even when the save fails.
        /// </summary>
        private IntroductionMethodBusiness _cls;
        private IContainer components;
        private PanelEx pnlPublicInfoMaster;
        internal TextBox txtName;
        internal Label Label1;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;

        public frmIntroductionMethodMain(string contextGuid, IntroductionMethodBusiness _obj) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = _obj;
                // A null entity or null name leaves the box empty.
                txtName.Text = _cls?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // An empty Guid marks a new record, which gets a fresh Guid, timestamp and active
                // status; a record that already has a Guid keeps these.
                if (_cls.Guid == Guid.Empty)
                {
                    _cls.Guid = Guid.NewGuid();
                    _cls.Modified = DateTime.Now;
                    _cls.Status = true;
                }
                _cls.Name = txtName.Text;
                _cls.ServerStatus = ServerStatusForClient.DoDataBinding;
                // The save result is merged into res so the finally block can decide whether to
                // close.
                res.AddReturnedValue(await _cls.SaveAsync(system, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception is added to the same result, so it is reported like a failed save.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The form closes with OK only when neither the save nor an exception added an
                // error; otherwise it stays open for another try.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmIntroductionMethodMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // With KeyPreview on, these keys arrive even while the text box has focus, and
                // PerformClick runs the same handlers as the buttons.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pnlPublicInfoMaster = new PanelEx();
            txtName = new TextBox();
            Label1 = new Label();
            btnSabt = new UcButtons();
            btn_cancel = new UcButtons();
            pnlPublicInfoMaster.SuspendLayout();
            SuspendLayout();
            // 
            // pnlPublicInfoMaster
            // 
            pnlPublicInfoMaster.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlPublicInfoMaster.CanvasColor = Color.Transparent;
            pnlPublicInfoMaster.Controls.Add(txtName);
            pnlPublicInfoMaster.Controls.Add(Label1);
            pnlPublicInfoMaster.DisabledBackColor = Color.Empty;
            pnlPublicInfoMaster.Location = new Point(4, 11);
            pnlPublicInfoMaster.Margin = new Padding(4, 5, 4, 5);
            pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            pnlPublicInfoMaster.Size = new Size(360, 48);
            pnlPublicInfoMaster.Style.BackColor1.Color = Color.White;
            pnlPublicInfoMaster.Style.BackColor2.Color = Color.White;
            pnlPublicInfoMaster.Style.Border = eBorderType.SingleLine;
            pnlPublicInfoMaster.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            pnlPublicInfoMaster.Style.BorderWidth = 2;
            pnlPublicInfoMaster.Style.CornerDiameter = 10;
            pnlPublicInfoMaster.Style.CornerType = eCornerType.Rounded;
            pnlPublicInfoMaster.TabIndex = 152;
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
            txtName.Location = new Point(19, 12);
            txtName.Name = "txtName";
            txtName.Size = new Size(241, 26);
            txtName.TabIndex = 59;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold, GraphicsUnit.Point, 0);
            Label1.Location = new Point(265, 15);
            Label1.Name = "Label1";
            Label1.Size = new Size(83, 18);
            Label1.TabIndex = 63;
            Label1.Text = "عنوان وضعیت:";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnSabt
            // 
            btnSabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSabt.BackColor = Color.Transparent;
            btnSabt.CornerType = EnButtonCornerType.Round;
            btnSabt.Cursor = Cursors.Hand;
            btnSabt.DisplayText = "تایید (F5)";
            btnSabt.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new Point(21, 64);
            btnSabt.Margin = new Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = RightToLeft.Yes;
            btnSabt.Size = new Size(241, 30);
            btnSabt.TabIndex = 155;
            btnSabt.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSabt.Type = EnButtonType.Bold;
            btnSabt.OnClick += new UcButtons.OnClickEventHandler(btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_cancel.BackColor = Color.Transparent;
            btn_cancel.CornerType = EnButtonCornerType.Round;
            btn_cancel.Cursor = Cursors.Hand;
            btn_cancel.DisplayText = "انصراف (Esc)";
            btn_cancel.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new Point(21, 97);
            btn_cancel.Margin = new Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = RightToLeft.Yes;
            btn_cancel.Size = new Size(241, 30);
            btn_cancel.TabIndex = 156;
            btn_cancel.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btn_cancel.Type = EnButtonType.Normal;
            btn_cancel.OnClick += new UcButtons.OnClickEventHandler(btn_cancel_OnClick);
            // 
            // frmIntroductionMethodMain
            // 
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(368, 133);
            Controls.Add(btnSabt);
            Controls.Add(btn_cancel);
            Controls.Add(pnlPublicInfoMaster);
            Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmIntroductionMethodMain";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            KeyDown += new KeyEventHandler(frmIntroductionMethodMain_KeyDown);
            pnlPublicInfoMaster.ResumeLayout(false);
            pnlPublicInfoMaster.PerformLayout();
            ResumeLayout(false);
        }
    }
}
