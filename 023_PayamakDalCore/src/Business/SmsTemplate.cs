/*
 * Reads and writes SMS template rows in SQL Server through stored procedures, with one static
 * method per operation, and each call opens its own connection from the given connection string.
 * The two read methods build one BaseSmsTemplate per result row through LoadData, and they log and
 * rethrow any failure. SaveAsync and DeleteAsync also log failures, but they return the exception
 * inside a ReturnedSaveFuncInfo instead of throwing. Each public method's catch block clears all
 * SqlClient connection pools before logging.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDalCore.Business
{
    public class SmsTemplate
    {

        /// <summary>
        /// Returns every row produced by the select-all procedure, in reader order, and an empty
        /// list when there are none.
        /// </summary>
        public static async Task<List<BaseSmsTemplate>> GetAllAsync(string connectionString, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllAsync), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\GSMService\PayamakDalCore\Business\SmsTemplate.cs", 60_000);
            try
            {
                var ret = new List<BaseSmsTemplate>();
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSTemplate_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // The open is cancelled after 60 seconds or when the caller's token fires,
                    // whichever comes first; executing and reading use only the caller's token.
                    await cn.OpenAsync(CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource(60_000).Token, token).Token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token))
                    {
                        ret.Add(LoadData(dr));
                    }
                    cn.Close();
                    return ret;
                }
            }
            catch (Exception ex)
            {
                // After the pools are cleared and the error logged, the original exception is
                // rethrown unchanged.
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Returns null when no row matches the id, and maps only the first row if the procedure
        /// returns several.
        /// </summary>
        public static async Task<BaseSmsTemplate> GetAsync(string connectionString, int id, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetAsync), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\GSMService\PayamakDalCore\Business\SmsTemplate.cs", 60_000);
            try
            {
                BaseSmsTemplate ret = null;
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMSTemplate_SelectRow]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    await cn.OpenAsync(CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource(60_000).Token, token).Token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        ret = LoadData(dr);
                    }
                    cn.Close();
                    return ret;
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Maps the reader's current row by column name. The direct casts throw
        /// InvalidCastException if an int, DateTime or bool column holds DBNull; that exception is
        /// logged here and then logged again by the calling method's catch, because it is rethrown.
        /// </summary>
        static BaseSmsTemplate LoadData(SqlDataReader dr)
        {
            try
            {
                return new BaseSmsTemplate
                {
                    Id = (int)dr["id"],
                    Title = dr["title"].ToString(),
                    Content = dr["Content"].ToString(),
                    Count = (int)dr["Count"],
                    DateRegister = (DateTime)dr["DateRegister"],
                    EndSt = (int)dr["EndSt"],
                    GroupName = dr["GroupName"].ToString(),
                    Status = (bool)dr["Status"],
                    TopSt = (int)dr["TopSt"],
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// An Id of 0 inserts a new row and any other Id updates the row with that Id; failures
        /// come back in the result rather than as exceptions.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, BaseSmsTemplate item, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Title", item.Title);
                    cmd.Parameters.AddWithValue("@Content", item.Content);
                    cmd.Parameters.AddWithValue("@DateRegister", item.DateRegister);
                    // The same date is sent a second time after conversion by
                    // PacketParser.Calendar.MiladiToCalture.
                    cmd.Parameters.AddWithValue("@DateregisterPersian", PacketParser.Calendar.MiladiToCalture(item.DateRegister));
                    cmd.Parameters.AddWithValue("@GroupName", item.GroupName);
                    cmd.Parameters.AddWithValue("@Count", item.Count);
                    cmd.Parameters.AddWithValue("@TopST", item.TopSt);
                    cmd.Parameters.AddWithValue("@EndST", item.EndSt);
                    cmd.Parameters.AddWithValue("@Status", item.Status);
                    // Unlike the read methods, this open has no 60-second limit and uses only the
                    // caller's token.
                    await cn.OpenAsync(token);
                    // The procedure name is set here, after the shared parameters, because only
                    // the update call needs the extra @Id parameter.
                    if (item.Id == 0)
                    {
                        cmd.CommandText = "sp_SMSTemplate_Insert";
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.CommandText = "sp_SMSTemplate_Update";
                    }
                    // The affected-row count is discarded, so this method does not check how many
                    // rows changed.
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                // Callers must inspect the returned object for the recorded exception, since
                // nothing is thrown from here.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Deletes the row with the given id through the delete procedure, with the same
        /// log-and-return error handling as SaveAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string connectionString, int id, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_SMSTemplate_DeleteRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    await cn.OpenAsync(token);
                    // The affected-row count is ignored here as well, so an id with no matching
                    // row is not reported by this method.
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
