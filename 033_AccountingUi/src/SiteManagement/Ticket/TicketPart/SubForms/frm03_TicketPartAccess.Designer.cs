namespace AccountingUi.SiteManagement.Ticket.TicketPart.SubForms
{
    partial class frm03_TicketPartAccess
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TicketPartBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.dgIsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fullNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.parentGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ordinalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.metaDataDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eventManagerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailListDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isDisposedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.TicketPartBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // TicketPartBindingSource
            // 
            this.TicketPartBindingSource.DataSource = typeof(EntityCache.Business.Tickets.TicketPartBusiness);
            this.TicketPartBindingSource.CurrentChanged += new System.EventHandler(this.TicketPartBindingSource_CurrentChanged);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgIsChecked,
            this.fullNameDataGridViewTextBoxColumn,
            this.dgGuid,
            this.statusDataGridViewCheckBoxColumn,
            this.modifiedDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.parentGuidDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.ordinalDataGridViewTextBoxColumn,
            this.contextGuidDataGridViewTextBoxColumn,
            this.metaDataDataGridViewTextBoxColumn,
            this.eventManagerDataGridViewTextBoxColumn,
            this.detailListDataGridViewTextBoxColumn,
            this.isDisposedDataGridViewCheckBoxColumn});
            this.DGrid.DataSource = this.TicketPartBindingSource;
            this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGrid.Location = new System.Drawing.Point(0, 0);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersWidth = 62;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(512, 499);
            this.DGrid.TabIndex = 1075;
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseClick);
            // 
            // dgIsChecked
            // 
            this.dgIsChecked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgIsChecked.DataPropertyName = "IsChecked";
            this.dgIsChecked.HeaderText = "";
            this.dgIsChecked.Name = "dgIsChecked";
            this.dgIsChecked.ReadOnly = true;
            this.dgIsChecked.Width = 5;
            // 
            // fullNameDataGridViewTextBoxColumn
            // 
            this.fullNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.fullNameDataGridViewTextBoxColumn.DataPropertyName = "FullName";
            this.fullNameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.fullNameDataGridViewTextBoxColumn.Name = "fullNameDataGridViewTextBoxColumn";
            this.fullNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dgGuid
            // 
            this.dgGuid.DataPropertyName = "Guid";
            this.dgGuid.HeaderText = "Guid";
            this.dgGuid.Name = "dgGuid";
            this.dgGuid.ReadOnly = true;
            this.dgGuid.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            this.modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            this.modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            this.modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            this.modifiedDataGridViewTextBoxColumn.ReadOnly = true;
            this.modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Visible = false;
            // 
            // parentGuidDataGridViewTextBoxColumn
            // 
            this.parentGuidDataGridViewTextBoxColumn.DataPropertyName = "ParentGuid";
            this.parentGuidDataGridViewTextBoxColumn.HeaderText = "ParentGuid";
            this.parentGuidDataGridViewTextBoxColumn.Name = "parentGuidDataGridViewTextBoxColumn";
            this.parentGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.parentGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            this.descriptionDataGridViewTextBoxColumn.Visible = false;
            // 
            // ordinalDataGridViewTextBoxColumn
            // 
            this.ordinalDataGridViewTextBoxColumn.DataPropertyName = "Ordinal";
            this.ordinalDataGridViewTextBoxColumn.HeaderText = "Ordinal";
            this.ordinalDataGridViewTextBoxColumn.Name = "ordinalDataGridViewTextBoxColumn";
            this.ordinalDataGridViewTextBoxColumn.ReadOnly = true;
            this.ordinalDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            this.contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // metaDataDataGridViewTextBoxColumn
            // 
            this.metaDataDataGridViewTextBoxColumn.DataPropertyName = "MetaData";
            this.metaDataDataGridViewTextBoxColumn.HeaderText = "MetaData";
            this.metaDataDataGridViewTextBoxColumn.Name = "metaDataDataGridViewTextBoxColumn";
            this.metaDataDataGridViewTextBoxColumn.ReadOnly = true;
            this.metaDataDataGridViewTextBoxColumn.Visible = false;
            // 
            // eventManagerDataGridViewTextBoxColumn
            // 
            this.eventManagerDataGridViewTextBoxColumn.DataPropertyName = "EventManager";
            this.eventManagerDataGridViewTextBoxColumn.HeaderText = "EventManager";
            this.eventManagerDataGridViewTextBoxColumn.Name = "eventManagerDataGridViewTextBoxColumn";
            this.eventManagerDataGridViewTextBoxColumn.ReadOnly = true;
            this.eventManagerDataGridViewTextBoxColumn.Visible = false;
            // 
            // detailListDataGridViewTextBoxColumn
            // 
            this.detailListDataGridViewTextBoxColumn.DataPropertyName = "DetailList";
            this.detailListDataGridViewTextBoxColumn.HeaderText = "DetailList";
            this.detailListDataGridViewTextBoxColumn.Name = "detailListDataGridViewTextBoxColumn";
            this.detailListDataGridViewTextBoxColumn.ReadOnly = true;
            this.detailListDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDisposedDataGridViewCheckBoxColumn
            // 
            this.isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
            this.isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
            this.isDisposedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // frm03_TicketPartAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(512, 499);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm03_TicketPartAccess";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TicketPartBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource TicketPartBindingSource;
        private System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgIsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn fullNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgGuid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn parentGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn metaDataDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn eventManagerDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn detailListDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;
    }
}
