/*
 * Shows SMS log records in a grid, with a user drop-down and a text box that filters the rows as
 * you type. The constructor builds the controls and starts LoadData on a thread-pool thread, so it
 * returns without waiting for the data. LoadData waits for the window handle, fetches logs and
 * users under one cancellation token, and passes the results to the UI thread with BeginInvoke.
 * There the logs become a DataTable behind SMSLogBindingSource, which the search handler filters.
 * Each LoadData call and Dispose share _loadDataToken: a newer load or a disposal cancels the one
 * in flight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using Serilog;
using Log = Serilog.Log;

namespace PayamakUi.UC.UCSMS
{
    public class UCLog : UserControl, IHasContext
    {
        SMSUser _clsUser = new();

        public UCLog()
        {
            InitializeComponent();

            // Not awaited, so any exception LoadData lets escape would be lost; LoadData catches
            // and logs its own errors instead.
            Task.Run(LoadData);
        }

        /// <summary>
        /// Dispose sets _isDisposed as its first step, so a load still running sees true here even
        /// before base disposal has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public async Task LoadData()
        {
            using var monitor = new JaegerMonitor("LoadData");

            try
            {
                // Cancelling the previous source makes an older, slower load drop its results, so
                // only the latest call fills the grid.
                _loadDataToken?.Cancel();
                // The source also cancels itself after 60 * 1000 ms = 60 s. This bounds the handle
                // wait below to about 600 polls of 100 ms, as well as the two fetches.
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;
                // BeginInvoke needs a window handle, and a control built on another thread may not
                // have one yet, so the loop polls until it exists.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                ReturnedSaveFuncInfoWithValue<List<SMSLog>> ret =
                   await SMSLog.GetAll(token);

                var retUser = await SMSUser.GetAll(token);

                // The awaits may have spanned a disposal or a newer LoadData call, so the results
                // are checked before they go anywhere.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Controls may only be touched on the UI thread. BeginInvoke queues the delegate
                // there and returns at once.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The queued delegate runs later, so disposal or cancellation may have
                        // happened between posting it and running it.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // This replaces the designer's SMSUserBindingSource. The combo box still
                        // shows each user's Name and uses ID as its value.
                        CMBUsers.DataSource = retUser.value;
                        // On an error the grid keeps whatever data source it had before.
                        if (ret.HasError == false)
                        {
                            // The rows go in as a table: the binding source filters only a list
                            // that supports filtering (a table's view does, a List does not), so
                            // the search box's filter narrows them.
                            var table = new System.Data.DataTable();
                            // Each public property of SMSLog gets a column of the same name and
                            // type. Values are read in the same property order, so every cell
                            // lands in its column.
                            var properties = typeof(SMSLog).GetProperties();
                            foreach (var property in properties)
                                table.Columns.Add(property.Name, property.PropertyType);
                            foreach (var item in ret.value)
                                table.Rows.Add(Array.ConvertAll(properties, property => property.GetValue(item)));
                            SMSLogBindingSource.DataSource =
                                table;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This delegate runs outside LoadData's try block, so it needs its own
                        // handler.
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Visible = false;
                this.Hide();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a typed character into the search box. If the box already has focus, it receives
        /// the key itself, so nothing is done. Otherwise the box's text is replaced by the
        /// character, which fires TextChanged and filters at once. SelectionStart 999 is past any
        /// short text, so the caret goes to the end.
        /// </summary>
        public void Search_Press(char keyChar)
        {
            try
            {
                if (TXTSearch.Focused)
                    return;

                TXTSearch.Focus();
                TXTSearch.Text = keyChar.ToString();
                TXTSearch.SelectionStart = 999;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Single quotes are doubled so they stay inside the filter's quoted literal; for
                // example, O'Neil becomes O''Neil.
                var text = PacketParser.Text.FixString(TXTSearch.Text).Trim().Replace("'", "''");

                if (string.IsNullOrEmpty(text.Trim()))
                {
                    // An empty filter shows every row again.
                    SMSLogBindingSource.Filter = "";
                    return;
                }

                // For example, the text ab gives "PartName like '%ab%' or Description like
                // '%ab%'". This depends on the table having PartName and Description columns,
                // which come from SMSLog property names.
                SMSLogBindingSource.Filter =
                    "PartName like '%" + text +
                    "%'" + " or Description like '%" + text + "%'";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        
        private void BTNPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BTNPrint.Enabled || !BTNPrint.Visible)
                {
                    return;
                }
               
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public string ContextGuid { get; set; }


        //-------------------------- Dispose

        private bool _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose call returns here, so the token source and the components are
                // not disposed twice.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                // The source is cancelled before it is disposed, so a load that is waiting stops
                // at its next check. It is then set to null, so a later call touches nothing
                // disposed.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                // The container owns the two binding sources and the tab item that were created
                // with it.
                components?.Dispose();
                _loadDataToken = null;
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Shared by LoadData and Dispose. Each LoadData call cancels the previous source and
        /// replaces it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.TabControl TabC2;
        internal DevComponents.DotNetBar.TabControlPanel TabCp;
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.ButtonX BTNExit;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel_Search_Inbox;
        internal System.Windows.Forms.Label LblSearch_Inbox;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTSearch;
        internal DevComponents.DotNetBar.TabItem TabItem;
        internal System.Windows.Forms.BindingSource SMSLogBindingSource;
        internal System.Windows.Forms.DataGridViewCheckBoxColumn DGCheck;
        internal System.Windows.Forms.DataGridViewImageColumn DGIMG;
        internal System.Windows.Forms.DataGridViewTextBoxColumn IDDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn PartIDDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DateSHDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn PartNameDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn PartTypeDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn TitleDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DescriptionDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DateMDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn UserIDDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn SerOldDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn SerNewDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn ActionDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn ActionNameDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn PartDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res1DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res2DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res3DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res4DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewImageColumn Res5DataGridViewImageColumn;
        internal System.Windows.Forms.DataGridViewImageColumn Res6DataGridViewImageColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res7DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res8DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res9DataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Res10DataGridViewTextBoxColumn;
        internal System.Windows.Forms.Label LabelX1;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBUsers;
        internal System.Windows.Forms.BindingSource SMSUserBindingSource;
        internal DevComponents.Editors.ComboItem ComboItem1;
        internal DevComponents.Editors.ComboItem ComboItem2;
        internal DevComponents.DotNetBar.ButtonX BTNPrint;

        /// <summary>
        /// Builds a right-to-left tab with the grid, the exit button and the search group. The grid
        /// is bound to SMSLogBindingSource, so the search filter applies to it. It does not
        /// generate columns, lets cells change only from code, and selects whole rows. The
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout pairs delay initialization and layout
        /// until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCLog));
            this.TabC2 = new DevComponents.DotNetBar.TabControl();
            this.TabCp = new DevComponents.DotNetBar.TabControlPanel();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.SMSLogBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNExit = new DevComponents.DotNetBar.ButtonX();
            this.GroupPanel_Search_Inbox = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BTNPrint = new DevComponents.DotNetBar.ButtonX();
            this.CMBUsers = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.SMSUserBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LabelX1 = new System.Windows.Forms.Label();
            this.LblSearch_Inbox = new System.Windows.Forms.Label();
            this.TXTSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TabItem = new DevComponents.DotNetBar.TabItem(this.components);
            this.ComboItem1 = new DevComponents.Editors.ComboItem();
            this.ComboItem2 = new DevComponents.Editors.ComboItem();
            ((System.ComponentModel.ISupportInitialize)(this.TabC2)).BeginInit();
            this.TabC2.SuspendLayout();
            this.TabCp.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSLogBindingSource)).BeginInit();
            this.GroupPanel_Search_Inbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SMSUserBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // TabC2
            // 
            this.TabC2.BackColor = System.Drawing.Color.Transparent;
            this.TabC2.CanReorderTabs = true;
            this.TabC2.Controls.Add(this.TabCp);
            this.TabC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabC2.Location = new System.Drawing.Point(0, 0);
            this.TabC2.Name = "TabC2";
            this.TabC2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TabC2.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.TabC2.SelectedTabIndex = 0;
            this.TabC2.Size = new System.Drawing.Size(435, 272);
            this.TabC2.TabIndex = 0;
            this.TabC2.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.TabC2.Tabs.Add(this.TabItem);
            this.TabC2.Text = "TabControl1";
            // 
            // TabCp
            // 
            this.TabCp.Controls.Add(this.Panel1);
            this.TabCp.Controls.Add(this.BTNExit);
            this.TabCp.Controls.Add(this.GroupPanel_Search_Inbox);
            this.TabCp.DisabledBackColor = System.Drawing.Color.Empty;
            this.TabCp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabCp.Location = new System.Drawing.Point(0, 26);
            this.TabCp.Name = "TabCp";
            this.TabCp.Padding = new System.Windows.Forms.Padding(1);
            this.TabCp.Size = new System.Drawing.Size(435, 246);
            this.TabCp.Style.BackColor1.Color = System.Drawing.Color.FromArgb(142, 179, 231);
            this.TabCp.Style.BackColor2.Color = System.Drawing.Color.FromArgb(223, 237, 254);
            this.TabCp.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabCp.Style.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.TabCp.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabCp.Style.GradientAngle = 90;
            this.TabCp.TabIndex = 0;
            this.TabCp.TabItem = this.TabItem;
            // 
            // Panel1
            // 
            this.Panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Panel1.Controls.Add(this.DGrid);
            this.Panel1.Location = new System.Drawing.Point(4, 82);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(427, 127);
            this.Panel1.TabIndex = 13;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.DataSource = this.SMSLogBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(0, 0);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(427, 127);
            this.DGrid.TabIndex = 0;
            // 
            // BTNExit
            // 
            this.BTNExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTNExit.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNExit.Image = ((System.Drawing.Image)(resources.GetObject("BTNExit.Image")));
            this.BTNExit.Location = new System.Drawing.Point(4, 215);
            this.BTNExit.Name = "BTNExit";
            this.BTNExit.Size = new System.Drawing.Size(30, 28);
            this.BTNExit.TabIndex = 1;
            this.BTNExit.TabStop = false;
            this.BTNExit.Tooltip = "خروج از صفحه";
            this.BTNExit.Click += new System.EventHandler(this.BTNExit_Click);
            // 
            // GroupPanel_Search_Inbox
            // 
            this.GroupPanel_Search_Inbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.GroupPanel_Search_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel_Search_Inbox.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel_Search_Inbox.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel_Search_Inbox.Controls.Add(this.BTNPrint);
            this.GroupPanel_Search_Inbox.Controls.Add(this.CMBUsers);
            this.GroupPanel_Search_Inbox.Controls.Add(this.LabelX1);
            this.GroupPanel_Search_Inbox.Controls.Add(this.LblSearch_Inbox);
            this.GroupPanel_Search_Inbox.Controls.Add(this.TXTSearch);
            this.GroupPanel_Search_Inbox.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel_Search_Inbox.Location = new System.Drawing.Point(4, 4);
            this.GroupPanel_Search_Inbox.Name = "GroupPanel_Search_Inbox";
            this.GroupPanel_Search_Inbox.Size = new System.Drawing.Size(429, 72);
            this.GroupPanel_Search_Inbox.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel_Search_Inbox.Style.BackColorGradientAngle = 90;
            this.GroupPanel_Search_Inbox.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel_Search_Inbox.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderBottomWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel_Search_Inbox.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderLeftWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderRightWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderTopWidth = 1;
            this.GroupPanel_Search_Inbox.Style.CornerDiameter = 4;
            this.GroupPanel_Search_Inbox.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel_Search_Inbox.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel_Search_Inbox.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel_Search_Inbox.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel_Search_Inbox.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel_Search_Inbox.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel_Search_Inbox.TabIndex = 0;
            this.GroupPanel_Search_Inbox.Text = "جستجو";
            // 
            // BTNPrint
            // 
            this.BTNPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNPrint.Image = ((System.Drawing.Image)(resources.GetObject("BTNPrint.Image")));
            this.BTNPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNPrint.Location = new System.Drawing.Point(0, 0);
            this.BTNPrint.Name = "BTNPrint";
            this.BTNPrint.Size = new System.Drawing.Size(80, 47);
            this.BTNPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNPrint.TabIndex = 44;
            this.BTNPrint.Text = "           چـــاپ";
            this.BTNPrint.Click += new System.EventHandler(this.BTNPrint_Click);
            // 
            // CMBUsers
            // 
            this.CMBUsers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.CMBUsers.DataSource = this.SMSUserBindingSource;
            this.CMBUsers.DisplayMember = "Name";
            this.CMBUsers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CMBUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBUsers.FormattingEnabled = true;
            this.CMBUsers.ItemHeight = 15;
            this.CMBUsers.Location = new System.Drawing.Point(127, 3);
            this.CMBUsers.Name = "CMBUsers";
            this.CMBUsers.Size = new System.Drawing.Size(179, 21);
            this.CMBUsers.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CMBUsers.TabIndex = 3;
            this.CMBUsers.ValueMember = "ID";
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LabelX1.BackColor = System.Drawing.Color.Transparent;
            this.LabelX1.Text = "";
            this.LabelX1.Location = new System.Drawing.Point(317, 0);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(59, 25);
            this.LabelX1.TabIndex = 2;
            this.LabelX1.Text = "نام کاربر  :";
            // 
            // LblSearch_Inbox
            // 
            this.LblSearch_Inbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LblSearch_Inbox.Text = "";
            this.LblSearch_Inbox.Location = new System.Drawing.Point(317, 22);
            this.LblSearch_Inbox.Name = "LblSearch_Inbox";
            this.LblSearch_Inbox.Size = new System.Drawing.Size(102, 25);
            this.LblSearch_Inbox.TabIndex = 0;
            this.LblSearch_Inbox.Text = "جستجو بر اساس :";
            // 
            // TXTSearch
            // 
            this.TXTSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TXTSearch.Border.Class = "TextBoxBorder";
            this.TXTSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTSearch.Location = new System.Drawing.Point(83, 26);
            this.TXTSearch.Name = "TXTSearch";
            this.TXTSearch.Size = new System.Drawing.Size(223, 20);
            this.TXTSearch.TabIndex = 1;
            this.TXTSearch.TextChanged += new System.EventHandler(this.TXTSearch_TextChanged);
            // 
            // TabItem
            // 
            this.TabItem.AttachedControl = this.TabCp;
            this.TabItem.Name = "TabItem";
            this.TabItem.Text = "خلاصه عملکرد کاربران";
            // 
            // ComboItem1
            // 
            this.ComboItem1.FontSize = 15F;
            this.ComboItem1.FontStyle = System.Drawing.FontStyle.Bold;
            this.ComboItem1.Text = "دفترچه تلفن";
            // 
            // ComboItem2
            // 
            this.ComboItem2.FontSize = 15F;
            this.ComboItem2.FontStyle = System.Drawing.FontStyle.Bold;
            this.ComboItem2.Text = "سیم کارت";
            // 
            // UCLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabC2);
            this.Name = "UCLog";
            this.Size = new System.Drawing.Size(435, 272);
            ((System.ComponentModel.ISupportInitialize)(this.TabC2)).EndInit();
            this.TabC2.ResumeLayout(false);
            this.TabCp.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSLogBindingSource)).EndInit();
            this.GroupPanel_Search_Inbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SMSUserBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
