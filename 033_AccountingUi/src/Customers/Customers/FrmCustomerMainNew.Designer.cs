using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.UC;
using PacketParser.Records.Products;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace AccountingUi.Customers.Customers;

public partial class FrmCustomerMainNew : AccountingBaseForm
{
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCustomerMainNew));
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.ucNotif = new AccountingUi.FrmMainPartials.UcMainNotification();
            BTNSelect = new UcButtons();
            BTNUpdate = new UcButtons();
            panel1 = new System.Windows.Forms.Panel();
            this.picNotification = new System.Windows.Forms.PictureBox();
            ucSearchBox1 = new UcSearchBox();
            this.pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            cmbSearchOption = new System.Windows.Forms.ComboBox();
            this.SearchOptionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            btnFilter = new UcButtons();
            Label1 = new System.Windows.Forms.Label();
            cmbSearchLocation = new System.Windows.Forms.ComboBox();
            this.SearchLocationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            BTNInsert = new UcButtons();
            LBLADD = new System.Windows.Forms.Label();
            BTNDelete = new UcButtons();
            Label13 = new System.Windows.Forms.Label();
            BTNPrint = new UcButtons();
            DGrid = new System.Windows.Forms.DataGridView();
            this.DG_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DgServerStatusIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgCallIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.Code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Family = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGAccountR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGAccountH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgAggregatedAccountR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgAggregatedAccountH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.گزارشگردشعملکردToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AllGardesh = new System.Windows.Forms.ToolStripMenuItem();
            this.گردشآخرToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.گردشعملکردامروزToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Tsm_Gardesh2reGhabl = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.CmView = new System.Windows.Forms.ToolStripMenuItem();
            this.CmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.CmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.عملیاتخزانهToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cm_addPardakht = new System.Windows.Forms.ToolStripMenuItem();
            this.cm_addReception = new System.Windows.Forms.ToolStripMenuItem();
            this.صدورفاکتورToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPishFactor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cm_addSell = new System.Windows.Forms.ToolStripMenuItem();
            this.cm_addBackSell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cm_addBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.cm_addBackBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPreBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAmaniVarede = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAmaniSadere = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAccountToAghsat = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSanad = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSCreateCard = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSViewCards = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCustomerLog = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.CMVisitTuor = new System.Windows.Forms.ToolStripMenuItem();
            this.CMVisitTuorCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.CMAddToVisitTuor = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSSendMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.ایجادلیستانتخابیجدیدToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSMasir = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSBazaryab = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.اصلاحاتدستهایToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOrderTimeValidation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChequeBargashtiValidation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuUpdateCustomerRole = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPrintingPostagelabels = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintPerformance = new System.Windows.Forms.ToolStripMenuItem();
            this.cusCompactBusinessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ucCustomerDetail1 = new UC.UcCustomerDetail();
            UcCustomer_Group_Grid1 = new UC.UCCustomer_Group_Grid();
            LBLDesc = new System.Windows.Forms.Label();
            MenuStrip1 = new System.Windows.Forms.MenuStrip();
            this.دریافتوارسالدادههاToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportExcel = new System.Windows.Forms.ToolStripMenuItem();
            LBLUpdateCust = new System.Windows.Forms.ToolStripMenuItem();
            Status_customers = new System.Windows.Forms.StatusStrip();
            status_customer_insert = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_customer_edit = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_costomer_delete = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_customer_close = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            toolStripStatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
            PanelEx1.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchOptionBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchLocationBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.ContextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cusCompactBusinessBindingSource)).BeginInit();
            MenuStrip1.SuspendLayout();
            Status_customers.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(this.ucNotif);
            PanelEx1.Controls.Add(BTNSelect);
            PanelEx1.Controls.Add(BTNUpdate);
            PanelEx1.Controls.Add(panel1);
            PanelEx1.Controls.Add(BTNInsert);
            PanelEx1.Controls.Add(LBLADD);
            PanelEx1.Controls.Add(BTNDelete);
            PanelEx1.Controls.Add(Label13);
            PanelEx1.Controls.Add(BTNPrint);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Controls.Add(ucCustomerDetail1);
            PanelEx1.Controls.Add(UcCustomer_Group_Grid1);
            PanelEx1.Controls.Add(LBLDesc);
            PanelEx1.Controls.Add(MenuStrip1);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            PanelEx1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(1022, 558);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.Color = System.Drawing.Color.White;
            PanelEx1.Style.BackColor2.Color = System.Drawing.Color.White;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 20;
            // 
            // ucNotif
            // 
            this.ucNotif.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucNotif.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucNotif.Location = new System.Drawing.Point(182, 53);
            this.ucNotif.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucNotif.Name = "ucNotif";
            this.ucNotif.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNotif.Size = new System.Drawing.Size(374, 260);
            this.ucNotif.TabIndex = 144;
            this.ucNotif.Visible = false;
            // 
            // BTNSelect
            // 
            BTNSelect.BackColor = System.Drawing.Color.Transparent;
            BTNSelect.CornerType = EnButtonCornerType.SwitchOff;
            BTNSelect.DisplayText = "[انتخاب]";
            BTNSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNSelect.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            BTNSelect.IsShowMoreDetails = false;
            BTNSelect.Location = new System.Drawing.Point(8, 10);
            BTNSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNSelect.Size = new System.Drawing.Size(157, 28);
            BTNSelect.TabIndex = 142;
            BTNSelect.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNSelect.Type = EnButtonType.event_24;
            BTNSelect.OnClick += new UcButtons.OnClickEventHandler(this.BTNSelect_OnClick);
            // 
            // BTNUpdate
            // 
            BTNUpdate.BackColor = System.Drawing.Color.Transparent;
            BTNUpdate.CornerType = EnButtonCornerType.SwitchOff;
            BTNUpdate.DisplayText = "[ویرایش]";
            BTNUpdate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNUpdate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            BTNUpdate.IsShowMoreDetails = false;
            BTNUpdate.Location = new System.Drawing.Point(8, 38);
            BTNUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BTNUpdate.Name = "BTNUpdate";
            BTNUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNUpdate.Size = new System.Drawing.Size(157, 28);
            BTNUpdate.TabIndex = 2;
            BTNUpdate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNUpdate.Type = EnButtonType.Update;
            BTNUpdate.OnClick += new UcButtons.OnClickEventHandler(this.BTNUpdate_OnClick);
            // 
            // panel1
            // 
            panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            panel1.Controls.Add(this.picNotification);
            panel1.Controls.Add(ucSearchBox1);
            panel1.Controls.Add(this.pnlContent);
            panel1.Controls.Add(cmbSearchOption);
            panel1.Controls.Add(btnFilter);
            panel1.Controls.Add(Label1);
            panel1.Controls.Add(cmbSearchLocation);
            panel1.Location = new System.Drawing.Point(178, 12);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(841, 83);
            panel1.TabIndex = 143;
            // 
            // picNotification
            // 
            this.picNotification.BackColor = System.Drawing.Color.Transparent;
            this.picNotification.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picNotification.Image = global::AccountingUi.Properties.Resources.BlueBells_1;
            this.picNotification.Location = new System.Drawing.Point(7, 6);
            this.picNotification.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picNotification.Name = "picNotification";
            this.picNotification.Size = new System.Drawing.Size(30, 26);
            this.picNotification.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picNotification.TabIndex = 143;
            this.picNotification.TabStop = false;
            this.picNotification.Click += new System.EventHandler(this.picNotification_Click);
            // 
            // ucSearchBox1
            // 
            ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucSearchBox1.IsSaerchBox = true;
            ucSearchBox1.Location = new System.Drawing.Point(45, 0);
            ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucSearchBox1.Name = "ucSearchBox1";
            ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucSearchBox1.SelectionLength = 0;
            ucSearchBox1.SelectionStart = 0;
            ucSearchBox1.Size = new System.Drawing.Size(367, 41);
            ucSearchBox1.TabIndex = 142;
            ucSearchBox1.OnTextChanged += new UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
            ucSearchBox1.OnKeyDown += new UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
            //
            // pnlContent
            //
            this.pnlContent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.pnlContent.AutoScroll = true;
            this.pnlContent.Location = new System.Drawing.Point(7, 37);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(830, 35);
            this.pnlContent.TabIndex = 141;
            //
            // cmbSearchOption
            //
            cmbSearchOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbSearchOption.AutoCompleteCustomSource.AddRange(new string[] {
            "بدهکار",
            "بی حساب",
            "بستانکار"});
            cmbSearchOption.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            cmbSearchOption.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            cmbSearchOption.DataSource = this.SearchOptionBindingSource;
            cmbSearchOption.DisplayMember = "OptionForDisplay";
            cmbSearchOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSearchOption.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbSearchOption.FormattingEnabled = true;
            cmbSearchOption.Location = new System.Drawing.Point(542, 6);
            cmbSearchOption.Margin = new System.Windows.Forms.Padding(4);
            cmbSearchOption.Name = "cmbSearchOption";
            cmbSearchOption.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmbSearchOption.Size = new System.Drawing.Size(106, 28);
            cmbSearchOption.TabIndex = 2;
            cmbSearchOption.ValueMember = "Option";
            cmbSearchOption.SelectedIndexChanged += new System.EventHandler(this.CmbField_SelectedIndexChanged);
            cmbSearchOption.Enter += new System.EventHandler(this.Cmb_Enter);
            cmbSearchOption.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CmbField_KeyDown);
            cmbSearchOption.Leave += new System.EventHandler(this.Cmb_Leave);
            // 
            // SearchOptionBindingSource
            // 
            this.SearchOptionBindingSource.DataSource = typeof(PacketParser.Records.Products.CustomerSearchOptionRecord);
            // 
            // btnFilter
            // 
            btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnFilter.BackColor = System.Drawing.Color.Transparent;
            btnFilter.CornerType = EnButtonCornerType.SwitchOff;
            btnFilter.DisplayText = "[جستجوی پیشرفته]";
            btnFilter.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnFilter.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnFilter.IsShowMoreDetails = false;
            btnFilter.Location = new System.Drawing.Point(413, 5);
            btnFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnFilter.Name = "btnFilter";
            btnFilter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnFilter.Size = new System.Drawing.Size(119, 28);
            btnFilter.TabIndex = 2;
            btnFilter.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnFilter.Type = EnButtonType.Update;
            btnFilter.OnClick += new UcButtons.OnClickEventHandler(this.btnFilter_OnClick);
            // 
            // Label1
            // 
            Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(767, 9);
            Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Label1.Name = "Label1";
            Label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Label1.Size = new System.Drawing.Size(73, 20);
            Label1.TabIndex = 0;
            Label1.Text = "[جستجو در:]";
            // 
            // cmbSearchLocation
            // 
            cmbSearchLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbSearchLocation.AutoCompleteCustomSource.AddRange(new string[] {
            "بدهکار",
            "بی حساب",
            "بستانکار"});
            cmbSearchLocation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            cmbSearchLocation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            cmbSearchLocation.BackColor = System.Drawing.Color.White;
            cmbSearchLocation.DataSource = this.SearchLocationBindingSource;
            cmbSearchLocation.DisplayMember = "LocationForDisplay";
            cmbSearchLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSearchLocation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbSearchLocation.FormattingEnabled = true;
            cmbSearchLocation.Location = new System.Drawing.Point(654, 6);
            cmbSearchLocation.Margin = new System.Windows.Forms.Padding(4);
            cmbSearchLocation.Name = "cmbSearchLocation";
            cmbSearchLocation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmbSearchLocation.Size = new System.Drawing.Size(109, 28);
            cmbSearchLocation.TabIndex = 1;
            cmbSearchLocation.ValueMember = "Location";
            cmbSearchLocation.SelectedIndexChanged += new System.EventHandler(this.CmbStrPosition_SelectedIndexChanged);
            cmbSearchLocation.Enter += new System.EventHandler(this.Cmb_Enter);
            cmbSearchLocation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CmbStrPosition_KeyDown);
            cmbSearchLocation.Leave += new System.EventHandler(this.Cmb_Leave);
            // 
            // SearchLocationBindingSource
            // 
            this.SearchLocationBindingSource.DataSource = typeof(PacketParser.Records.Products.SearchLocationRecord);
            // 
            // BTNInsert
            // 
            BTNInsert.BackColor = System.Drawing.Color.Transparent;
            BTNInsert.CornerType = EnButtonCornerType.SwitchOff;
            BTNInsert.DisplayText = "افزودن";
            BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            BTNInsert.IsShowMoreDetails = false;
            BTNInsert.Location = new System.Drawing.Point(8, 10);
            BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BTNInsert.Name = "BTNInsert";
            BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNInsert.Size = new System.Drawing.Size(157, 28);
            BTNInsert.TabIndex = 2;
            BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNInsert.Type = EnButtonType.event_24;
            BTNInsert.OnClick += new UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // LBLADD
            // 
            LBLADD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            LBLADD.BackColor = System.Drawing.Color.Transparent;
            LBLADD.Font = new System.Drawing.Font("B Yekan", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            LBLADD.ForeColor = System.Drawing.Color.Blue;
            LBLADD.Location = new System.Drawing.Point(4, 508);
            LBLADD.Name = "LBLADD";
            LBLADD.Size = new System.Drawing.Size(946, 22);
            LBLADD.TabIndex = 42;
            LBLADD.Text = "-------";
            LBLADD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BTNDelete
            // 
            BTNDelete.BackColor = System.Drawing.Color.Transparent;
            BTNDelete.CornerType = EnButtonCornerType.SwitchOff;
            BTNDelete.DisplayText = "[حذف]";
            BTNDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNDelete.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            BTNDelete.IsShowMoreDetails = false;
            BTNDelete.Location = new System.Drawing.Point(8, 66);
            BTNDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BTNDelete.Name = "BTNDelete";
            BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNDelete.Size = new System.Drawing.Size(157, 28);
            BTNDelete.TabIndex = 2;
            BTNDelete.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNDelete.Type = EnButtonType.Update;
            BTNDelete.OnClick += new UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
            // 
            // Label13
            // 
            Label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            Label13.BackColor = System.Drawing.Color.Transparent;
            Label13.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            Label13.Location = new System.Drawing.Point(958, 508);
            Label13.Name = "Label13";
            Label13.Size = new System.Drawing.Size(57, 22);
            Label13.TabIndex = 41;
            Label13.Text = "[آدرس :]";
            Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNPrint
            // 
            BTNPrint.BackColor = System.Drawing.Color.Transparent;
            BTNPrint.CornerType = EnButtonCornerType.SwitchOff;
            BTNPrint.DisplayText = "[چاپ]";
            BTNPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNPrint.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            BTNPrint.IsShowMoreDetails = false;
            BTNPrint.Location = new System.Drawing.Point(8, 94);
            BTNPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BTNPrint.Name = "BTNPrint";
            BTNPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BTNPrint.Size = new System.Drawing.Size(157, 28);
            BTNPrint.TabIndex = 2;
            BTNPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            BTNPrint.Type = EnButtonType.Update;
            BTNPrint.OnClick += new UcButtons.OnClickEventHandler(this.BTNPrint_OnClick);
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            DGrid.AutoGenerateColumns = false;
            DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_Guid,
            this.DGChecked,
            this.DgServerStatusIcon,
            this.dgCallIcon,
            this.Code,
            this.DG_Name,
            this.DG_Family,
            this.DgGroupName,
            this.DGAccountR,
            this.DGAccountH,
            this.DgAggregatedAccountR,
            this.DgAggregatedAccountH});
            DGrid.ContextMenuStrip = this.ContextMenuStrip1;
            DGrid.DataSource = this.cusCompactBusinessBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            DGrid.Location = new System.Drawing.Point(178, 92);
            DGrid.Name = "DGrid";
            DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DGrid.RowHeadersVisible = false;
            DGrid.RowHeadersWidth = 62;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new System.Drawing.Size(686, 409);
            DGrid.TabIndex = 35;
            DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
            DGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGrid_CellMouseDoubleClick);
            DGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DGrid_DataError);
            DGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGrid_Scroll);
            DGrid.Sorted += new System.EventHandler(this.DGrid_Sorted);
            DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            DGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseClick);
            // 
            // DG_Guid
            // 
            this.DG_Guid.DataPropertyName = "Guid";
            this.DG_Guid.HeaderText = "Guid";
            this.DG_Guid.MinimumWidth = 8;
            this.DG_Guid.Name = "DG_Guid";
            this.DG_Guid.ReadOnly = true;
            this.DG_Guid.Visible = false;
            this.DG_Guid.Width = 150;
            // 
            // DGChecked
            // 
            this.DGChecked.DataPropertyName = "IsChecked";
            this.DGChecked.FillWeight = 20F;
            this.DGChecked.HeaderText = "";
            this.DGChecked.MinimumWidth = 20;
            this.DGChecked.Name = "DGChecked";
            this.DGChecked.ReadOnly = true;
            this.DGChecked.Width = 20;
            // 
            // DgServerStatusIcon
            // 
            this.DgServerStatusIcon.DataPropertyName = "ServerStatusIcon";
            this.DgServerStatusIcon.FillWeight = 20F;
            this.DgServerStatusIcon.HeaderText = "";
            this.DgServerStatusIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.DgServerStatusIcon.MinimumWidth = 20;
            this.DgServerStatusIcon.Name = "DgServerStatusIcon";
            this.DgServerStatusIcon.ReadOnly = true;
            this.DgServerStatusIcon.ToolTipText = "وضعیت ارسال به سرور";
            this.DgServerStatusIcon.Width = 20;
            // 
            // dgCallIcon
            // 
            this.dgCallIcon.DataPropertyName = "CallIcon";
            this.dgCallIcon.HeaderText = "";
            this.dgCallIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.dgCallIcon.MinimumWidth = 8;
            this.dgCallIcon.Name = "dgCallIcon";
            this.dgCallIcon.ReadOnly = true;
            this.dgCallIcon.Visible = false;
            this.dgCallIcon.Width = 30;
            // 
            // Code
            // 
            this.Code.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Code.DataPropertyName = "Code";
            this.Code.HeaderText = "[کد شخص]";
            this.Code.MinimumWidth = 8;
            this.Code.Name = "Code";
            this.Code.ReadOnly = true;
            this.Code.Width = 89;
            // 
            // DG_Name
            // 
            this.DG_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Name.DataPropertyName = "Name";
            this.DG_Name.HeaderText = "[نام]";
            this.DG_Name.MinimumWidth = 8;
            this.DG_Name.Name = "DG_Name";
            this.DG_Name.ReadOnly = true;
            this.DG_Name.Width = 58;
            // 
            // DG_Family
            // 
            this.DG_Family.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DG_Family.DataPropertyName = "Family";
            this.DG_Family.HeaderText = "[نام خانوادگی]";
            this.DG_Family.MinimumWidth = 150;
            this.DG_Family.Name = "DG_Family";
            this.DG_Family.ReadOnly = true;
            // 
            // DgGroupName
            // 
            this.DgGroupName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgGroupName.DataPropertyName = "GroupName";
            this.DgGroupName.HeaderText = "[گروه]";
            this.DgGroupName.MinimumWidth = 8;
            this.DgGroupName.Name = "DgGroupName";
            this.DgGroupName.ReadOnly = true;
            this.DgGroupName.Width = 66;
            // 
            // DGAccountR
            // 
            this.DGAccountR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGAccountR.DataPropertyName = "Account";
            dataGridViewCellStyle5.Format = "0,0;0,0;بی حساب";
            this.DGAccountR.DefaultCellStyle = dataGridViewCellStyle5;
            this.DGAccountR.HeaderText = "[حساب فعلی]";
            this.DGAccountR.MinimumWidth = 80;
            this.DGAccountR.Name = "DGAccountR";
            this.DGAccountR.ReadOnly = true;
            // 
            // DGAccountH
            // 
            this.DGAccountH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGAccountH.DataPropertyName = "Account";
            dataGridViewCellStyle6.Format = "بس;بد; ";
            this.DGAccountH.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGAccountH.HeaderText = "";
            this.DGAccountH.MinimumWidth = 8;
            this.DGAccountH.Name = "DGAccountH";
            this.DGAccountH.ReadOnly = true;
            this.DGAccountH.Width = 19;
            // 
            // DgAggregatedAccountR
            // 
            this.DgAggregatedAccountR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgAggregatedAccountR.DataPropertyName = "AggregatedAccount";
            dataGridViewCellStyle7.Format = "0,0;0,0;بی حساب";
            this.DgAggregatedAccountR.DefaultCellStyle = dataGridViewCellStyle7;
            this.DgAggregatedAccountR.HeaderText = "[مانده حساب با احتساب اقساط]";
            this.DgAggregatedAccountR.MinimumWidth = 8;
            this.DgAggregatedAccountR.Name = "DgAggregatedAccountR";
            this.DgAggregatedAccountR.ReadOnly = true;
            this.DgAggregatedAccountR.Visible = false;
            // 
            // DgAggregatedAccountH
            // 
            this.DgAggregatedAccountH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgAggregatedAccountH.DataPropertyName = "AggregatedAccount";
            dataGridViewCellStyle8.Format = "بس;بد; ";
            this.DgAggregatedAccountH.DefaultCellStyle = dataGridViewCellStyle8;
            this.DgAggregatedAccountH.HeaderText = "";
            this.DgAggregatedAccountH.MinimumWidth = 8;
            this.DgAggregatedAccountH.Name = "DgAggregatedAccountH";
            this.DgAggregatedAccountH.ReadOnly = true;
            this.DgAggregatedAccountH.Visible = false;
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.گزارشگردشعملکردToolStripMenuItem,
            this.ToolStripSeparator3,
            this.CmView,
            this.CmAdd,
            this.CmDelete,
            this.ToolStripSeparator1,
            this.عملیاتخزانهToolStripMenuItem,
            this.صدورفاکتورToolStripMenuItem,
            this.ToolStripSeparator6,
            this.ToolStripMenuItem2,
            this.mnuAccountToAghsat,
            this.mnuSanad,
            this.ToolStripSeparator7,
            this.CMSCreateCard,
            this.CMSViewCards,
            this.mnuCustomerLog,
            this.ToolStripSeparator5,
            this.انتخابToolStripMenuItem,
            this.CMVisitTuor,
            this.ToolStripSeparator4,
            this.CMSSendMessage,
            this.ایجادلیستانتخابیجدیدToolStripMenuItem,
            this.CMSMasir,
            this.CMSGroup,
            this.CMSBazaryab,
            this.toolStripMenuItem8,
            this.اصلاحاتدستهایToolStripMenuItem,
            this.tsmPrintingPostagelabels,
            this.mnuPrintPerformance});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(311, 574);
            // 
            // گزارشگردشعملکردToolStripMenuItem
            // 
            this.گزارشگردشعملکردToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AllGardesh,
            this.گردشآخرToolStripMenuItem,
            this.گردشعملکردامروزToolStripMenuItem,
            this.Tsm_Gardesh2reGhabl});
            this.گزارشگردشعملکردToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.گزارشگردشعملکردToolStripMenuItem.Name = "گزارشگردشعملکردToolStripMenuItem";
            this.گزارشگردشعملکردToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.گزارشگردشعملکردToolStripMenuItem.Text = "گزارش گردش عملکرد";
            // 
            // AllGardesh
            // 
            this.AllGardesh.Name = "AllGardesh";
            this.AllGardesh.Size = new System.Drawing.Size(179, 24);
            this.AllGardesh.Text = "کل گردش حساب";
            this.AllGardesh.Click += new System.EventHandler(this.AllGardesh_Click);
            // 
            // گردشآخرToolStripMenuItem
            // 
            this.گردشآخرToolStripMenuItem.Name = "گردشآخرToolStripMenuItem";
            this.گردشآخرToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.گردشآخرToolStripMenuItem.Text = "30 گردش آخر";
            this.گردشآخرToolStripMenuItem.Click += new System.EventHandler(this.گردشآخرToolStripMenuItem_Click);
            // 
            // گردشعملکردامروزToolStripMenuItem
            // 
            this.گردشعملکردامروزToolStripMenuItem.Name = "گردشعملکردامروزToolStripMenuItem";
            this.گردشعملکردامروزToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.گردشعملکردامروزToolStripMenuItem.Text = "گردش عملکرد امروز";
            this.گردشعملکردامروزToolStripMenuItem.Click += new System.EventHandler(this.گردشعملکردامروزToolStripMenuItem_Click);
            // 
            // Tsm_Gardesh2reGhabl
            // 
            this.Tsm_Gardesh2reGhabl.Name = "Tsm_Gardesh2reGhabl";
            this.Tsm_Gardesh2reGhabl.Size = new System.Drawing.Size(179, 24);
            this.Tsm_Gardesh2reGhabl.Text = "گردش دوره مالی قبل";
            this.Tsm_Gardesh2reGhabl.Click += new System.EventHandler(this.Tsm_Gardesh2reGhabl_Click);
            // 
            // ToolStripSeparator3
            // 
            this.ToolStripSeparator3.Name = "ToolStripSeparator3";
            this.ToolStripSeparator3.Size = new System.Drawing.Size(307, 6);
            // 
            // CmView
            // 
            this.CmView.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CmView.Name = "CmView";
            this.CmView.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.CmView.Size = new System.Drawing.Size(310, 24);
            this.CmView.Text = "مشاهده مشخصات";
            this.CmView.Click += new System.EventHandler(this.CmView_Click);
            // 
            // CmAdd
            // 
            this.CmAdd.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CmAdd.Name = "CmAdd";
            this.CmAdd.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.CmAdd.Size = new System.Drawing.Size(310, 24);
            this.CmAdd.Text = "افتتاح حساب";
            this.CmAdd.Click += new System.EventHandler(this.CmAdd_Click);
            // 
            // CmDelete
            // 
            this.CmDelete.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CmDelete.Name = "CmDelete";
            this.CmDelete.Size = new System.Drawing.Size(310, 24);
            this.CmDelete.Text = "مسدود کردن حساب";
            this.CmDelete.Click += new System.EventHandler(this.CmDelete_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(307, 6);
            // 
            // عملیاتخزانهToolStripMenuItem
            // 
            this.عملیاتخزانهToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cm_addPardakht,
            this.cm_addReception});
            this.عملیاتخزانهToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.عملیاتخزانهToolStripMenuItem.Name = "عملیاتخزانهToolStripMenuItem";
            this.عملیاتخزانهToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.عملیاتخزانهToolStripMenuItem.Text = "عملیات خزانه";
            // 
            // cm_addPardakht
            // 
            this.cm_addPardakht.Name = "cm_addPardakht";
            this.cm_addPardakht.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.cm_addPardakht.Size = new System.Drawing.Size(196, 24);
            this.cm_addPardakht.Text = "صدور سند پرداخت";
            this.cm_addPardakht.Click += new System.EventHandler(this.cm_addPardakht_Click);
            // 
            // cm_addReception
            // 
            this.cm_addReception.Name = "cm_addReception";
            this.cm_addReception.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.cm_addReception.Size = new System.Drawing.Size(196, 24);
            this.cm_addReception.Text = "صدور سند دریافت";
            this.cm_addReception.Click += new System.EventHandler(this.cm_addReception_Click);
            // 
            // صدورفاکتورToolStripMenuItem
            // 
            this.صدورفاکتورToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPishFactor,
            this.toolStripMenuItem1,
            this.cm_addSell,
            this.cm_addBackSell,
            this.toolStripMenuItem3,
            this.cm_addBuy,
            this.cm_addBackBuy,
            this.mnuPreBuy,
            this.toolStripMenuItem4,
            this.mnuAmaniVarede,
            this.mnuAmaniSadere});
            this.صدورفاکتورToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.صدورفاکتورToolStripMenuItem.Name = "صدورفاکتورToolStripMenuItem";
            this.صدورفاکتورToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.صدورفاکتورToolStripMenuItem.Text = "صدور فاکتور";
            // 
            // mnuPishFactor
            // 
            this.mnuPishFactor.Name = "mnuPishFactor";
            this.mnuPishFactor.Size = new System.Drawing.Size(201, 24);
            this.mnuPishFactor.Text = "صدور پیش فاکتور";
            this.mnuPishFactor.Click += new System.EventHandler(this.mnuPishFactor_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(198, 6);
            // 
            // cm_addSell
            // 
            this.cm_addSell.Name = "cm_addSell";
            this.cm_addSell.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.cm_addSell.Size = new System.Drawing.Size(201, 24);
            this.cm_addSell.Text = "صدور فاکتور فروش";
            this.cm_addSell.Click += new System.EventHandler(this.cm_addSell_Click);
            // 
            // cm_addBackSell
            // 
            this.cm_addBackSell.Name = "cm_addBackSell";
            this.cm_addBackSell.Size = new System.Drawing.Size(201, 24);
            this.cm_addBackSell.Text = "صدور برگشت از فروش";
            this.cm_addBackSell.Click += new System.EventHandler(this.cm_addBackSell_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(198, 6);
            // 
            // cm_addBuy
            // 
            this.cm_addBuy.Name = "cm_addBuy";
            this.cm_addBuy.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.cm_addBuy.Size = new System.Drawing.Size(201, 24);
            this.cm_addBuy.Text = "صدور فاکتور خرید";
            this.cm_addBuy.Click += new System.EventHandler(this.cm_addBuy_Click);
            // 
            // cm_addBackBuy
            // 
            this.cm_addBackBuy.Name = "cm_addBackBuy";
            this.cm_addBackBuy.Size = new System.Drawing.Size(201, 24);
            this.cm_addBackBuy.Text = "صدور برگشت از خرید";
            this.cm_addBackBuy.Click += new System.EventHandler(this.cm_addBackBuy_Click);
            // 
            // mnuPreBuy
            // 
            this.mnuPreBuy.Name = "mnuPreBuy";
            this.mnuPreBuy.Size = new System.Drawing.Size(201, 24);
            this.mnuPreBuy.Text = "صدور درخواست خرید";
            this.mnuPreBuy.Click += new System.EventHandler(this.mnuPreBuy_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(198, 6);
            // 
            // mnuAmaniVarede
            // 
            this.mnuAmaniVarede.Name = "mnuAmaniVarede";
            this.mnuAmaniVarede.Size = new System.Drawing.Size(201, 24);
            this.mnuAmaniVarede.Text = "صدور فاکتور امانی وارده";
            this.mnuAmaniVarede.Click += new System.EventHandler(this.mnuAmaniVarede_Click);
            // 
            // mnuAmaniSadere
            // 
            this.mnuAmaniSadere.Name = "mnuAmaniSadere";
            this.mnuAmaniSadere.Size = new System.Drawing.Size(201, 24);
            this.mnuAmaniSadere.Text = "صدور فاکتور امانی صادره";
            this.mnuAmaniSadere.Click += new System.EventHandler(this.mnuAmaniSadere_Click);
            // 
            // ToolStripSeparator6
            // 
            this.ToolStripSeparator6.Name = "ToolStripSeparator6";
            this.ToolStripSeparator6.Size = new System.Drawing.Size(307, 6);
            // 
            // ToolStripMenuItem2
            // 
            this.ToolStripMenuItem2.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.ToolStripMenuItem2.Name = "ToolStripMenuItem2";
            this.ToolStripMenuItem2.Size = new System.Drawing.Size(310, 24);
            this.ToolStripMenuItem2.Text = "مشاهده لیست اقساط";
            this.ToolStripMenuItem2.Click += new System.EventHandler(this.ToolStripMenuItem2_Click);
            // 
            // mnuAccountToAghsat
            // 
            this.mnuAccountToAghsat.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.mnuAccountToAghsat.Name = "mnuAccountToAghsat";
            this.mnuAccountToAghsat.Size = new System.Drawing.Size(310, 24);
            this.mnuAccountToAghsat.Text = "تقسیط مانده حساب مشتری";
            this.mnuAccountToAghsat.Click += new System.EventHandler(this.mnuAccountToAghsat_Click);
            // 
            // mnuSanad
            // 
            this.mnuSanad.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.mnuSanad.Name = "mnuSanad";
            this.mnuSanad.Size = new System.Drawing.Size(310, 24);
            this.mnuSanad.Text = "صفرکردن مانده حساب مشتری (های) انتخاب شده";
            this.mnuSanad.Click += new System.EventHandler(this.mnuSanad_Click);
            // 
            // ToolStripSeparator7
            // 
            this.ToolStripSeparator7.Name = "ToolStripSeparator7";
            this.ToolStripSeparator7.Size = new System.Drawing.Size(307, 6);
            // 
            // CMSCreateCard
            // 
            this.CMSCreateCard.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSCreateCard.Name = "CMSCreateCard";
            this.CMSCreateCard.Size = new System.Drawing.Size(310, 24);
            this.CMSCreateCard.Text = "ایجاد کارت جدید";
            this.CMSCreateCard.Click += new System.EventHandler(this.CMSCreateCard_Click);
            // 
            // CMSViewCards
            // 
            this.CMSViewCards.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSViewCards.Name = "CMSViewCards";
            this.CMSViewCards.Size = new System.Drawing.Size(310, 24);
            this.CMSViewCards.Text = "مشاهده لیست کارت ها";
            this.CMSViewCards.Click += new System.EventHandler(this.CMSViewCards_Click);
            // 
            // mnuCustomerLog
            // 
            this.mnuCustomerLog.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.mnuCustomerLog.Name = "mnuCustomerLog";
            this.mnuCustomerLog.Size = new System.Drawing.Size(310, 24);
            this.mnuCustomerLog.Text = "مشاهده سابقه شخص";
            this.mnuCustomerLog.Click += new System.EventHandler(this.mnuCustomerLog_Click);
            // 
            // ToolStripSeparator5
            // 
            this.ToolStripSeparator5.Name = "ToolStripSeparator5";
            this.ToolStripSeparator5.Size = new System.Drawing.Size(307, 6);
            // 
            // انتخابToolStripMenuItem
            // 
            this.انتخابToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem5,
            this.ToolStripMenuItem6,
            this.ToolStripMenuItem7});
            this.انتخابToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
            this.انتخابToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.انتخابToolStripMenuItem.Text = "انتخاب";
            // 
            // ToolStripMenuItem5
            // 
            this.ToolStripMenuItem5.Name = "ToolStripMenuItem5";
            this.ToolStripMenuItem5.Size = new System.Drawing.Size(178, 24);
            this.ToolStripMenuItem5.Text = "انتخاب همه";
            this.ToolStripMenuItem5.Click += new System.EventHandler(this.ToolStripMenuItem5_Click);
            // 
            // ToolStripMenuItem6
            // 
            this.ToolStripMenuItem6.Name = "ToolStripMenuItem6";
            this.ToolStripMenuItem6.Size = new System.Drawing.Size(178, 24);
            this.ToolStripMenuItem6.Text = "انتخاب هیچکدام";
            this.ToolStripMenuItem6.Click += new System.EventHandler(this.ToolStripMenuItem6_Click);
            // 
            // ToolStripMenuItem7
            // 
            this.ToolStripMenuItem7.Name = "ToolStripMenuItem7";
            this.ToolStripMenuItem7.Size = new System.Drawing.Size(178, 24);
            this.ToolStripMenuItem7.Text = "معکوس کردن انتخاب";
            this.ToolStripMenuItem7.Click += new System.EventHandler(this.ToolStripMenuItem7_Click);
            // 
            // CMVisitTuor
            // 
            this.CMVisitTuor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMVisitTuorCreate,
            this.CMAddToVisitTuor});
            this.CMVisitTuor.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMVisitTuor.Name = "CMVisitTuor";
            this.CMVisitTuor.Size = new System.Drawing.Size(310, 24);
            this.CMVisitTuor.Text = "تور ویزیت";
            // 
            // CMVisitTuorCreate
            // 
            this.CMVisitTuorCreate.Name = "CMVisitTuorCreate";
            this.CMVisitTuorCreate.Size = new System.Drawing.Size(181, 24);
            this.CMVisitTuorCreate.Text = "ایجاد تور ویزیت";
            this.CMVisitTuorCreate.Click += new System.EventHandler(this.CMVisitTuorCreate_Click);
            // 
            // CMAddToVisitTuor
            // 
            this.CMAddToVisitTuor.Name = "CMAddToVisitTuor";
            this.CMAddToVisitTuor.Size = new System.Drawing.Size(181, 24);
            this.CMAddToVisitTuor.Text = "افزودن به تور ویزیت";
            this.CMAddToVisitTuor.Click += new System.EventHandler(this.CMAddToVisitTuor_Click);
            // 
            // ToolStripSeparator4
            // 
            this.ToolStripSeparator4.Name = "ToolStripSeparator4";
            this.ToolStripSeparator4.Size = new System.Drawing.Size(307, 6);
            // 
            // CMSSendMessage
            // 
            this.CMSSendMessage.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSSendMessage.Name = "CMSSendMessage";
            this.CMSSendMessage.Size = new System.Drawing.Size(310, 24);
            this.CMSSendMessage.Text = "ارسال پیامک";
            this.CMSSendMessage.Click += new System.EventHandler(this.CMSSendMessage_Click);
            // 
            // ایجادلیستانتخابیجدیدToolStripMenuItem
            // 
            this.ایجادلیستانتخابیجدیدToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.ایجادلیستانتخابیجدیدToolStripMenuItem.Name = "ایجادلیستانتخابیجدیدToolStripMenuItem";
            this.ایجادلیستانتخابیجدیدToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.ایجادلیستانتخابیجدیدToolStripMenuItem.Text = "ایجاد لیست انتخابی جدید";
            // 
            // CMSMasir
            // 
            this.CMSMasir.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSMasir.Name = "CMSMasir";
            this.CMSMasir.Size = new System.Drawing.Size(310, 24);
            this.CMSMasir.Text = "افزودن به مسیر انتخابی";
            this.CMSMasir.Click += new System.EventHandler(this.CMSMasir_Click);
            // 
            // CMSGroup
            // 
            this.CMSGroup.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSGroup.Name = "CMSGroup";
            this.CMSGroup.Size = new System.Drawing.Size(310, 24);
            this.CMSGroup.Text = "افزودن به گروه انتخابی";
            this.CMSGroup.Click += new System.EventHandler(this.CMSGroup_Click);
            // 
            // CMSBazaryab
            // 
            this.CMSBazaryab.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.CMSBazaryab.Name = "CMSBazaryab";
            this.CMSBazaryab.Size = new System.Drawing.Size(310, 24);
            this.CMSBazaryab.Text = "افزودن به مشتریان بازاریاب انتخابی";
            this.CMSBazaryab.Click += new System.EventHandler(this.CMSBazaryab_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(307, 6);
            // 
            // اصلاحاتدستهایToolStripMenuItem
            // 
            this.اصلاحاتدستهایToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOrderTimeValidation,
            this.mnuChequeBargashtiValidation,
            this.toolStripMenuItem9,
            this.mnuUpdateCustomerRole});
            this.اصلاحاتدستهایToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.اصلاحاتدستهایToolStripMenuItem.Name = "اصلاحاتدستهایToolStripMenuItem";
            this.اصلاحاتدستهایToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
            this.اصلاحاتدستهایToolStripMenuItem.Text = "اصلاحات دسته ای";
            // 
            // mnuOrderTimeValidation
            // 
            this.mnuOrderTimeValidation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuOrderTimeValidation.Name = "mnuOrderTimeValidation";
            this.mnuOrderTimeValidation.Size = new System.Drawing.Size(301, 24);
            this.mnuOrderTimeValidation.Text = "اصلاح دسته ای اعتبارسنجی تخطی زمانی فاکتور";
            this.mnuOrderTimeValidation.Click += new System.EventHandler(this.mnuOrderTimeValidation_Click);
            // 
            // mnuChequeBargashtiValidation
            // 
            this.mnuChequeBargashtiValidation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuChequeBargashtiValidation.Name = "mnuChequeBargashtiValidation";
            this.mnuChequeBargashtiValidation.Size = new System.Drawing.Size(301, 24);
            this.mnuChequeBargashtiValidation.Text = "اصلاح دسته ای اعتبارسنجی چک برگشتی";
            this.mnuChequeBargashtiValidation.Click += new System.EventHandler(this.mnuChequeBargashtiValidation_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(298, 6);
            // 
            // mnuUpdateCustomerRole
            // 
            this.mnuUpdateCustomerRole.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuUpdateCustomerRole.Name = "mnuUpdateCustomerRole";
            this.mnuUpdateCustomerRole.Size = new System.Drawing.Size(301, 24);
            this.mnuUpdateCustomerRole.Text = "اصلاح دسته ای نقش اشخاص";
            this.mnuUpdateCustomerRole.Click += new System.EventHandler(this.mnuUpdateCustomerRole_Click);
            // 
            // tsmPrintingPostagelabels
            // 
            this.tsmPrintingPostagelabels.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.tsmPrintingPostagelabels.Name = "tsmPrintingPostagelabels";
            this.tsmPrintingPostagelabels.Size = new System.Drawing.Size(310, 24);
            this.tsmPrintingPostagelabels.Text = "چاپ برچسب پستی";
            this.tsmPrintingPostagelabels.Click += new System.EventHandler(this.tsmPrintingPostagelabels_Click);
            // 
            // mnuPrintPerformance
            // 
            this.mnuPrintPerformance.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuPrintPerformance.Name = "mnuPrintPerformance";
            this.mnuPrintPerformance.Size = new System.Drawing.Size(310, 24);
            this.mnuPrintPerformance.Text = "چاپ عملکرد اشخاص";
            this.mnuPrintPerformance.Click += new System.EventHandler(this.mnuPrintPerformance_Click);
            // 
            // cusCompactBusinessBindingSource
            // 
            this.cusCompactBusinessBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.CustomerCompactForDisplay);
            this.cusCompactBusinessBindingSource.CurrentChanged += new System.EventHandler(this.cusCompactBusinessBindingSource_CurrentChanged);
            // 
            // ucCustomerDetail1
            // 
            ucCustomerDetail1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            ucCustomerDetail1.BackColor = System.Drawing.Color.Transparent;
            ucCustomerDetail1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucCustomerDetail1.Location = new System.Drawing.Point(4, 123);
            ucCustomerDetail1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucCustomerDetail1.Name = "ucCustomerDetail1";
            ucCustomerDetail1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucCustomerDetail1.Size = new System.Drawing.Size(165, 378);
            ucCustomerDetail1.TabIndex = 39;
            // 
            // UcCustomer_Group_Grid1
            // 
            UcCustomer_Group_Grid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            UcCustomer_Group_Grid1.ContextGuid = null;
            UcCustomer_Group_Grid1.Location = new System.Drawing.Point(871, 92);
            UcCustomer_Group_Grid1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            UcCustomer_Group_Grid1.Name = "UcCustomer_Group_Grid1";
            UcCustomer_Group_Grid1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            UcCustomer_Group_Grid1.Size = new System.Drawing.Size(146, 409);
            UcCustomer_Group_Grid1.TabIndex = 15;
            UcCustomer_Group_Grid1.GroupSelectEvent += new System.Action<object, Guid>(UcCustomer_Group_Grid1_GroupSelectEvent_1);
            UcCustomer_Group_Grid1.GotoNextControl += new UC.UCCustomer_Group_Grid.GotoNextControlEventHandler(this.UcCustomer_Group_Grid1_GotoNextControl);
            UcCustomer_Group_Grid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UcCustomer_Group_Grid1_KeyDown);
            // 
            // LBLDesc
            // 
            LBLDesc.AutoSize = true;
            LBLDesc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            LBLDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            LBLDesc.ForeColor = System.Drawing.Color.Red;
            LBLDesc.Location = new System.Drawing.Point(339, 198);
            LBLDesc.Name = "LBLDesc";
            LBLDesc.Size = new System.Drawing.Size(66, 22);
            LBLDesc.TabIndex = 40;
            LBLDesc.Text = "LBLDesc";
            LBLDesc.Visible = false;
            // 
            // MenuStrip1
            // 
            MenuStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            MenuStrip1.AutoSize = false;
            MenuStrip1.BackColor = System.Drawing.Color.White;
            MenuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            MenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.دریافتوارسالدادههاToolStripMenuItem});
            MenuStrip1.Location = new System.Drawing.Point(867, -7);
            MenuStrip1.Name = "MenuStrip1";
            MenuStrip1.Size = new System.Drawing.Size(155, 25);
            MenuStrip1.TabIndex = 14;
            MenuStrip1.Text = "MenuStrip1";
            // 
            // دریافتوارسالدادههاToolStripMenuItem
            // 
            this.دریافتوارسالدادههاToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExportExcel,
            this.mnuImportExcel,
            LBLUpdateCust});
            this.دریافتوارسالدادههاToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.دریافتوارسالدادههاToolStripMenuItem.Name = "دریافتوارسالدادههاToolStripMenuItem";
            this.دریافتوارسالدادههاToolStripMenuItem.Size = new System.Drawing.Size(120, 21);
            this.دریافتوارسالدادههاToolStripMenuItem.Text = "دریافت و ارسال داده ها";
            // 
            // mnuExportExcel
            // 
            this.mnuExportExcel.Name = "mnuExportExcel";
            this.mnuExportExcel.Size = new System.Drawing.Size(230, 22);
            this.mnuExportExcel.Text = "ارسال خروجی Excel";
            this.mnuExportExcel.Click += new System.EventHandler(this.mnuExportExcel_Click);
            // 
            // mnuImportExcel
            // 
            this.mnuImportExcel.Name = "mnuImportExcel";
            this.mnuImportExcel.Size = new System.Drawing.Size(230, 22);
            this.mnuImportExcel.Text = "دریافت داده ها از فایل Excel";
            this.mnuImportExcel.Click += new System.EventHandler(this.mnuImportExcel_Click);
            // 
            // LBLUpdateCust
            // 
            LBLUpdateCust.Name = "LBLUpdateCust";
            LBLUpdateCust.Size = new System.Drawing.Size(230, 22);
            LBLUpdateCust.Text = "به روز رسانی اشخاص از فایل Excel";
            LBLUpdateCust.Click += new System.EventHandler(this.LBLUpdateCust_Click);
            // 
            // Status_customers
            // 
            Status_customers.BackColor = System.Drawing.Color.White;
            Status_customers.Font = new System.Drawing.Font("B Yekan", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            Status_customers.ImageScalingSize = new System.Drawing.Size(24, 24);
            Status_customers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            status_customer_insert,
            statuse_customer_edit,
            statuse_costomer_delete,
            statuse_customer_close,
            ToolStripStatusLabel1,
            ToolStripStatusLabel2,
            ToolStripStatusLabel3,
            ToolStripStatusLabel4,
            this.toolStripStatusLabel5,
            toolStripStatusLabel6});
            Status_customers.Location = new System.Drawing.Point(0, 535);
            Status_customers.Name = "Status_customers";
            Status_customers.Padding = new System.Windows.Forms.Padding(20, 0, 1, 0);
            Status_customers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Status_customers.Size = new System.Drawing.Size(1022, 23);
            Status_customers.TabIndex = 24;
            Status_customers.Text = "StatusStrip1";
            // 
            // status_customer_insert
            // 
            status_customer_insert.Name = "status_customer_insert";
            status_customer_insert.RightToLeftAutoMirrorImage = true;
            status_customer_insert.Size = new System.Drawing.Size(107, 18);
            status_customer_insert.Text = "[اضافه : Insert        ]";
            status_customer_insert.Click += new System.EventHandler(this.status_customer_insert_Click);
            // 
            // statuse_customer_edit
            // 
            statuse_customer_edit.Name = "statuse_customer_edit";
            statuse_customer_edit.Size = new System.Drawing.Size(99, 18);
            statuse_customer_edit.Text = "[ویرایش :F7         ]";
            statuse_customer_edit.Click += new System.EventHandler(this.statuse_customer_edit_Click);
            // 
            // statuse_costomer_delete
            // 
            statuse_costomer_delete.Name = "statuse_costomer_delete";
            statuse_costomer_delete.Size = new System.Drawing.Size(109, 18);
            statuse_costomer_delete.Text = "[حذف :Delete         ]";
            statuse_costomer_delete.Click += new System.EventHandler(this.statuse_costomer_delete_Click);
            // 
            // statuse_customer_close
            // 
            statuse_customer_close.Name = "statuse_customer_close";
            statuse_customer_close.Size = new System.Drawing.Size(61, 18);
            statuse_customer_close.Text = " خروج:Esc]";
            statuse_customer_close.Click += new System.EventHandler(this.statuse_customer_close_Click);
            // 
            // ToolStripStatusLabel1
            // 
            ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
            ToolStripStatusLabel1.Size = new System.Drawing.Size(63, 18);
            ToolStripStatusLabel1.Text = "[خرید : F1]";
            // 
            // ToolStripStatusLabel2
            // 
            ToolStripStatusLabel2.Name = "ToolStripStatusLabel2";
            ToolStripStatusLabel2.Size = new System.Drawing.Size(69, 18);
            ToolStripStatusLabel2.Text = "[فروش : F2]";
            // 
            // ToolStripStatusLabel3
            // 
            ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
            ToolStripStatusLabel3.Size = new System.Drawing.Size(74, 18);
            ToolStripStatusLabel3.Text = "[دریافت : F3]";
            // 
            // ToolStripStatusLabel4
            // 
            ToolStripStatusLabel4.Name = "ToolStripStatusLabel4";
            ToolStripStatusLabel4.Size = new System.Drawing.Size(75, 18);
            ToolStripStatusLabel4.Text = "[پرداخت : F4]";
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Size = new System.Drawing.Size(133, 18);
            this.toolStripStatusLabel5.Text = "[جستجوی پشرفته : Ctrl+F]";
            // 
            // toolStripStatusLabel6
            // 
            toolStripStatusLabel6.Name = "toolStripStatusLabel6";
            toolStripStatusLabel6.Size = new System.Drawing.Size(147, 18);
            toolStripStatusLabel6.Text = "[بروزرسانی اطلاعات:  Ctrl+F5]";
            // 
            // FrmCustomerMainNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1022, 558);
            this.Controls.Add(Status_customers);
            this.Controls.Add(PanelEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FrmCustomerMainNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[لیست اشخاص]";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCustomerMainNew_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmCustomerMainNew_KeyDown);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchOptionBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchLocationBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ContextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cusCompactBusinessBindingSource)).EndInit();
            MenuStrip1.ResumeLayout(false);
            MenuStrip1.PerformLayout();
            Status_customers.ResumeLayout(false);
            Status_customers.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
}
