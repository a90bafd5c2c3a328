/*
 * Stores and reads outgoing SMS records through SQL Server stored procedures and keeps loaded or
 * saved records in a shared static TimingCache keyed by RefrencedId. Single lookups try the cache
 * first and fall back to the database. The reader-based loader fills both list queries and single
 * loads, and every row it maps is pushed into the cache. BulkSaveAsync builds records from
 * parallel lists, applies delivery statuses fetched from SMSSender, saves each record and queues
 * those with status 0 to GsmConnectionManager. MapAsync and MapListAsync let the same type serve
 * as its own item mapper.
 */
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using WebSmsStandard;

namespace BridaDor.bussiness.Sms
{
    /// <summary>
    /// Implements the mapper interface for itself, so an instance can be handed to TimingCache and
    /// MapperUtilities as the mapper for SmsOutBox values.
    /// </summary>
    public class SmsOutBox : IItemAsyncMapper<SmsOutBox, SmsOutBox>
    {
        /// <summary>
        /// Shared by all instances and created lazily by whichever method first needs it, so the
        /// context Guid of that first call is the one the cache keeps.
        /// </summary>
        private static TimingCache<long, SmsOutBox> _cache;
        public string ContextGuid { get; set; }
        public long RefrencedId { get; set; }
        public string ApiKey { get; set; }
        public int WebDeliverySt { get; set; }
        public int GsmDeliverySt { get; set; }
        public long Number { get; set; }
        public string Message { get; set; }
        public DateTime Date { get; set; }
        public string SenderNumber { get; set; }
        public SendType Type { get; set; }
        public Mode Mode { get; set; }
        public static SmsOutBox Instance { get; private set; } = new SmsOutBox();

        public SmsOutBox()
        {
        }

        /// <summary>
        /// Returns the cached record only when its RefrencedId matches the requested key; otherwise
        /// it goes to the database, and that load also refreshes the cache.
        /// </summary>
        public static async Task<SmsOutBox> GetByRefrencedIdAsync(WebContextHolder context, long refrencedId)
        {
            if (_cache == null)
                _cache = new TimingCache<long, SmsOutBox>(context.Guid, new SmsOutBox(), 300);
            if (_cache.TryGetValue(refrencedId, out SmsOutBox temp) && temp != null && temp.RefrencedId == refrencedId)
                return temp;
            return await LoadDataAsync(context, refrencedId);
        }

        /// <summary>
        /// Each mapped row is also handed to GsmConnectionManager.Add2Queue before returning.
        /// Errors are logged and rethrown, but a row that fails to map is still added as a blank
        /// SmsOutBox, because the reader overload swallows its own errors.
        /// </summary>
        public async Task<List<SmsOutBox>> GetAllByUserNameAsync(WebContextHolder context, string username)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<SmsOutBox>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Sms_Outbox_GetAll_BlackList_Of_UserName]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@UserName", username);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(await LoadDataAsync(context, dr));
                            // The whole result list is queued, not only rows with a particular
                            // delivery status as in BulkSaveAsync.
                            GsmConnectionManager.Add2Queue(ret);
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same stored procedure as the single-record loader but collects every returned
        /// row, and each row also goes through the cache update.
        /// </summary>
        public async Task<List<SmsOutBox>> GetAllByrefrencedIdAsync(WebContextHolder context, long refrencedId)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<SmsOutBox>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Sms_Outbox_SelectRow_By_RefrencedId", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@RefrencedId", refrencedId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(await LoadDataAsync(context, dr));
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes the current instance and then refreshes the cache entry under RefrencedId.
        /// Failures are logged and reported as false, not thrown, so callers must check the result.
        /// </summary>
        public async Task<bool> SaveAsync(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Sms_Outbox_Save", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@RefrencedId", RefrencedId);
                        cmd.Parameters.AddWithValue("@ApiKey", ApiKey);
                        cmd.Parameters.AddWithValue("@WebDeliverySt", WebDeliverySt);
                        cmd.Parameters.AddWithValue("@GsmDeliverySt", GsmDeliverySt);
                        cmd.Parameters.AddWithValue("@Number", Number);
                        cmd.Parameters.AddWithValue("@Message", Message);
                        cmd.Parameters.AddWithValue("@Date", Date);
                        cmd.Parameters.AddWithValue("@SenderNumber", SenderNumber);
                        // Type and Mode go to the database as short, and the reader overload casts
                        // the columns straight back to the enums.
                        cmd.Parameters.AddWithValue("@Type", (short)Type);
                        cmd.Parameters.AddWithValue("@Mode", (short)Mode);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        // Uses this instance's ContextGuid, while the load paths use context.Guid,
                        // so whichever path runs first decides the Guid the shared cache is built
                        // with.
                        if (_cache == null)
                            _cache = new TimingCache<long, SmsOutBox>(ContextGuid, new SmsOutBox(), 300);
                        await _cache.UpdateTimeAsync(RefrencedId, this, "");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Never returns null: a missing row or any error yields an empty SmsOutBox with
        /// RefrencedId 0, so callers cannot tell "not found" from a failure.
        /// </summary>
        private static async Task<SmsOutBox> LoadDataAsync(WebContextHolder contect, long refrencedId)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SmsOutBox smsOutBox = new SmsOutBox();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Sms_Outbox_SelectRow_By_RefrencedId", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@RefrencedId", refrencedId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                smsOutBox = await LoadDataAsync(contect, dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return smsOutBox;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new SmsOutBox();
                }
            }
        }

        /// <summary>
        /// Maps the current reader row by direct casts, so each column's database type must match
        /// exactly, for example WebDeliverySt as smallint, because unboxing to short fails on an
        /// int. An InvalidCastException is logged and turns into a blank record.
        /// </summary>
        private static async Task<SmsOutBox> LoadDataAsync(WebContextHolder context, SqlDataReader dr)
        {
            try
            {
                SmsOutBox ret = new SmsOutBox
                {
                    RefrencedId = (long)dr["RefrencedId"],
                    ApiKey = dr["ApiKey"].ToString(),
                    WebDeliverySt = (short)dr["WebDeliverySt"],
                    GsmDeliverySt = (short)dr["GsmDeliverySt"],
                    Number = (long)dr["Number"],
                    Message = dr["Message"].ToString(),
                    Date = (DateTime)dr["Date"],
                    SenderNumber = dr["SenderNumber"].ToString(),
                    Type = (SendType)dr["Type"],
                    Mode = (Mode)dr["Mode"]
                };
                if (_cache == null)
                    _cache = new TimingCache<long, SmsOutBox>(context.Guid, new SmsOutBox(), 300);
                // Every successful row refreshes the shared cache, which is how list queries also
                // warm it for GetByRefrencedIdAsync.
                await _cache.UpdateTimeAsync(ret.RefrencedId, ret, "");
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new SmsOutBox();
            }
        }


        /// <summary>
        /// refrencedIds, listMsg and listNum are matched by position, and refrencedIds is
        /// enumerated again by Count, the foreach and GetDeliveryAsync. The line counter only marks
        /// progress, so the log entry shows the step that threw.
        /// </summary>
        public async Task BulkSaveAsync(WebContextHolder context, string apiKey, List<string> listMsg, List<string> listNum, List<string> senderNumber, SendType type, Mode mode, IEnumerable<long> refrencedIds)
        {
            using (var monitor = new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    line = 1;
                    // Returns silently unless listNum is non-null and the three counts agree, for
                    // example three ids, three messages and three numbers. With two numbers, or a
                    // null listMsg while listNum is set, nothing is saved.
                    if (listNum == null || refrencedIds?.Count() != listMsg?.Count || listMsg?.Count != listNum?.Count)
                        return;

                    line = 2;
                    var lst = new List<SmsOutBox>();
                    line = 3;
                    int index = 0;
                    // Each number string is parsed with Convert.ToInt64. A non-numeric entry
                    // throws, is logged as Line:3 and aborts the whole batch before any save.
                    foreach (var refrence in refrencedIds)
                    {
                        lst.Add(new SmsOutBox
                        {
                            RefrencedId = refrence,
                            WebDeliverySt = 0,
                            GsmDeliverySt = 0,
                            Number = Convert.ToInt64(listNum[index]),
                            Message = listMsg[index],
                            Date = DateTime.Now,
                            SenderNumber = senderNumber[index],
                            ApiKey = apiKey,
                            Type = type,
                            Mode = mode
                        });
                        index++;
                    }

                    line = 10;
                    var notifyItems = new List<SmsOutBox>();
                    line = 11;
                    var service = new SMSSender();
                    line = 12;
                    // Delivery statuses are requested for the same ids in the same order, so they
                    // can be matched to lst by index below.
                    var deliveries = (await service.GetDeliveryAsync(apiKey, refrencedIds))?.ToList();

                    line = 13;

                    // Statuses are applied only when there is exactly one per record. On a count
                    // mismatch or a null result, every record keeps WebDeliverySt 0 and none is
                    // queued for notification.
                    if (deliveries?.Count > 0 && deliveries?.Count == lst.Count)
                    {
                        for (int i = 0; i < deliveries.Count; i++)
                        {
                            line = 15;
                            lst[i].WebDeliverySt = deliveries[i];


                            line = 16;
                            // Example: statuses [0, 2, 0] give items 0 and 2 to the notification
                            // queue, and item 1 is saved with WebDeliverySt 2.
                            if (deliveries[i] == 0)
                                notifyItems.Add(lst[i]);
                            line = 20;
                        }
                    }

                    line = 25;
                    // Records are saved one at a time. SaveAsync reports failure as false and this
                    // loop ignores it, so one failed record does not stop the others and leaves no
                    // trace here.
                    foreach (var item in lst)
                        await item.SaveAsync(context);

                    line = 30;
                    // Queueing happens only after all saves, so queued items have already gone
                    // through SaveAsync and its cache update.
                    if (notifyItems?.Count > 0)
                        GsmConnectionManager.Add2Queue(notifyItems);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and rethrown, so the caller can tell that a bulk
                    // save failed.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    throw;
                }
            }
        }


        /// <summary>
        /// Copies every persisted field except ContextGuid. A null source gives null, and a null
        /// destination is replaced by a new instance. On an error the exception is only logged, and
        /// a possibly partly filled destination is returned.
        /// </summary>
        public async Task<SmsOutBox> MapAsync(string contextGuid, SmsOutBox source, SmsOutBox destination = null, string tranName = "", CancellationToken token = default)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }

                    if (destination == null)
                        destination = new SmsOutBox();

                    destination.RefrencedId = source.RefrencedId;
                    destination.ApiKey = source.ApiKey;
                    destination.WebDeliverySt = source.WebDeliverySt;
                    destination.GsmDeliverySt = source.GsmDeliverySt;
                    destination.Number = source.Number;
                    destination.Message = source.Message;
                    destination.Date = source.Date;
                    destination.SenderNumber = source.SenderNumber;
                    destination.Type = source.Type;
                    destination.Mode = source.Mode;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
        }

        /// <summary>
        /// Delegates list mapping to MapperUtilities and passes this instance as the per-item
        /// mapper, so each element goes through MapAsync.
        /// </summary>
        public Task<List<SmsOutBox>> MapListAsync(string contextGuid, IEnumerable<SmsOutBox> source, List<SmsOutBox> destination = null, string tranName = "", CancellationToken token = default)
                            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
