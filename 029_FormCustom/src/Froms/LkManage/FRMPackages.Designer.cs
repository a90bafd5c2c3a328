using System;

namespace FormCustom.Froms.LkManage
{
	partial class FRMPackages
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
			this.LBLTolid = new System.Windows.Forms.Label();
			this.BTNTolid = new System.Windows.Forms.Button();
			this.BTNApplication = new System.Windows.Forms.Button();
			this.LBLSoftware = new System.Windows.Forms.Label();
			this.BTNCancel = new System.Windows.Forms.Button();
			this.BTNHoghogh = new System.Windows.Forms.Button();
			this.Label4 = new System.Windows.Forms.Label();
			this.BTNCallerId = new System.Windows.Forms.Button();
			this.Label3 = new System.Windows.Forms.Label();
			this.BTNTarazo = new System.Windows.Forms.Button();
			this.Label2 = new System.Windows.Forms.Label();
			this.BTNBarcode = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.panelEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// LBLTolid
			// 
			this.LBLTolid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LBLTolid.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.LBLTolid.ForeColor = System.Drawing.Color.Blue;
			this.LBLTolid.Location = new System.Drawing.Point(147, 65);
			this.LBLTolid.Name = "LBLTolid";
			this.LBLTolid.Size = new System.Drawing.Size(303, 31);
			this.LBLTolid.TabIndex = 0;
			this.LBLTolid.Text = "سیستــــــــــــــــم تولیــــــــــد";
			// 
			// BTNTolid
			// 
			this.BTNTolid.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNTolid.ForeColor = System.Drawing.Color.Red;
			this.BTNTolid.Location = new System.Drawing.Point(19, 65);
			this.BTNTolid.Name = "BTNTolid";
			this.BTNTolid.Size = new System.Drawing.Size(122, 31);
			this.BTNTolid.TabIndex = 1;
			this.BTNTolid.Text = "Activate";
			this.BTNTolid.UseVisualStyleBackColor = true;
			this.BTNTolid.Click += new System.EventHandler(this.BTNTolid_Click);
			// 
			// BTNApplication
			// 
			this.BTNApplication.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNApplication.ForeColor = System.Drawing.Color.Red;
			this.BTNApplication.Location = new System.Drawing.Point(19, 22);
			this.BTNApplication.Name = "BTNApplication";
			this.BTNApplication.Size = new System.Drawing.Size(122, 31);
			this.BTNApplication.TabIndex = 3;
			this.BTNApplication.Text = "Activate";
			this.BTNApplication.UseVisualStyleBackColor = true;
			this.BTNApplication.Click += new System.EventHandler(this.BTNApplication_Click);
			// 
			// LBLSoftware
			// 
			this.LBLSoftware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LBLSoftware.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.LBLSoftware.ForeColor = System.Drawing.Color.Blue;
			this.LBLSoftware.Location = new System.Drawing.Point(147, 22);
			this.LBLSoftware.Name = "LBLSoftware";
			this.LBLSoftware.Size = new System.Drawing.Size(303, 31);
			this.LBLSoftware.TabIndex = 2;
			this.LBLSoftware.Text = "سیستـــــــم حســـــــــابـــــــداری";
			// 
			// BTNCancel
			// 
			this.BTNCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BTNCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.BTNCancel.Location = new System.Drawing.Point(0, 293);
			this.BTNCancel.Name = "BTNCancel";
			this.BTNCancel.Size = new System.Drawing.Size(467, 38);
			this.BTNCancel.TabIndex = 4;
			this.BTNCancel.Text = "خروج";
			this.BTNCancel.UseVisualStyleBackColor = true;
			this.BTNCancel.Click += new System.EventHandler(this.Button1_Click);
			// 
			// BTNHoghogh
			// 
			this.BTNHoghogh.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNHoghogh.ForeColor = System.Drawing.Color.Red;
			this.BTNHoghogh.Location = new System.Drawing.Point(19, 236);
			this.BTNHoghogh.Name = "BTNHoghogh";
			this.BTNHoghogh.Size = new System.Drawing.Size(122, 31);
			this.BTNHoghogh.TabIndex = 9;
			this.BTNHoghogh.Text = "Activate";
			this.BTNHoghogh.UseVisualStyleBackColor = true;
			this.BTNHoghogh.Click += new System.EventHandler(this.BTNHoghogh_Click);
			// 
			// Label4
			// 
			this.Label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Label4.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.Label4.ForeColor = System.Drawing.Color.Blue;
			this.Label4.Location = new System.Drawing.Point(147, 240);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(303, 31);
			this.Label4.TabIndex = 8;
			this.Label4.Text = "سیستـــــــم حـــــــــقوق و دستـــمــزد";
			// 
			// BTNCallerId
			// 
			this.BTNCallerId.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNCallerId.ForeColor = System.Drawing.Color.Red;
			this.BTNCallerId.Location = new System.Drawing.Point(19, 194);
			this.BTNCallerId.Name = "BTNCallerId";
			this.BTNCallerId.Size = new System.Drawing.Size(122, 31);
			this.BTNCallerId.TabIndex = 7;
			this.BTNCallerId.Text = "Activate";
			this.BTNCallerId.UseVisualStyleBackColor = true;
			this.BTNCallerId.Click += new System.EventHandler(this.BTNCallerId_Click);
			// 
			// Label3
			// 
			this.Label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Label3.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.Label3.ForeColor = System.Drawing.Color.Blue;
			this.Label3.Location = new System.Drawing.Point(147, 194);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(303, 31);
			this.Label3.TabIndex = 6;
			this.Label3.Text = "ارتبــــاط بـا مــــــودم کـــــالــرآی دی";
			// 
			// BTNTarazo
			// 
			this.BTNTarazo.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNTarazo.ForeColor = System.Drawing.Color.Red;
			this.BTNTarazo.Location = new System.Drawing.Point(19, 151);
			this.BTNTarazo.Name = "BTNTarazo";
			this.BTNTarazo.Size = new System.Drawing.Size(122, 31);
			this.BTNTarazo.TabIndex = 5;
			this.BTNTarazo.Text = "Activate";
			this.BTNTarazo.UseVisualStyleBackColor = true;
			this.BTNTarazo.Click += new System.EventHandler(this.BTNTarazo_Click);
			// 
			// Label2
			// 
			this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Label2.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.Label2.ForeColor = System.Drawing.Color.Blue;
			this.Label2.Location = new System.Drawing.Point(147, 151);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(303, 31);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "ارتبـــــــاط بـــا تـــــرازوی دیجیتــــال";
			// 
			// BTNBarcode
			// 
			this.BTNBarcode.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.BTNBarcode.ForeColor = System.Drawing.Color.Red;
			this.BTNBarcode.Location = new System.Drawing.Point(19, 108);
			this.BTNBarcode.Name = "BTNBarcode";
			this.BTNBarcode.Size = new System.Drawing.Size(122, 31);
			this.BTNBarcode.TabIndex = 3;
			this.BTNBarcode.Text = "Activate";
			this.BTNBarcode.UseVisualStyleBackColor = true;
			this.BTNBarcode.Click += new System.EventHandler(this.BTNBarcode_Click);
			// 
			// Label1
			// 
			this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Label1.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.Label1.ForeColor = System.Drawing.Color.Blue;
			this.Label1.Location = new System.Drawing.Point(147, 108);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(303, 31);
			this.Label1.TabIndex = 2;
			this.Label1.Text = "سیستــــــــــــم بـــــــارکـــــــد";
			// 
			// panelEx1
			// 
			this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.panelEx1.Controls.Add(this.BTNHoghogh);
			this.panelEx1.Controls.Add(this.BTNCancel);
			this.panelEx1.Controls.Add(this.Label4);
			this.panelEx1.Controls.Add(this.LBLSoftware);
			this.panelEx1.Controls.Add(this.BTNCallerId);
			this.panelEx1.Controls.Add(this.LBLTolid);
			this.panelEx1.Controls.Add(this.Label3);
			this.panelEx1.Controls.Add(this.Label1);
			this.panelEx1.Controls.Add(this.BTNTarazo);
			this.panelEx1.Controls.Add(this.BTNApplication);
			this.panelEx1.Controls.Add(this.Label2);
			this.panelEx1.Controls.Add(this.BTNBarcode);
			this.panelEx1.Controls.Add(this.BTNTolid);
			this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
			this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.panelEx1.Location = new System.Drawing.Point(0, 0);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Size = new System.Drawing.Size(467, 331);
			this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.panelEx1.Style.BorderWidth = 5;
			this.panelEx1.Style.CornerDiameter = 10;
			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelEx1.Style.GradientAngle = 90;
			this.panelEx1.TabIndex = 43;
			// 
			// FRMPackages
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(467, 332);
			this.Controls.Add(this.panelEx1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FRMPackages";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "فعال سازی بسته ها";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMPackages_FormClosed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMPackages_KeyDown);
			this.panelEx1.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

		internal System.Windows.Forms.Label LBLTolid;
		internal System.Windows.Forms.Button BTNTolid;
		internal System.Windows.Forms.Button BTNApplication;
		internal System.Windows.Forms.Label LBLSoftware;
		internal System.Windows.Forms.Button BTNCancel;
		internal System.Windows.Forms.Button BTNBarcode;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Button BTNTarazo;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.Button BTNCallerId;
		internal System.Windows.Forms.Label Label3;
		internal System.Windows.Forms.Button BTNHoghogh;
		internal System.Windows.Forms.Label Label4;
		internal DevComponents.DotNetBar.PanelEx panelEx1;
	}
}
