/*
 * A small right-to-left dialog offers three print buttons for the one accounting document
 * identified by SanadGuid. Each button opens a FRMGenericPrint window with the form's ContextGuid
 * and that GUID, and the three differ only in the StiType report they pass. Pressing Escape
 * cancels and closes the dialog, and closing it disposes it. The constructor and the click and key
 * handlers log exceptions through Serilog instead of letting them propagate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using FormCustom.UC;
using PrintV6.UI;
using Serilog;

namespace AccountingUi.SanadUi.Dialogs
{
    public class frmSanadCoverPrint : CacheBaseForm
    {
        #region private

        /// <summary>
        /// Set on the first Dispose call, so later calls return early and IsDisposed reports true
        /// even when base disposal threw.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private UcGroupBox ucGroupBox1;
        private UcButtons btnPrintKol;
        private UcButtons btnPrintMoein;
        private UcButtons btnPrintTajmieKol;

        #endregion

        #region Properties

        /// <summary>
        /// گروپ سند جاری
        /// </summary>
        public Guid SanadGuid { get; private set; }

        /// <summary>
        /// Declared with new, so only references typed as frmSanadCoverPrint see this combined
        /// value; calls through a Form reference use the base property.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _isDisposed; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true) itself, so any later disposal of the same form
                // stops here instead of disposing the components twice.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Constructor

        public frmSanadCoverPrint(string contextGuid, Guid _sanadGuid)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // If InitializeComponent throws, this line is skipped and SanadGuid stays
                // Guid.Empty.
                SanadGuid = _sanadGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion



        private void btnPrintKol_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Show(this) opens the print window modeless, with this dialog as its owner.
                new FRMGenericPrint(base.ContextGuid, PacketParser.Entities.StiType.Sanad_Kol, SanadGuid, 0, null).Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void btnPrintMoein_OnClick(object sender, EventArgs e)
        {
            try
            {
                new FRMGenericPrint(base.ContextGuid, PacketParser.Entities.StiType.Sanad_KolMoein, SanadGuid, 0, null).Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void btnPrintTajmieKol_OnClick(object sender, EventArgs e)
        {
            try
            {
                new FRMGenericPrint(base.ContextGuid, PacketParser.Entities.StiType.Sanad_KolTajmil, SanadGuid, 0, null).Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSanadCoverPrint_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // This works even while a button has focus, because KeyPreview is true in
                // InitializeComponent.
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSanadCoverPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #region Designer

        private void InitializeComponent()
        {
            this.ucGroupBox1 = new UcGroupBox();
            this.btnPrintKol = new UcButtons();
            this.btnPrintMoein = new UcButtons();
            this.btnPrintTajmieKol = new UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(13, 12);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(282, 236);
            this.ucGroupBox1.TabIndex = 1;
            this.ucGroupBox1.Title = "چاپ روکش سند";
            // 
            // btnPrintKol
            // 
            this.btnPrintKol.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btnPrintKol.BackColor = Color.Transparent;
            this.btnPrintKol.CornerType = default(EnButtonCornerType);
            this.btnPrintKol.DisplayText = "چاپ سند حسابداری در سطح کل";
            this.btnPrintKol.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintKol.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintKol.IsShowMoreDetails = false;
            this.btnPrintKol.Location = new Point(42, 66);
            this.btnPrintKol.Margin = new Padding(4, 5, 4, 5);
            this.btnPrintKol.Name = "btnPrintKol";
            this.btnPrintKol.RightToLeft = RightToLeft.Yes;
            this.btnPrintKol.Size = new Size(227, 46);
            this.btnPrintKol.TabIndex = 4;
            this.btnPrintKol.TitleFont = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.btnPrintKol.Type = default(EnButtonType);
            this.btnPrintKol.OnClick += new UcButtons.OnClickEventHandler(this.btnPrintKol_OnClick);
            // 
            // btnPrintMoein
            // 
            this.btnPrintMoein.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btnPrintMoein.BackColor = Color.Transparent;
            this.btnPrintMoein.CornerType = default(EnButtonCornerType);
            this.btnPrintMoein.DisplayText = "چاپ سند حسابداری در سطح کل و معین";
            this.btnPrintMoein.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintMoein.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintMoein.IsShowMoreDetails = false;
            this.btnPrintMoein.Location = new Point(42, 122);
            this.btnPrintMoein.Margin = new Padding(4, 5, 4, 5);
            this.btnPrintMoein.Name = "btnPrintMoein";
            this.btnPrintMoein.RightToLeft = RightToLeft.Yes;
            this.btnPrintMoein.Size = new Size(227, 46);
            this.btnPrintMoein.TabIndex = 4;
            this.btnPrintMoein.TitleFont = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.btnPrintMoein.Type = default(EnButtonType);
            this.btnPrintMoein.OnClick += new UcButtons.OnClickEventHandler(this.btnPrintMoein_OnClick);
            // 
            // btnPrintTajmieKol
            // 
            this.btnPrintTajmieKol.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btnPrintTajmieKol.BackColor = Color.Transparent;
            this.btnPrintTajmieKol.CornerType = default(EnButtonCornerType);
            this.btnPrintTajmieKol.DisplayText = "چاپ سند حسابداری به تجمیع کل";
            this.btnPrintTajmieKol.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintTajmieKol.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintTajmieKol.IsShowMoreDetails = false;
            this.btnPrintTajmieKol.Location = new Point(42, 178);
            this.btnPrintTajmieKol.Margin = new Padding(4, 5, 4, 5);
            this.btnPrintTajmieKol.Name = "btnPrintTajmieKol";
            this.btnPrintTajmieKol.RightToLeft = RightToLeft.Yes;
            this.btnPrintTajmieKol.Size = new Size(227, 46);
            this.btnPrintTajmieKol.TabIndex = 4;
            this.btnPrintTajmieKol.TitleFont = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.btnPrintTajmieKol.Type = default(EnButtonType);
            this.btnPrintTajmieKol.OnClick += new UcButtons.OnClickEventHandler(this.btnPrintTajmieKol_OnClick);
            // 
            // frmSanadCoverPrint
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(311, 257);
            this.Controls.Add(this.btnPrintTajmieKol);
            this.Controls.Add(this.btnPrintMoein);
            this.Controls.Add(this.btnPrintKol);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSanadCoverPrint";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmSanadCoverPrint_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmSanadCoverPrint_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
