/*
 * Stores and reads programmable shift assignments through stored procedures; each one ties a
 * contract and a shift coding to a date range, a holiday flag and a Friday type. Reads go through
 * LoadData, which keeps defaults for null columns. SaveListAsync writes a batch, removes the
 * person's virtual logon records at the midnight clock times, and sets Calced false on all their
 * logon rows. ShiftDetView.ConvertToShiftDetViewAsync turns one of these into the view used for
 * scheduling.
 */
using PacketParser;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System;
using PacketParser.Entities;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendanceDAL.Dal.Taradod;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    public class ShiftProgrammableDet
    {
        private static SemaphoreSlim _semaphoreCalcPersonel = new(1, 1);

        public ShiftProgrammableDet(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public int GharardadID { get; set; } = 0;
        public short ShiftCodingID { get; set; } = 0;
        public string Desc { get; set; } = "";
        public DateTime DateStartM { get; set; } = DateTime.Now;
        public DateTime DateFinishM { get; set; } = DateTime.Now;
        /// <summary>
        /// These defaults, true here and EkhtiyariAndKarkard for FriDayType, remain when a row
        /// leaves the column null.
        /// </summary>
        public bool WorkOnHolidays { get; set; } = true;
        public ShiftDet.FriDayType FriDayType { get; set; } = ShiftDet.FriDayType.EkhtiyariAndKarkard;

        /// <summary>
        /// Returns a default instance rather than null when no row matches, so absence can't be
        /// detected by a null test. The result has no ContextGuid, because LoadData and the
        /// fallback both use the parameterless constructor.
        /// </summary>
        public static async Task<ShiftProgrammableDet> GetAsync(string contextGuid, int pGharardadID, short pShiftCodingID, CancellationToken token)
        {
            try
            {
                ShiftProgrammableDet res = new();
                using SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new("sp_ShiftProgrammableDet_SelectRow", cn);
                cmd.Parameters.AddWithValue("GharardadID", pGharardadID);
                cmd.Parameters.AddWithValue("ShiftCodingID", pShiftCodingID);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                if (await dr.ReadAsync(token))
                {
                    res = LoadData(dr);
                }
                cn.Close();
                return res;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        public ShiftProgrammableDet() { }
        public static ShiftProgrammableDet LoadData(SqlDataReader dr)
        {
            try
            {
                ShiftProgrammableDet res = new();
                // A column is skipped when its string form equals DBNull's, which keeps the
                // property default.
                if (dr["GharardadID"].ToString() != DBNull.Value.ToString()) res.GharardadID = (int)dr["GharardadID"];
                if (dr["ShiftCodingID"].ToString() != DBNull.Value.ToString()) res.ShiftCodingID = (short)dr["ShiftCodingID"];
                if (dr["DateStartM"].ToString() != DBNull.Value.ToString()) res.DateStartM = (DateTime)dr["DateStartM"];
                if (dr["DateFinishM"].ToString() != DBNull.Value.ToString()) res.DateFinishM = (DateTime)dr["DateFinishM"];
                if (dr["Desc"].ToString() != DBNull.Value.ToString()) res.Desc = dr["Desc"].ToString();
                if (dr["WorkOnHolidays"].ToString() != DBNull.Value.ToString()) res.WorkOnHolidays = (bool)dr["WorkOnHolidays"];
                if (dr["Guid"].ToString() != DBNull.Value.ToString()) res.Guid = (Guid)dr["Guid"];
                // Unboxed directly to the enum, unlike ShiftDetView.LoadData, which parses through
                // a string. The stored value's type must therefore match the enum's underlying
                // type.
                if (dr["FriDayType"].ToString() != DBNull.Value.ToString()) res.FriDayType = (ShiftDet.FriDayType)dr["FriDayType"];
                return res;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Saves each item with sp_ShiftProgrammableDet_Save on one open connection, clearing
        /// parameters between calls, then runs two plain SQL statements for pPersonId. The
        /// statements run one after another with no transaction, so a failure partway leaves
        /// earlier saves in place. An empty list saves nothing but still runs both statements.
        /// Returns true or throws.
        /// </summary>
        public static async Task<bool> SaveListAsync(string contextGuid, List<ShiftProgrammableDet> programmableDets
            , int pPersonId, CancellationToken token)
        {
            try
            {
                DateTime minDate = DateTime.MaxValue;
                DateTime maxDate = DateTime.MinValue;

                using SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new("", cn) { CommandText = "sp_ShiftProgrammableDet_Save", CommandType = CommandType.StoredProcedure };
                await cn.OpenAsync(token);

                foreach (ShiftProgrammableDet d in programmableDets)
                {
                    if (minDate > d.DateStartM) minDate = d.DateStartM;
                    if (maxDate < d.DateFinishM) maxDate = d.DateFinishM;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("GharardadID", d.GharardadID);
                    cmd.Parameters.AddWithValue("ShiftCodingID", d.ShiftCodingID);
                    cmd.Parameters.AddWithValue("DateStartM", d.DateStartM);
                    cmd.Parameters.AddWithValue("DateFinishM", d.DateFinishM);
                    cmd.Parameters.AddWithValue("Description", PacketParser.Text.FixString(d.Desc));
                    cmd.Parameters.AddWithValue("WorkOnHolidays", d.WorkOnHolidays);
                    cmd.Parameters.AddWithValue("FriDayType", d.FriDayType);
                    await cmd.ExecuteNonQueryAsync(token);
                }

                // Deletes the person's virtual logon records (IsVirtual 3) whose time of day is
                // 23:59:59, 00:00:00 or 00:00:01. Style 120 formats as yyyy-mm-dd hh:mi:ss, so the
                // 8 characters from position 12 are the clock time. These are the same times the
                // midnight split in ShiftDetView uses.
                cmd.CommandText = " delete FROM [dbo].[LogonPersonel] where [IsVirtual] = 3 and \n";
                cmd.CommandText += " PersonID = @PersonID";
                cmd.CommandText += " and (substring(convert(varchar, [DateTimeLogM], 120), 12, 8) = '23:59:59' or\n";
                cmd.CommandText += "substring(convert(varchar, [DateTimeLogM], 120), 12, 8) = '00:00:00' or\n";
                cmd.CommandText += "substring(convert(varchar, [DateTimeLogM], 120), 12, 8) = '00:00:01')\n";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@PersonID", pPersonId);
                await cmd.ExecuteNonQueryAsync(token);

                // Sets Calced false on every logon row of the person, not only those inside the
                // saved date ranges.
                cmd.CommandText = "update [dbo].[LogonPersonel] set Calced = 'False' where PersonID = @PersonID";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@PersonID", pPersonId);
                await cmd.ExecuteNonQueryAsync(token);

                cn.Close();
                return true;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Deletes every programmable row of the contract; returns true or throws.
        /// </summary>
        public static async Task<bool> DeleteByGharardadAsync(string contextGuid, int pGharardadID, CancellationToken token)
        {
            try
            {
                using SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new("sp_ShiftProgrammableDet_DeleteRowByGharardad", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("GharardadID", pGharardadID);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();
                return true;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Returns all rows of the contract, or an empty list when there are none. The items have
        /// no ContextGuid, because LoadData uses the parameterless constructor.
        /// </summary>
        public static async Task<List<ShiftProgrammableDet>> SelectRowByGharardadIDAsync(string contextGuid, int pGharardadID, CancellationToken token)
        {
            try
            {
                List<ShiftProgrammableDet> ret = new();
                using SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new("[sp_ShiftProgrammableDet_SelectRowByGharardad]", cn);
                cmd.Parameters.AddWithValue("@GharardadID", pGharardadID);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                while (await dr.ReadAsync(token))
                {
                    ShiftProgrammableDet shift = LoadData(dr);
                    ret.Add(shift);
                }
                cn.Close();
                return ret;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
    }
}
