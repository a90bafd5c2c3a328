/*
 * Offers a small chooser over one installment group: each of two buttons opens a different editor
 * for the group Guid given to the constructor, and an OK result from that editor sets this
 * dialog's result to OK and closes it. Any other result keeps the chooser open. The context Guid
 * and the menu access object are passed unchanged to whichever editor opens. Handler exceptions
 * are caught and sent to WebErrorLog rather than rethrown.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Records.Aghsat;

namespace AccountingUi.Aghsat.AghsatM
{
    public class frmInstallmentDialog : AccountingBaseForm
    {
        #region Properties
        /// <summary>
        /// Set by the first Dispose call so that later calls return early, because the exit path
        /// can reach Dispose more than once.
        /// </summary>
        private bool _isDisposed;
        public Guid InstallmentGroupGuid { get; private set; }
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Reports disposed as soon as either the base form or the local flag says so.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion

        #region Core
        protected override void Dispose(bool disposing)
        {
            try
            {
                // btnExit_OnClick calls Close, which raises FormClosed and so Dispose(true), and
                // then calls Dispose() itself; this guard makes the second call a no-op.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex, "", nameof(Dispose));
            }
        }

        public frmInstallmentDialog(string contextGuid, Guid installmentGroupGuid, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                InstallmentGroupGuid = installmentGroupGuid;
                Access = _menu;
            }
            catch (Exception Ex)
            {
                // A failure here is only logged, so the caller still receives a form whose
                // controls may not all have been created.
                WebErrorLog.Instance.StartLog(Ex, "", ".ctor");
            }
        }

        #endregion

        #region Methods

        #endregion

        #region Events
        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                Close();
                Dispose();
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex, "", nameof(btnExit_OnClick));
            }
        }

        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 and F2 call PerformClick, so a shortcut and a mouse click run the same
                // handler.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnExit.PerformClick();
                        break;
                    case Keys.F1:
                        btnAghsat.PerformClick();
                        break;
                    case Keys.F2:
                        btnGroupEdit.PerformClick();
                        break;
                    case Keys.Enter:
                        // Enter acts only when a UcButtons has focus; in any other control it is
                        // ignored here.
                        if (ActiveControl is UcButtons)
                            ((UcButtons)ActiveControl).PerformClick();
                        break;
                }
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex, "", nameof(frmBankActivityDialog_KeyDown));
            }
        }

        private async void btnNaghd_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Only GroupGuid is set, and the other record fields keep their defaults.
                AghsatMRecord r = new AghsatMRecord { GroupGuid = InstallmentGroupGuid };

                CacheBaseForm frm = new FRMAghsamM_GroupEdit(ContextGuid, r, Access);

                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex, "", nameof(btnNaghd_OnClick));
            }
        }

        private async void btnHavale_OnClick(object sender, EventArgs e)
        {
            try
            {
                // If no group is found, g is null and TafsilGuid falls back to Guid.Empty.
                AghsatM_GroupBusiness g = await AghsatM_GroupBusiness.GetAsync(ContextGuid, InstallmentGroupGuid);

                AghsatMGroupRecord r = new AghsatMGroupRecord
                {
                    GroupGuid = InstallmentGroupGuid,
                    TafsilGuid = g?.TafsilGuid ?? Guid.Empty
                };

                frmInstallmentGroup frm = new frmInstallmentGroup(ContextGuid, r, Access, false);

                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex, "", nameof(btnHavale_OnClick));
            }
        }

        private void frmKhazaneDialog_Load(object sender, EventArgs e)
        {
            // Focusing the first option lets Enter open it right away through the key handler.
            btnAghsat.Focus();
        }


        #endregion

        #region Designer
        private System.ComponentModel.IContainer components;
        private UcButtons btnAghsat;
        private UcButtons btnGroupEdit;
        private UcButtons btnExit;
        private UcGroupBox pnlHeader;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// The handler names do not match the buttons: btnAghsat is wired to btnNaghd_OnClick and
        /// btnGroupEdit to btnHavale_OnClick. Both option buttons sit in flowLayoutPanel1, btnExit
        /// sits outside it, and pnlHeader fills the form behind them with its header hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInstallmentDialog));
            this.btnAghsat = new UcButtons();
            this.btnGroupEdit = new UcButtons();
            this.btnExit = new UcButtons();
            this.pnlHeader = new UcGroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAghsat
            // 
            this.btnAghsat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnAghsat.CornerType = EnButtonCornerType.None;
            this.btnAghsat.DisplayText = "[ویرایش تکی اقساط](F1)";
            this.btnAghsat.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAghsat.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnAghsat.IsShowMoreDetails = false;
            this.btnAghsat.Location = new System.Drawing.Point(6, 5);
            this.btnAghsat.Margin = new Padding(4, 5, 4, 5);
            this.btnAghsat.Name = "btnAghsat";
            this.btnAghsat.RightToLeft = RightToLeft.Yes;
            this.btnAghsat.Size = new System.Drawing.Size(222, 37);
            this.btnAghsat.TabIndex = 0;
            this.btnAghsat.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAghsat.Type = EnButtonType.Default;
            this.btnAghsat.OnClick += new UcButtons.OnClickEventHandler(this.btnNaghd_OnClick);
            // 
            // btnGroupEdit
            // 
            this.btnGroupEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnGroupEdit.CornerType = EnButtonCornerType.None;
            this.btnGroupEdit.DisplayText = "[ویرایش گروهی اقساط](F2)";
            this.btnGroupEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnGroupEdit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnGroupEdit.IsShowMoreDetails = false;
            this.btnGroupEdit.Location = new System.Drawing.Point(6, 52);
            this.btnGroupEdit.Margin = new Padding(4, 5, 4, 5);
            this.btnGroupEdit.Name = "btnGroupEdit";
            this.btnGroupEdit.RightToLeft = RightToLeft.Yes;
            this.btnGroupEdit.Size = new System.Drawing.Size(222, 37);
            this.btnGroupEdit.TabIndex = 1;
            this.btnGroupEdit.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnGroupEdit.Type = EnButtonType.Default;
            this.btnGroupEdit.OnClick += new UcButtons.OnClickEventHandler(this.btnHavale_OnClick);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnExit.CornerType = EnButtonCornerType.None;
            this.btnExit.DisplayText = "[انصراف]";
            this.btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new System.Drawing.Point(24, 282);
            this.btnExit.Margin = new Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = RightToLeft.Yes;
            this.btnExit.Size = new System.Drawing.Size(222, 37);
            this.btnExit.TabIndex = 1;
            this.btnExit.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Type = EnButtonType.Default;
            this.btnExit.OnClick += new UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.pnlHeader.HeadHeight = 40;
            this.pnlHeader.IsShowHeader = false;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.RightToLeft = RightToLeft.Yes;
            this.pnlHeader.Size = new System.Drawing.Size(263, 332);
            this.pnlHeader.TabIndex = 0;
            this.pnlHeader.Title = "        [عنوان]";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.flowLayoutPanel1.Controls.Add(this.btnAghsat);
            this.flowLayoutPanel1.Controls.Add(this.btnGroupEdit);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(19, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(232, 99);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // frmInstallmentDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(263, 332);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInstallmentDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[مشاهده اقساط]";
            this.FormClosed += new FormClosedEventHandler(this.frmBankActivityDialog_FormClosed);
            this.Load += new EventHandler(this.frmKhazaneDialog_Load);
            this.KeyDown += new KeyEventHandler(this.frmBankActivityDialog_KeyDown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
