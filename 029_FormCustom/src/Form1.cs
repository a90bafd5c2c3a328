/*
 * A blank 800 by 450 window with font-based scaling that disposes its component container along
 * with itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom
{
    public class Form1 : Form
    {
		private IContainer components;

		public Form1()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			this.components?.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(800, 450);
			this.Name = "Form1";
			this.Text = "Form1";
			this.ResumeLayout(false);
		}
	}
}
