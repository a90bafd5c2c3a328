/*
 * Maps one row of a shift's weekly day pattern and date range to an object and back, using the
 * sp_ShiftDet_* stored procedures. Rows are read through a SqlDataReader into LoadDataAsync, which
 * fills an instance that starts from the context constructor's defaults and then loads the linked
 * ShiftCodeing with a second asynchronous lookup. SaveAsync writes an instance inside a
 * transaction the caller supplies, while DeleteAsync and both GetAllAsync overloads open their own
 * connection from the context's connection string. ContextGuid must be set before
 * SetShiftCodingIdAsync runs, because the coding lookup uses it. Every method logs any exception
 * through Serilog and rethrows it unchanged.
 */
using SmartAssembly.Attributes;
using System.ComponentModel;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Resources;
using Serilog;
using System.Threading.Tasks;
using System.Threading;
using System.Text.Json.Serialization;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    [Serializable]
    [DoNotPruneType]
    public class ShiftDet
    {
        /// <summary>
        /// Cached coding for ShiftCodingId, filled by SetShiftCodingIdAsync or SetClsShiftCodeing
        /// and read by StartTime and FinishTime.
        /// </summary>
        ShiftCodeing _clsShiftCodeing;
        Int16 _shiftCodingId;

        CancellationTokenSource _loadDataShiftToken;
        public event PropertyChangedEventHandler PropertyChanged;

        public int ShiftId { get; set; }

        public Int16 ShiftCodingId => _shiftCodingId;
        public ShiftCodeing ShiftCodeing => _clsShiftCodeing;
        /// <summary>
        /// Stores the id first, then replaces the cached coding with the result of
        /// ShiftCodeing.GetAsync for this.ContextGuid, so ContextGuid must already hold the right
        /// context. If the lookup throws, the new id stays stored while the cached coding still
        /// belongs to the previous id.
        /// </summary>
        public async Task SetShiftCodingIdAsync(Int16 shiftCodingId,
             CancellationToken token = default)
        {
            try
            {
                this._shiftCodingId = shiftCodingId;
                _clsShiftCodeing = await TimeAttendanceDAL.Dal.DALNENORShift.ShiftCodeing.GetAsync(this.ContextGuid, this.ShiftCodingId,
                    token);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        /// <summary>
        /// Saturday through Wednesday default to true, and Tur and Fri to false; the constructors
        /// and loaders below overwrite these only when they are given a value.
        /// </summary>
        public Boolean Sat { get; set; } = true;
        public Boolean Sun { get; set; } = true;
        public Boolean Mon { get; set; } = true;
        public Boolean Tue { get; set; } = true;
        public Boolean Wed { get; set; } = true;
        public Boolean Tur { get; set; }
        public Boolean Fri { get; set; }
        public FriDayType FriType { get; set; }
        /// <summary>
        /// Recomputed on every read from the current DateStartM, so it follows any later change to
        /// the date.
        /// </summary>
        public string DateStartCalture => Calendar.MiladiToCalture(DateStartM);
        public string DateFinishCalture => Calendar.MiladiToCalture(DateFinishM);
        /// <summary>
        /// Key passed to GetSqlConnectionString and to the coding lookup; it decides which database
        /// the static methods and the coding load use.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Formats the coding's H1 and M1 as two-digit pairs, so H1 = 7 and M1 = 5 give "07:05";
        /// with no loaded coding it shows "----", and FinishTime does the same with H2 and M2.
        /// </summary>
        public string StartTime => _clsShiftCodeing != null ?
            string.Format("{0:00}:{1:00}", _clsShiftCodeing.H1, _clsShiftCodeing.M1) : "----";
        public string FinishTime => _clsShiftCodeing != null ?
            string.Format("{0:00}:{1:00}", _clsShiftCodeing.H2, _clsShiftCodeing.M2) : "----";

        public string Description { get; set; } = "";

        /// <summary>
        /// Sets the cached coding directly, without changing ShiftCodingId and without a database
        /// call, so the two disagree if the caller passes a coding for another id.
        /// </summary>
        public void SetClsShiftCodeing(ShiftCodeing value)
        {
            _clsShiftCodeing = value;
        }

        public DateTime DateStartM { get; set; } = DateTime.Now;
        public DateTime DateFinishM { get; set; } = DateTime.Now;
        /// <summary>
        /// Used by JSON deserialization; it takes no coding id, so a deserialized instance has
        /// ShiftCodingId 0 and no coding until SetShiftCodingIdAsync is called.
        /// </summary>
        [JsonConstructor]
        public ShiftDet(string contextGuid, short shiftId,
            bool sat, bool sun, bool mon, bool tue, bool wed, bool tur, bool fri,
            FriDayType friType,
            string description, DateTime dateStartM, DateTime dateFinishM)
        {
            try
            {
                ContextGuid = contextGuid;
                this.ShiftId = shiftId;
                this.Sat = sat;
                this.Sun = sun;
                this.Mon = mon;
                this.Tue = tue;
                this.Wed = wed;
                this.Tur = tur;
                this.Fri = fri;
                this.FriType = friType;
                this.Description = description;
                this.DateStartM = dateStartM;
                this.DateFinishM = dateFinishM;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        /// <summary>
        /// Sets the date range to one full calendar year around today.
        /// </summary>
        public ShiftDet(string contextGuid)
        {
            try
            {
                this.ContextGuid = contextGuid;

                // DateStartM still holds DateTime.Now from its initializer at this point, so the
                // conversion starts from the current date.
                string calture = Calendar.MiladiToCalture(DateStartM);
                // Keeps the first four characters as the year and appends "/01/01", so a string
                // starting with 1400 becomes "1400/01/01". If the converted string is shorter than
                // four characters, Substring throws.
                calture = calture.Substring(0, 4) + "/01/01";
                DateStartM = Utilities.CalendarToMiladi(calture);
                // One year after the start, minus one day, gives the last day of that year, so the
                // range covers the whole year inclusively.
                DateFinishM = DateStartM.AddYears(1).AddDays(-1);
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }
        /// <summary>
        /// Returns null when source is null. Copies every scalar field, which overrides the dates
        /// the context constructor computed, then reloads the coding by id instead of copying the
        /// source's coding object.
        /// </summary>
        public static async Task<ShiftDet> Clone_ShiftDetAysnc(string distinationContextGuid, ShiftDet source, CancellationToken token = default)
        {
            try
            {
                if (source is null) return default;
                var ret = new ShiftDet(distinationContextGuid)
                {
                    ShiftId = source.ShiftId,
                    Sat = source.Sat,
                    Sun = source.Sun,
                    Mon = source.Mon,
                    Tue = source.Tue,
                    Wed = source.Wed,
                    Tur = source.Tur,
                    Fri = source.Fri,
                    FriType = source.FriType,
                    Description = source.Description,
                    DateStartM = source.DateStartM,
                    DateFinishM = source.DateFinishM,
                    ContextGuid = distinationContextGuid
                };
                // Runs after the initializer, so ContextGuid already names the destination and the
                // coding is looked up there by the source's id.
                await ret.SetShiftCodingIdAsync(source.ShiftCodingId);
                return ret;
            }
            catch (Exception exp) { Serilog.Log.Error(exp, ""); throw; }
        }

        /// <summary>
        /// Starts from the context constructor, so any column that comes back null keeps that
        /// default: the current year's range, the weekday defaults and an empty description. Column
        /// values are unboxed directly, so ShiftID, ShiftCodingID and FriType must arrive as 16-bit
        /// integers, the day flags as booleans and the dates as DateTime, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static async Task<ShiftDet> LoadDataAsync(string contextGuid, SqlDataReader dr)
        {
            try
            {
                var ret = new ShiftDet(contextGuid);

                // A column counts as null when its text matches that of DBNull.Value; the same
                // test guards every column below.
                if (dr["ShiftID"].ToString() != DBNull.Value.ToString())
                    ret.ShiftId = (Int16)dr["ShiftID"];
                // Each row that has a coding id costs one extra awaited lookup through
                // SetShiftCodingIdAsync. A null coding id leaves ShiftCodingId at 0, and StartTime
                // and FinishTime then show "----".
                if (dr["ShiftCodingID"].ToString() != DBNull.Value.ToString())
                    await ret.SetShiftCodingIdAsync((Int16)dr["ShiftCodingID"]);
                if (dr["Sat"].ToString() != DBNull.Value.ToString()) ret.Sat = (Boolean)dr["Sat"];
                if (dr["Sun"].ToString() != DBNull.Value.ToString()) ret.Sun = (Boolean)dr["Sun"];
                if (dr["Mon"].ToString() != DBNull.Value.ToString()) ret.Mon = (Boolean)dr["Mon"];
                if (dr["Tue"].ToString() != DBNull.Value.ToString()) ret.Tue = (Boolean)dr["Tue"];
                if (dr["Wed"].ToString() != DBNull.Value.ToString()) ret.Wed = (Boolean)dr["Wed"];
                if (dr["Tur"].ToString() != DBNull.Value.ToString()) ret.Tur = (Boolean)dr["Tur"];
                if (dr["Fri"].ToString() != DBNull.Value.ToString()) ret.Fri = (Boolean)dr["Fri"];
                if (dr["FriType"].ToString() != DBNull.Value.ToString()) ret.FriType = (FriDayType)dr["FriType"];
                if (dr["DateStartM"].ToString() != DBNull.Value.ToString()) ret.DateStartM = (DateTime)dr["DateStartM"];
                if (dr["DateFinishM"].ToString() != DBNull.Value.ToString()) ret.DateFinishM = (DateTime)dr["DateFinishM"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) ret.Description = dr["Description"].ToString();
                return ret;
            }
            catch (Exception exp) { Log.Error(exp, ""); throw; }
        }
        /// <summary>
        /// Runs sp_ShiftDet_Save on the transaction's own connection, so the caller must open that
        /// connection and later commit or roll back; nothing here commits. Returns true whenever
        /// the procedure runs without an exception.
        /// </summary>
        public async Task<bool> SaveAsync(SqlTransaction tr, CancellationToken token)
        {
            try
            {
                using (SqlCommand cmd = tr.Connection.CreateCommand())
                {
                    cmd.Transaction = tr;
                    cmd.CommandText = "sp_ShiftDet_Save";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ShiftID", ShiftId);
                    cmd.Parameters.AddWithValue("ShiftCodingID", ShiftCodingId);
                    cmd.Parameters.AddWithValue("Sat", Sat);
                    cmd.Parameters.AddWithValue("Sun", Sun);
                    cmd.Parameters.AddWithValue("Mon", Mon);
                    cmd.Parameters.AddWithValue("Tue", Tue);
                    cmd.Parameters.AddWithValue("Wed", Wed);
                    cmd.Parameters.AddWithValue("Tur", Tur);
                    cmd.Parameters.AddWithValue("Fri", Fri);
                    cmd.Parameters.AddWithValue("FriType", FriType);
                    cmd.Parameters.AddWithValue("DateStartM", DateStartM);
                    cmd.Parameters.AddWithValue("DateFinishM", DateFinishM);
                    cmd.Parameters.AddWithValue("Description", Description.FixString());
                    await cmd.ExecuteNonQueryAsync(token);
                    return true;
                }
            }
            catch (Exception exp) { Log.Error(exp, ""); throw; }
        }
        /// <summary>
        /// Removes every row for the given shift through sp_ShiftDet_DeleteRowByShift on a new
        /// connection. Because this runs outside any caller transaction, the delete does not roll
        /// back with a SaveAsync transaction. Returns true when the procedure completes.
        /// </summary>
        public static async Task<bool> DeleteAsync(string contextGuid, int pShiftId, CancellationToken token)
        {
            try
            {
                String connectionString = PacketParser.Extensions.GetSqlConnectionString(contextGuid);
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand q = new SqlCommand("sp_ShiftDet_DeleteRowByShift", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };
                    using (SqlCommand cmd = q)
                    {
                        cmd.Parameters.AddWithValue("ShiftID", pShiftId);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (Exception exp) { Log.Error(exp, ""); throw; }
        }
        /// <summary>
        /// Returns the rows of one shift as fully loaded objects, in the order the procedure yields
        /// them; when there are no rows it returns an empty list, not null.
        /// </summary>
        public static async Task<List<ShiftDet>> GetAllAsync(string contextGuid,
            int pShiftId, CancellationToken token)
        {
            try
            {
                var ret = new List<ShiftDet>();
                String connectionString = PacketParser.Extensions.GetSqlConnectionString(contextGuid);
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_ShiftDet_SelectRowByShift]", cn))
                    {
                        cmd.Parameters.AddWithValue("@ShiftID", pShiftId);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // LoadDataAsync is awaited for each row while the reader is still
                            // open, so each row's coding lookup finishes before the next row is
                            // read.
                            while (await dr.ReadAsync(token))
                                ret.Add(await LoadDataAsync(contextGuid, dr));
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception exp) { Log.Error(exp, ""); throw; }
        }
        /// <summary>
        /// Works like the shift-filtered overload but reads every row through
        /// sp_ShiftDet_SelectAll, with no parameters.
        /// </summary>
        public static async Task<List<ShiftDet>> GetAllAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                var ret = new List<ShiftDet>();
                String connectionString = PacketParser.Extensions.GetSqlConnectionString(contextGuid);
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand x = new SqlCommand("[sp_ShiftDet_SelectAll]", cn) { CommandType = CommandType.StoredProcedure };
                    using (SqlCommand cmd = x)
                    {
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(await LoadDataAsync(contextGuid, dr));
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception exp) { Log.Error(exp, ""); throw; }
        }
        /// <summary>
        /// Backed by a 16-bit value, which is the type LoadDataAsync unboxes from the FriType
        /// column; the values 0 to 2 are what SaveAsync writes and what LoadDataAsync casts back.
        /// </summary>
        public enum FriDayType : short
        {
            EkhtiyariAndKarkard = 0,
            EkhtiyariAndAdamKarkard = 1,
            Elzami = 2,
        }
    }
}
