/*
 * Stores push notifications in SQL Server and reads them back through stored procedures, all
 * through one shared instance. SaveAsync sends every field of an IPushNotification as a procedure
 * parameter. The two readers run a query procedure and turn each row into a WebPushNotification
 * through LoadData. Each call opens and disposes its own connection, so no state is kept between
 * calls. SaveAsync logs and rethrows failures, while the readers log them and return the rows read
 * so far.
 */
using PacketParser.Entities;
using PacketParser.Entities.Global;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness.Global
{
    public class ClsPushNotification
    {
        /// <summary>
        /// The single instance is created by the nested class's static constructor, which runs on
        /// the first access to Instance.
        /// </summary>
        public static ClsPushNotification Instance => NestedPushNotification.Instance;

        /// <summary>
        /// Returns true once the procedure has run and never returns false, because any exception
        /// is logged and rethrown, so callers see failures as exceptions.
        /// </summary>
        public async Task<bool> SaveAsync(IPushNotification item)
        {
            // The using declaration disposes the monitor when the method exits, on success or on
            // exception; the extra braces below add no scope of their own.
            using var monitor = new JaegerMonitor();
            {
                {
                    try
                    {
                        using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                        {
                            var cmd = new SqlCommand("sp_Web_PushNotifications_Save", cn);
                            cn.Open();
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Guid", item.Guid);
                            cmd.Parameters.AddWithValue("@Message", item.Message);
                            cmd.Parameters.AddWithValue("@Title", item.Title);
                            // The enum is sent as a short; LoadData unboxes the Type column as a
                            // short too, so both sides must keep this width.
                            cmd.Parameters.AddWithValue("@Type", (short)item.Type);
                            cmd.Parameters.AddWithValue("@DisplayCount", item.DisplayCount);
                            cmd.Parameters.AddWithValue("@Source", item.Source);
                            cmd.Parameters.AddWithValue("@Date", item.Date);
                            cmd.Parameters.AddWithValue("@ExpireDate", item.ExpireDate);
                            cmd.Parameters.AddWithValue("@ModifiedDate", item.ModifiedDate);
                            await cmd.ExecuteNonQueryAsync();
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        throw;
                    }
                }
            }

        }

        /// <summary>
        /// Builds one WebPushNotification from the reader's current row. A column is assigned only
        /// when its text form differs from that of DBNull, so a null column leaves the property at
        /// its default.
        /// </summary>
        private WebPushNotification LoadData(SqlDataReader dr)
        {
            WebPushNotification item = new WebPushNotification();
            // A failed cast is logged and the partly filled item is still returned, so the caller
            // gets a row with the remaining properties at their defaults rather than an exception.
            try
            {
                if (dr["Guid"].ToString() != DBNull.Value.ToString()) item.Guid = (Guid)dr["Guid"];
                if (dr["Message"].ToString() != DBNull.Value.ToString()) item.Message = dr["Message"].ToString();
                if (dr["Title"].ToString() != DBNull.Value.ToString()) item.Title = dr["Title"].ToString();
                // Unboxing needs the column to hold exactly a short before it is converted to the
                // enum; for example, an int value would throw and be caught below.
                if (dr["Type"].ToString() != DBNull.Value.ToString()) item.Type = (EnPushNotificationType)(short)dr["Type"];
                if (dr["DisplayCount"].ToString() != DBNull.Value.ToString()) item.DisplayCount = (short)dr["DisplayCount"];
                // Unboxed straight to ENSource, so the column's type must match the enum's
                // underlying type.
                if (dr["Source"].ToString() != DBNull.Value.ToString()) item.Source = (ENSource)dr["Source"];
                if (dr["Date"].ToString() != DBNull.Value.ToString()) item.Date = (DateTime)dr["Date"];
                if (dr["ExpireDate"].ToString() != DBNull.Value.ToString()) item.ExpireDate = (DateTime)dr["ExpireDate"];
                if (dr["ModifiedDate"].ToString() != DBNull.Value.ToString()) item.ModifiedDate = (DateTime)dr["ModifiedDate"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return item;
        }

        /// <summary>
        /// Synchronous reader. Which rows match modifiedDate and source is decided inside the
        /// stored procedure.
        /// </summary>
        public List<WebPushNotification> GetPushNotificationLst(DateTime modifiedDate, short source)
        {
            using var monitor = new JaegerMonitor();
            {
                List<WebPushNotification> ret = new List<WebPushNotification>();
                // Records the last step reached, so the log shows where a failure happened. For
                // example, a failed cn.Open leaves it at 2 and logs "line: 2", and a failed row
                // read logs "line: 4".
                int line = 0;
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_PushNotifications_GetAll]", cn);
                        line = 1;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ModifiedDate", modifiedDate);
                        cmd.Parameters.AddWithValue("@Source", source);
                        line = 2;
                        cn.Open();
                        line = 3;

                        using (var dr = cmd.ExecuteReader())
                        {

                            line = 4;

                            while (dr.Read())
                                ret.Add(LoadData(dr));

                            line = 5;


                            // The usings would close both objects anyway when they are disposed.
                            dr.Close();
                            cn.Close();
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The exception is swallowed, so an empty list can mean either no matching
                    // rows or a failure before reading.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line: {line}");
                }
                return ret;
            }
        }


        public async Task<List<WebPushNotification>> GetAllAsync(DateTime ExpireDate, short source, short top, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            {
                List<WebPushNotification> ret = new List<WebPushNotification>();
                int line = 0;
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_PushNotifications_GetAll500]", cn);
                        line = 1;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ExpireDate", ExpireDate);
                        cmd.Parameters.AddWithValue("@Source", source);
                        cmd.Parameters.AddWithValue("@Top", top);
                        // Returns the empty list without logging or opening a connection.
                        if (token.IsCancellationRequested)
                            return ret;
                        line = 2;
                        await cn.OpenAsync(token);
                        line = 3;

                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {

                            line = 4;

                            while ((await dr.ReadAsync()))
                                ret.Add(LoadData(dr));

                            line = 5;


                            dr.Close();
                            cn.Close();
                        }
                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line: {line}");
                }
                return ret;
            }
        }

        /// <summary>
        /// Holder for the lazily created shared instance used by Instance.
        /// </summary>
        class NestedPushNotification
        {
            static NestedPushNotification() => Instance = new ClsPushNotification();
            internal static ClsPushNotification Instance { get; }
        }
    }
}
