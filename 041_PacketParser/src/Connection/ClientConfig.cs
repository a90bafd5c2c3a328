using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using System;

namespace PacketParser.Connection
{
    /// <summary>
    /// What a client needs to connect and log in to one hub: the hub address, the accounting and
    /// customer credentials, and the identity of the program and machine.
    /// </summary>
    public class ClientConfig
    {
        public string Url { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CustomerUsername { get; set; }
        public string CustomerPassword { get; set; }
        public ENSource Source { get; set; }
        public Guid DbGuid { get; set; }
        public string Version { get; set; }
        public long LkSerial { get; set; }
        public long AndroidIme { get; set; }
        public string CpuSerial { get; set; }
        public string HardSerial { get; set; }
        public ENCompressedMode CompressedMode { get; set; }
        public EncryptionType Encryption { get; set; }
        /// <summary>
        /// Asks the server to start syncing after login.
        /// </summary>
        public bool SyncRequested { get; set; }
        public Guid CashierGuid { get; set; }
        public string ClientContextGuid { get; set; }
        public WebDepartmentEntitySummery DepartmentEntitySummery { get; set; }
        /// <summary>
        /// Version of the records this client sends. Its customer record carries no MetaDataList
        /// (which version 12 brought), so the receiver reads the customer's stored fields.
        /// </summary>
        public short ClientVersion { get; } = 11;

        /// <summary>
        /// A shallow copy, so the copy can get other credentials without changing this config.
        /// </summary>
        public ClientConfig Copy()
        {
            return (ClientConfig)MemberwiseClone();
        }
    }
}
