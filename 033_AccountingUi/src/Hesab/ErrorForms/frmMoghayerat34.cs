/*
 * Shows a read-only grid of cheque operations for discrepancy code 34, loaded on a background task
 * behind a Waiter and bound through MoghayeratErrorViewBindingSource. The rows either come from
 * the constructor or are fetched on the first load, and are cached in _lst. Selecting a row sets
 * SelectedItem. Double-click or Enter opens that cheque's operation dialog, then clears the cache
 * and reloads. Each load gets a fresh token that expires after 60 seconds, and disposal cancels
 * it, so a load that is still running stops touching the form.
 */
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Check.Check;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat34 : AccountingBaseForm
    {
        /// <summary>
        /// Cached rows: when null, LoadDataAsync fetches them; when set, it shows them without
        /// fetching.
        /// </summary>
        IEnumerable<ChequeMOperationBusiness> _lst = null;
        /// <summary>
        /// Token of the latest load, recreated before each load and cancelled on disposal.
        /// </summary>
        CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set at the start of Dispose, before base disposal finishes, so background checks through
        /// IsDisposed see it at once.
        /// </summary>
        private bool _isDisposed = false;

        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        private DataGridViewTextBoxColumn DateSh;
        private DataGridViewTextBoxColumn SanadNO;
        private DataGridViewTextBoxColumn OldStateForDispaly;
        private DataGridViewTextBoxColumn NewStateForDisplay;
        private DataGridViewTextBoxColumn SanadDesc;
        private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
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
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadDescDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asGuidDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn isSanadAffectiveDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn statusIdDataGridViewTextBoxColumn;
        private LinkLabel lblLink;
        private Label label3;

        /// <summary>
        /// Hides the inherited IsDisposed so LoadDataAsync also sees the form's own early flag.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Kept in step with the binding source's current row; null when nothing is current.
        /// </summary>
        public ChequeMOperationBusiness SelectedItem { get; private set; }
        public IMenuAccess Access { get; private set; }



        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose, so a later framework call returns here without
                // cancelling or disposing twice.
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancelling before disposing makes any running LoadDataAsync return at its next
                // token check instead of writing to a disposed binding source.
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
        /// Runs on a pool thread. It fetches only when _lst is null, builds the display list off
        /// the UI thread, and then marshals the assignment to the UI thread. Every early return
        /// leaves the grid unchanged, and errors are logged rather than thrown.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                if (_lst == null)
                {
                    // The fetch receives default, not token, so cancellation or the 60-second
                    // expiry is noticed only at the checks between steps.
                    var list = await ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid, default);
                    _lst = list;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // If the fetch returned null, listFroDisplay is null and the grid is bound to
                // null.
                var listFroDisplay = _lst?.ToSortableBindingList(token);

                // The constructor starts the load before the form is shown, and BeginInvoke needs
                // a window handle. This polls every 100 ms until the handle exists, giving up if
                // the form is disposed or the token ends.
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
                        // Checked again on the UI thread, because the form may have closed between
                        // queueing and running.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        MoghayeratErrorViewBindingSource.DataSource =
                            listFroDisplay;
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
        /// Does nothing without a selected row. After the modal dialog closes, it drops the cache
        /// and starts a full refetch with a new 60-second token.
        /// </summary>
        private void ShowDetail()
        {
            try
            {
                if (SelectedItem == null)
                {
                    return;
                }
                frmChequeMOperation frm = new frmChequeMOperation(ContextGuid, SelectedItem.GuidCheque, Access, false);
                frm.ShowDialog(this);
                // Clearing the cache makes the reload fetch from the business layer rather than
                // redisplay the old rows.
                _lst = null;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60_000);
                var token = _loadDataToken.Token;
                new Waiter(text: "بارگذاری داده ها".GetTranslate(),
                     parent: this,
                     waitingTask: Task.Run(() =>
                     LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A null list means the first load fetches the rows. The panel colours set here override
        /// those set in InitializeComponent, so they must stay after it.
        /// </summary>
        public frmMoghayerat34(string contextGuid, List<ChequeMOperationBusiness> list, IMenuAccess _menu)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = _menu;
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;
                _lst = list;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60_000);
                var token = _loadDataToken.Token;
                new Waiter(text: "بارگذاری داده ها".GetTranslate(),
                     parent: this,
                     waitingTask: Task.Run(() =>
                    LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the first load fetches them.
        /// </summary>
        public frmMoghayerat34(string contextGuid, IMenuAccess access) : this(contextGuid, null, access)
        {
        }

        /// <summary>
        /// Disposes as soon as the form closes, which also cancels any pending load.
        /// </summary>
        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private void frmMoghayerat24_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Setting DialogResult before Close gives a modal caller Cancel.
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast yields null when there is no current row, such as with an empty list.
                SelectedItem = (ChequeMOperationBusiness)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            ShowDetail();
        }

        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Marks every key as handled, not only Return.
                e.Handled = true;
                if (e.KeyCode == Keys.Return)
                {
                    ShowDetail();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts whatever text the label holds, using the default handler for that text.
            Process.Start(lblLink.Text);
        }

        /// <summary>
        /// Only five columns are visible; the rest are bound but hidden. AutoGenerateColumns is
        /// off, so only these columns appear. The binding source starts from the item type and is
        /// replaced by the loaded list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblLink = new LinkLabel();
            label3 = new Label();
            label1 = new Label();
            DGrid = new DataGridView();
            DateSh = new DataGridViewTextBoxColumn();
            SanadNO = new DataGridViewTextBoxColumn();
            OldStateForDispaly = new DataGridViewTextBoxColumn();
            NewStateForDisplay = new DataGridViewTextBoxColumn();
            SanadDesc = new DataGridViewTextBoxColumn();
            dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            cashierGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadNODataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadStDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateSabtDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            avale2reTransferDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            guidChequeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            creditMoeinGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            creditTafsilGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            debitMoeinGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            debitTafsilGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            ordinalDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            oldStateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            oldStateForDispalyDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            newStateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            newStateForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            isDebitTafsilAffectiveDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            isCreditTafsilAffectiveDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadDescDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            serverStatusDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            deliveryDateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            deliveryIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            deliveryMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            deliveryShortMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            hostRefrencedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            asTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            asGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            isSanadAffectiveDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            statusIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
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
            lblLink.Location = new Point(705, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new Size(282, 24);
            lblLink.TabIndex = 30;
            lblLink.TabStop = true;
            lblLink.Text = "https://help.example/docs/code-34";
            lblLink.TextAlign = ContentAlignment.TopCenter;
            lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(985, 92);
            label3.Name = "label3";
            label3.Size = new Size(117, 24);
            label3.TabIndex = 31;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = ContentAlignment.TopCenter;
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
            label1.Text = "[مغایرت کد 34\r\nعدم تطابق حساب های معین و تفصیلی در کاردکس چک]";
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
                DateSh,
                SanadNO,
                OldStateForDispaly,
                NewStateForDisplay,
                SanadDesc,
                dateMDataGridViewTextBoxColumn,
                dateShDataGridViewTextBoxColumn,
                cashierGuidDataGridViewTextBoxColumn,
                sanadNODataGridViewTextBoxColumn,
                sanadStDataGridViewTextBoxColumn,
                dateSabtDataGridViewTextBoxColumn,
                avale2reTransferDataGridViewTextBoxColumn,
                guidChequeDataGridViewTextBoxColumn,
                creditMoeinGuidDataGridViewTextBoxColumn,
                creditTafsilGuidDataGridViewTextBoxColumn,
                debitMoeinGuidDataGridViewTextBoxColumn,
                debitTafsilGuidDataGridViewTextBoxColumn,
                modifiedDataGridViewTextBoxColumn,
                statusDataGridViewCheckBoxColumn,
                guidDataGridViewTextBoxColumn,
                contextGuidDataGridViewTextBoxColumn,
                ordinalDataGridViewTextBoxColumn,
                oldStateDataGridViewTextBoxColumn,
                oldStateForDispalyDataGridViewTextBoxColumn,
                newStateDataGridViewTextBoxColumn,
                newStateForDisplayDataGridViewTextBoxColumn,
                isDebitTafsilAffectiveDataGridViewTextBoxColumn,
                isCreditTafsilAffectiveDataGridViewTextBoxColumn,
                descriptionDataGridViewTextBoxColumn,
                sanadDescDataGridViewTextBoxColumn,
                serverStatusDataGridViewTextBoxColumn,
                deliveryDateDataGridViewTextBoxColumn,
                deliveryIdDataGridViewTextBoxColumn,
                deliveryMessageDataGridViewTextBoxColumn,
                deliveryShortMessageDataGridViewTextBoxColumn,
                hostRefrencedDataGridViewTextBoxColumn,
                asTypeDataGridViewTextBoxColumn,
                asGuidDataGridViewTextBoxColumn,
                isSanadAffectiveDataGridViewCheckBoxColumn,
                statusIdDataGridViewTextBoxColumn});
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new Point(14, 119);
            DGrid.Margin = new Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(1084, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += new EventHandler(DGrid_DoubleClick);
            DGrid.KeyDown += new KeyEventHandler(DGrid_KeyDown);
            // 
            // DateSh
            // 
            DateSh.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DateSh.DataPropertyName = "DateSh";
            DateSh.HeaderText = "[تاریخ]";
            DateSh.Name = "DateSh";
            DateSh.ReadOnly = true;
            DateSh.Width = 68;
            // 
            // SanadNO
            // 
            SanadNO.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            SanadNO.DataPropertyName = "SanadNO";
            SanadNO.HeaderText = "[ش سند]";
            SanadNO.Name = "SanadNO";
            SanadNO.ReadOnly = true;
            SanadNO.Width = 76;
            // 
            // OldStateForDispaly
            // 
            OldStateForDispaly.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            OldStateForDispaly.DataPropertyName = "OldStateForDispaly";
            OldStateForDispaly.HeaderText = "[وضعیت قبلی]";
            OldStateForDispaly.Name = "OldStateForDispaly";
            OldStateForDispaly.ReadOnly = true;
            OldStateForDispaly.Width = 99;
            // 
            // NewStateForDisplay
            // 
            NewStateForDisplay.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            NewStateForDisplay.DataPropertyName = "NewStateForDisplay";
            NewStateForDisplay.HeaderText = "[وضعیت جدید]";
            NewStateForDisplay.Name = "NewStateForDisplay";
            NewStateForDisplay.ReadOnly = true;
            NewStateForDisplay.Width = 97;
            // 
            // SanadDesc
            // 
            SanadDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            SanadDesc.DataPropertyName = "SanadDesc";
            SanadDesc.HeaderText = "[شرح سند]";
            SanadDesc.Name = "SanadDesc";
            SanadDesc.ReadOnly = true;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            dateMDataGridViewTextBoxColumn.ReadOnly = true;
            dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            dateShDataGridViewTextBoxColumn.HeaderText = "DateSh";
            dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            dateShDataGridViewTextBoxColumn.ReadOnly = true;
            dateShDataGridViewTextBoxColumn.Visible = false;
            // 
            // cashierGuidDataGridViewTextBoxColumn
            // 
            cashierGuidDataGridViewTextBoxColumn.DataPropertyName = "CashierGuid";
            cashierGuidDataGridViewTextBoxColumn.HeaderText = "CashierGuid";
            cashierGuidDataGridViewTextBoxColumn.Name = "cashierGuidDataGridViewTextBoxColumn";
            cashierGuidDataGridViewTextBoxColumn.ReadOnly = true;
            cashierGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadNODataGridViewTextBoxColumn
            // 
            sanadNODataGridViewTextBoxColumn.DataPropertyName = "SanadNO";
            sanadNODataGridViewTextBoxColumn.HeaderText = "SanadNO";
            sanadNODataGridViewTextBoxColumn.Name = "sanadNODataGridViewTextBoxColumn";
            sanadNODataGridViewTextBoxColumn.ReadOnly = true;
            sanadNODataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadStDataGridViewTextBoxColumn
            // 
            sanadStDataGridViewTextBoxColumn.DataPropertyName = "SanadSt";
            sanadStDataGridViewTextBoxColumn.HeaderText = "SanadSt";
            sanadStDataGridViewTextBoxColumn.Name = "sanadStDataGridViewTextBoxColumn";
            sanadStDataGridViewTextBoxColumn.ReadOnly = true;
            sanadStDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateSabtDataGridViewTextBoxColumn
            // 
            dateSabtDataGridViewTextBoxColumn.DataPropertyName = "DateSabt";
            dateSabtDataGridViewTextBoxColumn.HeaderText = "DateSabt";
            dateSabtDataGridViewTextBoxColumn.Name = "dateSabtDataGridViewTextBoxColumn";
            dateSabtDataGridViewTextBoxColumn.ReadOnly = true;
            dateSabtDataGridViewTextBoxColumn.Visible = false;
            // 
            // avale2reTransferDataGridViewTextBoxColumn
            // 
            avale2reTransferDataGridViewTextBoxColumn.DataPropertyName = "Avale2re_Transfer";
            avale2reTransferDataGridViewTextBoxColumn.HeaderText = "Avale2re_Transfer";
            avale2reTransferDataGridViewTextBoxColumn.Name = "avale2reTransferDataGridViewTextBoxColumn";
            avale2reTransferDataGridViewTextBoxColumn.ReadOnly = true;
            avale2reTransferDataGridViewTextBoxColumn.Visible = false;
            // 
            // guidChequeDataGridViewTextBoxColumn
            // 
            guidChequeDataGridViewTextBoxColumn.DataPropertyName = "GuidCheque";
            guidChequeDataGridViewTextBoxColumn.HeaderText = "GuidCheque";
            guidChequeDataGridViewTextBoxColumn.Name = "guidChequeDataGridViewTextBoxColumn";
            guidChequeDataGridViewTextBoxColumn.ReadOnly = true;
            guidChequeDataGridViewTextBoxColumn.Visible = false;
            // 
            // creditMoeinGuidDataGridViewTextBoxColumn
            // 
            creditMoeinGuidDataGridViewTextBoxColumn.DataPropertyName = "CreditMoeinGuid";
            creditMoeinGuidDataGridViewTextBoxColumn.HeaderText = "CreditMoeinGuid";
            creditMoeinGuidDataGridViewTextBoxColumn.Name = "creditMoeinGuidDataGridViewTextBoxColumn";
            creditMoeinGuidDataGridViewTextBoxColumn.ReadOnly = true;
            creditMoeinGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // creditTafsilGuidDataGridViewTextBoxColumn
            // 
            creditTafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "CreditTafsilGuid";
            creditTafsilGuidDataGridViewTextBoxColumn.HeaderText = "CreditTafsilGuid";
            creditTafsilGuidDataGridViewTextBoxColumn.Name = "creditTafsilGuidDataGridViewTextBoxColumn";
            creditTafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            creditTafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // debitMoeinGuidDataGridViewTextBoxColumn
            // 
            debitMoeinGuidDataGridViewTextBoxColumn.DataPropertyName = "DebitMoeinGuid";
            debitMoeinGuidDataGridViewTextBoxColumn.HeaderText = "DebitMoeinGuid";
            debitMoeinGuidDataGridViewTextBoxColumn.Name = "debitMoeinGuidDataGridViewTextBoxColumn";
            debitMoeinGuidDataGridViewTextBoxColumn.ReadOnly = true;
            debitMoeinGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // debitTafsilGuidDataGridViewTextBoxColumn
            // 
            debitTafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "DebitTafsilGuid";
            debitTafsilGuidDataGridViewTextBoxColumn.HeaderText = "DebitTafsilGuid";
            debitTafsilGuidDataGridViewTextBoxColumn.Name = "debitTafsilGuidDataGridViewTextBoxColumn";
            debitTafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            debitTafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            modifiedDataGridViewTextBoxColumn.ReadOnly = true;
            modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            statusDataGridViewCheckBoxColumn.ReadOnly = true;
            statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            guidDataGridViewTextBoxColumn.ReadOnly = true;
            guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // ordinalDataGridViewTextBoxColumn
            // 
            ordinalDataGridViewTextBoxColumn.DataPropertyName = "Ordinal";
            ordinalDataGridViewTextBoxColumn.HeaderText = "Ordinal";
            ordinalDataGridViewTextBoxColumn.Name = "ordinalDataGridViewTextBoxColumn";
            ordinalDataGridViewTextBoxColumn.ReadOnly = true;
            ordinalDataGridViewTextBoxColumn.Visible = false;
            // 
            // oldStateDataGridViewTextBoxColumn
            // 
            oldStateDataGridViewTextBoxColumn.DataPropertyName = "OldState";
            oldStateDataGridViewTextBoxColumn.HeaderText = "OldState";
            oldStateDataGridViewTextBoxColumn.Name = "oldStateDataGridViewTextBoxColumn";
            oldStateDataGridViewTextBoxColumn.ReadOnly = true;
            oldStateDataGridViewTextBoxColumn.Visible = false;
            // 
            // oldStateForDispalyDataGridViewTextBoxColumn
            // 
            oldStateForDispalyDataGridViewTextBoxColumn.DataPropertyName = "OldStateForDispaly";
            oldStateForDispalyDataGridViewTextBoxColumn.HeaderText = "OldStateForDispaly";
            oldStateForDispalyDataGridViewTextBoxColumn.Name = "oldStateForDispalyDataGridViewTextBoxColumn";
            oldStateForDispalyDataGridViewTextBoxColumn.ReadOnly = true;
            oldStateForDispalyDataGridViewTextBoxColumn.Visible = false;
            // 
            // newStateDataGridViewTextBoxColumn
            // 
            newStateDataGridViewTextBoxColumn.DataPropertyName = "NewState";
            newStateDataGridViewTextBoxColumn.HeaderText = "NewState";
            newStateDataGridViewTextBoxColumn.Name = "newStateDataGridViewTextBoxColumn";
            newStateDataGridViewTextBoxColumn.ReadOnly = true;
            newStateDataGridViewTextBoxColumn.Visible = false;
            // 
            // newStateForDisplayDataGridViewTextBoxColumn
            // 
            newStateForDisplayDataGridViewTextBoxColumn.DataPropertyName = "NewStateForDisplay";
            newStateForDisplayDataGridViewTextBoxColumn.HeaderText = "NewStateForDisplay";
            newStateForDisplayDataGridViewTextBoxColumn.Name = "newStateForDisplayDataGridViewTextBoxColumn";
            newStateForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            newStateForDisplayDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDebitTafsilAffectiveDataGridViewTextBoxColumn
            // 
            isDebitTafsilAffectiveDataGridViewTextBoxColumn.DataPropertyName = "IsDebitTafsilAffective";
            isDebitTafsilAffectiveDataGridViewTextBoxColumn.HeaderText = "IsDebitTafsilAffective";
            isDebitTafsilAffectiveDataGridViewTextBoxColumn.Name = "isDebitTafsilAffectiveDataGridViewTextBoxColumn";
            isDebitTafsilAffectiveDataGridViewTextBoxColumn.ReadOnly = true;
            isDebitTafsilAffectiveDataGridViewTextBoxColumn.Visible = false;
            // 
            // isCreditTafsilAffectiveDataGridViewTextBoxColumn
            // 
            isCreditTafsilAffectiveDataGridViewTextBoxColumn.DataPropertyName = "IsCreditTafsilAffective";
            isCreditTafsilAffectiveDataGridViewTextBoxColumn.HeaderText = "IsCreditTafsilAffective";
            isCreditTafsilAffectiveDataGridViewTextBoxColumn.Name = "isCreditTafsilAffectiveDataGridViewTextBoxColumn";
            isCreditTafsilAffectiveDataGridViewTextBoxColumn.ReadOnly = true;
            isCreditTafsilAffectiveDataGridViewTextBoxColumn.Visible = false;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            descriptionDataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadDescDataGridViewTextBoxColumn
            // 
            sanadDescDataGridViewTextBoxColumn.DataPropertyName = "SanadDesc";
            sanadDescDataGridViewTextBoxColumn.HeaderText = "SanadDesc";
            sanadDescDataGridViewTextBoxColumn.Name = "sanadDescDataGridViewTextBoxColumn";
            sanadDescDataGridViewTextBoxColumn.ReadOnly = true;
            sanadDescDataGridViewTextBoxColumn.Visible = false;
            // 
            // serverStatusDataGridViewTextBoxColumn
            // 
            serverStatusDataGridViewTextBoxColumn.DataPropertyName = "ServerStatus";
            serverStatusDataGridViewTextBoxColumn.HeaderText = "ServerStatus";
            serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
            serverStatusDataGridViewTextBoxColumn.ReadOnly = true;
            serverStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryDateDataGridViewTextBoxColumn
            // 
            deliveryDateDataGridViewTextBoxColumn.DataPropertyName = "DeliveryDate";
            deliveryDateDataGridViewTextBoxColumn.HeaderText = "DeliveryDate";
            deliveryDateDataGridViewTextBoxColumn.Name = "deliveryDateDataGridViewTextBoxColumn";
            deliveryDateDataGridViewTextBoxColumn.ReadOnly = true;
            deliveryDateDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryIdDataGridViewTextBoxColumn
            // 
            deliveryIdDataGridViewTextBoxColumn.DataPropertyName = "DeliveryId";
            deliveryIdDataGridViewTextBoxColumn.HeaderText = "DeliveryId";
            deliveryIdDataGridViewTextBoxColumn.Name = "deliveryIdDataGridViewTextBoxColumn";
            deliveryIdDataGridViewTextBoxColumn.ReadOnly = true;
            deliveryIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryMessageDataGridViewTextBoxColumn
            // 
            deliveryMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryMessage";
            deliveryMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryMessage";
            deliveryMessageDataGridViewTextBoxColumn.Name = "deliveryMessageDataGridViewTextBoxColumn";
            deliveryMessageDataGridViewTextBoxColumn.ReadOnly = true;
            deliveryMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryShortMessageDataGridViewTextBoxColumn
            // 
            deliveryShortMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryShortMessage";
            deliveryShortMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryShortMessage";
            deliveryShortMessageDataGridViewTextBoxColumn.Name = "deliveryShortMessageDataGridViewTextBoxColumn";
            deliveryShortMessageDataGridViewTextBoxColumn.ReadOnly = true;
            deliveryShortMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // hostRefrencedDataGridViewTextBoxColumn
            // 
            hostRefrencedDataGridViewTextBoxColumn.DataPropertyName = "HostRefrenced";
            hostRefrencedDataGridViewTextBoxColumn.HeaderText = "HostRefrenced";
            hostRefrencedDataGridViewTextBoxColumn.Name = "hostRefrencedDataGridViewTextBoxColumn";
            hostRefrencedDataGridViewTextBoxColumn.ReadOnly = true;
            hostRefrencedDataGridViewTextBoxColumn.Visible = false;
            // 
            // asTypeDataGridViewTextBoxColumn
            // 
            asTypeDataGridViewTextBoxColumn.DataPropertyName = "AsType";
            asTypeDataGridViewTextBoxColumn.HeaderText = "AsType";
            asTypeDataGridViewTextBoxColumn.Name = "asTypeDataGridViewTextBoxColumn";
            asTypeDataGridViewTextBoxColumn.ReadOnly = true;
            asTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // asGuidDataGridViewTextBoxColumn
            // 
            asGuidDataGridViewTextBoxColumn.DataPropertyName = "AsGuid";
            asGuidDataGridViewTextBoxColumn.HeaderText = "AsGuid";
            asGuidDataGridViewTextBoxColumn.Name = "asGuidDataGridViewTextBoxColumn";
            asGuidDataGridViewTextBoxColumn.ReadOnly = true;
            asGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // isSanadAffectiveDataGridViewCheckBoxColumn
            // 
            isSanadAffectiveDataGridViewCheckBoxColumn.DataPropertyName = "IsSanadAffective";
            isSanadAffectiveDataGridViewCheckBoxColumn.HeaderText = "IsSanadAffective";
            isSanadAffectiveDataGridViewCheckBoxColumn.Name = "isSanadAffectiveDataGridViewCheckBoxColumn";
            isSanadAffectiveDataGridViewCheckBoxColumn.ReadOnly = true;
            isSanadAffectiveDataGridViewCheckBoxColumn.Visible = false;
            // 
            // statusIdDataGridViewTextBoxColumn
            // 
            statusIdDataGridViewTextBoxColumn.DataPropertyName = "StatusId";
            statusIdDataGridViewTextBoxColumn.HeaderText = "StatusId";
            statusIdDataGridViewTextBoxColumn.Name = "statusIdDataGridViewTextBoxColumn";
            statusIdDataGridViewTextBoxColumn.ReadOnly = true;
            statusIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(ChequeMOperationBusiness);
            MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat34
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
            Name = "frmMoghayerat34";
            FormClosed += new FormClosedEventHandler(frmMoghayerat24_FormClosed);
            KeyDown += new KeyEventHandler(frmMoghayerat24_KeyDown);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
