namespace ZendaDor
{
    partial class FrmCheckAccess
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgCheck = new System.Windows.Forms.DataGridView();
            this.BtnCheckAgain = new System.Windows.Forms.Button();
            this.npAccessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.iconDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npAccessBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dgCheck
            // 
            this.dgCheck.AllowUserToAddRows = false;
            this.dgCheck.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgCheck.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgCheck.AutoGenerateColumns = false;
            this.dgCheck.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgCheck.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iconDataGridViewImageColumn,
            this.nameDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn,
            this.statusDataGridViewCheckBoxColumn});
            this.dgCheck.DataSource = this.npAccessBindingSource;
            this.dgCheck.Location = new System.Drawing.Point(12, 12);
            this.dgCheck.MultiSelect = false;
            this.dgCheck.Name = "dgCheck";
            this.dgCheck.ReadOnly = true;
            this.dgCheck.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.dgCheck.RowHeadersVisible = false;
            this.dgCheck.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCheck.ShowEditingIcon = false;
            this.dgCheck.Size = new System.Drawing.Size(559, 234);
            this.dgCheck.TabIndex = 0;
            // 
            // BtnCheckAgain
            // 
            this.BtnCheckAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCheckAgain.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.BtnCheckAgain.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnCheckAgain.Location = new System.Drawing.Point(12, 252);
            this.BtnCheckAgain.Name = "BtnCheckAgain";
            this.BtnCheckAgain.Size = new System.Drawing.Size(135, 45);
            this.BtnCheckAgain.TabIndex = 1;
            this.BtnCheckAgain.Text = "بررسی مجدد";
            this.BtnCheckAgain.UseVisualStyleBackColor = false;
            this.BtnCheckAgain.Click += new System.EventHandler(this.BtnCheckAgain_Click);
            // 
            // npAccessBindingSource
            // 
            this.npAccessBindingSource.DataSource = typeof(ZendaDor.Classes.NpAccess);
            // 
            // iconDataGridViewImageColumn
            // 
            this.iconDataGridViewImageColumn.DataPropertyName = "Icon";
            this.iconDataGridViewImageColumn.FillWeight = 70F;
            this.iconDataGridViewImageColumn.HeaderText = "    ";
            this.iconDataGridViewImageColumn.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.iconDataGridViewImageColumn.MinimumWidth = 50;
            this.iconDataGridViewImageColumn.Name = "iconDataGridViewImageColumn";
            this.iconDataGridViewImageColumn.ReadOnly = true;
            this.iconDataGridViewImageColumn.Width = 50;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "مورد بررسی";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Width = 150;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.FillWeight = 150F;
            this.messageDataGridViewTextBoxColumn.HeaderText = "توضیحات";
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            this.messageDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // FrmCheckAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 309);
            this.Controls.Add(this.BtnCheckAgain);
            this.Controls.Add(this.dgCheck);
            this.Name = "FormCheckAccess";
            this.Text = "بررسی نیازمندی ها";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormCheckRequirments_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npAccessBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgCheck;
        private System.Windows.Forms.BindingSource npAccessBindingSource;
        private System.Windows.Forms.Button BtnCheckAgain;
        private System.Windows.Forms.DataGridViewImageColumn iconDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
    }
}
