/*
 * Reads and writes report generator records through stored procedures, using the connection string
 * from ClsConnection. GetAllAsync and Get run a select procedure and turn each row into a
 * WebReportGenerator through LoadData, which also parses the details JSON column. SaveAsync sends
 * one item to a save procedure with its details list serialized to JSON. Each call opens its own
 * connection and is wrapped in a JaegerMonitor. Read failures are logged and returned as null,
 * while saves wait on a semaphore keyed by the item's Guid and retry failed attempts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using WebHesabDAL;

namespace BridaDor.bussiness.Report
{
    /// <summary>
    /// Holds no instance state; the only shared state is the static lock table used by SaveAsync,
    /// so separate instances still share save locks.
    /// </summary>
    public class CLSReportGenerator 
    {   public async Task<List<WebReportGenerator>> GetAllAsync(ENSource Source,string Version, CancellationToken cancellationToken,bool LoadDetail=true)
            {
                // Returns an empty list when the procedure yields no rows, and null when the work
                // is cancelled or any step throws, so callers must tell null apart from empty.
                using var monitor = new JaegerMonitor("GetAll");
                try
                {
                    var lst = new List<WebReportGenerator>();
                    using var cn = new SqlConnection(ClsConnection.ConnectionString);
                    
                    var cmd = new SqlCommand("sp_Web_ReportGenerator_SelectByGuid", cn) { CommandType = CommandType.StoredProcedure };

                    // Only the source filter is sent, as its short value.
                    cmd.Parameters.AddWithValue("@Source", (short)Source);
                    await cn.OpenAsync(cancellationToken);
                    using var dr = await cmd.ExecuteReaderAsync(cancellationToken);
                    while (dr.Read())
                    {
                        // The token is checked between rows. Cancellation during open or reader
                        // start throws instead, which lands in the catch below and also yields
                        // null.
                        if (cancellationToken.IsCancellationRequested)
                        { cn.Close();  return null; }
                        // Rows that LoadData cannot convert come back as null and are skipped
                        // rather than failing the whole list. Passing LoadDetail as false leaves
                        // each item's details unparsed.
                        var itm=LoadData(dr, LoadDetail);
                        if (itm != null) lst.Add(itm);
                   
                    }
                    dr.Close();
                    cn.Close();
                    return lst;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        public async Task<WebReportGenerator> Get(Guid guid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Starts from an empty object, so an unknown Guid returns a default
                // WebReportGenerator rather than null. Null here means an exception was logged.
                var result = new WebReportGenerator();
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("sp_Web_ReportGenerator_Get", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                // The Guid is sent as its text form.
                cmd.Parameters.AddWithValue("@Guid", guid.ToString());
                // No cancellation token is passed, so this read runs to completion or failure.
                await cn.OpenAsync();
                using var dr = await cmd.ExecuteReaderAsync();
                if (dr.Read())
                {   var itm = LoadData(dr);
                    if (itm != null) result = itm;

                }
                dr.Close();
                cn.Close();
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Static, so every instance shares it. SaveAsync asks it for one semaphore per item Guid
        /// string.
        /// </summary>
        private static BaseLocks _databaseSemaphore = new(60);
        public async Task<PacketParser.EventArgs.SaveResponse> SaveAsync(WebReportGenerator item, ENSource source, CancellationToken token, short tryCount)
        {
            using var monitor = new JaegerMonitor();
            var ret = new PacketParser.EventArgs.SaveResponse();
            using SqlConnection cn = new(ClsConnection.ConnectionString);
                // Fetched before the try block so the finally block can release it on every path.
                var semaphore = await _databaseSemaphore.GetSemaphoreAsync(item.Guid.ToString());
                var released = false;
            try
            {
                await semaphore.WaitAsync();
                using SqlCommand cmd = new SqlCommand("[sp_Web_ReportGenerator_Save]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Cancellation is checked before and after the parameters are built. It
                    // throws, and the catch below passes it on without retrying or logging.
                    token.ThrowIfCancellationRequested();
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("Description", item.Description ?? "");
                    cmd.Parameters.AddWithValue("Title", item.Title);
                    cmd.Parameters.AddWithValue("Version", item.Version);
                    cmd.Parameters.AddWithValue("Status", item.Status);
                    cmd.Parameters.AddWithValue("LastUpdate", item.LastUpdate);
                    cmd.Parameters.AddWithValue("Rpt", item.Rpt);
                    cmd.Parameters.AddWithValue("CompatibleVerStart", item.CompatibleVerStart);
                    cmd.Parameters.AddWithValue("ComPatibleVerEnd", item.ComPatibleVerEnd);
                    // The details list travels as one JSON text in DetailsJason, which LoadData
                    // parses back on read.
                    cmd.Parameters.AddWithValue("DetailsJason", Json.ToStringJson(item.webReportGeneratorDet));
                    cmd.Parameters.AddWithValue("Source", source);
                    token.ThrowIfCancellationRequested();
                    await cn.OpenAsync(token);
                    // Runs synchronously, so the token has no effect once the procedure has
                    // started.
                    cmd.ExecuteNonQuery();
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                    cn.Close();
            }
            catch (ThreadAbortException)
            {
                // Abort and cancellation pass straight to the caller, skipping the retry and the
                // error log.
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                if (tryCount > 0)
                {
                    semaphore.Release();
                    released = true;
                    await Task.Delay(1000);
                    // Each failure retries after one second with tryCount reduced by one, so a
                    // call with tryCount 2 makes at most three attempts; a negative or zero count
                    // makes a single attempt. This call hands back the Guid's lock before the
                    // nested call takes it again.
                    return await SaveAsync(item, source, token, --tryCount);
                }
                else
                {
                    // With no retries left, the error is logged and reported in the response
                    // instead of thrown, so the caller must check SaveResultStatus.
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
                // Runs on every path, including cancellation and the retry return, so the lock
                // taken at the start is always handed back, unless the retry already released it.
                if (!released) semaphore.Release();
                if (cn.State == ConnectionState.Open) cn.Close();
            }
            return ret;
        }
        /// <summary>
        /// Copies each column only when it is not DBNull, so null columns keep the
        /// WebReportGenerator defaults. A failed cast, such as a Version column that is not an int,
        /// logs the error and returns null for the whole row.
        /// </summary>
        private static WebReportGenerator LoadData(SqlDataReader dr,bool loadDetail=true)
        {
          using var monitor=new JaegerMonitor();

            WebReportGenerator? ret = null;
            try
            {
                ret = new WebReportGenerator();
                // Details are parsed only when loadDetail is true. Get relies on the default, so
                // it always loads them.
                if (dr["DetailsJason"] != DBNull.Value&& loadDetail) ret.webReportGeneratorDet = Json.FromJson<List<WebReportGeneratorDet>>(dr["DetailsJason"].ToString());
                if (dr["Guid"] != DBNull.Value) ret.Guid = (Guid)dr["GUID"];
                if (dr["Title"] != DBNull.Value) ret.Title = dr["Title"].ToString();
                if (dr["Description"] != DBNull.Value) ret.Description = dr["Description"].ToString();
                if (dr["Rpt"] != DBNull.Value) ret.Rpt = dr["Rpt"].ToString();
                if (dr["Modified"] != DBNull.Value) ret.Modified = (DateTime)dr["Modified"];
                if (dr["Version"] != DBNull.Value) ret.Version = (int)dr["Version"];
                if (dr["Status"] != DBNull.Value) ret.Status = (bool)dr["Status"];
                if (dr["LastUpdate"] != DBNull.Value) ret.LastUpdate = (DateTime)dr["LastUpdate"];
                if (dr["CompatibleVerStart"] != DBNull.Value) ret.CompatibleVerStart = dr["CompatibleVerStart"].ToString();
                if (dr["ComPatibleVerEnd"] != DBNull.Value) ret.ComPatibleVerEnd = dr["ComPatibleVerEnd"].ToString();


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(datareader) ");
                return null;
            }
            return ret;}

    }
}
