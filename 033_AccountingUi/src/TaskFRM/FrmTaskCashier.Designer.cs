namespace AccountingUi.TaskFRM
{
    public class FrmTaskCashier : FormCustom.AccountingBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.DataGridViewTextBoxColumn databaseManagerDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn userGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn userNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn hashedPasswordDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn settingsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn depotGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sandoghGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn visitorGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bankGuid1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bankGuid2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bankGuid3DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bankGuid4DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn cusGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn defaultCusGroupDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn allVisitorAccessDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn allSandoghsAccessDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn allDepotsAccessDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn allBanksAccessDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn loginAccessDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isAndroidDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isAccountingDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isBajeDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSmsCustomerGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn pardakhtSmsCustomerGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fareMoeinGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fareTafsilGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isCheckedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn changeStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;

        public FrmTaskCashier(string contextGuid) : base(contextGuid)
        {
            this.InitializeComponent();
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            bindingSource1 = new System.Windows.Forms.BindingSource(components);
            databaseManagerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            userGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            userNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            hashedPasswordDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            serverStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            deliveryDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            deliveryIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            deliveryMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            deliveryShortMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            hostRefrencedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            settingsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            depotGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            sandoghGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            visitorGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bankGuid1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bankGuid2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bankGuid3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bankGuid4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            cusGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            defaultCusGroupDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            allVisitorAccessDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            allSandoghsAccessDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            allDepotsAccessDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            allBanksAccessDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            loginAccessDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            isAndroidDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            isAccountingDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            isBajeDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            receptionSmsCustomerGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            pardakhtSmsCustomerGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fareMoeinGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fareTafsilGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            isCheckedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            changeStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            isDisposedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bindingSource1)).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { databaseManagerDataGridViewTextBoxColumn, contextGuidDataGridViewTextBoxColumn, guidDataGridViewTextBoxColumn, userGuidDataGridViewTextBoxColumn, modifiedDataGridViewTextBoxColumn, nameDataGridViewTextBoxColumn, userNameDataGridViewTextBoxColumn, hashedPasswordDataGridViewImageColumn, descriptionDataGridViewTextBoxColumn, statusDataGridViewCheckBoxColumn, dateMDataGridViewTextBoxColumn, serverStatusDataGridViewTextBoxColumn, deliveryDateDataGridViewTextBoxColumn, deliveryIdDataGridViewTextBoxColumn, deliveryMessageDataGridViewTextBoxColumn, deliveryShortMessageDataGridViewTextBoxColumn, hostRefrencedDataGridViewTextBoxColumn, settingsDataGridViewTextBoxColumn, depotGuidDataGridViewTextBoxColumn, sandoghGuidDataGridViewTextBoxColumn, visitorGuidDataGridViewTextBoxColumn, bankGuid1DataGridViewTextBoxColumn, bankGuid2DataGridViewTextBoxColumn, bankGuid3DataGridViewTextBoxColumn, bankGuid4DataGridViewTextBoxColumn, cusGuidDataGridViewTextBoxColumn, defaultCusGroupDataGridViewTextBoxColumn, allVisitorAccessDataGridViewCheckBoxColumn, allSandoghsAccessDataGridViewCheckBoxColumn, allDepotsAccessDataGridViewCheckBoxColumn, allBanksAccessDataGridViewCheckBoxColumn, loginAccessDataGridViewTextBoxColumn, isAndroidDataGridViewCheckBoxColumn, isAccountingDataGridViewCheckBoxColumn, isBajeDataGridViewCheckBoxColumn, receptionSmsCustomerGuidDataGridViewTextBoxColumn, pardakhtSmsCustomerGuidDataGridViewTextBoxColumn, fareMoeinGuidDataGridViewTextBoxColumn, fareTafsilGuidDataGridViewTextBoxColumn, isCheckedDataGridViewCheckBoxColumn, changeStatusDataGridViewTextBoxColumn, isDisposedDataGridViewCheckBoxColumn });
            dataGridView1.DataSource = bindingSource1;
            dataGridView1.Location = new System.Drawing.Point(1, 0);
            dataGridView1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.Size = new System.Drawing.Size(444, 444);
            dataGridView1.TabIndex = 1;
            // 
            // bindingSource1
            // 
            bindingSource1.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            bindingSource1.Filter = "";
            // 
            // databaseManagerDataGridViewTextBoxColumn
            // 
            databaseManagerDataGridViewTextBoxColumn.DataPropertyName = "DatabaseManager";
            databaseManagerDataGridViewTextBoxColumn.HeaderText = "DatabaseManager";
            databaseManagerDataGridViewTextBoxColumn.Name = "databaseManagerDataGridViewTextBoxColumn";
            databaseManagerDataGridViewTextBoxColumn.ReadOnly = true;
            databaseManagerDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // userGuidDataGridViewTextBoxColumn
            // 
            userGuidDataGridViewTextBoxColumn.DataPropertyName = "UserGuid";
            userGuidDataGridViewTextBoxColumn.HeaderText = "UserGuid";
            userGuidDataGridViewTextBoxColumn.Name = "userGuidDataGridViewTextBoxColumn";
            userGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "نام";
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // userNameDataGridViewTextBoxColumn
            // 
            userNameDataGridViewTextBoxColumn.DataPropertyName = "UserName";
            userNameDataGridViewTextBoxColumn.HeaderText = "UserName";
            userNameDataGridViewTextBoxColumn.Name = "userNameDataGridViewTextBoxColumn";
            userNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // hashedPasswordDataGridViewImageColumn
            // 
            hashedPasswordDataGridViewImageColumn.DataPropertyName = "HashedPassword";
            hashedPasswordDataGridViewImageColumn.HeaderText = "HashedPassword";
            hashedPasswordDataGridViewImageColumn.Name = "hashedPasswordDataGridViewImageColumn";
            hashedPasswordDataGridViewImageColumn.Visible = false;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            descriptionDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // serverStatusDataGridViewTextBoxColumn
            // 
            serverStatusDataGridViewTextBoxColumn.DataPropertyName = "ServerStatus";
            serverStatusDataGridViewTextBoxColumn.HeaderText = "ServerStatus";
            serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
            serverStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryDateDataGridViewTextBoxColumn
            // 
            deliveryDateDataGridViewTextBoxColumn.DataPropertyName = "DeliveryDate";
            deliveryDateDataGridViewTextBoxColumn.HeaderText = "DeliveryDate";
            deliveryDateDataGridViewTextBoxColumn.Name = "deliveryDateDataGridViewTextBoxColumn";
            deliveryDateDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryIdDataGridViewTextBoxColumn
            // 
            deliveryIdDataGridViewTextBoxColumn.DataPropertyName = "DeliveryId";
            deliveryIdDataGridViewTextBoxColumn.HeaderText = "DeliveryId";
            deliveryIdDataGridViewTextBoxColumn.Name = "deliveryIdDataGridViewTextBoxColumn";
            deliveryIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryMessageDataGridViewTextBoxColumn
            // 
            deliveryMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryMessage";
            deliveryMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryMessage";
            deliveryMessageDataGridViewTextBoxColumn.Name = "deliveryMessageDataGridViewTextBoxColumn";
            deliveryMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryShortMessageDataGridViewTextBoxColumn
            // 
            deliveryShortMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryShortMessage";
            deliveryShortMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryShortMessage";
            deliveryShortMessageDataGridViewTextBoxColumn.Name = "deliveryShortMessageDataGridViewTextBoxColumn";
            deliveryShortMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // hostRefrencedDataGridViewTextBoxColumn
            // 
            hostRefrencedDataGridViewTextBoxColumn.DataPropertyName = "HostRefrenced";
            hostRefrencedDataGridViewTextBoxColumn.HeaderText = "HostRefrenced";
            hostRefrencedDataGridViewTextBoxColumn.Name = "hostRefrencedDataGridViewTextBoxColumn";
            hostRefrencedDataGridViewTextBoxColumn.Visible = false;
            // 
            // settingsDataGridViewTextBoxColumn
            // 
            settingsDataGridViewTextBoxColumn.DataPropertyName = "Settings";
            settingsDataGridViewTextBoxColumn.HeaderText = "Settings";
            settingsDataGridViewTextBoxColumn.Name = "settingsDataGridViewTextBoxColumn";
            settingsDataGridViewTextBoxColumn.ReadOnly = true;
            settingsDataGridViewTextBoxColumn.Visible = false;
            // 
            // depotGuidDataGridViewTextBoxColumn
            // 
            depotGuidDataGridViewTextBoxColumn.DataPropertyName = "DepotGuid";
            depotGuidDataGridViewTextBoxColumn.HeaderText = "DepotGuid";
            depotGuidDataGridViewTextBoxColumn.Name = "depotGuidDataGridViewTextBoxColumn";
            depotGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // sandoghGuidDataGridViewTextBoxColumn
            // 
            sandoghGuidDataGridViewTextBoxColumn.DataPropertyName = "SandoghGuid";
            sandoghGuidDataGridViewTextBoxColumn.HeaderText = "SandoghGuid";
            sandoghGuidDataGridViewTextBoxColumn.Name = "sandoghGuidDataGridViewTextBoxColumn";
            sandoghGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // visitorGuidDataGridViewTextBoxColumn
            // 
            visitorGuidDataGridViewTextBoxColumn.DataPropertyName = "VisitorGuid";
            visitorGuidDataGridViewTextBoxColumn.HeaderText = "VisitorGuid";
            visitorGuidDataGridViewTextBoxColumn.Name = "visitorGuidDataGridViewTextBoxColumn";
            visitorGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // bankGuid1DataGridViewTextBoxColumn
            // 
            bankGuid1DataGridViewTextBoxColumn.DataPropertyName = "BankGuid1";
            bankGuid1DataGridViewTextBoxColumn.HeaderText = "BankGuid1";
            bankGuid1DataGridViewTextBoxColumn.Name = "bankGuid1DataGridViewTextBoxColumn";
            bankGuid1DataGridViewTextBoxColumn.Visible = false;
            // 
            // bankGuid2DataGridViewTextBoxColumn
            // 
            bankGuid2DataGridViewTextBoxColumn.DataPropertyName = "BankGuid2";
            bankGuid2DataGridViewTextBoxColumn.HeaderText = "BankGuid2";
            bankGuid2DataGridViewTextBoxColumn.Name = "bankGuid2DataGridViewTextBoxColumn";
            bankGuid2DataGridViewTextBoxColumn.Visible = false;
            // 
            // bankGuid3DataGridViewTextBoxColumn
            // 
            bankGuid3DataGridViewTextBoxColumn.DataPropertyName = "BankGuid3";
            bankGuid3DataGridViewTextBoxColumn.HeaderText = "BankGuid3";
            bankGuid3DataGridViewTextBoxColumn.Name = "bankGuid3DataGridViewTextBoxColumn";
            bankGuid3DataGridViewTextBoxColumn.Visible = false;
            // 
            // bankGuid4DataGridViewTextBoxColumn
            // 
            bankGuid4DataGridViewTextBoxColumn.DataPropertyName = "BankGuid4";
            bankGuid4DataGridViewTextBoxColumn.HeaderText = "BankGuid4";
            bankGuid4DataGridViewTextBoxColumn.Name = "bankGuid4DataGridViewTextBoxColumn";
            bankGuid4DataGridViewTextBoxColumn.Visible = false;
            // 
            // cusGuidDataGridViewTextBoxColumn
            // 
            cusGuidDataGridViewTextBoxColumn.DataPropertyName = "CusGuid";
            cusGuidDataGridViewTextBoxColumn.HeaderText = "CusGuid";
            cusGuidDataGridViewTextBoxColumn.Name = "cusGuidDataGridViewTextBoxColumn";
            cusGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // defaultCusGroupDataGridViewTextBoxColumn
            // 
            defaultCusGroupDataGridViewTextBoxColumn.DataPropertyName = "DefaultCusGroup";
            defaultCusGroupDataGridViewTextBoxColumn.HeaderText = "DefaultCusGroup";
            defaultCusGroupDataGridViewTextBoxColumn.Name = "defaultCusGroupDataGridViewTextBoxColumn";
            defaultCusGroupDataGridViewTextBoxColumn.Visible = false;
            // 
            // allVisitorAccessDataGridViewCheckBoxColumn
            // 
            allVisitorAccessDataGridViewCheckBoxColumn.DataPropertyName = "AllVisitorAccess";
            allVisitorAccessDataGridViewCheckBoxColumn.HeaderText = "AllVisitorAccess";
            allVisitorAccessDataGridViewCheckBoxColumn.Name = "allVisitorAccessDataGridViewCheckBoxColumn";
            allVisitorAccessDataGridViewCheckBoxColumn.Visible = false;
            // 
            // allSandoghsAccessDataGridViewCheckBoxColumn
            // 
            allSandoghsAccessDataGridViewCheckBoxColumn.DataPropertyName = "AllSandoghsAccess";
            allSandoghsAccessDataGridViewCheckBoxColumn.HeaderText = "AllSandoghsAccess";
            allSandoghsAccessDataGridViewCheckBoxColumn.Name = "allSandoghsAccessDataGridViewCheckBoxColumn";
            allSandoghsAccessDataGridViewCheckBoxColumn.Visible = false;
            // 
            // allDepotsAccessDataGridViewCheckBoxColumn
            // 
            allDepotsAccessDataGridViewCheckBoxColumn.DataPropertyName = "AllDepotsAccess";
            allDepotsAccessDataGridViewCheckBoxColumn.HeaderText = "AllDepotsAccess";
            allDepotsAccessDataGridViewCheckBoxColumn.Name = "allDepotsAccessDataGridViewCheckBoxColumn";
            allDepotsAccessDataGridViewCheckBoxColumn.Visible = false;
            // 
            // allBanksAccessDataGridViewCheckBoxColumn
            // 
            allBanksAccessDataGridViewCheckBoxColumn.DataPropertyName = "AllBanksAccess";
            allBanksAccessDataGridViewCheckBoxColumn.HeaderText = "AllBanksAccess";
            allBanksAccessDataGridViewCheckBoxColumn.Name = "allBanksAccessDataGridViewCheckBoxColumn";
            allBanksAccessDataGridViewCheckBoxColumn.Visible = false;
            // 
            // loginAccessDataGridViewTextBoxColumn
            // 
            loginAccessDataGridViewTextBoxColumn.DataPropertyName = "LoginAccess";
            loginAccessDataGridViewTextBoxColumn.HeaderText = "LoginAccess";
            loginAccessDataGridViewTextBoxColumn.Name = "loginAccessDataGridViewTextBoxColumn";
            loginAccessDataGridViewTextBoxColumn.ReadOnly = true;
            loginAccessDataGridViewTextBoxColumn.Visible = false;
            // 
            // isAndroidDataGridViewCheckBoxColumn
            // 
            isAndroidDataGridViewCheckBoxColumn.DataPropertyName = "IsAndroid";
            isAndroidDataGridViewCheckBoxColumn.HeaderText = "IsAndroid";
            isAndroidDataGridViewCheckBoxColumn.Name = "isAndroidDataGridViewCheckBoxColumn";
            isAndroidDataGridViewCheckBoxColumn.ReadOnly = true;
            isAndroidDataGridViewCheckBoxColumn.Visible = false;
            // 
            // isAccountingDataGridViewCheckBoxColumn
            // 
            isAccountingDataGridViewCheckBoxColumn.DataPropertyName = "IsAccounting";
            isAccountingDataGridViewCheckBoxColumn.HeaderText = "IsAccounting";
            isAccountingDataGridViewCheckBoxColumn.Name = "isAccountingDataGridViewCheckBoxColumn";
            isAccountingDataGridViewCheckBoxColumn.ReadOnly = true;
            isAccountingDataGridViewCheckBoxColumn.Visible = false;
            // 
            // isBajeDataGridViewCheckBoxColumn
            // 
            isBajeDataGridViewCheckBoxColumn.DataPropertyName = "IsBaje";
            isBajeDataGridViewCheckBoxColumn.HeaderText = "IsBaje";
            isBajeDataGridViewCheckBoxColumn.Name = "isBajeDataGridViewCheckBoxColumn";
            isBajeDataGridViewCheckBoxColumn.ReadOnly = true;
            isBajeDataGridViewCheckBoxColumn.Visible = false;
            // 
            // receptionSmsCustomerGuidDataGridViewTextBoxColumn
            // 
            receptionSmsCustomerGuidDataGridViewTextBoxColumn.DataPropertyName = "ReceptionSmsCustomerGuid";
            receptionSmsCustomerGuidDataGridViewTextBoxColumn.HeaderText = "ReceptionSmsCustomerGuid";
            receptionSmsCustomerGuidDataGridViewTextBoxColumn.Name = "receptionSmsCustomerGuidDataGridViewTextBoxColumn";
            receptionSmsCustomerGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // pardakhtSmsCustomerGuidDataGridViewTextBoxColumn
            // 
            pardakhtSmsCustomerGuidDataGridViewTextBoxColumn.DataPropertyName = "PardakhtSmsCustomerGuid";
            pardakhtSmsCustomerGuidDataGridViewTextBoxColumn.HeaderText = "PardakhtSmsCustomerGuid";
            pardakhtSmsCustomerGuidDataGridViewTextBoxColumn.Name = "pardakhtSmsCustomerGuidDataGridViewTextBoxColumn";
            pardakhtSmsCustomerGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // fareMoeinGuidDataGridViewTextBoxColumn
            // 
            fareMoeinGuidDataGridViewTextBoxColumn.DataPropertyName = "FareMoeinGuid";
            fareMoeinGuidDataGridViewTextBoxColumn.HeaderText = "FareMoeinGuid";
            fareMoeinGuidDataGridViewTextBoxColumn.Name = "fareMoeinGuidDataGridViewTextBoxColumn";
            fareMoeinGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // fareTafsilGuidDataGridViewTextBoxColumn
            // 
            fareTafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "FareTafsilGuid";
            fareTafsilGuidDataGridViewTextBoxColumn.HeaderText = "FareTafsilGuid";
            fareTafsilGuidDataGridViewTextBoxColumn.Name = "fareTafsilGuidDataGridViewTextBoxColumn";
            fareTafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // isCheckedDataGridViewCheckBoxColumn
            // 
            isCheckedDataGridViewCheckBoxColumn.DataPropertyName = "IsChecked";
            isCheckedDataGridViewCheckBoxColumn.HeaderText = "IsChecked";
            isCheckedDataGridViewCheckBoxColumn.Name = "isCheckedDataGridViewCheckBoxColumn";
            // 
            // changeStatusDataGridViewTextBoxColumn
            // 
            changeStatusDataGridViewTextBoxColumn.DataPropertyName = "ChangeStatus";
            changeStatusDataGridViewTextBoxColumn.HeaderText = "ChangeStatus";
            changeStatusDataGridViewTextBoxColumn.Name = "changeStatusDataGridViewTextBoxColumn";
            changeStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDisposedDataGridViewCheckBoxColumn
            // 
            isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
            isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
            isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
            isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
            isDisposedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // FrmCashier
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(447, 445);
            Controls.Add(dataGridView1);
            Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            Name = "FrmCashier";
            Text = "کاربران";
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bindingSource1)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
