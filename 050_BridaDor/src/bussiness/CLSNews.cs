/*
 * Reads and writes news records for a department through SQL Server stored procedures and one
 * ad-hoc query on Web_News. Every read path passes each row through LoadData, which prefers the
 * serialized copy kept in the SerializedData column and falls back to the individual columns. The
 * save path writes both the columns and that serialized copy. The list and single-item SaveAsync
 * overloads open a connection and hand it to the connection overload, which expects it already
 * open. Every method runs inside a disposed JaegerMonitor scope and logs exceptions through
 * WebErrorLog; the readers rethrow them, while the writers fold them into their result or return
 * false.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection.Dal;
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
    /// Implements IDalNews; callers reach the shared instance through NewsInstance.
    /// </summary>
    public class CLSNews : IDalNews
    {

        /// <summary>
        /// Maps the current reader row to a WebNews. A non-empty SerializedData value is
        /// deserialized first. If that yields an object with a non-empty Title, it is returned with
        /// only Status, and Id when it is 0 or below, taken from the columns. Otherwise the column
        /// values are copied onto that same object, or onto a new one when deserialization gave
        /// null, overwriting what it held. Any error is logged and rethrown, so one bad row aborts
        /// a whole list read.
        /// </summary>
        private WebNews LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                WebNews ret = new WebNews();
                try
                {

                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        ret = Serializable<WebNews>.FromString(dr["SerializedData"].ToString());
                        if (ret != null)
                        {
                            // The serialized copy may carry no id, e.g. Id 0, so the row's ID
                            // column supplies it.
                            if (ret.Id <= 0)
                                ret.Id = (int)dr["ID"];

                            if (!string.IsNullOrEmpty(ret.Title))
                            {
                                // Status always comes from the st column, so changing that flag on
                                // the row takes effect without rewriting the serialized copy.
                                ret.Status = (bool)dr["st"];
                                return ret;
                            }
                        }
                    }

                    if (ret == null)
                        ret = new WebNews();
                    object obj = null;
                    ret.Id = (int)dr["ID"];
                    ret.Title = dr["Title"].ToString();
                    obj = dr["QuickText"];
                    // The indexer yields DBNull.Value rather than null for SQL NULL, and
                    // DBNull.ToString() is an empty string, so a NULL QuickText ends up as ""
                    // through either branch.
                    if (obj == null)
                        ret.QuickText = "";
                    else
                        ret.QuickText = obj.ToString();
                    ret.FullContent = dr["FullContent"].ToString();
                    ret.PicUrl = dr["PicURL"].ToString();
                    ret.KeyWords = dr["KeyWords"].ToString();
                    // Direct casts like this one, and the ID, guid and st casts, throw
                    // InvalidCastException on NULL; the catch below logs and rethrows it.
                    ret.DateM = (DateTime)dr["DateM"];
                    if (dr["Type"] != DBNull.Value)
                        ret.Type = (NewsType)(short)dr["Type"];
                    obj = dr["Category"];
                    if (obj == null)
                        ret.Category = "";
                    else
                        ret.Category = obj.ToString();
                    ret.MetaDescription = dr["MetaDescription"].ToString();
                    ret.Guid = (Guid)dr["guid"];
                    ret.Status = (bool)dr["st"];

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
        /// Runs sp_Web_News_DeleteDep for the department and reports true once it executes, or
        /// false after logging any exception; the flag does not tell how many rows were removed.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_News_DeleteDep", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("DepID", depId);
                            cn.Open();
                            cmd.ExecuteNonQuery();
                            cn.Close();
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return false;
                }
            }
        }
        /// <summary>
        /// Saves a batch over a single opened connection, one item after another in list order,
        /// merging every item's result into ret. Per-item failures are caught inside the connection
        /// overload, so the loop goes on past them; only a connection failure lands in the catch
        /// here. An empty list still opens a connection and returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, List<WebNews> items)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync();
                        foreach (WebNews item in items)
                            ret.AddReturnedValue(await SaveAsync(cn, item, DepId));
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Opens a connection for one item and returns the connection overload's result as is; a
        /// failure to connect is logged and added to a fresh result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, WebNews item)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync();
                        ret = await SaveAsync(cn, item, DepId);
                        cn.Close();
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    return ret;
                }
            }
        }
        /// <summary>
        /// Writes one item through sp_Web_News_SaveSelializedData. The cn argument must already be
        /// open, since nothing here opens it, and the command runs synchronously. An empty result
        /// means success, while an exception is logged and added to the result instead of being
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(SqlConnection cn, WebNews item, Int16 DepId)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_News_SaveSelializedData]", cn) { CommandType = CommandType.StoredProcedure };
                    // Only a positive Id is passed; for an Id of 0 or below, the procedure is
                    // called without an ID parameter at all.
                    if (item.Id > 0)
                    {
                        cmd.Parameters.AddWithValue("ID", item.Id);
                    }
                    cmd.Parameters.AddWithValue("Title", item.Title);
                    cmd.Parameters.AddWithValue("QuickText", item.QuickText);
                    cmd.Parameters.AddWithValue("FullContent", item.FullContent);
                    cmd.Parameters.AddWithValue("PicURL", item.PicUrl);
                    cmd.Parameters.AddWithValue("KeyWords", item.KeyWords);
                    cmd.Parameters.AddWithValue("DateM", item.DateM);
                    cmd.Parameters.AddWithValue("DateSH", item.DateSh);
                    cmd.Parameters.AddWithValue("DepID", DepId);
                    cmd.Parameters.AddWithValue("Type", item.Type);
                    cmd.Parameters.AddWithValue("Category ", item.Category);
                    cmd.Parameters.AddWithValue("MetaDescription", item.MetaDescription);
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("St", item.Status);
                    // The whole item is also sent in serialized form; LoadData prefers this copy
                    // over the columns above whenever its Title is non-empty.
                    cmd.Parameters.AddWithValue("SelializedData", item.ToString(false));
                    cmd.ExecuteNonQuery();
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    return ret;
                }
            }
        }
        /// <summary>
        /// Loads one item by department and id through sp_Web_News_SelectRow. Only the first row is
        /// read, and null is returned when there is none; errors are logged and rethrown.
        /// </summary>
        public async Task<WebNews> LoadDataAsync(short DepId, int Id)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebNews ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_News_SelectRow", cn))
                        {
                            cmd.Parameters.AddWithValue("@ID", Id);
                            cmd.Parameters.AddWithValue("@depId", DepId);
                            cmd.CommandType = CommandType.StoredProcedure;
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                if (dr.Read())
                                    ret = LoadData(dr);
                                cn.Close();
                                return ret;
                            }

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
        /// Returns active rows (ST='true') of one department, up to top rows, optionally filtered
        /// by news type. It returns null, not an empty list, when cancellation is seen between
        /// rows; cancellation is not checked while opening or executing.
        /// </summary>
        public async Task<List<WebNews>> GetAllAsync(int DepartmentID, CancellationToken cancellationToken, Int16 top = 9999, List<NewsType> LstType = null)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebNews> news = new List<WebNews>();
                    String Type = "";
                    // Enum values are joined as their short codes; for example, types with codes 1
                    // and 3 give "1,3".
                    if (LstType != null && LstType.Count > 0)
                        Type = string.Join<Int16>(",", LstType.Select(p => (Int16)p));

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("", cn))
                        {
                            cmd.CommandType = CommandType.Text;
                            cmd.CommandText = "select top " + top + " * from [Web_News]";
                            cmd.CommandText += " where ST='true' and DepID=@DepID";
                            // With a type filter, the text becomes e.g. select top 10 * from
                            // [Web_News] where ST='true' and DepID=@DepID and Type in (1,3) order
                            // by [DateM] desc. Without a filter, no order by is added, so the row
                            // order is left to the server.
                            if (Type.Trim() != "")
                                cmd.CommandText += " and Type in (" + Type + ") order by [DateM] desc";
                            cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (dr.Read())
                                {
                                    // Checked before mapping each row; the rows already mapped are
                                    // dropped.
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }
                                    news.Add(LoadData(dr));
                                }
                                cn.Close();
                                return news;
                            }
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
        /// Uses the same row mapping and cancellation handling as the other overload, but the rows
        /// are chosen by sp_Web_News_SelectByModified from the department and the Modified time.
        /// </summary>
        public async Task<List<WebNews>> GetAllAsync(Int16 DepartmentID, DateTime Modified, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebNews> news = new List<WebNews>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Web_News_SelectByModified]", cn))
                        {
                            cmd.Parameters.AddWithValue("@DepId", DepartmentID);
                            cmd.Parameters.AddWithValue("@Modified", Modified);
                            cmd.CommandType = CommandType.StoredProcedure;
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (dr.Read())
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }
                                    news.Add(LoadData(dr));
                                }
                                cn.Close();
                                return news;
                            }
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
        public static void SendNotification(Int16 DepartmentId, PacketType Type, PacketAction action, List<Int32> ids, List<Guid> guids)
        {
            using (new JaegerMonitor())
            {
                try
                {
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                finally
                {

                }
            }
        }
        /// <summary>
        /// The shared instance is held in the nested class's static readonly field, so every access
        /// returns the same object.
        /// </summary>
        public static CLSNews NewsInstance
        {
            get
            {
                return NestedNews.NewsInstance;
            }
        }
        class NestedNews
        {
            internal static readonly CLSNews NewsInstance = new CLSNews();
        }
    }
}
