using PacketParser.Entities;

namespace PacketParser.Connection
{
    /// <summary>
    /// Turns a connection setting into what a client sends when it logs in.
    /// </summary>
    public static class ClientConfigExtensions
    {
        /// <summary>
        /// The login request of the config: its credentials and the identity of the program,
        /// machine and database; null for a null config.
        /// </summary>
        public static LoginExtention ToLoginExtention(this ClientConfig config)
        {
            if (config == null)
                return null;

            return new LoginExtention
            {
                Username = config.UserName,
                Password = config.Password,
                CustomerUsername = config.CustomerUsername,
                CustomerPassword = config.CustomerPassword,
                Source = config.Source,
                DbGuid = config.DbGuid,
                Version = config.Version,
                LkSerial = config.LkSerial,
                AndroidIme = config.AndroidIme,
                CpuSerial = config.CpuSerial,
                HardSerial = config.HardSerial,
                CompressedMode = config.CompressedMode,
                SyncRequested = config.SyncRequested,
                CashierGuid = config.CashierGuid,
                ClientContextGuid = config.ClientContextGuid,
                DepartmentEntitySummery = config.DepartmentEntitySummery,
                ClientTime = System.DateTime.Now
            };
        }
    }
}
