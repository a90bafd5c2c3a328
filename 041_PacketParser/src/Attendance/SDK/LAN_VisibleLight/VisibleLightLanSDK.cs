using Newtonsoft.Json;

namespace PacketParser.Attendance.SDK.LAN_VisibleLight
{
    /// <summary>
    /// LAN face (visible light) attendance devices of the NP761 family. The device posts each
    /// pass to the program as a JSON body; this part reads such a body.
    /// </summary>
    public partial class VisibleLightLanSDK
    {
        /// <summary>
        /// One pass as the device reports it: the device key (its serial), the request sequence
        /// number, the person's account number and the pass time as text.
        /// </summary>
        public class Logdata
        {
            public string deviceKey { get; set; }
            public string reqSeqNo { get; set; }
            public int accNo { get; set; }
            public string passTime { get; set; }
            public int readId { get; set; }
        }

        /// <summary>
        /// Reads one pass from the JSON body the device posted. An empty body gives null;
        /// malformed JSON throws.
        /// </summary>
        public static Logdata ParseLogDataSingle(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            return JsonConvert.DeserializeObject<Logdata>(json);
        }
    }
}
