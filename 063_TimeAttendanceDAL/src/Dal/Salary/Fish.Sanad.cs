using PacketParser;

namespace TimeAttendanceDAL.Dal.Salary
{
    /// <summary>What the persons' monthly summary (049's FrmRptManage) shows of a person's last slip besides its number and date.</summary>
    public partial class Fish
    {
        /// <summary>The accounting voucher the slip was posted under; 0 while it is not posted.</summary>
        public int IdSanad { get; set; }

        /// <summary>The year and month the slip pays, in the program's calendar ("1403/05").</summary>
        public string FishMonthYear => Calendar.MiladiToCalture(DateStartM)?.Substring(0, 7);
    }
}
