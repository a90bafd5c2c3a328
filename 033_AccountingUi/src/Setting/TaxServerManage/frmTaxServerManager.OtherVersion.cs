/*
 * Lets the user edit a list of URL strings and pick one as the default. The constructor keeps the
 * caller's list and main URL and starts a background load. Each add or delete changes ListTaxUrl,
 * cancels the previous load through _loadToken and starts a new one. LoadDataAsync wraps each
 * string in TaxDefaultUrl and binds the result on the UI thread. CurrentChanged keeps CurrentItem
 * in step with the grid for delete and select-default. Selecting sets MainUrl and closes with OK,
 * while Escape closes with Cancel.
 */
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.TaxServerManage;

public partial class frmTaxServerManager : FormCustom.Cache.CacheBaseForm
{
    // Flag to prevent access to disposed members
    private bool _isDisposed;
    /// <summary>
    /// The field is replaced on every add or delete and cancelled and cleared on dispose. The
    /// constructor's first load does not use it.
    /// </summary>
    private CancellationTokenSource? _loadToken = new CancellationTokenSource();

    // Expose a read-only property to check disposal state
    public new bool IsDisposed => _isDisposed || base.IsDisposed;
    // Override Dispose method to ensure proper cleanup
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Makes repeated calls, such as the one from FormClosed, do nothing.
            if (_isDisposed)
                return;
            _isDisposed = true;
            // Cancel any pending load operation
            _loadToken?.Cancel();
            // Cancelling tells any running LoadDataAsync to stop before it touches the disposed
            // grid.
            _loadToken = null;

            // Dispose of any resources that need to be disposed
            components?.Dispose();

            // Call the base class's Dispose method
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    /// <summary>
    /// The row under the binding source's cursor. It is null when no row is current and is set only
    /// by CurrentChanged.
    /// </summary>
    public TaxDefaultUrl? CurrentItem { get; private set; }
    /// <summary>
    /// Runs on the thread pool. It builds the rows before any UI access. It then polls every 100 ms
    /// until the window handle exists, because BeginInvoke needs one. Disposal and cancellation are
    /// checked again inside the callback, because the callback runs later.
    /// </summary>
    async Task LoadDataAsync(CancellationToken token = default)
    {
        try
        {
            var items = new List<TaxDefaultUrl>();
            // A null or empty list gives an empty grid.
            if (ListTaxUrl is not null && ListTaxUrl.Any())
                foreach (var url in ListTaxUrl)
                    items.Add(new TaxDefaultUrl(url));
            if (IsDisposed || token.IsCancellationRequested)
                return;
            while (!IsHandleCreated)
            {
                await Task.Delay(100); // Wait until the handle is created
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            if (IsDisposed || token.IsCancellationRequested)
                return;
            _ = BeginInvoke(() =>
            {
                // Check if the form is still alive before updating UI
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // TaxDefaultUrl does not override equality, so Distinct compares instances by
                    // reference. Adding "a" twice therefore shows two rows.
                    TaxDefaulUrlBindingSource.DataSource = items?.Distinct().ToSortableBindingList(token);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public List<string> ListTaxUrl { get; set; } = new();
    public string MainUrl { get; private set; } = "";
    public frmTaxServerManager(string contextGuid, List<string> listUrl, string mainUrl) : base(contextGuid)
    {
        try
        {
            // This call is required by the designer.
            InitializeComponent();
            // Add any initialization after the InitializeComponent() call.
            dgvServersList.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
            // The list is shared by reference, so adds and removes here also change the caller's
            // list.
            ListTaxUrl = listUrl;
            MainUrl = mainUrl;
            // This first load gets the default token, so a later cancel cannot stop it.
            _ = Task.Run(() => LoadDataAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btnAddToList_Click(object sender, EventArgs e)
    {
        try
        {
            // Trim is used only for the emptiness test. " x " is stored with its spaces.
            if (string.IsNullOrEmpty(txtNewServer.Text.Trim()))
            {
                this.ShowError("برای افزودن مورد جدید باید ابتدا متن را وارد کنید", "خطا");
                return;
            }
            ListTaxUrl.Add(txtNewServer.Text);
            txtNewServer.Text = "";
            // The token is copied into a local, so the task keeps its own token even after the
            // field is replaced.
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource();
            var token = _loadToken.Token;
            _ = Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btnDeleteFromList_Click(object sender, EventArgs e)
    {
        try
        {
            if (CurrentItem is null)
            {
                this.ShowError("لطفا برای حذف ابتدا یک ردیف را انتخاب کنید سپس دکمه حذف را فشار دهید", "خطا");
                return;
            }
            // Deleting the current default also clears MainUrl. Remove takes out only the first
            // matching string.
            if (MainUrl == CurrentItem.Url)
                MainUrl = "";
            ListTaxUrl.Remove(CurrentItem.Url);
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource();
            var token = _loadToken.Token;
            _ = Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btnSelectDefaultServer_Click(object sender, EventArgs e)
    {
        try
        {
            if (CurrentItem is null)
            {
                this.ShowError("ردیفی برای انتخاب پیشفرض وجود ندارد", "خطا");
                return;
            }
            // The caller reads MainUrl after an OK result.
            MainUrl = CurrentItem.Url;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void TaxDefaulUrlBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Current is null when the list is empty, which leaves CurrentItem null.
            CurrentItem = (TaxDefaultUrl)TaxDefaulUrlBindingSource.Current;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void dgvServersList_DoubleClick(object sender, EventArgs e)
    {
        btnSelectDefaultServer.PerformClick();
    }

    private void dgvServersList_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Enter is marked handled and then acts like a double-click, choosing the row as
            // default.
            if (e.KeyCode != Keys.Return) return;

            e.Handled = true;
            btnSelectDefaultServer.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void frmTaxServerManager_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    private void frmTaxServerManager_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // The caller sees Cancel, but a delete may already have cleared MainUrl.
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
}
/// <summary>
/// Wraps a string so the grid column can bind to its Url property.
/// </summary>
public class TaxDefaultUrl
{
    public TaxDefaultUrl(string _url)
    {
        Url = _url;
    }
    public string Url { get; private set; }
}
