/*
 * Loads, numbers and looks up Person records, and pushes unsent persons with their attendance data
 * to a web API. The database methods each open their own connection from the context's connection
 * string. GetAllAsync reads persons either through stored procedures or through a per-context
 * cache, and it fills in hardware codes that are missing. A background loop runs
 * SendWebPersonToServerAsync_ on a timer. For each eligible person it assembles a WebAttPerson
 * through GetFullWebPersonInfoWithTaradodsAsync and MapToWebPersonAsync, posts it, and then saves
 * the person as Sent. Most failures are logged and rethrown, but the background loop logs them and
 * keeps running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Utility;
using EntityCache;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        #region Methods

		/// <summary>
        ///  گرفتن همه پرسنل 
        /// </summary>
        public static async Task<List<Person>> GetAllAsync(string contextGuid, ServerStatusForClient? sentToServerStatus = null, CancellationToken token = default)
        {
            // Each row is mapped by LoadDataAsync. Hardware codes are only loaded afterwards, one
            // awaited call per person, once the reader and connection are closed.
            try
            {
                List<Person> ret = new List<Person>();

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[sp_Person_SelectAll]", cn))
                {
                    // A status filter swaps in a different stored procedure and adds a parameter
                    // for it. Without a filter, every person the unfiltered procedure returns is
                    // read.
                    if (sentToServerStatus != null)
                    {
                        cmd.CommandText = "[sp_Person_SelectAll_BySentToServerStatus]";
                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("personIDs", "");

                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // Cancellation is checked per row as well, so a long read can stop
                            // between rows.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await LoadDataAsync(contextGuid, dr));
                        }

                        // Closing here means SetHardWareCodesAsync never runs while this
                        // connection is still open.
                        dr.Close();
                        cn.Close();

                        foreach (var person in ret)
                            if (person.hardWareCodes == null) await person.SetHardWareCodesAsync(token);
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged through WebErrorLog rather than Serilog, then rethrown with
                // its original stack.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static async Task<List<Person>> GetAllAsync(string contextGuid, List<int> personIds, CancellationToken token)
        {
            try
            {
                List<Person> ret = new List<Person>();

                // The context's cache is reset on every call, before either of the reads below.
                CachePersons.GetCachePersons(contextGuid).Reset();
                // An empty list reads every person from the cache, while a non-empty list reads
                // only those IDs. A null list throws, and that error is logged and rethrown.
                if (personIds.Count > 0)
                    ret = await CachePersons.GetCachePersons(contextGuid).GetAllAsync(personIds, token);
                else
                    ret = await CachePersons.GetCachePersons(contextGuid).GetAllAsync(token);

                // As in the SQL overload, only persons whose hardWareCodes is still null get a
                // load call.
                foreach (var person in ret)
                    if (person.hardWareCodes == null) await person.SetHardWareCodesAsync(token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// The next CodeMoein is the highest value among rows with St='true', plus one. For
        /// example, a maximum of 1042 gives 1043. With no such rows, isnull yields 0 and the result
        /// is 1.
        /// </summary>
        public static async Task<long> NextCodeMoeinAsync(string contextGuid, CancellationToken token)
        {
            try
            {

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("select (isnull((select max(CodeMoein) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);
                    object returnValue = await cmd.ExecuteScalarAsync(token);
                    cn.Close();

                    long maxMoein;
                    // If the scalar text does not parse as a long, the method falls back to 1
                    // instead of throwing.
                    bool isLong = long.TryParse(returnValue.ToString(), out maxMoein);
                    return isLong ? maxMoein + 1 : 1;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Works the same way as NextCodeMoeinAsync, but over the CodeTafsil column.
        /// </summary>
        public static async Task<long> NextCodeTafsilAsync(string contextGuid, CancellationToken token)
        {
            try
            {

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("select (isnull((select max(CodeTafsil) from [Person] where [St]='true'),0))", cn))
                {

                    await cn.OpenAsync(token);
                    object returnValue = await cmd.ExecuteScalarAsync(token);
                    cn.Close();

                    long maxTafsil;
                    bool isLong = long.TryParse(returnValue.ToString(), out maxTafsil);
                    return isLong ? maxTafsil + 1 : 1;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// The semaphore is static with a single slot. Calls to SP_PersonID_Insert therefore run
        /// one at a time across every context in the process.
        /// </summary>
        private static readonly SemaphoreSlim _semaphoreCalcPersonId = new SemaphoreSlim(1, 1);

        public static async Task CalcPersonIdAsync(string contextGuid, CancellationToken token)
        {
            bool _semaphoreIsTaken = false;
            try
            {
                // A token that is already cancelled returns at once, before the semaphore is
                // touched.
                if (token.IsCancellationRequested) return;

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[SP_PersonID_Insert]", cn)
                      { CommandType = CommandType.StoredProcedure })
                {
                    // WaitAsync is not given the token, so a queued caller keeps waiting until it
                    // gets the slot. After that, OpenAsync observes the cancellation and the
                    // exception is swallowed below.
                    await _semaphoreCalcPersonId.WaitAsync();
                    // The flag is set only after the slot is acquired, so the finally block
                    // releases only a slot this call actually holds.
                    _semaphoreIsTaken = true;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                }
        	}
            catch (OperationCanceledException)
            {}
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {   
                // The release runs on success, on a swallowed cancellation and on a rethrown error
                // alike.
                if (_semaphoreIsTaken) _semaphoreCalcPersonId?.Release();
            }
        }

        /// <summary>
        /// Resolves an active person's ID from the pair of codes. Both codes pass through
        /// RemoveNoNumbers("") before they are bound.
        /// </summary>
        public static async Task<int> Code2IdAsync(string contextGuid, string codeT, string codeM, CancellationToken token)
        {
            try
            {

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil and CodeMoein=@CodeMoein", cn))
                {
                    cmd.Parameters.AddWithValue("@CodeTafsil", codeT.RemoveNoNumbers(""));
                    cmd.Parameters.AddWithValue("@CodeMoein", codeM.RemoveNoNumbers(""));
                    await cn.OpenAsync(token);
                    object ret = await cmd.ExecuteScalarAsync(token);
                    cn.Close();
                    // When no active row matches, ExecuteScalar returns null and the method
                    // returns 0. When several rows match, the ID from the first returned row is
                    // used.
                    return ret == null ? 0 : int.Parse(ret.ToString());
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

        /// <summary>
        /// The same lookup as Code2IdAsync, but matching on CodeTafsil alone.
        /// </summary>
        public static async Task<int> CodeT2IdAsync(string contextGuid, string codeT, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil", cn))
                {
                    cmd.Parameters.AddWithValue("@CodeTafsil", codeT.RemoveNoNumbers(""));
                    await cn.OpenAsync(token);
                    object ret = await cmd.ExecuteScalarAsync(token);
                    cn.Close();
                    return ret == null ? 0 : int.Parse(ret.ToString());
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

        /// <summary>
        /// Counts other active persons, excluding the row whose ID is id, that hold the same
        /// CodeMoein and CodeTafsil. A result above 0 means the pair is already taken by someone
        /// else.
        /// </summary>
        public static async Task<int> GetCountByCodeMAsync(string contextGuid, int id, string codeM, string codeT, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("", cn))
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    // Unlike the ID lookups, these codes are bound exactly as given, without
                    // RemoveNoNumbers.
                    cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                    cmd.Parameters.AddWithValue("@CodeTafsil", codeT);
                    cmd.CommandText = "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                    // The count query is wrapped in isnull, so the scalar is never null and
                    // ToString below has a value to work on.
                    cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
                    await cn.OpenAsync(token);
                    string ret = (await cmd.ExecuteScalarAsync(token)).ToString();
                    cn.Close();
                    return int.Parse(ret);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Only one send loop token source is kept for the whole process. Starting the loop again
        /// cancels the previous loop's linked token.
        /// </summary>
        private static CancellationTokenSource _sendPersonsTokenSource;
        public static async Task SendWebPersonToServerAsync(string contextGuid, CancellationToken baseToken = default)
        {
            // The old loop is cancelled before its source is replaced, which ends that loop at its
            // next check.
            _sendPersonsTokenSource?.Cancel();
            _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
            CancellationToken token = _sendPersonsTokenSource.Token;
            // Each pass waits 10 minutes and then, in finally, another 5, so attempts are about 15
            // minutes apart. The 5-minute wait takes no token, so a cancelled loop still exits
            // only after that wait.
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay((int)TimeSpan.FromMinutes(10.0).TotalMilliseconds, token);
                    var cache = ClsCache.GetCache(contextGuid);
                    // The pass is skipped while the context's buffer is disabled or its login
                    // state is not Success.
                    if (cache?.BufferEnable != true) continue;
                    if (cache.BufferLoginState?.Status != EnLoginResult.Success) continue;
                    if (token.IsCancellationRequested) return;
                    // The send runs under the cache's BufferCancellationToken, not under this
                    // loop's token.
                    await SendWebPersonToServerAsync_(contextGuid, cache.BufferCancellationToken);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so the loop carries on with its next
                    // pass.
                    Log.Error(ex, "");
                }
                finally
                {
                    await Task.Delay((int)TimeSpan.FromMinutes(5.0).TotalMilliseconds);
                }
            }
        }

        private static async Task SendWebPersonToServerAsync_(string contextGuid, CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync ");
            try
            {
                // The window covers the last three months up to now and is later used to select
                // payslips.
                DateTime dateStart = DateTime.Now.AddMonths(-3);
                DateTime dateEnd = DateTime.Now;
                TimeAttendanceDAL.Settings.TimeAttendanceSettings setting = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                string npUserName = setting?.WebServiceKey?.IXRIVANUserName;
                string npPassword = setting?.WebServiceKey?.IXRIVANPassword;
                // Nothing is sent unless both web service credentials are set.
                if (string.IsNullOrEmpty(npUserName) || string.IsNullOrEmpty(npPassword)) return;
                // The random pause falls between 0 and 59999 ms.
                await Task.Delay(new Random().Next((int)TimeSpan.FromMilliseconds(60000).TotalMilliseconds), token);
                if (token.IsCancellationRequested) return;
                // Only persons whose status is NotSent are read. Ordering by Guid.NewGuid shuffles
                // them, so the order differs on each run.
                List<Person> persons = (await GetAllAsync(contextGuid, ServerStatusForClient.NotSent, token)) 
                    ?.OrderBy(p => Guid.NewGuid()).ToList();
                if (persons != null)
                    foreach (var person in persons)
                    {
                        token.ThrowIfCancellationRequested();
                        // Persons without a user name, or whose HashPassword is null or at most
                        // one element long, are skipped.
                        if (person.HashPassword == null || person.HashPassword.Length <= 1 || string.IsNullOrEmpty(person.UserName))
                            continue;
                        // An exception for one person is rethrown out of the loop and caught
                        // below. It ends this batch, and the remaining persons wait for the next
                        // run.
                        await SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, person, dateStart, dateEnd, token);
                    }
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Persists a new sent status for this person and then notifies OnServerStatusChanged
        /// subscribers.
        /// </summary>
        private async Task SetServerStatusAsync(ServerStatusForClient sent, CancellationToken token)
        {
            try
            {
                // The field is set before SaveAsync so the saved record carries the new status.
                // The event fires only after a successful save, and a cancelled save skips it.
                sentToServerStatus = sent;
                await SaveAsync(token);
                OnServerStatusChanged?.Invoke();
                await Task.CompletedTask;
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Builds this person's full payload and posts it. Only a result without errors marks the
        /// person Sent, so a failed post leaves them NotSent and the next loop run picks them up
        /// again.
        /// </summary>
        private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword, string contextGuid, Person person, DateTime dateStart,
            DateTime dateEnd, CancellationToken token)
        {
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync");
            try
            {
                if (token.IsCancellationRequested) return;
                var personInfo = await GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token);
                if (token.IsCancellationRequested) return;
                var sendResult = await WebAttPerson.PostToApiAsync(npUserName, npPassword, personInfo, token);
                if(!sendResult.HasError)
                    await person.SetServerStatusAsync(ServerStatusForClient.Sent, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Gathers everything the web payload needs: the person, the contract in force now, monthly
        /// attendance summaries, leave for that contract, and the person's payslips inside the date
        /// window.
        /// </summary>
        private static async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(StringBuilder sb, string contextGuid, int personId, DateTime dateStart, 
            DateTime dateEnd, CancellationToken token)
        {
            sb.AppendLine($"in {DateTime.Now} method GetFullWebPersonInfoWithTaradodsAsync");

            try
            {
                var person = await GetAsync(contextGuid, personId, token);
                token.ThrowIfCancellationRequested();
                var lastContract = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);
                token.ThrowIfCancellationRequested();
                List<TaradodFull> listTaradodFull = new List<TaradodFull>();

                string dateCalture = LanguageAndCalendar.Instance.CaltureCalender.Today();
                // Month bounds come from Persian calendar helpers applied to today's date in the
                // configured calendar.
                DateTime beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
                DateTime endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);

                TaradodFull clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, null, false, token);
                await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                if (clsTaradodFull != null)
                {
                    await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                    listTaradodFull.Add(clsTaradodFull);
                }

                // i takes the values -1 and -2. Together with the current month above, that gives
                // up to three monthly summaries.
                for (int i = -1; i > -3; i--)
                {
                    dateCalture = Calendar.AddMonth(LanguageAndCalendar.Instance.CaltureCalender.Today(), i);
                    beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
                    endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);

                    token.ThrowIfCancellationRequested();
                    clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, null, false, token);
                    if (clsTaradodFull != null)
                    {
                        await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                        listTaradodFull.Add(clsTaradodFull);
                    }
                }

                token.ThrowIfCancellationRequested();
                // Without a current contract, contract ID 0 is passed to the leave lookup.
                Morakhasi morakhasis = await Morakhasi.GetAsync(contextGuid, lastContract?.ID ?? 0, token);
                List<Fish> fishes = await Fish.GetAllAsync(contextGuid, new List<int>() { personId }, dateStart, dateEnd, null, true, token);
                // The contract list always has one element, which is null when no contract was
                // found.
                return await MapToWebPersonAsync(contextGuid, person, new List<GharardadNew>() {lastContract}, 
                    listTaradodFull, morakhasis, fishes, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Maps the loaded entities onto a WebAttPerson through the singleton mappers, checking
        /// cancellation between the steps.
        /// </summary>
        private static async Task<WebAttPerson> MapToWebPersonAsync(
            string contextGuid,
            Person person,
            IEnumerable<GharardadNew> contracts,
            List<TaradodFull> taradodFulls,
            Morakhasi morakhasi,
            List<Fish> fishes,
            CancellationToken token,
            string tranName = "")
        {
            try
            {
                var webPerson = new WebAttPerson();
                token.ThrowIfCancellationRequested();
                
                // A null person throws here, and that error is logged and rethrown like any other
                // failure.
                if (person == null) throw new NullReferenceException(nameof(person));

                // The mapper's result replaces the empty instance created above.
                webPerson = await PersonMapper.Instance.MapAsync(contextGuid, person);
                token.ThrowIfCancellationRequested();

                webPerson.WebAttContracts = await ContractMapper.Instance.MapListAsync(contextGuid, contracts);
                token.ThrowIfCancellationRequested();

                webPerson.Morakhasi = await MorakhasiMapper.Instance.MapAsync(contextGuid, morakhasi);
                token.ThrowIfCancellationRequested();

                webPerson.TaradodFulls = await TaradodFullMapper.Instance.MapListAsync(contextGuid, taradodFulls, null, tranName);
                foreach (WebAttTaradodFull taraddod in webPerson.TaradodFulls)
                {
                    // A payslip is attached to a monthly summary only when its DateStartM and
                    // DateEndM equal that summary's DateMin and DateMax exactly.
                    IEnumerable<Fish> fishTaraddod = fishes?.Where(q => q.DateStartM == taraddod.DateMin && q.DateEndM == taraddod.DateMax);
                    // Months with no matching payslip keep whatever Fishes value the mapper gave
                    // them.
                    if (fishTaraddod?.Any() == true)
                        taraddod.Fishes = await FishMapper.Instance.MapListAsync(contextGuid, fishTaraddod, null, "", token);
                }

                return webPerson;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Sends this instance right away, without the credential and password checks the
        /// background batch applies. The token is used only to load settings, because the send
        /// itself gets default.
        /// </summary>
        public async Task SendToServerAsync(string contextGuid, CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method SendToServerAsync");

            try
            {
                TimeAttendanceDAL.Settings.TimeAttendanceSettings setting = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                string npUserName = setting?.WebServiceKey?.IXRIVANUserName;
                string npPassword = setting?.WebServiceKey?.IXRIVANPassword;
                
                DateTime dateStart = DateTime.Now.AddMonths(-3);
                DateTime dateEnd = DateTime.Now;
                await SendWebPersonToServerAsync(sb, npUserName, npPassword,
                    contextGuid, this, dateStart, dateEnd, default);
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // The trace text is handed to SaveDebugLogonPersonAsync in finally, so it is
                // passed on after a failure too.
                Utility.Utility.SaveDebugLogonPersonAsync(sb);
            }
        }

        /// <summary>
        /// Creates an unsaved person with the next CodeMoein and CodeTafsil, each from its own
        /// query, and sets Jensiat to 0 and GroupId and TitleId to 1.
        /// </summary>
        public static async Task<Person> FactoryAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                Person ret = new Person(contextGuid)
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
                Log.Error(ex,"");
                throw;
            }
        }
        #endregion

    }
}
