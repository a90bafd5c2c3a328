/*
 * Offers three radio buttons for picking a TarazType, which callers read through the TarazType
 * property; rbtnKol starts checked, so TarazKol is the default.
 */
using FormCustom;
using PacketParser.Entities;

namespace AccountingUi.Report.UC.NewUserControls
{
    public class UcTarazType : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        internal System.Windows.Forms.RadioButton rbtnTafsil;
        internal System.Windows.Forms.RadioButton rbtnMoein;
        internal System.Windows.Forms.RadioButton rbtnKol;

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public TarazType TarazType
        {
            get
            {
                // Kol is tested before Moein; if neither is checked, the result is TarazTafsil
                // whether or not rbtnTafsil is checked.
                if (rbtnKol.Checked)
                {
                    return TarazType.TarazKol;
                }

                if (rbtnMoein.Checked)
                {
                    return TarazType.TarazMoein;
                }

                return TarazType.TarazTafsil;
            }

        }

        public UcTarazType()
        {

            // Creates the buttons the property reads, before Transelate runs on the control.
            InitializeComponent();
            ControlUtilities.Transelate(this);

        }

        private void InitializeComponent()
        {
            this.rbtnTafsil = new System.Windows.Forms.RadioButton();
            this.rbtnMoein = new System.Windows.Forms.RadioButton();
            this.rbtnKol = new System.Windows.Forms.RadioButton();
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.SuspendLayout();
            // 
            // rbtnTafsil
            // 
            this.rbtnTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtnTafsil.AutoSize = true;
            this.rbtnTafsil.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnTafsil.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnTafsil.Location = new System.Drawing.Point(10, 36);
            this.rbtnTafsil.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnTafsil.Name = "rbtnTafsil";
            this.rbtnTafsil.Size = new System.Drawing.Size(139, 24);
            this.rbtnTafsil.TabIndex = 28;
            this.rbtnTafsil.Text = "[تراز حسابهای تفصیلی]";
            this.rbtnTafsil.UseVisualStyleBackColor = false;
            // 
            // rbtnMoein
            // 
            this.rbtnMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtnMoein.AutoSize = true;
            this.rbtnMoein.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnMoein.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnMoein.Location = new System.Drawing.Point(169, 36);
            this.rbtnMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnMoein.Name = "rbtnMoein";
            this.rbtnMoein.Size = new System.Drawing.Size(153, 24);
            this.rbtnMoein.TabIndex = 30;
            this.rbtnMoein.Text = "[تراز حسابهای دفتر معین]";
            this.rbtnMoein.UseVisualStyleBackColor = false;
            // 
            // rbtnKol
            // 
            this.rbtnKol.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtnKol.AutoSize = true;
            this.rbtnKol.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnKol.Checked = true;
            this.rbtnKol.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnKol.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtnKol.Location = new System.Drawing.Point(339, 36);
            this.rbtnKol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnKol.Name = "rbtnKol";
            this.rbtnKol.Size = new System.Drawing.Size(143, 24);
            this.rbtnKol.TabIndex = 29;
            this.rbtnKol.TabStop = true;
            this.rbtnKol.Text = "[تراز حسابهای دفتر کل]";
            this.rbtnKol.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox5
            // 
            this.ucGroupBox5.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox5.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.HeadHeight = 30;
            this.ucGroupBox5.IsShowHeader = true;
            this.ucGroupBox5.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox5.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.ucGroupBox5.Name = "ucGroupBox5";
            this.ucGroupBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox5.Size = new System.Drawing.Size(502, 70);
            this.ucGroupBox5.TabIndex = 27;
            this.ucGroupBox5.Title = "[نوع گزارش]";
            // 
            // UcTarazType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rbtnTafsil);
            this.Controls.Add(this.rbtnMoein);
            this.Controls.Add(this.rbtnKol);
            this.Controls.Add(this.ucGroupBox5);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcTarazType";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(502, 70);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
