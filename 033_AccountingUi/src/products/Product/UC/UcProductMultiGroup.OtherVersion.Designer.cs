namespace AccountingUi.Products.Product.UC
{
    partial class UcProductMultiGroup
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcProductMultiGroup));
            this.txtName = new System.Windows.Forms.TextBox();
            this.picEditGroup = new System.Windows.Forms.PictureBox();
            this.picAddGroup = new System.Windows.Forms.PictureBox();
            this.UC_Groupping = new AccountingUi.Products.products_group.UcProductGroup();
            this.picMore = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picEditGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtName.Location = new System.Drawing.Point(1, 0);
            this.txtName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(445, 27);
            this.txtName.TabIndex = 2;
            this.txtName.Click += new System.EventHandler(this.txtName_Click);
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            // 
            // picEditGroup
            // 
            this.picEditGroup.BackColor = System.Drawing.Color.Transparent;
            this.picEditGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEditGroup.Image = global::AccountingUi.Properties.Resources.NpEdit;
            this.picEditGroup.Location = new System.Drawing.Point(37, 28);
            this.picEditGroup.Name = "picEditGroup";
            this.picEditGroup.Size = new System.Drawing.Size(35, 27);
            this.picEditGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picEditGroup.TabIndex = 45;
            this.picEditGroup.TabStop = false;
            this.picEditGroup.Click += new System.EventHandler(this.picEditGroup_Click);
            // 
            // picAddGroup
            // 
            this.picAddGroup.BackColor = System.Drawing.Color.Transparent;
            this.picAddGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAddGroup.Image = global::AccountingUi.Properties.Resources.add2;
            this.picAddGroup.Location = new System.Drawing.Point(2, 28);
            this.picAddGroup.Name = "picAddGroup";
            this.picAddGroup.Size = new System.Drawing.Size(35, 27);
            this.picAddGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAddGroup.TabIndex = 46;
            this.picAddGroup.TabStop = false;
            this.picAddGroup.Click += new System.EventHandler(this.picAddGroup_Click);
            // 
            // UC_Groupping
            // 
            this.UC_Groupping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UC_Groupping.CurrentGroupGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.UC_Groupping.IsCheckBoxTree = false;
            this.UC_Groupping.Location = new System.Drawing.Point(2, 56);
            this.UC_Groupping.Margin = new System.Windows.Forms.Padding(2);
            this.UC_Groupping.Name = "UC_Groupping";
            this.UC_Groupping.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UC_Groupping.SelectedGroupGuids = ((System.Collections.Generic.List<System.Guid>)(resources.GetObject("UC_Groupping.SelectedGroupGuids")));
            this.UC_Groupping.Size = new System.Drawing.Size(442, 206);
            this.UC_Groupping.TabIndex = 3;
            this.UC_Groupping.Visible = false;
            // 
            // picMore
            // 
            this.picMore.BackColor = System.Drawing.Color.Transparent;
            this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMore.Image = global::AccountingUi.Properties.Resources.More1;
            this.picMore.Location = new System.Drawing.Point(72, 28);
            this.picMore.Name = "picMore";
            this.picMore.Size = new System.Drawing.Size(35, 27);
            this.picMore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picMore.TabIndex = 45;
            this.picMore.TabStop = false;
            this.picMore.Click += new System.EventHandler(this.picMore_Click);
            // 
            // UcProductMultiGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picMore);
            this.Controls.Add(this.picEditGroup);
            this.Controls.Add(this.picAddGroup);
            this.Controls.Add(this.UC_Groupping);
            this.Controls.Add(this.txtName);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcProductMultiGroup";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(446, 265);
            this.Leave += new System.EventHandler(this.UcProductMultiGroup_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.picEditGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.TextBox txtName;
        private AccountingUi.Products.products_group.UcProductGroup UC_Groupping;
        internal System.Windows.Forms.PictureBox picEditGroup;
        internal System.Windows.Forms.PictureBox picAddGroup;
        internal System.Windows.Forms.PictureBox picMore;
    }
}
