using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    /// <summary>
    /// The shift's row as the shift windows and the sport club's package list read and save it (sp_Shifts_*): its
    /// description, whether it works on holidays (StTatili), whether it is active (St) and its package kind.
    /// </summary>
    public partial class Shifts
    {
        public string ContextGuid { get; set; }
        public string Description { get; set; } = "";
        public bool StTatili { get; set; }
        public bool St { get; set; } = true;
        public PackageEnumType PackageType { get; set; }
        public short Periodic { get; set; }

        private static Shifts LoadData(string contextGuid, SqlDataReader dr) => new Shifts
        {
            ContextGuid = contextGuid,
            Id = Convert.ToInt32(dr["Id"]),
            Name = dr["Name"].ToString(),
            Code = dr["Code"].ToString(),
            Description = dr["Description"].ToString(),
            StTatili = dr["StTatili"] is bool stTatili && stTatili,
            St = dr["St"] is not bool st || st,
            PackageType = dr["PackageType"] is short packageType ? (PackageEnumType)packageType : default,
            Periodic = dr["Periodic"] is short periodic ? periodic : default
        };

        /// <summary>The shift of that id, without its day lines; null when there is none.</summary>
        public static async Task<Shifts> GetAsync(string contextGuid, int id, CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_Shifts_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("Id", id);
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                return await dr.ReadAsync(token) ? LoadData(contextGuid, dr) : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The shifts whose St is <paramref name="st"/> that the filter takes: one kind, Package (both package kinds),
        /// HasShift or GharardadShift (every kind). A non-empty <paramref name="noShiftName"/> heads the list as an
        /// entry of Id 0 (the contract's "no shift").
        /// </summary>
        public static async Task<List<Shifts>> SelectAllAsync(string contextGuid, bool st, PackageEnumType filter,
            string noShiftName, CancellationToken token = default)
        {
            try
            {
                var ret = new List<Shifts>();
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_Shifts_SelectAll]", cn) { CommandType = CommandType.StoredProcedure };
                await cn.OpenAsync(token);
                using (var dr = await cmd.ExecuteReaderAsync(token))
                    while (await dr.ReadAsync(token))
                        ret.Add(LoadData(contextGuid, dr));
                ret = ret.Where(p => p.St == st && filter switch
                {
                    PackageEnumType.Package => p.PackageType is PackageEnumType.OnMonth or PackageEnumType.Periodic,
                    PackageEnumType.HasShift or PackageEnumType.GharardadShift => true,
                    _ => p.PackageType == filter
                }).ToList();
                if (!string.IsNullOrEmpty(noShiftName))
                    ret.Insert(0, new Shifts { ContextGuid = contextGuid, Name = noShiftName, Code = "" });
                return ret;
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Inserts the shift when its Id is 0 or less, else updates it, then writes its day lines under its Id, all in
        /// one transaction. The callers delete the stored day lines first (ShiftDet.DeleteAsync).
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                await cn.OpenAsync(token);
                using var tr = cn.BeginTransaction();
                using (var cmd = new SqlCommand(Id <= 0 ? "sp_Shifts_Insert" : "sp_Shifts_Update", cn, tr)
                           { CommandType = CommandType.StoredProcedure })
                {
                    if (Id > 0) cmd.Parameters.AddWithValue("Id", Id);
                    cmd.Parameters.AddWithValue("Name", (Name ?? "").FixString());
                    cmd.Parameters.AddWithValue("Code", (Code ?? "").FixString());
                    cmd.Parameters.AddWithValue("Description", (Description ?? "").FixString());
                    cmd.Parameters.AddWithValue("StTatili", StTatili);
                    cmd.Parameters.AddWithValue("St", St);
                    cmd.Parameters.AddWithValue("PackageType", PackageType);
                    cmd.Parameters.AddWithValue("Periodic", Periodic);
                    var id = await cmd.ExecuteScalarAsync(token);
                    if (Id <= 0 && id != null && id != DBNull.Value) Id = Convert.ToInt32(id);
                }

                foreach (var det in LstShiftDet)
                {
                    det.ShiftId = Id;
                    await det.SaveAsync(tr, token);
                }

                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
