/*
 * Shows a list of clsMoghayerat40 records in a read-only grid and lets the user fix all of them
 * with one button. The constructor can take a preloaded list; LoadDataAsync runs on a background
 * task, fetches from clsMoghayerat40.GetAllAsync only when _lst is null, waits for the window
 * handle, then binds the result on the UI thread. btnEdit_Click calls FixAsync on every item, then
 * either shows the collected errors or clears _lst and reloads. _lst and _loadDataToken are shared
 * by these paths, and Dispose cancels any load still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using AccountingDal.Fendador;
using PacketParser.Entities;
using Serilog;
using Serilog.Events;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Moghayerat.Moghayerat40
{
    public class frmMoghayerat40 : AccountingBaseForm
    {
        /// <summary>
        /// Cache of the rows to show and fix. Null means the next LoadDataAsync fetches fresh data.
        /// </summary>
        private IEnumerable<clsMoghayerat40> _lst;
        /// <summary>
        /// Token source for the current load. It is replaced on every reload so that only the
        /// newest load can still bind.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set at the start of Dispose so background work sees the form as gone before the base
        /// class marks it disposed.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        private DataGridViewTextBoxColumn cashierGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadNODataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadStDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateSabtDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn avale2reTransferDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidChequeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn creditMoeinGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn creditTafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn debitMoeinGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn debitTafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn oldStateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn oldStateForDispalyDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn newStateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn newStateForDisplayDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn isDebitTafsilAffectiveDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn isCreditTafsilAffectiveDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadDescDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn isSanadAffectiveDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn statusIdDataGridViewTextBoxColumn;
        internal Button btnEdit;
        private DataGridViewTextBoxColumn SanadTypeForDisplay;
        private DataGridViewTextBoxColumn RelatedSanadTypeForDisplay;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn sanadGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn relatedSanadGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn relatedSanadTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private LinkLabel lblLink;
        private Label label3;

        /// <summary>
        /// True once either this class's Dispose has started or the base control reports disposal.
        /// Every step of LoadDataAsync checks it.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Row under the binding source's cursor. It is kept in step by the CurrentChanged handler.
        /// </summary>
        public clsMoghayerat40 SelectedItem { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guard against a second run, since FormClosed also calls Dispose.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // Cancelling before disposing lets a pending LoadDataAsync exit at its next check
                // instead of binding to a dead form.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                if (disposing)
                {
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs off the UI thread. It returns early at each stage if the form is disposed or the
        /// token is cancelled, so a stale or abandoned load never touches the grid.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // A list passed to the constructor is used as is. Only a null _lst, as after a
                // successful fix, triggers a database read for ContextGuid.
                if (_lst == null)
                    _lst = await clsMoghayerat40.GetAllAsync(ContextGuid);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // 🔥 صبر واقعی تا Handle بسازه
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke needs a created handle. The task can
                    // start before the form is shown.
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Marshals the binding onto the UI thread. The checks are repeated inside because
                // the form may close before the delegate runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Assigning the list replaces the typeof(clsMoghayerat40) schema set in
                        // InitializeComponent and fills the grid.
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


        public frmMoghayerat40(string contextGuid,List<clsMoghayerat40> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color =  Color.IndianRed;
                // May be null, in which case LoadDataAsync loads the rows itself.
                _lst = list;
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // Shows a waiting indicator tied to the load task without blocking the
                // constructor.
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)), false);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
           
        }

        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// The cast yields null when the list is empty and there is no current row.
        /// </summary>
        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedItem = (clsMoghayerat40)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
        {
            var rsfi = new ReturnedSaveFuncInfo();
            Waiter waiter = null;
            try
            {
                // With no rows the method returns at once and nothing is shown to the user.
                if (_lst?.Any() == true)
                {
                    waiter = new Waiter(Utilities.GetTranslate("درحال اصلاح پیوست ها ..."), this);

                    // Items are fixed one at a time in list order. The first exception leaves the
                    // loop, so later items stay unfixed and the error is recorded in rsfi.
                    foreach (var item in _lst)
                        rsfi.AddReturnedValue(await item.FixAsync(), ReturnedState.Success);
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                rsfi.AddReturnedValue(ex, "");
            }
            finally
            {
                // Closes the waiting indicator whether the loop finished or threw.
                waiter?.Dispose();
            }


            // On error the list is kept, so the grid still shows the same rows.
            if (rsfi.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(rsfi, "پیغام سیستم");
            }
            else
            {
                // Clearing the cache forces LoadDataAsync to re-query, so rows that were fixed
                // drop out of the grid.
                _lst = null;
                _loadDataToken?.Cancel();
                // The new source cancels itself after 60000 ms, that is 60 s, so a reload that
                // never gets a handle or takes longer is abandoned.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)), false);

            }

        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the label's own text straight to Process.Start.
            Process.Start(lblLink.Text);
        }

        /// <summary>
        /// Columns are bound by DataPropertyName with AutoGenerateColumns off. Only the two
        /// display-type columns and Price are visible, and Price uses the "N0" format. The Guid,
        /// type and context columns are hidden but stay bound.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            panelEx1 = new PanelEx();
            lblLink = new LinkLabel();
            label3 = new Label();
            btnEdit = new Button();
            label1 = new Label();
            DGrid = new DataGridView();
            SanadTypeForDisplay = new DataGridViewTextBoxColumn();
            RelatedSanadTypeForDisplay = new DataGridViewTextBoxColumn();
            priceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            sanadGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            relatedSanadGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            relatedSanadTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
            panelEx1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(lblLink);
            panelEx1.Controls.Add(label3);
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
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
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
            lblLink.Size = new Size(279, 24);
            lblLink.TabIndex = 30;
            lblLink.TabStop = true;
            lblLink.Text = "https://docs.example/docs/code-40";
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
            label3.TabIndex = 31;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnEdit
            // 
            btnEdit.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnEdit.ImageAlign = ContentAlignment.MiddleRight;
            btnEdit.Location = new Point(8, 119);
            btnEdit.Margin = new Padding(4, 3, 4, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(127, 29);
            btnEdit.TabIndex = 28;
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
            label1.Size = new Size(1084, 68);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد 40\r\nوجود پیوستی که برگه اصلی از سیستم حذف شده]";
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
                SanadTypeForDisplay,
                RelatedSanadTypeForDisplay,
                priceDataGridViewTextBoxColumn,
                dataGridViewTextBoxColumn1,
                sanadGuidDataGridViewTextBoxColumn,
                sanadTypeDataGridViewTextBoxColumn,
                relatedSanadGuidDataGridViewTextBoxColumn,
                relatedSanadTypeDataGridViewTextBoxColumn,
                dataGridViewTextBoxColumn2});
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new Point(142, 119);
            DGrid.Margin = new Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(955, 328);
            DGrid.TabIndex = 18;
            // 
            // SanadTypeForDisplay
            // 
            SanadTypeForDisplay.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            SanadTypeForDisplay.DataPropertyName = "SanadTypeForDisplay";
            SanadTypeForDisplay.HeaderText = "[نوع سند]";
            SanadTypeForDisplay.Name = "SanadTypeForDisplay";
            SanadTypeForDisplay.ReadOnly = true;
            // 
            // RelatedSanadTypeForDisplay
            // 
            RelatedSanadTypeForDisplay.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            RelatedSanadTypeForDisplay.DataPropertyName = "RelatedSanadTypeForDisplay";
            RelatedSanadTypeForDisplay.HeaderText = "[نوع سند پیوست]";
            RelatedSanadTypeForDisplay.Name = "RelatedSanadTypeForDisplay";
            RelatedSanadTypeForDisplay.ReadOnly = true;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            priceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            priceDataGridViewTextBoxColumn.HeaderText = "[مبلغ پیوست]";
            priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            priceDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "Guid";
            dataGridViewTextBoxColumn1.HeaderText = "Guid";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Visible = false;
            // 
            // sanadGuidDataGridViewTextBoxColumn
            // 
            sanadGuidDataGridViewTextBoxColumn.DataPropertyName = "SanadGuid";
            sanadGuidDataGridViewTextBoxColumn.HeaderText = "SanadGuid";
            sanadGuidDataGridViewTextBoxColumn.Name = "sanadGuidDataGridViewTextBoxColumn";
            sanadGuidDataGridViewTextBoxColumn.ReadOnly = true;
            sanadGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadTypeDataGridViewTextBoxColumn
            // 
            sanadTypeDataGridViewTextBoxColumn.DataPropertyName = "SanadType";
            sanadTypeDataGridViewTextBoxColumn.HeaderText = "SanadType";
            sanadTypeDataGridViewTextBoxColumn.Name = "sanadTypeDataGridViewTextBoxColumn";
            sanadTypeDataGridViewTextBoxColumn.ReadOnly = true;
            sanadTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // relatedSanadGuidDataGridViewTextBoxColumn
            // 
            relatedSanadGuidDataGridViewTextBoxColumn.DataPropertyName = "RelatedSanadGuid";
            relatedSanadGuidDataGridViewTextBoxColumn.HeaderText = "RelatedSanadGuid";
            relatedSanadGuidDataGridViewTextBoxColumn.Name = "relatedSanadGuidDataGridViewTextBoxColumn";
            relatedSanadGuidDataGridViewTextBoxColumn.ReadOnly = true;
            relatedSanadGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // relatedSanadTypeDataGridViewTextBoxColumn
            // 
            relatedSanadTypeDataGridViewTextBoxColumn.DataPropertyName = "RelatedSanadType";
            relatedSanadTypeDataGridViewTextBoxColumn.HeaderText = "RelatedSanadType";
            relatedSanadTypeDataGridViewTextBoxColumn.Name = "relatedSanadTypeDataGridViewTextBoxColumn";
            relatedSanadTypeDataGridViewTextBoxColumn.ReadOnly = true;
            relatedSanadTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "ContextGuid";
            dataGridViewTextBoxColumn2.HeaderText = "ContextGuid";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.Visible = false;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat40);
            MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat40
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
            Name = "frmMoghayerat40";
            FormClosed += new FormClosedEventHandler(frmMoghayerat24_FormClosed);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
