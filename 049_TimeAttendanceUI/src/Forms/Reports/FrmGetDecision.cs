/*
 * Lets the user change how one attendance record is classified for a time range. It offers two
 * choices: an entry/exit kind (normal, hourly leave or hourly mission) and a calculation kind
 * (day, night, shift 1–3, Friday or holiday work). The constructor stores the current types, the
 * two time strings and the shift detail. OnLoad then reads the settings and the day's holiday
 * record, decides which radio buttons are enabled, preselects the current types and fills the
 * range label. Accept closes the form with DialogResult.OK, and the two Selected properties map
 * the checked radio buttons back to enum values.
 */
using System;
using System.Windows.Forms;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Dal.Other;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using FormCustom;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmGetDecision : BaseForm
    {
        /// <summary>
        /// Shift detail for the record's day. It may be null, in which case hasShift, isFriday and
        /// isHoliday all stay false in OnLoad.
        /// </summary>
        private ShiftDetView _shiftDetView;
        /// <summary>
        /// Start and end of the range, inserted into the range label as given, without parsing.
        /// </summary>
        private string _ptime1;
        private string _ptime2;
        /// <summary>
        /// Current calculation type and current leave/mission type, used only to preselect radio
        /// buttons when the form loads.
        /// </summary>
        private TypeTaradodEnumType _traficTypeCalculate;
        private TypeTaradodEnumType _trafficTypeVacationOrMission;

        public FrmGetDecision(string contextGuid, TypeTaradodEnumType traficTypeCalculate,
            TypeTaradodEnumType trafficTypeVacationOrMission, string time1, string time2,
            ShiftDetView shiftDetView) : base(contextGuid, null)
        {
            InitializeComponent();

            _shiftDetView = shiftDetView;
            _ptime1 = time1;
            _ptime2 = time2;
            _traficTypeCalculate = traficTypeCalculate;
            _trafficTypeVacationOrMission = trafficTypeVacationOrMission;
        }

        public bool HasShift { get; set; }

        /// <summary>
        /// Each Show flag is ANDed into the Enabled state of its radio buttons in OnLoad, so it
        /// must be set before the form loads. ShowShiftWork covers all three shift buttons.
        /// </summary>
        public bool ShowVacation { get; set; } = true;

        public bool ShowMission { get; set; } = true;

        public bool ShowFriDayWork { get; set; } = true;

        public bool ShowShiftWork { get; set; } = true;

        public bool ShowNightWork { get; set; } = true;

        public bool ShowTatilWork { get; set; } = true;

        /// <summary>
        /// Prefix and suffix of the range label. FrmGetDecision_Load replaces them with their
        /// translations.
        /// </summary>
        string trFrmGetDecisionStr1 = "بازه تردد از ";
        string trFrmGetDecisionStr2 = "  می باشد.";

        public TypeTaradodEnumType TypeTaradodCalculateSelected
        {
            get
            {
                // Checks run in this order and the first checked button wins. With RbtNormalWork
                // checked, or nothing checked, the getter falls through to TransitionalSwipe.
                if (RbtNightWork.Checked)
                    return TypeTaradodEnumType.WorkNight;

                if (RbtShiftWork1.Checked)
                    return TypeTaradodEnumType.WorkShift1;

                if (RbtShiftWork2.Checked)
                    return TypeTaradodEnumType.WorkShift2;

                if (RbtShiftWork3.Checked)
                    return TypeTaradodEnumType.WorkShift3;

                if (RbtTatilWork.Checked)
                    return TypeTaradodEnumType.WorkHoliday;

                if (RbtFriDayWork.Checked)
                    return TypeTaradodEnumType.WorkFriday;


                //--------Normal
                return TypeTaradodEnumType.TransitionalSwipe;
            }
        }

        public TypeTaradodEnumType TypeTaradodVacationOrMissionSelected
        {
            get
            {
                // RbtNormal, or no checked button, maps to TransitionalSwipe.
                if (RbtVacation.Checked)
                    return TypeTaradodEnumType.HourlyLeave;

                if (RbtMission.Checked)
                    return TypeTaradodEnumType.HourlyMission;

                //--------Normal
                return TypeTaradodEnumType.TransitionalSwipe;
            }
        }

        private void BtnAccept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        void SetRbtVacationOrMission(TypeTaradodEnumType type, bool hasShift)
        {
            try
            {
                // Leave and mission are offered only when the day has a shift. The switch below
                // still checks a button even if it is disabled, so the current type is always
                // shown.
                RbtVacation.Enabled = ShowVacation && hasShift;
                RbtMission.Enabled = ShowMission && hasShift;

                switch (type)
                {
                    case TypeTaradodEnumType.HourlyLeave:
                        RbtVacation.Checked = true;
                        break;
                    case TypeTaradodEnumType.HourlyMission:
                        RbtMission.Checked = true;
                        break;
                    default:
                        RbtNormal.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        void SetRbtTaradodTypeCalculation(TypeTaradodEnumType type, bool hasShift, bool shouldCalcHoliday, bool isHoliday, bool isFriday)
        {
            try
            {
                // Each option needs its Show flag, a context condition and the selected user's
                // access flag. The three shift buttons share TaradodWorkShift. Holiday and Friday
                // both use TaradodWorkHoliday but also need an official holiday or a Friday
                // respectively. If the cast or lookup throws, the catch logs it and the switch is
                // skipped, which leaves the designer defaults checked (night work and hourly
                // leave).
                RbtNightWork.Enabled = ShowNightWork && hasShift && ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Taradod.TaradodWorkNight;
                RbtShiftWork2.Enabled = RbtShiftWork3.Enabled = RbtShiftWork1.Enabled = ShowShiftWork && hasShift && ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Taradod.TaradodWorkShift;
                RbtTatilWork.Enabled = ShowTatilWork && shouldCalcHoliday && isHoliday && ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Taradod.TaradodWorkHoliday;
                RbtFriDayWork.Enabled = ShowFriDayWork && shouldCalcHoliday && isFriday && ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Taradod.TaradodWorkHoliday;

                switch (type)
                {
                    case TypeTaradodEnumType.WorkNight:
                        RbtNightWork.Checked = true;
                        break;
                    case TypeTaradodEnumType.WorkShift1:
                        RbtShiftWork1.Checked = true;
                        break;
                    case TypeTaradodEnumType.WorkShift2:
                        RbtShiftWork2.Checked = true;
                        break;
                    case TypeTaradodEnumType.WorkShift3:
                        RbtShiftWork3.Checked = true;
                        break;
                    case TypeTaradodEnumType.WorkHoliday:
                        RbtTatilWork.Checked = true;
                        break;
                    case TypeTaradodEnumType.WorkFriday:
                        RbtFriDayWork.Checked = true;
                        break;
                    default:
                        RbtNormalWork.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        protected override async void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, so FrmGetDecision_Load translates the label strings before
            // the awaits below and before the range label is built.
            base.OnLoad(e);

            var isFriday = false;
            var isHoliday = false;

            var hasShift = false;

            var timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
            var shouldCalcHoliday = timeAttendanceSettings.CodeingAccounting.IsCalcHoliday;

            if (_shiftDetView != null)
            {
                var shiftCoding = _shiftDetView.ClsShiftCoding;
                isFriday = shiftCoding.CurrDate.DayOfWeek == DayOfWeek.Friday;
                var holiday = await Holiday.GetAsync(ContextGuid, shiftCoding.CurrDate);
                isHoliday = holiday.StRasmi;
                // A shift exists if the entry time is after midnight or the exit is later than the
                // entry. For example, entry 00:00 with exit 08:00 passes through the second test,
                // while 00:00 with 00:00 fails both.
                hasShift = shiftCoding.Vorod.TimeOfDay.TotalMinutes > 0 || shiftCoding.Khoroj > shiftCoding.Vorod;
            }

            // With no shift and holiday calculation turned off, no option applies, so the dialog
            // reports this and closes with Cancel.
            if (!hasShift && !shouldCalcHoliday)
            {
                FMessageBox.Show("این تردد خارج از شیفت است لذا امکان تغییر وضعیت تردد وجود ندارد");
                DialogResult = DialogResult.Cancel;
                Close();
            }

            SetRbtVacationOrMission(_trafficTypeVacationOrMission, hasShift);

            SetRbtTaradodTypeCalculation(_traficTypeCalculate, hasShift, shouldCalcHoliday, isHoliday, isFriday);

            // For example, times 08:00 and 10:00 are placed between the translated prefix and
            // suffix, joined by a fixed separator word.
            LblTimeBetween.Text = trFrmGetDecisionStr1 + _ptime1 + " الی " + _ptime2 + trFrmGetDecisionStr2;

            if (!RbtTatilWork.Visible && !RbtShiftWork1.Visible && !RbtShiftWork3.Visible)
                LblSharh.Visible = true;
        }

        private void FrmGetDecision_Load(object sender, EventArgs e)
        {
            try
            {
                // If translation fails, the error is logged and the untranslated text stays in
                // place.
                trFrmGetDecisionStr1 = PacketParser.Utilities.GetTranslate(trFrmGetDecisionStr1);
                trFrmGetDecisionStr2 = PacketParser.Utilities.GetTranslate(trFrmGetDecisionStr2);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
