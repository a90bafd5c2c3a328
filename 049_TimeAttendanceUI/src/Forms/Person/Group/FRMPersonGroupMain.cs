/*
 * A list window for person groups that shows them in a grid and lets the user search, add, edit
 * and delete them. Search cancels the previous search token and runs SearchAsync under a Waiter.
 * SearchAsync fills the _listData cache only when it is null, filters it in memory by the search
 * words, sorts the result by name and binds it to the grid on the UI thread. After a successful
 * add, edit or delete, the handlers set _listData to null and call Search, so the next search
 * reloads from the data layer.
 */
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
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.Person.Group
{
    public class FRMPersonGroupMain : FrmExtList
    {
        #region Fields

        /// <summary>
        /// Holds the group loaded for deletion; only BtnDelete_Click assigns it.
        /// </summary>
        private PersonGroup _cls;
        /// <summary>
        /// Cache of all groups. Null means the next SearchAsync fetches them again.
        /// </summary>
        private List<PersonGroup> _listData;
        /// <summary>
        /// The filtered, name-sorted list that gets bound to persongroupBindingSource.
        /// </summary>
        private SortableBindingList<PersonGroup> _listForDisplay;
        /// <summary>
        /// Token for the delete handler's count, get and save calls. Each delete click cancels the
        /// previous source and replaces it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Token for the running search. Each Search cancels the older one so a stale result is not
        /// bound.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;

        private IContainer components;
        private LabelX LblRowCount;
        private DataGridViewX DGrid;
        private DataGridViewTextBoxColumn DGID;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private BindingSource persongroupBindingSource;

        #endregion

        #region Properties

        /// <summary>
        /// Combines the form's own flag, which is set at the start of Dispose, with the base flag.
        /// SearchAsync checks it before touching controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The flag makes repeated calls return at once. Both token sources are cancelled before
        /// they are disposed, so a running search or delete sees the cancellation through the token
        /// it already holds. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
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
            catch (Exception xeption)
            {
                Log.Error(xeption, "");
            }
        }

        #endregion

        #region Constructors

        private string _searchString = "";

        /// <summary>
        /// btnSelect controls whether the select button is shown, and the given font is applied to
        /// the grid.
        /// </summary>
        public FRMPersonGroupMain(string contextGuid, Font font, bool btnSelect = true) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                try
                {
                    BtnSelect.Visible = btnSelect;
                    DGrid.Focus();
                    DGrid.Font = font;
                    Text = @"لیست گروه کارکنان";
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns 0 when the grid is empty or has no current row. Otherwise it parses the hidden
        /// DGID cell of the current row; a row whose Id is 12 gives 12. Callers treat a value of 0
        /// or less as no selection.
        /// </summary>
        public short ID
        {
            get
            {
                if (DGrid.Rows.Count == 0 || DGrid.CurrentRow == null)
                    return 0;

                return short.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
            }
        }

        protected override void Search()
        {
            try
            {
                // SearchAsync reads this normalized, trimmed text from the field rather than from
                // TxtSearch.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();

                // باطل کردن جستجوی قبلی
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;

                // ارسال توکن به واکر
                _ = new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Runs off the UI thread's direct path: it fetches if needed, filters, sorts, then posts
        /// the binding back through BeginInvoke.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Only a cleared cache triggers a database read, so typing in the search box
                // filters the cached list.
                if (_listData == null)
                {
                    _listData = await PersonGroup.SelectAllAsync(ContextGuid, false, token);
                }

                if (_listData != null)
                {
                    _listForDisplay = null;
                }

                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    IEnumerable<PersonGroup> query = _listData;

                    // Each word narrows the query, so the words combine as AND. For "ab cd", only
                    // names that contain both "ab" and "cd" are kept.
                    foreach (string word in _searchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested) return;
                        // The filter is deferred. Because each foreach iteration has its own word
                        // variable, every Where keeps its own word until ToSortableBindingList
                        // enumerates the query.
                        query = query.Where(p => p.Name.Contains(word));
                    }

                    _listForDisplay = query?.ToSortableBindingList(token);
                }

                // Sorting happens after filtering, and the result replaces the display list with a
                // new sorted copy.
                _listForDisplay = _listForDisplay?.OrderBy(p => p.Name).ToSortableBindingList();

                string countRecordTr = @"تعداد ردیف";
                int count = _listForDisplay.Count;
                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");

                // BeginInvoke needs a window handle, so this polls in 100 ms steps until one
                // exists. It stops if the form is disposed or the search is cancelled.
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
                        // Checked again on the UI thread because the form may close, or a newer
                        // search may start, between posting and running.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        persongroupBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = $"{countRecordTr} : {count:N0}";
                    }
                    catch (OperationCanceledException)
                    {
                        // عملیات لغو شده است
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // عملیات لغو شده است
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The access check receives the bound list's count plus one, which is the count after the
        /// insert. With 5 groups bound, it asks about 6.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled) return;

                DGrid.Focus();

                if (!UserAttendance.SelectedUser.AccessLevelMerg.Personnel.CanInsertPersonGroup(
                        UserAttendance.SelectedUser.AccessLevelMerg, persongroupBindingSource.Count + 1))
                {
                    Utility.MessageBoxShowError("با توجه به سطح دسترسی نرم افزار، شما اجازه ندارید گروه پرسنلی ایجاد نمائید", ContextGuid);
                    return;
                }

                FRMPersonGroup frm = new FRMPersonGroup(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                // Clearing the cache makes Search reload, so the new group appears in the list.
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled) return;

            try
            {
                DGrid.Focus();

                // An ID of 0 or less means no row is selected, so nothing opens.
                if (ID <= 0) return;

                FRMPersonGroup frm = new FRMPersonGroup(ContextGuid, ID);

                if (await frm.ShowAsync(this) != DialogResult.OK) return;

                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled) return;

            try
            {
                DGrid.Focus();

                short id = ID;
                if (id <= 0) return;

                // Deleting is refused when the grid lists only one row.
                if (DGrid.RowCount == 1)
                {
                    Utility.MessageBoxShowError("حداقل يك گروه  بايد در سيستم وجود داشته باشد", ContextGuid);
                    return;
                }

                // در صورت جستجوی مجدد، عملیات قبلی لغو شود.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // Any person still assigned to the group blocks the delete, and the message
                // reports how many.
                int count = await PersonGroup.CountGroupIDAsync(ContextGuid, id, token);

                if (count > 0)
                {
                    Utility.MessageBoxShow(
                        "به تعداد " + count + " شخص دراین گروه وجود دارد ، جهت حذف گروه ابتدا باید گروه این اشخاص را تغییر دهید سپس اقدام به حذف نمایید", ContextGuid);
                    return;
                }

                // Button2 (No) is the default, so pressing Enter does not delete.
                if (FMessageBox.Show("براي حذف کردن مطمئن هستيد؟", @"هشدار",
                        FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question,
                        FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No) return;

                // The delete is a soft delete: the group is loaded, St is set to false, and the
                // group is saved. If SaveAsync returns false, the cached list is left as it is.
                _cls = await PersonGroup.GetAsync(ContextGuid, id, token);
                _cls.St = false;
                if (!await _cls.SaveAsync(token)) return;

                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// The first search fills the cache, because _listData starts out null.
        /// </summary>
        private void FRMPersonGroupMain_Load(object sender, EventArgs e)
        {
            Search();
        }

        #endregion

        #region Designer

        /// <summary>
        /// The grid has AutoGenerateColumns off, so it shows only two columns: the hidden DGID
        /// column bound to Id, which the ID property reads, and a name column that fills the
        /// remaining width.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            LblRowCount = new LabelX();
            DGrid = new DataGridViewX();
            DGID = new DataGridViewTextBoxColumn();
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            persongroupBindingSource = new BindingSource(components);
            PanelEx1.SuspendLayout();
            GroupPanel1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)persongroupBindingSource).BeginInit();
            SuspendLayout();
            //
            // PanelEx1
            //
            PanelEx1.Controls.Add(LblRowCount);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Size = new Size(534, 362);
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
            PanelEx1.Controls.SetChildIndex(DGrid, 0);
            PanelEx1.Controls.SetChildIndex(LblRowCount, 0);
            PanelEx1.Controls.SetChildIndex(BtnSelect, 0);
            //
            // GroupPanel1
            //
            GroupPanel1.Size = new Size(508, 60);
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
            LabelX1.Location = new Point(426, 3);
            LabelX1.RightToLeft = RightToLeft.Yes;
            LabelX1.Text = "[جستجو] :";
            //
            // TxtSearch
            //
            TxtSearch.Border.Class = "TextBoxBorder";
            TxtSearch.Border.CornerType = eCornerType.Square;
            TxtSearch.Size = new Size(414, 21);
            //
            // BtnDelete
            //
            BtnDelete.Location = new Point(14, 201);
            BtnDelete.RightToLeft = RightToLeft.Yes;
            BtnDelete.Size = new Size(126, 36);
            BtnDelete.Text = "   حذف";
            BtnDelete.TextAlignment = eButtonTextAlignment.Left;
            BtnDelete.Click += BtnDelete_Click;
            //
            // BtnAdd
            //
            BtnAdd.Location = new Point(14, 121);
            BtnAdd.RightToLeft = RightToLeft.Yes;
            BtnAdd.Size = new Size(126, 36);
            BtnAdd.Text = "   اضافه";
            BtnAdd.TextAlignment = eButtonTextAlignment.Left;
            BtnAdd.Click += BtnAdd_Click;
            //
            // BtnEdit
            //
            BtnEdit.Location = new Point(14, 161);
            BtnEdit.Size = new Size(126, 36);
            BtnEdit.Text = "   ویرایش";
            BtnEdit.TextAlignment = eButtonTextAlignment.Left;
            BtnEdit.Click += BtnEdit_Click;
            //
            // BtnSelect
            //
            BtnSelect.Image = Properties.Resources.accept1;
            BtnSelect.ImageFixedSize = new Size(25, 25);
            BtnSelect.ImagePosition = eImagePosition.Right;
            BtnSelect.Location = new Point(14, 81);
            BtnSelect.RightToLeft = RightToLeft.Yes;
            BtnSelect.Shape = new RoundRectangleShapeDescriptor(2);
            BtnSelect.Size = new Size(126, 36);
            BtnSelect.Text = "   انتخاب";
            BtnSelect.TextAlignment = eButtonTextAlignment.Left;
            BtnSelect.Visible = true;
            //
            // BtnOther
            //
            BtnOther.Location = new Point(14, 241);
            BtnOther.Size = new Size(126, 36);
            //
            // LblRowCount
            //
            LblRowCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LblRowCount.BackgroundStyle.CornerType = eCornerType.Square;
            LblRowCount.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            LblRowCount.Location = new Point(13, 314);
            LblRowCount.Name = "LblRowCount";
            LblRowCount.RightToLeft = RightToLeft.Yes;
            LblRowCount.Size = new Size(127, 23);
            LblRowCount.TabIndex = 28;
            LblRowCount.Text = "---";
            //
            // DGrid
            //
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] { DGID, nameDataGridViewTextBoxColumn });
            DGrid.DataSource = persongroupBindingSource;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle3;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(147, 77);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RightToLeft = RightToLeft.Yes;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(374, 260);
            DGrid.TabIndex = 27;
            //
            // DGID
            //
            DGID.DataPropertyName = "Id";
            DGID.HeaderText = "Id";
            DGID.Name = "DGID";
            DGID.ReadOnly = true;
            DGID.Visible = false;
            //
            // nameDataGridViewTextBoxColumn
            //
            nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "عنوان";
            nameDataGridViewTextBoxColumn.MinimumWidth = 150;
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            //
            // persongroupBindingSource
            //
            persongroupBindingSource.DataSource = typeof(PersonGroup);
            //
            // FRMPersonGroupMain
            //
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(534, 362);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMPersonGroupMain";
            Text = "FRMPersonGroupMain";
            Load += FRMPersonGroupMain_Load;
            Controls.SetChildIndex(PanelEx1, 0);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            GroupPanel1.ResumeLayout(false);
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)persongroupBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
