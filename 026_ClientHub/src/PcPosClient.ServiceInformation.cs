/*
 * Hub client that adds only a fixed ServiceInformation name to what RetriableHubConnection already
 * provides.
 */
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace ClientHub
{
    public class PcPosClient : RetriableHubConnection
    {
        #region Constructor

        public PcPosClient(string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
        }

        #endregion
       
        #region Properties

        /// <summary>
        /// A new ServiceInfo is built on every read of this property.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo(persinaServiceName: "کارتخوان");

        #endregion

    }
}
