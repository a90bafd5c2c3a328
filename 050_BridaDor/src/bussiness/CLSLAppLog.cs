/*
 * Reads, saves and deletes AppBug records through SQL Server stored procedures. Each public method
 * opens its own connection from ClsConnection.ConnectionString and runs inside a JaegerMonitor
 * scope, so no state is shared between calls. GetAll and both Get overloads pass reader rows to
 * LoadData, which maps columns onto an AppBug. Exceptions are logged to WebErrorLog and not
 * rethrown: the read methods return null, while Save and Delete report the failure inside the
 * ReturnedSaveFuncInfo they return.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.AppBug;
using PacketParser.BusinessLayer;
using WebHesabDAL;
using System.Data.SqlClient;
using System.Data;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    public class CLSLAppLog
    {
        /// <summary>
        /// Returns every row the procedure yields, in reader order; an empty result set gives an
        /// empty list, not null. A cancelled token also returns null but, unlike other exceptions,
        /// is not logged.
        /// </summary>
        public static async Task<List<AppBug>> GetAll(CancellationToken token)
        {
            using (var logger = new JaegerMonitor("GetAll"))
            {
                try
                {
                    SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Mng_AppBug_GetAll]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    await cn.OpenAsync(token);

                    SqlDataReader dr = await cmd.ExecuteReaderAsync(token);

                    List<AppBug> list = new List<AppBug>();

                    // A row that LoadData cannot map still adds an entry, a blank AppBug, so the
                    // list length always matches the row count.
                    while (await dr.ReadAsync(token))
                        list.Add(await LoadData(dr));

                    dr.Close();

                    cn.Close();

                    return list;
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    return null;
                }
            }
        }
        /// <summary>
        /// Sends each AppBug field as a procedure parameter. The returned info stays empty on
        /// success; on any exception the exception is logged and added to it, so callers must
        /// inspect the result rather than catch.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Save(AppBug App, CancellationToken token)
        {
            using (var logger = new JaegerMonitor("Save"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Mng_AppBug_Save]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@Guid", App.Guid);
                    cmd.Parameters.AddWithValue("@BugDesc", App.BugDesc);
                    cmd.Parameters.AddWithValue("@DateInsert", App.DateInsert);
                    cmd.Parameters.AddWithValue("@HasBug", App.HasBug);
                    cmd.Parameters.AddWithValue("@Modified", App.Modified);
                    cmd.Parameters.AddWithValue("@MangmentID", App.MangmentID);
                    cmd.Parameters.AddWithValue("@Version", App.Version);
                    cmd.Parameters.AddWithValue("@PartID", App.PartID);
                    cmd.Parameters.AddWithValue("@BugfixStatus", App.BugFixStatus);
                    // LoadData turns a null CashierGuid column into Guid.Empty, so a record read
                    // back and saved again sends Guid.Empty here.
                    cmd.Parameters.AddWithValue("@CashierGuid", App.CashierGuid);
                    cmd.Parameters.AddWithValue("@Title", App.Title);

                    await cn.OpenAsync(token);

                    // The command runs synchronously after the async open, so the token only
                    // covers opening the connection, and the affected row count is not checked
                    // here, unlike in Delete.
                    cmd.ExecuteNonQuery();

                    cn.Close();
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
        /// Expects the reader to be positioned on a row and maps it by column name. Any cast or
        /// conversion failure is logged and a fresh empty AppBug is returned, discarding the fields
        /// already set. There is no await, so it finishes synchronously.
        /// </summary>
        private static async Task<AppBug> LoadData(SqlDataReader dr)
        {
            using (var logger = new JaegerMonitor("LoadData"))
            {
                AppBug ret = new AppBug();
                try
                {
                    ret.Guid = (Guid)dr["Guid"];
                    // PartID and BugFixStatus are unboxed straight to their enum types, so the
                    // column must hold the enum's underlying integer type or the cast throws into
                    // the catch.
                    ret.PartID = (FileManagement_Parts)dr["PartID"];
                    // Version goes through its string form: a stored 42 becomes "42", then 42L. A
                    // DBNull gives an empty string, which Convert.ToInt64 rejects, ending in the
                    // catch.
                    ret.Version = Convert.ToInt64(dr["Version"].ToString());
                    ret.HasBug = (bool)dr["HasBug"];
                    ret.BugDesc = dr["BugDesc"].ToString();
                    ret.DateInsert = (DateTime)dr["DateInsert"];
                    ret.Modified = (DateTime)dr["Modified"];
                    ret.MangmentID = (int)dr["MangmentID"];
                    ret.BugFixStatus = (BugsFixStatus)dr["BugFixStatus"];

                    // CashierGuid is the only column checked for DBNull; a null in any other cast
                    // column throws.
                    if (dr["CashierGuid"] != DBNull.Value)
                        ret.CashierGuid = (Guid)dr["CashierGuid"];
                    else
                        ret.CashierGuid = Guid.Empty;

                    ret.Title = dr["Title"].ToString();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new AppBug();
                }
                return ret;
            }
        }

        /// <summary>
        /// Reads only the first row for the Guid. With no matching row the initial empty AppBug is
        /// returned, not null; null comes back only after a logged exception. Open and
        /// ExecuteReader are synchronous, so the call blocks despite returning a Task.
        /// </summary>
        public static async Task<AppBug> Get(Guid GuidApp)
        {
            using (var logger = new JaegerMonitor("Get"))
            {
                AppBug App = new AppBug();
                try
                {
                    SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Mng_AppBug_Get]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@Guid", GuidApp);

                    cn.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            App = await LoadData(dr);

                        dr.Close();

                        cn.Close();

                        return App;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return null;
            }
        }

        /// <summary>
        /// A row count of zero or less is recorded through AddError, so deleting an unknown Guid
        /// yields an error result instead of an exception.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Delete(Guid GuidApp)
        {
            using (var logger = new JaegerMonitor("Delete"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Mng_AppBug_Delete]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@Guid", GuidApp);

                    cn.Open();

                    int dr = cmd.ExecuteNonQuery();

                    if (dr <= 0)
                    {
                        ret.AddError("Not Record Delete");
                    }

                    cn.Close();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public static async Task<AppBug> Get(int pMangmentID)
        {
            using (var logger = new JaegerMonitor("Get"))
            {
                AppBug App = new AppBug();
                try
                {
                    SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Mng_AppBug_Get_Mng_ByID]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@id", pMangmentID);

                    cn.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            App = await LoadData(dr);

                        dr.Close();

                        cn.Close();

                        return App;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return null;
            }
        }
    }
}
