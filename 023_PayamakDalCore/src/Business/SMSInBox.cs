/*
 * Stores and reads SMS inbox rows in SQL Server through stored procedures. The public SaveAsync
 * opens a connection and normalizes the number of a new item. When that number holds several
 * entries separated by semicolons, it saves one row per valid mobile number through the private
 * SaveAsync, which reuses one command and picks insert or update by the item's ID. GetAllAsync
 * maps every row of the select-all procedure through LoadData. Save errors are logged and returned
 * in ReturnedSaveFuncInfo, read errors are logged and rethrown, and connection strings are logged
 * with the password removed.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDalCore.Business
{
    public class SMSInBox : BaseSmsInBox
    {
        /// <summary>
        /// Database errors are not thrown; the result collects each row's outcome or the exception.
        /// On failure the connection pools are cleared so later calls open fresh connections.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, BaseSmsInBox item, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                using (SqlConnection cn = new(connectionString))
                {
                    await cn.OpenAsync(token);
                    // The command text stays empty here because the private SaveAsync sets the
                    // procedure name for each row.
                    using (SqlCommand cmd = new("", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        // Only new items are split; an existing item keeps its number and is
                        // updated as a single row.
                        if (item.ID == 0)
                        {
                            item.Number = Text.RemoveNoNumbers(Text.FixString(item.Number), ";");
                            // A semicolon left after normalizing means a list. For example, two
                            // mobiles joined by ';' give two inserted rows.
                            if (item.Number.Contains(";"))
                            {
                                var ss = Text.SplitString(item.Number, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                                foreach (var s in ss)
                                {
                                    var tmp = new WebTafsilNumbers(s);
                                    if (tmp.IsValid && tmp.Mobile)
                                    {
                                        // ID is reset before every save because the previous
                                        // insert wrote its new ID into item, which would turn the
                                        // next number into an update. After the loop, item.ID
                                        // holds the last inserted ID.
                                        item.ID = 0;
                                        res.AddReturnedValue(await SaveAsync(item, s, cmd, token));
                                    }
                                }
                                // Entries that are not valid mobiles are skipped without an error,
                                // so a list with none returns an empty result.
                                return res;
                            }
                            else
                                res.AddReturnedValue(await SaveAsync(item, item.Number, cmd, token));
                        }
                        else res.AddReturnedValue(await SaveAsync(item, item.Number, cmd, token));
                    }
                }
            }
            catch (Exception exp)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(exp, "connectionString:" + HidePassword(connectionString));
                res.AddReturnedValue(exp);
            }
            return res;
        }

        /// <summary>
        /// Unlike SaveAsync, failures here are rethrown to the caller after logging and clearing
        /// the pools.
        /// </summary>
        public static async Task<List<BaseSmsInBox>> GetAllAsync(string connectionString, CancellationToken token)
        {
            using (JaegerMonitor monitor = new())
            {
                try
                {
                    var ret = new List<BaseSmsInBox>();

                    using (SqlConnection cn = new(connectionString))
                    {
                        using (SqlCommand cmd = new("[sp_SMSInbox_SelectAll]", cn))
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            await cn.OpenAsync(token);
                            using (var dr = await cmd.ExecuteReaderAsync(token))
                            {
                                while (await dr.ReadAsync(token).ConfigureAwait(false))
                                {
                                    ret.Add(LoadData(dr));
                                }
                                cn.Close();
                                dr.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    SqlConnection.ClearAllPools();
                    WebErrorLog.Instance.StartLog(exp, "connectionString:" + HidePassword(connectionString));
                    throw;
                }

            }
        }


        /// <summary>
        /// Parameters are cleared first because the same command is reused for every number of a
        /// split item. An ID of zero or less inserts and takes the returned scalar as the new ID,
        /// or 0 if it is null or not an integer. Exceptions are returned, so the caller's loop
        /// continues with the next number.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsInBox item, string number, SqlCommand cmd, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("Message", item.Message);
                cmd.Parameters.AddWithValue("Number", number);
                cmd.Parameters.AddWithValue("FixMessage", item.FixMessage);
                cmd.Parameters.AddWithValue("DateM", item.DateM);
                cmd.Parameters.AddWithValue("DateSH", item.DateSH);
                cmd.Parameters.AddWithValue("CustomerID", item.CustomerID);
                cmd.Parameters.AddWithValue("CustomerName", item.CustomerName);
                cmd.Parameters.AddWithValue("RStr1", item.RStr1 ?? "");
                cmd.Parameters.AddWithValue("RStr2", item.RStr2 ?? "");
                cmd.Parameters.AddWithValue("RStr3", item.RStr3 ?? "");
                cmd.Parameters.AddWithValue("RStr4", item.RStr4 ?? "");
                cmd.Parameters.AddWithValue("RStr5", item.RStr5 ?? "");
                cmd.Parameters.AddWithValue("ST", item.ST);
                cmd.Parameters.AddWithValue("NetAccountId", item.NetAccountId);

                if (item.ID <= 0)
                {
                    cmd.CommandText = "sp_SMSInbox_Insert";
                    var m = await cmd.ExecuteScalarAsync(token);
                    int i = 0;
                    if (m != null) Int32.TryParse(m.ToString(), out i);
                    item.ID = i;
                }
                else
                {
                    // ID is added only for updates, after the shared parameters.
                    cmd.Parameters.AddWithValue("@ID", item.ID);
                    cmd.CommandText = "sp_SMSInbox_Update";
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Only six columns are read, and the SenderNumber column fills Number. A database null in
        /// a cast column throws an invalid cast, which is logged and rethrown.
        /// </summary>
        private static BaseSmsInBox LoadData(SqlDataReader Reader)
        {
            try
            {
                return new BaseSmsInBox
                {
                    DateM = (DateTime)Reader["DateM"],
                    ID = (int)Reader["ID"],
                    Message = Reader["Message"].ToString(),
                    Number = Reader["SenderNumber"].ToString(),
                    ST = (bool)Reader["ST"],
                    NetAccountId = (int)Reader["NetAccountId"]
                };
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
        }

        /// <summary>
        /// Removes the Password key before the string is logged. If the string cannot be parsed, an
        /// empty string is returned so the caller's catch block does not throw again.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                builder.Remove("Password");
                return builder.ConnectionString;
            }
            catch
            {
                return "";
            }
        }
    }
}
