using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.factor.UC
{
    public partial class UcChangeOrderSell
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal TextBox txtKasrRyal;
        internal Label label4;
        internal TextBox txtSoodPercent;
        internal TextBox txtPrice;
        internal Label label3;
        internal Label label2;
        internal TextBox txtOldPrice;
        internal Label lblPriceType;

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
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.txtKasrRyal = new TextBox();
            this.label4 = new Label();
            this.txtSoodPercent = new TextBox();
            this.txtPrice = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.txtOldPrice = new TextBox();
            this.lblPriceType = new Label();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = Color.Transparent;
            this.panelEx3.Controls.Add(this.txtKasrRyal);
            this.panelEx3.Controls.Add(this.label4);
            this.panelEx3.Controls.Add(this.txtSoodPercent);
            this.panelEx3.Controls.Add(this.txtPrice);
            this.panelEx3.Controls.Add(this.label3);
            this.panelEx3.Controls.Add(this.label2);
            this.panelEx3.Controls.Add(this.txtOldPrice);
            this.panelEx3.Controls.Add(this.lblPriceType);
            this.panelEx3.DisabledBackColor = Color.Empty;
            this.panelEx3.Dock = DockStyle.Fill;
            this.panelEx3.Location = new Point(0, 0);
            this.panelEx3.Margin = new Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new Size(631, 76);
            this.panelEx3.Style.BackColor1.Color = Color.White;
            this.panelEx3.Style.BackColor2.Color = Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 62;
            // 
            // txtKasrRyal
            // 
            this.txtKasrRyal.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.txtKasrRyal.Location = new Point(12, 7);
            this.txtKasrRyal.Margin = new Padding(3, 5, 3, 5);
            this.txtKasrRyal.MaxLength = 15;
            this.txtKasrRyal.Name = "txtKasrRyal";
            this.txtKasrRyal.Size = new Size(105, 42);
            this.txtKasrRyal.TabIndex = 65;
            this.txtKasrRyal.TextChanged += new System.EventHandler(this.txtKasrRyal_TextChanged);
            // 
            // label4
            // 
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(113, 9);
            this.label4.Name = "label4";
            this.label4.Size = new Size(69, 25);
            this.label4.TabIndex = 66;
            this.label4.Text = "[کسر ریال:]";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtSoodPercent
            // 
            this.txtSoodPercent.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.txtSoodPercent.Location = new Point(209, 6);
            this.txtSoodPercent.Margin = new Padding(3, 5, 3, 5);
            this.txtSoodPercent.MaxLength = 3;
            this.txtSoodPercent.Name = "txtSoodPercent";
            this.txtSoodPercent.Size = new Size(52, 42);
            this.txtSoodPercent.TabIndex = 64;
            this.txtSoodPercent.TextChanged += new System.EventHandler(this.txtSoodPercent_TextChanged);
            this.txtSoodPercent.Leave += new System.EventHandler(this.txtSoodPercent_Leave);
            // 
            // txtPrice
            // 
            this.txtPrice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPrice.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.txtPrice.Location = new Point(267, 40);
            this.txtPrice.Margin = new Padding(3, 5, 3, 5);
            this.txtPrice.MaxLength = 150;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(222, 42);
            this.txtPrice.TabIndex = 63;
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(187, 10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(28, 36);
            this.label3.TabIndex = 61;
            this.label3.Text = "%";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new Point(504, 36);
            this.label2.Name = "label2";
            this.label2.Size = new Size(126, 34);
            this.label2.TabIndex = 62;
            this.label2.Text = "[قیمت فروش جدید:]";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtOldPrice
            // 
            this.txtOldPrice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtOldPrice.Enabled = false;
            this.txtOldPrice.Font = new Font("B Titr", 9.75F, FontStyle.Bold);
            this.txtOldPrice.Location = new Point(267, 6);
            this.txtOldPrice.Margin = new Padding(3, 5, 3, 5);
            this.txtOldPrice.MaxLength = 150;
            this.txtOldPrice.Name = "txtOldPrice";
            this.txtOldPrice.Size = new Size(222, 42);
            this.txtOldPrice.TabIndex = 60;
            // 
            // lblPriceType
            // 
            this.lblPriceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblPriceType.BackColor = Color.Transparent;
            this.lblPriceType.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.lblPriceType.ImeMode = ImeMode.NoControl;
            this.lblPriceType.Location = new Point(495, 4);
            this.lblPriceType.Name = "lblPriceType";
            this.lblPriceType.Size = new Size(137, 34);
            this.lblPriceType.TabIndex = 59;
            this.lblPriceType.Text = "-----";
            this.lblPriceType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // UcChangeOrderSell
            // 
            this.AutoScaleDimensions = new SizeF(12F, 30F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.Controls.Add(this.panelEx3);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcChangeOrderSell";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(631, 76);
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
