namespace FormCustom.SignalRConnection
{
    partial class frmMasterConnectionSyncStatus
    {

        #region Windows Form Designer generated code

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
            components?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgridDesc = new System.Windows.Forms.DataGridView();
            this.dgDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgridRet = new System.Windows.Forms.DataGridView();
            this.dgRetDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.lblStartSync = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblEndSync = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgridDesc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgridRet)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 35);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgridDesc);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgridRet);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Size = new System.Drawing.Size(784, 526);
            this.splitContainer1.SplitterDistance = 402;
            this.splitContainer1.TabIndex = 0;
            // 
            // dgridDesc
            // 
            this.dgridDesc.AllowUserToAddRows = false;
            this.dgridDesc.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.dgridDesc.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgridDesc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgridDesc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgDesc});
            this.dgridDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgridDesc.Location = new System.Drawing.Point(0, 0);
            this.dgridDesc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgridDesc.Name = "dgridDesc";
            this.dgridDesc.ReadOnly = true;
            this.dgridDesc.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 8.25F);
            this.dgridDesc.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgridDesc.RowTemplate.Height = 30;
            this.dgridDesc.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgridDesc.Size = new System.Drawing.Size(402, 526);
            this.dgridDesc.TabIndex = 3;
            // 
            // dgDesc
            // 
            this.dgDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgDesc.HeaderText = "شرح سینک";
            this.dgDesc.Name = "dgDesc";
            this.dgDesc.ReadOnly = true;
            // 
            // dgridRet
            // 
            this.dgridRet.AllowUserToAddRows = false;
            this.dgridRet.AllowUserToDeleteRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            this.dgridRet.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgridRet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgridRet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgRetDesc});
            this.dgridRet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgridRet.Location = new System.Drawing.Point(0, 0);
            this.dgridRet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgridRet.Name = "dgridRet";
            this.dgridRet.ReadOnly = true;
            this.dgridRet.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("B Yekan", 8.25F);
            this.dgridRet.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgridRet.RowTemplate.Height = 30;
            this.dgridRet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgridRet.Size = new System.Drawing.Size(378, 526);
            this.dgridRet.TabIndex = 3;
            // 
            // dgRetDesc
            // 
            this.dgRetDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgRetDesc.HeaderText = "پیغام سیستم";
            this.dgRetDesc.Name = "dgRetDesc";
            this.dgRetDesc.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(687, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "زمان آغاز سینک";
            // 
            // lblStartSync
            // 
            this.lblStartSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStartSync.Location = new System.Drawing.Point(536, 9);
            this.lblStartSync.Name = "lblStartSync";
            this.lblStartSync.Size = new System.Drawing.Size(145, 20);
            this.lblStartSync.TabIndex = 1;
            this.lblStartSync.Text = "-";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(406, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "زمان پایان سینک";
            // 
            // lblEndSync
            // 
            this.lblEndSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEndSync.Location = new System.Drawing.Point(255, 9);
            this.lblEndSync.Name = "lblEndSync";
            this.lblEndSync.Size = new System.Drawing.Size(145, 20);
            this.lblEndSync.TabIndex = 1;
            this.lblEndSync.Text = "-";
            // 
            // frmMasterConnectionSyncStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.lblEndSync);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblStartSync);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmMasterConnectionSyncStatus";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgridDesc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgridRet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dgridDesc;
        private System.Windows.Forms.DataGridView dgridRet;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgRetDesc;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblStartSync;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblEndSync;
    }
}
