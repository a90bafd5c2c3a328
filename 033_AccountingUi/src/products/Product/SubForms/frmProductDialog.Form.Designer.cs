namespace AccountingUi.Products.Product.SubForms
{
    public partial class frmProductDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _accessToken?.Cancel();
                _accessToken?.Dispose();
                _accessToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(frmProductDialog));
            this.btnExit = new FormCustom.UC.UcButtons();
            this.pnlHeader = new FormCustom.UC.UcGroupBox();
            this.btnSimple = new FormCustom.UC.UcDialogActivity();
            this.btnComposite = new FormCustom.UC.UcDialogActivity();
            this.btnAttribute = new FormCustom.UC.UcDialogActivity();
            this.btnGold = new FormCustom.UC.UcDialogActivity();
            base.SuspendLayout();
            //
            // btnExit
            //
            this.btnExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnExit.CornerType = FormCustom.UC.EnButtonCornerType.All;
            this.btnExit.DisplayText = "[انصراف](Esc)";
            this.btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.Id = 0;
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new System.Drawing.Point(24, 370);
            this.btnExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnExit.Size = new System.Drawing.Size(296, 37);
            this.btnExit.TabIndex = 4;
            this.btnExit.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Type = FormCustom.UC.EnButtonType.None;
            this.btnExit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            //
            // pnlHeader
            //
            this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.pnlHeader.HeadHeight = 40;
            this.pnlHeader.IsShowHeader = false;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.pnlHeader.Size = new System.Drawing.Size(344, 420);
            this.pnlHeader.TabIndex = 5;
            this.pnlHeader.Title = "        [عنوان]";
            //
            // btnSimple
            //
            this.btnSimple.BackColor = System.Drawing.Color.Transparent;
            this.btnSimple.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSimple.Icon = global::AccountingUi.Properties.Resources.Simple_product;
            this.btnSimple.Location = new System.Drawing.Point(13, 14);
            this.btnSimple.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSimple.Name = "btnSimple";
            this.btnSimple.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSimple.ShortCut = "F1";
            this.btnSimple.Size = new System.Drawing.Size(321, 57);
            this.btnSimple.TabIndex = 0;
            this.btnSimple.Tag = ((short)(0));
            this.btnSimple.Title = "[کالای عمومی (ساده)]";
            this.btnSimple.OnClick += new System.Func<short, System.Threading.Tasks.Task>(this.btnSimple_OnClick);
            //
            // btnComposite
            //
            this.btnComposite.BackColor = System.Drawing.Color.Transparent;
            this.btnComposite.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnComposite.Icon = global::AccountingUi.Properties.Resources.Compound;
            this.btnComposite.Location = new System.Drawing.Point(13, 76);
            this.btnComposite.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnComposite.Name = "btnComposite";
            this.btnComposite.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnComposite.ShortCut = "F2";
            this.btnComposite.Size = new System.Drawing.Size(321, 57);
            this.btnComposite.TabIndex = 1;
            this.btnComposite.Tag = ((short)(0));
            this.btnComposite.Title = "[کالای مرکب]";
            this.btnComposite.OnClick += new System.Func<short, System.Threading.Tasks.Task>(this.btnSimple_OnClick);
            //
            // btnAttribute
            //
            this.btnAttribute.BackColor = System.Drawing.Color.Transparent;
            this.btnAttribute.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAttribute.Icon = global::AccountingUi.Properties.Resources.Product_diversity;
            this.btnAttribute.Location = new System.Drawing.Point(13, 137);
            this.btnAttribute.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAttribute.Name = "btnAttribute";
            this.btnAttribute.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAttribute.ShortCut = "F3";
            this.btnAttribute.Size = new System.Drawing.Size(321, 57);
            this.btnAttribute.TabIndex = 2;
            this.btnAttribute.Tag = ((short)(0));
            this.btnAttribute.Title = "[کالای تنوع دار]";
            this.btnAttribute.OnClick += new System.Func<short, System.Threading.Tasks.Task>(this.btnSimple_OnClick);
            //
            // btnGold
            //
            this.btnGold.BackColor = System.Drawing.Color.Transparent;
            this.btnGold.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnGold.Icon = global::AccountingUi.Properties.Resources.Gold_and_jewelry;
            this.btnGold.Location = new System.Drawing.Point(13, 198);
            this.btnGold.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnGold.Name = "btnGold";
            this.btnGold.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnGold.ShortCut = "F4";
            this.btnGold.Size = new System.Drawing.Size(321, 57);
            this.btnGold.TabIndex = 3;
            this.btnGold.Tag = ((short)(0));
            this.btnGold.Title = "[طلا و جواهر]";
            this.btnGold.OnClick += new System.Func<short, System.Threading.Tasks.Task>(this.btnSimple_OnClick);
            //
            // frmProductDialog
            //
            base.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            base.ClientSize = new System.Drawing.Size(344, 420);
            base.Controls.Add(this.btnGold);
            base.Controls.Add(this.btnAttribute);
            base.Controls.Add(this.btnComposite);
            base.Controls.Add(this.btnSimple);
            base.Controls.Add(this.btnExit);
            base.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmProductDialog";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[انتخاب نوع کالا]";
            this.FormClosed +=
                new System.Windows.Forms.FormClosedEventHandler(this.frmBankActivityDialog_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmBankActivityDialog_KeyDown);
            this.Load += new System.EventHandler(this.frmProductDialog_Load);
            base.ResumeLayout(false);
        }

        #endregion

        private FormCustom.UC.UcButtons btnExit;
        private FormCustom.UC.UcGroupBox pnlHeader;
        private FormCustom.UC.UcDialogActivity btnSimple;
        private FormCustom.UC.UcDialogActivity btnComposite;
        private FormCustom.UC.UcDialogActivity btnAttribute;
        private FormCustom.UC.UcDialogActivity btnGold;
    }
}
