using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// What the person's full attendance report (049's FrmRptTaradodFull) reads of the range: its sums
    /// as hh:mm, the person's ledger code and the range's late-entry penalty.
    /// </summary>
    public partial class TaradodFull
    {
        /// <summary>Works the range's sums out again (FillTaradodFullPropertysAsync), then tells OnSummeryUpdate.</summary>
        public async Task CalcSummeryTaradodFullDataAsync(CancellationToken token = default)
        {
            await FillTaradodFullPropertysAsync(token);
            if (OnSummeryUpdate != null)
                await OnSummeryUpdate(this, new PacketParser.EventArgs.Attendance.AttendanceReportSummeryEventArgs(token));
        }

        public long CodeTafsil => ClsPerson?.CodeTafsil ?? 0;
        public int JarimeRoz => ListTaradodDets.Sum(p => p.JarimeRoz);
        public string SumKarkerdTime => Time.IntToTime(SumKarkerd);
        public string SumEzafekarTime => Time.IntToTime(SumEzafekar);
        public string SumKasrkarTime => Time.IntToTime(SumKasrkar);
        public string SumMoazzafiTime => Time.IntToTime(SumMoazzafi);
        public string SumWorkVacationTime => Time.IntToTime(SumWorkVacation);
        public string SumWorkMissionTime => Time.IntToTime(SumWorkMission);
        public string SumWorkNightWorkTime => Time.IntToTime(SumWorkNightWork);
        public string SumWorkHalioDayWorkTime => Time.IntToTime(SumFriDayWork);
        public string SumWorkTatilWorkTime => Time.IntToTime(SumTatilDayWork);
        public string SumNobatKari1Time => Time.IntToTime(SumNobatKari1);
        public string SumNobatKari2Time => Time.IntToTime(SumNobatKari2);
        public string SumNobatKari3Time => Time.IntToTime(SumNobatKari3);
    }
}
