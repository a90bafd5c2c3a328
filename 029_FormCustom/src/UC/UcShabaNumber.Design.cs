/*
 * Lays out the number entry row: an "IR" label at the left, eight centred digit boxes whose
 * MaxLength values run 2, 3, 1, 4, 4, 4, 4, 2 (24 digits in all), then a copy picture and a
 * caption at the right. Every box shares the txtShaba1 Enter, KeyDown and Leave handlers, and
 * txtShaba4 to txtShaba7 share txtShaba4_TextChanged, so the code-behind tells the boxes apart by
 * sender.
 */
namespace FormCustom.UC
{
    partial class UcShabaNumber
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; base.Dispose takes care of the child
            // controls in Controls.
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
            this.label2 = new System.Windows.Forms.Label();
            this.Label46 = new System.Windows.Forms.Label();
            this.txtShaba3 = new System.Windows.Forms.TextBox();
            this.txtShaba2 = new System.Windows.Forms.TextBox();
            this.txtShaba8 = new System.Windows.Forms.TextBox();
            this.txtShaba1 = new System.Windows.Forms.TextBox();
            this.txtShaba7 = new System.Windows.Forms.TextBox();
            this.txtShaba6 = new System.Windows.Forms.TextBox();
            this.txtShaba5 = new System.Windows.Forms.TextBox();
            this.txtShaba4 = new System.Windows.Forms.TextBox();
            this.picCopyShaba = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyShaba)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.75F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label2.Location = new System.Drawing.Point(4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 18);
            this.label2.TabIndex = 157;
            this.label2.Text = "IR";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label46
            // 
            this.Label46.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label46.AutoSize = true;
            this.Label46.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label46.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label46.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label46.Location = new System.Drawing.Point(339, 5);
            this.Label46.Name = "Label46";
            this.Label46.Size = new System.Drawing.Size(71, 20);
            this.Label46.TabIndex = 156;
            this.Label46.Text = "[شماره شبا]:";
            this.Label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtShaba3
            // 
            this.txtShaba3.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba3.Location = new System.Drawing.Point(90, 2);
            this.txtShaba3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba3.MaxLength = 1;
            this.txtShaba3.Name = "txtShaba3";
            this.txtShaba3.Size = new System.Drawing.Size(15, 27);
            this.txtShaba3.TabIndex = 150;
            this.txtShaba3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba3.TextChanged += new System.EventHandler(this.txtShaba3_TextChanged);
            this.txtShaba3.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba3.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba2
            // 
            this.txtShaba2.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba2.Location = new System.Drawing.Point(57, 2);
            this.txtShaba2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba2.MaxLength = 3;
            this.txtShaba2.Name = "txtShaba2";
            this.txtShaba2.Size = new System.Drawing.Size(30, 27);
            this.txtShaba2.TabIndex = 149;
            this.txtShaba2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba2.TextChanged += new System.EventHandler(this.txtShaba2_TextChanged);
            this.txtShaba2.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba2.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba8
            // 
            this.txtShaba8.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba8.Location = new System.Drawing.Point(279, 2);
            this.txtShaba8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba8.MaxLength = 2;
            this.txtShaba8.Name = "txtShaba8";
            this.txtShaba8.Size = new System.Drawing.Size(25, 27);
            this.txtShaba8.TabIndex = 155;
            this.txtShaba8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba8.TextChanged += new System.EventHandler(this.txtShaba8_TextChanged);
            this.txtShaba8.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba8.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba8.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba1
            // 
            this.txtShaba1.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba1.Location = new System.Drawing.Point(29, 2);
            this.txtShaba1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba1.MaxLength = 2;
            this.txtShaba1.Name = "txtShaba1";
            this.txtShaba1.Size = new System.Drawing.Size(25, 27);
            this.txtShaba1.TabIndex = 148;
            this.txtShaba1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba1.TextChanged += new System.EventHandler(this.txtShaba1_TextChanged);
            this.txtShaba1.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba1.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba7
            // 
            this.txtShaba7.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba7.Location = new System.Drawing.Point(237, 2);
            this.txtShaba7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba7.MaxLength = 4;
            this.txtShaba7.Name = "txtShaba7";
            this.txtShaba7.Size = new System.Drawing.Size(40, 27);
            this.txtShaba7.TabIndex = 154;
            this.txtShaba7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba7.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba7.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba7.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba7.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba6
            // 
            this.txtShaba6.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba6.Location = new System.Drawing.Point(194, 2);
            this.txtShaba6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba6.MaxLength = 4;
            this.txtShaba6.Name = "txtShaba6";
            this.txtShaba6.Size = new System.Drawing.Size(40, 27);
            this.txtShaba6.TabIndex = 153;
            this.txtShaba6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba6.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba6.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba6.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba5
            // 
            this.txtShaba5.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba5.Location = new System.Drawing.Point(151, 2);
            this.txtShaba5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba5.MaxLength = 4;
            this.txtShaba5.Name = "txtShaba5";
            this.txtShaba5.Size = new System.Drawing.Size(40, 27);
            this.txtShaba5.TabIndex = 152;
            this.txtShaba5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba5.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba5.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba5.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba4
            // 
            this.txtShaba4.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtShaba4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba4.Location = new System.Drawing.Point(108, 2);
            this.txtShaba4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba4.MaxLength = 4;
            this.txtShaba4.Name = "txtShaba4";
            this.txtShaba4.Size = new System.Drawing.Size(40, 27);
            this.txtShaba4.TabIndex = 151;
            this.txtShaba4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba4.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba4.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba4.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // picCopyShaba
            // 
            this.picCopyShaba.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picCopyShaba.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCopyShaba.Image = global::FormCustom.Properties.Resources.copy_Blue;
            this.picCopyShaba.Location = new System.Drawing.Point(311, 4);
            this.picCopyShaba.Name = "picCopyShaba";
            this.picCopyShaba.Size = new System.Drawing.Size(23, 21);
            this.picCopyShaba.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCopyShaba.TabIndex = 158;
            this.picCopyShaba.TabStop = false;
            this.picCopyShaba.Click += new System.EventHandler(this.picCopyShaba_Click);
            // 
            // UcShabaNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.picCopyShaba);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label46);
            this.Controls.Add(this.txtShaba3);
            this.Controls.Add(this.txtShaba2);
            this.Controls.Add(this.txtShaba8);
            this.Controls.Add(this.txtShaba1);
            this.Controls.Add(this.txtShaba7);
            this.Controls.Add(this.txtShaba6);
            this.Controls.Add(this.txtShaba5);
            this.Controls.Add(this.txtShaba4);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcShabaNumber";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(414, 31);
            ((System.ComponentModel.ISupportInitialize)(this.picCopyShaba)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label Label46;
        internal System.Windows.Forms.TextBox txtShaba3;
        internal System.Windows.Forms.TextBox txtShaba2;
        internal System.Windows.Forms.TextBox txtShaba8;
        internal System.Windows.Forms.TextBox txtShaba1;
        internal System.Windows.Forms.TextBox txtShaba7;
        internal System.Windows.Forms.TextBox txtShaba6;
        internal System.Windows.Forms.TextBox txtShaba5;
        internal System.Windows.Forms.TextBox txtShaba4;
        private System.Windows.Forms.PictureBox picCopyShaba;
    }
}
