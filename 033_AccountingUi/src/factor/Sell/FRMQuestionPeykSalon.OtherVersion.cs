/*
 * Shows three choice buttons and returns the caption of the one clicked. On load, two captions are
 * replaced with titles fetched asynchronously for ContextGuid. A click copies that button's
 * current caption into Description, sets DialogResult to OK and closes, so callers should read
 * Description only after an OK result. Escape closes with Cancel and leaves Description unchanged.
 * F12 calls Calc.show with this form. Closing the form disposes it.
 */
using System;
using FormCustom;

#pragma warning disable CS8602

namespace AccountingUi.factor.Sell;

public partial class FRMQuestionPeykSalon : AccountingBaseForm
{
    /// <summary>
    /// Stays null until a button is clicked. After Load finishes, it holds the fetched title rather
    /// than the designer caption.
    /// </summary>
    public string? Description { get; set; }

    public void BTNSalon_Click(object? sender, System.EventArgs e)
    {
        try
        {
            Description                     = BTNSalon.Text;
            this.DialogResult               = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void BTNPeyk_Click(object? sender, System.EventArgs e)
    {
        try
        {
            Description                     = BTNPeyk.Text;
            this.DialogResult               = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void FRMQuestionPeykSalon_KeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Escape:
                    DialogResult               = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    break;
                case System.Windows.Forms.Keys.F12:
                    Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                    break;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public async void FRMQuestionPeykSalon_Load(object sender, System.EventArgs e)
    {
        try
        {
            // The two awaits run one after the other. If the first throws, the second is skipped
            // and both buttons keep their designer text.
            BTNPeyk.Text               = await AccountingDal.Settings.ApllicationSettings.Asnaf.Asnaf.Restaurat.String1TitleAsync(ContextGuid);
            BTNSalon.Text              = await AccountingDal.Settings.ApllicationSettings.Asnaf.Asnaf.Restaurat.String2TitleAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void BTNBiron_Click(object? sender, System.EventArgs e)
    {
        try
        {
            Description                     = BTNBiron.Text;
            this.DialogResult               = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void FRMQuestionPeykSalon_FormClosed(object? sender, System.Windows.Forms.FormClosedEventArgs e)
    {
        // Dispose returns early once _isDisposed is set, so a later Dispose from the caller does
        // nothing.
        this.Dispose(true);
    }
}
