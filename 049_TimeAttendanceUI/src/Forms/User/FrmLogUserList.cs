/*
 * Shows a read-only grid of user activity log entries for a set of user ids, a date range and a
 * description, and filters them by search words. The constructor that takes ids starts
 * LoadDataAsync right away; it fetches rows into _listData and then runs SearchAsync. SearchAsync
 * filters those rows and binds the result on the UI thread through BeginInvoke. Search reruns the
 * filter from the text box, and every load or search cancels the token of the previous run. The
 * select button fetches the current row by id and opens it in a detail form.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.User;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using Serilog;
using PacketParser.Entities;
using FormCustom.Waiting;


namespace TimeAttendanceUI.Forms.User
{
    public class FrmLogUserList : FrmExtList
    {




        /// <summary>
        /// Comma-joined user ids passed to the data query, for example ids 3 and 7 give "3,7"; only
        /// the third constructor fills it, so the other constructors query with an empty string.
        /// </summary>
        private readonly string _lstUsersId = "";

        /// <summary>
        /// These dates stay at construction time unless the third constructor supplies a range.
        /// </summary>
        private readonly DateTime _dateM1 = DateTime.Now;
        private readonly DateTime _dateM2 = DateTime.Now;
        private string Desc = "";
        
        
        private readonly Font _font;


        private List<LogUsers> _listData;
        private SortableBindingList<LogUsers> _listForDisplay;
        private CancellationTokenSource _loadDataToken = null;
        private CancellationTokenSource _searchToken = null;
        /// <summary>
        /// Set at the start of Dispose so that IsDisposed is already true while base disposal runs,
        /// which lets pending SearchAsync steps bail out.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// بررسی دیسپوز شدن یا شدن فرم
        /// </summary>
        public new bool IsDisposed => this._isDisposed || base.IsDisposed;
        private string Frm_Text = "[لیست عملکرد کاربران]";

        private string _searchString = "";

        /// <summary>
        /// سطر انتخاب شده
        /// </summary>
        public LogUsers SelectedRow { get; private set; }

        /// <summary>
        /// A repeat call returns at once. Both token sources are cancelled before they are
        /// disposed, so that running loads and searches see the cancellation and skip touching the
        /// form. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if ((this._isDisposed == true))
                {
                    return;
                }

                _isDisposed = true;

                this._loadDataToken?.Cancel();
                this._loadDataToken?.Dispose();
                this._loadDataToken = null;

                this._searchToken?.Cancel();
                this._searchToken?.Dispose();
                this._searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// No data is loaded here. _listData stays null until the first Search, and then
        /// SearchAsync fetches it with an empty id list and construction-time dates.
        /// </summary>
        public FrmLogUserList(string contextGuid, Font font)
            : base(contextGuid)
        {
            InitializeComponent();

            this._font = font;

            try
            {
                this.DGrid.Focus();
                this.DGrid.Font = this._font;

                Frm_Text = "[لیست عملکرد کاربران]";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        public FrmLogUserList(string contextGuid, bool btnSelect, Font font)
            : base(contextGuid)
        {
            InitializeComponent();

            this._font = font;

            try
            {
                this.BtnSelect.Visible = btnSelect;
                this.DGrid.Focus();
                this.DGrid.Font = this._font;

                Frm_Text = "[لیست عملکرد کاربران]";
            }
            catch (Exception ex)
            {                
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// The list is loaded during construction, so the ids, dates and description must be stored
        /// before LoadDataAsync is started.
        /// </summary>
        public FrmLogUserList(string contextGuid, Font font, List<int> pLstUsersID, DateTime pDateM1, DateTime pDateM2, string pDesc)
        : base(contextGuid)
        {
            InitializeComponent();

            this._font = font;

            try
            {
                this.BtnSelect.Visible = true;
                this.DGrid.Focus();
                this.DGrid.Font = this._font;

                this.Desc = pDesc;
                this._dateM1 = pDateM1;
                this._dateM2 = pDateM2;
                // Converts the ids to strings only so they can be joined with commas.
                string[] arLstUsersId = Array.ConvertAll(
                    pLstUsersID.Select(q => q).ToArray(),
                    s => s.ToString()
                );


                _lstUsersId = String.Join(",", arLstUsersId);

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var loadDataTask = LoadDataAsync(_loadDataToken.Token);

                // The running load task is handed to a Waiter with a caption and this form as
                // owner.
                new Waiter("بارگذاری داده", this, loadDataTask, false);


                Frm_Text = "[لیست عملکرد کاربران]";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // When the current user lacks the report-log permission, the form closes before
                // base.OnLoad runs.
                if((bool)!UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersReportLogs)
                {
                    Close();
                    return;
                }

                base.OnLoad(e);
                // The base handler is detached first so that one click runs only the handler that
                // opens the detail form.
                this.BtnSelect.Click -= base.BtnSelect_Click;
                this.BtnSelect.Click += this.BtnSelectNew_Click;
                this.DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Fetches the rows, sets the translated title, then filters and binds them under a fresh
        /// search token; a cancellation is swallowed silently.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await LogUsers.SelectAllAsync(ContextGuid, this._lstUsersId, this._dateM1, this._dateM2, this.Desc, token);

                if (token.IsCancellationRequested) { return; }

                Frm_Text = Frm_Text.GetTranslate();
                this.Text = Frm_Text;

                // Cancels any earlier search so that only this run goes on to bind the grid.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                await SearchAsync(_searchToken.Token);
            }
            catch (OperationCanceledException){}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Search()
        {
            try
            {
                // The cleaned text is stored in _searchString before the async run starts, and
                // SearchAsync reads only that stored value.
                _searchString = TxtSearch.Text.FixString().Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();

                new Waiter("جستجو در لیست", this, SearchAsync(_searchToken.Token), false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each search word adds one more Where clause, so a row must match every word. A match can
        /// be in either UserName or Description. For example, "ali login" keeps a row whose
        /// UserName contains "ali" and whose Description contains "login". An empty search shows
        /// all rows.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                if (_listData == null)
                {
                    _listData = await LogUsers.SelectAllAsync(this.ContextGuid, this._lstUsersId, this._dateM1, this._dateM2, this.Desc, token);
                }

                _listForDisplay = null;

                if (string.IsNullOrEmpty(this._searchString))
                {
                    this._listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    var where = (IEnumerable<LogUsers>)this._listData;

                    foreach (var word in this._searchString.SplitString())
                    {
                        if (token.IsCancellationRequested) { return; }

                        where = where.Where(p => p.UserName.Contains(word) || p.Description.Contains(word));
                    }

                    _listForDisplay = where.ToSortableBindingList(token);
                }

                string countRecordTr = "تعداد ردیف";
                // The count is read before the UI dispatch, so the label shows the number of rows
                // in this run's list.
                int count = this._listForDisplay.Count;
                countRecordTr = "[تعداد رکوردها]".GetTranslate();

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // It stops early if the form is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested) { return; }
                }

                if (this.IsDisposed || token.IsCancellationRequested) { return; }

                // Queues the binding on the UI thread. The checks are repeated inside because the
                // form may be disposed, or a newer search started, before the delegate runs.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested) { return; }

                        this.logUsersBindingSource.DataSource = this._listForDisplay;
                        // N0 groups thousands under the current culture, for example 1234 shows as
                        // "1,234".
                        this.LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException){}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Does nothing when no row is current. Otherwise it reloads the full record by Id instead
        /// of reusing the grid row, and opens it with the form's font.
        /// </summary>
        private async void BtnSelectNew_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SelectedRow == null) { return; }

                var row = await LogUsers.GetAsync(this.ContextGuid, this.SelectedRow.Id);

                var frm = new FrmLogUser(this.ContextGuid, row, this._font);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void logUsersBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the bound list is empty, which leaves SelectedRow null.
                this.SelectedRow = (LogUsers)this.logUsersBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }










        #region Designer

        /// <summary>
        /// Holds the binding source, and Dispose disposes it through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private DataGridViewX DGrid;
        private System.Windows.Forms.BindingSource logUsersBindingSource;
        private DataGridViewTextBoxColumn IdDg;
        private DataGridViewTextBoxColumn UserName;
        private DataGridViewTextBoxColumn Date;
        private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;

        /// <summary>
        /// AutoGenerateColumns is off, so only the five declared columns appear, each bound through
        /// its DataPropertyName. The time column uses the "T" long-time format. The binding source
        /// is typed to LogUsers so the columns resolve before any data arrives, and its
        /// CurrentChanged event feeds SelectedRow.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.IdDg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logUsersBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logUsersBindingSource)).BeginInit();
            this.SuspendLayout();
            // PanelEx1
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(1053, 533);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            // GroupPanel1
            this.GroupPanel1.Location = new System.Drawing.Point(12, 11);
            this.GroupPanel1.Size = new System.Drawing.Size(1566, 60);
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // LabelX1
            this.LabelX1.Location = new System.Drawing.Point(1484, 3);
            // TxtSearch
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(1472, 21);
            // LblRowCount
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(12, 474);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 30;
            this.LblRowCount.Text = "labelX2";
            // DGrid
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdDg,
            this.UserName,
            this.Date,
            this.dateMDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.logUsersBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(147, 77);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(893, 420);
            this.DGrid.TabIndex = 29;
            // IdDg
            this.IdDg.DataPropertyName = "Id";
            this.IdDg.HeaderText = "[شناسه]";
            this.IdDg.Name = "IdDg";
            this.IdDg.ReadOnly = true;
            // UserName
            this.UserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.UserName.DataPropertyName = "UserName";
            this.UserName.HeaderText = "[نام کاربری]";
            this.UserName.MinimumWidth = 120;
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            this.UserName.Width = 120;
            // Date
            this.Date.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Date.DataPropertyName = "DateCalture";
            this.Date.HeaderText = "[تاریخ]";
            this.Date.MinimumWidth = 100;
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            // dateMDataGridViewTextBoxColumn
            this.dateMDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "TheTime";
            dataGridViewCellStyle2.Format = "T";
            dataGridViewCellStyle2.NullValue = null;
            this.dateMDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.dateMDataGridViewTextBoxColumn.HeaderText = "[زمان]";
            this.dateMDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateMDataGridViewTextBoxColumn.Width = 70;
            // descriptionDataGridViewTextBoxColumn
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 200;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // logUsersBindingSource
            this.logUsersBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.User.LogUsers);
            this.logUsersBindingSource.CurrentChanged += new System.EventHandler(this.logUsersBindingSource_CurrentChanged);
            // FrmLogUserList
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1053, 533);
            this.Name = "FrmLogUserList";
            this.Text = "FrmLogUserList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logUsersBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
