/*
 * Creates Radin TCP connections only through Initialize, which constructs the object with its
 * private constructor and awaits the base InitializeAsync before returning it.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

using PacketParser.Scale;
using Serilog;

namespace ScaleWirelessApi.Connection
{
    /// <summary>
    /// Connection to the Radin Scale
    /// </summary>
    public class RadinScaleConnection : BaseScaleConnection
    {
        #region Properties

        /// <summary>
        /// Empty ping text, as for Pand, while Calmenia builds an I252 request.
        /// </summary>
        public override string PingCommand => "";
        #endregion
        private RadinScaleConnection(int port, TcpClient connection, IScaleResolver resolver,
            ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger) : base(port, connection, resolver, settings, logger, scaleCommandLogger) { }

        public static async Task<RadinScaleConnection> Initialize(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            var ret = new RadinScaleConnection(port, connection, resolver, settings, logger, scaleCommandLogger);
            await ret.InitializeAsync();
            return ret;
        }
    }
}
