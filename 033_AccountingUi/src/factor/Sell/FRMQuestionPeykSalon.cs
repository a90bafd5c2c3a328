/*
 * A borderless modal dialog that asks the user to pick one of three buttons. Clicking any button
 * copies that button's current text into Description, sets DialogResult to OK and closes the form.
 * While the form loads, the texts of BTNPeyk and BTNSalon are replaced with titles fetched from
 * the Asnaf.Restaurat settings for this context. Escape closes the dialog with Cancel, F12 calls
 * Calc.show, and closing the form disposes it.
 */
using System;
using System.Windows.Forms;
using Asnaf = AccountingDal.Settings.ApllicationSettings.Asnaf.Asnaf;
using FormCustom;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.factor.Sell
{
    public partial class FRMQuestionPeykSalon : AccountingBaseForm
    {
        public FRMQuestionPeykSalon(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the three button handlers set this, so it stays null when the dialog ends with
        /// Cancel.
        /// </summary>
        public string Description { get; set; }

        public void BTNSalon_Click(object sender, EventArgs e)
        {
            try
            {
                // The text is read at click time, so after Load has finished this is the fetched
                // title rather than the designer text.
                Description = BTNSalon.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void BTNPeyk_Click(object sender, EventArgs e)
        {
            try
            {
                Description = BTNPeyk.Text;
                DialogResult = DialogResult.OK;
                Close();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void FRMQuestionPeykSalon_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // KeyPreview is true in the designer, so the form gets Escape even while a
                        // button has focus.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F12:
                        AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                        break;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The awaits let the form appear before the titles arrive, so a click made earlier returns
        /// the designer text. Errors are caught here because an async void handler cannot pass them
        /// to its caller.
        /// </summary>
        public async void FRMQuestionPeykSalon_Load(object sender, EventArgs e)
        {
            try
            {
                BTNPeyk.Text = await Asnaf.Restaurat.String1TitleAsync(ContextGuid);
                BTNSalon.Text = await Asnaf.Restaurat.String2TitleAsync(ContextGuid);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void BTNBiron_Click(object sender, EventArgs e)
        {
            try
            {
                // Load never replaces this button's text, so the designer text is what gets
                // returned.
                Description = BTNBiron.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMQuestionPeykSalon_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dispose checks _isDisposed first, so any later call returns at once.
            Dispose(true);
        }
    }
}
