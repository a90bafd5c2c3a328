/*
 * Shows the recorded operations of one cheque in a read-only grid, with the cheque's number, price
 * and account name above it, and lets the user add an operation, delete the selected one, or open
 * the voucher behind a row. LoadDataAsync fetches the operations and the cheque away from the UI
 * thread, then marshals the binding onto the form once its window handle exists. Each successful
 * insert or delete reruns it under a fresh token kept in _loadDataToken. FixChequeAsync chooses
 * what to add: when operations already exist it calls UpdateAsync, otherwise it branches on the
 * cheque's Status and asks the user for the account and voucher details. Dispose cancels and
 * releases the token so a pending load stops.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Bank.BankDefenition;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Reception;
using FormCustom;
using FormCustom.Cache;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Check.Check;

public partial class frmChequeMOperation : AccountingBaseForm
{
    #region Propery

    /// <summary>
    /// Token for the latest reload. Each insert or delete replaces it with one that cancels itself
    /// after 60000 ms (one minute), and Dispose nulls it. The constructor's first load does not use
    /// it.
    /// </summary>
    private CancellationTokenSource _loadDataToken = new CancellationTokenSource();

    /// <summary>
    /// The cheque whose operations are shown. It is set once in the constructor and passed to every
    /// fetch and business call.
    /// </summary>
    private Guid _chequeGuid;

    /// <summary>
    /// When true, it is passed to RemoveAsync on delete, and the insert button stays disabled after
    /// each insert or delete (Enabled = !_isRemoveOldSanad).
    /// </summary>
    private bool _isRemoveOldSanad;

    /// <summary>
    /// Operations sorted by Ordinal, replaced on every load, and null if the fetch returns null.
    /// Whether it is empty decides FixChequeAsync's branch and whether the form closes after a
    /// delete.
    /// </summary>
    private IEnumerable<ChequeMOperationReportBusiness> _list;

    /// <summary>
    /// The selected grid row, kept in step by ChequeBindingSource_CurrentChanged. It is null when
    /// the grid has no rows.
    /// </summary>
    public ChequeMOperationReportBusiness Current { get; private set; }

    #endregion
    /*************************************************************************/
    #region Constructor

    public frmChequeMOperation(string contextGuid, Guid chequeGuid, IMenuAccess _menu, bool isRemoveOldSanad = false) : base(contextGuid)
    {
        // Setup errors are only logged, so the form can still open with partly set fields.
        try
        {
            InitializeComponent();

            _chequeGuid = chequeGuid;

            _isRemoveOldSanad = isRemoveOldSanad;

            Access = _menu;

            // Fire-and-forget load on a thread-pool thread. It must come after the fields are set,
            // because LoadDataAsync reads _chequeGuid. With the default token it stops only by
            // binding or on disposal.
            Task.Run(() => LoadDataAsync());

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion
    /*************************************************************************/
    #region DataMethod

    private bool _isDisposed;

    public IMenuAccess Access { get; private set; }

    /// <summary>
    /// Hides the base property so the load loop also sees a disposal started by this form's own
    /// Dispose, which sets _isDisposed first.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    /// <summary>
    /// BeginInvoke needs a window handle. So after fetching, this polls every 100 ms until
    /// IsHandleCreated, queues the UI update once, and exits. It also quits if the token is
    /// cancelled or the form is disposed. Example: if the handle appears 250 ms after the fetch,
    /// checks at about 0, 100 and 200 ms fail, and the check at about 300 ms binds.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token = default)
    {
        try
        {
            _list = await ChequeMOperationBusiness.GetAllReportAsync(ContextGuid, _chequeGuid);

            // OrderBy is deferred, so the sort runs again each time _list is enumerated, for
            // example by Any() or ToSortableBindingList.
            _list = _list?.OrderBy(q => q.Ordinal);

            var _cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, _chequeGuid);

            string name = "";

            // If the cheque is not found, the name stays empty, the number label gets null and the
            // price shows 0.
            if (_cheque != null)
            {
                var tafsil = await _cheque.GetTafsilAsync(system);

                name = tafsil?.Name ?? "";
            }

            while (true)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            ChequeBindingSource.DataSource = _list?.ToSortableBindingList(token);

                            lblNumber.Text = _cheque?.Number;
                            // N0 groups digits with no decimals, so 1500000 shows as 1,500,000
                            // with the culture's separator. A null price shows as 0.
                            lblPrice.Text = (_cheque?.Price ?? 0).ToString("N0");
                            lblTafsilName.Text = name;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }

                    }));

                    // BeginInvoke does not wait, so this method can return before the labels
                    // change. Callers that await it can still rely on _list, which is assigned
                    // before the loop.
                    break;
                }

                await Task.Delay(100);

                if (token.IsCancellationRequested || IsDisposed)
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }



    /// <summary>
    /// Errors collect in res and exceptions are added to it. If the user cancels a picker, an empty
    /// res is returned, which the caller treats as success and reloads.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> FixChequeAsync()
    {
        var res = new ReturnedSaveFuncInfo();

        try
        {
            // Any existing operation sends the whole update to UpdateAsync. The Status switch
            // below runs only for a cheque with no operations yet.
            if (_list?.Any() == true)
                res.AddReturnedValue(await ChequeMOperationBusiness.UpdateAsync(ContextGuid, system, _chequeGuid));

            else
            {
                var _cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, _chequeGuid);

                if (_cheque == null)
                {
                    res.AddError(
                        PacketParser.Utilities.GetTranslate("چک مورد نظر یافت نشد"));
                    return res;
                }

                // A Status with no case leaves res empty, and nothing is saved.
                switch (_cheque.Status)
                {

                    // Entezami: pick a bank account, then the voucher number, date and
                    // description, and call VagozarKardanAsync with the account as the debit
                    // tafsil.
                    case ENUMCheck.Entezami:
                        FrmBankHesabMain frmBankHesabMain = new AccountingUi.Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true, false);

                        AccountingUi.Setting.FrmSanadNo frmSanadNo1 = new AccountingUi.Setting.FrmSanadNo(ContextGuid, PacketParser.Utilities.GetTranslate("مایل به واگذار کردن چکهای انتخاب شده هستید ؟"), "",
                            PacketParser.Utilities.GetTranslate("توجه"), PacketParser.DateManagment.DateM);


                        this.CheckVisibility(nameof(FixChequeAsync));

                        // The account picker comes before the voucher dialog. Cancelling either
                        // one returns before any business call.
                        if (frmBankHesabMain.ShowDialog(this) != DialogResult.OK)
                            return res;

                        if (frmSanadNo1.ShowDialog(this) != DialogResult.OK)
                            return res;


                        var config = new ChequeMOperationConfig()
                        {

                            DebitTafsilGuid = frmBankHesabMain.SelectedGuid,
                            DateM = frmSanadNo1.DateM,
                            SanadNo = frmSanadNo1.SanadNo,
                            ChequeGuid = _chequeGuid,
                            SanadDesc = frmSanadNo1.Description,
                            SanadStatusId = frmSanadNo1.SanadStatusId,
                        };

                        res.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuid, config));

                        break;
                    // DarJarian: pick a cash box with FRMSandoghMain and call NaghdKardanAsync
                    // with its Guid as the debit tafsil.
                    case ENUMCheck.DarJarian:

                        AccountingUi.Sandogh.FRMSandoghMain frmSandoghMain = new AccountingUi.Sandogh.FRMSandoghMain(ContextGuid, true, Access);

                        AccountingUi.Setting.FrmSanadNo frmSanadNo2 = new AccountingUi.Setting.FrmSanadNo(ContextGuid, PacketParser.Utilities.GetTranslate("مایل به نقد کردن چکهای انتخاب شده هستید ؟"), "",
                            PacketParser.Utilities.GetTranslate("توجه"), PacketParser.DateManagment.DateM);


                        this.CheckVisibility(nameof(FixChequeAsync));

                        if (frmSandoghMain.ShowDialog(this) != DialogResult.OK)
                            return res;

                        if (frmSanadNo2.ShowDialog(this) != DialogResult.OK)
                            return res;


                        var config3 = new ChequeMOperationConfig()
                        {
                            DebitTafsilGuid = frmSandoghMain.Guid,
                            DateM = frmSanadNo2.DateM,
                            SanadNo = frmSanadNo2.SanadNo,
                            ChequeGuid = _chequeGuid,
                            SanadDesc = frmSanadNo2.Description,
                            SanadStatusId = frmSanadNo2.SanadStatusId,
                        };

                        res.AddReturnedValue(await ChequeMOperationBusiness.NaghdKardanAsync(ContextGuid, config3));

                        break;
                    // Persani: runs the same VagozarKardanAsync step as Entezami, then a second
                    // VosolKardanAsync step on the latest Entezami operation.
                    case ENUMCheck.Persani:


                        FrmBankHesabMain frmBankHesabMain3 = new AccountingUi.Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true, false);

                        AccountingUi.Setting.FrmSanadNo frmSanadNo3 = new AccountingUi.Setting.FrmSanadNo(ContextGuid, PacketParser.Utilities.GetTranslate("مایل به واگذار کردن چکهای انتخاب شده هستید ؟"), "",
                            PacketParser.Utilities.GetTranslate("توجه"), PacketParser.DateManagment.DateM);


                        this.CheckVisibility(nameof(FixChequeAsync));

                        if (frmBankHesabMain3.ShowDialog(this) != DialogResult.OK)
                            return res;

                        if (frmSanadNo3.ShowDialog(this) != DialogResult.OK)
                            return res;


                        var config5 = new ChequeMOperationConfig()
                        {

                            DebitTafsilGuid = frmBankHesabMain3.SelectedGuid,
                            DateM = frmSanadNo3.DateM,
                            SanadNo = frmSanadNo3.SanadNo,
                            ChequeGuid = _chequeGuid,
                            SanadDesc = frmSanadNo3.Description,
                            SanadStatusId = frmSanadNo3.SanadStatusId,
                        };

                        res.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuid, config5));


                        // If the first step failed, the dependent second step is skipped.
                        if (res.HasError)
                            return res;

                        var last = await ChequeMOperationBusiness.GetLastOperationAsync(ContextGuid, _chequeGuid, null,
                            ENUMCheck.Entezami);
                        if (last != null)
                        {
                            var conf6 = new ChequeMOperationConfig()
                            {
                                ChequeGuid = _chequeGuid,
                                System = system,
                                DateM = last.DateM.AddMinutes(1),
                            };

                            res.AddReturnedValue(await ChequeMOperationBusiness.VosolKardanAsync(ContextGuid, conf6, last));


                        }

                        break;
                    // bargashti needs only the cheque Guid. No dialogs are shown.
                    case ENUMCheck.bargashti:
                        var conf4 = new ChequeMOperationConfig()
                        {
                            ChequeGuid = _chequeGuid
                        };

                        res.AddReturnedValue(await ChequeMOperationBusiness.BargashtZadanAsync(ContextGuid, conf4));
                        break;

                    // kharjshode: builds a new payment with one cheque line at the cheque's price
                    // and opens it in frmKhazane. The dialog's result is ignored, and res stays
                    // empty.
                    case ENUMCheck.kharjshode:




                        var pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system);

                        var foo2 = new PardakhtCheckMBusiness(ContextGuid)
                        {
                            GuidCheck = _cheque.Guid
                        };

                        foo2.SetPrice(system, _cheque.Price);


                        pardakht.AddToDetList(foo2, system);

                        var frm = new AccountingUi.Khazane.frmKhazane(ContextGuid, pardakht, Access, false);

                        this.CheckVisibility(nameof(FixChequeAsync));

                        frm.ShowDialog(this);




                        break;


                    case ENUMCheck.vosolshode:
                        // The status is changed in memory before the object is passed to
                        // SetReception and saved.
                        _cheque.Status = ENUMCheck.Vasoliashokhodar;
                        var xx = await ReceptionChequeEntezamiBusiness.GetAsync(ContextGuid, _chequeGuid);
                        // With no entezami record, this returns with no error and nothing is
                        // saved.
                        if (xx == null)
                            return res;

                        xx.SetReception(_cheque);

                        res.AddReturnedValue(await xx.SaveAsync(system));
                        if (res.HasError)
                            return res;

                        var odatEntezami = new ChequeMOperationConfig()
                        {
                            DateM = DateTime.Now,
                            ChequeGuid = _chequeGuid
                        };


                        // Runs only after the save succeeded, and is dated with the local clock
                        // rather than a picked date.
                        res.AddReturnedValue(await ChequeMOperationBusiness.OdatEntezamiAsync(ContextGuid, odatEntezami));


                        break;

                }

            }
        }
        catch (Exception e)
        {
            // Adding the exception to res lets the button handler show it to the user.
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }
    #endregion
    /*************************************************************************/
    #region Method

    private async Task PreviewSanadAsync()
    {
        try
        {
            // A null or non-positive SanadNO shows an error naming the number, or 0, and opens
            // nothing.
            if ((Current?.SanadNO ?? 0) <= 0)
            {
                await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate($"سند با شماره {Current?.SanadNO ?? 0} یافت نشد"), "خطا");
                return;
            }

            // The voucher form is shown non-modally, so this form stays usable while it is open.
            var parent = await AccountingUi.SanadUi.frmSanadNew.GetFactoryAsync(ContextGuid, Current.SanadNO, Access);
            parent.FormClosed += Frm_FormClosed;


            parent.Show();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion
    /*************************************************************************/
    #region Event

    private void ChequeBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Current becomes null when the binding source has no current item.
            Current = (ChequeMOperationReportBusiness)ChequeBindingSource.Current;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// KeyPreview is on, so the form gets these keys before the grid does.
    /// </summary>
    private async void frmChequeMOperation_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }

            if (e.KeyCode == Keys.F5)
            {
                // PerformClick does nothing while the button is disabled. F5 therefore cannot
                // start a second insert during a running one.
                btnInsertOperation.PerformClick();
            }

            if (e.KeyCode == Keys.Enter)
            {
                // Handled has to be set before the first await, because the handler returns to its
                // caller at that point.
                e.Handled = true;
                await PreviewSanadAsync();
            }

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void Frm_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            ((CacheBaseForm)sender).FormClosed += Frm_FormClosed;

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Both buttons are disabled while work runs. After a confirmed delete, return goes straight to
    /// finally. There, errors are shown; otherwise the data reloads and the form closes with OK
    /// once no operations remain. Declining the prompt or having no selection also reaches the
    /// reload.
    /// </summary>
    private async void btnDeleteOperation_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();

        try
        {
            btnInsertOperation.Enabled = btnDeleteOperation.Enabled = false;

            if (Current != null)
            {
                var foo = await ChequeMOperationBusiness.GetAsync(ContextGuid, Current.Guid);

                if (foo != null)
                {
                    if (MessageBox.Show(PacketParser.Utilities.GetTranslate("آیا از حذف عملیات چک اطمینان دارید؟"),
                            PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.Yes)
                    {




                        res.AddReturnedValue(await foo.RemoveAsync(system, _isRemoveOldSanad));



                        return;
                    }
                }

            }


        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);

        }
        finally
        {
            btnDeleteOperation.Enabled = true;
            // In remove-old-sanad mode the insert button stays disabled.
            btnInsertOperation.Enabled = !_isRemoveOldSanad;

            if (res.HasError)
            {
                await   this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");

            }
            else
            {
                // The previous load is cancelled before a new token source with a 60-second limit
                // replaces it.
                _loadDataToken?.Cancel();

                _loadDataToken = new CancellationTokenSource(60000);

                var token = _loadDataToken.Token;

                // Awaited so _list is refreshed before the emptiness check below.
                await LoadDataAsync(token);


                // Deleting the last operation closes the form with OK.
                if (_list?.Any() != true)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// Same flow as delete. An empty result from a cancelled picker still counts as success and
    /// triggers a reload.
    /// </summary>
    private async void btnInsertOperation_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();

        try
        {
            btnInsertOperation.Enabled = btnDeleteOperation.Enabled = false;

              res.AddReturnedValue(await FixChequeAsync());




        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);

        }
        finally
        {
            btnDeleteOperation.Enabled = true;
            btnInsertOperation.Enabled = !_isRemoveOldSanad;

            if (res.HasError)
            {
                await   this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");

            }
            else
            {
                _loadDataToken?.Cancel();

                _loadDataToken = new CancellationTokenSource(60000);

                var token = _loadDataToken.Token;

                await LoadDataAsync(token);
            }
        }
    }

    private async void btnUpdateCheque_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();

        try
        {

            var foo = _list?.OrderBy(q => q.Ordinal).LastOrDefault();

            if (foo != null)
            {
                var config = new ViewChequeMForceUpdateConfig
                {
                    ChequeGuid = _chequeGuid,
                    Status = foo.NewState
                };

                res.AddReturnedValue(await ViewCheckMBusiness.ForceUpdateChecqueStatusAsync(ContextGuid, config));

                return;
            }


        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);

        }
        finally
        {
            if (res.HasError)
            {
                await   this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");

            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    private void frmChequeMOperation_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Dispose is called directly on close. The guard in Dispose turns any later call into a
        // no-op.
        Dispose(true);
    }
    #endregion
    /*************************************************************************/
    #region DisposeRegion

    protected override void Dispose(bool disposing)
    {
        try
        {
            // _isDisposed is set before any cleanup, so the polling loop in LoadDataAsync sees
            // IsDisposed and stops.
            if (_isDisposed)
                return;

            _isDisposed = true;


            // The token is cancelled before it is disposed, so a reload waiting on it can end.
            _loadDataToken?.Cancel();

            _loadDataToken?.Dispose();

            _loadDataToken = null;

            components?.Dispose();

            base.Dispose(disposing);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion
    /*************************************************************************/

    private async void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // Double-clicking a row opens its voucher, the same as pressing Enter.
        await PreviewSanadAsync();
    }
}
