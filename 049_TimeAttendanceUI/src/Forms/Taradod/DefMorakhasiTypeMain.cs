/*
 * A Windows Forms list window for leave types (TypeMorakhasi). It fetches the records into a
 * cache, filters them in memory by the words in TxtSearch, and binds the result to a read-only
 * grid. Search cancels any earlier pass and runs SearchAsync on a worker thread, which waits for
 * the window handle and then hands the binding back to the UI thread with BeginInvoke. The add,
 * edit and delete handlers are hooked up in OnLoad; after a successful change they refetch the
 * cache and call Search again. The binding source keeps SelectedItem in step with the current grid
 * row, and Dispose cancels the tokens so background passes stop.
 */
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using PacketParser;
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
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Forms.Other;
using Control = System.Windows.Forms.Control;

namespace TimeAttendanceUI.Forms.Taradod
{
    public class DefMorakhasiTypeMain : FormCustom.FrmExtList
    {
        #region Fields & Properties

        /// <summary>
        /// Cached full list. SearchAsync fetches only when this is null or empty, so an empty
        /// result is fetched again on every search. The add, edit and delete handlers replace it
        /// after a change.
        /// </summary>
        private List<TypeMorakhasi> _dGridLists = new List<TypeMorakhasi>();
        /// <summary>
        /// Filtered copy shown in the grid when the search box has words. It is rebuilt from
        /// _dGridLists on each pass.
        /// </summary>
        private List<TypeMorakhasi> _dGridListsForDisplay = new List<TypeMorakhasi>();
        private string Frm_Text = "[لیست عملکرد کاربران]";
        private string trCountRecords = "[تعداد رکوردها]";
        private bool _isDisposed;
        /// <summary>
        /// Token of the latest search pass. Search replaces it on each call, so only the newest
        /// pass may bind its result.
        /// </summary>
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Cancelled and disposed together with _searchToken in Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private Font _font;
        
        public TypeMorakhasi SelectedItem { get; private set; }
        /// <summary>
        /// Becomes true as soon as Dispose starts here, before base disposal finishes. The
        /// background loops and BeginInvoke callbacks check it before touching controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion


        #region Constructors

        /// <summary>
        /// Starts a search before the form is shown. At that point the handle may not exist yet,
        /// which is why SearchAsync polls IsHandleCreated. Exceptions are logged, not rethrown.
        /// </summary>
        public DefMorakhasiTypeMain(string contextGuid, Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                DGrid.Focus();
                DGrid.Font = font;
                Frm_Text = "[لیست انواع مرخصی]";
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }

        /// <summary>
        /// Same as the other constructor, but pIsSelect sets whether BtnSelect is visible.
        /// </summary>
        public DefMorakhasiTypeMain(string contextGuid, Font font, bool pIsSelect) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                DGrid.Focus();
                DGrid.Font = font;
                BtnSelect.Visible = pIsSelect;
                Frm_Text = "[لیست انواع مرخصی]";
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }

        #endregion

        #region Events & Load Form

        /// <summary>
        /// objDGrid is set before base.OnLoad runs. Without the VacationMain permission the form
        /// closes right after loading. Otherwise the add, delete and edit buttons are enabled
        /// according to the matching permissions.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;
                DGrid.Focus();
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
                {
                    Close();
                    return;
                }
                BtnAdd.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationInsert;
                BtnDelete.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationDelete;
                BtnEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationUpdate;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancels the previous pass through its token and starts a new one without awaiting it.
        /// Errors inside SearchAsync are caught and logged there.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;

                Task.Run(() => SearchAsync(token));
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // The first pass, or any pass after an empty result, loads every record from the
                // data layer using the current token.
                if (_dGridLists == null || _dGridLists.Count <= 0)
                {
                    _dGridLists = await TypeMorakhasi.GetAllAsync(ContextGuid, token);
                }
                var words = TxtSearch.Text.FixString().Trim();
                if (words == "")
                {
                    // Polls every 100 ms until the handle exists, because BeginInvoke needs one.
                    // It stops early if the form is disposed or this pass is cancelled.
                    do
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested) return;
                    } while (!IsHandleCreated);

                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Checked again because the form can close, or a newer search can
                            // start, between posting this callback and running it.
                            if (token.IsCancellationRequested || IsDisposed) return;

                            typeMorakhasiBindingSource.DataSource = _dGridLists;
                            LblRowCount.Text = "تعداد رکوردها : " + _dGridLists.Count.ToString("N0");
                        }
                        catch (TaskCanceledException)
                        {
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }
                    }));
                }
                else
                {
                    // Splits on spaces and drops empty entries. Each word narrows the list in
                    // turn, so a name must contain all of them, case-sensitively. For example, "a
                    // b" gives ["a","b"]: a name "ab" is kept and "a" is dropped.
                    var txt2 = words.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Copies the list so the filtering below never changes the cache.
                    _dGridListsForDisplay = _dGridLists.Select(e1 => e1).ToList();
                    foreach (var word in txt2)
                        _dGridListsForDisplay = _dGridListsForDisplay.Where(e1 => e1.Name.Contains(word)).ToList();
                    
                    do
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested) return;
                    } while (!IsHandleCreated);

                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (token.IsCancellationRequested || IsDisposed) return;

                            typeMorakhasiBindingSource.DataSource = _dGridListsForDisplay;
                            LblRowCount.Text = "تعداد رکوردها : " + _dGridListsForDisplay.Count.ToString("N0");
                        }
                        catch (TaskCanceledException)
                        {
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }
                    }));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Attached to the base's Add_Click event, so it checks the button's Enabled and Visible
        /// state itself. The cache is refetched only when the dialog returns OK.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            if (!BtnAdd.Enabled || !BtnAdd.Visible) return;
            try
            {
                var frm = new DefMorakhasiType(ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    var result = await TypeMorakhasi.GetAllAsync(ContextGuid);
                    _dGridLists = result;
                    Search();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }


        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            if (!BtnEdit.Enabled || !BtnEdit.Visible) return;
            try
            {
                if (SelectedItem == null) return;
                // Records with Id 5 or lower are protected. Editing one shows a notice and then
                // needs the password from FrmGetPass; cancelling that prompt aborts the edit.
                if (SelectedItem.Id <= 5)
                {
                    TimeAttendanceDAL.Utility.Utility.MessageBoxShowByNotif(true, NotificationEnum.Info, "[مجاز به اصلاح این نوع مرخصی نمیباشید مگر با رمز مدیریت]", "", 3);
                    var frmPass = new FrmGetPass(ContextGuid, FrmGetPass.GetPassEnum.GetPassDefault);
                    if (await frmPass.ShowAsync(this) != DialogResult.OK)
                        return;
                }

                var frm = new DefMorakhasiType(ContextGuid, SelectedItem);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    var result = await TypeMorakhasi.GetAllAsync(ContextGuid);
                    _dGridLists = result;
                    Search();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }


        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (!BtnDelete.Enabled || !BtnDelete.Visible) return;
                if (SelectedItem == null) return;

                // Deleting a protected record (Id 5 or lower) asks for the same password, but
                // without the notice.
                if (SelectedItem.Id <= 5)
                {
                    var frmPass = new FrmGetPass(ContextGuid, FrmGetPass.GetPassEnum.GetPassDefault);
                    if (await frmPass.ShowAsync(this) != DialogResult.OK) return;
                }
                
                var result = FMessageBox.Show(Utilities.GetTranslate("[مایل به حذف  نوع مرخصی انتخاب شده هستید ؟]"), Utilities.GetTranslate("[هشدار]"), FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning, FMessageBox.FMessageBoxDefaultButton.Button1);
                if (result != DialogResult.Yes) return;
                // The delete is soft: ST is cleared on the selected object and saved with
                // UpdateAsync. If the update reports false, the list is not reloaded.
                SelectedItem.ST = false;
                var edit = await SelectedItem.UpdateAsync();
                if (!edit) return;
                var result1 = await TypeMorakhasi.GetAllAsync(ContextGuid);
                _dGridLists = result1;
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "");
            }
        }

        /// <summary>
        /// Current is null when the bound list is empty. SelectedItem then becomes null, and edit
        /// and delete return early.
        /// </summary>
        private void typeMorakhasiBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            SelectedItem = (TypeMorakhasi)typeMorakhasiBindingSource.Current;
        }

        #endregion

        #region Members

        /// <summary>
        /// The _isDisposed guard makes the body run only once. Cancelling the tokens here lets
        /// pending search loops and callbacks see cancellation and exit. Errors during disposal are
        /// logged, not thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(_isDisposed) return;
                _isDisposed = true;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private IContainer components;
        private DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private DataGridViewTextBoxColumn iDDGrid;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn bimehDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn ezafatDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn kosoratDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn hoghoghDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn maliyatDataGridViewCheckBoxColumn;
        private BindingSource typeMorakhasiBindingSource;

        /// <summary>
        /// Designer layout. AutoGenerateColumns is off, so only the listed columns appear, bound by
        /// DataPropertyName. Of these, only Name and Hoghogh are visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.iDDGrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bimehDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ezafatDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.kosoratDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.hoghoghDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.maliyatDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.typeMorakhasiBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeMorakhasiBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(784, 561);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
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
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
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
            this.iDDGrid,
            this.nameDataGridViewTextBoxColumn,
            this.bimehDataGridViewCheckBoxColumn,
            this.ezafatDataGridViewCheckBoxColumn,
            this.kosoratDataGridViewCheckBoxColumn,
            this.hoghoghDataGridViewCheckBoxColumn,
            this.maliyatDataGridViewCheckBoxColumn});
            this.DGrid.DataSource = this.typeMorakhasiBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(147, 77);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(624, 459);
            this.DGrid.TabIndex = 24;
            // 
            // iDDGrid
            // 
            this.iDDGrid.DataPropertyName = "Id";
            this.iDDGrid.HeaderText = "[شناسه]";
            this.iDDGrid.Name = "iDDGrid";
            this.iDDGrid.ReadOnly = true;
            this.iDDGrid.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bimehDataGridViewCheckBoxColumn
            // 
            this.bimehDataGridViewCheckBoxColumn.DataPropertyName = "Bimeh";
            this.bimehDataGridViewCheckBoxColumn.HeaderText = "[بیمه]";
            this.bimehDataGridViewCheckBoxColumn.Name = "bimehDataGridViewCheckBoxColumn";
            this.bimehDataGridViewCheckBoxColumn.ReadOnly = true;
            this.bimehDataGridViewCheckBoxColumn.Visible = false;
            // 
            // ezafatDataGridViewCheckBoxColumn
            // 
            this.ezafatDataGridViewCheckBoxColumn.DataPropertyName = "Ezafat";
            this.ezafatDataGridViewCheckBoxColumn.HeaderText = "[مزایا]";
            this.ezafatDataGridViewCheckBoxColumn.Name = "ezafatDataGridViewCheckBoxColumn";
            this.ezafatDataGridViewCheckBoxColumn.ReadOnly = true;
            this.ezafatDataGridViewCheckBoxColumn.Visible = false;
            // 
            // kosoratDataGridViewCheckBoxColumn
            // 
            this.kosoratDataGridViewCheckBoxColumn.DataPropertyName = "Kosorat";
            this.kosoratDataGridViewCheckBoxColumn.HeaderText = "[کسورات]";
            this.kosoratDataGridViewCheckBoxColumn.Name = "kosoratDataGridViewCheckBoxColumn";
            this.kosoratDataGridViewCheckBoxColumn.ReadOnly = true;
            this.kosoratDataGridViewCheckBoxColumn.Visible = false;
            // 
            // hoghoghDataGridViewCheckBoxColumn
            // 
            this.hoghoghDataGridViewCheckBoxColumn.DataPropertyName = "Hoghogh";
            this.hoghoghDataGridViewCheckBoxColumn.HeaderText = "[مشمول حقوق]";
            this.hoghoghDataGridViewCheckBoxColumn.MinimumWidth = 100;
            this.hoghoghDataGridViewCheckBoxColumn.Name = "hoghoghDataGridViewCheckBoxColumn";
            this.hoghoghDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // maliyatDataGridViewCheckBoxColumn
            // 
            this.maliyatDataGridViewCheckBoxColumn.DataPropertyName = "Maliyat";
            this.maliyatDataGridViewCheckBoxColumn.HeaderText = "[مالیات]";
            this.maliyatDataGridViewCheckBoxColumn.Name = "maliyatDataGridViewCheckBoxColumn";
            this.maliyatDataGridViewCheckBoxColumn.ReadOnly = true;
            this.maliyatDataGridViewCheckBoxColumn.Visible = false;
            // 
            // typeMorakhasiBindingSource
            // 
            this.typeMorakhasiBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.TypeMorakhasi);
            this.typeMorakhasiBindingSource.CurrentChanged += new System.EventHandler(this.typeMorakhasiBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(13, 514);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 25;
            // 
            // DefMorakhasiTypeMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "DefMorakhasiTypeMain";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeMorakhasiBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
