/*
 * Reads and writes WebKol ledger records through SQL Server stored procedures, scoped by a
 * department id, and exposes them through IDalKol from one shared instance. Every read runs a
 * select procedure and turns each row into an object with LoadData, which prefers the row's JSON
 * snapshot over its separate columns. Writes use one connection per batch. Each item is written
 * while holding a semaphore keyed by its Guid and is retried on failure, and then a
 * delivery-status record is updated or created on the same connection. The WebHesabTree overload
 * builds a WebKol and passes it through the list save, while most read methods log failures and
 * return null instead of throwing.
 */
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using WebHesabDAL;
using PacketParser.Assistance;
using PacketParser;
using Server.Core;


namespace BridaDor.bussiness
{
    #region Singleton
    /// <summary>
    /// Implements IDalKol. Callers reach it through KolInstance rather than creating their own
    /// instances, so the static semaphore pool below is shared by every save.
    /// </summary>
    public class ClsKol : IDalKol
    {
        /// <summary>
        /// Holds the single instance in a static readonly field, so it is created by the runtime's
        /// type initialization, which runs once and is thread-safe.
        /// </summary>
        private class NestedKol
        {
            internal static readonly ClsKol KolInstance = new ClsKol();
        }
        public static ClsKol KolInstance
        {
            get
            {
                return NestedKol.KolInstance;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Static pool shared by all saves. The per-item SaveAsync asks it for a semaphore by the
        /// record's Guid string, waits on it before writing and releases it in finally.
        /// </summary>
        static BaseLocks _databaseSemaphore = new BaseLocks(60);

        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read and got true.
        /// Any exception, such as a column cast that fails, is logged and turns the whole row into
        /// null. GetAsync hands that null back to its caller, while the GetAllAsync overloads leave
        /// the row out.
        /// </summary>
        private static WebKol LoadData(SqlDataReader dr, bool loadGardeshHesab)
        {
            using (var m = new JaegerMonitor("LoadData"))
            {
                WebKol ret = null;
                try
                {
                    ret = new WebKol();
                    // A non-empty SerializedData snapshot whose Name is set wins over every
                    // column but GardeshHesab. The snapshot is written without GardeshHesab, so it
                    // is read from its own column when loadGardeshHesab is true. The column values
                    // are read only when the snapshot is missing, empty, fails to give an object,
                    // or has no Name.
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty( dr["SerializedData"].ToString()))
                    {
                        // If the snapshot cannot be read into an object with a Name, the code
                        // falls through to the column mapping below using the fresh ret object.
                        var temp = Serializable<WebKol>.FromString(dr["SerializedData"].ToString());
                        if (temp!=null)
                        {
                            if (!string.IsNullOrEmpty(temp.Name))
                            {
                                // The snapshot path sets only GardeshHesab from the columns, so
                                // fields such as ServerStatus or Delivery* come from the JSON as
                                // it was saved, not from their columns.
                                if (loadGardeshHesab && dr["GardeshHesab"] != DBNull.Value) temp.GardeshHesab = (byte[])dr["GardeshHesab"];
                                return temp;
                            }
                        }

                    }
                    if (dr["Guid"] != DBNull.Value) ret.Guid = (Guid)dr["GUID"];
                    if (dr["Account"] != DBNull.Value) ret.Account = Utilities.ParseToDecimal(dr["Account"].ToString(), (decimal)0.0000001, 0);
                    if (dr["Code"] != DBNull.Value) ret.Code =Utilities.ParseToInt( dr["Code"].ToString(),0);
                    if (dr["DateM"] != DBNull.Value) ret.DateM = (DateTime)dr["DateM"];
                    if (dr["Description"] != DBNull.Value) ret.Description = dr["Description"].ToString();
                    if (dr["GroupGuid"] != DBNull.Value) ret.GroupGuid = (Guid)dr["GroupGuid"];
                    if (dr["MahiatGuid"] != DBNull.Value) ret.MahiatGuid = (Guid)dr["MahiatGuid"];
                    if (dr["Modified"] != DBNull.Value) ret.Modified = (DateTime)dr["Modified"];
                    if (dr["Name"] != DBNull.Value) ret.Name = dr["Name"].ToString();
                    if (dr["Status"] != DBNull.Value) ret.Status = (bool)dr["Status"];
                    if (dr["System"] != DBNull.Value) ret.System = (bool)dr["System"];
                    // The value goes through its string form and a short before becoming the enum,
                    // so a numeric column of any integer type is accepted here.
                    if (dr["ServerStatus"] != DBNull.Value) ret.ServerStatus = (ServerStatusForClient)Utilities.ParseToShort( dr["ServerStatus"].ToString(),0);
                    if (loadGardeshHesab)
                        if (dr["GardeshHesab"] != DBNull.Value) ret.GardeshHesab = (byte[])dr["GardeshHesab"];
                    if (dr["DeliveryDate"] != DBNull.Value) ret.DeliveryDate = (DateTime)dr["DeliveryDate"];
                    // DeliveryId and Mahiat on the line below are unboxed directly, so the stored
                    // type must match int and ENMahiat's underlying type. Otherwise the cast
                    // throws and the catch drops the whole row.
                    if (dr["DeliveryId"] != DBNull.Value) ret.DeliveryId = (int)dr["DeliveryId"];
                    if (dr["DeliveryMessage"] != DBNull.Value) ret.DeliveryMessage = (string) dr["DeliveryMessage"].ToString();
                    if (dr["Mahiat"] != DBNull.Value) ret.Mahiat = (ENMahiat)dr["Mahiat"];
                    if (dr["DeliveryShortMessage"] != DBNull.Value) ret.DeliveryShortMessage = (string) dr["DeliveryShortMessage"].ToString();


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(datareader) ");
                    return null;
                }
                return ret;
            }
        }

        #endregion

        #region Private Save

        /// <summary>
        /// Saves the items one after another on one open connection, giving each item 10 retries.
        /// Null items are skipped without an entry, so the result list can be shorter than lst and
        /// its positions need not line up with it. Cancellation and thread aborts are rethrown
        /// without logging. Any other exception is logged and rethrown, so partial results are lost
        /// to the caller.
        /// </summary>
        public async Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source, List<WebKol> lst, CancellationToken token)
        {
            using (var m = new JaegerMonitor("SaveAsync"))
            {
                var ret = new List<PacketParser.EventArgs.SaveResponse>();
                try
                {

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        foreach (var item in lst)
                        {
                            if (item == null) continue;

                            // Checked before each item, so a cancel stops the batch between items,
                            // and the items already written stay in the database.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, item, DepId, hashId,source ,token,10 ));

                        }
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"SaveAsync(short DepId, IEnumerable<WebKol> list, CancellationToken token)");
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes one item and returns a response with the status. A failure with tryCount at 0
        /// gives SaveResultStatus false and the exception message instead of throwing. A cancel or
        /// thread abort propagates to the caller.
        /// </summary>
        private async Task<PacketParser.EventArgs.SaveResponse> SaveAsync(SqlConnection cn, WebKol item, short Depid, long hashid, ENSource source, CancellationToken token,short tryCount)
        {
            using (var m = new JaegerMonitor("SaveAsync"))
            {
                var ret = new PacketParser.EventArgs.SaveResponse();
                // The semaphore is fetched outside the try, so finally releases only a semaphore
                // that was actually obtained.
                var semaphore = await _databaseSemaphore.GetSemaphoreAsync(item.Guid.ToString());
                var retry = false;
                try
                {
                    await semaphore.WaitAsync();
                    // Sets the status on the caller's own object before both the ServerStatus
                    // parameter and the snapshot are built, so both carry it and the caller sees
                    // the change afterwards.
                    if (source == ENSource.Client)
                        item.ServerStatus = ServerStatusForClient.UpdatedInClient;
                    else
                        item.ServerStatus = ServerStatusForClient.Received;
                    using (SqlCommand cmd = new SqlCommand("[sp_Web_Kol_Save]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    })
                    {
                        token.ThrowIfCancellationRequested();
                        cmd.Parameters.AddWithValue("Guid", item.Guid);
                        cmd.Parameters.AddWithValue("DepID", Depid);
                        cmd.Parameters.AddWithValue("Description", item.Description ?? "");
                        cmd.Parameters.AddWithValue("GroupGuid", item.GroupGuid);
                        cmd.Parameters.AddWithValue("MahiatGuid", item.MahiatGuid);
                        cmd.Parameters.AddWithValue("Code", item.Code);
                        cmd.Parameters.AddWithValue("Status", item.Status);
                        cmd.Parameters.AddWithValue("System", item.System);
                        cmd.Parameters.AddWithValue("Account", item.Account);
                        cmd.Parameters.AddWithValue("DateM", item.DateM);
                        cmd.Parameters.AddWithValue("Name", item.Name ?? "");
                        cmd.Parameters.AddWithValue("ServerStatus", item?.ServerStatus ?? ServerStatusForClient.UnKnown);
                        // The blob is cleared only while the snapshot is built, keeping it out of
                        // the JSON. It is restored right after, so the GardeshHesab parameter and
                        // the caller's object still hold it.
                        var gardesh = item.GardeshHesab;
                        item.GardeshHesab = null;
                        cmd.Parameters.AddWithValue("SerializedData", Json.ToStringJson( item) ?? "");
                        item.GardeshHesab = gardesh;
                        cmd.Parameters.AddWithValue("DeliveryId", item?.DeliveryId??0);
                        cmd.Parameters.AddWithValue("DeliveryDate", item?.DeliveryDate ?? DateTime.Now);
                        cmd.Parameters.AddWithValue("DeliveryMessage", item?.DeliveryMessage ?? "");
                        cmd.Parameters.AddWithValue("DeliveryShortMessage", item?.DeliveryShortMessage ?? "");
                        cmd.Parameters.AddWithValue("GardeshHesab", item?.GardeshHesab);
                        cmd.Parameters.AddWithValue("Mahiat",(short) item?.Mahiat);

                        token.ThrowIfCancellationRequested();
                        // The save procedure and the delivery-status step below share the
                        // connection but not a transaction. An exception from the delivery step
                        // therefore leads to a retry that runs the save procedure again for a row
                        // already written.
                        cmd.ExecuteNonQuery();
                        // A client save updates the existing delivery info for this Guid. Any
                        // other source records a new delivery-status entry that carries the
                        // sender's hash id.
                        if (source == ENSource.Client)

                            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(Depid, cn, item.Guid, EntityPart.WebKol, true, 0);
                        else
                        {
                            var entityDeliveryStatus = new WebEntitiesDeliveryStatus
                            {
                                Guid = item.Guid,
                                DepId = Depid,
                                SenderHashId = hashid,
                                EntityPart = EntityPart.WebKol,
                            };
                            CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                        }
                        // For example, with a HostPrefix of "h/" this is "h/" followed by the
                        // Guid's standard hyphenated text.
                        ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                        ret.ReferencedId = 0;
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.SaveResultStatus = true;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    // A failed save is retried up to tryCount more times, one second apart, on the
                    // same connection. Called with 10, that is at most 11 attempts and about 10
                    // seconds of delay. The retry starts only after this call has released the
                    // per-Guid semaphore in finally. Cancellation and thread aborts
                    // are rethrown and are never retried.
                    if (tryCount>0)
                    {
                        // No response is filled in here, because the retried call builds and
                        // returns its own.
                        retry = true;
                    }
                    else
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = ex.Message;
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = ex.Message;

                    }
                }
                finally
                {
                    // Released before the retry delay, so other work waiting on the same Guid can
                    // run between attempts.
                    semaphore.Release();
                }

                if (retry)
                {
                    // The delay itself does not watch the token, but the retried call checks it
                    // again before its command runs.
                    await Task.Delay(1000);
                    // The decrement passes tryCount minus one, so each nested call has one attempt
                    // fewer, down to the call that gets 0 and reports the failure.
                    return await SaveAsync(cn, item, Depid, hashid,source ,token, --tryCount);
                }

                return ret;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs synchronously despite the async signature. It returns null both when no row matches
        /// and when an error was logged, so callers cannot tell the two apart. Only the first row
        /// returned is mapped.
        /// </summary>
        public async Task<WebKol> GetAsync(Guid guid, short depId, bool getGardeshHesab)
        {
            using (var m = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    WebKol ret = null;
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Kol_SelectByGuid", cn)
                        { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {

                            if (dr.Read())
                                ret = LoadData(dr, getGardeshHesab);
                            cn.Close();
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the department's records from the select-by-Modified procedure, mapping every
        /// row and dropping rows that LoadData could not map. A cancel seen between rows returns
        /// null instead of an empty or partial list, and so does any logged exception.
        /// </summary>
        public async Task<List<WebKol>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, bool loadGardeshHesab)
        {
            using (var m = new JaegerMonitor("GetAll_Modified"))
            {
                try
                {
                    // Moves very early dates up to a value the database accepts. For example,
                    // DateTime.MinValue (year 1) becomes 1900-01-01, and a date in 1950 is passed
                    // as given.
                    if (Modified.Year < 1900)
                        Modified = new DateTime(1900, 1, 1);
                    List<WebKol> list = new List<WebKol>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Kol_SelectByModified", cn)
                        { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {

                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                var item = LoadData(dr, loadGardeshHesab);
                                if (item != null)
                                    list.Add(item);
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{DepId}/Modified:{Modified}", "GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads one partition of the department's records for a hash id, as listed by
        /// GetPartitions. A cancel returns null, and any exception is logged with the last progress
        /// marker and the procedure call text, then returns null.
        /// </summary>
        public async Task<List<WebKol>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken, bool loadGardeshHesab)
        {
            using (var m = new JaegerMonitor("GetAll_HashPartition"))
            {
                // Progress marker written into the error log. For example, a failure inside
                // ExecuteReader logs Line:9, and one while mapping a row logs Line:12.
                int line = 0;
                try
                {
                    line = 1; // Data
                    List<WebKol> list = new List<WebKol>();
                    line = 2;//connection
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3; //command
                        SqlCommand cmd = new SqlCommand("[sp_Web_Kol_SelectByPartition]", cn)
                        { CommandType = CommandType.StoredProcedure };
                        line = 4; // cancel
                        // Checked before the connection is opened. The early return still disposes
                        // the connection through the enclosing using.
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        line = 5; //Params
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        line = 6; //Params
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        line = 7; //Params
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        line = 8; //open
                        cn.Open();
                        line = 9;

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            line = 10;
                            while (!dr.IsClosed && dr.Read())
                            {
                                line = 11;
                                // Returning here leaves the reader and connection to their using
                                // blocks, which close them.
                                if (cancellationToken.IsCancellationRequested)
                                    return null;
                                line = 12;
                                var temp = LoadData(dr, loadGardeshHesab);
                                line = 13;
                                if (temp != null)
                                {
                                    line = 14;
                                    list.Add(temp);
                                    line = 15;
                                }
                                line = 16;
                            }
                            line = 17;
                            dr.Close();
                            cn.Close();
                            line = 18;
                        }
                    }
                    line = 19;

                    return list;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line} GetAll_HashPartition hashId:{HashId}/DepId:{DepId}/PartitionId:{partitionId} exec sp_Web_Kol_SelectByPartition {HashId} {DepId} {partitionId}");
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Runs the delete procedure for the department. It returns true when the procedure ran
        /// without an exception, whatever number of rows it affected, and false after logging any
        /// error.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (var m = new JaegerMonitor("DeleteByDepId"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Kol_DeleteDep", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("DepID", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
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
        /// Lists the partition ids for a department and hash id, parsing each first column through
        /// its string form and skipping null values. Unlike the read methods, it throws on
        /// cancellation instead of returning null. Any other error is logged and returns null.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using (var m = new JaegerMonitor("GetPartitions"))
            {
                try
                {
                    List<short> list = new List<short>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Kol_SelectPartitions]", cn)
                        { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {

                            while (dr.Read())
                            {
                                // Checked once per row, so a cancel during a long result stops at
                                // the next row and propagates past the general catch.
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                  list.Add(Utilities.ParseToShort( dr[0].ToString(),0));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return list;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                }
            }
        }



        /// <summary>
        /// Builds a WebKol from a tree node and saves it through the batch method, so it gets the
        /// same connection, per-Guid semaphore and retry handling. Failed responses add their
        /// messages as errors, and any exception, including a cancel, is caught and recorded in the
        /// result instead of propagating.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> SaveAsync(short depid, long hashId, ENSource source,WebHesabTree item, CancellationToken token)
        {
            using (var m = new JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    WebKol  tempKol = new WebKol
                    {
                        Account = item.Account ,
                        Code = Utilities.ParseToInt( item.Code ,0),
                        DateM = item.DateM,
                        DeliveryDate = DateTime.Now,
                        DeliveryId = 0,
                        DeliveryMessage = "",
                        DeliveryShortMessage = "",
                        Description = item.Description ,
                        Gardesh = item.GardeshTafsili ,
                        GroupGuid = item.GroupGuid,
                        Guid = item.Guid,
                        HostRefrenced = "",
                        Mahiat = item.Mahiat,
                        Modified = item.Modified,
                        Name = item.Name,
                        ServerStatus = (ServerStatusForClient)0,
                        Status = item.Status,
                        System = item.System
                    };

                    // Passed as a one-item list. Since tempKol is never null, exactly one response
                    // comes back unless an exception is thrown.
                    var saveResponse = await SaveAsync(depid, hashId, source, new List<WebKol>() { tempKol }, token);

                    foreach (var res in saveResponse)
                        if (!res.SaveResultStatus)
                            ret.AddError(res.Message);

                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;


            }
        }
        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<short>> global::Server.Core.IDalKol.GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, hashId, cancellationToken));
    }

}
