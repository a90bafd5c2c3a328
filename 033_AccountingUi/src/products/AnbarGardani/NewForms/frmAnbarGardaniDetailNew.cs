/*
 * Shows and edits the detail rows of one PrdAnbarGardaniBusiness sheet held in _cls in a WinForms
 * form, with a header area, depot and group filters and a grid. SetDataAsync starts the group,
 * depot and access loads in parallel and then fills the header labels. Each async method follows
 * one pattern: it does its work off the UI thread, checks IsDisposed and its token, polls until
 * the window handle exists, and then posts the control updates with BeginInvoke, checking again
 * inside the callback. Each operation has its own CancellationTokenSource, which is cancelled and
 * replaced when the operation restarts and cancelled and disposed in Dispose.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.AnbarGardani;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.Products.AnbarGardani.NewForms;

public partial class frmAnbarGardaniDetailNew : AccountingBaseForm
{
    /// <summary>
    /// One CancellationTokenSource per background operation. Restarting an operation cancels the
    /// previous source first, so only the newest run of each operation can still reach the UI.
    /// </summary>
    private CancellationTokenSource _refreshLableToken;
    private CancellationTokenSource _searchToken;
    private CancellationTokenSource _checkacttoken;
    private CancellationTokenSource _setDataToken;
    private CancellationTokenSource _loadGroupToken;
    private CancellationTokenSource _loadDepotToken;
    private CancellationTokenSource _loadDetailsToken;
    private CancellationTokenSource _accessToken;
    /// <summary>
    /// Backing flag for Modified; read and written only through that property so the title marker
    /// stays in step.
    /// </summary>
    private bool _modified;
    private bool _isLoad;
    private bool _isDisposed;
    /// <summary>
    /// Read-only view of _cls, the sheet whose header and details this form shows.
    /// </summary>
    public PrdAnbarGardaniBusiness AnbarGardaniItem { get { return _cls; } }
    public PrdAnbarGardaniDetBusiness CurrentDetail { get; private set; }
    private PrdAnbarGardaniBusiness _cls;
    private IEnumerable<PrdGroupBusiness> _listGroup;
    /// <summary>
    /// _listDetAll holds every detail row of the sheet; _filteredList holds the subset from the
    /// last SearchAsync and is what the grid is bound to.
    /// </summary>
    private IEnumerable<PrdAnbarGardaniDetBusiness> _listDetAll;
    private IEnumerable<PrdAnbarGardaniDetBusiness> _filteredList;
    private IContainer components;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem عملیاتToolStripMenuItem;
    private ToolStripMenuItem ارسالودریافتدادههاToolStripMenuItem;
    private UcGroupBox grpPublicInfo;
    internal Label Label1;
    internal Label lblNumber;
    internal Label label3;
    internal Label lblDate;
    internal Label label5;
    internal TextBox txtSanadNo;
    private SanadStatusReport.UcSanadStatusReportSelect ucSanadStatusReportSelect1;
    private PictureBox picPrint;
    private PictureBox picDelete;
    internal TextBox txtDescription;
    internal Label label6;
    private UcGroupBox ucGroupBox1;
    internal Label label7;
    internal Label lblType;
    internal Label label9;
    internal Label label10;
    internal BindingSource ProductGroupBindingSource;
    private BindingSource DepotBindingSource;
    internal BindingSource ProductsAnbarGardaniDetailsBindingSource;
    internal ComboBox cmbDepot;
    internal ComboBox cmbGroup;
    internal Label label11;
    private UcSearchBox txtSearch;
    private UcCheckBox chbEzafe;
    private UcCheckBox chbKasr;
    private UcCheckBox chbTatbiq;
    private UcCheckBox chbNoAnbar;
    private UcGroupBox ucGroupBox2;
    private UcGroupBox ucGroupBox3;
    private UcButtons btnSabt;
    private UcButtons btn_cancel;
    internal Label label12;
    internal Label lblKasr;
    internal Label label14;
    internal Label lblEzafe;
    private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
    private DataGridViewTextBoxColumn DG_PrdCode;
    private DataGridViewTextBoxColumn Dg_PrdName;
    private DataGridViewTextBoxColumn DG_PrdVahedName;
    private DataGridViewTextBoxColumn DG_PrdGroupName;
    private DataGridViewTextBoxColumn DG_PrdDepotName;
    private DataGridViewTextBoxColumn dgLastAnbarGardaniDateSh;
    private DataGridViewTextBoxColumn dgFirstSanadDateSh;
    private DataGridViewTextBoxColumn dgLastSanadDateSh;
    private DataGridViewTextBoxColumn Dg_UnitPrice;
    private DataGridViewTextBoxColumn Dg_Amount;
    private DataGridViewTextBoxColumn DGRealAmount;
    private DataGridViewTextBoxColumn DGKasr;
    private DataGridViewTextBoxColumn DGEzafe;
    private DataGridViewCheckBoxColumn dgIsAnbarGardani;
    private DataGridViewTextBoxColumn dgPrdGuid;
    private DataGridViewTextBoxColumn DgDptGuid;
    private ToolStripMenuItem mnuChangeAccount;
    private ToolStripMenuItem mnuUpdatePrice;
    private ToolStripMenuItem mnuZeroNegativeAmounts;
    private ToolStripMenuItem mnuFromExcel;
    private ToolStripMenuItem mnuExportExcel;
    private ToolStripMenuItem mnuImportFromSanad;
    private ToolStripMenuItem mnuDataCollector;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem mnuRemoveFromList;
    private ToolStripMenuItem mnuZeroPositiveAmounts;
    /// <summary>
    /// Hides Control.IsDisposed so that it also reports true once Dispose has set _isDisposed. A
    /// caller holding the form as a base-type reference gets the base property instead.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;
    private bool Modified
    {
        get => _modified;
        set
        {
            _modified = value;
            // Once the form is disposed, only the flag changes and the title is left alone.
            if (IsDisposed) return;
            // Invoke is synchronous, so a setter called from a background thread waits until the
            // UI thread has updated the title.
            Invoke(new Action(() =>
            {
                // Every asterisk is stripped before one is appended, so setting true twice still
                // leaves a single marker. For example, "Sheet*" set to true stays "Sheet*" and set
                // to false becomes "Sheet".
                Text = Text.Replace("*", "");
                if (value)
                    Text += "*";
            }));
        }
    }
    /// <summary>
    /// Access is not assigned anywhere in this code, only read by callers.
    /// </summary>
    public IMenuAccess Access { get; private set; }
    /// <summary>
    /// These filter values are passed unchanged to FilterOnListAsync by SearchAsync, so they must
    /// be set before a search is started.
    /// </summary>
    public Guid SelectedGroupGuid { get; private set; }
    public Guid SelectedDepotGuid { get; private set; }
    public bool Ezafat { get; private set; }
    public bool Kosoorat { get; private set; }
    public bool AnbarGardaniNashode { get; private set; }
    public bool MotabeqatMojodi { get; private set; }
    public string SearchString { get; private set; }
    /// <summary>
    /// When DepotGuid holds a non-empty value, CheckAccessAsync selects that depot in cmbDepot and
    /// disables the combo.
    /// </summary>
    public Guid? DepotGuid { get; private set; }
    public bool IsViewMode { get; private set; }

    /// <summary>
    /// Starts the group, depot and access loads with Task.Run without awaiting them, so they run
    /// alongside the sheet-number lookup and may finish in any order, including after this method
    /// returns.
    /// </summary>
    private async Task SetDataAsync(CancellationToken token)
    {
        try
        {
            _loadGroupToken?.Cancel();
            // Each load gets a 60-second timeout. It is linked with the caller's token, so the
            // load stops if either the caller cancels, a newer SetDataAsync replaces the source,
            // or the timeout elapses.
            _loadGroupToken = new CancellationTokenSource(60000);
            var groupToken = CancellationTokenSource.CreateLinkedTokenSource(token, _loadGroupToken.Token).Token;
            Task.Run(() => LoadGroupAsync(groupToken));

            _loadDepotToken?.Cancel();
            _loadDepotToken = new CancellationTokenSource(60000);
            var depotToken = CancellationTokenSource.CreateLinkedTokenSource(token, _loadDepotToken.Token).Token;
            Task.Run(() => LoadDepotAsync(depotToken));

            _accessToken?.Cancel();
            _accessToken = new CancellationTokenSource(60000);
            var accessToken = CancellationTokenSource.CreateLinkedTokenSource(token, _accessToken.Token).Token;
            Task.Run(() => CheckAccessAsync(accessToken));

            // This is the only awaited call. The header is filled only after the sheet number for
            // _cls has arrived.
            var sanadNo = await _cls.GetSanadNumberAsync(token);

            if (IsDisposed || token.IsCancellationRequested) return;
            // BeginInvoke needs a window handle, so the method polls every 100 ms until one
            // exists. It gives up if the form is disposed or the token is cancelled while waiting.
            while (!IsHandleCreated) { await Task.Delay(100); if (IsDisposed || token.IsCancellationRequested) return; }
            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                // The check is repeated inside the callback because the form may be disposed or
                // the token cancelled between posting and running.
                if (IsDisposed || token.IsCancellationRequested) return;
                try
                {
                    lblDate.Text = _cls.DateSh;
                    lblNumber.Text = _cls.Number.ToString();
                    txtDescription.Text = _cls.Description;
                    txtSanadNo.Text = sanadNo.ToString();
                    lblType.Text = Utilities.GetDisplay(_cls.Type);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "SetDataAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 104);
                }
                finally
                {
                    // This runs in finally, so StartCaptureChanges is turned on only after the
                    // header fields are written, and it is turned on even if writing them throws.
                    StartCaptureChanges = true;
                }
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "SetDataAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 108);
        }
    }

    private async Task LoadDepotAsync(CancellationToken token)
    {
        try
        {
            // The list begins with a synthetic entry whose Guid is Guid.Empty. This puts the
            // all-depots choice at index 0, ahead of the active depots from GetAllAsync.
            // Guid.Empty is the same value CheckAccessAsync treats as "no fixed depot".
            var list = new List<DepotBusiness>();
            var allDepot = new DepotBusiness(ContextGuid)
            {
                Guid = Guid.Empty,
                Name = Utilities.GetTranslate("<کلیه انبارها>"),
                Status = true
            };
            list.Add(allDepot);
            list.AddRange(await DepotBusiness.GetAllAsync(ContextGuid, system, status: true, token: token));

            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated) { await Task.Delay(100); if (IsDisposed || token.IsCancellationRequested) return; }
            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                try
                {
                    // Binding the list replaces whatever the depot combo showed before.
                    DepotBindingSource.DataSource = list?.ToSortableBindingList(token);

                    if (!(list?.Any() ?? false))
                        cmbDepot.SelectedIndex = 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "LoadDepotAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 169);
                }
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "LoadDepotAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 172);
        }
    }

    /// <summary>
    /// Gathers everything that decides visibility and editability first: the current user from the
    /// current cashier, the stored status of _cls's sanad, the last kardex date and the
    /// data-collector access. It then applies all of it in one UI callback.
    /// </summary>
    private async Task CheckAccessAsync(CancellationToken token)
    {
        try
        {
            var user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAsync(token);
            var sanadSt = await SanadBusiness.GetSanadSTByGuidTypeAsync(ContextGuid, _cls.Guid, Document.Prd, token);
            DateTime? kardexDate = default;
            // The last kardex date is only looked up for stock-count sheets on the local database;
            // otherwise it stays null and the date warning is skipped.
            if (_cls.Type == SanadType.AnbarGardani && Cache.Source == ENSource.Local)
                kardexDate = await KardexBusiness.GetLastRecordDateAsync(ContextGuid, true);
            _checkacttoken?.Cancel();
            _checkacttoken = new CancellationTokenSource(60000);
            var tokenAcc = CancellationTokenSource.CreateLinkedTokenSource(_checkacttoken.Token, token).Token;
            var dataCollectorAccess = await DataCollectorDataParser.CheckAccessAsync(ContextGuid, this);
            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated) { await Task.Delay(100); if (IsDisposed || token.IsCancellationRequested) return; }
            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                try
                {
                    // The stock amount column needs the SeeMojodi right, and either a local source
                    // or a sheet whose ChangeStatus is Edited. The unit price column needs the
                    // SeeKardex right and a local source.
                    Dg_Amount.Visible = user.UserAccess.AnbarGardani.AnbarGardani_SeeMojodi
                                        && (Cache.Source == ENSource.Local || _cls.ChangeStatus == EntityChangeSt.Edited);
                    Dg_UnitPrice.Visible = user.UserAccess.AnbarGardani.AnbarGardani_SeeKardex && Cache.Source == ENSource.Local;
                    dgLastAnbarGardaniDateSh.Visible = Cache.Source == ENSource.Local;

                    // A null DepotGuid and Guid.Empty are handled the same way here, and both
                    // leave the depot combo free.
                    if ((DepotGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        cmbDepot.SelectedValue = DepotGuid.Value;
                        cmbDepot.Enabled = false;
                    }

                    // The sheet counts as Daemi if either the looked-up sanad status or
                    // _cls.SanadSt says so. In that case saving and the price and zeroing menus
                    // are disabled.
                    if (sanadSt == SanadSt.Daemi ||
                        _cls.SanadSt == SanadSt.Daemi)
                    {
                        this.ShowWarning(Utilities.GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), "هشدار");
                        btnSabt.Enabled = false;
                        mnuUpdatePrice.Enabled = mnuZeroNegativeAmounts.Enabled = mnuZeroPositiveAmounts.Enabled = false;
                    }

                    // On a non-local source, a sheet whose ServerStatus is not Accepted cannot be
                    // saved, deleted, imported from Excel, repriced or zeroed.
                    if (Cache.Source != ENSource.Local && _cls.ServerStatus != ServerStatusForClient.Accepted)
                    {
                        picDelete.Enabled = btnSabt.Enabled = false;
                        mnuFromExcel.Enabled = false;
                        mnuUpdatePrice.Enabled = mnuZeroNegativeAmounts.Enabled = mnuZeroPositiveAmounts.Enabled = false;
                    }

                    // These checks are if/else-if, so in view mode the missing-update-right
                    // warning is never shown. Only an unchanged sheet opened by a user without
                    // AnbarGardani_Update gets that warning and the locked menus.
                    if (IsViewMode)
                    {
                        btnSabt.Enabled = picDelete.Enabled = false;
                    }
                    else if (_cls.ChangeStatus == EntityChangeSt.NotChanged && !user.UserAccess.AnbarGardani.AnbarGardani_Update)
                    {
                        this.ShowWarning(Utilities.GetTranslate($"کاربرگرامی شما مجوز ویرایش انبارگردانی را ندارید"), "هشدار");
                        btnSabt.Enabled = false;
                        mnuUpdatePrice.Enabled = mnuZeroNegativeAmounts.Enabled = mnuZeroPositiveAmounts.Enabled = false;
                    }

                    var dd = kardexDate;
                    
                    // kardexDate stays null unless the lookup above ran. The date columns and the
                    // warning therefore apply only to AnbarGardani sheets on a local source.
                    if (kardexDate != default)
                    {
                        dgLastSanadDateSh.Visible = dgFirstSanadDateSh.Visible = true;

                        // Warns when the kardex already has a record dated after the sheet. For
                        // example, a last record on the 10th and a sheet dated the 5th produce the
                        // warning, while equal dates do not.
                        if (dd != null && dd.Value > _cls.DateM)
                            this.ShowWarning(Utilities.GetTranslate("کاربر گرامی تاریخ آخرین رکورد در کاردکس")
                                             + " " + Utilities.GetTranslate(" " + Calendar.MiladiToCalture(dd.Value))
                                             + " " + Utilities.GetTranslate(" و تاریخ برگه")
                                             + " " + Utilities.GetTranslate(_cls.DateSh??"")
                                             + " " + Utilities.GetTranslate("می باشد"), "هشدار");
                    }

                    mnuDataCollector.Enabled = dataCollectorAccess;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "CheckAccessAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 289);
                }
                finally
                {
                    // Runs in finally, so the title marker is cleared after the controls above
                    // have been set, even if an error was logged.
                    Modified = false;
                }
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "CheckAccessAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 293);
        }
    }

    private async Task RefreshLablesAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            // The do-while always waits at least 500 ms before checking the handle. A burst of
            // searches therefore reaches the callback only for the last one, because each search
            // cancels the previous source.
            do { await Task.Delay(500); if (IsDisposed || token.IsCancellationRequested) return; } while (!IsHandleCreated);
            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "RefreshLablesAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 355);
        }
    }

    /// <summary>
    /// Handler for the status selector's OnId2Changed event, which Dispose unsubscribes.
    /// </summary>
    private async Task UcSanadStatusReportSelect1_OnId2Changed(int id2)
    {
        try
        {
            // Ignores non-positive numbers and the number already shown. For example, with
            // lblNumber showing "12", an id2 of 12 or 0 returns, while 13 updates the label to
            // "13" and calls SetId2(13, default).
            if (id2 <= 0 || id2 == lblNumber.Text.ParseToInt())
            {
                return;
            }
            lblNumber.Text = id2.ToString();
            _cls.SetId2(id2, default);
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "UcSanadStatusReportSelect1_OnId2Changed", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 365);
        }
    }

    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            // The full detail list is copied with ToList before filtering, and the search text is
            // trimmed. A null list or null search text is passed on as null, and how that is
            // handled is left to FilterOnListAsync.
            _filteredList = await _cls.FilterOnListAsync(_listDetAll?.ToList(), SearchString?.Trim(), SelectedGroupGuid, SelectedDepotGuid, Ezafat, Kosoorat, AnbarGardaniNashode, MotabeqatMojodi, token);
            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated) { await Task.Delay(100); if (IsDisposed || token.IsCancellationRequested) return; }
            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                try
                {
                    // The result is stored in _filteredList before binding, so _filteredList
                    // always matches the grid as of the latest search that got this far.
                    ProductsAnbarGardaniDetailsBindingSource.DataSource = _filteredList?.ToSortableBindingList(token);
                    // Each bind restarts the delayed label refresh with its own 60-second source,
                    // linked to the search token, so cancelling the search also cancels the
                    // refresh.
                    _refreshLableToken?.Cancel();
                    _refreshLableToken = new CancellationTokenSource(60000);
                    var tokenLable = CancellationTokenSource.CreateLinkedTokenSource(_refreshLableToken.Token, token).Token;
                    RefreshLablesAsync(tokenLable);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "SearchAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 420);
                }
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "SearchAsync", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 423);
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Dispose may be called more than once, and only the first call does any work.
            if (_isDisposed) return;
            // The flag is set before anything is torn down. This makes background loops and
            // pending BeginInvoke callbacks that check IsDisposed stop, even while base disposal
            // is still running.
            _isDisposed = true;
            // Each source is cancelled before it is disposed and then set to null, so a later
            // ?.Cancel() on the field does nothing.
            _refreshLableToken?.Cancel();
            _refreshLableToken?.Dispose();
            _refreshLableToken = null;
            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;
            _checkacttoken?.Cancel();
            _checkacttoken?.Dispose();
            _checkacttoken = null;
            _setDataToken?.Cancel();
            _setDataToken?.Dispose();
            _setDataToken = null;
            _loadGroupToken?.Cancel();
            _loadGroupToken?.Dispose();
            _loadGroupToken = null;
            _loadDepotToken?.Cancel();
            _loadDepotToken?.Dispose();
            _loadDepotToken = null;
            _loadDetailsToken?.Cancel();
            _loadDetailsToken?.Dispose();
            _loadDetailsToken = null;
            _accessToken?.Cancel();
            _accessToken?.Dispose();
            _accessToken = null;
            // Unsubscribing stops the selector from calling back into this form after disposal.
            if(ucSanadStatusReportSelect1!=null)
                ucSanadStatusReportSelect1.OnId2Changed -= UcSanadStatusReportSelect1_OnId2Changed;
            // The designer container and the base form are released last, after all background
            // work has been told to stop. Any exception here is logged and not rethrown.
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "", "Dispose", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\AnbarGardani\frmAnbarGardaniDetailNew.cs", 470);
        }

    }
}
