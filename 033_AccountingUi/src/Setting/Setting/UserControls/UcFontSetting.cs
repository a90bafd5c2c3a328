/*
 * Shows the application font held in APPSettings.Font on a settings panel and lets the user
 * replace it. InitAsync waits until the hosting form has a handle, then moves onto the UI thread
 * to fill the name, size, bold and italic labels and to apply the font to those labels, the
 * preview and the font dialog. The click handler opens the dialog and, on OK, writes the chosen
 * font back to APPSettings.Font before refreshing the same labels. Errors in either path are
 * logged through Serilog, not rethrown.
 */
using AccountingDal.Settings.ApllicationSettings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace AccountingUi.Setting.Setting.UserControls
{
    public partial class UcFontSetting
    {
        public async Task InitAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Polls every 100 ms until the control sits on a form with a created handle; the
                // delay ignores the token, so cancellation or disposal is noticed only after each
                // wait.
                while (FindForm()?.IsHandleCreated != true)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke does not wait, so InitAsync can finish before the labels are filled;
                // the state is checked again inside because the delegate runs later.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // With no font set, the labels get the negative text, an empty name and
                        // size 0, and fonts fall back to the preview's current font.
                        lblFontBold.Text = APPSettings.Font?.Bold ?? false ? "بلی" : "خیر";
                        lblFontItalic.Text = APPSettings.Font?.Italic ?? false ? "بلی" : "خیر";
                        lblFontName.Text = APPSettings.Font?.Name ?? "";
                        lblFontSize.Text = (APPSettings.Font?.Size ?? 0).ToString();
                        lblPreview.Font = APPSettings.Font ?? lblPreview.Font;
                        FontDialog1.Font = APPSettings.Font ?? lblPreview.Font;
                        lblFontBold.Font = APPSettings.Font ?? lblPreview.Font;
                        lblFontItalic.Font = APPSettings.Font ?? lblPreview.Font;
                        lblFontName.Font = APPSettings.Font ?? lblPreview.Font;
                        lblFontSize.Font = APPSettings.Font ?? lblPreview.Font;
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }

                }));
             }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }


        public UcFontSetting()
        {
            InitializeComponent();
        }

        private void btnSelectFont_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (FontDialog1.ShowDialog(this) != DialogResult.OK)
                    return;
                // Only an OK result gets here; the labels are then refreshed as in InitAsync,
                // without null fallbacks.
                APPSettings.Font = FontDialog1.Font;
                lblPreview.Font = APPSettings.Font;
                lblFontBold.Font = APPSettings.Font;
                lblFontItalic.Font = APPSettings.Font;
                lblFontName.Font = APPSettings.Font;
                lblFontSize.Font = APPSettings.Font;
                lblFontBold.Text = APPSettings.Font.Bold ? "بلی" : "خیر";
                lblFontItalic.Text = APPSettings.Font.Italic ? "بلی" : "خیر";
                lblFontName.Text = APPSettings.Font.Name;
                lblFontSize.Text = APPSettings.Font.Size.ToString();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
