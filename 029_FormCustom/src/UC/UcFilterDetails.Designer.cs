namespace FormCustom.UC
{
    partial class UcFilterDetails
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
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            pnlHeader = new DevComponents.DotNetBar.PanelEx();
            pic = new System.Windows.Forms.PictureBox();
            pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pic).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Cursor = System.Windows.Forms.Cursors.Default;
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            label1.Size = new System.Drawing.Size(96, 30);
            label1.TabIndex = 0;
            label1.Text = "تصاویر";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlHeader
            // 
            pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            pnlHeader.Controls.Add(pic);
            pnlHeader.Controls.Add(label1);
            pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new System.Drawing.Size(96, 30);
            pnlHeader.Style.BackColor1.Color = System.Drawing.Color.White;
            pnlHeader.Style.BackColor2.Color = System.Drawing.Color.White;
            pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            pnlHeader.Style.BorderColor.Color = System.Drawing.Color.DimGray;
            pnlHeader.Style.BorderWidth = 2;
            pnlHeader.Style.CornerDiameter = 10;
            pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlHeader.TabIndex = 131;
            // 
            // pic
            // 
            pic.Cursor = System.Windows.Forms.Cursors.Hand;
            pic.Image = Properties.Resources.close;
            pic.Location = new System.Drawing.Point(6, 2);
            pic.Name = "pic";
            pic.Size = new System.Drawing.Size(22, 24);
            pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pic.TabIndex = 2;
            pic.TabStop = false;
            pic.Click += pic_Click;
            // 
            // UcFilterDetails
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(pnlHeader);
            Cursor = System.Windows.Forms.Cursors.Hand;
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcFilterDetails";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(96, 30);
            pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pic).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.PanelEx pnlHeader;
    }
}
