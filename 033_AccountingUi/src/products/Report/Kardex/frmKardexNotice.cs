/*
 * Shows a modal notice that offers three ways out: continue, cancel, or go back and correct
 * documents. Continue closes with DialogResult.OK and Cancel closes with DialogResult.Cancel. Fix
 * opens frmParentAggregator, which hosts a conflict form built from ConflictList and a success
 * form, then closes with OK. F5, F6 and Esc press the matching buttons, and closing the form
 * disposes it at once. Every handler catches exceptions and logs them through Serilog rather than
 * letting them escape.
 */
using FormCustom;
using FormCustom.UC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Hesab.ErrorForms;
using AccountingDal.Fendador;
using Serilog;

namespace AccountingUi.Products.Report.Kardex
{
    public class frmKardexNotice : AccountingBaseForm
    {
        /// <summary>
        /// Set when Dispose first runs, so any later Dispose call returns without touching
        /// components or the base form again.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private Label label1;
        private UcButtons btnFix;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        public List<clsMoghayerat36> ConflictList { get; private set; }
        /// <summary>
        /// Returns true as soon as this form's Dispose has started, even before base disposal
        /// finishes.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true), so a later Dispose from the caller ends
                // here.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        public frmKardexNotice(string contextGuid, List<clsMoghayerat36> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Set after InitializeComponent, so if that call throws, ConflictList stays null
                // and the error is only logged.
                ConflictList = list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        private void btnFix_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Both forms get this dialog's ContextGuid, and the conflict form gets the same
                // ConflictList instance. The short values and ReturnedState flags go to the
                // aggregator unchanged.
                var list = new List<Tuple<Form, short, PacketParser.Entities.ReturnedState>>
                {

                    new Tuple<Form, short, PacketParser.Entities.ReturnedState>(new frmMoghayerat36(ContextGuid,ConflictList), (short)1, PacketParser.Entities.ReturnedState.PettyCashDelete | PacketParser.Entities.ReturnedState.Sell | PacketParser.Entities.ReturnedState.ChequeDelete),//Moghayerat36
                    new Tuple<Form, short, PacketParser.Entities.ReturnedState>(new FrmSucess(ContextGuid), (short)2, PacketParser.Entities.ReturnedState.SaveSucess),


                };

                var frm = new frmParentAggregator(ContextGuid, list);
                frm.ShowDialog(this);

                // This runs whatever the aggregator dialog returned, so the caller gets OK for
                // both Fix and Continue.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        private void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Forms shown with ShowDialog are not disposed on close, so this disposes it explicitly.
        /// </summary>
        private void frmKardexNotice_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);


        private void frmKardexNotice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Any other key is ignored.
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        {
                            btnOk.PerformClick();
                            break;
                        }
                    case Keys.F6:
                        {
                            btnFix.PerformClick();
                            break;
                        }
                    case Keys.Escape:
                        {
                            btnCancel.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// All three buttons are anchored bottom, left and right, so they stretch with the form's
        /// width.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmKardexNotice));
            label1 = new Label();
            btnFix = new UcButtons();
            btnCancel = new UcButtons();
            btnOk = new UcButtons();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, 178);
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(357, 219);
            label1.TabIndex = 0;
            label1.Text = resources.GetString("label1.Text");
            // 
            // btnFix
            // 
            btnFix.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnFix.BackColor = Color.Transparent;
            btnFix.CornerType = EnButtonCornerType.Rounded;
            btnFix.Cursor = Cursors.Hand;
            btnFix.DisplayText = "[بازگشت و اصلاح اسناد (F6)]";
            btnFix.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnFix.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnFix.IsShowMoreDetails = false;
            btnFix.Location = new Point(13, 253);
            btnFix.Margin = new Padding(4, 5, 4, 5);
            btnFix.Name = "btnFix";
            btnFix.RightToLeft = RightToLeft.Yes;
            btnFix.Size = new Size(351, 55);
            btnFix.TabIndex = 155;
            btnFix.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnFix.Type = EnButtonType.Primary;
            btnFix.OnClick += new UcButtons.OnClickEventHandler(btnFix_OnClick);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnCancel.BackColor = Color.Transparent;
            btnCancel.CornerType = EnButtonCornerType.Rounded;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.DisplayText = "[انصراف (Esc)]";
            btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new Point(13, 312);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = RightToLeft.Yes;
            btnCancel.Size = new Size(351, 55);
            btnCancel.TabIndex = 156;
            btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnCancel.Type = EnButtonType.Secondary;
            btnCancel.OnClick += new UcButtons.OnClickEventHandler(btnCancel_OnClick);
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnOk.BackColor = Color.Transparent;
            btnOk.CornerType = EnButtonCornerType.Rounded;
            btnOk.Cursor = Cursors.Hand;
            btnOk.DisplayText = "[تایید و ادامه (F5)]";
            btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new Point(13, 195);
            btnOk.Margin = new Padding(4, 5, 4, 5);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = RightToLeft.Yes;
            btnOk.Size = new Size(351, 55);
            btnOk.TabIndex = 155;
            btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnOk.Type = EnButtonType.Primary;
            btnOk.OnClick += new UcButtons.OnClickEventHandler(btnOk_OnClick);
            // 
            // frmKardexNotice
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(381, 373);
            Controls.Add(btnOk);
            Controls.Add(btnFix);
            Controls.Add(btnCancel);
            Controls.Add(label1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmKardexNotice";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[تذکر]";
            FormClosed += new FormClosedEventHandler(frmKardexNotice_FormClosed);
            KeyDown += new KeyEventHandler(frmKardexNotice_KeyDown);
            ResumeLayout(false);
        }
    }
}
