/*
 * Holds one shift definition (entry and exit clock times, tolerance windows, penalty, lunch and
 * overtime settings) and stores it through stored procedures. Every lookup reads all rows through
 * the select-all procedure and LoadData, then filters that list in memory, so each lookup costs a
 * full database round trip. SaveAsync inserts when Id is not positive and keeps the returned key;
 * otherwise it updates the existing row. The DateTime properties combine CurrDate with the stored
 * hour, minute and second parts. Clone gives a copy of the settings that has no Id.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Settings;
using static PacketParser.Entities.WebErrorLog;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public partial class ShiftCodeing
    {
        /// <summary>
        /// Backing field for CurrDate. It keeps only a date, because the time part is removed on
        /// both set and get.
        /// </summary>
        private DateTime _currDate;
        public short Id { get; set; }
        /// <summary>
        /// H1/M1/S1 hold the entry clock time and H2/M2/S2 the exit clock time. Vorod and Khoroj
        /// combine each of these with CurrDate.
        /// </summary>
        public short H1 { get; set; }
        public short M1 { get; set; }
        public short S1 { get; set; }
        public short H2 { get; set; }
        public short M2 { get; set; }
        public short S2 { get; set; }
        public bool NextDay { get; set; }
        public bool CalcEnteghalInSrcDate { get; set; }
        public bool NotCalcEKForShift { get; set; }

        public bool HasTashvighiInShift { get; set; }
        public bool HasTashvighIfNotKKInBeforeShift { get; set; }
        public int MazayaIdForTashvigh { get; set; }
        public int MaxTimeCanExit { get; set; }
        /// <summary>
        /// These are minute counts used by the window properties below. Tajil moves a bound earlier
        /// and Takhir moves it later; the V pair applies to entry and the Kh pair to exit.
        /// </summary>
        public short TajilKh { get; set; }
        public short TakhirKh { get; set; }
        public short TajilV { get; set; }
        public short TakhirV { get; set; }
        public short JarimeV { get; set; }

        public string Description { get; set; }
        public bool St { get; set; }
        public string ShiftColor { get; set; }
        public bool CalcVacationInLunch { get; set; }
        /// <summary>
        /// Any time of day given to the setter is dropped, so every derived time starts from
        /// midnight of this date.
        /// </summary>
        public DateTime CurrDate
        {
            get
            {
                _currDate = _currDate.Date;
                return _currDate;
            }
            set
            {
                _currDate = value.Date;                
            }
        }
        public bool HurryDelayPerform { get; set; }
        public bool ChkJarime { get; set; }

        public short LunchTime { get; set; }
        public short StartLunchTime { get; set; }

        /// <summary>
        /// Earliest edge of the entry window. Example: H1=8, M1=0, TajilV=15 and TakhirV=10 give
        /// VorodStart 07:45 and VorodEnd 08:10 on CurrDate.
        /// </summary>
        [JsonIgnore]
        public DateTime VorodStart => Vorod.AddMinutes(-TajilV);

        [JsonIgnore]
        public DateTime VorodEnd => Vorod.AddMinutes(TakhirV);

        [JsonIgnore]
        public DateTime KhorojStart => Khoroj.AddMinutes(-TajilKh);

        [JsonIgnore]
        public DateTime KhorojEnd => Khoroj.AddMinutes(TakhirKh);

        /// <summary>
        /// Entry instant on CurrDate. JsonIgnore keeps these derived values out of Newtonsoft
        /// serialization; they are rebuilt from the stored parts when read.
        /// </summary>
        [JsonIgnore]
        public DateTime Vorod => CurrDate.Date.AddHours(H1).AddMinutes(M1).AddSeconds(S1);

        /// <summary>
        /// Uses the same CurrDate as Vorod and does not read NextDay. When H2 is less than H1,
        /// Khoroj therefore falls before Vorod on that date.
        /// </summary>
        [JsonIgnore]
        public DateTime Khoroj => CurrDate.Date.AddHours(H2).AddMinutes(M2).AddSeconds(S2);

        /// <summary>
        /// Gives the zero-padded hour and minute without seconds. Example: H1=7 and M1=5 give
        /// "07:05".
        /// </summary>
        [JsonIgnore]
        public string StartShiftTime => H1.ToString("00") + ":" + M1.ToString("00");

        [JsonIgnore]
        public string EndShiftTime => H2.ToString("00") + ":" + M2.ToString("00");
        /// <summary>
        /// Display label made of the entry and exit times in HH:mm followed by Description. When
        /// Description is null, the label ends in a trailing space.
        /// </summary>
        [JsonIgnore]
        public string NameShiftCodeing => "از " + Vorod.ToString("HH:mm") + " تا " + Khoroj.ToString("HH:mm") + " " + Description;

        /// <summary>
        /// When PeakOvertime is 0, the literal "0" parses as a zero TimeSpan, so the result is
        /// midnight of CurrDate. Otherwise the text from Time.IntToTime is parsed and added to that
        /// midnight.
        /// </summary>
        [JsonIgnore]
        public DateTime PeakOvertimeTimeFormat => CurrDate.Date + TimeSpan.Parse(PeakOvertime != 0 ? Time.IntToTime(PeakOvertime) : "0");

        public short PeakOvertime { get; set; }

        /// <summary>
        /// Returns true on success. Failures are logged and rethrown, never returned as false. The
        /// connection string comes from the cached context, not from a caller argument.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("H1", H1);
                cmd.Parameters.AddWithValue("M1", M1);
                cmd.Parameters.AddWithValue("H2", H2);
                cmd.Parameters.AddWithValue("M2", M2);
                cmd.Parameters.AddWithValue("NextDay", NextDay);
                cmd.Parameters.AddWithValue("CalcEnteghalInSrcDate", CalcEnteghalInSrcDate);
                cmd.Parameters.AddWithValue("typeTaradodInShift", TypeTaradodInShift);
                cmd.Parameters.AddWithValue("MaxTimeCanExit", MaxTimeCanExit);
                cmd.Parameters.AddWithValue("TajilKh", TajilKh);
                cmd.Parameters.AddWithValue("TajilV", TajilV);
                cmd.Parameters.AddWithValue("TakhirKh", TakhirKh);
                cmd.Parameters.AddWithValue("Takhirv", TakhirV);
                cmd.Parameters.AddWithValue("JarimeV", JarimeV);
                cmd.Parameters.AddWithValue("TypeShift", TypeShift);
                // FixString is applied to Description before it is stored. S1, S2 and the Tashvigh
                // settings are not sent to either procedure.
                cmd.Parameters.AddWithValue("Description", Description.FixString());
                cmd.Parameters.AddWithValue("St", St);
                cmd.Parameters.AddWithValue("ShiftColor", ShiftColor);
                cmd.Parameters.AddWithValue("PeakOvertime", PeakOvertime);
                cmd.Parameters.AddWithValue("ShiftSeparation", ShiftSeparation);
                cmd.Parameters.AddWithValue("HurryDelayPerform", HurryDelayPerform);
                cmd.Parameters.AddWithValue("ChkJarime", ChkJarime);
                cmd.Parameters.AddWithValue("LunchTime", LunchTime);
                cmd.Parameters.AddWithValue("StartLunchTime", StartLunchTime);
                cmd.Parameters.AddWithValue("CalcVacationInLunch", CalcVacationInLunch);
                cmd.Parameters.AddWithValue("NotCalcEKForShift", NotCalcEKForShift);

                await cn.OpenAsync(token);
                // A non-positive Id marks a shift that has no row yet.
                if (Id <= 0)
                {
                    cmd.CommandText = "sp_ShiftCodeing_Insert";
                    // The insert procedure returns the new key as a scalar. If that scalar is
                    // null, Id keeps its non-positive value, so the next save inserts again.
                    object o = await cmd.ExecuteScalarAsync(token);
                    if (o != null) Id = Utilities.ParseToShort(o.ToString(), 0);
                }
                else
                {
                    cmd.CommandText = "dbo.sp_ShiftCodeing_Update";
                    // Id is added only on the update path, because the insert procedure supplies
                    // the key itself.
                    cmd.Parameters.AddWithValue("Id", Id);
                    int res = await cmd.ExecuteNonQueryAsync(token);
                }
                cn.Close();
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Loads every shift and takes the first whose Id matches. Returns null when none does.
        /// </summary>
        public static async Task<ShiftCodeing> GetAsync(string contextGuid, short shiftCodingId, CancellationToken token = default)
        {
            try
            {
                var ret = (await GetAllAsync(contextGuid, token))?.FirstOrDefault(p => p.Id == shiftCodingId);
                return ret;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Keeps only shifts with St set whose TypeShift equals ptype, or every active shift when
        /// ptype is All. A cancelled task is rethrown without logging.
        /// </summary>
        public static async Task<List<ShiftCodeing>> GetAllAsync(string contextGuid, TypeShiftEnumType ptype, CancellationToken token = default)
        {
            try
            {
                List<ShiftCodeing> ret = new List<ShiftCodeing>();
                var x = await GetAllAsync(contextGuid, token);
                ret = x?.Where(p => (p.St && (p.TypeShift == ptype || ptype == TypeShiftEnumType.All)))?.ToList();
                return ret;
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Every lookup in this class goes through this method. It runs the select-all procedure
        /// and maps each row through LoadData. Cancellation is checked after every row.
        /// OperationCanceledException passes through unlogged; other errors are logged and
        /// rethrown. An empty table gives an empty list.
        /// </summary>
        public static async Task<List<ShiftCodeing>> GetAllAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                List<ShiftCodeing> ret = new List<ShiftCodeing>();

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[sp_ShiftCodeing_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            ret.Add(LoadData(contextGuid, dr));
                            token.ThrowIfCancellationRequested();
                        }
                        dr.Close();
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        private static ShiftCodeing LoadData(string contextGuid, IDataRecord dr)
        {
            try
            {
                // A column is copied only when it is not DBNull; a null column leaves the property
                // at its default. The casts unbox, so a column whose value isn't exactly the
                // target type (for example an int where short is expected) throws
                // InvalidCastException. S1, S2, CurrDate and the Tashvigh fields are never read,
                // so a loaded shift has zero seconds and the default date.
                ShiftCodeing ret = new ShiftCodeing();
                if (dr["Id"].ToString() != DBNull.Value.ToString()) ret.Id = (short)dr["Id"];
                if (dr["H1"].ToString() != DBNull.Value.ToString()) ret.H1 = (short)dr["H1"];
                if (dr["M1"].ToString() != DBNull.Value.ToString()) ret.M1 = (short)dr["M1"];
                if (dr["H2"].ToString() != DBNull.Value.ToString()) ret.H2 = (short)dr["H2"];
                if (dr["M2"].ToString() != DBNull.Value.ToString()) ret.M2 = (short)dr["M2"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) ret.Description = dr["Description"].ToString();
                if (dr["NextDay"].ToString() != DBNull.Value.ToString()) ret.NextDay = (bool)dr["NextDay"];
                if (dr["typeTaradodInShift"].ToString() != DBNull.Value.ToString()) ret.TypeTaradodInShift = (TypeTaradodInShiftEnum)dr["typeTaradodInShift"];
                if (dr["CalcEnteghalInSrcDate"].ToString() != DBNull.Value.ToString()) ret.CalcEnteghalInSrcDate = (bool)dr["CalcEnteghalInSrcDate"];
                if (dr["MaxTimeCanExit"].ToString() != DBNull.Value.ToString()) ret.MaxTimeCanExit = (int)dr["MaxTimeCanExit"];
                if (dr["TajilKh"].ToString() != DBNull.Value.ToString()) ret.TajilKh = (short)dr["TajilKh"];
                if (dr["TajilV"].ToString() != DBNull.Value.ToString()) ret.TajilV = (short)dr["TajilV"];
                if (dr["TakhirKh"].ToString() != DBNull.Value.ToString()) ret.TakhirKh = (short)dr["TakhirKh"];
                if (dr["TakhirV"].ToString() != DBNull.Value.ToString()) ret.TakhirV = (short)dr["TakhirV"];
                if (dr["JarimeV"].ToString() != DBNull.Value.ToString()) ret.JarimeV = (short)dr["JarimeV"];
                
                if (dr["TypeShift"].ToString() != DBNull.Value.ToString()) ret.TypeShift = (TypeShiftEnumType)dr["TypeShift"];
                if (dr["St"].ToString() != DBNull.Value.ToString()) ret.St = (bool)dr["St"];
                if (dr["ShiftColor"].ToString() != DBNull.Value.ToString()) ret.ShiftColor = dr["ShiftColor"].ToString();
                if (dr["PeakOvertime"].ToString() != DBNull.Value.ToString()) ret.PeakOvertime = (short)dr["PeakOvertime"];
                if (dr["ShiftSeparation"].ToString() != DBNull.Value.ToString()) ret.ShiftSeparation = (ShiftSeparationEnumType)dr["ShiftSeparation"];

                if (dr["HurryDelayPerform"].ToString() != DBNull.Value.ToString()) ret.HurryDelayPerform = (bool)dr["HurryDelayPerform"];
                if (dr["ChkJarime"].ToString() != DBNull.Value.ToString()) ret.ChkJarime = (bool)dr["ChkJarime"];
                if (dr["LunchTime"].ToString() != DBNull.Value.ToString()) ret.LunchTime = (short)dr["LunchTime"];
                if (dr["StartLunchTime"].ToString() != DBNull.Value.ToString()) ret.StartLunchTime = (short)dr["StartLunchTime"];
                if (dr["CalcVacationInLunch"].ToString() != DBNull.Value.ToString()) ret.CalcVacationInLunch = (bool)dr["CalcVacationInLunch"];
                if (dr["NotCalcEKForShift"].ToString() != DBNull.Value.ToString()) ret.NotCalcEKForShift = (bool)dr["NotCalcEKForShift"];

                return ret;
            }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Checks for a duplicate using start hour and minute, end hour and minute, NextDay and
        /// TypeShift. Seconds and St are ignored, so inactive shifts also count. Returns the first
        /// match's Id, or -1 when there is none. Example: 08:00–16:00 with NextDay false returns
        /// the Id of a stored 08:00–16:00 shift of the same type.
        /// </summary>
        public static async Task<short> IsAlreadyExistAsync(string contextGuid, short h1, short m1, short h2, short m2, bool nextDay, TypeShiftEnumType typeShift, CancellationToken token)
        {
            try
            {
                var x = await GetAllAsync(contextGuid, token);
                var shiftCode = x?.FirstOrDefault(p => p.H1 == h1 && p.M1 == m1 && p.H2 == h2 && p.M2 == m2 && p.NextDay == nextDay && p.TypeShift == typeShift);
                // -1 is the "not found" value. A real Id can't collide with it, because SaveAsync
                // treats any non-positive Id as a new row.
                return shiftCode?.Id ?? (short)-1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies every setting into a new instance except Id, which stays 0, so saving the clone
        /// inserts a new row rather than updating the source. CurrDate goes through the setter and
        /// keeps only its date. Strings are shared by reference, which is harmless because strings
        /// are immutable. A null argument throws NullReferenceException, which is logged and
        /// rethrown.
        /// </summary>
        public static ShiftCodeing Clone(ShiftCodeing clsShiftCoding)
        {

            try
            {
                ShiftCodeing ret =
                    new ShiftCodeing
                    {
                        S1 = clsShiftCoding.S1,
                        M1 = clsShiftCoding.M1,
                        H1 = clsShiftCoding.H1,
                        S2 = clsShiftCoding.S2,
                        M2 = clsShiftCoding.M2,
                        H2 = clsShiftCoding.H2,
                        St = clsShiftCoding.St,
                        NextDay = clsShiftCoding.NextDay,
                        TakhirV = clsShiftCoding.TakhirV,
                        TajilV = clsShiftCoding.TajilV,
                        TajilKh = clsShiftCoding.TajilKh,
                        JarimeV = clsShiftCoding.JarimeV,
                        TakhirKh = clsShiftCoding.TakhirKh,
                        CurrDate = clsShiftCoding.CurrDate,
                        ChkJarime = clsShiftCoding.ChkJarime,
                        TypeShift = clsShiftCoding.TypeShift,
                        LunchTime = clsShiftCoding.LunchTime,
                        ShiftColor = clsShiftCoding.ShiftColor,
                        Description = clsShiftCoding.Description,
                        PeakOvertime = clsShiftCoding.PeakOvertime,
                        MaxTimeCanExit = clsShiftCoding.MaxTimeCanExit,
                        StartLunchTime = clsShiftCoding.StartLunchTime,
                        ShiftSeparation = clsShiftCoding.ShiftSeparation,
                        HurryDelayPerform = clsShiftCoding.HurryDelayPerform
                    };
                // These are set after the initializer on the same new object, which gives the same
                // result as listing them inside it.
                ret.CalcEnteghalInSrcDate = clsShiftCoding.CalcEnteghalInSrcDate;
                ret.TypeTaradodInShift = clsShiftCoding.TypeTaradodInShift;
                ret.HasTashvighiInShift = clsShiftCoding.HasTashvighiInShift;
                ret.MazayaIdForTashvigh = clsShiftCoding.MazayaIdForTashvigh;
                ret.CalcVacationInLunch = clsShiftCoding.CalcVacationInLunch;
                ret.HasTashvighIfNotKKInBeforeShift = clsShiftCoding.HasTashvighIfNotKKInBeforeShift;
                ret.NotCalcEKForShift = clsShiftCoding.NotCalcEKForShift;

                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
