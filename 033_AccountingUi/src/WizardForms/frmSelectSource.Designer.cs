namespace AccountingUi.WizardForms;

partial class frmSelectSource
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectSource));
        this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
        this.lblBaje = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.lblAccounting = new System.Windows.Forms.Label();
        this.picBaje = new System.Windows.Forms.PictureBox();
        this.picAccounting = new System.Windows.Forms.PictureBox();
        this.picHotel = new System.Windows.Forms.PictureBox();
        this.lblHotel = new System.Windows.Forms.Label();
        this.panelEx3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picBaje)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.picAccounting)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.picHotel)).BeginInit();
        this.SuspendLayout();
        // 
        // panelEx3
        // 
        this.panelEx3.CanvasColor = System.Drawing.SystemColors.Control;
        this.panelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.panelEx3.Controls.Add(this.lblBaje);
        this.panelEx3.Controls.Add(this.label1);
        this.panelEx3.Controls.Add(this.lblHotel);
        this.panelEx3.Controls.Add(this.lblAccounting);
        this.panelEx3.Controls.Add(this.picBaje);
        this.panelEx3.Controls.Add(this.picHotel);
        this.panelEx3.Controls.Add(this.picAccounting);
        this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx3.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelEx3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.panelEx3.Location = new System.Drawing.Point(0, 0);
        this.panelEx3.Name = "panelEx3";
        this.panelEx3.Size = new System.Drawing.Size(622, 280);
        this.panelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.panelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.panelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.panelEx3.Style.BorderWidth = 5;
        this.panelEx3.Style.CornerDiameter = 10;
        this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.panelEx3.Style.GradientAngle = 90;
        this.panelEx3.TabIndex = 39;
        // 
        // lblBaje
        // 
        this.lblBaje.AutoSize = true;
        this.lblBaje.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblBaje.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.lblBaje.Location = new System.Drawing.Point(29, 232);
        this.lblBaje.Name = "lblBaje";
        this.lblBaje.Size = new System.Drawing.Size(226, 32);
        this.lblBaje.TabIndex = 4;
        this.lblBaje.Text = "حسابداری شعب نمونه";
        this.lblBaje.Click += new System.EventHandler(this.lblBaje_Click);
        this.lblBaje.MouseEnter += new System.EventHandler(this.lblBaje_MouseEnter);
        this.lblBaje.MouseLeave += new System.EventHandler(this.lblBaje_MouseLeave);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.label1.Location = new System.Drawing.Point(156, 23);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(311, 32);
        this.label1.TabIndex = 5;
        this.label1.Text = "لطفا نوع اجرای برنامه را مشخص نمایید";
        // 
        // lblAccounting
        // 
        this.lblAccounting.AutoSize = true;
        this.lblAccounting.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblAccounting.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.lblAccounting.Location = new System.Drawing.Point(339, 232);
        this.lblAccounting.Name = "lblAccounting";
        this.lblAccounting.Size = new System.Drawing.Size(255, 32);
        this.lblAccounting.TabIndex = 6;
        this.lblAccounting.Text = "نرم افزار حسابداری نمونه";
        this.lblAccounting.Click += new System.EventHandler(this.lblAccounting_Click);
        this.lblAccounting.MouseEnter += new System.EventHandler(this.lblAccounting_MouseEnter);
        this.lblAccounting.MouseLeave += new System.EventHandler(this.lblAccounting_MouseLeave);
        // 
        // picBaje
        // 
        this.picBaje.Cursor = System.Windows.Forms.Cursors.Hand;
        this.picBaje.Image = ((System.Drawing.Image)(resources.GetObject("picBaje.Image")));
        this.picBaje.Location = new System.Drawing.Point(67, 82);
        this.picBaje.Name = "picBaje";
        this.picBaje.Size = new System.Drawing.Size(147, 137);
        this.picBaje.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picBaje.TabIndex = 2;
        this.picBaje.TabStop = false;
        this.picBaje.Click += new System.EventHandler(this.picBaje_Click);
        // 
        // picAccounting
        // 
        this.picAccounting.Cursor = System.Windows.Forms.Cursors.Hand;
        this.picAccounting.Image = ((System.Drawing.Image)(resources.GetObject("picAccounting.Image")));
        this.picAccounting.Location = new System.Drawing.Point(403, 82);
        this.picAccounting.Name = "picAccounting";
        this.picAccounting.Size = new System.Drawing.Size(147, 137);
        this.picAccounting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picAccounting.TabIndex = 3;
        this.picAccounting.TabStop = false;
        this.picAccounting.Click += new System.EventHandler(this.picAccounting_Click);
        // 
        // picHotel
        // 
        this.picHotel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.picHotel.Location = new System.Drawing.Point(403, 286);
        this.picHotel.Name = "picHotel";
        this.picHotel.Size = new System.Drawing.Size(147, 137);
        this.picHotel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picHotel.TabIndex = 3;
        this.picHotel.TabStop = false;
        this.picHotel.Click += new System.EventHandler(this.lblHotel_Click);
        // 
        // lblHotel
        // 
        this.lblHotel.AutoSize = true;
        this.lblHotel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblHotel.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.lblHotel.Location = new System.Drawing.Point(345, 435);
        this.lblHotel.Name = "lblHotel";
        this.lblHotel.Size = new System.Drawing.Size(243, 32);
        this.lblHotel.TabIndex = 6;
        this.lblHotel.Text = "نرم افزار هتلداری نمونه";
        this.lblHotel.Click += new System.EventHandler(this.lblHotel_Click);
        this.lblHotel.MouseEnter += new System.EventHandler(this.lblHotel_MouseEnter);
        this.lblHotel.MouseLeave += new System.EventHandler(this.lblHotel_MouseLeave);
        // 
        // frmSelectSource
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(622, 480);
        this.Controls.Add(this.panelEx3);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "frmSelectSource";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSelectSource_KeyDown);
        this.panelEx3.ResumeLayout(false);
        this.panelEx3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picBaje)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.picAccounting)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.picHotel)).EndInit();
        this.ResumeLayout(false);
    }

    internal DevComponents.DotNetBar.PanelEx panelEx3;
    private System.Windows.Forms.Label lblBaje;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblAccounting;
    private System.Windows.Forms.PictureBox picBaje;
    private System.Windows.Forms.PictureBox picAccounting;
    private System.Windows.Forms.Label lblHotel;
    private System.Windows.Forms.PictureBox picHotel;
}
