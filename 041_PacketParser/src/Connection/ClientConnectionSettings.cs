using Serilog;
using System;

namespace PacketParser.Connection
{
    /// <summary>
    /// Settings a client announces for its connection; clientVersion selects the message format
    /// the server uses with it (0 means not announced yet).
    /// </summary>
    public class ClientConnectionSettings
    {
        /// <summary>
        /// Prefix of the text form in which a client sends its settings.
        /// </summary>
        private const string Prefix = "&ConnectionSetting*";

        public int clientVersion { get; set; }

        /// <summary>
        /// Accepts the JSON form, with or without the text prefix; empty data gives null.
        /// </summary>
        public static ClientConnectionSettings FromString(string data)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                    return null;
                if (data.StartsWith(Prefix))
                    data = data.Substring(Prefix.Length);
                return Json.FromJson<ClientConnectionSettings>(data, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        public string ToString(bool indented)
        {
            return Json.ToStringJson(this, indented);
        }

        public override string ToString()
        {
            return ToString(false);
        }
    }
}
