namespace AccountingUi.Advanced.Tax
{
    partial class frmTaxDelete
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTaxDelete));
            txtOrder = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            btnSelectAnbarGardaniEkhtetamiye = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            txtTaxOrderId = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // txtOrder
            // 
            txtOrder.Location = new System.Drawing.Point(57, 12);
            txtOrder.Name = "txtOrder";
            txtOrder.ReadOnly = true;
            txtOrder.Size = new System.Drawing.Size(251, 27);
            txtOrder.TabIndex = 8;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(314, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(90, 20);
            label2.TabIndex = 7;
            label2.Text = "[انتخاب فاکتور]:";
            // 
            // btnSelectAnbarGardaniEkhtetamiye
            // 
            btnSelectAnbarGardaniEkhtetamiye.Cursor = System.Windows.Forms.Cursors.Hand;
            btnSelectAnbarGardaniEkhtetamiye.Location = new System.Drawing.Point(16, 12);
            btnSelectAnbarGardaniEkhtetamiye.Name = "btnSelectAnbarGardaniEkhtetamiye";
            btnSelectAnbarGardaniEkhtetamiye.Size = new System.Drawing.Size(35, 26);
            btnSelectAnbarGardaniEkhtetamiye.TabIndex = 6;
            btnSelectAnbarGardaniEkhtetamiye.Text = "...";
            btnSelectAnbarGardaniEkhtetamiye.UseVisualStyleBackColor = true;
            btnSelectAnbarGardaniEkhtetamiye.Click += btnSelectAnbarGardaniEkhtetamiye_Click;
            // 
            // btnOk
            // 
            btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            btnOk.Location = new System.Drawing.Point(16, 78);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(384, 38);
            btnOk.TabIndex = 9;
            btnOk.Text = "[ارسال]";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(328, 48);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(76, 20);
            label1.TabIndex = 7;
            label1.Text = "[شناسه یکتا]:";
            // 
            // txtTaxOrderId
            // 
            txtTaxOrderId.Location = new System.Drawing.Point(57, 45);
            txtTaxOrderId.Name = "txtTaxOrderId";
            txtTaxOrderId.Size = new System.Drawing.Size(251, 27);
            txtTaxOrderId.TabIndex = 8;
            // 
            // frmTaxDelete
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(416, 124);
            Controls.Add(btnOk);
            Controls.Add(txtTaxOrderId);
            Controls.Add(txtOrder);
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(btnSelectAnbarGardaniEkhtetamiye);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTaxDelete";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[صدور صورت حساب ابطالی]";
            FormClosed += frmTaxUnits_FormClosed;
            KeyDown += frmTaxUnits_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private System.Windows.Forms.TextBox txtOrder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelectAnbarGardaniEkhtetamiye;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTaxOrderId;
    }
}
