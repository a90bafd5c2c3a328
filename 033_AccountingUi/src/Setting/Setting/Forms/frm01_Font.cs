/*
 * Shows the application-wide font held in ApllicationSettings.APPSettings.Font and lets the user
 * replace it through a font dialog. LoadDataAsync waits for the window handle, then posts the
 * label and preview updates to the UI thread. The button handler writes the chosen font back to
 * that shared settings object and refreshes the same labels. Closing the form disposes it
 * directly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms;
using ApllicationSettings = AccountingDal.Settings.ApllicationSettings;

public partial class frm01_Font : frmSettingBaseForm
{
    /// <summary>
    /// Set by the first Dispose call, so IsDisposed turns true before base disposal has finished.
    /// </summary>
    private bool _isDisposed = false;

    public bool IsDisposed => _isDisposed || base.IsDisposed;
    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;
            // Polls every 100 ms because BeginInvoke needs a window handle; the form could be
            // disposed or the token cancelled meanwhile, so both are rechecked on each pass.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // Runs later on the UI thread, so exceptions rethrown inside this delegate surface
            // there, not in the outer catch of this method.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    // Font?.Bold is a bool? that is null when no font is stored, so a missing font
                    // shows "خیر".
                    lblFontBold.Text = ApllicationSettings.APPSettings.Font?.Bold != null &&
                                       ApllicationSettings.APPSettings.Font.Bold
                        ? @"بلی"
                        : @"خیر";
                    lblFontItalic.Text = ApllicationSettings.APPSettings.Font?.Italic != null &&
                                         ApllicationSettings.APPSettings.Font.Italic
                        ? @"بلی"
                        : @"خیر";
                    lblFontName.Text = ApllicationSettings.APPSettings.Font?.Name ?? "";
                    // With no stored font the size label shows "0".
                    lblFontSize.Text = (ApllicationSettings.APPSettings.Font?.Size ?? 0).ToString();
                    // When no font is stored, each control falls back to the preview label's
                    // current font, which leaves the preview unchanged.
                    lblPreview.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                    // Seeding the dialog makes it open on the current font.
                    FontDialog1.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                    lblFontBold.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                    lblFontItalic.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                    lblFontName.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                    lblFontSize.Font = ApllicationSettings.APPSettings.Font ?? lblPreview.Font;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// This form has nothing to fetch; all its data is read in LoadDataAsync.
    /// </summary>
    public override Task FetchDataAsync(CancellationToken token)
    {
        return Task.CompletedTask;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Repeat calls, such as the framework's own disposal after FormClosed has already
            // disposed the form, return here.
            if (_isDisposed)
                return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public frm01_Font(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) :
        base(contextGuid, setting, cashierSetting)
    {
        InitializeComponent();
    }


    private void btnSelectFont_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Cancelling the dialog leaves the settings and labels untouched.
            if (FontDialog1.ShowDialog(this) != DialogResult.OK) return;
            // Written to the shared settings object, so other code reading APPSettings.Font sees
            // the new font.
            ApllicationSettings.APPSettings.Font = FontDialog1.Font;
            lblPreview.Font = ApllicationSettings.APPSettings.Font;
            lblFontBold.Font = ApllicationSettings.APPSettings.Font;
            lblFontItalic.Font = ApllicationSettings.APPSettings.Font;
            lblFontName.Font = ApllicationSettings.APPSettings.Font;
            lblFontSize.Font = ApllicationSettings.APPSettings.Font;
            lblFontBold.Text = ApllicationSettings.APPSettings.Font.Bold ? @"بلی" : @"خیر";
            lblFontItalic.Text = ApllicationSettings.APPSettings.Font.Italic ? @"بلی" : @"خیر";
            lblFontName.Text = ApllicationSettings.APPSettings.Font.Name;
            lblFontSize.Text = ApllicationSettings.APPSettings.Font.Size.ToString();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void frm01_Font_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }
}
