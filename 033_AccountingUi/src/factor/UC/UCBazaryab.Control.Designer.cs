using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.factor.UC
{
    [DesignerGenerated]
    public partial class UCBazaryab : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Designer

        private Container components;
        internal GroupBox GroupBox1;
        internal Label LBLVisitor1;
        internal Label LBLVisitor2;
        internal Button BTNVisitor4;
        internal Button BTNVisitor3;
        internal Button BTNVisitor2;
        internal Button BTNVisitor1;
        internal Label LBLVisitor4Price;
        internal Label LBLVisitor4;
        internal Label LBLVisitor3Price;
        internal Label LBLVisitor3;
        internal Label LBLVisitor2Price;
        internal Label LBLVisitor1Price;
        internal Label LBLVisitor4Name;
        internal Label LBLVisitor3Name;
        internal Label LBLVisitor2Name;
        internal Label LBLVisitor1Name;
        internal PictureBox Pic_V4;
        internal PictureBox Pic_V3;
        internal PictureBox Pic_V2;
        internal PictureBox Pic_V1;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        //Required by the Windows Form Designer

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UCBazaryab));
            GroupBox1 = new GroupBox();
            Pic_V4 = new PictureBox();
            Pic_V4.Click += new EventHandler(Pic_V4_Click);
            Pic_V3 = new PictureBox();
            Pic_V3.Click += new EventHandler(Pic_V3_Click);
            Pic_V2 = new PictureBox();
            Pic_V2.Click += new EventHandler(Pic_V2_Click);
            Pic_V1 = new PictureBox();
            Pic_V1.Click += new EventHandler(Pic_V1_Click);
            BTNVisitor4 = new Button();
            BTNVisitor4.Click += new EventHandler(BTNVisitor4_Click);
            BTNVisitor3 = new Button();
            BTNVisitor3.Click += new EventHandler(BTNVisitor3_Click);
            BTNVisitor2 = new Button();
            BTNVisitor2.Click += new EventHandler(BTNVisitor2_Click);
            BTNVisitor1 = new Button();
            BTNVisitor1.Click += new EventHandler(BTNVisitor1_Click);
            LBLVisitor4Price = new Label();
            LBLVisitor4 = new Label();
            LBLVisitor3Price = new Label();
            LBLVisitor3 = new Label();
            LBLVisitor2Price = new Label();
            LBLVisitor2 = new Label();
            LBLVisitor1Price = new Label();
            LBLVisitor1 = new Label();
            LBLVisitor4Name = new Label();
            LBLVisitor3Name = new Label();
            LBLVisitor2Name = new Label();
            LBLVisitor1Name = new Label();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Pic_V4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V1).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(Pic_V4);
            GroupBox1.Controls.Add(Pic_V3);
            GroupBox1.Controls.Add(Pic_V2);
            GroupBox1.Controls.Add(Pic_V1);
            GroupBox1.Controls.Add(BTNVisitor4);
            GroupBox1.Controls.Add(BTNVisitor3);
            GroupBox1.Controls.Add(BTNVisitor2);
            GroupBox1.Controls.Add(BTNVisitor1);
            GroupBox1.Controls.Add(LBLVisitor4Price);
            GroupBox1.Controls.Add(LBLVisitor4);
            GroupBox1.Controls.Add(LBLVisitor3Price);
            GroupBox1.Controls.Add(LBLVisitor3);
            GroupBox1.Controls.Add(LBLVisitor2Price);
            GroupBox1.Controls.Add(LBLVisitor2);
            GroupBox1.Controls.Add(LBLVisitor1Price);
            GroupBox1.Controls.Add(LBLVisitor1);
            GroupBox1.Controls.Add(LBLVisitor4Name);
            GroupBox1.Controls.Add(LBLVisitor3Name);
            GroupBox1.Controls.Add(LBLVisitor2Name);
            GroupBox1.Controls.Add(LBLVisitor1Name);
            GroupBox1.Dock = DockStyle.Fill;
            GroupBox1.Location = new System.Drawing.Point(0, 0);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new System.Drawing.Size(554, 150);
            GroupBox1.TabIndex = 0;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "بازاریاب";
            // 
            // Pic_V4
            // 
            Pic_V4.Image = (System.Drawing.Image)resources.GetObject("Pic_V4.Image");
            Pic_V4.Location = new System.Drawing.Point(180, 112);
            Pic_V4.Name = "Pic_V4";
            Pic_V4.Size = new System.Drawing.Size(26, 23);
            Pic_V4.SizeMode = PictureBoxSizeMode.StretchImage;
            Pic_V4.TabIndex = 3;
            Pic_V4.TabStop = false;
            // 
            // Pic_V3
            // 
            Pic_V3.Image = (System.Drawing.Image)resources.GetObject("Pic_V3.Image");
            Pic_V3.Location = new System.Drawing.Point(180, 81);
            Pic_V3.Name = "Pic_V3";
            Pic_V3.Size = new System.Drawing.Size(26, 23);
            Pic_V3.SizeMode = PictureBoxSizeMode.StretchImage;
            Pic_V3.TabIndex = 3;
            Pic_V3.TabStop = false;
            // 
            // Pic_V2
            // 
            Pic_V2.Image = (System.Drawing.Image)resources.GetObject("Pic_V2.Image");
            Pic_V2.Location = new System.Drawing.Point(180, 50);
            Pic_V2.Name = "Pic_V2";
            Pic_V2.Size = new System.Drawing.Size(26, 23);
            Pic_V2.SizeMode = PictureBoxSizeMode.StretchImage;
            Pic_V2.TabIndex = 3;
            Pic_V2.TabStop = false;
            // 
            // Pic_V1
            // 
            Pic_V1.Image = (System.Drawing.Image)resources.GetObject("Pic_V1.Image");
            Pic_V1.Location = new System.Drawing.Point(180, 19);
            Pic_V1.Name = "Pic_V1";
            Pic_V1.Size = new System.Drawing.Size(26, 23);
            Pic_V1.SizeMode = PictureBoxSizeMode.StretchImage;
            Pic_V1.TabIndex = 3;
            Pic_V1.TabStop = false;
            // 
            // BTNVisitor4
            // 
            BTNVisitor4.Location = new System.Drawing.Point(146, 112);
            BTNVisitor4.Name = "BTNVisitor4";
            BTNVisitor4.Size = new System.Drawing.Size(34, 23);
            BTNVisitor4.TabIndex = 2;
            BTNVisitor4.TabStop = false;
            BTNVisitor4.Text = "...";
            BTNVisitor4.UseVisualStyleBackColor = true;
            // 
            // BTNVisitor3
            // 
            BTNVisitor3.Location = new System.Drawing.Point(146, 81);
            BTNVisitor3.Name = "BTNVisitor3";
            BTNVisitor3.Size = new System.Drawing.Size(34, 23);
            BTNVisitor3.TabIndex = 2;
            BTNVisitor3.TabStop = false;
            BTNVisitor3.Text = "...";
            BTNVisitor3.UseVisualStyleBackColor = true;
            // 
            // BTNVisitor2
            // 
            BTNVisitor2.Location = new System.Drawing.Point(146, 50);
            BTNVisitor2.Name = "BTNVisitor2";
            BTNVisitor2.Size = new System.Drawing.Size(34, 23);
            BTNVisitor2.TabIndex = 2;
            BTNVisitor2.TabStop = false;
            BTNVisitor2.Text = "...";
            BTNVisitor2.UseVisualStyleBackColor = true;
            // 
            // BTNVisitor1
            // 
            BTNVisitor1.Location = new System.Drawing.Point(146, 19);
            BTNVisitor1.Name = "BTNVisitor1";
            BTNVisitor1.Size = new System.Drawing.Size(34, 23);
            BTNVisitor1.TabIndex = 2;
            BTNVisitor1.TabStop = false;
            BTNVisitor1.Text = "...";
            BTNVisitor1.UseVisualStyleBackColor = true;
            // 
            // LBLVisitor4Price
            // 
            LBLVisitor4Price.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor4Price.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor4Price.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor4Price.Location = new System.Drawing.Point(6, 112);
            LBLVisitor4Price.Name = "LBLVisitor4Price";
            LBLVisitor4Price.Size = new System.Drawing.Size(143, 23);
            LBLVisitor4Price.TabIndex = 1;
            LBLVisitor4Price.Text = "0 ریال";
            LBLVisitor4Price.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBLVisitor4
            // 
            LBLVisitor4.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLVisitor4.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor4.Location = new System.Drawing.Point(446, 112);
            LBLVisitor4.Name = "LBLVisitor4";
            LBLVisitor4.Size = new System.Drawing.Size(100, 23);
            LBLVisitor4.TabIndex = 1;
            LBLVisitor4.Text = "بازاریاب 4 :";
            LBLVisitor4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLVisitor3Price
            // 
            LBLVisitor3Price.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor3Price.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor3Price.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor3Price.Location = new System.Drawing.Point(6, 81);
            LBLVisitor3Price.Name = "LBLVisitor3Price";
            LBLVisitor3Price.Size = new System.Drawing.Size(143, 23);
            LBLVisitor3Price.TabIndex = 0;
            LBLVisitor3Price.Text = "0 ریال";
            LBLVisitor3Price.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBLVisitor3
            // 
            LBLVisitor3.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLVisitor3.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor3.Location = new System.Drawing.Point(446, 81);
            LBLVisitor3.Name = "LBLVisitor3";
            LBLVisitor3.Size = new System.Drawing.Size(100, 23);
            LBLVisitor3.TabIndex = 0;
            LBLVisitor3.Text = "بازاریاب 3 :";
            LBLVisitor3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLVisitor2Price
            // 
            LBLVisitor2Price.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor2Price.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor2Price.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor2Price.Location = new System.Drawing.Point(6, 50);
            LBLVisitor2Price.Name = "LBLVisitor2Price";
            LBLVisitor2Price.Size = new System.Drawing.Size(143, 23);
            LBLVisitor2Price.TabIndex = 1;
            LBLVisitor2Price.Text = "0 ریال";
            LBLVisitor2Price.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBLVisitor2
            // 
            LBLVisitor2.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLVisitor2.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor2.Location = new System.Drawing.Point(446, 50);
            LBLVisitor2.Name = "LBLVisitor2";
            LBLVisitor2.Size = new System.Drawing.Size(100, 23);
            LBLVisitor2.TabIndex = 1;
            LBLVisitor2.Text = "بازاریاب 2 :";
            LBLVisitor2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLVisitor1Price
            // 
            LBLVisitor1Price.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor1Price.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor1Price.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor1Price.Location = new System.Drawing.Point(6, 19);
            LBLVisitor1Price.Name = "LBLVisitor1Price";
            LBLVisitor1Price.Size = new System.Drawing.Size(143, 23);
            LBLVisitor1Price.TabIndex = 0;
            LBLVisitor1Price.Text = "0 ریال";
            LBLVisitor1Price.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBLVisitor1
            // 
            LBLVisitor1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            LBLVisitor1.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor1.Location = new System.Drawing.Point(446, 19);
            LBLVisitor1.Name = "LBLVisitor1";
            LBLVisitor1.Size = new System.Drawing.Size(100, 23);
            LBLVisitor1.TabIndex = 0;
            LBLVisitor1.Text = "بازاریاب 1 :";
            LBLVisitor1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLVisitor4Name
            // 
            LBLVisitor4Name.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            LBLVisitor4Name.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor4Name.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor4Name.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor4Name.Location = new System.Drawing.Point(169, 112);
            LBLVisitor4Name.Name = "LBLVisitor4Name";
            LBLVisitor4Name.Size = new System.Drawing.Size(276, 23);
            LBLVisitor4Name.TabIndex = 1;
            LBLVisitor4Name.Text = "-";
            LBLVisitor4Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLVisitor3Name
            // 
            LBLVisitor3Name.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            LBLVisitor3Name.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor3Name.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor3Name.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor3Name.Location = new System.Drawing.Point(169, 81);
            LBLVisitor3Name.Name = "LBLVisitor3Name";
            LBLVisitor3Name.Size = new System.Drawing.Size(276, 23);
            LBLVisitor3Name.TabIndex = 0;
            LBLVisitor3Name.Text = "-";
            LBLVisitor3Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLVisitor2Name
            // 
            LBLVisitor2Name.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            LBLVisitor2Name.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor2Name.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor2Name.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor2Name.Location = new System.Drawing.Point(169, 50);
            LBLVisitor2Name.Name = "LBLVisitor2Name";
            LBLVisitor2Name.Size = new System.Drawing.Size(276, 23);
            LBLVisitor2Name.TabIndex = 1;
            LBLVisitor2Name.Text = "-";
            LBLVisitor2Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLVisitor1Name
            // 
            LBLVisitor1Name.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            LBLVisitor1Name.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLVisitor1Name.ForeColor = System.Drawing.Color.Blue;
            LBLVisitor1Name.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLVisitor1Name.Location = new System.Drawing.Point(169, 19);
            LBLVisitor1Name.Name = "LBLVisitor1Name";
            LBLVisitor1Name.Size = new System.Drawing.Size(276, 23);
            LBLVisitor1Name.TabIndex = 0;
            LBLVisitor1Name.Text = "-";
            LBLVisitor1Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(554, 150);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 4;
            // 
            // UCBazaryab
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelEx1);
            Name = "UCBazaryab";
            RightToLeft = RightToLeft.Yes;
            Size = new System.Drawing.Size(554, 150);
            GroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Pic_V4).EndInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V3).EndInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V2).EndInit();
            ((System.ComponentModel.ISupportInitialize)Pic_V1).EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
