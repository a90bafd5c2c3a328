/*
 * Shows the list of LogonTypeTaradod records for the current context in a read-only grid, filtered
 * by words typed into the search box. The constructors start LoadDataAsync, which fetches every
 * record into _listData and then runs SearchAsync. SearchAsync filters that cached list by
 * DeviceModelName and posts the result to the binding source on the UI thread. Each load or search
 * gets a new CancellationTokenSource, so a newer search or Dispose stops an older one before it
 * touches the grid. Editing opens FrmTypeTaradod for SelectedRow; when it returns OK, the cache is
 * cleared so the next search fetches it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceUI.Forms.Taradod
{
    #region Form
    /// <summary>
    /// List form built on FrmExtList that offers edit and, optionally, select for rows, with add
    /// and delete turned off.
    /// </summary>
    public class FrmTypeTaradodList : FrmExtList
    {
        #region Feild & Properties
        /// <summary>
        /// Cached full result of GetAllAsync. Null means SearchAsync must fetch again, and
        /// EditEvent sets it to null after a successful edit.
        /// </summary>
        private List<LogonTypeTaradod> _listData;
        /// <summary>
        /// Filtered list that is currently bound to the grid; rebuilt on every search.
        /// </summary>
        private SortableBindingList<LogonTypeTaradod> _listForDisplay;
        /// <summary>
        /// Separate sources for loading and searching, so each can be cancelled without affecting
        /// the other.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Set at the start of Dispose so the background continuations that check IsDisposed stop
        /// early.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Combines this form's own flag with the base control state; SearchAsync checks it before
        /// and inside its UI callback.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Runs its body only once: the flag returns early on a second call. Pending load and
        /// search tasks are cancelled so they skip UI work. Any exception is logged and not
        /// rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return; // Already disposed, nothing to do.
                }
                _isDisposed = true;
                // Cancel comes before Dispose so tasks holding this token observe the request.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Text

        /// <summary>
        /// Holds a bracketed key; the constructors replace it and the Load handler passes it
        /// through GetTranslate for the title.
        /// </summary>
        private string Frm_Text = "[لیست عملکرد کاربران]";

        private string trCountRecords = "[تعداد رکوردها]";
        /// <summary>
        /// Normalised search text set by Search; empty means no filtering.
        /// </summary>
        private string _searchString = "";
        #endregion

        #region Methods

        /// <summary>
        /// Starts loading in the background before the form is shown; SearchAsync later waits for
        /// the window handle before binding.
        /// </summary>
        public FrmTypeTaradodList(string contextGuid)
            : base(contextGuid)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            Frm_Text = "[لیست انواع ترددها]";
            TxtSearch.Focus();
        }
        /// <summary>
        /// Same as the other constructor; pIsSelect decides whether BtnSelect is shown.
        /// </summary>
        public FrmTypeTaradodList(string contextGuid, bool pIsSelect)
            : base(contextGuid)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            Frm_Text = "[لیست انواع ترددها]";
            BtnSelect.Visible = pIsSelect;
            TxtSearch.Focus();
        }
        /// <summary>
        /// این رویداد هنگامی که فرم لود میشود فراخوانی میشود
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            objDGrid = DGrid;
            base.OnLoad(e);

            // Only editing is offered; the add and delete buttons stay disabled.
            BtnAdd.Enabled = false;
            BtnDelete.Enabled = false;
            Edit_Click += EditEvent;
            DGrid.Focus();
        }
        /// <summary>
        /// سطر انتخابی داده گرید
        /// </summary>
        public LogonTypeTaradod SelectedRow { get; private set; }

        /// <summary>
        /// بارگذاری داده ها 
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await LogonTypeTaradod.GetAllAsync(ContextGuid, token);

                // A cancelled load, for example after Dispose, returns without searching.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Replaces any search in progress so only this one can bind results.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var cancellationToken = _searchToken.Token;
                await SearchAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// جستجو در لیست داده ها 
        /// </summary>
        protected override void Search()
        {
            try
            {
                // FixString normalises the typed text and Trim drops outer spaces, so input of
                // only spaces counts as no filter.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                // Cancelling the previous search keeps a slow, older search from overwriting newer
                // results.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var cancellationToken = _searchToken.Token;
                new Waiter("جستجو در لیست", this, SearchAsync(cancellationToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// جستجوی داده ها
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Null after an edit, so the list is fetched again here.
                if (_listData == null)
                {
                    _listData = await LogonTypeTaradod.GetAllAsync(ContextGuid, token);
                }

                _listForDisplay = null;
                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    // Each word adds another Where, so a row must contain every word in
                    // DeviceModelName (ordinal, case-sensitive Contains). Example: "ZK F18" splits
                    // into "ZK" and "F18"; "ZK-F18" matches and "ZK K40" does not. The filters run
                    // lazily inside ToSortableBindingList.
                    var allData = (IEnumerable<LogonTypeTaradod>) _listData;
                    // this code for check word by word
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        allData = allData.Where(p => p.DeviceModelName.Contains(word));
                    }
                    _listForDisplay = allData.ToSortableBindingList(token);
                }

                string countRecordTr = "تعداد ردیف";
                // The count and the translated label are worked out here, off the UI callback, and
                // captured by the lambda below.
                int count = _listForDisplay.Count;
                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke needs a window handle, and a search started from the constructor can
                // finish before the form is shown. This polls every 100 ms and gives up if the
                // form is disposed or the search is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100); // صبر کن تا هندل آماده شود
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return; 
                    }
                }
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Posts the binding to the UI thread. The checks are repeated inside because the
                // form may be disposed, or a newer search started, before the callback runs.
                BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        // Rebinding raises CurrentChanged, which updates SelectedRow.
                        logOnTypeBindingSource.DataSource = _listForDisplay;
                        // N0 adds group separators with no decimals, using the current culture;
                        // for example 1234 shows as "1,234".
                        LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException)
                    {
                        // Ignore
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // Ignore
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Does nothing unless the edit button is visible and enabled. It opens FrmTypeTaradod with
        /// the selected row's TraficId and enDeviceModel. After OK it clears the cache and calls
        /// Search, which fetches the data again. Exceptions, including one from an empty selection,
        /// go to the error log.
        /// </summary>
        private async void EditEvent(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled)
            {
                return;
            }
            DGrid.Focus();

            try
            {
                var frm = new FrmTypeTaradod(this.ContextGuid, SelectedRow.TraficId, SelectedRow.enDeviceModel);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Translates the bracketed title and count-label keys once the form loads.
        /// </summary>
        private void FrmTypeTaradodList_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = PacketParser.Utilities.GetTranslate(Frm_Text);
                this.Text = Frm_Text;
                trCountRecords = PacketParser.Utilities.GetTranslate(trCountRecords);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// SelectedRow follows the binding source's current item; with an empty list Current is
        /// null, so SelectedRow becomes null.
        /// </summary>
        private void logOnTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedRow = (LogonTypeTaradod)logOnTypeBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private System.Windows.Forms.BindingSource logOnTypeBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeTaradodNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn convertedTypeTaradodNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn enDeviceModelDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceModelNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn traficIdDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeTaradodDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn convertedTypeTaradodDG;

        /// <summary>
        /// Columns are bound by DataPropertyName to LogonTypeTaradod properties, with
        /// AutoGenerateColumns off; the enDeviceModel column is hidden but stays bound. The minimum
        /// and maximum sizes are both 800x483, which fixes the form size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.enDeviceModelDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceModelNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.traficIdDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeTaradodDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.convertedTypeTaradodDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logOnTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logOnTypeBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(784, 444);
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
            // 
            // GroupPanel1
            // 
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
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // LabelX1
            // 
            this.LabelX1.Location = new System.Drawing.Point(676, 3);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.TxtSearch.Size = new System.Drawing.Size(664, 21);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.enDeviceModelDG,
            this.deviceModelNameDataGridViewTextBoxColumn,
            this.traficIdDG,
            this.typeTaradodDG,
            this.convertedTypeTaradodDG});
            this.DGrid.DataSource = this.logOnTypeBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(147, 77);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(624, 342);
            this.DGrid.TabIndex = 19;
            // 
            // enDeviceModelDG
            // 
            this.enDeviceModelDG.DataPropertyName = "enDeviceModel";
            this.enDeviceModelDG.HeaderText = "enDeviceModel";
            this.enDeviceModelDG.Name = "enDeviceModelDG";
            this.enDeviceModelDG.ReadOnly = true;
            this.enDeviceModelDG.Visible = false;
            // 
            // deviceModelNameDataGridViewTextBoxColumn
            // 
            this.deviceModelNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.deviceModelNameDataGridViewTextBoxColumn.DataPropertyName = "DeviceModelName";
            this.deviceModelNameDataGridViewTextBoxColumn.HeaderText = "[مدل دستگاه]";
            this.deviceModelNameDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.deviceModelNameDataGridViewTextBoxColumn.Name = "deviceModelNameDataGridViewTextBoxColumn";
            this.deviceModelNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // traficIdDG
            // 
            this.traficIdDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.traficIdDG.DataPropertyName = "TraficId";
            this.traficIdDG.HeaderText = "[کد تردد]";
            this.traficIdDG.MinimumWidth = 50;
            this.traficIdDG.Name = "traficIdDG";
            this.traficIdDG.ReadOnly = true;
            this.traficIdDG.Width = 117;
            // 
            // typeTaradodDG
            // 
            this.typeTaradodDG.DataPropertyName = "TypeTaradodName";
            this.typeTaradodDG.HeaderText = "[نوع تردد دستگاه]";
            this.typeTaradodDG.Name = "typeTaradodDG";
            this.typeTaradodDG.ReadOnly = true;
            // 
            // convertedTypeTaradodDG
            // 
            this.convertedTypeTaradodDG.DataPropertyName = "ConvertedTypeTaradodName";
            this.convertedTypeTaradodDG.HeaderText = "[نوع تردد تغییر یافته]";
            this.convertedTypeTaradodDG.Name = "convertedTypeTaradodDG";
            this.convertedTypeTaradodDG.ReadOnly = true;
            // 
            // logOnTypeBindingSource
            // 
            this.logOnTypeBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Device.LogonTypeTaradod);
            this.logOnTypeBindingSource.CurrentChanged += new System.EventHandler(this.logOnTypeBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(13, 396);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 21;
            this.LblRowCount.Text = "labelX2";
            // 
            // FrmTypeTaradodList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 444);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 483);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 483);
            this.Name = "FrmTypeTaradodList";
            this.Text = "FrmTypeTaradodList";
            this.Load += new System.EventHandler(this.FrmTypeTaradodList_Load);
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logOnTypeBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
    #endregion
}
