using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [DoNotPruneType]
    // [Serializable] is on Person.LoadSaveEnroll.cs
    public partial class Person : PersonBase
    {
        /// <summary>
        /// Gets Enroll Data
        /// </summary>
        /// <param name="personIDs"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        /// <exception cref="NullReferenceException"></exception>
        /// <exception cref="Exception"></exception>
        public static async Task<List<EnrollData>> GetEnrollDataAsync(string contextGuid, string personIDs,
            CancellationToken token)
        {
            // Cancellation is rethrown without logging; every other error is logged and rethrown
            // to the caller.
            try
            {
                var enrollDatas = new List<EnrollData>();
                using (var conn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (var command = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", conn)
                {
                    CommandType = CommandType.StoredProcedure
                })
                {
                    await conn.OpenAsync(token);

                    // تنظیم پارامتر
                    command.Parameters.AddWithValue("personIDs", personIDs);

                    using (var reader = await command.ExecuteReaderAsync(token))
                    {
                        while (await reader.ReadAsync(token))
                        {
                            int ID = 0;
                            // The null check compares text: a DBNull reads as an empty string, so
                            // a null ID leaves ID at 0 and the cast runs only on a real value.
                            if (reader["ID"].ToString() != DBNull.Value.ToString()) ID = (int)(reader["ID"]);

                            var tmpEnrollData = "";
                            if (reader["EnrollData"].ToString() != DBNull.Value.ToString()) tmpEnrollData = reader["EnrollData"].ToString();
                            // Rows with null or empty enrollment JSON are skipped rather than
                            // deserialized.
                            if (tmpEnrollData == "") continue;
                            var model = JsonConvert.DeserializeObject<EnrollData>(tmpEnrollData);
                            // A record is kept only when the PersonId inside the JSON matches the
                            // row's ID, so mismatched or null-ID rows are silently dropped.
                            if (model.PersonId == ID)
                                enrollDatas.Add(model);
                        }
                    }
                }

                return enrollDatas;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                #region LogError

                Log.Error(exp, "");

                #endregion

                throw;
            }
        }

        /// <summary>
        /// Builds the web view of one staff member from already loaded contracts, leave, attendance
        /// and payslips, then fills in leave balances.
        /// </summary>
        public static async Task<WebAttPerson> MapPersonAsync(string contextGuid, Person person, List<Contract> contracts,
            Morakhasi morakhasi, List<Taradod> taradodFulls, List<Fish> fishes, string tranName, CancellationToken token)
        {
            try
            {
                var returnModel = new WebAttPerson();

                // Cancellation is checked between each mapping step so a long map can stop early.
                token.ThrowIfCancellationRequested();

                // Checked after the first cancellation check, so a cancelled token wins over a
                // null person.
                if (person == null) throw new NullReferenceException(nameof(person));
                returnModel = await PersonMapper.Instance.MapAsync(contextGuid, person);
                token.ThrowIfCancellationRequested();

                returnModel.WebAttContracts =
                    await ContractMapper.Instance.MapListAsync(contextGuid, contracts);
                token.ThrowIfCancellationRequested();

                returnModel.Morakhasi = await MorakhasiMapper.Instance.MapAsync(contextGuid, morakhasi);
                token.ThrowIfCancellationRequested();

                returnModel.TaradodFulls =
                    await TaradodFullMapper.Instance.MapListAsync(contextGuid, taradodFulls, null, tranName);

                foreach (var taraddod in returnModel.TaradodFulls)
                {

                    // Payslips are attached to each attendance record by RefTaradodId; a null
                    // payslip list leaves every record without payslips.
                    var ffs = fishes?.Where(x=> x.RefTaradodId == taraddod.ID);
                    // The mapper is called only when at least one payslip matches, so records with
                    // none keep whatever Fishes the attendance mapper set.
                    if (ffs?.Any() == true)
                    {
                        taraddod.Fishes = await FishMapper.Instance.MapListAsync(contextGuid, ffs, null,
                            "", token);
                    }

                }

                // Leave balances are worked out last because they read the contracts, leave and
                // attendance already placed on the model.
                await CalculateVacationsAsync(contextGuid, returnModel, token);

                return returnModel;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                #region LogError

                Log.Error(exp, "");

                #endregion

                throw;
            }
        }

        /// <summary>
        /// Get new person code
        /// </summary>
        public static async Task<long> GetNewPersonCodeMoein(string contextGuid, CancellationToken token)
        {
            try
            {
                long returnValue;
                using (var conn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                {
                    // Only rows with St = 'true' count, so codes of inactive people may be handed
                    // out again.
                    using (var command = new SqlCommand(
                               "select (isnull((select max(CodeMoein) from [Person] where [St]='true'),0))", conn))
                    {
                        await conn.OpenAsync(token);
                        var value = await command.ExecuteScalarAsync(token);
                        conn.Close();

                        // Next code is the highest active code plus one; with no active rows the
                        // query yields 0, so the first code is 1. Example: max 1047 gives 1048.
                        returnValue = long.TryParse(value.ToString(), out var result)
                            ? result + 1
                            : 1;
                    }
                }

                return returnValue;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                #region LogError

                Log.Error(exp, "");

                #endregion

                throw;
            }
        }


        /// <summary>
        /// Get new person code
        /// </summary>
        public static async Task<long> GetNewPersonCodeTafsil(string contextGuid, CancellationToken token)
        {
            try
            {
                long returnValue;
                using (var conn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (var command = new SqlCommand(
                               "select (isnull((select max(CodeTafsil) from [Person] where [St]='true'),0))", conn))
                    {
                        await conn.OpenAsync(token);
                        var value = await command.ExecuteScalarAsync(token);
                        conn.Close();

                        // Same rule as the CodeMoein counterpart: max active CodeTafsil plus one,
                        // or 1 if none exist or the value does not parse.
                        returnValue = long.TryParse(value.ToString(), out var result)
                            ? result + 1
                            : 1;
                    }
                }

                return returnValue;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                #region LogError

                Log.Error(exp, "");

                #endregion

                throw;
            }
        }


#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        /// <summary>
        /// Writes this person's enrollment records to the enrollment store for the current cached
        /// context.
        /// </summary>
        public async Task SaveEnrollDataAsync(CancellationToken token)
        {
            try
            {
                // The enrollment store is chosen by the cached context, not by a contextGuid
                // parameter as the static methods take.
                var enrollManage = EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid);
                var enrollDatas = await this.GetEnrollDataObjAsync(token);
                await enrollManage.PutEnrollDataAsync(enrollDatas, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                #region LogError

                Log.Error(exp, "");

                #endregion

                throw;
            }
        }
#endif
    }
}
