using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GSMWorkerService.DTO;

/// <summary>
/// The sending hours the desktops set (SetTimeForSend): kept as the desktop sent them, in GsmSettings.json under
/// the service's content root.
/// </summary>
public class Settings
{
    [JsonExtensionData]
    public IDictionary<string, JToken> Values { get; set; } = new Dictionary<string, JToken>();

    public void SaveSetting(string contentRootPath)
    {
        File.WriteAllText(Path.Combine(contentRootPath, "GsmSettings.json"), JsonConvert.SerializeObject(this, Formatting.Indented));
    }
}
