namespace AccountingUi.Setting.TaxServerManage;

partial class frmTaxServerManager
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingUi.Setting.TaxServerManage.frmTaxServerManager));
            this.dgvServersList = new System.Windows.Forms.DataGridView();
            this.urlDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaxDefaulUrlBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtNewServer = new System.Windows.Forms.TextBox();
            this.btnAddToList = new System.Windows.Forms.Button();
            this.btnDeleteFromList = new System.Windows.Forms.Button();
            this.btnSelectDefaultServer = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvServersList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TaxDefaulUrlBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvServersList
            // 
            this.dgvServersList.AllowUserToAddRows = false;
            this.dgvServersList.AllowUserToDeleteRows = false;
            this.dgvServersList.AutoGenerateColumns = false;
            this.dgvServersList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvServersList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.urlDataGridViewTextBoxColumn});
            this.dgvServersList.DataSource = this.TaxDefaulUrlBindingSource;
            this.dgvServersList.Location = new System.Drawing.Point(101, 43);
            this.dgvServersList.Name = "dgvServersList";
            this.dgvServersList.ReadOnly = true;
            this.dgvServersList.Size = new System.Drawing.Size(373, 261);
            this.dgvServersList.TabIndex = 0;
            this.dgvServersList.DoubleClick += new System.EventHandler(this.dgvServersList_DoubleClick);
            this.dgvServersList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvServersList_KeyDown);
            // 
            // urlDataGridViewTextBoxColumn
            // 
            this.urlDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.urlDataGridViewTextBoxColumn.DataPropertyName = "Url";
            this.urlDataGridViewTextBoxColumn.HeaderText = "Url";
            this.urlDataGridViewTextBoxColumn.Name = "urlDataGridViewTextBoxColumn";
            this.urlDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // TaxDefaulUrlBindingSource
            // 
            this.TaxDefaulUrlBindingSource.DataSource = typeof(AccountingUi.Setting.TaxServerManage.TaxDefaultUrl);
            this.TaxDefaulUrlBindingSource.CurrentChanged += new System.EventHandler(this.TaxDefaulUrlBindingSource_CurrentChanged);
            // 
            // txtNewServer
            // 
            this.txtNewServer.Location = new System.Drawing.Point(101, 14);
            this.txtNewServer.Name = "txtNewServer";
            this.txtNewServer.Size = new System.Drawing.Size(373, 23);
            this.txtNewServer.TabIndex = 1;
            // 
            // btnAddToList
            // 
            this.btnAddToList.Location = new System.Drawing.Point(12, 14);
            this.btnAddToList.Name = "btnAddToList";
            this.btnAddToList.Size = new System.Drawing.Size(75, 23);
            this.btnAddToList.TabIndex = 2;
            this.btnAddToList.Text = "[افزودن]";
            this.btnAddToList.UseVisualStyleBackColor = true;
            this.btnAddToList.Click += new System.EventHandler(this.btnAddToList_Click);
            // 
            // btnDeleteFromList
            // 
            this.btnDeleteFromList.Location = new System.Drawing.Point(12, 43);
            this.btnDeleteFromList.Name = "btnDeleteFromList";
            this.btnDeleteFromList.Size = new System.Drawing.Size(75, 21);
            this.btnDeleteFromList.TabIndex = 3;
            this.btnDeleteFromList.Text = "[حذف]";
            this.btnDeleteFromList.UseVisualStyleBackColor = true;
            this.btnDeleteFromList.Click += new System.EventHandler(this.btnDeleteFromList_Click);
            // 
            // btnSelectDefaultServer
            // 
            this.btnSelectDefaultServer.Location = new System.Drawing.Point(12, 70);
            this.btnSelectDefaultServer.Name = "btnSelectDefaultServer";
            this.btnSelectDefaultServer.Size = new System.Drawing.Size(75, 41);
            this.btnSelectDefaultServer.TabIndex = 4;
            this.btnSelectDefaultServer.Text = "[انتخاب پیش فرض]";
            this.btnSelectDefaultServer.UseVisualStyleBackColor = true;
            this.btnSelectDefaultServer.Click += new System.EventHandler(this.btnSelectDefaultServer_Click);
            // 
            // frmTaxServerManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 324);
            this.Controls.Add(this.btnSelectDefaultServer);
            this.Controls.Add(this.btnDeleteFromList);
            this.Controls.Add(this.btnAddToList);
            this.Controls.Add(this.txtNewServer);
            this.Controls.Add(this.dgvServersList);
            this.Font = new System.Drawing.Font("PeydaWeb", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(507, 363);
            this.MinimumSize = new System.Drawing.Size(507, 363);
            this.Name = "frmTaxServerManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTaxServerManager_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmTaxServerManager_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvServersList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TaxDefaulUrlBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.DataGridView dgvServersList;
    private System.Windows.Forms.TextBox txtNewServer;
    private System.Windows.Forms.Button btnAddToList;
    private System.Windows.Forms.Button btnDeleteFromList;
    private System.Windows.Forms.Button btnSelectDefaultServer;
    private System.Windows.Forms.BindingSource TaxDefaulUrlBindingSource;
    private System.Windows.Forms.DataGridViewTextBoxColumn urlDataGridViewTextBoxColumn;
}
