/*
 * Reads and writes three per-cashier restaurant settings through LocalSettingBusiness: an enable
 * flag and two title strings. Each key is "U" + the current cashier's Guid + a fixed suffix, so a
 * cashier with Guid g reads the flag from "U{g}_as_Res001" and the titles from "U{g}_as_Res002"
 * and "U{g}_as_Res003". Values live in static fields shared across the process. A getter returns
 * the field once it is set and queries storage only while it is still empty, and each setter
 * updates the field before saving. Errors are logged and swallowed, never thrown to the caller.
 */
using PacketParser;
using System;
using System.Threading.Tasks;

namespace AccountingDal.Settings.ApllicationSettings.Asnaf.Asnaf;

public class Restaurat
{
    /// <summary>
    /// Null means not yet loaded; once true or false is stored here, GetEnableAsync returns it for
    /// any contextGuid without asking storage again.
    /// </summary>
    private static bool? _enable = null;
    private static string _string1Title = "";
    private static string _string2Title = "";

    public static async Task<bool> GetEnableAsync(string contextGuid)
    {
        try
        {
            if (_enable != null)
                return _enable.Value;

            string _contextGuid = contextGuid;


            string ret = await EntityCache.Business.LocalSettingBusiness.GetAsync(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res001", true);
            if (ret != null && !string.IsNullOrEmpty(ret))
            {
                // Only "TrueST" and "true" (in any case) count as enabled. SetEnableAsync stores
                // bool.ToString(), which is "True", and this comparison matches it, so after a
                // reload the setting still reads as enabled.
                if (ret == "TrueST" || string.Equals(ret, "true", StringComparison.OrdinalIgnoreCase))
                {
                    _enable = true;
                    return _enable.Value;
                }
            }
            // A missing, empty or unrecognised value is cached as false, so storage is not read
            // again until SetEnableAsync changes the field.
            _enable = false;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        // Reached after an exception before _enable was assigned: it stays null, false is
        // returned, and the next call tries storage again.
        return _enable ?? false;
    }

    public static async Task SetEnableAsync(string contextGuid, bool value)
    {
        try
        {
            // The field is set before the save, so if saving fails this process still sees the new
            // value while storage keeps the old one.
            _enable = value;
            string _contextGuid = contextGuid;
            await EntityCache.Business.LocalSettingBusiness.SaveAsync(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res001", value.ToString(), true, 10);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public static async Task<string> String1TitleAsync(string contextGuid)
    {
        try
        {
            if (_string1Title.Trim() != "")
                return _string1Title;

            string _contextGuid = contextGuid;

            string ret = await EntityCache.Business.LocalSettingBusiness.GetAsync(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res002", true);
            // A missing or whitespace-only stored value falls back to a built-in default title,
            // which is then cached like a stored value.
            if (ret == null || ret.Trim() == "")
                ret = "پیک";

            _string1Title = ret;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return _string1Title;
    }

    public static async Task String1TitleAsync(string contextGuid, string value)
    {
        try
        {
            // Null becomes empty, and input that is empty after FixString is ignored, leaving both
            // the field and storage unchanged.
            value = value?.FixString() ?? "";
            if (string.IsNullOrEmpty(value))
                return;

            // The field gets the trimmed text, while storage receives it untrimmed.
            _string1Title = value.Trim();

            string _contextGuid = contextGuid;
            await EntityCache.Business.LocalSettingBusiness.SaveAsync(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res002", value, true, 10);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public static async Task<string> String2TitleAsync(string contextGuid)
    {
        try
        {
            if (_string2Title.Trim() != "")
                return _string2Title;


            string _contextGuid = contextGuid;
            // Unlike String1TitleAsync, this getter uses the synchronous Get overload, called
            // without the extra true argument.
            string ret = EntityCache.Business.LocalSettingBusiness.Get(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res003");
            if (ret == null || ret.Trim() == "")
                ret = "سالن";

            _string2Title = ret;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return _string2Title;
    }

    public static async Task String2TitleAsync(string contextGuid, string value)
    {
        try
        {
            // Same empty-input and trimming rules as the String1TitleAsync setter.
            value = value?.FixString() ?? "";
            if (string.IsNullOrEmpty(value))
                return;

            _string2Title = value.Trim();

            string _contextGuid = contextGuid;
            await EntityCache.Business.LocalSettingBusiness.SaveAsync(_contextGuid, "U" + (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).Guid.ToString() + "_as_Res003", value, true, 10);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
