/*
 * A Windows Forms list window that loads package records (ShiftViewModel rows of the Package type)
 * into a read-only sortable grid with a search box, a row count and a description label.
 * LoadDataAsync fetches the full list and then runs SearchAsync, which filters by the words of the
 * search text and hands the result to the UI thread through BeginInvoke. Each load or search
 * cancels the previous token source and creates a new one, so an older run stops at its next
 * check. Add and edit open FrmPackage, and delete sets St to false on the stored record; each
 * reloads afterwards. The binding source's current item sets SelectedShift, which the description
 * label and the edit and delete handlers read.
 */
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.View;

namespace TimeAttendanceUI.SportClub
{
    public class FrmPackageList : FrmExtList
    {
        #region [- Fields -]
        /// <summary>
        /// Set once by Dispose and combined with base.IsDisposed in IsDisposed, so pending async
        /// work can tell the form is closing before the base dispose finishes.
        /// </summary>
        private bool _isDisposed;
        private Shifts _clsShifts;
        /// <summary>
        /// Trimmed search text, updated on every keystroke; an empty value means no filtering.
        /// Typing only stores it, and filtering happens on the next Search call.
        /// </summary>
        private string _searchString = "";
        /// <summary>
        /// Starts at 0, so if the first current cell is on row 0, DGrid_CurrentCellChanged skips
        /// it; SearchAsync sets the label in that case.
        /// </summary>
        private int _currRowIndex;
        /// <summary>
        /// Full result of the last load; _listDataForDisplay holds the filtered copy that is bound
        /// to the grid.
        /// </summary>
        private List<TimeAttendanceDAL.View.Shift.ShiftViewModel> _listData;
        private SortableBindingList<TimeAttendanceDAL.View.Shift.ShiftViewModel> _listDataForDisplay;
        /// <summary>
        /// One source per kind of run; starting a new run cancels the old source so only the latest
        /// load or search updates the grid.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;

        private IContainer components;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private LabelX lblDesc;
        private LabelX LblRowCount;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn packageNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descOfDaysDataGridViewTextBoxColumn;
        private BindingSource shiftsBindingSource;
        private DataGridViewTextBoxColumn DGID;
        private DataGridViewTextBoxColumn DGDescription;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGAzTar;
        private DataGridViewTextBoxColumn DGTaTar;
        private DataGridViewTextBoxColumn StartTime;
        private DataGridViewTextBoxColumn FinishTime;
        private DataGridViewTextBoxColumn periodicDataGridViewTextBoxColumn;
        #endregion

        #region [- Constructor -]

        /// <summary>
        /// Starts the first load at once, before the window handle exists; SearchAsync waits for
        /// the handle before it touches the controls.
        /// </summary>
        public FrmPackageList(
            string contextGuid,
            Font font) : base(contextGuid)
        {
            InitializeComponent();

            try
            {
                DGrid.Focus();

                DGrid.Font = font;
                Text = "لیست پکیج ها";

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(
                    "بارگذاری داده...",
                    this,
                    LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Same as the other constructor, but btSelect sets whether BtnSelect is shown, so the list
        /// can be opened as a picker.
        /// </summary>
        public FrmPackageList(
            string contextGuid,
            Font font,
            bool btSelect) : base(contextGuid)
        {
            InitializeComponent();

            try
            {
                DGrid.Focus();

                DGrid.Font = font;
                BtnSelect.Visible = btSelect;
                Text = "انتخاب از لیست پکیج ها";

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(
                    "بارگذاری داده...",
                    this,
                    LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        #region [- Properties -]

        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Follows the binding source's current item; it is null when the list is empty, and edit
        /// and delete then return early.
        /// </summary>
        public TimeAttendanceDAL.View.Shift.ShiftViewModel SelectedShift { get; private set; }
        /// <summary>
        /// Hides the base property: it reports true as soon as Dispose has started.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        #endregion

        #region [- Method -]

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Assigned before base.OnLoad so the base form already has the grid during its own
                // load.
                objDGrid = DGrid;
                base.OnLoad(e);
                // The base class's button events are routed to the handlers below; each handler
                // returns at once if its button is hidden or disabled.
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;

                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Re-filters the list already in memory with the current search text; it does not query
        /// the data layer again.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;

                new Waiter(
                    "جستجو در لیست...",
                    this,
                    SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The index only decides between resetting the label and filling it; the description
        /// itself comes from SelectedShift, not from the row at that index.
        /// </summary>
        private void SetLabels(int index)
        {
            try
            {
                lblDesc.Text = "توضیحات : ";

                if (index < 0)
                    return;

                var filteredItem = SelectedShift;
                lblDesc.Text = "توضیحات : " + filteredItem?.Description;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void DGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                // Moving between cells of the same row does nothing; only a change of row updates
                // the label.
                if (DGrid.CurrentCell == null || _currRowIndex == DGrid.CurrentCell.RowIndex)
                    return;

                _currRowIndex = DGrid.CurrentCell.RowIndex;
                SetLabels(_currRowIndex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private new async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled)
                    return;

                DGrid.Focus();

                // Opens the editor with no id for a new record; the list reloads only if it closes
                // with OK.
                var frm = new FrmPackage(ContextGuid);
                var res = await frm.ShowAsync(this);
                if (res != DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(
                    "بارگذاری داده...",
                    this,
                    LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private new async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled)
                return;

            DGrid.Focus();

            try
            {
                if (SelectedShift == null)
                    return;

                // No is the default button, so pressing Enter keeps the record.
                if (FMessageBox.Show(
                        "براي حذف کردن مطمئن هستيد؟",
                        "هشدار",
                        FMessageBox.FMessageBoxButtons.YesNo,
                        FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;

                // Loads the full stored record by id and saves it with St set to false; no row is
                // removed here, and the reload runs only if the save reports success.
                _clsShifts = await Shifts.GetAsync(ContextGuid, (int)SelectedShift.ShiftId);
                _clsShifts.St = false;
                var isSaved = await _clsShifts.SaveAsync();
                if (!isSaved)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(
                    "بارگذاری داده...",
                    this,
                    LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private new async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled)
                return;

            DGrid.Focus();

            try
            {
                if (SelectedShift == null)
                    return;

                // Passes the current row's id so the editor opens that record; the list reloads
                // only when it returns OK.
                var frm = new FrmPackage(ContextGuid, SelectedShift.ShiftId);
                var res = await frm.ShowAsync(this);

                if (res != DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(
                    "بارگذاری داده...",
                    this,
                    LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Checks disposal and cancellation both before and after the query, so a form closed or a
        /// load replaced during the fetch leaves the fields untouched. Errors are only logged.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _listData = await TimeAttendanceDAL.View.Shift.ShiftViewModel.SelectAllAsync(
                    ContextGuid,
                    PacketParser.Entities.Attendance.PackageEnumType.Package,
                    token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // A fresh search token cancels any search still running, so the grid shows the new
                // data filtered by the current text.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var searchToken = _searchToken.Token;

                await SearchAsync(searchToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // BeginInvoke needs a window handle, and a load started from the constructor can
                // get here before the form is shown, so this polls every 100 ms until the handle
                // exists or the run is dropped.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (string.IsNullOrEmpty(_searchString))
                    _listDataForDisplay = _listData?.ToSortableBindingList(token);
                else
                {
                    var query = _listData as IEnumerable<TimeAttendanceDAL.View.Shift.ShiftViewModel>;

                    // Each word adds its own filter, so a row must contain every word in Name;
                    // string.Contains is case-sensitive. For example "gold 3" splits into "gold"
                    // and "3", and "Gold 3" would not match "gold 3 sessions". The query is
                    // deferred until ToSortableBindingList runs it.
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                        query = query.Where(p => p.Name.Contains(word));

                    _listDataForDisplay = query.ToSortableBindingList(token);
                }


                // Counted here so the row-count label matches the list that is bound below.
                var count = _listDataForDisplay.Count;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form may close, or a newer search may start,
                        // between queuing this callback and running it.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        shiftsBindingSource.DataSource = _listDataForDisplay;
                        LblRowCount.Text = "تعداد رکوردها : " + count.ToString("N0");

                        // SetLabels reads SelectedShift, which the binding source keeps in step
                        // with the current row; with no current row the label keeps only its
                        // prefix.
                        if (DGrid.CurrentRow != null)
                            SetLabels(DGrid.CurrentRow.Index);
                        else
                            SetLabels(-1);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void shiftsBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // A null Current gives a null SelectedShift; an item of any other type throws here
                // and is logged.
                SelectedShift = (TimeAttendanceDAL.View.Shift.ShiftViewModel)shiftsBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns at once, so the tokens and components are released once
                // and base.Dispose is not repeated.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling before disposing signals any pending load or search through the token
                // it holds, and IsDisposed now returns true for their checks.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
        }

        #endregion

        #region [- Designer -]

        /// <summary>
        /// Builds the layout; the grid does not generate columns, and each column binds to a
        /// view-model property through DataPropertyName, except StartTime and FinishTime, which
        /// have none and are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var alternatingStyle = new DataGridViewCellStyle();
            var defaultStyle = new DataGridViewCellStyle();
            DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            DGID = new DataGridViewTextBoxColumn();
            DGDescription = new DataGridViewTextBoxColumn();
            descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            DGAzTar = new DataGridViewTextBoxColumn();
            DGTaTar = new DataGridViewTextBoxColumn();
            StartTime = new DataGridViewTextBoxColumn();
            FinishTime = new DataGridViewTextBoxColumn();
            periodicDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            shiftsBindingSource = new BindingSource(components);
            LblRowCount = new LabelX();
            lblDesc = new LabelX();
            PanelEx1.SuspendLayout();
            GroupPanel1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)shiftsBindingSource).BeginInit();
            SuspendLayout();

            // PanelEx1
            PanelEx1.Controls.Add(lblDesc);
            PanelEx1.Controls.Add(LblRowCount);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Size = new Size(784, 561);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.Controls.SetChildIndex(GroupPanel1, 0);
            PanelEx1.Controls.SetChildIndex(BtnEdit, 0);
            PanelEx1.Controls.SetChildIndex(BtnAdd, 0);
            PanelEx1.Controls.SetChildIndex(BtnDelete, 0);
            PanelEx1.Controls.SetChildIndex(BtnOther, 0);
            PanelEx1.Controls.SetChildIndex(BtnSelect, 0);
            PanelEx1.Controls.SetChildIndex(DGrid, 0);
            PanelEx1.Controls.SetChildIndex(LblRowCount, 0);
            PanelEx1.Controls.SetChildIndex(lblDesc, 0);

            // GroupPanel1
            GroupPanel1.Size = new Size(759, 60);
            GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            GroupPanel1.Style.BackColorGradientAngle = 90;
            GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderBottomWidth = 1;
            GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderLeftWidth = 1;
            GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderRightWidth = 1;
            GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderTopWidth = 1;
            GroupPanel1.Style.CornerDiameter = 4;
            GroupPanel1.Style.CornerType = eCornerType.Rounded;
            GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Far;
            GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;

            // LabelX1
            LabelX1.Location = new Point(677, 3);

            // TxtSearch
            TxtSearch.Border.Class = "TextBoxBorder";
            TxtSearch.Border.CornerType = eCornerType.Square;
            TxtSearch.Size = new Size(665, 21);
            TxtSearch.TextChanged += TxtSearch_TextChanged;

            // DGrid
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = Color.FromArgb(255, 255, 192);
            DGrid.AlternatingRowsDefaultCellStyle = alternatingStyle;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                DGID,
                DGDescription,
                descriptionDataGridViewTextBoxColumn,
                DGAzTar,
                DGTaTar,
                StartTime,
                FinishTime,
                periodicDataGridViewTextBoxColumn
            });
            DGrid.DataSource = shiftsBindingSource;
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = SystemColors.Window;
            defaultStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.SelectionBackColor = SystemColors.Highlight;
            defaultStyle.SelectionForeColor = SystemColors.ControlText;
            defaultStyle.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = defaultStyle;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(147, 77);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(625, 430);
            DGrid.TabIndex = 19;
            DGrid.CurrentCellChanged += DGrid_CurrentCellChanged;

            // DGID
            DGID.DataPropertyName = "ShiftId";
            DGID.HeaderText = "Id";
            DGID.Name = "DGID";
            DGID.ReadOnly = true;
            DGID.Visible = false;

            // DGDescription
            DGDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGDescription.DataPropertyName = "Name";
            DGDescription.HeaderText = "نام پکیج/شیفت";
            DGDescription.MinimumWidth = 100;
            DGDescription.Name = "DGDescription";
            DGDescription.ReadOnly = true;

            // descriptionDataGridViewTextBoxColumn
            descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn.HeaderText = "شرح";
            descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            descriptionDataGridViewTextBoxColumn.ReadOnly = true;

            // DGAzTar
            DGAzTar.DataPropertyName = "DateStartSh";
            DGAzTar.HeaderText = "[از تاریخ]";
            DGAzTar.MinimumWidth = 120;
            DGAzTar.Name = "DGAzTar";
            DGAzTar.ReadOnly = true;
            DGAzTar.Width = 120;

            // DGTaTar
            DGTaTar.DataPropertyName = "DateFinishSh";
            DGTaTar.HeaderText = "[ToDate]";
            DGTaTar.MinimumWidth = 120;
            DGTaTar.Name = "DGTaTar";
            DGTaTar.ReadOnly = true;
            DGTaTar.Width = 120;

            // StartTime
            StartTime.HeaderText = "[ساعت شروع]";
            StartTime.MinimumWidth = 50;
            StartTime.Name = "StartTime";
            StartTime.ReadOnly = true;
            StartTime.Visible = false;
            StartTime.Width = 50;

            // FinishTime
            FinishTime.HeaderText = "[ساعت پایان]";
            FinishTime.MinimumWidth = 50;
            FinishTime.Name = "FinishTime";
            FinishTime.ReadOnly = true;
            FinishTime.Visible = false;
            FinishTime.Width = 50;

            // periodicDataGridViewTextBoxColumn
            periodicDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            periodicDataGridViewTextBoxColumn.DataPropertyName = "Periodic";
            periodicDataGridViewTextBoxColumn.HeaderText = "[جلسات]";
            periodicDataGridViewTextBoxColumn.MinimumWidth = 50;
            periodicDataGridViewTextBoxColumn.Name = "periodicDataGridViewTextBoxColumn";
            periodicDataGridViewTextBoxColumn.ReadOnly = true;
            periodicDataGridViewTextBoxColumn.Width = 83;

            // shiftsBindingSource
            shiftsBindingSource.DataSource = typeof(Shifts);
            shiftsBindingSource.CurrentChanged += shiftsBindingSource_CurrentChanged;

            // LblRowCount
            LblRowCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LblRowCount.BackgroundStyle.CornerType = eCornerType.Square;
            LblRowCount.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            LblRowCount.Location = new Point(13, 484);
            LblRowCount.Name = "LblRowCount";
            LblRowCount.Size = new Size(127, 23);
            LblRowCount.TabIndex = 27;
            LblRowCount.Text = "labelX2";

            // lblDesc
            lblDesc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblDesc.BackgroundStyle.CornerType = eCornerType.Square;
            lblDesc.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lblDesc.Location = new Point(147, 513);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(625, 23);
            lblDesc.TabIndex = 27;
            lblDesc.Text = "labelX2";

            // FrmPackageList
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 561);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(800, 600);
            Name = "FrmPackageList";
            Text = "[فرم پکیج]";
            WindowState = FormWindowState.Maximized;
            Controls.SetChildIndex(PanelEx1, 0);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            GroupPanel1.ResumeLayout(false);
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)shiftsBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
