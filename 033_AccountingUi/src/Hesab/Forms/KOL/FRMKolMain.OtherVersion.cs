/*
 * Serves as a picker for general-ledger accounts around the embedded list control. The constructor
 * starts a background load with a 60-second cancellation, and the control's selection event stores
 * the chosen Guid and closes with OK. Escape clears the selection and closes with Cancel, while
 * Ctrl+S flips the control's Status and reloads. Closing the form calls Dispose directly, and a
 * flag makes repeated calls return early.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.KOL;

public partial class FRMKolMain : FormCustom.AccountingBaseForm
{
    private bool _isDisposed;
    public FRMKolMain(string contextGuid, string searchString = "") : base(contextGuid)
    {
        InitializeComponent();
        // The token cancels after 60000 ms, and the discarded task lets the constructor return
        // without waiting for the load.
        var token = new CancellationTokenSource(60000).Token;

        ucKol1.ContextGuid = contextGuid;
        ucKol1.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
        _ = Task.Run(() => ucKol1.LoadDataAsync(ContextGuid, searchString, token));
    }

    public bool SelectMode
    {
        get => ucKol1.SelectMode;
        set => ucKol1.SelectMode = value;
    }

    public Guid SelectedGuid { get; private set; } = Guid.Empty;

    private void ucKol1_SelectHesab(object sender, Guid selectedGuid)
    {
        try
        {
            // An empty Guid is ignored, so the form stays open.
            if (selectedGuid == Guid.Empty)
                return;
            SelectedGuid = selectedGuid;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void FRMKolMain_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                SelectedGuid = Guid.Empty;
                DialogResult = DialogResult.Cancel;
                Close();
            }

            if (e.KeyCode == Keys.S && e.Control)
            {
                // The reload passes an empty search string, so the constructor's search text is
                // not reapplied.
                ucKol1.Status = !ucKol1.Status;
                var token = new CancellationTokenSource(60000).Token;
                _ = Task.Run(() => ucKol1.LoadDataAsync(ContextGuid, "", token));
            }
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// This hides Form.IsDisposed and also reports true once this class's Dispose has run.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Dispose is called from FormClosed and may be called again later, so repeat calls
            // stop here.
            if (_isDisposed) return;
            _isDisposed = true;
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    private void FRMKolMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }
}
