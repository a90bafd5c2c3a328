using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.View.Taradod
{
    /// <summary>The hand edit of a pair's entry or exit from the attendance grids (a time typed in a cell), and its cell.</summary>
    public partial class CoupleTaradod
    {
        /// <summary>An empty pair of that day.</summary>
        public CoupleTaradod(string contextGuid, DateTime dateM) : this(contextGuid) => DateM = dateM;

        /// <summary>The pair's cell tooltip: its entry and exit times, and whether one was typed in.</summary>
        public string GetToolTip(System.Threading.CancellationToken token = default) => $"{VTime} - {KTime}" + (IsTaradodVirtual ? " (دستی)" : "");

        /// <summary>Sets the pair's entry to that time of the pair's day ("HH:mm"); an empty or zero time deletes it.</summary>
        public async Task SetVorodAsync(StringBuilder sb, string time, CancellationToken token = default) =>
            Vtaradod = await SetPunchAsync(sb, Vtaradod, time, token);

        /// <summary>Sets the pair's exit to that time of the pair's day ("HH:mm"); an empty or zero time deletes it.</summary>
        public async Task SetKhorojAsync(StringBuilder sb, string time, CancellationToken token = default) =>
            Ktaradod = await SetPunchAsync(sb, Ktaradod, time, token);

        /// <summary>
        /// Saves the punch at the new time, as edited by the operator (a new one as added by the operator), or deletes
        /// it when the time is empty or zero; the punch as it stands after (a blank one after a delete).
        /// </summary>
        private async Task<LogOnPersonel> SetPunchAsync(StringBuilder sb, LogOnPersonel punch, string time, CancellationToken token)
        {
            sb?.AppendLine($"{DateTime.Now} CoupleTaradod.SetPunchAsync {DateM:yyyy/MM/dd} {time}");
            punch ??= new LogOnPersonel(ContextGuid);
            if (!TimeSpan.TryParse(time, out var at) || at == TimeSpan.Zero)
            {
                if (punch.Id != 0) await punch.DeleteAsync(token);
                return new LogOnPersonel(ContextGuid);
            }

            punch.IsVirtual = punch.Id == 0 ? SavedTaradodEnumType.AddByOperator : SavedTaradodEnumType.EditByOperator;
            punch.PersonId = PersonId;
            punch.PersonNo = PersonNo;
            punch.DateTimeLogM = DateM.Date + at;
            await punch.SaveAsync("CoupleTaradod.SetPunchAsync", token);
            return punch;
        }
    }
}
