/*
 * A dialog that edits a list of tax server URLs and picks one as the default. The constructor
 * keeps the caller's list object in ListTaxUrl, so adds and removes change that same list. Each
 * edit starts LoadDataAsync on the thread pool. It builds a de-duplicated row list and binds it on
 * the UI thread through BeginInvoke. CurrentChanged keeps CurrentItem in step with the grid's
 * selected row. The select button, a double click or Enter sets MainUrl and closes with OK, and
 * Escape closes with Cancel.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using AccountingDal.Settings.ApllicationSettings;
using FormCustom;
using PacketParser;
using System.Linq;
using System.Threading.Tasks;
using FormCustom.Cache;

namespace AccountingUi.Setting.TaxServerManage;

public partial class frmTaxServerManager : AccountingBaseForm
{

    #region Event Handlers

    private bool _isDisposed;
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // Cancelling keeps a load still in flight from binding rows to a disposed form.
            _loadToken?.Cancel();
            _loadToken?.Dispose();
            _loadToken = null;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }

    }
    /// <summary>
    /// Replaced before each reload started by an edit, so only the newest of those loads can bind.
    /// </summary>
    private CancellationTokenSource _loadToken = new CancellationTokenSource();

    #endregion


    #region Methods
    private async Task LoadDataAsync(CancellationToken token = default)
    {
        try
        {
            var ls = new List<TaxDefaultUrl>();
            // A null or empty list leaves ls empty, which clears the grid.
            if ((ListTaxUrl?.Any() ?? false))
                foreach (var url in ListTaxUrl)
                    if (!ls.Select(q => q.Url).Contains(url))
                        ls.Add(new TaxDefaultUrl(url));

            if (IsDisposed || token.IsCancellationRequested) return;

            // BeginInvoke needs a window handle, and the constructor starts the load before the
            // form is shown, so this polls every 100 ms until the handle exists.
            while (!this.IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            // The binding source feeds the grid, so it is changed on the UI thread.
            BeginInvoke(new Action(() =>
            {
                // Checked again because the form may close, or a newer load may cancel this one,
                // between queuing and running.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    // TaxDefaultUrl does not override equality, so Distinct compares references
                    // and removes nothing beyond the earlier check.
                    TaxDefaulUrlBindingSource.DataSource = ls?.Distinct()?.ToSortableBindingList(token); ;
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

    #endregion
    /// <summary>
    /// Set by CurrentChanged, and null when the grid has no current row.
    /// </summary>
    public TaxDefaultUrl CurrentItem { get; private set; }

    #region Properties  
    public List<string> ListTaxUrl { get; set; } = new List<string>();
    /// <summary>
    /// An empty string means no default is chosen.
    /// </summary>
    public string MainUrl { get; private set; } = "";

    #endregion

    #region Constructors
    public frmTaxServerManager(string contextGuid, List<string> listUrl, string mainUrl) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            dgvServersList.Initialize(APPSettings.Font, true);
            ListTaxUrl = listUrl;
            MainUrl = mainUrl;
            // Fire-and-forget; LoadDataAsync logs its own errors.
            _ = Task.Run(() => LoadDataAsync());


        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    #endregion

    #region Event Handlers

    private void btnAddToList_Click(object sender, EventArgs e)
    {
        try
        {
            // Text that is empty or only spaces is refused, but accepted text is added untrimmed.
            if (string.IsNullOrEmpty(txtNewServer.Text.Trim()))
            {
                this.ShowError(PacketParser.Utilities.GetTranslate("برای افزودن مورد جدید باید ابتدا متن را وارد کنید"), "خطا");
                return;
            }
            ListTaxUrl.Add(txtNewServer.Text);
            txtNewServer.Text = "";
            // Cancels the previous token before starting, so an older load cannot bind after this
            // one.
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource();
            var token = _loadToken.Token;
            _ = Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void btnDeleteFromList_Click(object sender, EventArgs e)
    {
        try
        {
            if (CurrentItem == null)
            {
                this.ShowError(PacketParser.Utilities.GetTranslate("لطفا برای حذف ابتدا یک ردیف را انتخاب کنید سپس دکمه حذف را فشار دهید"), "خطا");
                return;
            }

            // Deleting the current default also clears MainUrl.
            if (MainUrl == CurrentItem.Url)
                MainUrl = "";

            // List.Remove drops only the first match, so a URL added twice still shows a row after
            // one delete.
            ListTaxUrl.Remove(CurrentItem.Url);
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource();
            var token = _loadToken.Token;
            _ = Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void btnSelectDefaultServer_Click(object sender, EventArgs e)
    {
        try
        {
            if (CurrentItem == null)
            {
                this.ShowError(PacketParser.Utilities.GetTranslate("ردیفی برای انتخاب پیشفرض وجود ندارد"), "خطا");
                return;
            }
            // OK tells a ShowDialog caller to read MainUrl.
            MainUrl = CurrentItem.Url;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void TaxDefaulUrlBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // An empty grid has no current item, which leaves CurrentItem null, so delete and
            // select show their error messages.
            CurrentItem = ((TaxDefaultUrl)TaxDefaulUrlBindingSource.Current);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }


    private void dgvServersList_DoubleClick(object sender, EventArgs e)
    {
        // A double click goes through the same checks as the select button.
        btnSelectDefaultServer.PerformClick();
    }

    private void dgvServersList_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Enter) return;
            // Marking the key handled stops the grid's usual move to the next row on Enter.
            e.Handled = true;
            btnSelectDefaultServer.PerformClick();


        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void frmTaxServerManager_FormClosed(object sender, FormClosedEventArgs e)
    {
        // The form disposes itself on close, but MainUrl and ListTaxUrl are plain properties and
        // can still be read afterwards.
        Dispose(true);
    }
    private void frmTaxServerManager_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Escape) return;
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    #endregion
}
