/*
 * Lists GroupSanavat records in a read-only grid, with an in-memory search and buttons to add and
 * edit records. All records are loaded once into _listData. Search cancels any earlier search and
 * starts SearchAsync under a Waiter. SearchAsync filters the cached list by each search word and
 * then posts the result and the row count to the UI thread. Add and Edit open FrmGroupSanavat, and
 * on OK they clear the cache so that the next search reloads from the database. Delete only shows
 * an error message.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using FormCustom;
using FormCustom.Waiting;
using FormCustom.Cache;

using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Utility;


using PacketParser.Entities;


namespace TimeAttendanceUI.Forms.Gharardads
{
    public class FrmGroupSanavatList : FrmExtList
    {
        #region Fields (3) 

        /// <summary>
        /// Cache of every record from the last database load; null means the next SearchAsync
        /// reloads it.
        /// </summary>
        private List<GroupSanavat> _listData;
        /// <summary>
        /// Filtered view of _listData that is bound to the grid.
        /// </summary>
        private SortableBindingList<GroupSanavat> _listForDisplay;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;




        /// <summary>
        /// Lets Dispose run its cleanup once even if it is called repeatedly.
        /// </summary>
        private bool _isDisposed;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Cancelling the tokens makes any pending SearchAsync stop at its next check instead of
        /// touching controls that are being released. Any exception here is logged and swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // Cancel token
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




        #endregion Fields 



        private void SetTrDictionary()
        {
            try
            {
                // Only missing keys are added, so repeated calls never hit the duplicate-key
                // exception that Add would throw.
                if (trDictionary == null)
                    trDictionary = new Dictionary<string, string>();

                if (!trDictionary.TryGetValue("[گروه های سنواتی]", out _))
                    trDictionary.Add("[گروه های سنواتی]", PacketParser.Utilities.GetTranslate("[گروه های سنواتی]"));
                if (!trDictionary.TryGetValue("[انتخاب گروه های سنواتی]", out _))
                    trDictionary.Add("[انتخاب گروه های سنواتی]", PacketParser.Utilities.GetTranslate("[انتخاب گروه های سنواتی]"));
                if (!trDictionary.TryGetValue("[تعداد رکوردها]", out _))
                    trDictionary.Add("[تعداد رکوردها]", PacketParser.Utilities.GetTranslate("[تعداد رکوردها]"));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Maps each bracketed key to its translation from PacketParser.Utilities.GetTranslate.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();


        #region Constructor (2) 

        public FrmGroupSanavatList(String contextGuid) : base(contextGuid)
        {
            try
            {
                SetTrDictionary();
                InitializeComponent();
                DGrid.Focus();
                // The literal title is a fallback; it is replaced below when the translated key
                // exists.
                Text = "گروه های سنواتی";
                if (trDictionary.TryGetValue("[گروه های سنواتی]", out string val))
                    Text = val;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// The same as the other constructor, but BtnSelect is shown only when pIsSelect is true.
        /// </summary>
        public FrmGroupSanavatList(String contextGuid, bool pIsSelect) : base(contextGuid)
        {
            try
            {
                SetTrDictionary();
                InitializeComponent();
                DGrid.Focus();
                BtnSelect.Visible = pIsSelect;
                Text = "انتخاب گروه های سنواتی";
                if (trDictionary.TryGetValue("[انتخاب گروه های سنواتی]", out string val))
                    Text = val;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Constructor 

        #region Properties (1) 

        /// <summary>
        /// Reads the current row's hidden iDDGrid cell. A cell holding 12 gives 12. It returns 0
        /// when the grid is empty or there is no current row, and callers treat 0 as no selection.
        /// </summary>
        public Int16 ID
        {
            get
            {
                if (DGrid.Rows.Count == 0 || DGrid.CurrentRow == null || iDDGrid == null) return 0;
                return short.Parse(DGrid[iDDGrid.Index, DGrid.CurrentRow.Index].Value.ToString());
            }
        }

        #endregion Properties 

        #region Methods (7) 


        protected override async void OnLoad(EventArgs e)
        { 
                try
                {
                    // The grid is assigned before base.OnLoad runs.
                    objDGrid = DGrid;
                    base.OnLoad(e);
                    Add_Click += BtnAdd_Click;
                    Edit_Click += BtnEdit_Click;
                    Delete_Click += BtnDelete_Click;
                    // The grid font comes from the stored program settings for this context.
                    var font = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                    DGrid.Font = font.FontProgram;
                    DGrid.Focus();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
        }

        /// <summary>
        /// Search in database
        /// </summary>

        #region Methods (2) 

        // Private Methods (2) 
        protected override void Search()
        {
            try
            {
                // Stored in a field because SearchAsync reads _searchString, not the text box.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                // Cancel previous token
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;


                var title = "جستجو در لیست";
                var waiter = new Waiter(title, this, SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        private string _searchString = "";

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // The list is fetched only when the cache is empty. Searches with different text
                // reuse it until Add or Edit clears it.
                if (_listData == null)
                    _listData = await GroupSanavat.SelectAllAsync(ContextGuid, token: token);
                _listForDisplay = null;
                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    // Each word adds another Where, so a record must contain every word in Name or
                    // Desc. For example, "ab cd" keeps a record only if "ab" and "cd" each appear
                    // in one of those two fields. The filtering runs lazily inside
                    // ToSortableBindingList.
                    IEnumerable<GroupSanavat> index = _listData;
                    foreach (var word in PacketParser.Text.SplitString(_searchString, $" /\\{Environment.NewLine}\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested) return;
                        index = index.Where(p => p.Name.Contains(word) || p.Desc.Contains(word));
                    }

                    _listForDisplay = index.ToSortableBindingList(token);
                }

                // Count and the translated label text are computed here, off the UI thread, before
                // posting.
                var count = _listForDisplay.Count;
                var countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke throws until the window handle exists, so this polls every 100 ms.
                // It gives up if the form is disposed or the search is cancelled.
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
                        // Checked again because the form may be disposed, or a newer search may
                        // cancel this one, between posting and running.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        groupSanavatBindingSource.DataSource = _listForDisplay;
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



        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when the button is hidden or disabled, even though the handler is
                // attached to the base Add_Click event.
                if (!BtnAdd.Visible || !BtnAdd.Enabled) return;
                DGrid.Focus();
                var frm = new FrmGroupSanavat(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                // Clearing the cache makes Search reload from the database while keeping the
                // current search text.
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled) return;
            try
            {

                DGrid.Focus();
                // Stops when no row is selected.
                if (ID <= 0) return;
                var frm = new FrmGroupSanavat(ContextGuid, ID);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletion is not available in this list; the handler only shows this message.
                Utility.MessageBoxShowError("[امکان حذف آیتم وجود ندارد]", ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Methods 

        #endregion Methods 

        #region Designer

        private IContainer components;
        private DataGridViewX DGrid;
        private BindingSource groupSanavatBindingSource;
        private LabelX LblRowCount;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descDataGridViewTextBoxColumn;
        /// <summary>
        /// Hidden column bound to ID; the ID property reads the value from it.
        /// </summary>
        private DataGridViewTextBoxColumn iDDGrid;

        /// <summary>
        /// Builds the grid with a Name column, a Desc column and a hidden ID column, all bound to
        /// groupSanavatBindingSource. The binding source starts with the GroupSanavat type as its
        /// schema until SearchAsync assigns a real list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DGrid = new DataGridViewX();
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            descDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            iDDGrid = new DataGridViewTextBoxColumn();
            groupSanavatBindingSource = new BindingSource(components);
            LblRowCount = new LabelX();
            PanelEx1.SuspendLayout();
            GroupPanel1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)groupSanavatBindingSource).BeginInit();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.Controls.Add(LblRowCount);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Size = new Size(800, 450);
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
            // 
            // GroupPanel1
            // 
            GroupPanel1.Size = new Size(787, 60);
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
            // 
            // LabelX1
            // 
            LabelX1.Location = new Point(705, 3);
            LabelX1.Text = "[جستجو]:";
            // 
            // TxtSearch
            // 
            TxtSearch.Border.Class = "TextBoxBorder";
            TxtSearch.Border.CornerType = eCornerType.Square;
            TxtSearch.Size = new Size(693, 21);
            // 
            // BtnSelect
            // 
            BtnSelect.Text = "[انتخاب](Enter)";
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            DGrid.AlternatingRowsDefaultCellStyle = cellStyle;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] {
                nameDataGridViewTextBoxColumn,
                descDataGridViewTextBoxColumn,
                iDDGrid});
            DGrid.DataSource = groupSanavatBindingSource;
            DGrid.DefaultCellStyle = cellStyle;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(147, 77);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(640, 348);
            DGrid.TabIndex = 24;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            nameDataGridViewTextBoxColumn.MinimumWidth = 100;
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // descDataGridViewTextBoxColumn
            // 
            descDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            descDataGridViewTextBoxColumn.DataPropertyName = "Desc";
            descDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            descDataGridViewTextBoxColumn.MinimumWidth = 100;
            descDataGridViewTextBoxColumn.Name = "descDataGridViewTextBoxColumn";
            descDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // iDDGrid
            // 
            iDDGrid.DataPropertyName = "ID";
            iDDGrid.HeaderText = "Id";
            iDDGrid.Name = "iDDGrid";
            iDDGrid.ReadOnly = true;
            iDDGrid.Visible = false;
            // 
            // groupSanavatBindingSource
            // 
            groupSanavatBindingSource.DataSource = typeof(GroupSanavat);
            // 
            // LblRowCount
            // 
            LblRowCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LblRowCount.BackgroundStyle.CornerType = eCornerType.Square;
            LblRowCount.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            LblRowCount.Location = new Point(13, 402);
            LblRowCount.Name = "LblRowCount";
            LblRowCount.Size = new Size(127, 23);
            LblRowCount.TabIndex = 25;
            LblRowCount.Text = "labelX2";
            // 
            // FrmGroupSanavatList
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmGroupSanavatList";
            Text = "[گروه های سنواتی]*";
            Controls.SetChildIndex(PanelEx1, 0);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            GroupPanel1.ResumeLayout(false);
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)groupSanavatBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
