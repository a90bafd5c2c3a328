/*
 * Saves personnel records and their enrollment data through SQL Server stored procedures, and runs
 * the background loop that periodically pushes personnel to a server. PersonnelInsertAsync picks
 * the update or the insert procedure by whether Id is positive, and writes a user log entry after
 * either. Both SaveEnrollDataAsync overloads call the same save procedure keyed by a person ID,
 * one for this instance and one for a list. TransferEachPersons shares the static
 * _sendPersonsTokenSource across calls, so starting it again cancels the loop started before.
 * Apart from that loop, each method rethrows cancellation as is and logs any other exception
 * before rethrowing it.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;
using static TimeAttendanceDevices.clsDevice;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    using PacketParser.Attendance.Entities;
    using System.Data.SqlClient;


    //İş güçle ilgili ortak işler burada gerçekleşiyor
    [Serializable()]
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        #region Insert

        /// <summary>
        /// Saves this person with one connection and one command: the shared parameters are added
        /// first, then Id decides the procedure. With Id above zero, sp_Person_Update runs with ID
        /// added last; otherwise sp_Person_Insert runs and the scalar it returns becomes Id, so a
        /// returned 57 sets Id to 57. If that scalar is null, Id keeps its old value and the log
        /// entry uses it. Returns true on success; failures surface as exceptions, never as false.
        /// </summary>
        public async Task<bool> PersonnelInsertAsync(CancellationToken token = default)
        {
            try
            {
                using (var strcon = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("", strcon) { CommandType = CommandType.StoredProcedure })
                {
                    {
                        cmd.Parameters.AddWithValue("GroupID", GroupId);
                        cmd.Parameters.AddWithValue("TitleID", TitleId);
                        cmd.Parameters.AddWithValue("Hid", Hid);
                        cmd.Parameters.AddWithValue("HType", HType);
                        // Code is always sent as a single space, not taken from the instance.
                        cmd.Parameters.AddWithValue("Code", " ");
                        cmd.Parameters.AddWithValue("Type", Type);
                        cmd.Parameters.AddWithValue("FullCode", Text.FixString(FullCode));
                        cmd.Parameters.AddWithValue("Name", Text.FixString(Name));
                        cmd.Parameters.AddWithValue("LatinFullName", Text.FixString(LatinFullName));
                        cmd.Parameters.AddWithValue("Family", Text.FixString(Family));
                        cmd.Parameters.AddWithValue("FullName", Text.FixString(FullName));
                        cmd.Parameters.AddWithValue("FatherName", Text.FixString(FatherName));
                        cmd.Parameters.AddWithValue("DateMStartWork", DateMStartWork);
                        cmd.Parameters.AddWithValue("DateMFinishW", DateMFinishW);
                        cmd.Parameters.AddWithValue("DateMBirthday", DateMBirthday);
                        cmd.Parameters.AddWithValue("CodeMeli", Text.FixString(CodeMeli));
                        cmd.Parameters.AddWithValue("ZipCode", Text.FixString(ZipCode));
                        cmd.Parameters.AddWithValue("Adress", Text.FixString(Address));
                        cmd.Parameters.AddWithValue("Mob1", Text.FixString(Mob1));
                        cmd.Parameters.AddWithValue("Mob2", Text.FixString(Mob2));
                        cmd.Parameters.AddWithValue("Tel1", Text.FixString(Tel1));
                        cmd.Parameters.AddWithValue("Tel2", Text.FixString(Tel2));
                        cmd.Parameters.AddWithValue("St", St);
                        cmd.Parameters.AddWithValue("Guid", Guid);
                        cmd.Parameters.AddWithValue("PicPath", Text.FixString(PicPath));
                        cmd.Parameters.AddWithValue("Description", Text.FixString(Description));
                        cmd.Parameters.AddWithValue("NOBimeh", Text.FixString(NoBimeh));
                        cmd.Parameters.AddWithValue("SodorSH", Text.FixString(SodorSh));
                        cmd.Parameters.AddWithValue("MTavalod", Text.FixString(MTavalod));
                        cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                        cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                        cmd.Parameters.AddWithValue("EisarID", EisarId);
                        cmd.Parameters.AddWithValue("SHSH", Text.FixString(Shsh));
                        cmd.Parameters.AddWithValue("SerialSH", Text.FixString(SerialSh));
                        cmd.Parameters.AddWithValue("Jensiat", Jensiat);
                        cmd.Parameters.AddWithValue("MadrakTahsili", Text.FixString(MadrakTahsili));

                        // Null UserName and HashPassword are replaced with an empty string and a
                        // new 50-byte array, so the procedure never receives null for them.
                        cmd.Parameters.AddWithValue("UserName", UserName ?? "");
                        cmd.Parameters.AddWithValue("HashPassword", HashPassword ?? new byte[50]);
                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                        cmd.Parameters.AddWithValue("DepartmentGuid", GuidDepartment);

                        // The connection opens only after all shared parameters are in place; the
                        // procedure name is chosen afterwards.
                        await strcon.OpenAsync(token);
                        if (Id > 0)
                        {
                            cmd.CommandText = "[dbo].[sp_Person_Update]";
                            cmd.Parameters.AddWithValue("ID", Id);
                            var r = await cmd.ExecuteNonQueryAsync(token);
                            // The log entry records FullName and CodeTafsil together with this
                            // object and Id, tagged as an update.
                            await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, "[ویرایش اطلاعات پرسنلی] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil.ToString(), "Personnel.PersonnelUpdate", this, Id.ToString());
                        }
                        else
                        {
                            cmd.CommandText = "[dbo].[sp_Person_Insert]";
                            // ExecuteScalar reads the first column of the first row the insert
                            // procedure returns, which is taken here as the new key.
                            object resutl = await cmd.ExecuteScalarAsync(token);
                            if (resutl != null)
                                Id = Convert.ToInt32(resutl.ToString());
                            await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, "[افزودن اطلاعات یک شخص جدید] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil.ToString(), "Personnel.PersonnelInsert", this, Id.ToString());
                        }

                        strcon.Close();
                        // Reset runs only after a successful save and log; an exception skips it.
                        Reset();
                    }
                }

            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, unlike other errors below.
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return true;
        }

        #endregion

        #region SaveEnrollData

        /// <summary>
        /// Stores this person's enrollment data: the string from GetStrEnrollDatasAsync is turned
        /// into ASCII bytes and passed as serializeObj to sp_Person_SaveEnrollData for this Id.
        /// ASCIIEncoding turns any non-ASCII character into '?' in those bytes. Unlike the list
        /// overload, no log entry is written.
        /// </summary>
        public async Task<bool> SaveEnrollDataAsync(CancellationToken token = default)
        {
            try
            {
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                string serializeVerify = await GetStrEnrollDatasAsync(token);
                byte[] serializeVerifyByte = enc.GetBytes(serializeVerify);
                enc = null;
                serializeVerify = null;

                using (var strcon = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_Person_SaveEnrollData", strcon) { CommandType = CommandType.StoredProcedure })
                {
                    {
                        cmd.Parameters.AddWithValue("ID", Id);
                        cmd.Parameters.AddWithValue("serializeObj", serializeVerifyByte);
                        await strcon.OpenAsync(token);
                        var r = await cmd.ExecuteNonQueryAsync(token);
                        strcon.Close();
                    }
                }


                return true;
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
        /// Stores enrollment data for many people over one open connection, reusing a single
        /// command. Each item is serialized to indented JSON and sent as a string, while the
        /// instance overload sends bytes. One log entry covers the whole list after every item is
        /// saved; an empty list makes no procedure call but still writes that entry.
        /// </summary>
        public static async Task<bool> SaveEnrollDataAsync(List<EnrollData> enrollDataList, string contextGuid, CancellationToken token = default)
        {
            try
            {
                using (var strcon = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", strcon) { CommandType = CommandType.StoredProcedure })
                {
                    {
                        await strcon.OpenAsync(token);

                        foreach (var data in enrollDataList)
                        {
                            // Clearing is needed because the same command runs once per item;
                            // without it the second call would carry both items' ID and
                            // serializeObj parameters.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("ID", data.PersonId);
                            string serializeObj = Newtonsoft.Json.JsonConvert.SerializeObject(data, Formatting.Indented);
                            cmd.Parameters.AddWithValue("serializeObj", serializeObj);
                            var r = await cmd.ExecuteNonQueryAsync(token);
                            serializeObj = null;
                        }

                        // If saving an item throws, the loop stops there, items already saved stay
                        // saved, and no log entry is written.
                        var q = LogUsers.RegisterNewLogAsync(contextGuid, "[ذخیره اطلاعات اثر انگشت تعدادی از پرسنل] : ", "Personnel.PersonnelSaveEnrollData", enrollDataList, "");
                        await q;

                        strcon.Close();
                    }
                }


                return true;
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

        #region SendToServerAsync

        /// <summary>
        /// Reads the settings for contextGuid and passes their NPACC user name and password, which
        /// are null when the settings or WebServiceKey are missing, to SendWebPersonToServerAsync
        /// with a date window from three months before now to seven days after now. The
        /// StringBuilder starts with a timestamped line and is handed on with the call.
        /// </summary>
        public static async Task SendToServerAsync(string contextGuid, string serverAddress, CancellationToken token = default)
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine(string.Format("in {0} method SendToServerAsync", DateTime.Now));
            try
            {
                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                string username = setting?.WebServiceKey?.NPACCUserName;

                string password = setting?.WebServiceKey?.NPACCPassword;

                var startDate = DateTime.Now.AddMonths(-3);

                var endDate = DateTime.Now.AddDays(7);

                await TimeAttendanceDAL.Dal.DALNENORPerson.Person.SendWebPersonToServerAsync(str, username, password, contextGuid, serverAddress, startDate, endDate);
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
        /// Shared by every TransferEachPersons call; it holds the source of the loop now running,
        /// so a new call can cancel the previous one.
        /// </summary>
        public static CancellationTokenSource _sendPersonsTokenSource;

        /// <summary>
        /// Runs until cancelled. Each cycle waits 30 minutes (30 * 60 * 1000 = 1,800,000 ms), then
        /// sends personnel through SendWebPersonToServerAsync_ only when the cache for contextGuid
        /// has BufferEnable true and a successful buffer login. After each cycle it pauses a
        /// further 300,000 ms, five minutes, so a cycle takes at least 35 minutes. Cancelling
        /// baseToken or starting another loop ends this one.
        /// </summary>
        public static async Task TransferEachPersons(string contextGuid, CancellationToken baseToken)
        {
            // The earlier loop is cancelled before the field is replaced; otherwise two loops
            // would send in parallel and the older could no longer be stopped through the field.
            _sendPersonsTokenSource?.Cancel();
            _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
            CancellationToken token = _sendPersonsTokenSource.Token;
            while (!token.IsCancellationRequested)
            {
                // State 0 means the cycle sent, 1 means it was skipped or failed, and 2 means
                // cancellation was seen. States 0 and 1 both go on to the next cycle.
                int state = 0;
                try
                {
                    await Task.Delay(30 * 60 * 1000, token);

                    var cache = EntityCache.ClsCache.GetCache(contextGuid);
                    // A null cache fails this test, so the cycle is skipped with state 1.
                    var ff = cache?.BufferEnable == true &&
                             (cache.BufferLoginState?.Status == EnLoginResult.Success);
                    if (ff)
                    {
                        // Cancellation that arrives after the delay completes ends the loop here
                        // without sending.
                        if (token.IsCancellationRequested)
                        { state = 2; }
                        else
                        {

                            // The send receives the cache's BufferCancellationToken rather than
                            // this loop's token.
                            await SendWebPersonToServerAsync_(contextGuid, cache.BufferCancellationToken);
                            cache = null;
                        }
                    }
                    else
                    {
                        state = 1;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation sets state 2, which ends the loop after the pause below. Any
                    // other error is logged and sets state 1, so the loop keeps running.
                    state = 2;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    state = 1;
                }
                // This pause takes no token, so even after cancellation the loop waits the full
                // five minutes before it breaks.
                await Task.Delay(300000);
                if (state == 1)
                {
                    continue;
                }
                if (state == 2) break;
            }
        }
        #endregion
    }
}
