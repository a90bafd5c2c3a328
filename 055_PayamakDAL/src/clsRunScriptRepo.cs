/*
 * Supplies one ISettingRepo per context GUID, with values read and saved through
 * ApplicationSetting objects keyed by the setting name. GetInstance reuses instances from a static
 * concurrent dictionary.
 */
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PayamakDAL.Business;
using System.Drawing.Printing;

namespace PayamakDAL
{
    public class clsRunScriptRepo : ISettingRepo, IHasContext
    {
        public string ContextGuid { get; private set; }

        private clsRunScriptRepo(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// If two threads miss at the same time, both construct an instance. TryAdd keeps the first
        /// one, and the losing caller still returns its own unstored instance.
        /// </summary>
        public static ISettingRepo GetInstance(string contextGuid)
        {
            if (_dic.TryGetValue(contextGuid, out ISettingRepo ss))
                return ss;

            ss = new clsRunScriptRepo(contextGuid);
            _dic.TryAdd(contextGuid, ss);
            return ss;
        }

        public async Task<string> GetValueAsync(string connectionString, string key, System.Threading.CancellationToken token = default)
        {
            // There is no await, so the task is already complete when it is returned.
            return new ApplicationSetting(key).Val;
        }

        public async Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, System.Threading.CancellationToken token = default)
		{
			var ReturnValue = new ReturnedSaveFuncInfo();
            try
            {
                // Save takes the setting's name; the value goes in Val.
                if (!new ApplicationSetting(key) { Val = value }.Save(key))
                    ReturnValue.AddError("The setting was not saved.", key);
            }
            catch (Exception ex)
            {
                // The exception is logged through Serilog's static Log and attached to the result,
                // so the caller still receives a returned object.
                Log.Error(ex, "");
                ReturnValue.AddReturnedValue(ex);
            }
            return ReturnValue;
        }

        /// <summary>
        /// Shared across all contexts. This class never removes entries.
        /// </summary>
        private static ConcurrentDictionary<string, ISettingRepo> _dic = new ConcurrentDictionary<string, ISettingRepo>();
    }
}
