/*
 * Reads and writes named local settings for a context through LocalSettingBusiness, and adds a
 * boolean reader with a default. An instance only carries the context GUID required by
 * IHasContext.
 */
using System;
using AccountingDal.Settings.Version;
using PacketParser;

using EntityCache.Business;
using EntityCache.Entities;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Settings;
using PacketParser.Utility;
using System.Data.SqlClient;
using System.Threading.Tasks;
using JallaLio.Entities;
using Serilog;
using Log = Serilog.Log;
using static PacketParser.Extensions;
using Exception = System.Exception;

namespace AccountingDal.Settings.ApllicationSettings
{
    public class clsSettings:IHasContext
    {

        public string ContextGuid { get; set; }

        public clsSettings(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        
        public static  string GetValue(string contextGuid,string proprtyName)
        {

            return LocalSettingBusiness.Get(contextGuid, proprtyName);
        }

        public static bool GetBoolValue(string contextGuid,string propName, bool def)
        {
            try
            {
                // Example: a stored "True" gives true, while an empty value or text such as "yes"
                // gives def. An exception, however, returns false regardless of def.
                var value = GetValue(contextGuid, propName);
                if (string.IsNullOrEmpty(value))
                {
                    return def;
                }

                var result = def;
                return bool.TryParse(value, out result) ? result : def;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                return false;
            }
        }

        public static async Task<ReturnedSaveFuncInfo> SetValueAsync(string contextGuid,string name,
            string value)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The save outcome is merged into ret, and an exception is recorded in ret as
                // well, so callers inspect ret instead of catching.
                ret.AddReturnedValue(
                    await LocalSettingBusiness.SaveAsync(contextGuid, name, value, true));

            }
            catch (Exception exc)
            {
                ret.AddReturnedValue(exc);
                Log.Error(exc, "");
            }

            return ret;
        }
    }
}
