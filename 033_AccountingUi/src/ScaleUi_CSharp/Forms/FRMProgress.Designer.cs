namespace ScaleUi_CSharp.Forms
{
    partial class FRMProgress : global::System.Windows.Forms.Form
    {
        #region "ویژگی های فرم"

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelEx1 = new global::DevComponents.DotNetBar.PanelEx();
            Label2 = new global::System.Windows.Forms.Label();
            Label1 = new global::System.Windows.Forms.Label();
            ProgressBar1 = new global::System.Windows.Forms.ProgressBar();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = global::System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(Label2);
            PanelEx1.Controls.Add(Label1);
            PanelEx1.Controls.Add(ProgressBar1);
            PanelEx1.DisabledBackColor = global::System.Drawing.Color.Empty;
            PanelEx1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            PanelEx1.Font = new global::System.Drawing.Font("Tahoma", (float)8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, (byte)178);
            PanelEx1.Location = new global::System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new global::System.Drawing.Size(503, 138);
            PanelEx1.Style.Alignment = global::System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.BorderWidth = 5;
            PanelEx1.Style.CornerDiameter = 10;
            PanelEx1.Style.ForeColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 10;
            // 
            // Label2
            // 
            Label2.Font = new global::System.Drawing.Font("B Titr", (float)12f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, (byte)178);
            Label2.ForeColor = global::System.Drawing.Color.Blue;
            Label2.Location = new global::System.Drawing.Point(11, 41);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(479, 31);
            Label2.TabIndex = 2;
            Label2.Text = "سیستم در حال ثبت اطلاعات میباشد ....";
            // 
            // Label1
            // 
            Label1.Font = new global::System.Drawing.Font("B Titr", (float)12f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, (byte)178);
            Label1.ForeColor = global::System.Drawing.Color.Blue;
            Label1.Location = new global::System.Drawing.Point(11, 8);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(479, 31);
            Label1.TabIndex = 0;
            Label1.Text = "لطفا کمی صبر کنید ....";
            // 
            // ProgressBar1
            // 
            ProgressBar1.Location = new global::System.Drawing.Point(11, 75);
            ProgressBar1.Name = "ProgressBar1";
            ProgressBar1.Size = new global::System.Drawing.Size(479, 50);
            ProgressBar1.TabIndex = 1;
            // 
            // FRMProgress
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF((float)7f, (float)13f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(503, 138);
            Controls.Add(PanelEx1);
            Font = new global::System.Drawing.Font("Tahoma", (float)8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, (byte)178);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            KeyPreview = true;
            Name = "FRMProgress";
            RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            KeyDown += new global::System.Windows.Forms.KeyEventHandler(FRMProgress_KeyDown);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal global::DevComponents.DotNetBar.PanelEx PanelEx1;
        internal global::System.Windows.Forms.Label Label2;
        internal global::System.Windows.Forms.Label Label1;
        internal global::System.Windows.Forms.ProgressBar ProgressBar1;
        private global::System.ComponentModel.IContainer components;

        #endregion "ویژگی های فرم"
    }
}
