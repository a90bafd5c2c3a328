/*
 * Builds a report filter window from the inputs its caller asks for, each with a sort order,
 * stacked in one column with the OK button last. On Load it fills the person combo and, for some
 * report types, the leave-kind or user list. On OK it reads only the inputs that were placed on
 * the form, checked through each control's Parent, and stores the dates and person ids in the
 * public properties. If asked, it then hides itself and opens the report for its type before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceUI.Forms.Bimeh;
using TimeAttendanceUI.Forms.Device;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Forms.User;
using TimeAttendanceUI.ReportProducer.UC;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.Salary.Forms;
using TimeAttendanceUI.Salary.Shift;
using TimeAttendanceUI.SportClub;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

    /// <summary>
    /// The main window's report filter. Its callers name the inputs it shows in flag and order pairs: the date range,
    /// the persons, one person, the month of the given date, the given day and a description; the report type adds
    /// the inputs that its report takes (leave kinds, users, a contract). On OK it keeps what was chosen (DateM1,
    /// DateM2, PersonId, PersonIds) and, where the caller asks it to show the report, opens the report of its type.
    /// </summary>
    public class FrmFilter : BaseForm
    {
        private readonly TimeAttendanceSettings _settings;
        private readonly ReportFilterEnumType _type;
        private readonly bool _showReport;
        private readonly int _personId;
        private readonly Font _font;
        /// <summary>
        /// Holds every shown input in order. WrapContents is false, so the fixed-width inputs stay
        /// in one column and AutoSize grows the panel downward.
        /// </summary>
        private readonly FlowLayoutPanel _inputs = new() { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
        private readonly UCDate ucDate1 = new() { Width = 600 };
        private readonly UCPerson ucPerson1 = new() { Width = 600, Height = 330 };
        private readonly ComboBox CmbPerson = new() { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FullName", Width = 400 };
        private readonly DateBoxFa TXTDay = new() { Width = 120 };
        private readonly TextBox TxtDesc = new() { Width = 400 };
        private readonly CheckedListBox LstTypeMorakhasi = new() { DisplayMember = "Name", Width = 400, Height = 120, CheckOnClick = true };
        private readonly CheckedListBox LstUsers = new() { DisplayMember = "Name", Width = 400, Height = 120, CheckOnClick = true };
        /// <summary>
        /// Built only for ProgrammableShift and Absence and null for every other type. The two
        /// switch cases that read it can only match those two types.
        /// </summary>
        private readonly UCTakGharardad ucTakGharardad1;
        private readonly ButtonX BtnOk = new() { Text = "[تهیه گزارش]", Width = 600, Height = 50 };
        /// <summary>
        /// Empty until LoadDataAsync finishes. Group selection and the FunctionalDaily loop both
        /// read it.
        /// </summary>
        private List<Person> _persons = new();
        private DateTime _date;

        public DateTime DateM1 { get; private set; }
        public DateTime DateM2 { get; private set; }
        public int PersonId { get; private set; }

        /// <summary>The chosen persons; empty where all are chosen (the reports read it so).</summary>
        public List<int> PersonIds { get; private set; } = new();

        public FrmFilter(string contextGuid, TimeAttendanceSettings settings, int personId, DateTime date, bool showReport,
            bool ucDate, short orderDate, bool ucPersons, short orderPersons, bool ucPerson, short orderPerson,
            bool ucMonth, short orderMonth, bool ucDay, short orderDay, bool ucDesc, short orderDesc,
            ReportFilterEnumType type = ReportFilterEnumType.None, Font font = null) : base(contextGuid)
        {
            _settings = settings;
            _type = type;
            _showReport = showReport;
            _personId = personId;
            // Both dates start at the given date. If no date input is shown, OK leaves them at
            // that value.
            _date = DateM1 = DateM2 = date;
            _font = font ?? Font;
            if (type is ReportFilterEnumType.ProgrammableShift or ReportFilterEnumType.Absence)
                ucTakGharardad1 = new UCTakGharardad(contextGuid, _font, settings, type == ReportFilterEnumType.ProgrammableShift) { Width = 600 };
            var inputs = new List<(Control control, short order)>();
            // The month input reuses the date-range control. When both are requested, only one
            // entry is added and the date order wins over the month order.
            if (ucDate || ucMonth)
                inputs.Add((ucDate1, ucDate ? orderDate : orderMonth));
            // Presets the control to the begin and end of the month of the given date. This also
            // applies when ucDate is set as well.
            if (ucMonth)
                ucDate1.InitDate(date, UCDate.DurationDate.BeginToEndOfMonth);
            if (ucPersons)
                inputs.Add((ucPerson1, orderPersons));
            if (ucPerson)
                inputs.Add((Pane("[شخص]", CmbPerson), orderPerson));
            if (ucDay)
                inputs.Add((Pane("[تاریخ]", TXTDay), orderDay));
            if (ucDesc)
                inputs.Add((Pane("[شرح]", TxtDesc), orderDesc));
            // short.MaxValue sorts the contract picker after every other input.
            if (ucTakGharardad1 != null)
                inputs.Add((ucTakGharardad1, short.MaxValue));
            // OrderBy is stable, so inputs with equal orders keep the order they were added. For
            // example, LblYear_LinkClicked passes month order 0 and person order 1, which gives
            // the date control first and the person pane second.
            InitializeComponent(inputs.OrderBy(p => p.order).Select(p => p.control));
        }

        /// <summary>The filter of a report that names its own inputs: the leaves of a day (dates and leave kinds),
        /// the users' log (dates, users and a description) and the contract copy (the persons).</summary>
        public FrmFilter(string contextGuid, TimeAttendanceSettings settings, ReportFilterEnumType type)
            : this(contextGuid, settings, 0, DateTime.Now, true, !type.HasFlag(ReportFilterEnumType.Person), 0,
                type.HasFlag(ReportFilterEnumType.Person), 1, false, -1, false, -2, false, -3,
                type == ReportFilterEnumType.LogUser, 3, type)
        {
            // These lists are added after the chained constructor has already placed BtnOk last.
            if (type == ReportFilterEnumType.InDayLeaves)
                _inputs.Controls.Add(Pane("[نوع مرخصی]", LstTypeMorakhasi));
            if (type == ReportFilterEnumType.LogUser)
                _inputs.Controls.Add(Pane("[کاربران]", LstUsers));
            // Moves the OK button back to the end, below the list added just above.
            _inputs.Controls.SetChildIndex(BtnOk, _inputs.Controls.Count - 1);
        }

        /// <summary>
        /// Wraps an input in a headed panel 32 pixels taller than the input.
        /// </summary>
        private static UCPanel Pane(string header, Control input)
        {
            var pane = new UCPanel { HeaderText = header, Width = 600, Height = input.Height + 32 };
            pane.panelMain.Controls.Add(input);
            return pane;
        }

        /// <summary>
        /// GrowAndShrink sizes the window to the stacked inputs. KeyPreview lets FrmFilter_KeyDown
        /// see keys before the focused input does.
        /// </summary>
        private void InitializeComponent(IEnumerable<Control> inputs)
        {
            Text = "[فیلتر گزارش]";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = MinimizeBox = false;
            KeyPreview = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _inputs.Controls.AddRange(inputs.ToArray());
            _inputs.Controls.Add(BtnOk);
            Controls.Add(_inputs);
            AcceptButton = BtnOk;
            BtnOk.Click += BtnOk_Click;
            KeyDown += FrmFilter_KeyDown;
            Load += async (_, _) => await LoadDataAsync(CancellationToken.None);
        }

        /// <summary>
        /// Any failure is logged and the remaining steps are skipped, so the lists and the person
        /// combo can stay partly empty. The person list is loaded for every type, because group
        /// selection and FunctionalDaily read _persons.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                TXTDay.MiladiDate = _date;
                ucPerson1.SetContextGuid(ContextGuid);
                ucPerson1.VisTab();
                if (_type == ReportFilterEnumType.InDayLeaves)
                    LstTypeMorakhasi.Items.AddRange((await TypeMorakhasi.GetAllAsync(ContextGuid, token)).Cast<object>().ToArray());
                if (_type == ReportFilterEnumType.LogUser)
                    LstUsers.Items.AddRange((await UserAttendance.GetAllAsync(ContextGuid, token)).Cast<object>().ToArray());
                _persons = await Person.GetAllAsync(ContextGuid, null, true, token);
                CmbPerson.DataSource = _persons;
                // Preselects the constructor's person; FirstOrDefault yields null when no loaded
                // person has that id.
                CmbPerson.SelectedItem = _persons.FirstOrDefault(p => p.Id == _personId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>Keeps what was chosen, closes with OK and, where asked, opens the report of the filter's type.</summary>
        private async void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // ucDate1 is always constructed, so a non-null Parent is what shows it was placed
                // on the form. The single-day input is read afterward, and when both are shown it
                // overrides both dates.
                if (ucDate1.Parent != null)
                {
                    DateM1 = ucDate1.DateM1;
                    DateM2 = ucDate1.DateM2;
                }
                if (TXTDay.Parent != null)
                    DateM1 = DateM2 = TXTDay.MiladiDate.Date;
                // Falls back to the constructor's person id when the combo's selected item is not
                // a Person.
                PersonId = (CmbPerson.SelectedItem as Person)?.Id ?? _personId;
                // The first match decides. The single-person combo wins if shown; otherwise one
                // picked person; otherwise every loaded person whose GroupId is the picked group;
                // otherwise the list picker's selection. For a group of 7 with persons 3, 5 and 9
                // loaded in it, the result is [3, 5, 9].
                PersonIds = CmbPerson.Parent != null ? new List<int> { PersonId }
                    : ucPerson1.IdPerson > 0 ? new List<int> { ucPerson1.IdPerson }
                    : ucPerson1.IdGroup > 0 ? _persons.Where(p => p.GroupId == ucPerson1.IdGroup).Select(p => p.Id).ToList()
                    : ucPerson1.LstSelected;
                // Set before the report opens, so a caller awaiting this dialog gets OK whether or
                // not a report is shown.
                DialogResult = DialogResult.OK;
                if (_showReport)
                {
                    Hide();
                    // Uses this form as the owner when it has none.
                    await ShowReportAsync(Owner ?? (IWin32Window)this);
                }
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task ShowReportAsync(IWin32Window owner)
        {
            // The last second of DateM2's day. A DateM2 at 14:00 gives 23:59:59 of that same day.
            // Most reports take this value, while AttendancReviewReport and Attendance_OneMounth
            // take DateM2 itself.
            var dateEnd = DateM2.Date.AddDays(1).AddSeconds(-1);
            // Tested with HasFlag before the exact-value switch. Each chosen person becomes a new
            // contract entry for the copy window.
            if (_type.HasFlag(ReportFilterEnumType.CopyGhararad))
            {
                await ShowReportWindowAsync(new FrmCopyGharardads(ContextGuid, PersonIds.Select(id => new GharardadNew { ContextGuid = ContextGuid, PersonId = id }).ToList()));
                return;
            }
            switch (_type)
            {
                case ReportFilterEnumType.Gharardad:
                    await ShowReportWindowAsync(new FrmGharardadList(ContextGuid, _font, PersonIds, DateM1, dateEnd));
                    break;
                case ReportFilterEnumType.Bime:
                    await ShowReportWindowAsync(new FrmInsuranceList(ContextGuid, PersonIds, DateM1, dateEnd, _font));
                    break;
                case ReportFilterEnumType.TodayAttendances:
                    await new RptAllTaradod(ContextGuid).ReportAsync(owner, DateM1, dateEnd, PersonIds, CancellationToken.None);
                    break;
                case ReportFilterEnumType.InDayLeaves:
                    await new RptVacations(ContextGuid).ReportAsync(owner, DateM1, dateEnd, LstTypeMorakhasi.CheckedItems.Cast<TypeMorakhasi>().Select(p => (int)p.Id).ToList());
                    break;
                case ReportFilterEnumType.LogUser:
                    await ShowReportWindowAsync(new FrmLogUserList(ContextGuid, _font, LstUsers.CheckedItems.Cast<UserAttendance>().Select(p => (int)p.ID).ToList(), DateM1, dateEnd, TxtDesc.Text));
                    break;
                case ReportFilterEnumType.AbsenceRoozane:
                case ReportFilterEnumType.AbsenceSaati:
                    await ShowReportWindowAsync(new FrmMorakhasiDailyMain(ContextGuid, _font, PersonIds, DateM1, dateEnd, TxtDesc.Text, _type == ReportFilterEnumType.AbsenceSaati));
                    break;
                case ReportFilterEnumType.Attendance_Sport:
                    await ShowReportWindowAsync(new RptTaradodSportClub(ContextGuid, DateM1, dateEnd, PersonId, _font));
                    break;
                case ReportFilterEnumType.HappeningsToday:
                    await ShowReportWindowAsync(new FrmEventNotifyList(ContextGuid, DateM1, dateEnd, _font));
                    break;
                case ReportFilterEnumType.FunctionalDaily:
                case ReportFilterEnumType.FunctionalDaily_WithSchedule:
                    // Opens one payslip window per person, one after another, each awaited before
                    // the next. An empty PersonIds means every loaded person.
                    foreach (var person in _persons.Where(p => PersonIds.Count == 0 || PersonIds.Contains(p.Id)))
                    {
                        var taradodFull = await TaradodFull.CreateAsync(ContextGuid, DateM1, dateEnd, person);
                        await ShowReportWindowAsync(new FrmFishHoghogh(ContextGuid, await Fish.FactoryAsync(ContextGuid, taradodFull, CancellationToken.None), _font, false));
                    }
                    break;
                case ReportFilterEnumType.FunctionalDetail:
                    var fishes = await Fish.GetAllAsync(ContextGuid, PersonIds, DateM1, dateEnd);
                    using (var print = new FrmPrint(ContextGuid, EnumPrintShow.Listfish, fishes.Cast<object>().ToList()))
                        await print.ShowAsync(owner);
                    break;
                // With no contract picked, no report opens, yet the filter still closes with OK.
                case ReportFilterEnumType.Absence when ucTakGharardad1.ClsGharardad?.ID > 0:
                    await ShowReportWindowAsync(new FrmReportMorakhasi(ContextGuid, ucTakGharardad1.ClsGharardad, _font));
                    break;
                case ReportFilterEnumType.AttendancReviewReport:
                    await ShowReportWindowAsync(new FrmRptTaradodFull(ContextGuid, _font, DateM1, DateM2, PersonId));
                    break;
                case ReportFilterEnumType.Attendance_OneDay:
                    // Only DateM1 is passed, so this report covers a single day.
                    await ShowReportWindowAsync(new FrmRptTaradodFullAll(ContextGuid, _font, PersonIds, DateM1));
                    break;
                case ReportFilterEnumType.Attendance_OneMounth:
                    await ShowReportWindowAsync(new FrmRptManage(ContextGuid, _font, PersonIds, DateM1, DateM2));
                    break;
                case ReportFilterEnumType.ProgrammableShift when ucTakGharardad1.ClsGharardad?.ID > 0:
                    await ShowReportWindowAsync(new FrmShiftProgrammable(ContextGuid, _font, ucTakGharardad1.ClsGharardad.ID, DateM1, dateEnd));
                    break;
            }
        }

        /// <summary>
        /// Shows the report with this form's Owner, not the owner passed to ShowReportAsync, and
        /// disposes it once its ShowAsync completes.
        /// </summary>
        private async Task ShowReportWindowAsync(FormCustom.Cache.CacheBaseForm report)
        {
            await report.ShowAsync(Owner);
            report.Dispose();
        }

        /// <summary>
        /// Escape closes with Cancel. Other keys go to the date control for month jumps, but only
        /// while that control is on the form.
        /// </summary>
        private void FrmFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (ucDate1.Parent != null)
                ucDate1.GotoMonth(e);
        }
    }
}
