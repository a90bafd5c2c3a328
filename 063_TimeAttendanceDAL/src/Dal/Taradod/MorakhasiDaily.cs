/*
 * Reads, saves and deletes per-person daily leave records through SQL Server stored procedures,
 * and works out a contract's remaining leave. Each reader opens its own connection from the
 * context's connection string, runs a procedure and turns rows into objects through LoadData.
 * LoadData sets DateFrom and DateTo to the row's single date and gives each loaded object a new
 * Guid. SaveAsync is serialized across all instances by a static semaphore, and
 * CalcLeaveBalanceAsync combines GetAllAsync with hourly leave from MorakhasiSaati. Every method
 * logs failures other than cancellation and rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using SmartAssembly.Attributes;
using System.Text.Json.Serialization;
using Serilog;
using Entities = PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.Taradod
{
    [Serializable]
    [DoNotPruneType]
    public partial class Morakhasidaily 
    {
        /// <summary>
        /// SaveAsync uses the cached context's id when this is null.
        /// </summary>
        public Morakhasidaily(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>
        /// Kept out of JSON so the database context id is not serialized with the record.
        /// </summary>
        [JsonIgnore]
        public string ContextGuid { get; set; }

        /// <summary>
        /// LoadData sets this by casting TypeId to the enum; changing TypeId later does not update
        /// it.
        /// </summary>
        public EnPersonLeaveKind Kind { get; set; }

        /// <summary>
        /// LoadData always sets MORAKHASIROOZJOB, whatever the row holds.
        /// </summary>
        public EnPersonLeaveType Type { get; set; }
        

        /// <summary>
        /// Stays 0 until LoadData reads it or SaveAsync stores the id the save procedure returns;
        /// DeleteAsync deletes by it.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Recomputed from DateFrom on every read.
        /// </summary>
        public string DateCalture => Calendar.MiladiToCalture(DateFrom);

        public int PersonId { get; set; }

        public Guid PersonGuid { get; set; }
        

        public string Desc { get; set; }

        /// <summary>
        /// Sent to the save procedure as TypeID; LoadData's (short) unboxing cast needs the column
        /// to come back as Int16 or it throws InvalidCastException.
        /// </summary>
        public short TypeId { get; set; }

        /// <summary>
        /// This and the next two names are set only by LoadData, so an object built in code and
        /// then saved has them empty in the save log message.
        /// </summary>
        public string PersonFullName { get; private set; }

        public long PersonCodeTafsil { get; private set; }

        public string TypeMorakhasiName { get; private set; }

        public string Dow => LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateFrom);

        /// <summary>
        /// Flags filled only from the row's columns; a NULL column leaves them false.
        /// </summary>
        public bool HasHoghogh { get; internal set; }
        public bool HasBimeh { get; internal set; }
        public bool HasMaliyat { get; internal set; }
        /// <summary>
        /// Excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }

        public DateTime RequestDate { get; set; }

        public string Reason { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        /// <summary>The leave's weekday, Sunday 0 to Saturday 6.</summary>
        public int WeekDayNumByEn => (int)DateFrom.DayOfWeek;

        /// <summary>A leave the work roster repeats on its weekday (no column of the leave tables holds it; none is loaded so).</summary>
        public bool IsNebeKarDaily { get; set; }

        public string ManagerMessage { get; set; }

        public DateTime? ManagerDate { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; }

        public Guid Guid { get; set; }

        /// <summary>
        /// Static with a count of 1, so only one SaveAsync runs at a time in the process, across
        /// all instances and contexts.
        /// </summary>
        public static SemaphoreSlim semafore_SaveAsync = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Finds a person's leave on one day; the time of dateM is dropped. Only the first row is
        /// read, and null is returned when there is none.
        /// </summary>
        public static async Task<Morakhasidaily> GetAsync(string contextGuid, DateTime dateM, int personId, CancellationToken token)
        {
            try
            {
                Morakhasidaily ret = null;
                using (var cn =
                    new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("sp_MorakhasiDaily_SelectRow", cn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personId);
                    cmd.Parameters.AddWithValue("@DateM", dateM.Date);

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                            ret = LoadData(contextGuid, dr);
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        
        /// <summary>
        /// Looks up one leave by its database id; returns null when no row comes back.
        /// </summary>
        public static async Task<Morakhasidaily> GetAsync(string contextGuid, int morakhasiId, CancellationToken token)
        {
            try
            {
                Morakhasidaily ret = null;
                using (var cn =
                    new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("sp_MorakhasiDaily_SelectRowID", cn))
                {
                    // The parameter is named without the @ prefix, unlike the other GetAsync.
                    cmd.Parameters.AddWithValue("Id", morakhasiId);

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                            ret = LoadData(contextGuid, dr);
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Each named column must be present in the result set, or the reader's indexer throws; a
        /// NULL value just leaves the property at its default. The direct casts need exact CLR
        /// types, such as int for Id and long for PersonCodeTafsil.
        /// </summary>
        private static Morakhasidaily LoadData(string contextGuid, SqlDataReader dr)
        {
            try
            {
                var a = new Morakhasidaily(contextGuid);
                if (dr["Id"] != DBNull.Value)
                    a.Id = (int)dr["Id"];

                if (dr["DateM"] != DBNull.Value)
                    a.DateFrom = a.DateTo = (DateTime)dr["DateM"];

                if (dr["PersonID"] != DBNull.Value)
                    a.PersonId = (int)dr["PersonID"];

                if (dr["Desc"] != DBNull.Value)
                    a.Desc = dr["Desc"].ToString();

                if (dr["TypeID"] != DBNull.Value)
                {
                    a.TypeId = (short)dr["TypeID"];
                    a.Kind = (EnPersonLeaveKind)a.TypeId;
                }
                                
                if (dr["TypeMorakhasiName"] != DBNull.Value)
                    a.TypeMorakhasiName = dr["TypeMorakhasiName"].ToString();

                if (dr["PersonCodeTafsil"] != DBNull.Value)
                    a.PersonCodeTafsil = (long)dr["PersonCodeTafsil"];

                if (dr["PersonFullName"] != DBNull.Value)
                    a.PersonFullName = dr["PersonFullName"].ToString();

                if (dr["HasHoghogh"] != DBNull.Value)
                    a.HasHoghogh = (bool)dr["HasHoghogh"];

                if (dr["HasMaliyat"] != DBNull.Value)
                    a.HasMaliyat = (bool)dr["HasMaliyat"];

                if (dr["HasBimeh"] != DBNull.Value)
                    a.HasBimeh = (bool)dr["HasBimeh"];

                if (dr["PersonGuid"] != DBNull.Value)
                    a.PersonGuid = (Guid)dr["PersonGuid"];

                // A new Guid on every load, so two loads of the same row differ here; Id is the
                // database key.
                a.Guid = Guid.NewGuid();
                a.Type = EnPersonLeaveType.MORAKHASIROOZJOB;
                return a;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Returns false after showing an error notification when the procedure returns no value;
        /// otherwise it sets Id and returns true.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default )
        {
            // Tracks whether WaitAsync finished, so a wait cancelled by the token does not release
            // a semaphore this call never held.
            var semaphoreTaken = false;
            try
            {
                await semafore_SaveAsync.WaitAsync(token);
                semaphoreTaken = true;
                // The connection and command are disposed when the method leaves, after the
                // finally block has released the semaphore.
                using var cn = new SqlConnection(
                         PacketParser.Extensions.GetSqlConnectionString(ContextGuid ?? EntityCacheConfig.CacheInstance.ContextGuid));
                using var cmd = new SqlCommand("", cn) { CommandType = System.Data.CommandType.StoredProcedure };

                if (DateFrom.TimeOfDay.TotalSeconds > 0)
                {
                    await Task.Delay(100);
                }

                // Only the date is stored, so a DateFrom at 14:30 is saved as midnight of that
                // day.
                cmd.Parameters.AddWithValue("DateM", DateFrom.Date);
                cmd.Parameters.AddWithValue("PersonID", PersonId);
                cmd.Parameters.AddWithValue("Desc", Text.FixString(Desc));
                cmd.Parameters.AddWithValue("TypeID", TypeId);

                await cn.OpenAsync(token);
                cmd.CommandText = "dbo.sp_MorakhasiDaily_Save";
                // ExecuteScalar gives the first column of the first row, or null when the
                // procedure returns no rows.
                var res = await cmd.ExecuteScalarAsync(token);

                if (res == null)
                {
                    TimeAttendanceDAL.Utility.Utility.MessageBoxShowByNotif(false, NotificationEnum.Error, "[ثبت مرخصی با خطا مواجه شد]", "", 3);
                    return false;
                }
                // Going through ToString lets an int, a decimal or a numeric string all convert; a
                // value with a fraction or non-numeric text throws FormatException.
                Id = Convert.ToInt32(res.ToString());

                // The call is not awaited, so SaveAsync can return before it finishes and its
                // failures do not reach this catch.
                LogUsers.RegisterNewLogAsync(this.ContextGuid,
                    "[افزودن مرخصی روزانه] " + PersonFullName + " [در تاریخ] " + Calendar.MiladiToCalture(this.DateFrom) +
                    " [و نوع مرخصی] : " + this.TypeMorakhasiName,
                                       "Vacation.VacationInsert",
                                        this, Id.ToString());
                cn.Close();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (semaphoreTaken)
                    semafore_SaveAsync.Release();
            }
        }
        

        /// <summary>
        /// Deletes by the passed object's Id and returns true whenever the procedure runs without
        /// an exception. A null pMorakhasidaily throws NullReferenceException, which is logged and
        /// rethrown.
        /// </summary>
        public static async Task<bool> DeleteAsync(string contextGuid, Morakhasidaily pMorakhasidaily, CancellationToken token = default)
        {
            try
            {

                using var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid));
                using var cmd = new SqlCommand("[dbo].[sp_MorakhasiDaily_Delete]", cn)
                { CommandType = System.Data.CommandType.StoredProcedure };


                cmd.Parameters.AddWithValue("Id", pMorakhasidaily.Id);

                await cn.OpenAsync(token);
                var res = await cmd.ExecuteNonQueryAsync(token);

                // Logged under the key "Vacation.VacationUpdate", and, as in SaveAsync, not
                // awaited.
                LogUsers.RegisterNewLogAsync(contextGuid,
                    "[حذف مرخصی] : " + pMorakhasidaily.PersonFullName + " [در تاریخ] : " +
                    Calendar.MiladiToCalture(pMorakhasidaily.DateFrom) +
                    " [و نوع مرخصی] : " + pMorakhasidaily.TypeMorakhasiName,
                                        "Vacation.VacationUpdate",
                                        pMorakhasidaily, pMorakhasidaily.Id.ToString());

                cn.Close();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the count of day leaves, the total hourly-leave minutes, the remaining balance
        /// in days, the contract and the hourly leaves. A null contract gives 0, 0, 0, null and an
        /// empty list.
        /// </summary>
        public static async Task<Tuple<int, int, double, GharardadNew, List<MorakhasiSaati>>> CalcLeaveBalanceAsync(string contextGuid, GharardadNew gharardad,
            CancellationToken token = default)
        {
            try
            {
                var minLeave = 0;
                double avamail = 0;
                double sumMinutes = 0;
                List<MorakhasiSaati> lst = new List<MorakhasiSaati>();
                if (gharardad != null)
                {
                    // Loads every leave of the person, then keeps only ROOZMORAKHASI days whose
                    // DateFrom falls inside the contract's start and finish dates, both ends
                    // included.
                    var lstMorakhasiday =
                        await GetAllAsync(contextGuid, gharardad.PersonId, token);

                    if (lstMorakhasiday != null && lstMorakhasiday.Any())
                    {
                        lstMorakhasiday = lstMorakhasiday.Where(p =>
                            p.Kind == EnPersonLeaveKind.ROOZMORAKHASI && p.DateFrom >= gharardad.DateStartM &&
                            p.DateFrom <= gharardad.DateFinishM).ToList();
                        minLeave = lstMorakhasiday.Count();
                    }

                    lst =
                        await MorakhasiSaati.GetSpecificDataAsync(contextGuid, gharardad.PersonId, gharardad.DateStartM,
                            gharardad.DateFinishM, TypeTaradodEnumType.TARADODENTEZAMI, token);

                    // If the hourly query returns null, the balance stays 0 even when day leaves
                    // were counted, and the tuple carries a null list.
                    if (lst != null)
                    {

                        // The (int) cast drops any fraction of the summed durations.
                        sumMinutes = (int)lst.Select(e1 => e1.Duration).Sum();
                        // Worked case: LeaveSaved 3 and TotalLeaveDaysInGharardad 26 give 29. With
                        // 4 day leaves, 960 hourly minutes and LeaveMinutes 480, that is 29 - (4 +
                        // 960/480) = 23 days.
                        avamail = gharardad.LeaveSaved + (gharardad.TotalLeaveDaysInGharardad);
                        // LeaveMinutes acts as the minutes in one leave day; when it is 0 or less
                        // the hourly minutes are left out, so there is no division by zero.
                        if (gharardad.LeaveMinutes > 0)
                            avamail -= minLeave + ((double)sumMinutes / gharardad.LeaveMinutes);
                        else
                            avamail -= minLeave;
                    }
                }

                return new Tuple<int, int, double, GharardadNew, List<MorakhasiSaati>>(minLeave, (int)sumMinutes,
                            avamail, gharardad, lst);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }



        /// <summary>
        /// Returns all leaves found for the person, or an empty list; every row goes through
        /// LoadData.
        /// </summary>
        public static async Task<List<Morakhasidaily>> GetAllAsync(string contextGuid, int? personId = null, CancellationToken token = default)
        {
            try
            {
                var ret = new List<Morakhasidaily>();
                
                using var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid));
                        using var cmd = new SqlCommand("[sp_MorakhasiDaily_SelectAll]", cn)
                            {CommandType = System.Data.CommandType.StoredProcedure};
                    
                        // تنظیم پارامتر‌های ورودی
                        cmd.Parameters.AddWithValue("@PersonId", (object)personId ?? 0);

                        await cn.OpenAsync(token);
                        using var dr = await cmd.ExecuteReaderAsync(token);
                        
                        while (await dr.ReadAsync(token))
                            ret.Add(LoadData(contextGuid, dr));

                        cn.Close();

                        return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Returns leaves for several people between two dates whose description matches pDesc. The
        /// dates are sent with their time parts, unlike SaveAsync, which keeps only the date.
        /// </summary>
        public static async Task<List<Morakhasidaily>> GetSpecificDataAsync(string contextGuid, List<int> personIdList,
            DateTime pDate1,
            DateTime pDate2, string pDesc, CancellationToken token)
        {
            try
            {
                var ret = new List<Morakhasidaily>();
                
                    using var cn =
                        new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid));
                    using var cmd = new SqlCommand("[sp_MorakhasiDaily_Show]", cn){CommandType = System.Data.CommandType.StoredProcedure};

                    // تنظیم پارامتر‌های ورودی
                    cmd.Parameters.AddWithValue("@personIDs", string.Join(",", personIdList));
                    cmd.Parameters.AddWithValue("@Date1", pDate1);
                    cmd.Parameters.AddWithValue("@Date2", pDate2);
                    // Wraps the text in % for a pattern match, so "sick" becomes "%sick%" and a
                    // null pDesc becomes "%%".
                    cmd.Parameters.AddWithValue("@Desc", "%" + pDesc + "%");

                    await cn.OpenAsync(token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    
                    while (await dr.ReadAsync(token))
                        ret.Add(LoadData(contextGuid, dr));

                    cn.Close();

                    return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
