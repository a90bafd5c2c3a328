using System;
using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace AccountingUi.Report.UC
{
	[DesignerGenerated()]
	public partial class UCPRDGroup : UserControl
	{

		//UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.UcHesabSelect1 = new UCPanel();
			this.PanelDescriptionMai = new Panel();
			this.LBLCount = new Label();
			this.CMBGroup = new ComboBox();
			this.ProductsgroupBindingSource = new BindingSource(this.components);
			this.Label1 = new Label();
			this.PanelDescriptionMai.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ProductsgroupBindingSource).BeginInit();
			this.SuspendLayout();
			// 
			// UcHesabSelect1
			// 
			this.UcHesabSelect1.ContextGuid = null;
			this.UcHesabSelect1.Expand = true;
			this.UcHesabSelect1.HeaderText = "[گروه کالا]";
			this.UcHesabSelect1.HeaderText2 = null;
			this.UcHesabSelect1.IsShowPic = true;
			this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
			this.UcHesabSelect1.Name = "UcHesabSelect1";
			this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.UcHesabSelect1.Size = new System.Drawing.Size(513, 62);
			this.UcHesabSelect1.TabIndex = 2;
			this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			this.UcHesabSelect1.OnExpandEvent += this.UCPRDGroup1_OnExpand;
			this.UcHesabSelect1.OnCollapseEvent += this.UCPRDGroup1_OnCollapse;
			this.UcHesabSelect1.Resize += this.UCPRDGroup1_Resized;
			// 
			// PanelDescriptionMai
			// 
			this.PanelDescriptionMai.BackColor = Color.Transparent;
			this.PanelDescriptionMai.Controls.Add(this.LBLCount);
			this.PanelDescriptionMai.Controls.Add(this.CMBGroup);
			this.PanelDescriptionMai.Controls.Add(this.Label1);
			this.PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
			this.PanelDescriptionMai.Name = "PanelDescriptionMai";
			this.PanelDescriptionMai.Size = new System.Drawing.Size(513, 30);
			this.PanelDescriptionMai.TabIndex = 3;
			// 
			// LBLCount
			// 
			this.LBLCount.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.LBLCount.BackColor = Color.Transparent;
			this.LBLCount.Font = new System.Drawing.Font("B Titr", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			this.LBLCount.ForeColor = Color.Blue;
			this.LBLCount.Location = new System.Drawing.Point(8, 3);
			this.LBLCount.Name = "LBLCount";
			this.LBLCount.Size = new System.Drawing.Size(263, 23);
			this.LBLCount.TabIndex = 2;
			this.LBLCount.Text = "-";
			this.LBLCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CMBGroup
			// 
			this.CMBGroup.Cursor = Cursors.Hand;
			this.CMBGroup.DataSource = this.ProductsgroupBindingSource;
			this.CMBGroup.DisplayMember = "FullGroupParentName";
			this.CMBGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CMBGroup.FormattingEnabled = true;
			this.CMBGroup.Location = new System.Drawing.Point(277, 3);
			this.CMBGroup.Name = "CMBGroup";
			this.CMBGroup.Size = new System.Drawing.Size(170, 21);
			this.CMBGroup.TabIndex = 1;
			this.CMBGroup.ValueMember = "Guid";
			this.CMBGroup.SelectedIndexChanged += this.CMBGroup_SelectedIndexChanged;
			// 
			// ProductsgroupBindingSource
			// 
			this.ProductsgroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
			// 
			// Label1
			// 
			this.Label1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.Label1.BackColor = Color.Transparent;
			this.Label1.Location = new System.Drawing.Point(453, 1);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(58, 23);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "[گروه کالا :]";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// UCPRDGroup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PanelDescriptionMai);
			this.Controls.Add(this.UcHesabSelect1);
			this.Name = "UCPRDGroup";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(513, 63);
			this.PanelDescriptionMai.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ProductsgroupBindingSource).EndInit();
			this.ResumeLayout(false);

		}
		internal UCPanel UcHesabSelect1;
		internal Panel PanelDescriptionMai;
		internal Label Label1;
		internal ComboBox CMBGroup;
		internal BindingSource ProductsgroupBindingSource;
		internal Label LBLCount;
	}
}
