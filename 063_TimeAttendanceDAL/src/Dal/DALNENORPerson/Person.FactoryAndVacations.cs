#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.Extensions;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;

#endregion

namespace TimeAttendanceDAL.Dal.DALNENORPerson;

/// <summary>
///     اطلاعات فردی پرسنل
/// </summary>
// [Serializable] is on Person.LoadSaveEnroll.cs
[DoNotPruneType]
public partial class Person : PersonBase
{
    #region Methods

    public static async Task<Person> FactoryAsync(string contextGuid, CancellationToken token = default)
    {
        try
        {
            // The two ledger codes are awaited in order, moein first and then tafsil; the new
            // person starts with Jensiat 0 and group and title id 1.
            var person = new Person(contextGuid)
            {
                CodeMoein = await NextCodeMoeinAsync(contextGuid, token),
                CodeTafsil = await NextCodeTafsilAsync(contextGuid, token),
                Jensiat = 0,
                GroupId = 1,
                TitleId = 1
            };
            return person;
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

    private static async Task CalculateVacationsAsync(string contextGuid,WebAttPerson person,CancellationToken token)
    {
        try
        {
            {
                // A null person is a no-op rather than an error.
                if (person != null)
                {
                    var temp = new List<WebAttTempVacations>();
                    var leaves = await Morakhasidaily.GetAllAsync(contextGuid, person.Id,token);
                    if (leaves != null && leaves.Any())
                    {
                        temp.AddRange(await TempVacationMapper.Instance.MapListAsync(contextGuid, leaves, null, "", token));
                    }

                    if (person.TaradodFulls != null && person.TaradodFulls.Any())
                    {
                        var list2 = new List<WebAttTaradodDet>();
                        foreach (var taradod in person.TaradodFulls)
                        {
                            if (taradod != null && taradod.ListTaradodDets != null &&
                                taradod.ListTaradodDets.Any())
                            {
                                foreach (var item in taradod.ListTaradodDets)
                                {
                                    // Details lacking either a start or an end are skipped, which
                                    // makes the later .Value reads on both dates safe.
                                    if (item == null || item.TaradodDet == null ||
                                        item.TaradodDet.VacationStart == null ||
                                        item.TaradodDet.VacationEnd == null)
                                    {
                                        continue;
                                    }

                                    list2.Add(item.TaradodDet);
                                }
                            }
                        }

                        if (list2 != null && list2.Any())
                        {
                            // Each attendance detail becomes an hourly salaried leave with a fresh
                            // Guid, so building the list twice gives different Guids for the same
                            // period.
                            var query = list2.Select(q => new WebAttTempVacations
                            {
                                DateFrom = q.VacationStart.Value,
                                DateTo = q.VacationEnd.Value,
                                Guid = Guid.NewGuid(),
                                PersonGuid = person.Guid,
                                Reason = q.VacationDesc,
                                Type = EnPersonLeaveType.Salari,
                                Kind = EnPersonLeaveKind.Hourly
                            });
                            temp.AddRange(query);
                        }
                    }


                    // Entries are ordered by start and then by end, so leaves from the daily table
                    // and from attendance details end up interleaved in one timeline.
                    if (temp != null && temp.Any())
                        person.TempVacationList = temp.OrderBy(q => q.DateFrom).ThenBy(q => q.DateTo).ToList();
                }
            }                

                    }
                    catch (Exception e)
                    {
                        // Any failure, cancellation included, is logged and swallowed here, so the
                        // person keeps whatever TempVacationList it had before.
                        Log.Error(e, "");
                    }
                }

        /// <summary>
        ///     کلید یکتای شماره سخت افزاری را خالی می کند
        /// </summary>
        public void ResetHardWareCodes()
        {
            // Clearing the field forces the hardware codes to be rebuilt the next time they are
            // read.
            _hardWareCodes = null;
        }

        static Person()
        {
            Persons = null;
            // Backdating by 120 seconds makes the cached list look stale from the first use, so
            // the first read reloads it.
            LastUpdateTime = DateTime.Now.AddSeconds(-120);
            _semaphoreCalcPersonId = new SemaphoreSlim(1, 1);
        }

        public static async Task<int> GetMaxCodeTafsilPersonnelAsync(string contextGuid, string codeT, CancellationToken token)
        {
            try
            {
                using var connection =
                    new SqlConnection(contextGuid.GetSqlConnectionString());
                using var dbComm =
                    new SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil", connection);
                // Non-digit characters are stripped so a formatted code still matches the stored
                // value.
                dbComm.Parameters.AddWithValue("@CodeTafsil", codeT.RemoveNoNumbers());
                await connection.OpenAsync(token);

                var scalar = await dbComm.ExecuteScalarAsync(token);
                connection.Close();
                // The result is 0 when no active person has this code; with several matches
                // ExecuteScalar returns only the first row's ID.
                var ret = scalar == null ? 0 : int.Parse(scalar.ToString());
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

        public static async Task<bool> DeleteRowAsync(Person cacheInstance, CancellationToken token)
        {
            try
            {
                using var connection =
                    new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid
                        .GetSqlConnectionString());
                using var dbComm = new SqlCommand("[dbo].[sp_Person_DeleteRow]", connection) { CommandType = CommandType.StoredProcedure };
                dbComm.Parameters.AddWithValue("ID", cacheInstance.Id);

                await connection.OpenAsync(token);

                await dbComm.ExecuteNonQueryAsync(token);
                connection.Close();
                // The title and the log entry are built after the delete runs, from the in-memory
                // instance, so they still hold the name and code of the removed row.
                var title = "[حذف اطلاعات پرسنلی] : " + cacheInstance.FullName +
                            " [با کد تفصیلی  ] : " + cacheInstance.CodeTafsil;
                // If the delete succeeds but logging throws, the exception propagates and the
                // caller gets no true, even though the row is already gone.
                await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, title,
                    "Personnel.PersonnelDelete", cacheInstance,
                    cacheInstance.Id.ToString());
                return true;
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
        #endregion

    #region برنامه جانبی پرسنلیاب

#if OTHER_VERSION // repeats Person.LoadSaveEnroll.cs's GenerateUrlQueryStringAsync (the same link, for a user of another version)
    /// <summary>
    ///     آدرس پنل پرسنلیاب
    /// </summary>
    public static async Task<string> GetPersonnelUrlAsync(string contextGuid, Users user,
        CancellationToken token = default)
    {
        try
        {
            // Users without a stored hash longer than one byte, or without a user name, get the
            // placeholder "---" instead of a link, and no settings are read.
            if (user.HashPassword != null && user.HashPassword.Length > 1 &&
                !string.IsNullOrEmpty(user.UserName))
            {
                var settings =
                    await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                var testString = string.Format("{0}{1}{2}{3}", user.UserName,
                    Convert.ToBase64String(user.HashPassword), user.Guid,
                    settings.WebServiceKey.NPACCUserName);
                var hashedPasswordNew = EntityCache.Business.Accounting.CashierBusiness.CalcHashedPassword(testString,
                    user.Guid);
                // Dropping "/" and "+" keeps the digest usable as a single URL path segment; the
                // trailing "=" padding is left in place.
                var hashedPasswordB64New =
                    Convert.ToBase64String(hashedPasswordNew).Replace("/", "").Replace("+", "");

                // The link carries the settings user name in the clear and a digest of user name,
                // stored hash, user Guid and that same setting; changing any of the four, or their
                // order in the format string, changes every issued link.
                return "https://attendance-portal.example/Login/" + settings.WebServiceKey.NPACCUserName + "/" +
                       hashedPasswordB64New;
            }

            return "---";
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
#endif

        private static readonly SemaphoreSlim _semaphoreCalcPersonId;

        #endregion
    }
