using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;
using Serilog;
using SmartAssembly.Attributes;


namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        public new async Task<Person> GetAsync(Guid? contextGuid, bool hasCachedPersonImage, bool hasEnrollDataObj,
            int id, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return null;

                // The full list is loaded with CancellationToken.None, so the load itself is not
                // cancelled; the token is checked before and after instead, and a cancelled call
                // returns null rather than throwing.
                var persons = await GetAllAsync(contextGuid, null, CancellationToken.None);
 
                if (token.IsCancellationRequested)
                    return null;

                if (persons == null)
                    return null;

                // SingleOrDefault throws if two persons share the same ID; that exception is
                // logged and rethrown by the handler below.
                var persSelected = persons?.SingleOrDefault(pers => pers.ID == id);

                if (token.IsCancellationRequested)
                    return null;

                // Hardware codes are loaded lazily, only when the selected person has none yet, so
                // repeated calls on a cached person avoid another query.
                if (persSelected != null && persSelected.hardWareCodes == null)
                {
                    await persSelected.SetHardWareCodesAsync(token);
                }

                return persSelected;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message carries this text are turned into
                // OperationCanceledException so callers see one cancellation type; every other
                // error is logged and rethrown unchanged.
                if (ex.Message!=null&&ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }
        public new async Task<int> GetPersonStAsync(Guid? contextGuid, int id, int codeM, int codeT, CancellationToken token)
        {
            try
            {
                using var sqlConnection = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var com = new SqlCommand("", sqlConnection);
                com.Parameters.AddWithValue("@ID", id);
                com.Parameters.AddWithValue("@CodeMoein", codeM);
                com.Parameters.AddWithValue("@CodeTafsil", codeT);
                // Counts other active persons (St='True') with the same CodeMoein/CodeTafsil,
                // excluding this ID so an edited record does not collide with itself; a result
                // above 0 means the pair is a duplicate.
                com.CommandText = "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                // Wrapping the count in isnull(...,0) keeps the scalar non-null, so
                // ExecuteScalarAsync never yields DBNull and int.Parse always gets a number; the
                // result is 0 when no other active person shares the pair.
                com.CommandText = $"Select isnull(({com.CommandText}),0)";
                await sqlConnection.OpenAsync(token);
                var tempReader = await com.ExecuteScalarAsync(token);
                var st = tempReader.ToString();
                sqlConnection.Close();
                return int.Parse(st);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }

        public new async Task SetEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                var lst = new List<int> { Id };
                var res = await Dal.Enroll.EnrollManage
                    .GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(lst, token);
                // Only this person's Id is passed, so the result holds enrollment data for a
                // single person.
                SetEnrollDataObj(res);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        public new async Task<List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
            try
            {
                // Cached after the first successful parse; later calls return the same list
                // instance without touching the stored string.
                if (_enrollDataObj != null)
                    return _enrollDataObj;

                var str = await GetStrEnrollDatasAsync(token);
                // If the stored string is null, null is returned, so nothing is
                // cached and the next call parses again.
                if (str == null)
                    return null;
                _enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(str);
                return _enrollDataObj;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }
#endif

        public new async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(Guid? contextGuid, int personId, DateTime dateStart,
            DateTime dateEnd, CancellationToken token, bool spetialPerson = false)
        {
            try
            {
                var sb = new System.Text.StringBuilder();

                sb.AppendLine($"in {DateTime.Now} method GetFullWebPersonInfoWithTaradodsAsync");

                var pl = await GetAsync_(contextGuid, personId, token);

                var personInformation =pl;
                token.ThrowIfCancellationRequested();
                // Picks the contract in force at the current time, not at dateStart or dateEnd.
                var gharardadNew = await GharardadNew.GetAsync(contextGuid, personId,DateTime.Now, token);

                var gh = gharardadNew;
                token.ThrowIfCancellationRequested();
                var lstTrd = new List<TaradodFull>();
                var nowPersianDate = LanguageAndCalendar.Instance.CaltureCalender.Today();
                var dayStart = Calendar.StartDayOfPersianMonth(nowPersianDate);
                var dayEnd = Calendar.EndDayOfPersianMonth(nowPersianDate);

                var trd =await TaradodFull.CreateAsync(contextGuid, dayStart, dayEnd, personInformation, null,false, token);

                if (trd != null)
                {
                    await trd.FillTaradodFullPropertysAsync(token);
                    if (trd != null)
                    {
                        await trd.FillTaradodFullPropertysAsync(token);
                        lstTrd.Add(trd);
                    }
                }

                // Together with the current month this covers three Persian months: mCounter -1
                // and -2 add the two previous months, newest first.
                for (int mCounter = -1; mCounter >= -2; mCounter--)
                {
                    nowPersianDate =
                        Calendar.AddMonth(LanguageAndCalendar.Instance.CaltureCalender.Today(), mCounter);
                    dayStart = Calendar.StartDayOfPersianMonth(nowPersianDate);
                    dayEnd = Calendar.EndDayOfPersianMonth(nowPersianDate);

                    token.ThrowIfCancellationRequested();
                    trd = await TaradodFull.CreateAsync(contextGuid, dayStart, dayEnd, personInformation, null,false, token);
                    // A month with no attendance data is skipped, so lstTrd may hold fewer than
                    // three entries.
                    if (trd == null) continue;

                    await trd.FillTaradodFullPropertysAsync(token);

                    lstTrd.Add(trd);
                }
                token.ThrowIfCancellationRequested();
                // With no current contract, 0 is passed as the contract ID for the leave lookup.
                var morakhasi = await Morakhasi.GetAsync(contextGuid, gh?.ID ?? 0, token);
                // Only payslips use the caller's dateStart and dateEnd; attendance always follows
                // the last three calendar months.
                var fishesAll = await Fish.GetAllAsync(contextGuid, new List<int> { personId },
                    dateStart, dateEnd, null, true, token);
                // gh may be null, so the contract list can hold a single null entry.
                var p = await MapToWebPersonAsync(contextGuid, personInformation, new List<GharardadNew> { gh },
                    lstTrd, morakhasi, fishesAll, token, "");

                return p;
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

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        public async Task<string> GetGroupNameAsync(CancellationToken token)
        {
            try
            {
                // A null name means not loaded yet; a group whose Name is null is fetched again on
                // every call.
                if (_groupName != null)
                    return _groupName;

                var grp = await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token);
                // Throws NullReferenceException if no group matches GroupId; it is logged and
                // rethrown.
                _groupName = grp.Name;

                return _groupName;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }
#endif

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        public async Task<string> GetStrEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                // Caches the raw enrollment string; a null load result is not cached, so it is
                // retried on the next call.
                if (_strEnrollDatas != null)
                    return _strEnrollDatas;

                _strEnrollDatas = await LoadEnrollDataAsync(token);

                return _strEnrollDatas;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                Log.Error(ex, "");
                throw;
            }
        }
#endif
    }
}
