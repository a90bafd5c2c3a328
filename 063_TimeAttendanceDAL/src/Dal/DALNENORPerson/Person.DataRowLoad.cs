using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson;

// [Serializable] is on Person.LoadSaveEnroll.cs
[DoNotPruneType]
public partial class Person(Guid contextGuid) : PersonBase(contextGuid)
{
    #region Methods

    public async Task<string> LoadGroupNameAsync(CancellationToken token = default)
    {
        try
        {
            // The group name is fetched once per instance. A null Name from the lookup leaves the
            // cache empty, so the next call looks it up again.
            if (_groupName is null)
            {
                PersonGroup groupName =
                    await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token);
                _groupName = groupName.Name;
            }

            return _groupName;
        }
        catch (Exception ex)
        {
            // The exception is logged here and then rethrown unchanged, so callers still see the
            // original failure.
            Log.Error(ex, "");
            throw;
        }
    }

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
    public async Task<string> GetEnrollDataAsync(CancellationToken token = default)
    {
        try
        {
            // The data is loaded once and cached. LoadEnrollDataAsync never returns null, so after
            // the first call the database is not read again, even when the result is empty.
            if (_strEnrollDatas is null)
            {
                _strEnrollDatas = await LoadEnrollDataAsync(token);
            }

            return _strEnrollDatas;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
#endif

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
    public async Task<string> LoadEnrollDataAsync(CancellationToken token = default)
    {
        try
        {
            byte[] enrollDatas = null;
            using var myConn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString());
            using var myCommand =
                new SqlCommand("Select EnrollData from Person Where ID = @Id", myConn)
                {
                    CommandType = CommandType.Text
                };
            myCommand.Parameters.AddWithValue("@Id", this.Id);
            await myConn.OpenAsync(token);
            using var rdr = await myCommand.ExecuteReaderAsync(token);
            if (await rdr.ReadAsync(token))
            {
                // A NULL column and a string column both come back as text, so the check compares
                // ToString against DBNull's text. The byte[] cast only happens for a non-NULL
                // value.
                if (rdr["EnrollData"].ToString() != DBNull.Value.ToString())
                    enrollDatas = (byte[])rdr["EnrollData"];
            }

            myConn.Close();

            // The stored bytes are read as UTF-8 text. A missing row or a NULL column gives an
            // empty string, not null.
            return enrollDatas is not null ? Encoding.UTF8.GetString(enrollDatas) : "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
#endif

    #endregion


    /// <summary>
    /// Each field is assigned only when its column is not NULL, so NULL columns keep the type's
    /// defaults. The casts require the column types to match exactly, for example GroupID, TitleID,
    /// Jensiat, EisarID, HType and Type must be smallint, or an InvalidCastException is thrown.
    /// </summary>
    public static async Task<Person> LoadDataAsync(Guid contextGuid, DataRow dr)
    {
        try
        {
            Person person = new (contextGuid);
            if (dr["Id"].ToString() != DBNull.Value.ToString()) person.Id = (Int32)dr["Id"];
            // These columns are read as text and parsed with Int64.Parse, so any stored value must
            // be a plain integer. Anything else throws a FormatException.
            if (dr["CodeTafsil"].ToString() != DBNull.Value.ToString())
                person.CodeTafsil = Int64.Parse(dr["CodeTafsil"].ToString());
            if (dr["CodeMoein"].ToString() != DBNull.Value.ToString())
                person.CodeMoein = Int64.Parse(dr["CodeMoein"].ToString());
            if (dr["GroupID"].ToString() != DBNull.Value.ToString()) person.GroupId = (Int16)dr["GroupID"];
            if (dr["TitleID"].ToString() != DBNull.Value.ToString()) person.TitleId = (Int16)dr["TitleID"];
            if (dr["Name"].ToString() != DBNull.Value.ToString()) person.Name = dr["Name"].ToString();
            if (dr["Family"].ToString() != DBNull.Value.ToString()) person.Family = dr["Family"].ToString();
            if (dr["Mob1"].ToString() != DBNull.Value.ToString()) person.Mob1 = dr["Mob1"].ToString().Trim();
            if (dr["Mob2"].ToString() != DBNull.Value.ToString()) person.Mob2 = dr["Mob2"].ToString().Trim();
            if (dr["Tel1"].ToString() != DBNull.Value.ToString()) person.Tel1 = dr["Tel1"].ToString().Trim();
            if (dr["Tel2"].ToString() != DBNull.Value.ToString()) person.Tel2 = dr["Tel2"].ToString().Trim();
            if (dr["Adress"].ToString() != DBNull.Value.ToString()) person.Address = dr["Adress"].ToString();
            if (dr["Description"].ToString() != DBNull.Value.ToString())
                person.Description = dr["Description"].ToString();
            if (dr["CodeMeli"].ToString() != DBNull.Value.ToString()) person.CodeMeli = dr["CodeMeli"].ToString();
            if (dr["ZipCode"].ToString() != DBNull.Value.ToString()) person.ZipCode = dr["ZipCode"].ToString();
            if (dr["SHSH"].ToString() != DBNull.Value.ToString()) person.Shsh = dr["SHSH"].ToString();
            if (dr["SodorSH"].ToString() != DBNull.Value.ToString()) person.SodorSh = dr["SodorSH"].ToString();
            if (dr["FatherName"].ToString() != DBNull.Value.ToString()) person.FatherName = dr["FatherName"].ToString();
            if (dr["SerialSH"].ToString() != DBNull.Value.ToString()) person.SerialSh = dr["SerialSH"].ToString();
            if (dr["Jensiat"].ToString() != DBNull.Value.ToString()) person.Jensiat = (Int16)dr["Jensiat"];
            if (dr["DateMBirthday"].ToString() != DBNull.Value.ToString())
                person.DateMBirthday = (DateTime)dr["DateMBirthday"];
            if (dr["NOBimeh"].ToString() != DBNull.Value.ToString()) person.NoBimeh = dr["NOBimeh"].ToString();
            if (dr["MadrakTahsili"].ToString() != DBNull.Value.ToString())
                person.MadrakTahsili = dr["MadrakTahsili"].ToString();
            if (dr["DateMStartWork"].ToString() != DBNull.Value.ToString())
                person.DateMStartWork = (DateTime)dr["DateMStartWork"];
            if (dr["DateMFinishW"].ToString() != DBNull.Value.ToString())
                person.DateMFinishW = (DateTime)dr["DateMFinishW"];
            if (dr["EisarID"].ToString() != DBNull.Value.ToString()) person.EisarId = (Int16)dr["EisarID"];
            if (dr["Hid"].ToString() != DBNull.Value.ToString()) person.Hid = (Int32)dr["Hid"];
            if (dr["HType"].ToString() != DBNull.Value.ToString()) person.HType = (Int16)dr["HType"];
            if (dr["Type"].ToString() != DBNull.Value.ToString()) person.Type = (Int16)dr["Type"];
            if (dr["FullCode"].ToString() != DBNull.Value.ToString()) person.FullCode = dr["FullCode"].ToString();
            if (dr["St"].ToString() != DBNull.Value.ToString()) person.St = (bool)dr["St"];
            if (dr["Guid"].ToString() != DBNull.Value.ToString()) person.Guid = (Guid)dr["Guid"];
            if (dr["PicPath"].ToString() != DBNull.Value.ToString()) person.PicPath = dr["PicPath"].ToString();
            if (dr["MTavalod"].ToString() != DBNull.Value.ToString()) person.MTavalod = dr["MTavalod"].ToString();
            if (dr["UserName"].ToString() != DBNull.Value.ToString()) person.UserName = dr["UserName"].ToString();
            if (dr["HashPassword"].ToString() != DBNull.Value.ToString())
                person.HashPassword = (byte[])dr["HashPassword"];
            if (dr["sentToServerStatus"].ToString() != DBNull.Value.ToString())
                person.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
            // This column is compared with DBNull directly instead of through ToString. Either
            // form skips the assignment when the value is NULL.
            if (dr["DepartmentGuid"] != DBNull.Value)
                person.GuidDepartment = (Guid)dr["DepartmentGuid"];
            return person;

        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex, "",
                "LoadDataAsync",
                "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendanceDAL\\Dal\\DALNENORPerson\\Person.cs", 681);
            throw;
        }
    }

    public static async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(Guid contextGuid, int personId,
        string dateStart, string dateEnd, StringBuilder sb, CancellationToken token = default)
    {
        // The caller's StringBuilder collects a trace, and this entry is written before any work
        // is done, so it appears even when the method later throws.
        sb.AppendLine($"in {DateTime.Now} method GetFullWebPersonInfoWithTaradodsAsync");
        try
        {
            Person person = await GetAsync(contextGuid, personId, token);
            token.ThrowIfCancellationRequested();
            GharardadNew gharardad = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);
            token.ThrowIfCancellationRequested();
            // The current month is added first and earlier months after it, so index 0 is always
            // the current month when one was created.
            List<TaradodFull> taradods = [];
            var firstDay = LanguageAndCalendar.Instance.CaltureCalender.Today();
            var monthStart = Calendar.StartDayOfPersianMonth(firstDay);
            var monthEnd = Calendar.EndDayOfPersianMonth(firstDay);
            var taradod =
                await TaradodFull.CreateAsync(contextGuid, monthStart, monthEnd, person, null, false,
                    token: token);
            if (taradod != null)
            {
                await taradod.FillTaradodFullPropertysAsync(token);
                taradods.Add(taradod);
            }

            // Adds the two months before the current one, so together with the current month the
            // profile covers three months. i = -1 is last month and i = -2 the month before it.
            // Each month is taken from today's date again, and a month whose TaradodFull comes
            // back null is skipped, so the list can hold fewer than three entries.
            for (int i = -1; i > -3; i--)
            {
                firstDay = Calendar.AddMonth(LanguageAndCalendar.Instance.CaltureCalender.Today(), i);
                monthStart = Calendar.StartDayOfPersianMonth(firstDay);
                monthEnd = Calendar.EndDayOfPersianMonth(firstDay);
                token.ThrowIfCancellationRequested();
                taradod = await TaradodFull.CreateAsync(contextGuid, monthStart, monthEnd, person, null, false,
                    token: token);
                if (taradod != null)
                {
                    await taradod.FillTaradodFullPropertysAsync(token);
                    taradods.Add(taradod);
                }
            }

            token.ThrowIfCancellationRequested();
            // With no contract in force today, ID 0 is passed to the leave lookup. The contract
            // list given to the mapper then holds a single null element rather than being empty.
            var morakhasi = await Morakhasi.GetAsync(contextGuid, gharardad?.ID ?? 0, token);
            // The payroll slips use the caller's dateStart and dateEnd, not the three-month
            // attendance window, so the two ranges can differ.
            List<Fish> fishs = await Fish.GetAllAsync(contextGuid, [personId], dateStart, dateEnd, null, true, token);
            WebAttPerson webAttPerson = await MapToWebPersonAsync(contextGuid, person, [gharardad], taradods, morakhasi,
                fishs, token, "");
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
}
