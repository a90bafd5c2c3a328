/*
 * Reads and writes scale settings stored as name/value strings through the stored procedures
 * sp_Scale_Setting_GetValue and sp_Scale_Setting_SaveValue, and GetValue and SetValue are the only
 * code that touches the database. Typed accessors for the default product Guid, ZaribRial,
 * ConStrDibal and the service version parse those strings and keep the results in static fields,
 * so later calls answer from memory. These caches are shared by every caller and are not keyed by
 * connection string. Get and Set bundle three of the accessors into a BaseScaleSettings, and the
 * two instance methods expose raw keys through the repository interface.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static PacketParser.Entities.WebErrorLog;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// The instance members implement the repository interfaces by calling the static helpers, and
    /// all of the class's state is static.
    /// </summary>
    public class CLSSettings : ISettingRepo, IHasContext
    {
        /// <summary>
        /// These are static caches, where null (or an empty string) means not yet read. The setters
        /// assign them before the database write happens.
        /// </summary>
        private static Guid? _defaultProductGuid = null;
        private static string _applicationExeVersion = null;
        private static decimal? _zaribRial = null;
        private static string _conStrDibal = null;

        public string ContextGuid { get; }

        public CLSSettings() { }
        /// <summary>
        /// Each accessor's result is merged into q even when it holds an error. Only values read
        /// without error are copied onto the settings, and a failed one keeps the initial value of
        /// BaseScaleSettings.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<BaseScaleSettings> Get(string connectionString)
        {
            var q = new ReturnedSaveFuncInfoWithValue<BaseScaleSettings>();
            q.value = new BaseScaleSettings();
            var x = GetDefaultProductGuid(connectionString);
            q.AddReturnedValue(x, ReturnedState.One);
            if (!x.HasError) { q.value.DefaultProductGuid = x.value; }
            var y = GetZaribRial(connectionString);
            q.AddReturnedValue(y, ReturnedState.One);
            if (!y.HasError) { q.value.ZaribRial = y.value; }
            var z = GetConStrDibal(connectionString);
            q.AddReturnedValue(z, ReturnedState.One);
            if (!z.HasError) { q.value.ConnectionStringDibal = z.value; }
            return q;
        }
        /// <summary>
        /// Compares each field with the cached getter value and writes only the fields that differ.
        /// An unchanged ZaribRial therefore does not trigger the scale memory rewrite in
        /// SetZaribRial. The results of the writes are merged into q.
        /// </summary>
        public static ReturnedSaveFuncInfo Set(BaseScaleSettings settings, string connectionString)
        {
            var q = new ReturnedSaveFuncInfo();
            if (settings.DefaultProductGuid != GetDefaultProductGuid(connectionString).value)
            {
                q.AddReturnedValue(SetDefaultProductGuid(settings.DefaultProductGuid, connectionString));
            }
            if (settings.ZaribRial != GetZaribRial(connectionString).value)
            {
                q.AddReturnedValue(SetZaribRial(settings.ZaribRial, connectionString));
            }
            if (settings.ConnectionStringDibal != GetConStrDibal(connectionString).value)
            {
                q.AddReturnedValue(SetConStrDibal(settings.ConnectionStringDibal, connectionString));
            }
            return q;
        }


        /// <summary>
        /// Returns the first column of the first row that the procedure yields. When there is no
        /// row, q.value stays null, which the typed getters treat as missing. Exceptions are logged
        /// and merged into q instead of being thrown.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<string> GetValue(string propertyName, string connectionString)
        {
            var q = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // An empty connection string returns an error without opening a connection.
                if (string.IsNullOrEmpty(connectionString))
                {
                    q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return q;
                }
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand command = new SqlCommand("sp_Scale_Setting_GetValue", con))
                    {
                        command.Parameters.AddWithValue("@Name", propertyName);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        con.Open();
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                q.value = reader.GetString(0);
                            }
                            reader.Close();
                            con.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                q.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return q;
        }
        /// <summary>
        /// An error from GetValue is passed through with value false, and a missing or empty value
        /// yields def. Any other text goes through bool.TryParse, so "True" gives true, while "1"
        /// or "yes" gives false rather than def.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<bool> GetBoolValue(string propertyName, bool def, string connectionString)
        {
            var q = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var q_temp = GetValue(propertyName, connectionString);
                if (q_temp.HasError)
                {
                    q.AddReturnedValue(q_temp);
                    return q;
                }                
                if (string.IsNullOrEmpty(q_temp.value))
                {
                    q.value = def;
                    return q;
                }
                bool.TryParse(q_temp.value, out bool a);
                q.value = a;
            }
            catch (Exception ex)
            {
                q.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return q;
        }
        /// <summary>
        /// Writes one name/value pair, with the name and value trimmed, and stamps the row with
        /// user ID 1 and the local time. Failures are logged and returned in q.
        /// </summary>
        private static ReturnedSaveFuncInfo SetValue(string name, string value, string connectionString)
        {
            var q = new ReturnedSaveFuncInfo();
            try
            {
                value = Text.FixString(value);
                if (string.IsNullOrEmpty(connectionString))
                {
                    q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return q;
                }
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlCommand command = new SqlCommand("sp_Scale_Setting_SaveValue", con) { CommandType = System.Data.CommandType.StoredProcedure };

                    command.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar).Value = name.Trim();
                    command.Parameters.Add("@Val", System.Data.SqlDbType.NVarChar).Value = value.Trim();
                    command.Parameters.Add("@userID", System.Data.SqlDbType.SmallInt).Value = 1;
                    command.Parameters.Add("@Modified", System.Data.SqlDbType.DateTime).Value = DateTime.Now;

                    con.Open();
                    command.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                q.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return q;
        }


        /// <summary>
        /// Returns "" when no table information comes back for Scale_Setting, before any read.
        /// Otherwise ServiceVersion is read once and cached, and a null or empty stored value is
        /// read again on the next call.
        /// </summary>
        public static async Task<string> GetApplicationExeVersionAsync(string connectionString)
        {
            try
            {
                var q_temp = await BackUpDLL.SqlServerUtilities.SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Scale_Setting" });
                if (!(q_temp?.Any() ?? false)) { return ""; }

                if (string.IsNullOrEmpty(_applicationExeVersion))
                {
                    _applicationExeVersion = GetValue("ServiceVersion", connectionString).value;
                }
                return _applicationExeVersion;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            return "";
        }
        /// <summary>
        /// The cache is updated before the write. The outcome of SetValue is not passed back to the
        /// caller.
        /// </summary>
        public static void SetApplicationExeVersion(string value, string connectionString)
        {
            try
            {
                _applicationExeVersion = value;
                SetValue("ServiceVersion", value, connectionString);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Only a null or empty cache triggers a read, so an empty stored value is queried again on
        /// every call. When GetValue fails, its result is returned along with its error, and the
        /// cache stays null.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetConStrDibal(string connectionString)
        {
            try
            {
                if (string.IsNullOrEmpty(_conStrDibal))
                {
                    var q = GetValue("ConStrDibal", connectionString);
                    _conStrDibal = q.value;
                    return q;
                }
                return new ReturnedSaveFuncInfoWithValue<string>() { value = _conStrDibal };
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            return new ReturnedSaveFuncInfoWithValue<string>() { value = "" };
        }
        public static ReturnedSaveFuncInfo SetConStrDibal(string value, string connectionString)
        {
            try
            {
                _conStrDibal = value;
                return SetValue("ConStrDibal", value, connectionString);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }
        /// <summary>
        /// For example, a stored "0" parses to 0 and is then replaced by the default 1, and a
        /// missing row gives null and so 1. The parsed value is cached even when GetValue reported
        /// an error, which q carries. An exception yields 1 without caching anything.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<decimal> GetZaribRial(string connectionString)
        {
            decimal def = 1;
            var q = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                if (!_zaribRial.HasValue)
                {
                    var q_temp =GetValue("zaribRial", connectionString);
                    q.AddReturnedValue(q_temp);
                    _zaribRial = q_temp.value == null ? 1 : (decimal)Utilities.ParseToDouble(q_temp.value, 1, 3);
                }
                // This also covers a 0 set through SetZaribRial, so a cached zero is always
                // returned as 1.
                if (_zaribRial == 0m) { _zaribRial = def; }
                q.value = _zaribRial.Value;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                q.value = 1;
            }
            return q;
        }
        /// <summary>
        /// When the value differs from the cache (including a cache that was never read), the cache
        /// is updated and ClsScaleMemory.RewriteScaleMemories runs before the new value is saved.
        /// An equal value only rewrites the setting row.
        /// </summary>
        public static ReturnedSaveFuncInfo SetZaribRial(decimal value, string connectionString)
        {
            try
            {
                if (_zaribRial != value)
                {
                    _zaribRial = value;
                    ClsScaleMemory.RewriteScaleMemories(connectionString);
                }
                _zaribRial = value;
                return SetValue("zaribRial", _zaribRial.ToString(), connectionString);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }
        /// <summary>
        /// The cache is set to Guid.Empty before the read. An error, a missing row or unparsable
        /// text therefore leaves Guid.Empty cached, and later calls return it without reading
        /// again.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<Guid> GetDefaultProductGuid(string connectionString)
        {
            var q = new ReturnedSaveFuncInfoWithValue<Guid>();
            try
            {
                if (_defaultProductGuid == null)
                {
                    _defaultProductGuid = Guid.Empty;
                    var q_temp = GetValue("DefaultProductGuid", connectionString);
                    q.AddReturnedValue(q_temp);
                    if (!q_temp.HasError && !string.IsNullOrEmpty(q_temp.value))
                    {
                        if (Guid.TryParse(q_temp.value, out Guid temp))
                        {
                            _defaultProductGuid = temp;
                            q.value = temp;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            // Runs on every path, including after a logged exception, so a cached Guid is returned
            // even when this call did no read.
            q.value = _defaultProductGuid ?? Guid.Empty;
            return q;
        }
        public static ReturnedSaveFuncInfo SetDefaultProductGuid(Guid value, string connectionString)
        {
            try
            {
                _defaultProductGuid = value;
                return SetValue("DefaultProductGuid", value.ToString(), connectionString);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }

        /// <summary>
        /// Runs GetValue synchronously and drops any error, so a failed read returns null.
        /// </summary>
        public async Task<string> GetValueAsync(string connectionString,string key) => GetValue(key, connectionString).value;
        /// <summary>
        /// The write runs synchronously before the completed task is returned. Unlike the typed
        /// setters it leaves the static caches untouched, so after a key such as zaribRial is saved
        /// here, a cached getter keeps returning its earlier value.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString,string key, string value) => Task.FromResult(SetValue(key, value, connectionString));

    }
}
