/*
 * A report window that asks for a date range and for code ranges through a filter dialog when it
 * loads. It fetches an aggregated list of account rows in the background and shows that list in a
 * grid, with debit and credit totals underneath. Data flows from UpdateListAsync into _list, then
 * SearchAsync filters it into _listForDisplay by the words in the search box, binds it on the UI
 * thread, and RefreshLabelsAsync writes the totals. Each load or search replaces its
 * CancellationTokenSource after cancelling the old one, so an outdated run stops at its next
 * check. Enter or double-click on a row opens a detail report, and the print button sends the
 * displayed rows to a report.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Report.Filter_Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Setting.ApllicationSettings;

namespace AccountingUi.Report.Sorthaye_Mali
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class FRMRPT_TajmieTafsili : AccountingBaseForm
    {
        /// <summary>
        /// The dates and code ranges are set only by the filter dialog in the Load handler. They
        /// are passed unchanged to the report query, and the dates also go to the detail form.
        /// </summary>
        private DateTime _date1;
        private DateTime _date2;
        private string _moeinCode1;
        private string _moeinCode2;
        private string _tafsilCode1;
        private string _tafsilCode2;
        /// <summary>
        /// Each source is replaced by one that also times out after 60000 ms (60 s), so background
        /// work stops even if it is never cancelled. Dispose cancels these sources, disposes them
        /// and sets them to null.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        private CancellationTokenSource _searchToken = new CancellationTokenSource();

        /// <summary>
        /// Guards Dispose against a second run, since FormClosing calls Dispose(true) and the Load
        /// handler's Close-then-Dispose path can also reach it.
        /// </summary>
        private bool _isDisposed = false;
        public IMenuAccess Access { get; private set; }
        public string SearchString { get; private set; }
        /// <summary>
        /// _list keeps the full query result. _listForDisplay is a deferred LINQ filter over it,
        /// evaluated again each time the binding, the sums or the print loop enumerates it.
        /// </summary>
        private List<MoeinTafsilReportModel> _list;
        private IEnumerable<MoeinTafsilReportModel> _listForDisplay;
        public MoeinTafsilReportModel CurrentItem { get; private set; }

        internal DataGridView DGrid;
        internal BindingSource SPRPTTajmieTafsiliBindingSource;
        internal Label LBLSearch;
        internal TextBox TXTSearch;
        internal Button BTNPrint;
        internal Label LBLBes;
        internal Label LBLBed;
        internal Label Label2;
        internal Label Label1;
        internal DataGridViewTextBoxColumn MoeinCodeDataGridViewTextBoxColumn;
        private IContainer components;
        private DataGridViewTextBoxColumn DG_MoeinGuid;
        private DataGridViewTextBoxColumn DG_TafsilGuid;
        private DataGridViewTextBoxColumn MoeinCode;
        private DataGridViewTextBoxColumn MoeinNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn TafsilCodeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn TafsilNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn CountFDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DebitFDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn CreditFDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn CountTDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGBed_T;
        private DataGridViewTextBoxColumn DGBes_T;
        private DataGridViewTextBoxColumn CountEDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DebitEDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn CreditEDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn MoeinAccountDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn TafsilAccountDataGridViewTextBoxColumn;

        /// <summary>
        /// Runs on a pool thread through Task.Run under a Waiter, so it must not touch controls
        /// directly.
        /// </summary>
        private async Task UpdateListAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed) return;

                _list = await SanadBusiness.GetTafsilTajmeeReportAsync(ContextGuid, _date1, _date2, _moeinCode1, _moeinCode2, _tafsilCode1, _tafsilCode2, "", token);
                if (token.IsCancellationRequested || IsDisposed) return;

                // Polls every 100 ms until the window handle exists, because the BeginInvoke calls
                // in SearchAsync need one. The loop leaves early if the form is disposed or the
                // token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }

                if (token.IsCancellationRequested || IsDisposed) return;

                // The first display goes through the normal search path so that any text already
                // typed is applied. Cancelling the old token stops a search that typing started
                // while the data was still loading.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var st = _searchToken.Token;
                await SearchAsync(st);
            }
            catch (Exception ex)
            {
                // Failures, including cancellation thrown by the fetch, are logged and swallowed,
                // and the grid keeps its previous contents.
                Log.Error(ex, "");
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // This short wait works as a debounce. If another keystroke arrives within 100 ms,
                // TextChanged cancels this token and the run returns here.
                await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested) return;

                // Every search starts again from the full list, so removing words widens the
                // result.
                _listForDisplay = _list;

                // Words are combined with AND across words and OR across the four fields. For
                // example, "12 ali" keeps only the rows where some field passes StringComparisons
                // for "12" and some field passes it for "ali". A null SearchString gives no words
                // and shows the whole list.
                var words = SearchString?.SplitString()?.Distinct() ?? new List<string>();

                foreach (var search in words)
                {
                    if (string.IsNullOrEmpty(search))
                        continue;

                    // The Where is deferred, but since C# 5 each foreach iteration has its own
                    // search variable, so each chained filter keeps its own word.
                    _listForDisplay = _listForDisplay?.Where(q =>
                                                            q.MoeinCode.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) ||
                                                            q.TafsilCode.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) ||
                                                            q.MoeinName.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) ||
                                                            q.TafsilName.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase));
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                // BeginInvoke posts the binding to the UI thread and returns without waiting. The
                // sort and ToSortableBindingList therefore run there, and the token is checked
                // again before they start.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        SPRPTTajmieTafsiliBindingSource.DataSource = _listForDisplay?.OrderBy(q => q.MoeinCode)?.ThenBy(q => q.TafsilCode)?.ToSortableBindingList(token);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));

                // RefreshLabelsAsync starts without waiting for the posted binding, and each of
                // them enumerates _listForDisplay separately.
                if (IsDisposed || token.IsCancellationRequested) return;

                await RefreshLabelsAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sums Debit_TD and Credit_TD over the filtered rows, and a null list gives 0. For
        /// example, two rows with Debit_TD of 1500 and 2500 show "4,000" in a culture that groups
        /// with commas, because of the N0 format.
        /// </summary>
        private async Task RefreshLabelsAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                // The sums are computed on the calling thread before marshalling, so the UI
                // callback only assigns text.
                var debit = _listForDisplay?.Sum(p => p.Debit_TD) ?? 0;
                var credit = _listForDisplay?.Sum(p => p.Credit_TD) ?? 0;

                if (IsDisposed || token.IsCancellationRequested) return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        LBLBed.Text = debit.ToString("N0");
                        LBLBes.Text = credit.ToString("N0");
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
        /// Loads the moein record by its guid to get its code, then passes that code as both ends
        /// of the moein range, so the detail form covers that single moein. If no record is found,
        /// both ends are empty strings.
        /// </summary>
        private async Task PreviewCurrentRowAsync()
        {
            try
            {
                if (DGrid.RowCount == 0 || CurrentItem == null) return;

                var moein = await MoeinBusiness.GetAsync(ContextGuid, CurrentItem.MoeinGuid);

                var frmTafsiliMoein = new FRMRPT_TafsilMoeins(ContextGuid, _date1, _date2, CurrentItem.TafsilGuid, moein?.Code.ToString() ?? "",
                    moein?.Code.ToString() ?? "", Access);
                FormCustom.Utilities.CheckVisibility(this);
                await frmTafsiliMoein.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Cancelling both sources makes pending background work return at its next IsDisposed or
        /// token check, and an exception during teardown is only logged.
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

        public FRMRPT_TajmieTafsili(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Access = menu;

                DGrid.Initialize(APPSettings.Font, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reached for keys pressed anywhere on the form because KeyPreview is true. The first
        /// Escape clears the search text, which triggers an unfiltered search, and a second Escape
        /// closes the form.
        /// </summary>
        public void FRMRPT_TajmieTafsili_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        if (!string.IsNullOrEmpty(TXTSearch.Text))
                        {
                            TXTSearch.Text = "";
                        }
                        else
                        {
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        break;
                    case Keys.F2:
                        TXTSearch.Focus();
                        break;
                    case Keys.F12:
                        Calc.show(ContextGuid, this);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void TXTSearch_GotFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = APPSettings.TXTBackColorFocused;
        }
        public void TXTSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Down)
                    DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void TXTSearch_LostFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = APPSettings.TXTColorLosetFocuse;
        }
        /// <summary>
        /// The typed text is reduced by RemoveCharactersForLinkSearch with the given character set
        /// and by FixString, then trimmed. The previous search is cancelled and a new one runs on a
        /// pool thread under a Waiter.
        /// </summary>
        public void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString =
                    TXTSearch.Text.RemoveCharactersForLinkSearch(
                        "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,")
                        .FixString().Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("جستجو در لیست..."), this, Task.Run(() => SearchAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns when nothing is displayed. Otherwise it reassigns _listForDisplay to an ordered
        /// sequence, and the next search rebuilds that sequence from _list.
        /// </summary>
        public async void BTNPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(_listForDisplay?.Any() ?? false)) return;

                _listForDisplay = _listForDisplay.OrderBy(q => q.MoeinCode).ThenBy(q => q.TafsilCode);

                var report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Tajmee_Tafsili_Sorthaye_Mali);
                // ListData is created if the factory left it null, and the rows are appended to
                // any entries already in it.
                report.ListData ??= new List<object>();

                foreach (var item in _listForDisplay)
                {
                    report.ListData.Add(item);
                }

                await report.PrintAsync(this, default);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void SPRPTTajmieTafsiliBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the bound list is empty, which leaves CurrentItem null, and
                // PreviewCurrentRowAsync checks for that.
                CurrentItem = ((MoeinTafsilReportModel)SPRPTTajmieTafsiliBindingSource.Current);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// A letter or digit typed in the grid moves focus to the search box and replaces its text
        /// with that character. SelectionStart 9999 places the caret at the end, because TextBox
        /// limits it to the text length.
        /// </summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!PacketParser.Text.IsStringOrNumber(e.KeyChar)) return;

                TXTSearch.Focus();
                TXTSearch.Text = e.KeyChar.ToString();
                TXTSearch.SelectionStart = 9999;
                TXTSearch.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async void DGrid_DoubleClick(object sender, EventArgs e)
        {
            await PreviewCurrentRowAsync();
        }
        /// <summary>
        /// Closing disposes the form right away, which cancels both token sources before any posted
        /// callbacks run.
        /// </summary>
        private void FRMRPT_TajmieTafsili_FormClosing(object sender, FormClosingEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Shows the filter dialog modally. On OK it copies the ranges, cancels any earlier load
        /// and starts a new one. On any other result it closes and disposes the form.
        /// </summary>
        private void FRMRPT_TajmieTafsili_Load(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMFilterForms(ContextGuid, true, 1, false, 2, false, 3, false, 4, true, 5, false, 6, true, 7, Access);

                FormCustom.Utilities.CheckVisibility(this);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _date1 = frm.DateM1;
                    _date2 = frm.DateM2;
                    _moeinCode1 = frm.MoeinCode1;
                    _moeinCode2 = frm.MoeinCode2;
                    _tafsilCode1 = frm.TafsilCode1;
                    _tafsilCode2 = frm.TafsilCode2;

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;

                    new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this, Task.Run(() => UpdateListAsync(token)));

                    DGrid.Focus();
                }
                else
                {
                    Close();
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Marking Enter as handled stops the grid from moving to the next row before the detail
        /// form opens.
        /// </summary>
        public async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    await PreviewCurrentRowAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets AutoGenerateColumns to false and binds the columns by DataPropertyName to
        /// MoeinTafsilReportModel properties, with several of them hidden. Giving the BindingSource
        /// the type as its DataSource lets the columns bind before any data arrives, and all event
        /// handlers are attached here.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            var dataGridViewCellStyle8 = new DataGridViewCellStyle();
            var dataGridViewCellStyle9 = new DataGridViewCellStyle();
            var dataGridViewCellStyle10 = new DataGridViewCellStyle();
            var dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DGrid = new DataGridView();
            SPRPTTajmieTafsiliBindingSource = new BindingSource(components);
            LBLSearch = new Label();
            TXTSearch = new TextBox();
            BTNPrint = new Button();
            LBLBes = new Label();
            LBLBed = new Label();
            Label2 = new Label();
            Label1 = new Label();
            DG_MoeinGuid = new DataGridViewTextBoxColumn();
            DG_TafsilGuid = new DataGridViewTextBoxColumn();
            MoeinCode = new DataGridViewTextBoxColumn();
            MoeinNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            TafsilCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            TafsilNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            CountFDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            DebitFDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            CreditFDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            CountTDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            DGBed_T = new DataGridViewTextBoxColumn();
            DGBes_T = new DataGridViewTextBoxColumn();
            CountEDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            DebitEDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            CreditEDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            MoeinAccountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            TafsilAccountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)SPRPTTajmieTafsiliBindingSource).BeginInit();
            SuspendLayout();
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                DG_MoeinGuid, DG_TafsilGuid, MoeinCode, MoeinNameDataGridViewTextBoxColumn, TafsilCodeDataGridViewTextBoxColumn,
                TafsilNameDataGridViewTextBoxColumn, CountFDDataGridViewTextBoxColumn, DebitFDDataGridViewTextBoxColumn,
                CreditFDDataGridViewTextBoxColumn, CountTDDataGridViewTextBoxColumn, DGBed_T, DGBes_T,
                CountEDDataGridViewTextBoxColumn, DebitEDDataGridViewTextBoxColumn, CreditEDDataGridViewTextBoxColumn,
                MoeinAccountDataGridViewTextBoxColumn, TafsilAccountDataGridViewTextBoxColumn
            });
            DGrid.DataSource = SPRPTTajmieTafsiliBindingSource;
            DGrid.Location = new Point(12, 47);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(871, 331);
            DGrid.TabIndex = 3;
            DGrid.DoubleClick += DGrid_DoubleClick;
            DGrid.KeyDown += DGrid_KeyDown;
            DGrid.KeyPress += DGrid_KeyPress;
            // 
            // SPRPTTajmieTafsiliBindingSource
            // 
            SPRPTTajmieTafsiliBindingSource.DataSource = typeof(MoeinTafsilReportModel);
            SPRPTTajmieTafsiliBindingSource.CurrentChanged += SPRPTTajmieTafsiliBindingSource_CurrentChanged;
            // 
            // LBLSearch
            // 
            LBLSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLSearch.AutoSize = true;
            LBLSearch.Location = new Point(816, 20);
            LBLSearch.Name = "LBLSearch";
            LBLSearch.Size = new Size(80, 13);
            LBLSearch.TabIndex = 21;
            LBLSearch.Text = "[جستجو (F2) :]";
            // 
            // TXTSearch
            // 
            TXTSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTSearch.Location = new Point(117, 17);
            TXTSearch.Name = "TXTSearch";
            TXTSearch.Size = new Size(693, 21);
            TXTSearch.TabIndex = 20;
            TXTSearch.TextChanged += TXTSearch_TextChanged;
            TXTSearch.GotFocus += TXTSearch_GotFocus;
            TXTSearch.KeyDown += TXTSearch_KeyDown;
            TXTSearch.LostFocus += TXTSearch_LostFocus;
            // 
            // BTNPrint
            // 
            BTNPrint.BackgroundImageLayout = ImageLayout.Zoom;
            BTNPrint.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            BTNPrint.Location = new Point(12, 12);
            BTNPrint.Name = "BTNPrint";
            BTNPrint.RightToLeft = RightToLeft.No;
            BTNPrint.Size = new Size(99, 29);
            BTNPrint.TabIndex = 19;
            BTNPrint.Text = "[چاپ]";
            BTNPrint.UseVisualStyleBackColor = true;
            BTNPrint.Click += BTNPrint_Click;
            // 
            // LBLBes
            // 
            LBLBes.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LBLBes.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            LBLBes.ForeColor = Color.FromArgb(0, 192, 0);
            LBLBes.Location = new Point(15, 402);
            LBLBes.Name = "LBLBes";
            LBLBes.Size = new Size(144, 14);
            LBLBes.TabIndex = 28;
            LBLBes.Text = "------";
            // 
            // LBLBed
            // 
            LBLBed.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LBLBed.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            LBLBed.ForeColor = Color.Red;
            LBLBed.Location = new Point(12, 381);
            LBLBed.Name = "LBLBed";
            LBLBed.Size = new Size(147, 14);
            LBLBed.TabIndex = 27;
            LBLBed.Text = "------";
            // 
            // Label2
            // 
            Label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Label2.AutoSize = true;
            Label2.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label2.ForeColor = Color.FromArgb(0, 192, 0);
            Label2.Location = new Point(168, 402);
            Label2.Name = "Label2";
            Label2.Size = new Size(103, 14);
            Label2.TabIndex = 26;
            Label2.Text = "[مجموع بستانکار :]";
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Label1.AutoSize = true;
            Label1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label1.ForeColor = Color.Red;
            Label1.Location = new Point(168, 382);
            Label1.Name = "Label1";
            Label1.Size = new Size(94, 14);
            Label1.TabIndex = 25;
            Label1.Text = "[مجموع بدهکار :]";
            // 
            // DG_MoeinGuid
            // 
            DG_MoeinGuid.DataPropertyName = "MoeinGuid";
            DG_MoeinGuid.HeaderText = "MoeinGuid";
            DG_MoeinGuid.Name = "DG_MoeinGuid";
            DG_MoeinGuid.ReadOnly = true;
            DG_MoeinGuid.Visible = false;
            // 
            // DG_TafsilGuid
            // 
            DG_TafsilGuid.DataPropertyName = "TafsilGuid";
            DG_TafsilGuid.HeaderText = "TafsilGuid";
            DG_TafsilGuid.Name = "DG_TafsilGuid";
            DG_TafsilGuid.ReadOnly = true;
            DG_TafsilGuid.Visible = false;
            // 
            // MoeinCode
            // 
            MoeinCode.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            MoeinCode.DataPropertyName = "MoeinCode";
            MoeinCode.HeaderText = "[کد معین]";
            MoeinCode.Name = "MoeinCode";
            MoeinCode.ReadOnly = true;
            MoeinCode.Width = 78;
            // 
            // MoeinNameDataGridViewTextBoxColumn
            // 
            MoeinNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            MoeinNameDataGridViewTextBoxColumn.DataPropertyName = "MoeinName";
            MoeinNameDataGridViewTextBoxColumn.HeaderText = "[نام معین]";
            MoeinNameDataGridViewTextBoxColumn.Name = "MoeinNameDataGridViewTextBoxColumn";
            MoeinNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // TafsilCodeDataGridViewTextBoxColumn
            // 
            TafsilCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            TafsilCodeDataGridViewTextBoxColumn.DataPropertyName = "TafsilCode";
            TafsilCodeDataGridViewTextBoxColumn.HeaderText = "[کد تفصیلی]";
            TafsilCodeDataGridViewTextBoxColumn.Name = "TafsilCodeDataGridViewTextBoxColumn";
            TafsilCodeDataGridViewTextBoxColumn.ReadOnly = true;
            TafsilCodeDataGridViewTextBoxColumn.Width = 91;
            // 
            // TafsilNameDataGridViewTextBoxColumn
            // 
            TafsilNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            TafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            TafsilNameDataGridViewTextBoxColumn.HeaderText = "[نام حساب]";
            TafsilNameDataGridViewTextBoxColumn.Name = "TafsilNameDataGridViewTextBoxColumn";
            TafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // CountFDDataGridViewTextBoxColumn
            // 
            CountFDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            CountFDDataGridViewTextBoxColumn.DataPropertyName = "Count_FD";
            dataGridViewCellStyle1.Format = "N0";
            CountFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            CountFDDataGridViewTextBoxColumn.HeaderText = "[تعداد ا.د]";
            CountFDDataGridViewTextBoxColumn.Name = "CountFDDataGridViewTextBoxColumn";
            CountFDDataGridViewTextBoxColumn.ReadOnly = true;
            CountFDDataGridViewTextBoxColumn.Visible = false;
            CountFDDataGridViewTextBoxColumn.Width = 78;
            // 
            // DebitFDDataGridViewTextBoxColumn
            // 
            DebitFDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DebitFDDataGridViewTextBoxColumn.DataPropertyName = "Debit_FD";
            dataGridViewCellStyle2.Format = "N0";
            DebitFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            DebitFDDataGridViewTextBoxColumn.HeaderText = "[بدهکار ا.د]";
            DebitFDDataGridViewTextBoxColumn.Name = "DebitFDDataGridViewTextBoxColumn";
            DebitFDDataGridViewTextBoxColumn.ReadOnly = true;
            DebitFDDataGridViewTextBoxColumn.Visible = false;
            DebitFDDataGridViewTextBoxColumn.Width = 85;
            // 
            // CreditFDDataGridViewTextBoxColumn
            // 
            CreditFDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            CreditFDDataGridViewTextBoxColumn.DataPropertyName = "Credit_FD";
            dataGridViewCellStyle3.Format = "N0";
            CreditFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            CreditFDDataGridViewTextBoxColumn.HeaderText = "[بستانکار ا.د]";
            CreditFDDataGridViewTextBoxColumn.Name = "CreditFDDataGridViewTextBoxColumn";
            CreditFDDataGridViewTextBoxColumn.ReadOnly = true;
            CreditFDDataGridViewTextBoxColumn.Visible = false;
            CreditFDDataGridViewTextBoxColumn.Width = 93;
            // 
            // CountTDDataGridViewTextBoxColumn
            // 
            CountTDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            CountTDDataGridViewTextBoxColumn.DataPropertyName = "Count_TD";
            dataGridViewCellStyle4.ForeColor = Color.Blue;
            dataGridViewCellStyle4.Format = "N0";
            CountTDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            CountTDDataGridViewTextBoxColumn.HeaderText = "[تعداد ط.د]";
            CountTDDataGridViewTextBoxColumn.Name = "CountTDDataGridViewTextBoxColumn";
            CountTDDataGridViewTextBoxColumn.ReadOnly = true;
            CountTDDataGridViewTextBoxColumn.Width = 82;
            // 
            // DGBed_T
            // 
            DGBed_T.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGBed_T.DataPropertyName = "Debit_TD";
            dataGridViewCellStyle5.ForeColor = Color.Green;
            dataGridViewCellStyle5.Format = "N0";
            DGBed_T.DefaultCellStyle = dataGridViewCellStyle5;
            DGBed_T.HeaderText = "[بدهکار ط.د]";
            DGBed_T.Name = "DGBed_T";
            DGBed_T.ReadOnly = true;
            DGBed_T.Width = 89;
            // 
            // DGBes_T
            // 
            DGBes_T.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGBes_T.DataPropertyName = "Credit_TD";
            dataGridViewCellStyle6.ForeColor = Color.Red;
            dataGridViewCellStyle6.Format = "N0";
            DGBes_T.DefaultCellStyle = dataGridViewCellStyle6;
            DGBes_T.HeaderText = "[بستانکار ط.د]";
            DGBes_T.Name = "DGBes_T";
            DGBes_T.ReadOnly = true;
            DGBes_T.Width = 97;
            // 
            // CountEDDataGridViewTextBoxColumn
            // 
            CountEDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            CountEDDataGridViewTextBoxColumn.DataPropertyName = "Count_ED";
            dataGridViewCellStyle7.Format = "N0";
            CountEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
            CountEDDataGridViewTextBoxColumn.HeaderText = "[تعداد پ.د]";
            CountEDDataGridViewTextBoxColumn.Name = "CountEDDataGridViewTextBoxColumn";
            CountEDDataGridViewTextBoxColumn.ReadOnly = true;
            CountEDDataGridViewTextBoxColumn.Visible = false;
            CountEDDataGridViewTextBoxColumn.Width = 84;
            // 
            // DebitEDDataGridViewTextBoxColumn
            // 
            DebitEDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DebitEDDataGridViewTextBoxColumn.DataPropertyName = "Debit_ED";
            dataGridViewCellStyle8.Format = "N0";
            DebitEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle8;
            DebitEDDataGridViewTextBoxColumn.HeaderText = "[بدهکار پ.د]";
            DebitEDDataGridViewTextBoxColumn.Name = "DebitEDDataGridViewTextBoxColumn";
            DebitEDDataGridViewTextBoxColumn.ReadOnly = true;
            DebitEDDataGridViewTextBoxColumn.Visible = false;
            DebitEDDataGridViewTextBoxColumn.Width = 91;
            // 
            // CreditEDDataGridViewTextBoxColumn
            // 
            CreditEDDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            CreditEDDataGridViewTextBoxColumn.DataPropertyName = "Credit_ED";
            dataGridViewCellStyle9.Format = "N0";
            CreditEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle9;
            CreditEDDataGridViewTextBoxColumn.HeaderText = "[بستانکار پ.د]";
            CreditEDDataGridViewTextBoxColumn.Name = "CreditEDDataGridViewTextBoxColumn";
            CreditEDDataGridViewTextBoxColumn.ReadOnly = true;
            CreditEDDataGridViewTextBoxColumn.Visible = false;
            CreditEDDataGridViewTextBoxColumn.Width = 99;
            // 
            // MoeinAccountDataGridViewTextBoxColumn
            // 
            MoeinAccountDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            MoeinAccountDataGridViewTextBoxColumn.DataPropertyName = "MoeinAccount";
            dataGridViewCellStyle10.Format = "N0";
            MoeinAccountDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle10;
            MoeinAccountDataGridViewTextBoxColumn.HeaderText = "[مانده فعلی معین]";
            MoeinAccountDataGridViewTextBoxColumn.Name = "MoeinAccountDataGridViewTextBoxColumn";
            MoeinAccountDataGridViewTextBoxColumn.ReadOnly = true;
            MoeinAccountDataGridViewTextBoxColumn.Visible = false;
            MoeinAccountDataGridViewTextBoxColumn.Width = 119;
            // 
            // TafsilAccountDataGridViewTextBoxColumn
            // 
            TafsilAccountDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            TafsilAccountDataGridViewTextBoxColumn.DataPropertyName = "TafsilAccount";
            dataGridViewCellStyle11.Format = "N0";
            TafsilAccountDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle11;
            TafsilAccountDataGridViewTextBoxColumn.HeaderText = "[مانده فعلی تفصیل]";
            TafsilAccountDataGridViewTextBoxColumn.Name = "TafsilAccountDataGridViewTextBoxColumn";
            TafsilAccountDataGridViewTextBoxColumn.ReadOnly = true;
            TafsilAccountDataGridViewTextBoxColumn.Visible = false;
            TafsilAccountDataGridViewTextBoxColumn.Width = 125;
            // 
            // FRMRPT_TajmieTafsili
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(895, 428);
            Controls.Add(LBLBes);
            Controls.Add(LBLBed);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Controls.Add(LBLSearch);
            Controls.Add(TXTSearch);
            Controls.Add(BTNPrint);
            Controls.Add(DGrid);
            Font = new Font("Tahoma", 8.25F);
            KeyPreview = true;
            MinimizeBox = false;
            Name = "FRMRPT_TajmieTafsili";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش تجمعی حسابهای تفصیلی]";
            WindowState = FormWindowState.Maximized;
            FormClosing += FRMRPT_TajmieTafsili_FormClosing;
            Load += FRMRPT_TajmieTafsili_Load;
            KeyDown += FRMRPT_TajmieTafsili_KeyDown;
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)SPRPTTajmieTafsiliBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
