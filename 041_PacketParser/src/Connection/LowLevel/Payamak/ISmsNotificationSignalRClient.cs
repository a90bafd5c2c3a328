using System;
using System.Threading.Tasks;
using PacketParser.Payamak.Entities;

namespace PacketParser.Connection.LowLevel.Payamak
{
    /// <summary>
    /// The SMS service's notification hub client: DataRecieved fires for each notification pushed.
    /// </summary>
    public interface ISmsNotificationSignalRClient : IGenericSignalRClient
    {
        event Func<BaseSmsNotification, Task> DataRecieved;
    }
}
