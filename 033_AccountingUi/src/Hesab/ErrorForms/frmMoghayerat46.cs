/*
 * Shows a read-only grid of installment records of type clsMoghayerat46 and lets the user open or
 * delete the installment document behind the selected row. The constructor takes an initial list,
 * and LoadDataAsync fetches one through clsMoghayerat46.GetAllAsync only when _lst is null. It
 * then binds the list on the UI thread. Grid selection flows through the binding source's
 * CurrentChanged into SelectedItem, which PreviewAsync and btnDelete_Click branch on by AsType.
 * After a confirmed edit or a delete attempt, _lst is cleared and the token source is replaced
 * before a fresh load runs inside a Waiter.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat46 : FormCustom.AccountingBaseForm
    {
        #region Private fields

        /// <summary>
        /// Cached rows for the grid; null means the next LoadDataAsync call must fetch them again.
        /// </summary>
        private IEnumerable<clsMoghayerat46> _lst;
        /// <summary>
        /// Belongs to the latest reload; each new reload cancels and replaces it, and Dispose
        /// cancels it so a pending load stops instead of touching a dead form.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set at the very start of Dispose, so background steps see the form as gone before base
        /// disposal finishes.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        internal Button btnEdit;
        private LinkLabel lblLink;
        private Label label3;
        internal Button btnDelete;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tafsilCodeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dueDateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn cashierNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dueDateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Hides the base property so it also reports true while Dispose is still running; every
        /// step of LoadDataAsync checks it.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        /// <summary>
        /// Null until the binding source reports a current row, and null again when the list is
        /// empty.
        /// </summary>
        public clsMoghayerat46 SelectedItem { get; private set; }

        /// <summary>
        /// Handed to the edit forms opened by PreviewAsync.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// A second call returns at once. The token is cancelled before base disposal so in-flight
        /// loads return early. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                if (disposing)
                    components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Runs on a pool thread through Task.Run. It re-checks disposal and cancellation after
        /// every await, because the form may close while a fetch or delay is pending.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (_lst == null)
                {
                    _lst = await clsMoghayerat46.GetAllAsync(ContextGuid);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
                // one.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke only queues the delegate, so the same check runs again inside it in
                // case the form closed before it ran.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        MoghayeratErrorViewBindingSource.DataSource = _lst;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the edit form for the selected row's document type and reloads the grid only when
        /// that form returns OK.
        /// </summary>
        private async Task PreviewAsync()
        {
            try
            {
                if (SelectedItem == null)
                    return;
                CacheBaseForm frm = null;
                // Any AsType other than these two leaves frm null, so nothing opens. A document
                // not found returns the same way.
                if (SelectedItem.AsType == Document.AghsatMain)
                {
                  
                        var t1 = await AghsatMBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid);
                        if (t1 == null)
                            return;
                        frm = new AccountingUi.Aghsat.FRMAghsateM(ContextGuid, t1, Access);
                  
                }
                else if (SelectedItem.AsType == Document.AghsatSh)
                {
                    

                        var t1 = await AghsatShBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid);
                        if (t1 == null)
                            return;
                        frm = new AccountingUi.Aghsat.FRMAghsateSH(ContextGuid, t1, Access);
                  
                }
                if (frm == null)
                    return;

                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                DGrid.Focus();
                // Clearing the cache makes LoadDataAsync call GetAllAsync instead of rebinding the
                // old list.
                _lst = null;
                _loadDataToken?.Cancel();
                // 60 * 1000 ms gives the reload a 60-second timeout. The old source is cancelled
                // first so a slower earlier load cannot bind stale rows afterwards.
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Private methods

        /// <summary>
        /// If list is null, the first LoadDataAsync fetches the rows itself.
        /// </summary>
        public frmMoghayerat46(string contextGuid, List<clsMoghayerat46> list, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;
                Access = _menu;
                _lst = list;
                // The default token never cancels, so only IsDisposed can stop this first load.
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(default)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Hooked to FormClosed in InitializeComponent, so closing the form disposes it.
        /// </summary>
        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, which makes SelectedItem null and turns
                // preview and delete into no-ops.
                SelectedItem = (clsMoghayerat46)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// PreviewAsync catches its own exceptions, so this async void handler does not let one
        /// escape.
        /// </summary>
        private async void DGrid_DoubleClick(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Enter opens the preview. Handled is set so the grid does not also process
                // the key.
                if (e.KeyCode != Keys.Return)
                    return;
                e.Handled = true;
                await PreviewAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the label's text to the shell to open.
            Process.Start(lblLink.Text);
        }

        /// <summary>
        /// Asks for confirmation, loads the document by AsGuid and removes it, collecting outcomes
        /// in res. Early returns still run the finally block with no error, so declining, having no
        /// selection or not finding the document still triggers a reload.
        /// </summary>
        private async void btnDelete_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (SelectedItem == null)
                    return;
                if (MessageBox.Show(Utilities.GetTranslate("آیا مایل به حذف قسط انتخاب شده هستید؟"),
                    Utilities.GetTranslate("پیغام سیستم"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;
                if (SelectedItem.AsType == Document.AghsatMain)
                {
                    var t1 = await AghsatMBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid);
                    if (t1 == null)
                        return;
                    // The two document types take different second arguments to RemoveAsync; the
                    // values are passed as they stand.
                    res.AddReturnedValue(await t1.RemoveAsync(EnSystem.Accounting, (short)10));
                }
                else if (SelectedItem.AsType == Document.AghsatSh)
                {
                  
                        var t1 = await AghsatShBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid);
                        if (t1 == null)
                            return;
                        res.AddReturnedValue(await t1.RemoveAsync(EnSystem.Accounting, false));
                  
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recording the exception in res makes the finally block show it instead of
                // reloading.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DGrid.Focus();
                    _lst = null;
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60 * 1000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// AutoGenerateColumns is off, so the grid shows only the columns added here, several of
        /// them hidden. The binding source starts with typeof(clsMoghayerat46) so the columns have
        /// a schema before data arrives. Price uses format N0.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblLink = new LinkLabel();
            label3 = new Label();
            btnDelete = new Button();
            btnEdit = new Button();
            label1 = new Label();
            DGrid = new DataGridView();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            id2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            tafsilCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            tafsilNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dueDateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            cashierNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            priceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            asGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            tafsilGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dueDateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            panelEx1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(lblLink);
            panelEx1.Controls.Add(label3);
            panelEx1.Controls.Add(btnDelete);
            panelEx1.Controls.Add(btnEdit);
            panelEx1.Controls.Add(label1);
            panelEx1.Controls.Add(DGrid);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new Padding(4, 3, 4, 3);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(1112, 450);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 30;
            // 
            // lblLink
            // 
            lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLink.AutoSize = true;
            lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            lblLink.ForeColor = Color.Black;
            lblLink.LinkColor = Color.Black;
            lblLink.Location = new Point(704, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new Size(281, 24);
            lblLink.TabIndex = 32;
            lblLink.TabStop = true;
            lblLink.Text = "https://help.example/docs/code-46";
            lblLink.TextAlign = ContentAlignment.TopCenter;
            lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(984, 92);
            label3.Name = "label3";
            label3.Size = new Size(117, 24);
            label3.TabIndex = 33;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnDelete
            // 
            btnDelete.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnDelete.ImageAlign = ContentAlignment.MiddleRight;
            btnDelete.Location = new Point(14, 152);
            btnDelete.Margin = new Padding(5, 3, 5, 3);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(148, 29);
            btnDelete.TabIndex = 29;
            btnDelete.TabStop = false;
            btnDelete.Text = "[حذف قسط]";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // btnEdit
            // 
            btnEdit.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnEdit.ImageAlign = ContentAlignment.MiddleRight;
            btnEdit.Location = new Point(14, 119);
            btnEdit.Margin = new Padding(5, 3, 5, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(148, 29);
            btnEdit.TabIndex = 29;
            btnEdit.TabStop = false;
            btnEdit.Text = "[اصلاح اطلاعات]";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            label1.ForeColor = Color.Black;
            label1.Location = new Point(14, 9);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(1084, 65);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد 46\r\nاقساط دریافتنی و پرداختنی با مبالغ نامعتبر]";
            label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] {
            dataGridViewTextBoxColumn1,
            id2DataGridViewTextBoxColumn,
            tafsilCodeDataGridViewTextBoxColumn,
            tafsilNameDataGridViewTextBoxColumn,
            dateShDataGridViewTextBoxColumn,
            dueDateShDataGridViewTextBoxColumn,
            cashierNameDataGridViewTextBoxColumn,
            priceDataGridViewTextBoxColumn,
            asGuidDataGridViewTextBoxColumn,
            tafsilGuidDataGridViewTextBoxColumn,
            descriptionDataGridViewTextBoxColumn,
            dueDateMDataGridViewTextBoxColumn,
            dateMDataGridViewTextBoxColumn,
            dataGridViewTextBoxColumn2});
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new Point(170, 119);
            DGrid.Margin = new Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(927, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += new EventHandler(DGrid_DoubleClick);
            DGrid.KeyDown += new KeyEventHandler(DGrid_KeyDown);
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat46);
            MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn1.DataPropertyName = "AsTypeForDisplay";
            dataGridViewTextBoxColumn1.HeaderText = "[نوع]";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Width = 60;
            // 
            // id2DataGridViewTextBoxColumn
            // 
            id2DataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            id2DataGridViewTextBoxColumn.DataPropertyName = "Id2";
            id2DataGridViewTextBoxColumn.HeaderText = "[شماره]";
            id2DataGridViewTextBoxColumn.Name = "id2DataGridViewTextBoxColumn";
            id2DataGridViewTextBoxColumn.ReadOnly = true;
            id2DataGridViewTextBoxColumn.Width = 76;
            // 
            // tafsilCodeDataGridViewTextBoxColumn
            // 
            tafsilCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            tafsilCodeDataGridViewTextBoxColumn.DataPropertyName = "TafsilCode";
            tafsilCodeDataGridViewTextBoxColumn.HeaderText = "[کد شخص]";
            tafsilCodeDataGridViewTextBoxColumn.Name = "tafsilCodeDataGridViewTextBoxColumn";
            tafsilCodeDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilCodeDataGridViewTextBoxColumn.Visible = false;
            tafsilCodeDataGridViewTextBoxColumn.Width = 93;
            // 
            // tafsilNameDataGridViewTextBoxColumn
            // 
            tafsilNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            tafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            tafsilNameDataGridViewTextBoxColumn.HeaderText = "[عنوان شخص]";
            tafsilNameDataGridViewTextBoxColumn.Name = "tafsilNameDataGridViewTextBoxColumn";
            tafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            dateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ صدور]";
            dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            dateShDataGridViewTextBoxColumn.ReadOnly = true;
            dateShDataGridViewTextBoxColumn.Width = 98;
            // 
            // dueDateShDataGridViewTextBoxColumn
            // 
            dueDateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dueDateShDataGridViewTextBoxColumn.DataPropertyName = "DueDateSh";
            dueDateShDataGridViewTextBoxColumn.HeaderText = "[سررسید]";
            dueDateShDataGridViewTextBoxColumn.Name = "dueDateShDataGridViewTextBoxColumn";
            dueDateShDataGridViewTextBoxColumn.ReadOnly = true;
            dueDateShDataGridViewTextBoxColumn.Width = 87;
            // 
            // cashierNameDataGridViewTextBoxColumn
            // 
            cashierNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            cashierNameDataGridViewTextBoxColumn.DataPropertyName = "CashierName";
            cashierNameDataGridViewTextBoxColumn.HeaderText = "[صادرکننده]";
            cashierNameDataGridViewTextBoxColumn.Name = "cashierNameDataGridViewTextBoxColumn";
            cashierNameDataGridViewTextBoxColumn.ReadOnly = true;
            cashierNameDataGridViewTextBoxColumn.Width = 93;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            priceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            priceDataGridViewTextBoxColumn.HeaderText = "[مبلغ]";
            priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            priceDataGridViewTextBoxColumn.ReadOnly = true;
            priceDataGridViewTextBoxColumn.Width = 64;
            // 
            // asGuidDataGridViewTextBoxColumn
            // 
            asGuidDataGridViewTextBoxColumn.DataPropertyName = "AsGuid";
            asGuidDataGridViewTextBoxColumn.HeaderText = "AsGuid";
            asGuidDataGridViewTextBoxColumn.Name = "asGuidDataGridViewTextBoxColumn";
            asGuidDataGridViewTextBoxColumn.ReadOnly = true;
            asGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // tafsilGuidDataGridViewTextBoxColumn
            // 
            tafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid";
            tafsilGuidDataGridViewTextBoxColumn.HeaderText = "TafsilGuid";
            tafsilGuidDataGridViewTextBoxColumn.Name = "tafsilGuidDataGridViewTextBoxColumn";
            tafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            descriptionDataGridViewTextBoxColumn.Visible = false;
            // 
            // dueDateMDataGridViewTextBoxColumn
            // 
            dueDateMDataGridViewTextBoxColumn.DataPropertyName = "DueDateM";
            dueDateMDataGridViewTextBoxColumn.HeaderText = "DueDateM";
            dueDateMDataGridViewTextBoxColumn.Name = "dueDateMDataGridViewTextBoxColumn";
            dueDateMDataGridViewTextBoxColumn.ReadOnly = true;
            dueDateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            dateMDataGridViewTextBoxColumn.ReadOnly = true;
            dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "CashierGuid";
            dataGridViewTextBoxColumn2.HeaderText = "CashierGuid";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.Visible = false;
            // 
            // frmMoghayerat46
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1112, 450);
            ControlBox = false;
            Controls.Add(panelEx1);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMoghayerat46";
            FormClosed += new FormClosedEventHandler(frmMoghayerat24_FormClosed);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
