/*
 * Creates Sadr scale connections through the async factory Initialize. It builds each one with the
 * private constructor and awaits InitializeAsync before returning it, so callers never receive a
 * connection that has not been initialized. Disposal is guarded by this class's own flag and then
 * delegates to the base.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Serilog;

namespace ScaleWirelessApi.Connection
{
    public class SadrScaleConnection : BaseScaleConnection
    {
        private bool _isDisposed;
        /// <summary>
        /// Reports disposed when either this class or the base has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private SadrScaleConnection(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger) : base(port, connection, resolver, settings, logger, scaleCommandLogger)
        {
        }

        public override string PingCommand => "";

        public static async Task<SadrScaleConnection> Initialize(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            var ret = new SadrScaleConnection(port, connection, resolver, settings, logger, scaleCommandLogger);

            await ret.InitializeAsync();

            return ret;
        }
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Exceptions thrown by the base disposal are logged, not rethrown.
                base.Dispose();
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
        }
    }
}
