using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using FormCustom;
using FormCustom.CurrencyTextBox;
using Serilog;

namespace AccountingUi.Report
{
    /// <summary>
    /// What the code-built report windows share (DaftarMoein, FRMRozname, FRMRoznameKol, FRMTarazeHesab,
    /// FRMGardeshArzi, FRMTarazTest, FRMRPT_TafsilMoeins, MoeinTafsilReportForm, FRMBedehiGeneration,
    /// FRMLastTransaction, FRMRecovery, FRMTozieeList_Main, FRMRPTGENMain, frmResidMainNew, FRMFilter_Hesab): the read-only grid of the rows, its number columns in one format and its key
    /// column hidden, the label of the totals under it where asked, the filter strip over it (the pickers, two dates
    /// and Show, F5), the actions on the chosen row (a button, a key, a double click), the window's look, Escape
    /// closes, and the rows loaded when the window opens.
    /// </summary>
    public abstract class ReportGridForm : AccountingBaseForm
    {
        protected readonly DataGridView DGrid;
        protected readonly Label LBLSum;
        private FlowLayoutPanel _buttons;
        private CancellationTokenSource _loadToken = new CancellationTokenSource();

        /// <summary>Cancelled when the window closes or Show reads again.</summary>
        protected CancellationToken LoadToken => _loadToken.Token;

        public IMenuAccess Access { get; }

        /// <param name="numberFormat">the format of the decimal (and double) columns the grid makes from the rows (null: none)</param>
        /// <param name="withSum">a label of the totals under the grid</param>
        /// <param name="hiddenColumn">the rows' key or item, kept out of sight</param>
        protected ReportGridForm(string contextGuid, IMenuAccess access, string title, int width, int height, string numberFormat,
            bool withSum, bool autoGenerateColumns = true, bool centerParent = true, string hiddenColumn = null) : base(contextGuid)
        {
            Access = access;
            DGrid = ListFormParts.NewGrid(autoGenerateColumns);
            if (numberFormat != null || hiddenColumn != null)
                DGrid.DataBindingComplete += (s, e) =>
                {
                    if (hiddenColumn != null && DGrid.Columns[hiddenColumn] is DataGridViewColumn c)
                        c.Visible = false;
                    if (numberFormat != null)
                        foreach (DataGridViewColumn column in DGrid.Columns)
                            if (column.ValueType == typeof(decimal) || column.ValueType == typeof(double))
                                column.DefaultCellStyle.Format = numberFormat;
                };
            Controls.Add(DGrid);
            if (withSum)
            {
                LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
                Controls.Add(LBLSum);
            }
            ListFormParts.SetLook(this, title, width, height, centerParent);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>The totals label: each title translated, then its value, four spaces between them.</summary>
        protected void ShowSums(params (string Title, string Value)[] sums)
        {
            var parts = new string[sums.Length];
            for (var i = 0; i < sums.Length; i++)
                parts[i] = PacketParser.Utilities.GetTranslate(sums[i].Title) + ": " + sums[i].Value;
            LBLSum.Text = string.Join("    ", parts);
        }

        /// <summary>
        /// The filter strip over the grid: each picker after its label, the two dates (from the year's start to today
        /// at first) and Show (F5), which cancels the read before it and reads the rows between the two dates (the
        /// second to its day's end).
        /// </summary>
        protected void AddFilterStrip(Func<DateTime, DateTime, CancellationToken, Task> show, params (string Label, Control Picker)[] pickers)
        {
            var txtDate1 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(new DateTime(DateTime.Today.Year, 1, 1)) };
            var txtDate2 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(DateTime.Today) };

            async Task Show()
            {
                try
                {
                    _loadToken.Cancel();
                    _loadToken = new CancellationTokenSource();
                    await show(txtDate1.MiladiDate.Date, txtDate2.MiladiDate.Date.AddDays(1).AddTicks(-1), _loadToken.Token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            var btnShow = ListFormParts.NewButton("نمایش (F5)");
            btnShow.Click += async (s, e) => await Show();
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            foreach (var (label, picker) in pickers)
                top.Controls.AddRange(new Control[] { new Label { Text = PacketParser.Utilities.GetTranslate(label), AutoSize = true }, picker });
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), AutoSize = true }, txtDate1,
                new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), AutoSize = true }, txtDate2, btnShow
            });
            Controls.Add(top);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.F5)
                    return;
                e.Handled = true;
                await Show();
            };
        }

        /// <summary>
        /// An action on the window's rows: a button of that text in the bar under the grid (none where null), the key
        /// and, where asked, a double click on a row start it.
        /// </summary>
        protected void AddAction(string buttonText, Keys key, Func<Task> action, bool onDoubleClick = false)
        {
            async Task Run()
            {
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            if (buttonText != null)
            {
                if (_buttons == null)
                {
                    _buttons = ListFormParts.NewButtonBar();
                    Controls.Add(_buttons);
                }
                var button = ListFormParts.NewButton(buttonText);
                button.Click += async (s, e) => await Run();
                _buttons.Controls.Add(button);
            }
            if (onDoubleClick)
                DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await Run(); };
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode != key)
                    return;
                e.Handled = true;
                await Run();
            };
        }

        /// <summary>Fills the window (the grid, or what to choose from); when it opens and after a change.</summary>
        protected abstract Task LoadReportAsync();

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await ReloadAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _loadToken?.Cancel();
            base.Dispose(disposing);
        }

        protected async Task ReloadAsync()
        {
            try
            {
                await LoadReportAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
