namespace AccountingUi.Products.ProductPriceLevel
{
    partial class UcProductPriceLevel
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
            this.components = new System.ComponentModel.Container();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.PriceLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ServerStatusImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgIsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ordinalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeForDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serverStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryShortMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hostRefrencedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.databaseManagerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.changeStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isDisposedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PriceLevelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ServerStatusImage,
            this.dgIsChecked,
            this.ordinalDataGridViewTextBoxColumn,
            this.TypeForDisplay,
            this.dgName,
            this.descriptionDataGridViewTextBoxColumn,
            this.dgGuid,
            this.statusDataGridViewCheckBoxColumn,
            this.modifiedDataGridViewTextBoxColumn,
            this.serverStatusDataGridViewTextBoxColumn,
            this.deliveryDateDataGridViewTextBoxColumn,
            this.deliveryIdDataGridViewTextBoxColumn,
            this.deliveryMessageDataGridViewTextBoxColumn,
            this.deliveryShortMessageDataGridViewTextBoxColumn,
            this.hostRefrencedDataGridViewTextBoxColumn,
            this.contextGuidDataGridViewTextBoxColumn,
            this.databaseManagerDataGridViewTextBoxColumn,
            this.changeStatusDataGridViewTextBoxColumn,
            this.isDisposedDataGridViewCheckBoxColumn});
            this.DGrid.DataSource = this.PriceLevelBindingSource;
            this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGrid.Location = new System.Drawing.Point(0, 0);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersWidth = 62;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(420, 415);
            this.DGrid.TabIndex = 21;
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseClick);
            // 
            // PriceLevelBindingSource
            // 
            this.PriceLevelBindingSource.DataSource = typeof(EntityCache.Business.Products.ProductPriceLevelBusiness);
            this.PriceLevelBindingSource.CurrentChanged += new System.EventHandler(this.PriceLevelBindingSource_CurrentChanged);
            // 
            // ServerStatusImage
            // 
            this.ServerStatusImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ServerStatusImage.DataPropertyName = "ServerStatusImage";
            this.ServerStatusImage.HeaderText = "";
            this.ServerStatusImage.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.ServerStatusImage.Name = "ServerStatusImage";
            this.ServerStatusImage.ReadOnly = true;
            this.ServerStatusImage.Visible = false;
            this.ServerStatusImage.Width = 5;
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
            // ordinalDataGridViewTextBoxColumn
            // 
            this.ordinalDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ordinalDataGridViewTextBoxColumn.DataPropertyName = "Ordinal";
            this.ordinalDataGridViewTextBoxColumn.HeaderText = "[ردیف]";
            this.ordinalDataGridViewTextBoxColumn.Name = "ordinalDataGridViewTextBoxColumn";
            this.ordinalDataGridViewTextBoxColumn.ReadOnly = true;
            this.ordinalDataGridViewTextBoxColumn.Width = 70;
            // 
            // TypeForDisplay
            // 
            this.TypeForDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TypeForDisplay.DataPropertyName = "TypeForDisplay";
            this.TypeForDisplay.HeaderText = "[نوع]";
            this.TypeForDisplay.Name = "TypeForDisplay";
            this.TypeForDisplay.ReadOnly = true;
            this.TypeForDisplay.Width = 61;
            // 
            // dgName
            // 
            this.dgName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgName.DataPropertyName = "Name";
            this.dgName.HeaderText = "[عنوان]";
            this.dgName.Name = "dgName";
            this.dgName.ReadOnly = true;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            this.descriptionDataGridViewTextBoxColumn.Visible = false;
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
            // serverStatusDataGridViewTextBoxColumn
            // 
            this.serverStatusDataGridViewTextBoxColumn.DataPropertyName = "ServerStatus";
            this.serverStatusDataGridViewTextBoxColumn.HeaderText = "ServerStatus";
            this.serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
            this.serverStatusDataGridViewTextBoxColumn.ReadOnly = true;
            this.serverStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryDateDataGridViewTextBoxColumn
            // 
            this.deliveryDateDataGridViewTextBoxColumn.DataPropertyName = "DeliveryDate";
            this.deliveryDateDataGridViewTextBoxColumn.HeaderText = "DeliveryDate";
            this.deliveryDateDataGridViewTextBoxColumn.Name = "deliveryDateDataGridViewTextBoxColumn";
            this.deliveryDateDataGridViewTextBoxColumn.ReadOnly = true;
            this.deliveryDateDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryIdDataGridViewTextBoxColumn
            // 
            this.deliveryIdDataGridViewTextBoxColumn.DataPropertyName = "DeliveryId";
            this.deliveryIdDataGridViewTextBoxColumn.HeaderText = "DeliveryId";
            this.deliveryIdDataGridViewTextBoxColumn.Name = "deliveryIdDataGridViewTextBoxColumn";
            this.deliveryIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.deliveryIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryMessageDataGridViewTextBoxColumn
            // 
            this.deliveryMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryMessage";
            this.deliveryMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryMessage";
            this.deliveryMessageDataGridViewTextBoxColumn.Name = "deliveryMessageDataGridViewTextBoxColumn";
            this.deliveryMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.deliveryMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryShortMessageDataGridViewTextBoxColumn
            // 
            this.deliveryShortMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryShortMessage";
            this.deliveryShortMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryShortMessage";
            this.deliveryShortMessageDataGridViewTextBoxColumn.Name = "deliveryShortMessageDataGridViewTextBoxColumn";
            this.deliveryShortMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.deliveryShortMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // hostRefrencedDataGridViewTextBoxColumn
            // 
            this.hostRefrencedDataGridViewTextBoxColumn.DataPropertyName = "HostRefrenced";
            this.hostRefrencedDataGridViewTextBoxColumn.HeaderText = "HostRefrenced";
            this.hostRefrencedDataGridViewTextBoxColumn.Name = "hostRefrencedDataGridViewTextBoxColumn";
            this.hostRefrencedDataGridViewTextBoxColumn.ReadOnly = true;
            this.hostRefrencedDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            this.contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // databaseManagerDataGridViewTextBoxColumn
            // 
            this.databaseManagerDataGridViewTextBoxColumn.DataPropertyName = "DatabaseManager";
            this.databaseManagerDataGridViewTextBoxColumn.HeaderText = "DatabaseManager";
            this.databaseManagerDataGridViewTextBoxColumn.Name = "databaseManagerDataGridViewTextBoxColumn";
            this.databaseManagerDataGridViewTextBoxColumn.ReadOnly = true;
            this.databaseManagerDataGridViewTextBoxColumn.Visible = false;
            // 
            // changeStatusDataGridViewTextBoxColumn
            // 
            this.changeStatusDataGridViewTextBoxColumn.DataPropertyName = "ChangeStatus";
            this.changeStatusDataGridViewTextBoxColumn.HeaderText = "ChangeStatus";
            this.changeStatusDataGridViewTextBoxColumn.Name = "changeStatusDataGridViewTextBoxColumn";
            this.changeStatusDataGridViewTextBoxColumn.ReadOnly = true;
            this.changeStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDisposedDataGridViewCheckBoxColumn
            // 
            this.isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
            this.isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
            this.isDisposedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // UcProductPriceLevel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcProductPriceLevel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(420, 415);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PriceLevelBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource PriceLevelBindingSource;
        private System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.DataGridViewImageColumn ServerStatusImage;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgIsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeForDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgName;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgGuid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn databaseManagerDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn changeStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;
    }
}
