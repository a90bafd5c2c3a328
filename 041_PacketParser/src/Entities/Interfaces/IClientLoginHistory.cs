/*
 * Declares one connection record, covering login and disconnect times, the Ip, HashId and
 * ConnectionUniqueId, user and customer credentials, version strings and device identifiers.
 * Members use full System names because the file has no using directives.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IClientLoginHistory
    {
        System.DateTime? LoginDateM { get; set; }
        /// <summary>
        /// This has only a getter, beside the nullable LoginDateM; DisconnectDateSh follows the
        /// same pattern.
        /// </summary>
        string LoginDateSh { get; }
        System.DateTime? DisconnectDateM { get; set; }
        string DisconnectDateSh { get; }
        string DisconnectDescription { get; set; }
        string Ip { get; set; }
        long HashId { get; set; }
        string Username { get; set; }
        string Pass { get; set; }
        short DepId { get; set; }
        string CusUserName { get; set; }
        string CusPass { get; set; }
        System.Guid CusGuid { get; set; }
        ENSource Source { get; set; }
        string Version { get; set; }
        string ClientVersion { get; set; }
        string CpuSerial { get; set; }
        long AndroidIme { get; set; }
        System.Guid DbGuid { get; set; }
        string ConnectionUniqueId { get; set; }
    }
}
