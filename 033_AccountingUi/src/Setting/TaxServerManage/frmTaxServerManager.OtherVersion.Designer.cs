namespace AccountingUi.Setting.TaxServerManage;

partial class frmTaxServerManager
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.DataGridView dgvServersList;
    private System.Windows.Forms.TextBox txtNewServer;
    private System.Windows.Forms.Button btnAddToList;
    private System.Windows.Forms.Button btnDeleteFromList;
    private System.Windows.Forms.Button btnSelectDefaultServer;
    private System.Windows.Forms.BindingSource TaxDefaulUrlBindingSource;
    private System.Windows.Forms.DataGridViewTextBoxColumn urlDataGridViewTextBoxColumn;

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        dgvServersList = new System.Windows.Forms.DataGridView();
        urlDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        TaxDefaulUrlBindingSource = new System.Windows.Forms.BindingSource(components);
        txtNewServer = new System.Windows.Forms.TextBox();
        btnAddToList = new System.Windows.Forms.Button();
        btnDeleteFromList = new System.Windows.Forms.Button();
        btnSelectDefaultServer = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)dgvServersList).BeginInit();
        ((System.ComponentModel.ISupportInitialize)TaxDefaulUrlBindingSource).BeginInit();
        SuspendLayout();
        // 
        // dgvServersList
        // 
        dgvServersList.AllowUserToAddRows = false;
        dgvServersList.AllowUserToDeleteRows = false;
        dgvServersList.AutoGenerateColumns = false;
        dgvServersList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvServersList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { urlDataGridViewTextBoxColumn });
        dgvServersList.DataSource = TaxDefaulUrlBindingSource;
        dgvServersList.Location = new System.Drawing.Point(101, 43);
        dgvServersList.Name = "dgvServersList";
        dgvServersList.ReadOnly = true;
        dgvServersList.Size = new System.Drawing.Size(373, 261);
        dgvServersList.TabIndex = 0;
        dgvServersList.DoubleClick += dgvServersList_DoubleClick;
        dgvServersList.KeyDown += dgvServersList_KeyDown;
        // 
        // urlDataGridViewTextBoxColumn
        // 
        urlDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        urlDataGridViewTextBoxColumn.DataPropertyName = "Url";
        urlDataGridViewTextBoxColumn.HeaderText = "Url";
        urlDataGridViewTextBoxColumn.Name = "urlDataGridViewTextBoxColumn";
        urlDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // TaxDefaulUrlBindingSource
        // 
        TaxDefaulUrlBindingSource.DataSource = typeof(TaxDefaultUrl);
        TaxDefaulUrlBindingSource.CurrentChanged += TaxDefaulUrlBindingSource_CurrentChanged;
        // 
        // txtNewServer
        // 
        txtNewServer.Location = new System.Drawing.Point(101, 14);
        txtNewServer.Name = "txtNewServer";
        txtNewServer.Size = new System.Drawing.Size(373, 23);
        txtNewServer.TabIndex = 1;
        // 
        // btnAddToList
        // 
        btnAddToList.Location = new System.Drawing.Point(12, 14);
        btnAddToList.Name = "btnAddToList";
        btnAddToList.Size = new System.Drawing.Size(75, 23);
        btnAddToList.TabIndex = 2;
        btnAddToList.Text = "افزودن";
        btnAddToList.UseVisualStyleBackColor = true;
        btnAddToList.Click += btnAddToList_Click;
        // 
        // btnDeleteFromList
        // 
        btnDeleteFromList.Location = new System.Drawing.Point(12, 43);
        btnDeleteFromList.Name = "btnDeleteFromList";
        btnDeleteFromList.Size = new System.Drawing.Size(75, 21);
        btnDeleteFromList.TabIndex = 3;
        btnDeleteFromList.Text = "حذف";
        btnDeleteFromList.UseVisualStyleBackColor = true;
        btnDeleteFromList.Click += btnDeleteFromList_Click;
        // 
        // btnSelectDefaultServer
        // 
        btnSelectDefaultServer.Location = new System.Drawing.Point(12, 70);
        btnSelectDefaultServer.Name = "btnSelectDefaultServer";
        btnSelectDefaultServer.Size = new System.Drawing.Size(75, 41);
        btnSelectDefaultServer.TabIndex = 4;
        btnSelectDefaultServer.Text = "انتخاب پیشفرض";
        btnSelectDefaultServer.UseVisualStyleBackColor = true;
        btnSelectDefaultServer.Click += btnSelectDefaultServer_Click;
        // 
        // frmTaxServerManager
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(491, 324);
        Controls.Add(btnSelectDefaultServer);
        Controls.Add(btnDeleteFromList);
        Controls.Add(btnAddToList);
        Controls.Add(txtNewServer);
        Controls.Add(dgvServersList);
        Font = new System.Drawing.Font("PeydaWeb", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        KeyPreview = true;
        MaximumSize = new System.Drawing.Size(507, 363);
        MinimumSize = new System.Drawing.Size(507, 363);
        Name = "frmTaxServerManager";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        FormClosed += frmTaxServerManager_FormClosed;
        KeyDown += frmTaxServerManager_KeyDown;
        ((System.ComponentModel.ISupportInitialize)dgvServersList).EndInit();
        ((System.ComponentModel.ISupportInitialize)TaxDefaulUrlBindingSource).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
