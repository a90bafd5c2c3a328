/*
 * Shows a preview picture for one card theme, with a button that reports that theme when clicked.
 * Assigning Theme loads the matching resource image into the picture box. The button's click
 * handler, wired in InitializeComponent, raises OnThemeSelected with the current Theme.
 */
using System;
using PacketParser.Entities;
using Serilog;
using AccountingUi.Properties;

namespace AccountingUi.Sell_.UC
{
    public partial class UcTemplateCard : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Listeners get the theme held at the moment of the click, or null if none has been
        /// assigned.
        /// </summary>
        public event Action<EnCardTheme?> OnThemeSelected;



        private EnCardTheme? _theme = null;
        public EnCardTheme? Theme
        {
            get => _theme;
            set
            {
                // Null clears both the picture and the stored theme, so a later click reports
                // null.
                if (!value.HasValue)
                {
                    Pic.Image = null;
                    _theme = null;
                    return;
                }
                _theme = value;
                // SizeMode is set back to Zoom on every assignment, so the whole image is scaled
                // to fit the box with its proportions kept.
                Pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                switch (_theme)
                {
                    case EnCardTheme.Theme1:
                        Pic.Image = Resources.CardTemplate1;
                        break;
                    case EnCardTheme.Theme2:
                        Pic.Image = Resources.CardTemplate2;
                        break;
                    case EnCardTheme.Theme3:
                        Pic.Image = Resources.Template3;
                        break;
                    case EnCardTheme.Theme4:
                        Pic.Image = Resources.Template4;
                        break;
                    case EnCardTheme.Theme5:
                        Pic.Image = Resources.Template5;
                        break;
                    case EnCardTheme.Theme6:
                        Pic.Image = Resources.Template6;
                        break;
                    case EnCardTheme.Theme7:
                        Pic.Image = Resources.Template7;
                        break;
                    case EnCardTheme.Theme8:
                        Pic.Image = Resources.Template8;
                        break;
                    // Any value other than Theme1 to Theme8 shows the Template9 image.
                    default:
                        Pic.Image = Resources.Template9;
                        break;
                }
            }
        }
        /// <summary>
        /// The designer sets no image, so the card stays blank until Theme is assigned.
        /// </summary>
        public UcTemplateCard()
        {
            InitializeComponent();
        }

        private void btnOk_OnClick(object sender, EventArgs e)
        {
            OnThemeSelected?.Invoke(Theme);
        }
    }
}
