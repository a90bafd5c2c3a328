using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub.AccountingHubs;
using EntityCache;
using Microsoft.Win32;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.DeviceSerive;
using TimeAttendanceDAL.Settings;
using TimeAttendanceUI.Salary.Forms.Codeing;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// The settings window's constructor, its state and the handlers its designer pieces attach: the SMS templates'
    /// placeholders and switches, the SMS account, the payslip's extra items, the font, the backup folder, the program run
    /// after a punch, the web service and device service switches.
    /// </summary>
    public partial class FrmSetting
    {
        private readonly Font _font;
        private readonly PayamakClientHubInstances _payamakService;
        private readonly PayamakUi.Classes.Service.ServiceManager _serviceManager;
        private readonly DeviceServiceManager _deviceServiceManager;
        private CancellationTokenSource _loadDatatokenSetting;
        private List<GharardadStatus> _gharardadStatuses = new List<GharardadStatus>();
        private TextBox _whichTextBoxClicked;

        /// <summary>The payslip items (FishHesab ids) of the extra addition and the three extra deductions.</summary>
        private int _tmpAddition1, _tmpFraction1, _tmpFraction2, _tmpFraction3;

        public FrmSetting(string contextGuid, Font font) : base(contextGuid)
        {
            _font = font;
            InitializeComponent();
            _payamakService = PayamakClientHubInstances.GetInstance(contextGuid);
            _serviceManager = new PayamakUi.Classes.Service.ServiceManager(contextGuid);
            _deviceServiceManager = new DeviceServiceManager(contextGuid);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _loadDatatokenSetting?.Cancel();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The contract states the main window's ended-contracts list may show, one box each, ticked as kept.</summary>
        private async Task LoadGharardadStatusItemsAsync(CancellationToken token)
        {
            _gharardadStatuses = await GharardadStatus.SelectAllAsync(ContextGuid, token) ?? new List<GharardadStatus>();
            var kept = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).GharardadStatuses;
            flowLayoutPanel1.Controls.Clear();
            foreach (var status in _gharardadStatuses)
                flowLayoutPanel1.Controls.Add(new CheckBox
                {
                    Text = status.Name,
                    AutoSize = true,
                    Checked = kept?.Any(q => q?.Name == status.Name) == true
                });
        }

        /// <summary>
        /// The state of the window's main switches, one digit each (1 on, 0 off): the web service, SMS, automatic
        /// backup and the device service. The save validates the SMS settings when the second digit is 1, and an
        /// error of the save is logged with it.
        /// </summary>
        private Task<string> LogDataAsync()
        {
            var switches = new[] { ChkWebService.Checked, CBPayamakEnable.Checked, CHEnableAutoBackup.Checked, chbHandleDeviceService.Checked };
            return Task.FromResult(string.Concat(switches.Select(on => on ? '1' : '0')));
        }

        /// <summary>Connects the year's cache to its server again with the settings just saved.</summary>
        private async Task ReconnectToHostAsync()
        {
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                if (cache != null)
                    await cache.ConnectAsync(EnConnectionType.User);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #region SMS

        /// <summary>Remembers the template box clicked last: the placeholder buttons type into it.</summary>
        private void TxtsSmsManageV_Click(object sender, EventArgs e) => _whichTextBoxClicked = sender as TextBox;

        /// <summary>Types the button's placeholder ("&lt;name&gt;" for the button "name") into the template box clicked last.</summary>
        private void BtnPayamak_Click(object sender, EventArgs e)
        {
            try
            {
                if (_whichTextBoxClicked == null) return;
                _whichTextBoxClicked.Focus();
                _whichTextBoxClicked.SelectedText = "<" + ((Control)sender).Text + ">";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ChbSmsVManage_CheckedChanged(object sender, EventArgs e) => TxtsSmsManageV.Enabled = ChbSmsVManage.Checked;

        private void ChbSmsKHManage_CheckedChanged(object sender, EventArgs e) => TxtsSmsManageKH.Enabled = ChbSmsKHManage.Checked;

        private void ChbSMSVorodValed_CheckedChanged(object sender, EventArgs e) => TxtSmsValedV.Enabled = ChbSMSVorodValed.Checked;

        private void ChbSMSKHValed_CheckedChanged(object sender, EventArgs e) => TxtSmsValedKh.Enabled = ChbSMSKHValed.Checked;

        private void ChbSMSAbsentPerson_CheckedChanged(object sender, EventArgs e) => TxtSmsAbsentPerson.Enabled = ChbSMSAbsentPerson.Checked;

        private void ChbSMSAbsentManager_CheckedChanged(object sender, EventArgs e) => TxtSmsAbsentManager.Enabled = ChbSMSAbsentManager.Checked;

        private void chkBxIncompletePerson_CheckedChanged(object sender, EventArgs e) => TxtSmsIncompletePerson.Enabled = chkBxIncompletePerson.Checked;

        private void chkBxIncompleteManager_CheckedChanged(object sender, EventArgs e) => TxtSmsIncompleteManager.Enabled = chkBxIncompleteManager.Checked;

        /// <summary>Picks the SMS account the program sends from and keeps it in the settings at once.</summary>
        private async void BtnMoreSms_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new PayamakUi.Users.FRMAccountMain(ContextGuid))
                {
                    if (await frm.ShowAsync(this) != DialogResult.OK || frm.SelectedAcount == null) return;
                    await SaveSmsAccountAsync(frm.SelectedAcount.Id);
                    TxtSamaneSMS.Text = frm.SelectedAcount.Title;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Clears the SMS account (0: none kept).</summary>
        private async void BtnDeleteAcc_Click(object sender, EventArgs e)
        {
            try
            {
                await SaveSmsAccountAsync(0);
                TxtSamaneSMS.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveSmsAccountAsync(int id)
        {
            var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
            setting.Payamak.IdSamane = id;
            await setting.SaveAsync(ContextGuid);
        }

        #endregion

        #region Payslip items

        /// <summary>Picks a payslip item of the given kind (1 additions, 2 deductions) and shows its codes and name.</summary>
        private async Task<int?> PickHesabAsync(short type, TextBox moein, TextBox tafsil, TextBox title)
        {
            using (var frm = new FrmHesabList(ContextGuid, _font, type) { WindowState = FormWindowState.Normal })
            {
                if (await frm.ShowAsync(this) != DialogResult.OK || frm.SelectedHesab == null) return null;
                moein.Text = frm.SelectedHesab.CodeMoein.ToString();
                tafsil.Text = frm.SelectedHesab.CodeTafsil.ToString();
                title.Text = frm.SelectedHesab.Name;
                return frm.SelectedHesab.Id;
            }
        }

        private async void btnAdditions1_Click(object sender, EventArgs e) =>
            _tmpAddition1 = await PickHesabAsync(1, txtAdditions1Moein, txtAdditions1Tafsil, txtAdditions1Title) ?? _tmpAddition1;

        private async void btnFraction1_Click(object sender, EventArgs e) =>
            _tmpFraction1 = await PickHesabAsync(2, txtFraction1Moein, txtFraction1Tafsil, txtFraction1Title) ?? _tmpFraction1;

        private async void btnFraction2_Click(object sender, EventArgs e) =>
            _tmpFraction2 = await PickHesabAsync(2, txtFraction2Moein, txtFraction2Tafsil, txtFraction2Title) ?? _tmpFraction2;

        private async void btnFraction3_Click(object sender, EventArgs e) =>
            _tmpFraction3 = await PickHesabAsync(2, txtFraction3Moein, txtFraction3Tafsil, txtFraction3Title) ?? _tmpFraction3;

        /// <summary>Puts the labour law's figures kept in the settings back in their boxes, dropping the edits.</summary>
        private async void btnGetLabor_Click(object sender, EventArgs e)
        {
            try
            {
                var laborLaw = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid)).LaborLaw;
                txtDailyWage.Text = laborLaw.DailyWage.ToString("N0");
                txtBon.Text = laborLaw.Bon.ToString("N0");
                TxtHaghTahol.Text = laborLaw.HaghTahol.ToString("N0");
                txtHaghMaskan.Text = laborLaw.HaghMaskan.ToString("N0");
                txtHaghSpouse.Text = laborLaw.HaghSpouse.ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Program, backup, services

        /// <summary>Shows the font dialog; the chosen font is previewed and saved as the program's font.</summary>
        private void BtnMore_Click_1(object sender, EventArgs e)
        {
            if (FD.ShowDialog(this) != DialogResult.OK) return;
            TxtFont.Font = LBLPreviwe.Font = FD.Font;
            TxtFont.Text = FD.Font.Name;
        }

        private void BackupBTNFindPath_Click(object sender, EventArgs e)
        {
            if (FBD.ShowDialog(this) == DialogResult.OK)
                TPBackup_DefaultPath.Text = FBD.SelectedPath;
        }

        /// <summary>Opens the backup folder.</summary>
        private void TPBackup_DefaultPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(TPBackup_DefaultPath.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void chBxGetFileName_CheckValueChanged(object sender, EventArgs e) =>
            txtFileName.Enabled = btnSearchFileName.Enabled = chBxGetFileName.Checked;

        /// <summary>Picks the program run after a person's punch.</summary>
        private void btnSearchFileName_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                txtFileName.Text = openFileDialog1.FileName;
        }

        /// <summary>The service's window stays hidden: kept at once where the load reads it.</summary>
        private void ChkNotShowUi_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\service", "NotShowUi", ChkNotShowUi.Checked ? 1 : 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ChkViewGridLastTaradods_CheckedChanged(object sender, EventArgs e) => TbxCountLastTaradods.Enabled = ChkViewGridLastTaradods.Checked;

        private void ChkViewGridReportDevices_CheckedChanged(object sender, EventArgs e) => TbxCountReportDevices.Enabled = ChkViewGridReportDevices.Checked;

        private void ChkAutomaticCalcMoveToNextDay_CheckedChanged(object sender, EventArgs e) => IsFormContentsChanged = true;

        private void CBGetPassAfterMaximize_CheckedChanged(object sender, EventArgs e) => IsFormContentsChanged = true;

        private void chbHandleDeviceService_CheckedChanged(object sender, EventArgs e) => ucDeviceService.Enabled = chbHandleDeviceService.Checked;

        /// <summary>The web service's user and server are used only while the web service is on (the user's own setting).</summary>
        private void ChkWebService_CheckedChanged(object sender, EventArgs e)
        {
            GrpWebservice.Enabled = ChkWebService.Checked;
            if (TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser?.UserSetting != null)
                TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser.UserSetting.EnableCloudSignalR = ChkWebService.Checked;
        }

        private void TxtNpUser_TextChanged(object sender, EventArgs e) => IsFormContentsChanged = true;

        private void TxtNpPass_TextChanged(object sender, EventArgs e) => IsFormContentsChanged = true;

        /// <summary>Opens the web service's address (the registration page) in the browser.</summary>
        private void LblLinkWebService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(CmbURL.Text))
                    Process.Start(CmbURL.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnCancelAll_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}
