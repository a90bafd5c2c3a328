/*
 * Reads and writes name/value rows of the Settings table through sp_Settings_SelectRow,
 * sp_Settings_Save or a plain SELECT, and keeps one deserialized AbonmanSettings object in a
 * static cache. A save flows from the list overload to each item, then to the local and activation
 * databases in turn, and finally to an opened connection where the procedure runs. GetValueAsync
 * and GetValue open and close the connection passed in, so it must arrive closed. The cache is
 * filled lazily by GetAbonmanSettingsAsync and cleared whenever either AbonmanSettings name is
 * saved.
 */
using PacketParser.Settings;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Activation
{
    using Settings = PacketParser.Entities.Department.Settings;

    public class ClsDepartmentSetting
    {

        /// <summary>
        /// UID is cast straight to short, so a NULL or an integer column of another size throws,
        /// and the catch returns an empty Settings in place of the row.
        /// </summary>
        private static Settings LoadData(SqlDataReader dr)
        {
            try
            {
                return new Settings()
                {
                    Name = dr["Name"].ToString(),
                    Val = dr["Val"].ToString(),
                    UserID = (short)dr["UID"],
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return new Settings();
            }
        }

        /// <summary>
        /// Obsolete as an error, so any reference from non-obsolete code fails to compile; the
        /// members using it are themselves obsolete, where C# does not report such uses.
        /// </summary>
        [Obsolete("", true)]
        static AbonmanSettings _abonmanSettings;

        /// <summary>
        /// Returns def when the stored value is empty or whitespace, including when the lookup
        /// failed, since GetValueAsync turns errors into an empty string. Other text goes through
        /// bool.TryParse, so "True" gives true but "yes" or "1" gives false, not def.
        /// </summary>
        [Obsolete("", true)]
        public static async Task<bool> GetBoolValueAsync(string propertyName, bool def, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor(nameof(GetBoolValueAsync));
            try
            {
                var ret = await GetValueAsync(propertyName, cn);

                if (string.IsNullOrEmpty(ret))
                    return def;
                if (ret.Trim() == "")
                    return def;

                bool.TryParse(ret, out bool b);
                return b;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

        [Obsolete("", true)]
        public static async Task<Settings> LoadDataAsync(string name, short userid)
        {
            using var monitor = new JaegerMonitor(nameof(LoadDataAsync));
            var settings = new Settings();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                using (var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@Name", name);
                    cmd.Parameters.AddWithValue("@UserID", userid);

                    // This lookup bounds the open at 30000 ms, half of the 60000 ms the other
                    // asynchronous opens here use.
                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(30000).Token);

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (await dr.ReadAsync())
                            settings = LoadData(dr);
                        dr.Close();
                        cn.Close();
                        return settings;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return settings;
            }
        }
        /// <summary>
        /// Reads every Settings row with a text query; an error mid-read still returns the rows
        /// gathered so far.
        /// </summary>
        [Obsolete("", true)]
        public static async Task<List<Settings>> ListAllAsync()
        {
            using var monitor = new JaegerMonitor(nameof(ListAllAsync));
            var lstSettings = new List<Settings>();

            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                using (var cmd = new SqlCommand("SELECT *  FROM  [Settings]", cn) { CommandType = System.Data.CommandType.Text })
                {

                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                            lstSettings.Add(LoadData(dr));

                        dr.Close();

                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return lstSettings;
        }
        /// <summary>
        /// Saves items one by one, each to both databases. Each item's bool result is not
        /// collected, so ret comes back as constructed, and a failed item only logs while the loop
        /// moves on.
        /// </summary>
        [Obsolete]
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(List<Settings> list)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {

                foreach (Settings setting in list)
                    await SaveAsync(setting);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Writes to the local database first when its connection string is set, ignoring that
        /// outcome, then to the activation database; the returned bool reflects only the activation
        /// write.
        /// </summary>
        [Obsolete("", true)]
        public static async Task<bool> SaveAsync(Settings settings)
        {
            if (!string.IsNullOrEmpty(ConnectionString.LocalConnection))
                await SaveAsync(settings, ConnectionString.LocalConnection);

            return await SaveAsync(settings, ConnectionString.ConnectionStringActivation);
        }

        [Obsolete("", true)]
        private static async Task<bool> SaveAsync(Settings settings, string Connection)
        {
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {
                // Dropping the cache before the write makes the next GetAbonmanSettingsAsync
                // reload from the database; it is dropped even if the write then fails.
                if (settings.Name == "Acc_AbonmanSettings" || settings.Name == "_New_AbonmanSettings")
                    _abonmanSettings = null;

                using (var cn = new SqlConnection(Connection))
                {

                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);
                    // The inner overload rethrows after logging, so a failed procedure call lands
                    // in the catch below and yields false, with the error logged twice.
                    await SaveAsync(settings, cn);

                    cn.Close();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Executes sp_Settings_Save on an open connection owned by the caller and leaves it open.
        /// </summary>
        [Obsolete("", true)]
        private static async Task SaveAsync(Settings settings, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {
                using (var cmd = new SqlCommand("[sp_Settings_Save]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.Clear();

                    cmd.Parameters.AddWithValue("@Name", settings.Name);
                    cmd.Parameters.AddWithValue("@Val", settings.Val);
                    cmd.Parameters.AddWithValue("@UserID", settings.UserID);

                    await cmd.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        [Obsolete("", true)]
        public static async Task<AbonmanSettings> GetAbonmanSettingsAsync(SqlConnection cn)
        {
            try
            {
                // Loads only while the cache is empty. If reading or deserializing throws, the
                // error is logged, the cache stays null and null is returned, so the next call
                // tries again.
                if (_abonmanSettings == null)
                    _abonmanSettings = Serializable<AbonmanSettings>.FromString(await GetValueAsync("_New_AbonmanSettings", cn));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return _abonmanSettings;

        }
        /// <summary>
        /// Returns Val of the first row for the name, or an empty string when there is no row, Val
        /// is null, or anything fails. Passing an already open cn makes OpenAsync throw, giving an
        /// empty string; cn is closed before a normal return.
        /// </summary>
        public static async Task<string> GetValueAsync(string PropertyName, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor(nameof(GetValueAsync));
            Settings settings = null;
            try
            {
                using (var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@Name", PropertyName);
                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (await dr.ReadAsync())
                            settings = LoadData(dr);
                        dr.Close();
                        cn.Close();
                        return settings?.Val ?? "";
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        /// <summary>
        /// Blocking form of GetValueAsync with the same closed-connection requirement and
        /// empty-string results.
        /// </summary>
        [Obsolete("just for old soap apis")]
        public static string GetValue(string PropertyName, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor(nameof(GetValue));
            Settings settings = null;
            try
            {
                using (var cmd = new SqlCommand("[sp_Settings_SelectRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@Name", PropertyName);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            settings = LoadData(dr);
                        dr.Close();
                        cn.Close();
                        return settings?.Val ?? "";
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }
    }
}
