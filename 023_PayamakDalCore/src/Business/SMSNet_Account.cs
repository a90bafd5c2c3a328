/*
 * Reads and writes SMS sender accounts through SQL Server stored procedures, and LoadData turns
 * each result row into an SMSNet_Account. Each database method opens its own connection. On
 * failure it clears all connection pools and logs the exception. The single-row lookups then
 * rethrow, while the list, save and delete methods put the exception in their returned result
 * object instead. GetFactory and UpdateGsmAsync only build or change a GSM account in memory.
 * GetCreditAsync looks an account up by id and passes its stored token to PayamakClient to get the
 * remote credit.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Client;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDalCore.Business
{

    public class SMSNet_Account : BaseSmsNetAccount
    {
        /// <summary>
        /// Looks up one account by id. It returns null for an id of zero or below, and also when no
        /// row comes back. The one exception is id 10000: if no row is found, the method builds an
        /// in-memory GSM account instead.
        /// </summary>
        public static async Task<BaseSmsNetAccount> GetAsync(string connectionString, int id, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SMSNet_Account ret = null;
                if (id <= 0)
                    return ret;
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_SelectRow]", cn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Opening the connection uses its own 60-second timeout token, not the
                    // caller's token. The caller's token only covers running the command and
                    // reading rows.
                    await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Only the first row is read, even if the procedure returns more than one.
                        if (await dr.ReadAsync(token))
                        {
                            ret = LoadData(dr);
                        }
                        cn.Close();
                        dr.Close();

                        // With id 10000 and no row in the table, the caller gets a GSM account
                        // titled "gsm". Any other id with no row returns null.
                        if (ret == null && id == 10000)
                        {
                            return new SMSNet_Account()
                            {
                                Type = EnSmsSenderType.Gsm,
                                Description = "gsm",
                                Title = "gsm"
                            };
                        }
                        return ret;
                    }
                }
            }
            catch (Exception e2)
            {
                // The pools are cleared and the error logged before it is rethrown, so the caller
                // still sees the original exception.
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(e2);
                throw;
            }
        }
        /// <summary>
        /// Looks up one account by sender number. A null or empty number returns null without
        /// touching the database. Unlike the id overload, it has no special fallback account.
        /// </summary>
        public static async Task<BaseSmsNetAccount> GetAsync(string connectionString, string SenderNumber, CancellationToken token = default)
        {
            SMSNet_Account ret = null;
            try
            {
                if (string.IsNullOrEmpty(SenderNumber))
                {
                    return null;
                }
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_SelectRow_By_SenderNumber]", cn))
                {
                    cmd.Parameters.AddWithValue("SenderNumber", SenderNumber);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                        {
                            ret = LoadData(dr);
                        }
                        cn.Close();
                        dr.Close();

                        return ret;
                    }
                }
            }
            catch (Exception e2)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(e2);
                throw;
            }
        }
        /// <summary>
        /// Loads every row, then keeps only accounts whose St is 1. Errors are not thrown; they are
        /// added to the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>> GetAllAsync(string connectionString, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            // The list starts empty, so if nothing matches, value is an empty list rather than
            // null.
            ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>> ret = new() { value = [] };
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_SelectAll]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Here the caller's token also covers opening the connection, with no separate
                    // 60-second limit.
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            ret.value.Add(LoadData(dr));
                        }
                        cn.Close();
                        dr.Close();

                        // Filtering happens in memory after all rows are read. For example, rows
                        // with St values 1, 0 and 1 leave two accounts.
                        ret.value = ret.value
                                        ?.Where(q => q.St == 1)
                                        .ToList();
                    }
                }
            }
            catch (Exception e2)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(e2);
                ret.AddReturnedValue(e2);
            }
            return ret;
        }
        /// <summary>
        /// Sends every field of the item to the save procedure. Failures are logged and added to
        /// the returned result rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, BaseSmsNetAccount item, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_Save]", cn))
                {
                    cmd.Parameters.AddWithValue("Id", item.Id);
                    // A null username or password is sent as the text "-1", while the other
                    // nullable text fields are sent as DBNull.
                    cmd.Parameters.AddWithValue("Username", item.Username ?? "-1");
                    cmd.Parameters.AddWithValue("Password", item.Password ?? "-1");
                    cmd.Parameters.AddWithValue("Domain", (object)item.Domain ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("SenderNumber", (object)item.SenderNumber ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("ST", item.St);
                    cmd.Parameters.AddWithValue("Description", (object)item.Description ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("Title", (object)item.Title ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("Type", item.Type);
                    cmd.Parameters.AddWithValue("GsmCredit", item.GsmCrecit);
                    // A missing GsmUpdate is sent as DBNull; otherwise the stored time is passed
                    // through.
                    if (!item.GsmUpdate.HasValue)
                        cmd.Parameters.AddWithValue("GsmLastUpdate", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("GsmLastUpdate", item.GsmUpdate);
                    cmd.Parameters.AddWithValue("GsmMaxSend", item.GsmMaxSent);
                    // The send period is always sent as 1 day, whatever the item holds.
                    cmd.Parameters.AddWithValue("GsmSendPeriodDays", 1);
                    cmd.Parameters.AddWithValue("Token", (object)item.Token ?? DBNull.Value);
                    // MetaData is the account's JSON text; LoadData reads it back as it is.
                    cmd.Parameters.AddWithValue("MetaData", (object)item.MetaData ?? DBNull.Value);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                    // The scalar result is not read, so item.Id stays as it was passed in.
                    await cmd.ExecuteScalarAsync(token);
                    cn.Close();
                }
            }
            catch (Exception e2)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(e2);
                res.AddReturnedValue(e2);
            }
            return res;
        }
        /// <summary>
        /// Deletes the row with this id. Errors are added to the returned result instead of being
        /// thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string connectionString, int id, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_DeleteRow]", cn))
                {
                    cmd.Parameters.AddWithValue("Id", id);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    cn.Close();
                }
            }
            catch (Exception e2)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(e2);
                res.AddReturnedValue(e2);
            }
            return res;
        }
        /// <summary>
        /// Builds an unsaved GSM account from modem readings. Id is 0, and the credit text is
        /// converted to a decimal by Utilities.ParseToDecimal.
        /// </summary>
        public static SMSNet_Account GetFactory(string gsmSimNumber, string gsmsimCredit, int gsmSendedSmsCount, bool gsmPDUMode, bool onsending, bool isConnect, string Desciption)
        {
            try
            {
                var ret = new SMSNet_Account()
                {
                    Id = 0,
                    SenderNumber = gsmSimNumber,
                    GsmCrecit = Utilities.ParseToDecimal(gsmsimCredit),
                    GSMSendedSmsCount = gsmSendedSmsCount,
                    GSMPDUMode = gsmPDUMode,
                    GSM_On_Sendeng_Message = onsending,
                    GSM_Connection = isConnect,
                    Type = EnSmsSenderType.Gsm,
                    Description = Desciption
                };
                return ret;
            }
            catch (Exception e2)
            {
                WebErrorLog.Instance.StartLog(e2);
                throw;
            }
        }
        /// <summary>
        /// Overwrites the GSM fields on this instance and stamps GsmUpdate with the local time. The
        /// work is done synchronously and a completed task is returned. Nothing is written to the
        /// database here; SaveAsync stores the fields it sends.
        /// </summary>
        public Task UpdateGsmAsync(string gsmSimNumber, decimal gsmsimCredit, bool gsmPDUMode, bool onsending, bool isConnect, string gsmSignal)
        {
            try
            {
                this.SenderNumber = gsmSimNumber;
                this.GsmCrecit = gsmsimCredit;
                this.GSMPDUMode = gsmPDUMode;
                this.GSM_On_Sendeng_Message = onsending;
                this.GSM_Connection = isConnect;
                this.GSMSignal = gsmSignal;
                this.GsmUpdate = DateTime.Now;
                return Task.CompletedTask;
            }
            catch (Exception e2)
            {
                WebErrorLog.Instance.StartLog(e2);
                throw;
            }
        }
        /// <summary>
        /// Maps the current reader row to an account. The casts expect ID as int, GsmCredit as
        /// decimal, and GsmMaxSend and St as short. A null or differently typed value in any of
        /// these columns throws, and the exception is logged and rethrown.
        /// </summary>
        private static SMSNet_Account LoadData(SqlDataReader reader)
        {
            try
            {
                // Text columns read through ToString become an empty string when the database
                // value is null.
                var ret = new SMSNet_Account()
                {
                    Id = (int)reader["ID"],
                    Username = reader["Username"].ToString(),
                    Domain = reader["Domain"].ToString(),
                    Password = reader["Password"].ToString(),
                    Description = reader["Description"].ToString(),
                    SenderNumber = reader["SenderNumber"].ToString(),
                    GsmCrecit = (decimal)reader["GsmCredit"],
                    GsmUpdate = reader["GsmLastUpdate"] == DBNull.Value ? null : (DateTime)reader["GsmLastUpdate"],
                    GsmMaxSent = (short)reader["GsmMaxSend"],
                    Type = (EnSmsSenderType)reader["Type"],
                    St = (short)reader["St"],
                    Title = reader["Title"].ToString(),
                };
                // MetaData and Token are only set when the column holds a value, so a null column
                // leaves the property unset.
                if (reader["MetaData"] != DBNull.Value)
                    ret.MetaData = reader["MetaData"].ToString();
                if (reader["Token"] != DBNull.Value)
                    ret.Token = reader["Token"].ToString();
                return ret;
            }
            catch (Exception e2)
            {
                WebErrorLog.Instance.StartLog(e2);
                throw;
            }
        }


        /// <summary>
        /// Reads the remote credit for an account. If the id matches no account, the result keeps
        /// its default value of 0 and records no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<decimal>> GetCreditAsync(string connectionString, int accountId, CancellationToken inputToken)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                // The lookup is called without a cancellation token, so the only time limit is the
                // 60-second limit on opening the connection.
                var account = await GetAsync(connectionString, accountId);
                if (account == null)
                {
                    return ret;
                }
                // The credit is requested with the account's stored token, not its username and
                // password.
                var responsen = await PayamakClient.GetCreditAsync(account.Token);
                ret.value = responsen.Value;
            }
            catch (OperationCanceledException e2)
            {
                // A cancellation is recorded in the result but not written to the error log; every
                // other exception is both recorded and logged.
                ret.AddReturnedValue(e2);
            }
            catch (Exception e2)
            {
                ret.AddReturnedValue(e2);
                WebErrorLog.Instance.StartLog(e2);
            }
            return ret;
        }
    }
}
