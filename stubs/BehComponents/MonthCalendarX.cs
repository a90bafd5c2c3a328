// Stand-in for the BehComponents month calendar control: a UserControl with a title row (previous
// month, month and year, next month), the week-day names, six rows of day buttons and a "today" button.
// It shows the Persian or the Gregorian calendar, marks holidays and bolded dates in their colours, and
// raises SelectedDateChanged and DayMouseClick when a day is clicked.
using BehComponents.ButtonX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BehComponents
{
    public class MonthCalendarX : UserControl
    {
        public enum DayOfWeekForHoliday
        {
            None = 0,
            Friday = 1,
        }

        public enum WeekDays
        {
            Saturday = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 3,
            Wednesday = 4,
            Thursday = 5,
            Friday = 6,
        }

        /// <summary>Where and on which day the mouse was clicked.</summary>
        public class DayMouseEventArgs : EventArgs
        {
            public DayMouseEventArgs(int? valueOfDay, MouseButtons button, int x, int y)
            {
                ValueOfDay = valueOfDay;
                Button = button;
                X_InCalendar = x;
                Y_InCalendar = y;
            }

            /// <summary>Day of the month of the clicked cell in the month shown; null outside a day of it.</summary>
            public int? ValueOfDay { get; }

            public MouseButtons Button { get; }

            public int X_InCalendar { get; }

            public int Y_InCalendar { get; }
        }

        public delegate void OnSelectedDateChanged(DateTime selectedDateTime, PersianDateTime selectedPersianDateTime);

        public delegate void OnDayMouseClick(DayMouseEventArgs e);

        public event OnSelectedDateChanged SelectedDateChanged;

        public event OnDayMouseClick DayMouseClick;

        private readonly TableLayoutPanel _grid = new TableLayoutPanel();
        private readonly Button _previous = new Button();
        private readonly Button _next = new Button();
        private readonly Button _month = new Button();
        private readonly Button _year = new Button();
        private readonly Button _today = new Button();
        private readonly Label[] _weekDays = new Label[7];
        private readonly Button[] _days = new Button[42];
        private readonly DateTime[] _dayDates = new DateTime[42];
        private readonly ToolTip _toolTip = new ToolTip();

        private DateTime _selected = DateTime.Today;
        private DateTime _todayDate = DateTime.Today;
        private DateTime _shownMonth;
        private CalendarTypes _calendarType = CalendarTypes.Persian;
        private WeekDays _weekStartsOn = WeekDays.Saturday;
        private bool _showToday = true;
        private bool _showTrailing = true;
        private Font _boldDaysFont;
        private Font _boldDaysFontBase;

        private readonly List<PersianDateTime> _persianHolidays = new List<PersianDateTime>();
        private readonly List<PersianDateTime> _persianBolded = new List<PersianDateTime>();
        private readonly List<PersianDateTime> _persianAnnuallyBolded = new List<PersianDateTime>();
        private readonly List<PersianDateTime> _persianMonthlyBolded = new List<PersianDateTime>();
        private readonly List<DateTime> _englishHolidays = new List<DateTime>();
        private readonly List<DateTime> _englishBolded = new List<DateTime>();
        private readonly List<DateTime> _englishAnnuallyBolded = new List<DateTime>();
        private readonly List<DateTime> _englishMonthlyBolded = new List<DateTime>();

        public MonthCalendarX()
        {
            _grid.Dock = DockStyle.Fill;
            // The grid is mirrored by Arrange for right-to-left, not by the panel itself.
            _grid.RightToLeft = RightToLeft.No;
            _grid.ColumnCount = 7;
            _grid.RowCount = 9;
            for (int i = 0; i < 7; i++) _grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 7));
            for (int i = 0; i < 9; i++) _grid.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / 9));

            foreach (var b in new[] { _previous, _next, _month, _year, _today })
            {
                b.Dock = DockStyle.Fill;
                b.Margin = new Padding(1);
                b.MouseUp += Child_MouseUp;
            }
            _previous.Click += (s, e) => ShowMonth(AddMonths(_shownMonth, -1));
            _next.Click += (s, e) => ShowMonth(AddMonths(_shownMonth, 1));
            _today.Click += (s, e) => SetSelectedDate(_todayDate);
            _grid.Controls.Add(_previous, 0, 0);
            _grid.Controls.Add(_month, 1, 0);
            _grid.SetColumnSpan(_month, 3);
            _grid.Controls.Add(_year, 4, 0);
            _grid.SetColumnSpan(_year, 2);
            _grid.Controls.Add(_next, 6, 0);

            for (int i = 0; i < 7; i++)
            {
                _weekDays[i] = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Margin = new Padding(0) };
                _grid.Controls.Add(_weekDays[i], i, 1);
            }
            for (int i = 0; i < 42; i++)
            {
                int index = i;
                var day = new Button { Dock = DockStyle.Fill, Margin = new Padding(1), FlatStyle = FlatStyle.Flat };
                day.FlatAppearance.BorderSize = 0;
                day.MouseUp += (s, e) => Day_MouseUp(index, e);
                _days[i] = day;
                _grid.Controls.Add(day, i % 7, 2 + i / 7);
            }
            _grid.Controls.Add(_today, 0, 8);
            _grid.SetColumnSpan(_today, 7);
            Controls.Add(_grid);
            Arrange();

            _shownMonth = FirstOfMonth(_selected);
            Size = new Size(200, 200);
            RefreshView();
        }

        #region Dates
        public CalendarTypes CalendarType
        {
            get => _calendarType;
            set { _calendarType = value; _shownMonth = FirstOfMonth(_selected); RefreshView(); }
        }

        public WeekDays WeekStartsOn
        {
            get => _weekStartsOn;
            set { _weekStartsOn = value; RefreshView(); }
        }

        public DayOfWeekForHoliday HolidayWeekly { get; set; } = DayOfWeekForHoliday.Friday;

        public DateTime GetSelectedDateInDateTime()
        {
            return _selected;
        }

        public PersianDateTime GetSelectedDateInPersianDateTime()
        {
            return new PersianDateTime(_selected);
        }

        /// <summary>Selects the date, shows its month and raises SelectedDateChanged.</summary>
        public void SetSelectedDate(DateTime date)
        {
            _selected = date.Date;
            _shownMonth = FirstOfMonth(_selected);
            RefreshView();
            SelectedDateChanged?.Invoke(_selected, new PersianDateTime(_selected));
        }

        /// <summary>Sets the day that the calendar marks and the "today" button goes to.</summary>
        public void SetTodayDate(DateTime date)
        {
            _todayDate = date.Date;
            RefreshView();
        }

        public PersianDateTime[] PersianHolidayDates
        {
            get => _persianHolidays.ToArray();
            set => Replace(_persianHolidays, value);
        }

        public PersianDateTime[] PersianBoldedDates
        {
            get => _persianBolded.ToArray();
            set => Replace(_persianBolded, value);
        }

        public PersianDateTime[] PersianAnnuallyBoldedDates
        {
            get => _persianAnnuallyBolded.ToArray();
            set => Replace(_persianAnnuallyBolded, value);
        }

        public PersianDateTime[] PersianMonthlyBoldedDates
        {
            get => _persianMonthlyBolded.ToArray();
            set => Replace(_persianMonthlyBolded, value);
        }

        public DateTime[] EnglishHolidayDates
        {
            get => _englishHolidays.ToArray();
            set => Replace(_englishHolidays, value);
        }

        public DateTime[] EnglishBoldedDates
        {
            get => _englishBolded.ToArray();
            set => Replace(_englishBolded, value);
        }

        public DateTime[] EnglishAnnuallyBoldedDates
        {
            get => _englishAnnuallyBolded.ToArray();
            set => Replace(_englishAnnuallyBolded, value);
        }

        public DateTime[] EnglishMonthlyBoldedDates
        {
            get => _englishMonthlyBolded.ToArray();
            set => Replace(_englishMonthlyBolded, value);
        }

        public void PersianHolidayDates_Add(PersianDateTime date)
        {
            _persianHolidays.Add(date);
            RefreshView();
        }

        public void PersianAnnuallyBoldedDates_Add(PersianDateTime date)
        {
            _persianAnnuallyBolded.Add(date);
            RefreshView();
        }

        public void PersianAnnuallyBoldedDates_RemoveAll()
        {
            _persianAnnuallyBolded.Clear();
            RefreshView();
        }

        public void EnglishHolidayDates_RemoveAll()
        {
            _englishHolidays.Clear();
            RefreshView();
        }
        #endregion

        #region Look
        public Color BorderColor { get; set; } = Color.Black;

        public float DayRectTickness { get; set; } = 1f;

        public float TodayRectTickness { get; set; } = 1f;

        public bool ShowToolTips { get; set; } = true;

        public bool ShowTodayRect { get; set; } = true;

        public bool ShowToday
        {
            get => _showToday;
            set { _showToday = value; RefreshView(); }
        }

        public bool ShowTrailing
        {
            get => _showTrailing;
            set { _showTrailing = value; RefreshView(); }
        }

        public Color DaysBackColor { get; set; } = Color.White;

        public Color DaysForeColor { get; set; } = Color.Black;

        public Font DaysFont { get; set; } = SystemFonts.DefaultFont;

        public Color BoldedDayForeColor { get; set; } = Color.Blue;

        public Color HolidayForeColor { get; set; } = Color.Red;

        public Color TrailingForeColor { get; set; } = Color.Gray;

        public Color LineWeekColor { get; set; } = Color.Black;

        public Color TitleBackColor { get; set; } = Color.White;

        public Color TitleForeColor { get; set; } = Color.Black;

        public Font TitleFont { get; set; } = SystemFonts.DefaultFont;

        public Color TodayBackColor { get; set; } = Color.LightGray;

        public Color TodayForeColor { get; set; } = Color.Black;

        public Font TodayFont { get; set; } = SystemFonts.DefaultFont;

        public Color TodayRectColor { get; set; } = Color.Black;

        public Color WeekDaysBackColor { get; set; } = Color.White;

        public Color WeekDaysForeColor { get; set; } = Color.Black;

        public Font WeekDaysFont { get; set; } = SystemFonts.DefaultFont;

        public ButtonStyles Style_DaysButton { get; set; } = ButtonStyles.Simple;

        public ButtonStyles Style_GotoTodayButton { get; set; } = ButtonStyles.Simple;

        public ButtonStyles Style_MonthButton { get; set; } = ButtonStyles.Simple;

        public ButtonStyles Style_NextMonthButton { get; set; } = ButtonStyles.Simple;

        public ButtonStyles Style_PreviousMonthButton { get; set; } = ButtonStyles.Simple;

        public ButtonStyles Style_YearButton { get; set; } = ButtonStyles.Simple;
        #endregion

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            _grid.RightToLeft = RightToLeft.No;
            Arrange();
        }

        /// <summary>Puts the cells in their columns, from the right when the control is right-to-left.</summary>
        private void Arrange()
        {
            bool rtl = RightToLeft == RightToLeft.Yes;
            int Col(int col, int span = 1) => rtl ? 7 - col - span : col;
            _grid.SetColumn(_previous, Col(0));
            _grid.SetColumn(_month, Col(1, 3));
            _grid.SetColumn(_year, Col(4, 2));
            _grid.SetColumn(_next, Col(6));
            _previous.Text = rtl ? ">" : "<";
            _next.Text = rtl ? "<" : ">";
            for (int i = 0; i < 7; i++) _grid.SetColumn(_weekDays[i], Col(i));
            for (int i = 0; i < 42; i++) _grid.SetColumn(_days[i], Col(i % 7));
        }

        /// <summary>The designer sets the look properties one by one; they are applied once the control is shown.</summary>
        protected override void OnLoad(EventArgs e)
        {
            RefreshView();
            base.OnLoad(e);
        }

        private void Replace<T>(List<T> list, IEnumerable<T> values)
        {
            list.Clear();
            if (values != null) list.AddRange(values.Where(v => v != null));
            RefreshView();
        }

        private bool IsPersian => _calendarType != CalendarTypes.English;

        private System.Globalization.Calendar Calendar => IsPersian ? (System.Globalization.Calendar)new PersianCalendar() : new GregorianCalendar();

        private DateTime FirstOfMonth(DateTime date)
        {
            var c = Calendar;
            return c.ToDateTime(c.GetYear(date), c.GetMonth(date), 1, 0, 0, 0, 0);
        }

        private DateTime AddMonths(DateTime firstOfMonth, int months)
        {
            return Calendar.AddMonths(firstOfMonth, months);
        }

        private void ShowMonth(DateTime firstOfMonth)
        {
            _shownMonth = firstOfMonth;
            RefreshView();
        }

        private static int WeekIndex(DayOfWeek day)
        {
            // Saturday is 0, as in WeekDays.
            return ((int)day + 1) % 7;
        }

        private bool IsHoliday(DateTime date)
        {
            if (HolidayWeekly == DayOfWeekForHoliday.Friday && date.DayOfWeek == DayOfWeek.Friday) return true;
            var p = new PersianDateTime(date);
            return _persianHolidays.Any(h => h.Year == p.Year && h.Month == p.Month && h.Day == p.Day)
                || _englishHolidays.Any(h => h.Date == date.Date);
        }

        private bool IsBolded(DateTime date)
        {
            var p = new PersianDateTime(date);
            return _persianBolded.Any(b => b.Year == p.Year && b.Month == p.Month && b.Day == p.Day)
                || _persianAnnuallyBolded.Any(b => b.Month == p.Month && b.Day == p.Day)
                || _persianMonthlyBolded.Any(b => b.Day == p.Day)
                || _englishBolded.Any(b => b.Date == date.Date)
                || _englishAnnuallyBolded.Any(b => b.Month == date.Month && b.Day == date.Day)
                || _englishMonthlyBolded.Any(b => b.Day == date.Day);
        }

        private static FlatStyle ToFlatStyle(ButtonStyles style)
        {
            switch (style)
            {
                case ButtonStyles.Flat: return FlatStyle.Flat;
                case ButtonStyles.SquareNoRadius: return FlatStyle.Popup;
                default: return FlatStyle.Standard;
            }
        }

        /// <summary>Redraws the title, week-day names and day buttons for the month shown.</summary>
        private void RefreshView()
        {
            if (_days[41] == null) return;
            var c = Calendar;
            string[] monthNames = IsPersian
                ? new[] { "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور", "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند" }
                : CultureInfo.InvariantCulture.DateTimeFormat.MonthNames;
            string[] dayNames = IsPersian
                ? new[] { "ش", "ی", "د", "س", "چ", "پ", "ج" }
                : new[] { "Sa", "Su", "Mo", "Tu", "We", "Th", "Fr" };

            _grid.BackColor = BackColor;
            foreach (var b in new[] { _previous, _next, _month, _year })
            {
                b.BackColor = TitleBackColor;
                b.ForeColor = TitleForeColor;
                b.Font = TitleFont;
            }
            _previous.FlatStyle = ToFlatStyle(Style_PreviousMonthButton);
            _next.FlatStyle = ToFlatStyle(Style_NextMonthButton);
            _month.FlatStyle = ToFlatStyle(Style_MonthButton);
            _year.FlatStyle = ToFlatStyle(Style_YearButton);
            _today.FlatStyle = ToFlatStyle(Style_GotoTodayButton);
            _month.Text = monthNames[c.GetMonth(_shownMonth) - 1];
            _year.Text = c.GetYear(_shownMonth).ToString();

            for (int i = 0; i < 7; i++)
            {
                _weekDays[i].Text = dayNames[((int)_weekStartsOn + i) % 7];
                _weekDays[i].BackColor = WeekDaysBackColor;
                _weekDays[i].ForeColor = WeekDaysForeColor;
                _weekDays[i].Font = WeekDaysFont;
            }

            int offset = (WeekIndex(_shownMonth.DayOfWeek) - (int)_weekStartsOn + 7) % 7;
            DateTime first = _shownMonth.AddDays(-offset);
            int shownMonth = c.GetMonth(_shownMonth);
            for (int i = 0; i < 42; i++)
            {
                DateTime date = first.AddDays(i);
                _dayDates[i] = date;
                var b = _days[i];
                bool inMonth = c.GetMonth(date) == shownMonth;
                b.Visible = inMonth || _showTrailing;
                b.Text = c.GetDayOfMonth(date).ToString();
                b.FlatStyle = ToFlatStyle(Style_DaysButton);
                b.BackColor = date == _selected ? SystemColors.Highlight : date == _todayDate ? TodayBackColor : DaysBackColor;
                b.ForeColor = !inMonth ? TrailingForeColor : IsHoliday(date) ? HolidayForeColor : IsBolded(date) ? BoldedDayForeColor : DaysForeColor;
                b.Font = IsBolded(date) && inMonth ? BoldDaysFont() : DaysFont;
                b.FlatAppearance.BorderSize = date == _todayDate && ShowTodayRect ? Math.Max(1, (int)TodayRectTickness) : 0;
                b.FlatAppearance.BorderColor = TodayRectColor;
                _toolTip.SetToolTip(b, ShowToolTips ? FormatDate(date) : null);
            }

            _today.Visible = _showToday;
            _today.BackColor = TodayBackColor;
            _today.ForeColor = TodayForeColor;
            _today.Font = TodayFont;
            _today.Text = FormatDate(_todayDate);
        }

        /// <summary>The date as year/month/day of the calendar shown.</summary>
        private string FormatDate(DateTime value)
        {
            var c = Calendar;
            return $"{c.GetYear(value):0000}/{c.GetMonth(value):00}/{c.GetDayOfMonth(value):00}";
        }

        private Font BoldDaysFont()
        {
            if (_boldDaysFont == null || _boldDaysFontBase != DaysFont)
            {
                _boldDaysFontBase = DaysFont;
                _boldDaysFont = new Font(DaysFont, FontStyle.Bold);
            }
            return _boldDaysFont;
        }

        private void Day_MouseUp(int index, MouseEventArgs e)
        {
            DateTime date = _dayDates[index];
            var c = Calendar;
            bool inMonth = c.GetMonth(date) == c.GetMonth(_shownMonth);
            var location = PointToClient(_days[index].PointToScreen(e.Location));
            if (e.Button == MouseButtons.Left && date != _selected)
            {
                _selected = date;
                if (!inMonth) _shownMonth = FirstOfMonth(date);
                RefreshView();
                SelectedDateChanged?.Invoke(_selected, new PersianDateTime(_selected));
                inMonth = true;
            }
            DayMouseClick?.Invoke(new DayMouseEventArgs(inMonth ? c.GetDayOfMonth(date) : (int?)null, e.Button, location.X, location.Y));
        }

        private void Child_MouseUp(object sender, MouseEventArgs e)
        {
            var location = PointToClient(((Control)sender).PointToScreen(e.Location));
            DayMouseClick?.Invoke(new DayMouseEventArgs(null, e.Button, location.X, location.Y));
        }
    }
}
