/*
 * Loads person rows from SQL Server into Person objects, works out the next free CodeMoein and
 * CodeTafsil values, resolves and counts persons by those codes, and periodically pushes persons
 * not yet marked as sent to a web API. Reads go through GetAllAsync, which runs a stored
 * procedure, maps each row with LoadDataAsync and then fills hardware codes; the id-based lookups
 * filter that full list in memory. The upload path is a loop that waits, checks the context cache
 * for an enabled, logged-in buffer, and for each eligible person gathers three calendar months of
 * attendance, the latest contract, leave and salary records, maps them into a WebAttPerson, posts
 * it and on success saves the person as Sent. A static token source lets a newly started loop
 * cancel the previous one. Most methods log non-cancellation errors through Serilog and rethrow.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceDAL.Dal.DALNENORPerson;

[Serializable]
[DoNotPruneType]
public partial class Person : PersonBase
{
    #region Private         
    /// <summary>
    /// Copies the reader's current row into a new Person bound to contextGuid. Each column is
    /// assigned only when it is not DBNull, so a null column leaves the property at its default.
    /// The direct casts need exact SQL types: (short) needs smallint and (int) needs int, and any
    /// mismatch throws InvalidCastException, which is logged and rethrown. The method awaits
    /// nothing, so it completes synchronously.
    /// </summary>
    private static async Task<Person> LoadDataAsync(string contextGuid, SqlDataReader dr)
    {
        try
        {
            var person = new Person(contextGuid);
            if (dr["Id"] != DBNull.Value) person.Id = (int)dr["Id"];
            // CodeTafsil and CodeMoein go through ToString and long.Parse, so the column may be
            // any type whose text form is a plain integer, such as int or bigint; text that is not
            // an integer throws FormatException.
            if (dr["CodeTafsil"] != DBNull.Value) person.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
            if (dr["CodeMoein"] != DBNull.Value) person.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
            if (dr["GroupID"] != DBNull.Value) person.GroupId = (short)dr["GroupID"];
            if (dr["TitleID"] != DBNull.Value) person.TitleId = (short)dr["TitleID"];
            if (dr["Name"] != DBNull.Value) person.Name = dr["Name"].ToString();
            if (dr["Family"] != DBNull.Value) person.Family = dr["Family"].ToString();
            // Phone values are trimmed, so padded text such as "0912   " is stored as "0912".
            if (dr["Mob1"] != DBNull.Value) person.Mob1 = dr["Mob1"].ToString().Trim();
            if (dr["Mob2"] != DBNull.Value) person.Mob2 = dr["Mob2"].ToString().Trim();
            if (dr["Tel1"] != DBNull.Value) person.Tel1 = dr["Tel1"].ToString().Trim();
            if (dr["Tel2"] != DBNull.Value) person.Tel2 = dr["Tel2"].ToString().Trim();
            // The reader column is spelled Adress while the property is Address; the lookup must
            // use the column name exactly as the result set returns it.
            if (dr["Adress"] != DBNull.Value) person.Address = dr["Adress"].ToString();
            if (dr["Description"] != DBNull.Value) person.Description = dr["Description"].ToString();
            if (dr["CodeMeli"] != DBNull.Value) person.CodeMeli = dr["CodeMeli"].ToString();
            if (dr["ZipCode"] != DBNull.Value) person.ZipCode = dr["ZipCode"].ToString();
            if (dr["SHSH"] != DBNull.Value) person.Shsh = dr["SHSH"].ToString();
            if (dr["SodorSH"] != DBNull.Value) person.SodorSh = dr["SodorSH"].ToString();
            if (dr["FatherName"] != DBNull.Value) person.FatherName = dr["FatherName"].ToString();
            if (dr["SerialSH"] != DBNull.Value) person.SerialSh = dr["SerialSH"].ToString();
            if (dr["Jensiat"] != DBNull.Value) person.Jensiat = (short)dr["Jensiat"];
            if (dr["DateMBirthday"] != DBNull.Value) person.DateMBirthday = (DateTime)dr["DateMBirthday"];
            if (dr["NOBimeh"] != DBNull.Value) person.NoBimeh = dr["NOBimeh"].ToString();
            if (dr["MadrakTahsili"] != DBNull.Value) person.MadrakTahsili = dr["MadrakTahsili"].ToString();
            if (dr["DateMStartWork"] != DBNull.Value) person.DateMStartWork = (DateTime)dr["DateMStartWork"];
            if (dr["DateMFinishW"] != DBNull.Value) person.DateMFinishW = (DateTime)dr["DateMFinishW"];
            if (dr["EisarID"] != DBNull.Value) person.EisarId = (short)dr["EisarID"];
            if (dr["Hid"] != DBNull.Value) person.Hid = (int)dr["Hid"];
            if (dr["HType"] != DBNull.Value) person.HType = (short)dr["HType"];
            if (dr["Type"] != DBNull.Value) person.Type = (short)dr["Type"];
            if (dr["FullCode"] != DBNull.Value) person.FullCode = dr["FullCode"].ToString();
            if (dr["St"] != DBNull.Value) person.St = (bool)dr["St"];
            if (dr["Guid"] != DBNull.Value) person.Guid = (Guid)dr["Guid"];
            if (dr["PicPath"] != DBNull.Value) person.PicPath = dr["PicPath"].ToString();
            if (dr["MTavalod"] != DBNull.Value) person.MTavalod = dr["MTavalod"].ToString();
            if (dr["UserName"] != DBNull.Value) person.UserName = dr["UserName"].ToString();
            if (dr["HashPassword"] != DBNull.Value) person.HashPassword = (byte[])dr["HashPassword"];
            // Unboxing into the enum succeeds only when the column's boxed type matches the enum's
            // underlying type.
            if (dr["sentToServerStatus"] != DBNull.Value) person.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
            if (dr["DepartmentGuid"] != DBNull.Value) person.GuidDepartment = (Guid)dr["DepartmentGuid"];
            return person;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Some failures signal cancellation only through their message text. Rethrowing them
            // as OperationCanceledException lets callers handle them like token cancellation
            // instead of as a logged error.
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region GetAll       
    /// <summary>
    /// With no sentToServerStatus, every row from sp_Person_SelectAll is returned; otherwise the
    /// command switches to the BySentToServerStatus procedure, which receives the status as a
    /// parameter. The list is fully read before hardware codes are loaded.
    /// </summary>
    public static async Task<List<Person>> GetAllAsync(string contextGuid, ServerStatusForClient? sentToServerStatus = null, CancellationToken token = default)
    {
        try
        {

            var ret = new List<Person>();
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd = new SqlCommand("[sp_Person_SelectAll]", cn))
                {
                    if (sentToServerStatus != null)
                    {
                        cmd.CommandText = "[sp_Person_SelectAll_BySentToServerStatus]";
                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    }
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Both procedures get an empty personIDs value, so filtering by id is left to
                    // the in-memory overload below.
                    cmd.Parameters.AddWithValue("personIDs", "");
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // The token is checked on every row as well as inside ReadAsync, so a
                            // cancel takes effect between rows.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await LoadDataAsync(contextGuid, dr));
                        }
                        // The reader and connection are closed explicitly because the using block
                        // for cn also wraps the hardware-code loop below; without this, the
                        // connection would stay open until the method returns.
                        dr.Close();
                        cn.Close();
                    }

                    // Hardware codes are loaded one person at a time, and only for persons whose
                    // hardWareCodes is still null.
                    foreach (var person in ret)
                        if (person.hardWareCodes == null)
                            await person.SetHardWareCodesAsync(token);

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
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Loads every person and then filters by id in memory; a null or empty personIds returns all
    /// persons. The inner load receives a default token, so the given token only affects
    /// hardware-code loading here.
    /// </summary>
    public static async Task<List<Person>> GetAllAsync(string contextGuid, List<int> personIds, CancellationToken token)
    {
        try
        {

            var ret = await GetAllAsync(contextGuid, (ServerStatusForClient?)null, default);
            if (ret == null) return null;
            if (personIds?.Any() == true) ret = ret.Where(p => personIds.Contains(p.Id)).ToList();

            // The inner call has already filled hardware codes, so this loop only touches persons
            // whose codes are still null.
            foreach (var person in ret)
                if (person.hardWareCodes == null)
                    await person.SetHardWareCodesAsync(token);

            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region GetById        
    /// <summary>
    /// Returns null instead of throwing when cancellation is seen at any of the three checks, and
    /// null when no person has the id. SingleOrDefault throws InvalidOperationException if two
    /// loaded rows share the id, and that error is logged and rethrown.
    /// </summary>
    public static async Task<Person> GetByIdAsync(string contextGuid, int id, CancellationToken token = default)
    {
        try
        {
            if (token.IsCancellationRequested) return null;
            var ret = await GetAllAsync(contextGuid, (ServerStatusForClient?)null, default);
            if (token.IsCancellationRequested) return null;

            if (ret == null) return null;
            var person = ret.SingleOrDefault(p => p.Id == id);

            if (token.IsCancellationRequested) return null;

            if (person != null && person.hardWareCodes == null)
                await person.SetHardWareCodesAsync(token);

            return person;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region NextCode       
    /// <summary>
    /// Returns one more than the highest CodeMoein among rows with St true, e.g. a maximum of 1204
    /// gives 1205. With no active rows, isnull yields 0, so the result is 1. Codes held only by
    /// inactive rows are ignored and can be handed out again.
    /// </summary>
    public static async Task<long> NextCodeMoeinAsync(string contextGuid, CancellationToken token)
    {
        try
        {
            var ret = (long)1;
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd = new SqlCommand("select (isnull((select max(CodeMoein) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);
                    var returnValue = await cmd.ExecuteScalarAsync(token);
                    cn.Close();

                    // If the scalar text does not parse as a long, the result stays at 1.
                    if (long.TryParse(returnValue.ToString(), out var maxMoein))
                        ret = maxMoein + 1;
                }
            }
            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Same rule as NextCodeMoeinAsync, applied to CodeTafsil: the active maximum plus one, or 1
    /// when there are no active rows.
    /// </summary>
    public static async Task<long> NextCodeTafsilAsync(string contextGuid, CancellationToken token)
    {
        try
        {
            var ret = (long)1;
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd = new SqlCommand("select (isnull((select max(CodeTafsil) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);
                    var returnValue = await cmd.ExecuteScalarAsync(token);
                    cn.Close();

                    if (long.TryParse(returnValue.ToString(), out var maxTafsil))
                        ret = maxTafsil + 1;
                }
            }
            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region CodeT2Id       
    /// <summary>
    /// Looks up the Id of an active person whose CodeTafsil equals codeT after it passes through
    /// Text.RemoveNoNumbers. If no row matches, ExecuteScalar returns null and the result stays 0.
    /// If several rows match, the first row's Id is returned.
    /// </summary>
    public static async Task<int> CodeT2IdAsync(string contextGuid, string codeT, CancellationToken token = default)
    {
        try
        {
            var ret = 0;

            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd =
                             new SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil", cn))
                {
                    cmd.Parameters.AddWithValue("@CodeTafsil", Text.RemoveNoNumbers(codeT, ""));
                    await cn.OpenAsync(token);
                    var returnValue = await cmd.ExecuteScalarAsync(token);
                    cn.Close();

                    if (returnValue != null)
                        ret = int.Parse(returnValue.ToString());
                }
            }
            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region CountByCodeM   
    /// <summary>
    /// Counts active persons other than the one with the given id that have exactly this CodeMoein
    /// and CodeTafsil pair. For example, if two other active rows have CodeMoein 1 and CodeTafsil
    /// 5, the result is 2, and the row with the given id is never counted. The codes are bound as
    /// strings and compared by SQL Server against the columns.
    /// </summary>
    public static async Task<int> GetCountByCodeMAsync(string contextGuid, int id, string codeM, string codeT, CancellationToken token)
    {
        try
        {
            var ret = 0;
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd = new SqlCommand("", cn))
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                    cmd.Parameters.AddWithValue("@CodeTafsil", codeT);
                    cmd.CommandText =
                        "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";

                    // The query is wrapped in an outer select so a single scalar comes back, with
                    // isnull turning a null subquery result into 0 before int.Parse.
                    cmd.CommandText = $"Select isnull(({cmd.CommandText}),0)";
                    await cn.OpenAsync(token);
                    var tmp = (await cmd.ExecuteScalarAsync(token)).ToString();
                    cn.Close();

                    ret = int.Parse(tmp);
                }
            }
            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion       

    #region SendWebPersonToServerAsync 
    /// <summary>
    /// Static, so it is shared by every context in the process; only the most recently started send
    /// loop keeps running.
    /// </summary>
    private static CancellationTokenSource _sendPersonsTokenSource;

    /// <summary>
    /// Each cycle waits 10 minutes, sends if the context's buffer is enabled and its login status
    /// is Success, then waits another 5 minutes in finally, about 15 minutes plus send time in
    /// total. Any exception, including cancellation, ends the loop through return. Because the
    /// finally delay has no token, the method returns only after that final 5-minute wait.
    /// </summary>
    public static async Task SendWebPersonToServerAsync(string contextGuid, CancellationToken baseToken = default)
    {
        // Cancels the previous loop before replacing the source. The new source is linked to
        // baseToken, so cancelling baseToken or starting another loop stops this one.
        _sendPersonsTokenSource?.Cancel();
        _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
        var token = _sendPersonsTokenSource.Token;

        while (!token.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(600_000, token);
                var cache = EntityCache.ClsCache.GetCache(contextGuid);
                if ((cache?.BufferEnable ?? false) && ((cache.BufferLoginState?.Status ?? EnLoginResult.Unknown) == EnLoginResult.Success))
                {
                    if (token.IsCancellationRequested) return;
                    // The send receives the cache's BufferCancellationToken, not the loop token,
                    // so cancelling the loop does not interrupt a send already in progress.
                    await SendWebPersonToServerAsync_(contextGuid, cache.BufferCancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) return;
                Serilog.Log.Error(ex, "");
                return;
            }
            finally
            {
                await Task.Delay(300_000);
            }
        }
    }

    /// <summary>
    /// Runs only when both web-service credentials are non-empty. It loads persons whose status is
    /// NotSent and sends each one in turn. Salary records are requested for the last three months
    /// up to now.
    /// </summary>
    private static async Task SendWebPersonToServerAsync_(string contextGuid, CancellationToken token)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"in {DateTime.Now} method {nameof(SendWebPersonToServerAsync)} ");

        try
        {
            var dateStart = DateTime.Now.AddMonths(-3);
            var dateEnd = DateTime.Now;
            var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
            var npUserName = setting?.WebServiceKey?.IXRIVANUserName;
            var npPassword = setting?.WebServiceKey?.IXRIVANPassword;
            if (!string.IsNullOrEmpty(npUserName) && !string.IsNullOrEmpty(npPassword))
            {
                // Waits a random 0 to 59,999 ms, so uploads start at a random point within the
                // next minute.
                await Task.Delay(new System.Random().Next(60_000), token);
                if (token.IsCancellationRequested) return;

                // Ordering by a fresh Guid gives a new random order on each run.
                var persons = (await GetAllAsync(contextGuid, ServerStatusForClient.NotSent, token))?.OrderBy(p => Guid.NewGuid()).ToList();
                foreach (var person in persons)
                {
                    token.ThrowIfCancellationRequested();
                    // Persons without a UserName, or with a HashPassword shorter than two bytes,
                    // are skipped and keep their NotSent status.
                    if (person.HashPassword == null || person.HashPassword.Length <= 1 || string.IsNullOrEmpty(person.UserName)) continue;

                    await SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, person, dateStart, dateEnd, token);
                }
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }

    }
    #endregion

    #region SetServerStatusAsync 
    /// <summary>
    /// Sets the status in memory, saves it, and raises OnServerStatusChanged only after the save
    /// completes. A cancellation is swallowed, so the caller continues without an error and the
    /// event is not raised, even though the in-memory field has already changed.
    /// </summary>
    private async Task SetServerStatusAsync(ServerStatusForClient sent, CancellationToken token)
    {
        try
        {
            sentToServerStatus = sent;
            await SaveAsync(token);
            OnServerStatusChanged?.Invoke();
            await Task.CompletedTask;
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion

    #region Msc 
    /// <summary>
    /// Builds the full payload for one person and posts it. On success the person is saved as Sent,
    /// so the NotSent query leaves it out of later cycles. On an API error, only the error message
    /// is logged and the status is unchanged, so the person is tried again next cycle.
    /// </summary>
    private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword, string contextGuid, Person person, DateTime dateStart, DateTime dateEnd,
        CancellationToken token)
    {
        sb.AppendLine($"in {DateTime.Now} method {nameof(SendWebPersonToServerAsync)}");

        try
        {
            if (token.IsCancellationRequested) return;
            var personInfo = await GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token);
            if (token.IsCancellationRequested) return;
            var sendResult = await WebAttPerson.PostToApiAsync(npUserName, npPassword, personInfo, token);
            if (!sendResult.HasError)
                await person.SetServerStatusAsync(ServerStatusForClient.Sent, token);
            else
                Serilog.Log.Error($"{nameof(SendWebPersonToServerAsync)}\r\n error:{sendResult.ErrorMessage}");

        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Reloads the person by id, takes the contract returned for today's date, and builds
    /// TaradodFull records for the current calendar month and the two before it. It then fetches
    /// leave using that contract's ID, or 0 when there is none, and salary records for the date
    /// range, and hands everything to MapToWebPersonAsync.
    /// </summary>
    private static async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(StringBuilder sb, string contextGuid, int personId, DateTime dateStart, DateTime dateEnd,
        CancellationToken token)
    {
        sb.AppendLine($"in {DateTime.Now} method {nameof(GetFullWebPersonInfoWithTaradodsAsync)}");

        try
        {
            var person = await GetAsync_(contextGuid, personId, token);
            token.ThrowIfCancellationRequested();
            var lastContract = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);
            token.ThrowIfCancellationRequested();
            var listTaradodFull = new List<TaradodFull>();
            var dateCalture = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.Today();
            // Month bounds come from today's date in the calendar supplied by LanguageAndCalendar,
            // so a month here is a calendar month, not a 30-day span.
            var beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
            var endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);
            var clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, null, false, token);
            await clsTaradodFull.FillTaradodFullPropertysAsync(token);
            if (clsTaradodFull is not null)
            {
                await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                listTaradodFull.Add(clsTaradodFull);
            }

            // i takes the values -1 and -2, adding the two previous months, so the list holds up
            // to three entries with the current month first.
            for (var i = -1; i > -3; i--)
            {
                dateCalture = Calendar.AddMonth(PacketParser.LanguageAndCalendar.Instance.CaltureCalender.Today(), i);
                beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
                endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);
                token.ThrowIfCancellationRequested();
                clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, null, false, token);
                if (clsTaradodFull is not null)
                {
                    await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                    listTaradodFull.Add(clsTaradodFull);
                }
            }

            token.ThrowIfCancellationRequested();
            var morakhasis = await TimeAttendanceDAL.Dal.Taradod.Morakhasi.GetAsync(contextGuid, lastContract?.ID ?? 0, token);
            var fishes = await TimeAttendanceDAL.Dal.Salary.Fish.GetAllAsync(contextGuid, new() { personId }, dateStart, dateEnd, null, true, token);
            // The contract list always has one element, even when lastContract is null.
            return await MapToWebPersonAsync(contextGuid, person, new List<GharardadNew> { lastContract }, listTaradodFull, morakhasis, fishes, token, "");
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Maps the person, contracts, leave and TaradodFull records through the mapper singletons,
    /// checking the token between steps; the mappers themselves get default tokens. Salary records
    /// are attached to a mapped month only when their DateStartM and DateEndM equal that month's
    /// DateMin and DateMax exactly, so a record covering part of a month is attached nowhere.
    /// CalculateVacationsAsync runs last, on the finished object.
    /// </summary>
    private static async Task<WebAttPerson> MapToWebPersonAsync(string contextGuid, Person person, IEnumerable<GharardadNew> contracts, List<TaradodFull> taradodFulls,
        TimeAttendanceDAL.Dal.Taradod.Morakhasi morakhasi, List<TimeAttendanceDAL.Dal.Salary.Fish> fishes, CancellationToken token, string tranName = "")
    {
        try
        {
            var webPerson = new WebAttPerson();
            token.ThrowIfCancellationRequested();
            // A null person fails here with NullReferenceException carrying the parameter name,
            // which is logged and rethrown.
            if (person is null) throw new NullReferenceException(nameof(person));
            webPerson = await PersonMapper.Instance.MapAsync(contextGuid, person, null, "", default);
            token.ThrowIfCancellationRequested();
            webPerson.WebAttContracts = await ContractMapper.Instance.MapListAsync(contextGuid, contracts, null, "", default);
            token.ThrowIfCancellationRequested();
            webPerson.Morakhasi = await MorakhasiMapper.Instance.MapAsync(contextGuid, morakhasi, null, "", default);
            token.ThrowIfCancellationRequested();
            webPerson.TaradodFulls = await TaradodFullMapper.Instance.MapListAsync(contextGuid, taradodFulls, null, tranName, default);

            foreach (var taradod in webPerson.TaradodFulls)
            {
                var fishTaradod = fishes?.Where(q => q.DateStartM == taradod.DateMin && q.DateEndM == taradod.DateMax);
                if (fishTaradod?.Any() == true)
                    taradod.Fishes = await FishMapper.Instance.MapListAsync(contextGuid, fishTaradod, null, "", token);
            }

            await CalculateVacationsAsync(contextGuid, webPerson, token);
            return webPerson;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Sends this person immediately, without the eligibility checks or the random delay of the
    /// background loop, and whatever its current status is. The credentials are passed on as read,
    /// even if they are empty. The send gets a default token, so the caller's token only affects
    /// loading the settings. The trace in sb is written by SaveDebugLogonPerson in finally, so it
    /// is saved on failure too.
    /// </summary>
    public async Task SendToServerAsync(string contextGuid, CancellationToken token)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"in {DateTime.Now} method {nameof(SendToServerAsync)}");

        try
        {
            var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
            var npUserName = setting?.WebServiceKey?.IXRIVANUserName;
            var npPassword = setting?.WebServiceKey?.IXRIVANPassword;
            var dateStart = DateTime.Now.AddMonths(-3);
            var dateEnd = DateTime.Now;
            await SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, this, dateStart, dateEnd, default);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            Utility.Utility.SaveDebugLogonPerson(sb);
        }

    }

    /// <summary>
    /// Creates an unsaved Person with the next CodeMoein and CodeTafsil, then sets Jensiat to 0 and
    /// GroupId and TitleId to 1. The two codes come from separate queries, and nothing is written
    /// to the database here.
    /// </summary>
    public static async Task<Person> FactoryAsync(string contextGuid, CancellationToken token = default)
    {
        try
        {
            var ret = new Person(contextGuid)
            {
                CodeMoein = await NextCodeMoeinAsync(contextGuid, token),
                CodeTafsil = await NextCodeTafsilAsync(contextGuid, token),
                Jensiat = 0,
                GroupId = 1,
                TitleId = 1
            };
            return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion
}
