using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace FormCustom.Excel
{
    public class UcExcellValue : UserControl
    {
        private System.ComponentModel.IContainer components;

        public UcExcellValue()
        {
            this.InitializeComponent();
        }

        public string Title
        {
            get
            {
                return this.lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }

        public int Value
        {
            get
            {
                return Utilities.ParseToInt(this.txtValue.Text);
            }
            set
            {
                if (value <= 0)
                {
                    this.txtValue.Text = "";
                    return;
                }
                this.txtValue.Text = value.ToString();
            }
        }

        private void TXTCode_Enter(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null)
                {
                    return;
                }
                txt.BackColor = Color.FromArgb(210, 221, 251);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

            }
        }

        private void TXTCode_Leave(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null)
                {
                    return;
                }
                txt.BackColor = Color.White;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

            }
        }

        public Color TitleForeColor
        {
            get
            {
                return this.lblTitle.ForeColor;
            }

            set
            {
                this.lblTitle.ForeColor = value;
            }
        }

        public Color ValueForeColor
        {
            get
            {
                return this.txtValue.ForeColor;
            }

            set
            {
                this.txtValue.ForeColor = value;
            }
        }
        public new Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                this.txtValue.BackColor = this.lblTitle.BackColor = base.BackColor = value;
            }
        }

        private void txtValue_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }
                SendKeys.Send("{Tab}");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

            }
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblTitle.Location = new System.Drawing.Point(42, 3);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(116, 21);
            this.lblTitle.TabIndex = 127;
            this.lblTitle.Text = "---";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtValue
            // 
            this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtValue.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtValue.Location = new System.Drawing.Point(1, 1);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(36, 27);
            this.txtValue.TabIndex = 128;
            this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtValue.Enter += new System.EventHandler(this.TXTCode_Enter);
            this.txtValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtValue_KeyDown);
            this.txtValue.Leave += new System.EventHandler(this.TXTCode_Leave);
            // 
            // UcExcellValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcExcellValue";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(156, 29);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal System.Windows.Forms.Label lblTitle;
        internal System.Windows.Forms.TextBox txtValue;
    }
}
