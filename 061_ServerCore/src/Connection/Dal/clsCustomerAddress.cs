/*
 * Answers a customer address save request by only marking a customer address packet as processed,
 * then returning an already completed task; neither argument is read.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.EventArgs.Customer;
using PacketParser.LogPacket;

namespace Server.Core.Connection.Dal
{
    public class ClsCustomerAddress
    {
        public static Task CustomerAddressInstance_OnSaveRequest(object arg1, CustomerAddressSaveRequestEventArgs arg2)
        {
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CustomerAddress, 0, true);

                return Task.CompletedTask;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                // Logs to the console, then rethrows with the original stack trace kept.
                throw;
            }
        }
    }
}
