/*
 * Reads, writes and deletes contact-form records in the Web_ContactUS table through ADO.NET, and
 * callers reach a single shared instance through ContactUsInstance. Every read path funnels each
 * row through the private reader-mapping LoadDataAsync, which also remaps the stored Type code.
 * Those paths look records up by Guid, by modification date, by type list or by ID. Saves go
 * through a stored procedure with a delayed retry loop, and the list overload calls the
 * single-item save once per item, in order. Each method that touches the database opens its own
 * connection inside a JaegerMonitor scope, and most log exceptions through WebErrorLog before
 * rethrowing or returning a failure value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using System.Data.SqlClient;
using WebHesabDAL;
using System.Data;
using Server.Core;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Net.Mail;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Implements IDalContactsUs and declares no fields, so the shared instance carries no state
    /// between calls and each call owns its own connection.
    /// </summary>
    public class CLSContactUs : IDalContactsUs
    {
        #region LoadData
        /// <summary>
        /// Looks up one record by Guid through sp_Web_ContactUS_SelectRow. It returns null when the
        /// reader yields no row, and only the first row is mapped if several come back.
        /// </summary>
        public async Task<WebContactUs> LoadDataAsync(Guid guid)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                WebContactUs ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Web_ContactUS_SelectRow]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("Guid", guid);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = await LoadDataAsync(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;

                }
                catch (Exception t1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(t1);
                    throw;
                }
            }
        }
        /// <summary>
        /// Maps the reader's current row into a new WebContactUs. It contains no await, so it
        /// completes synchronously. The casts on DateM, Type, Jensiat and Guid throw if a column is
        /// DBNull or holds a different boxed type. Any exception is logged here and rethrown, so a
        /// caller that also logs records the same failure twice.
        /// </summary>
        private async Task<WebContactUs> LoadDataAsync(SqlDataReader dr)
        {
            WebContactUs tmp = new WebContactUs();
            try
            {
                tmp.Name = dr["Name"].ToString();
                tmp.Family = dr["Family"].ToString();
                tmp.Fax = dr["Fax"].ToString();
                tmp.Tel = dr["Tel"].ToString();
                tmp.Mob = dr["Mob"].ToString();
                // The result column is spelled Addres, matching the Addres parameter bound on
                // save.
                tmp.Address = dr["Addres"].ToString();
                tmp.Email = dr["Email"].ToString();
                tmp.Message = dr["Message"].ToString();
                tmp.Subject = dr["Subject"].ToString();
                tmp.DateM = (DateTime)dr["DateM"];
                tmp.CodeMeli = dr["CodeMeli"].ToString();
                tmp.Zip = dr["ZIP"].ToString();
                // Comparing against DBNull's own text skips parsing when the column is null,
                // leaving DateBirth at the WebContactUs default. DateTime.Parse then reads the
                // text using the current culture.
                if (dr["DateBirth"].ToString() != System.DBNull.Value.ToString())
                {
                    tmp.DateBirth = DateTime.Parse(dr["DateBirth"].ToString());
                }
                tmp.Ostan = dr["Ostan"].ToString();
                tmp.Shahrestan = dr["Shahrestan"].ToString();
                tmp.Shoghl = dr["Shoghl"].ToString();
                tmp.Senf = dr["Senf"].ToString();
                tmp.Tel2 = dr["Tel2"].ToString();
                tmp.Mob2 = dr["Mob2"].ToString();
                tmp.WebSite = dr["WebSite"].ToString();
                tmp.NahveAshnaee = dr["NahveAshnaee"].ToString();
                tmp.Tahsilat = dr["tahsilat"].ToString();
                tmp.Description = dr["Description"].ToString();
                tmp.SabegheKari = dr["SabegheKari"].ToString();
                // Stored codes 100 to 105 are shifted down by 99 to become 1 to 6, and 106 becomes
                // 0. For example, 103 becomes 4, while any other value, such as 3, passes through
                // unchanged to the enum cast.
                var type = (short)dr["Type"];
                if (type >= 100 && type < 106)
                    type -= 99;
                else if (type == 106)
                    type = 0;
                tmp.Type = (TypeContact)type;
                tmp.Jensiat = (bool)dr["Jensiat"];
                tmp.Guid = (Guid)dr["Guid"];
                return tmp;
            }
            catch (Exception t1)
            {
                WebErrorLog.ErrorLogInstance.StartLog(t1);
                throw;
            }
        }
        #endregion

        #region SaveData
        /// <summary>
        /// Inserts one record through sp_Web_ContactUS_InsertSerializedData, and exceptions raised
        /// inside the body do not propagate. On failure it closes the connection, waits one second
        /// and calls itself with tryCount reduced by one. With the default of 10, the insert is
        /// attempted up to 11 times (tryCount 10 down to 0). Only the last failure is logged and
        /// returned as SaveResultStatus false with the exception message. Each retry runs nested
        /// inside the failed call's catch, so the earlier connection objects are disposed only as
        /// the chain unwinds.
        /// </summary>
        public async Task<SaveResponse> SaveAsync(WebContactUs item, short DepId, ENSource source, int tryCount = 10)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
            {
                try
                {
                    // Only the POSService source gets ForceSendToClient, and every other source
                    // gets SendToClient. The status is written onto the caller's own item and set
                    // again on each retry.
                    if (source == ENSource.POSService)
                        item.ServerStatus = ServerStatusForClient.ForceSendToClient;
                    else
                        item.ServerStatus = ServerStatusForClient.SendToClient;

                    using (SqlCommand cmd = new SqlCommand("[sp_Web_ContactUS_InsertSerializedData]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // Text fields pass through FixString before binding, and DepID is bound
                        // from the DepId argument.
                        cmd.Parameters.AddWithValue("Name", (item.Name).FixString());
                        cmd.Parameters.AddWithValue("Family", (item.Family ).FixString());
                        cmd.Parameters.AddWithValue("Fax", (item.Fax ).FixString());
                        cmd.Parameters.AddWithValue("Tel", (item.Tel).FixString());
                        cmd.Parameters.AddWithValue("Mob", (item.Mob ).FixString());
                        cmd.Parameters.AddWithValue("Addres", (item.Address ).FixString());
                        cmd.Parameters.AddWithValue("Email", (item.Email ).FixString());
                        cmd.Parameters.AddWithValue("Message", (item.Message ).FixString());
                        cmd.Parameters.AddWithValue("Subject", (item.Subject ).FixString());
                        cmd.Parameters.AddWithValue("DateM", item.DateM);
                        cmd.Parameters.AddWithValue("DateSH", (item.DateSh ).FixString());
                        cmd.Parameters.AddWithValue("DepID", DepId);
                        cmd.Parameters.AddWithValue("CodeMeli", (item.CodeMeli ).FixString());
                        cmd.Parameters.AddWithValue("ZIP", (item.Zip ).FixString());
                        cmd.Parameters.AddWithValue("DateBirth", item.DateBirth);
                        cmd.Parameters.AddWithValue("Ostan", (item.Ostan ).FixString());
                        cmd.Parameters.AddWithValue("Shahrestan", (item.Shahrestan ).FixString());
                        cmd.Parameters.AddWithValue("Shoghl", (item.Shoghl ).FixString());
                        cmd.Parameters.AddWithValue("Senf", (item.Senf ).FixString());
                        cmd.Parameters.AddWithValue("Tel2", (item.Tel2 ).FixString());
                        cmd.Parameters.AddWithValue("Mob2", (item.Mob2 ).FixString());
                        cmd.Parameters.AddWithValue("WebSite", (item.WebSite ).FixString());
                        cmd.Parameters.AddWithValue("NahveAshnaee", (item.NahveAshnaee ).FixString());
                        cmd.Parameters.AddWithValue("Tahsilat", (item.Tahsilat ).FixString());
                        cmd.Parameters.AddWithValue("Description", (item.Description ).FixString());
                        cmd.Parameters.AddWithValue("Type", (short)item.Type);
                        cmd.Parameters.AddWithValue("Jensiat", item.Jensiat);
                        cmd.Parameters.AddWithValue("SabegheKari", (item.SabegheKari ).FixString());
                        cmd.Parameters.AddWithValue("Guid", item.Guid);
                        cmd.Parameters.AddWithValue("Ip", (item.Ip).FixString());
                        // Besides the individual columns, the whole item is stored as the text
                        // returned by ToString(false).
                        cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        // Success reports ReferencedId 0 and empty messages. The Guid echoed back
                        // is the one the caller supplied, because nothing is read back from the
                        // procedure.
                        return new SaveResponse()
                        {
                            Date = DateTime.Now,
                            ReferencedId = 0,
                            Guid = item.Guid,
                            Message = "",
                            Shortmessage = "",
                            SaveResultStatus = true
                        };
                    }
                }
                catch (Exception error)
                {
                    try
                    {
                        // Errors while closing are swallowed so that the retry or the failure
                        // response below still runs.
                        cn?.Close();
                    }
                    catch
                    {
                    }
                    if (tryCount > 0)
                    {
                        // The fixed one-second pause comes before every retry, so with the default
                        // count a save that keeps failing spends about ten seconds waiting.
                        await Task.Delay(1000);
                        return await SaveAsync(item, DepId, source, --tryCount);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(error);
                    return new SaveResponse()
                    {
                        Date = DateTime.Now,
                        ReferencedId = 0,
                        Guid = item.Guid,
                        Message = error.Message,
                        Shortmessage = error.Message,
                        SaveResultStatus = false
                    };
                }
            }
        }
        #endregion
        #region GetAll
        /// <summary>
        /// Returns the department's records selected by sp_Web_ContactUS_SelectByModified for the
        /// given Modified time. Cancellation is checked before each row is mapped and returns null
        /// rather than the rows gathered so far, so callers must handle a null list.
        /// </summary>
        public async Task<List<WebContactUs>> GetAllAsync(short DepartmentID, DateTime Modified, CancellationToken cancellationToken)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                try
                {
                    List<WebContactUs> lst = new List<WebContactUs>();

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_Web_ContactUS_SelectByModified", cn) { CommandType = CommandType.StoredProcedure })

                    {
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);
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
                                WebContactUs tmp = await LoadDataAsync(dr);
                                lst.Add(tmp);
                            }
                            dr.Close();
                            cn.Close();
                            return lst;
                        }
                    }
                }
                catch (Exception t1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(t1);
                    throw;
                }
            }
        }

        public async Task<List<WebContactUs>> GetAllAsync(short DepartmentID, List<TypeContact> LstType, short top, CancellationToken cancellationToken)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                try
                {
                    List<WebContactUs> lst = new List<WebContactUs>();
                    string Type = "";
                    if (LstType != null && LstType.Count > 0)
                    {
                        foreach (var item in LstType)
                        {
                            // Cancellation while the list is being built returns null before any
                            // connection is opened.
                            if (cancellationToken.IsCancellationRequested)
                                return null;
                            // The first value starts the list, and each later value is prefixed
                            // with a comma.
                            if (Type.Trim() == "")
                                Type = ((short)item).ToString();
                            else
                                Type += "," + ((short)item).ToString();
                        }
                    }
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand($"select top {top} * from [Web_ContactUS]", cn) { CommandType = CommandType.Text })
                    {
                        cmd.CommandText += " where  DepID=@DepID";
                        // The order by DateM desc is appended only together with the type filter.
                        // With a null or empty type list, the query carries just the department
                        // condition and no ordering clause.
                        if (Type.Trim() != "")
                        {
                            cmd.CommandText += " and Type in (" + Type + ") order by [DateM] desc";
                        }
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // Rows are read with the synchronous Read even though the reader was
                            // opened asynchronously. As in the other GetAllAsync, cancellation
                            // returns null instead of a partial list.
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                WebContactUs tmp = await LoadDataAsync(dr);
                                lst.Add(tmp);
                            }
                            cmd.Connection.Close();
                            return lst;
                        }
                    }
                }
                catch (Exception t1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(t1);
                    throw;
                }
            }
        }
        #endregion
        #region DeleteByDepId
        /// <summary>
        /// Runs sp_Web_ContactUS_DeleteDep with the department id. It returns true once the
        /// procedure executes, and false after logging any exception.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_Web_ContactUS_DeleteDep", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("DepID", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception error)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(error);
                    return false;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid Guid, short DepId)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_Web_ContactUS_DeleteRowByGuid", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", Guid);
                        cmd.Parameters.AddWithValue("@DepId", DepId);

                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (Exception error)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(error);
                    ret.AddReturnedValue(error);
                }
                return ret;
            }
        }
        #endregion
        /// <summary>
        /// Saves the items one at a time in list order, awaiting each single-item save with its
        /// default retry count, so the responses line up index by index with lst. Cancellation is
        /// checked before each item and surfaces as OperationCanceledException. Any other
        /// exception, including one from a null lst, is logged and replaced by an empty list, which
        /// drops the responses already collected.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, List<WebContactUs> lst, System.Threading.CancellationToken token, ENSource source)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                List<SaveResponse> ret = new List<SaveResponse>();
                try
                {
                    foreach (var item in lst)
                    {
                        token.ThrowIfCancellationRequested();
                        var response = await SaveAsync(item, DepId, source);
                        ret.Add(response);
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception t1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(t1);
                    return new List<SaveResponse>();
                }
                finally
                {

                }
            }
        }

        /// <summary>
        /// The shared instance lives in a static readonly field of the nested class and is created
        /// once by that class's type initialization.
        /// </summary>
        public static CLSContactUs ContactUsInstance => NestedContactUs.ContactUsInstance;

        private class NestedContactUs
        {
            internal static readonly CLSContactUs ContactUsInstance = new CLSContactUs();
        }
        /// <summary>
        /// The department's contact row by its id, read like GetAllAsync above; null when no row matches.
        /// Read errors are logged and rethrown.
        /// </summary>
        public async Task<WebContactUs?> LoadDataAsync(short depId, int Id)
        {
            using (JaegerMonitor j1 = new JaegerMonitor())
            {
                try
                {
                    WebContactUs ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("select top 1 * from [Web_ContactUS] where DepID=@DepID and ID=@ID", cn) { CommandType = CommandType.Text })
                    {
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@ID", Id);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (dr.Read())
                                ret = await LoadDataAsync(dr);
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (Exception t1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(t1);
                    throw;
                }
            }
        }
    }
}
