/*
 * Saves a person record and fingerprint enrollment data through stored procedures, and runs a
 * static background loop that periodically sends persons to a web server. SavePersonTask inserts
 * or updates depending on Id, writes an audit log entry, then calls Reset. The two SaveEnrollData
 * overloads store enrollment data either for this person or for a list of people on one
 * connection. SendToServerAsync reads web service credentials from settings and sends this person
 * for a fixed date window. StartSendToServerTask cancels any earlier loop through a shared static
 * token source before starting its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using Newtonsoft.Json;
using PacketParser.Entities;
using static PacketParser.Text;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDevices;
using TimeAttendanceDAL.Settings;


namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public partial class Person : PacketParser.Attendance.Entities.PersonBase
    {
        //===================================================================
        public async Task<bool> SavePersonTask(CancellationToken token = default)
        {
            try
            {
                // The connection string comes from the cache's ContextGuid, so the save targets
                // the current context's database; both using blocks dispose the command and
                // connection even when an exception propagates.
                using (var con = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid)))
                using (var cmd = new SqlCommand("", con))
                {
                    // The command is created with empty text because the procedure name is only
                    // chosen after the insert-or-update branch below.
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    //===============================================
                    cmd.Parameters.AddWithValue("GroupID", GroupId);
                    cmd.Parameters.AddWithValue("TitleID", TitleId);
                    cmd.Parameters.AddWithValue("Hid", Hid);
                    cmd.Parameters.AddWithValue("HType", HType);
                    // Code is always sent as a single space rather than taken from a property.
                    cmd.Parameters.AddWithValue("Code", " ");
                    cmd.Parameters.AddWithValue("Type", Type);
                    // Text fields pass through FixString, while ids, dates, flags and numeric
                    // codes are sent unchanged.
                    cmd.Parameters.AddWithValue("FullCode", FixString(FullCode));
                    cmd.Parameters.AddWithValue("Name", FixString(Name));
                    cmd.Parameters.AddWithValue("LatinFullName", FixString(LatinFullName));
                    cmd.Parameters.AddWithValue("Family", FixString(Family));
                    cmd.Parameters.AddWithValue("FullName", FixString(FullName));
                    cmd.Parameters.AddWithValue("FatherName", FixString(FatherName));
                    cmd.Parameters.AddWithValue("DateMStartWork", DateMStartWork);
                    cmd.Parameters.AddWithValue("DateMFinishW", DateMFinishW);
                    cmd.Parameters.AddWithValue("DateMBirthday", DateMBirthday);
                    cmd.Parameters.AddWithValue("CodeMeli", FixString(CodeMeli));
                    cmd.Parameters.AddWithValue("ZipCode", FixString(ZipCode));
                    // The parameter is spelled "Adress" but bound from the Address property; the
                    // spelling has to match the procedure's parameter.
                    cmd.Parameters.AddWithValue("Adress", FixString(Address));
                    cmd.Parameters.AddWithValue("Mob1", FixString(Mob1));
                    cmd.Parameters.AddWithValue("Mob2", FixString(Mob2));
                    cmd.Parameters.AddWithValue("Tel1", FixString(Tel1));
                    cmd.Parameters.AddWithValue("Tel2", FixString(Tel2));
                    cmd.Parameters.AddWithValue("St", St);
                    cmd.Parameters.AddWithValue("Guid", Guid);
                    cmd.Parameters.AddWithValue("PicPath", FixString(PicPath));
                    cmd.Parameters.AddWithValue("Description", FixString(Description));
                    cmd.Parameters.AddWithValue("NOBimeh", FixString(NoBimeh));
                    cmd.Parameters.AddWithValue("SodorSH", FixString(SodorSh));
                    cmd.Parameters.AddWithValue("MTavalod", FixString(MTavalod));
                    cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                    cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                    cmd.Parameters.AddWithValue("EisarID", EisarId);
                    cmd.Parameters.AddWithValue("SHSH", FixString(Shsh));
                    cmd.Parameters.AddWithValue("SerialSH", FixString(SerialSh));
                    cmd.Parameters.AddWithValue("Jensiat", Jensiat);
                    cmd.Parameters.AddWithValue("MadrakTahsili", FixString(MadrakTahsili));
                    // A null UserName is sent as an empty string.
                    cmd.Parameters.AddWithValue("UserName", UserName??"");
                    // A null HashPassword is replaced with a new 50-byte array, so the parameter
                    // is never null.
                    cmd.Parameters.AddWithValue("HashPassword", HashPassword??new byte[50]);
                    cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    cmd.Parameters.AddWithValue("DepartmentGuid", GuidDepartment);

                    //==============================================
                    await con.OpenAsync(token);
                    // An Id of zero or below marks a record not yet stored: Id 0 inserts, while Id
                    // 17 updates row 17.
                    if (Id <= 0)
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Insert]";
                        // The insert procedure's scalar result is read as the new Id; if it
                        // returns null, Id stays at or below zero and a later save inserts again.
                        var pwdid =await cmd.ExecuteScalarAsync(token);
                        if (pwdid != null) Id = Convert.ToInt32(pwdid.ToString());
                        // Logging runs after Id is assigned, so the audit entry carries the new
                        // key.
                        await
                            LogUsers.RegisterNewLogAsync<Person>(
                                EntityCacheConfig.CacheInstance.ContextGuid,
                                "[افزودن اطلاعات یک شخص جدید] : " + FullName + " [با کد تفصیلی  ] : " +
                                CodeTafsil.ToString(), "Personnel.PersonnelInsert", this, Id.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Update]";
                        //=============================================
                        cmd.Parameters.AddWithValue("ID", Id);
                        await cmd.ExecuteNonQueryAsync(token);
                        await
                            LogUsers.RegisterNewLogAsync<Person>(
                                EntityCacheConfig.CacheInstance.ContextGuid,
                                "[ویرایش اطلاعات پرسنلی] : " + FullName + " [با کد تفصیلی  ] : " +
                                CodeTafsil.ToString(), "Personnel.PersonnelUpdate", this, Id.ToString());
                    }

                    con.Close();
                    // Reset runs only after the database write and log both succeed; any exception
                    // skips it.
                    Reset();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and rethrown unchanged, while
                // cancellation is rethrown above without logging.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<bool> SaveEnrollData(CancellationToken token = default)
        {
            try
            {
                // The enrollment string is encoded as ASCII, so characters outside that range
                // become '?' in the stored bytes.
                byte[] serializeObj = new ASCIIEncoding().GetBytes(await GetStrEnrollDatasAsync(token));
                using (var con = new SqlConnection(
                PacketParser.Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid)))
                using (var cmd = new SqlCommand("sp_Person_SaveEnrollData", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    //===============================================
                    cmd.Parameters.AddWithValue("ID", Id);
                    // The byte array is inferred as a binary parameter, unlike the other overload,
                    // which sends a JSON string.
                    cmd.Parameters.AddWithValue("serializeObj", serializeObj);
                    //==============================================
                    await con.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    con.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Unlike the overload above, this one uses the given contextGuid instead of the cache's,
        /// and takes each person's key from the item's PersonId.
        /// </summary>
        public async Task<bool> SaveEnrollData(List<EnrollData> enrollDataList, string contextGuid, CancellationToken token = default)
        {
            try
            {

                using (var con = new SqlConnection(
                PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    //===============================================
                    await con.OpenAsync(token);
                    // One open connection and one command serve every item; for an empty list no
                    // procedure runs, but the log entry below is still written.
                    foreach (var enrollData in enrollDataList)
                    {
                        // Clearing is needed because the same command is reused; without it, each
                        // pass would add a duplicate ID and serializeObj.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("ID", enrollData.PersonId);

                        // Each item is sent as indented JSON text, not as ASCII bytes as in the
                        // other overload.
                        string serializeObj = JsonConvert.SerializeObject(enrollData, Formatting.Indented);
                        cmd.Parameters.AddWithValue("serializeObj", serializeObj);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    // A single log entry covers the whole list, written only after all rows
                    // succeed; if a row fails, earlier rows stay saved and nothing is logged.
                    await LogUsers.RegisterNewLogAsync<List<EnrollData>>(contextGuid, "[ذخیره اطلاعات اثر انگشت تعدادی از پرسنل] : ", "Personnel.PersonnelSaveEnrollData", enrollDataList, "");

                    con.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task SendToServerAsync(string contextGuid, CancellationToken token = default)
        {
            // The builder gathers trace text that is handed to the sender.
            var datalogText = new StringBuilder();
            datalogText.AppendLine($"in {DateTime.Now} method SendToServerAsync");
            try
            {
                var settings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                // The null-conditional chain means missing settings or keys pass null credentials
                // on rather than throwing here.
                var userName = settings?.WebServiceKey?.NPACCUserName;
                var passWord = settings?.WebServiceKey?.NPACCPassword;
                // The window runs from three months before now to seven days after now.
                var start = DateTime.Now.AddMonths(-3);
                var end = DateTime.Now.AddDays(7);

                // The token is not passed here, so it only affects loading settings.
                await Person.SendWebPersonToServerAsync(datalogText, 
                userName, passWord, contextGuid, this, start, end);

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// The field is static, so it is shared by every context that calls StartSendToServerTask;
        /// a new call cancels the loop started by the previous one.
        /// </summary>
        private static CancellationTokenSource _sendPersonsTokenSource;
        public static async Task StartSendToServerTask(string contextGuid, CancellationToken baseToken)
        {
            _sendPersonsTokenSource?.Cancel();
            // The source is linked, so this loop stops when baseToken is cancelled or when a later
            // call cancels this source.
            _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
            var token = _sendPersonsTokenSource.Token;

            while (!token.IsCancellationRequested)
            {
                try
                {
                    try
                    {
                        // The wait comes first, so nothing is sent when the loop starts.
                        await Task.Delay(TimeSpan.FromMinutes(30), token);

                        var cache = ClsCache.GetCache(contextGuid);
                        // Sending happens only while buffering is enabled and the buffer login
                        // succeeded; the null-conditional checks treat a missing cache or login
                        // state as not ready.
                        if (cache?.BufferEnable == true && cache.BufferLoginState?.Status == EnLoginResult.Success)
                        {
                            // The token is checked again because time may pass between the delay
                            // and this point.
                            if (token.IsCancellationRequested) return;
                            // The cache's BufferCancellationToken is used rather than the loop
                            // token, so cancelling the loop does not interrupt a send already in
                            // progress.
                            await SendWebPersonToServerAsync_(contextGuid, cache.BufferCancellationToken);
                        }
                        else
                        {
                            // Continue still runs the finally block, so an idle pass also waits
                            // the extra five minutes.
                            continue;
                        }
                    }
                    catch (OperationCanceledException) { return; }
                    catch (Exception exception) { Log.Error(exception, ""); }
                }
                finally
                {
                    // This delay runs in finally, so it also runs before the method returns on
                    // cancellation and after an error. It takes no token, so stopping can lag by up to five
                    // minutes, and a normal pass waits 30 + 5 minutes between sends.
                    await Task.Delay(TimeSpan.FromMinutes(5));
                }
            }
        }

        //===================================================================

    }
}
