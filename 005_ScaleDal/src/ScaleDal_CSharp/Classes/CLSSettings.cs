/*
 * Reads and writes scale settings kept as name/value text rows, reading through one stored
 * procedure and saving through another that also takes a user id and a timestamp. Typed accessors
 * for the default product guid, the rial multiplier, two connection strings and a service version
 * parse the text and cache the result in static fields shared by every caller in the process.
 * Setters update the cache before writing to the database. Get gathers four of these into one
 * BaseScaleSettings and merges each read's errors into a single result. Set writes back only the
 * values that differ from the current ones. Exceptions are logged and returned in result objects
 * rather than thrown.
 */
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.WebErrorLog;
#nullable enable

namespace ScaleDal_CSharp.Classes;
/// <summary>
/// Instances hold no state of their own; the repository interface methods forward to the same
/// static helpers the static accessors use.
/// </summary>
public class CLSSettings : ISettingRepo, IHasContext
{
    public string ContextGuid => throw new NotSupportedException();
    /// <summary>
    /// Static caches, filled on first read and overwritten by the setters. They are never cleared,
    /// so a database change made elsewhere is not seen until a setter runs here.
    /// </summary>
    private static Guid? _defaultProductGuid;
    private static string? _applicationExeVersion;
    private static decimal? _zaribRial;
    private static string? _conStrDibal;
    private static string? _conStrRadin;
    public CLSSettings()
    {
    }
    #region Public Static Methods
    public static ReturnedSaveFuncInfoWithValue<BaseScaleSettings> Get(string connectionString)
    {
        // value is created up front, so each field keeps its BaseScaleSettings default when its
        // read fails.
        ReturnedSaveFuncInfoWithValue<BaseScaleSettings> res = new() { value = new BaseScaleSettings() };

        var r1 = GetDefaultProductGuid(connectionString);
        res.AddReturnedValue(r1);
        if (!r1.HasError)
        {
            res.value.DefaultProductGuid = r1.value;
        }

        var r2 = GetZaribRial(connectionString);
        res.AddReturnedValue(r2);
        if (!r2.HasError)
        {
            res.value.ZaribRial = r2.value;
        }

        var r3 = GetConStrDibal(connectionString);
        res.AddReturnedValue(r3);
        if (!r3.HasError)
        {
            res.value.ConnectionStringDibal = r3.value;
        }

        var r4 = GetConStrRadin(connectionString);
        res.AddReturnedValue(r4);
        if (!r4.HasError)
        {
            res.value.ConnectionStringRadin = r4.value;
        }

        return res;
    }
    public static ReturnedSaveFuncInfo Set(BaseScaleSettings settings, string connectionString)
    {
        ReturnedSaveFuncInfo res = new();
        // Each Get call reads the cache, or loads it on first use, so only settings that changed
        // cause a write.
        if (settings.DefaultProductGuid != GetDefaultProductGuid(connectionString).value)
            res.AddReturnedValue(SetDefaultProductGuid(settings.DefaultProductGuid, connectionString));
        if (settings.ZaribRial != GetZaribRial(connectionString).value)
            res.AddReturnedValue(SetZaribRial(settings.ZaribRial, connectionString));
        if (settings.ConnectionStringDibal != GetConStrDibal(connectionString).value)
            res.AddReturnedValue(SetConStrDibal(settings.ConnectionStringDibal, connectionString));
        if (settings.ConnectionStringRadin != GetConStrRadin(connectionString).value)
            res.AddReturnedValue(SetConStrRadin(settings.ConnectionStringRadin, connectionString));
        return res;
    }
    #endregion
    #region Private Static Methods
    private static ReturnedSaveFuncInfoWithValue<string> GetValue(string propertyName, string connectionString)
    {
        ReturnedSaveFuncInfoWithValue<string> res = new();
        try
        {
            // With a missing connection string, no connection is opened; the result carries an
            // error message that includes the empty value.
            if (string.IsNullOrEmpty(connectionString))
            {

                res.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                return res;
            }
            using (SqlConnection cn = new(connectionString))
            {
                using (SqlCommand cmd = new("sp_Scale_Setting_GetValue", cn))
                {
                    cmd.Parameters.AddWithValue("@Name", propertyName);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    // Only the first column of the first row is used. When no row is found, value
                    // is left unset. A database NULL makes GetString throw, which the catch
                    // reports as an error.
                    if (dr.Read())
                    {
                        res.value = dr.GetString(0);
                    }
                    dr.Close();
                    cn.Close();
                }
            }
        }
        catch (Exception ex)
        {
            res.AddReturnedValue(ex, "");
            ErrorLogInstance.StartLog(ex);
        }
        return res;
    }
    public static ReturnedSaveFuncInfoWithValue<bool> GetBoolValue(string propertyName, bool def, string connectionString)
    {
        ReturnedSaveFuncInfoWithValue<bool> res = new();
        try
        {
            var val = GetValue(propertyName, connectionString);
            if (val.HasError)
            {
                res.AddReturnedValue(val);
                return res;
            }
            // An empty or missing stored value yields def. Text that is present but unparseable
            // yields false, because TryParse sets its out value to false: "True" gives true, while
            // "yes" gives false even when def is true.
            if (string.IsNullOrEmpty(val.value))
            {
                res.value = def;
                return res;
            }
            _ = bool.TryParse(val.value, out bool resB);
            res.value = resB;
        }
        catch (Exception ex)
        {
            res.AddReturnedValue(ex, "");
            ErrorLogInstance.StartLog(ex);
        }
        return res;
    }
    private static ReturnedSaveFuncInfo SetValue(string name, string value, string connectionString)
    {
        ReturnedSaveFuncInfo res = new();
        try
        {
            // The value is passed through FixString before the connection check, and both name and
            // value are trimmed before saving.
            value = PacketParser.Text.FixString(value);

            if (string.IsNullOrEmpty(connectionString))
            {

                res.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                return res;
            }
            using SqlConnection cn = new(connectionString);
            using SqlCommand cmd = new("sp_Scale_Setting_SaveValue", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name.Trim();
            cmd.Parameters.Add("@Val", SqlDbType.NVarChar).Value = value.Trim();
            // Every save is recorded under user id 1 with the local time as the modification
            // stamp.
            cmd.Parameters.Add("@userID", SqlDbType.SmallInt).Value = 1;
            cmd.Parameters.Add("@Modified", SqlDbType.DateTime).Value = DateTime.Now;
            cn.Open();
            cmd.ExecuteNonQuery();
            cn.Close();
        }
        catch (Exception ex)
        {
            res.AddReturnedValue(ex, "");

            ErrorLogInstance.StartLog(ex);
        }
        return res;
    }

    #endregion
    #region Public Accessors
    public static async Task<string> GetApplicationExeVersionAsync(string connectionString)
    {
        try
        {
            // An empty string is returned when the Scale_Setting table lookup finds nothing,
            // without reading the setting.
            var table = await SqlServerTableInformation.GetAllAsync(connectionString, "Scale_Setting");
            if (table == null || !table!.Any())
                return "";
            // Only a non-empty version is kept in the cache, so an empty stored value is queried
            // again on every call.
            if (string.IsNullOrEmpty(_applicationExeVersion))
                _applicationExeVersion = GetValue("ServiceVersion", connectionString).value;
            return _applicationExeVersion;
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            return "";
        }

    }
    public static void SetApplicationExeVersion(string value, string connectionString)
    {
        try
        {
            // The cache is set before saving, and SetValue's result is discarded, so a failed
            // write still leaves the new version cached and is visible only in the log.
            _applicationExeVersion = value;
            SetValue("ServiceVersion", value, connectionString);
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);

        }
    }


    public static ReturnedSaveFuncInfoWithValue<string> GetConStrDibal(string connectionString)
    {
        try
        {
            // As with the version, an empty or missing stored value leaves the cache empty, and
            // the database is queried again on the next call. The GetValue result is returned
            // as-is, so its errors reach the caller.
            if (string.IsNullOrEmpty(_conStrDibal))
            {
                var val = GetValue("ConStrDibal", connectionString);
                _conStrDibal = val.value;
                return val;
            }
            else
                return new ReturnedSaveFuncInfoWithValue<string> { value = _conStrDibal };
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            // An exception yields an empty string without an error flag, so callers cannot tell it
            // apart from an unset value.
            return new ReturnedSaveFuncInfoWithValue<string> { value = "" };
        }
    }
    public static ReturnedSaveFuncInfo SetConStrDibal(string value, string connectionString)
    {
        try
        {
            // The cache is updated even if the save that follows fails.
            _conStrDibal = value;
            return SetValue("ConStrDibal", value, connectionString);
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            return new ReturnedSaveFuncInfo().AddError(ex.Message);
        }
    }

    public static ReturnedSaveFuncInfoWithValue<decimal> GetZaribRial(string connectionString)
    {
        const int defZarib = 1;
        ReturnedSaveFuncInfoWithValue<decimal> res = new();
        try
        {
            // Whatever is computed here is cached, even after a failed read whose error is merged
            // into res. Later calls do not query again until SetZaribRial changes the value,
            // unless parsing throws.
            if (!_zaribRial.HasValue)
            {
                var ret = GetValue("zaribRial", connectionString);
                res.AddReturnedValue(ret);
                string? val = ret.value;
                // A missing row gives 1; otherwise the stored text is parsed with
                // ParseToDouble(val, 1, 3) and cast to decimal.
                _zaribRial = val is null ? 1 : (decimal)val.ParseToDouble(1, 3);
            }

            // A stored 0 is cached and returned as 1.
            if (_zaribRial == 0M)
                _zaribRial = defZarib;
            res.value = _zaribRial.Value;
            return res;
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            // On an exception the multiplier falls back to 1, and no error is added to res.
            res.value = 1;
            return res;
        }
    }
    public static ReturnedSaveFuncInfo SetZaribRial(decimal value, string connectionString)
    {
        try
        {
            // An empty cache also counts as different, because a null decimal? never equals a
            // value. The cache is updated before RewriteScaleMemories runs, and the new value is
            // saved only after that rewrite returns.
            if (_zaribRial != value)
            {
                _zaribRial = value;
                ClsScaleMemory.RewriteScaleMemories(connectionString);
                
            }
            _zaribRial = value;
            // The decimal is stored using the current culture's ToString format.
            return SetValue("zaribRial", _zaribRial.ToString()!, connectionString);
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            return new ReturnedSaveFuncInfo().AddError(ex.Message);
        }
    }
    public static ReturnedSaveFuncInfoWithValue<Guid> GetDefaultProductGuid(string connectionString)
    {
        ReturnedSaveFuncInfoWithValue<Guid> res = new();
        try
        {
            if (!_defaultProductGuid.HasValue)
            {
                // The cache is set to Guid.Empty before the read. A failed, empty or non-guid read
                // therefore leaves Guid.Empty cached, and it is not retried.
                _defaultProductGuid = Guid.Empty;
                var r = GetValue("DefaultProductGuid", connectionString);
                res.AddReturnedValue(r);
                if (!r.HasError && !string.IsNullOrEmpty(r.value) && Guid.TryParse(r.value, out Guid g))
                    _defaultProductGuid = g;
            }
            res.value = _defaultProductGuid ?? Guid.Empty;
        }
        catch (Exception ex)
        {
            // On an exception, res is returned without an error entry and with whatever value it
            // held.
            ErrorLogInstance.StartLog(ex);
        }
        return res;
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
    #endregion
    /// <summary>
    /// The method has no await, so the database read runs synchronously before the task completes.
    /// It bypasses the static caches and returns only the value, so errors from GetValue do not
    /// reach the caller.
    /// </summary>
    public async Task<string> GetValueAsync(string connectionString, string key, CancellationToken token)
    {
        return GetValue(key, connectionString).value;
    }

    /// <summary>
    /// Saving through this method does not touch the static caches. A key such as ConStrDibal,
    /// saved here, keeps its old cached value in this process.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, CancellationToken token)
    {
        return Task.FromResult(SetValue(key, value, connectionString));
    }

    public static ReturnedSaveFuncInfoWithValue<string> GetConStrRadin(string connectionString)
    {
        try
        {
            // This mirrors GetConStrDibal: an empty stored value is re-queried on each call, and
            // an exception yields an empty string with no error flag.
            if (string.IsNullOrEmpty(_conStrRadin))
            {
                var val = GetValue("ConStrRadin", connectionString);
                _conStrRadin = val.value;
                return val;
            }
            else
                return new ReturnedSaveFuncInfoWithValue<string> { value = _conStrRadin };
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            return new ReturnedSaveFuncInfoWithValue<string> { value = "" };
        }
    }
    public static ReturnedSaveFuncInfo SetConStrRadin(string value, string connectionString)
    {
        try
        {
            // The cache is set first, so it holds the new value even if the save fails.
            _conStrRadin = value;
            return SetValue("ConStrRadin", value, connectionString);
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
            return new ReturnedSaveFuncInfo().AddError(ex.Message);
        }
    }
}
