/*
 * Lists the Per_Typeestekhdam records in a read-only grid, filters them by words typed into the
 * search box, and opens FRMTypeE to add or edit a row or marks a row deleted. Each constructor
 * starts LoadDataAsync, which fills _listData and then runs SearchAsync. SearchAsync narrows
 * _listData into _listForDisplay and binds it on the UI thread once the window handle exists. Add
 * and Delete clear _listData so the next search reloads it, and each new load or search cancels
 * the earlier one through its CancellationTokenSource.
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
using TimeAttendanceDAL.Dal.DALNENORPerson;
using DevComponents.DotNetBar;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using Serilog;
using PacketParser.Entities;
using FormCustom;
using FormCustom.Waiting;

namespace TimeAttendanceUI.Forms.Person.TypeEstekhdam
{
    public class FRMTypeEmain : FrmExtList
    {
        #region منابع استفاده شده
        /// <summary>
        /// Cached full record set from SelectAllAsync; null means SearchAsync must fetch it again
        /// before filtering.
        /// </summary>
        private List<Per_Typeestekhdam> _listData;
        /// <summary>
        /// Filtered copy bound to per_TypeestekhdamBindingSource; replaced, not modified, on every
        /// search.
        /// </summary>
        private SortableBindingList<Per_Typeestekhdam> _listForDisplay;
        /// <summary>
        /// Shared by the initial load and DeleteEvent, so starting either cancels the other's
        /// token.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on each search so only the newest SearchAsync may still bind its results.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;
        private IContainer components;
        private LabelX LblRowCount;
        private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private BindingSource per_TypeestekhdamBindingSource;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descDataGridViewTextBoxColumn;

        /// <summary>
        /// Hides the base property and also reports true from the moment Dispose starts, which
        /// SearchAsync checks before touching controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls return at once, so tokens and components
                // are released a single time.
                if (_isDisposed) return;
                _isDisposed = true;
                // Cancelling before disposing makes pending loads and searches stop at their next
                // token check instead of binding to a closed form.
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
                // Errors during disposal are only logged, so closing the form never throws.
                Log.Error(ex, "");
            }
        }
        #endregion
        /// <summary>
        /// Empty means no filter, and SearchAsync then shows every record.
        /// </summary>
        private string _searchString = "";

        public FRMTypeEmain(string contextGuid, Font font)
            : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                // The load runs while the constructor continues, so FontFrm and Text may be set
                // after loading has already begun.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
                this.FontFrm = font;
                this.Text = "انواع استخدامی";
            }
            catch (Exception ex)
            {
                // Any failure while starting the load is logged and the form still opens.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
        /// <summary>
        /// pIsSelect shows or hides BtnSelect; loading is the same as in the other constructor.
        /// </summary>
        public FRMTypeEmain(string contextGuid, bool pIsSelect, Font font)
            : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
                this.FontFrm = font;
                BtnSelect.Visible = pIsSelect;
                this.Text = "انواع استخدامی";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await Per_Typeestekhdam.SelectAllAsync(ContextGuid, "", token);
                // A cancelled load returns without searching, so a newer operation's results are
                // not overwritten.
                if (token.IsCancellationRequested) return;

                // Starts the first search with the current _searchString, which is empty unless
                // Search already ran.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken searchToken = _searchToken.Token;
                await SearchAsync(searchToken);

            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region انتخاب ردیف جاری Grid
        /// <summary>
        ///  انتخاب ردیف جاری
        /// </summary>
        public Per_Typeestekhdam SelectedRow { get; private set; }
        #endregion

        #region فونت فرم
        public Font FontFrm
        {
            get;
            private set;
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Assigned before base.OnLoad so the grid reference is already set when the base
                // load runs.
                objDGrid = DGrid;
                base.OnLoad(e);
                this.Add_Click += AddEvent;
                this.Edit_Click += EditEvent;

                this.Delete_Click += DeleteEvent;
                DGrid.Font = FontFrm;
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        protected override void Search()
        {
            try
            {
                // The text is normalized with FixString and trimmed; a blank box clears the
                // filter.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken token = _searchToken.Token;

                new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// For example, _searchString "ab cd" splits into "ab" and "cd", and a row survives only if
        /// its Name contains both, in any order and with case-sensitive matching. Where is lazy, so
        /// the filtering itself runs inside ToSortableBindingList with the token.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Reloads after Add or Delete set _listData to null.
                if (_listData == null)
                    _listData = await Per_Typeestekhdam.SelectAllAsync(ContextGuid, "", token);

                _listForDisplay = null;
                if (string.IsNullOrEmpty(_searchString))
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                else
                {
                    IEnumerable<Per_Typeestekhdam> tmpData = _listData;
                    // The separator set covers spaces, slashes, brackets and many punctuation
                    // marks, including Persian ones, so each word is matched separately.
                    foreach (string word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested) return;
                        tmpData = tmpData.Where(p => p.Name.Contains(word));
                    }

                    _listForDisplay = tmpData.ToSortableBindingList(token);
                }

                string countRecordTr = "تعداد ردیف";
                // The count and label text are captured here so the UI callback uses this search's
                // values.
                int count = _listForDisplay.Count;

                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke needs a window handle, and the constructor starts searching before
                // the form is shown, so this polls every 100 ms until the handle exists or the
                // form or search is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form may close or a newer search may start
                        // between queuing and running.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        // Replacing the DataSource raises CurrentChanged, which refreshes
                        // SelectedRow.
                        per_TypeestekhdamBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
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

        #region حذف کردن
        /// <summary>
        /// حذف کردن
        /// </summary>
        private async void DeleteEvent(object sender, EventArgs e)
        {
            // Does nothing when the delete button is hidden or disabled, even if the event is
            // raised.
            if (!this.BtnDelete.Visible || !this.BtnDelete.Enabled) return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null) return;
                if (FMessageBox.Show("براي حذف کردن مطمئن هستيد؟",
                       "هشدار", FMessageBox.FMessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                // The record is kept and only its ST flag is cleared and saved; it takes a new
                // load token, cancelling any load still running.
                SelectedRow.ST = false;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;

                await SelectedRow.SaveAsync(token);
                // Clearing _listData makes SearchAsync reload it from storage.
                _listData = null;
                // Search runs with the current search text, so after reloading the same filter is
                // applied again.
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
        #endregion

        #region ويرايش کردن
        /// <summary>
        /// ويرايش کردن ردیف جاری
        /// </summary>
        private async void EditEvent(object sender, EventArgs e)
        {
            // After a successful edit, Search filters the cached _listData without reloading it,
            // unlike Add and Delete.
            if (!this.BtnEdit.Visible || !this.BtnEdit.Enabled) return;
            DGrid.Focus();
            try
            {
                if (this.SelectedRow == null) return;
                FRMTypeE frmTypeE = new FRMTypeE(ContextGuid, this.SelectedRow);
                if (await frmTypeE.ShowAsync(this) == DialogResult.OK)
                    Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
        #endregion

        #region اضافه کردن رکورد جديد
        /// <summary>
        /// اضافه کردن رکورد جديد
        /// </summary>

        private async void AddEvent(object sender, EventArgs e)
        {
            try
            {
                // Only runs while the add button is visible and enabled; a new list is loaded only
                // when the dialog returns OK.
                if (!this.BtnAdd.Visible || !this.BtnAdd.Enabled) return;
                DGrid.Focus();
                FRMTypeE frmTypeE = new FRMTypeE(ContextGuid);
                if (await frmTypeE.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
        #endregion
        private void per_TypeestekhdamBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // BindingSource.Current is null when the list is empty, leaving SelectedRow null,
                // which EditEvent and DeleteEvent check before acting.
                SelectedRow = (Per_Typeestekhdam)per_TypeestekhdamBindingSource.Current;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the Name and Desc columns appear. Equal MinimumSize
        /// and MaximumSize keep the window at a fixed size, and the BindingSource starts with the
        /// record type as its schema until SearchAsync supplies a list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.LblRowCount = new LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.descDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.per_TypeestekhdamBindingSource = new BindingSource(this.components);
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((ISupportInitialize)(this.DGrid)).BeginInit();
            ((ISupportInitialize)(this.per_TypeestekhdamBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new Size(600, 442);
            this.PanelEx1.Style.Alignment = StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Size = new Size(390, 60);
            this.GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            // 
            // LabelX1
            // 
            this.LabelX1.Location = new Point(314, 3);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = eCornerType.Square;
            this.TxtSearch.Size = new Size(302, 21);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.LblRowCount.BackgroundStyle.CornerType = eCornerType.Square;
            this.LblRowCount.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.LblRowCount.Location = new Point(13, 385);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new Size(127, 23);
            this.LblRowCount.TabIndex = 22;
            this.LblRowCount.Text = "labelX2";
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.descDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.per_TypeestekhdamBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new Point(147, 78);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(441, 330);
            this.DGrid.TabIndex = 21;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // descDataGridViewTextBoxColumn
            // 
            this.descDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.descDataGridViewTextBoxColumn.DataPropertyName = "Desc";
            this.descDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            this.descDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.descDataGridViewTextBoxColumn.Name = "descDataGridViewTextBoxColumn";
            this.descDataGridViewTextBoxColumn.ReadOnly = true;
            this.descDataGridViewTextBoxColumn.Width = 150;
            // 
            // per_TypeestekhdamBindingSource
            // 
            this.per_TypeestekhdamBindingSource.DataSource = typeof(Per_Typeestekhdam);
            this.per_TypeestekhdamBindingSource.CurrentChanged += new EventHandler(this.per_TypeestekhdamBindingSource_CurrentChanged);
            // 
            // FRMTypeEmain
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 442);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximumSize = new Size(616, 481);
            this.MinimumSize = new Size(616, 481);
            this.Name = "FRMTypeEmain";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "[لیست انواع استخدامی]";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.DGrid)).EndInit();
            ((ISupportInitialize)(this.per_TypeestekhdamBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
