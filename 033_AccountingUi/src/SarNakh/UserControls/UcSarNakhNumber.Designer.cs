using System.Windows.Forms;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.SarNakh.UserControls
{
	public partial class UcSarNakhNumber : UserControl
	{

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		internal Label Label46;
		internal TextBox txtNumber;
		internal Label Label52;

		private System.Windows.Forms.PictureBox picClose;
		internal System.Windows.Forms.ComboBox cmbTitle;
		private FormCustom.UC.UcGroupBox ucGroupBox1;
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			Label46 = new Label();
			txtNumber = new TextBox();
			Label52 = new Label();
			picClose = new System.Windows.Forms.PictureBox();
			ucGroupBox1 = new FormCustom.UC.UcGroupBox();
			cmbTitle = new System.Windows.Forms.ComboBox();
			(picClose as System.ComponentModel.ISupportInitialize).BeginInit();
			this.SuspendLayout();
			Label46.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label46.AutoSize = true;
			Label46.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
			Label46.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
			Label46.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
			Label46.Location = new System.Drawing.Point(381, 9);
			Label46.Name = "Label46";
			Label46.Size = new System.Drawing.Size(51, 20);
			Label46.TabIndex = 143;
			Label46.Text = "[عنوان:]";
			Label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			txtNumber.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			txtNumber.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
			txtNumber.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
			txtNumber.Location = new System.Drawing.Point(31, 6);
			txtNumber.Margin = new Padding(3, 4, 3, 4);
			txtNumber.Name = "txtNumber";
			txtNumber.Size = new System.Drawing.Size(151, 27);
			txtNumber.TabIndex = 3;
			txtNumber.Enter += new System.EventHandler(txtShaba1_Enter);
			txtNumber.Leave += new System.EventHandler(txtShaba1_Leave);
			Label52.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label52.AutoSize = true;
			Label52.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
			Label52.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
			Label52.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
			Label52.Location = new System.Drawing.Point(185, 9);
			Label52.Name = "Label52";
			Label52.Size = new System.Drawing.Size(52, 20);
			Label52.TabIndex = 138;
			Label52.Text = "[شماره:]";
			Label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			picClose.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
			picClose.Cursor = System.Windows.Forms.Cursors.Hand;
			picClose.Image = AccountingUi.Properties.Resources._19382678031536572522_321;
			picClose.Location = new System.Drawing.Point(4, 12);
			picClose.Name = "picClose";
			picClose.Size = new System.Drawing.Size(19, 15);
			picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			picClose.TabIndex = 148;
			picClose.TabStop = false;
			picClose.Click += new System.EventHandler(picClose_Click);
			ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
			ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
			ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
			ucGroupBox1.HeadHeight = 40;
			ucGroupBox1.IsShowHeader = false;
			ucGroupBox1.Location = new System.Drawing.Point(0, 0);
			ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
			ucGroupBox1.Name = "ucGroupBox1";
			ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			ucGroupBox1.Size = new System.Drawing.Size(438, 43);
			ucGroupBox1.TabIndex = 0;
			ucGroupBox1.Title = "        عنوان";
			cmbTitle.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			cmbTitle.Cursor = System.Windows.Forms.Cursors.Hand;
			cmbTitle.Font = new System.Drawing.Font("B Yekan", 9.75f);
			cmbTitle.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
			cmbTitle.Location = new System.Drawing.Point(243, 6);
			cmbTitle.Margin = new Padding(3, 4, 3, 4);
			cmbTitle.Name = "cmbTitle";
			cmbTitle.Size = new System.Drawing.Size(123, 28);
			cmbTitle.TabIndex = 1;
			base.AutoScaleDimensions = new System.Drawing.SizeF(8.0f, 20.0f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Transparent;
			base.Controls.Add(cmbTitle);
			base.Controls.Add(picClose);
			base.Controls.Add(Label46);
			base.Controls.Add(txtNumber);
			base.Controls.Add(Label52);
			base.Controls.Add(ucGroupBox1);
			Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
			base.Margin = new Padding(4, 5, 4, 5);
			base.Name = "UcSarNakhNumber";
			RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			base.Size = new System.Drawing.Size(438, 43);
			(picClose as System.ComponentModel.ISupportInitialize).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
