/*
 * Creates Pand TCP connections only through Initialize, which awaits the base InitializeAsync
 * before returning the object. Its ping text is empty, and it keeps its own disposed flag on top
 * of the base class's.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

using PacketParser.Scale;
using Serilog;

namespace ScaleWirelessApi.Connection
{
    /// <summary>
    /// Connection to the Pand Scale
    /// </summary>
    public class PandScaleConnection : BaseScaleConnection
    {
        #region Properties

        private bool _isDisposed;
        /// <summary>
        /// Declared with new, so code holding a BaseScaleConnection reference sees only the base
        /// property and not this flag.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public override string PingCommand => "";
        #endregion
        private PandScaleConnection(int port, TcpClient connection, IScaleResolver resolver,
            ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger) : base(port, connection, resolver, settings, logger, scaleCommandLogger) { }

        public static async Task<PandScaleConnection> Initialize(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            var ret = new PandScaleConnection(port, connection, resolver, settings, logger, scaleCommandLogger);
            await ret.InitializeAsync();
            return ret;
        }
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before base disposal so repeat calls return early even if
                // base.Dispose throws; such errors are logged, not rethrown.
                _isDisposed = true;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
