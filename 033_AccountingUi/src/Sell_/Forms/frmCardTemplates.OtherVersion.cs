/*
 * Shows a dialog of nine theme cards and reports the user's choice back to the caller. Picking a
 * card stores its theme and the card object built from it, sets the result to OK and closes.
 * Pressing Escape sets the result to Cancel and closes. Callers read Theme and Card after the
 * dialog returns. Every handler logs exceptions instead of rethrowing them.
 */
using FormCustom.Cache;
using FormCustom.UC.Cards;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;
using FormCustom.Card;

namespace AccountingUi.Sell_.Forms
{
    public partial class frmCardTemplates : CacheBaseForm
    {
        /// <summary>
        /// Theme and Card are set only when a card is picked; after Cancel they keep their
        /// defaults.
        /// </summary>
        public EnCardTheme Theme { get; private set; }
        public IMasterCard Card { get; private set; }
        public frmCardTemplates(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // All nine cards share one handler, so the chosen card is known only by the theme
                // value it passes.
                UcTemplate1.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate2.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate3.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate4.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate5.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate6.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate7.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate8.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate9.OnThemeSelected += UcTemplate1_OnThemeSelected;
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void UcTemplate1_OnThemeSelected(EnCardTheme? theme)
        {
            try
            {
                // A null theme leaves the form open with nothing set.
                if (theme == null) return;
                this.Theme = theme.Value;
                this.Card = CardManagement.GetTheme(Theme);
                // Setting DialogResult before Close makes ShowDialog return OK to the caller.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmCardTemplates_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so Escape reaches this handler even when a card has focus.
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
