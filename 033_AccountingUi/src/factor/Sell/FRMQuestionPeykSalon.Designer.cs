using System;
using FormCustom;
using Serilog;

namespace AccountingUi.factor.Sell
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class FRMQuestionPeykSalon
    {
        private bool _isDisposed;
        //Form overrides dispose to clean up the component list.
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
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

        //Required by the Windows Form Designer

        private System.ComponentModel.Container components = null;
        internal System.Windows.Forms.Button BTNPeyk;
        internal System.Windows.Forms.Button BTNSalon;
        internal System.Windows.Forms.Button BTNBiron;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.BTNPeyk = new System.Windows.Forms.Button();
            this.BTNSalon = new System.Windows.Forms.Button();
            this.BTNBiron = new System.Windows.Forms.Button();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNPeyk
            // 
            this.BTNPeyk.Font = new System.Drawing.Font("B Titr", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.BTNPeyk.ForeColor = System.Drawing.Color.Blue;
            this.BTNPeyk.Location = new System.Drawing.Point(18, 18);
            this.BTNPeyk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNPeyk.Name = "BTNPeyk";
            this.BTNPeyk.Size = new System.Drawing.Size(396, 66);
            this.BTNPeyk.TabIndex = 0;
            this.BTNPeyk.Text = "[پیک]";
            this.BTNPeyk.UseVisualStyleBackColor = true;
            this.BTNPeyk.Click += new System.EventHandler(this.BTNPeyk_Click);
            // 
            // BTNSalon
            // 
            this.BTNSalon.Font = new System.Drawing.Font("B Titr", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.BTNSalon.ForeColor = System.Drawing.Color.Blue;
            this.BTNSalon.Location = new System.Drawing.Point(18, 98);
            this.BTNSalon.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNSalon.Name = "BTNSalon";
            this.BTNSalon.Size = new System.Drawing.Size(396, 66);
            this.BTNSalon.TabIndex = 0;
            this.BTNSalon.Text = "[سالن]";
            this.BTNSalon.UseVisualStyleBackColor = true;
            this.BTNSalon.Click += new System.EventHandler(this.BTNSalon_Click);
            // 
            // BTNBiron
            // 
            this.BTNBiron.Font = new System.Drawing.Font("B Titr", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.BTNBiron.ForeColor = System.Drawing.Color.Blue;
            this.BTNBiron.Location = new System.Drawing.Point(18, 175);
            this.BTNBiron.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNBiron.Name = "BTNBiron";
            this.BTNBiron.Size = new System.Drawing.Size(396, 66);
            this.BTNBiron.TabIndex = 1;
            this.BTNBiron.Text = "[بیرون]";
            this.BTNBiron.UseVisualStyleBackColor = true;
            this.BTNBiron.Click += new System.EventHandler(this.BTNBiron_Click);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNBiron);
            this.PanelEx1.Controls.Add(this.BTNPeyk);
            this.PanelEx1.Controls.Add(this.BTNSalon);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(432, 254);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 2;
            // 
            // FRMQuestionPeykSalon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9f, 20f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 254);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMQuestionPeykSalon";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "نحوه بسته بندی";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMQuestionPeykSalon_FormClosed);
            this.Load += new System.EventHandler(this.FRMQuestionPeykSalon_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMQuestionPeykSalon_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
