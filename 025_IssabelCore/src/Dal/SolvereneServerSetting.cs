/*
 * Saves the call center server configurations as an indented JSON file under the user's local
 * application data folder, and loads them back from it.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Issabel;

namespace IssabelCore.Dal;

public class SolvereneServerSetting
{


    public List<SolvereneCallCenterBase> AsterNetServers { get; set; }
    private static string GetSettingFilePath()
    {
        string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        // The path resolves to
        // LocalApplicationData/DaldaRo/IssableService/IssabelServiceConfig.json.
        return Path.Combine(localAppData, "DaldaRo", "IssableService", "IssabelServiceConfig.json");
    }
    
    public static ReturnedSaveFuncInfo SetSettings(SolvereneServerSetting setting)
    {

        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

        try
        {
            FileInfo fileInfo = new FileInfo(GetSettingFilePath());
            // The folder is created first so that WriteAllText does not fail on the first save.
            FileUtility.CreateDirectory(fileInfo.DirectoryName, true);

            // This overwrites the whole file each time.
            File.WriteAllText(GetSettingFilePath(), Json.ToStringJson(setting, true));
           
            ret.AddReturnedValue(ret);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
            // Failures are reported in the returned info rather than thrown.
            ret.AddReturnedValue(exception);
        }

        return ret;
    }

    
    public static SolvereneServerSetting? GetSettings()
    {
        try
        {
            // A missing file yields null, not an empty setting, so callers must check for it.
            if (!File.Exists(GetSettingFilePath()))
                return null;

            return Json.FromJson<SolvereneServerSetting>(File.ReadAllText(GetSettingFilePath()));

        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
            // Read or parse errors are rethrown after logging, unlike in SetSettings.
            throw;
        }
    }

    
}
