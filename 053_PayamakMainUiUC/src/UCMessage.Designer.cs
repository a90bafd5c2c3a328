using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace PayamakMain.Ui.UC
{
    partial class UCMessage : UserControl
    {
        #region Designer

        private IContainer components;

        
        internal TextBoxX TxtContent;
        
        internal global::System.Windows.Forms.Label LblCount;

        private void InitializeComponent()
        {
            this.TxtContent = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LblCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TxtContent
            // 
            this.TxtContent.Border.Class = "TextBoxBorder";
            this.TxtContent.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtContent.Location = new System.Drawing.Point(0, 23);
            this.TxtContent.Multiline = true;
            this.TxtContent.Name = "TxtContent";
            this.TxtContent.Size = new System.Drawing.Size(369, 300);
            this.TxtContent.TabIndex = 11;
            this.TxtContent.TextChanged += new System.EventHandler(this.TxtContent_TextChanged);
            this.TxtContent.Enter += new System.EventHandler(this.TxtContent_Enter);
            this.TxtContent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtContent_KeyDown);
            this.TxtContent.Leave += new System.EventHandler(this.TxtContent_Leave);
            // 
            // LblCount
            // 
            this.LblCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.LblCount.Location = new System.Drawing.Point(0, 0);
            this.LblCount.Name = "LblCount";
            this.LblCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.LblCount.Size = new System.Drawing.Size(369, 23);
            this.LblCount.TabIndex = 12;
            this.LblCount.Text = "(0\\160             0\\10)";
            this.LblCount.TextChanged += new System.EventHandler(this.TxtContent_TextChanged);
            this.LblCount.Enter += new System.EventHandler(this.TxtContent_Enter);
            this.LblCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtContent_KeyDown);
            this.LblCount.Leave += new System.EventHandler(this.TxtContent_Leave);
            // 
            // UCSms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TxtContent);
            this.Controls.Add(this.LblCount);
            this.Name = "UCSms";
            this.Size = new System.Drawing.Size(369, 323);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
