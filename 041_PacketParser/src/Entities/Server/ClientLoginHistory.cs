/*
 * Holds one client login, with its Miladi dates and read-only calendar strings of those dates, and
 * copies the user, customer, client and database fields from a LoginExtention.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// One login of a client, written at login (and at its disconnect) through
    /// Initializer.Dal.ClientLoginHistory.
    /// </summary>
    public class ClientLoginHistory : IClientLoginHistory
    {
        public DateTime? LoginDateM { get; set; }
        /// <summary>
        /// Empty string, not null, when LoginDateM has no value; otherwise the text comes from
        /// Calendar.MiladiToCalture.
        /// </summary>
        public string LoginDateSh => LoginDateM.HasValue ? Calendar.MiladiToCalture(LoginDateM.Value) : "";
        public DateTime? DisconnectDateM { get; set; }
        /// <summary>
        /// Stays empty until DisconnectDateM is set.
        /// </summary>
        public string DisconnectDateSh => DisconnectDateM.HasValue ? Calendar.MiladiToCalture(DisconnectDateM.Value) : "";
        public string DisconnectDescription { get; set; }
        public string Ip { get; set; }
        public long HashId { get; set; }
        public string Username { get; set; }
        public string Pass { get; set; }
        public short DepId { get; set; }
        public string CusUserName { get; set; }
        public string CusPass { get; set; }
        public Guid CusGuid { get; set; }
        public ENSource Source { get; set; }
        public string Version { get; set; }
        public string ClientVersion { get; set; }
        public string CpuSerial { get; set; }
        public long AndroidIme { get; set; }
        public Guid DbGuid { get; set; }
        public string ConnectionUniqueId { get; set; }

        /// <summary>Takes the user, customer, client and database of the login request.</summary>
        public void LoadFromLoginExtention(LoginExtention login)
        {
            // A null login leaves every field as it was instead of throwing.
            if (login == null) return;
            Username = login.Username;
            Pass = login.Password;
            CusUserName = login.CustomerUsername;
            CusPass = login.CustomerPassword;
            Source = login.Source;
            Version = login.Version;
            // ClientVersion is kept as text, through the ToString of the request's ClientVersion.
            ClientVersion = login.ClientVersion.ToString();
            CpuSerial = login.CpuSerial;
            AndroidIme = login.AndroidIme;
            DbGuid = login.DbGuid;
            // Keeps the current DepId when the request has no UserInfo; for example, a DepId of 3
            // already set stays 3. Ip, HashId, CusGuid, ConnectionUniqueId and the dates are not
            // set by this method.
            DepId = login.UserInfo?.DepId ?? DepId;
        }
    }
}
