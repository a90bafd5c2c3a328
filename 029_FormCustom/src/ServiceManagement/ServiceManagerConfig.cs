namespace FormCustom.ServiceManagement
{
    /// <summary>
    /// What UcServiceManager shows and drives for one service: its manager, the hub address and port,
    /// the address the service is set up on, and its SQL connection string with the options the
    /// control may switch on in it.
    /// </summary>
    public class ServiceManagerConfig
    {
        public ServiceBaseManager Manager { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string SetUpIp { get; set; }
        public string ConnectionString { get; set; }

        /// <summary>Whether the control asks for and shows a connection string at all.</summary>
        public bool HandleConnectionString { get; set; } = true;
        public bool HandleConnectionStringEncrypt { get; set; }
        public bool HandleConnectionStringTrustServerCertificate { get; set; }
        public bool HandleConnectionStringMultiSubnetFailover { get; set; }
        public bool HandleConnectionStringPersistSecurityInfo { get; set; }
    }
}
