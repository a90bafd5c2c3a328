using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendanceUI.Salary.UC
{
    /// <summary>
    /// One day of the programmable shift's month (UCMonth): its day number, the shift codings planned on it
    /// (tShiftCodeings, listed in its tooltip, green when there is one) and whether the user picked it for the group
    /// change (a click toggles isSelected, shown yellow).
    /// </summary>
    public class UCLblDay : Label
    {
        private static readonly ToolTip ToolTip = new ToolTip();

        public DateTime DateM { get; }
        public List<ShiftCodeing> tShiftCodeings { get; set; }
        public bool workOnHolidayWithOutFriday { get; set; }
        public ShiftDet.FriDayType FriDayType { get; set; }
        public bool isSelected { get; private set; }

        public UCLblDay(DateTime dateM, List<ShiftCodeing> shiftCodeings, bool workOnHolidayWithOutFriday, ShiftDet.FriDayType friDayType)
        {
            DateM = dateM.Date;
            tShiftCodeings = shiftCodeings;
            this.workOnHolidayWithOutFriday = workOnHolidayWithOutFriday;
            FriDayType = friDayType;
            Text = PacketParser.Calendar.GetDayOfDateSh(DateM).ToString();
            TextAlign = ContentAlignment.MiddleCenter;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(32, 22);
            Margin = new Padding(1);
            Click += (s, e) =>
            {
                isSelected = !isSelected;
                ShowState();
            };
            ShowState();
        }

        /// <summary>Clears the pick and shows the day's codings again (after the group change gave it new ones).</summary>
        public void ResetLblDay()
        {
            isSelected = false;
            ShowState();
        }

        private void ShowState()
        {
            BackColor = isSelected ? Color.Yellow : tShiftCodeings.Count > 0 ? Color.LightGreen : Color.White;
            ToolTip.SetToolTip(this, string.Join("\n", tShiftCodeings.Select(p => p.NameShiftCodeing)));
        }
    }
}
