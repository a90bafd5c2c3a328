using FormsPanel = System.Windows.Forms.Panel;
namespace AccountingUi.Report.UC
{
    partial class UcOrderType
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
            this.PanelDateMain = new System.Windows.Forms.Panel();
            this.rbtnSell = new System.Windows.Forms.RadioButton();
            this.rbtnBuy = new System.Windows.Forms.RadioButton();
            this.rbtnZayeat = new System.Windows.Forms.RadioButton();
            this.rbtnAmaniKhoroj = new System.Windows.Forms.RadioButton();
            this.rbtnPreBuy = new System.Windows.Forms.RadioButton();
            this.rbtnPishFactor = new System.Windows.Forms.RadioButton();
            this.rbtnAmaniVorod = new System.Windows.Forms.RadioButton();
            this.rbtnBackBuy = new System.Windows.Forms.RadioButton();
            this.rbtnBackSell = new System.Windows.Forms.RadioButton();
            this.UcPane1 = new AccountingUi.Report.UC.UCPanel();
            this.PanelDateMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelDateMain
            // 
            this.PanelDateMain.BackColor = System.Drawing.SystemColors.Control;
            this.PanelDateMain.Controls.Add(this.rbtnSell);
            this.PanelDateMain.Controls.Add(this.rbtnBuy);
            this.PanelDateMain.Controls.Add(this.rbtnZayeat);
            this.PanelDateMain.Controls.Add(this.rbtnAmaniKhoroj);
            this.PanelDateMain.Controls.Add(this.rbtnPreBuy);
            this.PanelDateMain.Controls.Add(this.rbtnPishFactor);
            this.PanelDateMain.Controls.Add(this.rbtnAmaniVorod);
            this.PanelDateMain.Controls.Add(this.rbtnBackBuy);
            this.PanelDateMain.Controls.Add(this.rbtnBackSell);
            this.PanelDateMain.Location = new System.Drawing.Point(0, 35);
            this.PanelDateMain.Name = "PanelDateMain";
            this.PanelDateMain.Size = new System.Drawing.Size(513, 148);
            this.PanelDateMain.TabIndex = 2;
            // 
            // rbtnSell
            // 
            this.rbtnSell.AutoSize = true;
            this.rbtnSell.BackColor = System.Drawing.Color.Transparent;
            this.rbtnSell.Checked = true;
            this.rbtnSell.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSell.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnSell.ForeColor = System.Drawing.Color.Black;
            this.rbtnSell.Location = new System.Drawing.Point(399, 3);
            this.rbtnSell.Name = "rbtnSell";
            this.rbtnSell.Size = new System.Drawing.Size(98, 22);
            this.rbtnSell.TabIndex = 0;
            this.rbtnSell.TabStop = true;
            this.rbtnSell.Text = "فاکتور فروش";
            this.rbtnSell.UseVisualStyleBackColor = false;
            this.rbtnSell.CheckedChanged += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnBuy
            // 
            this.rbtnBuy.AutoSize = true;
            this.rbtnBuy.BackColor = System.Drawing.Color.Transparent;
            this.rbtnBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnBuy.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnBuy.ForeColor = System.Drawing.Color.Black;
            this.rbtnBuy.Location = new System.Drawing.Point(406, 31);
            this.rbtnBuy.Name = "rbtnBuy";
            this.rbtnBuy.Size = new System.Drawing.Size(91, 22);
            this.rbtnBuy.TabIndex = 2;
            this.rbtnBuy.Text = "فاکتور خرید";
            this.rbtnBuy.UseVisualStyleBackColor = false;
            this.rbtnBuy.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnZayeat
            // 
            this.rbtnZayeat.AutoSize = true;
            this.rbtnZayeat.BackColor = System.Drawing.Color.Transparent;
            this.rbtnZayeat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnZayeat.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnZayeat.ForeColor = System.Drawing.Color.Black;
            this.rbtnZayeat.Location = new System.Drawing.Point(149, 87);
            this.rbtnZayeat.Name = "rbtnZayeat";
            this.rbtnZayeat.Size = new System.Drawing.Size(104, 22);
            this.rbtnZayeat.TabIndex = 4;
            this.rbtnZayeat.Text = "فاکتور ضایعات";
            this.rbtnZayeat.UseVisualStyleBackColor = false;
            this.rbtnZayeat.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnAmaniKhoroj
            // 
            this.rbtnAmaniKhoroj.AutoSize = true;
            this.rbtnAmaniKhoroj.BackColor = System.Drawing.Color.Transparent;
            this.rbtnAmaniKhoroj.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAmaniKhoroj.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnAmaniKhoroj.ForeColor = System.Drawing.Color.Black;
            this.rbtnAmaniKhoroj.Location = new System.Drawing.Point(54, 59);
            this.rbtnAmaniKhoroj.Name = "rbtnAmaniKhoroj";
            this.rbtnAmaniKhoroj.Size = new System.Drawing.Size(199, 22);
            this.rbtnAmaniKhoroj.TabIndex = 4;
            this.rbtnAmaniKhoroj.Text = "فاکتور امانی ما نزد دیگران (صادره)";
            this.rbtnAmaniKhoroj.UseVisualStyleBackColor = false;
            this.rbtnAmaniKhoroj.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnPreBuy
            // 
            this.rbtnPreBuy.AutoSize = true;
            this.rbtnPreBuy.BackColor = System.Drawing.Color.Transparent;
            this.rbtnPreBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPreBuy.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnPreBuy.ForeColor = System.Drawing.Color.Black;
            this.rbtnPreBuy.Location = new System.Drawing.Point(392, 115);
            this.rbtnPreBuy.Name = "rbtnPreBuy";
            this.rbtnPreBuy.Size = new System.Drawing.Size(105, 22);
            this.rbtnPreBuy.TabIndex = 4;
            this.rbtnPreBuy.Text = "درخواست خرید";
            this.rbtnPreBuy.UseVisualStyleBackColor = false;
            this.rbtnPreBuy.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnPishFactor
            // 
            this.rbtnPishFactor.AutoSize = true;
            this.rbtnPishFactor.BackColor = System.Drawing.Color.Transparent;
            this.rbtnPishFactor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPishFactor.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnPishFactor.ForeColor = System.Drawing.Color.Black;
            this.rbtnPishFactor.Location = new System.Drawing.Point(371, 87);
            this.rbtnPishFactor.Name = "rbtnPishFactor";
            this.rbtnPishFactor.Size = new System.Drawing.Size(126, 22);
            this.rbtnPishFactor.TabIndex = 4;
            this.rbtnPishFactor.Text = "پیش فاکتور فروش";
            this.rbtnPishFactor.UseVisualStyleBackColor = false;
            this.rbtnPishFactor.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnAmaniVorod
            // 
            this.rbtnAmaniVorod.AutoSize = true;
            this.rbtnAmaniVorod.BackColor = System.Drawing.Color.Transparent;
            this.rbtnAmaniVorod.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAmaniVorod.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnAmaniVorod.ForeColor = System.Drawing.Color.Black;
            this.rbtnAmaniVorod.Location = new System.Drawing.Point(301, 59);
            this.rbtnAmaniVorod.Name = "rbtnAmaniVorod";
            this.rbtnAmaniVorod.Size = new System.Drawing.Size(196, 22);
            this.rbtnAmaniVorod.TabIndex = 4;
            this.rbtnAmaniVorod.Text = "فاکتور امانی دیگران نزد ما (وارده)";
            this.rbtnAmaniVorod.UseVisualStyleBackColor = false;
            this.rbtnAmaniVorod.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnBackBuy
            // 
            this.rbtnBackBuy.AutoSize = true;
            this.rbtnBackBuy.BackColor = System.Drawing.Color.Transparent;
            this.rbtnBackBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnBackBuy.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnBackBuy.ForeColor = System.Drawing.Color.Black;
            this.rbtnBackBuy.Location = new System.Drawing.Point(110, 31);
            this.rbtnBackBuy.Name = "rbtnBackBuy";
            this.rbtnBackBuy.Size = new System.Drawing.Size(143, 22);
            this.rbtnBackBuy.TabIndex = 3;
            this.rbtnBackBuy.Text = "فاکتور برگشت از خرید";
            this.rbtnBackBuy.UseVisualStyleBackColor = false;
            this.rbtnBackBuy.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // rbtnBackSell
            // 
            this.rbtnBackSell.AutoSize = true;
            this.rbtnBackSell.BackColor = System.Drawing.Color.Transparent;
            this.rbtnBackSell.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnBackSell.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnBackSell.ForeColor = System.Drawing.Color.Black;
            this.rbtnBackSell.Location = new System.Drawing.Point(103, 3);
            this.rbtnBackSell.Name = "rbtnBackSell";
            this.rbtnBackSell.Size = new System.Drawing.Size(150, 22);
            this.rbtnBackSell.TabIndex = 1;
            this.rbtnBackSell.Text = "فاکتور برگشت از فروش";
            this.rbtnBackSell.UseVisualStyleBackColor = false;
            this.rbtnBackSell.Click += new System.EventHandler(this.rbtnSell_CheckedChanged);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "نوع فاکتور";
            this.UcPane1.HeaderText2 = null;
            this.UcPane1.IsShowPic = false;
            this.UcPane1.Location = new System.Drawing.Point(0, 1);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 181);
            this.UcPane1.TabIndex = 1;
            this.UcPane1.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            // 
            // UcOrderType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDateMain);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "UcOrderType";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 185);
            this.PanelDateMain.ResumeLayout(false);
            this.PanelDateMain.PerformLayout();
            this.ResumeLayout(false);

        }


        internal UCPanel UcPane1;
        internal FormsPanel PanelDateMain;
        private System.Windows.Forms.RadioButton rbtnSell;
        private System.Windows.Forms.RadioButton rbtnBuy;
        private System.Windows.Forms.RadioButton rbtnAmaniVorod;
        private System.Windows.Forms.RadioButton rbtnBackBuy;
        private System.Windows.Forms.RadioButton rbtnBackSell;
        private System.Windows.Forms.RadioButton rbtnZayeat;
        private System.Windows.Forms.RadioButton rbtnAmaniKhoroj;
        private System.Windows.Forms.RadioButton rbtnPishFactor;
        private System.Windows.Forms.RadioButton rbtnPreBuy;

        #endregion
    }
}
