/*
 * Shows Per_Part records in a read-only grid with search, add, edit and delete, on top of the
 * FrmExtList base form. Either constructor starts LoadDataAsync, which fills the translation
 * dictionary and then runs SearchAsync. SearchAsync loads the full list once into _listData,
 * filters it by the words in the search box and pushes the result to the binding source on the UI
 * thread. Search and the add, edit and delete buttons restart that path, and clearing _listData
 * forces a reload from the data layer. Two cancellation sources let a newer search, or closing the
 * form, stop older work; the binding source's current item becomes SelectedRow.
 */
using FormCustom;
using static FormCustom.Utilities;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.Person.Part
{
    public class FRMPartMain : FrmExtList
    {
        /// <summary>
        /// Caches translated captions by their bracketed key; filled by SetTrDictionaryAsync and
        /// read by the constructors for the window title.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Adds each translation only when its key is missing, so repeated loads don't throw on
        /// duplicate keys. Nothing in it awaits, so it finishes synchronously inside LoadDataAsync.
        /// </summary>
        private async Task SetTrDictionaryAsync()
        {
            try
            {
                if (trDictionary == null)
                {
                    trDictionary = new Dictionary<string, string>();
                }
                if (!trDictionary.TryGetValue("[بخش های خدمت]", out var s))
                {
                    trDictionary.Add("[بخش های خدمت]", PacketParser.Utilities.GetTranslate("[بخش های خدمت]"));
                }
                if (!trDictionary.TryGetValue("[تعداد رکوردها]", out s))
                {
                    trDictionary.Add("[تعداد رکوردها]", PacketParser.Utilities.GetTranslate("[تعداد رکوردها]"));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
        
        public FRMPartMain(string contextGuid, System.Drawing.Font font) : base(contextGuid)
        {
            try
            {
                FontFrm = font;
                InitializeComponent();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // LoadDataAsync runs synchronously up to its first real await, which comes after
                // the dictionary is filled, so the title lookup below already finds the
                // translation.
                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
                DGrid.Focus();
                DGrid.Font = font;
                Text = "بخش های خدمت";
                if (trDictionary.TryGetValue("[بخش های خدمت]", out var s))
                {
                    Text = s;
                }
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
                await SetTrDictionaryAsync();
                // Cancels any search still running so only this one updates the grid; SearchAsync
                // watches the search token, not the load token passed in here.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var tokenSrc = _searchToken.Token;
                await SearchAsync(tokenSrc);
            }
            catch (OperationCanceledException)
            {
                //operation stopped
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMPartMain(string contextGuid, bool pIsSelect, System.Drawing.Font font) : base(contextGuid)
        {
            FontFrm = font;
            InitializeComponent();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            try
            {
                DGrid.Focus();
                DGrid.Font = font;
                // The select button shows only when the form is opened for picking a row;
                // SelectedRow tracks the row currently chosen in the grid.
                BtnSelect.Visible = pIsSelect;
                Text = "بخش های خدمت";
                if (trDictionary.TryGetValue("[بخش های خدمت]", out var s))
                {
                    Text = s;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        #region Property

        public Per_Part SelectedRow { get; private set; }

        public new System.Drawing.Font FontFrm { get; private set; }

        #endregion

        #region Event

        /// <summary>
        /// Full cached list from the data layer; null means the next SearchAsync must reload it.
        /// </summary>
        private List<Per_Part> _listData;
        /// <summary>
        /// Filtered view of _listData that is bound to the grid.
        /// </summary>
        private SortableBindingList<Per_Part> _listForDisplay;
        /// <summary>
        /// Token source for the initial load and for the delete save; Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _loadDataToken = null;

        /// <summary>
        /// Token source for the current search; each new search cancels and replaces it.
        /// </summary>
        private CancellationTokenSource _searchToken = null;
        private bool _isDisposed = false;

        /// <summary>
        /// Hides the base property so the checks in SearchAsync also stop once Dispose has started,
        /// before the base form has finished disposing.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }

        /// <summary>
        /// Runs only once. Cancelling both sources makes pending searches stop at their next check
        /// instead of touching disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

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

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The grid is handed to the base list form before base.OnLoad runs; the add, edit
                // and delete handlers are attached only after it.
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += new CRMEventHandler(BtnAdd_Click);
                Edit_Click += new CRMEventHandler(BtnEdit_Click);
                Delete_Click += new CRMEventHandler(BtnDelete_Click);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private string _searchString = "";
        protected override void Search()
        {
            try
            {
                // Stored in a field because SearchAsync reads the filter from there, not from the
                // text box.
                _searchString = TxtSearch.Text.FixString().Trim();
                // Cancelling the previous source stops an older search from overwriting the grid
                // with stale results.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                var waiter = new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Loads from the data layer only when the cache is empty; add and delete clear it
                // to force this.
                if (_listData == null)
                {
                    _listData = await Per_Part.SelectAllAsync(ContextGuid, "", token);
                }

                _listForDisplay = null;

                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    var lst = _listData.AsEnumerable();
                    // Each word returned by SplitString narrows the list further, so a row must
                    // contain every word in Name: with the text "north plant", a row named "north
                    // plant 2" stays and "north office" goes. Contains is case-sensitive.
                    foreach (var word in _searchString.SplitString())
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        lst = lst.Where(p => p.Name.Contains(word));
                    }

                    // The Where chain is lazy, so the filtering actually runs while this list is
                    // built.
                    _listForDisplay = lst.ToSortableBindingList(token);
                }

                string countRecordTr = "تعداد ردیف";
                // Counted before switching threads so the label matches the list assigned in the
                // same callback.
                var count = _listForDisplay.Count;
                countRecordTr = PacketParser.Utilities.GetTranslate(keyStr: "[تعداد رکوردها]");

                // BeginInvoke needs a window handle, so a search started from the constructor
                // polls every 100 ms until the handle exists, giving up if the form is disposed or
                // the search is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Control updates are posted to the UI thread; the checks are repeated inside
                // because the form can close or a newer search can start before the callback runs.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        perPartBindingSource.DataSource = _listForDisplay;
                        // N0 groups thousands with no decimals, e.g. 1234 becomes 1,234 under a
                        // culture that uses comma grouping.
                        LblRowCount.Text = countRecordTr + @" : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException)
                    {
                        //operation stopped
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                //operation stopped
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled)
                {
                    return;
                }

                DGrid.Focus();

                FRMPart shom821 = new FRMPart(ContextGuid);

                var result = await shom821.ShowAsync(this);
                if (result == DialogResult.OK)
                {
                    // Refreshes only after OK; the cache is cleared so Search reloads the list.
                    _listData = null;
                    Search();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled)
            {
                return;
            }
            DGrid.Focus();
            try
            {
                if (SelectedRow == null)
                {
                    return;
                }

                FRMPart shomeGroup = new FRMPart(ContextGuid, SelectedRow);
                var result = await shomeGroup.ShowAsync(this);
                if (result == DialogResult.OK)
                {
                    // Keeps _listData, so the grid is re-filtered from the cached objects rather
                    // than reloaded.
                    Search();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled)
            {
                return;
            }
            DGrid.Focus();
            try
            {
                if (SelectedRow == null)
                {
                    return;
                }

                // Button2 makes No the default answer; only an explicit No returns early, and any
                // other result goes on to delete.
                if (FMessageBox.Show(PacketParser.Utilities.GetTranslate(keyStr: "[برای حذف کردن مطمئن هستید؟]"), PacketParser.Utilities.GetTranslate(keyStr: "[هشدار]"), FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // Deleting only marks the row inactive (ST = false) and saves it; the cached list
                // is then reloaded.
                SelectedRow.ST = false;

                // The save runs under a fresh load token, so Dispose cancels it as well.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                await SelectedRow.SaveAsync(token);
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private void perPartBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, so SelectedRow becomes null and edit and
                // delete return early.
                SelectedRow = (Per_Part)perPartBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        /// <summary>
        /// Its design-time DataSource is the Per_Part type, giving the columns a schema;
        /// SearchAsync later replaces it with the filtered list.
        /// </summary>
        private System.Windows.Forms.BindingSource perPartBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        /// <summary>
        /// Builds the grid with column auto-generation turned off and two read-only columns bound
        /// to Name and Desc, and wires CurrentChanged on the binding source. The form's minimum and
        /// maximum sizes are equal, so it can't be resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.perPartBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.perPartBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(560, 391);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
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
            this.GroupPanel1.Size = new System.Drawing.Size(311, 60);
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
            this.LabelX1.Location = new System.Drawing.Point(235, 3);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(223, 21);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(13, 334);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 24;
            this.LblRowCount.Text = "labelX2";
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
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.DGrid.DataSource = this.perPartBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(146, 78);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(402, 279);
            this.DGrid.TabIndex = 23;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn1.HeaderText = "[عنوان]";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 150;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Desc";
            this.dataGridViewTextBoxColumn2.HeaderText = "[شرح]";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 106;
            // 
            // perPartBindingSource
            // 
            this.perPartBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORPerson.Per_Part);
            this.perPartBindingSource.CurrentChanged += new System.EventHandler(this.perPartBindingSource_CurrentChanged);
            // 
            // FRMPartMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 391);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(576, 430);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(576, 430);
            this.Name = "FRMPartMain";
            this.Text = "[لیست بخش های کاری]";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.perPartBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
