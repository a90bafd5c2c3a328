using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        private static SemaphoreSlim _semaphoreCalcPersonId = new SemaphoreSlim(1, 1);
#endif

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        private static async Task CalculateVacationsAsync(string contextGuid, WebAttPerson person, CancellationToken token)
        {
            try
            {
                if (person == null)
                    return;

                var listInside = new List<WebAttTempVacations>();
                var morakhasidaily =
                    await Taradod.Morakhasidaily.GetAllAsync(contextGuid, person?.Id, token);

                if (morakhasidaily?.Any() == true)
                {
                    listInside.AddRange(await TempVacationMapper.Instance.MapListAsync(contextGuid, morakhasidaily, null, "", token));
                }

                if (person?.TaradodFulls?.Any() == true)
                {
                    var calcVacationFromTaradod = new List<WebAttTaradodDet>();
                    foreach (var webAttTaradodFull in person.TaradodFulls)
                    {
                        if(webAttTaradodFull?.ListTaradodDets?.Any()!=true)
                            continue;

                        foreach (var taradodFullDet in webAttTaradodFull.ListTaradodDets)
                        {
                            // Only attendance details carrying both a start and an end become
                            // leave entries, which keeps the casts to DateTime below from
                            // throwing.
                            if (taradodFullDet?.TaradodDet?.VacationStart == null ||
                                taradodFullDet?.TaradodDet?.VacationEnd == null)
                                continue;

                            calcVacationFromTaradod.Add(taradodFullDet.TaradodDet);
                        }
                    }

                    if (calcVacationFromTaradod.Any())
                    {
                        // Each detail gets a fresh Guid on every call, so entries built from
                        // attendance records have no stable identity between runs.
                        var ff = calcVacationFromTaradod.Select(q => new WebAttTempVacations()
                        {
                            DateFrom = (DateTime)q.VacationStart,
                            DateTo = (DateTime)q.VacationEnd,
                            Guid = Guid.NewGuid(),
                            PersonGuid = person.Guid,
                            Reason = q.VacationDesc,
                            Type=EnPersonLeaveType.Taradod,
                            Kind = EnPersonLeaveKind.Salary,

                        });
                        listInside.AddRange(ff);
                    }
                }

                // TempVacationList is assigned only when at least one entry was found; with no
                // entries the person's existing list stays untouched rather than being cleared.
                if(listInside?.Any()==true)
                    person.TempVacationList =listInside.OrderBy(q => q.DateFrom)
                        .ThenBy(q => q.DateTo).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
#endif
        public static async Task<int> CreateAsync(string contextGuid, string codeT, CancellationToken token)
        {
            try
            {
                using var connection = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var command = new SqlCommand(
                    "select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil"
                    , connection);
                // Non-digits are stripped before matching, so a code such as "12-34" is looked up
                // as 1234.
                command.Parameters.AddWithValue("@CodeTafsil", codeT.RemoveNoNumbers(""));
                await connection.OpenAsync(token);
                var id = await command.ExecuteScalarAsync(token);
                connection.Close();
                // Returns 0 when no active person has this code; if several match, the first row
                // the query returns is used.
                return id == null ? 0 : int.Parse(id.ToString());
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Cancellation raised by the provider as a plain exception with this message is
                // turned into OperationCanceledException so callers handle both forms the same
                // way.
                if (e.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<bool> DeleteAsync(string contextGuid, Person person, CancellationToken token)
        {
            try
            {
                // The connection and audit log use the contextGuid argument.
                using var connection = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var command = new SqlCommand("[dbo].[sp_Person_DeleteRow]", connection)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                command.Parameters.AddWithValue("ID", person.Id);
                await connection.OpenAsync(token);
                await command.ExecuteNonQueryAsync(token);
                connection.Close();
                // The audit entry is written only after the delete procedure succeeds; if the log
                // write fails the row is already gone but the method throws.
                var text = "[حذف اطلاعات پرسنلی] : " + person.FullName + " [با کد تفصیلی  ] : " + person.CodeTafsil
;
                await LogUsers.RegisterNewLogAsync(contextGuid,
                    text, "Personnel.PersonnelDelete", person, person.Id.ToString());
                return true;
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<Person> MapNewAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                // Codes are fetched one after another, and nothing here reserves them, so two
                // concurrent calls can receive the same codes.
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
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<string> GetHozorShenaseAsync(string contextGuid, PersonBase entity,  CancellationToken token)
        {
            try
            {
                // A link is built only when the person has a user name and a password hash longer
                // than one byte; otherwise the "---" placeholder is returned.
                if (entity.HashPassword != null && entity.HashPassword.Length > 1 && !string.IsNullOrEmpty(entity.UserName))
                {
                    var timeAttendanceSettings =
                        await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                    // The token depends on the user name, stored password hash, person Guid and
                    // the web service user name, so changing any of them makes previously issued
                    // links stop matching.
                    var unhashedString = string.Format("{0}{1}{2}{3}",
                        entity.UserName, Convert.ToBase64String(entity.HashPassword), entity.Guid,
                        timeAttendanceSettings.WebServiceKey.NPACCUserName);
                    var cc = EntityCache.Business.Accounting.CashierBusiness.CalcHashedPassword(unhashedString, entity.Guid);

                    // Removing "/" and "+" keeps the token usable as a single URL path segment;
                    // "=" padding is left in place.
                    string codeEsteghlal = Convert.ToBase64String(cc).Replace("/", "").Replace("+", "");

                    return
                        $"https://attendance-portal.example/Login/{timeAttendanceSettings.WebServiceKey.NPACCUserName}/{codeEsteghlal}";
                }

                return "---";
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(e, "");
                throw;
            }
        }
    }
}
