using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Attendance.Entities;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Dal.Salary;
using Serilog;
using static PacketParser.Extensions;

namespace TimeAttendanceDAL.Dal.DALNENORPerson;



// [Serializable] is on Person.LoadSaveEnroll.cs
[SmartAssembly.Attributes.DoNotPruneType]
public partial class Person : PersonBase
{
#if OTHER_VERSION // LoadData repeats Person.LoadSaveEnroll.cs's, line for line
    #region Private Method
    static Person LoadData(string contextGuid, SqlDataReader dr)
    {
        try
        {
            Person item = new Person(contextGuid);
            if (dr["Id"] != DBNull.Value) item.Id = (int)dr["Id"];
            // The ledger codes are read as text and parsed into long, so the column must hold only
            // digits.
            if (dr["CodeTafsil"] != DBNull.Value) item.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
            if (dr["CodeMoein"] != DBNull.Value) item.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
            if (dr["GroupID"] != DBNull.Value) item.GroupId = (short)dr["GroupID"];
            if (dr["TitleID"] != DBNull.Value) item.TitleId =(short) dr["TitleID"];
            if (dr["Name"] != DBNull.Value) item.Name = dr["Name"].ToString();
            if (dr["LatinFullName"] != DBNull.Value) item.LatinFullName =  dr["LatinFullName"].ToString();
            if (dr["Family"] != DBNull.Value) item.Family =  dr["Family"].ToString();
            if (dr["Mob1"] != DBNull.Value) item.Mob1 =  dr["Mob1"].ToString().Trim();
            if (dr["Mob2"] != DBNull.Value) item.Mob2 =  dr["Mob2"].ToString().Trim();
            if (dr["Tel1"] != DBNull.Value) item.Tel1 =  dr["Tel1"].ToString().Trim();
            if (dr["Tel2"] != DBNull.Value) item.Tel2 =  dr["Tel2"].ToString().Trim();
            if (dr["Adress"] != DBNull.Value) item.Address =  dr["Adress"].ToString();
            if (dr["Description"] != DBNull.Value) item.Description =  dr["Description"].ToString();
            if (dr["CodeMeli"] != DBNull.Value) item.CodeMeli =  dr["CodeMeli"].ToString();
            if (dr["ZipCode"] != DBNull.Value) item.ZipCode =  dr["ZipCode"].ToString();
            if (dr["SHSH"] != DBNull.Value) item.Shsh =  dr["SHSH"].ToString();
            if (dr["SodorSH"] != DBNull.Value) item.SodorSh =  dr["SodorSH"].ToString();
            if (dr["FatherName"] != DBNull.Value) item.FatherName =  dr["FatherName"].ToString();
            if (dr["SerialSH"] != DBNull.Value) item.SerialSh =  dr["SerialSH"].ToString();
            if (dr["Jensiat"] != DBNull.Value) item.Jensiat = (short)dr["Jensiat"];
            if (dr["DateMBirthday"] != DBNull.Value) item.DateMBirthday = (DateTime)dr["DateMBirthday"];
            if (dr["NOBimeh"] != DBNull.Value) item.NoBimeh =  dr["NOBimeh"].ToString();
            if (dr["MadrakTahsili"] != DBNull.Value) item.MadrakTahsili =  dr["MadrakTahsili"].ToString();
            if (dr["DateMStartWork"] != DBNull.Value) item.DateMStartWork = (DateTime)dr["DateMStartWork"];
            if (dr["DateMFinishW"] != DBNull.Value) item.DateMFinishW = (DateTime)dr["DateMFinishW"];
            if (dr["EisarID"] != DBNull.Value) item.EisarId = (short)dr["EisarID"];
            if (dr["Hid"] != DBNull.Value) item.Hid = (int)dr["Hid"];
            if (dr["HType"] != DBNull.Value) item.HType = (short)dr["HType"];
            if (dr["Type"] != DBNull.Value) item.Type = (short)dr["Type"];
            if (dr["FullCode"] != DBNull.Value) item.FullCode =  dr["FullCode"].ToString();
            if (dr["St"] != DBNull.Value) item.St = (bool)dr["St"];
            if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
            if (dr["PicPath"] != DBNull.Value) item.PicPath =  dr["PicPath"].ToString();
            if (dr["MTavalod"] != DBNull.Value) item.MTavalod =  dr["MTavalod"].ToString();
            if (dr["UserName"] != DBNull.Value) item.UserName =  dr["UserName"].ToString();
            if (dr["HashPassword"] != DBNull.Value) item.HashPassword = (byte[])dr["HashPassword"];
            // The stored number is cast directly to ServerStatusForClient, so the column must hold
            // values defined by that enum.
            if (dr["sentToServerStatus"] != DBNull.Value) item.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
            if (dr["DepartmentGuid"] != DBNull.Value) item.GuidDepartment = (Guid)dr["DepartmentGuid"];

            return item;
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
#endif


    public static async Task<List<Person>> GetAllBySentToServerStatusAsync(string contextGuid, ServerStatusForClient sentToServerStatus, CancellationToken token = default)
    {
        try
        {
            List<Person> ret = new List<Person>();

            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new SqlCommand("[sp_Person_SelectAll_BySentToServerStatus]", cn);

            cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
            cmd.CommandType = CommandType.StoredProcedure;
            // An empty personIDs value is passed to the procedure in the same way as in
            // GetAllAsync.
            cmd.Parameters.AddWithValue("personIDs", "");
            await cn.OpenAsync(token);
            using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
            while (await dr.ReadAsync(token))
            {
                token.ThrowIfCancellationRequested();
                ret.Add(LoadData(contextGuid, dr));
            }
            dr.Close();
            
            cn.Close();

            return ret;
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

    public static void Reset()
    {
        // Moving LastUpdateTime 120 seconds into the past makes the 60-second check in GetAllAsync
        // pass, so the next call reloads. For example, a reset at 10:00:00 stores 09:58:00, and
        // 09:58:00 + 60 s is already earlier than now.
        LastUpdateTime = DateTime.Now.AddSeconds(-120);
    }

    private static readonly object PersonsCacheLock = new object();
    private static string _personsContextGuid;

    public static async Task<List<Person>> GetAllAsync(string contextGuid, List<int> listPersonId, bool personStatus, CancellationToken token = default)
    {
        try
        {
            // The list is reloaded from the database at most once every 60 seconds, and when
            // another context asks. Other calls reuse the static Persons list and only filter it.
            List<Person> filteredPersons = null;
            lock (PersonsCacheLock)
            {
                if (_personsContextGuid == contextGuid && LastUpdateTime.AddSeconds(60) >= DateTime.Now)
                    filteredPersons = Persons;
            }

            if (filteredPersons == null)
            {
                List<Person> ret = new List<Person>();

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_Person_SelectAll]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("personIDs", "");
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                token.ThrowIfCancellationRequested();
                                ret.Add(LoadData(contextGuid,dr));
                            }
                            dr.Close();
                        };
                        cn.Close();

                        // The cached list is replaced as a whole and never merged, and only once it
                        // is read in full. Callers receive either this list itself or a filtered
                        // copy of it.
                        lock (PersonsCacheLock)
                        {
                            Persons = ret;
                            _personsContextGuid = contextGuid;
                            LastUpdateTime = DateTime.Now;
                        }
                        filteredPersons = ret;
                    };
                }
            }
            
            // When personStatus is true, only records with St set to true are kept. When it is
            // false, inactive records are returned as well.
            if(personStatus)
                filteredPersons = filteredPersons.Where(p => p is { St: true }).ToList();
            
            // A null or empty id list means no id filter is applied.
            if (listPersonId?.Any() == true)
            {
                filteredPersons = filteredPersons?.Where(p => listPersonId.Contains(p.Id))?.ToList();
            }

            return filteredPersons;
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
    /// گرفتن کد معین بعدی و برگرداندن کد معین پرسنل مورد نظر
    /// </summary>
    /// <returns>در صورت پیدا کردن کد معیین پرسنل یک واحد بیشتر اضافه و 
    /// در غیر اینصورت کد معین 1 را بر میگرداند</returns>
    public static async Task<long> NextCodeMoeinAsync(string contextGuid, CancellationToken token)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new SqlCommand("select (isnull((select max(CodeMoein) from [Person] where [St]='true'),0))", cn);
            {
                await cn.OpenAsync(token);

                object returnValue = await cmd.ExecuteScalarAsync(token);
                cn.Close();

                // isnull turns an empty result into 0, so with no active records the next code is
                // 1. Otherwise it is max + 1; for example, a max of 1005 gives 1006. Only rows
                // with St true are counted.
                bool isLong = long.TryParse(returnValue.ToString(), out long maxMoein);
                return isLong ? maxMoein + 1 : 1;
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
    /// گرفتن کد تفصیل بعدی و برگرداندن کد تفصیل بعدی پرسنل مورد نظر
    /// </summary>
    /// <returns>در صورت پیدا کردن کد تفصیل پرسنل یک واحد بیشتر اضافه و 
    /// در غیر اینصورت کد تفصیل 1 را بر میگرداند</returns>
    public static async Task<long> NextCodeTafsilAsync(string contextGuid, CancellationToken token)
    {
        try
        {
            using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand(
                    "select (isnull((select max(CodeTafsil) from [Person] where [St]='true'),0))", cn))
                {
                    await cn.OpenAsync(token);

                    object returnValue = await cmd.ExecuteScalarAsync(token);

                    cn.Close();

                    // Same rule as the moein code: only active rows count, an empty table gives 1,
                    // and otherwise the result is max + 1.
                    bool isLong = long.TryParse(returnValue.ToString(), out long maxTafsil);
                    return isLong ? maxTafsil + 1 : 1;
                }
            };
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

    public static async Task<int> CodeT2IdAsync(string contextGuid, string codeT, CancellationToken token = default)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@CodeTafsil", cn);
            {
                // Non-digit characters are removed from the code before it is compared with
                // CodeTafsil.
                cmd.Parameters.AddWithValue("@CodeTafsil", codeT.RemoveNoNumbers());

                await cn.OpenAsync(token);

                object ret = await cmd.ExecuteScalarAsync(token);
                cn.Close();

                // When no active record has this code, the result is 0.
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
    /// پیدا کردن تعداد کد های پرسنلی یکسان در خروجی فرم جستجو
    ///  کد معین و کد تقصیل
    /// </summary>
    public static async Task<int> GetCountByCodeMAsync(string contextGuid, int id, string codeM, string codeT, CancellationToken token)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new SqlCommand("", cn);
            {
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@CodeMoein", codeM);

                cmd.Parameters.AddWithValue("@CodeTafsil", codeT);

                cmd.CommandText = "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                // The record's own ID is excluded, so pass the id of the record being edited.
                // Wrapping the count in isnull makes the result always a number.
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
            Log.Error(ex, "");
            throw;
        }
    }




    public static async Task SendWebPersonToServerAsync(string contextGuid, CancellationToken baseToken = default)
    {
        // Starting a new loop cancels the previous one, so only one upload loop per process keeps
        // running through this field.
        _sendPersonsTokenSource?.Cancel();
        _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
        var token = _sendPersonsTokenSource.Token;

        while (!token.IsCancellationRequested)
        {
            try
            {
                // Each pass first waits 30 minutes (1,800,000 ms). Together with the 5-minute
                // delay in finally, passes start roughly 35 minutes apart.
                await Task.Delay(1800000, token);

                var cache = ClsCache.GetCache(contextGuid);
                // Uploading happens only while buffering is enabled and the buffered login
                // succeeded. Otherwise the pass is skipped and the loop waits again.
                if (cache?.BufferEnable == true && cache.BufferLoginState?.Status == EnLoginResult.Success)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // The inner work runs under the cache's buffer token, not the loop token.
                    // Cancelling the loop stops it only at the checks made here.
                    await SendWebPersonToServerAsync_(contextGuid,cache.BufferCancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                // Any error other than cancellation is logged and the loop tries again on the next
                // pass.
                Log.Error(ex, "");
            }
            finally
            {
                // This delay has no token, so it also runs before the returns on cancellation,
                // which delays exit by 5 minutes.
                await Task.Delay(300000);
            }
        }
    }

    private static async Task SendWebPersonToServerAsync_(string contextGuid, CancellationToken token)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync ");
        try
        {
            // Payslips are fetched from three months back up to seven days ahead of now.
            DateTime dateStart = DateTime.Now.AddMonths(-3);
            DateTime dateEnd = DateTime.Now.AddDays(7);

            var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
            string npUserName = setting?.WebServiceKey?.IXRIVANUserName;
            string npPassword = setting?.WebServiceKey?.IXRIVANPassword;

            // Without both a web service username and password, nothing is sent in this pass.
            if (!string.IsNullOrEmpty(npUserName) && !string.IsNullOrEmpty(npPassword))
            {
                // A random wait of up to 60 seconds spreads uploads in time.
                await Task.Delay(new Random().Next(60000), token);
                if (token.IsCancellationRequested) return;

                // Only records still marked None are picked. Records that are sent move to Sent
                // and are not picked again.
                var persons = await GetAllBySentToServerStatusAsync(contextGuid, ServerStatusForClient.None, token);
                foreach (var person in persons)
                {
                    token.ThrowIfCancellationRequested();

                    // Records without a username, or with a password hash of one byte or less, are
                    // skipped and stay None.
                    if (person.HashPassword == null || person.HashPassword.Length <= 1 || string.IsNullOrEmpty(person.UserName))
                    {
                        continue;
                    }

                    await (SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, person, dateStart, dateEnd, token));
                }
            };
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

    private async Task SetServerStatusAsync(ServerStatusForClient sent, CancellationToken token)
    {
        try
        {
            // The status is saved before the event fires, so handlers see the stored value. A
            // cancellation here is swallowed, and the caller continues.
            sentToServerStatus = sent;
            await SaveAsync(token);
            OnServerStatusChanged?.Invoke();
            await Task.CompletedTask;
        }
        catch (OperationCanceledException)
        { }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword,
        string contextGuid, Person person, DateTime dateStart, DateTime dateEnd, CancellationToken token)
    {
        sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync");
        try
        {
            if (token.IsCancellationRequested) return;

            var personInfo = await GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token);

            if (token.IsCancellationRequested) return;

            var sendResult = await WebAttPerson.PostToApiAsync(npUserName, npPassword, personInfo, token);
            // Only a successful post marks the record Sent. A failed one is logged and stays None,
            // so a later pass tries it again.
            if (!sendResult.HasError)
                await person.SetServerStatusAsync(ServerStatusForClient.Sent, token);
            else
            {
                Log.Error("SendWebPersonToServerAsync\r\n error:" + sendResult.ErrorMessage);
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
    /// گرفتن اطلاعات کاربر
    /// </summary>
    private static async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(StringBuilder sb, string contextGuid, int personId, DateTime dateStart, DateTime dateEnd, CancellationToken token)
    {
        sb.AppendLine($"in {DateTime.Now} method GetFullWebPersonInfoWithTaradodsAsync");
        try
        {
            Person? person = await GetByPersonIdAsync(contextGuid, personId, token);

            token.ThrowIfCancellationRequested();
            GharardadNew? lastContract = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);


            token.ThrowIfCancellationRequested();

            var listTaradodFull = new List<TaradodFull>();

            // The current month is always built. The loop below adds the two previous months (i =
            // -1 and -2), giving three months in total.
            string dateCalture = LanguageAndCalendar.Instance.CaltureCalender.Today();
            DateTime beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
            DateTime endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);

            var clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, token: token);

            if (clsTaradodFull != null)
            {
                await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                listTaradodFull.Add(clsTaradodFull);
            }

            for (int i = -1; i > -3; i--)
            {
                dateCalture = Calendar.AddMonth(LanguageAndCalendar.Instance.CaltureCalender.Today(), i);
                beginOfMonthCalture = Calendar.StartDayOfPersianMonth(dateCalture);
                endOfMonthCalture = Calendar.EndDayOfPersianMonth(dateCalture);

                token.ThrowIfCancellationRequested();

                clsTaradodFull = await TaradodFull.CreateAsync(contextGuid, beginOfMonthCalture, endOfMonthCalture, person, token: token);

                if (clsTaradodFull != null)
                {
                    await clsTaradodFull.FillTaradodFullPropertysAsync(token);
                    listTaradodFull.Add(clsTaradodFull);
                }
            }

            token.ThrowIfCancellationRequested();
            // Leave is looked up by the latest contract id, using 0 when the employee has no
            // current contract.
            Morakhasi? morakhasis = await Morakhasi.GetAsync(contextGuid, lastContract?.ID ?? 0, token);
            List<Fish>? fishes = await Fish.GetAllAsync(contextGuid, new List<int>() { personId }, dateStart, dateEnd, token: token);
            // The contract list always holds exactly one entry, which can be null when there is no
            // current contract.
            return await MapToWebPersonAsync(contextGuid, person, new List<GharardadNew>() { lastContract }, listTaradodFull, morakhasis, fishes, token);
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

    private static async Task<WebAttPerson> MapToWebPersonAsync(string contextGuid, Person person, IEnumerable<GharardadNew>? contracts, List<TaradodFull> taradodFulls, Morakhasi? morakhasi, List<Fish> fishes, CancellationToken token, string tranName = "")
    {
        try
        {

            WebAttPerson webPerson = new();

            token.ThrowIfCancellationRequested();

            if (person == null)
                throw new NullReferenceException(nameof(person));

            // The mappers are given no token, so cancellation is honoured only by the checks
            // between the steps.
            webPerson = await PersonMapper.Instance.MapAsync(contextGuid, person, null,"", token: default);

            token.ThrowIfCancellationRequested();
            webPerson.WebAttContracts=await ContractMapper.Instance.MapListAsync(contextGuid, contracts, null,"", token: default);

            token.ThrowIfCancellationRequested();
            webPerson.Morakhasi = await MorakhasiMapper.Instance.MapAsync(contextGuid, morakhasi, null,"", token: default);

            token.ThrowIfCancellationRequested();
            webPerson.TaradodFulls = await TaradodFullMapper.Instance.MapListAsync(contextGuid, taradodFulls, null, tranName);

            foreach (var taraddod in webPerson.TaradodFulls)
            {
                // A payslip is attached to a month only when its start and end dates equal that
                // month's first and last dates exactly.
                var fishTaraddod = fishes?.Where<Fish>(q =>
                    q.DateStartM == taraddod.DateMin && q.DateEndM == taraddod.DateMax);

                if (fishTaraddod?.Any() == true)
                    taraddod.Fishes = await FishMapper.Instance.MapListAsync(contextGuid, fishTaraddod, null, "", token);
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
            Log.Error(ex, "");
            throw;
        }
    }

    public async Task SendToServerAsync(string contextGuid, CancellationToken token)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"in {DateTime.Now} method SendToServerAsync");
        try
        {
            TimeAttendanceSettings setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
            string npUserName = setting?.WebServiceKey?.IXRIVANUserName;
            string npPassword = setting?.WebServiceKey?.IXRIVANPassword;

            DateTime dateStart = DateTime.Now.AddMonths(-3);
            DateTime dateEnd = DateTime.Now.AddDays(7);
            // This path does not check the credentials and uses no cancellation, unlike the
            // background loop. It sends this record regardless of its current status.
            await SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, this, dateStart, dateEnd, default);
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
