/*
 * Offers a radio-button group for picking a column count of 2, 3, 4, 6 or 8, which callers read
 * through ColumnCount.
 */
using FormCustom;
using PacketParser.Entities;

namespace AccountingUi.Report.UC.NewUserControls
{
    public class UcTarazColumn : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource CashierBindingSource;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        internal System.Windows.Forms.RadioButton rbtn2;
        internal System.Windows.Forms.RadioButton rbtn3;
        internal System.Windows.Forms.RadioButton rbtn4;
        internal System.Windows.Forms.RadioButton rbtn8;
        internal System.Windows.Forms.RadioButton rbtn6;

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public short ColumnCount
        {
            get
            {
                // Tested in the order 2, 3, 4, 6 and the first checked one wins; rbtn2 starts
                // checked, so the default is 2.
                if (rbtn2.Checked)
                {
                    return 2;
                }

                if (rbtn3.Checked)
                {
                    return 3;
                }

                if (rbtn4.Checked)
                {
                    return 4;
                }

                if (rbtn6.Checked)
                {
                    return 6;
                }


                // Reached when rbtn8 is checked and also when none of the other four is, so 8 is a
                // fallback rather than read from rbtn8.
                return 8;
            }

        }

        public UcTarazColumn()
        {

            // Creates the buttons that ColumnCount reads.
            InitializeComponent();
            ControlUtilities.Transelate(this);

        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CashierBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.rbtn2 = new System.Windows.Forms.RadioButton();
            this.rbtn3 = new System.Windows.Forms.RadioButton();
            this.rbtn4 = new System.Windows.Forms.RadioButton();
            this.rbtn8 = new System.Windows.Forms.RadioButton();
            this.rbtn6 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // CashierBindingSource
            // 
            this.CashierBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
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
            this.ucGroupBox5.Size = new System.Drawing.Size(502, 98);
            this.ucGroupBox5.TabIndex = 27;
            this.ucGroupBox5.Title = "[تعداد ستون]";
            // 
            // rbtn2
            // 
            this.rbtn2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtn2.AutoSize = true;
            this.rbtn2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtn2.Checked = true;
            this.rbtn2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn2.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtn2.Location = new System.Drawing.Point(389, 37);
            this.rbtn2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtn2.Name = "rbtn2";
            this.rbtn2.Size = new System.Drawing.Size(83, 24);
            this.rbtn2.TabIndex = 30;
            this.rbtn2.TabStop = true;
            this.rbtn2.Text = "[دو ستونه]";
            this.rbtn2.UseVisualStyleBackColor = false;
            // 
            // rbtn3
            // 
            this.rbtn3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtn3.AutoSize = true;
            this.rbtn3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtn3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn3.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtn3.Location = new System.Drawing.Point(221, 38);
            this.rbtn3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtn3.Name = "rbtn3";
            this.rbtn3.Size = new System.Drawing.Size(87, 24);
            this.rbtn3.TabIndex = 30;
            this.rbtn3.Text = "[سه ستونه]";
            this.rbtn3.UseVisualStyleBackColor = false;
            // 
            // rbtn4
            // 
            this.rbtn4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtn4.AutoSize = true;
            this.rbtn4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtn4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn4.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtn4.Location = new System.Drawing.Point(32, 38);
            this.rbtn4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtn4.Name = "rbtn4";
            this.rbtn4.Size = new System.Drawing.Size(92, 24);
            this.rbtn4.TabIndex = 30;
            this.rbtn4.Text = "[چهار ستونه]";
            this.rbtn4.UseVisualStyleBackColor = false;
            // 
            // rbtn8
            // 
            this.rbtn8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtn8.AutoSize = true;
            this.rbtn8.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtn8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn8.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtn8.Location = new System.Drawing.Point(213, 67);
            this.rbtn8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtn8.Name = "rbtn8";
            this.rbtn8.Size = new System.Drawing.Size(95, 24);
            this.rbtn8.TabIndex = 30;
            this.rbtn8.Text = "[هشت ستونه]";
            this.rbtn8.UseVisualStyleBackColor = false;
            // 
            // rbtn6
            // 
            this.rbtn6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtn6.AutoSize = true;
            this.rbtn6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtn6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn6.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.rbtn6.Location = new System.Drawing.Point(373, 67);
            this.rbtn6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtn6.Name = "rbtn6";
            this.rbtn6.Size = new System.Drawing.Size(99, 24);
            this.rbtn6.TabIndex = 30;
            this.rbtn6.Text = "[شش ستونه]";
            this.rbtn6.UseVisualStyleBackColor = false;
            // 
            // UcTarazColumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rbtn6);
            this.Controls.Add(this.rbtn8);
            this.Controls.Add(this.rbtn4);
            this.Controls.Add(this.rbtn3);
            this.Controls.Add(this.rbtn2);
            this.Controls.Add(this.ucGroupBox5);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcTarazColumn";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(502, 98);
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
