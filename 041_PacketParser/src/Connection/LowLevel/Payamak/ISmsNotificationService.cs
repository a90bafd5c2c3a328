/*
 * Publishes incoming SMS notifications through an event whose handlers each return a Task.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Payamak.Entities;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsNotificationService
    {
        event Func<BaseSmsNotification, Task> DataRecieved;
    }
}
