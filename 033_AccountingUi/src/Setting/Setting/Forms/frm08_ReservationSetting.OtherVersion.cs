/*
 * Lets the user pick which document status applies to reservations and stores its Id in
 * LocalSetting.Reservation.StatusId. LoadDataAsync fetches the visible statuses for
 * Document.SpendingSanad before waiting for the window handle, so the data request overlaps form
 * creation. It then binds the list, sorted by name, to the combo on the UI thread and selects the
 * saved Id. FetchDataAsync copies the combo's selected value back. Disposal follows the same
 * guarded pattern as the other setting forms.
 */
using EntityCache.Business.Report;

namespace AccountingUi.Setting.Setting.Forms;

public partial class frm08_ReservationSetting : frmSettingBaseForm
{
    #region [- Fileds -]

    private bool _isDisposed;

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #endregion

    public frm08_ReservationSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
    {
        InitializeComponent();
    }

    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            var statusList = (await SanadStatusReportBusiness.GetAllAsync(ContextGuid, Document.SpendingSanad, isVisible: true))?.ToList();
            // Adds a placeholder with an empty Guid when the list is null or has no empty-Guid
            // entry. For a null list, the condition evaluates as null, and ?? turns that into
            // true. The result is a one-item list holding only the placeholder.
            if (!statusList?.Any(q => q.Guid == Guid.Empty) ?? true)
                statusList = [new SanadStatusReportBusiness(ContextGuid) { AsType = Document.None, Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("<انتخاب نشده>") }, .. statusList ?? []];

            while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated) await Task.Delay(100);

            if (IsDisposed || token.IsCancellationRequested)
                return;

            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // Sorting by Name places the placeholder among the other items by its
                    // translated name, not necessarily first.
                    SanadStatusReportBindingSource.DataSource = statusList?.OrderBy(q => q.Name).ToSortableBindingList(token);

                    // A missing LocalSetting or Reservation, or a StatusId of 0 or less, leaves
                    // the combo on whatever item binding selected.
                    if ((LocalSetting?.Reservation?.StatusId ?? 0) <= 0) return;

                    cmbSanadType.SelectedValue = LocalSetting.Reservation.StatusId;
                }
                catch (OperationCanceledException)
                {
                    /* task was cancelled */
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }));
        }
        catch (OperationCanceledException)
        {
            /* task was cancelled */
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public override Task FetchDataAsync(CancellationToken token)
    {
        try
        {
            if (cmbSanadType.SelectedValue != null)
            {
                // SelectedValue comes from the item's Id, per the combo's ValueMember. It is null
                // when nothing is selected, and then the stored Id is kept. A null Reservation
                // throws, and the exception is logged.
                LocalSetting.Reservation.StatusId = (int)cmbSanadType.SelectedValue;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #region [- Control Event -]

    private void frm07_ChequePrint_FormClosed(object sender, FormClosedEventArgs e)
    {
        // This handler is wired to this form's FormClosed in InitializeComponent, so closing the
        // form disposes it.
        Dispose(true);
    }
    #endregion
}
