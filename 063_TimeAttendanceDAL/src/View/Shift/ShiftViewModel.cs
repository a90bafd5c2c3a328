using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;

namespace TimeAttendanceDAL.View.Shift
{
    /// <summary>
    /// A shift as the contracts and the sport club's packages show it (sp_Shifts_SelectRow): its name, kind and, for a
    /// package sold by sessions, their number (Periodic).
    /// </summary>
    public partial class ShiftViewModel
    {
        public ShiftViewModel(string contextGuid) => ContextGuid = contextGuid;

        public string ContextGuid { get; }
        public short ShiftId { get; set; }
        public string Name { get; set; } = "";
        public PackageEnumType PackageType { get; set; }
        public short Periodic { get; set; }

        /// <summary>The package's first and last day, as calendar dates ("1403/01/15"); the package check orders them.</summary>
        public string DateStartSh { get; set; } = "";
        public string DateFinishSh { get; set; } = "";

        /// <summary>
        /// The same days as dates (DateStartSh and DateFinishSh hold them); the last day keeps the time it was given (the
        /// package window ends it at its last second, so that the whole day is inside the package).
        /// </summary>
        public DateTime DateStartM
        {
            get => DateStartSh == "" ? default : Utilities.CalendarToMiladi(DateStartSh);
            set => DateStartSh = Calendar.MiladiToCalture(value);
        }
        private TimeSpan _finishTime;
        public DateTime DateFinishM
        {
            get => DateFinishSh == "" ? default : Utilities.CalendarToMiladi(DateFinishSh).Date + _finishTime;
            set { DateFinishSh = Calendar.MiladiToCalture(value); _finishTime = value.TimeOfDay; }
        }

        /// <summary>The shift of that id; a blank one (ShiftId 0) when there is none.</summary>
        public static async Task<ShiftViewModel> GetAsync(string contextGuid, short shiftId, CancellationToken token = default)
        {
            try
            {
                var ret = new ShiftViewModel(contextGuid);
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_Shifts_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("Id", shiftId);
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                if (await dr.ReadAsync(token))
                {
                    ret.ShiftId = (short)dr["Id"];
                    ret.Name = dr["Name"].ToString();
                    if (dr["PackageType"] is short packageType) ret.PackageType = (PackageEnumType)packageType;
                    if (dr["Periodic"] is short periodic) ret.Periodic = periodic;
                    ret.Description = dr["Description"].ToString();
                }
                dr.Close();
                if (ret.ShiftId > 0) await ret.LoadDaysAsync(token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
