using FormsPanel = System.Windows.Forms.Panel;
namespace AccountingUi.Report.UC
{
    partial class UcOrderStatus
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
            this.chbSanadAffective = new System.Windows.Forms.CheckBox();
            this.chbKardexAffective = new System.Windows.Forms.CheckBox();
            this.UcPane1 = new AccountingUi.Report.UC.UCPanel();
            this.PanelDateMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelDateMain
            // 
            this.PanelDateMain.BackColor = System.Drawing.SystemColors.Control;
            this.PanelDateMain.Controls.Add(this.chbSanadAffective);
            this.PanelDateMain.Controls.Add(this.chbKardexAffective);
            this.PanelDateMain.Location = new System.Drawing.Point(0, 35);
            this.PanelDateMain.Name = "PanelDateMain";
            this.PanelDateMain.Size = new System.Drawing.Size(513, 44);
            this.PanelDateMain.TabIndex = 2;
            // 
            // chbSanadAffective
            // 
            this.chbSanadAffective.AutoSize = true;
            this.chbSanadAffective.BackColor = System.Drawing.Color.Transparent;
            this.chbSanadAffective.Checked = true;
            this.chbSanadAffective.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSanadAffective.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbSanadAffective.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.chbSanadAffective.ForeColor = System.Drawing.Color.Black;
            this.chbSanadAffective.Location = new System.Drawing.Point(332, 12);
            this.chbSanadAffective.Name = "chbSanadAffective";
            this.chbSanadAffective.Size = new System.Drawing.Size(145, 22);
            this.chbSanadAffective.TabIndex = 2;
            this.chbSanadAffective.Text = "فاکتورهای موثر در سند";
            this.chbSanadAffective.UseVisualStyleBackColor = false;
            // 
            // chbKardexAffective
            // 
            this.chbKardexAffective.AutoSize = true;
            this.chbKardexAffective.BackColor = System.Drawing.Color.Transparent;
            this.chbKardexAffective.Checked = true;
            this.chbKardexAffective.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbKardexAffective.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbKardexAffective.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.chbKardexAffective.ForeColor = System.Drawing.Color.Black;
            this.chbKardexAffective.Location = new System.Drawing.Point(85, 12);
            this.chbKardexAffective.Name = "chbKardexAffective";
            this.chbKardexAffective.Size = new System.Drawing.Size(174, 22);
            this.chbKardexAffective.TabIndex = 3;
            this.chbKardexAffective.Text = "فاکتورهای موثر در کاردکس";
            this.chbKardexAffective.UseVisualStyleBackColor = false;
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "وضعیت فاکتور";
            this.UcPane1.HeaderText2 = null;
            this.UcPane1.IsShowPic = true;
            this.UcPane1.Location = new System.Drawing.Point(0, 1);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 78);
            this.UcPane1.TabIndex = 1;
            this.UcPane1.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.UcPane1.OnExpandEvent += new System.Action(UcPane1_OnExpand);
            this.UcPane1.OnCollapseEvent += new System.Action(UcPane1_OnCollapse);
            this.UcPane1.Resize += new System.EventHandler(this.UcPane1_Resize);
            // 
            // UcOrderStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDateMain);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "UcOrderStatus";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 79);
            this.PanelDateMain.ResumeLayout(false);
            this.PanelDateMain.PerformLayout();
            this.ResumeLayout(false);

        }

        internal UCPanel UcPane1;
        internal FormsPanel PanelDateMain;
        private System.Windows.Forms.CheckBox chbSanadAffective;
        private System.Windows.Forms.CheckBox chbKardexAffective;

        #endregion
    }
}
