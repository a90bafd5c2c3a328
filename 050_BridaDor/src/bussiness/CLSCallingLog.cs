/*
 * Reads and writes call-log records (WebCallingLog) in SQL Server through stored procedures and a
 * few inline queries. Each reader runs one command on its own connection and turns every row into
 * an object through LoadData. Saving goes the other way: the public SaveAsync opens one connection
 * and passes it to the private SaveAsync for each item. That method writes the row, records
 * delivery status and retries on error. A single shared instance is reached through
 * CallingLogInstance, and explicit interface members at the end wrap the synchronous readers as
 * completed tasks for IDalCallingLog.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using PacketParser;
using Server.Core;
using PacketParser.Entities;



namespace BridaDor.bussiness
{
    /// <summary>
    /// Has no instance state. Every method opens and closes its own SqlConnection, except the
    /// private SaveAsync, which uses the connection it is given.
    /// </summary>
    public class CLSCallingLog : IDalCallingLog
    {
        public CLSCallingLog()
        {

        }

        /// <summary>
        /// Maps the current reader row to a WebCallingLog. Each column is copied only when it is
        /// not DBNull, so a NULL column leaves that property at its default; for example, a NULL
        /// Rings stays 0. The whole row is read through `SELECT *` or the procedures, so every
        /// column named here must exist in each result set or the indexer throws.
        /// </summary>
        private static WebCallingLog LoadData(SqlDataReader dr)
        {
            try
            {
                WebCallingLog ret = new WebCallingLog();
                if (dr["Guid"] != DBNull.Value)
                    ret.Guid = (Guid)dr["Guid"];
                if (dr["DateM"] != DBNull.Value)
                    ret.DateM = (DateTime)dr["DateM"];
                if (dr["Modified"] != DBNull.Value)
                    ret.Modified = (DateTime)dr["Modified"];
                if (dr["Description"] != DBNull.Value)
                    ret.Description = dr["Description"].ToString();
                if (dr["ServerStatus"] != DBNull.Value)
                    ret.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];
                if (dr["ResetTime"] != DBNull.Value)
                    ret.ResetTime = (DateTime)dr["ResetTime"];
                if (dr["TicketGuid"] != DBNull.Value)
                    ret.TicketGuid = (Guid?)dr["TicketGuid"];
                if (dr["CallerIdNumber"] != DBNull.Value)
                    ret.CallerIdNumber = dr["CallerIdNumber"].ToString();
                if (dr["Rings"] != DBNull.Value)
                    ret.Rings = (Int16)dr["Rings"];
                if (dr["DialedNumber"] != DBNull.Value)
                    ret.DialedNumber = dr["DialedNumber"].ToString();
                if (dr["PickUpDateM"] != DBNull.Value)
                    ret.PickUpDateM = (DateTime?)dr["PickUpDateM"];
                if (dr["HangUpDateM"] != DBNull.Value)
                    ret.HangUpDateM = (DateTime?)dr["HangUpDateM"];
                if (dr["CoGuid"] != DBNull.Value)
                    ret.CoGuid = (Guid?)dr["CoGuid"];
                if (dr["ExGuid"] != DBNull.Value)
                    ret.ExGuid = (Guid?)dr["ExGuid"];
                if (dr["Status"] != DBNull.Value)
                    ret.Status = (EnumNotification)(short)dr["Status"];
                if (dr["IsIncoming"] != DBNull.Value)
                    ret.IsIncoming = (bool)dr["IsIncoming"];
                if (dr["IsCompleteCall"] != DBNull.Value)
                    ret.IsCompleteCall = (bool)dr["IsCompleteCall"];
                if (dr["DateSh"] != DBNull.Value)
                    ret.DateSh = dr["DateSh"].ToString();
                // The JSON columns are deserialized only when the text is non-empty. Save writes
                // "" for a missing Co or Extension, so on the round trip those properties come
                // back null rather than failing to parse.
                if (dr["SerializedExtension"] != DBNull.Value)
                {
                    string tmp = dr["SerializedExtension"].ToString();
                    if (!string.IsNullOrEmpty(tmp))
                        ret.Extension = Json.FromJson<WebCallingLine>(tmp);
                }
                if (dr["SerializedCo"] != DBNull.Value)
                {
                    string tmp = dr["SerializedCo"].ToString();
                    if (!string.IsNullOrEmpty(tmp))
                        ret.Co = Json.FromJson<WebCallingLine>(tmp);
                }
                return ret;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                throw;
            }
        }
        /// <summary>
        /// Writes one item on an already open connection supplied by the caller, then records its
        /// delivery status. On any exception it waits one second and calls itself with tryCount -
        /// 1. The default of 10 therefore gives up to 11 attempts and about 10 seconds of waiting.
        /// Only when tryCount reaches 0 is the error logged and returned as a response with
        /// SaveResultStatus false; it is never thrown to the caller.
        /// </summary>
        private  static async Task<PacketParser.EventArgs.SaveResponse> SaveAsync(WebCallingLog item, SqlConnection cn, short DepId, long hashId,ENSource source, short tryCount = 10)
        {
            PacketParser.EventArgs.SaveResponse ret =new PacketParser.EventArgs.SaveResponse();
            using (JaegerMonitor monitor=new JaegerMonitor("Save_itemCn"))
            {
                try
                {
                    // Sets ServerStatus on the caller's own object before saving. Rows that come
                    // from the service are stored as Pending, and every other source as
                    // SendConfirm.
                    if (source == ENSource.FromService)
                        item.ServerStatus = PacketParser.Entities.ServerStatusForClient.Pending;
                    else
                        item.ServerStatus = PacketParser.Entities.ServerStatusForClient.SendConfirm;
                    SqlCommand command = new SqlCommand("[sp_Web_CallingLog_Save]", cn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Guid", item.Guid);
                    command.Parameters.AddWithValue("@DepID", DepId);
                    // Raises any date earlier than now minus 200 years to that bound. For example,
                    // an unset DateTime (year 1) is sent as roughly two centuries before today.
                    // That value lies after 1753, the lower limit of SQL Server's datetime type.
                    command.Parameters.AddWithValue("@DateM", item.DateM < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.DateM);
                    command.Parameters.AddWithValue("@Description", item.Description ??"");
                    command.Parameters.AddWithValue("@ServerStatus", (short)item.ServerStatus);
                    // Optional values that are null are left out of the parameter list entirely
                    // rather than sent as DBNull.
                    if (item.TicketGuid.HasValue )
                        command.Parameters.AddWithValue("@TicketGuid", item.TicketGuid);
                    command.Parameters.AddWithValue("@CallerIdNumber", item.CallerIdNumber??"");
                    // Rings, Status, IsIncoming and IsCompleteCall are always sent. Null strings
                    // among the other fields become "".
                    command.Parameters.AddWithValue("@Rings", item.Rings);
                    command.Parameters.AddWithValue("@DialedNumber", item.DialedNumber??"");
                    if (item.PickUpDateM.HasValue)
                        command.Parameters.AddWithValue("@PickUpDateM", item.PickUpDateM < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.PickUpDateM);
                    if (item.HangUpDateM.HasValue)
                        command.Parameters.AddWithValue("@HangUpDateM", item.HangUpDateM <DateTime.Now.AddYears(-200)? DateTime.Now.AddYears(-200) : item.HangUpDateM);
                    if (item.CoGuid.HasValue )
                        command.Parameters.AddWithValue("@CoGuid", item.CoGuid);
                    if (item.ExGuid.HasValue)
                        command.Parameters.AddWithValue("@ExGuid", item.ExGuid);
                    command.Parameters.AddWithValue("@Status", (short)item.Status);
                    command.Parameters.AddWithValue("@IsIncoming", item.IsIncoming);
                    command.Parameters.AddWithValue("@IsCompleteCall", item.IsCompleteCall);
                    command.Parameters.AddWithValue("@DateSh", item.DateSh??"");
                    // Co and Extension are stored as JSON text from ToString(false), with "" when
                    // they are null. LoadData reads these same columns back.
                    command.Parameters.AddWithValue("@SerializedCo", item?.Co?.ToString(false) ??"");
                    command.Parameters.AddWithValue("@SerializedExtension",  item?.Extension?.ToString(false) ?? "");
                    // The row is written first and the delivery record second. If the delivery
                    // step throws, the retry runs the save procedure again for the same Guid.
                    command.ExecuteNonQuery();
                    // The delivery record follows the same split as ServerStatus above. Service
                    // rows update an existing delivery entry, marked true. Other sources get a new
                    // delivery entry that stores the sender's hashId.
                    if (source == ENSource.FromService)
                    {
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid,
                            EntityPart.WebCallingLog, true);
                    }
                    else
                    {
                        WebEntitiesDeliveryStatus deliveryInfo = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = DepId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.WebCallingLog
                        };
                        CLSEntitiesDeliveryStatus.Save(deliveryInfo, null, cn);
                        deliveryInfo = null;
                    }
                    // The referenced address is the configured host prefix followed by the item's
                    // Guid as text. ReferencedId is always 0 on success.
                    ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;

                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                }
                catch(Exception exp)
                {
                    // Each retry awaits the next call and returns its result. Only the innermost
                    // call fills the response, and outer calls pass it back unchanged.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await  SaveAsync(item,cn, DepId, hashId,source, (short)(tryCount - 1));
                    }
                    else
                    {
                        // After all attempts fail, the item is logged with its serialized form.
                        // The exception message fills both Message and Shortmessage.
                        WebErrorLog.ErrorLogInstance.StartLog(exp, item.ToString(false));
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = exp.Message;
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = exp.Message;
                    }

                }
                // On success this is the response filled in the try block. After the final failure
                // it is the error response built in the catch.
                return ret;
            }
        }
        /// <summary>
        /// Saves a batch over one shared connection, one item at a time and in input order. Null
        /// entries are skipped and produce no response, so the result has one response per non-null
        /// item in the same order. A failure on one item does not stop the batch, because the
        /// private SaveAsync turns it into a failed response.
        /// </summary>
        public async  Task<IEnumerable<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, IEnumerable<WebCallingLog> lst, ENSource Source, CancellationToken token)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                List<PacketParser.EventArgs.SaveResponse> ret = new List<PacketParser.EventArgs.SaveResponse>();
            
                try
            {
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    // Opening the connection once means a failure here aborts the whole batch
                    // before any item is saved. That error is then logged and rethrown by the
                    // outer catch.
                    cn.Open();

                    foreach (var item in lst)
                    {
                        if (item == null)
                            continue;
                        // Cancellation is checked before each item, not during a save or its
                        // retries. Items already saved stay saved, and the
                        // OperationCanceledException reaches the caller without being logged.
                        token.ThrowIfCancellationRequested();
                        {
                            // Awaiting each save before starting the next keeps only one command
                            // active on the shared connection at a time.
                            ret.Add(await SaveAsync(item, cn, DepId, hashId, Source));
                        }
                    }
                    cn.Close();
                }
            }
            catch(OperationCanceledException exp )
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                    throw;
            }
            return ret;
            }
        }

        /// <summary>
        /// Returns up to `top` rows for the department through an inline query with parameters.
        /// Null is returned both when cancellation is seen between rows and when any error occurs,
        /// so callers cannot tell those two cases apart from the result alone.
        /// </summary>
        public List<WebCallingLog> GetAll(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                List<WebCallingLog> Blst;
                try
            {
                List<WebCallingLog> lst = new List<WebCallingLog>();
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    using (SqlCommand com = new SqlCommand("", cn))
                    {

                        com.CommandType = CommandType.Text;
                        com.Parameters.AddWithValue("@DepID", DepartmentID);
                        com.Parameters.AddWithValue("@Top", top);
                        // TOP (@Top) takes its row count from the parameter. For example, top = 50
                        // returns at most 50 rows for that DepID.
                        com.CommandText = "select top (@Top) * from [Web_CallingLog]";
                        com.CommandText += " where DepID=@DepID ";
                        cn.Open();
                        using (SqlDataReader dr = com.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation is checked once per row after Read. Rows already
                                // loaded are dropped, and null is returned.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                            // Rows whose Guid is Guid.Empty are removed after reading. That
                            // includes rows whose Guid column was NULL, because LoadData leaves
                            // Guid at its default in that case.
                            Blst = lst.Where(e => e.Guid != Guid.Empty).ToList();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged with the department and row limit, and null is returned
                // instead of throwing.
                WebErrorLog.ErrorLogInstance.StartLog(exp,string.Format("depId:{0}/Tope:{1}",DepartmentID, top));
                return null;
            }
            return Blst;
            }

        }

        /// <summary>
        /// Returns the department's rows that the procedure selects for the given Modified value.
        /// Null is returned on cancellation between rows or on any error, and every error is logged
        /// with both arguments.
        /// </summary>
        public IEnumerable<WebCallingLog> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {
                    List<WebCallingLog> lst = new List<WebCallingLog>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand com = new SqlCommand("sp_Web_CallingLog_SelectByModified", cn))
                        {
                            com.CommandType = CommandType.StoredProcedure;
                            com.Parameters.AddWithValue("@DepID", DepId);
                            com.Parameters.AddWithValue("@Modified", Modified);
                            cn.Open();
                            using (SqlDataReader dr = com.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }
                                    lst.Add(LoadData(dr));
                                }
                                dr.Close();
                                cn.Close();
                                return lst;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp,string.Format("depId:{0}/Modeified:{1}",DepId,Modified));
                    return null;
                }
            }
        }


        /// <summary>
        /// Loads all rows for the department through a stored procedure. Cancellation is checked
        /// only once, before the command runs, so a long read cannot be stopped part way through.
        /// </summary>
        public IEnumerable<WebCallingLog> GetAll(short DepId, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor("GetAll(int DepId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                try
                {
                    List<WebCallingLog> lst = new List<WebCallingLog>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand com = new SqlCommand("[sp_Web_CallingLog_SelectByDepartment]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return null;
                            com.Parameters.AddWithValue("@DepId", DepId);
                            cn.Open();
                            using (var dr = com.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    var Callinglog = LoadData(dr);
                                    // LoadData either returns an object or throws, so a thrown row
                                    // ends in the general catch below. There it is logged and null
                                    // is returned for the whole call.
                                    if (Callinglog != null)
                                        lst.Add(Callinglog);
                                }
                                dr.Close();
                                cn.Close();
                                return lst;
                            }
                        }
                    }
                }
                catch (OperationAbortedException ex)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp, string.Format("depId:{0}", DepId));
                    return null;
                }
            }
        }
        /// <summary>
        /// Loads one partition of the department's rows for a given hashId. Cancellation is checked
        /// only before the command runs. An OperationCanceledException is rethrown, while any other
        /// error is logged and turned into null.
        /// </summary>
        public IEnumerable<WebCallingLog> GetAll(short DepId, long HashId,short Partition, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor("GetAll(short DepId, int HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                try
                {
                    List<WebCallingLog> lst = new List<WebCallingLog>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand com = new SqlCommand("[sp_WebCallingLog_SelectByPartition]", cn) { CommandType = CommandType.StoredProcedure };
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        com.Parameters.AddWithValue("@hashId", HashId);
                        com.Parameters.AddWithValue("@DepId", DepId);
                        com.Parameters.AddWithValue("@PartitionId", Partition);
                        cn.Open();
                        using (var dr = com.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var Callinglog = LoadData(dr);
                                if (Callinglog != null)
                                    lst.Add(Callinglog);
                            }
                            dr.Close();
                            cn.Close();
                        }
                        return lst;

                    }
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp, string.Format("depId:{0}/Hash:{1}//Partition:{2}", DepId,HashId,Partition));
                    return null;
                }
            }
        }
        /// <summary>
        /// Lists the partition numbers available for a department and hashId, which the partition
        /// overload of GetAll takes as its input. The values are read from the first column of each
        /// row.
        /// </summary>
        public IEnumerable<short> GetPartitions(short DepId,long hashId, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {
                    List<short> lst = new List<short>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand com = new SqlCommand("[sp_WebCallingLog_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };

                        com.Parameters.AddWithValue("@DepID", DepId);
                        com.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = com.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation here throws instead of returning null. The catch
                                // below rethrows it, so callers must handle
                                // OperationCanceledException.
                                cancellationToken.ThrowIfCancellationRequested();
                                // Each value is converted through its text form with
                                // Utilities.ParseToShort, and NULL values are skipped. So a row
                                // with NULL adds nothing, and a row with 3 adds 3.
                                if (dr[0] != DBNull.Value)
                                    lst.Add(Utilities.ParseToShort(dr[0].ToString()));
                            }
                            dr.Close();
                            cn.Close();
                        }
                        return lst;
                    }
                }
                catch (OperationCanceledException exp )
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // The log text records the procedure call with its argument values, so the
                    // failing call can be run again by hand.
                    WebErrorLog.ErrorLogInstance.StartLog(exp, string.Format("exec sp_WebCallingLog_SelectPartitions @DepID={0},@hashId={1}", DepId,hashId));
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads the rows the procedure returns for the department. Cancellation between rows
        /// returns null. OperationCanceledException and ThreadAbortException are rethrown, and any
        /// other error is logged and becomes null.
        /// </summary>
        public IEnumerable<WebCallingLog> GetallFromClients_ListForServer(short DepId, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {
                    List<WebCallingLog> lst = new List<WebCallingLog>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand com = new SqlCommand("sp_Web_CallingLog_SelectAll_FromClients_ListForServer", cn);
                        com.Parameters.AddWithValue("@DepID", DepId);
                        com.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (SqlDataReader dr = com.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                        return lst;
                    }
                }
                catch (OperationCanceledException exp)
                {
                    throw;
                }
                catch (ThreadAbortException exp)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Finds one row by Guid within a department through an inline query. It returns null when
        /// no row matches, and only the first matching row is read. Errors are logged and rethrown,
        /// unlike most readers here, which return null.
        /// </summary>
        public WebCallingLog Get(Guid guid, short depId)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                WebCallingLog ret = null;

                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand com = new SqlCommand("Select * from  Web_CallingLog where Guid= @Guid And Depid=@DepId", cn) { CommandType = CommandType.Text };
                        com.Parameters.AddWithValue("@Guid", guid);
                        // SQL Server matches parameter names without regard to case by default. So
                        // "@Depid" is bound to the @DepId used in the query text.
                        com.Parameters.AddWithValue("@Depid", depId);
                        cn.Open();
                        using (var dr = com.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                        return ret;

                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Runs the department delete procedure and reports the outcome as a bool. It returns true
        /// once the command completes, and false after logging any error.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {

                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand command = new SqlCommand("sp_Callinglog_DeleteDep", cn) { CommandType = CommandType.StoredProcedure })
                        {

                            // The parameter name has no "@". SqlClient sends the name as given,
                            // and SQL Server accepts it without the "@" for procedure parameters.
                            command.Parameters.AddWithValue("DepID", depId);
                            cn.Open();
                            command.ExecuteNonQuery();
                            cn.Close();
                            return true;

                        }
                    }
                }
                catch (Exception exp)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the one shared instance, which is created by NestedCallingLog's static
        /// constructor. The runtime runs that constructor once, on the first access to this
        /// property.
        /// </summary>
        public static CLSCallingLog CallingLogInstance
        {
            get { return NestedCallingLog.CallingLogInstance; }

        }

        /// <summary>
        /// Finds one row by Guid alone through a stored procedure. It returns null when no row is
        /// found, when an OperationCanceledException occurs (which is not logged), and after
        /// logging any other error. ThreadAbortException is rethrown.
        /// </summary>
        public WebCallingLog Get(Guid guid)
        {
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                WebCallingLog ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand com = new SqlCommand("sp_Web_CallingLog_SelectRow", cn);
                        com.Parameters.AddWithValue("@Guid", guid);
                        com.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (SqlDataReader dr = com.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                }
                catch (ThreadAbortException ex)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return ret;
            }
        }
        #region NestedHelpers
        /// <summary>
        /// Holding the instance in a nested class delays its creation until CallingLogInstance is
        /// first read. Touching other static members of CLSCallingLog does not create it.
        /// </summary>
        private class NestedCallingLog
        {
            internal static readonly CLSCallingLog CallingLogInstance;

            static NestedCallingLog()
            {
                // The runtime guarantees this static constructor runs at most once, even when
                // several threads reach the property at the same time.
                CallingLogInstance = new CLSCallingLog();
            }
        }
        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<IEnumerable<WebCallingLog>> global::Server.Core.IDalCallingLog.GetAllAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<WebCallingLog>>(GetAll(DepId, cancellationToken));
        /// <summary>
        /// Each wrapper below calls the synchronous method on the calling thread and returns an
        /// already completed task. Blocking I/O therefore happens before the caller's await, and a
        /// null result from the reader becomes a task whose result is null.
        /// </summary>
        Task<IEnumerable<WebCallingLog>> global::Server.Core.IDalCallingLog.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<WebCallingLog>>(GetAll(DepId, Modified, cancellationToken));
        Task<IEnumerable<WebCallingLog>> global::Server.Core.IDalCallingLog.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<WebCallingLog>>(GetAll(DepId, HashId, Partition, cancellationToken));
        /// <summary>
        /// Errors that Get(guid) catches give a completed task with a null result. Any exception
        /// that Get rethrows is thrown directly to the caller rather than stored in the task.
        /// </summary>
        Task<WebCallingLog> global::Server.Core.IDalCallingLog.GetAsync(Guid guid) => Task.FromResult<WebCallingLog>(Get(guid));
        /// <summary>
        /// Get(guid, depId) logs and rethrows its errors, so this wrapper throws synchronously
        /// instead of returning a faulted task.
        /// </summary>
        Task<WebCallingLog?> global::Server.Core.IDalCallingLog.GetAsync(Guid guid, short depId) => Task.FromResult<WebCallingLog?>(Get(guid, depId));
        /// <summary>
        /// An OperationCanceledException from GetPartitions is thrown straight out of this call
        /// before any task exists.
        /// </summary>
        Task<IEnumerable<short>> global::Server.Core.IDalCallingLog.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<short>>(GetPartitions(DepId, hashId, cancellationToken));
        /// <summary>
        /// Uses the same null-on-cancel and null-on-error results as
        /// GetallFromClients_ListForServer, passed back inside a completed task.
        /// </summary>
        Task<IEnumerable<WebCallingLog>> global::Server.Core.IDalCallingLog.GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<WebCallingLog>>(GetallFromClients_ListForServer(DepId, cancellationToken));
    }

}
