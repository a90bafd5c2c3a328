/*
 * Lists mismatch records of type clsMoghayerat37 in a read-only grid and lets the user open the
 * document behind a row to correct it. Rows come either from the list given to the constructor or,
 * when that is null, from clsMoghayerat37.GetAllAsync. LoadDataAsync runs on a thread-pool task
 * shown by a Waiter and hands the rows to the UI thread through BeginInvoke. Double-click or Enter
 * calls PreviewAsync, which chooses an editor form by SanadType1; if that editor returns OK, the
 * cached list is cleared and reloaded. The fields _lst, _loadDataToken and _isDisposed are shared
 * between the UI thread and the load task.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Hesab.ErrorForms;

public class frmMoghayerat37 : AccountingBaseForm
{
    public frmMoghayerat37(string contextGuid, List<AccountingDal.Fendador.clsMoghayerat37> list) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            // Setting both gradient colors to IndianRed overrides the color-scheme parts that
            // InitializeComponent assigned, so this must run after it.
            panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
            panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;

            _lst = list;

            // Any earlier load is cancelled first. The new token also cancels itself after 60000
            // ms, so a load still waiting at 60 seconds stops at its next check.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            _ = new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Null means the next LoadDataAsync must fetch the rows; otherwise the rows held here are
    /// bound as they are.
    /// </summary>
    private IEnumerable<AccountingDal.Fendador.clsMoghayerat37>? _lst;
    private CancellationTokenSource? _loadDataToken;
    /// <summary>
    /// This is set at the start of Dispose, so the load task sees the form as gone even before the
    /// base flag changes.
    /// </summary>
    private bool _isDisposed;

    private System.ComponentModel.IContainer? components;
    private DevComponents.DotNetBar.PanelEx panelEx1 = null!;
    private Label label1 = null!;
    protected DataGridView DGrid = null!;
    private BindingSource MoghayeratErrorViewBindingSource = null!;
    private DataGridViewTextBoxColumn sanadType1ForDisplayDataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn tafsilName1DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn sanadType2ForDisplayDataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn tafsilName2DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn sanadGuid1DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn sanadType1DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn tafsilGuid1DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn tafsilGuid2DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn sanadType2DataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn = null!;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1 = null!;
    private LinkLabel lblLink = null!;
    private Label label3 = null!;

    /// <summary>
    /// Because this is declared with new, it is only consulted when called through this class's
    /// type; the load task's checks use it.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    public AccountingDal.Fendador.clsMoghayerat37? SelectedItem { get; private set; }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Makes Dispose safe to call repeatedly; FormClosed calls Dispose, and the framework
            // may call it again.
            if (_isDisposed) return;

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
            Serilog.Log.Error(ex, "");
        }
    }

    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;

            // The fetch happens only when _lst is null: on the first load with a supplied list it
            // is skipped, and after PreviewAsync clears _lst it runs.
            _lst ??= await AccountingDal.Fendador.clsMoghayerat37.GetAllAsync(ContextGuid);

            if (IsDisposed || token.IsCancellationRequested) return;


            // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
            // exists, the form is disposed or the token is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            // Binding must happen on the UI thread. The check is repeated because the form may
            // close between posting and running the delegate.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    MoghayeratErrorViewBindingSource.DataSource = _lst;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// For a SanadType1 that matches no case, result stays Cancel, so nothing is reloaded and only
    /// the focus moves back to the grid.
    /// </summary>
    private async Task PreviewAsync()
    {
        try
        {
            if (SelectedItem is null) return;

            var result = DialogResult.Cancel;
            switch (SelectedItem.SanadType1)
            {
                case Document.Reception:
                    var reception = await ReceptionBusiness.GetAsync(ContextGuid,
                                                                     SelectedItem.SanadGuid1, system);
                    // A missing record shows an error and returns early, which also skips the
                    // reload and the refocus below.
                    if (reception is null)
                    {
                        await this.ShowErrorAsync(Utilities.GetTranslate("دریافت مورد نظر یافت نشد"), @"خطا");
                        return;
                    }

                    result = await new AccountingUi.Khazane.frmKhazane(ContextGuid, reception).ShowAsync(this);

                    break;
                case Document.Pardakht_Naghdi:
                    var pardakht = await PardakhtBusiness.GetAsync(ContextGuid,
                                                                   SelectedItem.SanadGuid1);
                    if (pardakht is null)
                    {
                        await this.ShowErrorAsync(Utilities.GetTranslate("دریافت مورد نظر یافت نشد"), @"خطا");
                        return;
                    }

                    result = await new AccountingUi.Khazane.frmKhazane(ContextGuid, pardakht).ShowAsync(this);
                    break;
                // All of these order-like document types open the same factor editor; the order is
                // looked up by both the document guid and its type.
                case Document.Factor_Foroosh:
                case Document.Bargashti_Kharid:
                case Document.Factor_Kharid:
                case Document.barGashty_foroosh:
                case Document.Havale_anbar_be_anbar:
                case Document.havale_ersal:
                case Document.havale_daryafty:
                case Document.HavalehAnbar:
                case Document.VoruodHavaleAnbar2:
                    var orderBusiness = await OrderBusiness.GetAsync(ContextGuid,
                                                                     SelectedItem.SanadGuid1,
                                                                     SelectedItem.SanadType1);
                    if (orderBusiness is null)
                    {
                        await this.ShowErrorAsync(Utilities.GetTranslate("فاکتور مورد نظر یافت نشد"), @"خطا");
                        return;
                    }


                    result = await new AccountingUi.factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, orderBusiness, null).ShowAsync(this);
                    break;
            }

            // OK means the document may have changed. Clearing _lst makes the new load refetch,
            // and replacing the token cancels any load still running.
            if (result == DialogResult.OK)
            {
                _lst = null;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
            }

            DGrid.Focus();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose();
    }

    private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // The cast takes the grid's current row; when the list is empty Current is null, so
            // SelectedItem becomes null and PreviewAsync does nothing.
            SelectedItem = (AccountingDal.Fendador.clsMoghayerat37)MoghayeratErrorViewBindingSource.Current;
        }

        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// PreviewAsync catches and logs its own exceptions, so this async void handler does not let
    /// them escape.
    /// </summary>
    private async void DGrid_DoubleClick(object? sender, EventArgs e)
    {
        await PreviewAsync();
    }

    private async void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Only Enter opens the document. Marking the key handled keeps the grid from acting on
            // it as well.
            if (e.KeyCode != Keys.Return)
                return;
            e.Handled = true;
            await PreviewAsync();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // UseShellExecute lets the shell open the link text with the default handler.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(lblLink.Text) { UseShellExecute = true });
    }

    /// <summary>
    /// AutoGenerateColumns is off, so each column binds by its DataPropertyName. The hidden columns
    /// hold guid, type, date and context values, and Price is shown with N0 grouping and no
    /// decimals.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        panelEx1 = new DevComponents.DotNetBar.PanelEx();
        lblLink = new LinkLabel();
        label3 = new Label();
        label1 = new Label();
        DGrid = new DataGridView();
        sanadType1ForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        id2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        priceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        tafsilName1DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadType2ForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        tafsilName2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadGuid1DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadType1DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        tafsilGuid1DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        tafsilGuid2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadType2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        MoghayeratErrorViewBindingSource = new BindingSource(components);
        panelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
        SuspendLayout();
        // 
        // panelEx1
        // 
        panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        panelEx1.Controls.Add(lblLink);
        panelEx1.Controls.Add(label3);
        panelEx1.Controls.Add(label1);
        panelEx1.Controls.Add(DGrid);
        panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        panelEx1.Dock = DockStyle.Fill;
        panelEx1.Location = new System.Drawing.Point(0, 0);
        panelEx1.Margin = new Padding(4, 3, 4, 3);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new System.Drawing.Size(1112, 450);
        panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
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
        lblLink.Font = new System.Drawing.Font("B Titr", 10.25f, System.Drawing.FontStyle.Bold);
        lblLink.ForeColor = System.Drawing.Color.Black;
        lblLink.LinkColor = System.Drawing.Color.Black;
        lblLink.Location = new System.Drawing.Point(705, 92);
        lblLink.Name = "lblLink";
        lblLink.Size = new System.Drawing.Size(282, 24);
        lblLink.TabIndex = 30;
        lblLink.TabStop = true;
        lblLink.Text = "https://help.example/docs/code-37";
        lblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        lblLink.LinkClicked += lblLink_LinkClicked;
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label3.AutoSize = true;
        label3.Font = new System.Drawing.Font("B Titr", 10.25f, System.Drawing.FontStyle.Bold);
        label3.ForeColor = System.Drawing.Color.Black;
        label3.Location = new System.Drawing.Point(985, 92);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(117, 24);
        label3.TabIndex = 31;
        label3.Text = "[لینک فایل آموزشی:]";
        label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label1.Font = new System.Drawing.Font("B Titr", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)178);
        label1.ForeColor = System.Drawing.Color.Black;
        label1.Location = new System.Drawing.Point(14, 9);
        label1.Margin = new Padding(4, 0, 4, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(1084, 66);
        label1.TabIndex = 22;
        label1.Text = "[مغایرت کد 37\r\nعدم تطابق بین طرف حساب فاکتور و طرف حساب برگه پیوست شده]";
        label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
            sanadType1ForDisplayDataGridViewTextBoxColumn,
            dateShDataGridViewTextBoxColumn,
            id2DataGridViewTextBoxColumn,
            priceDataGridViewTextBoxColumn,
            tafsilName1DataGridViewTextBoxColumn,
            sanadType2ForDisplayDataGridViewTextBoxColumn,
            tafsilName2DataGridViewTextBoxColumn,
            sanadGuid1DataGridViewTextBoxColumn,
            sanadType1DataGridViewTextBoxColumn,
            tafsilGuid1DataGridViewTextBoxColumn,
            tafsilGuid2DataGridViewTextBoxColumn,
            sanadType2DataGridViewTextBoxColumn,
            dateMDataGridViewTextBoxColumn,
            dataGridViewTextBoxColumn1
        });
        DGrid.DataSource = MoghayeratErrorViewBindingSource;
        DGrid.Location = new System.Drawing.Point(14, 119);
        DGrid.Margin = new Padding(4, 3, 4, 3);
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RowHeadersVisible = false;
        DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new System.Drawing.Size(1084, 328);
        DGrid.TabIndex = 18;
        DGrid.DoubleClick += DGrid_DoubleClick;
        DGrid.KeyDown += DGrid_KeyDown;
        // 
        // sanadType1ForDisplayDataGridViewTextBoxColumn
        // 
        sanadType1ForDisplayDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        sanadType1ForDisplayDataGridViewTextBoxColumn.DataPropertyName = "SanadType1ForDisplay";
        sanadType1ForDisplayDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
        sanadType1ForDisplayDataGridViewTextBoxColumn.Name = "sanadType1ForDisplayDataGridViewTextBoxColumn";
        sanadType1ForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
        sanadType1ForDisplayDataGridViewTextBoxColumn.Width = 79;
        // 
        // dateShDataGridViewTextBoxColumn
        // 
        dateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
        dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
        dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
        dateShDataGridViewTextBoxColumn.ReadOnly = true;
        dateShDataGridViewTextBoxColumn.Width = 68;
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
        // priceDataGridViewTextBoxColumn
        // 
        priceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
        dataGridViewCellStyle1.Format = "N0";
        dataGridViewCellStyle1.NullValue = null;
        priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
        priceDataGridViewTextBoxColumn.HeaderText = "[جمع]";
        priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
        priceDataGridViewTextBoxColumn.ReadOnly = true;
        priceDataGridViewTextBoxColumn.Width = 64;
        // 
        // tafsilName1DataGridViewTextBoxColumn
        // 
        tafsilName1DataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        tafsilName1DataGridViewTextBoxColumn.DataPropertyName = "TafsilName1";
        tafsilName1DataGridViewTextBoxColumn.HeaderText = "[طرف حساب]";
        tafsilName1DataGridViewTextBoxColumn.Name = "tafsilName1DataGridViewTextBoxColumn";
        tafsilName1DataGridViewTextBoxColumn.ReadOnly = true;
        tafsilName1DataGridViewTextBoxColumn.Width = 97;
        // 
        // sanadType2ForDisplayDataGridViewTextBoxColumn
        // 
        sanadType2ForDisplayDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        sanadType2ForDisplayDataGridViewTextBoxColumn.DataPropertyName = "SanadType2ForDisplay";
        sanadType2ForDisplayDataGridViewTextBoxColumn.HeaderText = "[نوع سند پیوست]";
        sanadType2ForDisplayDataGridViewTextBoxColumn.Name = "sanadType2ForDisplayDataGridViewTextBoxColumn";
        sanadType2ForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
        sanadType2ForDisplayDataGridViewTextBoxColumn.Width = 115;
        // 
        // tafsilName2DataGridViewTextBoxColumn
        // 
        tafsilName2DataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        tafsilName2DataGridViewTextBoxColumn.DataPropertyName = "TafsilName2";
        tafsilName2DataGridViewTextBoxColumn.HeaderText = "[طرف حساب پیوست]";
        tafsilName2DataGridViewTextBoxColumn.Name = "tafsilName2DataGridViewTextBoxColumn";
        tafsilName2DataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // sanadGuid1DataGridViewTextBoxColumn
        // 
        sanadGuid1DataGridViewTextBoxColumn.DataPropertyName = "SanadGuid1";
        sanadGuid1DataGridViewTextBoxColumn.HeaderText = "SanadGuid1";
        sanadGuid1DataGridViewTextBoxColumn.Name = "sanadGuid1DataGridViewTextBoxColumn";
        sanadGuid1DataGridViewTextBoxColumn.ReadOnly = true;
        sanadGuid1DataGridViewTextBoxColumn.Visible = false;
        // 
        // sanadType1DataGridViewTextBoxColumn
        // 
        sanadType1DataGridViewTextBoxColumn.DataPropertyName = "SanadType1";
        sanadType1DataGridViewTextBoxColumn.HeaderText = "SanadType1";
        sanadType1DataGridViewTextBoxColumn.Name = "sanadType1DataGridViewTextBoxColumn";
        sanadType1DataGridViewTextBoxColumn.ReadOnly = true;
        sanadType1DataGridViewTextBoxColumn.Visible = false;
        // 
        // tafsilGuid1DataGridViewTextBoxColumn
        // 
        tafsilGuid1DataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid1";
        tafsilGuid1DataGridViewTextBoxColumn.HeaderText = "TafsilGuid1";
        tafsilGuid1DataGridViewTextBoxColumn.Name = "tafsilGuid1DataGridViewTextBoxColumn";
        tafsilGuid1DataGridViewTextBoxColumn.ReadOnly = true;
        tafsilGuid1DataGridViewTextBoxColumn.Visible = false;
        // 
        // tafsilGuid2DataGridViewTextBoxColumn
        // 
        tafsilGuid2DataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid2";
        tafsilGuid2DataGridViewTextBoxColumn.HeaderText = "TafsilGuid2";
        tafsilGuid2DataGridViewTextBoxColumn.Name = "tafsilGuid2DataGridViewTextBoxColumn";
        tafsilGuid2DataGridViewTextBoxColumn.ReadOnly = true;
        tafsilGuid2DataGridViewTextBoxColumn.Visible = false;
        // 
        // sanadType2DataGridViewTextBoxColumn
        // 
        sanadType2DataGridViewTextBoxColumn.DataPropertyName = "SanadType2";
        sanadType2DataGridViewTextBoxColumn.HeaderText = "SanadType2";
        sanadType2DataGridViewTextBoxColumn.Name = "sanadType2DataGridViewTextBoxColumn";
        sanadType2DataGridViewTextBoxColumn.ReadOnly = true;
        sanadType2DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateMDataGridViewTextBoxColumn
        // 
        dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
        dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
        dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
        dateMDataGridViewTextBoxColumn.ReadOnly = true;
        dateMDataGridViewTextBoxColumn.Visible = false;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.DataPropertyName = "ContextGuid";
        dataGridViewTextBoxColumn1.HeaderText = "ContextGuid";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.ReadOnly = true;
        dataGridViewTextBoxColumn1.Visible = false;
        // 
        // MoghayeratErrorViewBindingSource
        // 
        MoghayeratErrorViewBindingSource.DataSource = typeof(AccountingDal.Fendador.clsMoghayerat37);
        MoghayeratErrorViewBindingSource.CurrentChanged += MoghayeratErrorViewBindingSource_CurrentChanged;
        // 
        // frmMoghayerat37
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1112, 450);
        ControlBox = false;
        Controls.Add(panelEx1);
        FormBorderStyle = FormBorderStyle.None;
        Margin = new Padding(5, 3, 5, 3);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmMoghayerat37";
        FormClosed += frmMoghayerat24_FormClosed;
        panelEx1.ResumeLayout(false);
        panelEx1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
        ResumeLayout(false);
    }
}
