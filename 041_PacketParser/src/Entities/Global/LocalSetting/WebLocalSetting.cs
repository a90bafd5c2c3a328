/*
 * Holds one string Key and its string Value, with no logic.
 */
using Newtonsoft.Json;

namespace PacketParser.Entities.Global.LocalSetting
{
    public class WebLocalSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
