/*
 * Saves the settings form when the accept button is clicked. The values go to three places: the
 * selected user's own settings, the attendance settings object loaded for ContextGuid, and the
 * local global setting. The handler also updates four FishHesab records and the device service
 * configuration. Controls are read in a fixed order, and the handler stops early with the form
 * still open when the backup interval or the accounting codes need correcting. A running step
 * counter is advanced between groups of assignments so the catch block can log roughly how far the
 * save got. On success DialogResult becomes OK, a reconnect starts in the background and the form
 * closes; after an exception it closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Attendance;
using PayamakUi.Classes;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.Settings;
using TimeAttendance.ValidatorAttribute.Payamak;
using EntityCache;
using EntityCache.Business;
using TimeAttendanceUI.Forms.Service;

namespace TimeAttendanceUI.Forms.Other
{
    public partial class FrmSetting : BaseForm
    {
        /// <summary>
        /// The handler is async void, so every failure has to be handled inside it. The catch block
        /// logs the failure and lets the method fall through to the closing code at the bottom.
        /// Early returns inside the try still run the finally block, but they skip the DialogResult
        /// and Close lines after it, so the form stays open unless that branch calls Close itself.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            // The button is disabled for the whole save, so a second click that arrives while an
            // await is pending returns here without starting a second save.
            if (!BtnAccept.Enabled || !BtnAccept.Visible)
                return;
            // Holds the last checkpoint reached, and the catch block writes it into the error log.
            // It starts at 0 so that a failure while loading the settings is logged as step 0.
            int step = 0;
            try
            {
                // The finally block re-enables the button on every exit path, including the
                // validation returns further down.
                BtnAccept.Enabled = false;
                #region SetAttSettingsData

                // attSettingsUser is edited in place and persisted by SelectedUser.SaveAsync
                // below. SetAttSettings is loaded fresh on each click and stays in memory until
                // its SaveAsync near the end, so an early return discards every edit made to it.
                var attSettingsUser = UserAttendance.SelectedUser.UserSetting;
                var SetAttSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);

                #region  attSettingsUser
                step = 1;
                // RunInStart goes onto the shared attendance settings, not the user object, so it
                // is only persisted with the main save later.
                SetAttSettings.RunInStart = CBRunInStart.Checked;
                attSettingsUser.LockTime = (int)NumLockTime.Value;
                attSettingsUser.ManualAddTaradodCharacter = TbxManualAddTaradod.Text;
                attSettingsUser.ManualEditTaradodCharacter = TbxManualEditTaradod.Text;
                attSettingsUser.viewGridLastTaradods = ChkViewGridLastTaradods.Checked;
                attSettingsUser.CountLastTaradods = Int32.Parse(TbxCountLastTaradods.Value.ToString());
                attSettingsUser.viewGridReportDevices = ChkViewGridReportDevices.Checked;
                attSettingsUser.CountReportDevices = Int32.Parse(TbxCountReportDevices.Value.ToString());

                // The combo box's SelectedValue is parsed as Int16 and cast to LanguageTypes. The
                // language is then read back through GetLanguage, so the branch below works on the
                // value Utility actually stored.
                Utility.SetLanguage((LanguageTypes)Int16.Parse(CmbCalendarType.SelectedValue.ToString()));
                var language = Utility.GetLanguage();
                // Only Arbic loads the Arabic text resources. Every other language loads the
                // Farsi ones.
                if (language != LanguageTypes.Arbic)
                {
                    LanguageAndCalendar.Instance.ChangeLanguage(language, WeltaTix.TextResourceManagement.TextLanguageFarsiTimeAttendance, true, ENSource.TimeAttendance);
                }
                else
                {
                    LanguageAndCalendar.Instance.ChangeLanguage(language, WeltaTix.TextResourceManagement.TextLanguageArabicTimeAttendance, true, ENSource.TimeAttendance);
                }
                attSettingsUser.ShowFrmEnter = CBGetPassAfterMaximize.Checked;

                // The user's settings are saved here, before any of the validation below. They
                // remain saved even if a later check returns early or an exception ends the
                // handler.
                await UserAttendance.SelectedUser.SaveAsync();
                #endregion
                #region FrmSetting
                #region AttDepartmentAdminSms
                // From here the step counter marks each company field one by one, so a logged
                // value from 2 to 8 identifies the exact assignment that failed.
                step = 2;
                SetAttSettings.SaleKari.TitleSalekari = TxtCompany.Text;
                step = 3;
                SetAttSettings.SaleKari.Tel = TxtTel.Text;
                step = 4;
                SetAttSettings.SaleKari.Address = TxtADD.Text;
                step = 5;
                SetAttSettings.SaleKari.Fax = TxtFax.Text;
                step = 6;
                SetAttSettings.SaleKari.Desc = TxtShrh.Text;
                step = 7;
                SetAttSettings.SaleKari.CodeEkhtesasi = TxtCodeEkhtesasi.Text;
                step = 8;
                SetAttSettings.SaleKari.SabtNo = TxtSabt.Text;
                // The Payamak values are copied straight from the controls without checks here.
                // They are validated together further down, and only when the LogDataAsync result
                // allows it.
                SetAttSettings.Payamak.EnablePayamak = CBPayamakEnable.Checked;

                SetAttSettings.Payamak.SendVorodManage = ChbSmsVManage.Checked;
                SetAttSettings.Payamak.SendKhorojManage = ChbSmsKHManage.Checked;

                SetAttSettings.Payamak.SendVorodValed = ChbSMSVorodValed.Checked;
                SetAttSettings.Payamak.SendKhorojValed = ChbSMSKHValed.Checked;

                SetAttSettings.Payamak.PayamakManageVorod = TxtsSmsManageV.Text;
                SetAttSettings.Payamak.PayamakManageKhoroj = TxtsSmsManageKH.Text;
                SetAttSettings.Payamak.PayamakValedVorod = TxtSmsValedV.Text;
                SetAttSettings.Payamak.PayamakValedKhoroj = TxtSmsValedKh.Text;
                SetAttSettings.Payamak.IsSendSmsAbsentManager = ChbSMSAbsentManager.Checked;
                SetAttSettings.Payamak.IsSendSmsAbsentPerson = ChbSMSAbsentPerson.Checked;
                SetAttSettings.Payamak.IsSendSmsVacationManager = ChbSendSmsVacationManager.Checked;
                SetAttSettings.Payamak.IsSendSmsIncompleteManager = chkBxIncompleteManager.Checked;
                SetAttSettings.Payamak.IsSendSmsIncompletePerson = chkBxIncompletePerson.Checked;
                SetAttSettings.Payamak.SmsAbsentManager = TxtSmsAbsentManager.Text;
                SetAttSettings.Payamak.SmsAbsentPerson = TxtSmsAbsentPerson.Text;
                SetAttSettings.Payamak.SmsIncompleteManager = TxtSmsIncompleteManager.Text;
                SetAttSettings.Payamak.SmsIncompletePerson = TxtSmsIncompletePerson.Text;
                SetAttSettings.Payamak.PayamakManageAdminMobs = TxtAdminMobs.Text;

                // The numeric control values are assigned as they are. This handler does not check
                // that each From value is below its matching To value or that the minimum is below
                // the maximum.
                SetAttSettings.Payamak.SendSmsFromClockOfDay = NumSendSmsFromClock.Value;
                SetAttSettings.Payamak.SendSmsToClockOfDay = NumSendSmsToClock.Value;
                SetAttSettings.Payamak.SendIncompleteSmsFromClock = NumSendIncompleteSmsFromClock.Value;
                SetAttSettings.Payamak.SendIncompleteSmsToClock = NumSendIncompleteSmsToClock.Value;
                SetAttSettings.Payamak.SendTaradodSmsMaxMinutes = NumSendTaradodSmsMaxMinutes.Value;
                SetAttSettings.Payamak.SendAbsentSmsMinMinutesAfterShift = NumSendAbsentSmsMinMinutesAfterShift.Value;
                SetAttSettings.Payamak.SendAbsentSmsMaxMinutesAfterShift = NumSendAbsentSmsMaxMinutesAfterShift.Value;

                #region Check Time

                // The minimum is enforced here only when auto backup is enabled. For example, 5
                // with the box checked shows the error, resets the control to 10 and returns with
                // the form open. With the box unchecked, 5 passes and is raised to 10 before it is
                // stored.
                if ((TbxBackupTimeBetween.Value < 10) & CHEnableAutoBackup.Checked)
                {
                    step = 32;
                    Utility.MessageBoxShowError(("[حداقل زمان پشتیبان گیری باید 10 دقیقه باشد]"), ContextGuid);
                    step = 33;
                    TbxBackupTimeBetween.Focus();
                    step = 34;
                    TbxBackupTimeBetween.Value = 10;
                    step = 35;
                    return;
                }

                #endregion

                step = 36;
                // When no global setting is returned, the backup flag, the interval and the
                // service endpoint are all left unchanged without any message.
                var globalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (globalSetting != null)
                {
                    globalSetting.Others.BackUpSettings.EnableAutoBackup = CHEnableAutoBackup.Checked;
                    var val = (int)TbxBackupTimeBetween.Value;
                    // Clamps the stored interval to at least 10 minutes even when auto backup is
                    // off. For example, 3 is stored as 10.
                    if (val < 10) val = 10;
                    globalSetting.Others.BackUpSettings.BackupTimeBetween = val;
                    // Becomes true only when the IP, port or connection string differs from what
                    // is already stored. Only that case triggers a service reinitialisation.
                    var serviceSettingsChanged = false;
                    if (ucServiceManager1 != null && ucServiceManager1.Config != null)
                    {
                        if (globalSetting.Payamak.BaseHubIp != ucServiceManager1.Config.Ip ||
                            globalSetting.Payamak.BaseHubPort != ucServiceManager1.Config.Port ||
                            globalSetting.Payamak.ServerConnectionString != ucServiceManager1.ConnectionString)
                        {
                            globalSetting.Payamak.BaseHubIp = ucServiceManager1.Config.Ip;
                            globalSetting.Payamak.BaseHubPort = ucServiceManager1.Config.Port;
                            globalSetting.Payamak.ServerConnectionString = ucServiceManager1.ConnectionString;
                            serviceSettingsChanged = true;
                        }
                        // The global setting, including the backup values set above, is saved only
                        // inside this branch, so it needs both ucServiceManager1 and its Config.
                        // The save task is passed to a Waiter with this form, and the handler
                        // continues without awaiting it.
                        new Waiter("ذخیره اطلاعات سرویس پیامک", this, globalSetting.SaveAsync(ContextGuid));
                    }
                    if (serviceSettingsChanged)
                    {
                        // Restarts the Payamak service with the new endpoint and then shows a
                        // success notification. This runs only after a real change was detected.
                        await PayamakServiceContainter.InitializeServiceAsync(ContextGuid, this);
                        Utility.MessageBoxShowByNotif(false, NotificationEnum.Success, "تنظیمات جدید سرویس پیامک اعمال شد");
                    }
                }

                step = 37;
                // These backup options are written to BackupSetting directly rather than to
                // SetAttSettings or the global setting.
                BackupSetting.DefaultPath = TPBackup_DefaultPath.Text;
                step = 39;
                BackupSetting.EnableAutoBackupAllPartions = CHEnableAutoBackupAllPartions.Checked;
                step = 40;
                SetAttSettings.MaxTedadOlaadInSalary = (int)txtMaxTedadOlaad.Value;

                #endregion//FrmAttSetting
                step = 43;

                // These coefficients are stored as integers. ZaribEzafeDay's text is parsed a
                // second time as a decimal below to derive the overtime coefficient.
                SetAttSettings.ZaribEzafeDay = ZaribEzafeDay.Text.ParseToInt();
                SetAttSettings.ZaribFriday = ZaribFriday.Text.ParseToInt();
                SetAttSettings.ZaribMinesBimeOfTax = ZaribMinesBimeOfTax.Text.ParseToInt();
                SetAttSettings.ZaribTatil = ZaribTatil.Text.ParseToInt();

                step = 44;
                SetAttSettings.AutoEzafe = CHAutoEzafe.Checked;
                SetAttSettings.CodeingAccounting.IsCalcHoliday = ChkCalcHoliday.Checked;
                SetAttSettings.AutomaticCalcMovetoNextDay = ChkAutomaticCalcMoveToNextDay.Checked;
                SetAttSettings.CalcEkInSourceDate = ChkCalcEkInSourceDate.Checked;
                SetAttSettings.CalcEkWhenHasVacationOrMission = ChkCalcEkWhenHasVacationOrMission.Checked;
                SetAttSettings.NotCalkEK_KK = ChkCalcEK_KK.Checked;

                /// هر تعداد روزی که برای بدست آمدن آخرین تردد پرسنل می بایست به عقب باز گردیم
                if (string.IsNullOrEmpty(NumGetTaradodFormCountDaysAgo.Value.ToString().Trim()))
                {
                    SetAttSettings.GetTaradodFormCountDaysAgo = 365;
                    NumGetTaradodFormCountDaysAgo.Value = 365;
                }
                else
                    SetAttSettings.GetTaradodFormCountDaysAgo = Int32.Parse(NumGetTaradodFormCountDaysAgo.Value.ToString());
                SetAttSettings.CalcEzafeOutOfShift = ChkCalcEzafeOutOfShift.Checked;

                // When RemoveNoNumbers returns null or empty, "1" is parsed instead, so
                // RoundBelowPrice falls back to 1. A long digit string that does not fit an Int32
                // throws and ends in the catch block.
                var num = TxtRoundBelow.Text.RemoveNoNumbers("");
                SetAttSettings.RoundBelowPrice = Int32.Parse((string.IsNullOrEmpty(num) ? "1" : num));
                SetAttSettings.NotKarkardWhenNoGharardad = ChkNotKarkardWhenNoGharardad.Checked;
              
                step = 45;
                #region Laws Attendance

                // Each amount is parsed from its text box with ParseToDecimal. HaghMaskan,
                // HaghSpouse, Bon and HaghTahol are written again into FishHesab records after
                // validation.
                SetAttSettings.LaborLaw.DailyWage = txtDailyWage.Text.ParseToDecimal(); //مبلغ دستمزد روزانه
                SetAttSettings.LaborLaw.HaghMaskan = txtHaghMaskan.Text.ParseToDecimal(); //حق مسکن 
                SetAttSettings.LaborLaw.HaghSpouse = txtHaghSpouse.Text.ParseToDecimal(); //حق تاهل
                step = 46;
                SetAttSettings.LaborLaw.Bon = txtBon.Text.ParseToDecimal(); //مبلغ بن حق غذایی
                SetAttSettings.LaborLaw.HaghTahol = TxtHaghTahol.Text.ParseToDecimal(); //حق تاهل
                // Treats the ZaribEzafeDay text as a percentage on top of normal pay. For example,
                // 40 gives (40 + 100) / 100 = 1.4, and 0 gives 1.
                SetAttSettings.LaborLaw.OvertimeCoefficient =
                    (ZaribEzafeDay.Text.ParseToDecimal() + 100) / 100; //ضریب اضافه کاری

                step = 47;
                // The addition and fraction entries come from form fields that this handler only
                // reads. They are copied into the accounting coding as they stand.
                SetAttSettings.CodeingAccounting.Additions1 = _tmpAddition1;
                step = 48;
                SetAttSettings.CodeingAccounting.Fraction1 = _tmpFraction1;
                step = 49;
                SetAttSettings.CodeingAccounting.Fraction2 = _tmpFraction2;
                step = 50;
                SetAttSettings.CodeingAccounting.Fraction3 = _tmpFraction3;
                step = 51;

                #endregion
                step = 52;

                #region AccAttCodeing
                // intData is reused as the out target for every TryParse below. addError collects
                // every invalid code so that all of them can be reported at once instead of
                // stopping at the first.
                long intData;
                var addError = new ReturnedSaveFuncInfo();
                step = 53;
                // Each account code follows the same pattern: text that does not parse as a long,
                // such as empty text or "12a", is stored as -1, and -1 is then reported as an
                // error. Typing -1 itself is also reported, because the check cannot tell it apart
                // from a parse failure.
                SetAttSettings.CodeingAccounting.MoeinBaseSalary = long.TryParse(TxtMoeinBaseSalary.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinBaseSalary == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین حقوق پایه نامعتبر است]");

                step = 54;
                SetAttSettings.CodeingAccounting.TafsilBaseSalary = long.TryParse(TxtTafsilBaseSalary.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilBaseSalary == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل حقوق پایه نامعتبر است]");

                step = 55;
                // The insurance and tax checkboxes for each item are stored without any
                // validation. Only the Moein and Tafsil codes can add errors.
                SetAttSettings.CodeingAccounting.InsuranceBaseSalary = ChBxInsuranceBaseSalary.Checked;
                step = 56;
                SetAttSettings.CodeingAccounting.TaxBaseSalary = ChBxTaxBaseSalary.Checked;

                SetAttSettings.CodeingAccounting.MoeinMission = long.TryParse(TxtMoeinMission.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinMission == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین حق ماموریت نامعتبر است]");

                step = 54;
                SetAttSettings.CodeingAccounting.TafsilMission = long.TryParse(TxtTafsilMission.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilMission == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل حق ماموریت نامعتبر است]");

                step = 55;
                SetAttSettings.CodeingAccounting.InsuranceMission = ChBxInsuranceMission.Checked;
                step = 56;
                SetAttSettings.CodeingAccounting.TaxMission = ChBxTaxMission.Checked;

                step = 57;
                SetAttSettings.CodeingAccounting.MoeinOverTime = long.TryParse(TxtMoeinOverTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinOverTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین اضافه کاری نامعتبر است]");

                step = 58;
                SetAttSettings.CodeingAccounting.TafsilOverTime = long.TryParse(TxtTafsilOverTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilOverTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل اضافه کاری نامعتبر است]");

                step = 59;
                SetAttSettings.CodeingAccounting.InsuranceOverTime = ChBxInsuranceOverTime.Checked;
                step = 60;
                SetAttSettings.CodeingAccounting.TaxOverTime = ChBxTaxOverTime.Checked;

                step = 61;
                SetAttSettings.CodeingAccounting.MoeinShiftTime = long.TryParse(TxtMoeinShiftTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinShiftTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین نوبت کاری نامعتبر است]");

                step = 62;
                SetAttSettings.CodeingAccounting.TafsilShiftTime = long.TryParse(TxtTafsilShiftTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilShiftTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل نوبت کاری نامعتبر است]");

                step = 63;
                SetAttSettings.CodeingAccounting.InsuranceShiftTime = ChBxInsuranceShiftTime.Checked;
                step = 64;
                SetAttSettings.CodeingAccounting.TaxShiftTime = ChBxTaxShiftTime.Checked;

                step = 65;
                SetAttSettings.CodeingAccounting.MoeinHolidayTime = long.TryParse(TxtMoeinHolidayTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinHolidayTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین جمعه کاری نامعتبر است]");

                step = 66;
                SetAttSettings.CodeingAccounting.TafsilHolidayTime = long.TryParse(TxtTafsilHolidayTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilHolidayTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل جمعه کاری نامعتبر است]");

                SetAttSettings.CodeingAccounting.InsuranceHolidayTime = ChBxInsuranceHolidayTime.Checked;
                SetAttSettings.CodeingAccounting.TaxHolidayTime = ChBxTaxHolidayTime.Checked;

                SetAttSettings.CodeingAccounting.MoeinTatilKari = long.TryParse(TxtMoeinTatilKari.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinTatilKari == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین تعطیل کاری نامعتبر است]");

                SetAttSettings.CodeingAccounting.TafsilTatilKari = long.TryParse(TxtTafsilTatilKari.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilTatilKari == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل تعطیل کاری نامعتبر است]");

                SetAttSettings.CodeingAccounting.InsuranceTatilKari = ChBxInsuranceTatilKari.Checked;
                SetAttSettings.CodeingAccounting.TaxTatilKari = ChBxTaxTatilKari.Checked;

                SetAttSettings.CodeingAccounting.MoeinNightTime = long.TryParse(TxtMoeinNightTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinNightTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین شب کاری نامعتبر است]");

                step = 70;
                SetAttSettings.CodeingAccounting.TafsilNightTime = long.TryParse(TxtTafsilNightTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilNightTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل شب کاری نامعتبر است]");

                step = 71;
                SetAttSettings.CodeingAccounting.InsuranceNightTime = ChBxInsuranceNightTime.Checked;
                step = 72;
                SetAttSettings.CodeingAccounting.TaxNightTime = ChBxTaxNightTime.Checked;

                step = 73;
                SetAttSettings.CodeingAccounting.MoeinVacation = long.TryParse(TxtMoeinVacation.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinVacation == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین مرخصی نامعتبر است]");

                step = 74;
                SetAttSettings.CodeingAccounting.TafsilVacation = long.TryParse(TxtTafsilVacation.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilVacation == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل مرخصی نامعتبر است]");

                step = 75;
                SetAttSettings.CodeingAccounting.InsuranceVacation = ChBxInsuranceVacation.Checked;
                step = 76;
                SetAttSettings.CodeingAccounting.TaxVacation = ChBxTaxVacation.Checked;

                step = 77;
                SetAttSettings.CodeingAccounting.MoeinLeaveTime = long.TryParse(TxtMoeinLeaveTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinLeaveTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[FrmSettingStr115]");
                step = 78;
                SetAttSettings.CodeingAccounting.TafsilLeaveTime = long.TryParse(TxtTafsilLeaveTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilLeaveTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل کسر کار  نامعتبر است]");

                step = 79;
                SetAttSettings.CodeingAccounting.InsuranceLeaveTime = ChBxInsuranceLeaveTime.Checked;
                step = 80;
                SetAttSettings.CodeingAccounting.TaxLeaveTime = ChBxTaxLeaveTime.Checked;

                SetAttSettings.CodeingAccounting.MoeinJarime = long.TryParse(TxtMoeinJarime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinJarime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین جریمه تاخیر نامعتبر است]");

                step = 78;
                SetAttSettings.CodeingAccounting.TafsilJarime = long.TryParse(TxtTafsilJarime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilJarime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل جریمه تاخیر  نامعتبر است]");

                step = 79;
                SetAttSettings.CodeingAccounting.InsuranceJarime = ChBxInsuranceJarime.Checked;
                step = 80;
                SetAttSettings.CodeingAccounting.TaxJarime = ChBxTaxJarime.Checked;

                step = 81;
                SetAttSettings.CodeingAccounting.MoeinAbsentTime = long.TryParse(TxtMoeinAbsentTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinAbsentTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین غیبت نامعتبر است]");

                step = 82;
                SetAttSettings.CodeingAccounting.TafsilAbsentTime = long.TryParse(TxtTafsilAbsentTime.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilAbsentTime == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل غیبت نامعتبر است]");

                step = 83;
                SetAttSettings.CodeingAccounting.InsuranceAbsentTime = ChBxInsuranceAbsentTime.Checked;
                step = 84;
                SetAttSettings.CodeingAccounting.TaxAbsentTime = ChBxTaxAbsentTime.Checked;

                step = 85;
                SetAttSettings.CodeingAccounting.MoeinEmployer = long.TryParse(TxtMoeinEmployer.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinEmployer == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین بیمه سهم کارفرما نامعتبر است]");

                step = 86;
                SetAttSettings.CodeingAccounting.TafsilEmployer = long.TryParse(TxtTafsilEmployer.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilEmployer == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل بیمه سهم کارفرما نامعتبر است]");

                step = 87;
                SetAttSettings.CodeingAccounting.MoeinUnEmployMent = long.TryParse(TxtMoeinUnEmployMent.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinUnEmployMent == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین بیمه بیکاری نامعتبر است]");

                step = 88;
                SetAttSettings.CodeingAccounting.TafsilUnEmployMent = long.TryParse(TxtTafsilUnEmployMent.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilUnEmployMent == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل بیمه بیکاری نامعتبر است]");

                step = 89;
                SetAttSettings.CodeingAccounting.MoeinTaminGov = long.TryParse(TxtMoeinTaminGov.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinTaminGov == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین تامین اجتماعی نامعتبر است]");

                step = 90;
                SetAttSettings.CodeingAccounting.TafsilTaminGov = long.TryParse(TxtTafsilTaminGov.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilTaminGov == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل تامین اجتماعی نامعتبر است]");

                step = 91;
                SetAttSettings.CodeingAccounting.MoeinTaxGov = long.TryParse(TxtMoeinTaxGov.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinTaxGov == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین اداره مالیات نامعتبر است]");

                step = 92;
                SetAttSettings.CodeingAccounting.TafsilTaxGov = long.TryParse(TxtTafsilTaxGov.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilTaxGov == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل اداره مالیات نامعتبر است]");

                step = 93;
                SetAttSettings.CodeingAccounting.MoeinRoundFish = long.TryParse(TxtMoeinRoundFish.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.MoeinRoundFish == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد معین کسر ریال فیش حقوقی نامعتبر است]");

                step = 92;
                SetAttSettings.CodeingAccounting.TafsilRoundFish = long.TryParse(TxtTafsilRoundFish.Text, out intData) ? intData : -1;
                if (SetAttSettings.CodeingAccounting.TafsilRoundFish == -1)
                    addError.AddReturnedValue(ReturnedState.Failed, "[کد تفصیل کسر ریال فیش حقوقی نامعتبر است]");


                // The && means the dialog only appears when at least one code failed. Answering
                // Yes saves anyway with -1 in the failed codes. No or Cancel returns with the form
                // open and discards the unsaved SetAttSettings edits, though the user settings
                // saved earlier remain.
                if (addError.HasError && (
                       await (new FrmShowErrorMessage(ContextGuid, addError, "[خطای ورود داده]", MessageBoxButtons.YesNoCancel)).ShowAsync(this) != DialogResult.Yes))
                {
                    return;
                }
                #endregion//AccAttCodeing

                #endregion //  FrmSetting
                // Values from here on are assigned only after the accounting codes have passed or
                // been accepted.
                SetAttSettings.IsRunAppAfterLogOnPerson = chBxGetFileName.Checked;
                step = 94;
                SetAttSettings.AppRunAfterLogOnPerson = txtFileName.Text;
                step = 95;
                // Stores the font object from the font preview box, not a font name.
                SetAttSettings.FontProgram = TxtFont.Font;
                step = 96;
                #endregion//SetAttSettingsData

                #region GetGharardad

                step = 41;
                // Both values are cast from the numeric controls to int, so any fractional part is
                // dropped.
                SetAttSettings.GharardadEndedAgo = (int)NUMGharardadEndedAgo.Value;
                SetAttSettings.GharardadEndedNext = (int)NUMGharardadEndedNext.Value;

                SetAttSettings.ViewEndedGharardad = ChkViewEndedGharardad.Checked;

                SetAttSettings.FromDateEndedGharardad = ChkFromDateEndedGharardad.Checked;

                var img = new List<GharardadStatus>();
                // Every control in flowLayoutPanel1 is cast to CheckBox, so any other control type
                // there throws and ends in the catch block. Each checked box is matched to a
                // status by comparing the status Name with the box's Text. A checked box with no
                // matching status adds null to the list.
                foreach (CheckBox chkBox in flowLayoutPanel1.Controls)
                {
                    if (chkBox.Checked)
                        img.Add(_gharardadStatuses.FirstOrDefault(p => p.Name == chkBox.Text));
                }
                SetAttSettings.GharardadStatuses = img;

                #endregion

                #region SetLawAttSettings
                // Only the character at index 1 of the LogDataAsync result is tested. When it is
                // '1', the Payamak settings are validated before anything else is saved. A result
                // shorter than two characters throws and is logged.
                var logData = await LogDataAsync();
                step = 97;
                if (logData[1] == '1')
                {
                    // Yes continues the save. Cancel closes the form without saving
                    // SetAttSettings. Retry returns with the form open so the user can edit. Any
                    // other answer falls through and the save continues.
                    var validationResult = await PayamakValidation.CheckValidationAsync(ContextGuid, SetAttSettings.Payamak, true);
                    step = 103;
                    if (validationResult != DialogResult.Yes)
                    {
                        step = 104;
                        if (validationResult == DialogResult.Cancel)
                        {
                            step = 105;
                            Close();
                            step = 106;
                            return;
                        }
                        step = 107;
                        if (validationResult == DialogResult.Retry)
                            return;
                    }
                    step = 108;
                }
                step = 109;
                // Records 1, 2, 3 and 7 each receive one LaborLaw amount and are fetched and saved
                // one after another. This happens before the main settings save, so a failure here
                // leaves the earlier records updated and SetAttSettings unsaved.
                var fH1 = await FishHesab.GetAsync(ContextGuid, 1);
                fH1.Account = SetAttSettings.LaborLaw.HaghMaskan;
                await fH1.SaveAsync();
                var fH2 = await FishHesab.GetAsync(ContextGuid, 2);
                fH2.Account = SetAttSettings.LaborLaw.HaghSpouse;
                await fH2.SaveAsync();
                var fH3 = await FishHesab.GetAsync(ContextGuid, 3);
                fH3.Account = SetAttSettings.LaborLaw.Bon;
                await fH3.SaveAsync();
                var fH7 = await FishHesab.GetAsync(ContextGuid, 7);
                fH7.Account = SetAttSettings.LaborLaw.HaghTahol;
                await fH7.SaveAsync();
                step = 115;
                #region basic webservice
                // The URL is trimmed so that leading or trailing spaces from the combo text are
                // not stored.
                SetAttSettings.WebServiceKey.URL = CmbURL.Text.Trim();
                // The main attendance settings save is handed to a Waiter and is not awaited here.
                // The success notification further down is shown without checking this save's
                // result.
                new Waiter("در حال ذخیره اطلاعات", this, SetAttSettings.SaveAsync(ContextGuid));
                #endregion
                #region Device Service
                // flag records whether the device service settings differ from the form. They are
                // only written back, and the device communication only restarted, when something
                // changed.
                var flag = false;
                var deviceServiceSettings =
                    await LocalSettingBusiness.GetDeviceServiceSettingsAsync(ContextGuid, CancellationToken.None, true);
                if (deviceServiceSettings.HandleService != chbHandleDeviceService.Checked)
                {
                    deviceServiceSettings.HandleService = chbHandleDeviceService.Checked;
                    flag = true;
                }
                // The hub endpoint is compared only when the device service control and its Config
                // exist. Otherwise only the HandleService checkbox can set the flag.
                if (ucDeviceService?.Config != null)
                {
                    if (deviceServiceSettings.BaseHubIp != ucDeviceService.Config.Ip ||
                        deviceServiceSettings.BaseHubPort != ucDeviceService.Config.Port)
                    {
                        deviceServiceSettings.BaseHubIp = ucDeviceService.Config.Ip;
                        deviceServiceSettings.BaseHubPort = ucDeviceService.Config.Port;
                        flag = true;
                    }
                }
                if (flag)
                {
                    var serviceResult =
                        await LocalSettingBusiness.SetDeviceServiceSettingsAsync(ContextGuid, deviceServiceSettings);
                    // Communication is reinitialised only when writing the settings reported no
                    // error. A failed write is not reported to the user here.
                    if (!serviceResult.HasError)
                    {
                        await DeviceServiceHandler
                            .GetInstance(ContextGuid, this)
                            .InitializeCommunicationDevice(VersionManagment.Version);
                    }
                }
                #endregion
                // The confirmation text is passed through GetTranslate so that it matches the
                // language chosen earlier in this handler.
                var ret = PacketParser.Utilities.GetTranslate("[تنظیمات با موفقیت ثبت شد]");
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Success, ret);

                // Setting OK here stops the Cancel fallback after the finally block from
                // overriding it. The Close at the end of the method then closes the form with this
                // result.
                DialogResult = DialogResult.OK;
                // The reconnect runs on the thread pool without being awaited, so its failures
                // never reach this handler's catch block.
                Task.Run(ReconnectToHostAsync);
                attSettingsUser = null;
                SetAttSettings = null;

                #endregion
            }
            catch (Exception ex)
            {
                // LogDataAsync is called again here so its current value can be logged next to the
                // step number reached.
                var log = WebErrorLog.ErrorLogInstance; var str = await LogDataAsync();
                log.StartLog(ex, $" the line no {step}, ret is {str}");
            }
            finally
            {
                // Runs on every exit path: normal completion, validation returns and exceptions.
                // The button is therefore never left disabled.
                BtnAccept.Enabled = true;
            }
            // Reached only after normal completion or a caught exception, because the validation
            // returns skip this code. An exception leaves DialogResult unset, so the form closes
            // as Cancel.
            if (DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
