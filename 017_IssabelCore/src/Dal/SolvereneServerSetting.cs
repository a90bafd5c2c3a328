/*
 * Stores a list of server entries as a JSON file under the per-user local application data folder
 * and reads it back. SetSettings creates the folder if needed, overwrites the file, and reports
 * success or the caught exception in a ReturnedSaveFuncInfo instead of throwing. GetSettings
 * returns null when the file is absent, and rethrows after logging when reading or parsing fails.
 * Both methods build the same path, so GetSettings reads what SetSettings wrote.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.IO;
using PacketParser.Issabel;
using PacketParser.Entities;

namespace IssabelCore.Dal
{
    public class SolvereneServerSetting
    {
        /// <summary>
        /// The path starts at LocalApplicationData, which differs per user account, so a process
        /// under another account reads and writes a different file.
        /// </summary>
        private static string GetSettingFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DaldaRo", "IssableService", "IssabelServiceConfig.json");
        }

        public List<SolvereneCallCenterBase> AsterNetServers { get; set; }

        public static ReturnedSaveFuncInfo SetSettings(SolvereneServerSetting setting)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var serviceFileInfo = new FileInfo(GetSettingFilePath());
                // The folder is created first because File.WriteAllText throws when the parent
                // directory is missing.
                FileUtility.CreateDirectory(serviceFileInfo.DirectoryName, true);

                File.WriteAllText(GetSettingFilePath(), PacketParser.Json.ToStringJson(setting, true));
                res.AddReturnedValue(res, ReturnedState.Normal, nameof(SetSettings));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures come back only inside the result object, so callers must inspect it.
                res.AddReturnedValue(ex, "", nameof(SetSettings));
            }

            return res;

        }

        public static SolvereneServerSetting GetSettings()
        {
            try
            {
                // A missing file gives null, not an empty setting, so callers need a null check.
                if (!File.Exists(GetSettingFilePath()))
                    return null;

                SolvereneServerSetting serviceSetting = PacketParser.Json.FromJson<SolvereneServerSetting>(File.ReadAllText(GetSettingFilePath()), nameof(GetSettings));
                return serviceSetting;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike SetSettings, read and parse errors reach the caller.
                throw;
            }
        }
    }

}
