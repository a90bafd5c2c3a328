/*
 * A WinForms user control for choosing a gift product and a gift count. Clicking the "..." button
 * opens the product list form and waits for it to close. The selected item's Guid is then used to
 * load the product, and its name is shown in the read-only text box. ContextGuid should be set
 * before the button is clicked, because it is passed to both the product form and the lookup.
 * Callers read or write the chosen name and count through TxtSelectGift and NudNumber.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting.Gift;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.DiscountCoupon.Uc
{
    public class UcSelectTypeGift : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtSelectGift;
        private System.Windows.Forms.Label lblSelect;
        private FormCustom.UC.UcButtons btnSelectGift;
        private System.Windows.Forms.NumericUpDown nudNumber;
        private System.Windows.Forms.Label lblCount;

        #region Properties
        public IMenuAccess Access { get; private set; } = null;
        public string TxtSelectGift
        {
            get
            {
                return txtSelectGift.Text;
            }
            set
            {
                txtSelectGift.Text = value;
            }
        }
        public decimal NudNumber
        {
            get
            {
                return nudNumber.Value;
            }
            set
            {
                // nudNumber has a Minimum of 1, so a value outside its Minimum/Maximum range makes
                // NumericUpDown throw ArgumentOutOfRangeException.
                nudNumber.Value = value;
            }
        }
        public GiftBusiness Cls { get; private set; }
        public string ContextGuid { get ; set ; }
        #endregion

        #region Constractor
        public async Task InitAsync(string contextGuid)
        {
        }
        public UcSelectTypeGift()
        {
            InitializeComponent();
        }
        #endregion

        #region Form Load And ....

        private void UcSelectTypeGift_Load(object sender, EventArgs e)
        {
        }
        #endregion

        private async void btnSelectGift_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the product list (goods and services), using this control's context
                // and access.
                var product = new Products.Product.FrmProductMain(ContextGuid, EnProductType.None, Access, null, null, "", "", false, true);
                var result = await product.ShowAsync(this);
                // The selection is read after the dialog closes, whatever the dialog returned.
                var selectId = product.SelectedItem.Guid;
                var data = await ProductBusiness.GetAsync(ContextGuid, selectId);
                // If the lookup returns null, Text is set to null, which the TextBox shows as an
                // empty string.
                txtSelectGift.Text = data?.Name;
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is only logged, and the text box keeps its
                // earlier value.
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtSelectGift = new System.Windows.Forms.TextBox();
            this.lblSelect = new System.Windows.Forms.Label();
            this.btnSelectGift = new FormCustom.UC.UcButtons();
            this.nudNumber = new System.Windows.Forms.NumericUpDown();
            this.lblCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSelectGift
            // 
            this.txtSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectGift.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.txtSelectGift.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtSelectGift.Location = new System.Drawing.Point(61, 61);
            this.txtSelectGift.Name = "txtSelectGift";
            this.txtSelectGift.ReadOnly = true;
            this.txtSelectGift.Size = new System.Drawing.Size(234, 26);
            this.txtSelectGift.TabIndex = 25;
            // 
            // lblSelect
            // 
            this.lblSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelect.AutoSize = true;
            this.lblSelect.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblSelect.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblSelect.Location = new System.Drawing.Point(302, 64);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(80, 18);
            this.lblSelect.TabIndex = 23;
            this.lblSelect.Text = "انتخاب هدیه: ";
            // 
            // btnSelectGift
            // 
            this.btnSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectGift.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectGift.CornerType = (FormCustom.UC.EnButtonCornerType)1;
            this.btnSelectGift.DisplayText = "...";
            this.btnSelectGift.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectGift.IsShowMoreDetails = true;
            this.btnSelectGift.Location = new System.Drawing.Point(4, 61);
            this.btnSelectGift.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnSelectGift.Name = "btnSelectGift";
            this.btnSelectGift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectGift.Size = new System.Drawing.Size(50, 29);
            this.btnSelectGift.TabIndex = 27;
            this.btnSelectGift.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectGift.Type = (FormCustom.UC.EnButtonType)0;
            this.btnSelectGift.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectGift_OnClick);
            // 
            // nudNumber
            // 
            this.nudNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudNumber.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.nudNumber.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.nudNumber.Location = new System.Drawing.Point(16, 107);
            this.nudNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumber.Name = "nudNumber";
            this.nudNumber.Size = new System.Drawing.Size(279, 26);
            this.nudNumber.TabIndex = 26;
            this.nudNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCount.AutoSize = true;
            this.lblCount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblCount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblCount.Location = new System.Drawing.Point(302, 109);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(75, 18);
            this.lblCount.TabIndex = 24;
            this.lblCount.Text = "تعداد هدیه: ";
            // 
            // UcSelectTypeGift
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Controls.Add(this.btnSelectGift);
            this.Controls.Add(this.nudNumber);
            this.Controls.Add(this.txtSelectGift);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblSelect);
            this.Name = "UcSelectTypeGift";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(396, 147);
            this.Load += new System.EventHandler(this.UcSelectTypeGift_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
