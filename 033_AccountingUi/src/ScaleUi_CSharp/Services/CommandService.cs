using ClientHub;
using ScaleUi_CSharp.Services.Core;
using SignalRConnectionFactory;

namespace ScaleUi_CSharp.Services
{
    /// <summary>
    /// The scale (command) hub's service: ServiceStatus counts its connection state with the others;
    /// the hub's pushes are handled by its connection (ScaleCommandHubConnection).
    /// </summary>
    public class CommandService : BaseScaleService
    {
        public CommandService(ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.Command)
        {
        }
    }
}
