/*
 * Loads and saves pay slips through stored procedures, each call opening and closing its own
 * connection. Reads go through LoadData and writes through SaveAsync, and both take their names
 * from Columns, so that one list decides which properties reach the database. GetAsync and
 * GetAllAsync attach the slip's person after the row is read. Except in GetAllAsync, which keeps
 * going past a failed person lookup unless told to stop, failures are logged and rethrown
 * unchanged.
 */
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
using PersonDal = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

namespace TimeAttendanceDAL.Dal.Salary
{
    /// <summary>The pay slip's person and its rows in table Fish (sp_Fish_SelectRow, sp_Fish_SelectAll, sp_Fish_CheckFishNo, sp_Fish_Insert, sp_Fish_Update).</summary>
    public partial class Fish
    {
        /// <summary>
        /// Set only by GetAsync (unless loadPerson is false) and GetAllAsync; stays null for a slip
        /// whose person lookup failed in GetAllAsync.
        /// </summary>
        public PersonDal ClsPerson { get; set; }

        /// <summary>A slip by its Id; null when there is none. Without loadPerson the person is not read.</summary>
        public static async Task<Fish> GetAsync(string contextGuid, int id, bool loadPerson = true, CancellationToken token = default)
        {
            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("sp_Fish_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // The procedure is expected to return at most one row; only the first is read.
                    cmd.Parameters.AddWithValue("Id", id);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (!await dr.ReadAsync(token))
                            return null;
                        var ret = new Fish(contextGuid);
                        ret.LoadData(dr);
                        // The person is fetched after LoadData because PersonId is only known once
                        // the row is read.
                        if (loadPerson)
                            ret.ClsPerson = await PersonDal.GetByPersonIdAsync(contextGuid, ret.PersonId, token);
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original exception and stack trace for the caller after
                // logging.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The slips of the people that start in the period, with their persons; userIds, when it holds any,
        /// keeps those its users issued. A row that fails to load stops the list with cancelOperationsOnFirstError,
        /// and is logged and passed over without it.
        /// </summary>
        public static async Task<List<Fish>> GetAllAsync(string contextGuid, List<int> personIds, DateTime dateStart,
            DateTime dateEnd, List<short> userIds = null, bool cancelOperationsOnFirstError = false, CancellationToken token = default)
        {
            var ret = new List<Fish>();
            using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
            using (var cmd = new SqlCommand("sp_Fish_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
            {
                // The ids travel as one comma-joined string, e.g. [3, 7] becomes "3,7"; a null
                // list sends "".
                cmd.Parameters.AddWithValue("PersonIds", string.Join(",", personIds ?? new List<int>()));
                cmd.Parameters.AddWithValue("DateStartM", dateStart);
                cmd.Parameters.AddWithValue("DateEndM", dateEnd);
                await cn.OpenAsync(token);
                using (var dr = await cmd.ExecuteReaderAsync(token))
                    while (await dr.ReadAsync(token))
                    {
                        var fish = new Fish(contextGuid);
                        fish.LoadData(dr);
                        // The user filter runs here after the rows are read, not in the procedure;
                        // a null or empty userIds keeps every row.
                        if (userIds == null || userIds.Count == 0 || userIds.Contains(fish.UserId))
                            ret.Add(fish);
                    }
            }

            // Persons are cached by PersonId for this call only, so five slips of person 7 cost
            // one lookup; a null result is cached too and is not retried.
            var persons = new Dictionary<int, PersonDal>();
            foreach (var fish in ret)
            {
                // Only the person lookup is guarded; a failure while reading rows above propagates
                // unlogged. Without cancelOperationsOnFirstError the failing slip stays in the
                // list with a null ClsPerson.
                try
                {
                    if (!persons.TryGetValue(fish.PersonId, out var person))
                        persons[fish.PersonId] = person = await PersonDal.GetByPersonIdAsync(contextGuid, fish.PersonId, token);
                    fish.ClsPerson = person;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    if (cancelOperationsOnFirstError)
                        throw;
                }
            }
            return ret;
        }

        /// <summary>The slips of the period whose contract is insured.</summary>
        public static async Task<List<Fish>> GetAllForInsuranceAsync(string contextGuid, List<int> personIds, DateTime dateStart,
            DateTime dateEnd, List<short> userIds, CancellationToken token)
        {
            // Persons are always loaded here, and a failed lookup never stops the list.
            var all = await GetAllAsync(contextGuid, personIds, dateStart, dateEnd, userIds, false, token);
            // A slip whose contract is not in the cache has a null ClsGharardad; null does not
            // equal NoApplyToSalary, so such a slip is kept. Each slip's first ClsGharardad read
            // goes to the contract cache.
            return all.Where(q => q.ClsGharardad?.InsuranceOption != InsuranceGharadadEnumType.NoApplyToSalary).ToList();
        }

        /// <summary>Whether the number is free: no slip but the one of this id holds it.</summary>
        public static async Task<bool> CheckFishNoAsync(string contextGuid, int fishNo, int id, CancellationToken token = default)
        {
            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("sp_Fish_CheckFishNo", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("FishNo", fishNo);
                    cmd.Parameters.AddWithValue("Id", id);
                    await cn.OpenAsync(token);
                    // Any nonzero scalar means another slip holds the number; a null result counts
                    // as 0 and reports it free. Passing the slip's own id lets a slip keep its
                    // current number when it is edited.
                    return Convert.ToInt32(await cmd.ExecuteScalarAsync(token) ?? 0) == 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>Inserts the slip when Id is 0 (Id then holds the new row's), else updates it.</summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                // ContextGuid is read from the instance, so a slip must have been built with the
                // right context before it is saved.
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (var cmd = new SqlCommand(Id <= 0 ? "sp_Fish_Insert" : "sp_Fish_Update", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // The same parameters go to both procedures; Id is added separately because it
                    // is not one of the Columns.
                    foreach (var (name, value) in Columns())
                        cmd.Parameters.AddWithValue(name, value);
                    await cn.OpenAsync(token);
                    // The test is Id > 0 here but Id <= 0 when the procedure is chosen, so a zero
                    // or negative Id always inserts.
                    if (Id > 0)
                    {
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    else
                        Id = Convert.ToInt32(await cmd.ExecuteScalarAsync(token));
                }
                // A failure throws rather than returning false, so callers receive true whenever
                // the call returns.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>The stored columns, by the names of their properties.</summary>
        private IEnumerable<(string, object)> Columns()
        {
            // Each name serves three roles: property name, procedure parameter and result column.
            // Adding a stored field means adding it here and to the procedures, or LoadData and
            // SaveAsync fail. Description and JsonFishDet are sent as "" when null.
            return new (string, object)[]
            {
                (nameof(PersonId), PersonId), (nameof(GharardadId), GharardadId), (nameof(FishNo), FishNo), (nameof(DateM), DateM),
                (nameof(DateStartM), DateStartM), (nameof(DateEndM), DateEndM), (nameof(Description), Description ?? ""),
                (nameof(St), St), (nameof(VacationST), VacationST), (nameof(EditST), EditST), (nameof(IsPrint), IsPrint),
                (nameof(UserId), UserId), (nameof(KarkerdMin), KarkerdMin), (nameof(KarkerdPrice), KarkerdPrice),
                (nameof(MoazafiMin), MoazafiMin), (nameof(EzafeMin), EzafeMin), (nameof(EzafePrice), EzafePrice),
                (nameof(EzafeMin1), EzafeMin1), (nameof(EzafePrice1), EzafePrice1), (nameof(EzafeMin2), EzafeMin2),
                (nameof(EzafePrice2), EzafePrice2), (nameof(EzafeMin3), EzafeMin3), (nameof(EzafePrice3), EzafePrice3),
                (nameof(ShabMin), ShabMin), (nameof(ShabPrice), ShabPrice), (nameof(NobatMin1), NobatMin1),
                (nameof(NobatPrice1), NobatPrice1), (nameof(NobatMin2), NobatMin2), (nameof(NobatPrice2), NobatPrice2),
                (nameof(NobatMin3), NobatMin3), (nameof(NobatPrice3), NobatPrice3), (nameof(JomeMin), JomeMin),
                (nameof(JomePrice), JomePrice), (nameof(TatilMin), TatilMin), (nameof(TatilPrice), TatilPrice),
                (nameof(JarimeRoz), JarimeRoz), (nameof(JarimePrice), JarimePrice), (nameof(VacationMin), VacationMin),
                (nameof(VacationPrice), VacationPrice), (nameof(VacationMinUsed), VacationMinUsed),
                (nameof(MorakhasiEstehghaghiMin), MorakhasiEstehghaghiMin), (nameof(MorakhasiEstelajiMin), MorakhasiEstelajiMin),
                (nameof(MorakhasiNotSalaryMin), MorakhasiNotSalaryMin), (nameof(GheybatMin), GheybatMin),
                (nameof(GheybatRoze), GheybatRoze), (nameof(GheybatPrice), GheybatPrice), (nameof(KasrMin), KasrMin),
                (nameof(KasrPrice), KasrPrice), (nameof(KasrMin1), KasrMin1), (nameof(KasrPrice1), KasrPrice1),
                (nameof(KasrMin2), KasrMin2), (nameof(KasrPrice2), KasrPrice2), (nameof(KasrMin3), KasrMin3),
                (nameof(KasrPrice3), KasrPrice3), (nameof(MissionRoz), MissionRoz), (nameof(MissionPrice), MissionPrice),
                (nameof(CountKarKerd), CountKarKerd), (nameof(CountWorkdayBime), CountWorkdayBime),
                (nameof(CountWorkdayMaliyat), CountWorkdayMaliyat), (nameof(CountDaysOfMonth), CountDaysOfMonth),
                (nameof(Countshift), Countshift), (nameof(CountMorakhasiWithSalary), CountMorakhasiWithSalary),
                (nameof(CountMorakhasiNotSalary), CountMorakhasiNotSalary), (nameof(CountMorakhasi), CountMorakhasi),
                (nameof(CountGheybat), CountGheybat), (nameof(CountNaghes), CountNaghes), (nameof(CountTatil), CountTatil),
                (nameof(JsonFishDet), JsonFishDet ?? "")
            };
        }

        /// <summary>Reads the row's columns into the properties of their names; a null column keeps the default.</summary>
        private void LoadData(SqlDataReader dr)
        {
            // Id is not in Columns, so it is read on its own; a non-int value leaves the default.
            if (dr["Id"] is int id) Id = id;
            foreach (var (name, _) in Columns())
            {
                // Every name from Columns must be a column of the row; the reader's indexer throws
                // on a missing one.
                var value = dr[name];
                if (value != DBNull.Value)
                {
                    var property = GetType().GetProperty(name);
                    // ChangeType converts the database value to the property's type, e.g. a
                    // decimal column into an int property; a value that will not convert throws.
                    property.SetValue(this, Convert.ChangeType(value, property.PropertyType));
                }
            }
            // Clearing the cached lines makes ListFishDet deserialize the JsonFishDet just loaded
            // rather than return lines from an earlier load.
            _listFishDet = null;
        }
    }
}
