/*
 * Shows a grid of clsMoghayerat22 rows and lets the user open or regenerate the sanad behind them.
 * The constructor loads the rows on a background task and hands them to the grid's BindingSource
 * on the UI thread. Row changes update SelectedItem, and Enter or a double-click opens that sanad
 * in frmSanadNew. The group update button regenerates each sanad whose detail groups are
 * unbalanced, clears the cached list and reloads it. Background loads share _loadDataToken and the
 * disposed flag, so they stop once the form is disposed or a newer load replaces them.
 */
using EntityCache.Business;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.SanadUi;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using Serilog;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Moghayerat.Moghayerat22
{
    public class frmMoghayerat22 : AccountingBaseForm
    {
        #region Properties

        /// <summary>
        /// Combines the base flag with _isDisposed, which Dispose sets before anything else, so
        /// background loads stop even while base disposal is still running.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion

        #region Constructor

        public frmMoghayerat22(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                this.Access = menu;
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;

                //اینجا برای بار اول لیست را حتی بدون فیلتر از دیتابیس گرفته و بر اساس اسن مجموعه
                //لیست را تهیه میکنیم
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // Task.Run keeps the first fetch off the UI thread; the token is captured here so
                // a later reload can cancel this load without affecting its own.
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region Event

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can be reached twice, once from FormClosed through base.Dispose() and
                // once from the owner, so the second call returns here.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancel comes before Dispose so any load still waiting sees the cancellation
                // instead of touching a disposed source.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // _lst acts as a cache and is only fetched while null, which is why
                // UpdateSanadsAsync clears it before reloading.
                if (this._lst == null)
                {
                    this._lst = await clsMoghayerat22.GetAllAsync(contextGuid: ContextGuid);
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var listFroDisplay = _lst?.ToSortableBindingList(token);
                // BeginInvoke needs a window handle, and the constructor can start this task
                // before one exists, so this polls every 100 ms until it does or the load is
                // cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The binding must happen on the UI thread; the checks are repeated inside because
                // the form can be disposed between queueing and running.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        MoghayeratErrorViewBindingSource.DataSource = listFroDisplay;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));


            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        private async Task ShowSanadAsync()
        {
            try
            {
                // A null selection or a SanadNo of 0 or less means there is nothing to open, for
                // example an empty grid.
                if ((this.SelectedItem?.SanadNo ?? 0) <= 0)
                    return;

                var mojod = await SanadBusiness.GetAsync(ContextGuid, this.SelectedItem.SanadNo);
                if (mojod == null)
                {
                    this.ShowMessage(Utilities.GetTranslate($"سند با شماره ({this.SelectedItem.SanadNo}) یافت نشد."),
                        Utilities.GetTranslate("پیغام سیستم"));
                    return;
                }
                var f = new frmSanadNew(this.ContextGuid,
                    mojod, Access);
                f.ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmMoghayerat22_FormClosed(object sender, FormClosedEventArgs e)
        {
            base.Dispose();
        }

        private async void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            await ShowSanadAsync();
        }

        private async void frmMoghayerat22_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Handled is set before the await because the event returns to its caller at
                    // the first await.
                    e.Handled = true;
                    await ShowSanadAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty list gives a null Current, which leaves SelectedItem null; an object of
                // another type makes the cast throw, and the exception is logged.
                this.SelectedItem = (clsMoghayerat22)this.MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    await ShowSanadAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnGroupUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // UpdateSanadsAsync is called directly, so it runs on the UI thread until its
                // first await, and the Waiter gets the returned task.
                new Waiter(Utilities.GetTranslate("در حال صدور مجدد اسناد\r\n") + Utilities.GetTranslate("از صبر شما سپاسگذاریم..."), this, UpdateSanadsAsync());

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private async Task UpdateSanadsAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (this._lst?.Any() != true)
                    return;

                // Works on a copy, so clearing _lst later does not disturb the loop.
                var lst = _lst.ToList();
                foreach (var sanadNo in lst)
                {
                    var sanad = await SanadBusiness.GetAsync(contextGuid: ContextGuid, SanadNo: sanadNo.SanadNo);
                    if (sanad == null) continue;
                    // Groups the detail lines by the AsGuidAsType tuple and keeps only groups
                    // whose sums differ; for example, debits 500 and 0 with credits 0 and 300 give
                    // Debit 500 and Credit 300, so that group is kept, while a 400/400 group is
                    // dropped.
                    var moghayeratInSanad = sanad.ListSanad_Det
                        .GroupBy(p => p.AsGuidAsType)
                        .Select(moghayerat => new Moghayerat22Model()
                        {
                            AsGuid = moghayerat.Key.Item1,
                            AsType = moghayerat.Key.Item2,

                            Credit = moghayerat.Sum(p => p.Credit),
                            Debit = moghayerat.Sum(p => p.Debit),

                        }).Where(p => p.Debit != p.Credit)
                        .ToList();

                    if (moghayeratInSanad == null || moghayeratInSanad.Any() != true) continue;
                    foreach (var moghayerat in moghayeratInSanad)
                    {
                        // Each result is added to res instead of being checked, so one failed
                        // regeneration does not stop the rest.
                        res.AddReturnedValue(await CLSEditSanad.ReGenerateSanadAsync(contextGuid: ContextGuid,
                            asGuid: moghayerat.AsGuid,
                            asType: moghayerat.AsType, system: EnSystem.Accounting));
                    }
                }


                // Clearing the cache forces a fresh fetch; the new token source cancels itself
                // after 60000 ms, so a reload that takes longer than a minute stops early.
                _lst = null;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Awaited here so the Waiter's task also covers the reload.
                await LoadDataAsync(token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The finally also runs after the early return on an empty list, where res holds
                // no error, so only failures produce a message.
                if (res.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(
                        returnedInfo: res,
                        title: "پیغام سیستم");
                }
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens whatever text the label holds, as set in InitializeComponent.
            Process.Start(lblLink.Text);
        }

        #endregion

        #region Inputs

        /// <summary>
        /// The fetched rows, shared by LoadDataAsync and UpdateSanadsAsync.
        /// </summary>
        private IEnumerable<clsMoghayerat22> _lst;
        /// <summary>
        /// Replaced on every reload; cancelling it stops the load that captured its token.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private bool _isDisposed;
        #endregion

        #region Prop

        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Set only by the BindingSource's CurrentChanged handler.
        /// </summary>
        public clsMoghayerat22 SelectedItem { get; private set; }
        #endregion

        #region Designer

        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        private DataGridViewTextBoxColumn sanadNoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn varianceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tableNameDataGridViewTextBoxColumn;
        private Button btnGroupUpdate;
        private LinkLabel lblLink;
        private Label label4;

        /// <summary>
        /// AutoGenerateColumns is off, so the grid shows only the SanadNo, Variance and TableName
        /// columns, with Variance formatted as "N0" (thousands separators and no decimals); the
        /// BindingSource is typed to clsMoghayerat22 until LoadDataAsync assigns the list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle varianceCellStyle = new DataGridViewCellStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblLink = new LinkLabel();
            this.label4 = new Label();
            this.btnGroupUpdate = new Button();
            this.label1 = new Label();
            this.DGrid = new DataGridView();
            this.sanadNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.varianceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.tableNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.MoghayeratErrorViewBindingSource = new BindingSource(this.components);
            this.panelEx1.SuspendLayout();
            ((ISupportInitialize)this.DGrid).BeginInit();
            ((ISupportInitialize)this.MoghayeratErrorViewBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.lblLink);
            this.panelEx1.Controls.Add(this.label4);
            this.panelEx1.Controls.Add(this.btnGroupUpdate);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(887, 450);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 22;
            // 
            // lblLink
            // 
            this.lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.lblLink.ForeColor = Color.Black;
            this.lblLink.LinkColor = Color.Black;
            this.lblLink.Location = new Point(478, 92);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new Size(280, 24);
            this.lblLink.TabIndex = 25;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "https://help.example/docs/code-22";
            this.lblLink.TextAlign = ContentAlignment.TopCenter;
            this.lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(758, 92);
            this.label4.Name = "label4";
            this.label4.Size = new Size(117, 24);
            this.label4.TabIndex = 26;
            this.label4.Text = "[لینک فایل آموزشی:]";
            this.label4.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnGroupUpdate
            // 
            this.btnGroupUpdate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnGroupUpdate.Location = new Point(14, 424);
            this.btnGroupUpdate.Margin = new Padding(4, 3, 4, 3);
            this.btnGroupUpdate.Name = "btnGroupUpdate";
            this.btnGroupUpdate.Size = new Size(859, 23);
            this.btnGroupUpdate.TabIndex = 23;
            this.btnGroupUpdate.Text = "[اصلاح دسته ای]";
            this.btnGroupUpdate.UseVisualStyleBackColor = true;
            this.btnGroupUpdate.Click += new EventHandler(this.btnGroupUpdate_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(14, 9);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(859, 67);
            this.label1.TabIndex = 22;
            this.label1.Text = "[مغایرت کد 22\r\nلیست اسنادی که سمت بدهکار و بستانکار همخوانی ندارند]";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.sanadNoDataGridViewTextBoxColumn,
            this.varianceDataGridViewTextBoxColumn,
            this.tableNameDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.MoghayeratErrorViewBindingSource;
            this.DGrid.Location = new Point(14, 119);
            this.DGrid.Margin = new Padding(4, 3, 4, 3);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.RowHeadersWidth = 62;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(859, 299);
            this.DGrid.TabIndex = 18;
            this.DGrid.KeyDown += new KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.MouseDoubleClick += new MouseEventHandler(this.DGrid_MouseDoubleClick);
            // 
            // sanadNoDataGridViewTextBoxColumn
            // 
            this.sanadNoDataGridViewTextBoxColumn.DataPropertyName = "SanadNo";
            this.sanadNoDataGridViewTextBoxColumn.HeaderText = "[شماره سند]";
            this.sanadNoDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.sanadNoDataGridViewTextBoxColumn.Name = "sanadNoDataGridViewTextBoxColumn";
            this.sanadNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadNoDataGridViewTextBoxColumn.Width = 150;
            // 
            // varianceDataGridViewTextBoxColumn
            // 
            this.varianceDataGridViewTextBoxColumn.DataPropertyName = "Variance";
            varianceCellStyle.Format = "N0";
            varianceCellStyle.NullValue = null;
            this.varianceDataGridViewTextBoxColumn.DefaultCellStyle = varianceCellStyle;
            this.varianceDataGridViewTextBoxColumn.HeaderText = "[میزان مغایرت]";
            this.varianceDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.varianceDataGridViewTextBoxColumn.Name = "varianceDataGridViewTextBoxColumn";
            this.varianceDataGridViewTextBoxColumn.ReadOnly = true;
            this.varianceDataGridViewTextBoxColumn.Width = 150;
            // 
            // tableNameDataGridViewTextBoxColumn
            // 
            this.tableNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.tableNameDataGridViewTextBoxColumn.DataPropertyName = "TableName";
            this.tableNameDataGridViewTextBoxColumn.HeaderText = "[مرجع]";
            this.tableNameDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.tableNameDataGridViewTextBoxColumn.Name = "tableNameDataGridViewTextBoxColumn";
            this.tableNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            this.MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat22);
            this.MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(this.MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat22
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(887, 450);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(6, 5, 6, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMoghayerat22";
            this.FormClosed += new FormClosedEventHandler(this.frmMoghayerat22_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmMoghayerat22_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((ISupportInitialize)this.DGrid).EndInit();
            ((ISupportInitialize)this.MoghayeratErrorViewBindingSource).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
