/*
 * Stores and looks up named settings rows (name, value, user id) in SQL Server, mapping rows
 * through a shared LoadData helper that falls back to an empty Settings. Reads go through
 * sp_Settings_SelectRow, either on a new local connection or on a caller-supplied one that
 * GetValueAsync opens and closes itself. GetBoolValueAsync and GetAbonmanSettingsAsync both build
 * on GetValueAsync. The static _abonmanSettings field caches the deserialized AbonmanSettings and
 * is cleared whenever a setting named _New_AbonmanSettings is saved, so the next read reloads it.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Settings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using AbonmanSettings = PacketParser.Settings.Accounting.ActivationAbonmanSettings;

namespace PacketParser.Activation
{
    using Settings = PacketParser.Entities.Department.Settings;

    public class ClsDepartmentSetting
    {
        /// <summary>
        /// Filled on first use by GetAbonmanSettingsAsync and reset to null by SaveAsync when the
        /// _New_AbonmanSettings row is written; being static, one copy is shared by all callers.
        /// </summary>
        private static AbonmanSettings _abonmanSettings;

        /// <summary>
        /// UID is cast straight to short, so a column of another type or a DBNull throws and the
        /// row is returned as an empty Settings.
        /// </summary>
        private static Settings LoadData(SqlDataReader dr)
        {
            try
            {
                return new Settings()
                {
                    Name = dr["Name"].ToString(),
                    Val = dr["Val"].ToString(),
                    UserID = (short)dr["UID"]
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new Settings();
            }
        }

        /// <summary>
        /// cn is handed to GetValueAsync, which opens and closes it, so the same closed connection
        /// can be reused for several lookups.
        /// </summary>
        public static async Task<bool> GetBoolValueAsync(string propertyName, bool def, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string str = await GetValueAsync(propertyName, cn);
                if (string.IsNullOrEmpty(str))
                {
                    return def;
                }

                if (str.Trim() == "")
                {
                    return def;
                }


                // TryParse leaves retVal false when parsing fails, so blank text gives def but
                // unrecognised text gives false: "True" gives true, "  " gives def, "1" gives
                // false, and an exception also gives false.
                bool.TryParse(str, out var retVal);

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Looks up one row by name and user id on a fresh local connection, returning the default
        /// Settings with no match or on error; the open is allowed 30 seconds here, half the limit
        /// used elsewhere.
        /// </summary>
        public static async Task<Settings> LoadDataAsync(string name, short userid)
        {
            using var monitor = new JaegerMonitor();
            var settings = new Settings();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using SqlCommand cmd = new SqlCommand("[sp_Settings_SelectRow]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Name", name);
                cmd.Parameters.AddWithValue("@UserID", userid);
                await cn.OpenAsync(new CancellationTokenSource(30000).Token);
                using SqlDataReader dr = cmd.ExecuteReader();
                if (await dr.ReadAsync())
                {
                    settings = LoadData(dr);
                }

                dr.Close();
                cn.Close();
                return settings;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "ConnectionString.LocalConnection");
                return settings;
            }
        }

        /// <summary>
        /// Reads every column of the Settings table with a text query; rows read before a failure
        /// are still returned.
        /// </summary>
        public static async Task<List<Settings>> ListAllAsync()
        {
            using var monitor = new JaegerMonitor();
            var list = new List<Settings>();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using SqlCommand cmd = new SqlCommand("SELECT *  FROM  [Settings]", cn);
                cmd.CommandType = CommandType.Text;
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    list.Add(LoadData(dr));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return list;
        }

        public static ReturnedSaveFuncInfo Save(List<Settings> list)
        {
            return SaveAsync(list).Result;
        }

        /// <summary>
        /// Items are saved one after another, each on its own connection; their bool results are
        /// not recorded, so the returned ReturnedSaveFuncInfo carries no per-item outcome.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(List<Settings> list)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var departmentSettings in list)
                {
                    await SaveAsync(departmentSettings);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return ret;
        }

        public static bool Save(Settings settings)
        {
            return SaveAsync(settings).Result;
        }

        /// <summary>
        /// The awaited write goes to the activation database and decides the result; when
        /// LocalConnection is set, a second write to it is started on the thread pool and not
        /// awaited, so its failure is only logged.
        /// </summary>
        public static async Task<bool> SaveAsync(Settings settings)
        {
            if (!string.IsNullOrEmpty(ConnectionString.LocalConnection))
            {
                Task.Run(() =>
                {
                    return SaveAsync(settings, ConnectionString.LocalConnection);
                });
            }

            return await SaveAsync(settings, ConnectionString.ConnectionStringActivation);
        }

        private static async Task<bool> SaveAsync(Settings settings, string Connection)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Clearing the cache before the write makes the next GetAbonmanSettingsAsync call
                // re-read this setting; it is cleared even if the write then fails.
                if (settings.Name == "_New_AbonmanSettings")
                {
                    _abonmanSettings = null;
                }

                using SqlConnection cn = new SqlConnection(Connection);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                Save(settings, cn);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Errors are logged and rethrown, which lets the calling SaveAsync catch them and return
        /// false.
        /// </summary>
        private static void Save(Settings settings, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using SqlCommand cmd = new SqlCommand("[sp_Settings_Save]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@Name", settings.Name);
                cmd.Parameters.AddWithValue("@Val", settings.Val);
                cmd.Parameters.AddWithValue("@UserID", settings.UserID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deserializes only on the first call or after a reset; if reading or deserializing
        /// throws, the field stays null and null is returned.
        /// </summary>
        public static async Task<AbonmanSettings> GetAbonmanSettingsAsync(SqlConnection cn)
        {
            try
            {
                if (_abonmanSettings == null)
                {
                    _abonmanSettings = Serializable<AbonmanSettings>
                        .FromString(await GetValueAsync("_New_AbonmanSettings", cn));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return _abonmanSettings;
        }

        public static async Task<string> GetValueAsync(string PropertyName, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor();
            Settings settings = null;
            try
            {
                using SqlCommand cmd = new SqlCommand("[sp_Settings_SelectRow]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Name", PropertyName);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                using SqlDataReader dr = cmd.ExecuteReader();
                if (await dr.ReadAsync())
                {
                    settings = LoadData(dr);
                }

                dr.Close();
                cn.Close();
                // No matching row leaves settings null, so the empty string stands for both a
                // missing row and an empty value.
                return settings?.Val ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }
}
