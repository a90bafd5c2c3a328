/*
 * Runs the first step of a software update. On load it asks clsAutoUpdater whether the update may
 * go on, and it enables the continue button only when that check passes. Continuing takes a backup
 * through the updater, then runs the updater's service actions and closes with OK. The updater can
 * also report validity through the callback given to it in the constructor, which writes _isValid.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.AutoUpdate
{
    /// <summary>
    /// به روز رسانی نرم افزار، گام اول: checks the support of the lock with the update server
    /// (clsAutoUpdater.CheckForUpdateAsync); when it holds, the update can go on: a backup of the
    /// open fiscal year is taken and the program's services are stopped before files change.
    /// </summary>
    public class frmAutoUpdate_01 : AccountingBaseForm
    {
        private readonly ENSource _source;
        private readonly clsAutoUpdater _updater;
        private readonly Label LblMessage;
        private readonly Button BTNNext;
        /// <summary>
        /// Starts true, so only a failure reported by the callback or by the check can block the
        /// update.
        /// </summary>
        private bool _isValid = true;

        public frmAutoUpdate_01(string contextGuid, ENSource source) : base(contextGuid)
        {
            _source = source;
            // The callback is the updater's only way to change _isValid, and the load result is
            // combined with whatever value it has written by then.
            _updater = new clsAutoUpdater(contextGuid, valid => _isValid = valid);
            LblMessage = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            BTNNext = ListFormParts.NewButton("ادامه");
            // Stays disabled until OnLoad finds the check valid, so the update cannot start early.
            BTNNext.Enabled = false;
            BTNNext.Click += async (s, e) => await GoOnAsync();
            var buttons = ListFormParts.NewButtonBar();
            buttons.Controls.Add(BTNNext);
            Controls.Add(LblMessage);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, "به روز رسانی نرم افزار", 520, 260);
        }

        /// <summary>The update window for the version the new-version popup offers.</summary>
        public frmAutoUpdate_01(string contextGuid, ENSource source, SoftwarePackage version) : this(contextGuid, source)
        {
            // This runs after the chained constructor has created _updater, so the chosen version
            // is stored on an existing updater.
            _updater.SelectedVersion = version;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                LblMessage.Text = PacketParser.Utilities.GetTranslate("درحال بررسی خدمات نرم افزار ...");
                var error = await _updater.CheckForUpdateAsync(_source);
                // The window may have closed while the check was awaited, and its controls must
                // not be touched then.
                if (IsDisposed)
                    return;
                // Both conditions must hold. For example, a callback that wrote false together
                // with an empty error gives false, and a true flag with a non-empty error also
                // gives false.
                _isValid = _isValid && string.IsNullOrEmpty(error);
                LblMessage.Text = _isValid ? PacketParser.Utilities.GetTranslate("خدمات نرم افزار معتبر است. برای ادامه به روز رسانی، ادامه را بزنید.") : error;
                BTNNext.Enabled = _isValid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                if (!IsDisposed)
                    LblMessage.Text = ex.Message;
            }
        }

        private async Task GoOnAsync()
        {
            try
            {
                // Disabled while the backup runs, so a second click cannot start a second backup.
                BTNNext.Enabled = false;
                var backUp = await _updater.GenerateBackUpAsync(this);
                if (backUp.HasError)
                {
                    LblMessage.Text = backUp.ErrorMessage;
                    // Enabled again after a failed backup, so the user can retry.
                    BTNNext.Enabled = true;
                    return;
                }
                // The services are acted on only after the backup has succeeded.
                await _updater.ServiceActionsAsync();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
