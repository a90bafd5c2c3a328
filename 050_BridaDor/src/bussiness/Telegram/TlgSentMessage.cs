/*
 * Records which Telegram chat and message id belong to a Guid, kept both in a shared timed cache
 * and in the Telegram database. GetAsync answers from the cache first and falls back to a
 * stored-procedure read, whose constructor puts the loaded row into the cache. SaveAsync refreshes
 * the cache entry and then writes the row. Both methods hold the same per-Guid semaphore from
 * _lock, so a read and a save for one Guid never overlap. Failures are returned inside
 * ReturnedSaveFuncInfo objects and logged, not thrown.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness.Telegram
{
    public class TlgSentMessage
    {
        /// <summary>
        /// Hands out one SemaphoreSlim per string key; SaveAsync and GetAsync key it by the Guid's
        /// string form.
        /// </summary>
        private static BaseLocks _lock = new BaseLocks(60);
        public Guid Guid { get; set; }
        //-------------
        public Int64 ChatId { get; set; } = 0;
        public Int32 MessageId { get; set; } = 0;
        /// <summary>
        /// Defaults to the moment the instance is created; a stored Modified value replaces it when
        /// loaded.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public TlgSentMessage(Guid guid, Int64 chatId, Int32 messageId, DateTime modified)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                this.Guid = guid;
                this.ChatId = chatId;
                this.MessageId = messageId;
                this.Modified = modified;
            }
        }
        public TlgSentMessage() { }
        //--------------------
        static TimingCache<Guid, TlgSentMessage> _buffer = new TimingCache<Guid, TlgSentMessage>("context", new TlgSentMessageMapper(), 300);

        //--------------------
        public TlgSentMessage(SqlDataReader dr)
        {
            // LoadData is async void, so this constructor returns once LoadData reaches its first
            // await. The cache update may complete afterwards.
            LoadData(dr);
        }
        //--------------------
        public async Task<ReturnedSaveFuncInfo> SaveAsync(StringBuilder sb)
        {
            using (var jm = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Same key as GetAsync, so a concurrent GetAsync for this Guid waits until the
                // save finishes.
                SemaphoreSlim semaphore = await _lock.GetSemaphoreAsync(Guid.ToString());
                await semaphore.WaitAsync();
                try
                {
                    // The cache is refreshed before the database write. A later GetAsync for this
                    // Guid returns this instance from the cache even if the write below fails.
                    await _buffer.UpdateTimeAsync(Guid, this);
                    using (SqlConnection cn = new SqlConnection(ClsConnection.TelegramConnection))
                    {
                        cn.Open();
                        // Errors from SaveAsync_, including its zero-id check, are carried into
                        // the returned result.
                        ret.AddReturnedValue(await SaveAsync_(cn), ReturnedState.None);
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    // sb is an optional diagnostics buffer and may be null.
                    sb?.AppendLine("SaveToDatabaseTime has Exception:" + ex.Message);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Released in finally, so an exception never leaves the Guid locked.
                    semaphore.Release();
                }
                return ret;
            }
        }
        //-------------------
        private async Task<ReturnedSaveFuncInfo> SaveAsync_(SqlConnection cn)
        {
            using (var jm = new JaegerMonitor())
            {
                int line = 0;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    line = 1;
                    // Both ids must be nonzero; otherwise an error is returned and nothing is
                    // written.
                    if (this.ChatId == 0 || MessageId == 0)
                        return ret.AddError("CatId=0 or MessageId=0");
                    line = 2;
                    using (SqlCommand cmd = new SqlCommand("[sp_TlgSentMessage_Save]", cn))
                    {
                        line = 3;
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@Guid", this.Guid);
                        cmd.Parameters.AddWithValue("@ChatId", this.ChatId);
                        cmd.Parameters.AddWithValue("@MessageId", this.MessageId);
                        cmd.Parameters.AddWithValue("@Modified", this.Modified);

                        line = 5;
                        // No cancellation token is passed, so the write runs to completion or
                        // fails.
                        await cmd.ExecuteNonQueryAsync();
                        line = 6;
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in the result but, unlike the other exceptions, not
                    // logged.
                    ret.AddReturnedValue(ex);
                }
                catch (SqlException sqlex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(sqlex, $"SqlException//line={line}");
                    ret.AddReturnedValue(sqlex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        //--------------------
        private async void LoadData(SqlDataReader dr)
        {

            int line = 0;
            try
            {
                // Each column is assigned only when not DBNull, so null columns keep their
                // defaults: Guid.Empty, 0, or creation time.
                if (dr["Guid"] != DBNull.Value)
                    this.Guid = (Guid)dr["GUID"];
                line = 1;
                if (dr["ChatId"] != DBNull.Value)
                    this.ChatId = (Int64)dr["ChatId"];
                line = 2;
                if (dr["MessageId"] != DBNull.Value)
                    this.MessageId = (Int32)dr["MessageId"];
                line = 3;
                if (dr["Modified"] != DBNull.Value)
                    this.Modified = (DateTime)dr["Modified"];
                // Caches the loaded instance under its Guid. If the Guid column was null, the key
                // is Guid.Empty.
                await _buffer.UpdateTimeAsync(this.Guid, this);
            }
            catch (Exception ex)
            {
                // Records whether the reader was null or closed, to help place reader-state
                // failures.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"LoadData(SqlDataReader dr)//line={line}//dr is null:{dr == null}//dr.IsClosed:{dr?.IsClosed.ToString() ?? "null!!"}");
            }
        }
        //------------------
        public static async Task<ReturnedSaveFuncInfoWithValue<TlgSentMessage>> GetAsync(Guid messageGuid, StringBuilder sb)
        {
            using (var jm = new JaegerMonitor())
            {
                int line = 0;
                ReturnedSaveFuncInfoWithValue<TlgSentMessage> ret = new ReturnedSaveFuncInfoWithValue<TlgSentMessage>();
                SemaphoreSlim semaphore = await _lock.GetSemaphoreAsync(messageGuid.ToString());
                await semaphore.WaitAsync();
                try
                {
                    // A cache hit returns without touching the database. The finally block still
                    // releases the semaphore.
                    if (_buffer.TryGetValue(messageGuid, out var temp))
                    {
                        ret.value = temp;
                        return ret;
                    }
                    line = 1;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.TelegramConnection))
                    {
                        line = 2;
                        SqlCommand cmd = new SqlCommand("[sp_TlgSentMessage_SelectRow]", cn);
                        line = 3;
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@Guid", messageGuid);

                        line = 5;
                        cn.Open();
                        line = 6;
                        // Times only ExecuteReader; the elapsed milliseconds go to sb when one is
                        // given.
                        Stopwatch sw = Stopwatch.StartNew();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            sb?.AppendLine($"ExecuteReader sp_TlgSentMessage_SelectRow:{sw.ElapsedMilliseconds}(ms)");

                            line = 7;
                            // When no row matches, ret.value is not assigned and no error is
                            // added.
                            if (dr.Read())
                                ret.value = new TlgSentMessage(dr);
                            line = 9;
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (SqlException sqlex)
                {
                    ret.AddReturnedValue(sqlex);
                    // SQL errors carrying the user-cancellation message are returned but not
                    // logged.
                    if (!sqlex.Message.Contains(@"Operation cancelled by user"))
                        WebErrorLog.ErrorLogInstance.StartLog(sqlex, $"SqlException//line={line},messageGuid= {messageGuid}");
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line},messageGuid= {messageGuid}");
                }
                finally
                {
                    semaphore.Release();
                }
                return ret;
            }
        }

    }
    /// <summary>
    /// Copies Guid, ChatId, MessageId and Modified from source into destination, creating
    /// destination when none is given. A null source returns destination as passed, which may be
    /// null. Exceptions are logged, and destination is still returned.
    /// </summary>
    public class TlgSentMessageMapper : IItemAsyncMapper<TlgSentMessage, TlgSentMessage>
    {
        public async Task<TlgSentMessage> MapAsync(string contextGuid, TlgSentMessage source, TlgSentMessage destination = null, string tranName = "", CancellationToken token = default)
        {
            using (var jm = new JaegerMonitor())
            {
                try
                {
                    if (source != null)
                    {
                        if (destination == null)
                            destination = new TlgSentMessage(source.Guid, source.ChatId, source.MessageId, source.Modified);
                        destination.ChatId = source.ChatId;
                        destination.MessageId = source.MessageId;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
        }

        public Task<System.Collections.Generic.List<TlgSentMessage>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<TlgSentMessage> source, System.Collections.Generic.List<TlgSentMessage> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // List mapping is handed to MapperUtilities, with this mapper passed in.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination);
        }
    }
}
