/*
 * Reads and writes rows of the Web_AghsatAshkhas table through stored procedures and two text
 * queries, all on connections built from ClsConnection.ConnectionString, and maps most result rows
 * to WebAghsatAshkhas objects through LoadData. Each read method opens its own connection, runs
 * one command, collects the rows into a list and closes the connection. The public batch SaveAsync
 * instead opens one connection and hands it to the private per-item SaveAsync, which runs the save
 * procedure and then records delivery status on that same connection. One shared instance is
 * exposed through AghsatAshkhasInstance, and the explicit interface members at the end wrap the
 * synchronous readers in completed tasks.
 */
using Microsoft.Extensions.Logging;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no instance state: every method builds its own commands, and each reader opens and
    /// closes its own connection, so one instance can serve concurrent callers.
    /// </summary>
    public class CLSAghsatAshkhas : IDalAghsatAshkhas
    {
        public CLSAghsatAshkhas()
        {

        }
        /// <summary>
        /// Holds the shared instance in a nested type so that it is created on the first read of
        /// AghsatAshkhasInstance, not when CLSAghsatAshkhas itself is first used.
        /// </summary>
        private class NestedAghsatAshkhas
        {
            /// <summary>
            /// An explicit static constructor keeps the runtime from running the field initializer
            /// early; the runtime runs type initialization once and blocks other threads until it
            /// finishes, so only one shared instance is ever built.
            /// </summary>
            static NestedAghsatAshkhas()
            {
            }

            internal static readonly CLSAghsatAshkhas AghsatAshkhasInstance = new CLSAghsatAshkhas();
        }

        public static CLSAghsatAshkhas AghsatAshkhasInstance
        {
            get
            {
                return NestedAghsatAshkhas.AghsatAshkhasInstance;
            }
        }
        /// <summary>
        /// Builds one WebAghsatAshkhas from the reader's current row. A column holding DBNull
        /// leaves its property at the default. Every listed column must be present in the result
        /// set, because the indexer throws for a missing name, so any procedure whose rows reach
        /// LoadData has to return all of them. Most casts unbox directly, so the SQL type must
        /// match exactly; for example, PRICE must arrive as decimal and ID2 as int, or an
        /// InvalidCastException is logged and rethrown.
        /// </summary>
        private static WebAghsatAshkhas LoadData(SqlDataReader dr)
        {
            try
            {
                WebAghsatAshkhas info = new WebAghsatAshkhas();
                if (dr["Guid"] != DBNull.Value)
                    info.Guid = (Guid)dr["Guid"];
                if (dr["Date"] != DBNull.Value)
                    info.Date = (DateTime)dr["Date"];
                if (dr["Code"] != DBNull.Value)
                    info.Code = dr["Code"].ToString();
                if (dr["PRICE"] != DBNull.Value)
                    info.Price = (decimal)dr["PRICE"];
                if (dr["MoeinGuid"] != DBNull.Value)
                    info.MoeinGuid = (Guid)dr["MoeinGuid"];
                // An empty MoeinGuid is replaced with ParentDefaults.MoeinCoding.CLSMoein9,
                // whether the column was DBNull or held Guid.Empty, so loaded items never keep an
                // empty MoeinGuid.
                if(info.MoeinGuid == Guid.Empty) info.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                if (dr["Modified"] != DBNull.Value)
                    info.Modified = (DateTime)dr["Modified"];
                if (dr["ID2"] != DBNull.Value)
                    info.Id2 =(int)dr["ID2"];
                // HTYPE goes through its string form and ParseToInt before the cast, so any
                // integer column type works; the resulting int is cast to HesabType as is.
                if (dr["HTYPE"] != DBNull.Value)
                    info.HType = (HesabType)PacketParser.Utilities.ParseToInt(dr["HTYPE"].ToString());
                if (dr["Checked"] != DBNull.Value)
                    info.Checked = (bool)dr["Checked"];
                if (dr["Description"] != DBNull.Value)
                    info.Description = dr["Description"].ToString();
                if (dr["TafsilGuid"] != DBNull.Value)
                    info.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["UserGuid"] != DBNull.Value)
                    info.UserGuid = (Guid)dr["UserGuid"];
                if (dr["DATESARRESID"] != DBNull.Value)
                    info.DateSarResid = (DateTime)dr["DATESARRESID"];
                if (dr["Count"] != DBNull.Value)
                    info.Count = (int)dr["Count"];
                if (dr["DATESH"] != DBNull.Value)
                    info.DateSh = dr["DATESH"].ToString();
                if (dr["DateSarresidsh"] != DBNull.Value)
                    info.DateSarResidSh = dr["DateSarresidsh"].ToString();
                if (dr["FullCode"] != DBNull.Value)
                    info.FullCode = dr["FullCode"].ToString();
                if (dr["FullName"] != DBNull.Value)
                    info.FullName = dr["FullName"].ToString();
                if (dr["GuidGroup"] != DBNull.Value)
                    info.GuidGroup = (Guid)dr["GuidGroup"];
                if (dr["Mounth"] != DBNull.Value)
                    info.Mounth = dr["Mounth"].ToString();
                if (dr["PriceMande"] != DBNull.Value)
                    info.PriceMande = (decimal)dr["PriceMande"];
                if (dr["PriceSum"] != DBNull.Value)
                    info.PriceSum = (decimal)dr["PriceSum"];
                if (dr["RECEPTIONDESCRIPTION"] != DBNull.Value)
                    info.ReceptionDescription = dr["RECEPTIONDESCRIPTION"].ToString();
                if (dr["RECEPTIONID2"] != DBNull.Value)
                    info.ReceptionId2 =(int)dr["RECEPTIONID2"];
                if (dr["ReCeptionGuid"] != DBNull.Value)
                    info.ReceptionGuid = (Guid)dr["ReCeptionGuid"];
                if (dr["ReceptionDateM"] != DBNull.Value)
                    info.ReceptionDateM = (DateTime)dr["ReceptionDateM"];
                if (dr["ReceptionDateSH"] != DBNull.Value)
                    info.ReceptionDateSh = dr["ReceptionDateSH"].ToString();
                if (dr["ReceptionSum"] != DBNull.Value)
                    info.ReceptionSum = (decimal)dr["ReceptionSum"];
                if (dr["ReceptionSanadNo"] != DBNull.Value)
                    info.ReceptionSanadNo =dr["ReceptionSanadNo"].ToString();
                if (dr["TypePardakht"] != DBNull.Value)
                    info.TypePardakht = (int)dr["TypePardakht"];
                if (dr["UserName"] != DBNull.Value)
                    info.UserName = dr["UserName"].ToString();
                // ServerStatus is converted the same way as HTYPE: string form, then ParseToInt,
                // then a cast to ServerStatusForClient.
                if (dr["ServerStatus"] != DBNull.Value)
                    info.ServerStatus =(ServerStatusForClient) PacketParser.Utilities.ParseToInt(dr["ServerStatus"].ToString());
                if (dr["ResetTime"] != DBNull.Value)
                    info.ResetTime = (DateTime)dr["ResetTime"];

                return info;
            }
            catch (Exception ex)
            {
                // Logs the failure here and then rethrows it, so the reader methods that catch and
                // log again record the same fault twice.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves one item on a connection that the caller opened and keeps owning. It runs
        /// sp_Web_AghsatAshkhas_Save, then writes delivery status, and reports the outcome in a
        /// SaveResponse. On any exception it waits one second and calls itself with tryCount
        /// lowered by one. With the default of 10 this gives up to 11 attempts and about 10 seconds
        /// of waiting. After that, the failure is logged and returned as a response with
        /// SaveResultStatus false instead of being thrown.
        /// </summary>
        async private static Task<SaveResponse> SaveAsync(WebAghsatAshkhas item, SqlConnection cn, short DepId, long hashId, ENSource source, int tryCount = 10)
        {
            using (new JaegerMonitor("Save_itemCn"))
            {
                SaveResponse saveResponse = new SaveResponse();
                try
                {
                    // Changes the caller's item before the save runs, so the new ServerStatus
                    // stays on the item even when every attempt fails; this is the value later
                    // sent as @ServerStatus.
                    if (source == ENSource.ClientCommand)
                        item.ServerStatus = ServerStatusForClient.Confirmed;
                    else
                        item.ServerStatus = ServerStatusForClient.InTransmition;

                    // A new SqlCommand is built on each attempt, so a retry does not reuse the
                    // parameters of a failed one.
                    SqlCommand cm = new SqlCommand("[sp_Web_AghsatAshkhas_Save]", cn);
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.Parameters.AddWithValue("@DepId", DepId);
                    cm.Parameters.AddWithValue("@Guid", item.Guid);
                    cm.Parameters.AddWithValue("@ID2", item.Id2);
                    cm.Parameters.AddWithValue("@TafsilGuid", item.TafsilGuid);
                    cm.Parameters.AddWithValue("@MoeinGuid", item.MoeinGuid);
                    cm.Parameters.AddWithValue("@HType", item.HType);
                    // The ?? fallbacks replace null strings with "" so that each parameter carries
                    // a real value; a parameter whose Value is null is not sent to the procedure
                    // at all.
                    cm.Parameters.AddWithValue("@Description", item?.Description ?? "");
                    cm.Parameters.AddWithValue("@DateSarResid", item.DateSarResid);
                    cm.Parameters.AddWithValue("@Date", item.Date);
                    cm.Parameters.AddWithValue("@UserGuid", item.UserGuid);
                    cm.Parameters.AddWithValue("@Price", item.Price);
                    // Missing reception fields fall back to Guid.Empty, 0 or "", so the procedure
                    // receives neutral values instead of having those parameters left out.
                    cm.Parameters.AddWithValue("@ReceptionGuid", item?.ReceptionGuid ?? Guid.Empty);
                    cm.Parameters.AddWithValue("@ReceptionSum", item?.ReceptionSum ?? 0);
                    cm.Parameters.AddWithValue("@ReceptionDescription", item?.ReceptionDescription ?? "");
                    cm.Parameters.AddWithValue("@ReceptionSanadNo", item?.ReceptionSanadNo ?? "");
                    cm.Parameters.AddWithValue("@ReceptionDateSH", item?.ReceptionDateSh ?? "");
                    cm.Parameters.AddWithValue("@ReceptionDateM", item?.ReceptionDateM ?? (object)null);
                    cm.Parameters.AddWithValue("@ReceptionId2", item?.ReceptionId2 ?? 0);
                    cm.Parameters.AddWithValue("@Checked", item?.Checked ?? false);
                    cm.Parameters.AddWithValue("@UserName", item?.UserName ?? "");
                    cm.Parameters.AddWithValue("@FullCode", item?.FullCode ?? "");
                    cm.Parameters.AddWithValue("@Code", item?.Code ?? "");
                    cm.Parameters.AddWithValue("@FullName", item?.FullName ?? "");
                    cm.Parameters.AddWithValue("@DateSH", item?.DateSh ?? "");
                    cm.Parameters.AddWithValue("@DateSarResidSh", item.DateSarResidSh ?? "");
                    cm.Parameters.AddWithValue("@TypePardakht", item.TypePardakht);
                    cm.Parameters.AddWithValue("@Mounth", item?.Mounth ?? "");
                    cm.Parameters.AddWithValue("@Count", item?.Count ?? 0);
                    // When this expression is null, a new Guid is made for this call only and is
                    // not written back to item, so each retry and each later save of the same item
                    // sends a different @GuidGroup.
                    cm.Parameters.AddWithValue("@GuidGroup", item?.GuidGroup ?? Guid.NewGuid());
                    cm.Parameters.AddWithValue("@PriceMande", item?.PriceMande ?? 0);
                    cm.Parameters.AddWithValue("@PriceSum", item?.PriceSum ?? 0);
                    cm.Parameters.AddWithValue("@ServerStatus", item?.ServerStatus ?? 0);
                    // Runs synchronously even though the method is async, and the affected-row
                    // count is ignored: the save counts as successful whenever the procedure
                    // returns without throwing.
                    cm.ExecuteNonQuery();
                    // Client commands update the existing delivery record with true. Any other
                    // source creates a new WebEntitiesDeliveryStatus that carries the sender's
                    // hashId. Both calls use the same open connection. An exception here falls
                    // into the same catch, so a retry runs the save procedure again as well.
                    if (source == ENSource.ClientCommand)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.AghsatAshkhas, true);
                    else
                    {
                        WebEntitiesDeliveryStatus ws = new WebEntitiesDeliveryStatus
                        {
                            Guid = item.Guid,
                            DepId = DepId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.AghsatAshkhas
                        };
                        CLSEntitiesDeliveryStatus.Save(ws, null, cn);
                    }
                    // HostRefrenced is the host prefix followed directly by the Guid's default "D"
                    // text; for example, a prefix of "h/" gives "h/" followed by the 36-character
                    // guid.
                    saveResponse.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                    saveResponse.ReferencedId = 0;
                    saveResponse.Guid = item.Guid;
                    // Uses local server time, not UTC.
                    saveResponse.Date = DateTime.Now;
                    saveResponse.SaveResultStatus = true;
                    return saveResponse;
                }
                catch (Exception ex)
                {
                    // tryCount counts the retries left: a call made with 0 that fails goes
                    // straight to logging. Because retries reuse cn, a connection that has broken
                    // fails every remaining attempt the same way.
                    if(tryCount > 0)
                    {
                        // Waits one second before each retry; the delay ignores any cancellation,
                        // since no token reaches this method.
                        await Task.Delay(1 * 1000);
                        return await SaveAsync(item, cn, DepId, hashId, source, --tryCount);
                    }
                    // Reached only after the retries run out; the item's ToString(false) text goes
                    // into the log next to the exception.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false));
                    saveResponse.Guid = item.Guid;
                    saveResponse.Date = DateTime.Now;
                    saveResponse.Message = ex.Message;
                    saveResponse.SaveResultStatus = false;
                    // Message and Shortmessage both carry the same ex.Message text.
                    saveResponse.Shortmessage = ex.Message;
                }
                return saveResponse;
            }
        }
        /// <summary>
        /// Saves a batch on one shared connection, one item at a time in list order. Null entries
        /// are skipped and produce no response, so the result lines up by index with lst only when
        /// lst holds no nulls. A failed item does not stop the batch, because the per-item save
        /// returns a failed response instead of throwing. Cancellation is checked before each item,
        /// so items saved before it stay saved and an item already started still finishes.
        /// </summary>
        async public Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, List<WebAghsatAshkhas> lst, ENSource Source, CancellationToken token)
        {
            using (new JaegerMonitor("SaveAsync"))
            {
                List<SaveResponse> ret = new List<SaveResponse>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        // Opening failures, such as a wrong connection string or an unreachable
                        // server, go to the general catch below; they are logged and rethrown
                        // before any item is saved.
                        cn.Open();
                        foreach (WebAghsatAshkhas item in lst)
                        {
                            if (item == null)
                                continue;
                            // Throws OperationCanceledException, which the next catch passes on
                            // without logging, so a cancelled batch loses the responses gathered
                            // so far.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(item, cn, DepId, hashId, Source));
                        }
                        cn.Close();
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    // Rethrown before the general handler so that cancellation is not logged as an
                    // error.
                    throw ;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw ;
                }
            }
        }
        public List<WebAghsatAshkhas> GetAll(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("", cn);
                        cm.CommandType = CommandType.Text;
                        cm.Parameters.AddWithValue("@DepID", DepartmentID);
                        // top is an int and is formatted into the text, because TOP here takes no
                        // parameter.
                        cm.CommandText = "select top " + top.ToString() +
                                         " * from [Web_AghsatAshkhas]";
                        cm.CommandText += " where DepID=@DepID ";
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation is checked before each row is mapped, and the
                                // method then returns null instead of the rows read so far, so
                                // callers must read null as "cancelled".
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
                    }
                    // Drops rows whose Guid was DBNull or Guid.Empty after reading, so the list
                    // can hold fewer than top items even when the table has more rows.
                    return lst.Where(e => e.Guid != Guid.Empty).ToList();
                }
                catch (Exception ex)
                {
                    // Everything except the cancellation path is logged and rethrown, including
                    // SQL errors and mapping failures from LoadData.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw ;
                }
            }
        }
        /// <summary>
        /// Returns one customer's rows for a department and date range, as selected by
        /// sp_Web_AghsatAshkhas_SelectByCus; how the range bounds apply is decided inside the
        /// procedure. Unlike the top-N GetAll, rows with an empty Guid are kept.
        /// </summary>
        public List<WebAghsatAshkhas> GetByCustomerGuid(short depId,Guid cusGuid, DateTime startDate, DateTime endDate,  CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetByCustomerGuid"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("sp_Web_AghsatAshkhas_SelectByCus", cn);
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.Parameters.AddWithValue("@DepID", depId);
                        cm.Parameters.AddWithValue("@startDate", startDate);
                        cm.Parameters.AddWithValue("@endDate", endDate);
                        cm.Parameters.AddWithValue("@cusGuid", cusGuid);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Same per-row cancellation as the other readers: the method
                                // returns null, not a partial list.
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
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    // Errors are logged and rethrown, not turned into a null result.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Passes Modified to sp_Web_AghsatAshkhas_SelectByModified and maps every row it returns;
        /// the comparison with Modified happens inside the procedure. Cancellation returns null and
        /// other failures are rethrown.
        /// </summary>
        public List<WebAghsatAshkhas> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("sp_Web_AghsatAshkhas_SelectByModified", cn);
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.Parameters.AddWithValue("@DepID", DepId);
                        cm.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if(cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns every row that sp_Web_AghsatAshkhas_SelectByDepartment gives for DepId.
        /// Cancellation is checked only once, before the connection opens; after reading starts,
        /// all rows are read. Failures other than OperationAbortedException are logged and turned
        /// into null, so a null result here means either "cancelled" or "failed".
        /// </summary>
        public List<WebAghsatAshkhas> GetAll(short DepId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll(DepId,cancellationToken)"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("[sp_Web_AghsatAshkhas_SelectByDepartment]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        // Returning here, inside the using block, disposes the unopened
                        // connection; no database call has been made yet.
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        cm.Parameters.AddWithValue("@DepId", DepId);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var item = LoadData(dr);
                                // LoadData returns a new object or throws, so this check lets
                                // every mapped row through.
                                if(item != null)
                                    lst.Add(item);
                            }
                            dr.Close();
                            cn.Close();
                            // Returns from inside both using blocks; they still dispose the reader
                            // and the connection.
                            return lst;
                        }
                    }
                }
                catch (OperationAbortedException)
                {
                    // OperationAbortedException from System.Data is rethrown unlogged; everything
                    // else falls through to the logging handler.
                    throw;
                }
				catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }
        public List<WebAghsatAshkhas> GetAll(short DepId, Guid TafsilGuid, DateTime start, DateTime end, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll(DepId,TafsilGuid,start,end,cancellationToken)"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("[sp_Web_AghsatAshkhas_SelectByTafsilGuid]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
						// As in GetAll(DepId), a token cancelled after this point does not stop
						// the read.
						if (cancellationToken.IsCancellationRequested)
                            return null;
                        cm.Parameters.AddWithValue("@DepId", DepId);
                        cm.Parameters.AddWithValue("@TafsilGuid", TafsilGuid);
                        cm.Parameters.AddWithValue("@Date1", start);
                        cm.Parameters.AddWithValue("@Date2", end);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var item = LoadData(dr);
                                if (item != null)
                                    lst.Add(item);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return lst;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The extra text adds the department id to the log entry, e.g. "depId:7".
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepId}");
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns the rows of one partition, chosen by hashId, DepId and PartitionId in
        /// sp_Web_AghsatAshkhas_SelectByPartition. Cancellation is checked once before opening;
        /// other errors are logged and give null.
        /// </summary>
        public List<WebAghsatAshkhas> GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll(DepId,HashId,partitionId,cancellationToken)"))
            {
                try
                {
                    var lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("[sp_Web_AghsatAshkhas_SelectByPartition]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        // Parameter names must match the procedure's declarations; the order in
                        // which they are added does not matter for a stored procedure call.
                        cm.Parameters.AddWithValue("@hashId", HashId);
                        cm.Parameters.AddWithValue("@DepId", DepId);
                        cm.Parameters.AddWithValue("@PartitionId", Partition);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var item = LoadData(dr);
                                if (item != null)
                                    lst.Add(item);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return lst;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepId}");
                    return null;
                }
            }
        }
        /// <summary>
        /// Lists partition numbers for a department and hash by reading only the first column of
        /// each row that sp_WebAghsatAshkhas_SelectPartitions returns. Unlike the row readers,
        /// cancellation here throws OperationCanceledException, which is passed on unlogged; other
        /// errors are logged and return null.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetPartitions"))
            {
                try
                {
                    var lst = new List<short>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("[sp_WebAghsatAshkhas_SelectPartitions]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cm.Parameters.AddWithValue("@DepID", DepId);
                        cm.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Checked before each row, so the exception can stop the read
                                // partway through.
                                cancellationToken.ThrowIfCancellationRequested();
                                // A DBNull first column is skipped, so the list can be shorter
                                // than the number of rows. Other values go through their string
                                // form and ParseToShort, so any numeric column type can be read.
                                if (dr[0] != DBNull.Value)
                                    lst.Add(PacketParser.Utilities.ParseToShort(dr[0].ToString()));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return lst;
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
            }
        }
        /// <summary>
        /// Returns the department's rows that
        /// sp_Web_AghsatAshkhas_SelectAll_FromClients_ListForServer selects. Cancellation is
        /// checked per row and returns null. OperationCanceledException and ThreadAbortException
        /// are passed on unlogged; any other failure is logged and gives null.
        /// </summary>
        public List<WebAghsatAshkhas> GetallFromClients_ListForServer(short DepId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetallFromClients_ListForServer"))
            {
                try
                {
                    List<WebAghsatAshkhas> lst = new List<WebAghsatAshkhas>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("sp_Web_AghsatAshkhas_SelectAll_FromClients_ListForServer", cn);
                        // The parameter is added before CommandType is set; this order has no
                        // effect, because both are read only when the command executes.
                        cm.Parameters.AddWithValue("@DepID", DepId);
                        cm.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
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
                    }
                    return lst;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Looks up one row by Guid and department with a parameterized text query. Only the first
        /// row is mapped, and null is returned when none matches. Errors are logged and rethrown.
        /// </summary>
        public WebAghsatAshkhas Get(Guid guid, short depId)
        {
            using (new JaegerMonitor("Get"))
            {
                try
                {
                    WebAghsatAshkhas info = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cm = new SqlCommand("Select * from  Web_AghsatAshkhas where Guid= @Guid And Depid=@DepId", cn)
                        {
                            CommandType = CommandType.Text
                        };
                        cm.Parameters.AddWithValue("@Guid", guid);
                        cm.Parameters.AddWithValue("@Depid", depId);
                        cn.Open();
                        using (SqlDataReader dr = cm.ExecuteReader())
                        {
                            // If more than one row matched, the rest are ignored and the first row
                            // the server returns is used.
                            if (dr.Read())
                                info = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return info;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw ;
                }
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebAghsatAshkhas>> global::Server.Core.IDalAghsatAshkhas.GetAllAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatAshkhas>>(GetAll(DepId, cancellationToken));
        /// <summary>
        /// Task.FromResult runs the synchronous query to completion on the calling thread before
        /// any task exists, so an exception from GetAll leaves the call itself instead of a faulted
        /// task, and a null result becomes a task whose result is null.
        /// </summary>
        Task<List<WebAghsatAshkhas>> global::Server.Core.IDalAghsatAshkhas.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatAshkhas>>(GetAll(DepId, Modified, cancellationToken));
        Task<List<WebAghsatAshkhas>> global::Server.Core.IDalAghsatAshkhas.GetAllAsync(short DepId, Guid TafsilGuid, DateTime start, DateTime end, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatAshkhas>>(GetAll(DepId, TafsilGuid, start, end, cancellationToken));
        Task<List<WebAghsatAshkhas>> global::Server.Core.IDalAghsatAshkhas.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatAshkhas>>(GetAll(DepId, HashId, Partition, cancellationToken));
        /// <summary>
        /// A Guid with no matching row surfaces as a completed task whose result is null.
        /// </summary>
        Task<WebAghsatAshkhas?> global::Server.Core.IDalAghsatAshkhas.GetAsync(Guid guid, short depId) => Task.FromResult<WebAghsatAshkhas?>(Get(guid, depId));
        /// <summary>
        /// A cancellation raised in GetPartitions is thrown by this call itself, not reported as a
        /// cancelled task.
        /// </summary>
        Task<List<short>> global::Server.Core.IDalAghsatAshkhas.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
        /// <summary>
        /// A cancellation detected per row comes back as a completed task holding null, not as a
        /// cancelled task.
        /// </summary>
        Task<List<WebAghsatAshkhas>> global::Server.Core.IDalAghsatAshkhas.GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatAshkhas>>(GetallFromClients_ListForServer(DepId, cancellationToken));
    }
}
