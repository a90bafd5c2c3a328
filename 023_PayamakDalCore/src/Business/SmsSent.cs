/*
 * Reads and writes sent-SMS records in SQL Server through SqlClient. Stored procedures handle the
 * single-row, full-list, guid, status-count, today-count and referenced-id reads and saving.
 * Hand-built text queries handle filtered search, counting and soft deletion. Reads that return
 * SMS records map each row through LoadData, and each public method opens its own connection from
 * the given connection string, so no connection or state is shared between calls. On failure the
 * public methods clear all connection pools, hand the exception to WebErrorLog and rethrow.
 * SaveAsync and DeleteListAsync instead record the exception in the result object they return.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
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

    /// <summary>
    /// Extends BaseSmsSent with static data-access methods only; the instances it creates are
    /// handed back typed as BaseSmsSent.
    /// </summary>
    public class SmsSent : PacketParser.Payamak.Entities.BaseSmsSent
    {
        /// <summary>
        /// Builds one SmsSent from the reader's current row, so the caller must already have
        /// advanced the reader with ReadAsync. A DBNull column leaves its property at the default,
        /// and properties such as FixedMessage or DateM are never set here. The reader indexer
        /// throws if a named column is absent, so every procedure or view feeding this method must
        /// return all nine columns read below.
        /// </summary>
        static SmsSent LoadData(SqlDataReader dr)
        {
            try
            {
                var item = new SmsSent();

                // The (int) cast here and the (bool) cast below unbox the column value, so the
                // stored types must be exactly int and bit or an InvalidCastException is raised.
                if (dr["ID"] != DBNull.Value) item.ID = (int)dr["ID"];
                if (dr["SendDateM"] != DBNull.Value) item.SendDateM = (DateTime)dr["SendDateM"];

                // The value is unboxed straight to the enum, which only succeeds when the stored
                // type matches DeliveryStatus's underlying type.
                if (dr["DeliveryST"] != DBNull.Value) item.DeliverySt = (DeliveryStatus)dr["DeliveryST"];

                if (dr["DeliveryRequested"] != DBNull.Value) item.DeliveryRequested = (bool)dr["DeliveryRequested"];
                if (dr["RefrencedIDs"] != DBNull.Value) item.RefrencedIds = dr["RefrencedIDs"].ToString();
                
                // The generic RStr2 and RStr3 columns carry the sender number and the referenced
                // account id, the same columns SaveAsync writes them to.
                if (dr["RStr2"] != DBNull.Value) item.SenderNumber = dr["RStr2"].ToString();
                if (dr["RStr3"] != DBNull.Value) item.RefrenseAccountId = dr["RStr3"].ToString();

                if (dr["Number"] != DBNull.Value) item.Number = dr["Number"].ToString();
                if (dr["Message"] != DBNull.Value) item.Message = dr["Message"].ToString();
                
                return item;
            }
            catch (Exception ex)
            {
                // A mapping error clears all pooled connections, is passed to WebErrorLog and is
                // rethrown unchanged, so the calling read method's own catch block handles and
                // logs it a second time.
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<PacketParser.Payamak.Entities.BaseSmsSent> GetAsync(string connectionString, int id, CancellationToken token = default)
        {
            try
            {
                PacketParser.Payamak.Entities.BaseSmsSent ret = null;
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // Opening is bounded by its own 60-second timeout token, independent of the
                    // caller's token, which only governs executing and reading.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand("[sp_SMSSent_SelectRow]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", id);

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is mapped; when the procedure returns no row the
                            // method returns null rather than throwing.
                            if (await dr.ReadAsync(token))
                            {
                                ret = LoadData(dr);
                            }
                            cn.Close();
                            return ret;
                        }
                    }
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
        /// Returns every row the procedure yields in the procedure's order; an empty result gives
        /// an empty list, never null.
        /// </summary>
        public static async Task<List<PacketParser.Payamak.Entities.BaseSmsSent>> GetAllAsync(string connectionString, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand("[sp_SMSSent_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            List<PacketParser.Payamak.Entities.BaseSmsSent> ret = new List<PacketParser.Payamak.Entities.BaseSmsSent>();
                            while (await dr.ReadAsync(token))
                            {
                                ret.Add(LoadData(dr));
                            }
                            cn.Close();
                            return ret;
                        }
                    }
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
        /// The guid goes to the procedure as a parameter, so the filtering happens on the database
        /// side.
        /// </summary>
        public static async Task<List<PacketParser.Payamak.Entities.BaseSmsSent>> GetAllByRefrenceGuidAsync(string connectionString, Guid refrenceGuid, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand("[sp_SMSSent_SelectAllByRefrenceGuid]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@RefrenceGuid", refrenceGuid);

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            List<PacketParser.Payamak.Entities.BaseSmsSent> ret = new List<PacketParser.Payamak.Entities.BaseSmsSent>();
                            while (await dr.ReadAsync(token))
                            {
                                ret.Add(LoadData(dr));
                            }
                            cn.Close();
                            return ret;
                        }
                    }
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
        /// Returns a map from delivery-status code to the row count the procedure reports for it.
        /// </summary>
        public static async Task<Dictionary<short, long>> GetAllCountDeliverStatus(string connectionString, CancellationToken token = default)
        {
            try
            {
                Dictionary<short, long> keyValuePairs = new Dictionary<short, long>();
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand("sp_SMSSent_CountStausDeliveryST", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                // Both columns are read as text and parsed, with 0 passed as the
                                // second argument of each parse. Dictionary.Add throws on a
                                // repeated key, so two rows yielding the same status code end in
                                // the catch block and are rethrown.
                                keyValuePairs.Add(
                                    PacketParser.Utilities.ParseToShort(dr["DeliveryST"].ToString(), 0), 
                                    PacketParser.Utilities.ParseToLong(dr["DeliverySTCount"].ToString(), 0)
                                    );
                            }

                            dr.Close();
                            cn.Close();
                            return keyValuePairs;
                        }
                    }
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
        /// Filtered search over ViewSMSSent. number and message must not be null because SqlQuery
        /// calls Trim on both, while senderNumber and either date may be null.
        /// </summary>
        public static async Task<List<PacketParser.Payamak.Entities.BaseSmsSent>> GetAllAsync(string connectionString
            , string number, DeliveryStatus? deliverySt, string message, string senderNumber
            , DateTime? date1, DateTime? date2, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    // The query text holds only the conditions for the filters given, and every
                    // value travels as a parameter.
                    var sqlQ = SqlQuery(number, deliverySt, message, senderNumber, date1, date2);
                    using (SqlCommand cmd = new SqlCommand(sqlQ, cn) { CommandType = CommandType.Text })
                    {
                        // Each date is added only when present, but SqlQuery uses them only when
                        // both are given, so a lone date has no effect on the results.
                        if (date1.HasValue) cmd.Parameters.AddWithValue("@Date1", date1);
                        if (date2.HasValue) cmd.Parameters.AddWithValue("@Date2", date2);
                        // The status is sent as its short code.
                        if (deliverySt.HasValue) cmd.Parameters.AddWithValue("@DeliveryST", (short)deliverySt.Value);
                        // @Message and @Number are always added even when SqlQuery leaves them out
                        // of the text; the server ignores a parameter the text does not reference.
                        cmd.Parameters.AddWithValue("@Message", message);
                        cmd.Parameters.AddWithValue("@Number", number);
                        // A null sender number is sent as DBNull.Value.
                        cmd.Parameters.AddWithValue("@RStr2", (object)senderNumber ?? DBNull.Value);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            List<PacketParser.Payamak.Entities.BaseSmsSent> res = new List<PacketParser.Payamak.Entities.BaseSmsSent>();
                            while (await dr.ReadAsync(token))
                            {
                                res.Add(LoadData(dr));
                            }
                            cn.Close();

                            return res;
                        }
                    }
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
        /// Passes every field to sp_SMSSent_Save and stores the integer the procedure returns in
        /// res.value. Errors are not rethrown but logged and added to the result, so callers must
        /// inspect the returned object rather than rely on an exception.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string connectionString, PacketParser.Payamak.Entities.BaseSmsSent item, CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_SMSSent_Save", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", item.ID);
                        cmd.Parameters.AddWithValue("@Message", item.Message);
                        cmd.Parameters.AddWithValue("@Number", item.Number);
                        cmd.Parameters.AddWithValue("@FixMessage", item.FixedMessage);
                        cmd.Parameters.AddWithValue("@DateM", item.DateM);
                        cmd.Parameters.AddWithValue("@DateSH", item.DateSH);
                        cmd.Parameters.AddWithValue("@CustomerID", item.CustomerId);
                        cmd.Parameters.AddWithValue("@CustomerName", item.CustomerName);
                        cmd.Parameters.AddWithValue("@RStr1", item.RefrencedID);
                        cmd.Parameters.AddWithValue("@RStr2", item.SenderNumber);
                        // The account id passes through PacketParser.Text.FixString before
                        // storing, while RStr4 is always written as an empty string.
                        cmd.Parameters.AddWithValue("@RStr3", PacketParser.Text.FixString(item.RefrenseAccountId));
                        cmd.Parameters.AddWithValue("@RStr4", "");
                        // RStr5 holds the guid as text, or an empty string when it is null or
                        // Guid.Empty.
                        cmd.Parameters.AddWithValue("@RStr5", item.RefrenceGuid != null && item.RefrenceGuid != Guid.Empty ? item.RefrenceGuid.ToString() : "");
                        cmd.Parameters.AddWithValue("@DeliveryRequested", item.DeliveryRequested);
                        cmd.Parameters.AddWithValue("@DeliveryST", item.DeliverySt);
                        cmd.Parameters.AddWithValue("@RefrencedIDs", item.RefrencedIds);
                        cmd.Parameters.AddWithValue("@SendDateM", item.SendDateM);
                        cmd.Parameters.AddWithValue("@SendDateSH", item.SendDateSh);
                        cmd.Parameters.AddWithValue("@ST", item.ST);
                        // Unlike the other methods, opening here uses the caller's token instead
                        // of a fixed 60-second one.
                        await cn.OpenAsync(token);
                        // The cast requires the scalar (first column of the first row) to be an
                        // int. A null or any other type throws and is caught below, and res.value
                        // is then never assigned by this method.
                        res.value = (int)await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                    }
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

        /// <summary>
        /// Soft-deletes: each listed id has its ST flag set to false rather than the row being
        /// removed, which is why CountAsync's ST='True' filter leaves such rows out.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteListAsync(string connectionString, List<int> list, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns the empty result at once without opening a
                // connection.
                if (list?.Any() != true) return res;

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("UPDATE [SMSSent] SET [ST] = 'false' where ID=@ID", cn))
                    {
                        // One typed parameter is created once and its value replaced per id, so
                        // each id costs one round trip over the same open connection. There is no
                        // transaction, so if an update fails partway the ids before it stay
                        // updated and the rest are skipped.
                        cmd.Parameters.Add("@ID", SqlDbType.Int);

                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                        foreach (var item in list)
                        {
                            cmd.Parameters["@ID"].Value = item;
                            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        }
                        cn.Close();
                    }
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

        /// <summary>
        /// Counts only rows whose ST is true, which excludes rows DeleteListAsync has flagged.
        /// </summary>
        public static async Task<int> CountAsync(string connectionString, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = "Select Count(*) from  SMSSent Where ST='True'";

                        // Wrapping gives Select IsNull((Select Count(*) from  SMSSent Where
                        // ST='True'),0), so the scalar is always an int the cast below can unbox.
                        cmd.CommandText = "Select IsNull((" + cmd.CommandText + "),0)";
                       
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                       
                        int res = (int)await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<int> CountSentTodayMessagesAsync(string connectionString, string senderNumber, CancellationToken token = default)
        {
            try
            {
                // A token already cancelled on entry returns -1 without touching the database, so
                // callers must tell -1 apart from a real count. Cancellation after this point
                // surfaces as an exception instead.
                if (token.IsCancellationRequested) return -1;

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_SmsSent_Select_SentTodayMessages]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@SenderNumber", senderNumber);

                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                        // The procedure's scalar must be an int, or the cast throws and the
                        // exception is logged and rethrown.
                        int res = (int)await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return res;
                    }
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
        /// Returns, as long values, the first column of each row the procedure yields for the given
        /// account and count.
        /// </summary>
        public static async Task<List<long>> GetRefrensedIdsAsync(string connectionString, int accid, int count, CancellationToken token)
        {
            try
            {
                List<long> ret = new List<long>();
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[SP_SmsSent_RefrencedID]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                        // The parameters are added after opening but before execution, which is
                        // when they are sent.
                        cmd.Parameters.AddWithValue("AccountID", accid);
                        cmd.Parameters.AddWithValue("Count", count);

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                var val = dr.GetValue(0);
                                // Null, DBNull and values whose text does not parse as a long are
                                // skipped silently, so the list can be shorter than the number of
                                // rows read.
                                if (val != null && val != DBNull.Value && long.TryParse(val.ToString(), out long res))
                                {
                                    ret.Add(res);
                                }
                            }
                            cn.Close();
                            return ret;
                        }
                    }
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
        /// Builds the SELECT text for the filtered GetAllAsync from fixed condition fragments that
        /// reference parameters; no input value is written into the text itself.
        /// </summary>
        private static string SqlQuery(string number, DeliveryStatus? deliverySt, string message, string senderNumber,
            DateTime? date1, DateTime? date2)
        {
            try
            {
                string query = "Select * from [ViewSMSSent] ";
                string where = "";

                // The emptiness test uses the trimmed number, but the length checks below use the
                // untrimmed one.
                if (!string.IsNullOrEmpty(number.Trim()))
                {
                    // An 11-character number also matches stored numbers containing it without its
                    // first character, so 01234567890 also finds 1234567890. A 10-character number
                    // also matches with a leading 0 added, so 1234567890 finds 01234567890. Other
                    // lengths use a plain substring match.
                    if (number.Length == 11)
                    {
                        where = Where_Add(where, "Number like '%' + @Number + '%' or Number like '%' + SUBSTRING(@Number, 2, 10) + '%'");

                    }
                    else if (number.Length == 10)
                    {
                        where = Where_Add(where, "Number like '%' + @Number + '%' or Number like '%' + '0' + @Number + '%'");
                    }
                    else
                    {
                        where = Where_Add(where, "Number like '%' + @Number + '%'");
                    }
                }
                if (deliverySt.HasValue)
                {
                    where = Where_Add(where, "DeliveryST=@DeliveryST");
                }

                // The N'' literals keep the pattern Unicode so non-Latin message text can match.
                if (!string.IsNullOrEmpty(message.Trim())) where = Where_Add(where, "Message like N'%' + @Message + N'%'");
                // Sender numbers follow the same 11-character, 10-character and other-length rules
                // as number, applied to the RStr2 column. Here a null or empty value skips the
                // filter instead of throwing.
                if (!string.IsNullOrEmpty(senderNumber))
                {
                    if (senderNumber.Length == 11)
                    {
                        where = Where_Add(where, "RStr2 like '%' + @RStr2 + '%' or RStr2 like '%' + SUBSTRING(@RStr2, 2, 10) + '%'");

                    }
                    else if (senderNumber.Length == 10)
                    {
                        where = Where_Add(where, "RStr2 like '%' + @RStr2 + '%' or RStr2 like '%' + '0' + @RStr2 + '%'");
                    }
                    else
                    {
                        where = Where_Add(where, "RStr2 like '%' + @RStr2 + '%'");
                    }
                }

                // The date range applies only when both ends are given, and BETWEEN includes both
                // @Date1 and @Date2.
                if (date1.HasValue && date2.HasValue)
                {
                    where = Where_Add(where, "DateM between @Date1 and @Date2");
                }


                // Results come newest first by SendDateM, with DateM breaking ties, whether or not
                // any filter was applied.
                if (!string.IsNullOrEmpty(where))
                {
                    query += " where " + where + " order by [SendDateM] desc , [DateM] desc";
                }
                else
                {
                    query += " order by [SendDateM] desc , [DateM] desc";
                }

                return query;

            }
            catch (Exception ex)
            {
                // SqlQuery and Where_Add log and rethrow but do not clear connection pools, as
                // neither opens a connection.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Appends a condition inside its own parentheses so an OR within it cannot bind across the
        /// ANDs. For example, an empty where plus A gives ( A ), and then adding B gives ( A ) and
        /// ( B ).
        /// </summary>
        private static string Where_Add(string where, string newCondition)
        {
            try
            {
                if (string.IsNullOrEmpty(where))
                {
                    return " ( " + newCondition + " ) ";
                }
                else
                {
                    return where + " and ( " + newCondition + " ) ";
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }


    }

}
