/*
 * Builds one SMS row in code: a multiline pattern box above a bottom strip holding from/to hour
 * and minute pickers and the customers and delete buttons. CalendarSms starts as a new record with
 * a fresh Guid and an empty customer list. InitAsync swaps in a saved record, waits for a window
 * handle and then fills the controls on the UI thread. The customers button sends the current list
 * to the aggregator and keeps the result. The pattern and times are read back only through the
 * getters, which read the controls and not CalendarSms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Calender;
using PacketParser.Entities.MetaData.Calendar;
using Serilog;

namespace FormCustom.UC.Calendar
{
    /// <summary>
    /// One SMS row of a calendar day (frmCalendar): the text pattern, the window it is sent in (hours and
    /// minutes from the day's start, from and to), the customers it goes to, and a delete button that
    /// raises OnDelete with the row's Guid.
    /// </summary>
    public class UcTimeSendSms : UserControl
    {
        private readonly TextBox txtPattern = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        /// <summary>
        /// Hour pickers run 0 to 23 and minute pickers 0 to 59, the ranges of the Hour and Minute
        /// values that InitAsync copies in.
        /// </summary>
        private readonly NumericUpDown nudHourFrom = new NumericUpDown { Maximum = 23, Width = 45 };
        private readonly NumericUpDown nudMinutesFrom = new NumericUpDown { Maximum = 59, Width = 45 };
        private readonly NumericUpDown nudHourTo = new NumericUpDown { Maximum = 23, Width = 45 };
        private readonly NumericUpDown nudMinutesTo = new NumericUpDown { Maximum = 59, Width = 45 };
        private readonly Button btnCustomers = new Button { Text = "مشتریان", AutoSize = true };
        private readonly Button btnDelete = new Button { Text = "حذف", AutoSize = true };
        /// <summary>
        /// Both are set only by InitAsync; until then the customers button returns at once.
        /// </summary>
        private string _contextGuid;
        private ICalendarAggregator _aggregator;

        public event Func<Guid, Task> OnDelete;

        public Guid Guid => CalendarSms.Guid;
        /// <summary>
        /// Each row gets its own Guid, so even a row that never received a saved item can be
        /// identified and deleted by Guid.
        /// </summary>
        public CalendarSms CalendarSms { get; private set; } = new CalendarSms { Guid = Guid.NewGuid(), CustomerGuidList = new List<Guid>() };
        public string TextPattern => txtPattern.Text;
        public int HourFrom => (int)nudHourFrom.Value;
        public int MinutesFrom => (int)nudMinutesFrom.Value;
        public int HourTo => (int)nudHourTo.Value;
        public int MinutesTo => (int)nudMinutesTo.Value;

        public UcTimeSendSms()
        {
            RightToLeft = RightToLeft.Yes;
            Height = 90;
            // With RightToLeft set, the strip flows from its right edge, so the controls appear
            // right to left in the order they are added.
            var times = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, RightToLeft = RightToLeft.Yes };
            times.Controls.Add(new Label { Text = "از ساعت", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            times.Controls.Add(nudHourFrom);
            times.Controls.Add(nudMinutesFrom);
            times.Controls.Add(new Label { Text = "تا ساعت", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            times.Controls.Add(nudHourTo);
            times.Controls.Add(nudMinutesTo);
            times.Controls.Add(btnCustomers);
            times.Controls.Add(btnDelete);
            // Docking runs in reverse order of the Controls collection, so the strip, added last,
            // takes the bottom 30 pixels first and the pattern box fills what remains.
            Controls.Add(txtPattern);
            Controls.Add(times);
            btnCustomers.Click += BtnCustomers_Click;
            btnDelete.Click += BtnDelete_Click;
        }

        /// <summary>
        /// Shows a saved row (null: a new, empty one). Runs off the UI thread: the controls are filled
        /// through BeginInvoke once the row has a handle.
        /// </summary>
        public async Task InitAsync(string contextGuid, CalendarSms item, ICalendarAggregator aggregator)
        {
            try
            {
                _contextGuid = contextGuid;
                _aggregator = aggregator;
                if (item != null)
                {
                    // A saved item with no list gets an empty one, so the aggregator is never
                    // handed a null list.
                    item.CustomerGuidList ??= new List<Guid>();
                    CalendarSms = item;
                }
                // BeginInvoke needs a handle, so this polls every 100 ms until the row is created;
                // if the row is disposed first, it returns without filling anything.
                while (!IsHandleCreated)
                {
                    if (IsDisposed) return;
                    await Task.Delay(100);
                }
                BeginInvoke(new Action(() =>
                {
                    // For a new row nothing is copied, and the controls keep their defaults: empty
                    // text and 0:00 to 0:00.
                    if (item == null) return;
                    txtPattern.Text = item.SmsPattern ?? "";
                    nudHourFrom.Value = item.TimeFrom.Hour;
                    nudMinutesFrom.Value = item.TimeFrom.Minute;
                    nudHourTo.Value = item.TimeTo.Hour;
                    nudMinutesTo.Value = item.TimeTo.Minute;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnCustomers_Click(object sender, EventArgs e)
        {
            try
            {
                if (_aggregator == null) return;
                // The host form is passed as owner, and a null result keeps the current list
                // instead of clearing it.
                CalendarSms.CustomerGuidList = await _aggregator.GetCustomerGuidListAsync(_contextGuid,
                    CalendarSms.CustomerGuidList, FindForm(), default) ?? CalendarSms.CustomerGuidList;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // With no subscriber the button does nothing; the row does not remove itself here.
                if (OnDelete != null)
                    await OnDelete(Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
