/*
 * Reads the compact customer rows of one department that changed since a given sync time, using a
 * stored procedure, and turns them into a list of WebCusCompact objects. GetAllAsync opens its own
 * connection, reads row by row and passes each row to LoadData. LoadData copies a column only when
 * it is not NULL, and it keeps whatever it filled before an error. Cancellation gives back null
 * instead of a partial list or an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System.Data;
using PacketParser;
using Server.Core.Connection;
using WebHesabDAL;
using System.Threading.Tasks;
using System.Threading;


namespace BridaDor.bussiness
{
    public class CLSCusCompact
    {

        /// <summary>
        /// The caller must handle a null result, which means the read was cancelled. The token is
        /// not passed to OpenAsync or ExecuteReaderAsync, so it is only checked between rows.
        /// </summary>
        public static async Task<List<WebCusCompact>> GetAllAsync(short DepID, DateTime LastSync, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                var x = new List<WebCusCompact>();
                try
                {

                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (var cmd = new SqlCommand("[sp_Web_CusCompact_SelectByDate]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepID);
                            cmd.Parameters.AddWithValue("@LastSync", LastSync);
                            await cn.OpenAsync();
                            using (var dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync())
                                {
                                    // The check runs after each row is fetched, so a cancelled
                                    // call has still read one more row.
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }
                                    var temp = LoadData(dr);
                                    if (temp != null)
                                        x.Add(temp);
                                }
                                cmd.Connection.Close();
                                return x;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception goes to StartLog with a fixed tag, and the bare throw passes
                    // it on with its original stack trace.
                    ex.StartLog("111111");
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Maps the current reader row. Errors are caught here, so a bad row still yields an object
        /// and does not stop the loop in GetAllAsync.
        /// </summary>
        static WebCusCompact LoadData(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new WebCusCompact();
                try
                {
                    // Guid is read first and has no NULL check. If it fails to parse, the catch
                    // below returns an object whose fields were never set.
                    ret.Guid = Guid.Parse(dr["Guid"].ToString());
                    // Comparing the column text with the text of DBNull.Value skips NULL columns,
                    // and the property keeps its default.
                    if (dr["NAME"].ToString() != DBNull.Value.ToString())
                        ret.Name = dr["NAME"].ToString();

                    if (dr["Code"].ToString() != DBNull.Value.ToString())
                        ret.Code = Utilities.ParseToLong(dr["Code"].ToString(), 0);

                    // The Tel1 column fills the property spelled Tell1.
                    if (dr["Tel1"].ToString() != DBNull.Value.ToString())
                        ret.Tell1 = dr["Tel1"].ToString();

                    if (dr["FAMILY"].ToString() != DBNull.Value.ToString())
                        ret.Family = dr["FAMILY"].ToString();



                }
                catch (Exception ex)
                {
                    // The exception goes to StartLog and is not rethrown, so the caller gets the
                    // object as far as it was filled.
                    ex.StartLog("");
                }
                return ret;
            }
        }
    }
}
