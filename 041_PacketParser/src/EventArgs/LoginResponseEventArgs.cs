using Newtonsoft.Json;
using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Result of a login: the status with its message, the user information the server returned,
    /// and the cache extensions the login asked for.
    /// </summary>
    public class LoginResponseEventArgs : BaseEventArgs
    {
        public EnLoginResult Status { get; set; }
        public string LoginResultMessage { get; set; }
        public WebUserInformation UserInfo { get; set; }
        /// <summary>
        /// Cache parts that are initialised from this login; a handler removes its part when it
        /// got nothing back.
        /// </summary>
        public List<EnCacheConfig> Extentions { get; set; } = new List<EnCacheConfig>();
        /// <summary>
        /// Guid of the web context the login belongs to, so handlers of other contexts can skip it.
        /// </summary>
        public string WebContextGuid { get; set; }

        /// <summary>
        /// The same connection as Connection, under the name some handlers read it by.
        /// </summary>
        [JsonIgnore]
        public ConnectionData connection => Connection;

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }

        /// <summary>
        /// Holds the automation settings group; callers import it with using static.
        /// </summary>
        public class AutomationSettingsDto
        {
        }
    }
}
