/*
 * Loads and builds attendance data for people from the database, and hands out the next accounting
 * codes for new people. GetEnrollPersonsAsync reads enrollment JSON for a set of IDs through a
 * stored procedure. GetWebAttPersonAsync maps a person together with its contracts, leave,
 * attendance records and payslips into one WebAttPerson. The two code methods each read the
 * current maximum code from Person. Every method rethrows cancellation as it is, and logs any
 * other exception before rethrowing it.
 */
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    #region Person
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType()]
    public partial class Person : PacketParser.Attendance.Entities.PersonBase
    {

        private static async Task<List<EnrollData>> GetEnrollPersonsAsync(string contextGuid, List<long> personIDs, CancellationToken token)
        {
            try
            {
                var ret = new List<EnrollData>();
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cm = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", cn))
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    // The IDs go to the procedure as one comma-separated string, so [3, 8, 12] is
                    // sent as "3,8,12".
                    cm.Parameters.AddWithValue("personIDs", string.Join(",", personIDs));
                    using (var res = await cm.ExecuteReaderAsync(token))
                    {
                        while (await res.ReadAsync(token))
                        {
                            int id = 0;
                            // A null ID column leaves id at 0.
                            if (res["ID"].ToString() != DBNull.Value.ToString())
                                id = (Int32)res["ID"];
                            string jsonStr = "";
                            if (res["EnrollData"].ToString() != DBNull.Value.ToString())
                                jsonStr = res["EnrollData"].ToString();

                            if (jsonStr != "")
                            {
                                var tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<EnrollData>(jsonStr);
                                // A record is kept only when the PersonId inside its JSON matches
                                // the row's ID. A row with ID 5 whose JSON says PersonId 7 is
                                // dropped.
                                if (tmp.PersonId == id)
                                    ret.Add(tmp);
                            }
                        }
                        return ret;

                    }

                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general handler, so it is never logged as an
                // error.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<WebAttPerson> GetWebAttPersonAsync(string contextGuid, Entities.Attendance.Person person, List<Contract> contracts, Morakhasi morakhasi, List<TaradodFull> taradodFulls, List<Fish> fishes, CancellationToken token, string tranName)
        {
            try
            {
                var webAttPerson = new WebAttPerson();
                // Cancellation is checked between mapping steps, so a cancelled call stops before
                // the next mapper runs.
                token.ThrowIfCancellationRequested();
                if (person == null)
                    throw new NullReferenceException("person");
                // The mapped result replaces the empty instance created above, and the later steps
                // fill its collections.
                webAttPerson = await PersonMapper.Instance.MapAsync(contextGuid, person);
                token.ThrowIfCancellationRequested();
                webAttPerson.WebAttContracts = await ContractMapper.Instance.MapListAsync(contextGuid, contracts);
                token.ThrowIfCancellationRequested();
                webAttPerson.Morakhasi = await MorakhasiMapper.Instance.MapAsync(contextGuid, morakhasi);
                token.ThrowIfCancellationRequested();
                webAttPerson.TaradodFulls = await TaradodFullMapper.Instance.MapListAsync(contextGuid, taradodFulls, null, tranName);
                foreach (var taraddod in webAttPerson.TaradodFulls)
                {
                    // A payslip belongs to an attendance record only when its start and end dates
                    // equal that record's DateMin and DateMax exactly. When fishes is null, no
                    // record gets payslips.
                    var fishesTmp = fishes?.Where(q => q.DateStartM == taraddod.DateMin && q.DateEndM == taraddod.DateMax);
                    if (fishesTmp != null && fishesTmp.Any())
                        taraddod.Fishes = await FishMapper.Instance.MapListAsync(contextGuid, fishesTmp, null, "", token);
                }

                // This runs last, on the person after all of its parts have been mapped.
                await CalculateVacationsAsync(contextGuid, webAttPerson, token);
                return webAttPerson;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<long> GetNewCodeMoeinAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cm = new SqlCommand("select (isnull((select max(CodeMoein) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);
                    object res = await cm.ExecuteScalarAsync(token);
                    cn.Close();
                    long newInt;
                    // The new code is the maximum plus one, so a maximum of 41 gives 42 and an
                    // empty set gives 1. A result that does not parse as a long also gives 1.
                    return long.TryParse(res.ToString(), out newInt) ? ++newInt : 1;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<long> GetNewCodeTafsilAsync(string contextGuid, CancellationToken token)
        {

            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cm = new SqlCommand("select (isnull((select max(CodeTafsil) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);
                    object res = await cm.ExecuteScalarAsync(token);
                    cn.Close();
                    long newInt;
                    // When the maximum CodeTafsil is 9, this returns 10.
                    return long.TryParse(res.ToString(), out newInt) ? ++newInt : 1;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task CalculateVacationsAsync(CancellationToken token)
        {
            try
            {
                // The enroll manager is taken for the context GUID of the cache settings, not from
                // a parameter.
                var enrollManage = EnrollManage.GetEnrollManage(Settings.EntityCacheConfig.CacheInstance.ContextGuid);
                var enrolls =await GetEnrollDataObjAsync(token);
                // The enroll data gathered for this person is passed to the manager. Any failure
                // here is logged and then rethrown to the caller.
                await enrollManage.PutEnrollDataAsync(enrolls, token);
                enrollManage = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
    #endregion Person
}
