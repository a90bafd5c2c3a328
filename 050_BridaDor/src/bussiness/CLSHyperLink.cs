/*
 * Reads, writes and deletes a department's hyperlink rows through stored procedures, and maps each
 * result row to a WebHyperLink. Public static methods open their own SqlConnection for each call,
 * while one Save overload writes on a connection the caller supplies. Every read path sends rows
 * through the private reader mapper, which gives an empty Guid a new value and saves that row
 * back. Errors are logged through WebErrorLog: the single-row load and the delete then return null
 * or false, while Save and GetAll rethrow. The explicit interface members block on the async
 * methods, and a nested class holds one shared instance that HyperLinkInstance exposes.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSHyperLink : IDalHyperLink
    {

        /// <summary>
        /// Returns null when no row matches, or when the query fails before a row is mapped,
        /// because the catch returns ret unchanged after logging.
        /// </summary>
        public static async Task<WebHyperLink> LoadData(short depId, int Id)
        {
            using var monitor = new JaegerMonitor();
            WebHyperLink ret = null;
            try
            {
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                using var cmd = new SqlCommand("[sp_Web_HyperLink_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DepID", depId);
                cmd.Parameters.AddWithValue("@Id", Id);
                await cn.OpenAsync();
                using var dr = await cmd.ExecuteReaderAsync();
                // Only the first row is mapped, and any further rows are ignored.
                if (dr.Read())
                    ret = LoadData(dr, depId);
                cn.Close();
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return ret;
            }
        }
        /// <summary>
        /// Returns true once the procedure runs and false after logging any exception, so callers
        /// learn of a failure only from the return value.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                using var cmd = new SqlCommand("sp_Web_HyperLink_DeleteDep", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("DepID", depId);
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// The direct casts expect non-null values of matching SQL types (int, smallint, bit,
        /// uniqueidentifier). A DBNull or another type throws InvalidCastException, which is
        /// logged, and the partly filled object is still returned. "st" is the only column checked
        /// for DBNull, and when it is null Status keeps the value the new WebHyperLink starts with.
        /// </summary>
        private static WebHyperLink LoadData(SqlDataReader dr, short depId)
        {
            var ret = new WebHyperLink();
            using var monitor = new JaegerMonitor();
            try
            {
                ret.Id = (int)dr["ID"];
                ret.Title = dr["Title"].ToString();
                ret.Target = dr["Target"].ToString();
                ret.Order = (short)dr["Order"];
                ret.Enable = (bool)dr["Enable"];
                ret.ParentId = (int)dr["ParentID"];
                ret.Category = dr["Category"].ToString();
                ret.Style = dr["Style"].ToString();
                ret.Url = dr["URL"].ToString();
                ret.Icon = dr["Icon"].ToString();
                ret.Guid = (Guid)dr["Guid"];
                if (dr["st"] != DBNull.Value)
                    ret.Status = (bool)dr["st"];
                // A row stored with an empty Guid gets a fresh one here, which is written back for
                // the same department so later reads see a stable value.
                if (ret.Guid == Guid.Empty)
                {
                    ret.Guid = Guid.NewGuid();
                    Save(ret, depId);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Opens a connection only for this one write and hands it to the overload below. Failures
        /// are logged and rethrown, so callers must handle exceptions.
        /// </summary>
        public static async Task<bool> Save(WebHyperLink item, short DepId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                await cn.OpenAsync();
                var ret= await Save(item, DepId, cn);
                cn.Close();
                return ret;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The connection must already be open, because ExecuteNonQuery runs directly on it. The
        /// caller's item is changed in place when its Guid is empty, so the caller sees the same
        /// Guid that was stored.
        /// </summary>
        public static async Task<bool> Save(WebHyperLink item, short DepId,SqlConnection cn)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                var cmd = new SqlCommand("[sp_Web_HyperLink_SaveSerializedData]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("ID", item.Id);
                cmd.Parameters.AddWithValue("guid", item.Guid);
                cmd.Parameters.AddWithValue("DepID", DepId);
                cmd.Parameters.AddWithValue("Title", item.Title);
                cmd.Parameters.AddWithValue("URL", item.Url);
                cmd.Parameters.AddWithValue("Enable", item.Enable);
                cmd.Parameters.AddWithValue("Order", item.Order);
                cmd.Parameters.AddWithValue("Target", item.Target);
                cmd.Parameters.AddWithValue("Style", item.Style);
                cmd.Parameters.AddWithValue("ParentID", item.ParentId);
                cmd.Parameters.AddWithValue("Category", item.Category);
                cmd.Parameters.AddWithValue("Icon", item.Icon);
                cmd.Parameters.AddWithValue("st", item.Status);
                // Along with the separate columns, the item's ToString(false) output is stored as
                // the serialized form of the whole record.
                cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }
        public static async Task<List<WebHyperLink>> GetAll(short DepartmentID, CancellationToken cancellationToken, int top = 99999, bool JustActive = true)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = new List<WebHyperLink>();
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("[sp_Web_HyperLink_Select]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                cmd.Parameters.AddWithValue("@Top", top);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // The token is checked before each row is mapped. On cancellation the method
                    // returns null rather than a partial list or an exception, so after three rows
                    // are read a cancel discards those three and gives null.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        cn.Close();
                        return null;
                    }
                    ret.Add(LoadData(dr, DepartmentID));
                }
                dr.Close();
                cn.Close();
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Passes Modified to the procedure to choose the rows. Cancellation works as in the
        /// overload above and returns null.
        /// </summary>
        public static List<WebHyperLink> GetAll(short DepartmentID, DateTime Modified, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = new List<WebHyperLink>();
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("sp_Web_HyperLink_SelectByModified", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                cmd.Parameters.AddWithValue("@Modified", Modified);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        cn.Close();
                        return null;
                    }
                    ret.Add(LoadData(dr, DepartmentID));
                }
                dr.Close();
                cn.Close();
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }
        public static void SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Saves the items one after another, blocking on each, and each save uses its own
        /// connection. An exception rethrown by Save ends the loop, and items already saved stay
        /// saved.
        /// </summary>
        void IDalHyperLink.Save(short DepId, IEnumerable<WebHyperLink> lst)
        {
            foreach (var hyperlink in lst)
            {
                Save(hyperlink, DepId).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Blocks the calling thread on the async load, and a null result passes through unchanged.
        /// </summary>
        WebHyperLink IDalHyperLink.LoadData(short DepId, int ID) => LoadData(DepId, ID).GetAwaiter().GetResult();

        /// <summary>
        /// Wraps the synchronous GetAll result in a completed task, so a cancellation still yields
        /// null rather than a cancelled task.
        /// </summary>
        async Task<IEnumerable<WebHyperLink>> IDalHyperLink.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => GetAll(DepId, Modified, cancellationToken);

        /// <summary>
        /// The explicit static constructor keeps the runtime from creating the instance early. The
        /// shared instance is created once, on the first read of HyperLinkInstance.
        /// </summary>
        private class NestedHyperLink
        {
            static NestedHyperLink() { }
            internal static readonly CLSHyperLink HyperLinkInstance = new CLSHyperLink();
        }
        public static CLSHyperLink HyperLinkInstance { get => NestedHyperLink.HyperLinkInstance; }
    }
}
