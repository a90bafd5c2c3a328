using DevComponents.DotNetBar;

namespace FormCustom.UC
{
    partial class UcGroupBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pnlContent = new PanelEx();
            pnlHeader = new PanelEx();
            lblTitle = new LabelX();
            pnlContent.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlContent
            // 
            pnlContent.CanvasColor = System.Drawing.Color.FromArgb(127, 119, 103);
            pnlContent.Controls.Add(pnlHeader);
            pnlContent.DisabledBackColor = System.Drawing.Color.Empty;
            pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlContent.Location = new System.Drawing.Point(0, 0);
            pnlContent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new System.Drawing.Size(282, 103);
            pnlContent.Style.BackColor1.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            pnlContent.Style.BackColor2.Color = System.Drawing.Color.FromArgb(249, 250, 255);
            pnlContent.Style.Border = eBorderType.SingleLine;
            pnlContent.Style.BorderColor.Color = System.Drawing.Color.FromArgb(148, 160, 232);
            pnlContent.Style.CornerDiameter = 6;
            pnlContent.Style.CornerType = eCornerType.Rounded;
            pnlContent.TabIndex = 4;
            // 
            // pnlHeader
            // 
            pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new System.Drawing.Size(282, 40);
            pnlHeader.Style.BackColor1.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            pnlHeader.Style.BackColor2.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            pnlHeader.Style.BorderColor.Color = System.Drawing.Color.FromArgb(148, 160, 232);
            pnlHeader.Style.BorderWidth = 2;
            pnlHeader.Style.CornerType = eCornerType.Rounded;
            pnlHeader.TabIndex = 8;
            // 
            // lblTitle
            // 
            lblTitle.BackColor = System.Drawing.Color.FromArgb(65, 81, 220);
            lblTitle.BackgroundStyle.CornerType = eCornerType.Square;
            lblTitle.Cursor = System.Windows.Forms.Cursors.Default;
            lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            lblTitle.Font = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblTitle.ForeColor = System.Drawing.Color.FromArgb(235, 237, 255);
            lblTitle.Location = new System.Drawing.Point(0, 0);
            lblTitle.Margin = new System.Windows.Forms.Padding(4);
            lblTitle.Name = "lblTitle";
            lblTitle.Padding = new System.Windows.Forms.Padding(10);
            lblTitle.PaddingRight = 15;
            lblTitle.Size = new System.Drawing.Size(282, 40);
            lblTitle.Style = eDotNetBarStyle.Office2003;
            lblTitle.TabIndex = 2;
            lblTitle.Text = "        عنوان";
            // 
            // UcGroupBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(pnlContent);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcGroupBox";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(282, 103);
            pnlContent.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.PanelEx pnlContent;
        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private DevComponents.DotNetBar.LabelX lblTitle;
    }
}
