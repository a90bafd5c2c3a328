namespace AccountingUi.Setting.Setting.Forms;

partial class frm07_ChequePrint
{
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.txtDarVajh = new System.Windows.Forms.TextBox();
        this.rbtnDynamicDarVajh = new System.Windows.Forms.RadioButton();
        this.rbtnStaticDarvajh = new System.Windows.Forms.RadioButton();
        this.SuspendLayout();
        // 
        // txtDarVajh
        // 
        this.txtDarVajh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.txtDarVajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.txtDarVajh.Location = new System.Drawing.Point(18, 8);
        this.txtDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtDarVajh.Name = "txtDarVajh";
        this.txtDarVajh.Size = new System.Drawing.Size(265, 27);
        this.txtDarVajh.TabIndex = 10;
        this.txtDarVajh.Enter += new System.EventHandler(this.txtDarVajh_Enter);
        this.txtDarVajh.Leave += new System.EventHandler(this.txtDarVajh_Leave);
        // 
        // rbtnDynamicDarVajh
        // 
        this.rbtnDynamicDarVajh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnDynamicDarVajh.AutoSize = true;
        this.rbtnDynamicDarVajh.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnDynamicDarVajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.rbtnDynamicDarVajh.Location = new System.Drawing.Point(228, 43);
        this.rbtnDynamicDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnDynamicDarVajh.Name = "rbtnDynamicDarVajh";
        this.rbtnDynamicDarVajh.Size = new System.Drawing.Size(222, 24);
        this.rbtnDynamicDarVajh.TabIndex = 9;
        this.rbtnDynamicDarVajh.Text = "[براساس طرف حساب تصمیم گیری شود]";
        this.rbtnDynamicDarVajh.UseVisualStyleBackColor = true;
        // 
        // rbtnStaticDarvajh
        // 
        this.rbtnStaticDarvajh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnStaticDarvajh.AutoSize = true;
        this.rbtnStaticDarvajh.Checked = true;
        this.rbtnStaticDarvajh.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnStaticDarvajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.rbtnStaticDarvajh.Location = new System.Drawing.Point(279, 9);
        this.rbtnStaticDarvajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnStaticDarvajh.Name = "rbtnStaticDarvajh";
        this.rbtnStaticDarvajh.Size = new System.Drawing.Size(171, 24);
        this.rbtnStaticDarvajh.TabIndex = 8;
        this.rbtnStaticDarvajh.TabStop = true;
        this.rbtnStaticDarvajh.Text = "[همواره نوشته شود در وجه]:";
        this.rbtnStaticDarvajh.UseVisualStyleBackColor = true;
        // 
        // frm07_ChequePrint
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.ClientSize = new System.Drawing.Size(457, 70);
        this.Controls.Add(this.txtDarVajh);
        this.Controls.Add(this.rbtnDynamicDarVajh);
        this.Controls.Add(this.rbtnStaticDarvajh);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "frm07_ChequePrint";
        this.Text = "frm07_ChequePrint";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm07_ChequePrint_FormClosed);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    internal System.Windows.Forms.TextBox txtDarVajh;
    internal System.Windows.Forms.RadioButton rbtnDynamicDarVajh;
    internal System.Windows.Forms.RadioButton rbtnStaticDarvajh;
}
