/*
 * Shows a selectable card with a preview image for one card theme. Setting Theme loads the
 * matching bundled image into the picture box, or clears it when the value is null. Pressing the
 * select button raises OnThemeSelected with the current theme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using PacketParser.Entities;

namespace AccountingUi.Sell_.UC;

public partial class UcTemplateCard: UserControl
{
    /// <summary>
    /// Backing value for Theme. A null value means no theme is chosen and no image is shown.
    /// </summary>
    private EnCardTheme? _theme;

    public UcTemplateCard()
    {
        InitializeComponent();
    }

    public EnCardTheme? Theme
    {
        get => _theme;
        set
        {
            if (value is null)
            {
                Pic.Image = null;
                _theme = null;
            }
            else
            {
                _theme = value;
                Pic.SizeMode = PictureBoxSizeMode.Zoom;
                // There is no default case, so a theme outside Theme1–Theme9 is stored but the
                // previous image stays in place.
                switch (_theme)
                {
                    case EnCardTheme.Theme1:
                        Pic.Image = Properties.Resources.CardTemplate1;
                        break;
                    case EnCardTheme.Theme2:
                        Pic.Image = Properties.Resources.CardTemplate2;
                        break;
                    case EnCardTheme.Theme3:
                        Pic.Image = Properties.Resources.Template3;
                        break;
                    case EnCardTheme.Theme4:
                        Pic.Image = Properties.Resources.Template4;
                        break;
                    case EnCardTheme.Theme5:
                        Pic.Image = Properties.Resources.Template5;
                        break;
                    case EnCardTheme.Theme6:
                        Pic.Image = Properties.Resources.Template6;
                        break;
                    case EnCardTheme.Theme7:
                        Pic.Image = Properties.Resources.Template7;
                        break;
                    case EnCardTheme.Theme8:
                        Pic.Image = Properties.Resources.Template8;
                        break;
                    case EnCardTheme.Theme9:
                        Pic.Image = Properties.Resources.Template9;
                        break;
                }
            }
        }
    }

    public event Action<EnCardTheme?> OnThemeSelected;

    private void btnOk_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Passes Theme, which is null until a theme is set. Exceptions thrown by handlers are
            // logged and not rethrown.
            OnThemeSelected?.Invoke(Theme);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
}
