/*
 * Reads and writes name/value settings rows in a SQL Server database through stored procedures,
 * logging any exception to WebErrorLog instead of letting it reach the caller. Reads use only the
 * local connection: GetValue and LoadData(name, userid) fetch one row through
 * sp_Settings_SelectRow, and the private LoadData(SqlDataReader) maps it into a Settings object. A
 * save always writes to the local database, and when a remote connection string is set it also
 * starts a second, unawaited write there. The abonman settings object is deserialized from the
 * "_New_AbonmanSettings" row and kept in a static field, which is cleared whenever that row is
 * saved.
 */
using PacketParser.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Activation
{
    using Settings = PacketParser.Entities.Department.Settings;

    public class CLSSettings
    {
        /// <summary>
        /// Null until GetAbonmanSettings fills it. It is reset to null whenever a setting named
        /// "_New_AbonmanSettings" is saved, so the next read reloads it from the database.
        /// </summary>
        private static AbonmanSettings _abonmanSettings;

        /// <summary>
        /// Maps the reader's current row. The UID column is unboxed straight to short, so a value
        /// that is not a smallint or is DBNull throws, and the caller gets an empty Settings after
        /// the error is logged.
        /// </summary>
        private static Settings LoadData(SqlDataReader dr)
        {
            try
            {
                return new Settings
                {
                    Name = dr["Name"].ToString(),
                    Val = dr["Val"].ToString(),
                    UserID = (short) dr["UID"]
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new Settings();
            }
        }

        /// <summary>
        /// Returns Def only when the stored value is missing, empty or whitespace. Any other text
        /// that bool.TryParse rejects gives false rather than Def, so "yes" gives false while ""
        /// gives Def.
        /// </summary>
        public static bool GetBoolValue(string PropertyName, bool Def)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var st = GetValue(PropertyName);

                    if (string.IsNullOrEmpty(st)) return Def;
                    // Catches whitespace-only values, which IsNullOrEmpty lets through.
                    if (st.Trim() == "") return Def;
                    bool.TryParse(st, out var st1);

                    return st1;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Looks up a row by both name and user. It returns an empty Settings rather than null when
        /// no row exists or the query fails.
        /// </summary>
        public static Settings LoadData(string name, short userid)
        {
            using (new JaegerMonitor())
            {
                var results = new Settings();
                try
                {
                    using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                    {
                        var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        using (cmd)
                        {
                            cmd.Parameters.AddWithValue("@Name", name);
                            cmd.Parameters.AddWithValue("@UserID", userid);

                            cn.Open();
                            using (var dr = cmd.ExecuteReader())
                            {
                                // Only the first row the procedure returns is used.
                                if (dr.Read()) results = LoadData(dr);
                                dr.Close();
                                cn.Close();

                                return results;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return results;
                }
            }
        }

        /// <summary>
        /// Reads every row of the Settings table with a plain text query. If reading fails partway,
        /// the rows mapped before the failure are still returned.
        /// </summary>
        public static List<Settings> ListAll()
        {
            using (new JaegerMonitor())
            {
                var ls = new List<Settings>();
                try
                {
                    using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                    {
                        var cmd = new SqlCommand("SELECT *  FROM  [Settings]", cn)
                        {
                            CommandType = CommandType.Text
                        };

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read()) ls.Add(LoadData(dr));
                            dr.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return ls;
            }
        }

        /// <summary>
        /// Saves items one at a time through Save(Settings) and does not collect the bool results.
        /// The returned ReturnedSaveFuncInfo is the fresh instance created here, unchanged. A
        /// failure in the loop skips the remaining items.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(List<Settings> list)
        {
            using (new JaegerMonitor())
            {
                var result = new ReturnedSaveFuncInfo();
                try
                {
                    foreach (var Item in list) Save(Item);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return result;
            }
        }

        /// <summary>
        /// The remote write runs on the thread pool and is not awaited. It may finish after this
        /// method returns, and the result reflects only the local write.
        /// </summary>
        public static bool Save(Settings settings)
        {
            if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection))
                Task.Run(() => Save(settings, ConnectionString.RemoteConnection));

            return Save(settings, ConnectionString.LocalConnection);
        }

        private static bool Save(Settings settings, string Connection)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Clearing the cache before the write makes the next GetAbonmanSettings reread
                    // the row. When a remote connection is set, both the remote and the local call
                    // clear it.
                    if (settings.Name == "_New_AbonmanSettings") _abonmanSettings = null;

                    using (var cn = new SqlConnection(Connection))
                    {
                        cn.Open();
                        Save(settings, cn);
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the caller's already open connection. It rethrows after logging so that
        /// Save(Settings, string) returns false.
        /// </summary>
        private static void Save(Settings settings, SqlConnection cn)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var mycommand = new SqlCommand("[sp_Settings_Save]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };
                    mycommand.Parameters.Clear();
                    mycommand.Parameters.AddWithValue("@Name", settings.Name);
                    mycommand.Parameters.AddWithValue("@Val", settings.Val);
                    mycommand.Parameters.AddWithValue("@UserID", settings.UserID);
                    mycommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// If deserialization throws, the field stays null and null is returned, so the next call
        /// tries the database again. Once the field is set, no database read happens until a save
        /// of "_New_AbonmanSettings" clears it.
        /// </summary>
        public static AbonmanSettings GetAbonmanSettings()
        {
            try
            {
                if (_abonmanSettings == null)
                    _abonmanSettings = Serializable<AbonmanSettings>.FromString(GetValue("_New_AbonmanSettings"));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return _abonmanSettings;
        }

        public static string GetValue(string PropertyName)
        {
            using (new JaegerMonitor())
            {
                Settings results = null;

                try
                {
                    using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                    {
                        var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        using (cmd)
                        {
                            cmd.Parameters.AddWithValue("@Name", PropertyName);

                            cn.Open();
                            using (var dr = cmd.ExecuteReader())
                            {
                                if (dr.Read()) results = LoadData(dr);
                                dr.Close();
                                cn.Close();

                                // The null-conditional check covers the case of no row read, and
                                // the coalesce covers a mapped Settings whose Val is null.
                                return results?.Val ?? "";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return "";
                }
            }
        }
    }
}
