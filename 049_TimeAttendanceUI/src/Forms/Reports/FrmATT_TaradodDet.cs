/*
 * OnLoad reads the person's ATT_TaradodDet row for the date, or builds a new one for that person
 * and date. Read takes out the four fields of the window's kind to fill the minutes, the two time
 * pickers and the note; the request constructor's hours and text take their place. Changing a
 * picker recomputes the minutes. Accept calls Write to put the values back into the same kind's
 * fields, then saves, and closes with OK only when the save succeeds. Read and Write cover the
 * same ten kinds; for any other kind, Read gives zeros and Write changes nothing.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

    /// <summary>
    /// The hand-typed time of one kind (overtime, shortfall, mission, leave, Friday, shifts, absence, night: EN_TypeAtt)
    /// on a person's day: its minutes, start, end and note, kept in the day's ATT_TaradodDet row. The attendance reports
    /// open it on a day; a leave request opens it with the requested hours. Accept stores the day and closes with OK.
    /// </summary>
    public class FrmATT_TaradodDet : BaseForm
    {
        private readonly EN_TypeAtt _type;
        private readonly Person _person;
        private readonly DateTime _date;
        /// <summary>
        /// Set only by the request constructor; when _start has a value, OnLoad uses the request's
        /// hours instead of the stored ones.
        /// </summary>
        private readonly DateTime? _start, _end;
        private readonly string _desc;
        private ATT_TaradodDet _day;
        /// <summary>
        /// The maximum is one day, 1440 minutes; setting Value above it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly NumericUpDown NumMinutes = new() { Name = "NumMinutes", Maximum = 24 * 60, Width = 100 };
        private readonly DateTimePicker DtpStart = new() { Name = "DtpStart", Format = DateTimePickerFormat.Time, ShowUpDown = true, Width = 100 };
        private readonly DateTimePicker DtpEnd = new() { Name = "DtpEnd", Format = DateTimePickerFormat.Time, ShowUpDown = true, Width = 100 };
        private readonly TextBox TxtDesc = new() { Name = "TxtDesc", Multiline = true, Width = 260, Height = 60 };
        private readonly Button BtnAccept = new() { Name = "BtnAccept", Text = "[تایید]" };

        public FrmATT_TaradodDet(string contextGuid, EN_TypeAtt type, Person person, DateTime date) : base(contextGuid)
        {
            _type = type;
            _person = person;
            // Only the date part is kept; the saved start and end take their time of day from the
            // pickers.
            _date = date.Date;
            // The title shows the kind, the person's full name and the date in the calendar's
            // form.
            Text = $"[{type}] {person?.FullName} {Calendar.MiladiToCalture(_date)}";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 260);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.AddRange(new Control[]
            {
                new Label { Text = "[مدت (دقیقه)]", AutoSize = true }, NumMinutes, new Label { Text = "[از ساعت]", AutoSize = true },
                DtpStart, new Label { Text = "[تا ساعت]", AutoSize = true }, DtpEnd, TxtDesc, BtnAccept
            });
            Controls.Add(panel);
            // These handlers also fire when OnLoad sets the pickers, but OnLoad sets NumMinutes
            // afterwards, so its value wins.
            DtpStart.ValueChanged += (_, _) => SetMinutes();
            DtpEnd.ValueChanged += (_, _) => SetMinutes();
            BtnAccept.Click += BtnAccept_Click;
        }

        /// <summary>Opens on the hours of a request (from, to) and its text, which replace what the day holds.</summary>
        public FrmATT_TaradodDet(string contextGuid, EN_TypeAtt type, Person person, DateTime dateFrom, DateTime dateTo,
            string desc) : this(contextGuid, type, person, dateFrom)
        {
            // The chained constructor runs first, so the title and _date already come from
            // dateFrom.
            _start = dateFrom;
            _end = dateTo;
            _desc = desc;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // When no row exists for that person and date, a new unsaved one is started.
                _day = await ATT_TaradodDet.GetAsync(ContextGuid, _person.Id, _date)
                       ?? new ATT_TaradodDet(ContextGuid) { IdPerson = _person.Id, DateM = _date };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // If the read fails, the window goes on with an empty day, so saving creates a row
                // instead of editing the stored one.
                _day = new ATT_TaradodDet(ContextGuid) { IdPerson = _person?.Id ?? 0, DateM = _date };
            }
            // Read needs _day, so it runs only after the row is found or built.
            var (minutes, start, end, desc) = Read();
            // With no request and no stored start, the picker shows the date's midnight.
            DtpStart.Value = _start ?? start ?? _date;
            DtpEnd.Value = _end ?? end ?? _date;
            // For a request, the minutes come from the full span between the two DateTimes, e.g.
            // 10:00 to 12:30 gives 150; otherwise the stored minutes are used.
            NumMinutes.Value = _start.HasValue ? (decimal)Math.Round((_end.Value - _start.Value).TotalMinutes) : minutes;
            TxtDesc.Text = _desc ?? desc;
        }

        private void SetMinutes()
        {
            // The pickers show times of day: the minutes run from the start's time to the end's.
            var minutes = (DtpEnd.Value.TimeOfDay - DtpStart.Value.TimeOfDay).TotalMinutes;
            // Only a positive span is used: start 22:00 and end 02:00 give -1200, and the minutes
            // keep their old value.
            if (minutes > 0)
                NumMinutes.Value = (decimal)Math.Round(minutes);
        }

        /// <summary>The day's time, start, end and note of this window's kind.</summary>
        private (int, DateTime?, DateTime?, string) Read() => _type switch
        {
            EN_TypeAtt.EzaferKar => (_day.EKTime, _day.EKStart, _day.EKEnd, _day.EKDesc),
            EN_TypeAtt.KasrKar => (_day.KKTime, _day.KKStart, _day.KKEnd, _day.KKDesc),
            EN_TypeAtt.Mission => (_day.MissionTime, _day.MissionStart, _day.MissionEnd, _day.MissionDesc),
            EN_TypeAtt.Vacation => (_day.VacationTime, _day.VacationStart, _day.VacationEnd, _day.VacationDesc),
            EN_TypeAtt.Friday => (_day.FridayTime, _day.FridayStart, _day.FridayEnd, _day.FridayDesc),
            EN_TypeAtt.NobatKari1 => (_day.ShiftTime1, _day.ShiftStart1, _day.ShiftEnd1, _day.ShiftDesc1),
            EN_TypeAtt.NobatKari2 => (_day.ShiftTime2, _day.ShiftStart2, _day.ShiftEnd2, _day.ShiftDesc2),
            EN_TypeAtt.NobatKari3 => (_day.ShiftTime3, _day.ShiftStart3, _day.ShiftEnd3, _day.ShiftDesc3),
            EN_TypeAtt.Absent => (_day.AbsentTime, _day.AbsendStart, _day.AbsentEnd, _day.AbsentDesc),
            EN_TypeAtt.Night => (_day.NightTime, _day.NightStart, _day.NightEnd, _day.NightDesc),
            _ => (0, null, null, "")
        };

        /// <summary>Writes the window's time, start, end and note into the day's fields of this window's kind.</summary>
        private void Write(int minutes, DateTime start, DateTime end, string desc)
        {
            // For a kind with no case here, _day stays as it was, and Accept still saves it.
            switch (_type)
            {
                case EN_TypeAtt.EzaferKar: (_day.EKTime, _day.EKStart, _day.EKEnd, _day.EKDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.KasrKar: (_day.KKTime, _day.KKStart, _day.KKEnd, _day.KKDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.Mission: (_day.MissionTime, _day.MissionStart, _day.MissionEnd, _day.MissionDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.Vacation: (_day.VacationTime, _day.VacationStart, _day.VacationEnd, _day.VacationDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.Friday: (_day.FridayTime, _day.FridayStart, _day.FridayEnd, _day.FridayDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.NobatKari1: (_day.ShiftTime1, _day.ShiftStart1, _day.ShiftEnd1, _day.ShiftDesc1) = (minutes, start, end, desc); break;
                case EN_TypeAtt.NobatKari2: (_day.ShiftTime2, _day.ShiftStart2, _day.ShiftEnd2, _day.ShiftDesc2) = (minutes, start, end, desc); break;
                case EN_TypeAtt.NobatKari3: (_day.ShiftTime3, _day.ShiftStart3, _day.ShiftEnd3, _day.ShiftDesc3) = (minutes, start, end, desc); break;
                case EN_TypeAtt.Absent: (_day.AbsentTime, _day.AbsendStart, _day.AbsentEnd, _day.AbsentDesc) = (minutes, start, end, desc); break;
                case EN_TypeAtt.Night: (_day.NightTime, _day.NightStart, _day.NightEnd, _day.NightDesc) = (minutes, start, end, desc); break;
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // Start and end are the stored date plus each picker's time of day, so the
                // pickers' own date part never reaches the row: 08:15 becomes _date at 08:15.
                Write((int)NumMinutes.Value, _date + DtpStart.Value.TimeOfDay, _date + DtpEnd.Value.TimeOfDay, TxtDesc.Text);
                // When the save returns false, the window stays open and shows no message here.
                if (!await _day.SaveAsync())
                    return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // An error is shown to the user, and the window stays open without a result.
                Utility.MessageBoxShowError(ex.Message, ContextGuid);
            }
        }
    }
}
