namespace ScaleWirelessApi.Dibal.Entities
{
    /// <summary>
    /// Dibal scale configuration.
    /// </summary>
    public struct DibalScale
    {
        /// <summary>
        /// Master address. Starting in zero. 
        /// </summary>
        public int masterAddress;

        /// <summary>
        /// IP address of the scale
        /// </summary>
        public string IpAddress;

        /// <summary>
        /// Scale Tx Port
        /// </summary>
        public int txPort;

        /// <summary>
        /// Scale Rx Port
        /// </summary>
        public int rxPort;

        /// <summary>
        /// Scale model. Starting in zero.
        /// </summary>
        public string model;

        /// <summary>
        /// Scale model. Starting in zero.
        /// </summary>
        public string display;

        /// <summary>
        /// Scale horizontal section. Starting in zero.
        /// </summary>
        public string section;

        /// <summary>
        /// Scale group. Starting in zero.
        /// </summary>
        public int group;

        /// <summary>
        /// Logs path.
        /// Example : \\192.168.1.200\Dibal\Logs\"
        /// </summary>
        public string logsPath;

    }
}
