using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace AccountingUi.Report.UC
{
	[DesignerGenerated()]
	public partial class UCPercent : UserControl
	{

		//UserControl overrides dispose to clean up the component list.
		
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.Container components = null;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.UcHesabSelect1 = new UCPanel();
			this.PanelPrice = new Panel();
			this.Label3 = new Label();
			this.TXTPercent = new TextBox();
			this.PanelPrice.SuspendLayout();
			this.SuspendLayout();
			// 
			// UcHesabSelect1
			// 
			this.UcHesabSelect1.ContextGuid = null;
			this.UcHesabSelect1.Expand = true;
			this.UcHesabSelect1.HeaderText = "[درصد مشارکت]";
			this.UcHesabSelect1.HeaderText2 = null;
			this.UcHesabSelect1.IsShowPic = true;
			this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
			this.UcHesabSelect1.Name = "UcHesabSelect1";
			this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.UcHesabSelect1.Size = new System.Drawing.Size(513, 61);
			this.UcHesabSelect1.TabIndex = 2;
			this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			this.UcHesabSelect1.Resize += this.UcHesabSelect1_Resize;
			this.UcHesabSelect1.OnExpandEvent += this.UcHesabSelect1_OnCollapse;
			this.UcHesabSelect1.OnCollapseEvent += this.UcHesabSelect1_OnCollapse;
			// 
			// PanelPrice
			// 
			this.PanelPrice.BackColor = Color.Transparent;
			this.PanelPrice.Controls.Add(this.TXTPercent);
			this.PanelPrice.Controls.Add(this.Label3);
			this.PanelPrice.Location = new System.Drawing.Point(4, 33);
			this.PanelPrice.Name = "PanelPrice";
			this.PanelPrice.Size = new System.Drawing.Size(506, 28);
			this.PanelPrice.TabIndex = 12;
			// 
			// Label3
			// 
			this.Label3.AutoSize = true;
			this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
			this.Label3.Location = new System.Drawing.Point(377, 5);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(135, 16);
			this.Label3.TabIndex = 6;
			this.Label3.Text = "[درصد سود مشارکت :]";
			// 
			// TXTPercent
			// 
			this.TXTPercent.Location = new System.Drawing.Point(215, 4);
			this.TXTPercent.Name = "TXTPercent";
			this.TXTPercent.Size = new System.Drawing.Size(156, 20);
			this.TXTPercent.TabIndex = 7;
			this.TXTPercent.GotFocus += this.TXTPercent_GotFocus;
			this.TXTPercent.LostFocus += this.TXTPercent_LostFocus;
			// 
			// UCPercent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PanelPrice);
			this.Controls.Add(this.UcHesabSelect1);
			this.Name = "UCPercent";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(513, 62);
			this.PanelPrice.ResumeLayout(false);
			this.PanelPrice.PerformLayout();
			this.ResumeLayout(false);

		}
		internal UCPanel UcHesabSelect1;
		internal Label Label3;
		internal Panel PanelPrice;
		internal TextBox TXTPercent;
	}
}
