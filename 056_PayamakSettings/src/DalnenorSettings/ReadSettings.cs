/*
 * The application settings table is cached in memory here and name/value lookups are answered from
 * that cache. The first lookup, or any lookup after a write has emptied the cache, loads every row
 * through sp_SMS_ApplicationSetting_SelectAll into a typed table behind a DataView. GetValue then
 * filters that view by Name. SetValue saves one row through sp_SMS_ApplicationSetting_SaveValue
 * and empties the cache so the next read reloads. After a SQL error while loading, reads return ""
 * and writes do nothing until ResetConnectionStringValid is called.
 */
using System;
using PacketParser.Entities;
using PayamakSettings.NotifyEvent;

namespace PayamakSettings.DalnenorSettings
{
    public class ReadSettings
    {
        /// <summary>
        /// Static, so every caller shares one cache. Creating a ReadSettings instance only forces
        /// an immediate load.
        /// </summary>
        private static DSSet ds = new DSSet();
        private static System.Data.DataView dv = new System.Data.DataView();
        private static bool _connectionStringValid = true;

        /// <summary>
        /// Raised with a null sender when a load hits a SqlException. Handlers receive an error
        /// notification built with object id 0.
        /// </summary>
        public static event EventNotification OnDisconnected;

        /// <summary>
        /// Lets lookups and writes reach the database again after a disconnect. A failed load
        /// leaves the table empty, so the next GetValue reloads.
        /// </summary>
        public static void ResetConnectionStringValid()
        {
            _connectionStringValid = true;
        }

        public ReadSettings()
        {
            try
            {
                GetData();
            }
            catch
             (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns true once the table is refilled and the view points at it, and false on any
        /// error. GetValue ignores this result and relies on the row count instead.
        /// </summary>
        private static bool GetData()
        {
            try
            {

                var cn = new System.Data.SqlClient.SqlConnection(PayamakDAL.ClsConnection.ConnectionString);
                var cmd = new System.Data.SqlClient.SqlCommand("sp_SMS_ApplicationSetting_SelectAll", cn);
                var da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Cleared before the connection opens, so a failed load leaves the table empty and
                // a later lookup tries again, provided the connection is still marked valid.
                ds.SMS_ApplicationSetting.Clear();
                cn.Open();
                da.Fill(ds.SMS_ApplicationSetting);
                cn.Close();
                dv.Table = ds.SMS_ApplicationSetting;
                return true;
            }
            catch (System.Data.SqlClient.SqlException)
            {
                // Only SQL errors block further access. Other exceptions are logged and leave the
                // flag set, so the next lookup retries the load.
                _connectionStringValid = false;
                String msg = "خطا در برقراری ارتباط لطفا ارتباط بانک اطلاعاتی پیامک را بررسی کنید. ";
                OnDisconnected?.Invoke(null, new EventArgsNotify(0, msg, "قطع ارتباط", NotificationEnum.Error));
            }

            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return false;
        }

        /// <summary>
        /// Example: a row Name='FontName', Val='Tahoma' makes GetValue("FontName") return "Tahoma".
        /// No matching row, two matching rows, an invalid connection, a DBNull Val or any error all
        /// give "". Callers therefore treat "" as missing.
        /// </summary>
        public static string GetValue(string propertyName)
        {
            try
            {
                if (_connectionStringValid)
                {
                    if (ds.SMS_ApplicationSetting.Rows.Count == 0)
                        GetData();
                    // Single quotes are doubled so a name such as a'b stays inside the filter
                    // literal. A null name becomes an empty one.
                    dv.RowFilter = "Name='" + (propertyName ?? "").Replace("'", "''") + "'";
                    if (dv.Count == 1)
                    {
                        string str = (string)dv[0]["Val"];
                        return str;
                    }
                }
                return "";
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }

        /// <summary>
        /// Empty or whitespace-only text gives def. Any other text goes through bool.TryParse, so
        /// "yes" or "1" gives false rather than def.
        /// </summary>
        public static bool GetBoolValue(string propertyName, bool def)
        {
            try
            {
                var vall = GetValue(propertyName);
                if (string.IsNullOrEmpty(vall)) return def;
                if (vall.Trim() == "") return def;
                bool.TryParse(vall, out var val);
                return val;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns false without writing when the connection has been marked invalid. The value
        /// passes through PacketParser.Text.FixString, and both name and value are trimmed, so
        /// surrounding spaces do not survive a save.
        /// </summary>
        public static bool SetValue(string name, string value)
        {
            try
            {
                if (_connectionStringValid)
                {
                    value = PacketParser.Text.FixString(value);
                    var cn = new System.Data.SqlClient.SqlConnection(PayamakDAL.ClsConnection.ConnectionString);
                    var cmd = new System.Data.SqlClient.SqlCommand("sp_SMS_ApplicationSetting_SaveValue", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar).Value = name.Trim();
                    cmd.Parameters.Add("@Val", System.Data.SqlDbType.NVarChar).Value = value.Trim();
                    // Every save is recorded with user id 1.
                    cmd.Parameters.Add("@UserID", System.Data.SqlDbType.Int).Value = 1;
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    // Emptying the cache after a successful save makes the next GetValue reload
                    // all rows, so the new value is visible at once.
                    ds.SMS_ApplicationSetting.Clear();
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }


        }
    }
}
