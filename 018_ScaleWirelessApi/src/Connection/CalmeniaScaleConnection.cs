/*
 * Creates Calmenia TCP connections only through the async Initialize factory, which constructs the
 * object and awaits the base InitializeAsync before returning it, so callers never receive an
 * uninitialized connection.
 */
using System.Net.Sockets;
using System.Threading.Tasks;

using PacketParser.Scale;
using Serilog;

namespace ScaleWirelessApi.Connection
{
    /// <summary>
    /// Connection to the Calmenia Scale
    /// </summary>
    public class CalmeniaScaleConnection : BaseScaleConnection
    {
        #region Properties
        public override string PingCommand => $"@S{dbInfo.ScaleNumber},I252,A0,D0,$";
        #endregion
        private CalmeniaScaleConnection(int port, TcpClient connection, IScaleResolver resolver,
            ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger) : base(port, connection, resolver, settings, logger, scaleCommandLogger) { }

        public static async Task<CalmeniaScaleConnection> Initialize(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            var ret = new CalmeniaScaleConnection(port, connection, resolver, settings, logger, scaleCommandLogger);
            await ret.InitializeAsync();
            return ret;
        }
    }
}
