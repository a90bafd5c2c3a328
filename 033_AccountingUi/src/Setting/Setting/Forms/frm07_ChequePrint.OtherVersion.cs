/*
 * Loads the cheque DarVajhe value from CashierSetting.Checks into a text box and two radio
 * buttons, and writes the user's choice back. LoadDataAsync waits for the window handle, then sets
 * the controls on the UI thread. FetchDataAsync turns the radio choice into a stored string.
 * Dispose is guarded by its own flag, because closing the form also calls it. Errors in each step
 * are logged through WebErrorLog rather than thrown.
 */
namespace AccountingUi.Setting.Setting.Forms;

public partial class frm07_ChequePrint : frmSettingBaseForm
{
    #region [- Fileds -]
    /// <summary>
    /// Set at the start of Dispose, so IsDisposed reports true as soon as disposal begins, before
    /// the base disposal has finished.
    /// </summary>
    private bool _isDisposed;

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #endregion

    public frm07_ChequePrint(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
    {
        InitializeComponent();
    }

    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated) await Task.Delay(100);

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // Queues the control updates on the UI thread without waiting, so LoadDataAsync can
            // return before the controls are filled.
            BeginInvoke(new Action(() =>
            {
                // Checked again because the form can be closed or the load cancelled between
                // queueing this action and running it.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // A null Checks and an empty or null DarVajhe all lead to the dynamic option.
                    // Only a non-empty value selects the static option and fills the text box.
                    if (string.IsNullOrEmpty(CashierSetting.Checks?.DarVajhe))
                    {
                        rbtnDynamicDarVajh.Checked = true;
                    }
                    else
                    {
                        rbtnStaticDarvajh.Checked = true;
                        txtDarVajh.Text = CashierSetting.Checks?.DarVajhe;
                    }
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
        // If Checks is null, the assignment throws. The exception is logged and the stored value
        // stays unchanged.
        try
        {
            // Written back as typed; the dynamic option stores an empty payee.
            CashierSetting.Checks.DarVajhe = rbtnDynamicDarVajh.Checked ? string.Empty : txtDarVajh.Text;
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
            // Makes repeated calls no-ops, for example the FormClosed handler's call followed by a
            // later disposal from the owner.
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
        // Closing the form disposes it at once. The flag in Dispose absorbs any later call.
        Dispose(true);
    }
    #endregion

    private void txtDarVajh_Enter(object sender, EventArgs e)
    {
        // Highlights the text box with the application's focus colour while it has focus. The
        // Leave handler restores white.
        txtDarVajh.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
    }

    private void txtDarVajh_Leave(object sender, EventArgs e)
    {
        txtDarVajh.BackColor = Color.White;
    }
}
