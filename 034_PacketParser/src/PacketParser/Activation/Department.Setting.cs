/*
 * Reads named settings rows through a select-row procedure, on a connection that the caller
 * supplies. GetValueAsync opens that connection itself and reads at most one row, mapping it with
 * LoadData. It closes the connection again before returning the row's value, or an empty string
 * when no row matches. GetBoolValueAsync parses that string as a boolean, and callers get a
 * compile error because of its Obsolete attribute.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;

namespace PacketParser.Activation
{
    public class ClsDepartmentSetting
    {
        /// <summary>
        /// UID must arrive as smallint to fit the short cast. Name and Val become empty strings
        /// when NULL.
        /// </summary>
        static Settings LoadData(SqlDataReader dr)
        {
            try
            {
                var settings = new Settings
                {
                    Name = dr["Name"].ToString(),
                    Val = dr["Val"].ToString(),
                    UserId = (short) dr["UID"]
                };


                return settings;
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// The Obsolete attribute has error set to true, so any call to this method fails to
        /// compile. Empty or whitespace-only values return def. A value that bool.TryParse rejects,
        /// such as "yes", returns false rather than def, because b stays false and the TryParse
        /// result is not checked.
        /// </summary>
        [Obsolete("",true)]
        public static async Task<bool> GetBoolValueAsync(string propertyName, bool def, SqlConnection cn, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                var ret= await GetValueAsync(propertyName, cn, token).ConfigureAwait(false);
                if (string.IsNullOrEmpty(ret))return def;
                if (ret.Trim() == "") return def;
                bool.TryParse(ret, out var b);
                return b;
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public static async Task<string> GetValueAsync(string PropertyName, SqlConnection cn, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                Settings settings = null;
                using (var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn) {CommandType = System.Data.CommandType.StoredProcedure})
                {
                    cmd.Parameters.AddWithValue("@Name", PropertyName);
                    // The caller's connection must be closed on entry, since
                    // SqlConnection.OpenAsync throws on an already open connection. It is closed
                    // again below, so the same connection object can be passed to consecutive
                    // calls.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                    using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                            settings = LoadData(dr);

                        dr.Close();
                        cn.Close();
                        return settings?.Val??"";
                    }
                }
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
