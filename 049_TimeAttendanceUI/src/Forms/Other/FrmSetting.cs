/*
 * Loads the settings form's controls from stored settings when the form opens, and handles a few
 * keyboard and focus behaviours. FRMSetting_Load fills the calendar-type combo, cancels any
 * earlier load, and awaits LoadDataAsync with a fresh token. LoadDataAsync reads four sources in
 * turn: attendance settings, the current user's settings, local global settings, and
 * device-service settings. It copies them into controls, clamps a few numbers, resolves four
 * account ids to their ledger rows, and initializes two service-manager user controls. Every
 * method logs its exceptions through WebErrorLog instead of rethrowing, so a failure part way
 * leaves the form partly filled.
 */
using JallaLio;
using BackUpDLL;
using BehComponents;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using FormCustom.ServiceManagement;
using Microsoft.Win32;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Extensions;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Forms.User;


namespace TimeAttendanceUI.Forms.Other
{
    public partial class FrmSetting
    {
        /// <summary>
        /// Fills the controls in a fixed order inside one try block, so the first exception stops
        /// every later step and leaves earlier controls already set. Only some awaited calls take
        /// the token; the local-setting read and the two InitAsync calls pass default instead.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Users whose merged access level lacks the SMS permission get the SMS tab panel
                // disabled, but the loading below still fills its controls.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.SoftwareSetting.SoftwareSettingPayamak)
                {
                    tabControlPanel6.Enabled = false;
                }
                TimeAttendanceSettings setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
                UserAttSetting userSetting = UserAttendance.SelectedUser.UserSetting;
                CBRunInStart.Checked = setting.RunInStart;
                CBGetPassAfterMaximize.Checked = userSetting.ShowFrmEnter;
                NumLockTime.Value = userSetting.LockTime;
                TbxManualAddTaradod.Text = userSetting.ManualAddTaradodCharacter;
                TbxManualEditTaradod.Text = userSetting.ManualEditTaradodCharacter;
                // Selects by the numeric language value. This works only because FRMSetting_Load
                // binds the combo's data source, with Value as its value member, before calling
                // this method.
                CmbCalendarType.SelectedValue = (int)Utility.GetLanguage();

                TxtCompany.Text = setting.SaleKari.TitleSalekari;
                TxtTel.Text = setting.SaleKari.Tel;
                TxtADD.Text = setting.SaleKari.Address;
                TxtFax.Text = setting.SaleKari.Fax;
                TxtShrh.Text = setting.SaleKari.Desc;
                TxtCodeEkhtesasi.Text = setting.SaleKari.CodeEkhtesasi;
                TxtSabt.Text = setting.SaleKari.SabtNo;

                //WebService
                TxtNpUser.Text = setting.WebServiceKey.NPACCUserName;
                TxtNpPass.Text = setting.WebServiceKey?.NPACCPassword;
                CmbURL.Text = setting.WebServiceKey?.URL;
                if (userSetting != null)
                    ChkWebService.Checked = UserAttendance.SelectedUser.UserSetting.EnableCloudSignalR;
                // The web-service group follows the checkbox. When userSetting is null the
                // checkbox keeps its designer state and the group follows that.
                GrpWebservice.Enabled = ChkWebService.Checked;

                // One stored program font drives the preview label, the font text box, its
                // displayed name and FD's starting font.
                LBLPreviwe.Font = setting.FontProgram;
                TxtFont.Font = setting.FontProgram;
                TxtFont.Text = setting.FontProgram.Name;
                FD.Font = setting.FontProgram;

                //Payamak
                if (string.IsNullOrEmpty(setting.Payamak.ConnectionStringPayamak))
                {
                    // An empty SMS connection string is replaced only on the in-memory setting
                    // object with the context's SQL connection string; nothing here saves it.
                    setting.Payamak.ConnectionStringPayamak = ContextGuid.GetSqlConnectionString();
                }

                CBPayamakEnable.Checked = setting.Payamak.EnablePayamak;
                if (setting.Payamak.EnablePayamak)
                {
                    // A zero id is replaced with 10000 in memory before the account lookup. The
                    // lookup runs only when SMS is enabled, so TxtSamaneSMS otherwise keeps its
                    // designer text.
                    if (setting.Payamak.IdSamane == 0) setting.Payamak.IdSamane = 10000;

                    try
                    {
                        // An error result logs both its message and its full text and shows an
                        // error notification. A success shows the account title, with a null title
                        // shown as empty. An exception here is logged and does not stop the rest
                        // of the load.
                        var smsNetAccount = await _payamakService.SmsNetAccount.GetByIdAsync(setting.Payamak.IdSamane);
                        if (smsNetAccount.HasError)
                        {
                            Log.Error(smsNetAccount.ErrorMessage);
                            Log.Error(smsNetAccount.ToString());
                            Utility.MessageBoxShowByNotif(true,NotificationEnum.Error,smsNetAccount.ErrorMessage);
                        }
                        else
                            TxtSamaneSMS.Text = smsNetAccount.value.Title ?? "";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }

                ChbSmsVManage.Checked = setting.Payamak.SendVorodManage;
                ChbSmsKHManage.Checked = setting.Payamak.SendKhorojManage;
                ChbSMSVorodValed.Checked = setting.Payamak.SendVorodValed;
                ChbSMSKHValed.Checked = setting.Payamak.SendKhorojValed;

                // Stored templates use square brackets and are shown with angle brackets, e.g.
                // "[Name] came in" becomes "<Name> came in". A null template passes through ?. as
                // null instead of throwing.
                TxtsSmsManageV.Text = setting.Payamak.PayamakManageVorod?.Replace("[", "<").Replace("]", ">");
                TxtsSmsManageKH.Text = setting.Payamak.PayamakManageKhoroj?.Replace("[", "<").Replace("]", ">");
                TxtSmsValedV.Text = setting.Payamak.PayamakValedVorod?.Replace("[", "<").Replace("]", ">");
                TxtSmsValedKh.Text = setting.Payamak.PayamakValedKhoroj?.Replace("[", "<").Replace("]", ">");

                ChbSMSAbsentManager.Checked = setting.Payamak.IsSendSmsAbsentManager;
                chkBxIncompleteManager.Checked = setting.Payamak.IsSendSmsIncompleteManager;

                ChbSMSAbsentPerson.Checked = setting.Payamak.IsSendSmsAbsentPerson;
                ChbSendSmsVacationManager.Checked = setting.Payamak.IsSendSmsVacationManager;
                chkBxIncompletePerson.Checked = setting.Payamak.IsSendSmsIncompletePerson;

                // Same bracket-to-angle conversion as the arrival and departure templates above,
                // for the absence and incomplete-record messages.
                TxtSmsAbsentManager.Text = setting.Payamak.SmsAbsentManager?.Replace("[", "<").Replace("]", ">");
                TxtSmsAbsentPerson.Text = setting.Payamak.SmsAbsentPerson?.Replace("[", "<").Replace("]", ">");
                TxtSmsIncompleteManager.Text = setting.Payamak.SmsIncompleteManager?.Replace("[", "<").Replace("]", ">");
                TxtSmsIncompletePerson.Text = setting.Payamak.SmsIncompletePerson?.Replace("[", "<").Replace("]", ">");

                TxtAdminMobs.Text = setting.Payamak.PayamakManageAdminMobs;
                // Assigning a NumericUpDown Value outside its Minimum..Maximum throws
                // ArgumentOutOfRangeException. That exception would skip every later step through
                // the outer catch, and the same applies to each Value assignment below.
                NumSendSmsFromClock.Value = setting.Payamak.SendSmsFromClockOfDay;
                NumSendSmsToClock.Value = setting.Payamak.SendSmsToClockOfDay;
                NumSendIncompleteSmsFromClock.Value = setting.Payamak.SendIncompleteSmsFromClock;
                NumSendIncompleteSmsToClock.Value = setting.Payamak.SendIncompleteSmsToClock;
                // A maximum below 1 is raised to 1 in memory, e.g. 0 becomes 1. The (int) cast on
                // the next line drops any fractional part.
                if (setting.Payamak.SendTaradodSmsMaxMinutes < 1) setting.Payamak.SendTaradodSmsMaxMinutes = 1;
                NumSendTaradodSmsMaxMinutes.Value = (int)setting.Payamak.SendTaradodSmsMaxMinutes;
                // Only positive minute values are applied. Zero or negative leaves the control at
                // its designer value, e.g. 0 keeps the default while 30 shows 30.
                if (setting.Payamak.SendAbsentSmsMinMinutesAfterShift > 0)
                    NumSendAbsentSmsMinMinutesAfterShift.Value = setting.Payamak.SendAbsentSmsMinMinutesAfterShift;
                if (setting.Payamak.SendAbsentSmsMaxMinutesAfterShift > 0)
                    NumSendAbsentSmsMaxMinutesAfterShift.Value = setting.Payamak.SendAbsentSmsMaxMinutesAfterShift;

             

                // A null result skips both the SMS service-manager setup and the auto-backup
                // fields, which then keep their designer values.
                AccGlobalSettings localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default, "");
                if (localSetting != null)
                {
                    // The SMS service manager gets its connection string and hub address from the
                    // local settings' Payamak section. The device-service config further down
                    // omits the connection string.
                    var config = new ServiceManagerConfig()
                    {
                        
                        Manager = _serviceManager,
                        ConnectionString = localSetting.Payamak.ServerConnectionString,
                        Ip = localSetting.Payamak.BaseHubIp,
                        Port = localSetting.Payamak.BaseHubPort
                    };
                    await ucServiceManager1.InitAsync(config, default);

                    //بک آپ خودکار
                    CHEnableAutoBackup.Checked = localSetting.Others.BackUpSettings.EnableAutoBackup;
                    var numericUpDownBackupTimeBetweenValue = localSetting.Others.BackUpSettings.BackupTimeBetween;
                    // A backup interval of 10 or less is shown as 10, e.g. 5 becomes 10, 10 stays
                    // 10, 11 stays 11. Only the control changes, not the stored value.
                    if (numericUpDownBackupTimeBetweenValue <= 10)
                    {
                        numericUpDownBackupTimeBetweenValue = 10;
                    }

                    TbxBackupTimeBetween.Value = numericUpDownBackupTimeBetweenValue;
                }

                // These two values come from the static BackupSetting, not from either loaded
                // object, so they are set even when localSetting is null.
                CHEnableAutoBackupAllPartions.Checked =TimeAttendanceDAL.Utility.Settings.BackupSetting.EnableAutoBackupAllPartions;
                TPBackup_DefaultPath.Text = TimeAttendanceDAL.Utility.Settings.BackupSetting.DefaultPath;

                CHAutoEzafe.Checked = setting.AutoEzafe;

                // Outside the Level_TakhsisSaatkari level, the next-day, source-date and holiday
                // checkboxes are cleared and disabled. ChkCalcEzafeOutOfShift is untouched in this
                // branch and keeps its designer state.
                if (AccessLevelClass.Instance.LevelHozor != Level_Hozor.Level_TakhsisSaatkari)
                {
                    ChkCalcEkInSourceDate.Checked = ChkAutomaticCalcMoveToNextDay.Checked = false;
                    ChkCalcEkInSourceDate.Enabled = ChkAutomaticCalcMoveToNextDay.Enabled = false;
                    // Chained assignments evaluate right to left: Enabled is set to false, then
                    // Checked takes that false.
                    ChkAutomaticCalcMoveToNextDay.Checked = ChkAutomaticCalcMoveToNextDay.Enabled = false;
                    ChkCalcHoliday.Enabled = ChkCalcHoliday.Checked = false;
                }
                else
                {
                    ChkCalcEzafeOutOfShift.Checked = setting.CalcEzafeOutOfShift;
                    ChkAutomaticCalcMoveToNextDay.Checked = setting.AutomaticCalcMovetoNextDay;
                    ChkCalcEkInSourceDate.Checked = setting.CalcEkInSourceDate;
                    ChkCalcHoliday.Checked = setting.CodeingAccounting.IsCalcHoliday;
                }

                ChkCalcEkWhenHasVacationOrMission.Checked = setting.CalcEkWhenHasVacationOrMission;
                ChkCalcEK_KK.Checked = setting.NotCalkEK_KK;
                ChkNotKarkardWhenNoGharardad.Checked = setting.NotKarkardWhenNoGharardad;
                // "N0" formats with group separators and no decimals in the current culture, e.g.
                // 1234567 shows as "1,234,567" under en-US.
                TxtRoundBelow.Text = setting.RoundBelowPrice.ToString("N0");
                txtMaxTedadOlaad.Value = setting.MaxTedadOlaadInSalary;
                // The factors use plain ToString, so any decimal separator follows the current
                // culture.
                ZaribEzafeDay.Text = setting.ZaribEzafeDay.ToString();
                ZaribFriday.Text = setting.ZaribFriday.ToString();
                ZaribMinesBimeOfTax.Text = setting.ZaribMinesBimeOfTax.ToString();
                ZaribTatil.Text = setting.ZaribTatil.ToString();

                txtDailyWage.Text = setting.LaborLaw.DailyWage.ToString("N0");
                txtBon.Text = setting.LaborLaw.Bon.ToString("N0");
                TxtHaghTahol.Text = setting.LaborLaw.HaghTahol.ToString("N0");
                txtHaghMaskan.Text = setting.LaborLaw.HaghMaskan.ToString("N0");
                txtHaghSpouse.Text = setting.LaborLaw.HaghSpouse.ToString("N0");

                //---------
                _tmpAddition1 = setting.CodeingAccounting.Additions1;
                _tmpFraction1 = setting.CodeingAccounting.Fraction1;
                _tmpFraction2 = setting.CodeingAccounting.Fraction2;
                _tmpFraction3 = setting.CodeingAccounting.Fraction3;

                // The account list is fetched once and each id is matched against it. An id with
                // no match leaves its Moein, Tafsil and title boxes unchanged.
                List<FishHesab> fishHesabList = await FishHesab.SelectAllAsync(ContextGuid, true, token);

                FishHesab tmp1 = fishHesabList.FirstOrDefault(q => q.Id.Equals(_tmpAddition1));
                if (tmp1 != null)
                {
                    txtAdditions1Moein.Text = tmp1.CodeMoein.ToString();
                    txtAdditions1Tafsil.Text = tmp1.CodeTafsil.ToString();
                    txtAdditions1Title.Text = tmp1.Name;
                }

                FishHesab tmp2 = fishHesabList.FirstOrDefault(q => q.Id.Equals(_tmpFraction1));
                if (tmp2 != null)
                {
                    txtFraction1Moein.Text = tmp2.CodeMoein.ToString();
                    txtFraction1Tafsil.Text = tmp2.CodeTafsil.ToString();
                    txtFraction1Title.Text = tmp2.Name;
                }

                FishHesab tmp3 = fishHesabList.FirstOrDefault(q => q.Id.Equals(_tmpFraction2));
                if (tmp3 != null)
                {
                    txtFraction2Moein.Text = tmp3.CodeMoein.ToString();
                    txtFraction2Tafsil.Text = tmp3.CodeTafsil.ToString();
                    txtFraction2Title.Text = tmp3.Name;
                }

                FishHesab tmp4 = fishHesabList.FirstOrDefault(q => q.Id.Equals(_tmpFraction3));
                if (tmp4 != null)
                {
                    txtFraction3Moein.Text = tmp4.CodeMoein.ToString();
                    txtFraction3Tafsil.Text = tmp4.CodeTafsil.ToString();
                    txtFraction3Title.Text = tmp4.Name;
                }

                CodeingAccounting codeingAccounting = setting.CodeingAccounting;

                // Each nullable account code is shown as "0" when it has no value, otherwise as
                // its number, e.g. null gives "0" and 1101 gives "1101". Every code row below
                // repeats this pattern.
                TxtMoeinBaseSalary.Text = !codeingAccounting.MoeinBaseSalary.HasValue
                    ? "0"
                    : codeingAccounting.MoeinBaseSalary.ToString();
                TxtTafsilBaseSalary.Text = !codeingAccounting.TafsilBaseSalary.HasValue
                    ? "0"
                    : codeingAccounting.TafsilBaseSalary.ToString();
                // Each earning row pairs its codes with an insurance flag and a tax flag.
                ChBxInsuranceBaseSalary.Checked = codeingAccounting.InsuranceBaseSalary;
                ChBxTaxBaseSalary.Checked = codeingAccounting.TaxBaseSalary;

                TxtMoeinMission.Text =
                    !codeingAccounting.MoeinMission.HasValue ? "0" : codeingAccounting.MoeinMission.ToString();
                TxtTafsilMission.Text = !codeingAccounting.TafsilMission.HasValue
                    ? "0"
                    : codeingAccounting.TafsilMission.ToString();
                ChBxInsuranceMission.Checked = codeingAccounting.InsuranceMission;
                ChBxTaxMission.Checked = codeingAccounting.TaxMission;

                TxtMoeinOverTime.Text = !codeingAccounting.MoeinOverTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinOverTime.ToString();
                TxtTafsilOverTime.Text = !codeingAccounting.TafsilOverTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilOverTime.ToString();
                ChBxInsuranceOverTime.Checked = codeingAccounting.InsuranceOverTime;
                ChBxTaxOverTime.Checked = codeingAccounting.TaxOverTime;

                TxtMoeinShiftTime.Text = !codeingAccounting.MoeinShiftTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinShiftTime.ToString();
                TxtTafsilShiftTime.Text = !codeingAccounting.TafsilShiftTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilShiftTime.ToString();
                ChBxInsuranceShiftTime.Checked = codeingAccounting.InsuranceShiftTime;
                ChBxTaxShiftTime.Checked = codeingAccounting.TaxShiftTime;

                TxtMoeinHolidayTime.Text = !codeingAccounting.MoeinHolidayTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinHolidayTime.ToString();
                TxtTafsilHolidayTime.Text = !codeingAccounting.TafsilHolidayTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilHolidayTime.ToString();
                ChBxInsuranceHolidayTime.Checked = codeingAccounting.InsuranceHolidayTime;
                ChBxTaxHolidayTime.Checked = codeingAccounting.TaxHolidayTime;

                TxtMoeinTatilKari.Text = !codeingAccounting.MoeinTatilKari.HasValue
                    ? "0"
                    : codeingAccounting.MoeinTatilKari.ToString();
                TxtTafsilTatilKari.Text = !codeingAccounting.TafsilTatilKari.HasValue
                    ? "0"
                    : codeingAccounting.TafsilTatilKari.ToString();
                ChBxInsuranceTatilKari.Checked = codeingAccounting.InsuranceTatilKari;
                ChBxTaxTatilKari.Checked = codeingAccounting.TaxTatilKari;

                TxtMoeinNightTime.Text = !codeingAccounting.MoeinNightTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinNightTime.ToString();
                TxtTafsilNightTime.Text = !codeingAccounting.TafsilNightTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilNightTime.ToString();
                ChBxInsuranceNightTime.Checked = codeingAccounting.InsuranceNightTime;
                ChBxTaxNightTime.Checked = codeingAccounting.TaxNightTime;

                TxtMoeinVacation.Text =
                    !codeingAccounting.MoeinVacation.HasValue ? "0" : codeingAccounting.MoeinVacation.ToString();
                TxtTafsilVacation.Text =
                    !codeingAccounting.TafsilVacation.HasValue ? "0" : codeingAccounting.TafsilVacation.ToString();
                ChBxInsuranceVacation.Checked = codeingAccounting.InsuranceVacation;
                ChBxTaxVacation.Checked = codeingAccounting.TaxVacation;

                TxtMoeinLeaveTime.Text = !codeingAccounting.MoeinLeaveTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinLeaveTime.ToString();
                TxtTafsilLeaveTime.Text = !codeingAccounting.TafsilLeaveTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilLeaveTime.ToString();
                ChBxInsuranceLeaveTime.Checked = codeingAccounting.InsuranceLeaveTime;
                ChBxTaxLeaveTime.Checked = codeingAccounting.TaxLeaveTime;

                TxtMoeinJarime.Text =
                    !codeingAccounting.MoeinJarime.HasValue ? "0" : codeingAccounting.MoeinJarime.ToString();
                TxtTafsilJarime.Text =
                    !codeingAccounting.TafsilJarime.HasValue ? "0" : codeingAccounting.TafsilJarime.ToString();
                ChBxInsuranceJarime.Checked = codeingAccounting.InsuranceJarime;
                ChBxTaxJarime.Checked = codeingAccounting.TaxJarime;

                TxtMoeinAbsentTime.Text = !codeingAccounting.MoeinAbsentTime.HasValue
                    ? "0"
                    : codeingAccounting.MoeinAbsentTime.ToString();
                TxtTafsilAbsentTime.Text = !codeingAccounting.TafsilAbsentTime.HasValue
                    ? "0"
                    : codeingAccounting.TafsilAbsentTime.ToString();
                ChBxInsuranceAbsentTime.Checked = codeingAccounting.InsuranceAbsentTime;
                ChBxTaxAbsentTime.Checked = codeingAccounting.TaxAbsentTime;

                // The employer, unemployment, government insurance, government tax and rounding
                // rows carry only Moein and Tafsil codes, with no insurance or tax flags.
                TxtMoeinEmployer.Text =
                    !codeingAccounting.MoeinEmployer.HasValue ? "0" : codeingAccounting.MoeinEmployer.ToString();
                TxtTafsilEmployer.Text =
                    !codeingAccounting.TafsilEmployer.HasValue ? "0" : codeingAccounting.TafsilEmployer.ToString();

                TxtMoeinUnEmployMent.Text =
                    !codeingAccounting.MoeinUnEmployMent.HasValue ? "0" : codeingAccounting.MoeinUnEmployMent.ToString();
                TxtTafsilUnEmployMent.Text = !codeingAccounting.TafsilUnEmployMent.HasValue
                    ? "0"
                    : codeingAccounting.TafsilUnEmployMent.ToString();

                TxtMoeinTaminGov.Text =
                    !codeingAccounting.MoeinTaminGov.HasValue ? "0" : codeingAccounting.MoeinTaminGov.ToString();
                TxtTafsilTaminGov.Text =
                    !codeingAccounting.TafsilTaminGov.HasValue ? "0" : codeingAccounting.TafsilTaminGov.ToString();

                TxtMoeinTaxGov.Text =
                    !codeingAccounting.MoeinTaxGov.HasValue ? "0" : codeingAccounting.MoeinTaxGov.ToString();
                TxtTafsilTaxGov.Text =
                    !codeingAccounting.TafsilTaxGov.HasValue ? "0" : codeingAccounting.TafsilTaxGov.ToString();

                TxtMoeinRoundFish.Text =
                    !codeingAccounting.MoeinRoundFish.HasValue ? "0" : codeingAccounting.MoeinRoundFish.ToString();
                TxtTafsilRoundFish.Text =
                    !codeingAccounting.TafsilRoundFish.HasValue ? "0" : codeingAccounting.TafsilRoundFish.ToString();


                txtFileName.Text = setting.AppRunAfterLogOnPerson;
                // The stored IsRunAppAfterLogOnPerson flag checks the checkbox, and that same
                // value enables the file-name box and its search button.
                txtFileName.Enabled =
                    btnSearchFileName.Enabled =
                        chBxGetFileName.Checked = setting.IsRunAppAfterLogOnPerson;

                // Registry.GetValue returns null when the key does not exist, and the given 0 when
                // only the value is missing. The ?? 0 covers the missing key, so any value whose
                // text is not "0" checks the box, e.g. 1.
                var state = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\service",
                    "NotShowUi", 0) ?? 0;
                ChkNotShowUi.Checked = state.ToString() != "0";

                ChkViewGridLastTaradods.Checked = userSetting.viewGridLastTaradods;
                // Count values are NumericUpDown assignments and are subject to the same range
                // exception as above.
                TbxCountLastTaradods.Value = userSetting.CountLastTaradods;
                ChkViewGridReportDevices.Checked = userSetting.viewGridReportDevices;
                TbxCountReportDevices.Value = userSetting.CountReportDevices;
                NumGetTaradodFormCountDaysAgo.Value = setting.GetTaradodFormCountDaysAgo;
                NUMGharardadEndedAgo.Value = setting.GharardadEndedAgo;
                NUMGharardadEndedNext.Value = setting.GharardadEndedNext;
                ChkViewEndedGharardad.Checked = setting.ViewEndedGharardad;
                ChkFromDateEndedGharardad.Checked = setting.FromDateEndedGharardad;

                //----------
                await LoadGharardadStatusItemsAsync(token);
                await LogDataAsync();


                // HandleService both checks the checkbox and enables the device-service user
                // control through the chained assignment.
                var deviceConfig = await LocalSettingBusiness.GetDeviceServiceSettingsAsync(ContextGuid, token, true);
                chbHandleDeviceService.Checked = ucDeviceService.Enabled = deviceConfig.HandleService;

                // HandleConnectionString is false and SetUpIp is supplied here, unlike the SMS
                // service config, which passes a connection string.
                var serviceManagerConfig = new ServiceManagerConfig()
                {
                    Manager = _deviceServiceManager,
                    Ip = deviceConfig.BaseHubIp,
                    Port = deviceConfig.BaseHubPort,
                    HandleConnectionString = false,
                    SetUpIp = deviceConfig.SetupIp,
                 };
                await ucDeviceService.InitAsync(serviceManagerConfig, default);

            }
            catch (Exception exception)
            {
                // Any exception from this method, including cancellation surfacing from
                // token-aware calls, is logged here, and loading stops at the failing step.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }


        /// <summary>
        /// An async void event handler cannot pass exceptions to its caller, so the handler catches
        /// and logs them itself.
        /// </summary>
        private async void FRMSetting_Load(object sender, EventArgs e)
        {
            try
            {
                // The language names are taken as a dictionary, and four entries are dropped so
                // those choices are not offered in the calendar combo.
                var dictionary = Utility.GetEnumPersianName(typeof(LanguageTypes));
                dictionary.Remove(LanguageTypes.English.ToString());
                dictionary.Remove(LanguageTypes.Spanish.ToString());
                dictionary.Remove(LanguageTypes.Turkish.ToString());
                dictionary.Remove("InterNational"); // the Persian name of LanguageTypes.EnterNational, the list's key

                // Items are key/value pairs. Key is shown to the user and Value is the number that
                // LoadDataAsync selects through SelectedValue.
                CmbCalendarType.DataSource = new BindingSource(dictionary, null);
                CmbCalendarType.DisplayMember = "Key";
                CmbCalendarType.ValueMember = "Value";


                // Cancelling the previous source signals any earlier LoadDataAsync still awaiting
                // token-aware calls before a new load starts with a fresh token.
                _loadDatatokenSetting?.Cancel();
                _loadDatatokenSetting = new CancellationTokenSource();
                var token = _loadDatatokenSetting.Token;
                
                // Awaiting keeps the load's exceptions inside this handler's try, although
                // LoadDataAsync already logs its own.
                await LoadDataAsync(token);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Maps each enum member's Description text, or its name when it has no Description
        /// attribute, to its integer value. For example, members A=1 with Description "Alpha" and
        /// B=2 give {"Alpha": 1, "B": 2}.
        /// </summary>
        private static Dictionary<string, int> GetEnumDescriptions(Type enumType)
        {
            Dictionary<string, int> result = new();
            try
            {
                // A non-enum type throws here and the catch below logs it, so the caller gets an
                // empty dictionary instead of an exception.
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Only enum type is expected.");
                }
                foreach (object value in Enum.GetValues(enumType))
                {
                    // Convert.ToInt32 throws OverflowException for values outside the int range.
                    // The catch then returns the entries added so far.
                    int key = Convert.ToInt32(value);
                    string description = value.ToString();
                    // The field is looked up by the member's name, which is the text ToString just
                    // produced.
                    object attribute = value.GetType().GetField(description)?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();
                    if (attribute != null)
                    {
                        description = (attribute as DescriptionAttribute)?.Description;
                    }
                    // A null Description is skipped. A duplicate description makes Add throw,
                    // which ends the loop with only the earlier entries kept.
                    if (description != null)
                        result.Add(description, key);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return result;
        }

        /// <summary>
        /// Shared by several boxes through sender. Focus turns the box yellow, and a sender that is
        /// not a Control throws InvalidCastException, which is logged.
        /// </summary>
        private void TxtMobs_Enter(object sender, EventArgs e)
        {
            try
            {
                ((Control)sender).BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Leaving resets the box to white, not to whatever colour it had before it gained focus.
        /// </summary>
        private void TxtMobs_Leave(object sender, EventArgs e)
        {
            try
            {
                ((Control)sender).BackColor = Color.White;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// The form's KeyDown sees keys typed in child controls only when the form's KeyPreview is
        /// on. Handled is set so the pressed key is not processed further.
        /// </summary>
        private void FRMSetting_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        // Return moves focus forward in tab order, visiting only tab stops,
                        // entering nested containers, and wrapping at the end.
                        SelectNextControl(ActiveControl, true, true, true, true);

                        break;
                    case Keys.F5:
                        {
                            e.Handled = true;
                            // F5 raises BtnAccept's Click handlers as if the button were clicked.
                            BtnAccept.PerformClick();
                            break;
                        }
                    case Keys.Escape:
                        {
                            e.Handled = true;
                            // Escape sets the result to Cancel before closing, so a caller using
                            // ShowDialog gets Cancel back.
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        break;

                }
            }
            catch (Exception exception)
            {
                // Any exception from the key handling, including one raised by the accept button's
                // click handlers, is logged here.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
    }
}
