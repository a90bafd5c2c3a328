/*
 * Copies the cashier's print settings into this page's controls and back again, using the
 * `CashierSetting.Print` object supplied through the base constructor. `LoadDataAsync` waits until
 * the form has a window handle, then queues the settings-to-controls copy on the UI thread.
 * `FetchDataAsync` writes the controls back into the same object synchronously. Closing the form
 * disposes it, and a private flag stops repeated disposal.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using FormCustom.UC;

namespace AccountingUi.Setting.Setting.Forms;

public partial class frm06_PrintSetting : frmSettingBaseForm
{
    /// <summary>
    /// Set on the first `Dispose` call so later calls return early; also feeds the `IsDisposed`
    /// property below.
    /// </summary>
    private bool _isDisposed; // <-- برای جلوگیری از Dispose دوباره

    /// <summary>
    /// Hides the base property rather than overriding it, so only callers typed as this class see
    /// the private flag.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    // ---------- LoadDataAsync / Dispose ----------
    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // اگر قبلاً نابود شده، ادامه نده
            if (IsDisposed || token.IsCancellationRequested) return;

            // صبر کن تا هندل فرم (UI) آماده شود
            while (!this.IsHandleCreated)
            {
                // `BeginInvoke` needs a window handle, so this polls every 100 ms; the token is
                // checked after each wait rather than passed to `Delay`.
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            // اگر در مدت انتظار از بین رفت، برگرد
            if (IsDisposed || token.IsCancellationRequested) return;

            // اجرا روی UI با BeginInvoke
            this.BeginInvoke(new Action(() =>
            {
                // Checked again because the form may be disposed or cancelled between queuing and
                // running; `LoadDataAsync` has already returned by then, so errors here surface on
                // the UI thread, not in the outer catch.
                if (IsDisposed || token.IsCancellationRequested) return;
                try
                {
                    // If `PrinterType` matches none of the three values, all three radio buttons
                    // end unchecked.
                    rbtnA4.Checked = CashierSetting.Print.PrinterType == PacketParser.Entities.ENPrintType.A4;
                    rbtnA5.Checked = CashierSetting.Print.PrinterType == PacketParser.Entities.ENPrintType.A5;
                    rbtn8cm.Checked = CashierSetting.Print.PrinterType == PacketParser.Entities.ENPrintType.Thermal;

                    chbAskWouldYouLikeToPrint.Checked = CashierSetting.Print.AskWouldYouLikeToPrint;

                    // `NoQuestion` overrides the value set from `AskWouldYouLikeToPrint` above;
                    // otherwise the radio buttons keep their designer default, in which "for all"
                    // is checked.
                    if (CashierSetting.Print.FRMPrint == PacketParser.Entities.ENFRMPrint.DisplayForAll)
                    {
                        rbtnPrintFormForAll.Checked = true;
                    }
                    else if (CashierSetting.Print.FRMPrint == PacketParser.Entities.ENFRMPrint.DisplayForMotefareghe)
                    {
                        rbtnPrintFormForMotefareghe.Checked = true;
                    }
                    else if (CashierSetting.Print.FRMPrint == PacketParser.Entities.ENFRMPrint.NoQuestion)
                    {
                        chbAskWouldYouLikeToPrint.Checked = false;
                    }

                    chbPrintShowPreview.Checked = CashierSetting.Print.ShowPreview;
                    chbPrintDesign.Checked = CashierSetting.Print.ShowDesign;

                    // The designer limits these boxes to 1–10 and 1–5, so a stored value outside
                    // that range, or the 0 fallback, makes `Value` throw
                    // `ArgumentOutOfRangeException`, which is logged and rethrown.
                    txtOrderSellCountPrint.Value = CashierSetting?.Print?.OrderSellCountPrint ?? 0;
                    txtReceptionCountPrint.Value = CashierSetting?.Print?.ReceptionCountPrint ?? 0;

                    // Enables the form-choice radio buttons only while asking is on, matching how
                    // `FetchDataAsync` ignores them otherwise.
                    PNLPrintAskWouldYouLikeToPrint.Enabled  = chbAskWouldYouLikeToPrint.Checked;
                    chbCheckAghsat.Checked = CashierSetting.Print.PrintCheckAghsat;

                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
            }));
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            throw;
        }
    }

    public override Task FetchDataAsync(CancellationToken token)
    {
        {
            try
            {
                // If no printer radio button is checked, `PrinterType` keeps its previous value.
                if (rbtnA4.Checked)
                {
                    CashierSetting.Print.PrinterType = PacketParser.Entities.ENPrintType.A4;
                }
                else if (rbtn8cm.Checked)
                {
                    CashierSetting.Print.PrinterType = PacketParser.Entities.ENPrintType.Thermal;
                }
                else if (rbtnA5.Checked)
                {
                    CashierSetting.Print.PrinterType = PacketParser.Entities.ENPrintType.A5;
                }

                CashierSetting.Print.AskWouldYouLikeToPrint = chbAskWouldYouLikeToPrint.Checked;

                // With asking off, `FRMPrint` becomes `NoQuestion` whatever the radio buttons
                // show; with it on and neither radio button checked, `FRMPrint` is left unchanged.
                if (chbAskWouldYouLikeToPrint.Checked)
                {
                    if (rbtnPrintFormForAll.Checked)
                    {
                        CashierSetting.Print.FRMPrint = PacketParser.Entities.ENFRMPrint.DisplayForAll;
                    }
                    else if (rbtnPrintFormForMotefareghe.Checked)
                    {
                        CashierSetting.Print.FRMPrint = PacketParser.Entities.ENFRMPrint.DisplayForMotefareghe;
                    }
                }
                else
                {
                    CashierSetting.Print.FRMPrint = PacketParser.Entities.ENFRMPrint.NoQuestion;
                }

                CashierSetting.Print.ShowPreview = chbPrintShowPreview.Checked;
                CashierSetting.Print.ShowDesign = chbPrintDesign.Checked;
                // The boxes use no decimal places, so the cast drops nothing, e.g. 3m becomes 3.
                CashierSetting.Print.OrderSellCountPrint = (int)txtOrderSellCountPrint.Value;
                CashierSetting.Print.ReceptionCountPrint = (int)txtReceptionCountPrint.Value;
                CashierSetting.Print.PrintCheckAghsat = chbCheckAghsat.Checked;

            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so fields written before the failure stay
                // changed and the task still completes.
                Serilog.Log.Error(e, "");
            }
        }

        return Task.CompletedTask;
    }


    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            
            // The designer container is disposed here before the base form disposes itself.
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }


    public frm06_PrintSetting(string contextGuid, PacketParser.Settings.Accounting.AccGlobalSettings setting,
        PacketParser.Settings.Accounting.UserSettings.UserSettings cashierSetting) :
        base(contextGuid, setting, cashierSetting)
    {
        InitializeComponent();
    }

    private void frm06_PrintSetting_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Closing the form disposes it at once, so it cannot be shown again.
        Dispose(true);
    }
}
