#pragma warning disable CS1591

namespace AccountingUi.factor.Sell
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMQuestionPeykSalon : FormCustom.AccountingBaseForm
    {

        #region  Windows Form Designer generated code 

        public FRMQuestionPeykSalon(string contextGuid) : base(contextGuid)
        {
            try
            {

                InitializeComponent();
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        //Form overrides dispose to clean up the component list.

        private bool _isDisposed;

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

                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        internal global::System.Windows.Forms.Button BTNPeyk;
        internal global::System.Windows.Forms.Button BTNSalon;
        internal global::System.Windows.Forms.Button BTNBiron;
        private System.ComponentModel.Container components = null;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.BTNPeyk = new global::System.Windows.Forms.Button();
            this.BTNSalon = new global::System.Windows.Forms.Button();
            this.BTNBiron = new global::System.Windows.Forms.Button();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNPeyk
            // 
            this.BTNPeyk.Font = new global::System.Drawing.Font("B Titr", 12F, (global::System.Drawing.FontStyle)(global::System.Drawing.FontStyle.Bold), global::System.Drawing.GraphicsUnit.Point, 178);
            this.BTNPeyk.ForeColor = global::System.Drawing.Color.Blue;
            this.BTNPeyk.Location = new global::System.Drawing.Point(18, 18);
            this.BTNPeyk.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNPeyk.Name = "BTNPeyk";
            this.BTNPeyk.Size = new global::System.Drawing.Size(396, 66);
            this.BTNPeyk.TabIndex = 0;
            this.BTNPeyk.Text = "[پیک]";
            this.BTNPeyk.UseVisualStyleBackColor = true;
            this.BTNPeyk.Click += new System.EventHandler(this.BTNPeyk_Click);
            // 
            // BTNSalon
            // 
            this.BTNSalon.Font = new global::System.Drawing.Font("B Titr", 12F, (global::System.Drawing.FontStyle)(global::System.Drawing.FontStyle.Bold), global::System.Drawing.GraphicsUnit.Point, 178);
            this.BTNSalon.ForeColor = global::System.Drawing.Color.Blue;
            this.BTNSalon.Location = new global::System.Drawing.Point(18, 98);
            this.BTNSalon.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNSalon.Name = "BTNSalon";
            this.BTNSalon.Size = new global::System.Drawing.Size(396, 66);
            this.BTNSalon.TabIndex = 0;
            this.BTNSalon.Text = "[سالن]";
            this.BTNSalon.UseVisualStyleBackColor = true;
            this.BTNSalon.Click += new System.EventHandler(this.BTNSalon_Click);
            // 
            // BTNBiron
            // 
            this.BTNBiron.Font = new global::System.Drawing.Font("B Titr", 12F, (global::System.Drawing.FontStyle)(global::System.Drawing.FontStyle.Bold), global::System.Drawing.GraphicsUnit.Point, 178);
            this.BTNBiron.ForeColor = global::System.Drawing.Color.Blue;
            this.BTNBiron.Location = new global::System.Drawing.Point(18, 175);
            this.BTNBiron.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNBiron.Name = "BTNBiron";
            this.BTNBiron.Size = new global::System.Drawing.Size(396, 66);
            this.BTNBiron.TabIndex = 1;
            this.BTNBiron.Text = "[بیرون]";
            this.BTNBiron.UseVisualStyleBackColor = true;
            this.BTNBiron.Click += new System.EventHandler(this.BTNBiron_Click);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNBiron);
            this.PanelEx1.Controls.Add(this.BTNPeyk);
            this.PanelEx1.Controls.Add(this.BTNSalon);
            this.PanelEx1.DisabledBackColor = global::System.Drawing.Color.Empty;
            this.PanelEx1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new global::System.Drawing.Point(0, 0);
            this.PanelEx1.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new global::System.Drawing.Size(432, 254);
            this.PanelEx1.Style.Alignment = global::System.Drawing.StringAlignment.Center;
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
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(432, 254);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMQuestionPeykSalon";
            this.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "نحوه بسته بندی";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMQuestionPeykSalon_FormClosed);
            this.Load += new System.EventHandler(this.FRMQuestionPeykSalon_Load);
            this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(FRMQuestionPeykSalon_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
