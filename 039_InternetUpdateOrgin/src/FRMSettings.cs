/*
 * Settings dialog with three checkboxes, each phrased as a "don't" option, so every box shows the
 * inverse of the matching SettingsUtilities value. Load fills the boxes while isLoading suppresses
 * the change handlers. After that, ticking the file or app box opens FrmSelectNextDate, and
 * unticking it writes yesterday's date, while the date-time box saves a Never or Always status.
 */
using Internet_UpdateOrgin.Classes;
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    public partial class FRMSettings : Form
    {
        public FRMSettings()
        {
            InitializeComponent();
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Stays true until Load finishes, because setting Checked in Load raises CheckedChanged.
        /// Without this guard the handlers would open dialogs or write registry values during
        /// start-up. If Load throws, the flag stays true and later clicks do nothing.
        /// </summary>
        bool isLoading = true;
        private void FRMSettings_Load(object sender, EventArgs e)
        {
            try
            {
                ChBxDontShowAppUpdates.Checked = !SettingsUtilities.UpdateApps();
                ChBoxDontUpdatesFiles.Checked = !SettingsUtilities.UpdateFiles();
                ChBxDontUpdateDateTime.Checked = !(SettingsUtilities.UpdateDateTime());
                isLoading = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void ChBoxDontUpdatesFiles_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            if (ChBoxDontUpdatesFiles.Checked)
            {
                new FrmSelectNextDate("NextUdateFiles").ShowDialog();
                // Re-reads the setting after the dialog closes. If UpdateFiles() still returns
                // true, the box becomes unchecked, which re-enters this handler and takes the else
                // branch. If the box stays checked, assigning the same value raises no event.
                ChBoxDontUpdatesFiles.Checked = !SettingsUtilities.UpdateFiles();
            }
            else
                Utilities.SetDate(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateFiles", DateTime.Now.AddDays(-1));
        }

        private void ChBxDontUpdateDateTime_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void ChBxDontShowAppUpdates_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            if (ChBxDontShowAppUpdates.Checked)
            {
                new FrmSelectNextDate("NextUpdateApps").ShowDialog();
                // Same pattern as the file checkbox: an unchecked result re-enters this handler
                // and writes yesterday's date to NextUpdateApps.
                ChBxDontShowAppUpdates.Checked = !SettingsUtilities.UpdateApps();
            }
            else
                Utilities.SetDate(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUpdateApps", DateTime.Now.AddDays(-1));
        }

        private void ChBxDontUpdateDateTime_CheckedChanged_1(object sender, EventArgs e)
        {
            if (isLoading) return;
            if (ChBxDontUpdateDateTime.Checked)
                Utilities.SaveNextUpdateTime(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateStatus", Internet_UpdateOrgin.UpdateDateTimeStatus.Never);
            else
                Utilities.SaveNextUpdateTime(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateStatus", Internet_UpdateOrgin.UpdateDateTimeStatus.Always);
        }
    }
}
