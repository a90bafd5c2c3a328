/*
 * Reads and writes SMS outbox rows in SQL Server through stored procedures and plain SQL, using
 * static async methods that each open their own connection. NextMessageAsync hands out queued
 * messages one at a time: a static one-slot semaphore serializes callers, and the row is read
 * inside a transaction. SaveAsync and SaveRangeAsync split ';'-separated recipient lists into one
 * row per distinct valid mobile number, through a private SaveAsync that reuses one command for
 * every row. Apart from cancellation in NextMessageAsync, errors caught in the public methods
 * clear all connection pools and are logged with the password masked. The save, delete and
 * delivery methods return these errors in a result object, while the read methods rethrow them.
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
    /// Every member is static, so the semaphore and token below are shared by every caller in the
    /// process, not per instance.
    /// </summary>
    public class SmsOutBox : BaseSmsOutBox
    {
        /// <summary>
        /// Created with an initial count of 1 and a maximum of 1, so only one NextMessageAsync call
        /// at a time can run the select-next-row procedure. Releasing it more often than it was
        /// taken would throw SemaphoreFullException.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds the token source of the most recent public NextMessageAsync call, so the next call
        /// can cancel it.
        /// </summary>
        private static CancellationTokenSource _sendToken;
        public static Task<BaseSmsOutBox> NextMessageAsync(string connectionString, string senderNumber, EnSmsSenderType _type)
        {
            // A new call cancels the previous call's token. If that earlier call is still waiting
            // on the semaphore, its wait throws OperationCanceledException. An earlier call that
            // already holds the semaphore is unaffected, because it has switched to its own work
            // token.
            _sendToken?.Cancel();
            // The token expires after 60000 ms, which bounds the wait for the semaphore; once the
            // semaphore is held, the database work gets its own 60000 ms limit.
            _sendToken = new CancellationTokenSource(60000);
            return NextMessageAsync(connectionString, senderNumber, _type,_sendToken.Token);
        }
        private static async Task<BaseSmsOutBox> NextMessageAsync(string connectionString, string senderNumber, EnSmsSenderType _type, CancellationToken token)
        {
            // Tracks whether WaitAsync succeeded, so the finally block releases only a slot this
            // call actually took.
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Wait asynchronously until the semaphore becomes free
                await _semaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                using var workTokenSource = new CancellationTokenSource(60000);
                // From here on, the connection, reader and reads all use the fresh work token. The
                // caller's token no longer matters once the semaphore is held.
                token = workTokenSource.Token;
                BaseSmsOutBox ret = null;
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(token);
                    using (var transaction = cn.BeginTransaction())
                    {
                        // The select and the commit share one transaction. The work done by the
                        // procedure and its read therefore become permanent together, or are
                        // rolled back together on a reader failure.
                        using (SqlCommand cmd = new SqlCommand("[sp_SMSOutBox_SelectNextRow]", cn))
                        {
                            cmd.Transaction = transaction;
                            
                            // An empty sender number or the value "-1" leaves the @SenderNumber
                            // parameter out entirely, so the procedure is called with only @Type.
                            if (!string.IsNullOrEmpty(senderNumber) && senderNumber != "-1")
                            {
                                cmd.Parameters.AddWithValue("@SenderNumber", senderNumber);
                            }

                            // The enum is sent as a short, which matches the cast used for
                            // SchadulingType when saving.
                            cmd.Parameters.AddWithValue("@Type", (short)_type);
                            cmd.CommandType = CommandType.StoredProcedure;
                            try
                            {
                                using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                                {
                                    // Only the first row is read, so at most one message is
                                    // returned per call. If no row comes back, ret stays null and
                                    // the transaction is still committed.
                                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                                    {
                                        ret = LoadData(dr);
                                    }
                                    dr.Close();
                                }
                            }
                            catch (Exception)
                            {
                                // A failure while executing or reading rolls back before
                                // rethrowing. Control then reaches the outer catch, which logs it
                                // and clears the pools.
                                transaction.Rollback();
                                throw;
                            }
                            transaction.Commit();
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation, whether from the semaphore wait or the work token, propagates
                // without logging or clearing pools.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures clear every pooled connection in the process, not just this
                // connection string's pool, before logging and rethrowing.
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                throw;
            }
            finally
            {
                // A wait that was cancelled never took the slot. Releasing it anyway would raise
                // the count past the maximum of 1.
                if (semaphoreHasBeenTaken)
                {
                    _semaphore?.Release();
                }
            }
        }
        /// <summary>
        /// For a new item, res.value gets the ID of each row inserted. For an existing item (ID not
        /// 0), the row is updated and res.value stays empty.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<int>>> SaveAsync(string connectionString, BaseSmsOutBox item, CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<List<int>> res = new ReturnedSaveFuncInfoWithValue<List<int>>();
            res.value = new List<int>();
            try
            {
                // بدست اوردن شماره  خط اشتراک
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // The one connection and one command below are reused for every row saved from
                    // this item.
                    await cn.OpenAsync(token);

                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        #region " اگر شماره فرستنده پیامک پر نشده باشد "
                        if (item.ID == 0)
                        {
                            // A blank or whitespace-only sender number is filled from the sender
                            // number of the account given by item.AccountId.
                            if (string.IsNullOrEmpty(item.SenderNumber?.Trim()))
                            {
                                item.SenderNumber = (await SMSNet_Account.GetAsync(connectionString, item.AccountId)).SenderNumber;
                            }
                            // The number is normalised by the PacketParser.Text helpers, with ';'
                            // passed through so that a multi-recipient list can still be detected
                            // and split below.
                            item.Number = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(item.Number), ";");
                            if (item.Number.Contains(";"))
                            {
                                var arr = PacketParser.Text.SplitString(item.Number);
                                // Duplicates are dropped first. For example, "a;b;a" yields a and
                                // b, giving at most two inserts.
                                foreach (string number in arr.Distinct())
                                {
                                    // Entries that are not valid mobile numbers are skipped
                                    // silently and add nothing to res.value.
                                    var webTafsilNumber = new WebTafsilNumbers(number);
                                    if (webTafsilNumber.IsValid && webTafsilNumber.Mobile)
                                    {

                                        res.AddReturnedValue(await SaveAsync(item, number, cmd, token));
                                        // The private SaveAsync has just written the newly
                                        // inserted ID into item.ID, and that ID is recorded here.
                                        res.value.Add(item.ID);
                                        // ID must go back to 0 so that the next number is inserted
                                        // as its own row. Otherwise the private SaveAsync would
                                        // see ID > 0 and update the row just inserted. After the
                                        // loop, the caller's item is left with ID 0.
                                        item.ID = 0;

                                    }
                                }
                                // The multi-number path returns here. In the single-number path,
                                // by contrast, item.ID keeps the inserted ID.
                                return res;
                            }
                            else
                            {
                                var webTafsilNumber = new WebTafsilNumbers(item.Number);
                                if (webTafsilNumber.IsValid && webTafsilNumber.Mobile)
                                {
                                    var o = await SaveAsync(item, item.Number, cmd, token);
                                    res.AddReturnedValue(o);
                                    res.value.Add(item.ID);
                                }
                            }
                        }
                        else
                        {
                            // Existing rows are updated as they are. The number is neither
                            // normalised nor checked for being a mobile number on this path.
                            res.AddReturnedValue(await SaveAsync(item, item.Number, cmd, token));
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                // Errors outside the per-row saves (opening the connection, the account lookup,
                // splitting) end the whole call. Rows already inserted stay saved.
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// Applies the same per-item rules as SaveAsync to a list, over one shared connection and
        /// command, but does not report the inserted IDs.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string connectionString, List<BaseSmsOutBox> items, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result without opening a connection.
                if (items?.Any() != true) return res;
                // بدست اوردن شماره  خط اشتراک
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(token);
                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        foreach (BaseSmsOutBox item in items)
                        {
                            #region " اگر شماره فرستنده پیامک پر نشده باشد "
                            if (item.ID == 0)
                            {
                                if (string.IsNullOrEmpty(item.SenderNumber?.Trim()))
                                {
                                    // The account lookup runs once for each new item whose sender
                                    // number is blank, with no caching between items.
                                    item.SenderNumber = (await SMSNet_Account.GetAsync(connectionString, item.AccountId)).SenderNumber;
                                }
                                item.Number = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(item.Number), ";");
                                if (item.Number.Contains(";"))
                                {
                                    var arr = PacketParser.Text.SplitString(item.Number);
                                    foreach (string number in arr.Distinct())
                                    {
                                        var webTafsilNumber = new WebTafsilNumbers(number);
                                        if (webTafsilNumber.IsValid && webTafsilNumber.Mobile)
                                        {
                                            res.AddReturnedValue(await SaveAsync(item, number, cmd, token));
                                            // The reset lets the next recipient of the same item
                                            // insert a new row rather than update the previous
                                            // one.
                                            item.ID = 0;
                                        }
                                    }

                                    // Moves on to the next item once all of this item's recipients
                                    // have been saved.
                                    continue;
                                }
                                else
                                {
                                    var webTafsilNumber = new WebTafsilNumbers(item.Number);
                                    if (webTafsilNumber.IsValid && webTafsilNumber.Mobile)
                                    {

                                        res.AddReturnedValue(await SaveAsync(item, item.Number, cmd, token));
                                    }
                                }
                            }
                            else
                            {
                                // Rows that already have an ID are updated one by one in list
                                // order, through the same command.
                                res.AddReturnedValue(await SaveAsync(item, item.Number, cmd, token));
                            }
                            #endregion

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        public static async Task<int> CountAsync(string connectionString, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        // Counts only rows whose ST flag is true.
                        cmd.CommandText = "Select Count(*) from  smsOutBox Where ST='True'";
                        // Wrapping the count in ISNULL(...,0) keeps the scalar from ever being
                        // null, so the int cast below holds.
                        cmd.CommandText = "Select IsNull((" + cmd.CommandText + "),0)";
                        cmd.CommandType = CommandType.Text;
                        // Opening the connection is bounded by its own 60-second token,
                        // independent of the caller's token. The caller's token governs only the
                        // query.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        int ret = (int)await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                throw;
            }
        }

        /// <summary>
        /// Does not remove rows. Each listed ID has ST set to false and SentBoxID set to -1.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteListAsync(string connectionString, List<int> list, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (list?.Any() != true) return res;
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("UPDATE [SMSOutBox] SET [ST] = 'False' , SentBoxID = -1 where ID=@ID", cn))
                    {
                        // One typed parameter is created once and only its value changes for each
                        // ID, so the statement is reused across the loop.
                        cmd.Parameters.Add("@ID", SqlDbType.Int);


                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        // Each ID is updated separately, outside any transaction. If the loop
                        // fails partway through, the earlier IDs stay updated and the error is
                        // returned in res. A duplicate ID is simply updated twice.
                        foreach (int id in list)
                        {

                            cmd.Parameters["@ID"].Value = id;
                            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);

                        }
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// Sets DeliveryST on every SMSSent row whose RefrencedIDs value matches. If no row
        /// matches, nothing changes and no error is reported.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(string connectionString, int deliverySt, long refrencedId, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("UPDATE [SMSSent] SET [DeliveryST] = @DeliveryST where RefrencedIDs = @RefrencedIDs", cn))
                    {
                        cmd.Parameters.AddWithValue("@DeliveryST", deliverySt);
                        // The long ID is compared as text, because it is passed to RefrencedIDs as
                        // its string form.
                        cmd.Parameters.AddWithValue("@RefrencedIDs", refrencedId.ToString());
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// Each filter date is sent as text covering a whole day: date1 starts at midnight, and
        /// date2 runs to the last second of its day.
        /// </summary>
        public static async Task<List<BaseSmsOutBox>> GetAllAsync(string connectionString, CancellationToken token, DateTime? date1, DateTime? date2, bool st)
        {
            using IDisposable tracing = new JaegerMonitor("GetAllAsync");
            try
            {
                List<BaseSmsOutBox> ret = new List<BaseSmsOutBox>();
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_SMSOutBox_SelectAll]", cn))
                    {
                        if (date1 != null)
                        {
                            // Built without zero padding. For example, month 3, day 7 becomes
                            // "<year>/3/7 0:0:0". A null date leaves the parameter out.
                            cmd.Parameters.AddWithValue("@Date1", date1.Value.Date.Year + "/" + date1.Value.Date.Month + "/" + date1.Value.Date.Day + " 0:0:0");
                        }
                        if (date2 != null)
                        {
                            // Using 23:59:59 makes rows from any time on the end day fall inside
                            // the range.
                            cmd.Parameters.AddWithValue("@Date2", date2.Value.Date.Year + "/" + date2.Value.Date.Month + "/" + date2.Value.Date.Day + " 23:59:59");
                        }
                        cmd.Parameters.AddWithValue("@st", st);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                // Every row returned by the procedure is mapped through LoadData,
                                // so one row with a bad value makes the whole call throw.
                                ret.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                throw;
            }
        }
        /// <summary>
        /// Returns each distinct scheduling date among pending rows (ST true) exactly once, in the
        /// text form the database returns, sorted by the database.
        /// </summary>
        public static async Task<List<string>> LoadDataAsync(string connectionString, CancellationToken token = default)
        {
            try
            {
                List<string> str = new List<string>();
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SELECT distinct [ScadulingDateSH] as DateSH FROM [SMSOutBox] where [ST]='true' order by ScadulingDateSH", cn))
                    {
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                // The column is read through its alias DateSH and turned into text
                                // with ToString.
                                str.Add(dr["DateSH"].ToString());
                            }

                            dr.Close();
                            cn.Close();
                            return str;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                throw;
            }
        }
        public static async Task<int> SelectAccountIdAsync(string connectionString, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SP_OutBox_SelectaccountID", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        // The scalar is turned into text and parsed, so the call accepts any
                        // numeric column type the procedure returns.
                        int ret = int.Parse((await cmd.ExecuteScalarAsync(token)).ToString());
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                throw;
            }

        }

        /// <summary>
        /// Runs the insert or update for one row on a command the caller owns. Errors are caught
        /// and returned rather than thrown, so the caller's loops go on to the next number.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsOutBox item, string number, SqlCommand cmd, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The command is reused across rows, so the previous row's parameters must be
                // cleared first, including any @Id left over from an update.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("Message", item.Message);
                cmd.Parameters.AddWithValue("number", number);
                cmd.Parameters.AddWithValue("FixMessage", item.FixedMessage);
                cmd.Parameters.AddWithValue("DateM", item.DateM);
                cmd.Parameters.AddWithValue("DateSH", item.DateSH);
                cmd.Parameters.AddWithValue("CustomerId", item.CustomerId);
                cmd.Parameters.AddWithValue("CustomerName", item.CustomerName);
                // RStr1 carries the Delivery value as text. RStr2 and RStr4 are always sent empty.
                cmd.Parameters.AddWithValue("RStr1", item.Delivery.ToString());
                cmd.Parameters.AddWithValue("RStr2", "");
                cmd.Parameters.AddWithValue("RStr3", PacketParser.Text.FixString(item.RefrenceAccountId));
                cmd.Parameters.AddWithValue("RStr4", "");
                cmd.Parameters.AddWithValue("RStr5", item.Rstr5 ?? "");
                
                cmd.Parameters.AddWithValue("SchadulingDateM", item.SchadulingM);
                cmd.Parameters.AddWithValue("ScadulingDateSH", item.SchadulingSh);
                cmd.Parameters.AddWithValue("SchadulingType", (short)item.SchadulingType);
                cmd.Parameters.AddWithValue("Priority", item.Priority);
                cmd.Parameters.AddWithValue("DraftID", item.DraftId);
                cmd.Parameters.AddWithValue("SentBoxID", item.SentBoxId);
                cmd.Parameters.AddWithValue("DeletedItemsID", item.DeletedItemsId);
                cmd.Parameters.AddWithValue("ST", item.ST);
                cmd.Parameters.AddWithValue("SenderNumber", PacketParser.Text.FixString(item.SenderNumber));
                cmd.Parameters.AddWithValue("RefrencedID", item.RefrencedId);
                cmd.Parameters.AddWithValue("AccountID", item.AccountId);
                cmd.Parameters.AddWithValue("Guid", item.Guid);
                // Rows with an ID of 0 or below are inserted, and the procedure's scalar result
                // becomes the new ID.
                if (item.ID <= 0)
                {
                    cmd.CommandText = "sp_SMSOutBox_Insert";
                    object o = await cmd.ExecuteScalarAsync(token);
                    // A null result becomes "0", and a result that does not parse as an int also
                    // leaves value at 0. Either way item.ID is set to 0.
                    int.TryParse(o == null ? "0" : o.ToString(), out var value);
                    item.ID = value;
                }
                else
                {
                    // Only the update path sends an ID, after all the shared parameters.
                    cmd.Parameters.AddWithValue("@Id", item.ID);
                    cmd.CommandText = "sp_SMSOutBox_Update";
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                // Logged with an empty context, because this method has no connection string to
                // mask.
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Maps the reader's current row to a BaseSmsOutBox. The columns cast directly in the
        /// initializer throw InvalidCastException if they hold DBNull.
        /// </summary>
        private static BaseSmsOutBox LoadData(SqlDataReader Reader)
        {
            try
            {
                BaseSmsOutBox ret = new BaseSmsOutBox()
                {
                    DateM = (DateTime)Reader["DateM"],
                    ID = (int)Reader["ID"],
                    Message = Reader["Message"].ToString(),
                    Number = Reader["Number"].ToString(),
                    SenderNumber = Reader["SenderNumber"].ToString(),
                    Priority = (short)Reader["Priority"],
                    TryCount = (int)Reader["TryCount"],
                    NextTry = (DateTime)Reader["NextTry"]
                };
                // DeletedItemsID, Rstr5 and Guid are checked for DBNull, so null values leave
                // those properties at their defaults.
                if (Reader["DeletedItemsID"] != DBNull.Value) ret.DeletedItemsId = (int)Reader["DeletedItemsID"];
                ret.ST = (bool)Reader["ST"];
                ret.AccountId = (int)Reader["AccountId"];
                // DBNull.ToString() gives an empty string, so a null SentBoxID is skipped. A
                // non-empty value is parsed as an int.
                if (!string.IsNullOrEmpty(Reader["SentBoxID"].ToString())) ret.SentBoxId = int.Parse(Reader["SentBoxID"].ToString());
                if (Reader["Rstr5"] != DBNull.Value) ret.Rstr5 = Reader["Rstr5"].ToString();
                if (Reader["Guid"] != DBNull.Value) ret.Guid = (Guid)Reader["Guid"];
                return ret;
            }
            catch (Exception ex)
            {
                // Mapping errors are logged and rethrown, which aborts the caller's read loop.
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        public static async Task<int> GetSmsInQueueCountAsync(string connectionString, CancellationToken token)
        {
            using IDisposable tracing = new JaegerMonitor("GetSmsInQueueCountAsync");
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("[sp_SMSOutBox_GetSmsInQueueCount]", cn){ CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    object o = await cmd.ExecuteScalarAsync(token).ConfigureAwait(false);
                    // A null scalar counts as 0. Any other value is cast straight to int.
                    var count = o == null ? 0 : (int)o;
                    cn.Close();
                    // Every successful call also writes an informational log entry with the count,
                    // the masked connection string and the current local time.
                    WebErrorLog.ErrorLogInstance.Information($"exec sp_SMSOutBox_GetSmsInQueueCount result:{count}\r\n" +
                        $"SqlConnection:{MaskConnectionString(connectionString)}\r\n" +
                        $"{DateTime.Now}");

                    return count;
                }
            }
            catch (Exception ex)
            {
                SqlConnection.ClearAllPools();
                WebErrorLog.Instance.StartLog(ex, $"connectionString:{MaskConnectionString(connectionString)}");
                throw;
            }
        }

        /// <summary>
        /// Produces the connection string for logs, with any password replaced by "*****".
        /// </summary>
        private static string MaskConnectionString(string connectionString)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                if (!string.IsNullOrEmpty(builder.Password)) builder.Password = "*****";
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                // A string that SqlConnectionStringBuilder cannot parse is logged as empty, so
                // masking never throws inside a catch block.
                return "";
            }
        }
    }
}
